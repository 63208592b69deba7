/*
 * Code-behind for a XAML page compiled at build time, adding no behaviour beyond loading its
 * markup.
 */
using AMSApp.Renderers;
using AMSApp.ViewModels;
using FenlaNor.AMS.Xamarin.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AMSApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DownloadTacticalVideoPage : FPContentPage
    {
        public DownloadTacticalVideoPage()
        {
            // Builds the controls declared in the XAML, so named elements stay null before this
            // call.
            InitializeComponent();
        }
    }
}
