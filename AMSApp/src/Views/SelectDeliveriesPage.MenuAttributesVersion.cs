/*
 * Builds a list row template that pairs a check box, bound two-way to each item's Checked value,
 * with a label showing its Text and wired to a command on the page's view model.
 */
namespace AMSApp.Views
{
    using System.Runtime.CompilerServices;

    using AMSApp.Commands;
    using AMSApp.Renderers;
    using AMSApp.ViewModels;
    using DalneTor.GameAnalysis.Core;
    using FenlaNor.AMS.Core;
    using FenlaNor.AMS.Xamarin.Core;
    using FenlaNor.AMS.Xamarin.Forms;
    using Xamarin.Forms;
    using MessagingCenter = Xamarin.Forms.MessagingCenter;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    [AMSMenuItem(AMSItemID.VideoSelect, true, AMSIcon.VideoSelect, "Select\r\nVideos", "VideoSelectPage\r\nSelect Videos")]
    [AMSContext(AMSContext.VideoSelect, true)]
    [AMSContext(AMSContext.Connections, true)]
    public partial class SelectDeliveriesPage : FPContentPage
    {
        private DataTemplate CreateCheckableItemTemplate()
        {
            // The factory runs each time the list creates a cell, so each cell gets its own
            // controls and bindings.
            return new DataTemplate(() =>
            {
                var checkBox = new CheckBox
                {
                    Color = Color.FromRgb(0, 120, 215),
                    VerticalOptions = LayoutOptions.Center,
                    HeightRequest = 35d,
                };
                // TwoWay writes the user's ticks back to the item's Checked value.
                checkBox.SetBinding(CheckBox.IsCheckedProperty, nameof(ICheckableItem.Checked), BindingMode.TwoWay);

                var label = new ExtendedLabel
                {
                    LineBreakMode = LineBreakMode.TailTruncation,
                    TextColor = Color.Black,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HeightRequest = 35d,
                    FontSize = 16d,
                    VerticalTextAlignment = TextAlignment.Center,
                };
                // The source is the page itself, not the row's item, so the path starts at the
                // page's BindingContext and every row shares one command.
                label.SetBinding(ExtendedLabel.CommandProperty, new Binding("BindingContext.Extras.ChangeStateCommand", source: this));
                // "." passes the row's own item as the command parameter, so the shared command
                // knows which item to act on.
                label.SetBinding(ExtendedLabel.CommandParameterProperty, ".");
                label.SetBinding(Label.TextProperty, nameof(ICheckableItem.Text));

                var layout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0d,
                };
                layout.Children.Add(checkBox);
                layout.Children.Add(label);

                // The cell height matches the 35-unit height requested by both controls.
                return new ViewCell
                {
                    Height = 35d,
                    View = layout,
                };
            });
        }
    }
}
