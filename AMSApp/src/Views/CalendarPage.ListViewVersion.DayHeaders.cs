/*
 * Builds the template for a list's per-day group header rows: weekday text on the left, the
 * formatted date on the right. Each row binds to its group's Key for the date, background colour
 * and text colour. Tapping a row passes the group to the page view model's SelectDayCommand.
 */
using AMSApp.Renderers;
using AMSApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AMSApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CalendarPage : FPContentPage
    {
        /// <summary>
        /// Each time the template is instantiated, the factory builds a new layout, labels and tap
        /// recognizer, so rows never share views.
        /// </summary>
        private DataTemplate CreateDayHeaderTemplate()
        {
            return new DataTemplate(() =>
            {
                var dayLayout = new StackLayout
                {
                    HeightRequest = 44d,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Orientation = StackOrientation.Horizontal
                };
                dayLayout.SetBinding(VisualElement.BackgroundColorProperty, "Key.BackgroundColor");

                var dayTap = new TapGestureRecognizer();
                // The source is the page, so the command comes from the page's BindingContext and
                // not from the row's group.
                dayTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.SelectDayCommand", source: this));
                // "." binds the parameter to the row's own binding context, so the command
                // receives the tapped group.
                dayTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                dayLayout.GestureRecognizers.Add(dayTap);

                object dayOfWeekConverter;
                // Page resources are checked first, then application resources; if neither has the
                // key, the converter stays null and the binding runs without one.
                if (!Resources.TryGetValue("dateTimeToDayOfWeekTextConverter", out dayOfWeekConverter))
                {
                    Application.Current.Resources.TryGetValue("dateTimeToDayOfWeekTextConverter", out dayOfWeekConverter);
                }

                var dayOfWeekLabel = new FPLabelView
                {
                    FontSize = 14d,
                    WidthRequest = 110d,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Center,
                    Padding = new Thickness(10d, 0d, 10d, 0d)
                };
                dayOfWeekLabel.SetBinding(Label.TextProperty, new Binding("Key.Date", converter: (IValueConverter)dayOfWeekConverter));
                dayOfWeekLabel.SetBinding(Label.TextColorProperty, "Key.TextColor");
                dayLayout.Children.Add(dayOfWeekLabel);

                var dateLabel = new FPLabelView
                {
                    FontSize = 14d,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center,
                    Padding = new Thickness(10d, 0d, 10d, 0d)
                };
                // "dd" gives a two-digit day and "MMM" the abbreviated month name in the current
                // culture.
                dateLabel.SetBinding(Label.TextProperty, new Binding("Key.Date", stringFormat: "{0:dd MMM yyyy}"));
                dateLabel.SetBinding(Label.TextColorProperty, "Key.TextColor");
                dayLayout.Children.Add(dateLabel);

                // The cell height matches the layout's 44 height request, so the row is not
                // clipped or padded.
                return new ViewCell
                {
                    Height = 44d,
                    View = dayLayout
                };
            });
        }
    }
}
