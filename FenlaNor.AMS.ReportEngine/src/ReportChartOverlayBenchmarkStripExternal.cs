/*
 * Carries the settings of a chart strip tied to a benchmark set and converts them to and from
 * ReportChartOverlayBenchmarkStrip, one member at a time.
 */
using DalneTor.Core;
using FenlaNor.AMS.Reporting;
using System;

namespace FenlaNor.AMS.ReportEngine
{
    public class ReportChartOverlayBenchmarkStripExternal
    {
        /// <summary>
        /// Starts at FP.UnknownId and is copied unchanged in both directions, with no check that a
        /// benchmark set with this id exists.
        /// </summary>
        public int BenchmarkSet { get; set; } = FP.UnknownId;
        public ReportExpressionExternal Name { get; set; }
        public ReportChartOverlayStripFillMode FillMode { get; set; }
        public ReportChartSeriesHatchStyle HatchStyle { get; set; }

        /// <summary>
        /// The constructor gives Name a literal expression holding the text Name.
        /// ToReportChartOverlayStripExternal then overwrites it with the converted name, or with
        /// null when the source has none.
        /// </summary>
        public ReportChartOverlayBenchmarkStripExternal()
        {
            Name = new ReportExpressionExternal() { Type = 1, LiteralStringValue = "Name" };
        }

        public static ReportChartOverlayBenchmarkStrip ToReportChartOverlayStrip(ReportChartOverlayBenchmarkStripExternal value)
        {
            ReportChartOverlayBenchmarkStrip d = ReportChartOverlayBenchmarkStrip.CreateDefault();
            d.BenchmarkSet = value.BenchmarkSet;
            d.Name = (value.Name == null) ? null : ReportExpressionExternal.ToReportExpression(value.Name);
            d.FillMode = value.FillMode;
            d.HatchStyle = value.HatchStyle;
            return d;
        }

        public static ReportChartOverlayBenchmarkStripExternal ToReportChartOverlayStripExternal(ReportChartOverlayBenchmarkStrip value)
        {
            return new ReportChartOverlayBenchmarkStripExternal() { BenchmarkSet = value.BenchmarkSet, Name = (value.Name == null) ? null : ReportExpressionExternal.ToReportExpressionExternal(value.Name), FillMode = value.FillMode, HatchStyle = value.HatchStyle };
        }
    }
}
