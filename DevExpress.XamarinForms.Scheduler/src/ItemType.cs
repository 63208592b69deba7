/*
 * Kinds of stored item: an appointment, a label, or a status.
 */
namespace DevExpress.XamarinForms.Scheduler {
	public enum ItemType {
		AppointmentItem,
		LabelItem,
		StatusItem
	}
}
