/*
 * Maps a chart series between its external form and the engine's ReportChartSeries, one static
 * method per direction. Nested parts go to their own converters: title, label and line style to
 * their external classes, expressions to ReportExpressionExternal, and each point to
 * ReportChartPointExternal. A series conversion therefore recursively converts its points and
 * their value expressions. Nullable nested objects are checked before converting and stay null,
 * while scalar, enum and string settings are copied by assignment. Property initializers give a
 * newly constructed external series its starting values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Reporting;
using DalneTor.Core;

namespace FenlaNor.AMS.ReportEngine
{
    /// <summary>
    /// Each direction assigns properties one by one, so a new property needs a line in both
    /// ToReportChartSeries and ToReportChartSeriesExternal to survive a conversion.
    /// </summary>
    public class ReportChartSeriesExternal
    {
        [System.ComponentModel.DefaultValue(ReportChartType.Unspecified)]
        public ReportChartType Type { get; set; } = ReportChartType.Unspecified;
        public ReportChartTitleExternal? Title { get; set; }
        public ReportChartLabelExternal? Label { get; set; }
        public ReportExpressionExternal? Argument { get; set; }
        public string ArgumentFormatString { get; set; }
        public ReportExpressionExternal? Value { get; set; }
        public string ValueFormatString { get; set; }
        public string CustomLabelTextPattern { get; set; }
        public string CustomLegendTextPattern { get; set; }
        /// <summary>
        /// ToReportChartSeries calls Select on this array directly, so it must be non-null before
        /// that conversion. Null entries inside it are allowed and come out as null points.
        /// </summary>
        public ReportChartPointExternal[] Points { get; set; }
        public ReportChartSeriesArgumentScaleType ArgumentScaleType { get; set; }
        public ReportChartSeriesArgumentScaleType ValueScaleType { get; set; }
        /// <summary>
        /// Starts at FP.UnknownId, and that value is also the one named in the DefaultValue
        /// attribute.
        /// </summary>
        [System.ComponentModel.DefaultValue(FP.UnknownId)]
        public int BenchmarkSet { get; set; } = FP.UnknownId;
        public bool HideMarkers { get; set; }
        /// <summary>
        /// Starts at 10, the same value the DefaultValue attribute names; both conversions replace
        /// it with the source series' size.
        /// </summary>
        [System.ComponentModel.DefaultValue(10)]
        public int MarkerSize { get; set; } = 10;
        [System.ComponentModel.DefaultValue(ReportChartSeriesMarkerType.Circle)]
        public ReportChartSeriesMarkerType MarkerType { get; set; }
        [System.ComponentModel.DefaultValue(true)]
        public bool ShowEmptyValues { get; set; } = true;
        public bool ShowOnSecondaryAxis { get; set; }
        public ReportChartSeriesFillMode FillMode { get; set; }
        public ReportChartSeriesGradientMode GradientMode { get; set; }
        public ReportChartSeriesHatchStyle HatchStyle { get; set; }
        /// <summary>
        /// FillColor1 is an expression converted through ReportExpressionExternal, while FillColor2
        /// is a plain int copied as it is.
        /// </summary>
        public ReportExpressionExternal? FillColor1 { get; set; }
        public int FillColor2 { get; set; }
        public bool HasFillColor1 { get; set; }
        public bool HasFillColor2 { get; set; }

        [System.ComponentModel.DefaultValue(ReportChartSeriesRadarDrawingStyle.Auto)]
        public ReportChartSeriesRadarDrawingStyle RadarDrawingStyle { get; set; } = ReportChartSeriesRadarDrawingStyle.Auto;

        public string ColorFormula1 { get; set; }
        public ReportChartLineStyleExternal? LineStyle { get; set; }
        public bool OverrideLabelsWithAnnotations { get; set; }
        public bool UseAnnotationAsTooltip { get; set; }
        public string TrendForSeries { get; set; }
        /// <summary>
        /// Starts at 1; both conversions copy the value unchanged, with no range check in this
        /// class.
        /// </summary>
        [System.ComponentModel.DefaultValue(1)]
        public int TrendNumberOfPoints { get; set; } = 1;
        public bool IsRotated { get; set; }
        public ReportExpressionExternal? ShowInLegend { get; set; }
        public string PaneName { get; set; }
        public ReportExpressionExternal? Stack { get; set; }
        public ReportExpressionExternal? Visible { get; set; }
        public bool IsTemplate { get; set; }
        [System.ComponentModel.DefaultValue(ReportBreakdownType.None_)]
        public ReportBreakdownType TemplateBreakdownType { get; set; } = ReportBreakdownType.None_;
        /// <summary>
        /// true if minimum and maximum data points should be circled
        /// </summary>
        [System.ComponentModel.DefaultValue(true)]
        public bool SparklineShowMinMax { get; set; } = true;
        /// <summary>
        /// border color for circle highlighting minimum data point
        /// </summary>
        [System.ComponentModel.DefaultValue(-1523097)]
        public int SparkLineMinColor { get; set; } = -1523097;
        /// <summary>
        /// border color for circle highlighting maximum data point
        /// </summary>
        [System.ComponentModel.DefaultValue(-1748397)]
        public int SparkLineMaxColor { get; set; } = -1748397;
        /// <summary>
        /// true if first and last data point should be circled
        /// </summary>
        [System.ComponentModel.DefaultValue(true)]
        public bool SparklineShowFirstLast { get; set; } = true;
        /// <summary>
        /// spark line color
        /// </summary>
        [System.ComponentModel.DefaultValue(-10066330)]
        public int SparklineLineColor { get; set; } = -10066330;

        /// <summary>
        /// border color for the circle highlighting the first and last data points
        /// </summary>
        [System.ComponentModel.DefaultValue(-10066330)]
        public int SparkLineFirstLastColor { get; set; } = -10066330;

        /// <summary>
        /// Color for the [WL] winning background
        /// </summary>
        [System.ComponentModel.DefaultValue(-5658199)]
        public int SparkLineWinColor { get; set; } = -5658199;

        /// <summary>
        /// Color for the [WL] losing background
        /// </summary>
        [System.ComponentModel.DefaultValue(-2631721)]
        public int SparkLineLossColor { get; set; } = -2631721;

        /// <summary>
        /// Sets nothing itself. Reference-typed properties without initializers, such as Points,
        /// the format strings and PaneName, stay null until assigned. The initialized settings,
        /// such as MarkerSize 10 or ShowEmptyValues true, take their initializer values.
        /// </summary>
        public ReportChartSeriesExternal()
        {
        }

        /// <summary>
        /// The caller's Points array must be non-null, and each non-null point in it must have at
        /// least four Values entries, because every point passes through
        /// ReportChartPointExternal.ToReportChartPoint.
        /// </summary>
        public static ReportChartSeries ToReportChartSeries(ReportChartSeriesExternal value)
        {
            // Starts from an empty engine series, so any setting not assigned below keeps whatever
            // CreateEmpty supplies.
            var result = ReportChartSeries.CreateEmpty();

            result.Type = value.Type;
            // Nested title, label, expression and line-style objects are converted only when
            // present; a null source leaves the engine property null.
            result.Title = (value.Title == null ? null : ReportChartTitleExternal.ToReportChartTitle(value.Title));
            result.Label = (value.Label == null ? null : ReportChartLabelExternal.ToReportChartLabel(value.Label));
            result.Argument = (value.Argument == null ? null : ReportExpressionExternal.ToReportExpression(value.Argument));
            result.ArgumentFormatString = value.ArgumentFormatString;
            result.Value = (value.Value == null ? null : ReportExpressionExternal.ToReportExpression(value.Value));
            result.ValueFormatString = value.ValueFormatString;
            result.CustomLabelTextPattern = value.CustomLabelTextPattern;
            result.CustomLegendTextPattern = value.CustomLegendTextPattern;
            // Keeps the length and order of Points and passes null entries through as null. A
            // series with three points, the middle one null, yields three engine points with a
            // null in the middle.
            result.Points = value.Points.Select(x =>
                x != null ? ReportChartPointExternal.ToReportChartPoint(x) : null
                ).ToArray();
            result.ArgumentScaleType = value.ArgumentScaleType;
            result.ValueScaleType = value.ValueScaleType;
            result.BenchmarkSet = value.BenchmarkSet;
            result.HideMarkers = value.HideMarkers;
            result.MarkerSize = value.MarkerSize;
            result.MarkerType = value.MarkerType;
            result.ShowEmptyValues = value.ShowEmptyValues;
            result.ShowOnSecondaryAxis = value.ShowOnSecondaryAxis;
            result.FillMode = value.FillMode;
            result.GradientMode = value.GradientMode;
            result.HatchStyle = value.HatchStyle;
            // Only the expression colour needs a null check and a conversion; FillColor2 and
            // HasFillColor2 below are copied as plain values.
            result.FillColor1 = (value.FillColor1 == null ? null : ReportExpressionExternal.ToReportExpression(value.FillColor1));
            result.FillColor2 = value.FillColor2;
            result.HasFillColor2 = value.HasFillColor2;
            result.RadarDrawingStyle = value.RadarDrawingStyle;
            // The line-style converter uses the ToReportLineStyle name in this direction and
            // ToReportLineStyleExternal in the other.
            result.LineStyle = (value.LineStyle == null ? null : ReportChartLineStyleExternal.ToReportLineStyle(value.LineStyle));
            result.Stack = (value.Stack == null ? null : ReportExpressionExternal.ToReportExpression(value.Stack));
            result.Visible = (value.Visible == null ? null : ReportExpressionExternal.ToReportExpression(value.Visible));
            result.OverrideLabelsWithAnnotations = value.OverrideLabelsWithAnnotations;
            result.UseAnnotationAsTooltip = value.UseAnnotationAsTooltip;
            result.TrendForSeries = value.TrendForSeries;
            result.TrendNumberOfPoints = value.TrendNumberOfPoints;
            result.IsRotated = value.IsRotated;
            // ShowInLegend, Stack and Visible are expressions, not booleans, so each one is
            // converted and stays null when unset.
            result.ShowInLegend = (value.ShowInLegend == null ? null : ReportExpressionExternal.ToReportExpression(value.ShowInLegend));
            result.PaneName = value.PaneName;
            result.IsTemplate = value.IsTemplate;
            result.TemplateBreakdownType = value.TemplateBreakdownType;
            // The sparkline flags and int colours are copied verbatim; no colour value is checked
            // or translated in either direction.
            result.SparklineShowMinMax = value.SparklineShowMinMax;
            result.SparkLineMinColor = value.SparkLineMinColor;
            result.SparkLineMaxColor = value.SparkLineMaxColor;
            result.SparklineShowFirstLast = value.SparklineShowFirstLast;
            result.SparklineLineColor = value.SparklineLineColor;
            result.SparkLineFirstLastColor = value.SparkLineFirstLastColor;
            result.SparkLineWinColor = value.SparkLineWinColor;
            result.SparkLineLossColor = value.SparkLineLossColor;
            return result;
        }

        /// <summary>
        /// Mirrors ToReportChartSeries. value.Points must be non-null because Select is called on
        /// it directly, and each non-null engine point becomes a new external point through
        /// ReportChartPointExternal.ToReportChartPointExternal.
        /// </summary>
        public static ReportChartSeriesExternal ToReportChartSeriesExternal(ReportChartSeries value)
        {
            // Uses an object initializer, so the property initializers run first and each listed
            // assignment then replaces them. For example, the initial MarkerSize of 10 is
            // overwritten by the engine series' MarkerSize, and ShowEmptyValues true by the
            // engine's flag.
            return new ReportChartSeriesExternal()
            {
                Type = value.Type,
                Title = (value.Title == null ? null : ReportChartTitleExternal.ToReportChartTitleExternal(value.Title)),
                Label = (value.Label == null ? null : ReportChartLabelExternal.ToReportChartLabelExternal(value.Label)),
                Argument = (value.Argument == null ? null : ReportExpressionExternal.ToReportExpressionExternal(value.Argument)),
                ArgumentFormatString = value.ArgumentFormatString,
                Value = (value.Value == null ? null : ReportExpressionExternal.ToReportExpressionExternal(value.Value)),
                ValueFormatString = value.ValueFormatString,
                CustomLabelTextPattern = value.CustomLabelTextPattern,
                CustomLegendTextPattern = value.CustomLegendTextPattern,
                Points = value.Points.Select(x =>
                    x != null ? ReportChartPointExternal.ToReportChartPointExternal(x) : null
                    ).ToArray(),
                ArgumentScaleType = value.ArgumentScaleType,
                ValueScaleType = value.ValueScaleType,
                BenchmarkSet = value.BenchmarkSet,
                HideMarkers = value.HideMarkers,
                MarkerSize = value.MarkerSize,
                MarkerType = value.MarkerType,
                ShowEmptyValues = value.ShowEmptyValues,
                ShowOnSecondaryAxis = value.ShowOnSecondaryAxis,
                FillMode = value.FillMode,
                GradientMode = value.GradientMode,
                HatchStyle = value.HatchStyle,
                FillColor1 = (value.FillColor1 == null ? null : ReportExpressionExternal.ToReportExpressionExternal(value.FillColor1)),
                Stack = (value.Stack == null ? null : ReportExpressionExternal.ToReportExpressionExternal(value.Stack)),
                Visible = (value.Visible == null ? null : ReportExpressionExternal.ToReportExpressionExternal(value.Visible)),
                FillColor2 = value.FillColor2,
                HasFillColor2 = value.HasFillColor2,
                RadarDrawingStyle = value.RadarDrawingStyle,
                LineStyle = (value.LineStyle == null ? null : ReportChartLineStyleExternal.ToReportLineStyleExternal(value.LineStyle)),
                OverrideLabelsWithAnnotations = value.OverrideLabelsWithAnnotations,
                UseAnnotationAsTooltip = value.UseAnnotationAsTooltip,
                TrendForSeries = value.TrendForSeries,
                TrendNumberOfPoints = value.TrendNumberOfPoints,
                IsRotated = value.IsRotated,
                ShowInLegend = (value.ShowInLegend == null ? null : ReportExpressionExternal.ToReportExpressionExternal(value.ShowInLegend)),
                PaneName = value.PaneName,
                IsTemplate = value.IsTemplate,
                TemplateBreakdownType = value.TemplateBreakdownType,
                SparklineShowMinMax = value.SparklineShowMinMax,
                SparkLineMinColor = value.SparkLineMinColor,
                SparkLineMaxColor = value.SparkLineMaxColor,
                SparklineShowFirstLast = value.SparklineShowFirstLast,
                SparklineLineColor = value.SparklineLineColor,
                SparkLineFirstLastColor = value.SparkLineFirstLastColor,
                SparkLineWinColor = value.SparkLineWinColor,
                SparkLineLossColor = value.SparkLineLossColor
            };
        }
    }
}
