/*
 * Code-behind for a compiled XAML page whose constructor only loads its markup.
 */
using AMSApp.Renderers;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AMSApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FilterPage : FPContentPage
    {
        public FilterPage()
        {
            // Builds the controls declared in the XAML; named elements are null until this runs.
            InitializeComponent();
        }
    }
}
