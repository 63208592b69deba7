/*
 * Builds the row template for a list of clubs. Each row pairs a checkbox, bound two-way to the
 * item's Checked value, with a label that shows the item's Text and, when its command fires, runs
 * the page view model's Clubs.ChangeStateCommand with that row's item.
 */
using AMSApp.Renderers;
using AMSApp.ViewModels;
using FenlaNor.AMS.Xamarin.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AMSApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlayersEventsPage : FPContentPage
    {
        public PlayersEventsPage()
        {
            InitializeComponent();
        }

        private DataTemplate CreateClubItemTemplate()
        {
            // The factory lambda runs once for each cell that is created, so every row gets its
            // own checkbox, label and layout.
            return new DataTemplate(() =>
            {
                var checkBox = new CheckBox
                {
                    Color = new Color(0d, 0.47058823704719543, 0.843137264251709, 1d),
                    VerticalOptions = LayoutOptions.Center,
                    HeightRequest = 35d
                };
                // TwoWay writes a tick made by the user back to the item's Checked.
                checkBox.SetBinding(CheckBox.IsCheckedProperty, nameof(ICheckableItem.Checked), BindingMode.TwoWay);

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
                // With source set to the page, the path resolves against the page's BindingContext
                // rather than the row item.
                label.SetBinding(ExtendedLabel.CommandProperty, new Binding("BindingContext.Clubs.ChangeStateCommand", source: this));
                // "." passes the row's own item as the command parameter.
                label.SetBinding(ExtendedLabel.CommandParameterProperty, ".");
                label.SetBinding(Label.TextProperty, nameof(ICheckableItem.Text));

                var layout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0d
                };
                layout.Children.Add(checkBox);
                layout.Children.Add(label);

                // The 35 cell height matches the HeightRequest of both controls.
                return new ViewCell
                {
                    Height = 35d,
                    View = layout
                };
            });
        }
    }
}
