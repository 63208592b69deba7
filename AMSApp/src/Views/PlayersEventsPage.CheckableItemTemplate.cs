/*
 * Builds the row template for a list of checkable items, where each row pairs a check box bound to
 * the item's Checked value with a label showing its Text. The label's command comes from the
 * page's view model rather than the row's item, and the item itself is passed as the command
 * parameter.
 */
using AMSApp.Helpers;
using AMSApp.Renderers;
using AMSApp.ViewModels;
using Xamarin.Forms;
using ExtendedLabel = FenlaNor.AMS.Xamarin.Forms.ExtendedLabel;

namespace AMSApp.Views
{
    public partial class PlayersEventsPage : FPContentPage
    {
        private DataTemplate CreateCheckableItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var checkBox = new CheckBox
                {
                    Color = Color.FromHex("#0078D7"),
                    VerticalOptions = LayoutOptions.Center,
                    HeightRequest = 35
                };
                // TwoWay lets a toggled box write back to the item's Checked.
                checkBox.SetBinding(CheckBox.IsCheckedProperty, nameof(ICheckableItem.Checked), BindingMode.TwoWay);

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
                // The source is the page, because the row's binding context is the item, which
                // holds no such command.
                label.SetBinding(ExtendedLabel.CommandProperty, new Binding("BindingContext.Players.ChangeStateCommand", source: this));
                // "." passes the row's own item to the command.
                label.SetBinding(ExtendedLabel.CommandParameterProperty, ".");
                label.SetBinding(Label.TextProperty, nameof(ICheckableItem.Text));

                var layout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0
                };
                layout.Children.Add(checkBox);
                layout.Children.Add(label);

                // The height of 35 matches the HeightRequest of both controls.
                return new ViewCell
                {
                    Height = 35,
                    View = layout
                };
            });
        }
    }
}
