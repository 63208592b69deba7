/*
 * Builds the item template for a list of ListControlValue entries, where each item becomes a fast
 * cell holding a light grey, one-row grid. The grid has a 30-unit image column and a text column
 * that takes the remaining width. The image source comes from the item's ImageUrl, passed through
 * a converter that FindConverter looks up by key. The label shows the item's Text.
 */
using AMSApp.ViewModels;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Xamarin.Forms;
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace AMSApp.Views
{
    public partial class SCExercisePage : Renderers.FPContentPage
    {
        private DataTemplate CreateListValueTemplate()
        {
            // The factory runs for each cell created, so every cell gets its own views and repeats
            // the converter lookup.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.FromRgb(242, 242, 242)
                };
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                var image = new CachedImage
                {
                    DownsampleToViewSize = true,
                    BackgroundColor = Color.Gray,
                    Aspect = Aspect.AspectFit,
                    HeightRequest = 30,
                    WidthRequest = 30,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetRow(image, 0);
                Grid.SetColumn(image, 0);
                // If FindConverter returns null, the binding has no converter and ImageUrl reaches
                // Source unconverted. When the binding resolves to null, the placeholder image
                // name is used instead.
                image.SetBinding(CachedImage.SourceProperty,
                    new Binding(nameof(ListControlValue.ImageUrl), converter: FindConverter("storedFileIdToImageSourceConverter"))
                    {
                        TargetNullValue = "emptyportrait.png"
                    });
                grid.Children.Add(image);

                var label = new ExtendedLabel
                {
                    TextColor = Color.Black,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    LineBreakMode = LineBreakMode.TailTruncation
                };
                label.SetValue(ExtendedLabel.LabelFontProperty, Font.SystemFontOfSize(NamedSize.Micro));
                label.SetBinding(Label.TextProperty, nameof(ListControlValue.Text));

                // The 5-unit side padding separates the text from the image and from the cell's
                // right edge.
                var textHolder = new ContentView
                {
                    Padding = new Thickness(5, 0, 5, 0),
                    Content = label
                };
                Grid.SetRow(textHolder, 0);
                Grid.SetColumn(textHolder, 1);
                grid.Children.Add(textHolder);

                return new Renderers.FPFastCell { View = grid };
            });
        }

        /// <summary>
        /// The page's resources are searched before the application's. If the page holds the key
        /// with a value that is not an IValueConverter, the method returns null without checking
        /// application resources. It also returns null when neither dictionary has the key.
        /// </summary>
        private IValueConverter FindConverter(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value as IValueConverter;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value as IValueConverter;
            return null;
        }
    }
}
