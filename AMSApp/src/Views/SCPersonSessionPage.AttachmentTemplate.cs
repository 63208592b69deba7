/*
 * Builds the item template for a page's attachment list. Each item becomes a 90-high row with a
 * 140-wide rounded, bordered tile centred in it. The tile shows an icon bound to the item's
 * ImageSource and a caption bound to its Text. Tapping the tile runs the page's
 * DownloadAttachmentCommand with the item. The icon's converter is looked up by key through
 * FindConverter.
 */
using FFImageLoading.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XFColor = Xamarin.Forms.Color;
using FPForms = FenlaNor.AMS.Xamarin.Forms;

namespace AMSApp.Views
{
    public partial class SCPersonSessionPage : Renderers.FPContentPage
    {
        private DataTemplate CreateAttachmentTemplate()
        {
            // The factory runs once for each realised item, so every row gets its own controls
            // rather than sharing one tree.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    HeightRequest = 90,
                    Margin = new Thickness(0, 10, 0, 10)
                };
                // The two star columns share whatever width is left equally, which centres the
                // fixed column; a 400-wide row splits as 130, 140 and 130.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(140) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                var border = new FPForms.Border { WidthRequest = 140 };
                border.SetValue(FPForms.Border.BorderColorProperty, new XFColor(0.7647058963775635, 0.7647058963775635, 0.7647058963775635, 1));
                border.SetValue(FPForms.Border.BorderThicknessProperty, new Thickness(1));
                border.SetValue(FPForms.Border.MultiCornerRadiusProperty, new CornerRadiusTypeConverter().ConvertFromInvariantString("15"));
                Grid.SetRow(border, 0);
                Grid.SetColumn(border, 1);

                var tap = new TapGestureRecognizer();
                // The source is the page rather than the item, because the tile's binding context
                // is the attachment, and the command lives on the page's BindingContext.
                tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.DownloadAttachmentCommand", source: this));
                // The path "." passes the whole attachment item as the command parameter.
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                border.GestureRecognizers.Add(tap);

                var stack = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Spacing = 0
                };

                var image = new CachedImage
                {
                    HeightRequest = 40,
                    WidthRequest = 40,
                    Margin = new Thickness(0, 20, 0, 0)
                };
                // If no converter is found, the binding gets null and passes ImageSource through
                // unconverted.
                image.SetBinding(CachedImage.SourceProperty, new Binding("ImageSource", converter: FindConverter("FPImageSourceToXFImageSourceConverter")));
                stack.Children.Add(image);

                var label = new FPForms.ExtendedLabel
                {
                    HeightRequest = 25,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.Center,
                    FontSize = 10
                };
                label.SetBinding(Label.TextProperty, new Binding("Text"));
                stack.Children.Add(label);

                border.SetValue(ContentView.ContentProperty, stack);
                grid.Children.Add(border);
                return grid;
            });
        }

        private IValueConverter FindConverter(string key)
        {
            // Page resources win over application resources. A key that exists but holds a
            // non-converter returns null straight away, without checking the application
            // dictionary.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value as IValueConverter;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value as IValueConverter;
            return null;
        }
    }

}
