/*
 * Carries chart label settings (visibility, angle, arrangement, overlap hiding, font and text
 * colour) and converts them to and from ReportChartLabel, one member at a time.
 */
using FenlaNor.AMS.Reporting;

namespace FenlaNor.AMS.ReportEngine
{
    public class ReportChartLabelExternal
    {
        public bool Visible { get; set; }
        public int Angle { get; set; } = 45;
        /// <summary>
        /// Starts as -1 cast into the enum and is copied unchanged in both directions, so this
        /// value survives a round trip even though it is not a named member.
        /// </summary>
        public ReportChartLabelArrangement Arrangement { get; set; } = (ReportChartLabelArrangement)(-1);
        public bool HideOverlapped { get; set; }
        public ReportFontExternal Font { get; set; }
        public bool HasForeColor { get; set; }
        public int ForeColor { get; set; }

        /// <summary>
        /// The default font is built from ReportFontXml.CreateDefault through the font converter,
        /// and ForeColor starts at -1 with HasForeColor false.
        /// </summary>
        public ReportChartLabelExternal()
        {
            Font = ReportFontExternal.ToReportFontExternal(ReportFontXml.CreateDefault());
            HasForeColor = false;
            ForeColor = -1;
        }

        public static ReportChartLabel ToReportChartLabel(ReportChartLabelExternal value)
        {
            ReportChartLabel d = ReportChartLabel.CreateDefault();
            d.Visible = value.Visible;
            d.HideOverlapped = value.HideOverlapped;
            d.Angle = value.Angle;
            d.Arrangement = value.Arrangement;
            d.Font = (value.Font == null) ? null : ReportFontExternal.ToReportFontXml(value.Font);
            d.HasForeColor = value.HasForeColor;
            d.ForeColor = value.ForeColor;
            return d;
        }

        /// <summary>
        /// The object initializer runs after the constructor, so the default font the constructor
        /// created is replaced by the source's font, or by null when the source has none.
        /// </summary>
        public static ReportChartLabelExternal ToReportChartLabelExternal(ReportChartLabel value)
        {
            return new ReportChartLabelExternal() { Visible = value.Visible, HideOverlapped = value.HideOverlapped, Angle = value.Angle, Arrangement = value.Arrangement, Font = (value.Font == null) ? null : ReportFontExternal.ToReportFontExternal(value.Font), HasForeColor = value.HasForeColor, ForeColor = value.ForeColor };
        }
    }
}
