/*
 * Builds a data template for footers: each instance is a 10-unit themed spacer inside a bordered,
 * shadowed card with only its bottom corners rounded, wrapped in a ContentView.
 */
using AMSApp.Helpers;
using AMSApp.Helpers.Calendar;
using DevExpress.XamarinForms.Scheduler;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;

namespace AMSApp.Views
{
    public partial class CalendarPage
    {
        private static DataTemplate CreateGroupFooterTemplate()
        {
            // The factory runs for each item the template creates, so every footer gets its own
            // fresh views rather than shared ones.
            return new DataTemplate(() =>
            {
                var boxView = new BoxView
                {
                    HeightRequest = 10
                };
                // White in the light theme and near-black in the dark theme, matching the border
                // so the spacer blends into the card.
                boxView.SetAppThemeColor(VisualElement.BackgroundColorProperty, Color.White, Color.FromHex("#010101"));

                var border = new FenlaNor.AMS.Xamarin.Forms.Border
                {
                    Margin = new Thickness(20, 0, 20, 10)
                };
                border.SetAppThemeColor(VisualElement.BackgroundColorProperty, Color.White, Color.FromHex("#010101"));
                // Corner order is top-left, top-right, bottom-left, bottom-right, so "0,0,15,15"
                // rounds only the two bottom corners to 15.
                border.SetValue(FenlaNor.AMS.Xamarin.Forms.Border.MultiCornerRadiusProperty,
                    new CornerRadiusTypeConverter().ConvertFromInvariantString("0,0,15,15"));
                // Grey shadow shifted 5 right and 10 down, blurred with radius 10.
                border.SetValue(ShadowEffect.ColorProperty, Color.FromRgb(195, 195, 195));
                border.SetValue(ShadowEffect.OffsetXProperty, 5.0);
                border.SetValue(ShadowEffect.OffsetYProperty, 10.0);
                border.SetValue(ShadowEffect.RadiusProperty, 10.0);
                border.SetValue(ContentView.ContentProperty, boxView);

                // The border is wrapped rather than returned directly, so its 20-unit side and
                // 10-unit bottom margins apply inside the returned view.
                var contentView = new ContentView();
                contentView.SetValue(ContentView.ContentProperty, border);
                return contentView;
            });
        }
    }
}
