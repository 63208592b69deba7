/*
 * Keyboard-style moves of the selection: arrows, page up and down, Home, End.
 */
namespace DevExpress.XamarinForms.Scheduler.Internal {
	public enum SelectionAction {
		Left,
		Right,
		Up,
		Down,
		PageUp,
		PageDown,
		Home,
		End
	}
}
