/*
 * Turns a report chart definition into settings on an IChart in two passes. ConfigureChart runs at
 * create time: it sets the title, adds one chart series per series definition, sets axis labels
 * and ticks, and sets up the legend. BindChart runs later: it renames and colors the series it
 * finds, sets axis ranges, rebuilds every series' points, picks date tick units from the data, and
 * adds overlay lines and strips. Most create-time helpers read only literal expressions and
 * otherwise return the default the caller gives. BindChart pairs chart.GetSeriess() with
 * chartDefinition.Series by index, so both must hold series in the same order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using FenlaNor.AMS.Reporting;
using FenlaNor.AMS.Expressions;
using FenlaNor.AMS.App;
using FenlaNor.AMS.ReportEngine;

namespace AMSApp.Helpers.Reporting
{
	public class ChartBuilder
	{
		/// <summary>
		/// Fallback bounds for SetAxisRangeValues when only one side of a date axis range is given;
		/// the missing side takes this value, and the pair is swapped if it ends up reversed.
		/// </summary>
		static readonly DateTime _axisDefaultMinValueDateTime = new DateTime( 1950, 1, 1 );
		static readonly DateTime _axisDefaultMaxValueDateTime = new DateTime( 2050, 1, 1 );
		/// <summary>
		/// Numeric counterpart of the date fallbacks: a definition with only Minimum 20 gives the
		/// range 20..100, and one with only Minimum 150 gives 150..100, which is swapped to
		/// 100..150.
		/// </summary>
		const double _axisDefaultMinValueDouble = 0.0;
		const double _axisDefaultMaxValueDouble = 100.0;

		public void SetSeriesLabelVisibility( Boolean visible )
		{
		}

		#region Create Time

		/// <summary>
		/// Decides whether SetSeriesColors copies FillColor1 into the series fill. Types not listed
		/// here, such as Area2D or Bar2D, keep the chart's own fill color.
		/// </summary>
		static Boolean SupportsSolidFillColor( ReportChartType chartType )
		{
			var result = false;

			switch( chartType )
			{
				case ReportChartType.Stock:
				case ReportChartType.SideBySideFullStackedBar:
				case ReportChartType.FullStackedBar2D:
				case ReportChartType.Line2D:
				case ReportChartType.Spline2D:
				case ReportChartType.StackedBar2D:
				case ReportChartType.SideBySideStackedBar2D:
				case ReportChartType.Bubble:
				case ReportChartType.FastLine:
				case ReportChartType.StackedBar3D:
				case ReportChartType.FullStackedBar3D:
				case ReportChartType.SideBySideBar3D:
				case ReportChartType.SideBySideFullStackedBar3D:
				case ReportChartType.Pie2D:
				case ReportChartType.StackedBarGantt:
					result = true;
					break;
			}

			return result;
		}

		static Boolean SupportsLineThickness( ReportChartType chartType )
		{
			var result = false;

			switch( chartType )
			{
				case ReportChartType.Line2D:
				case ReportChartType.Spline2D:
				case ReportChartType.FastLine:
					result = true;
					break;
			}

			return result;
		}

		/// <summary>
		/// True for Line2D and FastLine. SetSeriesColors sets stroke thickness and stroke color
		/// only for these, so a Spline2D series can get a fill color but no stroke settings.
		/// </summary>
		static Boolean SupportsStroke( ReportChartType chartType )
		{
			var result = false;

			if( chartType == ReportChartType.Line2D || chartType == ReportChartType.FastLine )
				result = true;

			return result;
		}

		/// <summary>
		/// Controls whether Chart_ConfigureSeries copies Label.Angle to the series. For other
		/// types, such as the stacked bars, the angle in the definition is ignored.
		/// </summary>
		static Boolean SupportsSeriesLabelAngle( ReportChartType chartType )
		{
			var result = false;

			switch( chartType )
			{
				case ReportChartType.Area2D:
				case ReportChartType.Line2D:
				case ReportChartType.Spline2D:
				case ReportChartType.StepArea2D:
				case ReportChartType.StepLine2D:
				case ReportChartType.Bar2D:
				case ReportChartType.Bubble:
				case ReportChartType.FastLine:
				case ReportChartType.Gantt2D:
				case ReportChartType.Pie2D:
					result = true;
					break;
			}

			return result;
		}

		/// <summary>
		/// Marker size, kind and visibility are applied only to Line2D, Spline2D, StepLine2D and
		/// Bubble; other series keep their existing marker settings. hideMarkers is inverted into
		/// MarkersVisible, so true hides them.
		/// </summary>
		static void ChartSeries_ConfigureMarker( Boolean hideMarkers, ISeries series, ReportChartType seriesViewType, int markerSize, ReportChartSeriesMarkerType markerKind )
		{
			switch( seriesViewType )
			{
				case ReportChartType.Line2D:
				case ReportChartType.Spline2D:
				case ReportChartType.StepLine2D:
				case ReportChartType.Bubble:
					series.MarkersVisible = ( !hideMarkers );
					series.MarkerSize = markerSize;
					series.MarkerType = markerKind;
					break;
			}
		}

		/// <summary>
		/// Adds the series in definition order and copies per-series settings onto each added
		/// series. The out flag starts true, and it turns false as soon as an added series has a
		/// type outside the listed set. The flag is passed on to Chart_ConfigureAxes.
		/// </summary>
		static void Chart_ConfigureSeries( IChart chart, IList<ReportChartSeries> seriess, out bool disableAxisSideMargins )
		{
			// Rotation comes from the first definition only, and this code never sets IsRotated
			// back to false.
			if( seriess.Count > 0 && seriess[ 0 ].IsRotated )
				chart.IsRotated = true;

			disableAxisSideMargins = true;

			for( int i = 0; i < seriess.Count; i++ )
			{
				var seriesDefinition = seriess[ i ];

				// A title that is not a literal string or double gets the 1-based fallback name,
				// so the third definition with a computed title is named "Series3".
				// Title.Expression is read without a null check, so it must be present.
				var name = GetExpressionAsStringAtCreateTime( seriesDefinition.Title.Expression, "Series" + ( i + 1 ) );
				var stackGroup = String.Empty;

				// With no Stack expression, or a non-literal one, the series gets an empty stack
				// group.
				if( seriesDefinition.Stack != null )
					stackGroup = GetExpressionAsStringAtCreateTime( seriesDefinition.Stack, String.Empty );

				// AddSeries may return null. Such a definition is then skipped entirely: it sets
				// no name, does not clear the side-margin flag and does not change the chart's
				// argument scale type.
				var series = chart.AddSeries( seriesDefinition.Type, seriesDefinition.ArgumentScaleType, stackGroup );

				if( series != null )
				{
					series.Name = name;
					series.UseAnnotationAsTooltip = seriesDefinition.UseAnnotationAsTooltip;

					// .Value cannot fail here: the default is true and the helper returns only the
					// default, true or false. A literal other than 0 or 1 therefore leaves the
					// series visible.
					series.Visible = GetExpressionAsBooleanAtCreateTime( seriesDefinition.Visible, true ).Value;

					ChartSeries_ConfigureMarker( seriesDefinition.HideMarkers, series, seriesDefinition.Type, seriesDefinition.MarkerSize, seriesDefinition.MarkerType );

					if( SupportsSeriesLabelAngle( seriesDefinition.Type ) )
						series.LabelAngle = seriesDefinition.Label.Angle;

					// These types leave disableAxisSideMargins as it is. Any other type, for
					// example Pie2D or StackedBar2D, clears it for the whole chart.
					switch( seriesDefinition.Type )
					{
						case ReportChartType.Area2D:
						case ReportChartType.Stock:
						case ReportChartType.Line2D:
						case ReportChartType.Spline2D:
						case ReportChartType.StepArea2D:
						case ReportChartType.StepLine2D:
						case ReportChartType.Bar2D:
						case ReportChartType.Bubble:
						case ReportChartType.FastLine:
						case ReportChartType.Gantt2D:
							break;

						default:
							disableAxisSideMargins = false;
							break;
					}

					series.ShowLabels = seriesDefinition.Label.Visible;

					// An empty pattern leaves the chart's default label format in place.
					if( !String.IsNullOrEmpty( seriesDefinition.CustomLabelTextPattern ) )
						series.LabelFormat = seriesDefinition.CustomLabelTextPattern;

					// Each added series overwrites the chart-wide scale type, so the last series
					// that was added decides it.
					chart.ArgumentScaleType = seriesDefinition.ArgumentScaleType;
				}
			}
		}

		/// <summary>
		/// For the Solid and Lighter fill modes, FillColor1 becomes the fill of series that support
		/// a solid fill and the stroke color of Line2D and FastLine series. Stroke thickness is
		/// copied even when FillColor1 is null. Other fill modes change nothing.
		/// </summary>
		static void SetSeriesColors( ReportChartSeries seriesDefinition, ISeries telerikSeries )
		{
			switch( seriesDefinition.FillMode )
			{
				case ReportChartSeriesFillMode.Solid:
					if( SupportsSolidFillColor( seriesDefinition.Type ) && seriesDefinition.FillColor1 != null )
					{
						telerikSeries.FillColor = GetColor( seriesDefinition.FillColor1 );
					}

					if( SupportsStroke( seriesDefinition.Type ) )
					{
						telerikSeries.StrokeThickness = seriesDefinition.LineStyle.Thickness;
						if( seriesDefinition.FillColor1 != null )
							telerikSeries.StrokeColor = GetColor( seriesDefinition.FillColor1 );
					}
					break;

				case ReportChartSeriesFillMode.Lighter:
					if( SupportsSolidFillColor( seriesDefinition.Type ) && seriesDefinition.FillColor1 != null )
					{
						telerikSeries.FillColor = GetColor( seriesDefinition.FillColor1 );
					}

					if( SupportsStroke( seriesDefinition.Type ) )
					{
						telerikSeries.StrokeThickness = seriesDefinition.LineStyle.Thickness;
						if( seriesDefinition.FillColor1 != null )
							telerikSeries.StrokeColor = GetColor( seriesDefinition.FillColor1 );
					}
					break;
			}
		}

		/// <summary>
		/// Returns a value only for a LiteralDateTime expression, and the default otherwise. The
		/// expression must not be null, since its Type is read directly. Callers pass a null
		/// default, so null means "not a literal date".
		/// </summary>
		public static DateTime? GetExpressionAsDateTimeAtCreateTime( ReportExpression expression, DateTime? defaultValue )
		{
			if( expression.Type == ReportExpressionType.LiteralDateTime )
				return expression.LiteralDateTimeValue;

			return defaultValue;
		}

		/// <summary>
		/// Only LiteralDouble counts, so a LiteralInt32 expression returns the default rather than
		/// a converted value. The expression must not be null.
		/// </summary>
		public static double? GetExpressionAsDoubleAtCreateTime( ReportExpression expression, double? defaultValue )
		{
			if( expression.Type == ReportExpressionType.LiteralDouble )
				return expression.LiteralDoubleValue;

			return defaultValue;
		}

		/// <summary>
		/// Unlike the date and double versions, this one accepts a null expression and returns the
		/// default for it.
		/// </summary>
		public static int? GetExpressionAsIntegerAtCreateTime( ReportExpression expression, int? defaultValue )
		{
			if( expression != null && expression.Type == ReportExpressionType.LiteralInt32 )
				return expression.LiteralInt32Value;

			return defaultValue;
		}

		/// <summary>
		/// Maps numeric literals to booleans: 1 or 1.0 gives true and 0 gives false. Any other
		/// number, or a string, date or null expression, keeps the default, so 2 or 0.5 returns
		/// defaultValue.
		/// </summary>
		public static bool? GetExpressionAsBooleanAtCreateTime( ReportExpression expression, bool? defaultValue )
		{
			bool? result = defaultValue;

			if( expression != null )
			{
				switch( expression.Type )
				{
					case ReportExpressionType.LiteralDouble:
						if( expression.LiteralDoubleValue == 1 )
							result = true;
						else if( expression.LiteralDoubleValue == 0 )
							result = false;
						break;

					case ReportExpressionType.LiteralInt32:
						if( expression.LiteralInt32Value == 1 )
							result = true;
						else if( expression.LiteralInt32Value == 0 )
							result = false;
						break;
				}
			}

			return result;
		}

		/// <summary>
		/// Returns an integer color from a numeric literal, or FPColor.Transparent for any other
		/// expression type. The -1 defaults are never used because the type is checked first.
		/// Doubles pass through Convert.ToInt32, which rounds halves to even, so 255.5 becomes 256
		/// and 254.5 becomes 254.
		/// </summary>
		public static int GetColor( ReportExpression expression )
		{
			var result = FPColor.Transparent;

			switch( expression.Type )
			{
				case ReportExpressionType.LiteralDouble:
					result = Convert.ToInt32( GetExpressionAsDoubleAtCreateTime( expression, -1 ).Value );
					break;

				case ReportExpressionType.LiteralInt32:
					result = GetExpressionAsIntegerAtCreateTime( expression, -1 ).Value;
					break;
			}

			return result;
		}

		/// <summary>
		/// A string literal is returned as is, and a double literal is formatted with the current
		/// culture, so 2.5 may come back as "2.5" or "2,5". Integer and date literals and all
		/// computed expressions return defaultValue. The expression must not be null.
		/// </summary>
		public static string GetExpressionAsStringAtCreateTime( ReportExpression expression, string defaultValue )
		{
			switch( expression.Type )
			{
				case ReportExpressionType.LiteralString:
					return expression.LiteralStringValue;

				case ReportExpressionType.LiteralDouble:
					return expression.LiteralDoubleValue.ToString();
			}

			return defaultValue;
		}

		/// <summary>
		/// The title is hidden only when it is a literal string that is null or empty. Any other
		/// expression type makes it visible. A computed expression then shows an empty title at
		/// this stage, and a double literal shows its number.
		/// </summary>
		static void Chart_ConfigureTitleAtCreateTime( IChart chart, ReportChartTitle titleDefinition )
		{
			var title = GetExpressionAsStringAtCreateTime( titleDefinition.Expression, "" );
			chart.TitleIsVisible = ( titleDefinition.Expression.Type != ReportExpressionType.LiteralString || !String.IsNullOrEmpty( title ) );

			if( chart.TitleIsVisible )
			{
				chart.Title = title;
				chart.TitleFontName = titleDefinition.Font.Name;
				chart.TitleFontSize = titleDefinition.Font.Size;
			}
		}

		/// <summary>
		/// Order matters: the series are added first because they produce the side-margin flag that
		/// Chart_ConfigureAxes takes, and they set chart.ArgumentScaleType before the axes are
		/// fetched. A null Title skips the title step. A null Legend is passed through, and
		/// Chart_ConfigureLegend then simply shows the legend.
		/// </summary>
		public static void ConfigureChart( IChart chart, ReportChart chartDefinition, IList<ReportChartSeries> seriess )
		{
			if( chartDefinition.Title != null )
				Chart_ConfigureTitleAtCreateTime( chart, chartDefinition.Title );

			bool disableAxisSideMargins;
			Chart_ConfigureSeries( chart, seriess, out disableAxisSideMargins );

			Chart_ConfigureAxes( chart, chartDefinition, disableAxisSideMargins );
			Chart_ConfigureLegend( chart.Legend, chartDefinition.Legend );
		}

		/// <summary>
		/// Handles only the X, Y, Y2 and RadarValueAxis targets, and skips any axis the chart does
		/// not return. An axis definition may set label angle and staggering, label format, font
		/// and colors, major step and unit, and grid offset.
		/// </summary>
		static void Chart_ConfigureAxes( IChart diagram, ReportChart chartDefinition, bool disableAxisSideMargins )
		{
			foreach( var chartAxisDefinition in chartDefinition.Axes )
			{
				var shouldProcess = true;

				switch( chartAxisDefinition.Target )
				{
					case ReportChartAxisTarget.X:
					case ReportChartAxisTarget.Y:
					case ReportChartAxisTarget.Y2:
					case ReportChartAxisTarget.RadarValueAxis:
						break;

					default:
						shouldProcess = false;
						break;
				}

				if( shouldProcess )
				{
					var chartAxis = diagram.GetAxis( chartAxisDefinition.Target );
					// An axis that the chart does not draw (GetAxis gives null, as for Y2 on an
					// XY chart) has nothing to configure.
					if( chartAxis == null )
						continue;
					// Arrangements become negative angles, so Angle60Staggered gives LabelAngle
					// -60 with staggering. Arrangements not listed here leave the axis's current
					// angle and staggering untouched.
					switch( chartAxisDefinition.Label.Arrangement )
					{
						case ReportChartLabelArrangement.NormalStaggered:
							chartAxis.LabelStaggered = true;
							break;

						case ReportChartLabelArrangement.Angle30:
							chartAxis.LabelAngle = -30;
							break;

						case ReportChartLabelArrangement.Angle30Staggered:
							chartAxis.LabelAngle = -30;
							chartAxis.LabelStaggered = true;
							break;

						case ReportChartLabelArrangement.Angle60:
							chartAxis.LabelAngle = -60;
							break;

						case ReportChartLabelArrangement.Angle60Staggered:
							chartAxis.LabelAngle = -60;
							chartAxis.LabelStaggered = true;
							break;

						case ReportChartLabelArrangement.Angle90:
							chartAxis.LabelAngle = -90;
							break;

						case ReportChartLabelArrangement.Angle90Staggered:
							chartAxis.LabelAngle = -90;
							chartAxis.LabelStaggered = true;
							break;
					}

					if( chartAxis != null )
					{
						// X takes the argument format and Y the value format; Y2 and radar axes
						// get no format here.
						if( chartAxisDefinition.Target == ReportChartAxisTarget.X )
						{
							chartAxis.LabelFormat = chartDefinition.ArgumentFormatString;
						}

						if( chartAxisDefinition.Target == ReportChartAxisTarget.Y )
						{
							chartAxis.LabelFormat = chartDefinition.ValueFormatString;
						}

						// Font size is always copied. The fore color and grid line color are
						// copied only when the definitions flag them as set, and the chart-wide
						// grid color goes to every processed axis.
						chartAxis.LabelFontSize = chartAxisDefinition.Label.Font.Size;
						
						if( chartAxisDefinition.Label.HasForeColor )
							chartAxis.LabelForeColor = chartAxisDefinition.Label.ForeColor;

						if( chartDefinition.HasGridColor )
							chartAxis.LineColor = chartDefinition.GridColor;
					}

					if( chartAxis != null )
					{
						// A zero or negative interval leaves the chart's own step in place.
						if( chartAxisDefinition.MajorTickInterval > 0 )
							chartAxis.MajorStep = chartAxisDefinition.MajorTickInterval;

						// Maps the definition's interval to TimeInterval one to one; a value not
						// listed here leaves the unit unchanged.
						switch( chartAxisDefinition.MajorTickTimeInterval )
						{
							case ReportChartAxisTickTimeInterval.Unset:
								chartAxis.MajorStepUnit = TimeInterval.Unset;
								break;
							case ReportChartAxisTickTimeInterval.Year:
								chartAxis.MajorStepUnit = TimeInterval.Year;
								break;
							case ReportChartAxisTickTimeInterval.Quarter:
								chartAxis.MajorStepUnit = TimeInterval.Quarter;
								break;
							case ReportChartAxisTickTimeInterval.Month:
								chartAxis.MajorStepUnit = TimeInterval.Month;
								break;
							case ReportChartAxisTickTimeInterval.Week:
								chartAxis.MajorStepUnit = TimeInterval.Week;
								break;
							case ReportChartAxisTickTimeInterval.Day:
								chartAxis.MajorStepUnit = TimeInterval.Day;
								break;
							case ReportChartAxisTickTimeInterval.Hour:
								chartAxis.MajorStepUnit = TimeInterval.Hour;
								break;
							case ReportChartAxisTickTimeInterval.Minute:
								chartAxis.MajorStepUnit = TimeInterval.Minute;
								break;
							case ReportChartAxisTickTimeInterval.Second:
								chartAxis.MajorStepUnit = TimeInterval.Second;
								break;
							case ReportChartAxisTickTimeInterval.Millisecond:
								chartAxis.MajorStepUnit = TimeInterval.Millisecond;
								break;
						}

						// Only a positive offset is applied.
						if( chartAxisDefinition.GridOffset > 0 )
						{
							chartAxis.GridOffset = chartAxisDefinition.GridOffset;
						}
					}
				}
			}
		}

		#endregion

		#region Update time

		/// <summary>
		/// Top, Bottom and the left top and bottom inside positions lay the legend out
		/// horizontally. Every other position, including ones not listed such as Hidden, falls back
		/// to TopToBottom.
		/// </summary>
		static LegendDirection GetLegendDirection( ReportChartLegendPosition position )
		{
			var result = LegendDirection.TopToBottom;

			switch( position )
			{
				case ReportChartLegendPosition.LeftBottomInside:
				case ReportChartLegendPosition.Top:
				case ReportChartLegendPosition.LeftTopInside:
				case ReportChartLegendPosition.Bottom:
					result = LegendDirection.LeftToRight;
					break;
				case ReportChartLegendPosition.RightTopInside:
				case ReportChartLegendPosition.RightCenterInside:
				case ReportChartLegendPosition.RightBottomInside:
				case ReportChartLegendPosition.LeftCenterInside:
					result = LegendDirection.TopToBottom;
					break;
			}

			return result;
		}

		/// <summary>
		/// With no definition the legend is shown with its existing settings. The Hidden position
		/// turns the legend off, but its position, direction and font size are still copied. The
		/// legend argument itself must not be null.
		/// </summary>
		static void Chart_ConfigureLegend( ILegend legend, ReportChartLegend legendDefinition )
		{
			var isVisible = true;

			if( legendDefinition != null )
			{
				// Visibility is worked out first but assigned last, so both paths end with one
				// IsVisible write.
				isVisible = ( legendDefinition.Position != ReportChartLegendPosition.Hidden );

				legend.Position = legendDefinition.Position;
				legend.Direction = GetLegendDirection( legendDefinition.Position );

				legend.FontSize = legendDefinition.Font.Size;
				
				if( legendDefinition.HasForeColor )
					legend.ForeColor = legendDefinition.ForeColor;

				if( legendDefinition.HasBackColor )
					legend.BackgroundColor = legendDefinition.BackColor;
			}
			legend.IsVisible = isVisible;
		}

		#endregion

		#region Various

		/// <summary>
		/// Returns null when there is no title definition or it is not visible, and also for string
		/// and double literals, which Chart_ConfigureTitleAtCreateTime already placed. Other
		/// expressions are resolved through ReportExpressionDB.ResolveValue. Integers, doubles and
		/// dates are turned into text with current-culture ToString, and any other resolved type
		/// gives an empty string.
		/// </summary>
		public static string GetChartTitle( ReportChartTitle chartTitleDefinition, IReportResolver chartResolver, ReportExpressionNameTable nameTable )
		{
			String result = null;

			if( chartTitleDefinition != null && chartTitleDefinition.Visible )
			{
				Object titleValue;

				ReportBenchmarkInfo benchmarkInfo;

				switch( chartTitleDefinition.Expression.Type )
				{
					case ReportExpressionType.LiteralString:
					case ReportExpressionType.LiteralDouble:
						break;

					default:
						result = String.Empty;

						switch( ReportExpressionDB.ResolveValue( chartTitleDefinition.Expression, chartResolver, ExpressionExtraFunctions.Instance, nameTable, null, ReportExpressionNameTableMode.ResolvedValue, out titleValue, 0x1c, out benchmarkInfo ) )
						{
							case ReportResolverValueType.Int32:
								result = ( (int)titleValue ).ToString();
								break;

							case ReportResolverValueType.Double:
								result = ( (double)titleValue ).ToString();
								break;

							case ReportResolverValueType.String:
								result = (string)titleValue;
								break;

							case ReportResolverValueType.DateTime:
								result = ( (DateTime)titleValue ).ToString();
								break;
						}
						break;
				}
			}

			return result;
		}

		/// <summary>
		/// Runs after ConfigureChart and works in stages. It sets the title and zoom, names and
		/// colors the existing series, applies axis ranges, rebuilds each series' points, picks
		/// date tick units from the new points, and then adds overlay lines and strips.
		/// chart.GetSeriess() must hold at least as many series as chartDefinition.Series.
		/// </summary>
		public static void BindChart( IChart chart, ReportChart chartDefinition )
		{
			// Title.
			var title = chartDefinition.Title == null ? null : ReportControl_SharedHelper.GetExpressionAsStringAtCreateTime( chartDefinition.Title.Expression, null );
			// A null or empty title leaves whatever title the chart already has.
			if( !String.IsNullOrEmpty( title ) )
				chart.Title = title;

			chart.ZoomAndScroll = chartDefinition.EnableClientSideZoomAndScroll;

			// Fetched once and indexed in parallel with chartDefinition.Series in both series
			// loops below.
			var internalTelerikSeriess = chart.GetSeriess();

			for( int i = 0; i < chartDefinition.Series.Length; i++ )
			{
				var chartSeriesDefinition = ( chartDefinition.Series[ i ] );
				internalTelerikSeriess[ i ].Name = ReportControl_SharedHelper.GetExpressionAsStringAtCreateTime( chartSeriesDefinition.Title.Expression, string.Empty );

				SetSeriesColors( chartSeriesDefinition, internalTelerikSeriess[ i ] );
			}

			// Axes.
			foreach( var chartAxisDefinition in chartDefinition.Axes )
			{
				var shouldProcess = true;
				switch( chartAxisDefinition.Target )
				{
					case ReportChartAxisTarget.X:
					case ReportChartAxisTarget.Y:
					case ReportChartAxisTarget.Y2:
					case ReportChartAxisTarget.RadarValueAxis:
						break;

					default:
						shouldProcess = false;
						break;
				}

				if( shouldProcess )
				{
					var chartAxis = chart.GetAxis( chartAxisDefinition.Target );
					if( chartAxis != null )
					{
						var axisTitle = ReportControl_SharedHelper.GetExpressionAsStringAtCreateTime( chartAxisDefinition.Title.Expression, string.Empty );
						chartAxis.ShowTitle = !String.IsNullOrEmpty( axisTitle );

						if( chartAxis.ShowTitle )
							chartAxis.Title = axisTitle;

						if( chartAxis != null )
						{
							// Double bounds are shifted down by HorizontalAxisCrosses, and date
							// bounds are not. For example, Minimum 10, Maximum 50 and crosses 5
							// give an axis range of 5..45. A missing or non-literal bound stays
							// ExpressionValue.Null, and SetAxisRangeValues then fills it in or
							// leaves the axis automatic.
							var chartAxisDefinitionMinimum = ExpressionValue.Null;
							if( chartAxisDefinition.Minimum != null )
							{
								switch( chartAxisDefinition.Minimum.Type )
								{
									case ReportExpressionType.LiteralDouble:
										var minimumDouble = ChartBuilder.GetExpressionAsDoubleAtCreateTime( chartAxisDefinition.Minimum, null );
										if( minimumDouble.HasValue )
											chartAxisDefinitionMinimum = ExpressionValue.Create( minimumDouble.Value - chartDefinition.HorizontalAxisCrosses );
										break;

									case ReportExpressionType.LiteralDateTime:
										var minimumDateTime = ChartBuilder.GetExpressionAsDateTimeAtCreateTime( chartAxisDefinition.Minimum, null );
										if( minimumDateTime.HasValue )
											chartAxisDefinitionMinimum = ExpressionValue.Create( minimumDateTime.Value );
										break;
								}
							}

							var chartAxisDefinitionMaximum = ExpressionValue.Null;
							if( chartAxisDefinition.Maximum != null )
							{
								switch( chartAxisDefinition.Maximum.Type )
								{
									case ReportExpressionType.LiteralDouble:
										var maximumDouble = ChartBuilder.GetExpressionAsDoubleAtCreateTime( chartAxisDefinition.Maximum, null );
										if( maximumDouble.HasValue )
											chartAxisDefinitionMaximum = ExpressionValue.Create( maximumDouble.Value - chartDefinition.HorizontalAxisCrosses );
										break;

									case ReportExpressionType.LiteralDateTime:
										var maximumDateTime = ChartBuilder.GetExpressionAsDateTimeAtCreateTime( chartAxisDefinition.Maximum, null );
										if( maximumDateTime.HasValue )
											chartAxisDefinitionMaximum = ExpressionValue.Create( maximumDateTime.Value );
										break;
								}
							}

							SetAxisRangeValues( chartAxis, chartAxisDefinitionMinimum, chartAxisDefinitionMaximum );
						}
					}
				}
			}

			// Second pass over the series: label settings, legend flag and a full rebuild of the
			// point list.
			for( int i = 0; i < chartDefinition.Series.Length; i++ )
			{
				var chartSeriesDefinition = ( chartDefinition.Series[ i ] );

				var telerikSeries = internalTelerikSeriess[ i ];

				telerikSeries.OverrideLabelsWithAnnotations = chartSeriesDefinition.OverrideLabelsWithAnnotations;
				telerikSeries.LabelTextPattern = chartSeriesDefinition.CustomLabelTextPattern;

				if( chartSeriesDefinition.Label.HasForeColor )
					telerikSeries.LabelColor = chartSeriesDefinition.Label.ForeColor;

				// Existing points are dropped first, so binding again replaces the data rather
				// than appending to it.
				telerikSeries.Points.Clear();

				// A literal 1 shows the series in the legend and 0 hides it. A missing or other
				// value keeps the current setting, but a series with no points is hidden further
				// down anyway.
				int? showInLegend = null;
				if( chartSeriesDefinition.ShowInLegend != null )
					showInLegend = ReportChartHelper.GetExpressionAsIntegerAtCreateTime( chartSeriesDefinition.ShowInLegend, null );

				if( showInLegend.HasValue )
				{
					if( showInLegend == 1 )
						telerikSeries.ShowInLegend = true;
					else if( showInLegend == 0 )
						telerikSeries.ShowInLegend = false;
				}

				// Each point definition becomes a SeriesPoint. For Qualitative series the argument
				// is turned into a string, using ArgumentFormatString as a composite format when
				// one is set: with the format "yyyy" a date argument becomes "{0:yyyy}" applied to
				// that date. Points whose Argument and Value are equal under Tuple equality then
				// collapse to the first one.
				if( chartSeriesDefinition.Points.Length > 0 )
				{
					// Bug fix for Chart double-counting points with the same address.
					// Should have combined the values earlier.
					telerikSeries.Points = chartSeriesDefinition.Points
						.Select( x =>
						{
							int? setPointColour = null;
							if( x.Color != null )
								setPointColour = ReportChartHelper.GetExpressionAsIntegerAtCreateTime( x.Color, null );

							var argument = ReportChartHelper.GetExpressionAsObjectAtCreateTime( x.Argument, null );
							var values = x.Values.Select( y => ReportChartHelper.GetExpressionAsObjectAtCreateTime( y, null ) ).ToArray();

							String annotation = null;
							if( x.Annotation != null )
								annotation = ReportChartHelper.GetExpressionAsObjectAtCreateTime( x.Annotation, null ).ToString();

							if( chartSeriesDefinition.ArgumentScaleType == ReportChartSeriesArgumentScaleType.Qualitative )
							{
								if( String.IsNullOrEmpty( chartDefinition.ArgumentFormatString ) )
									argument = argument.ToString();
								else
									argument = String.Format( "{0:" + chartDefinition.ArgumentFormatString + "}", argument );
							}

							var result = new SeriesPoint( argument, values )
							{
								FormatString = chartSeriesDefinition.CustomLabelTextPattern,
								Annotation = annotation
							};

							if( setPointColour != null )
								result.Color = setPointColour.Value;

							result.LinkedControl = x.LinkedControl;

							return result;
						} )
						.GroupBy( x => new Tuple<Object, Object>( x.Argument, x.Value ) )
						.Select( x => x.First() )
						.ToList();
				}
				else
				{
					// A series without point definitions is kept out of the legend, whatever
					// ShowInLegend said.
					telerikSeries.ShowInLegend = false;
				}
			}

			// Configure axes after series definition again.
			foreach( var chartAxisDefinition in chartDefinition.Axes )
			{
				// Third pass, now that points exist: every axis the chart returns takes its
				// definition's visibility. A DateTime axis whose min and max dates are both still
				// DateTime.MinValue, which means no explicit range was set, gets a tick unit
				// chosen from the data.
				var chartAxis = chartAxisDefinition.Target;

				var axis = chart.GetAxis( chartAxis );
				if( axis != null )
				{
					axis.IsVisible = chartAxisDefinition.Visible;

					if( axis.ScaleType == ReportChartSeriesArgumentScaleType.DateTime )
					{
						if( axis.MinDateValue == DateTime.MinValue && axis.MaxDateValue == DateTime.MinValue )
						{
							// Only DateTime arguments from all series are counted. With none, the
							// axis is left unchanged.
							var chartDataDates = chart.GetSeriess()
								.SelectMany( x => x.Points )
								.Where( x => x.Argument is DateTime )
								.Select( x => (DateTime)( x.Argument ) )
								.ToList();

							if( chartDataDates.Count > 0 )
							{
								// The span from earliest to latest date picks the unit, and the
								// step of 1 gives one tick per unit. For example, dates spanning
								// 45 days give Month, so one tick per month.
								var earliest = chartDataDates.Min();
								var difference = chartDataDates.Max() - earliest;

								axis.MajorStepUnit = GetMajorStepUnit( difference );

								axis.MajorStep = 1;
							}
						}
					}
				}
			}

			//Lines and lines on charts.
			if( chart.SupportsConstantLines )
			{
				chart.GetAxis( ReportChartAxisTarget.X ).ClearConstantLines();
				chart.GetAxis( ReportChartAxisTarget.Y ).ClearConstantLines();

				// Overlays flagged for the secondary axis go into the secondary lists only when at
				// least one series is also on the secondary axis; otherwise they go into the
				// primary lists.
				var anySeriesHaveSecondary = false;

				foreach( var item in chartDefinition.Series )
				{
					if( item.ShowOnSecondaryAxis )
					{
						anySeriesHaveSecondary = true;
					}
				}

				var primaryAxisXConstantLines = new List<IChartConstantLine>();
				var primaryAxisYConstantLines = new List<IChartConstantLine>();
				var secondaryAxisYConstantLines = new List<IChartConstantLine>();

				var primaryAxisXStrips = new List<IChartStrip>();
				var primaryAxisYStrips = new List<IChartStrip>();
				var secondaryAxisYStrips = new List<IChartStrip>();

				// Lines are gathered first and then strips. Both calls fill the same constant-line
				// lists, because a strip with equal bounds becomes a constant line.
				LoadOverlayLinesAndStrips( chart, chartDefinition, anySeriesHaveSecondary, ref primaryAxisXConstantLines, ref primaryAxisYConstantLines, ref secondaryAxisYConstantLines, ref primaryAxisXStrips, ref primaryAxisYStrips, ref secondaryAxisYStrips );

				// Applies each X and Y definition's Visible flag again, after the overlays have
				// been added.
				foreach( var axis in chartDefinition.Axes )
				{
					if( axis.Target == ReportChartAxisTarget.Y )
					{
						if( axis.Visible == true )
						{
							chart.GetAxis( ReportChartAxisTarget.Y ).IsVisible = true;
						}
						else
						{
							chart.GetAxis( ReportChartAxisTarget.Y ).IsVisible = false;
						}
					}
					else if( axis.Target == ReportChartAxisTarget.X )
					{
						if( axis.Visible == true )
						{
							chart.GetAxis( ReportChartAxisTarget.X ).IsVisible = true;
						}
						else
						{
							chart.GetAxis( ReportChartAxisTarget.X ).IsVisible = false;
						}
					}
				}


			}
		}

		/// <summary>
		/// Fills the six lists by axis: constant lines from OverlayLines, then strips and
		/// degenerate strips from OverlayStrips.
		/// </summary>
		public static void LoadOverlayLinesAndStrips( IChart chart, ReportChart chartDefinition, bool anySeriesHaveSecondary, ref List<IChartConstantLine> primaryAxisXConstantLines, ref List<IChartConstantLine> primaryAxisYConstantLines, ref List<IChartConstantLine> secondaryAxisYConstantLines, ref List<IChartStrip> primaryAxisXStrips, ref List<IChartStrip> primaryAxisYStrips, ref List<IChartStrip> secondaryAxisYStrips )
		{
			GetLinesToAdd( chart, chartDefinition, anySeriesHaveSecondary, ref primaryAxisXConstantLines, ref primaryAxisYConstantLines, ref secondaryAxisYConstantLines );
			GetStripsToAdd( chart, chartDefinition, anySeriesHaveSecondary, ref primaryAxisXStrips, ref primaryAxisYStrips, ref secondaryAxisYStrips, ref primaryAxisXConstantLines, ref primaryAxisYConstantLines, ref secondaryAxisYConstantLines );
		}

		/// <summary>
		/// The value type depends on the target: Y is always numeric, and other targets are numeric
		/// when the first series is Numerical and dates otherwise, including when there are no
		/// series. Both bounds must be literals of that type, or the strip is skipped. Equal bounds
		/// produce a constant line instead of a strip.
		/// </summary>
		static void GetStripsToAdd( IChart chart, ReportChart chartDefinition, bool anySeriesHaveSecondary, ref List<IChartStrip> primaryAxisXStrips, ref List<IChartStrip> primaryAxisYStrips, ref List<IChartStrip> secondaryAxisYStrips, ref List<IChartConstantLine> primaryAxisXConstantLines, ref List<IChartConstantLine> primaryAxisYConstantLines, ref List<IChartConstantLine> secondaryAxisYConstantLines )
		{
			foreach( var overlayStrip in chartDefinition.OverlayStrips )
			{
				double? overlayValueMinDouble = null;
				double? overlayValueMaxDouble = null;

				DateTime? overlayValueMinDateTime = null;
				DateTime? overlayValueMaxDateTime = null;

				var overlayDouble = false;
				var overlayDateTime = false;

				if( overlayStrip.Target == ReportChartAxisTarget.Y )
				{
					overlayDouble = true;
				}
				else if( chartDefinition.Series.Length > 0 && chartDefinition.Series[0].ArgumentScaleType == ReportChartSeriesArgumentScaleType.Numerical )
				{
					overlayDouble = true;
				}
				else
				{
					overlayDateTime = true;
				}

				if( overlayDouble == true )
				{
					overlayValueMinDouble = ChartBuilder.GetExpressionAsDoubleAtCreateTime( overlayStrip.ValueMin, null );
					overlayValueMaxDouble = ChartBuilder.GetExpressionAsDoubleAtCreateTime( overlayStrip.ValueMax, null );
				}
				else
				{
					overlayValueMinDateTime = ChartBuilder.GetExpressionAsDateTimeAtCreateTime( overlayStrip.ValueMin, null );
					overlayValueMaxDateTime = ChartBuilder.GetExpressionAsDateTimeAtCreateTime( overlayStrip.ValueMax, null );
				}

				if( ( overlayValueMinDouble.HasValue && overlayValueMaxDouble.HasValue ) ||
					( overlayValueMinDateTime.HasValue && overlayValueMaxDateTime.HasValue ) )
				{
					var overlayName = ReportControl_SharedHelper.GetExpressionAsStringAtCreateTime( overlayStrip.Name, string.Empty );

					// The color stays 0 unless Color is an integer or double literal, and a double
					// is rounded by Convert.ToInt32. Color must not be null.
					var overlayColor = 0;
					switch( overlayStrip.Color.Type )
					{
						case ReportExpressionType.LiteralDouble:
							var overlayColorDouble = GetExpressionAsDoubleAtCreateTime( overlayStrip.Color, null );
							if( overlayColorDouble.HasValue )
								overlayColor = Convert.ToInt32( overlayColorDouble.Value );
							break;

						case ReportExpressionType.LiteralInt32:
							var overlayColorInt = GetExpressionAsIntegerAtCreateTime( overlayStrip.Color, null );
							if( overlayColorInt.HasValue )
								overlayColor = overlayColorInt.Value;
							break;
					}

					// A non-null overlayValueMin marks a degenerate strip. For example, ValueMin
					// 50 and ValueMax 50 give a single constant line at 50.
					object overlayValueMin = null;

					if( overlayDouble == true )
					{
						if( overlayValueMinDouble.Value == overlayValueMaxDouble.Value )
						{
							overlayValueMin = overlayValueMinDouble.Value;
						}
					}
					else if( overlayValueMinDateTime.Value == overlayValueMaxDateTime.Value )
					{
						overlayValueMin = overlayValueMinDateTime.Value;
					}

					// STRIP
					if( overlayValueMin == null )
					{
						IChartStrip axisS = null;

						double stripMin, stripMax;

						// Bounds are ordered and then shifted by HorizontalAxisCrosses. For
						// example, ValueMin 80, ValueMax 20 and crosses 10 give a strip from 10 to
						// 70.
						if( overlayDouble == true )
						{
							if( overlayValueMinDouble < overlayValueMaxDouble )
							{
								stripMin = overlayValueMinDouble.Value;
								stripMax = overlayValueMaxDouble.Value;
							}
							else
							{
								stripMin = overlayValueMaxDouble.Value;
								stripMax = overlayValueMinDouble.Value;
							}

							if( chartDefinition.HorizontalAxisCrosses != 0 )
							{
								stripMin = stripMin - chartDefinition.HorizontalAxisCrosses;
								stripMax = stripMax - chartDefinition.HorizontalAxisCrosses;
							}

							// If the target axis is missing or returns no strip, this overlay is
							// skipped.
							axisS = chart.GetAxis( overlayStrip.Target )?.AddStrip();
							if( axisS == null )
								continue;
							axisS.AxisLabelText = overlayName;

							// Limits are set only when the strip is numeric; otherwise it keeps
							// its label, color and legend settings without limits.
							var axisSAsNumericStrip = axisS as IChartNumericStrip;
							if( axisSAsNumericStrip != null )
							{
								axisSAsNumericStrip.MinLimit = stripMin;
								axisSAsNumericStrip.MaxLimit = stripMax;
							}
							
							axisS.Color = overlayColor;
							axisS.ShowInLegend = overlayStrip.ShowInLegend;
							axisS.ShowAxisLabel = overlayStrip.ShowAxisLabel;
						}
						else
						{
							DateTime stripMinDateTime;
							DateTime stripMaxDateTime;

							if( overlayValueMinDateTime < overlayValueMaxDateTime )
							{
								stripMinDateTime = overlayValueMinDateTime.Value;
								stripMaxDateTime = overlayValueMaxDateTime.Value;
							}
							else
							{
								stripMinDateTime = overlayValueMaxDateTime.Value;
								stripMaxDateTime = overlayValueMinDateTime.Value;
							}

							axisS = chart.GetAxis( overlayStrip.Target )?.AddStrip();
							if( axisS == null )
								continue;
							axisS.AxisLabelText = overlayName;

							var axisSAsDateTimeStrip = axisS as IChartDateTimeStrip;
							if( axisSAsDateTimeStrip != null )
							{
								axisSAsDateTimeStrip.MinLimit = stripMinDateTime;
								axisSAsDateTimeStrip.MaxLimit = stripMaxDateTime;
							}
							axisS.Color = overlayColor;
							axisS.ShowInLegend = overlayStrip.ShowInLegend;
							axisS.ShowAxisLabel = overlayStrip.ShowAxisLabel;
						}

						// axisS is non-null here because both branches return to the loop when it
						// is null.
						axisS.FillMode = overlayStrip.FillMode;

						// X strips go to the primary X list, and Y strips to the secondary list
						// only when both flags allow it. A strip on any other target is created
						// but added to no list.
						if( overlayStrip.Target == ReportChartAxisTarget.X )
						{
							primaryAxisXStrips.Add( axisS );
						}
						else if( overlayStrip.Target == ReportChartAxisTarget.Y )
						{
							if( overlayStrip.ShowOnSecondaryAxis && anySeriesHaveSecondary )
							{
								secondaryAxisYStrips.Add( axisS );
							}
							else
							{
								primaryAxisYStrips.Add( axisS );
							}
						}

					}
					else
					{
						IChartConstantLine axisL = null;

						// Only numeric degenerate values are shifted by the crossing value.
						if( chartDefinition.HorizontalAxisCrosses != 0 )
						{
							if( overlayDouble == true )
							{
								overlayValueMin = (double)overlayValueMin - chartDefinition.HorizontalAxisCrosses;
							}
						}

						axisL = chart.GetAxis( overlayStrip.Target )?.AddConstantLine();
						if( axisL == null )
							continue;
						axisL.TitleText = overlayName;

						var axisLAsNumericConstantLine = axisL as IChartNumericConstantLine;
						// A date-valued line gets a title, color and legend flag but no AxisValue,
						// because only numeric lines receive a value here.
						if( axisLAsNumericConstantLine != null && overlayDouble == true )
						{
							axisLAsNumericConstantLine.AxisValue = (double)overlayValueMin;
						}

						axisL.Color = overlayColor;
						axisL.ShowInLegend = overlayStrip.ShowInLegend;

						if( overlayStrip.Target == ReportChartAxisTarget.X )
						{
							primaryAxisXConstantLines.Add( axisL );
						}
						else if( overlayStrip.Target == ReportChartAxisTarget.Y )
						{
							if( overlayStrip.ShowOnSecondaryAxis && anySeriesHaveSecondary )
							{
								secondaryAxisYConstantLines.Add( axisL );
							}
							else
							{
								primaryAxisYConstantLines.Add( axisL );
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Y lines always read a double. Other targets follow the first series' scale type, which
		/// is DateTime when there are no series. With a Qualitative scale type no value is read, so
		/// no line is added. Numeric values are shifted by HorizontalAxisCrosses: Y value 75 with
		/// crosses 25 gives AxisValue 50.
		/// </summary>
		static void GetLinesToAdd( IChart chart, ReportChart chartDefinition, bool anySeriesHaveSecondary, ref List<IChartConstantLine> primaryAxisXConstantLines, ref List<IChartConstantLine> primaryAxisYConstantLines, ref List<IChartConstantLine> secondaryAxisYConstantLines )
		{
			foreach( var overlayLine in chartDefinition.OverlayLines )
			{
				var overlayDouble = false;
				object overlayValue = null;

				if( overlayLine.Target == ReportChartAxisTarget.Y )
				{
					var value = ChartBuilder.GetExpressionAsDoubleAtCreateTime( overlayLine.Value, null );
					if( value.HasValue )
					{
						overlayValue = value.Value;
						overlayDouble = true;
					}
				}
				else
				{
					var valueArgumentScaleType = ReportChartSeriesArgumentScaleType.DateTime;

					if( chartDefinition.Series.Length > 0 )
					{
						valueArgumentScaleType = chartDefinition.Series[0].ArgumentScaleType;
					}

					switch( valueArgumentScaleType )
					{
						case ReportChartSeriesArgumentScaleType.DateTime:
							var valueDateTime = ChartBuilder.GetExpressionAsDateTimeAtCreateTime( overlayLine.Value, null );
							if( valueDateTime.HasValue )
							{
								overlayValue = valueDateTime.Value;
							}
							break;

						case ReportChartSeriesArgumentScaleType.Numerical:
							var valueDouble = ChartBuilder.GetExpressionAsDoubleAtCreateTime( overlayLine.Value, null );
							if( valueDouble.HasValue )
							{
								overlayValue = valueDouble.Value;
								overlayDouble = true;
							}
							break;
					}
				}

				if( overlayValue != null )
				{
					var axisL = chart.GetAxis( overlayLine.Target )?.AddConstantLine();

					// A missing axis, or one that gives no constant line, drops the overlay
					// without an error.
					if( axisL != null )
					{
						if( chartDefinition.HorizontalAxisCrosses != 0 )
						{
							if( overlayDouble == true )
							{
								overlayValue = (double)overlayValue - chartDefinition.HorizontalAxisCrosses;
							}
						}

						var axisLAsNumericConstantLine = axisL as IChartNumericConstantLine;
						if( axisLAsNumericConstantLine != null && overlayDouble == true )
							axisLAsNumericConstantLine.AxisValue = (double)overlayValue;

						var overlayName = ReportControl_SharedHelper.GetExpressionAsStringAtCreateTime( overlayLine.Name, string.Empty );

						axisL.TitleText = overlayName;

						// Unlike degenerate strips, overlay lines also carry title placement, draw
						// order, dash style and thickness from their definition.
						axisL.TitleAlignment = overlayLine.TitleAlignment;
						axisL.TitleShowBelowLine = overlayLine.ShowTitleBelowLine;
						axisL.Color = overlayLine.Color;
						axisL.ShowInLegend = overlayLine.ShowInLegend;
						axisL.ShowBehind = overlayLine.ShowBehind;
						axisL.LineStyleDashStyle = overlayLine.LineStyle.DashStyle;
						axisL.LineStyleThickness = overlayLine.LineStyle.Thickness;

						// Same list routing as for strips: X to primary X, and Y to secondary only
						// when the line and some series both use the secondary axis.
						if( overlayLine.Target == ReportChartAxisTarget.X )
						{
							primaryAxisXConstantLines.Add( axisL );
						}
						else if( overlayLine.Target == ReportChartAxisTarget.Y )
						{
							if( overlayLine.ShowOnSecondaryAxis && anySeriesHaveSecondary )
							{
								secondaryAxisYConstantLines.Add( axisL );
							}
							else
							{
								primaryAxisYConstantLines.Add( axisL );
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Sums the double values of all points that share an argument across every given series;
		/// values that are not double are left out. For example, series A with (Jan 2.0, Feb 3.0)
		/// and series B with (Jan 4.0) give sums of 6 and 3. Arguments must be non-null, because
		/// ToDictionary rejects a null key.
		/// </summary>
		public static IList<double> StackValues( IList<ISeries> seriess )
		{
			var values = seriess
				.SelectMany( x => x.Points )
				.GroupBy( x => x.Argument )
				.ToDictionary( x => x.Key, x => x.ToList() )
				.Select( x => x.Value )
				.ToList()
				.Select( x => x.Where( y => y.Value is double ).Select( y => (double)y.Value ).Sum() )
				.ToList();

			return values;
		}

		static Boolean SupportsFullStacking( ReportChartType type )
		{
			var result = false;

			switch( type )
			{
				case ReportChartType.SideBySideFullStackedBar:
				case ReportChartType.FullStackedBar2D:
				case ReportChartType.FullStackedSplineArea2D:
				case ReportChartType.FullStackedBarGantt:
				case ReportChartType.FullStackedBar3D:
				case ReportChartType.SideBySideFullStackedBar3D:
					result = true;
					break;
			}

			return result;
		}

		static Boolean SupportsStacking( ReportChartType type )
		{
			var result = false;

			switch( type )
			{
				case ReportChartType.StackedBar2D:
				case ReportChartType.StackedBar3D:
				case ReportChartType.StackedArea2D:
				case ReportChartType.StackedSplineArea2D:
					result = true;
					break;
				case ReportChartType.SideBySideStackedBar2D:
				case ReportChartType.SideBySideBar3D:
				case ReportChartType.StackedBarGantt:
					result = true;
					break;
			}

			return result;
		}

		/// <summary>
		/// Picks the largest unit that the span strictly exceeds. 400 days gives Year, exactly 365
		/// days gives Quarter, 10 days gives Week and 20 hours gives Hour. A span of 1 millisecond
		/// or less, including zero when all dates are equal, gives Unset.
		/// </summary>
		public static TimeInterval GetMajorStepUnit( TimeSpan range )
		{
			TimeInterval result = TimeInterval.Unset;

			if( range.TotalDays > 365 )
			{
				result = TimeInterval.Year;
			}
			else if( range.TotalDays > 91 )
			{
				result = TimeInterval.Quarter;
			}
			else if( range.TotalDays > 30 )
			{
				result = TimeInterval.Month;
			}
			else if( range.TotalDays > 7 )
			{
				result = TimeInterval.Week;
			}
			else if( range.TotalDays > 1 )
			{
				result = TimeInterval.Day;
			}
			else if( range.TotalHours > 1 )
			{
				result = TimeInterval.Hour;
			}
			else if( range.TotalMinutes > 1 )
			{
				result = TimeInterval.Minute;
			}
			else if( range.TotalSeconds > 1 )
			{
				result = TimeInterval.Second;
			}
			else if( range.TotalMilliseconds > 1 )
			{
				result = TimeInterval.Millisecond;
			}
			else
			{
				result = TimeInterval.Unset;
			}

			return result;
		}

		/// <summary>
		/// A double on either side makes the range numeric; failing that, a date on either side
		/// makes it a date range. The missing side takes the class default, and reversed bounds are
		/// swapped. Equal doubles are widened by 0.01, so 5..5 becomes 5..5.01. Equal dates are not
		/// widened. Side margins are switched off so the axis shows exactly the given range.
		/// </summary>
		static void SetAxisRangeValues( IChartAxis range, ExpressionValue minValue, ExpressionValue maxValue )
		{
			if( minValue.Type == ExpressionValueType.Double || maxValue.Type == ExpressionValueType.Double )
			{
				var valueMin = minValue.AsNullableDouble() ?? _axisDefaultMinValueDouble;
				var valueMax = maxValue.AsNullableDouble() ?? _axisDefaultMaxValueDouble;

				if( valueMin > valueMax )
				{
					var valueTemp = valueMin;
					valueMin = valueMax;
					valueMax = valueTemp;
				}

				if( valueMin == valueMax )
					valueMax = valueMin + 0.01;

				range.SetMinMaxValues( valueMin, valueMax );

				range.AutoSideMargins = false;
				range.SideMarginsValue = 0.0;
			}
			else if( minValue.Type == ExpressionValueType.DateTime || maxValue.Type == ExpressionValueType.DateTime )
			{
				var valueMin = minValue.AsNullableDate() ?? _axisDefaultMinValueDateTime;
				var valueMax = maxValue.AsNullableDate() ?? _axisDefaultMaxValueDateTime;

				if( valueMin > valueMax )
				{
					var valueTemp = valueMin;
					valueMin = valueMax;
					valueMax = valueTemp;
				}

				range.SetMinMaxValues( valueMin, valueMax );

				range.AutoSideMargins = false;
				range.SideMarginsValue = 0.0;
			}
			else
			{
				// With no usable bounds, only a Numerical axis is set back to automatic scaling;
				// other axes keep their current range.
				if( range.ScaleType == ReportChartSeriesArgumentScaleType.Numerical )
				{
					range.Auto = true;
				}
			}
		}

		#endregion
	}
}
