/*
 * Holds the state of a busy overlay: a message, colors, an optional progress source, an image and
 * a confirm-button label. Each notifying setter raises PropertyChanged for itself and for any flag
 * derived from it, so bound views stay in step. The constructor starts the model in the busy
 * state. DoneCommand turns a tap into the OnDone event for whoever owns the overlay.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;

namespace AMSApp.ViewModels
{
    public class BusyViewModel : INotifyPropertyChanged
    {
        #region Fields
        private FenlaNor.AMS.App.IProgress _progress;
        private bool _isBusy;
        private string _message;
        /// <summary>
        /// This field initializer runs for every instance before the constructor body, so the
        /// factory must be resolvable whenever a BusyViewModel is created.
        /// </summary>
        private Helpers.ICommandFactory _commandFactory = Helpers.Resolver.Resolve<Helpers.ICommandFactory>();
        private ICommand _tapCommand;
        private ICommand _doneCommand;
        private string _okText;
        private string _image;
        #endregion

        #region Properties
        public FenlaNor.AMS.App.IProgress Progress
        {
            get { return _progress; }
            set
            {
                _progress = value;
                OnPropertyChanged(nameof(Progress));
                // ShowProgress is computed from _progress, so it has to be announced here or
                // bindings would keep the old visibility.
                OnPropertyChanged(nameof(ShowProgress));
            }
        }

        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                _isBusy = value;
                OnPropertyChanged(nameof(IsBusy));
            }
        }

        /// <summary>
        /// This property raises no change notification, so only the value present when a view binds
        /// is seen.
        /// </summary>
        public int TextColor { get; set; }

        public int BackgroundColor { get; set; }

        public string Message
        {
            get { return _message; }
            set
            {
                _message = value;
                OnPropertyChanged(nameof(Message));
                OnPropertyChanged(nameof(ShowMessage));
            }
        }

        /// <summary>
        /// For example, passing a null progress to the constructor makes this false.
        /// </summary>
        public bool ShowProgress { get { return _progress != null; } }
        public bool ShowMessage { get { return !string.IsNullOrEmpty(Message); } }

        public ICommand TapCommand
        {
            get { return _tapCommand; }
            set
            {
                _tapCommand = value;
                OnPropertyChanged(nameof(TapCommand));
            }
        }

        public delegate void DoneEventHandler(object sender, EventArgs e);
        public event DoneEventHandler OnDone;

        public ICommand DoneCommand {
            get {
                // The command is built on first read and reused afterwards; its parameter is
                // ignored, and if no handler is attached nothing happens.
                _doneCommand = _doneCommand ?? _commandFactory.Create((s) => OnDone?.Invoke(this, new EventArgs()));
                return _doneCommand;
            }
        }

        public string OKText
        {
            get { return _okText; }
            set
            {
                // Unlike the other setters, this one raises a notification only when the text
                // really changes.
                if (_okText != value)
                {
                    _okText = value;
                    OnPropertyChanged(nameof(OKText));
                }
            }
        }

        public string Image
        {
            get { return _image; }
            set
            {
                _image = value;
                OnPropertyChanged(nameof(Image));
                OnPropertyChanged(nameof(HasImage));
            }
        }
        public bool HasImage { get { return !string.IsNullOrEmpty(Image); } }
        #endregion

        #region Constructor
        public BusyViewModel(string message, int backgroundColor, int foregroundColor, FenlaNor.AMS.App.IProgress progress)
        {
            // No handler can be subscribed yet, so the notifications raised by these setters reach
            // nobody.
            IsBusy = true;
            Message = message;
            BackgroundColor = backgroundColor;
            TextColor = foregroundColor;
            Progress = progress;
        }
        #endregion

        #region PropertyChanged
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
    }
}
