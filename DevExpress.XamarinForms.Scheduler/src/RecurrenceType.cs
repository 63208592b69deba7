/*
 * Recurrence frequencies with explicit numbers; Minutely and Hourly come after Yearly as 4 and 5.
 */
namespace DevExpress.XamarinForms.Scheduler {
    public enum RecurrenceType {
		Daily = 0,
		Weekly = 1,
		Monthly = 2,
		Yearly = 3,
		Minutely = 4,
		Hourly = 5
	}
}
