/*
 * Wraps one page and gives it navigation, dialogs and an iOS bar setting, each based on whichever
 * page the settable Page property holds at call time.
 */
using AMSApp.Helpers.Interfaces;
using FenlaNor.AMS.Xamarin.Core;
using FenlaNor.AMS.Xamarin.Forms;
using Xamarin.Forms;

namespace AMSApp.Helpers
{
    public class NavigationManager : INavigationManager
    {
        public Page Page { get; set; }

        public NavigationManager(Page page)
        {
            Page = page;
        }

        public INavigationHelper GetNavigation()
        {
            // A FlyoutPage is wrapped directly, and any other page goes through its Navigation
            // object; each call builds a new helper.
            if (Page is FlyoutPage)
            {
                return new NavigationHelper((FlyoutPage)Page, NavigationHelperMappings.Instance);
            }
            else
            {
                return new NavigationHelper(FPNavigationFactory.Get(Page.Navigation), NavigationHelperMappings.Instance);
            }
        }

        public void SetIsNavigationBarTranslucent(bool value)
        {
            // With no NavigationPage ancestor, nav is null and the call does nothing.
            var nav = VisualTreeHelper.GetAncestor<NavigationPage>(Page);

            var iosConfiguration = nav?.On<Xamarin.Forms.PlatformConfiguration.iOS>();
            if (iosConfiguration != null)
            {
                Xamarin.Forms.PlatformConfiguration.iOSSpecific.NavigationPage.SetIsNavigationBarTranslucent(iosConfiguration, value);
            }
        }

        public IDialog GetDialog()
        {
            return DialogFactory.Get(Page);
        }
    }
}
