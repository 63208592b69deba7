using AMSApp.Renderers;
using Xamarin.Forms;
using Color = Xamarin.Forms.Color;

namespace AMSApp.Views
{
    public partial class CalendarPage : FPContentPage
    {
        private DataTemplate CreateItemTemplate()
        {
            // The factory runs once per row, so every entry gets its own StackLayout.
            return new DataTemplate(() =>
            {
                StackLayout sl = new StackLayout();
                sl.VerticalOptions = LayoutOptions.FillAndExpand;
                sl.HorizontalOptions = LayoutOptions.FillAndExpand;
                // Each channel is 242/255, giving the light grey row background.
                sl.BackgroundColor = new Color(0.94901960784313721, 0.94901960784313721, 0.94901960784313721, 1.0);
                return sl;
            });
        }
    }
}
