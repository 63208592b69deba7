/*
 * Callback contract that lets callers adjust one all-day area cell view model.
 */
namespace DevExpress.XamarinForms.Scheduler {
	public interface IAllDayAreaCellCustomizer {
		void Customize(AllDayAreaCellViewModel cell);
	}
}
