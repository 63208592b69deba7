/*
 * Applies the iOS safe-area setting to a Xamarin.Forms page through the platform-specific
 * configuration API; each method passes its flag to SetUseSafeArea.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace AMSApp.Helpers
{
    public static class SafeAreaHelper
    {
        public static void SetDefaultPageSettings(Xamarin.Forms.Page page, bool useSafeArea)
        {
            page.On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(useSafeArea);
        }

        public static void GetDefaultPageSettings(Xamarin.Forms.Page page, bool useSafeArea)
        {
            page.On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(useSafeArea);
        }
    }
}
