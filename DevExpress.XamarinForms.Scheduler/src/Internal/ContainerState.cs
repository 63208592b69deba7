/*
 * States of a cell container: actual, dirty, layout processed, or empty.
 */
namespace DevExpress.XamarinForms.Scheduler.Internal {
	public enum ContainerState {
		Actual, Dirty, LayoutContextProcessed, Empty
	}
}
