/*
 * Binds the day-based wrapper to the Forms WeekView type.
 */
namespace DevExpress.XamarinForms.Scheduler.Android.Internal {
    public class WeekViewWrapper : DayViewBaseWrapper<WeekView>{
    }
}
