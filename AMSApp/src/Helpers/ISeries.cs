/*
 * Settings for one chart series: points, name, visibility, stroke and fill colours, marker type
 * and size, and label settings, including flags that let annotations act as tooltips or replace
 * labels.
 */
using System.Collections.Generic;
using FenlaNor.AMS.Reporting;

namespace AMSApp.Helpers
{
    public interface ISeries
    {
        bool MarkersVisible { get; set; }
        bool UseAnnotationAsTooltip { get; set; }
        ReportChartSeriesMarkerType MarkerType { get; set; }
        IList<SeriesPoint> Points { get; set; }
        bool OverrideLabelsWithAnnotations { get; set; }
        int StrokeColor { get; set; }
        string Name { get; set; }
        bool Visible { get; set; }
        bool ShowLabels { get; set; }
        string LabelFormat { get; set; }
        string LabelTextPattern { get; set; }
        /// <summary>
        /// Write-only, so legend visibility can be set but not read back through this interface.
        /// </summary>
        bool ShowInLegend { set; }
        int FillColor { get; set; }
        int MarkerSize { get; set; }
        double StrokeThickness { get; set; }
        int LabelAngle { get; set; }
        int LabelColor { get; set; }
    }
}
