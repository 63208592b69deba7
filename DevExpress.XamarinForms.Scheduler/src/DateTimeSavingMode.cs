/*
 * Modes for how date-time values are saved: by appointment, by storage, or as UTC.
 */
namespace DevExpress.XamarinForms.Scheduler {
	public enum DateTimeSavingMode {
		Appointment,
		Storage,
		Utc
	}
}
