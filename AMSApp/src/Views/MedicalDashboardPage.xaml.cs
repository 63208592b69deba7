/*
 * Code-behind of a XAML page compiled at build time; its constructor only loads the XAML-defined
 * content.
 */
using AMSApp.Renderers;
using Xamarin.Forms.Xaml;

namespace AMSApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MedicalDashboardPage : FPContentPage
    {
        public MedicalDashboardPage()
        {
            InitializeComponent();
        }
    }
}
