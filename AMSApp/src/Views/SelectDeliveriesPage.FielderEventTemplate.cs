/*
 * Builds the row template for the page's fielder-event list, where each row is a checkbox and a
 * label side by side, bound to one checkable item. The checkbox reads and writes the item's
 * Checked value, and the label shows its Text.
 */
using AMSApp.Renderers;
using AMSApp.ViewModels;
using DalneTor.GameAnalysis.Core;
using FenlaNor.AMS.App;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Layouts;
using FenlaNor.AMS.Xamarin.Forms;
using FenlaNor.Central.Sync;
using FFImageLoading.Forms;
using Xamarin.Forms;
using Xamarin.CommunityToolkit.UI.Views;



namespace AMSApp.Views
{
    public partial class SelectDeliveriesPage : FPContentPage
    {
        private DataTemplate CreateFielderEventTemplate()
        {
            // The factory runs once per row, so each cell gets its own controls.
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0
                };

                var checkBox = new CheckBox
                {
                    Color = Color.FromRgb(0, 120, 215),
                    VerticalOptions = LayoutOptions.Center,
                    HeightRequest = 35
                };
                // TwoWay writes checkbox changes back to the item's Checked value.
                checkBox.SetBinding(CheckBox.IsCheckedProperty, nameof(ICheckableItem.Checked), BindingMode.TwoWay);
                layout.Children.Add(checkBox);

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
                // The row's binding context is the item, so source this routes the path through
                // the page's BindingContext to reach the FielderEvents command.
                label.SetBinding(ExtendedLabel.CommandProperty, new Binding("BindingContext.FielderEvents.ChangeStateCommand", source: this));
                // The "." path passes the row's whole item as the command parameter.
                label.SetBinding(ExtendedLabel.CommandParameterProperty, ".");
                label.SetBinding(Label.TextProperty, nameof(ICheckableItem.Text));
                layout.Children.Add(label);

                // A fixed 35 matches the height requested by both child controls.
                return new ViewCell
                {
                    Height = 35,
                    View = layout
                };
            });
        }
    }
}
