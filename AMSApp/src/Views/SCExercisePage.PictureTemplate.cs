/*
 * Builds, in code, the view tree for one picture item on the exercise page: a black full-size
 * AbsoluteLayout holding an image, a text strip across the top and a busy spinner, all bound by
 * name to the current BindingContext. Each call to LoadDataTemplate builds a fresh tree and looks
 * up its two converters through FindTemplateResource at that moment, so those resource keys must
 * already be registered on the page or the application before the first call. Children are added
 * image first, then text, then spinner, and AbsoluteLayout draws later children on top, so the
 * text and spinner overlay the picture.
 */
using AMSApp.Renderers;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AMSApp.Views
{
    public partial class SCExercisePage : FPContentPage
    {
        private object LoadDataTemplate()
        {
            var absoluteLayout = new global::Xamarin.Forms.AbsoluteLayout();

            absoluteLayout.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.FillAndExpand);
            absoluteLayout.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.FillAndExpand);
            absoluteLayout.SetValue(global::Xamarin.Forms.VisualElement.BackgroundColorProperty, global::Xamarin.Forms.Color.Black);

            // Resolved once per built tree and shared by the image source binding below; the
            // binding converts the context's ImageUrl value rather than using it directly.
            var imageSourceConverter = (global::Xamarin.Forms.IValueConverter)FindTemplateResource("storedFileIdToImageSourceConverter");

            var cachedImage = new global::FFImageLoading.Forms.CachedImage();

            var cnvInvert = (global::Xamarin.Forms.IValueConverter)FindTemplateResource("cnvInvert");
            // Shown while the bound source is still loading; AspectFit then scales the whole
            // picture to fit, leaving black bars where the aspect ratios differ.
            cachedImage.LoadingPlaceholder = "blank.png";
            cachedImage.SetBinding(global::FFImageLoading.Forms.CachedImage.SourceProperty, new global::Xamarin.Forms.Binding("ImageUrl") { Converter = imageSourceConverter });
            cachedImage.Aspect = global::Xamarin.Forms.Aspect.AspectFit;
            // Proportional bounds (0, 0, 1, 1) with all flags make the image cover the entire
            // layout.
            global::Xamarin.Forms.AbsoluteLayout.SetLayoutBounds(cachedImage, new global::Xamarin.Forms.Rectangle(0d, 0d, 1d, 1d));
            global::Xamarin.Forms.AbsoluteLayout.SetLayoutFlags(cachedImage, global::Xamarin.Forms.AbsoluteLayoutFlags.All);
            // Visibility follows IsBusy as mapped by cnvInvert, the counterpart of the spinner
            // block below, which binds IsBusy directly.
            cachedImage.SetBinding(global::Xamarin.Forms.VisualElement.IsVisibleProperty, new global::Xamarin.Forms.Binding("IsBusy") { Converter = cnvInvert });
            cachedImage.BackgroundColor = global::Xamarin.Forms.Color.Black;
            cachedImage.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.CenterAndExpand);
            cachedImage.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.CenterAndExpand);

            var tapGestureRecognizer = new global::Xamarin.Forms.TapGestureRecognizer();
            // Binds only the command, with no CommandParameter, so a tap executes OpenImageCommand
            // of the item with a null parameter.
            tapGestureRecognizer.SetBinding(global::Xamarin.Forms.TapGestureRecognizer.CommandProperty, new global::Xamarin.Forms.Binding("OpenImageCommand"));
            cachedImage.GestureRecognizers.Add(tapGestureRecognizer);
            absoluteLayout.Children.Add(cachedImage);

            var stackLayout = new global::Xamarin.Forms.StackLayout();

            // Only position and width are proportional: x = 0 and y = 0 pin the strip to the
            // top-left, width 1 spans the full layout, and height stays an absolute 60 units,
            // which the 10-unit padding on each side reduces to 40 units for the label.
            stackLayout.SetValue(global::Xamarin.Forms.AbsoluteLayout.LayoutBoundsProperty, new global::Xamarin.Forms.Rectangle(0d, 0d, 1d, 60d));
            stackLayout.SetValue(global::Xamarin.Forms.Layout.PaddingProperty, new global::Xamarin.Forms.Thickness(10d, 10d, 10d, 10d));
            stackLayout.SetValue(global::Xamarin.Forms.AbsoluteLayout.LayoutFlagsProperty, global::Xamarin.Forms.AbsoluteLayoutFlags.PositionProportional | global::Xamarin.Forms.AbsoluteLayoutFlags.WidthProportional);
            // The whole strip, label included, is hidden unless the item's HasText is true.
            stackLayout.SetBinding(global::Xamarin.Forms.VisualElement.IsVisibleProperty, new global::Xamarin.Forms.Binding("HasText"));

            var extendedLabel = new global::FenlaNor.AMS.Xamarin.Forms.ExtendedLabel();

            extendedLabel.SetBinding(global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding("Text"));
            extendedLabel.SetValue(global::Xamarin.Forms.Label.TextColorProperty, global::Xamarin.Forms.Color.White);
            extendedLabel.SetValue(global::FenlaNor.AMS.Xamarin.Forms.ExtendedLabel.LabelFontProperty, new global::Xamarin.Forms.FontTypeConverter().ConvertFromInvariantString("Medium"));
            extendedLabel.SetValue(global::Xamarin.Forms.Label.HorizontalTextAlignmentProperty, new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString("Center"));
            extendedLabel.SetValue(global::Xamarin.Forms.Label.VerticalTextAlignmentProperty, new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString("Center"));
            // The binding path "." with an explicit Source means the converter receives
            // Color.Black together with the parameter ".5", not the BindingContext, so the
            // background is whatever AlphaConverter returns for that fixed pair.
            extendedLabel.SetBinding(global::Xamarin.Forms.VisualElement.BackgroundColorProperty, new global::Xamarin.Forms.Binding(".") { Source = global::Xamarin.Forms.Color.Black, Converter = global::AMSApp.Converters.AlphaConverter.Instance, ConverterParameter = ".5" });
            extendedLabel.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.CenterAndExpand);
            extendedLabel.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.StartAndExpand);
            extendedLabel.SetValue(global::Xamarin.Forms.Label.LineBreakModeProperty, global::Xamarin.Forms.LineBreakMode.WordWrap);
            stackLayout.Children.Add(extendedLabel);
            absoluteLayout.Children.Add(stackLayout);

            var stackLayout1 = new global::Xamarin.Forms.StackLayout();

            // Shown only while IsBusy is true; it fills the layout with proportional bounds (0, 0,
            // 1, 1).
            stackLayout1.SetBinding(global::Xamarin.Forms.VisualElement.IsVisibleProperty, new global::Xamarin.Forms.Binding("IsBusy"));
            stackLayout1.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Center);
            stackLayout1.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Center);
            stackLayout1.SetValue(global::Xamarin.Forms.AbsoluteLayout.LayoutBoundsProperty, new global::Xamarin.Forms.Rectangle(0d, 0d, 1d, 1d));
            stackLayout1.SetValue(global::Xamarin.Forms.AbsoluteLayout.LayoutFlagsProperty, global::Xamarin.Forms.AbsoluteLayoutFlags.All);

            var activityIndicator = new global::Xamarin.Forms.ActivityIndicator();

            activityIndicator.SetBinding(global::Xamarin.Forms.VisualElement.IsVisibleProperty, new global::Xamarin.Forms.Binding("IsBusy"));
            // IsRunning is bound alongside IsVisible, so the indicator stops animating whenever it
            // is hidden.
            activityIndicator.SetBinding(global::Xamarin.Forms.ActivityIndicator.IsRunningProperty, new global::Xamarin.Forms.Binding("IsBusy"));
            activityIndicator.SetValue(global::Xamarin.Forms.ActivityIndicator.ColorProperty, global::Xamarin.Forms.Color.White);
            activityIndicator.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.CenterAndExpand);
            activityIndicator.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.CenterAndExpand);
            activityIndicator.SetValue(global::Xamarin.Forms.AbsoluteLayout.LayoutBoundsProperty, new global::Xamarin.Forms.Rectangle(0d, 0d, 1d, 1d));
            activityIndicator.SetValue(global::Xamarin.Forms.AbsoluteLayout.LayoutFlagsProperty, global::Xamarin.Forms.AbsoluteLayoutFlags.All);
            // A fixed 50-by-50 request keeps the indicator small inside its full-size container.
            activityIndicator.SetValue(global::Xamarin.Forms.VisualElement.WidthRequestProperty, 50d);
            activityIndicator.SetValue(global::Xamarin.Forms.VisualElement.HeightRequestProperty, 50d);
            stackLayout1.Children.Add(activityIndicator);
            absoluteLayout.Children.Add(stackLayout1);

            return absoluteLayout;
        }

        /// <summary>
        /// Looks in the page's own Resources first, so a page entry overrides an application entry
        /// with the same key. A key missing from the page falls through to the Application.Current
        /// dictionary indexer without any check, so a key missing from both dictionaries is not
        /// caught here.
        /// </summary>
        private object FindTemplateResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return global::Xamarin.Forms.Application.Current.Resources[key];
        }
    }
}
