/*
 * When the time marker shows: never, always, or in the today view.
 */
namespace DevExpress.XamarinForms.Scheduler.Internal {
	public enum TimeMarkerVisibility {
		Never,
		Always,
		TodayView
	}
}
