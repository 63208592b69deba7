/*
 * Delegate type for handlers that receive an AppointmentInfoEventArgs instance.
 */
namespace DevExpress.XamarinForms.Scheduler.Internal {
	public delegate void AppointmentInfoEventHandler(object sender, AppointmentInfoEventArgs e);
}
