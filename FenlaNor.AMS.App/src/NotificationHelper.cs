/*
 * Builds display rows for a list of notifications by indexing the person, assessment and layout
 * lists by id once, then giving each notification a description from GetNotificationDescription
 * plus a name and portrait path from the person it points to. Email rows use the recipient and
 * push rows the sender, while a notification with any other mechanism adds no row. A description
 * falls back to the local short date whenever no specific text was built for it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.App
{
    public static class NotificationHelper
    {
        public static IList<NotificationItem> GetNotificationItems(IList<Notification> notifications, IList<Person> persons, IList<Assessment> assessments, IList<Layout> layouts, int siteId)
        {
            List<NotificationItem> items = new List<NotificationItem>();

            // ToDictionary throws ArgumentException if two entries share an id, so each input list
            // must hold unique ids.
            Dictionary<int, Person> personDict = persons.ToDictionary(x => x.PersonId);
            Dictionary<int, Assessment> assessmentDict = assessments.ToDictionary(x => x.TestId);
            Dictionary<int, Layout> layoutDict = layouts.ToDictionary(x => x.LayoutId);

            foreach (Notification notification in notifications)
            {
                string notificationDescription = NotificationHelper.GetNotificationDescription(notification, layoutDict, assessmentDict);
                switch (notification.Mechanism)
                {
                    case NotificationMechanism.Email:
                        Person recipient;
                        // When the id is not found, TryGetValue leaves recipient null, and that
                        // null is passed on to the portrait and name helpers as is.
                        personDict.TryGetValue(notification.RecipientId, out recipient);
                        string recipientPicture = StoredFileHelper.GetPortraitPath(recipient, siteId);
                        items.Add(new NotificationItem(notification, PersonHelper.GetName(recipient), recipientPicture, notificationDescription));
                        break;
                    // Push notification entries show the sender instead of the recipient.
                    case NotificationMechanism.PushNotification:
                        Person sender;
                        personDict.TryGetValue(notification.SenderId, out sender);
                        string senderPicture = StoredFileHelper.GetPortraitPath(sender, siteId);
                        items.Add(new NotificationItem(notification, PersonHelper.GetName(sender), senderPicture, notificationDescription));
                        break;
                }
            }
            return items;
        }

        public static string GetNotificationDescription(Notification notification, Dictionary<int, Layout> layoutDictionary, Dictionary<int, Assessment> assessmentDictionary)
        {
            // Starting empty lets the check below replace any case that built no text with the
            // date.
            string notificationDescription = string.Empty;
            switch (notification.Mechanism)
            {
                case NotificationMechanism.Email:
                    if (notification.Type == 9)
                    {
                        Assessment assessment;
                        Layout layout;
                        // Both lookups must succeed; if the assessment or its layout is absent,
                        // the description stays empty and later becomes the date.
                        if (assessmentDictionary.TryGetValue(notification.ItemId, out assessment) && layoutDictionary.TryGetValue(assessment.AssessmentLayoutId, out layout))
                        {
                            notificationDescription = "Email for " + LayoutHelper.GetName(layout);
                        }
                    }
                    break;
                case NotificationMechanism.PushNotification:
                    // The UTC timestamp is shifted to local time first, and ToString("d") then
                    // uses the current culture's short date pattern.
                    notificationDescription = "Marked as read on " + notification.DateModifiedUTC.ToLocalTime().ToString("d");
                    break;
            }

            if (string.IsNullOrEmpty(notificationDescription))
            {
                notificationDescription = notification.DateModifiedUTC.ToLocalTime().ToString("d");
            }

            return notificationDescription;
        }
    }
}
