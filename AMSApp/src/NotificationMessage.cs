/*
 * Holds one push notification: its text, type, optional attached file and sender data. The
 * constructor sets the ids and send date to FP's unknown sentinels, not to zero.
 */
using System;
using DalneTor.Core;
using FenlaNor.AMS.Metadata;

namespace AMSApp
{
    public class NotificationMessage
    {
        public int ItemId { get; set; }

        public string Subject { get; set; }

        public string Content { get; set; }

        public PushNotificationMessageType Type { get; set; }

        public StoredFileParams StoredFileParams { get; set; }

        public NotificationMessage()
        {
            Subject = string.Empty;
            Content = string.Empty;
            // Badge and StoredFileParams are not set here, so they stay 0 and null.
            Type = PushNotificationMessageType.Default;

            NotificationId = FP.UnknownId;
            SendDateUTC = FP.UnknownDate;
            SenderId = FP.UnknownId;
            ItemId = FP.UnknownId;
        }

        public int NotificationId { get; set; }
        public DateTime SendDateUTC { get; set; }
        public int SenderId { get; set; }
        public int Badge { get; set; }
    }
}
