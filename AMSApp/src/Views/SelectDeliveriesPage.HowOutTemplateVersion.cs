/*
 * Builds the page and a factory for list rows, where each row pairs a check box bound two-way to
 * an item with a label whose tap command is looked up through the page's own binding context, so
 * taps reach the page view model's HowOuts command rather than the item.
 */
using AMSApp.Renderers;
using AMSApp.ViewModels;
using FenlaNor.AMS.Xamarin.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AMSApp.Views
{
    [XamlFilePath("Views\\SelectDeliveriesPage.xaml")]
    public partial class SelectDeliveriesPage : FPContentPage
    {
        public SelectDeliveriesPage()
        {
            InitializeComponent();
        }

        private DataTemplate CreateHowOutItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var checkBox = new CheckBox
                {
                    Color = Color.FromRgb(0, 120, 215),
                    VerticalOptions = LayoutOptions.Center,
                    HeightRequest = 35
                };
                // Two-way, so ticking the box writes back to the item's Checked value as well as
                // reading it.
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
                // The source is the page, not the row item, so the path starts at BindingContext
                // and resolves only once that context exposes HowOuts.
                label.SetBinding(ExtendedLabel.CommandProperty, new Binding("BindingContext.HowOuts.ChangeStateCommand", source: this));
                // Passes the row's own item as the command parameter.
                label.SetBinding(ExtendedLabel.CommandParameterProperty, ".");
                label.SetBinding(Label.TextProperty, nameof(ICheckableItem.Text));

                var layout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0
                };
                layout.Children.Add(checkBox);
                layout.Children.Add(label);

                return new ViewCell
                {
                    Height = 35,
                    View = layout
                };
            });
        }
    }
}
