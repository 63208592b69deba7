/*
 * Callback contract that lets callers adjust one day view header item view model.
 */
namespace DevExpress.XamarinForms.Scheduler {
	public interface IDayViewHeaderItemCustomizer {
		void Customize(DayViewHeaderItemViewModel header);
	}
}
