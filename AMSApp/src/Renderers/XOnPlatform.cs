/*
 * Adds a Windows value: converting yields Windows when the resolved device reports "UWP",
 * otherwise OnPlatform's own conversion.
 */
using AMSApp.Helpers;
using Xamarin.Forms;

namespace AMSApp.Renderers
{
	public class XOnPlatform<T> : OnPlatform<T>
	{
		public T Windows { get; set; }

		public static implicit operator T(XOnPlatform<T> onPlatform)
		{
			var device = Resolver.Resolve<IFPDevice>();

			if (device.RuntimePlatform == "UWP")
			{
				return onPlatform.Windows;
			}

			return (OnPlatform<T>)onPlatform;
		}
	}
}
