/*
 * Supplies platform name strings for IRuntimePlatform and maps Xamarin.Forms device idioms onto
 * AppTargetIdiom. Current, iOS, Android and UWP come from a device service, macOS from a helper
 * constant, and GTK, Tizen and WPF from fixed literals.
 */
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Xamarin.Forms;

namespace AMSApp.Helpers
{
    public class RuntimePlatform : IRuntimePlatform
    {

        /// <summary>
        /// This is resolved in the field initializer, so an IFPDevice must already be registered
        /// with the Resolver before this class is constructed.
        /// </summary>
        private IFPDevice _device = Resolver.Resolve<IFPDevice>();

        public string Current => _device.RuntimePlatform;

        public string iOS => _device.iOS;

        public string Android => _device.Android;

        public string UWP => _device.UWP;

        public string macOS => FenlaNor.AMS.Xamarin.Core.DeviceHelper.Mac;

        public string GTK => "GTK";

        public string Tizen => "Tizen";

        public string WPF => "WPF";

        public static AppTargetIdiom GetAppTargetIdiom(Xamarin.Forms.TargetIdiom value)
        {
            // Because it starts at Unsupported, any TargetIdiom value that no case below matches
            // also maps to Unsupported.
            AppTargetIdiom idiom = AppTargetIdiom.Unsupported;
            switch (value)
            {
                case Xamarin.Forms.TargetIdiom.Unsupported:
                    idiom = AppTargetIdiom.Unsupported;
                    break;

                case Xamarin.Forms.TargetIdiom.Phone:
                    idiom = AppTargetIdiom.Phone;
                    break;

                case Xamarin.Forms.TargetIdiom.Tablet:
                    idiom = AppTargetIdiom.Tablet;
                    break;

                case Xamarin.Forms.TargetIdiom.Desktop:
                    idiom = AppTargetIdiom.Desktop;
                    break;

                case Xamarin.Forms.TargetIdiom.TV:
                    idiom = AppTargetIdiom.TV;
                    break;
            }
            return idiom;
        }


    }
}
