/*
 * Code-behind for a page whose layout is declared in XAML and compiled at build time.
 */
using AMSApp.Helpers;
using AMSApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AMSApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DownloadQueuePage : Renderers.FPContentPage
    {
        public DownloadQueuePage()
        {
            // Builds the XAML-declared controls; named elements stay null until this call runs.
            InitializeComponent();
        }
    }
}
