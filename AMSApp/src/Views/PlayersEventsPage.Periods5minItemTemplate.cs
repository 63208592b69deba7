/*
 * Builds the row template for the list of checkable 5-minute periods: each row shows a checkbox
 * and a label, and the label's command is handed the row's item so the page's view model can
 * change that item's state.
 */
using AMSApp.Helpers;
using AMSApp.ViewModels;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Layouts;
using FenlaNor.AMS.Xamarin.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace AMSApp.Views;

/// <summary>
/// Page to display the Players and it's information
/// </summary>
public partial class PlayersEventsPage 
{
    /// <summary>
    /// Row template for the checkable 5 minute periods
    /// </summary>
    private DataTemplate CreatePeriods5minItemTemplate()
    {
        // The factory runs once for each row created, so every row gets its own controls and
        // bindings, with the row's item as their binding context.
        return new DataTemplate(() =>
        {
            var cell = new ViewCell { Height = 35d };

            var layout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 0d
            };

            var checkBox = new CheckBox
            {
                Color = new Color(0d, 0.47058823704719543, 0.843137264251709, 1d),
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 35d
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
                HeightRequest = 35d,
                FontSize = 16d,
                VerticalTextAlignment = TextAlignment.Center
            };
            // Source is the page, because the row's own context is the item and does not hold the
            // command.
            label.SetBinding(ExtendedLabel.CommandProperty, new Binding("BindingContext.Periods5min.ChangeStateCommand", source: this));
            // The "." path passes the row's item itself as the command parameter.
            label.SetBinding(ExtendedLabel.CommandParameterProperty, ".");
            label.SetBinding(Label.TextProperty, nameof(ICheckableItem.Text));
            layout.Children.Add(label);

            cell.View = layout;
            return cell;
        });
    }
}
