/*
 * Builds the cell shown for each player item: a checkbox bound two-way to the item's Checked value
 * beside a label showing its Text, laid out horizontally inside a ViewCell.
 */
using System;

using Xamarin.Forms;
using FenlaNor.AMS.Xamarin.Forms;
using AMSApp.ViewModels;

namespace AMSApp.Views
{
    public partial class PlayersEventsPage : Renderers.FPContentPage
    {
        private object LoadPlayerItemTemplate()
        {
            var checkbox = new CheckBox { VerticalOptions = LayoutOptions.Center, Color = Color.FromRgb(0, 120, 215), HeightRequest = 35 };
            // Two-way mode makes toggling the checkbox write the new state back to the item's
            // Checked property.
            checkbox.SetBinding(CheckBox.IsCheckedProperty, new Binding("Checked", BindingMode.TwoWay));

            var label = new ExtendedLabel { LineBreakMode = LineBreakMode.TailTruncation, TextColor = Color.Black };
            // The source is the page, so the path resolves through the page's BindingContext
            // rather than the row item.
            label.SetBinding(ExtendedLabel.CommandProperty, new Binding(path: "BindingContext.Zones.ChangeStateCommand", source: this));
            // The path "." hands the whole row item to the command as its parameter.
            label.SetBinding(ExtendedLabel.CommandParameterProperty, new Binding(path: "."));
            label.VerticalOptions = LayoutOptions.Center;
            label.HorizontalOptions = LayoutOptions.FillAndExpand;
            label.HeightRequest = 35;
            label.SetBinding(Label.TextProperty, new Binding("Text"));
            label.FontSize = (double)Convert.ChangeType("16", typeof(double));
            label.VerticalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Center");

            var stackLayout = new StackLayout { Children = { checkbox, label }, Orientation = StackOrientation.Horizontal, Spacing = 0f };
            // The cell height of 35 matches both children's height requests.
            var viewCell = new ViewCell { View = stackLayout, Height = 35 };

            return viewCell;
        }
    }
}
