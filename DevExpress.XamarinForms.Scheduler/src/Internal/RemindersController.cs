/*
 * Tracks appointments that have reminders and computes which reminders fire next. AddItems and
 * RemoveItems keep a list of appointments with reminders, occurrences excluded, in step with a map
 * from reminder id to appointment, and each change raises the storage's RemindersChanged.
 * GetNextReminders inserts the alerts of ordinary appointments into a list sorted by alert time.
 * It then repeatedly asks the pattern controller for the next occurrence of each recurring pattern
 * inside the search window, and finally cuts the list down to the requested count.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DevExpress.XamarinForms.Scheduler.Internal {
    /// <summary>
    /// Search cursor for one pattern reminder: LastTime is the alert time from which the next
    /// occurrence search starts, and it is moved forward after each occurrence found.
    /// </summary>
    class PatternReminder {
        public ReminderItem Reminder { get; private set; }
        public DateTime LastTime { get; private set; }
        public PatternReminder(ReminderItem reminder, DateTime lastTime) {
            this.Reminder = reminder;
            this.LastTime = lastTime;
        }
        public void UpdateLastTime(DateTime dateTime) {
            this.LastTime = dateTime;
        }
    }
    class RemindersController { 
        readonly SchedulerDataStorage storage;
        internal List<AppointmentItem> Appointments { get { return this.appointments; } }
        readonly List<AppointmentItem> appointments = new List<AppointmentItem>();
        readonly Dictionary<object, AppointmentItem> reminderIdToAppointment = new Dictionary<object, AppointmentItem>();
        public RemindersController(SchedulerDataStorage storage) {
            this.storage = storage;
        }
        internal void Clear() {
            appointments.Clear();
            reminderIdToAppointment.Clear();
            storage.RaiseRemindersChanged();
        }
        internal void RemoveItems(IEnumerable<AppointmentItem> items) {
            foreach(AppointmentItem item in items) {
                appointments.Remove(item);
                foreach(ReminderItem reminder in item.InternalReminders)
                    reminderIdToAppointment.Remove(reminder.Id);
            }
            storage.RaiseRemindersChanged();
        }
        internal void AddItems(IEnumerable<AppointmentItem> items) {
            foreach(AppointmentItem item in items) {
                // Occurrences, deleted occurrences and items without reminders are skipped;
                // Dictionary.Add throws ArgumentException if a reminder Id is already mapped.
                if(item.Type == AppointmentType.DeletedOccurrence || item.Type == AppointmentType.Occurrence || !item.HasReminder)
                    continue;
                foreach(ReminderItem reminder in item.InternalReminders)
                    reminderIdToAppointment.Add(reminder.Id, item);
                appointments.Add(item);
            }
            storage.RaiseRemindersChanged();
        }
        internal void Reload(AppointmentItem item) {
            // Removing the item first keeps Dictionary.Add in AddItems from meeting the item's own
            // reminder ids.
            RemoveItems(new AppointmentItem[] { item });
            AddItems(new AppointmentItem[] { item });
            storage.RaiseRemindersChanged();
        }
        internal void Reload(object recurrenceInfoId) {
            storage.RaiseRemindersChanged();
        }
        internal void Update() {
            storage.RaiseRemindersChanged();
        }
        public IList<TriggeredReminder> GetNextReminders(int count, TimeSpan timeInterval) {
            DateTime clientTime = storage.GetClientTime();
            return GetNextReminders(count, clientTime, timeInterval);
        }
        /// <summary>
        /// Ordinary appointments have only a lower bound, initialDate; duration limits only the
        /// search for pattern occurrences.
        /// </summary>
        public IList<TriggeredReminder> GetNextReminders(int count, DateTime initialDate, TimeSpan duration) {
            List<TriggeredReminder> result = new List<TriggeredReminder>();
            List<PatternReminder> remindersForPatternAppointments = new List<PatternReminder>();
            for(int i = 0; i < appointments.Count; ++i) {
                AppointmentItem it = appointments[i];
                foreach(ReminderItem reminder in it.InternalReminders) {
                    if(it.Type == AppointmentType.Pattern) {
                        // Patterns are not added directly. Each reminder of a pattern that has a
                        // recurrence id gets a cursor starting at initialDate for the occurrence
                        // search.
                        if(reminder.Appointment.RecurrenceInfoId != null)
                            remindersForPatternAppointments.Add(new PatternReminder(reminder, initialDate));
                        continue;
                    }
                    // This check comes before the subtraction below, which would fall below
                    // DateTime.MinValue and throw.
                    if(!IsAvailableTimeBeforeStart(it.Start, reminder.TimeBeforeStart))
                        continue;
                    // Alerts earlier than initialDate are dropped; for example, a start of 10:00
                    // with a 15-minute lead gives an alert of 9:45, which is skipped when
                    // initialDate is 9:50.
                    if(it.Start - reminder.TimeBeforeStart < initialDate)
                        continue;
                    if(IsReminderAlreadyExist(result, it, reminder))
                        continue;
                    AddAndSortReminder(result, it, reminder);
                }
            }
            var searchInterval = new DateTimeRange(initialDate, duration);
            ProcessPatternAppointments(result, remindersForPatternAppointments, count, searchInterval);
            // For example, count 3 with five sorted results keeps the three earliest alerts.
            if(result.Count > count)
                result.RemoveRange(count, result.Count - count);
            return result;
        }
        public AppointmentItem FindAppointmentByReminder(Guid reminderGuid) {
            AppointmentItem item;
            // The Guid is boxed as the key, so it matches reminder ids stored as boxed Guids; the
            // method returns null when no tracked reminder has that id.
            if(reminderIdToAppointment.TryGetValue(reminderGuid, out item))
                return item;
            return null;
        }
        void ProcessPatternAppointments(List<TriggeredReminder> triggeredReminders, List<PatternReminder> remindersForPatternAppointments, int maxCount, DateTimeRange searchInterval) {
            // Passes repeat while any cursor yields an occurrence whose result index is below
            // maxCount. A cursor with no further occurrence in the window is set to null and
            // skipped from then on.
            bool changed = true;
            while(changed) {
                changed = false;
                for(int i = 0; i < remindersForPatternAppointments.Count; ++i) {
                    if(remindersForPatternAppointments[i] == null)
                        continue;
                    ReminderItem reminder = remindersForPatternAppointments[i].Reminder;
                    // The range starts at the cursor plus the lead time, which is the earliest
                    // occurrence start whose alert is at or after LastTime; for example, LastTime
                    // 9:45 with a 15-minute lead gives 10:00.
                    DateTimeRange patternRange = new DateTimeRange(remindersForPatternAppointments[i].LastTime + reminder.TimeBeforeStart, searchInterval.End);
                    AppointmentItem nextOcurrence = storage.AppointmentItems.PatternController.FindFirstOccurrence(reminder.Appointment.RecurrenceInfoId, patternRange);
                    if(nextOcurrence == null) {
                        remindersForPatternAppointments[i] = null;
                        continue;
                    }
                    // Moves the cursor so that the next search starts one tick past the occurrence's
                    // end, so it cannot return the same occurrence.
                    remindersForPatternAppointments[i].UpdateLastTime(nextOcurrence.End.AddTicks(1) - reminder.TimeBeforeStart);
                    if(IsReminderAlreadyExist(triggeredReminders, nextOcurrence, reminder))
                        continue;
                    if(!IsAvailableTimeBeforeStart(nextOcurrence.Start, reminder.TimeBeforeStart))
                        continue;
                    int index = -1;
                    // An occurrence whose alert comes before the window start is not inserted. Its
                    // index stays -1, which is below maxCount, so it still keeps the passes going.
                    if(!(nextOcurrence.Start - reminder.TimeBeforeStart < searchInterval.Start))
                        index = AddAndSortReminder(triggeredReminders, nextOcurrence, reminder);
                    // When an insert lands at maxCount or later (for example index 3 with maxCount
                    // 3), later occurrences of that pattern sort after it as well, so this cursor
                    // stops driving further passes.
                    if(index < maxCount)
                        changed = true;
                }
            }
        }
        bool IsAvailableTimeBeforeStart(DateTime start, TimeSpan timeBeforeStart) {
            // Compares the time since DateTime.MinValue with the lead time; for example, a start
            // of MinValue plus 10 minutes with a 15-minute lead returns false.
            return (start - DateTime.MinValue).TotalMilliseconds >= timeBeforeStart.TotalMilliseconds;
        }
        bool IsReminderAlreadyExist(List<TriggeredReminder> triggeredReminders, AppointmentItem appointment, ReminderItem reminder) {
            return triggeredReminders.Any(x => x.Appointment == appointment && x.Reminder == reminder);
        }
        int AddAndSortReminder(List<TriggeredReminder> triggeredReminders, AppointmentItem appointment, ReminderItem reminder) {
            TriggeredReminder tr = new TriggeredReminder(appointment, reminder);
            // When no equal alert time exists, BinarySearch returns the complement of the
            // insertion point, and ~ turns it back (for example -3 becomes 2). On a tie it returns
            // the index of an equal element, and the new item is inserted before that element.
            int index = triggeredReminders.BinarySearch(tr, new TriggeredReminderComparer());
            if(index < 0)
                index = ~index;
            triggeredReminders.Insert(index, tr);
            return index;
        }
    }
    public class TriggeredReminderComparer : IComparer<TriggeredReminder> {
        /// <summary>
        /// Orders by AlertTime alone; equal alert times compare as 0.
        /// </summary>
        public int Compare(TriggeredReminder x, TriggeredReminder y) {
            if(x.AlertTime < y.AlertTime) return -1;
            if(x.AlertTime > y.AlertTime) return 1;
            return 0;
        }
    }  
}
