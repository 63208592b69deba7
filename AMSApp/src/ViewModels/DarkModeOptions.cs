/*
 * Holds two dark-mode flags, and both are false once an instance is built.
 */
using AMSApp.Helpers;
using FenlaNor.AMS.App;

namespace AMSApp.ViewModels
{
    public class DarkModeOptions
    {
        public bool IsDarkModeSupported = Resolver.Resolve<IPlatformApp>().Debug && false;
        public bool IsDarkModeConvertTestingEnabled = false;
    }
}
