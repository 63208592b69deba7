/*
 * Yearly recurrence falls either on a date within a month or on a weekday within a week.
 */
namespace DevExpress.XamarinForms.Scheduler {
	public enum YearlyRecurrenceType {
		InMonth = 0,
		InWeek
	}
}
