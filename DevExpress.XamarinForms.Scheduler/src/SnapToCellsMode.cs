/*
 * Whether appointments snap to cells: automatically, always, or never.
 */
namespace DevExpress.XamarinForms.Scheduler {
	public enum SnapToCellsMode {
		Auto,
		Always,
		Never
	}
}
