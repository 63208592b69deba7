/*
 * Builds a page whose role buttons are made in code: the constructor loads the XAML layout, and a
 * template factory produces one horizontal container holding a round button per templated item.
 * The button's colors and text follow the container's binding context, while its command and
 * parameter come from separately passed binding sources.
 */
using AMSApp.Common;
using AMSApp.Helpers;
using AMSApp.Renderers;
using AMSApp.ViewModels;
using AMSApp.ViewModels.GameAnalysis;
using AMSApp.ViewModels.KPIs;
using AMSApp.Views.GameAnalysis;
using DalneTor.AMSClient.DataAccess.AMS;
using DalneTor.GameAnalysis.MatchView;
using FenlaNor.AMS.App.Common;
using Plugin.Fingerprint;
using Plugin.Fingerprint.Abstractions;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using AMSApp.ViewModels.Video;
using AMSData = FenlaNor.AMS.AMSData;
using FenlaNor.AMS.DataAccess.AMSSituationPerformance;

namespace AMSApp.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class GameAnalysisVideoViewerPage : FPContentPage
	{
        
		public GameAnalysisVideoViewerPage()
		{
            InitializeComponent();
        }

		// Template for one role button; the role is the container's binding context.
		private DataTemplate CreateRoleButtonTemplate(Element collectionViewCell)
		{
			// The factory runs again each time the template is realised, so every item gets its
			// own container, button and bindings.
			return new DataTemplate(() =>
			{
				var container = new StackLayout
				{
					StyleId = "Container",
					Orientation = StackOrientation.Horizontal
				};

				object converter;
				// Page resources are searched first, then application resources; if neither has
				// the key, the converter stays null and the color bindings pass values through
				// unconverted.
				if (!Resources.TryGetValue("intToColorConverter", out converter) && Application.Current != null)
					Application.Current.Resources.TryGetValue("intToColorConverter", out converter);
				var intToColorConverter = converter as IValueConverter;

				var button = new FenlaNor.AMS.Xamarin.Forms.FPButtonView
				{
					CornerRadius = 20,
					BorderColor = Color.White,
					BorderWidth = 2d,
					WidthRequest = 40d,
					HeightRequest = 40d,
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.Center,
					InputTransparent = false
				};

				button.SetBinding(Button.CommandProperty, new Binding("BindingContext.OpenSelectRoleCommand", source: cv));
				// The parameter is the binding context of the cell passed in, not the container's,
				// so the command receives whatever that cell is bound to.
				button.SetBinding(Button.CommandParameterProperty, new Binding("BindingContext", source: collectionViewCell));
				button.SetValue(FenlaNor.AMS.Xamarin.Forms.FPButtonView.LineBreakModeProperty, LineBreakMode.NoWrap);
				// The integer ARGB values on the container's item become colors through the
				// converter looked up above.
				button.SetBinding(VisualElement.BackgroundColorProperty, new Binding("BindingContext.BackgroundColorArgb", converter: intToColorConverter, source: container));
				button.SetBinding(Button.TextColorProperty, new Binding("BindingContext.ForegroundColorArgb", converter: intToColorConverter, source: container));
				button.SetBinding(Button.TextProperty, new Binding("BindingContext.Text", source: container));
				button.SetValue(FenlaNor.AMS.Xamarin.Forms.FPButtonView.HorizontalTextAlignmentProperty, TextAlignment.Center);

				container.Children.Add(button);
				return container;
			});
		}
	}
}
