/*
 * Callback contract that lets callers adjust one day view cell view model.
 */
namespace DevExpress.XamarinForms.Scheduler {
	public interface IDayViewCellCustomizer {
		void Customize(DayViewCellViewModel cell);
	}
}
