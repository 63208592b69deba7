// Stand-in for DevExpress.XamarinForms.Scheduler.IRecurrenceInfo and RecurrenceInfo (part of the scheduler library that is not served).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.XamarinForms.Scheduler.Internal;

namespace DevExpress.XamarinForms.Scheduler {
    public interface IRecurrenceInfo : INotifyPropertyChanged {
        object Id { get; }
        DateTime Start { get; set; }
        DateTime End { get; set; }
        bool AllDay { get; set; }
        int DayNumber { get; set; }
        WeekOfMonth WeekOfMonth { get; set; }
        WeekDays WeekDays { get; set; }
        int Month { get; set; }
        int OccurrenceCount { get; set; }
        int Periodicity { get; set; }
        RecurrenceRange Range { get; set; }
        RecurrenceType Type { get; set; }
        DayOfWeek FirstDayOfWeek { get; set; }
        string TimeZoneId { get; }
        void Assign(IRecurrenceInfo source);
    }

    /// <summary>
    /// The rule of a recurring appointment: every Periodicity days, weeks (on WeekDays), months or
    /// years (on DayNumber, or on the WeekOfMonth-th of WeekDays), hours or minutes, from Start
    /// until End, for OccurrenceCount occurrences, or without end.
    /// </summary>
    public class RecurrenceInfo : NotifyPropertyChangedBase, IRecurrenceInfo {
        object id = Guid.NewGuid();
        DateTime start = DateTime.Today;
        DateTime end = DateTime.Today;
        bool allDay;
        int dayNumber = 1;
        WeekOfMonth weekOfMonth = WeekOfMonth.None;
        WeekDays weekDays = WeekDays.Monday;
        int month = 1;
        int occurrenceCount = 1;
        int periodicity = 1;
        RecurrenceRange range = RecurrenceRange.NoEndDate;
        RecurrenceType type = RecurrenceType.Daily;
        DayOfWeek firstDayOfWeek = DayOfWeek.Monday;
        string timeZoneId;

        /// <summary>Which XML layout the persistence helpers write.</summary>
        public static XmlSerializationVersion XmlSerializationVersion { get; set; }

        public object Id { get { return id; } set { SetProperty(ref id, value, "Id"); } }
        public DateTime Start { get { return start; } set { SetProperty(ref start, value, "Start"); } }
        public DateTime End { get { return end; } set { SetProperty(ref end, value, "End"); } }
        public bool AllDay { get { return allDay; } set { SetProperty(ref allDay, value, "AllDay"); } }
        public int DayNumber { get { return dayNumber; } set { SetProperty(ref dayNumber, value, "DayNumber"); } }
        public WeekOfMonth WeekOfMonth { get { return weekOfMonth; } set { SetProperty(ref weekOfMonth, value, "WeekOfMonth"); } }
        public WeekDays WeekDays { get { return weekDays; } set { SetWeekDays(value); } }
        public int Month { get { return month; } set { SetProperty(ref month, value, "Month"); } }
        public int OccurrenceCount { get { return occurrenceCount; } set { SetProperty(ref occurrenceCount, value, "OccurrenceCount"); } }
        public int Periodicity { get { return periodicity; } set { SetProperty(ref periodicity, value < 1 ? 1 : value, "Periodicity"); } }
        public RecurrenceRange Range { get { return range; } set { SetProperty(ref range, value, "Range"); } }
        public RecurrenceType Type { get { return type; } set { SetType(value); } }
        public DayOfWeek FirstDayOfWeek { get { return firstDayOfWeek; } set { SetProperty(ref firstDayOfWeek, value, "FirstDayOfWeek"); } }
        public string TimeZoneId { get { return timeZoneId; } }
        internal TimeZoneEngine TimeZoneEngine { get; set; }

        internal void SetTimeZoneId(string value) {
            SetProperty(ref timeZoneId, value, "TimeZoneId");
        }
        internal void SetWeekDays(WeekDays value) {
            SetProperty(ref weekDays, value, "WeekDays");
        }
        internal void SetType(RecurrenceType value) {
            SetProperty(ref type, value, "Type");
        }
        public void Assign(IRecurrenceInfo source) {
            if (source == null)
                return;
            Id = source.Id;
            Start = source.Start;
            End = source.End;
            AllDay = source.AllDay;
            DayNumber = source.DayNumber;
            WeekOfMonth = source.WeekOfMonth;
            SetWeekDays(source.WeekDays);
            Month = source.Month;
            OccurrenceCount = source.OccurrenceCount;
            Periodicity = source.Periodicity;
            Range = source.Range;
            SetType(source.Type);
            FirstDayOfWeek = source.FirstDayOfWeek;
            SetTimeZoneId(source.TimeZoneId);
        }

        /// <summary>
        /// Start times of the occurrences in order, from the first; at most OccurrenceCount of them
        /// with that range, none after End with EndByDate, and without bound otherwise.
        /// </summary>
        internal IEnumerable<DateTime> EnumerateOccurrenceStarts() {
            int count = 0;
            foreach (DateTime candidate in EnumerateCandidates()) {
                if (candidate < Start)
                    continue;
                if (Range == RecurrenceRange.OccurrenceCount && count >= OccurrenceCount)
                    yield break;
                if (Range == RecurrenceRange.EndByDate && candidate.Date > End.Date)
                    yield break;
                count++;
                yield return candidate;
            }
        }
        IEnumerable<DateTime> EnumerateCandidates() {
            DateTime s = Start;
            TimeSpan timeOfDay = s.TimeOfDay;
            switch (Type) {
                case RecurrenceType.Minutely:
                case RecurrenceType.Hourly:
                    TimeSpan step = Type == RecurrenceType.Hourly ? TimeSpan.FromHours(Periodicity) : TimeSpan.FromMinutes(Periodicity);
                    for (DateTime d = s; d <= DateTime.MaxValue - step; d += step)
                        yield return d;
                    yield break;
                case RecurrenceType.Daily:
                    for (DateTime d = s.Date; d < DateTime.MaxValue.Date.AddDays(-Periodicity); d = d.AddDays(Periodicity)) {
                        if (WeekDays == WeekDays.WorkDays && !DaysHelper.IsWorkDay(d.DayOfWeek, WeekDays.WorkDays))
                            continue;
                        yield return d + timeOfDay;
                    }
                    yield break;
                case RecurrenceType.Weekly:
                    DateTime weekStart = DaysHelper.GetWeekStart(s.Date, FirstDayOfWeek);
                    for (DateTime w = weekStart; w < DateTime.MaxValue.Date.AddDays(-7 * Periodicity); w = w.AddDays(7 * Periodicity)) {
                        for (int i = 0; i < 7; i++) {
                            DateTime d = w.AddDays(i);
                            if (DaysHelper.IsWorkDay(d.DayOfWeek, WeekDays))
                                yield return d + timeOfDay;
                        }
                    }
                    yield break;
                case RecurrenceType.Monthly:
                    for (DateTime m = new DateTime(s.Year, s.Month, 1); m.Year < 9999; m = m.AddMonths(Periodicity)) {
                        DateTime? d = DayInMonth(m.Year, m.Month);
                        if (d.HasValue)
                            yield return d.Value + timeOfDay;
                    }
                    yield break;
                case RecurrenceType.Yearly:
                    for (int year = s.Year; year < 9999; year += Periodicity) {
                        DateTime? d = DayInMonth(year, Math.Max(1, Math.Min(12, Month)));
                        if (d.HasValue)
                            yield return d.Value + timeOfDay;
                    }
                    yield break;
            }
        }
        /// <summary>DayNumber of the month (the last day when the month is shorter), or the WeekOfMonth-th day of WeekDays.</summary>
        DateTime? DayInMonth(int year, int month) {
            int daysInMonth = DateTime.DaysInMonth(year, month);
            if (WeekOfMonth == WeekOfMonth.None)
                return new DateTime(year, month, Math.Max(1, Math.Min(DayNumber, daysInMonth)));
            var matches = new List<DateTime>();
            for (int day = 1; day <= daysInMonth; day++) {
                var d = new DateTime(year, month, day);
                if (DaysHelper.IsWorkDay(d.DayOfWeek, WeekDays))
                    matches.Add(d);
            }
            if (matches.Count == 0)
                return null;
            if (WeekOfMonth == WeekOfMonth.Last)
                return matches[matches.Count - 1];
            int index = (int)WeekOfMonth - 1;
            return index < matches.Count ? matches[index] : (DateTime?)null;
        }
    }
}
