using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using AMSApp.Helpers;
using FenlaNor.AMS.App;

namespace AMSApp.ViewModels
{
    /// <summary>
    /// Edits one piece of text, as HTML (the rich-text editor) or as plain text, for a session
    /// description, a comment or the debug log. Nothing is stored here: OK hands the text to
    /// whoever opened the editor, and that caller stores it and closes the page; Cancel closes it.
    /// </summary>
    public class HtmlEditorViewModel : INotifyPropertyChanged, ISupportNavigationManager
    {
        private ICommandFactory _commandFactory = Resolver.Resolve<ICommandFactory>();
        private ICommand _okCommand;
        private ICommand _cancelCommand;
        private string _title;
        private string _content;
        private bool _isHtml = true;

        public INavigationManager NavigationManager { get; set; }
        public IAMSStrings AMSStrings { get; set; } = Resolver.Resolve<IAMSStrings>();

        /// <summary>
        /// Raised with the edited text when the user confirms; cancelling raises nothing.
        /// </summary>
        public event EventHandler<TypedEventArgs<string>> OnOKSelected;

        /// <summary>
        /// A null text starts the editor empty.
        /// </summary>
        public HtmlEditorViewModel(string title, string content)
        {
            _title = title;
            _content = content ?? string.Empty;
        }

        public string Title
        {
            get { return _title; }
            set { _title = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// The text being edited; both editors of the page bind to it, so switching modes keeps it.
        /// </summary>
        public string Content
        {
            get { return _content; }
            set { _content = value ?? string.Empty; OnPropertyChanged(); }
        }

        /// <summary>
        /// True edits the text as HTML; callers set false for plain text such as comments.
        /// </summary>
        public bool IsHtml
        {
            get { return _isHtml; }
            set { _isHtml = value; OnPropertyChanged(); }
        }

        public string OKText => AMSStrings.OK;
        public string CancelText => AMSStrings.Cancel;

        /// <summary>
        /// Handed in by the rich-text editor (one way to source); running it focuses the editor.
        /// </summary>
        public ICommand FocusCommand { get; set; }

        public ICommand OKCommand
        {
            get
            {
                _okCommand = _okCommand ?? _commandFactory.Create(s =>
                {
                    OnOKSelected?.Invoke(this, new TypedEventArgs<string>(Content));
                });
                return _okCommand;
            }
        }

        /// <summary>
        /// Leaves the editor; the text is handed to no one.
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                _cancelCommand = _cancelCommand ?? _commandFactory.Create(async s =>
                {
                    await NavigationManager.GetNavigation().PopAsync();
                });
                return _cancelCommand;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
