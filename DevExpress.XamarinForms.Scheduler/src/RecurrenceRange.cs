/*
 * How a recurrence ends: never, after a count of occurrences, or by a date.
 */
namespace DevExpress.XamarinForms.Scheduler {
	public enum RecurrenceRange {
		NoEndDate = 0,
		OccurrenceCount = 1,
		EndByDate = 2
	}
}
