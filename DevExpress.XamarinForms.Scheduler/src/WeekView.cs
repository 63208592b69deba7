/*
 * Drives week-by-week navigation for a day-based view. Moving forward or back shifts Start by the
 * length in days of the current visible span, and VisibleIntervalsHelper rebuilds the week from
 * FirstDayOfWeek. The previous and next buffers each hold the neighbouring week plus one extra day
 * on its outer edge, adjusted by CalcActualVisibleIntervals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.XamarinForms.Core.Internal;
using DevExpress.XamarinForms.Scheduler.Internal;

namespace DevExpress.XamarinForms.Scheduler {
    public class WeekView : DayViewBase {
        internal override void NavigateForward(int delta) {
            DateTime start = Start;
            // The step is the whole visible span's Duration.Days, so a 7-day week moves 7 days;
            // the result is truncated to a date before shifting.
            start = start.Add(TimeSpan.FromDays(ActualVisibleIntervals.Interval.Duration.Days));
            ShiftStartAndCellSelection(start.Date);
        }
        internal override void NavigateBackward(int delta) {
            DateTime start = Start;
            start = start.Add(-TimeSpan.FromDays(ActualVisibleIntervals.Interval.Duration.Days));
            ShiftStartAndCellSelection(start.Date);
        }
        /// <summary>
        /// Returns without change when a limit interval is set; otherwise passes the date to
        /// VisibleIntervalsHelper.Update.
        /// </summary>
        private void ShiftStartAndCellSelection(DateTime start) {
            if (HasLimitInterval)
                return;
            DateTime actualStart = ActualVisibleIntervals[0].Start;
            DateTime newStart = CalculateVisibleIntervals(start).Start;
            TimeSpan scrollShift = (newStart - actualStart);
            if (ShowWorkTimeOnly)
                scrollShift += ActualWorkTime.Start;
            VisibleIntervalsHelper.Update(this, start);
        }
        /// <summary>
        /// Builds the week that contains the date, using FirstDayOfWeek.
        /// </summary>
        internal override DateTimeRangeCollection CalculateVisibleIntervals(DateTime date) {
            return VisibleIntervalsHelper.CreateWeekIntervals(date, FirstDayOfWeek);
        }
        protected override void OnStartChangedCore(DateTime start) { }
        /// <summary>
        /// Takes the week 7 days before Start and inserts the single day before its first day at
        /// the front, so a 7-day week yields 8 days before adjustment by
        /// CalcActualVisibleIntervals.
        /// </summary>
        protected override IList<DateTimeRange> CreatePrevExtraVisibleIntervals() {
            DateTimeRangeCollection intervals = CalculateVisibleIntervals(Start.Add(-TimeSpan.FromDays(7)));
            DateTimeRangeCollection additionalInterval = VisibleIntervalsHelper.CreateDaysIntervals(new List<DateTime>() { intervals.First().Start.AddDays(-1) });
            intervals.Insert(0, additionalInterval.First());
            intervals = this.CalcActualVisibleIntervals(intervals);
            return intervals;
        }
        /// <summary>
        /// Takes the week 7 days after Start and appends the day after its last day, giving 8 days
        /// for a 7-day week before CalcActualVisibleIntervals adjusts them.
        /// </summary>
        protected override IList<DateTimeRange> CreateNextExtraVisibleIntervals() {
            DateTimeRangeCollection intervals = CalculateVisibleIntervals(Start.Add(TimeSpan.FromDays(7)));
            DateTimeRangeCollection additionalInterval = VisibleIntervalsHelper.CreateDaysIntervals(new List<DateTime>() { intervals.Last().Start.AddDays(1) });
            intervals.Add(additionalInterval.First());
            intervals = this.CalcActualVisibleIntervals(intervals);
            return intervals;
        }
    }
}
