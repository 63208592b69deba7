/*
 * Two content views that show one of several candidate child views: PlatformView chooses by the
 * running platform and IdiomView by the device idiom, both read from a device service. Candidates
 * live in bindable properties, and the choice is made only in OnBindingContextChanged. Setting a
 * candidate afterwards does not swap the shown content until the binding context changes again.
 * When the matching candidate is null, or the platform or idiom is not listed, Default is shown.
 */
using AMSApp.Helpers;
using FenlaNor.AMS.Metadata;
using Xamarin.Forms;

namespace AMSApp.Renderers
{
	public class PlatformView : ContentView
	{
		public View OnWindows
		{
			get => (View)GetValue(OnWindowsProperty);
			set => SetValue(OnWindowsProperty, value);
		}

		public View OniOS
		{
			get => (View)GetValue(OniOSProperty);
			set => SetValue(OniOSProperty, value);
		}

		public View OnAndroid
		{
			get => (View)GetValue(OnAndroidProperty);
			set => SetValue(OnAndroidProperty, value);
		}

		public View Default
		{
			get => (View)GetValue(DefaultProperty);
			set => SetValue(DefaultProperty, value);
		}	

		protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();

			// For example, on Android with OnAndroid unset, Content becomes Default; if Default is
			// also unset, Content is set to null and nothing is shown.
			switch (_device.RuntimePlatform)
			{
				case Device.UWP:
					Content = OnWindows ?? Default;
					break;
				case Device.iOS:
					Content = OniOS ?? Default;
					break;
				case Device.Android:
					Content = OnAndroid ?? Default;
					break;
				default:
					Content = Default;
					break;
			}
		}

		/// <summary>
		/// A field initializer, so the device service is resolved once per instance when the view
		/// is constructed, before any binding context arrives.
		/// </summary>
		private IFPDevice _device = Resolver.Resolve<IFPDevice>();

		/// <summary>
		/// Registered with a null default, so an unset candidate reads as null and the switch falls
		/// back to Default.
		/// </summary>
		public static readonly BindableProperty OniOSProperty =
			BindableProperty.Create("OniOS", typeof(View), typeof(PlatformView), null, BindingMode.OneWay);

		public static readonly BindableProperty OnAndroidProperty =
			BindableProperty.Create("OnAndroid", typeof(View), typeof(PlatformView), null, BindingMode.OneWay);

		public static readonly BindableProperty OnWindowsProperty =
			BindableProperty.Create("OnWindows", typeof(View), typeof(PlatformView), null, BindingMode.OneWay);

		public static readonly BindableProperty DefaultProperty =
			BindableProperty.Create("Default", typeof(View), typeof(PlatformView), null, BindingMode.OneWay);
	}


	public class IdiomView : ContentView
    {
		public View OnDesktop
		{
			get => (View)GetValue(OnDesktopProperty);
			set => SetValue(OnDesktopProperty, value);
		}

		public View OnPhone
		{
			get => (View)GetValue(OnPhoneProperty);
			set => SetValue(OnPhoneProperty, value);
		}

		public View OnTablet
		{
			get => (View)GetValue(OnTabletProperty);
			set => SetValue(OnTabletProperty, value);
		}

		public View Default
		{
			get => (View)GetValue(DefaultProperty);
			set => SetValue(DefaultProperty, value);
		}	

		protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();

			// Same rule as PlatformView, keyed on the idiom; any other AppTargetIdiom value shows
			// Default.
			switch (_device.Idiom)
			{
				case AppTargetIdiom.Desktop:
					Content = OnDesktop == null ? Default : OnDesktop;
					break;
				case AppTargetIdiom.Phone:
					Content = OnPhone == null ? Default : OnPhone;
					break;
				case AppTargetIdiom.Tablet:
					Content = OnTablet == null ? Default : OnTablet;
					break;
				default:
					Content = Default;
					break;
			}
		}

		/// <summary>
		/// Resolved once per instance at construction, as in PlatformView.
		/// </summary>
		private IFPDevice _device = Resolver.Resolve<IFPDevice>();

		public static readonly BindableProperty OnDesktopProperty =
			BindableProperty.Create("OnDesktop", typeof(View), typeof(IdiomView), null, BindingMode.OneWay);

		public static readonly BindableProperty OnPhoneProperty =
			BindableProperty.Create("OnPhone", typeof(View), typeof(IdiomView), null, BindingMode.OneWay);

		public static readonly BindableProperty OnTabletProperty =
			BindableProperty.Create("OnTablet", typeof(View), typeof(IdiomView), null, BindingMode.OneWay);

		public static readonly BindableProperty DefaultProperty =
			BindableProperty.Create("Default", typeof(View), typeof(IdiomView), null, BindingMode.OneWay);
	}
}
