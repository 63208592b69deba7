/*
 * Builds the page's list templates: an empty placeholder, and a square cell with a
 * circular-cropped portrait above a bold, truncated name. The person template binds the image and
 * text to SCPersonSessionListItem properties. It gets its image converter through
 * FindStaticResource, which checks page resources before application resources.
 */
using AMSApp.Renderers;
using FenlaNor.AMS.App;
using Xamarin.Forms;
using FenlaNor.AMS.Core;
using DalneTor.Core;
using Xamarin.Essentials;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using FenlaNor.AMS.Xamarin.Forms;

namespace AMSApp.Views
{
   public partial class SCPersonSessionPage : FPContentPage
   {
      private DataTemplate CreateEmptyTemplate()
      {
         // The factory runs once per created cell, so each cell gets its own empty layout that
         // fills the space it is given.
         return new DataTemplate(() => new StackLayout
         {
            VerticalOptions = LayoutOptions.FillAndExpand,
            HorizontalOptions = LayoutOptions.FillAndExpand
         });
      }

      private DataTemplate CreateSessionPersonTemplate()
      {
         return new DataTemplate(() =>
         {
            var cell = new FPViewCell { Height = 88d };

            // Width and height are both 88, matching the cell height, so the 90-degree rotation
            // turns the content without changing the square footprint.
            var container = new ContentView
            {
               Rotation = 90d,
               WidthRequest = 88d,
               HeightRequest = 88d
            };
            container.SetAppThemeColor(VisualElement.BackgroundColorProperty, Color.FromHex("#F2F2F2"), Color.FromHex("#1a1c1e"));

            var stack = new StackLayout
            {
               Spacing = 2d,
               Orientation = StackOrientation.Vertical,
               Padding = new Thickness(5d),
               WidthRequest = 88d,
               VerticalOptions = LayoutOptions.CenterAndExpand
            };

            var image = new CachedImage
            {
               WidthRequest = 45d,
               HeightRequest = 45d,
               DownsampleToViewSize = true
            };
            // If the lookup finds no resource, the cast yields null and the binding passes
            // ImageUrl through unconverted; a null value shows the placeholder portrait instead.
            image.SetBinding(CachedImage.SourceProperty, new Binding(nameof(SCPersonSessionListItem.ImageUrl))
            {
               Converter = FindStaticResource("storedFileIdToImageSourceConverter") as IValueConverter,
               TargetNullValue = "emptyportrait.png"
            });
            image.Transformations.Add(new CircleTransformation());
            stack.Children.Add(image);

            var label = new ExtendedLabel
            {
               VerticalTextAlignment = TextAlignment.Center,
               LineBreakMode = LineBreakMode.TailTruncation,
               HorizontalTextAlignment = TextAlignment.Center,
               FontAttributes = FontAttributes.Bold,
               TextColor = Color.Gray,
               HeightRequest = 16d,
               HorizontalOptions = LayoutOptions.FillAndExpand
            };
            // Micro sizing keeps the name inside the 16-unit label height, and tail truncation
            // cuts longer names.
            label.SetValue(ExtendedLabel.LabelFontProperty, Font.SystemFontOfSize(NamedSize.Micro));
            label.SetBinding(Label.TextProperty, new Binding(nameof(SCPersonSessionListItem.Text)));
            stack.Children.Add(label);

            container.Content = stack;
            cell.View = container;
            return cell;
         });
      }

      /// <summary>
      /// Page resources take precedence over application resources with the same key, and a key
      /// found in neither returns null.
      /// </summary>
      private object FindStaticResource(string key)
      {
         object value;
         if (Resources != null && Resources.TryGetValue(key, out value))
            return value;
         if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
            return value;
         return null;
      }
   }
}
