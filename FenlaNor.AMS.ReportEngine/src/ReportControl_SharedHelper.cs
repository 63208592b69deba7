/*
 * Turns chart, grid and gauge definitions that hold expressions and templates into resolved copies
 * for rendering, mostly by rewriting their expressions in place as literals. Template items such
 * as overlay lines, grid columns, cells and data records are expanded by moving the child canvas
 * resolver's ItemIndex across detail items or group header items. For each item it builds a name
 * table, copies the prototype with it, and afterwards restores ItemIndex to its earlier value.
 * Chart lines and strips are resolved in a fixed order, numeric values are shifted by
 * HorizontalAxisCrosses, and benchmark cut-offs become extra strips. EvaluateGrid chains record
 * and column expansion, column merging, link collection, expression resolution and image lookup,
 * and returns links and images in an EvaluateGridResult. Small resolvers turn one expression into
 * a typed value, or into null when the result has another type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalneTor.Core;
using FenlaNor.AMS.Expressions;
using FenlaNor.AMS.Layouts;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Reporting;

namespace FenlaNor.AMS.ReportEngine
{
	/// <summary>
	/// Contains logic that is used by the various report controls
	/// </summary>
	public static class ReportControl_SharedHelper
	{
		/// <summary>
		/// Returns the series title (as a string)
		/// </summary>
		/// <param name="series">The series containing the title</param>
		/// <returns>The series title, with formulas (if it is a formula) not resolved.</returns>
		public static string GetSeriesTitle(ReportChartSeries series)
		{
			// The title is read without evaluation. Every type other than Formula returns
			// LiteralStringValue, and a formula returns its formula text rather than a computed
			// value. GetSeriesData compares this raw text with TrendForSeries to find the series
			// that a trend line follows.
			bool withoutFormula = series.Title.Expression.Type != ReportExpressionType.Formula;
			string title = string.Empty;

			if (withoutFormula)
			{
				title = series.Title.Expression.LiteralStringValue;
			}
			else
			{
				title = series.Title.Expression.FormulaString;
			}

			return title;
		}

		/// <summary>
		/// Determines if the chart type supports the addition of trend line series
		/// </summary>
		/// <param name="type">The chart type</param>
		/// <returns></returns>
		public static bool ChartTypeSupportsTrendSeries(ReportChartType type)
		{
			// Each listed 2D area, bar, line, stacked, full-stacked and spline-area type returns
			// true, and any other chart type falls to default and returns false. GetSeriesData
			// builds a trend from another series only when this returns true for the trend series'
			// own type.
			bool supports = false;
			switch (type)
			{
				case ReportChartType.Area2D:
				case ReportChartType.Bar2D:
				case ReportChartType.Line2D:
				case ReportChartType.StackedArea2D:
				case ReportChartType.StackedBar2D:
					supports = true;
					break;
				case ReportChartType.FullStackedArea2D:
				case ReportChartType.FullStackedBar2D:
					supports = true;
					break;
				case ReportChartType.StackedLine2D:
				case ReportChartType.FullStackedLine2D:
				case ReportChartType.StackedSplineArea2D:
				case ReportChartType.FullStackedSplineArea2D:
					supports = true;
					break;
				default:
					break;
			}

			return supports;
		}

		/// <summary>
		/// Determines if the chart type supports the stack properties
		/// </summary>
		/// <param name="type">The chart type</param>
		/// <returns></returns>
		public static bool SupportsStack(ReportChartType type)
		{
			// Only Bubble and Point return true. ResolveSeries evaluates a series' Stack
			// expression for these types only and leaves it untouched for every other type.
			bool supports = false;
			switch (type)
			{
				case ReportChartType.Bubble:
				case ReportChartType.Point:
					supports = true;
					break;
				default:
					break;
			}
			
			return supports;
		}

		/// <summary>
		/// Update the series points (trend line) based on the SeriesPoints
		/// </summary>
		/// <param name="seriesPoints">Series points</param>
		/// <param name="series">Series to update</param>
		public static void UpdateSeriesPoints(List<SeriesPoint> seriesPoints, ReportChartSeries series)
		{
			// Replaces each point's first value with the average of a trailing window that ends at
			// that point and holds up to TrendNumberOfPoints points. With TrendNumberOfPoints 3,
			// point 4 averages points 4, 3 and 2, and point 0 averages only itself. The list is
			// updated in place from the last point back, so each window reads values not yet averaged.
			for (int index = seriesPoints.Count - 1; index >= 0; index--)
			{
				// Only the first entry of each point's Values is averaged and replaced. Any
				// further values on the point are left as they are.
				SeriesPoint seriesPoint = seriesPoints[index];
				// The value scale decides how the first values are unboxed. On a DateTime scale
				// every value in the window must be a boxed DateTime; otherwise it must be a boxed
				// double. A boxed value of another type, such as an int, throws
				// InvalidCastException, and a null value throws NullReferenceException.
				if (series.ValueScaleType == ReportChartSeriesArgumentScaleType.DateTime)
				{
					List<DateTime> dates = new List<DateTime>();
					for (int j = index; j >= 0; j--)
					{
						SeriesPoint pt = seriesPoints[j];
						dates.Add((DateTime)pt.Values[0]);
						// The check comes after the Add, so a window always holds at least the
						// point itself. A TrendNumberOfPoints of zero or less gives a one-point
						// window and leaves every value unchanged.
						if (dates.Count >= series.TrendNumberOfPoints)
						{
							break;
						}
					}
					// Dates are averaged as tick counts and then rebuilt. Convert.ToInt64 rounds
					// the double average to the nearest tick, so midnight on two consecutive days
					// averages to noon on the first day.
					seriesPoint.Values[0] = new DateTime(Convert.ToInt64(dates.Average(x => x.Ticks)));
				}
				else
				{
					List<double> values = new List<double>();
					for (int j = index; j >= 0; j--)
					{
						SeriesPoint pt = seriesPoints[j];
						values.Add((double)pt.Values[0]);
						if (values.Count >= series.TrendNumberOfPoints)
						{
							break;
						}
					}
					// A window holding 2, 4 and 9 gives 5.
					seriesPoint.Values[0] = values.Average();
				}

			}
		}

		/// <summary>
		/// Converts from utc to local
		/// </summary>
		/// <param name="dtDate"></param>
		/// <param name="timeZoneOffsetMinutes"></param>
		/// <returns></returns>
		public static DateTime ConvertUtcToLocal(DateTime dtDate, int timeZoneOffsetMinutes)
		{
			// The offset is added as it stands and the DateTime Kind is left unchanged. A negative
			// offset moves the time earlier: 15:00 with -300 minutes becomes 10:00.
			return dtDate.AddMinutes(timeZoneOffsetMinutes);
		}

		/// <summary>
		/// Returns the chart title
		/// </summary>
		public static string GetChartTitle(ReportChartTitle chartTitleDefinition, IReportResolver chartResolver, ReportExpressionNameTable nameTable, IExpressionFunctions expressionFunctions)
		{
			// Only a visible title whose expression is neither a literal string nor a literal
			// double gets resolved. A null definition, a hidden title, or either of those literal
			// types returns null.
			string? chartTitle = null;
			if (chartTitleDefinition != null)
			{
				if (chartTitleDefinition.Visible) // if title's visible...
				{
					object val;
					ReportBenchmarkInfo bInfo;
					ReportExpressionType xType = chartTitleDefinition.Expression.Type;

					if (xType != ReportExpressionType.LiteralString && xType != ReportExpressionType.LiteralDouble)
					{
						chartTitle = ""; // return empty string if not, for those who want an empty string instead of null
						// Int32, Double and DateTime results are formatted with ToString in the
						// current culture. None, or any value type not listed, leaves the empty
						// string set just above. The benchmark info output is not read.
						switch (ReportExpressionDB.ResolveValue(chartTitleDefinition.Expression, chartResolver, expressionFunctions, nameTable, null, ReportExpressionNameTableMode.None, out val, FP.UnknownId, out bInfo))
						{
							case ReportResolverValueType.None:
								break;
							case ReportResolverValueType.Int32:
								chartTitle = ((int)val).ToString();
								break;
							case ReportResolverValueType.Double:
								chartTitle = ((double)val).ToString();
								break;
							case ReportResolverValueType.String:
								chartTitle = ((string)val);
								break;
							case ReportResolverValueType.DateTime:
								chartTitle = ((DateTime)val).ToString();
								break;
						}
					}
				} // if
			} // if

			return chartTitle;
		}

		/// <summary>
		/// Get an image URL from an imageResolver
		/// </summary>
		/// <param name="urlResolver">The url resolver</param>
		/// <param name="imageStoredFileId">The image id</param>
		/// <param name="fallbackToEmptyPortrait">Whether to fall-back to an empty portrait</param>
		/// <param name="imageWidth">The desired image width</param>
		/// <param name="imageHeight">The desired image height</param>
		/// <param name="hintEntityId">The entity to use for cropping</param>
		/// <returns>The image URL</returns>
		public static string GetImageUrl(IUrlResolver urlResolver, int imageStoredFileId, bool fallbackToEmptyPortrait, int imageWidth, int imageHeight, int hintEntityId)
		{
			// A direct pass-through to the URL resolver. EvaluateGrid calls it with no portrait
			// fallback, -1 for both sizes and FP.UnknownId as the hint entity.
			return urlResolver.GetImageUrl(imageStoredFileId, fallbackToEmptyPortrait, imageWidth, imageHeight, hintEntityId);
		}

		/// <summary>
		/// Resolve the benchmark strips, converting them to regular strips
		/// </summary>
		/// <param name="chartDefinition">The chart definition</param>
		/// <param name="chartResolver">The chart resolver</param>
		private static void ResolveBenchmarkStrips(ReportChart chartDefinition, IReportResolver chartResolver)
		{
			// Each overlay benchmark strip with a known set id is turned into CutOffCount + 1
			// ordinary Y-axis strips. These are collected here and appended after the existing
			// overlay strips. A set id of FP.UnknownId, a null best benchmark, or a benchmark with
			// no cut-offs adds nothing.
			List<ReportChartOverlayStrip> benchmarkStrips = new List<ReportChartOverlayStrip>();

			for (int h = 0; h < chartDefinition.OverlayBenchmarkStrips.Length; h++)
			{
				ReportChartOverlayBenchmarkStrip overlayBenchmarkStrip =
					chartDefinition.OverlayBenchmarkStrips[h];

				if (overlayBenchmarkStrip.BenchmarkSet != FP.UnknownId)
				{
					Benchmark? benchmark = chartResolver.GetBestBenchmarkBySetId(
						overlayBenchmarkStrip.BenchmarkSet,
						null);

					// if we have a valid benchmark...
					if ((benchmark != null) && (benchmark.CutOffCount > 0))
					{
						// The bands are contiguous: each band's maximum becomes the next band's
						// minimum, and the first band starts at double.MinValue. With cut-offs 10
						// and 20 and HorizontalAxisCrosses 5, the bands are MinValue..5, 5..15 and
						// 15..MaxValue. The open lowest bound and the open top bound are not
						// shifted.
						double minValue = double.MinValue;
						for (int index = 0; index <= benchmark.CutOffCount; index++)
						{
							double maxValue = 0.0;
							if (index < benchmark.CutOffCount)
							{
								maxValue = benchmark.GetCutOffByIndex(index) -
										   chartDefinition.HorizontalAxisCrosses;
							}
							else
							{
								// The extra pass after the last cut-off closes the top band at
								// double.MaxValue. That is why names and back colors are read for
								// indexes 0 to CutOffCount inclusive, one more than the number of
								// cut-offs.
								maxValue = Double.MaxValue;
							}

							// Create an overlay strip from the benchmark
							string name = benchmark.GetCutOffFieldNameByIndex(index);
							ReportChartOverlayStrip newStripFromBenchmark = ReportChartOverlayStrip.CreateDefault
								(benchmark.GetCutOffFieldBackColorByIndex(index), ReportChartAxisTarget.Y);
							newStripFromBenchmark.Name = ReportExpression.CreateLiteral(name);
							newStripFromBenchmark.ValueMin = ReportExpression.CreateLiteral(minValue);
							newStripFromBenchmark.ValueMax = ReportExpression.CreateLiteral(maxValue);

							benchmarkStrips.Add(newStripFromBenchmark);

							// Save
							minValue = maxValue;
						}
					}
				}
			}

			// The benchmark strips are placed after the strips already resolved. They keep their
			// literal bounds, and the earlier strips keep their order.
			chartDefinition.OverlayStrips = chartDefinition.OverlayStrips
				.Concat(benchmarkStrips)
				.ToArray();

			// Emptying the benchmark array means that a second call on the same chart definition
			// adds no further strips.
			chartDefinition.OverlayBenchmarkStrips = new ReportChartOverlayBenchmarkStrip[0];
		}

		/// <summary>
		/// Resolve the strips
		/// </summary>
		/// <param name="chartDefinition">The chart definition</param>
		/// <param name="chartResolver">The chart resolver</param>
		/// <param name="nameTable">The name table</param>
		/// <param name="anySeriesHaveSecondary">Whether any series have secondary axis set</param>
		/// <param name="childCanvasDataSource">(OPTIONAL) The child canvas data source</param>
		/// <param name="definition">The report definition</param>
		/// <param name="expressionFunctions">The expression functions</param>
		private static void ResolveStrips(ReportChart chartDefinition, IReportResolver chartResolver, ReportExpressionNameTable nameTable, bool anySeriesHaveSecondary, IReportChildCanvasDataSource childCanvasDataSource, ReportDefinition definition, IExpressionFunctions expressionFunctions)
		{
			// Strip templates are expanded over the whole detail range of the child canvas.
			// Without a child canvas data source the range is 0..0. The expanded list replaces
			// OverlayStrips, and then each strip in it is resolved in place.
			int itemIndexLo = 0;
			int itemIndexHi = 0;
			if (childCanvasDataSource != null)
			{
				IReportChildCanvasData childCanvasData =
					childCanvasDataSource.PrepareChildCanvasData(
						ReportCanvasType.Detail,
						ReportDefinition.ReportCanvasNameDetail);

				itemIndexLo = childCanvasData.ItemIndexLo;
				itemIndexHi = childCanvasData.ItemIndexHi;
			}

			chartDefinition.OverlayStrips = ReportChartHelper.GetStrips(chartDefinition, childCanvasDataSource, definition, itemIndexLo, itemIndexHi, expressionFunctions).ToArray();
			foreach (ReportChartOverlayStrip strip in chartDefinition.OverlayStrips)
			{
				double? valueMinD = null;
				double? valueMaxD = null;

				DateTime? valueMinT = null;
				DateTime? valueMaxT = null;

				// Y-axis strips always use numbers. X-axis strips use numbers only when the first
				// series has a Qualitative argument scale. Otherwise the bounds are read as
				// DateTime values, and only from formula or literal DateTime expressions; other
				// literal types leave the bound null.
				if (strip.Target == ReportChartAxisTarget.Y)
				{
					valueMinD = ResolveDouble(strip.ValueMin, chartResolver, nameTable, expressionFunctions);
					valueMaxD = ResolveDouble(strip.ValueMax, chartResolver, nameTable, expressionFunctions);
				}
				else if (chartDefinition.Series.Length != 0 && chartDefinition.Series[0].ArgumentScaleType == ReportChartSeriesArgumentScaleType.Qualitative)
				{
					valueMinD = ResolveDouble(strip.ValueMin, chartResolver, nameTable, expressionFunctions);
					valueMaxD = ResolveDouble(strip.ValueMax, chartResolver, nameTable, expressionFunctions);
				}
				else
				{
					if (strip.ValueMin.Type == ReportExpressionType.Formula || strip.ValueMin.Type == ReportExpressionType.LiteralDateTime)
					{
						valueMinT = ResolveDateTime(strip.ValueMin, chartResolver, nameTable, expressionFunctions);
					}
					if (strip.ValueMax.Type == ReportExpressionType.Formula || strip.ValueMax.Type == ReportExpressionType.LiteralDateTime)
					{
						valueMaxT = ResolveDateTime(strip.ValueMax, chartResolver, nameTable, expressionFunctions);
					}
				}

				// A strip is rewritten only when both of its bounds resolved to the same kind of
				// value. If either bound is missing, the strip keeps its original expressions.
				if ((valueMinT != null && valueMaxT != null) || (valueMinD != null && valueMaxD != null))
				{
					ResolveString(strip.Name, chartResolver, nameTable, expressionFunctions);
					ResolveInt32(strip.Color, chartResolver, nameTable, expressionFunctions);
					object? intersect = null;
					if (valueMinD != null && valueMaxD != null)
					{
						// Equal bounds set intersect. Such a strip keeps its original expressions
						// and gets no axis-crossing shift.
						if (valueMinD.Value == valueMaxD.Value)
						{
							intersect = valueMinD.Value;
						}
					}
					else if (valueMinT != null && valueMaxT != null)
					{
						if (valueMinT.Value == valueMaxT.Value)
						{
							intersect = valueMinT.Value;
						}
					}

					if (intersect == null)
					{
						// Both numeric bounds are known at this point, so the ?? fallbacks never
						// change the result. The bounds are put in ascending order, so min 30 and
						// max 10 become 10 and 30.
						if (valueMinD != null)
						{
							double valueMin;
							double valueMax;
							if ((valueMinD ?? 0.0) < (valueMaxD ?? 0.0))
							{
								valueMin = (valueMinD ?? 0.0);
								valueMax = valueMaxD ?? 0.0;
							}
							else
							{
								valueMin = valueMaxD ?? 0.0;
								valueMax = (valueMinD ?? 0.0);
							}

							// Adjust for horizontal crosses
							if (chartDefinition.HorizontalAxisCrosses != 0.0)
							{
								// With HorizontalAxisCrosses 5, the range 10..30 becomes 5..25.
								// DateTime strips in the branch below are never shifted.
								valueMin -= chartDefinition.HorizontalAxisCrosses;
								valueMax -= chartDefinition.HorizontalAxisCrosses;
							}

							// Now recreate these as "literals"
							strip.ValueMin = ReportExpression.CreateLiteral(valueMin);
							strip.ValueMax = ReportExpression.CreateLiteral(valueMax);
						}
						else
						{
							DateTime valueMin;
							DateTime valueMax;
							// DateTime bounds are ordered the same way, with the earlier date
							// first.
							if ((valueMinT ?? DateTime.MinValue) < (valueMaxT ?? DateTime.MinValue))
							{
								valueMin = (valueMinT ?? DateTime.MinValue);
								valueMax = (valueMaxT ?? DateTime.MinValue);
							}
							else
							{
								valueMin = (valueMaxT ?? DateTime.MinValue);
								valueMax = (valueMinT ?? DateTime.MinValue);
							}

							// Now recreate these as "literals"
							strip.ValueMin = ReportExpression.CreateLiteral(valueMin);
							strip.ValueMax = ReportExpression.CreateLiteral(valueMax);
						}
					}
				}
			}
		}
	
		/// <summary>
		/// Resolves a double value
		/// </summary>
		/// <param name="valueExpression">The expression to resolve</param>
		/// <param name="resolver">The report resolver</param>
		/// <param name="nameTable">The expression name table</param>
		/// <param name="expressionFunctions">The expression functions</param>
		/// <returns>The resolved double</returns>
		public static double? ResolveDouble(ReportExpression valueExpression, IReportResolver resolver, ReportExpressionNameTable nameTable, IExpressionFunctions expressionFunctions)
		{
			// Int32 results are widened to double. Any other reported type, including None, String
			// and DateTime, gives null.
			double? valueOut = null;
			object? valueT_obj;
			ReportBenchmarkInfo benchmarkInfo;
			switch (ReportExpressionDB.ResolveValue(valueExpression, resolver, expressionFunctions, nameTable, null, ReportExpressionNameTableMode.None, out valueT_obj, FP.UnknownId, out benchmarkInfo))
			{
				case ReportResolverValueType.Int32:
					valueOut = (int)valueT_obj;
					break;
				case ReportResolverValueType.Double:
					valueOut = (double)valueT_obj;
					break;
			} // switch

			return valueOut;
		}

		#region Evaluate Chart Helpers
		/// <summary>
		/// Resolve the overlay lines
		/// </summary>
		/// <param name="chart">The chart definition</param>
		/// <param name="childCanvasDataSource">(OPTIONAL) The child canvas data source</param>
		/// <param name="definition">The report definition</param>
		/// <param name="itemIndexLo">The first child canvas data index</param>
		/// <param name="itemIndexHi">The last child canvas data index</param>
		/// <param name="expressionFunctions">The expression functions</param>
		/// <returns>The overlay lines</returns>
		public static List<ReportChartOverlayLine> GetLines(ReportChart chart, IReportChildCanvasDataSource childCanvasDataSource, ReportDefinition definition, int itemIndexLo, int itemIndexHi, IExpressionFunctions expressionFunctions)
		{
			// Non-template lines, and every line when there is no child canvas data source, are
			// returned as they are and in their original order. A template line is replaced by one
			// copy per selected item. A detail template selects every item in
			// itemIndexLo..itemIndexHi; a template with a breakdown selects only the group header
			// items of that breakdown that fall inside the range.
			List<ReportChartOverlayLine> linesToAdd = new List<ReportChartOverlayLine>();
			foreach (ReportChartOverlayLine line in chart.OverlayLines)
			{
				if (line.IsTemplate && childCanvasDataSource != null)
				{
					// Any breakdown type other than None_ moves the template to the group header
					// canvas for that breakdown, named by GetGroupHeaderOrFooterCanvasName.
					ReportCanvasType canvasType = ReportCanvasType.Detail;
					string canvasName = "Detail";
					if (line.TemplateBreakdownType != ReportBreakdownType.None_)
					{
						canvasType = ReportCanvasType.DefaultCount_;
						canvasName = ReportDefinition.GetGroupHeaderOrFooterCanvasName(true, line.TemplateBreakdownType);
					}

					IReportChildCanvasData childCanvasData = childCanvasDataSource.PrepareChildCanvasData(canvasType, canvasName);
					IReportResolver resolver = childCanvasData.Resolver;

					List<int> itemIndexes = new List<int>();
					switch (canvasType)
					{
						case ReportCanvasType.Detail:
							{
								// The range is inclusive, so lo 3 and hi 5 give items 3, 4 and 5.
								// A hi below lo gives no items, and the template line then
								// produces no output.
								int itemsCount = itemIndexHi - itemIndexLo + 1;
								for (int index = 0; index < itemsCount; index++)
								{
									itemIndexes.Add(itemIndexLo + index);
								}
							}
							break;
						case ReportCanvasType.DefaultCount_:
							{
								IList<int> itemIndexesOfInterest = ReportChartHelper.GetItemIndexesWithGroupHeaderCanvas(
									definition,
									resolver,
									canvasName);

								// Group header items outside lo..hi are dropped, so a line appears
								// once for each group header item inside the range.
								foreach (int itemIndex in itemIndexesOfInterest)
								{
									if ((itemIndex >= itemIndexLo) && (itemIndex <= itemIndexHi))
									{
										itemIndexes.Add(itemIndex);
									}
								}
							}
							break;
						default:
							throw new NotSupportedException("Unsupported canvas type = " + canvasType.ToString());
					}

					ReportChartOverlayLine[] linesToAddForChild = new ReportChartOverlayLine[itemIndexes.Count];

					// Take a copy of the current item index as we'll be changing it.
					int currentItemIndex = resolver.ItemIndex;
					// The child resolver's ItemIndex is shared state that ResolveCurrentItemValues
					// reads. The loop moves it to each item in turn and puts it back afterwards,
					// so later users of the resolver see the index it had before.
					for (int index = 0; index < itemIndexes.Count; index++)
					{
						resolver.ItemIndex = itemIndexes[index];

						ReportExpressionNameTable namedTableForChildResolvedExpressions = childCanvasData.ResolveCurrentItemValues();

						linesToAddForChild[index] = CreateLineFromPrototype(line, namedTableForChildResolvedExpressions);
					}
					resolver.ItemIndex = currentItemIndex;

					// The copies made from one template stay together and in item order in the
					// output list.
					linesToAdd.AddRange(linesToAddForChild);
				}
				else
				{
					linesToAdd.Add(line);
				}
			}
			return linesToAdd;
		}

		/// <summary>
		/// Create an overlay line from a prototype
		/// </summary>
		/// <param name="linePrototype">The overlay line prototype</param>
		/// <param name="controlNameTable">The name table</param>
		/// <returns>The overlay line</returns>
		private static ReportChartOverlayLine CreateLineFromPrototype(ReportChartOverlayLine linePrototype, IExpressionNameTable controlNameTable)
		{
			// The method works on a copy so the prototype can be reused for every item. Only Name,
			// Value and ForeColor are rewritten from the item's name table; every other property
			// comes from CreateCopy as it is.
			ReportChartOverlayLine newLine = ReportChartOverlayLine.CreateCopy(linePrototype);

			newLine.Name = ReportChartHelper.ReplaceExpressionFromPrototype(newLine.Name, controlNameTable);
			newLine.Value = ReportChartHelper.ReplaceExpressionFromPrototype(newLine.Value, controlNameTable);
			newLine.ForeColor = ReportChartHelper.ReplaceExpressionFromPrototype(newLine.ForeColor, controlNameTable);

			return newLine;
		}

		/// <summary>
		/// Resolve the lines expressions
		/// </summary>
		/// <param name="chartDefinition">The chart definition</param>
		/// <param name="chartResolver">The chart resolver</param>
		/// <param name="nameTable">The name table</param>
		/// <param name="anySeriesHaveSecondary">Whether any of the series have secondary axis</param>
		/// <param name="childCanvasDataSource">(OPTIONAL) The child canvas data source</param>
		/// <param name="definition">The report definition</param>
		/// <param name="expressionFunctions">The expression functions</param>
		private static void ResolveLines(ReportChart chartDefinition, IReportResolver chartResolver, ReportExpressionNameTable nameTable, bool anySeriesHaveSecondary, IReportChildCanvasDataSource childCanvasDataSource, ReportDefinition definition, IExpressionFunctions expressionFunctions)
		{
			// After expansion, each line's Value is turned into a literal. Y-axis lines, and
			// X-axis lines on a Qualitative first series, get a number; X-axis lines on a DateTime
			// first series get a DateTime. A line whose value doesn't resolve, or an X-axis line
			// on any other argument scale, keeps its expressions.
			int itemIndexLo = 0;
			int itemIndexHi = 0;
			if (childCanvasDataSource != null)
			{
				IReportChildCanvasData childCanvasData =
					childCanvasDataSource.PrepareChildCanvasData(
						ReportCanvasType.Detail,
						ReportDefinition.ReportCanvasNameDetail);

				itemIndexLo = childCanvasData.ItemIndexLo;
				itemIndexHi = childCanvasData.ItemIndexHi;
			}

			chartDefinition.OverlayLines =
					GetLines(chartDefinition, childCanvasDataSource, definition, itemIndexLo, itemIndexHi, expressionFunctions).ToArray();
			foreach (ReportChartOverlayLine line in chartDefinition.OverlayLines)
			{
				// lineType true marks a numeric value. When it is false and valueT has been set,
				// valueT holds a DateTime.
				bool lineType = false;
				object? valueT = null;
				if (line.Target == ReportChartAxisTarget.Y)
				{
					double? valueD = ResolveDouble(line.Value, chartResolver, nameTable, expressionFunctions);
					if (valueD != null)
					{
						valueT = valueD.Value;
						lineType = true;
					}
				}
				else
				{
					// With no series, the X axis is taken to be DateTime.
					ReportChartSeriesArgumentScaleType chartType = ReportChartSeriesArgumentScaleType.DateTime;
					if (chartDefinition.Series.Length != 0)
					{
						chartType = chartDefinition.Series[0].ArgumentScaleType;
					}
					switch (chartType)
					{
						case ReportChartSeriesArgumentScaleType.DateTime:
							{
								DateTime? dt = ResolveDateTime(line.Value, chartResolver, nameTable, expressionFunctions);
								if (dt != null)
								{
									valueT = dt.Value;
								}
							}
							break;
						case ReportChartSeriesArgumentScaleType.Qualitative:
							{
								double? dt = ResolveDouble(line.Value, chartResolver, nameTable, expressionFunctions);
								if (dt != null)
								{
									valueT = dt.Value;
									lineType = true;
								}
							}
							break;
					}
				}
				if (valueT != null)
				{
					// ResolveString yields an empty string when the name resolves to a DateTime or
					// to nothing, and that empty string becomes the literal name.
					string nameText = ResolveString(line.Name, chartResolver, nameTable, expressionFunctions);
					line.Name = ReportExpression.CreateLiteral(nameText);
					if (chartDefinition.HorizontalAxisCrosses != 0.0)
					{
						if (lineType)
						{
							// Only numeric lines are shifted, so value 50 with
							// HorizontalAxisCrosses 10 becomes 40. The ?? fallback can't apply,
							// because valueT is already known to be non-null here.
							valueT = ((double?)valueT ?? 0.0) - chartDefinition.HorizontalAxisCrosses;
						}
					}
					if (lineType)
					{
						line.Value = ReportExpression.CreateLiteral((double)valueT);
					}
					else
					{
						line.Value = ReportExpression.CreateLiteral((DateTime)valueT);
					}
					if (line.ForeColor != null)
					{
						// The color becomes an Int32 literal when it resolves to a number; a
						// double is rounded by ResolveInt32. Otherwise the original color
						// expression stays in place.
						int? foreColorT = ResolveInt32(line.ForeColor, chartResolver, nameTable, expressionFunctions);
						if (foreColorT != null)
						{
							line.ForeColor = ReportExpression.CreateLiteral(foreColorT.Value);
						}
					}
				}
			}	// foreach
		}

		/// <summary>
		/// Resolves the axis lines and the overlay strips
		/// </summary>
		/// <param name="chartDefinition">The chart definition</param>
		/// <param name="chartResolver">The chart resolver</param>
		/// <param name="nameTable">The name table</param>
		/// <param name="anySeriesHaveSecondary">Whether any of the chart series have secondary</param>
		/// <param name="childCanvasDataSource">(OPTIONAL) The child canvas data source</param>
		/// <param name="definition">The report definition</param>
		/// <param name="expressionFunctions">The expression functions</param>
		public static void ResolveLinesAndStrips(ReportChart chartDefinition, IReportResolver chartResolver, ReportExpressionNameTable nameTable, bool anySeriesHaveSecondary, IReportChildCanvasDataSource childCanvasDataSource, ReportDefinition definition, IExpressionFunctions expressionFunctions)
		{
			// The order is lines, then strips, then benchmark strips. Benchmark bands are appended
			// only after ResolveStrips has replaced and shifted OverlayStrips, and they carry
			// their own crossing shift, so they are not part of that pass.
			ResolveLines(chartDefinition, chartResolver, nameTable, anySeriesHaveSecondary, childCanvasDataSource, definition, expressionFunctions);
			ResolveStrips(chartDefinition, chartResolver, nameTable, anySeriesHaveSecondary, childCanvasDataSource, definition, expressionFunctions);
			ResolveBenchmarkStrips(chartDefinition, chartResolver);
		}
		#endregion

		/// <summary>
		/// Resolve expression as a double
		/// </summary>
		/// <param name="expression">The expression</param>
		/// <param name="defaultValue">The default value</param>
		/// <returns>The double</returns>
		public static double? GetExpressionAsDoubleAtCreateTime(ReportExpression expression, double? defaultValue)
		{
			// This reads only literal values and uses no resolver. A LiteralDouble returns its
			// value; anything else, including a LiteralInt32, returns defaultValue.
			if (expression.Type == ReportExpressionType.LiteralDouble)
			{
				return expression.LiteralDoubleValue;
			}
			return defaultValue;
		}

		/// <summary>
		/// Resolves an expression as a string, with either a default value or an expression of type double.
		/// </summary>
		/// <param name="expression">The expression to resolve</param>
		/// <param name="defaultValue">The default value</param>
		/// <returns>The expression as a string</returns>
		public static string GetExpressionAsStringAtCreateTime(this ReportExpression expression, string defaultValue)
		{
			// An extension method on ReportExpression. A literal double is formatted with ToString
			// in the current culture. Formulas and other types return defaultValue without being
			// evaluated.
			switch (expression.Type)
			{
				case ReportExpressionType.LiteralString:
					return expression.LiteralStringValue;
				case ReportExpressionType.LiteralDouble:
					return expression.LiteralDoubleValue.ToString();
			}
			return defaultValue;
		}

		/// <summary>
		/// Resolves the series title, stack, and visibility
		/// </summary>
		/// <param name="nameTable">The nametable</param>
		/// <param name="chartDefinition">The chart definition</param>
		/// <param name="chartResolver">The chart resolver</param>
		/// <param name="expressionFunctions">The expression functions</param>
		public static void ResolveSeries(ReportExpressionNameTable nameTable, ReportChart chartDefinition, IReportResolver chartResolver, IExpressionFunctions expressionFunctions)
		{
			// Each series is evaluated against the chart resolver, and its expressions are
			// replaced by literals so that later rendering reads fixed values. The title always
			// becomes a literal string, even when it was a formula.
			foreach (ReportChartSeries series in chartDefinition.Series)
			{
				// Resolve the title
				string title = ReportChartHelper.GetExpressionValueAtBindTime(series.Title.Expression, chartResolver, nameTable, expressionFunctions).AsString();
				series.Title.Expression = ReportExpression.CreateLiteral(title);

				//
				//	Stack
				//
				if (series.Stack != null && SupportsStack(series.Type))
				{
					// A stack that resolves to null or empty leaves the original Stack expression
					// in place rather than writing an empty literal.
					string? stack = ReportChartHelper.GetExpressionValueAtBindTime(series.Stack, chartResolver, nameTable, expressionFunctions).AsString();
					if (!string.IsNullOrEmpty(stack))
					{
						series.Stack = ReportExpression.CreateLiteral(stack);
					}
				}

				//
				//	Visible
				//
				if (series.Visible != null)
				{
					// A value of exactly 1.0 keeps the series visible, and so does a value that
					// doesn't resolve. Any other number hides it: 1 gives literal 1, while 0 or 2
					// give literal 0.
					double? visibleD = ReportChartHelper.GetExpressionValueAtBindTime(series.Visible, chartResolver, nameTable, expressionFunctions).AsNullableDouble();
					bool visibleB = visibleD == null || visibleD == 1.0;
					series.Visible = ReportExpression.CreateLiteral(visibleB ? 1 : 0);
				}

				//
				//	FillColor1
				//
				if (series.FillMode != ReportChartSeriesFillMode.Auto)
				{
					// With any fill mode other than Auto, FillColor1 is replaced by the literal
					// color that ReportChartHelper.GetSeriesColor returns for the series.
					series.FillColor1 = ReportExpression.CreateLiteral(ReportChartHelper.GetSeriesColor(nameTable, series, chartResolver, expressionFunctions));
				}

				// 
				//	ShowInlegend
				//
				double? legendShowD = ReportChartHelper.GetExpressionValueAtBindTime(series.ShowInLegend, chartResolver, nameTable, expressionFunctions).AsNullableDouble();
				// ShowInLegend follows the same rule as Visible. It is evaluated with no null
				// check on the expression, so it is always rewritten to literal 1 or 0.
				bool legendShowB = legendShowD == null || legendShowD == 1.0;
				series.ShowInLegend = ReportExpression.CreateLiteral(legendShowB ? 1 : 0);

				//
				//	LineStyle
				//
				if (series.LineStyle != null && series.LineStyle.ThicknessExpression != null)
				{
					double? thickD = ReportChartHelper.GetExpressionValueAtBindTime(series.LineStyle.ThicknessExpression, chartResolver, nameTable, expressionFunctions).AsNullableDouble();
					// A thickness that doesn't resolve falls back to 1.0. A resolved thickness is
					// kept as it is, including zero or negative values.
					double thickV = (thickD == null) ? 1.0 : (double)thickD;
					series.LineStyle.ThicknessExpression = ReportExpression.CreateLiteral(thickV);
				}
			}
		}

		/// <summary>
		/// Resolves the columns
		/// </summary>
		/// <param name="columns">The columns to be resolved</param>
		/// <param name="definition">The report definition</param>
		/// <param name="childCanvasDataSource">(OPTIONAL) The child canvas data source</param>
		/// <param name="temp">Where to store temporary data</param>
		/// <param name="resolver">The resolver</param>
		/// <param name="expressionFunctions">The expression functions</param>
		/// <returns>The resolved columns</returns>
		private static List<ReportGridColumn> PopulateColumns(
			List<ReportGridColumn> columns,
			ReportDefinition definition,
			IReportChildCanvasDataSource childCanvasDataSource,
			Dictionary<ReportGridCell, Dictionary<ReportGridColumn, ReportLinkParams>> temp,
			IReportResolver resolver,
			IExpressionFunctions expressionFunctions)
		{
			// Columns are expanded with Populate. For each resulting column, its nested columns
			// are expanded recursively and its cells are expanded over the item span that Populate
			// hands over. The same temp dictionary is passed down the whole tree, so EvaluateGrid
			// can later find link parameters for a cell at any depth.
			return Populate(
				columns,
				childCanvasDataSource,
				definition,
				x => x.IsTemplate,
				(x, y) => CreateFromTemplate(x, y),
				x => x.TemplateBreakdownType,
				(lo, hi, column) =>
				{
					// Handle the nested columns
					column.Columns = PopulateColumns(column.Columns, definition, childCanvasDataSource, temp, resolver, expressionFunctions);

					// Handle the cells
					column.Cells = PopulateFromTemplate(childCanvasDataSource, lo, hi, definition, column.Cells, x => x.IsTemplate, (x, y) => CreateFromTemplate(x, y), x => x.TemplateBreakdownType, (x, cell, nameTableForPopulateLinks) =>
					{
						// Link parameters are collected only for cells whose link is a non-empty
						// control reference. They are keyed first by the generated cell and then
						// by the column, while the resolver still points at that cell's item.
						// Non-template cells are returned unchanged and never reach this callback.
						if (cell.Link != null && cell.Link.Type == ReportExpressionType.ControlReference && !string.IsNullOrEmpty(cell.Link.ControlReferenceString))
						{
							if (!temp.ContainsKey(cell))
							{
								temp[cell] = new Dictionary<ReportGridColumn, ReportLinkParams>();
							}
							temp[cell][column] = x.ResolveCurrentItemLinkParams(cell.Link.ControlReferenceString, resolver, nameTableForPopulateLinks);
						}
					}, expressionFunctions).ToList();
				},
				expressionFunctions);
		}

		/// <summary>
		/// Resolves a DateTime
		/// </summary>
		/// <param name="valueExpression">The value expression</param>
		/// <param name="resolver">The resolver</param>
		/// <param name="nameTable">The table</param>
		/// <param name="expressionFunctions">The expression functions</param>
		/// <returns>The date time</returns>
		public static DateTime? ResolveDateTime(
			ReportExpression valueExpression,
			IReportResolver resolver,
			ReportExpressionNameTable nameTable,
			IExpressionFunctions expressionFunctions)
		{
			// Only a DateTime result is kept. Numbers, strings and None all give null, so a
			// numeric value never becomes a DateTime bound or line value.
			DateTime? valueOut = null;
			ReportResolverValueType valueType = ReportExpressionDB.ResolveValue(valueExpression, resolver, expressionFunctions, nameTable, null, ReportExpressionNameTableMode.None, out object? valueT_obj, FP.UnknownId, out _);
			if (valueType != ReportResolverValueType.None && valueType == ReportResolverValueType.DateTime)
			{
				valueOut = (DateTime)valueT_obj;
			}
			return valueOut;
		}

		/// <summary>
		/// Resolves an Int32
		/// </summary>
		/// <param name="valueExpression">The value expression</param>
		/// <param name="resolver">The resolver</param>
		/// <param name="nameTable">The table</param>
		/// <param name="expressionFunctions">The expression functions</param>
		/// <returns>The Int32</returns>
		public static int? ResolveInt32(
			ReportExpression valueExpression,
			IReportResolver resolver,
			ReportExpressionNameTable nameTable,
			IExpressionFunctions expressionFunctions)
		{
			int? valueOut = null;
			// Int32 results pass through unchanged. Double results go through Convert.ToInt32,
			// which rounds to the nearest integer with ties to even (2.5 gives 2, 3.5 gives 4) and
			// throws OverflowException outside the Int32 range. Any other type gives null.
			switch (ReportExpressionDB.ResolveValue(valueExpression, resolver, expressionFunctions, nameTable, null, ReportExpressionNameTableMode.None, out object? valueT_obj, FP.UnknownId, out ReportBenchmarkInfo _))
			{
				case ReportResolverValueType.Int32:
					valueOut = (int)valueT_obj;
					break;
				case ReportResolverValueType.Double:
					valueOut = Convert.ToInt32(valueT_obj);
					break;
			} // switch
			return valueOut;
		}

		/// <summary>
		/// Resolves a String
		/// </summary>
		/// <param name="valueExpression">The value expression</param>
		/// <param name="resolver">The resolver</param>
		/// <param name="nameTable">The table</param>
		/// <param name="expressionFunctions">The expression functions</param>
		/// <returns>The string</returns>
		public static string ResolveString(
			ReportExpression valueExpression,
			IReportResolver resolver,
			ReportExpressionNameTable nameTable,
			IExpressionFunctions expressionFunctions)
		{
			string valueOut = "";
			// Int32 and Double results are formatted in the current culture, and strings pass
			// through. DateTime and None results leave the empty string.
			switch (ReportExpressionDB.ResolveValue(valueExpression, resolver, expressionFunctions, nameTable, null, ReportExpressionNameTableMode.None, out object? valueT_obj, FP.UnknownId, out _))
			{
				case ReportResolverValueType.Int32:
					valueOut = ((int)valueT_obj).ToString();
					break;
				case ReportResolverValueType.Double:
					valueOut = ((double)valueT_obj).ToString();
					break;
				case ReportResolverValueType.String:
					valueOut = (string)valueT_obj;
					break;
			} // switch
			return valueOut;
		}

		/// <summary>
		/// Safely creates a new ReportGridDataSourceRecord from a template with the control nametable
		/// </summary>
		/// <param name="seriesPrototype">The prototype ReportGridDataSourceRecord</param>
		/// <param name="controlNameTable">The name table</param>
		/// <returns>The generated series</returns>
		private static ReportGridDataSourceRecord CreateFromTemplate(ReportGridDataSourceRecord seriesPrototype,
			IExpressionNameTable controlNameTable)
		{
			// The new record is never a template itself, and its Include is bound to the item's
			// name table. Nested properties that are still templates keep their original
			// expressions, so a later PopulateFromTemplate over the record's item span can expand
			// them. Plain properties are bound now.
			ReportGridDataSourceRecord newSeries = new ReportGridDataSourceRecord();

			newSeries.IsTemplate = false;
			newSeries.TemplateBreakdownType = ReportBreakdownType.None_;

			newSeries.Include = ReportChartHelper.ReplaceExpressionFromPrototype(seriesPrototype.Include, controlNameTable);
				
			foreach (ReportGridDataSourceRecordProperty prototype in seriesPrototype.Data)
			{
				ReportGridDataSourceRecordProperty recordProperty = new ReportGridDataSourceRecordProperty();
				recordProperty.IsTemplate = prototype.IsTemplate;
				recordProperty.TemplateBreakdownType = prototype.TemplateBreakdownType;

				if (recordProperty.IsTemplate)
				{
					recordProperty.Name = prototype.Name;
					recordProperty.Value = prototype.Value;
				}
				else
				{
					recordProperty.Name = ReportChartHelper.ReplaceExpressionFromPrototype(prototype.Name, controlNameTable);
					recordProperty.Value = ReportChartHelper.ReplaceExpressionFromPrototype(prototype.Value, controlNameTable);
				}

				newSeries.Data.Add(recordProperty);
			}

			return newSeries;
		}

		/// <summary>
		/// Safely creates a new item
		/// </summary>
		/// <param name="seriesPrototype">The prototype series</param>
		/// <param name="controlNameTable">The name table</param>
		/// <returns>The generated series</returns>
		private static ReportGridDataSourceRecordProperty CreateFromTemplate(ReportGridDataSourceRecordProperty seriesPrototype, IExpressionNameTable controlNameTable)
		{
			// A flat copy whose Name and Value are bound to the item; the result is no longer a
			// template.
			ReportGridDataSourceRecordProperty newSeries =
				new ReportGridDataSourceRecordProperty
				{
					IsTemplate = false,
					TemplateBreakdownType = ReportBreakdownType.None_,
					Name = ReportChartHelper.ReplaceExpressionFromPrototype(seriesPrototype.Name, controlNameTable),
					Value = ReportChartHelper.ReplaceExpressionFromPrototype(seriesPrototype.Value, controlNameTable)
				};

			return newSeries;
		}

		/// <summary>
		/// Safely creates a new item
		/// </summary>
		/// <param name="seriesPrototype">The prototype series</param>
		/// <param name="controlNameTable">The name table</param>
		/// <returns>The generated series</returns>
		private static ReportGridCell CreateFromTemplate(ReportGridCell seriesPrototype, IExpressionNameTable controlNameTable)
		{
			// The colors and tooltip settings are bound to the item. Link is cloned without
			// binding, so a control-reference link keeps its reference string for PopulateColumns
			// to resolve. Font refers to the prototype's own object.
			ReportGridCell newSeries =
				new ReportGridCell
				{
					IsTemplate = false,
					TemplateBreakdownType = ReportBreakdownType.None_,
					BackgroundColor = ReportChartHelper.ReplaceExpressionFromPrototype(seriesPrototype.BackgroundColor, controlNameTable),
					TextColor = ReportChartHelper.ReplaceExpressionFromPrototype(seriesPrototype.TextColor, controlNameTable),
					Link = seriesPrototype.Link == null ? null : seriesPrototype.Link.Clone(),
					Tooltip = ReportChartHelper.ReplaceExpressionFromPrototype(seriesPrototype.Tooltip, controlNameTable),
					TooltipDisplayMode = ReportChartHelper.ReplaceExpressionFromPrototype(seriesPrototype.TooltipDisplayMode, controlNameTable),
					Font = seriesPrototype.Font
				};

			return newSeries;
		}

		/// <summary>
		/// Safely create an item from a template
		/// </summary>
		/// <param name="seriesPrototype">The template</param>
		/// <param name="controlNameTable">The name table</param>
		/// <returns>The new item</returns>
		private static ReportGridColumn CreateFromTemplate(ReportGridColumn seriesPrototype, IExpressionNameTable controlNameTable)
		{
			// Builds a non-template column whose expression properties are all bound to the item.
			// The header cell and each body cell get only their two colors and two tooltip
			// settings; their links and fonts are not carried over. The prototype's nested Columns
			// are not copied here.
			ReportGridColumn newSeries = new ReportGridColumn();
			newSeries.IsTemplate = false;
			newSeries.TemplateBreakdownType = ReportBreakdownType.None_;
			newSeries.Name = ReportChartHelper.ReplaceExpressionFromPrototype(seriesPrototype.Name, controlNameTable);
			newSeries.SortValue = ReportChartHelper.ReplaceExpressionFromPrototype(seriesPrototype.SortValue, controlNameTable);
			newSeries.SortOrderAsc = ReportChartHelper.ReplaceExpressionFromPrototype(seriesPrototype.SortOrderAsc, controlNameTable);
			newSeries.Label = ReportChartHelper.ReplaceExpressionFromPrototype(seriesPrototype.Label, controlNameTable);
			newSeries.Visible = ReportChartHelper.ReplaceExpressionFromPrototype(seriesPrototype.Visible, controlNameTable);
			newSeries.Type = ReportChartHelper.ReplaceExpressionFromPrototype(seriesPrototype.Type, controlNameTable);
			newSeries.Width = ReportChartHelper.ReplaceExpressionFromPrototype(seriesPrototype.Width, controlNameTable);
			newSeries.SortIndex = ReportChartHelper.ReplaceExpressionFromPrototype(seriesPrototype.SortIndex, controlNameTable);
			newSeries.HeaderFilter = ReportChartHelper.ReplaceExpressionFromPrototype(seriesPrototype.HeaderFilter, controlNameTable);
			newSeries.Alignment = ReportChartHelper.ReplaceExpressionFromPrototype(seriesPrototype.Alignment, controlNameTable);
			newSeries.Format = ReportChartHelper.ReplaceExpressionFromPrototype(seriesPrototype.Format, controlNameTable);
			newSeries.AllowSorting = ReportChartHelper.ReplaceExpressionFromPrototype(seriesPrototype.AllowSorting, controlNameTable);
			newSeries.AllowFiltering = ReportChartHelper.ReplaceExpressionFromPrototype(seriesPrototype.AllowFiltering, controlNameTable);
			newSeries.AllowExporting = ReportChartHelper.ReplaceExpressionFromPrototype(seriesPrototype.AllowExporting, controlNameTable);
			newSeries.Fixed = ReportChartHelper.ReplaceExpressionFromPrototype(seriesPrototype.Fixed, controlNameTable);

			// header
			if (seriesPrototype.HeaderCell != null)
			{
				newSeries.HeaderCell = new ReportGridCell();
				newSeries.HeaderCell.BackgroundColor = ReportChartHelper.ReplaceExpressionFromPrototype(seriesPrototype.HeaderCell.BackgroundColor, controlNameTable);
				newSeries.HeaderCell.TextColor = ReportChartHelper.ReplaceExpressionFromPrototype(seriesPrototype.HeaderCell.TextColor, controlNameTable);
				newSeries.HeaderCell.Tooltip = ReportChartHelper.ReplaceExpressionFromPrototype(seriesPrototype.HeaderCell.Tooltip, controlNameTable);
				newSeries.HeaderCell.TooltipDisplayMode = ReportChartHelper.ReplaceExpressionFromPrototype(seriesPrototype.HeaderCell.TooltipDisplayMode, controlNameTable);
			}

			// cells
			if (seriesPrototype.Cells != null)
			{
				foreach (ReportGridCell cell in seriesPrototype.Cells)
				{
					ReportGridCell newCell = new ReportGridCell();
					newCell.BackgroundColor = ReportChartHelper.ReplaceExpressionFromPrototype(cell.BackgroundColor, controlNameTable);
					newCell.TextColor = ReportChartHelper.ReplaceExpressionFromPrototype(cell.TextColor, controlNameTable);
					newCell.Tooltip = ReportChartHelper.ReplaceExpressionFromPrototype(cell.Tooltip, controlNameTable);
					newCell.TooltipDisplayMode = ReportChartHelper.ReplaceExpressionFromPrototype(cell.TooltipDisplayMode, controlNameTable);
					newSeries.Cells.Add(newCell);
				}
			}

			return newSeries;
		}

		/// <summary>
		/// Retrieves a list of all columns
		/// </summary>
		/// <param name="columns">The columns</param>
		/// <returns>The list of all columns</returns>
		public static List<ReportGridColumn> GetAllColumns(List<ReportGridColumn> columns)
		{
			// The walk is depth-first, with each parent listed before its children. Columns A
			// (with children B and C) and D give A, B, C, D.
			List<ReportGridColumn> all = new List<ReportGridColumn>();
			foreach (ReportGridColumn column in columns)
			{
				all.Add(column);
				all.AddRange(GetAllColumns(column.Columns));
			}
			return all;
		}

		/// <summary>
		/// Remove columns
		/// </summary>
		/// <param name="target">Remove columns from here</param>
		/// <param name="toRemove">Columns to removw</param>
		/// <returns>Revised list of columns</returns>
		public static List<ReportGridColumn> Remove(List<ReportGridColumn> target, List<ReportGridColumn> toRemove)
		{
			// Nested lists are filtered first, then the column itself is kept unless toRemove
			// contains it. A removed column takes its whole subtree with it. Matching uses
			// List.Contains, so it follows the column type's Equals. The nested list of every
			// visited column is replaced, including the nested lists of removed columns.
			List<ReportGridColumn> revised = new List<ReportGridColumn>();
			foreach (ReportGridColumn column in target)
			{
				column.Columns = Remove(column.Columns, toRemove);

				if (!toRemove.Contains(column))
				{
					revised.Add(column);
				}
			}
			return revised;
		}

		/// <summary>
		/// Populate a list of objects that can be repeated, using another list as a template
		/// </summary>
		/// <typeparam name="T">The type of object</typeparam>
		/// <param name="chart">The list of template objects</param>
		/// <param name="childCanvasDataSource">(OPTIONAL) The child canvas data source</param>
		/// <param name="definition">The report defintion</param>
		/// <param name="isFromTemplate">Delegate that indicates if an object is from a template</param>
		/// <param name="createFromTemplate">Delegate that generates data using a template as a source</param>
		/// <param name="getBreakdownType">Delegate that returns the breakdown type for an item</param>
		/// <param name="populateChildren">(OPTIONAL) Delegate provided with item index lo/hi for populating children</param>
		/// <param name="expressionFunctions">The expression function</param>
		/// <returns>The list of populated objects</returns>
		public static List<T> Populate<T>(
			List<T> chart,
			IReportChildCanvasDataSource childCanvasDataSource,
			ReportDefinition definition,
			Func<T, bool> isFromTemplate,
			Func<T, ReportExpressionNameTable, T> createFromTemplate,
			Func<T, ReportBreakdownType> getBreakdownType,
			Action<int, int, T>? populateChildren,
			IExpressionFunctions expressionFunctions)
		{
			// Items are returned in their original order, with each template replaced by its
			// expanded copies. Unlike GetLines and PopulateFromTemplate, the item range comes from
			// the child canvas data prepared for the template's own canvas, not from parameters.
			List<T> seriesToAdd = new List<T>();
			foreach (T series in chart)
			{
				if (isFromTemplate(series) && childCanvasDataSource != null)
				{
					ReportCanvasType canvasType = ReportCanvasType.Detail;
					string canvasName = "Detail";
					// Any breakdown type other than None_ switches to the group header canvas
					// named for that breakdown.
					if (getBreakdownType(series) != ReportBreakdownType.None_)
					{
						canvasType = ReportCanvasType.DefaultCount_;
						canvasName = ReportDefinition.GetGroupHeaderOrFooterCanvasName(true, getBreakdownType(series));
					}

					IReportChildCanvasData childCanvasData = childCanvasDataSource.PrepareChildCanvasData(canvasType, canvasName);
					IReportResolver resolver = childCanvasData.Resolver;

					List<int> itemIndexes = new List<int>();
					switch (canvasType)
					{
						case ReportCanvasType.Detail:
							{
								int itemIndexLo = childCanvasData.ItemIndexLo;
								int itemIndexHi = childCanvasData.ItemIndexHi;
								// ItemIndexLo and ItemIndexHi come from the canvas just prepared,
								// so a detail template covers every item of that canvas.
								int itemsCount = itemIndexHi - itemIndexLo + 1;
								for (int index = 0; index < itemsCount; index++)
								{
									itemIndexes.Add(itemIndexLo + index);
								}
							}
							break;
						case ReportCanvasType.DefaultCount_:
							{
								int itemIndexLo = childCanvasData.ItemIndexLo;
								int itemIndexHi = childCanvasData.ItemIndexHi;
								// Only the group header items that lie inside this canvas's own
								// range are kept.
								IList<int> itemIndexesOfInterest = ReportChartHelper.GetItemIndexesWithGroupHeaderCanvas(
									definition,
									resolver,
									canvasName);

								foreach (int itemIndex in itemIndexesOfInterest)
								{
									if ((itemIndex >= itemIndexLo) && (itemIndex <= itemIndexHi))
									{
										itemIndexes.Add(itemIndex);
									}
								}
							}
							break;
					}

					T[] seriesToAddForChild = new T[itemIndexes.Count];

					// Take a copy of the current item index as we'll be changing it.
					int currentItemIndex = resolver.ItemIndex;
					for (int index = 0; index < itemIndexes.Count; index++)
					{
						resolver.ItemIndex = itemIndexes[index];

						ReportExpressionNameTable namedTableForChildResolvedExpressions =
							childCanvasData.ResolveCurrentItemValues();

						T newSeries = createFromTemplate(series, namedTableForChildResolvedExpressions);

						// Each copy's child span runs from its own item to the item before the
						// next selected item; the last copy's span runs to the canvas ItemIndexHi.
						// With group header items 0, 4 and 9 and ItemIndexHi 12, the spans are
						// 0..3, 4..8 and 9..12. For detail items every span is a single item.
						int itemsSpan = 0;
						if ((index + 1) < itemIndexes.Count)
						{
							itemsSpan = itemIndexes[index + 1] - 1;
						}
						else
						{
							itemsSpan = childCanvasData.ItemIndexHi;
						}
						// populateChildren runs while ItemIndex still points at this item, so
						// nested expansion sees the same current item.
						if (populateChildren != null)
						{
							populateChildren(itemIndexes[index], itemsSpan, newSeries);
						}
						seriesToAddForChild[index] = newSeries;
					}
					// ItemIndex goes back to its earlier value before the copies are added, so the
					// next entry in the list starts from the same resolver state.
					resolver.ItemIndex = currentItemIndex;

					seriesToAdd.AddRange(seriesToAddForChild);
				}
				else
				{
					// Non-template items, and templates when there is no child canvas data source,
					// keep their identity. Their children are populated over the whole detail
					// range, or over 0..0 without a data source.
					int itemIndexLo = 0;
					int itemIndexHi = 0;
					if (childCanvasDataSource != null)
					{
						IReportChildCanvasData childCanvasData =
							childCanvasDataSource.PrepareChildCanvasData(
							ReportCanvasType.Detail,
							ReportDefinition.ReportCanvasNameDetail);

						itemIndexLo = childCanvasData.ItemIndexLo;
						itemIndexHi = childCanvasData.ItemIndexHi;
					}
					if (populateChildren != null)
					{
						populateChildren(itemIndexLo, itemIndexHi, series);
					}
					seriesToAdd.Add(series);
				}
			}

			return seriesToAdd;
		}

		/// <summary>
		/// Generate the series from template
		/// </summary>
		/// <typeparam name="T">The type of source object</typeparam>
		/// <param name="childCanvasDataSource">(OPTIONAL) The child canvas data source</param>
		/// <param name="itemIndexLo">The item indexLo</param>
		/// <param name="itemIndexHi">The item indexHi</param>
		/// <param name="reportDefinition">The report defintion</param>
		/// <param name="series">The series</param>
		/// <param name="isFromTemplate">Delegate used to determine if a series is from a template</param>
		/// <param name="createFromTemplate">Delegate that returns the series</param>
		/// <param name="getBreakdownType">Delegate that returns the breakdown type for an object</param>
		/// <param name="populateLinks">Delegate that populates links in the object</param>
		/// <param name="expressionFunctions">The expression functions</param>
		/// <returns></returns>
		public static IList<T> PopulateFromTemplate<T>(
			IReportChildCanvasDataSource childCanvasDataSource,
			int itemIndexLo,
			int itemIndexHi,
			ReportDefinition reportDefinition,
			IList<T> series,
			Func<T, bool> isFromTemplate,
			Func<T, ReportExpressionNameTable, T> createFromTemplate,
			Func<T, ReportBreakdownType> getBreakdownType,
			Action<IReportChildCanvasData, T, ReportExpressionNameTable>? populateLinks,
			IExpressionFunctions expressionFunctions)
		{
			// Expands template items over the caller's itemIndexLo..itemIndexHi, which
			// PopulateColumns and EvaluateGrid take from the span that Populate computed for the
			// parent. Non-template items, and every item when childCanvasDataSource is null, are
			// returned unchanged.
			List<T> seriesToAdd = new List<T>();
			foreach (T x in series)
			{
				if (childCanvasDataSource == null || (isFromTemplate(x) == false))
				{
					seriesToAdd.Add(x);
				}
				else
				{ // This is a series prototype.
					ReportBreakdownType breakdownType = getBreakdownType(x);
					ReportCanvasType canvasType = ReportCanvasType.Detail;
					string canvasName = "Detail";
					if (breakdownType != ReportBreakdownType.None_)
					{
						canvasType = ReportCanvasType.DefaultCount_;
						canvasName = ReportDefinition.GetGroupHeaderOrFooterCanvasName(true, breakdownType);
					}

					IReportChildCanvasData childCanvasData = childCanvasDataSource.PrepareChildCanvasData(canvasType, canvasName);
					IReportResolver resolver = childCanvasData.Resolver;

					List<int> itemIndexes = new List<int>();
					switch (canvasType)
					{
						case ReportCanvasType.Detail:
							{
								// Detail templates take every item of the parent's span, with
								// lo..hi inclusive.
								int itemsCount = itemIndexHi - itemIndexLo + 1;
								for (int index = 0; index < itemsCount; index++)
								{
									itemIndexes.Add(itemIndexLo + index);
								}
							}
							break;
						case ReportCanvasType.DefaultCount_:
							{
								IList<int> itemIndexesOfInterest = ReportChartHelper.GetItemIndexesWithGroupHeaderCanvas(
									reportDefinition,
									resolver,
									canvasName);

								foreach (int hdrItemIndex in itemIndexesOfInterest)
								{
									// Group header items are kept only inside the parent's span,
									// so a nested group template expands once for each header item
									// within its parent's range.
									if (hdrItemIndex >= itemIndexLo && hdrItemIndex <= itemIndexHi)
									{
										itemIndexes.Add(hdrItemIndex);
									}
								}
							}
							break;
						default:
							throw new NotSupportedException("Unsupported canvas type = " + canvasType.ToString());
					}

					List<T> seriesToAddForChild = new List<T>();

					// Take a copy of the current item index as we'll be changing it.
					int currentItemIndex = resolver.ItemIndex;
					for (int index = 0; index < itemIndexes.Count; index++)
					{
						resolver.ItemIndex = itemIndexes[index];

						ReportExpressionNameTable namedTableForChildResolvedExpressions =
							childCanvasData.ResolveCurrentItemValues();

						T newSeries = createFromTemplate(x, namedTableForChildResolvedExpressions);
						seriesToAddForChild.Add(newSeries);

						// populateLinks sees each copy together with the name table for its own
						// item, before ItemIndex moves on to the next item.
						if (populateLinks != null)
						{
							populateLinks(childCanvasData, newSeries, namedTableForChildResolvedExpressions);
						}
					}
					seriesToAdd.AddRange(seriesToAddForChild);
					// ItemIndex is restored only after all copies for this template have been
					// made.
					resolver.ItemIndex = currentItemIndex;
				}
			} // foreach

			return seriesToAdd;
		}

		/// <summary>
		/// Resolve an expression.
		/// </summary>
		/// <param name="nameTable">The name table</param>
		/// <param name="gridResolver">The resolver to use</param>
		/// <param name="source">The source expression</param>
		/// <param name="expressionFunctions">The expression functions</param>
		/// <returns>The resolve expression</returns>
		private static ReportExpression? ResolveExpression(
			ReportExpressionNameTable nameTable,
			IReportResolver gridResolver,
			ReportExpression? source,
			IExpressionFunctions expressionFunctions)
		{
			// A null source gives null. Binding expressions are cloned without evaluation, so they
			// stay bindings. Any other expression is evaluated once and replaced by a DateTime,
			// Double or String literal. Any other value type, or a null value of one of those
			// types, gives null, so callers that assign the result back clear that property.
			ReportExpression? newExpr = null;
			if (source != null)
			{
				if (source.Type == ReportExpressionType.Binding)
				{
					newExpr = source.Clone();
				}
				else
				{
					ExpressionValue value = ReportChartHelper.GetExpressionValueAtBindTime(source, gridResolver, nameTable, expressionFunctions);
					switch (value.Type)
					{
						case ExpressionValueType.DateTime:
							DateTime? valueDt = value.AsNullableDate();
							if (valueDt != null)
							{
								newExpr = ReportExpression.CreateLiteral((DateTime)valueDt);
							}
							break;
						case ExpressionValueType.Double:
							double? valueNum = value.AsNullableDouble();
							if (valueNum != null)
							{
								newExpr = ReportExpression.CreateLiteral((double)valueNum);
							}
							break;
						case ExpressionValueType.String:
							string? valueStr = value.AsString();
							if (valueStr != null)
							{
								newExpr = ReportExpression.CreateLiteral(valueStr);
							}
							break;
					}
				}
			}
			return newExpr;
		}

		/// <summary>
		/// Resolves the source column
		/// </summary>
		/// <param name="column">The column</param>
		/// <param name="nameTable">The name table</param>
		/// <param name="gridResolver">The report resolver</param>
		/// <param name="expressionFunctions">The expression functions</param>
		public static void ResolveColumn(ReportGridColumn column, ReportExpressionNameTable nameTable, IReportResolver gridResolver, IExpressionFunctions expressionFunctions)
		{
			// Every column property, and every header and body cell property listed, is replaced
			// by the result of ResolveExpression, so afterwards each is a literal, a binding or
			// null. The header cell's Link is not touched here; GetHeaderLink resolves it. Nested
			// columns are resolved recursively with the same resolver and name table.
			column.SortValue = ResolveExpression(nameTable, gridResolver, column.SortValue, expressionFunctions);
			column.SortOrderAsc = ResolveExpression(nameTable, gridResolver, column.SortOrderAsc, expressionFunctions);
			column.Name = ResolveExpression(nameTable, gridResolver, column.Name, expressionFunctions);
			column.Label = ResolveExpression(nameTable, gridResolver, column.Label, expressionFunctions);
			column.Visible = ResolveExpression(nameTable, gridResolver, column.Visible, expressionFunctions);
			column.Type = ResolveExpression(nameTable, gridResolver, column.Type, expressionFunctions);
			column.Alignment = ResolveExpression(nameTable, gridResolver, column.Alignment, expressionFunctions);
			column.AllowSorting = ResolveExpression(nameTable, gridResolver, column.AllowSorting, expressionFunctions);
			column.AllowFiltering = ResolveExpression(nameTable, gridResolver, column.AllowFiltering, expressionFunctions);
			column.AllowExporting = ResolveExpression(nameTable, gridResolver, column.AllowExporting, expressionFunctions);
			column.Fixed = ResolveExpression(nameTable, gridResolver, column.Fixed, expressionFunctions);
			column.Format = ResolveExpression(nameTable, gridResolver, column.Format, expressionFunctions);
			column.HeaderFilter = ResolveExpression(nameTable, gridResolver, column.HeaderFilter, expressionFunctions);
			column.SortIndex = ResolveExpression(nameTable, gridResolver, column.SortIndex, expressionFunctions);
			column.Width = ResolveExpression(nameTable, gridResolver, column.Width, expressionFunctions);
			if (column.HeaderCell != null)
			{
				column.HeaderCell.BackgroundColor = ResolveExpression(nameTable, gridResolver, column.HeaderCell.BackgroundColor, expressionFunctions);
				column.HeaderCell.TextColor = ResolveExpression(nameTable, gridResolver, column.HeaderCell.TextColor, expressionFunctions);
				column.HeaderCell.Tooltip = ResolveExpression(nameTable, gridResolver, column.HeaderCell.Tooltip, expressionFunctions);
				column.HeaderCell.TooltipDisplayMode =
					ResolveExpression(nameTable, gridResolver, column.HeaderCell.TooltipDisplayMode, expressionFunctions);
			}
			foreach (ReportGridCell cell in column.Cells)
			{
				cell.BackgroundColor = ResolveExpression(nameTable, gridResolver, cell.BackgroundColor, expressionFunctions);
				cell.TextColor = ResolveExpression(nameTable, gridResolver, cell.TextColor, expressionFunctions);
				cell.Tooltip = ResolveExpression(nameTable, gridResolver, cell.Tooltip, expressionFunctions);
				cell.TooltipDisplayMode = ResolveExpression(nameTable, gridResolver, cell.TooltipDisplayMode, expressionFunctions);
			}

			// Resolve any nested columns
			foreach (ReportGridColumn nestedColumn in column.Columns)
			{
				ResolveColumn(nestedColumn, nameTable, gridResolver, expressionFunctions);
			}

		}
		
		/// <summary>
		/// Flattens columns
		/// </summary>
		/// <param name="columns">The columns</param>
		/// <returns>The flattened list of columns</returns>
		public static List<ReportGridColumn> FlattenColumns(List<ReportGridColumn> columns)
		{
			// Only top-level columns are merged. When a column's literal name has already been
			// seen, clones of its cells are appended to the first column with that name, and the
			// later column is dropped together with its nested columns. For example, "A" with 2
			// cells, then "B", then "A" with 3 cells give "A" with 5 cells followed by "B".
			Dictionary<object, ReportGridColumn> existing = new Dictionary<object, ReportGridColumn>();
			List<ReportGridColumn> revised = new List<ReportGridColumn>();
			foreach (ReportGridColumn column in columns)
			{
				// The key is the boxed literal, so a LiteralDouble name 1 and a LiteralInt32 name
				// 1 are different keys, while equal strings match. Columns with a non-literal or
				// null name are always kept.
				object? keyObj = GetExpressionAsObjectAtCreateTime(column.Name, null);
				if (keyObj != null)
				{
					ReportGridColumn? flatColumn;
					if (existing.TryGetValue(keyObj, out flatColumn))
					{
						// add all the cells into the flat column
						foreach (ReportGridCell cell in column.Cells)
						{
							// The cells are cloned, so the merged column holds its own cell
							// objects rather than those of the dropped column.
							flatColumn.Cells.Add(cell.Clone());
						}
						continue;
					}
					existing[keyObj] = column;
					revised.Add(column);
				}
				else
				{
					revised.Add(column);
				}
			}

			return revised;
		}

		/// <summary>
		/// Evaluate grid
		/// </summary>
		/// <param name="resolver">The resolver</param>
		/// <param name="nameTable">The name table</param>
		/// <param name="grid">The grid to resolve</param>
		/// <param name="definition">The report definition</param>
		/// <param name="childCanvasDataSource">(OPTIONAL) The child canvas data source</param>
		/// <param name="urlResolver">The URL/image resolver</param>
		/// <param name="expressionFunctions">The expression functions</param>
		/// <param name="canvas">The report canvas</param>
		/// <returns>The evaluate grid result</returns>
		public static EvaluateGridResult EvaluateGrid(IReportResolver resolver, ReportExpressionNameTable nameTable, ReportGrid grid, ReportDefinition definition, IReportChildCanvasDataSource childCanvasDataSource, IUrlResolver urlResolver, IExpressionFunctions expressionFunctions, ReportCanvas canvas)
		{
			// The steps run in a fixed order that later steps depend on. First, data records are
			// expanded and their Include resolved. Next, columns are expanded, merged and
			// de-duplicated, and their links collected. Then excluded records are dropped and the
			// remaining data resolved, columns and grid settings are resolved, and finally image
			// URLs are collected from the values, which are literals by then.
			EvaluateGridResult result = new EvaluateGridResult();
			IReportResolver gridResolver = resolver;
			Func<ReportGridDataSourceRecord, bool> includeRecord =
				record =>
				{
					// A record with no Include is always kept. Otherwise it is kept only when
					// Include is a literal 1, as Int32 or double, so it must be read after Include
					// has been resolved. A value of 0, or an expression that is still unresolved,
					// excludes the record.
					if (record.Include != null &&
						!((record.Include.Type == ReportExpressionType.LiteralInt32 && record.Include.LiteralInt32Value == 1) ||
							(record.Include.Type == ReportExpressionType.LiteralDouble && record.Include.LiteralDoubleValue == 1)))
					{
						return false;
					}
					return true;
				};

			if (grid.DataSource != null)
			{
				// Record templates are expanded with Populate. Each record's own template
				// properties are then expanded over that record's item span.
				grid.DataSource = Populate(grid.DataSource, childCanvasDataSource, definition, x => x.IsTemplate, (x, y) => CreateFromTemplate(x, y), x => x.TemplateBreakdownType,
					(lo, hi, record) =>
					{
						record.Data = PopulateFromTemplate(childCanvasDataSource, lo, hi, definition, record.Data,
							x => x.IsTemplate, (x, y) => CreateFromTemplate(x, y), x => x.TemplateBreakdownType, null, expressionFunctions).ToList();
					}, expressionFunctions);
				foreach (ReportGridDataSourceRecord record in grid.DataSource)
				{
					// Include is resolved for every expanded record before the columns are
					// processed, because includeRecord reads it as a literal when the link rows
					// are built.
					record.Include = ResolveExpression(nameTable, gridResolver, record.Include, expressionFunctions);
				}
			}

			if (grid.Columns != null)
			{
				Dictionary<ReportGridCell, Dictionary<ReportGridColumn, ReportLinkParams>> temp = new Dictionary<ReportGridCell, Dictionary<ReportGridColumn, ReportLinkParams>>();
				// temp is filled during column expansion with link parameters keyed by cell and
				// then by column. It is read only when the link rows below are built.
				grid.Columns = PopulateColumns(grid.Columns, definition, childCanvasDataSource, temp, resolver, expressionFunctions);

				// Flattening merges only top-level columns that share a name. Remove then drops
				// any remaining repeat of a literal name anywhere in the tree, keeping the first in
				// depth-first order; columns with non-literal or null names are all kept.
				grid.Columns = FlattenColumns(grid.Columns);
				List<ReportGridColumn> all = GetAllColumns(grid.Columns);
				// With a top-level B that holds a nested A, followed by a top-level A, the nested
				// A is kept and the top-level A is removed along with its subtree.
				List<ReportGridColumn> duplicates = all.GroupBy(x => GetExpressionAsObjectAtCreateTime(x.Name, null)).Where(x => x.Key != null).SelectMany(x => x.Skip(1)).ToList();
				grid.Columns = Remove(grid.Columns, duplicates);

				// Links
				List<ReportGridColumn> leafColumns = all.Where(x => x.Columns.Count == 0).ToList();
				// Each included record keeps its index in the unfiltered data source, because a
				// column's cells line up with records by that index. Links has one row per
				// included record and one slot per leaf column.
				var records = grid.DataSource.Select((record, index) => new { record, index }).Where(x => includeRecord(x.record)).ToArray();
				result.Links = new ReportLinkParams[records.Count()][];
				for (int recordIndex = 0; recordIndex < records.Count(); recordIndex++)
				{
					result.Links[recordIndex] = new ReportLinkParams[leafColumns.Count];
					for (int columnIndex = 0; columnIndex < leafColumns.Count; columnIndex++)
					{
						ReportGridColumn column = leafColumns[columnIndex];
						// A column with too few cells to reach the record's index leaves that slot
						// null, and so does a cell with no link collected for this column.
						if (records[recordIndex].index < column.Cells.Count)
						{
							ReportGridCell cell = column.Cells[records[recordIndex].index];
							Dictionary<ReportGridColumn, ReportLinkParams> itemParams;
							ReportLinkParams itemParam;
							result.Links[recordIndex][columnIndex] = temp.TryGetValue(cell, out itemParams) && itemParams.TryGetValue(column, out itemParam) ? itemParam : null;
						}
					}
				}

				// Child canvas data for the grid's own canvas is prepared once for all header
				// links. Without a child canvas data source it is null, and every header link
				// value stays null. HeaderLinks holds one entry per top-level column.
				IReportChildCanvasData data = childCanvasDataSource?.PrepareChildCanvasData(canvas.Type, canvas.Name);
				result.HeaderLinks = grid.Columns.Select(x => GetHeaderLink(resolver, nameTable, expressionFunctions, gridResolver, data, x)).ToArray();
			}

			if (grid.DataSource != null)
			{
				// Excluded records are removed only at this point, after the link rows were built
				// from the unfiltered indexes.
				grid.DataSource = grid.DataSource.Where(x => includeRecord(x)).ToList();
				foreach (ReportGridDataSourceRecord record in grid.DataSource)
				{
					foreach (ReportGridDataSourceRecordProperty recordColumn in record.Data)
					{
						// The Name and Value of each remaining record property become literals,
						// bindings or null.
						recordColumn.Name = ResolveExpression(nameTable, gridResolver, recordColumn.Name, expressionFunctions);
						recordColumn.Value = ResolveExpression(nameTable, gridResolver, recordColumn.Value, expressionFunctions);
					}
				}
			}

			//
			//	Columns
			//
			if (grid.Columns != null)
			{
				foreach (ReportGridColumn column in grid.Columns)
				{
					// Columns are resolved only after merging, de-duplication and link collection,
					// which compare names and read links in the form they had before evaluation.
					ResolveColumn(column, nameTable, gridResolver, expressionFunctions);
				}
			}

			if (grid.Summary != null)
			{
				//
				// Total items
				//
				if (grid.Summary.TotalItems != null)
				{
					foreach (SummaryItem summaryItem in grid.Summary.TotalItems)
					{
						// Each summary item setting, like the export, panel and grid settings
						// further down, is replaced by a literal, a binding or null using the grid
						// resolver.
						summaryItem.Name = ResolveExpression(nameTable, gridResolver, summaryItem.Name, expressionFunctions);
						summaryItem.ShowInColumn = ResolveExpression(nameTable, gridResolver, summaryItem.ShowInColumn, expressionFunctions);
						summaryItem.ValueFormat = ResolveExpression(nameTable, gridResolver, summaryItem.ValueFormat, expressionFunctions);
						summaryItem.DisplayFormat = ResolveExpression(nameTable, gridResolver, summaryItem.DisplayFormat, expressionFunctions);
						summaryItem.Column = ResolveExpression(nameTable, gridResolver, summaryItem.Column, expressionFunctions);
						summaryItem.Alignment = ResolveExpression(nameTable, gridResolver, summaryItem.Alignment, expressionFunctions);
						summaryItem.SkipEmptyValues = ResolveExpression(nameTable, gridResolver, summaryItem.SkipEmptyValues, expressionFunctions);
						summaryItem.SummaryType = ResolveExpression(nameTable, gridResolver, summaryItem.SummaryType, expressionFunctions);
						if (summaryItem.Cell != null)
						{
							summaryItem.Cell.TextColor = ResolveExpression(nameTable, gridResolver, summaryItem.Cell.TextColor, expressionFunctions);
							summaryItem.Cell.BackgroundColor = ResolveExpression(nameTable, gridResolver, summaryItem.Cell.BackgroundColor, expressionFunctions);
							summaryItem.Cell.Tooltip = ResolveExpression(nameTable, gridResolver, summaryItem.Cell.Tooltip, expressionFunctions);
							summaryItem.Cell.TooltipDisplayMode = ResolveExpression(nameTable, gridResolver, summaryItem.Cell.TooltipDisplayMode, expressionFunctions);
							// The summary cell's Link goes through ResolveExpression like its
							// other settings. Column body cells instead have their links collected
							// as link parameters during expansion.
							summaryItem.Cell.Link = ResolveExpression(nameTable, gridResolver, summaryItem.Cell.Link, expressionFunctions);
						}
					}
				}

				//
				// Group items
				//
				if (grid.Summary.GroupItems != null)
				{
					foreach (SummaryItem groupItem in grid.Summary.GroupItems)
					{
						groupItem.Name = ResolveExpression(nameTable, gridResolver, groupItem.Name, expressionFunctions);
						groupItem.ShowInColumn = ResolveExpression(nameTable, gridResolver, groupItem.ShowInColumn, expressionFunctions);
						groupItem.ValueFormat = ResolveExpression(nameTable, gridResolver, groupItem.ValueFormat, expressionFunctions);
						groupItem.DisplayFormat = ResolveExpression(nameTable, gridResolver, groupItem.DisplayFormat, expressionFunctions);
						groupItem.Column = ResolveExpression(nameTable, gridResolver, groupItem.Column, expressionFunctions);
						groupItem.Alignment = ResolveExpression(nameTable, gridResolver, groupItem.Alignment, expressionFunctions);
						groupItem.SkipEmptyValues = ResolveExpression(nameTable, gridResolver, groupItem.SkipEmptyValues, expressionFunctions);
						groupItem.SummaryType = ResolveExpression(nameTable, gridResolver, groupItem.SummaryType, expressionFunctions);

						if (groupItem.Cell != null)
						{
							groupItem.Cell.TextColor = ResolveExpression(nameTable, gridResolver, groupItem.Cell.TextColor, expressionFunctions);
							groupItem.Cell.BackgroundColor = ResolveExpression(nameTable, gridResolver, groupItem.Cell.BackgroundColor, expressionFunctions);
							groupItem.Cell.Tooltip = ResolveExpression(nameTable, gridResolver, groupItem.Cell.Tooltip, expressionFunctions);
							groupItem.Cell.TooltipDisplayMode = ResolveExpression(nameTable, gridResolver, groupItem.Cell.TooltipDisplayMode, expressionFunctions);
							groupItem.Cell.Link = ResolveExpression(nameTable, gridResolver, groupItem.Cell.Link, expressionFunctions);
						}
					}
				}

				//
				//	Custom summary items
				//
				if (grid.Summary.CalculateCustomSummaryItems != null)
				{
					foreach (CalculateCustomSummaryItem csi in grid.Summary.CalculateCustomSummaryItems)
					{
						csi.Name = ResolveExpression(nameTable, gridResolver, csi.Name, expressionFunctions);
						// Custom summary items keep only a name and an expression, and both are
						// resolved in the same way.
						csi.Expression = ResolveExpression(nameTable, gridResolver, csi.Expression, expressionFunctions);
					}
				}
			}

			if (grid.Export != null)
			{
				grid.Export.Enabled = ResolveExpression(nameTable, gridResolver, grid.Export.Enabled, expressionFunctions);
				grid.Export.Orientation = ResolveExpression(nameTable, gridResolver, grid.Export.Orientation, expressionFunctions);
				if (grid.Export.Formats != null)
				{
					// Formats are resolved in place by index, so the list keeps its length. A
					// format that doesn't resolve becomes a null entry.
					for (int exportFormatIndex = 0; exportFormatIndex < grid.Export.Formats.Count; exportFormatIndex++)
					{
						grid.Export.Formats[exportFormatIndex] = ResolveExpression(nameTable, gridResolver,
							grid.Export.Formats[exportFormatIndex], expressionFunctions);
					}
				}
			}

			if (grid.SearchPanel != null)
			{
				grid.SearchPanel.Visible = ResolveExpression(nameTable, gridResolver, grid.SearchPanel.Visible, expressionFunctions);
			}

			if (grid.GroupPanel != null)
			{
				grid.GroupPanel.Visible = ResolveExpression(nameTable, gridResolver, grid.GroupPanel.Visible, expressionFunctions);
			}

			if (grid.ColumnChooser != null)
			{
				grid.ColumnChooser.Visible = ResolveExpression(nameTable, gridResolver, grid.ColumnChooser.Visible, expressionFunctions);
			}

			if (grid.FilterRow != null)
			{
				grid.FilterRow.Visible = ResolveExpression(nameTable, gridResolver, grid.FilterRow.Visible, expressionFunctions);
			}

			if (grid.AllowColumnReordering != null)
			{
				grid.AllowColumnReordering = ResolveExpression(nameTable, gridResolver, grid.AllowColumnReordering, expressionFunctions);
			}
			if (grid.AllowColumnResizing != null)
			{
				grid.AllowColumnResizing = ResolveExpression(nameTable, gridResolver, grid.AllowColumnResizing, expressionFunctions);
			}

			if (grid.VerticalLineColor != null)
			{
				grid.VerticalLineColor = ResolveExpression(nameTable, gridResolver, grid.VerticalLineColor, expressionFunctions);
			}
			if (grid.VerticalLineThickness != null)
			{
				grid.VerticalLineThickness = ResolveExpression(nameTable, gridResolver, grid.VerticalLineThickness, expressionFunctions);
			}
			if (grid.HorizontalLineColor != null)
			{
				grid.HorizontalLineColor = ResolveExpression(nameTable, gridResolver, grid.HorizontalLineColor, expressionFunctions);
			}
			if (grid.HorizontalLineThickness != null)
			{
				grid.HorizontalLineThickness = ResolveExpression(nameTable, gridResolver, grid.HorizontalLineThickness, expressionFunctions);
			}
			if (grid.WordWrapEnabled != null)
			{
				grid.WordWrapEnabled = ResolveExpression(nameTable, gridResolver, grid.WordWrapEnabled, expressionFunctions);
			}
			if (grid.RowHoverBackgroundColor != null)
			{
				grid.RowHoverBackgroundColor = ResolveExpression(nameTable, gridResolver, grid.RowHoverBackgroundColor, expressionFunctions);
			}
			if (grid.RowHoverTextColor != null)
			{
				grid.RowHoverTextColor = ResolveExpression(nameTable, gridResolver, grid.RowHoverTextColor, expressionFunctions);
			}
			if (grid.RowBackgroundColor != null)
			{
				grid.RowBackgroundColor = ResolveExpression(nameTable, gridResolver, grid.RowBackgroundColor, expressionFunctions);
			}
			if (grid.RowTextColor != null)
			{
				grid.RowTextColor = ResolveExpression(nameTable, gridResolver, grid.RowTextColor, expressionFunctions);
			}

			// Image collection runs last, so column types and record values are already literals.
			// Only columns at any depth whose Type is the literal double 6 are considered.
			if (grid.DataSource != null && urlResolver != null)
			{
				foreach (ReportGridColumn column in GetAllColumns(grid.Columns))
				{
					if (column.Type != null && column.Type.Type == ReportExpressionType.LiteralDouble && column.Type.LiteralDoubleValue == 6)
					{
						// A column without a literal name can't be matched to record properties
						// and is skipped.
						object? columnName = GetExpressionAsObjectAtCreateTime(column.Name, null);
						if (columnName != null)
						{
							foreach (ReportGridDataSourceRecord record in grid.DataSource)
							{
								// Records are matched by literal property name. A property with a
								// non-literal or null name never matches.
								ReportGridDataSourceRecordProperty recordColumn = record.Data.FirstOrDefault(x => columnName.Equals(GetExpressionAsObjectAtCreateTime(x.Name, null)));
								if (recordColumn != null && recordColumn.Value != null && recordColumn.Value.Type == ReportExpressionType.LiteralDouble)
								{
									// A literal double value is taken as a stored file id and
									// rounded by Convert.ToInt32. One entry is added for each
									// matching record, so the same id can appear more than once.
									int imageId = Convert.ToInt32(recordColumn.Value.LiteralDoubleValue);
									result.Images.Add(new StoredFileIdToImageItem() { StoredFileId = imageId, Path = GetImageUrl(urlResolver, imageId, false, -1, -1, FP.UnknownId) });
								}
							}
						}
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Gets a header link for the specified column.
		/// </summary>
		/// <param name="column">The column</param>
		/// <returns>The header link or null</returns>
		private static DataGridHeaderLink GetHeaderLink(IReportResolver resolver, ReportExpressionNameTable nameTable, IExpressionFunctions expressionFunctions, IReportResolver gridResolver, IReportChildCanvasData data, ReportGridColumn column)
		{
			// The method recurses over nested columns. A column without a header cell gives null,
			// and its nested columns are not visited. The header cell's Link is replaced by its
			// resolved form, which later readers of the cell also see.
			DataGridHeaderLink result = null;
			ReportGridCell cell = column.HeaderCell;
			if (cell != null)
			{
				cell.Link = ResolveExpression(nameTable, gridResolver, cell.Link, expressionFunctions);
				result = new DataGridHeaderLink();
				if (cell.Link != null)
				{
					// The link must resolve to a literal string, because its LiteralStringValue is
					// used as the control reference. Without child canvas data there is no control
					// to link to, so the value stays null.
					result.Value = data?.ResolveCurrentItemLinkParams(cell.Link.LiteralStringValue, resolver, nameTable);
				}
				// Children are built for every nested column, even when this header cell has no
				// link.
				result.Children = column.Columns.Select(x => GetHeaderLink(resolver, nameTable, expressionFunctions, gridResolver, data, x)).ToArray();
			}

			return result;
		}

		#region Resolve object values 
		/// <summary>
		/// Resolves an item into an object value
		/// </summary>
		/// <param name="expression">The exprsesion</param>
		/// <param name="defaultValue">The default value</param>
		/// <returns>The resolved object value</returns>
		public static object? GetExpressionAsObjectAtCreateTime(ReportExpression expression, object? defaultValue)
		{
			// Returns the boxed value of any of the four literal types without evaluation. Null,
			// formulas, bindings and other types return defaultValue. The boxed type matches the
			// literal type, which matters to callers that compare the results with Equals or group
			// on them.
			if (expression != null)
			{
				switch (expression.Type)
				{
					case ReportExpressionType.LiteralString:
						return expression.LiteralStringValue;
					case ReportExpressionType.LiteralDouble:
						return expression.LiteralDoubleValue;
					case ReportExpressionType.LiteralDateTime:
						return expression.LiteralDateTimeValue;
					case ReportExpressionType.LiteralInt32:
						return expression.LiteralInt32Value;
				}
				return defaultValue;
			}
			return defaultValue;
		}
		#endregion

		#region Series Points
		/// <summary>
		/// Gets the series points
		/// </summary>
		/// <param name="chartDefinition">The chart definition</param>
		/// <param name="chartResolver">The chart resolver</param>
		/// <param name="nameTable">The name table</param>
		/// <param name="childCanvasDataSource">(OPTIONAL) The child canvas data source</param>
		/// <param name="linkParams">The link params</param>
		/// <param name="expressionFunctions">The expression functions to use</param>
		/// <returns>The series points</returns>
		public static IList<SeriesData> GetSeriesData(ReportChart chartDefinition, IReportResolver chartResolver, ReportExpressionNameTable nameTable, IReportChildCanvasDataSource childCanvasDataSource, Dictionary<ReportChartSeries, Dictionary<ReportChartPoint, ReportLinkParams>> linkParams, IExpressionFunctions expressionFunctions)
		{
			List<SeriesData> seriesReferenceLines = new List<SeriesData>();
			foreach (ReportChartSeries series in chartDefinition.Series)
			{
				// Points for each series are computed in order by
				// ReportChartHelper.GetSeriesPoints. A trend series is given the points of the
				// series it follows, and its computed first values are then replaced by the
				// trailing average.
				bool updateTrend = false;
				if (ChartTypeSupportsTrendSeries(series.Type) && !string.IsNullOrEmpty(series.TrendForSeries))
				{
					// The first series whose raw title equals TrendForSeries is used. If none
					// matches, the series is computed from its own points with no averaging. A
					// matched trend series shares the same Points object rather than a copy.
					ReportChartSeries? trendedSeries = chartDefinition.Series
						.Where(x => GetSeriesTitle(x) == series.TrendForSeries)
						.FirstOrDefault();
					if (trendedSeries != null)
					{
						updateTrend = true;
						series.Points = trendedSeries.Points;
					}
				}
				SeriesData res = ReportChartHelper.GetSeriesPoints(chartDefinition, chartResolver, nameTable, childCanvasDataSource, series, expressionFunctions, linkParams);
				if (updateTrend)
				{
					// Each argument and value is read as a boxed literal. UpdateSeriesPoints
					// unboxes the first value, so every first value must be a literal double, or a
					// literal DateTime on a DateTime value scale.
					List<SeriesPoint> trendPoints = res.Points.Select(x => new SeriesPoint(GetExpressionAsObjectAtCreateTime(x.Argument, null), x.Values.Select(y => GetExpressionAsObjectAtCreateTime(y, null)).ToArray())).ToList();
					UpdateSeriesPoints(trendPoints, series);
					for (int i = 0; i < trendPoints.Count; i++)
					{
						// Only the first value of each computed point is overwritten, by index,
						// with the averaged value turned back into an expression.
						res.Points[i].Values[0] = ReportChartHelper.CreateReportExpressionFromObject(trendPoints[i].Values[0]);
					}
				}
				seriesReferenceLines.Add(res);
			}
			return seriesReferenceLines;
		}

		#endregion

		#region Evaluate Gauge Helpers

		/// <summary>
		/// Resolves the strips.
		/// </summary>
		/// <param name="gaugeDefinition">The gauge definition.</param>
		/// <param name="gaugeResolver">The gauge resolver.</param>
		/// <param name="nameTable">The name table.</param>
		/// <param name="expressionFunctions">The expression functions.</param>
		public static void EvaluateStrips(ReportGauge gaugeDefinition, IReportResolver gaugeResolver, ReportExpressionNameTable nameTable, IExpressionFunctions expressionFunctions)
		{
			// Ordinary strips are resolved first, so the benchmark strips appended next, which are
			// already literals, are not evaluated again.
			GetGaugeBandsToAdd(gaugeDefinition, gaugeResolver, nameTable, expressionFunctions);
			GetGaugeBenchmarkStripsToAdd(gaugeDefinition, gaugeResolver);
		}

		/// <summary>
		/// Resolves the regular strips
		/// </summary>
		/// <param name="gaugeDefinition">The gauge definition</param>
		/// <param name="gaugeResolver">The gauge resolver</param>
		/// <param name="nameTable">The name table</param>
		/// <param name="expressionFunctions">The expression functions</param>
		private static void GetGaugeBandsToAdd(ReportGauge gaugeDefinition, IReportResolver gaugeResolver, ReportExpressionNameTable nameTable, IExpressionFunctions expressionFunctions)
		{
			// A strip is rewritten only when both bounds evaluate to doubles; its color becomes
			// the evaluated number, or -1 when the color doesn't evaluate to a number. Unlike
			// chart strips, the bounds are neither reordered nor shifted. A strip whose bounds
			// have other types keeps its expressions.
			foreach (ReportGaugeOverlayStrip overlayStrip in gaugeDefinition.OverlayStrips)
			{
				ExpressionValue valueMinT = ReportChartHelper.GetExpressionValueAtBindTime(overlayStrip.ValueMin, gaugeResolver, nameTable, expressionFunctions);
				ExpressionValue valueMaxT = ReportChartHelper.GetExpressionValueAtBindTime(overlayStrip.ValueMax, gaugeResolver, nameTable, expressionFunctions);
				if (valueMinT.Type == ExpressionValueType.Double && valueMaxT.Type == ExpressionValueType.Double)
				{
					int stripValueArgbAsInt = -1;
					ExpressionValue stripValue = ReportChartHelper.GetExpressionValueAtBindTime(overlayStrip.Color, gaugeResolver, nameTable, expressionFunctions);
					if (stripValue.Type == ExpressionValueType.Double)
					{
						double? colorResolved = stripValue.AsNullableDouble();
						if (colorResolved != null)
						{
							// Convert.ToInt32 rounds the color to the nearest integer, with ties
							// to even.
							stripValueArgbAsInt = Convert.ToInt32(colorResolved);
						}
					}

					overlayStrip.ValueMin = ReportExpression.CreateLiteral((double)valueMinT.AsNullableDouble());
					overlayStrip.ValueMax = ReportExpression.CreateLiteral((double)valueMaxT.AsNullableDouble());
					overlayStrip.Color = ReportExpression.CreateLiteral(stripValueArgbAsInt);
				}
			}
		}

		/// <summary>
		/// Gets the benchmark strips to add to the gauge definition.
		/// </summary>
		/// <param name="gaugeDefinition">The gauge definition.</param>
		/// <param name="gaugeResolver">The gauge resolver.</param>
		private static void GetGaugeBenchmarkStripsToAdd(ReportGauge gaugeDefinition, IReportResolver gaugeResolver)
		{
			// Works like the chart version: CutOffCount + 1 contiguous bands from double.MinValue
			// to double.MaxValue, so cut-offs 10 and 20 give MinValue..10, 10..20 and
			// 20..MaxValue. Cut-offs are not shifted here. OverlayBenchmarkStrips is left as it
			// is, so each call appends the bands again.
			List<ReportGaugeOverlayStrip> benchmarkstrips = new List<ReportGaugeOverlayStrip>();

			for (int benchmarkStripIndex = 0; benchmarkStripIndex < gaugeDefinition.OverlayBenchmarkStrips.Length; benchmarkStripIndex++)
			{
				ReportGaugeOverlayBenchmarkStrip overlayBenchmarkStrip = gaugeDefinition.OverlayBenchmarkStrips[benchmarkStripIndex];
				if (overlayBenchmarkStrip.BenchmarkSet != FP.UnknownId)
				{
					Benchmark? benchmark = gaugeResolver.GetBestBenchmarkBySetId(
						overlayBenchmarkStrip.BenchmarkSet,
						null);

					// if we have a valid benchmark...
					if ((benchmark != null) && (benchmark.CutOffCount > 0))
					{
						double minValue = double.MinValue;
						for (int cutoffFieldIndex = 0; cutoffFieldIndex <= benchmark.CutOffCount; cutoffFieldIndex++)
						{
							double maxValue = 0.0;
							if (cutoffFieldIndex < benchmark.CutOffCount)
							{
								maxValue = benchmark.GetCutOffByIndex(cutoffFieldIndex);
							}
							else
							{
								maxValue = double.MaxValue;
							}

							// Create an overlay strip from the benchmark
							string? name = benchmark.GetCutOffFieldNameByIndex(cutoffFieldIndex);
							int colorArgb = benchmark.GetCutOffFieldBackColorByIndex(cutoffFieldIndex);

							// Each band carries its own literal color, name and bounds, taken from
							// the benchmark field at the same index.
							ReportGaugeOverlayStrip newStripFromBenchmark = new ReportGaugeOverlayStrip
							{
								Color = ReportExpression.CreateLiteral(colorArgb),
								Name = ReportExpression.CreateLiteral(name),
								ValueMin = ReportExpression.CreateLiteral(minValue),
								ValueMax = ReportExpression.CreateLiteral(maxValue)
							};

							benchmarkstrips.Add(newStripFromBenchmark);

							// Save
							minValue = maxValue;
						}
					}
				}
			}

			gaugeDefinition.OverlayStrips = gaugeDefinition.OverlayStrips
				.Concat(benchmarkstrips)
				.ToArray();
		}

		/// <summary>
		/// Resolves the gauge
		/// </summary>
		/// <param name="resolver">The resolver</param>
		/// <param name="nameTable">The name table</param>
		/// <param name="gaugeDefinition">The gauge</param>
		/// <param name="expressionFunctions">The expression functions</param>
		public static void EvaluateGauge(IReportResolver resolver, ReportExpressionNameTable nameTable, ReportGauge gaugeDefinition, IExpressionFunctions expressionFunctions)
		{
			// A gauge whose data source has a non-negative IndexInParent is resolved with that
			// child resolver; otherwise the caller's resolver is used. Only Radial, Arc and Linear
			// gauges are evaluated, and other types keep all their expressions, strips included.
			IReportResolver gaugeResolver;
			if ((gaugeDefinition.DataSource == null) || (gaugeDefinition.DataSource.IndexInParent < 0))
			{
				gaugeResolver = resolver;
			}
			else
			{
				gaugeResolver = resolver.GetChildResolver(gaugeDefinition.DataSource.IndexInParent);
			}

			if ((gaugeDefinition.Type == ReportGaugeType.Radial) ||
				(gaugeDefinition.Type == ReportGaugeType.Arc) ||
				(gaugeDefinition.Type == ReportGaugeType.Linear))
			{
				// Resolve values
				if (gaugeDefinition.Value != null)
				{
					// Each value and each range bound becomes a double literal only when it
					// evaluates to a double; any other result leaves the original expression.
					ExpressionValue value = ReportChartHelper.GetExpressionValueAtBindTime(gaugeDefinition.Value, gaugeResolver, nameTable, expressionFunctions);
					if (value.Type == ExpressionValueType.Double)
					{
						gaugeDefinition.Value = ReportExpression.CreateLiteral((double)value.AsNullableDouble());
					}
				}
				if (gaugeDefinition.Value2 != null)
				{
					ExpressionValue value = ReportChartHelper.GetExpressionValueAtBindTime(gaugeDefinition.Value2, gaugeResolver, nameTable, expressionFunctions);
					if (value.Type == ExpressionValueType.Double)
					{
						gaugeDefinition.Value2 = ReportExpression.CreateLiteral((double)value.AsNullableDouble());
					}
				}
				if (gaugeDefinition.Value3 != null)
				{
					ExpressionValue value = ReportChartHelper.GetExpressionValueAtBindTime(gaugeDefinition.Value3, gaugeResolver, nameTable, expressionFunctions);
					if (value.Type == ExpressionValueType.Double)
					{
						gaugeDefinition.Value3 = ReportExpression.CreateLiteral((double)value.AsNullableDouble());
					}
				}
				if (gaugeDefinition.Minimum != null)
				{
					ExpressionValue value = ReportChartHelper.GetExpressionValueAtBindTime(gaugeDefinition.Minimum, gaugeResolver, nameTable, expressionFunctions);
					if (value.Type == ExpressionValueType.Double)
					{
						gaugeDefinition.Minimum = ReportExpression.CreateLiteral((double)value.AsNullableDouble());
					}
				}
				if (gaugeDefinition.Maximum != null)
				{
					ExpressionValue value = ReportChartHelper.GetExpressionValueAtBindTime(gaugeDefinition.Maximum, gaugeResolver, nameTable, expressionFunctions);
					if (value.Type == ExpressionValueType.Double)
					{
						gaugeDefinition.Maximum = ReportExpression.CreateLiteral((double)value.AsNullableDouble());
					}
				}

				// Strips are evaluated after the values, using the same gauge resolver.
				EvaluateStrips(gaugeDefinition, gaugeResolver, nameTable, expressionFunctions);
			}
		}

		/// <summary>
		/// Bind a color from the various sources available
		/// </summary>
		/// <param name="benchmarkColor">A color from a benchmark</param>
		/// <param name="colorArgb">A default color in argb notation</param>
		/// <param name="colorExpression">A color expression</param>
		/// <param name="nameTable">The name table</param>
		/// <returns></returns>
		public static int? BindColor(int? benchmarkColor, int colorArgb, Expression colorExpression, IExpressionNameTable nameTable)
		{
			// A benchmark color whose GetAlpha is above zero takes priority. Otherwise the result
			// starts as colorArgb and is replaced by the expression's numeric result when there is
			// one. A color whose GetAlpha is zero is returned as Transparent.
			int? color = null;
			if (benchmarkColor != null && ReportControlAdapter.GetAlpha((int)benchmarkColor) > 0)
			{
				color = benchmarkColor;
			}
			else
			{
				color = colorArgb;
				if (colorExpression != null)
				{
					ExpressionValue valueT = ExpressionValue.Null;
					// Any exception from evaluation is swallowed and leaves the Null value, so the
					// default color stays. Convert.ToInt32 below is outside the try and throws
					// OverflowException for a number beyond the Int32 range.
					try
					{
						valueT = colorExpression.Evaluate(nameTable);
					}
					catch (Exception)
					{
					}
					double? valueN = valueT.AsNullableDouble();
					if (valueN != null)
					{
						color = Convert.ToInt32(valueN);
					}
				}
			}
			// color can't be null here, because both branches assign it. A benchmark color reaches
			// this check only with a positive alpha, so the check affects the default color or the
			// expression result.
			if (color != null && ReportControlAdapter.GetAlpha((int)color) == 0)
			{
				color = ReportControl_SharedHelper.Transparent;
			}
			return color;
		}
		#endregion

		/// <summary>
		/// These are colors as signed 32-bit ARGB integers, the form BindColor works with.
		/// Transparent is the value that BindColor returns for any color whose GetAlpha is zero.
		/// </summary>
		public const int Black = -16777216;
		public const int Transparent = 16777215;
		public const int Green = -16744448;

		/// <summary>
		/// One image found by EvaluateGrid: the stored file id read from a record value, and the
		/// URL the URL resolver returned for it. The defaults are FP.UnknownId and an empty path.
		/// </summary>
		public class StoredFileIdToImageItem
		{
			public int StoredFileId { get; set; } = FP.UnknownId;
			public string Path { get; set; } = string.Empty;
		}

		public class EvaluateGridResult
		{
			/// <summary>
			/// The defaults are empty, so a grid without columns returns no links and no header
			/// links, and a grid without a URL resolver returns no images. Links is indexed first
			/// by included record and then by leaf column.
			/// </summary>
			public List<StoredFileIdToImageItem> Images { get; set; } = new List<StoredFileIdToImageItem>();
			public ReportLinkParams[][] Links { get; set; } = new ReportLinkParams[0][];
			public DataGridHeaderLink[] HeaderLinks { get; set; } = new DataGridHeaderLink[0];
		}

		/// <summary>
		/// Mirrors the column tree: Value holds the header cell's link parameters or null, and
		/// Children holds one entry per nested column.
		/// </summary>
		public class DataGridHeaderLink
		{
			public ReportLinkParams? Value { get; set; }
			public DataGridHeaderLink[] Children { get; set; } = new DataGridHeaderLink[0];
		}
	} // class
} // namespace
