/*
 * Builds the password-entry page: the constructor loads the XAML, takes its view model from the
 * running App, and subscribes to the email registration view's registered event when that view
 * exists. A template factory makes one button per external sign-in option, binding icon, label and
 * colors to the option item, and enabled state and command to the page's view model.
 */
using AMSApp.Core;
using AMSApp.DPVisionRegistrations;
using AMSApp.Helpers;
using AMSApp.Renderers;
using AMSApp.ViewModels;
using DalneTor.Utilities;
using FenlaNor.AMS.Xamarin.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AMSApp.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class EnterPasswordPage : FPContentPage
	{
		public EnterPasswordPage()
		{
			InitializeComponent();
			BindingContext = (Xamarin.Forms.Application.Current as App).EnterPasswordPageViewModel;
			if (customEmailRegistrationView != null)
			{
				customEmailRegistrationView.RegisteredCallback += CustomEmailRegistrationView_RegisteredCallback;
			}
		}

		private void CustomEmailRegistrationView_RegisteredCallback(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Template for one external sign-in option button.
		/// </summary>
		private DataTemplate CreateExternalLoginTemplate()
		{
			return new DataTemplate(() =>
			{
				var button = new FPButtonView();
				button.SetBinding(Button.ImageSourceProperty, new Binding("IconUrl", converter: FindConverter("storedFileIdToImageSourceConverter")));
				// The page is the binding source, so the path reaches the page's view model
				// through BindingContext, while the button's own context stays the option item.
				button.SetBinding(VisualElement.IsEnabledProperty, new Binding("BindingContext.AllowSignIn", source: this));
				button.SetBinding(Button.TextProperty, new Binding("Name"));
				button.SetBinding(Button.CommandProperty, new Binding("BindingContext.LoginExternalCommand", source: this));
				// "." passes the whole option item as the command parameter, so the command knows
				// which option was tapped.
				button.SetBinding(Button.CommandParameterProperty, new Binding("."));
				button.SetValue(Button.FontSizeProperty, 14d);
				button.SetValue(VisualElement.HeightRequestProperty, 44d);
				button.SetBinding(Button.TextColorProperty, new Binding("ForegroundColorArgb", converter: FindConverter("intToColorConverter")));
				button.SetBinding(VisualElement.BackgroundColorProperty, new Binding("BackgroundColorArgb", converter: FindConverter("intToColorConverter")));
				button.SetValue(Button.CornerRadiusProperty, 2);
				button.SetValue(Button.BorderWidthProperty, 0d);
				return button;
			});
		}

		/// <summary>
		/// Page resources are searched before application resources. The result is null when
		/// neither has the key or the entry is not a converter, and the binding then uses the raw
		/// value.
		/// </summary>
		private IValueConverter FindConverter(string key)
		{
			if (Resources != null && Resources.TryGetValue(key, out var value))
			{
				return value as IValueConverter;
			}
			if (Xamarin.Forms.Application.Current?.Resources != null && Xamarin.Forms.Application.Current.Resources.TryGetValue(key, out value))
			{
				return value as IValueConverter;
			}
			return null;
		}
	}
}
