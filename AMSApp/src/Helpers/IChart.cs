using System;
using System.Collections.Generic;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Reporting;

namespace AMSApp.Helpers
{
    /// <summary>
    /// A chart as the report engine drives it, apart from the charting toolkit: series, axes,
    /// title and legend. Colours are ARGB values held in an int.
    /// </summary>
    public interface IChart
    {
        int[] Palette { get; set; }
        bool IsRotated { get; set; }
        ReportChartSeriesArgumentScaleType ArgumentScaleType { get; set; }
        bool ZoomAndScroll { get; set; }
        ILegend Legend { get; }
        string Title { get; set; }
        string TitleFontName { get; set; }
        double TitleFontSize { get; set; }
        bool TitleIsVisible { get; set; }
        double GridMajorLineThickness { get; set; }
        int GridMajorLineColor { get; set; }
        bool GridMajorLineYVisible { get; set; }

        /// <summary>
        /// True when some axis has a numeric scale, the only kind that takes constant lines.
        /// </summary>
        bool SupportsConstantLines { get; }

        /// <summary>
        /// Raised with the linked control's name when a point that links to one is tapped.
        /// </summary>
        EventHandler<TypedEventArgs<string>> Tapped { get; set; }

        ISeries AddSeries(ReportChartType type, ReportChartSeriesArgumentScaleType xAxisType, string groupKey);
        IChartAxis GetAxis(ReportChartAxisTarget value);
        IList<ISeries> GetSeriess();
        void Render();
        void SetBackgroundColor(int color);
    }

    /// <summary>
    /// One axis of a chart, with its range, labels, constant lines and strips.
    /// </summary>
    public interface IChartAxis
    {
        bool LabelStaggered { get; set; }
        double LabelAngle { get; set; }
        string LabelFormat { get; set; }
        double GridOffset { get; set; }
        double MajorStep { get; set; }
        TimeInterval MajorStepUnit { get; set; }
        string Title { get; set; }
        bool ShowTitle { get; set; }
        bool AutoSideMargins { get; set; }
        double SideMarginsValue { get; set; }
        bool Auto { get; set; }
        bool IsVisible { get; set; }
        double LabelFontSize { get; set; }
        int LabelForeColor { get; set; }
        int LineColor { get; set; }
        DateTime MinDateValue { get; }
        DateTime MaxDateValue { get; }
        double MinNumericValue { get; }
        double MaxNumericValue { get; }
        ReportChartSeriesArgumentScaleType ScaleType { get; }

        void SetMinMaxValues(DateTime min, DateTime max);
        void SetMinMaxValues(double min, double max);

        /// <summary>
        /// Null when the axis's scale takes no constant lines.
        /// </summary>
        IChartConstantLine AddConstantLine();
        void ClearConstantLines();

        /// <summary>
        /// A numeric or date-time strip after the axis's scale; null for other scales.
        /// </summary>
        IChartStrip AddStrip();
        void ClearStrips();
    }

    /// <summary>
    /// A band across the chart between two values of an axis.
    /// </summary>
    public interface IChartStrip
    {
        string AxisLabelText { get; set; }
        bool ShowAxisLabel { get; set; }
        bool ShowInLegend { get; set; }
        int Color { get; set; }
        ReportChartOverlayStripFillMode FillMode { get; set; }
    }

    public interface IChartNumericStrip : IChartStrip
    {
        double MaxLimit { get; set; }
        double MinLimit { get; set; }
    }

    public interface IChartDateTimeStrip : IChartStrip
    {
        DateTime MaxLimit { get; set; }
        DateTime MinLimit { get; set; }
    }

    /// <summary>
    /// A line across the chart at one value of an axis, with its title.
    /// </summary>
    public interface IChartConstantLine
    {
        ReportChartOverlayLineTitleAlignment TitleAlignment { get; set; }
        bool TitleShowBelowLine { get; set; }
        ReportLineDashStyle LineStyleDashStyle { get; set; }
        int LineStyleThickness { get; set; }
        string TitleText { get; set; }
        int Color { get; set; }
        bool ShowInLegend { get; set; }
        bool ShowBehind { get; set; }
    }

    public interface IChartNumericConstantLine : IChartConstantLine
    {
        double AxisValue { get; set; }
    }
}
