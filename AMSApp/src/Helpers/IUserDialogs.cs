using System;
using System.Threading;
using System.Threading.Tasks;

namespace AMSApp.Helpers
{
    /// <summary>
    /// ActionSheetAsync has an optional CancellationToken before the params buttons, so button
    /// strings can't follow destructive positionally; pass null for the token or name the
    /// arguments.
    /// </summary>
    public interface IUserDialogs
    {
        /// <summary>
        /// Shows an action sheet
        /// </summary>
        /// <param name="config">Populated config to use</param>
        IDisposable ActionSheet(ActionSheetConfig config);


        /// <summary>
        /// Shows an action sheet
        /// </summary>
        /// <param name="title">Title of your action sheet</param>
        /// <param name="cancel">Text for cancel option</param>
        /// <param name="buttons">Additional options</param>
        Task<string> ActionSheetAsync(string title, string cancel, string destructive, CancellationToken? cancelToken = null, params string[] buttons);

        /// <summary>
        /// Prompt for input
        /// </summary>
        /// <param name="config">Populated config to use</param>
        void Prompt(PromptConfig config);

        /// <summary>
        /// Prompt for input
        /// </summary>
        /// <returns>PromptResult</returns>
        Task<PromptResult> PromptAsync(string message, string title = null,
                                     string okText = null,
                                     string cancelText = null,
                                     string placeholder = "",
                                     InputType inputType = InputType.Default);

        /// <summary>
        /// Prompt for input
        /// </summary>
        /// <returns>PromptResult</returns>
        Task<PromptResult> PromptAsync(PromptConfig config);
    }

    /// <summary>
    /// Default is 0, so default(InputType) equals the PromptAsync default argument.
    /// </summary>
    public enum InputType
    {
        Default,
        Email,
        Name,
        Number,
        DecimalNumber,
        Password,
        NumericPassword,
        Phone,
        Url
    }
}
