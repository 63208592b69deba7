/*
 * Converts a chart title between its external form and the engine's ReportChartTitle. The
 * expression and the font go through their own converters, and the Visible flag is copied
 * directly.
 */
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Reporting;
using DalneTor.Core;

namespace FenlaNor.AMS.ReportEngine
{
    public class ReportChartTitleExternal
    {
        [System.ComponentModel.DefaultValue(true)]
        public bool Visible { get; set; } = true;
        public ReportExpressionExternal? Expression { get; set; }
        public ReportFontExternal? Font { get; set; }

        public static ReportChartTitle ToReportChartTitle(ReportChartTitleExternal value)
        {
            // Begins from CreateDefault with an empty string; Expression, Font and Visible are
            // then overwritten below.
            var result = ReportChartTitle.CreateDefault(string.Empty);

            result.Expression = (value.Expression == null ? null : ReportExpressionExternal.ToReportExpression(value.Expression));
            // There is no null check here, so ToReportFontXml receives null when Font is unset.
            result.Font = ReportFontExternal.ToReportFontXml(value.Font);
            result.Visible = value.Visible;

            return result;
        }

        public static ReportChartTitleExternal ToReportChartTitleExternal(ReportChartTitle value)
        {
            var result = new ReportChartTitleExternal();

            // Converts the result of Clone() rather than the engine title's own expression object;
            // a null expression stays null.
            result.Expression = (value.Expression == null ? null : ReportExpressionExternal.ToReportExpressionExternal(value.Expression.Clone()));
            result.Font = ReportFontExternal.ToReportFontExternal(value.Font);

            result.Visible = value.Visible;

            return result;
        }
    }
}
