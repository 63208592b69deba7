/*
 * Builds, in code, the row template for a list of checkable items. Each row is a horizontal strip
 * with a check box and a label, bound to an item that exposes Checked and Text. The label's
 * command is taken from the page rather than from the row, so every row shares one command and
 * passes its own item as the parameter.
 */
using AMSApp.ViewModels;
using DevExpress.XamarinForms.Core;
using DalneTor;
using FenlaNor.AMS.Xamarin.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AMSApp.Views {
    using Rendering = AMSApp.Renderers;

    public partial class SelectDeliveriesPage : Rendering.FPContentPage {
        private ViewCell LoadCheckableItemCell() {
            var cell = new ViewCell { Height = 35d };

            var stack = new StackLayout {
                Orientation = StackOrientation.Horizontal,
                Spacing = 0d
            };

            var checkBox = new CheckBox {
                Color = new Color(0d, 0.47058823704719543, 0.843137264251709, 1d),
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 35d
            };
            // TwoWay writes the user's check back to the item's Checked, as well as showing
            // changes made to the item.
            checkBox.SetBinding(CheckBox.IsCheckedProperty, nameof(ICheckableItem.Checked), BindingMode.TwoWay);
            stack.Children.Add(checkBox);

            var label = new ExtendedLabel {
                LineBreakMode = LineBreakMode.TailTruncation,
                TextColor = Color.Black
            };
            // Source is the page, so this path starts at the page's binding context instead of the
            // row item.
            label.SetBinding(ExtendedLabel.CommandProperty, new Binding("BindingContext.StrikerHands.ChangeStateCommand", source: this));
            // The path "." passes the whole row item as the command parameter.
            label.SetBinding(ExtendedLabel.CommandParameterProperty, ".");
            label.VerticalOptions = LayoutOptions.Center;
            // FillAndExpand gives the label the width left after the check box; longer text is cut
            // at its end by TailTruncation.
            label.HorizontalOptions = LayoutOptions.FillAndExpand;
            label.HeightRequest = 35d;
            label.SetBinding(Label.TextProperty, nameof(ICheckableItem.Text));
            label.FontSize = 16d;
            label.VerticalTextAlignment = TextAlignment.Center;
            stack.Children.Add(label);

            cell.View = stack;
            return cell;
        }
    }
}
