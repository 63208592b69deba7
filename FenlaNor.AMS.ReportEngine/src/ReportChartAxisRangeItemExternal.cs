/*
 * External form of a chart axis range item: in both directions the Name expression converts
 * through ReportExpressionExternal with null kept as null, and LinkedControl is copied as the same
 * string.
 */
using FenlaNor.AMS.Reporting;

namespace FenlaNor.AMS.ReportEngine
{   
    public class ReportChartAxisRangeItemExternal
    {
        public ReportExpressionExternal Name { get; set; }

        public string LinkedControl { get; set; }
        
        public static ReportChartAxisRangeItem ToReportChartAxisRangeItem(ReportChartAxisRangeItemExternal value)
        {
            // Only Name and LinkedControl are overwritten; anything else on the item keeps its
            // CreateDefault value.
            ReportChartAxisRangeItem item = ReportChartAxisRangeItem.CreateDefault();

            item.Name = value.Name == null ? null : ReportExpressionExternal.ToReportExpression(value.Name);
            item.LinkedControl = value.LinkedControl;

            return item;
        }

        public static ReportChartAxisRangeItemExternal ToReportChartAxisRangeItemExternal(ReportChartAxisRangeItem value)
        {
            return new ReportChartAxisRangeItemExternal
            {
                Name = value.Name == null ? null : ReportExpressionExternal.ToReportExpressionExternal(value.Name),
                LinkedControl = value.LinkedControl
            };
        }
    }
}
