/*
 * Converts a chart axis item into an external form holding its name and link parameters. Null link
 * parameters stay null instead of being converted.
 */
namespace FenlaNor.AMS.ReportEngine
{
    public class ResolvedAxisDataItemExternal
    {
        public object Name { get; set; }
        public ReportLinkParamsExternal LinkParams { get; set; }

        public static ResolvedAxisDataItemExternal ToResolvedAxisDataItemExternal(ReportChartHelper.ResolvedAxisDataItem from)
        {
            return new ResolvedAxisDataItemExternal
            {
                LinkParams = from.LinkParams == null ? null : ReportLinkParamsExternal.ToReportLinkParamsExternal(from.LinkParams),
                Name = from.Name
            };
        }
    }
}
