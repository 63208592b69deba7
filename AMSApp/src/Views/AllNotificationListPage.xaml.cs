/*
 * Code-behind for a Xamarin.Forms page with compiled XAML, adding no behaviour beyond building its
 * markup.
 */
using AMSApp.Helpers;
using AMSApp.Renderers;
using AMSApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AMSApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AllNotificationListPage : FPContentPage
    {

        public AllNotificationListPage()
        {
            // Builds the layout from the XAML; fields for named controls stay null until this
            // call.
            InitializeComponent();
        }
    }
}
