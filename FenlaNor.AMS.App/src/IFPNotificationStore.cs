/*
 * Schedules and cancels local reminder notifications and converts reminder lists to and from
 * strings. A settable site id and role membership id are held next to them.
 */
using FenlaNor.AMS.Metadata;
using System.Collections.Generic;

namespace FenlaNor.AMS.App
{
    public interface IFPNotificationStore
    {
        int SiteId { get; set; }
        int RoleMembershipId { get; set; }

        void ScheduleLocalNotification(Reminder notification, string message);
        void CancelAllLocalNotification();
        string Serialize(IList<Reminder> notifications);
        IList<Reminder> Deserialize(string notifications);
    }
}
