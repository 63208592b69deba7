/*
 * How much to fill: everything, or only what follows the recurrence essentials.
 */
namespace DevExpress.XamarinForms.Scheduler.Internal {
	public enum FillKind {
		All,
		AfterRecurrenceEssentials,
	}
}
