/*
 * Defines the row template for the page's possessions list. Each row is a horizontal stack holding
 * a checkbox two-way bound to the item's Checked and a label showing its Text. The label's command
 * comes from the page's view model, and its parameter is the row's item.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using AMSApp.Styles;
using ZENLATIX = FenlaNor.AMS;
using FenlaNor.AMS.Xamarin.Forms;
using AMSApp.Renderers;

namespace AMSApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlayersEventsPage : FPContentPage
    {
        /// <summary>
        /// InitializeComponent must run first, because lv_Possessions is only set once the XAML has
        /// loaded.
        /// </summary>
        public PlayersEventsPage() {
            InitializeComponent();
            lv_Possessions.ItemTemplate = new DataTemplate(() => {
                StackLayout sl = new StackLayout {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0,
                };
                var chk = new CheckBox {
                    Color = Color.FromRgb(0, 120, 215),
                    VerticalOptions = LayoutOptions.Center,
                    HeightRequest = 35
                };
                // TwoWay pushes each checkbox toggle back into the item's Checked property.
                chk.SetBinding(CheckBox.IsCheckedProperty, new Binding("Checked", BindingMode.TwoWay));
                sl.Children.Add(chk);

                var lbx = new ExtendedLabel {
                    LineBreakMode = LineBreakMode.TailTruncation,
                    TextColor = Color.Black,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                // A source of this is needed because a cell's BindingContext is its item, while
                // the command lives on the page's BindingContext.
                lbx.SetBinding(ExtendedLabel.CommandProperty, new Binding("BindingContext.Possessions.ChangeStateCommand", source: this));
                // The path "." passes the row's own item as the command parameter.
                lbx.SetBinding(ExtendedLabel.CommandParameterProperty, new Binding("."));
                lbx.HeightRequest = 35;
                lbx.SetBinding(ExtendedLabel.TextProperty, new Binding("Text"));
                lbx.FontSize = 16;
                lbx.VerticalTextAlignment = TextAlignment.Center;
                sl.Children.Add(lbx);
                // A height of 35 matches the HeightRequest of the checkbox and label, so the row
                // does not clip them.
                var cel = new ViewCell {
                    View = sl,
                    Height = 35
                };
                return cel;
            });
        }
    }
}
