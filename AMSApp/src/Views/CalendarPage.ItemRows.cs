/*
 * Builds the row template for calendar items: a light grey stack with the start time and a bold
 * title, plus a tap that runs the page's command with that row's item.
 */
using AMSApp.Renderers;
using Xamarin.Forms;
using Color = Xamarin.Forms.Color;

namespace AMSApp.Views
{
    public partial class CalendarPage : FPContentPage
    {
        private DataTemplate CreateItemTemplate()
        {
            // The factory runs for each row created, so every row gets its own views.
            return new DataTemplate(() =>
            {
                StackLayout sl = new StackLayout();
                sl.VerticalOptions = LayoutOptions.FillAndExpand;
                sl.HorizontalOptions = LayoutOptions.FillAndExpand;
                // Equal components of about 0.949 (roughly 242/255) give an opaque light grey.
                sl.BackgroundColor = new Color(0.94901960784313721, 0.94901960784313721, 0.94901960784313721, 1.0);
                // The item's start time and title; a tap opens the item (the page model's SelectCommand).
                var time = new Label();
                // "{0:t}" is the current culture's short time pattern, such as "14:30" or "2:30
                // PM".
                time.SetBinding(Label.TextProperty, new Binding("StartDate", stringFormat: "{0:t}"));
                sl.Children.Add(time);
                var title = new Label { FontAttributes = FontAttributes.Bold };
                title.SetBinding(Label.TextProperty, new Binding("Title"));
                sl.Children.Add(title);
                var tap = new TapGestureRecognizer();
                // Setting the source to the page reaches the page's binding context, since the
                // row's own binding context is the item.
                tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.SelectCommand", source: this));
                // "." passes the row's bound item itself as the command parameter.
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                sl.GestureRecognizers.Add(tap);
                return sl;
            });
        }
    }
}
