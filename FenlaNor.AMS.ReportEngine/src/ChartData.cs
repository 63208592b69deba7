/*
 * Data holders for chart output: SeriesPoint pairs an argument with values, PointData adds
 * annotation, tag and link details to one point, and SeriesData maps axis labels and points to
 * link parameters.
 */
using System.Collections.Generic;
using System.Linq;
using FenlaNor.AMS.Reporting;

namespace FenlaNor.AMS.ReportEngine
{
	public class SeriesPointData
	{
		public IList<ReportLinkParams> LinkParams { get; set; }

		public ReportChartSeries Series { get; set; }
	}
	public class PointData
	{
		public SeriesPoint Point { get; set; }

		public object Annotation { get; set; }

		public string TagLink { get; set; }

		public int TagColor { get; set; }
		
		public string LinkedControl { get ; set; }

		public ReportLinkParams ReportLinkParams { get; set; }
	}
	public class SeriesPoint
	{
		public object Argument { get; set; }

		public object[] Values { get; set; }

		/// <summary>
		/// Returns the first value, or null when the constructor was given no values.
		/// </summary>
		public object Value => Values.FirstOrDefault();
		
		public SeriesPoint(object argument, params object[] values)
		{
			Argument = argument;
			Values = values;
		}
	}

	public class SeriesData
	{
		public List<ReportChartPoint> Points { get; set; }
		public Dictionary<string, ReportLinkParams> AxisLabelData { get; set; } = new Dictionary<string, ReportLinkParams>();
		/// <summary>
		/// Both maps start empty, so entries can be added at once; Points starts null until it is
		/// assigned.
		/// </summary>
		public Dictionary<ReportChartPoint, ReportLinkParams> PointLinkParams { get; set; } = new Dictionary<ReportChartPoint, ReportLinkParams>();

	}
} 
