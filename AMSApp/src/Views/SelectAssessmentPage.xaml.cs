/*
 * Code-behind for a page that builds its XAML layout and, each time it appears, hides the iOS
 * separator line under the navigation bar of its enclosing navigation page.
 */
using AMSApp.Helpers;
using AMSApp.ViewModels;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Xamarin.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Application = Xamarin.Forms.Application;

namespace AMSApp.Views
{
    public partial class SelectAssessmentPage : Renderers.FPContentPage
    {
        public SelectAssessmentPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            var navigationPage = this.GetAncestor<Xamarin.Forms.NavigationPage>();
            // The null-conditional call skips the setting when no NavigationPage ancestor is
            // found, for example when the page is shown modally.
            navigationPage?.On<iOS>().SetHideNavigationBarSeparator(true);            
        }
    }
}
