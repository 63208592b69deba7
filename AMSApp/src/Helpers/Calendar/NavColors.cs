/*
 * Holds navigation colors as int values for text, background and the today highlight, plus a
 * status bar style.
 */
namespace AMSApp.Helpers.Calendar
{
    public class NavColors
    {
        public int TextColor { get; set; }
        public int BackColor { get; set; }
        public Renderers.StatusBarStyle StatusBarStyle { get; set; }

        public int TodayTextColor { get; set; }
        public int TodayBackColor { get; set; }
    }
}
