/*
 * Colours each scheduler appointment from the calendar item it was built from, using the item's
 * packed ARGB integers.
 */
using AMSApp.Helpers.Calendar;
using DevExpress.XamarinForms.Scheduler;
using Xamarin.Forms;

namespace AMSApp.Converters
{
    /// <summary>
    /// AppointmentCustomizer to set appointment colors from the source calendar item
    /// </summary>
    public class AppointmentCustomizer : IAppointmentCustomizer
    {
        public void Customize(AppointmentViewModel appointment)
        {
            // Appointments whose source object is not an ICalendarItem keep the scheduler's own
            // colours.
            ICalendarItem calendarItem = appointment.Appointment.SourceObject as ICalendarItem;

            if (calendarItem != null)
            {
                // The integer is read as a uint in packed ARGB form, which is what Color.FromUint
                // expects.
                appointment.BackgroundColor = Color.FromUint((uint) calendarItem.BackgroundColorArgb);
                appointment.TextColor = Color.FromUint((uint) calendarItem.TextColorArgb);
            }
        }
    }
}
