/*
 * Carries one overlay strip of a chart, with its axis target, two colour expressions, name,
 * ValueMin and ValueMax expressions, fill and hatch settings, legend and template flags, and
 * converts it to and from ReportChartOverlayStrip. Target is passed to
 * ReportChartOverlayStrip.CreateDefault together with a literal 0, and the colours come only from
 * the Color and Color2 expressions assigned after that call. Each expression is converted through
 * ReportExpressionExternal only when present, so null stays null in both directions. Every
 * property of this class is carried both ways.
 */
using FenlaNor.AMS.Reporting;
using System.ComponentModel;

namespace FenlaNor.AMS.ReportEngine
{
    public class ReportChartOverlayStripExternal
    {
        /// <summary>
        /// As with the overlay line, the DefaultValue attribute and the initializer share -1, so a
        /// serializer that skips default-valued members reads an omitted Target back unchanged.
        /// Keep the two equal.
        /// </summary>
        [DefaultValue(unchecked((ReportChartAxisTarget)(-1)))]
        public ReportChartAxisTarget Target { get; set; } = unchecked((ReportChartAxisTarget)(-1));
        public ReportExpressionExternal Color { get; set; }
        public ReportExpressionExternal Color2 { get; set; }
        public bool ShowInLegend { get; set; }
        public bool ShowAxisLabel { get; set; }
        public ReportExpressionExternal Name { get; set; }
        /// <summary>
        /// ValueMin and ValueMax are converted independently, with no check that either one is
        /// present or that one is below the other.
        /// </summary>
        public ReportExpressionExternal ValueMin { get; set; }
        public ReportExpressionExternal ValueMax { get; set; }
        public ReportChartOverlayStripFillMode FillMode { get; set; }
        public bool ShowOnSecondaryAxis { get; set; }
        [DefaultValue((ReportBreakdownType)(-1))]
        public ReportBreakdownType TemplateBreakdownType { get; set; } = (ReportBreakdownType)(-1);
        public bool IsTemplate { get; set; }
        public ReportChartSeriesHatchStyle HatchStyle { get; set; }

        public static ReportChartOverlayStrip ToReportChartOverlayStrip(ReportChartOverlayStripExternal value)
        {
            // The first argument is a fixed 0, not a value from this object. Color and Color2 are
            // set from expressions below, and each is left null when the source has none.
            ReportChartOverlayStrip d = ReportChartOverlayStrip.CreateDefault(0,value.Target);
            d.ShowInLegend = value.ShowInLegend;
            d.ShowAxisLabel = value.ShowAxisLabel;
            d.Color = (value.Color == null) ? null : ReportExpressionExternal.ToReportExpression(value.Color);
            d.Color2 = (value.Color2 == null) ? null : ReportExpressionExternal.ToReportExpression(value.Color2);
            d.Name = (value.Name == null) ? null : ReportExpressionExternal.ToReportExpression(value.Name);
            d.ValueMin = (value.ValueMin == null) ? null : ReportExpressionExternal.ToReportExpression(value.ValueMin);
            d.ValueMax = (value.ValueMax == null) ? null : ReportExpressionExternal.ToReportExpression(value.ValueMax);
            d.FillMode = value.FillMode;
            d.ShowOnSecondaryAxis = value.ShowOnSecondaryAxis;
            d.TemplateBreakdownType = value.TemplateBreakdownType;
            d.IsTemplate = value.IsTemplate;
            d.HatchStyle = value.HatchStyle;
            return d;
        }

        /// <summary>
        /// Reverses ToReportChartOverlayStrip: Target comes back as a plain property, and each
        /// expression is converted only when present.
        /// </summary>
        public static ReportChartOverlayStripExternal ToReportChartOverlayStripExternal(ReportChartOverlayStrip value)
        {
            return new ReportChartOverlayStripExternal() { Target = value.Target, ShowInLegend = value.ShowInLegend, ShowAxisLabel = value.ShowAxisLabel, Color = (value.Color == null) ? null : ReportExpressionExternal.ToReportExpressionExternal(value.Color), Color2 = (value.Color2 == null) ? null : ReportExpressionExternal.ToReportExpressionExternal(value.Color2), Name = (value.Name == null) ? null : ReportExpressionExternal.ToReportExpressionExternal(value.Name), ValueMin = (value.ValueMin == null) ? null : ReportExpressionExternal.ToReportExpressionExternal(value.ValueMin), ValueMax = (value.ValueMax == null) ? null : ReportExpressionExternal.ToReportExpressionExternal(value.ValueMax), FillMode = value.FillMode, ShowOnSecondaryAxis = value.ShowOnSecondaryAxis, TemplateBreakdownType = value.TemplateBreakdownType, IsTemplate = value.IsTemplate, HatchStyle = value.HatchStyle };
        }
    }
}
