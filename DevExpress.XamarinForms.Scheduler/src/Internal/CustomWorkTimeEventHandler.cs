/*
 * Delegate type for handlers that receive a CustomWorkTimeEventArgs instance.
 */
namespace DevExpress.XamarinForms.Scheduler.Internal {
	public delegate void CustomWorkTimeEventHandler(object sender, CustomWorkTimeEventArgs e);
}
