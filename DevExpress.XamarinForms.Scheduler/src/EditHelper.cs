/*
 * Picks the page to open after a scheduler tap: a detail page for a tapped appointment, otherwise
 * an edit page for the tapped interval.
 */
using Xamarin.Forms;

namespace DevExpress.XamarinForms.Scheduler {
    public static class EditHelper {
        public static Page CreateAppointmentPageOnTap(this SchedulerDataStorage storage, SchedulerGestureEventArgs tapArgs, bool useThemeableToolbarIcons = false) {
            Page page = null;
            if(tapArgs.AppointmentInfo?.Appointment != null)
                page = new AppointmentDetailPage(tapArgs.AppointmentInfo.Appointment, storage, useThemeableToolbarIcons);
            else if(tapArgs.IntervalInfo != null)
                page = new AppointmentEditPage(tapArgs.IntervalInfo.Start, tapArgs.IntervalInfo.End, tapArgs.IntervalInfo.AllDay , storage, useThemeableToolbarIcons);
            // Stays null when the tap hit neither an appointment nor an interval.
            return page;
        }
    }
}
