/*
 * Binds the day-based wrapper to the Forms WorkWeekView type.
 */
namespace DevExpress.XamarinForms.Scheduler.Android.Internal {
    public class WorkWeekViewWrapper : DayViewBaseWrapper<WorkWeekView>{
    }
}
