/*
 * Code-behind for a page whose layout is defined in XAML.
 */
using AMSApp.Renderers;

namespace AMSApp.Views
{
    public partial class SelectExercisePage : FPContentPage
    {
        public SelectExercisePage()
        {
            // Builds the XAML-declared controls; must run before they are used.
            InitializeComponent();
        }
    }
}
