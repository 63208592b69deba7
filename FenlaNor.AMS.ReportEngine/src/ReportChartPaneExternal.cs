/*
 * Converts chart pane settings between ReportChartPane and this name-and-height class, in both
 * directions.
 */
using FenlaNor.AMS.Reporting;

namespace FenlaNor.AMS.ReportEngine
{
	public class ReportChartPaneExternal
	{
		public int Height { get; set; }

		public static ReportChartPane ToReportChartPane(ReportChartPaneExternal value)
		{
			// Only name and height are copied over, so every other pane setting is whatever
			// CreateDefault returns.
			ReportChartPane pane = ReportChartPane.CreateDefault();
			pane.Name = value.Name;
			pane.Height = value.Height;
			return pane;
		}

		public static ReportChartPaneExternal ToReportChartPaneExternal(ReportChartPane value)
		{
			return new ReportChartPaneExternal() { Name = value.Name, Height = value.Height };
		}

		public string Name { get; set; } = "";
	}
}
