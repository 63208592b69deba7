/*
 * Callback contract that lets callers adjust one appointment view model before use.
 */
namespace DevExpress.XamarinForms.Scheduler {
	public interface IAppointmentCustomizer {
		void Customize(AppointmentViewModel appointment);
	}
}
