/*
 * Holds a flat, settable copy of a chart definition and converts it to and from the ReportChart
 * model in both directions. ToReportChart starts from ReportChart.CreateDefault and overwrites
 * each member, while ToReportChartExternal builds a new instance with an object initializer. Both
 * directions copy every property of this class. Nested parts such as the title, data source, axes,
 * series, legend, overlays and panes are converted by the static methods of their own External
 * types, so a whole chart converts as a tree in one call. Null nested objects and null array
 * entries stay null and are not replaced by defaults.
 */
using FenlaNor.AMS.Reporting;
using System.Linq;

namespace FenlaNor.AMS.ReportEngine
{
    public class ReportChartExternal
    {
        public int Id { get; set; }
        public string AppearanceName { get; set; }
        public ReportChartTitleExternal Title { get; set; }
        public ReportDataSourceExternal DataSource { get; set; }
        /// <summary>
        /// Array members start as empty arrays, not null, because both converters call Select on
        /// them, and LINQ's Select throws ArgumentNullException on a null source. If a caller or
        /// deserializer sets an array to null, conversion will fail.
        /// </summary>
        public ReportChartAxisExternal[] Axes { get; set; } = new ReportChartAxisExternal[0];
        public ReportChartSeriesExternal[] Series { get; set; } = new ReportChartSeriesExternal[0];
        public ReportChartLegendExternal Legend { get; set; } 
        public ReportChartOverlayLineExternal[] OverlayLines { get; set; } = new ReportChartOverlayLineExternal[0];
        public ReportChartOverlayStripExternal[] OverlayStrips { get; set; } = new ReportChartOverlayStripExternal[0];
        public ReportChartOverlayBenchmarkStripExternal[] OverlayBenchmarkStrips { get; set; } = new ReportChartOverlayBenchmarkStripExternal[0];
        public ReportChartPaneExternal[] Panes { get; set; } = new ReportChartPaneExternal[0];
        public string ArgumentFormatString { get; set; }
        public string ValueFormatString { get; set; }
        public string Argument2FormatString { get; set; }
        public double HorizontalAxisCrosses { get; set; }
        public bool AxisYLogarithmic { get; set; }
        public bool UseClientSideCharts { get; set; }
        public bool EnableClientSideChartsSeriesToggle { get; set; }
        public bool EnableClientSideChartsSeriesToggleSortAscending { get; set; }
        public bool EnableClientSideZoomAndScroll { get; set; }
        public bool EnableClientSideChartsSeriesToggleSortDescending { get; set; }
        public bool EqualBarWidth { get; set; }
        public string CustomTooltipTextPattern { get; set; }
        public bool ShowTooltip { get; set; }
        public bool HasGridColor { get; set; }
        public int GridColor { get; set; }
        public int HoleRadiusPercent { get; set; }

        /// <summary>
        /// Precondition: value is not null, since every member is read without a check. Because the
        /// result starts from ReportChart.CreateDefault, any ReportChart member not assigned below
        /// keeps the value the factory gave it.
        /// </summary>
        public static ReportChart ToReportChart(ReportChartExternal value)
        {
            ReportChart d = ReportChart.CreateDefault();
            d.Id = value.Id;
            d.AppearanceName = value.AppearanceName;
            // A single nested object is converted only when it is present, so a missing title
            // stays null and does not become a default title.
            d.Title = (value.Title == null) ? null : ReportChartTitleExternal.ToReportChartTitle(value.Title);
            d.DataSource = (value.DataSource == null) ? null : ReportDataSourceExternal.ToReportDataSource(value.DataSource);
            // Arrays are converted entry by entry with ToArray, which keeps their length and order
            // and passes null entries through. For example, Axes of [a, null, b] yields three
            // entries with a null in the middle, so consumers of the result must allow for null
            // entries.
            d.Axes = value.Axes.Select(x => (x==null) ? null : ReportChartAxisExternal.ToReportChartAxis(x)).ToArray();
            d.Series = value.Series.Select(x => (x == null) ? null : ReportChartSeriesExternal.ToReportChartSeries(x)).ToArray();
            d.Legend = (value.Legend == null) ? null : ReportChartLegendExternal.ToReportChartLegend(value.Legend);
            d.OverlayLines = value.OverlayLines.Select(x => (x == null) ? null : ReportChartOverlayLineExternal.ToReportChartOverlayLine(x)).ToArray();
            d.OverlayStrips = value.OverlayStrips.Select(x => (x == null) ? null : ReportChartOverlayStripExternal.ToReportChartOverlayStrip(x)).ToArray();
            // This is the benchmark type's own method despite the shared name, and it returns
            // ReportChartOverlayBenchmarkStrip rather than a plain overlay strip.
            d.OverlayBenchmarkStrips = value.OverlayBenchmarkStrips.Select(x => (x == null) ? null : ReportChartOverlayBenchmarkStripExternal.ToReportChartOverlayStrip(x)).ToArray();
            d.Panes = value.Panes.Select(x => (x == null) ? null : ReportChartPaneExternal.ToReportChartPane(x)).ToArray();
            // From here on, strings and value types are copied as they are, with no validation,
            // trimming or range checks; for example, HoleRadiusPercent is not clamped.
            d.ArgumentFormatString = value.ArgumentFormatString;
            d.ValueFormatString = value.ValueFormatString;
            d.Argument2FormatString=value.Argument2FormatString;
            d.HorizontalAxisCrosses = value.HorizontalAxisCrosses;
            d.AxisYLogarithmic = value.AxisYLogarithmic;
            d.UseClientSideCharts = value.UseClientSideCharts;
            d.EnableClientSideChartsSeriesToggle = value.EnableClientSideChartsSeriesToggle;
            d.EnableClientSideChartsSeriesToggleSortAscending = value.EnableClientSideChartsSeriesToggleSortAscending;
            d.EnableClientSideChartsSeriesToggleSortDescending = value.EnableClientSideChartsSeriesToggleSortDescending;
            d.EqualBarWidth = value.EqualBarWidth;
            d.CustomTooltipTextPattern = value.CustomTooltipTextPattern;
            d.ShowTooltip = value.ShowTooltip;
            d.HasGridColor = value.HasGridColor;
            d.GridColor = value.GridColor;
            d.HoleRadiusPercent = value.HoleRadiusPercent;
            d.EnableClientSideZoomAndScroll = value.EnableClientSideZoomAndScroll;
            return d;
        }

        /// <summary>
        /// Reverses ToReportChart over the same members, so value and each of its arrays must be
        /// non-null. The object initializer runs after the constructor, so the empty-array defaults
        /// are replaced by the converted arrays.
        /// </summary>
        public static ReportChartExternal ToReportChartExternal(ReportChart value)
        {
            return new ReportChartExternal() { Id = value.Id, AppearanceName = value.AppearanceName, Title = (value.Title == null) ? null : ReportChartTitleExternal.ToReportChartTitleExternal(value.Title), DataSource = (value.DataSource == null) ? null : ReportDataSourceExternal.ToReportDataSourceExternal(value.DataSource), Axes = value.Axes.Select(x => (x == null) ? null : ReportChartAxisExternal.ToReportChartAxisExternal(x)).ToArray(), Series = value.Series.Select(x => (x == null) ? null : ReportChartSeriesExternal.ToReportChartSeriesExternal(x)).ToArray(), Legend = (value.Legend == null) ? null : ReportChartLegendExternal.ToReportChartLegendExternal(value.Legend), OverlayLines = value.OverlayLines.Select(x => (x == null) ? null : ReportChartOverlayLineExternal.ToReportChartOverlayLineExternal(x)).ToArray(), OverlayStrips = value.OverlayStrips.Select(x => (x == null) ? null : ReportChartOverlayStripExternal.ToReportChartOverlayStripExternal(x)).ToArray(), OverlayBenchmarkStrips = value.OverlayBenchmarkStrips.Select(x => (x == null) ? null : ReportChartOverlayBenchmarkStripExternal.ToReportChartOverlayStripExternal(x)).ToArray(), Panes = value.Panes.Select(x => (x == null) ? null : ReportChartPaneExternal.ToReportChartPaneExternal(x)).ToArray(), ArgumentFormatString = value.ArgumentFormatString, ValueFormatString=value.ValueFormatString, Argument2FormatString=value.Argument2FormatString, HorizontalAxisCrosses = value.HorizontalAxisCrosses, AxisYLogarithmic = value.AxisYLogarithmic, UseClientSideCharts = value.UseClientSideCharts, EnableClientSideChartsSeriesToggle = value.EnableClientSideChartsSeriesToggle, EnableClientSideChartsSeriesToggleSortAscending = value.EnableClientSideChartsSeriesToggleSortAscending, EnableClientSideChartsSeriesToggleSortDescending = value.EnableClientSideChartsSeriesToggleSortDescending, EqualBarWidth = value.EqualBarWidth, CustomTooltipTextPattern = value.CustomTooltipTextPattern, ShowTooltip = value.ShowTooltip, HasGridColor = value.HasGridColor, GridColor = value.GridColor, HoleRadiusPercent = value.HoleRadiusPercent, EnableClientSideZoomAndScroll = value.EnableClientSideZoomAndScroll };
        }
    }
}
