/*
 * Callback contract that lets callers adjust one month view header item view model.
 */
namespace DevExpress.XamarinForms.Scheduler {
	public interface IMonthViewHeaderItemCustomizer {
		void Customize(MonthViewHeaderItemViewModel header);
	}
}
