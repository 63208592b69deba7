/*
 * Carries a chart line's dash style, fixed thickness and optional thickness expression, and
 * converts them to and from ReportChartLineStyle.
 */
using FenlaNor.AMS.Reporting;

namespace FenlaNor.AMS.ReportEngine
{
    public class ReportChartLineStyleExternal
    {
        public ReportLineDashStyle DashStyle { get; set; } = ReportLineDashStyle.Solid;
        public int Thickness { get; set; } = 1;
        /// <summary>
        /// Null means there is no expression. Both converters keep it null and do not build an
        /// empty expression, while Thickness, which defaults to 1, is copied in every case.
        /// </summary>
        public ReportExpressionExternal ThicknessExpression { get; set; } = null;

        public static ReportChartLineStyle ToReportLineStyle(ReportChartLineStyleExternal value)
        {
            ReportChartLineStyle d = ReportChartLineStyle.CreateDefault();
            d.DashStyle = value.DashStyle;
            d.Thickness = value.Thickness;
            d.ThicknessExpression = (value.ThicknessExpression == null) ? null : ReportExpressionExternal.ToReportExpression(value.ThicknessExpression);
            return d;
        }

        public static ReportChartLineStyleExternal ToReportLineStyleExternal(ReportChartLineStyle value)
        {
            return new ReportChartLineStyleExternal() { DashStyle = value.DashStyle, Thickness = value.Thickness, ThicknessExpression = (value.ThicknessExpression == null) ? null : ReportExpressionExternal.ToReportExpressionExternal(value.ThicknessExpression) };
        }
    }
}
