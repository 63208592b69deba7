/*
 * Pushes a badge count to the app's master-detail main page and, when its flyout is bound to a
 * MenuViewModel, to that menu as well. Nothing happens if the main page is some other type.
 */
using AMSApp.Renderers;
using AMSApp.ViewModels;

namespace AMSApp.Helpers
{
    public static class BadgeHelper
    {
        public static void SetBadge(int badge)
        {
            var currentPage = AppHelper.FPCurrent.MainPage as FPMasterDetailPage;
            if (currentPage != null)
            {
                currentPage.Badge = badge;

                // currentPage is already non-null here, and the null-conditional on Flyout covers
                // a page with no flyout.
                var vm = currentPage?.Flyout?.BindingContext as MenuViewModel;

                if (vm != null)
                {
                    vm.SetBadge(badge);
                }
            }
        }
    }
}
