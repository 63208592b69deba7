/*
 * Hands out the navigation helper and the dialog, and sets whether the navigation bar is
 * translucent.
 */
using AMSApp.Helpers.Interfaces;
using AMSApp.Views;
using FenlaNor.AMS.Xamarin.Core;

namespace AMSApp.Helpers
{
    public interface INavigationManager
    {
        void SetIsNavigationBarTranslucent(bool value);
        INavigationHelper GetNavigation();
        IDialog GetDialog();
    }
}
