/*
 * Schedules reminder notifications through AlarmManager and shows them when the alarm fires.
 * ScheduleLocalNotification packs the reminder as JSON, the message, and the current SiteId and
 * RoleMembershipId into a broadcast intent for Notif. Each intent gets a request code from
 * NextRequestCode, which is recorded in shared preferences. Notif.OnReceive reads the extras back,
 * reschedules a repeating reminder through a new store, and posts the notification.
 * CancelAllLocalNotification goes through the recorded codes to cancel the pending alarms.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.App;
using DalneTor.Core;
using FenlaNor.AMS.App;
using AMSApp.Droid;
using Newtonsoft.Json;
using Android.Widget;

namespace AMSApp.Droid.Helpers
{
    public class DroidFPNotificationStore : IFPNotificationStore
    {
        private int _siteId;
        private int _roleMembershipId;
        /// <summary>
        /// These four names are the intent extra keys shared by the scheduling side and Notif.
        /// Renaming one stops Notif from reading alarms that were scheduled under the old key.
        /// </summary>
        public const string ReminderAttribute = "Reminder";
        public const string MessageAttribute = "Message";
        public const string SiteIdAttribute = "SiteId";
        public const string RoleMembershipIdAttribute = "RoleMembershipId";
        /// <summary>
        /// These are the preference file and keys that hold the set of issued request codes and the
        /// next code to hand out, so both survive process restarts.
        /// </summary>
        private const string RequestCodePrefsName = "DroidFPNotificationStore";
        private const string RequestCodesKey = "RequestCodes";
        private const string NextRequestCodeKey = "NextRequestCode";

        /// <summary>
        /// Both IDs stay FP.UnknownId until a caller sets them, and they are copied into each
        /// intent scheduled afterwards.
        /// </summary>
        public DroidFPNotificationStore()
        {
            SiteId = FP.UnknownId;
            RoleMembershipId = FP.UnknownId;
        }

        public IList<Reminder> Deserialize(string stringValue)
        {
            List<Reminder> result;
            result = JsonConvert.DeserializeObject<List<Reminder>>(stringValue);
            // A null result, as from the JSON literal null, becomes an empty list, so callers get
            // a list rather than null.
            if (result == null)
            {
                result = new List<Reminder>();
            }            
            return result;

        }

        public int RoleMembershipId
        {
            get
            {
                return this._roleMembershipId;
            }
            set
            {
                _roleMembershipId = value;
            }
        }

        public void ScheduleLocalNotification(Reminder reminder, string message)
        {            
            // ConvertTimeToUtc treats a reminder time of Local or Unspecified kind as local time
            // and leaves a Utc time unchanged.
            var time = TimeZoneInfo.ConvertTimeToUtc(reminder.DateTime);
            // epoch is the span from DateTime.MinValue to the Unix epoch. Subtracting its seconds
            // shifts the UTC ticks onto the Unix epoch, and dividing by ticks per millisecond
            // gives the milliseconds that RtcWakeup expects.
            var epoch = new DateTime(1970, 1, 1) - DateTime.MinValue;
            double epochMs = epoch.TotalSeconds;
            var timeInLong = (time.AddSeconds(-epochMs).Ticks/ TimeSpan.TicksPerMillisecond);
               
            var intent = new Intent(MainActivity.CurrentActivity, typeof(Notif));
            intent.PutExtra(ReminderAttribute, JsonConvert.SerializeObject(reminder));
            intent.PutExtra(MessageAttribute, message);
            intent.PutExtra(SiteIdAttribute, SiteId);
            intent.PutExtra(RoleMembershipIdAttribute, RoleMembershipId);            
            // Extras do not count when intents are matched, so each reminder gets its own request
            // code. The codes are recorded so that CancelAllLocalNotification can find them.
            var pendingIntent = PendingIntent.GetBroadcast(MainActivity.CurrentActivity, NextRequestCode(), intent, PendingIntentFlags.UpdateCurrent | PendingIntentFlags.Immutable);
            AlarmManager alarmManager = (AlarmManager)MainActivity.CurrentActivity.GetSystemService(Context.AlarmService);
            alarmManager.Set(AlarmType.RtcWakeup, timeInLong, pendingIntent);

        }

        /// <summary>
        /// Codes start at 1 and wrap back to 1 after int.MaxValue, so 0 is never issued. Each code
        /// is added to the stored set, and both values are written with a synchronous Commit before
        /// returning. Example: a stored next value of 5 returns 5, records "5" and stores 6.
        /// </summary>
        private static int NextRequestCode()
        {
            var prefs = MainActivity.CurrentActivity.GetSharedPreferences(RequestCodePrefsName, FileCreationMode.Private);
            int code = prefs.GetInt(NextRequestCodeKey, 1);
            var codes = new List<string>(prefs.GetStringSet(RequestCodesKey, new List<string>()) ?? new List<string>());
            codes.Add(code.ToString());
            prefs.Edit().PutInt(NextRequestCodeKey, code == int.MaxValue ? 1 : code + 1).PutStringSet(RequestCodesKey, codes).Commit();
            return code;
        }

        /// <summary>
        /// Subtracts the Unix epoch directly from dateTime without regard to its Kind. Inside the
        /// checked block, a double-to-long cast that is out of range throws OverflowException.
        /// </summary>
        public static long ToTotalMillis(DateTime dateTime)
        {
            checked
            {
                return (long)(dateTime - new DateTime(1970, 1, 1)).TotalMilliseconds;
            }
        }

        public string Serialize(IList<Reminder> notifications)
        {            
            return JsonConvert.SerializeObject(notifications);
        }

        public int SiteId
        {
            get
            {
                return this._siteId;
            }
            set
            {
                this._siteId = value;
            }
        }

        public void CancelAllLocalNotification()
        {
            var intent = new Intent(MainActivity.CurrentActivity, typeof(Notif));
            var prefs = MainActivity.CurrentActivity.GetSharedPreferences(RequestCodePrefsName, FileCreationMode.Private);
            var codes = new List<string>(prefs.GetStringSet(RequestCodesKey, new List<string>()) ?? new List<string>());
            // Code 0 is added so that an alarm under request code 0, which NextRequestCode never
            // issues, is cancelled as well.
            codes.Add("0");
            AlarmManager alarmManager = (AlarmManager)MainActivity.CurrentActivity.GetSystemService(Context.AlarmService);
            foreach (var code in codes)
            {
                // This intent matches each scheduled one because extras are ignored, so it cancels
                // the alarm with that request code. Cancelling the PendingIntent then also invalidates it.
                var pendingIntent = PendingIntent.GetBroadcast(MainActivity.CurrentActivity, int.Parse(code), intent, PendingIntentFlags.UpdateCurrent | PendingIntentFlags.Immutable);
                alarmManager.Cancel(pendingIntent);
                pendingIntent.Cancel();
            }
            // Only the code set is cleared. The next-code counter keeps running, so later
            // reminders still get fresh codes.
            prefs.Edit().Remove(RequestCodesKey).Commit();

        }
    }

    [BroadcastReceiver]
    public class Notif : BroadcastReceiver
    {

        /// <summary>
        /// Runs when an alarm fires. A missing site or role extra falls back to FP.UnknownId.
        /// </summary>
        public override void OnReceive(Context context, Intent intent)
        {
            string message = intent.GetStringExtra(DroidFPNotificationStore.MessageAttribute);
            int siteId = intent.GetIntExtra(DroidFPNotificationStore.SiteIdAttribute, FP.UnknownId);
            int roleMembershipId = intent.GetIntExtra(DroidFPNotificationStore.RoleMembershipIdAttribute, FP.UnknownId);
            Reminder reminder = JsonConvert.DeserializeObject<Reminder>(intent.GetStringExtra(DroidFPNotificationStore.ReminderAttribute));
            //re-schedule
            if (reminder.RepeatOption != RepeatOption.None)
            {
                // The new store takes the site and role IDs from the extras, so the next
                // occurrence carries the same values as this one. It is scheduled under a fresh
                // request code.
                reminder.DateTime = Reminder.GetNexRepeatInterval(reminder.RepeatOption, reminder.DateTime);
                DroidFPNotificationStore store = new DroidFPNotificationStore()
                {
                    SiteId = siteId,
                    RoleMembershipId = roleMembershipId
                };
                store.ScheduleLocalNotification(reminder, message);
            }

            var notificationIntent = new Intent(context, typeof(MainActivity));
            PendingIntent contentIntent = PendingIntent.GetActivity(context,
                                    0, notificationIntent,
                                    PendingIntentFlags.OneShot | PendingIntentFlags.Immutable);
            IAMSStrings strings = Xamarin.Forms.DependencyService.Get<IAMSStrings>();
            var n = FCMClient.MyFirebaseMessagingService.GetNotificationBuilder(context, "my_notification_channel")
               .SetWhen(DroidFPNotificationStore.ToTotalMillis(DateTime.Now))
               .SetAutoCancel(true)
               .SetContentTitle(strings.AMS)
               .SetContentText(message)
               .SetSmallIcon(Resource.Drawable.icon_ams_notification)
               .SetContentIntent(contentIntent)
               .Build();

            NotificationManager notificationManager = MainActivity.CurrentActivity.GetSystemService(Context.NotificationService) as NotificationManager;
            // Every reminder notification is posted with ID 0, so a new one replaces any that is
            // still shown.
            notificationManager.Notify(0, n);
        }
    }
}
