/*
 * Builds the item template for the playlist tabs. Each tab is a border with a thin top line,
 * holding a vertical stack with a fixed logo and a bold, word-wrapped label bound to the item's
 * Name. The label's text colour comes from a multi-binding that compares the tab's own item with
 * the page view model's Playlist and passes two colour strings.
 */
using System;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;
using Xamarin.Essentials;

using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Xamarin.Forms;
using FenlaNor.AMS.Xamarin.Core;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.DataAccess;

using DalneTor.GameAnalysis.MatchView;

using DalneTor.Video;
using DalneTor.Core;
using DalneTor.Utilities;
using DevExpress.XamarinForms.Charts;

using AMSApp.ViewModels;
using AMSApp.Renderers;
using AMSApp.Converters;
using AMSApp.Helpers;
using AMSApp.Helpers.ListItems;

namespace AMSApp.Views
{
	public partial class GameAnalysisVideoViewerPage : FPContentPage
	{
		private DataTemplate CreatePlaylistTabItemTemplate()
		{
			// The factory lambda runs for each realized item, so every tab gets its own controls
			// and bindings.
			return new DataTemplate(() =>
			{
				var tabItem = new FenlaNor.AMS.Xamarin.Forms.Border();
				tabItem.SetValue(FenlaNor.AMS.Xamarin.Forms.Border.BorderColorProperty, Color.FromHex("#B2B2B2"));
				// Only the top edge is 0.5 thick; the other three sides are zero.
				tabItem.SetValue(FenlaNor.AMS.Xamarin.Forms.Border.BorderThicknessProperty, new Thickness(0, 0.5, 0, 0));

				var stack = new StackLayout
				{
					Orientation = StackOrientation.Vertical
				};

				var logo = new Image
				{
					Source = "fp_80.png",
					WidthRequest = 30,
					HeightRequest = 30
				};
				Grid.SetRow(logo, 0);
				Grid.SetColumn(logo, 0);
				stack.Children.Add(logo);

				var nameLabel = new Label
				{
					HorizontalOptions = LayoutOptions.Center,
					HorizontalTextAlignment = TextAlignment.Center,
					VerticalOptions = LayoutOptions.Center,
					LineBreakMode = LineBreakMode.WordWrap,
					Margin = new Thickness(0),
					WidthRequest = 115,
					FontSize = 10,
					FontAttributes = FontAttributes.Bold
				};
				Grid.SetRow(nameLabel, 1);
				Grid.SetColumn(nameLabel, 0);
				// Name is resolved against the tab's binding context, which is the playlist item.
				nameLabel.SetBinding(Label.TextProperty, new Binding("Name"));

				// IsEqualConverter receives the four binding values in the order they are added:
				// tab item, page Playlist, then the two colour strings.
				var textColorBinding = new MultiBinding
				{
					Converter = new IsEqualConverter()
				};
				textColorBinding.Bindings.Add(new Binding("BindingContext", source: tabItem));
				// Sourcing from the page means this value follows the page's view model, not the
				// tab item.
				textColorBinding.Bindings.Add(new Binding("BindingContext.Playlist", source: this));
				// A "." path on a constant source passes the string itself as the value.
				textColorBinding.Bindings.Add(new Binding(".", source: "#3478f3"));
				textColorBinding.Bindings.Add(new Binding(".", source: "#959595"));
				nameLabel.SetBinding(Label.TextColorProperty, textColorBinding);

				stack.Children.Add(nameLabel);

				tabItem.Content = stack;

				return tabItem;
			});
		}
	}
}
