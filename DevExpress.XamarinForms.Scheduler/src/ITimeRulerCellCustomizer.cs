/*
 * Callback contract that lets callers adjust one time ruler cell view model.
 */
namespace DevExpress.XamarinForms.Scheduler {
	public interface ITimeRulerCellCustomizer {
		void Customize(TimeRulerCellViewModel timeRulerCell);
	}
}
