/*
 * Daily recurrence choice: every calendar day, or weekdays only.
 */
namespace DevExpress.XamarinForms.Scheduler {
	public enum DailyRecurrenceType {
		EveryDay,
		EveryWeekday
	}
}
