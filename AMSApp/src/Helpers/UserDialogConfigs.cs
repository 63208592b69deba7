using System;
using System.Collections.Generic;

namespace AMSApp.Helpers
{
    /// <summary>
    /// An action sheet for IUserDialogs.ActionSheet: its title, the cancel and destructive
    /// choices and the other options; the chosen text goes to OnSelected.
    /// </summary>
    public class ActionSheetConfig
    {
        public string Title { get; set; }
        public string Cancel { get; set; }
        public string Destructive { get; set; }
        public IList<string> Options { get; set; } = new List<string>();
        public Action<string> OnSelected { get; set; }
    }

    /// <summary>
    /// A prompt for IUserDialogs.Prompt and PromptAsync; the answer goes to OnAction.
    /// </summary>
    public class PromptConfig
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public string OkText { get; set; }
        public string CancelText { get; set; }
        public string Placeholder { get; set; } = string.Empty;
        public InputType InputType { get; set; }
        public Action<PromptResult> OnAction { get; set; }
    }

    /// <summary>
    /// The answer to a prompt: whether OK was chosen, and the text entered.
    /// </summary>
    public class PromptResult
    {
        public PromptResult(bool ok, string text)
        {
            Ok = ok;
            Text = text;
        }

        public bool Ok { get; }
        public string Text { get; }
    }
}
