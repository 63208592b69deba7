// Stands in for Xamarin.CommunityToolkit's XCT.Init (Xamarin.CommunityToolkit).
using System.Runtime.CompilerServices;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.CommunityToolkit.UI.Views;

namespace Xamarin.CommunityToolkit.Helpers
{
    public static class XCT
    {
        /// <summary>
        /// Makes the toolkit ready before any page loads: its bindable and attached properties are
        /// registered, so XAML and code that set them find them.
        /// </summary>
        public static void Init()
        {
            RuntimeHelpers.RunClassConstructor(typeof(ShadowEffect).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(MediaElement).TypeHandle);
        }
    }
}
