/*
 * Converts a gauge overlay strip, whose colour, name and value range are all expressions, between
 * internal and external form. Each of the four expressions is converted through
 * ReportExpressionExternal when present and left null otherwise, in both directions.
 */
using FenlaNor.AMS.Reporting;

namespace FenlaNor.AMS.ReportEngine
{
    public class ReportGaugeOverlayStripExternal
    {
        // Properties
        public ReportExpressionExternal Color { get; set; }
        public ReportExpressionExternal Name { get; set; }
        public ReportExpressionExternal ValueMin { get; set; }
        public ReportExpressionExternal ValueMax { get; set; }

        // Static Methods
        public static ReportGaugeOverlayStrip ToReportGaugeOverlayStrip(ReportGaugeOverlayStripExternal value)
        {
            // Color is assigned below in every case, so whatever CreateDefault set for it is
            // replaced, with null when the external Color is missing.
            var result = ReportGaugeOverlayStrip.CreateDefault(-16744448);
            result.Color = value.Color == null ? null : ReportExpressionExternal.ToReportExpression(value.Color);
            result.Name = value.Name == null ? null : ReportExpressionExternal.ToReportExpression(value.Name);
            result.ValueMin = value.ValueMin == null ? null : ReportExpressionExternal.ToReportExpression(value.ValueMin);
            result.ValueMax = value.ValueMax == null ? null : ReportExpressionExternal.ToReportExpression(value.ValueMax);
            return result;
        }

        public static ReportGaugeOverlayStripExternal ToReportGaugeOverlayStripExternal(ReportGaugeOverlayStrip value)
        {
            // value must be non-null; only its four expression properties are null-checked.
            var result = new ReportGaugeOverlayStripExternal();
            result.Color = value.Color == null ? null : ReportExpressionExternal.ToReportExpressionExternal(value.Color);
            result.Name = value.Name == null ? null : ReportExpressionExternal.ToReportExpressionExternal(value.Name);
            result.ValueMin = value.ValueMin == null ? null : ReportExpressionExternal.ToReportExpressionExternal(value.ValueMin);
            result.ValueMax = value.ValueMax == null ? null : ReportExpressionExternal.ToReportExpressionExternal(value.ValueMax);
            return result;
        }
    }
}
