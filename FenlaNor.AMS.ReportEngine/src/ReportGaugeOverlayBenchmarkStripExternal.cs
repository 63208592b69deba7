/*
 * Converts a gauge benchmark overlay strip between internal and external form: the BenchmarkSet
 * integer is copied directly, and the Name expression goes through ReportExpressionExternal when
 * present, staying null otherwise.
 */
using FenlaNor.AMS.Reporting;

namespace FenlaNor.AMS.ReportEngine
{
    public class ReportGaugeOverlayBenchmarkStripExternal
    {
        // Properties
        public int BenchmarkSet { get; set; }
        public ReportExpressionExternal Name { get; set; }

        // Static Methods
        public static ReportGaugeOverlayBenchmarkStrip ToReportGaugeOverlayBenchmarkStrip(ReportGaugeOverlayBenchmarkStripExternal value)
        {
            var result = ReportGaugeOverlayBenchmarkStrip.CreateDefault();
            result.BenchmarkSet = value.BenchmarkSet;
            // Even a non-null Name may convert to null when its Type code is None_ or
            // unrecognised.
            result.Name = value.Name == null ? null : ReportExpressionExternal.ToReportExpression(value.Name);
            return result;
        }

        public static ReportGaugeOverlayBenchmarkStripExternal ToReportGaugeOverlayBenchmarkStripExternal(ReportGaugeOverlayBenchmarkStrip value)
        {
            var result = new ReportGaugeOverlayBenchmarkStripExternal();
            result.BenchmarkSet = value.BenchmarkSet;
            result.Name = value.Name == null ? null : ReportExpressionExternal.ToReportExpressionExternal(value.Name);
            return result;
        }
    }
}
