/*
 * Which week of the month is meant: none, first through fourth, or the last.
 */
namespace DevExpress.XamarinForms.Scheduler {
	public enum WeekOfMonth {
		None,
		First,
		Second,
		Third,
		Fourth,
		Last
	}
}
