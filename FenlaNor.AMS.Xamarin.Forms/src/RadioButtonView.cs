/*
 * Builds a list row whose seven bindable properties are its whole state. The constructor makes the
 * child views once and binds each child property to this view as its source, so setting a property
 * on the row updates the children without any change handlers. IsChecked is the only value that
 * flows back into the row: the inner RadioButton writes to it through a two-way binding when its
 * group clears it, and the row's tap gesture writes true to it.
 */
using Xamarin.Forms;

namespace FenlaNor.AMS.Xamarin.Forms
{
    /// <summary>
    /// A list row that is one of several choices: a radio button of the group GroupName (hidden
    /// while CheckBoxIsVisible is off), the item's picture when HasImage, and its text with a
    /// description under it. Tapping anywhere on the row chooses it; choosing another row of the
    /// group clears IsChecked, which binds two ways.
    /// </summary>
    public class RadioButtonView : ContentView
    {
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(RadioButtonView), string.Empty);

        public static readonly BindableProperty DescriptionProperty =
            BindableProperty.Create(nameof(Description), typeof(string), typeof(RadioButtonView), string.Empty);

        public static readonly BindableProperty ImageSourceProperty =
            BindableProperty.Create(nameof(ImageSource), typeof(ImageSource), typeof(RadioButtonView), null);

        public static readonly BindableProperty HasImageProperty =
            BindableProperty.Create(nameof(HasImage), typeof(bool), typeof(RadioButtonView), false);

        public static readonly BindableProperty CheckBoxIsVisibleProperty =
            BindableProperty.Create(nameof(CheckBoxIsVisible), typeof(bool), typeof(RadioButtonView), true);

        /// <summary>
        /// With the null default, rows do not clear one another, because each RadioButton sits
        /// alone in its own row's StackLayout; rows must share a non-null name to act as one group.
        /// </summary>
        public static readonly BindableProperty GroupNameProperty =
            BindableProperty.Create(nameof(GroupName), typeof(string), typeof(RadioButtonView), null);

        /// <summary>
        /// TwoWay by default, so a view-model binding both sets the row's choice and receives it
        /// when the user taps or another row of the group is chosen.
        /// </summary>
        public static readonly BindableProperty IsCheckedProperty =
            BindableProperty.Create(nameof(IsChecked), typeof(bool), typeof(RadioButtonView), false, BindingMode.TwoWay);

        public RadioButtonView()
        {
            var radioButton = new RadioButton { VerticalOptions = LayoutOptions.Center };
            // Two-way in both directions: setting IsChecked checks the button, which then clears
            // the others of its group, and a clear coming from the group is written back into
            // IsChecked.
            radioButton.SetBinding(RadioButton.IsCheckedProperty, new Binding(nameof(IsChecked), BindingMode.TwoWay, source: this));
            radioButton.SetBinding(RadioButton.GroupNameProperty, new Binding(nameof(GroupName), source: this));
            // IsVisibleProperty here is the one this view inherits from VisualElement, so hiding
            // the button hides only this child and leaves the image and texts in place.
            radioButton.SetBinding(IsVisibleProperty, new Binding(nameof(CheckBoxIsVisible), source: this));

            // The picture is a fixed 40 by 40 box, and AspectFill crops it to fill that box.
            var image = new Image { WidthRequest = 40, HeightRequest = 40, Aspect = Aspect.AspectFill, VerticalOptions = LayoutOptions.Center };
            image.SetBinding(Image.SourceProperty, new Binding(nameof(ImageSource), source: this));
            // Visibility follows HasImage rather than whether ImageSource is set. A row that has a
            // source but has HasImage off shows no picture.
            image.SetBinding(IsVisibleProperty, new Binding(nameof(HasImage), source: this));

            // The title is cut to one line with an ellipsis. The description label sets no
            // LineBreakMode, so it keeps the Label default and wraps.
            var text = new Label { FontSize = 16, LineBreakMode = LineBreakMode.TailTruncation };
            text.SetBinding(Label.TextProperty, new Binding(nameof(Text), source: this));
            var description = new Label { FontSize = 13, TextColor = Color.Gray };
            description.SetBinding(Label.TextProperty, new Binding(nameof(Description), source: this));

            Content = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(15, 8),
                Spacing = 10,
                Children = { radioButton, image, new StackLayout { Spacing = 2, VerticalOptions = LayoutOptions.Center, Children = { text, description } } }
            };
            // The recognizer is on the row itself, so a tap on the picture or the text also
            // chooses the row.
            GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() =>
                {
                    // When the button is hidden, a tap does nothing, so such a row can only be
                    // chosen by setting IsChecked in code or through a binding.
                    if (CheckBoxIsVisible)
                    {
                        // A tap only ever sets true, so tapping a row that is already chosen
                        // leaves it chosen. The value reaches the RadioButton through the binding
                        // above.
                        IsChecked = true;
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

        public string GroupName
        {
            get => (string)GetValue(GroupNameProperty);
            set => SetValue(GroupNameProperty, value);
        }

        /// <summary>
        /// The getter returns whatever the two-way binding last wrote, so after another row of the
        /// group is tapped it reads false without any code of this class running.
        /// </summary>
        public bool IsChecked
        {
            get => (bool)GetValue(IsCheckedProperty);
            set => SetValue(IsCheckedProperty, value);
        }
    }
}
