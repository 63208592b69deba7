/*
 * Builds the row template for a list of checkable items and finds value converters by resource
 * key. Each row holds a two-way checkbox and a label, with colors converted through
 * "intToColorConverter". The label's command is bound to the page's
 * SourceEvents.ChangeStateCommand, with the row item as its parameter.
 */
using AMSApp.Helpers;
using AMSApp.Models;
using AMSApp.Popups;
using AMSApp.Renderers;
using AMSApp.Services;
using AMSApp.ViewModels;
using FenlaNor.AMS.SC;
using FenlaNor.AMS.Xamarin.Forms;
using FenlaNor.CustomActions.Events;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using dalneTorRugby = FenlaNor.AMS.SC.DalneTorRugby;

namespace AMSApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlayersEventsPage : FPContentPage
    {
        private DataTemplate CreateCheckableItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    Padding = new Thickness(8, 0),
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0
                };
                // FindConverter may return null, and then this binding carries no converter.
                layout.SetBinding(VisualElement.BackgroundColorProperty,
                    new Binding(nameof(ICheckableItem.BackgroundColorArgb), converter: FindConverter("intToColorConverter")));

                var checkBox = new CheckBox
                {
                    Color = Color.FromRgb(0, 120, 215),
                    VerticalOptions = LayoutOptions.Center,
                    HeightRequest = 35
                };
                // TwoWay writes checkbox toggles back into the item's Checked property.
                checkBox.SetBinding(CheckBox.IsCheckedProperty,
                    new Binding(nameof(ICheckableItem.Checked), BindingMode.TwoWay));
                layout.Children.Add(checkBox);

                var label = new ExtendedLabel
                {
                    LineBreakMode = LineBreakMode.TailTruncation,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HeightRequest = 35,
                    FontSize = 16,
                    VerticalTextAlignment = TextAlignment.Center
                };
                label.SetBinding(Label.TextColorProperty,
                    new Binding(nameof(ICheckableItem.TextColorArgb), converter: FindConverter("intToColorConverter")));
                // Setting source to the page makes the path resolve against the page's
                // BindingContext rather than the row item, since the command lives on the page's
                // view model.
                label.SetBinding(ExtendedLabel.CommandProperty,
                    new Binding("BindingContext.SourceEvents.ChangeStateCommand", source: this));
                // The "." path passes the row's own item as the command parameter.
                label.SetBinding(ExtendedLabel.CommandParameterProperty, new Binding("."));
                label.SetBinding(Label.TextProperty, new Binding(nameof(ICheckableItem.Text)));
                layout.Children.Add(label);

                // The 35 height matches the HeightRequest of the checkbox and label.
                return new ViewCell
                {
                    Height = 35,
                    View = layout
                };
            });
        }

        /// <summary>
        /// Page resources win over application resources when both hold the key; a value found
        /// under the key that is not a converter yields null.
        /// </summary>
        private IValueConverter FindConverter(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value as IValueConverter;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value as IValueConverter;
            return null;
        }
    }
}
