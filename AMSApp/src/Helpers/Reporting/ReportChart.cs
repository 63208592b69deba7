/*
 * Wraps a DevExpress Xamarin chart series behind the reporting ISeries interface, so report code
 * can set names, colors, labels, markers and data without knowing the concrete series type. Each
 * property switches on the runtime type of the wrapped series; a type a property does not handle
 * is left untouched on set and yields a default (0, false, empty or null) on get. Points live as
 * an IList<SeriesPoint> inside a data adapter bound by the member names "Argument" and "Value",
 * and are read back by unwrapping that adapter. The two text providers look up annotations through
 * the wrapper's Points, so data should be assigned before labels or hints are shown.
 */
using System;
using AMSApp.ViewModels;
using FenlaNor.AMS.Reporting;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;
using DevExpress.XamarinForms.Charts;
using System.Linq;
using System.Text;
using System.Collections.Generic;

namespace AMSApp.Helpers.Reporting
{
	/// <summary>
	/// Builds a label by concatenating the annotations of the points the label covers, with no
	/// separator; for example indices 0 and 2 annotated "A" and "B" give "AB". Points with null or
	/// empty annotations add nothing, so the result can be an empty string.
	/// </summary>
	public class SeriesLabelTextProvider : ISeriesLabelTextProvider
	{
		private DevExpressSeries _series;

		public SeriesLabelTextProvider(DevExpressSeries series)
		{
			_series = series;
		}

		public string GetText(SeriesLabelValuesBase values)
		{
			var s = new StringBuilder();

			// Each index is used as a position in the wrapper's Points list, so that list must be
			// in the same order as the data the chart plotted.
			foreach (var index in values.PointIndex)
			{
				var oPoint = _series.Points[index];

				if (!string.IsNullOrEmpty(oPoint.Annotation))
				{
					s.Append($"{oPoint.Annotation}");
				}
			}

			return s.ToString();
		}
	}

	public class PointTextProvider : IPointTextProvider
	{
		private DevExpressSeries _series;

		public PointTextProvider(DevExpressSeries series)
		{
			_series = series;
		}

		/// <summary>
		/// Keeps only keys that are DataSourceKey and whose DataObject is found in Points by the
		/// list's Contains, then appends the annotation of each such SeriesPoint in key order.
		/// </summary>
		public string GetText(SeriesPointData seriesPointData)
		{
			// Simple algorithm to get SeriesPoint from approximation text, but it may incorrect because PointKeyObjects can be not only DataSourceKey
			var keys =
				seriesPointData.PointKeyObjects.Where(x => x is DataSourceKey)
					.Select(x => (DataSourceKey) x)
					.Where(x => _series.Points.Contains(x.DataObject))
					.ToList();

			var s = new StringBuilder();

			foreach (var point in keys.Select(x => x?.DataObject as SeriesPoint)
				.Where(p => p != null && !string.IsNullOrEmpty(p.Annotation)))
			{
				s.Append($"{point.Annotation}");
			}

			return s.Length > 0 ? s.ToString() : string.Empty;
		}
	}

	/// <summary>
	/// Holds one native series, which Native exposes, and translates each ISeries property onto the
	/// matching part of that series.
	/// </summary>
	public class DevExpressSeries : ISeries
	{
		private SeriesBase _series;

		public DevExpressSeries(SeriesBase series)
		{
			_series = series;
		}

		public string LabelTextPattern
		{
			get
			{
				switch (_series)
				{
					case PieSeries series:
						return series.Label.TextPattern;
				}

				return string.Empty;
			}
			set
			{
				switch (_series)
				{
					case PieSeries series:
						series.Label.TextPattern = value;
						break;
				}
			}
		}

		public int LabelColor
		{
			get
			{
				switch (_series)
				{
					case PieSeries series:
						// The library color is turned into a uint and cast to int; the setter
						// casts back before Color.FromUint, which reads ARGB, so an opaque color
						// such as 0xFF0000FF travels as the negative int -16776961.
						return (int) LayoutBuilder.ToUint(series.Label.Style.TextStyle.Color);
				}

				return 0;
			}
			set
			{
				switch (_series)
				{
					case PieSeries series:
						series.Label.Style.TextStyle.Color = Color.FromUint((uint) value);
						break;
				}
			}
		}

		public bool OverrideLabelsWithAnnotations
		{
			// The getter reports false whatever was set; the setter takes effect only for
			// PointSeries and PieSeries.
			get => false;
			set
			{
				if (value)
				{
					switch (_series)
					{
						case PointSeries series:
							series.Label.TextProvider = new SeriesLabelTextProvider(this);
							break;
						case PieSeries series:
							series.Label.TextProvider = new SeriesLabelTextProvider(this);
							break;
					}
				}
				else
				{
					// Clearing the provider hands label text back to the chart's default
					// formatting.
					switch (_series)
					{
						case PointSeries series1:
							series1.Label.TextProvider = null;
							break;
						case PieSeries series:
							series.Label.TextProvider = null;
							break;
					}
				}
			}
		}

		public bool UseAnnotationAsTooltip
		{
			get => false;
			set
			{
				if (value)
				{
					switch (_series)
					{
						// Hints are enabled and given the annotation provider only for XYSeries;
						// other types keep their hint settings.
						case XYSeries series:
							series.HintOptions.Enabled = true;
							series.HintOptions.PointTextProvider = new PointTextProvider(this);
							break;
					}
				}
				else
				{
					switch (_series)
					{
						case XYSeries series:
							series.HintOptions.Enabled = false;
							series.HintOptions.PointTextProvider = null;
							break;
					}
				}
			}
		}

		public int StrokeColor
		{
			get { return 0; }
			set
			{
				switch (_series)
				{
					// Only LineSeries accepts a stroke color, and the getter always returns 0.
					case LineSeries series:
						series.Style.Stroke = Color.FromUint((uint) value);

						break;
				}
			}
		}

		public bool Visible
		{
			get { return _series.Visible; }
			set { _series.Visible = value; }
		}

		public string Name
		{
			get => _series.DisplayName;
			// Null is stored as an empty display name.
			set => _series.DisplayName = string.IsNullOrEmpty(value) ? string.Empty : value;
		}

		public bool ShowLabels
		{
			get
			{
				switch (_series)
				{
					case PointSeries series:
						// Only DefaultBoolean.True counts as shown, so a label left at Default
						// reads as hidden.
						return series.Label.Visible == DefaultBoolean.True;
					case LineSeries series:
						return series.Label.Visible == DefaultBoolean.True;
					case PieSeries series:
						return series.Label.Visible == DefaultBoolean.True;
				}

				return false;
			}
			set
			{
				switch (_series)
				{
					case PointSeries series:
						series.Label.Visible = value ? DefaultBoolean.True : DefaultBoolean.False;
						break;
					case LineSeries series:
						series.Label.Visible = value ? DefaultBoolean.True : DefaultBoolean.False;
						break;
					case PieSeries series:
						series.Label.Visible = value ? DefaultBoolean.True : DefaultBoolean.False;
						break;
				}
			}
		}

		public bool MarkersVisible
		{
			get
			{
				switch (_series)
				{
					// A PointSeries always reports markers as visible; the setter changes only
					// LineSeries.
					case PointSeries series: return true;
					case LineSeries series: return series.MarkersVisible;
				}

				return false;
			}
			set
			{
				switch (_series)
				{
					case LineSeries series:
						series.MarkersVisible = value;

						break;
				}
			}
		}

		public string LabelFormat
		{
			get => string.Empty;
			set
			{
			}
		}

		public bool ShowInLegend
		{
			set => _series.VisibleInLegend = value;
		}

		public int FillColor
		{
			get
			{
				switch (_series)
				{
					// Bar series color their bar fill, while point and line series color their
					// markers.
					case BarSeriesBase series:
						return (int) LayoutBuilder.ToUint(series.Style.Fill);
					case PointSeries series:
						return (int) LayoutBuilder.ToUint(series.Style.MarkerStyle.Fill);
					case LineSeries series:
						return (int) LayoutBuilder.ToUint(series.Style.MarkerStyle.Fill);
				}

				return 0;
			}
			set
			{
				switch (_series)
				{
					case BarSeriesBase series:
						series.Style.Fill = Color.FromUint((uint) value);
						break;
					case PointSeries series:
						series.Style.MarkerStyle.Fill = Color.FromUint((uint) value);
						break;
					case LineSeries series:
						series.Style.MarkerStyle.Fill = Color.FromUint((uint) value);
						break;
				}
			}
		}

		public ReportChartSeriesMarkerType MarkerType
		{
			get
			{
				return ReportChartSeriesMarkerType.None;
			}
			set
			{
			}
		}

		public SeriesBase Native => _series;

		public int MarkerSize
		{
			get
			{
				switch (_series)
				{
					// Only PointSeries reports its size; the setter also writes LineSeries.
					case PointSeries series:
						return series.Style.MarkerSize;
				}

				return 0;
			}
			set
			{
				switch (_series)
				{
					case PointSeries series:
						series.Style.MarkerSize = value;

						break;
					case LineSeries series:
						series.Style.MarkerSize = value;

						break;
				}
			}
		}

		public double StrokeThickness
		{
			get
			{
				switch (_series)
				{
					case BarSeriesBase series:
						return series.Style.StrokeThickness;
					case LineSeries series:
						return series.Style.StrokeThickness;
				}

				return 0;
			}
			set
			{
				switch (_series)
				{
					case BarSeriesBase series:
						// The double is narrowed to float for the style.
						series.Style.StrokeThickness = Convert.ToSingle(value);
						break;
					case LineSeries series:
						series.Style.StrokeThickness = Convert.ToSingle(value);
						break;
				}
			}
		}

		public int LabelAngle
		{
			get { return 0; }
			set
			{
			}
		}

		public IList<SeriesPoint> Points
		{
			get
			{
				// Returns the list instance held by the adapter, not a copy, or null when the data
				// is not an adapter over an IList<SeriesPoint>.
				switch (_series)
				{
					case XYSeries series:
						return Fetch(series.Data);
					case PieSeries series:
						return Fetch(series.Data);
				}

				return null;
			}
			set
			{
				switch (_series)
				{
					case XYSeries series:
						series.Data = Create(value);
						break;
					case PieSeries series:
						// Pie series need their own adapter type, which binds the argument as a
						// label member.
						series.Data = CreatePie(value);
						break;
				}
			}
		}

		public static IList<SeriesPoint> Fetch(IPieSeriesData data)
		{
			switch (data)
			{
				case PieSeriesDataAdapter da:
					if (da.DataSource is IList<SeriesPoint> list)
						return list;
					break;
			}

			return null;
		}

		public static PieSeriesDataAdapter CreatePie(IList<SeriesPoint> points)
		{
			// The member names are looked up on each SeriesPoint, so they must match its Argument
			// and Value properties.
			var data = new PieSeriesDataAdapter
			{
				DataSource = points,
				LabelDataMember = "Argument",
				ValueDataMember = "Value"
			};

			return data;
		}

		/// <summary>
		/// Returns null for any other data source, such as data not built by Create.
		/// </summary>
		public static IList<SeriesPoint> Fetch(IXYSeriesData data)
		{
			switch (data)
			{
				case SeriesDataAdapter da:
					if (da.DataSource is IList<SeriesPoint> list)
						return list;
					break;
			}

			return null;
		}

		public static SeriesDataAdapter Create(IList<SeriesPoint> points)
		{
			var data = new SeriesDataAdapter();
			data.DataSource = points;
			data.ArgumentDataMember = "Argument";
			// Registers a single value member of the plain Value kind, giving one number per
			// argument.
			data.ValueDataMembers.Add(new ValueDataMember {Type = DevExpress.XamarinForms.Charts.ValueType.Value, Member = "Value"});

			return data;
		}
	}
}
