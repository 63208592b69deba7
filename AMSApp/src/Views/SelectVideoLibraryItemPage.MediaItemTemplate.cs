/*
 * Builds in code the item template for a media list, where each item gets both a video player and
 * an image, and only the one whose Type equals the matching media kind is shown. Converters are
 * looked up by key, first in the page's resources and then in the application's. Tapping an image
 * sends the item to a command on the page's binding context.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using AMSApp.Helpers;
using AMSApp.Renderers;
using AMSApp.ViewModels;

using Xamarin.CommunityToolkit.UI.Views;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Xamarin.Forms;

namespace AMSApp.Views
{
	public partial class SelectVideoLibraryItemPage : FPContentPage
	{
		public SelectVideoLibraryItemPage()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Returns null when neither dictionary has the key; the callers' as-casts then give null
		/// converters.
		/// </summary>
		private object FindResource(string key)
		{
			if (Resources != null && Resources.TryGetValue(key, out var value))
				return value;
			if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
				return value;
			return null;
		}

		private DataTemplate CreateMediaItemTemplate()
		{
			return new DataTemplate(() =>
			{
				// Lookups run inside the factory, so they happen each time an item view is
				// created, not once when the template is built.
				var equalConverter = FindResource("equalConverter") as IValueConverter;
				var storedFileIdToImageSourceConverter = FindResource("storedFileIdToImageSourceConverter") as IValueConverter;

				var video = new CustomMediaElementXamarin
				{
					StyleId = "video",
					HeightRequest = 350,
					ShowsPlaybackControls = true,
					AutoPlay = false,
					Aspect = Aspect.AspectFill,
					VerticalOptions = LayoutOptions.FillAndExpand,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					BackgroundColor = Color.FromHex("#f2f2f2")
				};
				// TwoWay lets playback state changes from the player flow back into the item's
				// State, as well as set it.
				video.SetBinding(MediaElement.CurrentStateProperty, new Binding("State", BindingMode.TwoWay));
				video.SetBinding(VisualElement.IsVisibleProperty, new Binding("Type", converter: equalConverter, converterParameter: SCExerciseMediaItemType.Video));
				video.SetBinding(CustomMediaElementXamarin.PosterImageProperty, new Binding("Thumb", converter: storedFileIdToImageSourceConverter));
				AbsoluteLayout.SetLayoutFlags(video, AbsoluteLayoutFlags.All);
				AbsoluteLayout.SetLayoutBounds(video, new Rectangle(0, 0, 1, 1));
				video.SetBinding(MediaElement.SourceProperty, new Binding("Source"));
				video.SetBinding(CustomMediaElementXamarin.PlayCommandProperty, new Binding("PlayCommand"));
				video.SetBinding(CustomMediaElementXamarin.PauseCommandProperty, new Binding("PauseCommand"));

				var image = new Image
				{
					HeightRequest = 350,
					Aspect = Aspect.AspectFill
				};
				image.SetBinding(VisualElement.IsVisibleProperty, new Binding("Type", converter: equalConverter, converterParameter: SCExerciseMediaItemType.Image));
				image.SetBinding(Image.SourceProperty, new Binding("Source", converter: storedFileIdToImageSourceConverter));

				var tapGesture = new TapGestureRecognizer();
				// An item view's BindingContext is the list item, so the command is read from the
				// page (source: this), while "." passes the item itself as the parameter.
				tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.OpenImageCommand", source: this));
				tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
				image.GestureRecognizers.Add(tapGesture);

				var stack = new StackLayout
				{
					Orientation = StackOrientation.Vertical
				};
				stack.Children.Add(video);
				stack.Children.Add(image);

				var border = new Border
				{
					Padding = new Thickness(0),
					Margin = new Thickness(0, 0, 8, 0)
				};
				border.SetOnAppTheme(VisualElement.BackgroundColorProperty, Color.FromHex("#f2f2f2"), Color.FromHex("#010101"));
				// The string "15" is parsed by the converter the same way a XAML attribute value
				// would be.
				border.SetValue(Border.MultiCornerRadiusProperty, new CornerRadiusTypeConverter().ConvertFromInvariantString("15"));
				border.Content = stack;

				return new ContentView
				{
					Content = border
				};
			});
		}
	}
}
