/*
 * Shows a work week: visible intervals come from FirstDayOfWeek and the WorkDays set. Navigation
 * moves Start by seven calendar days and applies the result through VisibleIntervalsHelper.Update
 * unless a limit interval is set. The previous and next buffers hold the neighbouring work week
 * plus one adjacent day, found by DaysHelper relative to that week's edge and passed through
 * CalcActualVisibleIntervals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.XamarinForms.Scheduler.Internal;

namespace DevExpress.XamarinForms.Scheduler {
    public class WorkWeekView : DayViewBase {
        /// <summary>
        /// Moves one calendar week ahead; the date keeps its time of day here, unlike WeekView,
        /// which truncates to a date.
        /// </summary>
        internal override void NavigateForward(int delta) {
            this.ShiftStartAndCellSelection(this.Start.Add(TimeSpan.FromDays(7)));
        }
        internal override void NavigateBackward(int delta) {
            this.ShiftStartAndCellSelection(this.Start.Add(-TimeSpan.FromDays(7)));
        }
        /// <summary>
        /// Only days in WorkDays are included, within the week laid out by FirstDayOfWeek.
        /// </summary>
        internal override DateTimeRangeCollection CalculateVisibleIntervals(DateTime date) {
            return VisibleIntervalsHelper.CreateWorkWeekIntervals(date, this.FirstDayOfWeek, this.WorkDays);
        }
        protected override void OnStartChangedCore(DateTime start) { }
        /// <summary>
        /// Builds the work week 7 days back, then prepends the day DaysHelper.TryShiftToPrevWorkDay
        /// returns for that week's first start, so the buffer reaches one day further back.
        /// </summary>
        protected override IList<DateTimeRange> CreatePrevExtraVisibleIntervals() {
            DateTimeRangeCollection intervals = CalculateVisibleIntervals(Start.Add(-TimeSpan.FromDays(7)));
            DateTimeRangeCollection additionalInterval = VisibleIntervalsHelper.CreateDaysIntervals(DaysHelper.TryShiftToPrevWorkDay(new List<DateTime>() { intervals.First().Start }, WorkDays));
            intervals.Insert(0, additionalInterval.First());
            intervals = this.CalcActualVisibleIntervals(intervals);
            return intervals;
        }
        /// <summary>
        /// Builds the work week 7 days ahead, then appends the day DaysHelper.TryShiftToNextWorkDay
        /// returns for its last start.
        /// </summary>
        protected override IList<DateTimeRange> CreateNextExtraVisibleIntervals() {
            DateTimeRangeCollection intervals = CalculateVisibleIntervals(Start.Add(TimeSpan.FromDays(7)));
            DateTimeRangeCollection additionalInterval = VisibleIntervalsHelper.CreateDaysIntervals(DaysHelper.TryShiftToNextWorkDay(new List<DateTime>() { intervals.Last().Start }, WorkDays));
            intervals.Add(additionalInterval.First());
            intervals = this.CalcActualVisibleIntervals(intervals);
            return intervals;
        }
        /// <summary>
        /// Returns without change when a limit interval is set; otherwise passes the given date to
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
    }
}
