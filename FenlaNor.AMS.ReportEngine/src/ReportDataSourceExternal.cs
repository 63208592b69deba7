/*
 * Copies a report data source between the internal ReportDataSource model and this external shape,
 * field by field in both directions. Breakdowns and Children are assigned as array references, not
 * cloned, so the two objects share those arrays.
 */
using FenlaNor.AMS.Reporting;

namespace FenlaNor.AMS.ReportEngine
{
    public class ReportDataSourceExternal
    {
        // Properties
        public string DisplayName { get; set; } = "";
        public ReportBreakdown[] Breakdowns { get; set; } = new ReportBreakdown[] { };
        /// <summary>
        /// Starts at -1 when not set and is copied unchanged by both conversions.
        /// </summary>
        public int IndexInParent { get; set; } = -1;
        public ReportDataSource[] Children { get; set; } = new ReportDataSource[] { };
        public int Id { get; set; }

        // Static Methods
        public static ReportDataSource ToReportDataSource(ReportDataSourceExternal value)
        {
            // Starts from CreateDefault, so internal members not assigned below keep their default
            // values.
            var result = ReportDataSource.CreateDefault();
            result.Id = value.Id;
            result.DisplayName = value.DisplayName;
            result.Breakdowns = value.Breakdowns;
            result.IndexInParent = value.IndexInParent;
            result.Children = value.Children;
            return result;
        }

        public static ReportDataSourceExternal ToReportDataSourceExternal(ReportDataSource value)
        {
            var result = new ReportDataSourceExternal();
            result.Id = value.Id;
            result.DisplayName = value.DisplayName;
            result.Breakdowns = value.Breakdowns;
            result.IndexInParent = value.IndexInParent;
            result.Children = value.Children;
            return result;
        }
    }
}
