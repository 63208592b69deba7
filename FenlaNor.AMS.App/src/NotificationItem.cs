/*
 * Presents a Notification as a read-only list row. The constructor stores the person text, image
 * URL and description, which can then only be read, while the row's Value comes from the wrapped
 * notification's NotificationId. The four color properties are the only state that changes after
 * construction: each setter stores a new ARGB value and raises PropertyChanged with its own name,
 * so a bound list can redraw. Editing, viewing, progress and tooltip are fixed off or empty, and
 * whether a row can be deleted depends on the notification's mechanism.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.App
{
    public class NotificationItem : ExtendedIListItem, INotifyPropertyChanged
    {
        private string _text;
        private string _description;
        private string _imageUrl;

        public bool CanEdit => false;

        public bool IsEnabled => true;

        public IFPImageSource ImageSource => null;

        public Notification Notification { get; set; }

        /// <summary>
        /// personText becomes Text, the row's label. No argument is checked here, so a null
        /// notification only fails later, when Value or CanDelete is read.
        /// </summary>
        public NotificationItem(Notification notification
            , string personText
            , string imageUrl, string notificationDescription)
        {
            _description = notificationDescription;
            _imageUrl = imageUrl;
            _text = personText;
            Notification = notification;
        }

        public bool HasProgress => false;
        public ListItemType ItemType => ListItemType.Notification;
        public string Text => _text;
        /// <summary>
        /// Reads through Notification on each call, so assigning a new Notification changes Value
        /// without raising any PropertyChanged event.
        /// </summary>
        public int Value => Notification.NotificationId;
        public string Tooltip => string.Empty;

        private int _backgroundColorArgb = FPColor.DefaultBackgroundColor;
        public int BackgroundColorArgb
        {
            get { return _backgroundColorArgb; }
            set
            {
                // Setting the same ARGB value again does nothing, so bindings are not notified for
                // repeated writes; the other three color setters follow the same pattern.
                if (_backgroundColorArgb != value)
                {
                    _backgroundColorArgb = value;
                    OnPropertyChanged();
                }
            }
        }

        private int _foregroundColorArgb = FPColor.DefaultTextColor;
        public int ForegroundColorArgb
        {
            get { return _foregroundColorArgb; }
            set
            {
                if (_foregroundColorArgb != value)
                {
                    _foregroundColorArgb = value;
                    OnPropertyChanged();
                }
            }
        }

        private int _selectedBackgroundColorArgb = FPColor.LightBlue;
        public int SelectedBackgroundColorArgb
        {
            get { return _selectedBackgroundColorArgb; }
            set
            {
                if (_selectedBackgroundColorArgb != value)
                {
                    _selectedBackgroundColorArgb = value;
                    OnPropertyChanged();
                }
            }
        }

        private int _selectedForegroundColorArgb = FPColor.White;
        public int SelectedForegroundColorArgb
        {
            get { return _selectedForegroundColorArgb; }
            set
            {
                if (_selectedForegroundColorArgb != value)
                {
                    _selectedForegroundColorArgb = value;
                    OnPropertyChanged();
                }
            }
        }


        /// <summary>
        /// CallerMemberName fills in the calling property's name, e.g. "ForegroundColorArgb" when
        /// called from that setter.
        /// </summary>
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // Copying the handler to a local means a subscriber removed between the null check and
            // the call cannot cause a null invocation.
            var pc = PropertyChanged;
            if (pc != null)
                pc(this, new PropertyChangedEventArgs(propertyName));


        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string ImageUrl { get { return _imageUrl; } }

        public string Description { get { return _description; } }

        /// <summary>
        /// Only notifications whose Mechanism is PushNotification can be deleted. Notification must be
        /// non-null here or this getter throws.
        /// </summary>
        public bool CanDelete
        { get { return Notification.Mechanism == NotificationMechanism.PushNotification; } }

        public bool CanView => false;
    }
}
