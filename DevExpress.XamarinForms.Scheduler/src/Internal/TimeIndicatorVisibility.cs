/*
 * When the time indicator shows: never, always, in the today view, or on the current date.
 */
namespace DevExpress.XamarinForms.Scheduler.Internal {
	public enum TimeIndicatorVisibility {
		Never,
		Always,
		TodayView,
		CurrentDate
	}
}
