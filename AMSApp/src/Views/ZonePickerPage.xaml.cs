/*
 * Code-behind of a build-time compiled XAML page; constructing it just loads the content its XAML
 * defines.
 */
using AMSApp.Renderers;
using Xamarin.Forms.Xaml;

namespace AMSApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ZonePickerPage : FPContentPage
    {
        public ZonePickerPage()
        {
            InitializeComponent();
        }
    }
}
