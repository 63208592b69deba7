/*
 * Lays out a tickable row as a horizontal stack: a check box, a picture, and a column holding the
 * text above the description. Each child is bound back to this view's own properties, with the
 * view itself as the binding source. IsChecked flows both ways between the inner CheckBox and
 * whatever the page binds it to, and a tap recognizer on the whole row can flip it too. The check
 * box shows or hides with CheckBoxIsVisible, and the picture with HasImage.
 */
using Xamarin.Forms;

namespace FenlaNor.AMS.Xamarin.Forms
{
    /// <summary>
    /// A list row that can be ticked: a check box (hidden while CheckBoxIsVisible is off), the
    /// item's picture when HasImage, and its text with a description under it. Tapping anywhere
    /// on the row toggles IsChecked, which binds two ways.
    /// </summary>
    public class CheckBoxView : ContentView
    {
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(CheckBoxView), string.Empty);

        public static readonly BindableProperty DescriptionProperty =
            BindableProperty.Create(nameof(Description), typeof(string), typeof(CheckBoxView), string.Empty);

        public static readonly BindableProperty ImageSourceProperty =
            BindableProperty.Create(nameof(ImageSource), typeof(ImageSource), typeof(CheckBoxView), null);

        public static readonly BindableProperty HasImageProperty =
            BindableProperty.Create(nameof(HasImage), typeof(bool), typeof(CheckBoxView), false);

        public static readonly BindableProperty CheckBoxIsVisibleProperty =
            BindableProperty.Create(nameof(CheckBoxIsVisible), typeof(bool), typeof(CheckBoxView), true);

        /// <summary>
        /// TwoWay by default, so a tick made on the row, whether by the box or by the tap
        /// recognizer, is written back to the bound source without the page asking for it.
        /// </summary>
        public static readonly BindableProperty IsCheckedProperty =
            BindableProperty.Create(nameof(IsChecked), typeof(bool), typeof(CheckBoxView), false, BindingMode.TwoWay);

        public CheckBoxView()
        {
            var checkBox = new CheckBox { VerticalOptions = LayoutOptions.Center };
            // Both bindings are TwoWay. Ticking the box sets IsChecked here, which then reaches
            // the page's source, and a value coming from the page ticks the box.
            checkBox.SetBinding(CheckBox.IsCheckedProperty, new Binding(nameof(IsChecked), BindingMode.TwoWay, source: this));
            checkBox.SetBinding(IsVisibleProperty, new Binding(nameof(CheckBoxIsVisible), source: this));

            var image = new Image { WidthRequest = 40, HeightRequest = 40, Aspect = Aspect.AspectFill, VerticalOptions = LayoutOptions.Center };
            image.SetBinding(Image.SourceProperty, new Binding(nameof(ImageSource), source: this));
            // The picture stays hidden unless HasImage is true, even when ImageSource is set. The
            // default of false keeps rows without pictures free of an empty 40-unit slot.
            image.SetBinding(IsVisibleProperty, new Binding(nameof(HasImage), source: this));

            var text = new Label { FontSize = 16, LineBreakMode = LineBreakMode.TailTruncation };
            text.SetBinding(Label.TextProperty, new Binding(nameof(Text), source: this));
            var description = new Label { FontSize = 13, TextColor = Color.Gray };
            description.SetBinding(Label.TextProperty, new Binding(nameof(Description), source: this));

            Content = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(15, 8),
                Spacing = 10,
                Children = { checkBox, image, new StackLayout { Spacing = 2, VerticalOptions = LayoutOptions.Center, Children = { text, description } } }
            };
            GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() =>
                {
                    // Rows whose check box is hidden ignore taps, so such a list can't be changed
                    // by tapping. When the box is shown, a tap flips IsChecked, and the TwoWay
                    // binding passes the new value on to the box.
                    if (CheckBoxIsVisible)
                    {
                        IsChecked = !IsChecked;
                    }
                })
            });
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

        public ImageSource ImageSource
        {
            get => (ImageSource)GetValue(ImageSourceProperty);
            set => SetValue(ImageSourceProperty, value);
        }

        public bool HasImage
        {
            get => (bool)GetValue(HasImageProperty);
            set => SetValue(HasImageProperty, value);
        }

        public bool CheckBoxIsVisible
        {
            get => (bool)GetValue(CheckBoxIsVisibleProperty);
            set => SetValue(CheckBoxIsVisibleProperty, value);
        }

        public bool IsChecked
        {
            get => (bool)GetValue(IsCheckedProperty);
            set => SetValue(IsCheckedProperty, value);
        }
    }
}
