using AMSApp.Renderers;
using Xamarin.Forms;

namespace AMSApp.Converters
{
    /// <summary>
    /// The status bar style the app's pages share: light text over the dark theme, dark text over
    /// the light one. Read when a page is built, so it follows the theme the device has then.
    /// </summary>
    public static class StatusBarStyleConstants
    {
        public static StatusBarStyle StatusBarStyle =>
            Application.Current?.RequestedTheme == OSAppTheme.Dark ? StatusBarStyle.WhiteText : StatusBarStyle.DarkText;
    }
}
