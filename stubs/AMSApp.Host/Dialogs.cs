// Stands in for the dialogs of Xamarin.Forms' Android platform (its PopupManager): the alerts, action sheets
// and prompts that pages raise (Page.DisplayAlert, DisplayActionSheet, DisplayPromptAsync) and the busy
// indicator (Page.IsBusy), taken from the MessagingCenter signals that Xamarin.Forms sends for them.
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace AMSApp.Host
{
    /// <summary>One open dialog: its text and its buttons; choosing a button (or typing a prompt's answer) closes it.</summary>
    public sealed class OpenDialog
    {
        public string Kind;
        public string Title;
        public string Message;
        public List<string> Buttons = new List<string>();
        public AlertArguments Alert;
        public ActionSheetArguments Sheet;
        public PromptArguments Prompt;

        /// <summary>Closes the dialog with button i (0-based), as a tap on it would.</summary>
        public void Choose(int i)
        {
            string button = Buttons[i];
            if (Alert != null)
                Alert.SetResult(Alert.Accept != null && i == 0);
            else if (Sheet != null)
                Sheet.SetResult(button);
            else if (Prompt != null)
                Prompt.SetResult(button == Prompt.Accept ? Prompt.InitialValue ?? string.Empty : null);
        }

        /// <summary>Closes a prompt with the answer typed.</summary>
        public void Answer(string text) => Prompt.SetResult(text);
    }

    public sealed class Dialogs
    {
        private readonly List<OpenDialog> _open = new List<OpenDialog>();
        private readonly HashSet<Page> _busy = new HashSet<Page>();

        public Dialogs()
        {
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, args) => _open.Add(new OpenDialog
            {
                Kind = "alert",
                Title = args.Title,
                Message = args.Message,
                Buttons = new[] { args.Accept, args.Cancel }.Where(b => b != null).ToList(),
                Alert = args
            }));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (page, args) =>
            {
                var buttons = new List<string>();
                if (args.Destruction != null)
                    buttons.Add(args.Destruction);
                buttons.AddRange(args.Buttons ?? Enumerable.Empty<string>());
                if (args.Cancel != null)
                    buttons.Add(args.Cancel);
                _open.Add(new OpenDialog { Kind = "choose", Title = args.Title, Buttons = buttons, Sheet = args });
            });
            MessagingCenter.Subscribe<Page, PromptArguments>(this, Page.PromptSignalName, (page, args) => _open.Add(new OpenDialog
            {
                Kind = "prompt",
                Title = args.Title,
                Message = args.Message,
                Buttons = new[] { args.Accept, args.Cancel }.Where(b => b != null).ToList(),
                Prompt = args
            }));
            MessagingCenter.Subscribe<Page, bool>(this, Page.BusySetSignalName, (page, busy) =>
            {
                if (busy)
                    _busy.Add(page);
                else
                    _busy.Remove(page);
            });
        }

        /// <summary>The dialog on top, which takes the next command; null when none is open.</summary>
        public OpenDialog Current => _open.Count > 0 ? _open[0] : null;

        public void Close(OpenDialog dialog) => _open.Remove(dialog);

        public bool IsBusy(Page page) => _busy.Contains(page);
    }
}
