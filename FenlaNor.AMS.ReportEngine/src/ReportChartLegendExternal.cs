/*
 * Carries chart legend settings and converts them to and from ReportChartLegend, translating the
 * integer Position to the ReportChartLegendPosition enum and back.
 */
using FenlaNor.AMS.Reporting;

namespace FenlaNor.AMS.ReportEngine
{
    public class ReportChartLegendExternal
    {
        public bool Visible { get; set; }
        public int Position { get; set; }
        public ReportFontExternal Font { get; set; }
        public bool HasForeColor { get; set; }
        public int ForeColor { get; set; }
        public bool HasBackColor { get; set; }
        public int BackColor { get; set; }

        /// <summary>
        /// New instances default to visible, Position -1 and an 8-point Verdana font. Converting
        /// from a ReportChartLegend overwrites all three, and the font becomes null if the source
        /// has none.
        /// </summary>
        public ReportChartLegendExternal()
        {
            Font = new ReportFontExternal() { Name="Verdana", Size=8.0, Bold=false, Italic=false};
            Visible = true;
            Position = -1;
        }

        public static ReportChartLegend ToReportChartLegend(ReportChartLegendExternal value)
        {
            ReportChartLegend d = ReportChartLegend.CreateDefault();
            d.Visible = value.Visible;
            // The cast does no range check, so any integer, including the default -1, is stored as
            // an enum value, and the reverse cast in ToReportChartLegendExternal returns the same
            // integer.
            d.Position = (ReportChartLegendPosition)value.Position;
            d.Font = (value.Font == null) ? null : ReportFontExternal.ToReportFontXml(value.Font);
            d.HasForeColor = value.HasForeColor;
            d.ForeColor = value.ForeColor;
            d.HasBackColor = value.HasBackColor;
            d.BackColor = value.BackColor;
            return d;
        }

        public static ReportChartLegendExternal ToReportChartLegendExternal(ReportChartLegend value)
        {
            return new ReportChartLegendExternal() { Visible = value.Visible, Position = (int)value.Position, Font = (value.Font == null) ? null : ReportFontExternal.ToReportFontExternal(value.Font), HasForeColor = value.HasForeColor, ForeColor = value.ForeColor, HasBackColor = value.HasBackColor, BackColor = value.BackColor };
        }
    }
}
