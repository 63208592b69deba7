// Stand-in for the gesture handling of the scheduler's platform renderers (not served, and the
// Android ones in 004/042 stay out of the build): finds the slot and the appointment under a point
// in time of a view and raises the view's Tap or LongPress with them.
using System;
using System.Linq;

namespace DevExpress.XamarinForms.Scheduler.Internal {
    public static class SchedulerGestures {
        /// <summary>Lays the view out now if it has not been yet (as a renderer does when it is first shown).</summary>
        public static void EnsureInitialized(ViewBase view) {
            view.ActionQueue.EnsureInitialized();
        }
        /// <summary>
        /// The slot holding time (in a day view's all-day area when allDay is set; a day in a
        /// month view) and the first appointment laid out there that covers time.
        /// </summary>
        public static SchedulerGestureEventArgs HitTest(ViewBase view, DateTime time, bool allDay = false) {
            EnsureInitialized(view);
            var visualData = view.VisualData;
            if (visualData == null)
                return null;
            IntervalInfo intervalInfo = null;
            AppointmentViewModel hit = null;
            if (visualData is DayViewVisualData dayData) {
                if (allDay) {
                    var container = dayData.AllDayCellContainers.FirstOrDefault(x => x.Interval.Start.Date == time.Date);
                    if (container == null)
                        return null;
                    intervalInfo = new IntervalInfo(time.Date, time.Date.AddDays(1), true);
                    hit = container.Appointments?.FirstOrDefault();
                } else {
                    var container = dayData.CellContainers.FirstOrDefault(x => x.Interval.Contains(time));
                    if (container == null)
                        return null;
                    if (container.Cells == null)
                        container.ForceCreateCells();
                    var cell = container.Cells.FirstOrDefault(x => x.Interval.Contains(time));
                    if (cell == null)
                        return null;
                    intervalInfo = new IntervalInfo(cell.Interval.Start, cell.Interval.End, false);
                    hit = container.Appointments?.Where(x => x.VisibleInterval.Contains(time) || (x.VisibleInterval.IsEmpty && x.VisibleInterval.Start == time))
                        .OrderByDescending(x => x.Column).FirstOrDefault();
                }
            } else if (visualData is MonthViewVisualData monthData) {
                var container = monthData.Weeks.FirstOrDefault(x => x.Intervals.Any(i => i.Contains(time)));
                if (container == null)
                    return null;
                var day = container.Intervals.First(i => i.Contains(time));
                intervalInfo = new IntervalInfo(day.Start, day.End, true);
                int index = container.Intervals.IndexOf(day);
                hit = container.Appointments?.Where(x => x.Column <= index && x.LastColumnPosition >= index).OrderBy(x => x.Row).FirstOrDefault();
            }
            AppointmentInfo appointmentInfo = hit == null ? null : new AppointmentInfo(hit.Appointment, hit.VisibleInterval);
            return new SchedulerGestureEventArgs(intervalInfo, appointmentInfo);
        }
        /// <summary>A gesture on a laid-out appointment: the slot under its start, and the appointment.</summary>
        public static SchedulerGestureEventArgs HitTest(ViewBase view, AppointmentViewModel appointment, bool allDay = false) {
            var args = HitTest(view, appointment.VisibleInterval.Start, allDay);
            if (args == null)
                return null;
            return new SchedulerGestureEventArgs(args.IntervalInfo, new AppointmentInfo(appointment.Appointment, appointment.VisibleInterval));
        }
        public static SchedulerGestureEventArgs Tap(ViewBase view, DateTime time, bool allDay = false) {
            return Raise(view, HitTest(view, time, allDay), view.RaiseTapEvent);
        }
        public static SchedulerGestureEventArgs LongPress(ViewBase view, DateTime time, bool allDay = false) {
            return Raise(view, HitTest(view, time, allDay), view.RaiseLongPressEvent);
        }
        public static SchedulerGestureEventArgs Tap(ViewBase view, AppointmentViewModel appointment, bool allDay = false) {
            return Raise(view, HitTest(view, appointment, allDay), view.RaiseTapEvent);
        }
        public static SchedulerGestureEventArgs LongPress(ViewBase view, AppointmentViewModel appointment, bool allDay = false) {
            return Raise(view, HitTest(view, appointment, allDay), view.RaiseLongPressEvent);
        }
        static SchedulerGestureEventArgs Raise(ViewBase view, SchedulerGestureEventArgs args, Action<SchedulerGestureEventArgs> raise) {
            if (args != null)
                raise(args);
            return args;
        }
    }
}
