using FenlaNor.AMS.Xamarin.Forms;
using Xamarin.Forms;

namespace AMSApp.Renderers
{
    /// <summary>
    /// A check box followed by its label text, as layouts show a check box field outside table
    /// view. The check box is the first child; tapping the label toggles it too.
    /// </summary>
    public class CheckBoxWithLabel : StackLayout
    {
        public CheckBox CheckBox { get; } = new CheckBox { VerticalOptions = LayoutOptions.Center };

        public ExtendedLabel Label { get; } = new ExtendedLabel { VerticalOptions = LayoutOptions.Center, VerticalTextAlignment = TextAlignment.Center };

        public CheckBoxWithLabel()
        {
            Orientation = StackOrientation.Horizontal;
            Spacing = 6;
            Children.Add(CheckBox);
            Children.Add(Label);
            Label.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() =>
                {
                    if (CheckBox.IsEnabled)
                    {
                        CheckBox.IsChecked = !CheckBox.IsChecked;
                    }
                })
            });
        }
    }
}
