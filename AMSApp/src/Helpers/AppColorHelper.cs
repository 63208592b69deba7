using Xamarin.Forms;

namespace AMSApp.Helpers
{
    public static class AppColorHelper
    {
        /// <summary>
        /// The colour written as "#rgb", "#rrggbb" or "#aarrggbb"; an unreadable text gives the
        /// default colour.
        /// </summary>
        public static Color FromArgb(string hex)
        {
            return Color.FromHex(hex);
        }
    }
}
