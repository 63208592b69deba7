using Xamarin.Forms;

namespace FenlaNor.AMS.Xamarin.Core
{
    public static class DeviceHelper
    {
        /// <summary>
        /// The value of Device.RuntimePlatform on a Mac.
        /// </summary>
        public const string Mac = Device.macOS;
    }
}
