/*
 * Code-behind of a XAML page compiled at build time, whose constructor only loads its XAML
 * content.
 */
using AMSApp.Renderers;
using Xamarin.Forms.Xaml;

namespace AMSApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WizardLayoutPage : FPContentPage
    {
        public WizardLayoutPage()
        {
            InitializeComponent();
        }
    }
}
