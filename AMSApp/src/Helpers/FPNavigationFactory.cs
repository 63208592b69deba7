using AMSApp.Shared;
using Xamarin.Forms;

namespace AMSApp.Helpers
{
    public static class FPNavigationFactory
    {
        /// <summary>
        /// The app's navigation over a page's Navigation; one that already is an IFPNavigation is
        /// returned as it is.
        /// </summary>
        public static IFPNavigation Get(INavigation navigation)
        {
            return navigation as IFPNavigation ?? new FPNavigation { Navigation = navigation };
        }
    }
}
