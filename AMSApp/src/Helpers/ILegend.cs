using AMSApp.Helpers.Reporting;
using FenlaNor.AMS.Reporting;
using Xamarin.Forms;

namespace AMSApp.Helpers
{
    /// <summary>
    /// Colours are ARGB packed into an int, so opaque ones are negative: 0xFF000000 must be written
    /// unchecked((int)0xFF000000), which is -16777216.
    /// </summary>
    public interface ILegend
    {
        Size LegendItemIconSize { get; set; }
        ReportChartLegendPosition Position { get; set; }

        LegendDirection Direction { get; set; }

        bool IsVisible { get; set; }

        /// <summary>
        /// Legend font color (this is ARGB color encoded as a number). 
        /// So, for black, we use 0xFF000000.
        /// </summary>
        int ForeColor { get; set; }
        /// <summary>
        /// Legend background color (this is ARGB color encoded as a number). 
        /// So, for black, we use 0xFF000000.
        /// </summary>
        int BackgroundColor { get; set; }
        /// <summary>
        /// Legend font size (points)
        /// </summary>
        double FontSize { get; set; }
    }
}
