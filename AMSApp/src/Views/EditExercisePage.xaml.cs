/*
 * Page whose constructor only loads the layout declared in its XAML.
 */
using AMSApp.Renderers;

namespace AMSApp.Views {

	public partial class EditExercisePage : FPContentPage {
		public EditExercisePage() {
			// Builds the controls from the companion XAML markup.
			InitializeComponent();
		}
	}
}
