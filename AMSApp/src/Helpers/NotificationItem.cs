/*
 * Wraps a group of notifications as one conversation row, exposing its participants, subject,
 * content, send time, portrait and read state for binding. Subject, Content and Sent come from the
 * first notification, so Items must not be empty when they are read. Participants and ImageUrl
 * both rely on GetPeopleWithoutMe, which collects every sender and recipient other than the
 * current user. Replacing Items or changing IsRead raises PropertyChanged for the dependent
 * display properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using DalneTor.Core;
using FenlaNor.AMS.Metadata;
using System.Xml.Serialization;
using AMSApp.ViewModels;
using FenlaNor.AMS.App;
using AMSApp.Helpers.ListItems;

namespace AMSApp.Helpers
{
    public class NotificationItem : INotifyPropertyChanged
    {
        IList<Notification> _items;
        int _siteId;
        int _meId;
        Dictionary<int, Person> _personDictionary;
        SiteParametersContext _store;

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Setting a new list re-notifies the properties derived from it, so bound views redraw the
        /// row.
        /// </summary>
        public IList<Notification> Items
        {
            get { return _items; }
            set { _items = value;
                OnPropertyChanged("Items");
                OnPropertyChanged("Sent");
                OnPropertyChanged("Subject");
                OnPropertyChanged("Content");
                OnPropertyChanged("Participants");
                OnPropertyChanged("Sent");
                OnPropertyChanged("BackgroundColor");

            }
        }

        public NotificationItem(IList<Notification> notifications, int siteId, int meId, Dictionary<int, Person> personDictionary, SiteParametersContext store)
        {
            _store = store;
            _personDictionary = personDictionary;
            _meId = meId;
            _items = notifications;
            _siteId = siteId;
        }

        public string Participants
        {
            get
            {
                string text = string.Empty;
                var first = _items.FirstOrDefault();
                if (first != null)
                {
                    var key = AllNotificationsListViewModel.GetThreadIdPersonIdKey(_meId, first); 
                    // When the thread key has the unknown id together with -1, the row is labelled
                    // "AMS: " plus the description of the first notification's type, instead of a
                    // list of people.
                    if (key.Item1 == FP.UnknownId && key.Item2 == -1)
                    {
                        return "AMS: " + Notification.GetNotificationTypeDescription((FenlaNor.AMS.Metadata.NotificationType)first.Type, string.Empty, _store);
                  }
                    var people = GetPeopleWithoutMe();
                    var names = GetNamesDictionaryFromNotifications(_items);

                    return GetParticipantsText(_personDictionary, _meId, people, names);
               }
                // An empty Items list gives an empty string.
                return text;
            }
        }

        public static Dictionary<int, string> GetNamesDictionaryFromNotifications(IList<Notification> items)
        {
            // Makes one entry per sender id, using the first and last name carried by that
            // sender's first notification. Later notifications from the same sender are ignored,
            // and an empty list gives an empty dictionary.
            var names = items
                .GroupBy(x => x.SenderId)
                .ToDictionary(x => x.Key, x => x.First().FirstName + " " + x.First().LastName);
            return names;
        }

        public static string GetParticipantsText(Dictionary<int, Person> personDictionary, int meId, IList<int> participantIdsNotIncludingMe, Dictionary<int, string> names)
        {
            string text = string.Empty;
            // If nobody but the current user is involved, the row shows the user's own name, or an
            // empty string if the user is not in the person dictionary. Otherwise the other
            // participants' names are joined with commas.
            if (participantIdsNotIncludingMe.Count == 0)
            {
                Person person;
                if (personDictionary.TryGetValue(meId, out person))
                {
                    text = PersonHelper.GetName(person);
                }
            }
            else
            {
                text = string.Join(", ", participantIdsNotIncludingMe.Select(x => MultiNotificationListItem.GetSenderName(personDictionary, x, names)).ToList());
            }
            return text;
        }

        /// <summary>
        /// Looks the id up first in the person dictionary, then in the names taken from the
        /// notifications, and finally falls back to a placeholder with the id: for example, id 42
        /// found in neither gives "Unknown Sender (42)".
        /// </summary>
        public static string GetPersonNameOrUknown(Dictionary<int, Person> personDictionary, int x, Dictionary<int, string> names) {
            string name = string.Empty;
            Person person;
            if (personDictionary.TryGetValue(x, out person))
            {
                name = PersonHelper.GetName(person);
            }
            else
            {
                string nameSent;
                if (names.TryGetValue(x, out nameSent))
                {
                    name = nameSent;
                }
                else
                {
                    name = "Unknown Sender (" + x.ToString() + ")";
                }
            }
            return name;
        }

        private List<int> GetPeopleWithoutMe()
        {
            // Senders and recipients are gathered separately and then merged with duplicates
            // removed. For example, with me = 1, notifications 1→2 and 2→1 give senders [2] and
            // recipients [2], so the result is [2].
            var senders = _items.Where(x => x.SenderId != _meId).Select(x => x.SenderId).ToList();
            var recipients = _items.Where(x => x.RecipientId != _meId).Select(x => x.RecipientId).ToList();
            List<int> combined = new List<int>();
            combined.AddRange(senders);
            combined.AddRange(recipients);
            var distinct = combined.Distinct().ToList();
            return distinct;
        }

        public string Subject
        {
            get { return Items.First().Subject.Trim(); }
        }

        public string Content
        {
            get { return Items.First().Content.Trim(); ; }
        }

        public string ImageUrl
        {
            get
            {
                string path = string.Empty;
                var people = GetPeopleWithoutMe();
                // A portrait is shown only for a one-to-one conversation whose other person is in
                // the dictionary. Group threads and unknown people give an empty path.
                if (people.Count == 1)
                {
                    Person person;
                    int personId = people[0];
                    if (_personDictionary.TryGetValue(personId, out person))
                    {
                        path = StoredFileHelper.GetPortraitPath(person, _siteId);
                    }
                }

                return path;
            }
        }

        public string Sent
        {
            // The UTC send time is converted to local time so it is compared with the local
            // DateTime.Now.
            get { return ConversationThreadComment.GetTimeAgoString(DateTime.Now, Items.First().DateSentUtc.ToLocalTime()); }
        }

        public int BackgroundColor
        {
            get
            {
                // Read rows use white; unread rows use the other fixed color.
                if (IsRead)
                {
                    return FPColor.White;
                }
                else
                {
                    return -1182982;
                }
            }
        }

        public bool IsRead
        {
            get
            {
                // Only notifications addressed to the current user count. If there are none, All
                // returns true and the row is treated as read.
                return Items.Where(x=>x.RecipientId == _meId).All(x=>x.IsRead);
            }
            set
            {
                // Marks each notification received by the current user and leaves the ones the
                // user sent unchanged, then raises BackgroundColor so the row color follows.
                var itemsWhereIRecipient = Items.Where(x => x.RecipientId == _meId).ToList();
                foreach (var item in itemsWhereIRecipient)
                {
                    item.IsRead = value;
                }
                OnPropertyChanged("BackgroundColor");
            }
        }

        bool _isSelected;

        public bool IsSelected
        {
            get { return _isSelected; }
            set { _isSelected = value; OnPropertyChanged("IsSelected"); }
        }
    }
}
