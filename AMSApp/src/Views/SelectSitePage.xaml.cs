/*
 * Xamarin.Forms page whose XAML is compiled at build time and only loaded here.
 */
using AMSApp.Renderers;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.App;
using FenlaNor.Central.Sync;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AMSApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectSitePage : FPContentPage
    {

        public SelectSitePage()
        {
            // Builds the XAML-declared controls; omitting it leaves the page empty.
            InitializeComponent();
        }
    }
}
