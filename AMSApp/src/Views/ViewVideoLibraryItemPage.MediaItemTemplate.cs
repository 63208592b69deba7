/*
 * Builds, in code, the data template for this page's media items: each item becomes a rounded,
 * theme-colored card stacking a video player above an image, and the item's Type decides which one
 * is shown. Bindings read State, Source, Thumb and the play and pause commands from the item.
 * Converters come from the page's resources, falling back to the application's. The player is
 * registered as "video" in a name scope of its own.
 */
using FenlaNor.AMS.App;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace AMSApp.Views
{
    public partial class ViewVideoLibraryItemPage : Renderers.FPContentPage
    {
        private DataTemplate LoadDataTemplate() => new DataTemplate(() =>
        {
            var video = new Renderers.CustomMediaElementXamarin
            {
                StyleId = "video",
                HeightRequest = 350.0,
                ShowsPlaybackControls = true,
                AutoPlay = false,
                Aspect = Aspect.AspectFill,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromRgba(242, 242, 242, 255)
            };
            // TwoWay, so the player's state changes write back to the item's State, and a new
            // State set on the item drives the player.
            video.SetBinding(MediaElement.CurrentStateProperty, new Binding("State", BindingMode.TwoWay));
            // The image uses the same converter on Type with Image as the parameter, so the two
            // elements toggle off one property.
            video.SetBinding(VisualElement.IsVisibleProperty, new Binding("Type",
                converter: (IValueConverter)GetTemplateResource("equalConverter"),
                converterParameter: SCExerciseMediaItemType.Video));
            // Poster comes from Thumb, while the image below shows Source; both pass through the
            // same stored-file converter.
            video.SetBinding(Renderers.CustomMediaElementXamarin.PosterImageProperty, new Binding("Thumb",
                converter: (IValueConverter)GetTemplateResource("storedFileIdToImageSourceConverter")));
            AbsoluteLayout.SetLayoutFlags(video, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(video, new Rectangle(0.0, 0.0, 1.0, 1.0));
            // Unlike the image, the player binds Source with no converter.
            video.SetBinding(MediaElement.SourceProperty, new Binding("Source"));
            video.SetBinding(Renderers.CustomMediaElementXamarin.PlayCommandProperty, new Binding("PlayCommand"));
            video.SetBinding(Renderers.CustomMediaElementXamarin.PauseCommandProperty, new Binding("PauseCommand"));

            var image = new Image
            {
                HeightRequest = 350.0,
                Aspect = Aspect.AspectFill
            };
            image.SetBinding(VisualElement.IsVisibleProperty, new Binding("Type",
                converter: (IValueConverter)GetTemplateResource("equalConverter"),
                converterParameter: SCExerciseMediaItemType.Image));
            image.SetBinding(Image.SourceProperty, new Binding("Source",
                converter: (IValueConverter)GetTemplateResource("storedFileIdToImageSourceConverter")));

            var border = new FenlaNor.AMS.Xamarin.Forms.Border
            {
                Padding = new Thickness(0.0),
                Margin = new Thickness(0.0, 0.0, 8.0, 0.0),
                Content = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Children =
                    {
                        video,
                        image
                    }
                }
            };
            border.SetAppThemeColor(VisualElement.BackgroundColorProperty, Color.White, Color.FromHex("#010101"));
            // The string passes through the same type converter used for XAML attribute text.
            border.SetValue(FenlaNor.AMS.Xamarin.Forms.Border.MultiCornerRadiusProperty,
                new CornerRadiusTypeConverter().ConvertFromInvariantString("15"));

            var root = new ContentView
            {
                Content = border
            };
            // A new scope per created card keeps each card's "video" name from clashing with the
            // others.
            INameScope nameScope = new NameScope();
            NameScope.SetNameScope(root, nameScope);
            nameScope.RegisterName("video", video);

            return root;
        });

        /// <summary>
        /// A key missing from both dictionaries is not handled here.
        /// </summary>
        private object GetTemplateResource(string key) =>
            Resources.TryGetValue(key, out var value) ? value : Application.Current.Resources[key];
    }
}
