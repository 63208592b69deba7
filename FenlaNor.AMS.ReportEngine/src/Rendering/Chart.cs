/*
 * Describes a chart control for rendering, marked with the chart type by its constructor, holding
 * a chart definition, palette colours and two string-keyed maps of link data for points and axes.
 */
using System.Collections.Generic;

namespace FenlaNor.AMS.ReportEngine.Rendering
{
    public class Chart : Control
    {
        public Chart()
        {
            Type = FenlaNor.AMS.Metadata.FPControlType.Chart;
        }
                
        //
        // Definition - the chart definition.
        //
        public ReportChartExternal Definition { get; set; } = new ReportChartExternal();

        public int[] PaletteColors { get; set; }

        public Dictionary<string, ReportLinkParamsExternal> PointLinkParams { get; set; } = new Dictionary<string, ReportLinkParamsExternal>();

        public Dictionary<string, AxisDataExternal> AxisLinkParams { get; set; } = new Dictionary<string, AxisDataExternal>();
    }
}
