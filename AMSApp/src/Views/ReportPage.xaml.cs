/*
 * Code-behind for a report page that passes its lifecycle events on to the ReportViewModel set as
 * its BindingContext. When the page gets a parent it sets up the iOS navigation bar and turns off
 * opening the menu by swipe; when the parent is removed, swiping is turned back on. Going back
 * picks a modal, form-sheet or default pop based on the view model's flags.
 */
using AMSApp.Helpers;
using AMSApp.ViewModels;
using FenlaNor.AMS.Xamarin.Forms;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;

namespace AMSApp.Views
{
    public partial class ReportPage : AMSApp.Renderers.FPContentPage
    {
        public ReportPage()
        {
            InitializeComponent();
        }

        public override void OnPopped()
        {
            base.OnPopped();

            // A missing or different binding context is skipped, so no handlers are removed.
            var vm = this.BindingContext as ReportViewModel;

            vm?.RemoveHandlers();
        }

        protected override async void OnAppearing ()
        {
            base.OnAppearing ();
            var vm = this.BindingContext as ReportViewModel;

            if (vm != null)
                await vm.OnAppearing ();
        }

        protected override void OnParentSet()
        {
            // The view model is read before the base call.
            var vm = this.BindingContext as ReportViewModel;

            base.OnParentSet();

            // With no parent the page has left the visual tree, so menu swiping is allowed again
            // and the navigation bar is left alone.
            if(this.Parent == null)
            {
                Resolver.Resolve<IMenuSwipeHelper>().SetAllowMenuSwipeToOpen(true);
                return;
            }

            var parentNavPage = VisualTreeHelper.GetAncestor<NavigationPage>(this);
            var navPageParams = parentNavPage?.On<iOS>();

            if (navPageParams != null && vm != null)
            {
                var navPageColor = ReportViewModel.GetAlpha(vm.NavBackgroundColor);

                // Any value from GetAlpha other than 255 hides the separator and makes the bar
                // translucent.
                Xamarin.Forms.PlatformConfiguration.iOSSpecific.NavigationPage.SetHideNavigationBarSeparator(navPageParams, navPageColor != 255);
                Xamarin.Forms.PlatformConfiguration.iOSSpecific.NavigationPage.SetIsNavigationBarTranslucent(navPageParams, navPageColor != 255);
            }

            // Swiping stays off while the page is attached, even when the navigation bar settings
            // were skipped.
            Resolver.Resolve<IMenuSwipeHelper>().SetAllowMenuSwipeToOpen(false);
        }

        protected override void OnDisappearing ()
        {
            base.OnDisappearing ();

            var vm = this.BindingContext as ReportViewModel;

            vm?.OnDisappearing ();
        }

        public override async Task OnGoBack(OnBackEventArgs args)
        {
            // IsModal is checked before IsFormSheet, and here the binding context must be a
            // ReportViewModel.
            if (((ReportViewModel)BindingContext).IsModal)
            {
                // A cancelled back request pops nothing.
                if (!args.Cancel)
                    await FPNavigationFactory.Get(this.Navigation).PopModalAsync ();
            }
            else if (((ReportViewModel)BindingContext).IsFormSheet)
            {
                if (!args.Cancel)
                    await FPNavigationFactory.Get(this.Navigation).PopModalFormSheetAsync ();
            }
            else
            {
                await base.OnGoBack(args);
            }
        }
    }
}
