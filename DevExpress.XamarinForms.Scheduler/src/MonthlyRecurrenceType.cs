/*
 * Monthly recurrence falls either on a day number or on a day of the week.
 */
namespace DevExpress.XamarinForms.Scheduler {
	public enum MonthlyRecurrenceType {
		OnDayNumber = 0,
		OnDayOfWeek
	}
}
