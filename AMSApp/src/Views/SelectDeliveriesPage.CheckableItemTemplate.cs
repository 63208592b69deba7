/*
 * Builds the row template for a checkable list of deliveries, where each row is a checkbox and a
 * label side by side in a 35-unit cell. The checkbox writes straight to the row item, while
 * tapping the label runs a command from the page's own binding context with the row item as its
 * argument.
 */
using AMSApp.Renderers;
using AMSApp.ViewModels;
using DevExpress.XamarinForms.CollectionView;
using FenlaNor.AMS.Xamarin.Forms;
using Xamarin.Forms;

namespace AMSApp.Views
{
    public partial class SelectDeliveriesPage : FPContentPage
    {
        private DataTemplate CreateCheckableItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var stack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0
                };

                var checkBox = new CheckBox
                {
                    Color = new Color(0, 0.47058823704719543, 0.843137264251709, 1),
                    VerticalOptions = LayoutOptions.Center,
                    HeightRequest = 35
                };
                // TwoWay makes ticking the box write back to the item's Checked, not just display
                // it.
                checkBox.SetBinding(CheckBox.IsCheckedProperty, nameof(ICheckableItem.Checked), BindingMode.TwoWay);
                stack.Children.Add(checkBox);

                var label = new ExtendedLabel
                {
                    LineBreakMode = LineBreakMode.TailTruncation,
                    TextColor = Color.Black,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HeightRequest = 35,
                    FontSize = 16,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // Source is the page, because inside the cell the binding context is the row item,
                // which has no Runs path.
                label.SetBinding(ExtendedLabel.CommandProperty, new Binding("BindingContext.Runs.ChangeStateCommand", source: this));
                // "." passes the whole row item to the command.
                label.SetBinding(ExtendedLabel.CommandParameterProperty, ".");
                label.SetBinding(Label.TextProperty, nameof(ICheckableItem.Text));
                stack.Children.Add(label);

                // Height 35 matches the checkbox and label height requests.
                return new ViewCell
                {
                    Height = 35,
                    View = stack
                };
            });
        }
    }
}
