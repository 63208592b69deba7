using System.Threading.Tasks;

namespace FenlaNor.AMS.Xamarin.Core
{
    /// <summary>
    /// Alerts, action sheets and prompts shown over the current page.
    /// </summary>
    public interface IDialog
    {
        Task DisplayAlert(string title, string message, string cancel);

        /// <summary>
        /// True when the user chose accept.
        /// </summary>
        Task<bool> DisplayAlert(string title, string message, string accept, string cancel);

        /// <summary>
        /// The text of the button chosen.
        /// </summary>
        Task<string> DisplayActionSheet(string title, string cancel, string desctruction, params string[] buttons);

        /// <summary>
        /// The text entered, or null when cancelled.
        /// </summary>
        Task<string> DisplayPromptAsync(string title, string message, string accept = "OK", string cancel = "Cancel", string placeholder = null, int maxLength = -1, Keyboard keyboard = Keyboard.Default, string initialValue = "");
    }
}
