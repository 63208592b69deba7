/*
 * Builds the row template for the page's periods list. Each row pairs a checkbox, two-way bound to
 * the item's Checked value, with a label that shows the item's Text. The label's command comes
 * from the page's own binding context, at Periods.ChangeStateCommand, and gets the row item as its
 * parameter.
 */
using AMSApp.Helpers;
using AMSApp.ViewModels;
using FenlaNor.AMS.App;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.DataAccess;
using FenlaNor.AMS.Xamarin.Core;
using FenlaNor.AMS.Xamarin.Forms;
using Xamarin.Forms.Xaml;
using AMSApp.Renderers;
using Xamarin.Forms;


[assembly: XamlCompilation(XamlCompilationOptions.Compile)]
namespace AMSApp.Views
{
    public partial class PlayersEventsPage : FPContentPage
    {
        private DataTemplate CreatePeriodItemTemplate()
        {
            // The factory runs once per row, so each cell gets its own controls.
            return new DataTemplate(() =>
            {
                var checkBox = new CheckBox
                {
                    Color = Color.FromRgb(0, 120, 215),
                    VerticalOptions = LayoutOptions.Center,
                    HeightRequest = 35d
                };
                // TwoWay writes a change to the checkbox back into the row item's Checked value.
                checkBox.SetBinding(CheckBox.IsCheckedProperty, new Binding(nameof(ICheckableItem.Checked), BindingMode.TwoWay));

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
                // The source is the page, not the row item, because inside a row the binding
                // context is the item itself.
                label.SetBinding(ExtendedLabel.CommandProperty, new Binding("BindingContext.Periods.ChangeStateCommand", source: this));
                // The path "." passes the whole row item as the command parameter.
                label.SetBinding(ExtendedLabel.CommandParameterProperty, new Binding("."));
                label.SetBinding(Label.TextProperty, new Binding(nameof(ICheckableItem.Text)));

                var layout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0d
                };
                layout.Children.Add(checkBox);
                layout.Children.Add(label);

                // The 35-unit cell height matches the height requests of the checkbox and the
                // label.
                return new ViewCell
                {
                    Height = 35d,
                    View = layout
                };
            });
        }
    }
}
