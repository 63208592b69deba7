/*
 * Builds the row template for a list of checkable batter items: each row pairs a check box,
 * two-way bound to the item's Checked value, with a truncating label showing its Text. Tapping the
 * label runs the page view model's Batters.ChangeStateCommand for that row's item.
 */
using AMSApp.Renderers;
using AMSApp.ViewModels;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Xamarin.Forms;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace AMSApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectDeliveriesPage : FPContentPage
    {
        private DataTemplate CreateBattersTemplate()
        {
            // The factory runs once for each realized cell, so every row gets its own controls and
            // bindings.
            return new DataTemplate(() =>
            {
                var checkBox = new CheckBox
                {
                    Color = new Color(0, 0.47058823704719543, 0.843137264251709, 1),
                    VerticalOptions = LayoutOptions.Center,
                    HeightRequest = 35
                };
                // TwoWay lets ticking the box write back to the item.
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
                // The source is the page because the row's context is the item, not the view model
                // holding the command.
                label.SetBinding(ExtendedLabel.CommandProperty, new Binding("BindingContext.Batters.ChangeStateCommand", source: this));
                // "." passes the whole row item as the parameter.
                label.SetBinding(ExtendedLabel.CommandParameterProperty, ".");
                label.SetBinding(Label.TextProperty, nameof(ICheckableItem.Text));

                var stack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0
                };
                stack.Children.Add(checkBox);
                stack.Children.Add(label);

                return new ViewCell
                {
                    Height = 35,
                    View = stack
                };
            });
        }
    }
}
