/*
 * Builds in code the item template for the page's code cells: each item becomes a 45-unit square
 * holding a cached image, with a background that depends on the item and the page's selected
 * rating.
 */
#pragma warning disable
namespace AMSApp.Views
{
	[global::Xamarin.Forms.Xaml.XamlFilePathAttribute("Views\\GameAnalysisVideoViewerPage.xaml")]
	public partial class GameAnalysisVideoViewerPage : global::AMSApp.Renderers.FPContentPage
	{
		private global::Xamarin.Forms.DataTemplate CreateCodeCellTemplate()
		{
			return new global::Xamarin.Forms.DataTemplate(() =>
			{
				var codeCell = new global::Xamarin.Forms.ContentView
				{
					StyleId = "CodeCell",
					WidthRequest = 45d,
					HeightRequest = 45d
				};

				// The converter gets four values in order: the cell's item, the page's
				// SelectedRating, Gray, then Transparent; changing the order of the adds changes
				// its input.
				var backgroundBinding = new global::Xamarin.Forms.MultiBinding
				{
					Converter = new global::AMSApp.Converters.IsEqualConverter()
				};
				backgroundBinding.Bindings.Add(new global::Xamarin.Forms.Binding("BindingContext", source: codeCell));
				// Bound against the page, so a change of selected rating re-evaluates every cell's
				// background.
				backgroundBinding.Bindings.Add(new global::Xamarin.Forms.Binding("BindingContext.SelectedRating", source: this));
				// With a Source and no path, the binding yields the constant color itself.
				backgroundBinding.Bindings.Add(new global::Xamarin.Forms.Binding { Source = global::Xamarin.Forms.Color.Gray });
				backgroundBinding.Bindings.Add(new global::Xamarin.Forms.Binding { Source = global::Xamarin.Forms.Color.Transparent });
				codeCell.SetBinding(global::Xamarin.Forms.VisualElement.BackgroundColorProperty, backgroundBinding);

				var image = new global::FFImageLoading.Forms.CachedImage
				{
					WidthRequest = 45d,
					HeightRequest = 45d,
					VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center,
					HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center
				};
				image.SetBinding(
					global::FFImageLoading.Forms.CachedImage.SourceProperty,
					new global::Xamarin.Forms.Binding("ImageUrl", converter: FindConverter("storedFileIdToImageSourceConverter")));
				codeCell.Content = image;

				return new global::AMSApp.Renderers.FPFastCell { View = codeCell };
			});
		}

		/// <summary>
		/// Page resources win over application resources; a missing key or a value that is not a
		/// converter gives null, leaving the image binding unconverted.
		/// </summary>
		private global::Xamarin.Forms.IValueConverter FindConverter(string key)
		{
			object value;
			if (Resources != null && Resources.TryGetValue(key, out value))
				return value as global::Xamarin.Forms.IValueConverter;
			if (global::Xamarin.Forms.Application.Current != null
				&& global::Xamarin.Forms.Application.Current.Resources != null
				&& global::Xamarin.Forms.Application.Current.Resources.TryGetValue(key, out value))
				return value as global::Xamarin.Forms.IValueConverter;
			return null;
		}
	}
}
#pragma warning restore
