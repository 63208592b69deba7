/*
 * Code-behind for a page whose XAML is compiled at build time; it adds no behaviour.
 */
using AMSApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AMSApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SCEntitySessionExerciseViewPage
    {
        public SCEntitySessionExerciseViewPage()
        {
            // Builds the page from its XAML; named elements stay null until this call runs.
            InitializeComponent();
        }
    }
}
