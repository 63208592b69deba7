/*
 * Builds the row template for a list of checkable entries in code: each 35-unit row lays a
 * checkbox beside a tail-truncated label. The template is created after the XAML loads and is
 * stored in cellTemplate.
 */
using AMSApp.Helpers;
using AMSApp.Renderers;
using AMSApp.ViewModels;
using FenlaNor.AMS.Xamarin.Forms;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace AMSApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlayersEventsPage : FPContentPage
    {
        public PlayersEventsPage ()
        {
            InitializeComponent ();
            var templatesource = new DataTemplate (() => {
                var cell = new ViewCell () { Height = 35 };
                var cellViewLayout = new StackLayout () {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0
                };
                var checkbox = new CheckBox () {
                    Color = Color.FromRgb (0, 120, 215),
                    VerticalOptions = LayoutOptions.Center,
                    HeightRequest = 35,
                };
                // Two-way, so ticking the box writes back to the row item's Checked property.
                checkbox.SetBinding (CheckBox.IsCheckedProperty, new Binding ("Checked", BindingMode.TwoWay));
                cellViewLayout.Children.Add (checkbox);
                var label = new ExtendedLabel () {
                    LineBreakMode = LineBreakMode.TailTruncation,
                    TextColor = Color.Black,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HeightRequest = 35,
                };
                // With source set to the page, the path resolves against the page's binding
                // context rather than the row item, so every row shares one command.
                label.SetBinding (ExtendedLabel.CommandProperty, new Binding ("BindingContext.Officials.ChangeStateCommand", source: this));
                // The "." path passes the whole row item as the command parameter.
                label.SetBinding (ExtendedLabel.CommandParameterProperty, new Binding ("."));
                label.SetBinding (Label.TextProperty, new Binding ("Text"));
                // Parses to 16, used as the font size.
                label.FontSize = Convert.ToInt32 ("16");
                label.VerticalTextAlignment = TextAlignment.Center;
                cellViewLayout.Children.Add (label);
                cell.View = cellViewLayout;
                return cell;
            });
            cellTemplate = templatesource;
        }
    }
}
