using System;
using DevExpress.XamarinForms.Scheduler.Internal;

namespace DevExpress.XamarinForms.Scheduler {
	/// <summary>
	/// Provides properties for identifying an appointment reminder that should be shown or already has been shown.
	/// </summary>
	public class TriggeredReminder : NotifyPropertyChangedBase {
		/// <summary>
		/// Both arguments are required, so Appointment and Reminder are never null afterwards and
		/// the getters below read through them without checks.
		/// </summary>
		internal TriggeredReminder(AppointmentItem item, ReminderItem reminder) {
			if (item == null || reminder == null)
				throw new ArgumentNullException();
			// AlertTime is recomputed on each read, so a 10:00 start with 15 minutes before start
			// alerts at 9:45.
			Appointment = item;
			Reminder = reminder;
		}
		/// <summary>
		/// Gets an <see cref="AppointmentItem"/> the reminder is bound to.
		/// </summary>
		public AppointmentItem Appointment { get; private set; }
		/// <summary>
		/// Gets a reminder alert time; a time when the reminder is displayed. 
		/// </summary>
		public DateTime AlertTime { get { return Appointment.Start - TimeBeforeStart; } }
		/// <summary>
		/// Gets the reminder ID.
		/// </summary>
		public object Id { get { return Reminder.Id; } }
		/// <summary>
		/// Gets the time interval between the reminder alert and the appointment start.
		/// </summary>
		public TimeSpan TimeBeforeStart { get { return Reminder.TimeBeforeStart; } }
		internal ReminderItem Reminder { get; private set; }
	}
}
