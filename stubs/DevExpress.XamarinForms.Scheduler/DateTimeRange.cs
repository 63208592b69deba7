// Stand-in for DevExpress.XamarinForms.Scheduler.DateTimeRange (part of the scheduler library that is not served).
using System;
using System.Globalization;

namespace DevExpress.XamarinForms.Scheduler {
    /// <summary>
    /// A span of time from Start (included) to End (excluded). A range whose End is before its
    /// Start is stored with the two swapped.
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(DateTimeRangeTypeConverter))]
    public struct DateTimeRange : IEquatable<DateTimeRange> {
        const string Separator = " - ";
        public static readonly DateTimeRange Empty = new DateTimeRange(DateTime.MinValue, DateTime.MinValue);
        readonly DateTime start;
        readonly DateTime end;

        public DateTimeRange(DateTime start, DateTime end) {
            if (end < start) {
                this.start = end;
                this.end = start;
            } else {
                this.start = start;
                this.end = end;
            }
        }
        public DateTimeRange(DateTime start, TimeSpan duration) : this(start, start + duration) { }

        public static DateTimeRange Today { get { return new DateTimeRange(DateTime.Today, TimeSpan.FromDays(1)); } }
        public DateTime Start { get { return start; } }
        public DateTime End { get { return end; } }
        public TimeSpan Duration { get { return end - start; } }
        public bool IsEmpty { get { return start == end; } }

        /// <summary>True for a moment from Start up to, but not including, End.</summary>
        public bool Contains(DateTime date) {
            return date >= start && date < end;
        }
        /// <summary>True when the other range lies wholly inside this one (touching ends included).</summary>
        public bool Contains(DateTimeRange range) {
            return range.start >= start && range.end <= end;
        }
        /// <summary>True when the ranges overlap or touch.</summary>
        public bool IntersectsWith(DateTimeRange range) {
            return range.start <= end && range.end >= start;
        }
        /// <summary>True when the ranges share some time; touching ends do not count.</summary>
        public bool IntersectsWithExcludingBounds(DateTimeRange range) {
            return range.start < end && range.end > start;
        }
        /// <summary>
        /// As IntersectsWithExcludingBounds, except that a zero-length range counts when its moment
        /// lies in the other range (from its Start, up to its End).
        /// </summary>
        public bool IntersectsWithExcludingBoundsEx(DateTimeRange range) {
            if (range.IsEmpty)
                return IsEmpty ? range.start == start : Contains(range.start);
            if (IsEmpty)
                return range.Contains(start);
            return IntersectsWithExcludingBounds(range);
        }
        /// <summary>The common part of two ranges, or Empty when they do not overlap.</summary>
        public static DateTimeRange Intersect(DateTimeRange a, DateTimeRange b) {
            DateTime s = a.start > b.start ? a.start : b.start;
            DateTime e = a.end < b.end ? a.end : b.end;
            if (s > e)
                return Empty;
            return new DateTimeRange(s, e);
        }
        /// <summary>The smallest range covering both.</summary>
        public static DateTimeRange Union(DateTimeRange a, DateTimeRange b) {
            return new DateTimeRange(a.start < b.start ? a.start : b.start, a.end > b.end ? a.end : b.end);
        }

        public bool Equals(DateTimeRange other) { return start == other.start && end == other.end; }
        public override bool Equals(object obj) { return obj is DateTimeRange && Equals((DateTimeRange)obj); }
        public override int GetHashCode() { return start.GetHashCode() ^ (end.GetHashCode() << 1); }
        public static bool operator ==(DateTimeRange a, DateTimeRange b) { return a.Equals(b); }
        public static bool operator !=(DateTimeRange a, DateTimeRange b) { return !a.Equals(b); }

        public override string ToString() { return ToString(CultureInfo.CurrentCulture); }
        public string ToString(CultureInfo culture) {
            culture = culture ?? CultureInfo.CurrentCulture;
            return start.ToString(culture) + Separator + end.ToString(culture);
        }
        /// <summary>Reads "start - end" (or "start;end") written in the given culture.</summary>
        public static bool TryParse(string value, CultureInfo culture, out DateTimeRange result) {
            result = Empty;
            if (string.IsNullOrWhiteSpace(value))
                return false;
            culture = culture ?? CultureInfo.CurrentCulture;
            string[] parts = value.Split(new[] { Separator }, StringSplitOptions.None);
            if (parts.Length != 2)
                parts = value.Split(';');
            if (parts.Length != 2)
                return false;
            DateTime s, e;
            if (!DateTime.TryParse(parts[0].Trim(), culture, DateTimeStyles.None, out s) || !DateTime.TryParse(parts[1].Trim(), culture, DateTimeStyles.None, out e))
                return false;
            result = new DateTimeRange(s, e);
            return true;
        }
    }

    /// <summary>
    /// A span of time of day from Start to End (End may pass 24:00 for ranges that run past
    /// midnight). A range whose End is before its Start is stored with the two swapped.
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(TimeSpanRangeTypeConverter))]
    public struct TimeSpanRange : IEquatable<TimeSpanRange> {
        const string Separator = " - ";
        public static readonly TimeSpanRange Empty = new TimeSpanRange(TimeSpan.Zero, TimeSpan.Zero);
        public static readonly TimeSpanRange Day = new TimeSpanRange(TimeSpan.Zero, TimeSpan.FromDays(1));
        readonly TimeSpan start;
        readonly TimeSpan end;

        public TimeSpanRange(TimeSpan start, TimeSpan end) {
            if (end < start) {
                this.start = end;
                this.end = start;
            } else {
                this.start = start;
                this.end = end;
            }
        }
        public TimeSpan Start { get { return start; } }
        public TimeSpan End { get { return end; } }
        public TimeSpan Duration { get { return end - start; } }
        public bool IsEmpty { get { return start == end; } }
        /// <summary>A range that starts at or after midnight and has some length.</summary>
        public bool IsValid { get { return start >= TimeSpan.Zero && end > start; } }

        public bool Contains(TimeSpan time) {
            return time >= start && time < end;
        }
        public bool Contains(TimeSpanRange range) {
            return range.start >= start && range.end <= end;
        }
        public bool IntersectsWithExcludingBounds(TimeSpanRange range) {
            return range.start < end && range.end > start;
        }
        public static TimeSpanRange Intersect(TimeSpanRange a, TimeSpanRange b) {
            TimeSpan s = a.start > b.start ? a.start : b.start;
            TimeSpan e = a.end < b.end ? a.end : b.end;
            if (s > e)
                return Empty;
            return new TimeSpanRange(s, e);
        }
        public static TimeSpanRange Union(TimeSpanRange a, TimeSpanRange b) {
            return new TimeSpanRange(a.start < b.start ? a.start : b.start, a.end > b.end ? a.end : b.end);
        }
        /// <summary>The same times of day on a common base date, e.g. for stepping through slots.</summary>
        public DateTimeRange ToDateTimeRange() {
            return new DateTimeRange(DateTime.MinValue + start, DateTime.MinValue + end);
        }

        public bool Equals(TimeSpanRange other) { return start == other.start && end == other.end; }
        public override bool Equals(object obj) { return obj is TimeSpanRange && Equals((TimeSpanRange)obj); }
        public override int GetHashCode() { return start.GetHashCode() ^ (end.GetHashCode() << 1); }
        public static bool operator ==(TimeSpanRange a, TimeSpanRange b) { return a.Equals(b); }
        public static bool operator !=(TimeSpanRange a, TimeSpanRange b) { return !a.Equals(b); }

        public override string ToString() { return ToString(CultureInfo.CurrentCulture); }
        public string ToString(CultureInfo culture) {
            culture = culture ?? CultureInfo.CurrentCulture;
            return start.ToString("c", culture) + Separator + end.ToString("c", culture);
        }
        /// <summary>Reads "start - end" (or "start;end"), each a TimeSpan such as 09:00 or 1.02:00.</summary>
        public static bool TryParse(string value, CultureInfo culture, out TimeSpanRange result) {
            result = Empty;
            if (string.IsNullOrWhiteSpace(value))
                return false;
            culture = culture ?? CultureInfo.CurrentCulture;
            string[] parts = value.Split(new[] { Separator }, StringSplitOptions.None);
            if (parts.Length != 2)
                parts = value.Split(';');
            if (parts.Length != 2)
                return false;
            TimeSpan s, e;
            if (!TimeSpan.TryParse(parts[0].Trim(), culture, out s) || !TimeSpan.TryParse(parts[1].Trim(), culture, out e))
                return false;
            result = new TimeSpanRange(s, e);
            return true;
        }
    }

    [Flags]
    public enum WeekDays {
        Sunday = 1,
        Monday = 2,
        Tuesday = 4,
        Wednesday = 8,
        Thursday = 16,
        Friday = 32,
        Saturday = 64,
        WeekendDays = Sunday | Saturday,
        WorkDays = Monday | Tuesday | Wednesday | Thursday | Friday,
        EveryDay = WeekendDays | WorkDays
    }
}
