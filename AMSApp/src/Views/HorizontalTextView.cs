/*
 * Builds a fixed horizontal row of image, text, description and disclosure arrow once in the
 * constructor. Each child is bound to this view's own bindable properties with source set to the
 * view itself, so a new Text, Description, ShowDisclosure, HasImage or ImageSource reaches its
 * child through the binding without any property-changed code. Background, separator and text
 * colours switch between light and dark theme values through SetAppThemeColor.
 */
using FenlaNor.AMS.Xamarin.Forms;
using Xamarin.Forms;

namespace AMSApp.Views
{
    /// <summary>
    /// A list row with its text on the left and its description beside it on the right (the value
    /// of a setting or filter), with HasImage a picture before the text, and with ShowDisclosure an
    /// arrow at the right edge saying that tapping opens more.
    /// </summary>
    public class HorizontalTextView : Border
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(HorizontalTextView), string.Empty, BindingMode.OneWay);

        public static readonly BindableProperty DescriptionProperty = BindableProperty.Create(nameof(Description), typeof(string), typeof(HorizontalTextView), string.Empty, BindingMode.OneWay);

        public static readonly BindableProperty ShowDisclosureProperty = BindableProperty.Create(nameof(ShowDisclosure), typeof(bool), typeof(HorizontalTextView), false, BindingMode.OneWay);

        public static readonly BindableProperty HasImageProperty = BindableProperty.Create(nameof(HasImage), typeof(bool), typeof(HorizontalTextView), false, BindingMode.OneWay);

        public static readonly BindableProperty ImageSourceProperty = BindableProperty.Create(nameof(ImageSource), typeof(ImageSource), typeof(HorizontalTextView), null, BindingMode.OneWay);

        public HorizontalTextView()
        {
            // Only horizontal padding, plus a one-unit bottom border that draws the separator line
            // between stacked rows.
            Padding = new Thickness(8, 0, 8, 0);
            BorderThickness = new Thickness(0, 0, 0, 1);
            // Each pair is the light theme colour first, then the dark one.
            this.SetAppThemeColor(BackgroundColorProperty, Color.White, Color.FromHex("#1a1c1e"));
            this.SetAppThemeColor(BorderColorProperty, Color.FromHex("#D1D1D1"), Color.FromHex("#444348"));

            // The image is hidden unless HasImage is true, and an invisible child takes no room in
            // the StackLayout, so the text then starts at the left edge.
            var image = new Image { WidthRequest = 40, HeightRequest = 40, Aspect = Aspect.AspectFill, VerticalOptions = LayoutOptions.Center };
            // Binding to the view itself rather than to the BindingContext leaves the
            // BindingContext free for whatever the page binds to Text and the other properties.
            image.SetBinding(Image.SourceProperty, new Binding(nameof(ImageSource), source: this));
            image.SetBinding(IsVisibleProperty, new Binding(nameof(HasImage), source: this));

            // StartAndExpand gives the text all leftover width, which pushes the description and
            // arrow to the right edge; a long text is cut at its end.
            var text = new ExtendedLabel { HorizontalTextAlignment = TextAlignment.Start, VerticalTextAlignment = TextAlignment.Center, LineBreakMode = LineBreakMode.TailTruncation, HorizontalOptions = LayoutOptions.StartAndExpand };
            text.SetAppThemeColor(Label.TextColorProperty, Color.Black, Color.White);
            text.SetBinding(Label.TextProperty, new Binding(nameof(Text), source: this));

            // End keeps the description at its own width at the right, and its grey stays the same
            // in both themes.
            var description = new ExtendedLabel { TextColor = Color.Gray, HorizontalTextAlignment = TextAlignment.End, VerticalTextAlignment = TextAlignment.Center, LineBreakMode = LineBreakMode.TailTruncation, HorizontalOptions = LayoutOptions.End };
            description.SetBinding(Label.TextProperty, new Binding(nameof(Description), source: this));

            // The 44 by 44 arrow matches the row's minimum height of 44.
            var disclosure = new Image { Source = "discrotated245.png", WidthRequest = 44, HeightRequest = 44, VerticalOptions = LayoutOptions.Center };
            disclosure.SetBinding(IsVisibleProperty, new Binding(nameof(ShowDisclosure), source: this));

            Content = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 8,
                MinimumHeightRequest = 44,
                Children = { image, text, description, disclosure }
            };
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public string Description
        {
            get => (string)GetValue(DescriptionProperty);
            set => SetValue(DescriptionProperty, value);
        }

        public bool ShowDisclosure
        {
            get => (bool)GetValue(ShowDisclosureProperty);
            set => SetValue(ShowDisclosureProperty, value);
        }

        public bool HasImage
        {
            get => (bool)GetValue(HasImageProperty);
            set => SetValue(HasImageProperty, value);
        }

        public ImageSource ImageSource
        {
            get => (ImageSource)GetValue(ImageSourceProperty);
            set => SetValue(ImageSourceProperty, value);
        }
    }
}
