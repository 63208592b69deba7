/*
 * Kinds of appointment: a normal one, a recurrence pattern, or an occurrence of it.
 */
namespace DevExpress.XamarinForms.Scheduler {
	public enum AppointmentType {
		Normal,
		Pattern,
		Occurrence,
		ChangedOccurrence,
		DeletedOccurrence
	}
}
