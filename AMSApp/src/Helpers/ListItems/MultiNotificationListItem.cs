using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;
using DalneTor.Core;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Metadata;

namespace AMSApp.Helpers.ListItems
{
    /// <summary>
    /// Whether a message bubble was received (left) or sent (right).
    /// </summary>
    public enum MessageType
    {
        Incoming,
        Outgoing
    }

    /// <summary>
    /// One message of a conversation as a bubble: its text, when it was sent, who sent it (for
    /// received ones) or whom it went to (for sent ones).
    /// </summary>
    public class MultiNotificationListItem : INotifyPropertyChanged
    {
        private bool _isSelected;

        public MultiNotificationListItem(Notification notification, int meId, Dictionary<int, Person> personDictionary, Dictionary<int, string> names, IAMSStrings amsStrings)
        {
            Notification = notification;
            MessageType = notification.SenderId == meId ? MessageType.Outgoing : MessageType.Incoming;
            SenderText = GetSenderName(personDictionary, notification.SenderId, names);
            Status = amsStrings.To + " " + GetSenderName(personDictionary, notification.RecipientId, names);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public Notification Notification { get; private set; }

        public MessageType MessageType { get; private set; }

        public string Text => string.IsNullOrEmpty(Notification.Content) ? Notification.Subject : Notification.Content;

        /// <summary>
        /// The sent time in the device's zone: the time alone for today, else the short date and
        /// time.
        /// </summary>
        public string Time
        {
            get
            {
                var local = Notification.DateSentUtc.ToLocalTime();
                return local.Date == System.DateTime.Today
                    ? local.ToString("t", CultureInfo.CurrentUICulture)
                    : local.ToString("g", CultureInfo.CurrentUICulture);
            }
        }

        public string SenderText { get; private set; }

        public string Status { get; private set; }

        public bool HasAttachment => Notification.ItemId != 0 && Notification.ItemId != FP.UnknownId;

        public bool IsSelected
        {
            get { return _isSelected; }
            set { _isSelected = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// The person's name when known, else the name carried on the notification, else an
        /// unknown-sender text with the id.
        /// </summary>
        public static string GetSenderName(Dictionary<int, Person> personDictionary, int personId, Dictionary<int, string> names)
        {
            return NotificationItem.GetPersonNameOrUknown(personDictionary, personId, names);
        }

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
