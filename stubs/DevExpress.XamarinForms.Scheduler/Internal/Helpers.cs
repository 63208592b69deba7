// Stand-ins for the scheduler library's internal helpers (Locker, DateTimeHelper, DaysHelper,
// VisibleIntervalsHelper, DateTimeFormatHelper, IListExtentions, the enumerable extensions): that
// library is not served.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace DevExpress.XamarinForms.Scheduler.Internal {
    /// <summary>A re-entrancy guard: a counter that is locked while above zero.</summary>
    public class Locker {
        int lockCount;
        public bool IsLocked { get { return lockCount > 0; } }
        public void Lock() { lockCount++; }
        public void Unlock() { if (lockCount > 0) lockCount--; }
        public void DoLockedAction(Action action) {
            Lock();
            try { action(); }
            finally { Unlock(); }
        }
        public void DoLockedActionIfNotLocked(Action action) {
            if (IsLocked)
                return;
            DoLockedAction(action);
        }
    }

    public static class DateTimeHelper {
        public static readonly TimeSpan DaySpan = TimeSpan.FromDays(1);
        public static readonly TimeSpan FifteenMinutesSpan = TimeSpan.FromMinutes(15);
        /// <summary>The day's number counted from 1 Jan 0001, the same for every time of that day.</summary>
        public static int GetDayId(DateTime date) {
            return (int)(date.Date.Ticks / TimeSpan.TicksPerDay);
        }
    }

    public static class DateTimeFormatHelper {
        public const string DayNumberStringFormat = "{0:%d}";
        public const string WeekDayStringFormat = "{0:ddd}";
    }

    public static class SchedulerChangeActionsExtensions {
        /// <summary>True when every flag of action is set in actions.</summary>
        public static bool Contains(this SchedulerChangeActions actions, SchedulerChangeActions action) {
            return (actions & action) == action;
        }
    }

    public static class EnumerableExtensions {
        public static void ForEach<T>(this IEnumerable<T> items, Action<T> action) {
            foreach (T item in items.ToList())
                action(item);
        }
        public static IEnumerable<T> Yield<T>(this T item) {
            yield return item;
        }
    }

    public static class IListExtentions {
        /// <summary>
        /// Index of the item whose key equals value in a list sorted by that key, or -1 when there
        /// is none.
        /// </summary>
        public static int BinarySearch<T, TKey>(IList<T> list, TKey value, Func<T, TKey> getKey) where TKey : IComparable<TKey> {
            int lo = 0, hi = list.Count - 1;
            while (lo <= hi) {
                int mid = lo + (hi - lo) / 2;
                int cmp = getKey(list[mid]).CompareTo(value);
                if (cmp == 0)
                    return mid;
                if (cmp < 0)
                    lo = mid + 1;
                else
                    hi = mid - 1;
            }
            return -1;
        }
    }

    /// <summary>Operations on sets of whole days (the dates a day view shows).</summary>
    public static class DaysHelper {
        public static bool IsWorkDay(DayOfWeek dayOfWeek, WeekDays workDays) {
            return (workDays & ToWeekDays(dayOfWeek)) != 0;
        }
        public static WeekDays ToWeekDays(DayOfWeek dayOfWeek) {
            return (WeekDays)(1 << (int)dayOfWeek);
        }
        public static DateTime GetWeekStart(DateTime date, DayOfWeek firstDayOfWeek) {
            int diff = ((int)date.DayOfWeek - (int)firstDayOfWeek + 7) % 7;
            return date.Date.AddDays(-diff);
        }
        public static ObservableCollection<DateTime> CreateContinuousDays(DateTime start, int count) {
            var result = new ObservableCollection<DateTime>();
            for (int i = 0; i < Math.Max(1, count); i++)
                result.Add(start.Date.AddDays(i));
            return result;
        }
        /// <summary>The days moved later by the span they cover (from first to last day).</summary>
        public static ObservableCollection<DateTime> CreateNextDays(this IEnumerable<DateTime> days) {
            return Shift(days, Span(days));
        }
        /// <summary>The days moved later by delta days.</summary>
        public static ObservableCollection<DateTime> CreateNextDays(this IEnumerable<DateTime> days, int delta) {
            return Shift(days, delta);
        }
        public static ObservableCollection<DateTime> CreatePrevDays(this IEnumerable<DateTime> days) {
            return Shift(days, -Span(days));
        }
        public static ObservableCollection<DateTime> CreatePrevDays(this IEnumerable<DateTime> days, int delta) {
            return Shift(days, -delta);
        }
        /// <summary>The days moved so the earliest falls on newStart; the gaps between them stay.</summary>
        public static ObservableCollection<DateTime> CreateShiftedDays(this IEnumerable<DateTime> days, DateTime newStart) {
            if (!days.Any())
                return new ObservableCollection<DateTime> { newStart.Date };
            return Shift(days, (newStart.Date - days.Min().Date).Days);
        }
        public static IEnumerable<DateTime> TryShiftToNextDay(this IEnumerable<DateTime> days) {
            return TryShift(days, Span(days));
        }
        public static IEnumerable<DateTime> TryShiftToPrevDay(this IEnumerable<DateTime> days) {
            return TryShift(days, -Span(days));
        }
        /// <summary>
        /// The days moved later by their span, and further day by day until the first is a work
        /// day; null when there is no work day or the dates would leave the DateTime range.
        /// </summary>
        public static IEnumerable<DateTime> TryShiftToNextWorkDay(this IEnumerable<DateTime> days, WeekDays workDays) {
            return TryShiftToWorkDay(days, workDays, 1);
        }
        public static IEnumerable<DateTime> TryShiftToPrevWorkDay(this IEnumerable<DateTime> days, WeekDays workDays) {
            return TryShiftToWorkDay(days, workDays, -1);
        }
        static IEnumerable<DateTime> TryShiftToWorkDay(IEnumerable<DateTime> days, WeekDays workDays, int direction) {
            if ((workDays & WeekDays.EveryDay) == 0 || !days.Any())
                return null;
            var shifted = TryShift(days, direction * Span(days));
            for (int i = 0; shifted != null && i < 7; i++) {
                if (IsWorkDay(shifted.Min().DayOfWeek, workDays))
                    return shifted;
                shifted = TryShift(shifted, direction);
            }
            return null;
        }
        static int Span(IEnumerable<DateTime> days) {
            if (!days.Any())
                return 1;
            return (days.Max().Date - days.Min().Date).Days + 1;
        }
        static ObservableCollection<DateTime> Shift(IEnumerable<DateTime> days, int delta) {
            return new ObservableCollection<DateTime>(days.Select(x => x.Date.AddDays(delta)));
        }
        static ObservableCollection<DateTime> TryShift(IEnumerable<DateTime> days, int delta) {
            if (!days.Any())
                return null;
            DateTime min = days.Min().Date, max = days.Max().Date;
            if ((delta < 0 && (min - DateTime.MinValue).TotalDays < -delta) || (delta > 0 && (DateTime.MaxValue.Date - max).TotalDays < delta))
                return null;
            return Shift(days, delta);
        }
    }

    /// <summary>Builds the day ranges a view shows and moves a view to new dates.</summary>
    public static class VisibleIntervalsHelper {
        public static DateTimeRangeCollection CreateDaysIntervals(IEnumerable<DateTime> days) {
            var result = new DateTimeRangeCollection();
            if (days == null)
                return result;
            foreach (DateTime day in days.Select(x => x.Date).Distinct().OrderBy(x => x))
                result.Add(new DateTimeRange(day, DateTimeHelper.DaySpan));
            return result;
        }
        /// <summary>The seven days of the week, starting on firstDayOfWeek, that holds date.</summary>
        public static DateTimeRangeCollection CreateWeekIntervals(DateTime date, DayOfWeek firstDayOfWeek) {
            return CreateDaysIntervals(DaysHelper.CreateContinuousDays(DaysHelper.GetWeekStart(date, firstDayOfWeek), 7));
        }
        /// <summary>The work days of the week that holds date.</summary>
        public static DateTimeRangeCollection CreateWorkWeekIntervals(DateTime date, DayOfWeek firstDayOfWeek, WeekDays workDays) {
            var days = DaysHelper.CreateContinuousDays(DaysHelper.GetWeekStart(date, firstDayOfWeek), 7).Where(x => DaysHelper.IsWorkDay(x.DayOfWeek, workDays)).ToList();
            if (days.Count == 0)
                days.Add(date.Date);
            return CreateDaysIntervals(days);
        }
        /// <summary>weekCount week-long ranges, the first being the week that holds start.</summary>
        public static DateTimeRangeCollection CreateMonthIntervals(DateTime start, int weekCount, DayOfWeek firstDayOfWeek) {
            var result = new DateTimeRangeCollection();
            DateTime weekStart = DaysHelper.GetWeekStart(start, firstDayOfWeek);
            for (int i = 0; i < Math.Max(1, weekCount); i++)
                result.Add(new DateTimeRange(weekStart.AddDays(7 * i), TimeSpan.FromDays(7)));
            return result;
        }
        /// <summary>Moves the view so that it starts at start.</summary>
        public static void Update(ViewBase view, DateTime start) {
            view.Start = start;
        }
        /// <summary>Makes the day view show the given days.</summary>
        public static void Update(DayView view, IList<DateTime> days) {
            view.Days = new ObservableCollection<DateTime>(days);
        }
    }
}

namespace DevExpress.XamarinForms.Scheduler.Internal {
    /// <summary>A time zone as the time-zone pickers list it: the zone, its display name and its region.</summary>
    public class TimeZoneInfoWrapper {
        public TimeZoneInfoWrapper(TimeZoneInfo info, string regionInfo = null) {
            Info = info;
            RegionInfo = regionInfo ?? string.Empty;
        }
        public TimeZoneInfo Info { get; }
        public string DisplayName { get { return Info.DisplayName; } }
        public string RegionInfo { get; }
    }
}

namespace DevExpress.XamarinForms.Scheduler.Internal {
    public static class DateTimeRangeExtensions {
        /// <summary>True when the appointment's interval meets the range (a zero-length one when its moment lies in it).</summary>
        public static bool HasAppointment(this DateTimeRange range, AppointmentItem appointment) {
            return range.IntersectsWithExcludingBoundsEx(appointment.Interval);
        }
    }

    /// <summary>Copies of cell draw options with one value changed (the options themselves never change).</summary>
    public static class CellDrawOptionsExtensions {
        public static CellDrawOptions SetBackgroundColor(this CellDrawOptions o, Xamarin.Forms.Color color) {
            return new CellDrawOptions(color, o.AlternateBackgroundColor, o.LeftBorderColor, o.BottomBorderColor, o.BorderThickness.Left, o.BorderThickness.Bottom);
        }
        public static CellDrawOptions SetAlternateBackgroundColor(this CellDrawOptions o, Xamarin.Forms.Color color) {
            return new CellDrawOptions(o.BackgroundColor, color, o.LeftBorderColor, o.BottomBorderColor, o.BorderThickness.Left, o.BorderThickness.Bottom);
        }
        public static CellDrawOptions SetLeftBorderColor(this CellDrawOptions o, Xamarin.Forms.Color color) {
            return new CellDrawOptions(o.BackgroundColor, o.AlternateBackgroundColor, color, o.BottomBorderColor, o.BorderThickness.Left, o.BorderThickness.Bottom);
        }
        public static CellDrawOptions SetBottomBorderColor(this CellDrawOptions o, Xamarin.Forms.Color color) {
            return new CellDrawOptions(o.BackgroundColor, o.AlternateBackgroundColor, o.LeftBorderColor, color, o.BorderThickness.Left, o.BorderThickness.Bottom);
        }
        public static CellDrawOptions SetLeftBorderThickness(this CellDrawOptions o, double thickness) {
            return new CellDrawOptions(o.BackgroundColor, o.AlternateBackgroundColor, o.LeftBorderColor, o.BottomBorderColor, thickness, o.BorderThickness.Bottom);
        }
        public static CellDrawOptions SetBottomBorderThickness(this CellDrawOptions o, double thickness) {
            return new CellDrawOptions(o.BackgroundColor, o.AlternateBackgroundColor, o.LeftBorderColor, o.BottomBorderColor, o.BorderThickness.Left, thickness);
        }
    }
}
