/*
 * Builds the data template for code list items. Each item is a horizontal StackLayout holding one
 * round, white-bordered button. The button's command and parameter come from cv's BindingContext,
 * while its colours and text come from the item itself. The colours are converted by a converter
 * looked up first in page resources, then in application resources.
 */
using AMSApp.EventArguments;
using AMSApp.Helpers;
using AMSApp.Renderers;
using AMSApp.ViewModels;
using FenlaNor.AMS.App;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Xamarin.Core;
using FenlaNor.AMS.Xamarin.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AMSApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GameAnalysisVideoViewerPage : FPContentPage
    {
        private DataTemplate CreateCodeListItemTemplate()
        {
            // The factory lambda runs once per realized item, so each item gets its own layout and
            // button.
            return new DataTemplate(() =>
            {
                var container = new StackLayout
                {
                    StyleId = "Container",
                    Orientation = StackOrientation.Horizontal
                };

                var button = new FPButtonView
                {
                    CornerRadius = 20,
                    BorderColor = Color.White,
                    BorderWidth = 2,
                    WidthRequest = 35,
                    HeightRequest = 35,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    InputTransparent = false
                };

                // These bindings use cv as their source, not the item, so every button shares one
                // command and passes SelectedThread, whichever item it shows.
                button.SetBinding(Button.CommandProperty, new Binding("BindingContext.OpenSelectRoleCommand", source: cv));
                button.SetBinding(Button.CommandParameterProperty, new Binding("BindingContext.SelectedThread", source: cv));
                button.SetValue(FPButtonView.LineBreakModeProperty, LineBreakMode.NoWrap);
                button.SetValue(FPButtonView.HorizontalTextAlignmentProperty, TextAlignment.Center);

                var intToColorConverter = FindIntToColorConverter();
                // Bindings without a source resolve against the item. If the lookup returns null,
                // no conversion is applied to the ARGB ints.
                button.SetBinding(VisualElement.BackgroundColorProperty, new Binding(nameof(CodeListItem.BackgroundColorArgb), converter: intToColorConverter));
                button.SetBinding(Button.TextColorProperty, new Binding(nameof(CodeListItem.ForegroundColorArgb), converter: intToColorConverter));
                button.SetBinding(Button.TextProperty, new Binding(nameof(CodeListItem.Text)));

                container.Children.Add(button);
                return container;
            });
        }

        private IValueConverter FindIntToColorConverter()
        {
            // Page resources win over application resources. A value that isn't an IValueConverter
            // yields null from the cast rather than falling through.
            if (Resources != null && Resources.TryGetValue("intToColorConverter", out var converter))
                return converter as IValueConverter;

            var appResources = Xamarin.Forms.Application.Current?.Resources;
            if (appResources != null && appResources.TryGetValue("intToColorConverter", out converter))
                return converter as IValueConverter;

            // Reached when neither dictionary holds the key, or when there is no current
            // Application.
            return null;
        }
    }

}
