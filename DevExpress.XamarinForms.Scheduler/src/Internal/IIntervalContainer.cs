/*
 * Contract for anything that exposes a date-time range as its Interval.
 */
namespace DevExpress.XamarinForms.Scheduler.Internal {
	public interface IIntervalContainer {
		DateTimeRange Interval { get; }
	}
}
