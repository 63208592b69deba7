/*
 * Builds a list row whose description and arrow are shown or hidden by propertyChanged callbacks
 * on two private children, while the title is a plain binding. The callbacks reach the children
 * through the fields that the constructor fills in. Both children start hidden to match the
 * property defaults.
 */
using Xamarin.Forms;

namespace FenlaNor.AMS.Xamarin.Forms
{
    /// <summary>
    /// A list row of a title with a description under it (left out when empty), and with
    /// ShowDisclosure an arrow on the right saying that tapping opens more.
    /// </summary>
    public class TextView : ContentView
    {
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(TextView), string.Empty, BindingMode.OneWay);

        public static readonly BindableProperty DescriptionProperty =
            BindableProperty.Create(nameof(Description), typeof(string), typeof(TextView), string.Empty, BindingMode.OneWay,
                propertyChanged: (b, o, n) => ((TextView)b)._description.IsVisible = !string.IsNullOrEmpty((string)n));

        public static readonly BindableProperty ShowDisclosureProperty =
            BindableProperty.Create(nameof(ShowDisclosure), typeof(bool), typeof(TextView), false, BindingMode.OneWay,
                propertyChanged: (b, o, n) => ((TextView)b)._disclosure.IsVisible = (bool)n);

        private readonly Label _description;
        private readonly Image _disclosure;

        public TextView()
        {
            var text = new Label { FontSize = 16, LineBreakMode = LineBreakMode.TailTruncation };
            text.SetBinding(Label.TextProperty, new Binding(nameof(Text), source: this));
            // The label starts hidden because a propertyChanged callback does not run for a
            // default value, and the default here is an empty string.
            _description = new Label { FontSize = 13, TextColor = Color.Gray, IsVisible = false };
            _description.SetBinding(Label.TextProperty, new Binding(nameof(Description), source: this));
            // The string is converted implicitly to a file image source. The arrow starts hidden
            // to match the false default of ShowDisclosure.
            _disclosure = new Image { Source = "disclosureindicator.png", WidthRequest = 20, VerticalOptions = LayoutOptions.Center, IsVisible = false };

            var grid = new Grid { Padding = new Thickness(15, 10), ColumnSpacing = 10 };
            // The star column takes all the width the arrow's auto column leaves, so a long title
            // cannot push the arrow off the row.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            // The two numbers are column then row, which puts the texts in the left column and the
            // arrow in the right column of the single row.
            grid.Children.Add(new StackLayout { Spacing = 2, Children = { text, _description } }, 0, 0);
            grid.Children.Add(_disclosure, 1, 0);
            Content = grid;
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
    }
}
