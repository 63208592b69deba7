/*
 * Builds the concrete data a chart draws (series points, overlay strips, axis labels) by
 * evaluating report expressions through an IReportResolver and expanding "template" series,
 * points, strips and axis items into one copy per data item or per group header. An element counts
 * as a template when it carries a ControlReference expression or an IsTemplate flag. For each
 * template a child canvas data source supplies a resolver and an item range. The resolver's
 * ItemIndex is moved to each chosen item, and that item's values are resolved into a name table.
 * The prototype's ControlReference expressions are then swapped for literals from that table.
 * Routines that move a resolver's ItemIndex save it first and restore it before returning.
 */
#region Using

using System;
using System.Linq;
using System.Collections.Generic;
using DalneTor.Core;
using FenlaNor.AMS.Reporting;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Expressions;

#endregion

namespace FenlaNor.AMS.ReportEngine
{
    /// <summary>
    /// Keeps no state of its own, but several methods change the objects passed in: resolver
    /// ItemIndex temporarily, axis.AxisRangeItems and benchmark-coloured point Color/ForeColor
    /// permanently.
    /// </summary>
    public static class ReportChartHelper
	{
        #region Private Methods

		/// <summary>
		/// A point is expanded per data item when its annotation, argument or any value expression
		/// is a ControlReference, or when IsTemplate is set; otherwise it is used as written.
		/// </summary>
		private static bool PointIsFromTemplate(ReportChartPoint seriesPoint)
		{
			return PointExpressionHasControlNameReference(seriesPoint.Annotation) ||
                   PointExpressionHasControlNameReference(seriesPoint.Argument) ||
                   Array.Exists(seriesPoint.Values, PointExpressionHasControlNameReference) ||
                   seriesPoint.IsTemplate;
		}

        #endregion

		#region Public Methods

        /// <summary>
        /// Literal strings and doubles are wrapped directly without touching the resolver. Every
        /// other expression type, including Int32 and DateTime literals, goes through
        /// ReportExpressionDB.ResolveValue with no name-table mode and an unknown benchmark id.
        /// </summary>
        public static ExpressionValue GetExpressionValueAtBindTime(
            ReportExpression expression,
            IReportResolver resolver,
            ReportExpressionNameTable nameTable,
            IExpressionFunctions externalFunctions)
        {
            switch (expression.Type)
            {
                case ReportExpressionType.LiteralString:
                    return ExpressionValue.Create(expression.LiteralStringValue);

                case ReportExpressionType.LiteralDouble:
                    return ExpressionValue.Create(expression.LiteralDoubleValue);

                default:
                    object valueObject;
                    ReportBenchmarkInfo benchmark;
                    ReportResolverValueType type = ReportExpressionDB.ResolveValue(
                        expression,
                        resolver,
                        externalFunctions,
                        nameTable,
                        null,
                        ReportExpressionNameTableMode.None,
                        out valueObject,
                        FP.UnknownId,
                        out benchmark);

                    // The reported type decides the cast and the ExpressionValue kind; a resolved
                    // type outside Int32, Double, String and DateTime yields ExpressionValue.Null
                    // rather than failing.
                    switch (type)
                    {
                        case ReportResolverValueType.Int32:
                            return ExpressionValue.Create((int)valueObject);

                        case ReportResolverValueType.Double:
                            return ExpressionValue.Create((double)valueObject);

                        case ReportResolverValueType.String:
                            return ExpressionValue.Create((string)valueObject);

                        case ReportResolverValueType.DateTime:
                            return ExpressionValue.Create((DateTime)valueObject);

                        default:
                            return ExpressionValue.Null;
                    }
            }
        }

		/// <summary>
		/// Returns the series fill colour as an int, or -1 when FillColor1 is null, is of an
		/// unhandled type, is an empty formula, or is a formula whose value is not a non-null
		/// Double.
		/// </summary>
		public static int GetSeriesColor(
            ReportExpressionNameTable nameTable,
			ReportChartSeries series,
			IReportResolver chartResolver,
            IExpressionFunctions externalFunctions)
		{
			int backColor = -1;
			if (series.FillColor1 != null)
			{
				if (series.FillColor1.Type == ReportExpressionType.LiteralInt32)
				{
					backColor = series.FillColor1.LiteralInt32Value;
				}
				else if (series.FillColor1.Type == ReportExpressionType.LiteralDouble)
				{
					// Convert.ToInt32 rounds half to even, so 2.5 gives 2 and 3.5 gives 4; a value
					// outside the int range throws OverflowException.
					backColor = Convert.ToInt32(series.FillColor1.LiteralDoubleValue);
				}
				else if (series.FillColor1.Type == ReportExpressionType.Formula &&
					!string.IsNullOrEmpty(series.FillColor1.FormulaString))
				{
                    // The formula is evaluated at bind time against the chart resolver; only a
                    // Double result is accepted, so a formula yielding a string or date leaves the
                    // colour at -1.
                    ExpressionValue value = GetExpressionValueAtBindTime(series.FillColor1,
                                                                         chartResolver,
                                                                         nameTable,
                                                                         externalFunctions);
                    if (value.Type == ExpressionValueType.Double)
					{
                        if (value.AsNullableDouble() != null)
						{
                            backColor = Convert.ToInt32(value.AsNullableDouble().Value);
						}
					}
				}
			}

			return backColor;
		}

		/// <summary>
		/// Only the title expression and the IsTemplate flag are inspected, unlike points, where
		/// annotation, argument and values are all checked.
		/// </summary>
		public static bool SeriesIsFromTemplate(ReportChartSeries series)
		{
            return PointExpressionHasControlNameReference(series.Title.Expression) ||
                   series.IsTemplate;
		}

		#region Databinding - AX Compat - 26 - Pending

        /// <summary>
        /// Walks every item of the resolver in order and returns the item indexes at which the
        /// group header canvas called name starts. Only group-by breakdowns that own a header or
        /// footer canvas take part, in breakdown order, outer to inner. For each item the key
        /// fields of those breakdowns are read and compared with the previous item. The outermost
        /// changed breakdown fires its header and every header nested below it. The resolver's
        /// ItemIndex is restored at the end.
        /// </summary>
        public static IList<int> GetItemIndexesWithGroupHeaderCanvas(
            ReportDefinition definition,
            IReportResolver resolver,
            String name)
        {
            int itemIndexSaved = resolver.ItemIndex;

            List<int> retList = new List<int>();

            int templateItemCount = resolver.ItemCount;

            // Empty arrays make every loop below a no-op when there is no data source or no
            // breakdowns, so the result is then an empty list.
            ReportBreakdown[] breakdowns = new ReportBreakdown[0];
            int[] groupByBks = new int[0];
            ReportCanvas[] headerArr = new ReportCanvas[0];
            ReportCanvas[] footerArr = new ReportCanvas[0];

            if (definition.DataSource != null &&
                definition.DataSource.Breakdowns != null)
            {
                breakdowns = definition.DataSource.Breakdowns;
                // groupByBks is sized for all breakdowns, but only its first groupByBkCount
                // entries are filled; headerArr and footerArr stay indexed by breakdown position.
                groupByBks = new int[breakdowns.Length];
                headerArr = new ReportCanvas[breakdowns.Length];
                footerArr = new ReportCanvas[breakdowns.Length];
            }

            int groupByBkCount = 0;
            for (int i = 0; i < breakdowns.Length; ++i)
            {
                ReportBreakdown bk = breakdowns[i];

                // Make sure that 
                // 1) this breakdown is group by key
                // 2) there is group header or group footer canvas for this breakdown
                if (bk.GroupBy)
                {
                    string headerCanvasName =
                        ReportDefinition.GetGroupHeaderOrFooterCanvasName(
                            true,
                            bk.Type);
                    headerArr[i] = definition.GetCanvasByName(headerCanvasName);

                    string footerCanvasName =
                        ReportDefinition.GetGroupHeaderOrFooterCanvasName(
                            false,
                            bk.Type);
                    footerArr[i] = definition.GetCanvasByName(footerCanvasName);

                    // A footer alone is enough to make a breakdown take part, yet only header
                    // canvases are ever matched against name below.
                    if (headerArr[i] != null ||
                        footerArr[i] != null)
                    {
                        groupByBks[groupByBkCount] = i;
                        groupByBkCount++;
                    }
                }
            }

            // Item 0 is selected so the initial key read and the first-item header check see the
            // first row; this happens even when ItemCount is 0.
            resolver.ItemIndex = 0;

            // Per participating breakdown: its key field names, the current item's key values, and
            // the previous item's key values, all indexed by group-by position.
            string[][] keyFieldsArr = new string[groupByBkCount][];
            int[][] keyFieldValArr = new int[groupByBkCount][];
            int[][] lastkeyFieldValArr = new int[groupByBkCount][];

            for (int j = 0; j < groupByBkCount; ++j)
            {
                int bkPosition = groupByBks[j];
                keyFieldsArr[j] =
                    ReportBreakdown.GetKeyFieldsFromBreakdownType(
                        breakdowns[bkPosition].Type);
                keyFieldValArr[j] = new int[keyFieldsArr[j].Length];
                lastkeyFieldValArr[j] = new int[keyFieldsArr[j].Length];
            }

            // initialize the key field value (the first value)
            for (int groupByPosition = 0; groupByPosition < groupByBkCount; ++groupByPosition)
            {
                for (int i = 0; i < keyFieldsArr[groupByPosition].Length; ++i)
                {
                    string keyField = keyFieldsArr[groupByPosition][i];
                    object itemObj;
                    ReportBenchmarkInfo benchmarkInfo;
                    // A key whose value does not resolve as Int32 is stored as -1, so two items
                    // with non-integer keys compare as equal and never start a new group.
                    int fieldValue =
                        (resolver.ResolveValue(keyField,
                                               keyField,
                                               out itemObj,
                                               FP.UnknownId,
                                               out benchmarkInfo,
                                               (ReportAggregateFunction)(-1),
                                               0) == ReportResolverValueType.Int32) ?
                        (int)itemObj : -1;

                    keyFieldValArr[groupByPosition][i] = fieldValue;
                }
            }

            // see if the first iem is has group header
            for (int groupByPosition = 0; groupByPosition < groupByBkCount; ++groupByPosition)
            {
                int i = groupByBks[groupByPosition];
                ReportCanvas canvas = headerArr[i];
                if (canvas != null &&
                    canvas.Name == name)
                {
                    retList.Add(resolver.ItemIndex);
                }
            }

            // Seeding the previous keys with the first item's keys means the main loop sees no
            // change at item 0 and does not add index 0 a second time.
            for (int groupByPosition = 0; groupByPosition < groupByBkCount; ++groupByPosition)
            {
                Array.Copy(keyFieldValArr[groupByPosition],
                           lastkeyFieldValArr[groupByPosition],
                           keyFieldsArr[groupByPosition].Length);
            }

            for (int itemIndex = 0; itemIndex < templateItemCount; ++itemIndex)
            {
                // ItemIndex is moved to the item only while its key values are read, then put
                // back; it is set to the item again before the header check below.
                int itemIndexBeforeAssign = resolver.ItemIndex;
                resolver.ItemIndex = itemIndex;

                // be able to know the value later
                // in this loop, the logic is
                // new board is started if the previous one is different from the current one
                for (int groupByPosition = 0; groupByPosition < groupByBkCount; ++groupByPosition)
                {
                    for (int i = 0; i < keyFieldsArr[groupByPosition].Length; ++i)
                    {
                        string keyField = keyFieldsArr[groupByPosition][i];
                        object itemObj;
                        ReportBenchmarkInfo benchmarkInfo;
                        int fieldValue =
                            (resolver.ResolveValue(keyField,
                                                   keyField,
                                                   out itemObj,
                                                   FP.UnknownId,
                                                   out benchmarkInfo,
                                                   (ReportAggregateFunction)(-1),
                                                   0) == ReportResolverValueType.Int32) ?
                            (int)itemObj : -1;

                        keyFieldValArr[groupByPosition][i] = fieldValue;
                    }
                }
                resolver.ItemIndex = itemIndexBeforeAssign;

                // Ends as the first group-by position whose keys differ from the previous item, or
                // groupByBkCount when nothing changed. Example with zone then book: (z1,b1) then
                // (z1,b2) stops at 1; (z1,b2) then (z2,b1) stops at 0.
                int earliestChangedGroupByPosition = 0;
                for (; earliestChangedGroupByPosition < groupByBkCount; ++earliestChangedGroupByPosition)
                {
                    bool fieldChanged = false;
                    for (int i = 0; i < keyFieldsArr[earliestChangedGroupByPosition].Length; ++i)
                    {
                        if (keyFieldValArr[earliestChangedGroupByPosition][i] !=
                            lastkeyFieldValArr[earliestChangedGroupByPosition][i])
                        {
                            fieldChanged = true;
                            break;
                        }
                    }

                    if (fieldChanged == true)
                    {
                        break;
                    }
                }

                resolver.ItemIndex = itemIndex;

                // e.g.
                // zone1  book1  item1
                // zone1  book1  item2
                // zone1  book2  item1
                // zone1  book3  item1
                // zone2  book1  item1
                //
                // key field header orders should be as below,
                // zone1
                // zone1, book1
                // item1
                // item2
                // zone1, book2
                // item1
                // zone1, book3
                // item1
                // zone2
                // zone2, book1
                // item1
                for (int groupByPosition = earliestChangedGroupByPosition;
                    groupByPosition < groupByBkCount; ++groupByPosition)
                {
                    // groupByBks maps the group-by position back to the breakdown index that
                    // headerArr uses. With rows (z1,b1),(z1,b1),(z1,b2),(z2,b1), the book header
                    // yields [0,2,3] and the zone header yields [0,3].
                    int i = groupByBks[groupByPosition];
                    ReportCanvas canvas = headerArr[i];
                    if (canvas != null &&
                        canvas.Name == name)
                    {
                        retList.Add(resolver.ItemIndex);
                    }
                }

                // The current keys become the previous keys for the next item's comparison.
                for (int groupByPosition = 0; groupByPosition < groupByBkCount; ++groupByPosition)
                {
                    Array.Copy(keyFieldValArr[groupByPosition],
                               lastkeyFieldValArr[groupByPosition],
                               keyFieldsArr[groupByPosition].Length);
                }
            }

            // The caller's item position is restored, so the scan has no lasting effect on the
            // resolver.
            resolver.ItemIndex = itemIndexSaved;
            return retList;
        }

        #endregion

		/// <summary>
		/// No evaluation happens here: only a LiteralInt32 yields its value; double, string,
		/// formula and other types all return defaultValue.
		/// </summary>
		public static int? GetExpressionAsIntegerAtCreateTime(
            ReportExpression expression,
            int? defaultValue)
		{
			if (expression.Type == ReportExpressionType.LiteralInt32)
			{
				return expression.LiteralInt32Value;
			}
			else
			{
				return defaultValue;
			}
		}

        /// <summary>
        /// Returns a literal's value boxed as string, double, DateTime or int without evaluating
        /// anything; formulas, control references and other types return defaultValue.
        /// </summary>
        public static object GetExpressionAsObjectAtCreateTime(
            ReportExpression expression,
            object defaultValue)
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

                default:
                    return defaultValue;
            }
        }

        /// <summary>
        /// Produces a clone of the series whose Points is the expanded list, plus a LinkParams
        /// array aligned index for index with those points. A non-template point, or any point when
        /// there is no child data source, is kept as the same object with an empty
        /// ReportLinkParams. A template point is replaced by one generated point per selected item
        /// in [itemIndexLo, itemIndexHi]. Order follows series.Points, and generated points take
        /// the slot of their prototype.
        /// </summary>
        public static SeriesPointData GetSeriesPointsDirect(
			ReportChartSeries series, 
			IReportChildCanvasDataSource childCanvasDataSource, 
            int itemIndexLo,
            int itemIndexHi,
            ReportDefinition reportDefinition, 
			ReportExpressionNameTable nameTable,
            IExpressionFunctions expressionFunctions,
            IReportResolver reportResolver)
		{
			ReportChartPoint[] points;
			ReportLinkParams[] lparams;
			List<ReportChartPoint> rvPointList = new List<ReportChartPoint>();
			List<ReportLinkParams> rvLinkParamsList = new List<ReportLinkParams>();

			foreach (var seriesPoint in series.Points)
			{
                if (childCanvasDataSource == null ||
					!PointIsFromTemplate(seriesPoint))
				{
                    bool valueSet;
                    // Benchmark colours are written onto seriesPoint itself, the object held in
                    // series.Points, not onto a copy.
                    ResolvePointBenchmarkColors(series.BenchmarkSet,
                                                seriesPoint,
                                                reportResolver,
                                                out valueSet,
                                                nameTable,
                                                expressionFunctions);

					rvPointList.Add(seriesPoint);
					rvLinkParamsList.Add(new ReportLinkParams()); // no link params, use all default values

					continue;
				}

                // Each template point does its own child-canvas preparation and item selection, so
                // two template points in one series each trigger a separate PrepareChildCanvasData
                // call.
                GetTemplatedPointsAndLinkParams(series,
                                                childCanvasDataSource,
                                                itemIndexLo,
                                                itemIndexHi,
                                                reportDefinition,
                                                nameTable,
                                                out points,
                                                out lparams,
                                                seriesPoint,
                                                reportResolver,
                                                expressionFunctions);

				rvPointList.AddRange(points);
				rvLinkParamsList.AddRange(lparams);
			}

			points = rvPointList.ToArray();
			lparams = rvLinkParamsList.ToArray();

			// Only the clone gets the new Points array; the series passed in keeps its own Points
			// property.
			var clonedSeries = series.Clone();
			clonedSeries.Points = points;

			return new SeriesPointData {Series = clonedSeries, LinkParams = lparams};
		}

		/// <summary>
		/// Expands one template point into one point per selected item of the child canvas, filling
		/// the out arrays in item order. The point's own TemplateBreakdownType wins when the point
		/// is flagged IsTemplate; otherwise the series' type is used. With no breakdown every index
		/// from itemIndexLo to itemIndexHi is used (lo=2, hi=5 gives 2,3,4,5; hi below lo gives
		/// none). With a breakdown only group-header start indexes inside that range are used.
		/// </summary>
		private static void GetTemplatedPointsAndLinkParams(
			ReportChartSeries series, 
			IReportChildCanvasDataSource childCanvasDataSource, 
            int itemIndexLo,
			int itemIndexHi,
            ReportDefinition reportDefinition, 
			ReportExpressionNameTable nameTable,
			out ReportChartPoint[] points, 
			out ReportLinkParams[] linkParams,
            ReportChartPoint point,
            IReportResolver reportResolver,
            IExpressionFunctions expressionFunctions)
		{
			ReportCanvasType canvasType = ReportCanvasType.Detail;
			string groupHeaderName = "Detail";
			ReportBreakdownType templateBreakdownType =
				point.IsTemplate ? point.TemplateBreakdownType : series.TemplateBreakdownType;

			if (templateBreakdownType != ReportBreakdownType.None_)
			{
				// DefaultCount_ is the canvas type this file pairs with a group header name; the
				// header name is derived from the breakdown type.
				canvasType = ReportCanvasType.DefaultCount_;
				groupHeaderName =
					ReportDefinition.GetGroupHeaderOrFooterCanvasName(true, templateBreakdownType);
			}

			// The returned resolver addresses the child canvas items; every index selected below
			// is an ItemIndex in that resolver.
			var retData = childCanvasDataSource.PrepareChildCanvasData(canvasType, groupHeaderName);
			var retResolver = retData.Resolver;

			List<int> itemIndexList = new List<int>();
			switch (canvasType)
			{
				case ReportCanvasType.Detail:
					int itemIndexRange = itemIndexHi - itemIndexLo + 1;
					for (int i = 0; i < itemIndexRange; ++i)
					{
						itemIndexList.Add(itemIndexLo + i);
					}
					break;

				case ReportCanvasType.DefaultCount_:
                    // The header search scans all items of the child resolver; the range filter is
                    // applied only afterwards.
                    var indexes = GetItemIndexesWithGroupHeaderCanvas(reportDefinition, retResolver, groupHeaderName);
                    foreach (int index in indexes)
					{
						if (index >= itemIndexLo && index <= itemIndexHi)
						{
							itemIndexList.Add(index);
						}
					}

					break;

				default:
					// Only Detail and DefaultCount_ are assigned above, so this branch guards
					// against future changes to that choice.
					throw new NotSupportedException("Unsupported canvas type = " + canvasType);
			}

			points = new ReportChartPoint[itemIndexList.Count];
			linkParams = new ReportLinkParams[itemIndexList.Count];
			var itemIndexSaved = retResolver.ItemIndex;

			for (int i = 0; i < itemIndexList.Count; ++i)
			{
				retResolver.ItemIndex = itemIndexList[i];
				// ResolveCurrentItemValues reads the item selected just above, so ItemIndex must
				// be set before this call.
				var singleItemNameTable = retData.ResolveCurrentItemValues();

				// Without a LinkedControl the slot in linkParams stays null rather than holding an
				// empty ReportLinkParams.
				if (!string.IsNullOrEmpty(point.LinkedControl))
				{
					linkParams[i] = retData.ResolveCurrentItemLinkParams(
						point.LinkedControl,
						retResolver,
						nameTable);
				}

                // Each generated point also gets benchmark colours from the outer report resolver,
                // not from the child resolver.
                points[i] = CreatePointFromPrototype(point, singleItemNameTable, series, reportResolver, nameTable, expressionFunctions);
			}

			retResolver.ItemIndex = itemIndexSaved;
		}

		/// <summary>
		/// Expands template overlay strips the same way template points are expanded: one copy per
		/// detail item in range, or per group-header start in range. A strip is kept as the same
		/// object when it is not IsTemplate or when there is no child data source. Output order
		/// follows chart.OverlayStrips, with expanded copies in item order.
		/// </summary>
		public static List<ReportChartOverlayStrip> GetStrips(
			ReportChart chart,
			IReportChildCanvasDataSource childCanvasDataSource,
			ReportDefinition definition,
            int itemIndexLo,
            int itemIndexHi,
            IExpressionFunctions expressionFunctions)
		{
			var stripList = new List<ReportChartOverlayStrip>();
			foreach (var strip in chart.OverlayStrips)
			{
                if (strip.IsTemplate &&
					childCanvasDataSource != null)
				{
					var canvasType = ReportCanvasType.Detail;
					var groupHeaderName = "Detail";

					if (strip.TemplateBreakdownType != ReportBreakdownType.None_)
					{
						canvasType = ReportCanvasType.DefaultCount_;
						groupHeaderName =
							ReportDefinition.GetGroupHeaderOrFooterCanvasName(true, strip.TemplateBreakdownType);
					}

					var retData =
						childCanvasDataSource.PrepareChildCanvasData(canvasType, groupHeaderName);
					var retResolver = retData.Resolver;

					var itemIndexList = new List<int>();
					switch (canvasType)
					{
						case ReportCanvasType.Detail:
							int itemIndexRange = itemIndexHi - itemIndexLo + 1;
							for (int i = 0; i < itemIndexRange; ++i)
							{
								itemIndexList.Add(itemIndexLo + i);
							}
							break;

						case ReportCanvasType.DefaultCount_:
							foreach (int index in GetItemIndexesWithGroupHeaderCanvas(definition, retResolver, groupHeaderName))
							{
								if (index >= itemIndexLo && index <= itemIndexHi)
								{
									itemIndexList.Add(index);
								}
							}

							break;

						default:
							throw new NotSupportedException(
								"Unsupported canvas type = " + canvasType);
					}

					var stripArrayFromTemplate = new ReportChartOverlayStrip[itemIndexList.Count];

					var itemIndexSaved = retResolver.ItemIndex;
					for (int i = 0; i < itemIndexList.Count; ++i)
					{
						retResolver.ItemIndex = itemIndexList[i];
						var singleItemNameTable = retData.ResolveCurrentItemValues();

						// The copy has Name, ValueMin, ValueMax and Color substituted from the
						// current item; unresolved references become the formula NULL.
						stripArrayFromTemplate[i] = CreateStripFromPrototype(strip, singleItemNameTable);
					}
					retResolver.ItemIndex = itemIndexSaved;

					stripList.AddRange(stripArrayFromTemplate);
				}
                else
                {
                    stripList.Add(strip);
                }
			}
			return stripList;
		}
        /// <summary>
        /// Returns one SeriesPointData per non-template series, and one per selected item for a
        /// template series. Template series read their item range from the child canvas data
        /// itself, not from a caller-supplied range. Each copy then owns the items from its start
        /// index up to just before the next copy's start, and the last one runs to ItemIndexHi.
        /// Example: starts [0,3,7] with ItemIndexHi 9 give slices 0–2, 3–6 and 7–9, within which
        /// GetSeriesPointsDirect expands template points.
        /// </summary>
        public static List<SeriesPointData> GetSeriesPointData(
            ReportChart chart,
            IReportChildCanvasDataSource childCanvasDataSource,
            ReportDefinition definition,
            ReportExpressionNameTable nameTable,
            IExpressionFunctions expressionFunctions,
            IReportResolver reportResolver)
        {
            var dataList = new List<SeriesPointData>();
            foreach (var series in chart.Series)
            {
                if (SeriesIsFromTemplate(series) &&
                    childCanvasDataSource != null)
                {
                    var canvasType = ReportCanvasType.Detail;
                    var groupHeaderName = "Detail";

                    if (series.TemplateBreakdownType != ReportBreakdownType.None_)
                    {
                        canvasType = ReportCanvasType.DefaultCount_;
                        groupHeaderName =
                            ReportDefinition.GetGroupHeaderOrFooterCanvasName(true, series.TemplateBreakdownType);
                    }

                    var retData = childCanvasDataSource.PrepareChildCanvasData(canvasType, groupHeaderName);
                    var retResolver = retData.Resolver;

                    var itemIndexList = new List<int>();
                    // Unlike the strip and point versions there is no default branch, so any other
                    // canvas type would simply produce no copies.
                    switch (canvasType)
                    {
                        case ReportCanvasType.Detail:
                            int itemIndexLo = retData.ItemIndexLo;
                            int itemIndexHi = retData.ItemIndexHi;
                            int itemIndexRange = itemIndexHi - itemIndexLo + 1;
                            for (int i = 0; i < itemIndexRange; ++i)
                            {
                                itemIndexList.Add(itemIndexLo + i);
                            }
                            break;

                        case ReportCanvasType.DefaultCount_:
                            foreach (int index in GetItemIndexesWithGroupHeaderCanvas(definition, retResolver, groupHeaderName))
                            {
                                if (index >= retData.ItemIndexLo && index <= retData.ItemIndexHi)
                                {
                                    itemIndexList.Add(index);
                                }
                            }

                            break;
                    }

                    var seriesArrayFromTemplate = new SeriesPointData[itemIndexList.Count];

                    var itemIndexSaved = retResolver.ItemIndex;
                    for (int i = 0; i < itemIndexList.Count; ++i)
                    {
                        retResolver.ItemIndex = itemIndexList[i];
                        var singleItemNameTable = retData.ResolveCurrentItemValues();

                        // The copy has its title, fill colour, stack, visibility, legend flag and
                        // line thickness substituted from this item's values.
                        var seriesFromPrototype = CreateSeriesFromPrototype(series, singleItemNameTable);
                        int itemIndex1 = itemIndexList[i];
                        int itemIndex2;
                        if ((i + 1) < itemIndexList.Count)
                        {
                            // One less than the next start keeps neighbouring slices from
                            // overlapping.
                            itemIndex2 = itemIndexList[i + 1] - 1;
                        }
                        else
                        {
                            itemIndex2 = retData.ItemIndexHi;
                        }
                        var seriesData = GetSeriesPointsDirect(seriesFromPrototype,
                                                               childCanvasDataSource,
                                                               itemIndex1,
                                                               itemIndex2,
                                                               definition,
                                                               nameTable,
                                                               expressionFunctions,
                                                               reportResolver);
                        seriesArrayFromTemplate[i] = seriesData;
                    }
                    retResolver.ItemIndex = itemIndexSaved;

                    dataList.AddRange(seriesArrayFromTemplate);
                }
                else
                {
                    // With no child data source the range stays 0..0; GetSeriesPointsDirect then
                    // keeps every point as written, so the range is not used.
                    int itemIndexLo = 0;
                    int itemIndexHi = 0;
                    if (childCanvasDataSource != null)
                    {
                        // The detail canvas is requested with an empty name, and only its item
                        // bounds are used.
                        var childCanvasData =
                            childCanvasDataSource.PrepareChildCanvasData(ReportCanvasType.Detail, "");
                        itemIndexLo = childCanvasData.ItemIndexLo;
                        itemIndexHi = childCanvasData.ItemIndexHi;
                    }

                    var seriesData = GetSeriesPointsDirect(series,
                                                           childCanvasDataSource,
                                                           itemIndexLo,
                                                           itemIndexHi,
                                                           definition,
                                                           nameTable,
                                                           expressionFunctions,
                                                           reportResolver);
                    dataList.Add(seriesData);
                }
            }

            return dataList;
        }

		/// <summary>
		/// True only for a non-null expression whose type is ControlReference; null counts as no
		/// reference.
		/// </summary>
		private static bool PointExpressionHasControlNameReference(ReportExpression expression)
		{
            return expression != null && expression.Type == ReportExpressionType.ControlReference;
		}

		/// <summary>
		/// Turns a resolved value into a literal expression: boxed double, int, DateTime and string
		/// map to matching literals. null and any other runtime type, for example a boxed float or
		/// long, since "is" matches exact value types, yield a default-constructed
		/// ReportExpression.
		/// </summary>
		public static ReportExpression CreateReportExpressionFromObject(object value)
		{
			ReportExpression expression;

			if (value is double)
			{
				double doubleValue = (double)value;
				expression = ReportExpression.CreateLiteral(doubleValue);
			}
			else if (value is int)
			{
				int intValue = (int)value;
				expression = ReportExpression.CreateLiteral(intValue);
			}
			else if (value is DateTime)
			{
				DateTime datetimeValue = (DateTime)value;
				expression = ReportExpression.CreateLiteral(datetimeValue);
			}
			else
			{
				string stringValue = value as string;
				if (stringValue != null)
				{
					expression = ReportExpression.CreateLiteral(stringValue);
				}
				else
				{
					expression = new ReportExpression();
				}
			}

			return expression;
		}

		/// <summary>
		/// Resolves one series into concrete points with link parameters. With no Value expression
		/// each static point is cloned and resolved against chartResolver, and a point that fails
		/// is dropped. With a Value expression one point is built per item: all items of the child
		/// resolver when the data source has a non-negative IndexInParent, otherwise just the chart
		/// resolver's current item. Resolved points are then recoloured when there is no benchmark
		/// set, and their values are shifted by the horizontal axis crossing.
		/// </summary>
		public static SeriesData GetSeriesPoints(
            ReportChart chartDefinition,
			IReportResolver chartResolver,
            ReportExpressionNameTable nameTable,
			IReportChildCanvasDataSource childCanvasDataSource,
			ReportChartSeries series,
			IExpressionFunctions expressionExtraFunctions,
            Dictionary<ReportChartSeries, Dictionary<ReportChartPoint, ReportLinkParams>> linkParams)
		{
			var retData = new SeriesData();
			retData.Points = new List<ReportChartPoint>();

			ReportChartPoint[] pointsPrototypes;

			ReportChartPoint[] points;
			ReportLinkParams[] lparams;
			int numPointsResolved = 0;

			IReportResolver innerResolver;

			int itemIndexLow;
			int itemIndexHigh;

            // A missing Value, DataSource or a negative IndexInParent all mean "no child rows":
            // the chart resolver is used for exactly its current item.
            if (series.Value == null ||
				series.Value.DataSource == null ||
                series.Value.DataSource.IndexInParent < 0)
            {
                innerResolver = chartResolver;

                itemIndexLow = innerResolver.ItemIndex;
                itemIndexHigh = itemIndexLow;
            }
            else
            {
                innerResolver = chartResolver.GetChildResolver(series.Value.DataSource.IndexInParent);

                itemIndexLow = 0;
                itemIndexHigh = innerResolver.ItemCount - 1;
            }

            // Range-style chart types carry two values per point and Gantt types four; every other
            // type uses only the first value.
            int pointCountPerSeriesPerItem;
            switch (series.Type)
            {
                case ReportChartType.GantRasterBand:
                case ReportChartType.RangeBar2D:
                case ReportChartType.BarBandRangeDashed:
                case ReportChartType.PointFromTo:
                    pointCountPerSeriesPerItem = 2;
                    break;
                case ReportChartType.Gantt2D:
                case ReportChartType.GantBarMilestone:
                    pointCountPerSeriesPerItem = 4;
                    break;
                default:
                    pointCountPerSeriesPerItem = 1;
                    break;
            }

            if (series.Value == null)
            {
                ReportChartSeries staticSeries = series;
                int pointCountPerSeriesPerDevice = staticSeries.Points.Length;
                points = new ReportChartPoint[pointCountPerSeriesPerDevice];
                lparams = new ReportLinkParams[pointCountPerSeriesPerDevice];

                List<ReportChartPoint> pointsResolved = new List<ReportChartPoint>();
                for (int i = 0; i < pointCountPerSeriesPerDevice; ++i)
                {
                    var singlePointResolved = staticSeries.Points[i];

                    var pointValue = singlePointResolved.Clone();
                    // The slot is taken before resolution; when resolution fails numPointsResolved
                    // is not advanced, so the next point overwrites this slot.
                    points[numPointsResolved] = pointValue;

                    // This default argument is replaced on success by the resolved argument, which
                    // is null when the prototype has no Argument expression.
                    pointValue.Argument = ReportExpression.CreateLiteral("Point" + (numPointsResolved + 1));
                    pointValue.Annotation = null;

                    if (!string.IsNullOrEmpty(singlePointResolved.LinkedControl))
                    {
                        pointValue.LinkedControl = singlePointResolved.LinkedControl;
                    }

                    ReportLinkParams singlePointLinkParams;
                    Dictionary<ReportChartPoint, ReportLinkParams> chartLinkParams;
                    // Link parameters are looked up by series and then by the original prototype
                    // point; a missing entry at either level leaves the slot null.
                    ReportLinkParams linkParam = linkParams.TryGetValue(series, out chartLinkParams) ?
                        (chartLinkParams.TryGetValue(singlePointResolved, out singlePointLinkParams) ?
                        singlePointLinkParams : null) :
                        null;

                    if (linkParam != null)
                    {
                        lparams[numPointsResolved] = linkParam;
                    }

                    ReportExpression newArgumentExpression = null;
                    // Math.Max guarantees at least pointCountPerSeriesPerItem slots, so the value
                    // loops below never index past the array.
                    ReportExpression[] newValueExpressionArray = new ReportExpression[Math.Max(pointCountPerSeriesPerDevice, pointCountPerSeriesPerItem)];
                    ReportExpression newColorExpression = null;
                    if (ResolvePoint(chartResolver,
                                     nameTable,
                                     singlePointResolved.Argument,
                                     singlePointResolved.Values[0],
                                     singlePointResolved.Color,
                                     ref newArgumentExpression,
                                     ref newValueExpressionArray[0],
                                     ref newColorExpression,
                                     expressionExtraFunctions))
                    {
                        // a point having a resolution failed will be ignored
                        for (int j = 1; j < pointCountPerSeriesPerItem; ++j)
                        {
                            // Extra values for range and Gantt types are resolved separately; a
                            // failure here does not drop the point and leaves that slot null.
                            ResolvePointValue(chartResolver,
                                              nameTable,
                                              singlePointResolved.Values[j],
                                              ref newValueExpressionArray[j],
                                              expressionExtraFunctions);
                        }

                        object valueObject;
                        ReportBenchmarkInfo benchmarkInfo;
                        // The annotation is evaluated regardless of its resolved type;
                        // CreateReportExpressionFromObject turns an unusable result into a default
                        // expression.
                        ReportExpressionDB.ResolveValue(singlePointResolved.Annotation,
                                                        chartResolver,
                                                        expressionExtraFunctions,
                                                        nameTable,
                                                        null,
                                                        ReportExpressionNameTableMode.None,
                                                        out valueObject,
                                                        FP.UnknownId,
                                                        out benchmarkInfo);

                        // pointsPrototypes keeps only successfully resolved originals, so index i
                        // lines up with points[i] in the colour pass below.
                        pointsResolved.Add(singlePointResolved);

                        pointValue.Argument = newArgumentExpression;
                        pointValue.Annotation = CreateReportExpressionFromObject(valueObject);
                        pointValue.Color = newColorExpression;

                        for (int j = 0; j < pointCountPerSeriesPerItem; ++j)
                        {
                            pointValue.Values[j] = newValueExpressionArray[j];
                        }

                        numPointsResolved++;
                    }
                }

                pointsPrototypes = pointsResolved.ToArray();
            }
            else
            {
                // One slot per item; for the current-item case low equals high, giving exactly
                // one.
                int resolveCount = (itemIndexHigh - itemIndexLow + 1);

                points = new ReportChartPoint[resolveCount];
                lparams = new ReportLinkParams[resolveCount];

                pointsPrototypes = series.Points;

                int itemIndexSaved = innerResolver.ItemIndex;
                for (int itemIndex = itemIndexLow; itemIndex <= itemIndexHigh; ++itemIndex)
                {
                    innerResolver.ItemIndex = itemIndex;
                    var pointValue = ReportChartPoint.CreateDefault();
                    points[numPointsResolved] = pointValue;
                    pointValue.Argument = ReportExpression.CreateLiteral("Point" + (numPointsResolved + 1));

                    ReportExpression newArgumentExpression = null;
                    // Only the first value slot is filled in this mode, so later slots stay null
                    // and the loop below skips them, keeping the defaults from CreateDefault.
                    ReportExpression[] newValueExpressionArray = new ReportExpression[Math.Max(resolveCount, pointCountPerSeriesPerItem)];
                    ReportExpression newColorExpression = null;
                    if (ResolvePoint(chartResolver,
                                     nameTable,
                                     series.Argument,
                                     series.Value,
                                     null,
                                     ref newArgumentExpression,
                                     ref newValueExpressionArray[0],
                                     ref newColorExpression,
                                     expressionExtraFunctions))
                    {
                        pointValue.Argument = newArgumentExpression;
                        pointValue.Color = newColorExpression;

                        for (int j = 0; j < pointCountPerSeriesPerItem; ++j)
                        {
                            if (newValueExpressionArray[j] != null)
                            {
                                pointValue.Values[j] = newValueExpressionArray[j];
                            }
                        }

                        numPointsResolved++;
                    }
                }
                // Restores the inner resolver so the caller's current item is unchanged.
                innerResolver.ItemIndex = itemIndexSaved;
            }

            List<ReportChartPoint> pointsAfterPostProcess = new List<ReportChartPoint>();
            // Only the first numPointsResolved slots hold points; later slots are unused leftovers
            // from failed resolutions.
            for (int i = 0; i < numPointsResolved; ++i)
            {
                // Every point of a series without a benchmark set gets this ForeColor literal.
                const int resolvedCoreColor = -1;

                ReportChartPoint pointValue = points[i];

                // Without a benchmark set any resolved colour is discarded and re-resolved from
                // the matching prototype; a prototype with no Color leaves the point with a null
                // Color.
                if (series.BenchmarkSet == FP.UnknownId)
                {
                    pointValue.Color = null;
                    ReportChartPoint prototypePoint = i < pointsPrototypes.Length ? pointsPrototypes[i] : null;
                    if (prototypePoint != null && prototypePoint.Color != null)
                    {
                        ReportExpression newArgumentExpression = null;
                        ReportExpression newValueExpression = null;
                        ReportExpression newColorExpression = null;
                        ResolvePoint(chartResolver,
                                     nameTable,
                                     prototypePoint.Argument,
                                     prototypePoint.Values[0],
                                     prototypePoint.Color,
                                     ref newArgumentExpression,
                                     ref newValueExpression,
                                     ref newColorExpression,
                                     expressionExtraFunctions);

                        pointValue.Color = newColorExpression;
                    }

                    pointValue.ForeColor = ReportExpression.CreateLiteral(resolvedCoreColor);
                }

                for (int j = 0; j < pointValue.Values.Length; ++j)
                {
                    // Numeric values are shifted by HorizontalAxisCrosses; other literal kinds are
                    // copied unchanged.
                    pointValue.Values[j] = GetValue(pointValue.Values[j], chartDefinition);
                }

                // Link parameters are keyed by the point object itself, so each point must be a
                // distinct instance.
                retData.PointLinkParams[pointValue] = lparams[i];
                pointsAfterPostProcess.Add(pointValue);
            }

            // When nothing resolved, Points stays the empty list created at the start rather than
            // null.
            if (pointsAfterPostProcess.Count > 0)
            {
                retData.Points = pointsAfterPostProcess;
            }

			return retData;
        }

		/// <summary>
		/// Works on a copy, so the prototype strip keeps its ControlReference expressions for the
		/// next item.
		/// </summary>
		private static ReportChartOverlayStrip CreateStripFromPrototype(
			ReportChartOverlayStrip stripPrototype,
			IExpressionNameTable controlNameTable)
		{
			ReportChartOverlayStrip strip = ReportChartOverlayStrip.CreateCopy(stripPrototype);

			strip.Name = ReplaceExpressionFromPrototype(strip.Name, controlNameTable);
			strip.ValueMin = ReplaceExpressionFromPrototype(strip.ValueMin, controlNameTable);
			strip.ValueMax = ReplaceExpressionFromPrototype(strip.ValueMax, controlNameTable);

			strip.Color = ReplaceExpressionFromPrototype(strip.Color, controlNameTable);

			return strip;
		}

		/// <summary>
		/// Only these six expressions are substituted; any other ControlReference in the copy,
		/// including its points, is left for later expansion.
		/// </summary>
		private static ReportChartSeries CreateSeriesFromPrototype(
			ReportChartSeries seriesPrototype,
			IExpressionNameTable controlNameTable)
		{
			ReportChartSeries series = ReportChartSeries.CreateCopy(seriesPrototype);
			
			series.Title.Expression = ReplaceExpressionFromPrototype(series.Title.Expression, controlNameTable);
			series.FillColor1 = ReplaceExpressionFromPrototype(series.FillColor1, controlNameTable);
			series.Stack = ReplaceExpressionFromPrototype(series.Stack, controlNameTable);
			series.Visible = ReplaceExpressionFromPrototype(series.Visible, controlNameTable);
			series.ShowInLegend = ReplaceExpressionFromPrototype(series.ShowInLegend, controlNameTable);
			series.LineStyle.ThicknessExpression = ReplaceExpressionFromPrototype(series.LineStyle.ThicknessExpression, controlNameTable);
			
			return series;
		}

        /// <summary>
        /// Pairs an axis range item with the link parameters resolved for it; LinkParams is null
        /// when there are none.
        /// </summary>
        public class AxisDataItem
        {
            public ReportChartAxisRangeItem Data { get; set; }
            public ReportLinkParams LinkParams { get; set; }
        }

		/// <summary>
		/// Builds the axis range items with their link parameters. Without a child data source,
		/// with no range items, or when the first item's Name is not a ControlReference, the
		/// existing items are returned in order, each with link params from the parentCanvas
		/// control named by its LinkedControl. Otherwise the first item serves as the prototype for
		/// one generated item per detail item, and any further range items are ignored.
		/// </summary>
		public static AxisDataItem[] GetAxisDataDirect(
            ReportChartAxis axis,
            IReportChildCanvasDataSource childCanvasDataSource,
            IReportResolver reportResolver,
            ReportCanvas parentCanvas,
            ReportDefinition definition,
            DateTime baseDate,
            ReportExpressionNameTable nameTable,
            IExpressionFunctions expressionExtraFunctions)
        {
            if (childCanvasDataSource == null ||
                axis.AxisRangeItems.Length < 1 ||
                !PointExpressionHasControlNameReference(axis.AxisRangeItems[0].Name))
            {
                // Controls are indexed by name; when names repeat, the first control returned by
                // GetAllControls wins.
                var controlNameToControl = ReportCanvasAdapter.GetAllControls(parentCanvas.Controls)
                    .GroupBy(x => x.Name)
                    .ToDictionary(x => x.Key, x => x.First());

                return axis.AxisRangeItems.Select(x =>
                                                  {
                                                      var retItem = new AxisDataItem {Data = x};

                                                      ReportControl control;
                                                      // A null LinkedControl is skipped here, since a
                                                      // Dictionary lookup with a null key throws.
                                                      if (x.LinkedControl != null &&
                                                          controlNameToControl.TryGetValue(x.LinkedControl, out control))
                                                      {
                                                          // Link properties come from the matched control and
                                                          // are resolved with the report resolver and
                                                          // baseDate; an item with no matching control keeps
                                                          // null LinkParams.
                                                          var controlParam = ReportLinkProperties.GetLinkPropertiesFromControl(definition.Id, parentCanvas, control);
                                                          var reportLinkParams = ReportControl_Shared.GetResolvedItemLinkParams(
                                                              controlParam,
                                                              reportResolver,
                                                              baseDate,
                                                              control.Expression,
                                                              definition);
                                                          retItem.LinkParams = reportLinkParams;
                                                      }

                                                      return retItem;
                                                  }).ToArray();
            }

            var axisDataPrototype = axis.AxisRangeItems[0];
            var retData = childCanvasDataSource.PrepareChildCanvasData(ReportCanvasType.Detail, "");

            var retResolver = retData.Resolver;
            var itemIndexLo = retData.ItemIndexLo;
            var itemIndexHi = retData.ItemIndexHi;

            // An item range of lo=4, hi=6 gives three generated axis items, for items 4, 5 and 6.
            var count = itemIndexHi - itemIndexLo + 1;
            var retArray = new AxisDataItem[count];

            var savedResolverItemIndex = retResolver.ItemIndex;
            for (int i = 0; i < count; ++i)
            {
                retResolver.ItemIndex = itemIndexLo + i;
                ReportExpressionNameTable singleItemNameTable = retData.ResolveCurrentItemValues();

                ReportLinkParams reportLinkParams = null;
                if (!String.IsNullOrEmpty(axisDataPrototype.LinkedControl))
                {
                    reportLinkParams = retData.ResolveCurrentItemLinkParams(
                        axisDataPrototype.LinkedControl,
                        retResolver,
                        nameTable);
                }

                var name = ReplaceExpressionFromPrototype(axisDataPrototype.Name,
                                                          singleItemNameTable);
                // A fresh default item is built, so only Name and LinkedControl carry over from
                // the prototype.
                var dataItem = ReportChartAxisRangeItem.CreateDefault();
                dataItem.Name = name;
                dataItem.LinkedControl = axisDataPrototype.LinkedControl;
                retArray[i] = new AxisDataItem {Data = dataItem, LinkParams = reportLinkParams};
            }
            retResolver.ItemIndex = savedResolverItemIndex;

            return retArray;
        }

        /// <summary>
        /// Sets the point's Color and ForeColor from the benchmark band that contains its first
        /// value, and reports through valueSet whether that happened. The key is read from an Int32
        /// or Double literal, or from a formula evaluated afresh. The bands run [MinValue, c0),
        /// [c0, c1), and so on, up to [c(last), MaxValue). With cutoffs 10 and 20: 5 falls in band
        /// 0, 10 in band 1, 25 in band 2, which is CutOffCount. No set, no benchmark found, or a
        /// non-numeric key leaves the point unchanged.
        /// </summary>
        private static void ResolvePointBenchmarkColors(
            int benchmarkSetId,
            ReportChartPoint point,
            IReportResolver reportResolver,
            out bool valueSet,
            ReportExpressionNameTable nameTable,
            IExpressionFunctions expressionFunctions)
        {
            valueSet = false;

            if (benchmarkSetId != FP.UnknownId)
            {
                Benchmark benchmarkSet = reportResolver.GetBestBenchmarkBySetId(benchmarkSetId, null);
                if (benchmarkSet != null)
                {
                    int intKeyValue = 0;
                    Double doubleKeyValue = 0;
                    bool isInt = false;
                    bool isDouble = false;

                    if (point.Values[0].Type == ReportExpressionType.LiteralInt32)
                    {
                        isInt = true;
                        intKeyValue = point.Values[0].LiteralInt32Value;
                    }
                    else if (point.Values[0].Type == ReportExpressionType.LiteralDouble)
                    {
                        isDouble = true;
                        doubleKeyValue = point.Values[0].LiteralDoubleValue;
                    }
                    else if (point.Values[0].Type == ReportExpressionType.Formula)
                    {
                        object valueObject;
                        ReportBenchmarkInfo benchmarkInfo;
                        // The formula is rebuilt from its text before evaluation; only Double and
                        // Int32 results give a key.
                        ReportResolverValueType type = ReportExpressionDB.ResolveValue(
                            ReportExpression.CreateFormula(point.Values[0].FormulaString),
                            reportResolver,
                            expressionFunctions,
                            nameTable,
                            null,
                            ReportExpressionNameTableMode.None,
                            out valueObject,
                            FP.UnknownId,
                            out benchmarkInfo);

                        if (type == ReportResolverValueType.Double)
                        {
                            isDouble = true;
                            doubleKeyValue = (double)valueObject;
                        }
                        else if (type == ReportResolverValueType.Int32)
                        {
                            isInt = true;
                            intKeyValue = (int)valueObject;
                        }
                    }

                    double cutoffPrev = Double.MinValue;

                    // The loop runs CutOffCount + 1 times, so the last pass covers the open top
                    // band with index CutOffCount.
                    for (int i = 0; i <= benchmarkSet.CutOffCount; ++i)
                    {
                        double cutoffCurr;
                        if (i < benchmarkSet.CutOffCount)
                        {
                            cutoffCurr =  benchmarkSet.GetCutOffByIndex(i);
                        }
                        else
                        {
                            cutoffCurr = Double.MaxValue;
                        }
 
                        if (isInt)
                        {
                            int intKeyValueResolved = intKeyValue;
                            // The lower bound is inclusive and the upper exclusive; an int key is
                            // compared as a double.
                            if (intKeyValueResolved < cutoffCurr && intKeyValueResolved >= cutoffPrev)
                            {
                                point.Color = ReportExpression.CreateLiteral(
                                    benchmarkSet.GetCutOffFieldBackColorByIndex(i));
                                point.ForeColor = ReportExpression.CreateLiteral(
                                    benchmarkSet.GetCutOffFieldForeColorByIndex(i));
                                valueSet = true;
                                break;
                            }
                        }
                        else if (isDouble)
                        {
                            double doubleKeyValueResolved = doubleKeyValue;
                            // NaN fails every comparison and so matches no band; a key equal to
                            // Double.MaxValue also matches none.
                            if (doubleKeyValueResolved < cutoffCurr && doubleKeyValueResolved >= cutoffPrev)
                            {
                                point.Color = ReportExpression.CreateLiteral(
                                    benchmarkSet.GetCutOffFieldBackColorByIndex(i));
                                point.ForeColor = ReportExpression.CreateLiteral(
                                    benchmarkSet.GetCutOffFieldForeColorByIndex(i));
                                valueSet = true;
                                break;
                            }
                        }

                        cutoffPrev = cutoffCurr;
                    }
                }
            }
        }

		/// <summary>
		/// Makes one item's point from a template point. It copies the prototype and substitutes
		/// Annotation, Argument and four value slots from the item's name table. Benchmark colours
		/// are then applied to the copy, so the band is chosen from the substituted value. Only
		/// when no band matched are the prototype's Color and ForeColor substituted as well.
		/// </summary>
		private static ReportChartPoint CreatePointFromPrototype(
			ReportChartPoint seriesPointPrototype,
			IExpressionNameTable controlNameTable,
            ReportChartSeries series,
            IReportResolver reportResolver,
            ReportExpressionNameTable nameTable,
            IExpressionFunctions expressionFunctions)
		{
			ReportChartPoint point = ReportChartPoint.CreateCopy(seriesPointPrototype);

			point.Annotation = ReplaceExpressionFromPrototype(point.Annotation, controlNameTable);
			point.Argument = ReplaceExpressionFromPrototype(point.Argument, controlNameTable);
			// Four slots are indexed unconditionally, so Values must hold at least four entries.
			for (int i = 0; i < 4; ++i)
			{
				point.Values[i] = ReplaceExpressionFromPrototype(point.Values[i], controlNameTable);
			}

            bool valueSet;
            ResolvePointBenchmarkColors(series.BenchmarkSet,
                                        point,
                                        reportResolver,
                                        out valueSet,
                                        nameTable,
                                        expressionFunctions);
			if (!valueSet)
			{
				point.Color = ReplaceExpressionFromPrototype(point.Color, controlNameTable);
				point.ForeColor = ReplaceExpressionFromPrototype(point.ForeColor, controlNameTable);
			}

			return point;
		}

		/// <summary>
		/// Unresolvable control references become the formula NULL rather than null.
		/// </summary>
		public static ReportExpression ReplaceExpressionFromPrototype(
			ReportExpression expression,
            IExpressionNameTable controlNameTable)
		{
            return ReplaceExpressionFromPrototypeWithDefault(expression,
                                                             controlNameTable,
                                                             ReportExpression.CreateFormula("NULL"));
        }

        /// <summary>
        /// Returns expression unchanged, the same instance including null, unless it is a
        /// ControlReference. A reference is looked up by name in controlNameTable. A non-null
        /// Double, String or DateTime becomes a matching literal. Anything else, such as an unknown
        /// name, a null value or another value type, yields defaultValue.
        /// </summary>
        public static ReportExpression ReplaceExpressionFromPrototypeWithDefault(
            ReportExpression expression,
            IExpressionNameTable controlNameTable,
            ReportExpression defaultValue)
        {
            if (expression != null && expression.Type == ReportExpressionType.ControlReference)
            {
                ExpressionValue value = controlNameTable.GetValue(expression.ControlReferenceString);

                if (value.Type != ExpressionValueType.None)
                {
                    switch (value.Type)
                    {
                        case ExpressionValueType.Double:
                            double? numberValue = value.AsNullableDouble();
                            if (numberValue.HasValue)
                            {
                                return ReportExpression.CreateLiteral(numberValue.Value);
                            }
                            break;

                        case ExpressionValueType.String:
                            string stringValue = value.AsString();
                            if (stringValue != null)
                            {
                                return ReportExpression.CreateLiteral(stringValue);
                            }
                            break;

                        case ExpressionValueType.DateTime:
                            DateTime? dateValue = value.AsNullableDate();
                            if (dateValue.HasValue)
                            {
                                return ReportExpression.CreateLiteral(dateValue.Value);
                            }
                            break;

                        default:
                            break;
                    }
                }

                return defaultValue;
            }
            else
            {
                return expression;
            }
        }

		/// <summary>
		/// Name holds the resolved label boxed as string, double, int or DateTime.
		/// </summary>
		public class ResolvedAxisDataItem
        {
            public Object Name { get; set; }
            public ReportLinkParams LinkParams { get; set; }
        }

        /// <summary>
        /// Items keeps label order as produced by GetAxisLabels.
        /// </summary>
        public class AxisData
        {
            public List<ResolvedAxisDataItem> Items = new List<ResolvedAxisDataItem>();
        }

		/// <summary>
		/// Evaluates each axis item's Name against the chart resolver. Items resolving to String,
		/// Double, Int32 or DateTime are kept in order with their link parameters; any other result
		/// is skipped. As a side effect axis.AxisRangeItems is replaced by literal-named items that
		/// correspond one to one with the returned Items. A later call therefore finds no
		/// ControlReference in the first item and takes the non-template path.
		/// </summary>
		public static AxisData GetAxisLabels(
            IReportResolver chartResolver,
            ReportExpressionNameTable nameTable,
            IReportChildCanvasDataSource childCanvasDataSource,
            ReportChartAxis axis,
            IExpressionFunctions expressionExtraFunctions,
            ReportCanvas parentCanvas,
            ReportDefinition definition,
            DateTime baseDate)
		{
			AxisData axisData = new AxisData();

			List<ReportChartAxisRangeItem> axisRangeItemList = new List<ReportChartAxisRangeItem>();
            foreach (var item in GetAxisDataDirect(axis,
                                                   childCanvasDataSource,
                                                   chartResolver,
                                                   parentCanvas,
                                                   definition,
                                                   baseDate,
                                                   nameTable,
                                                   expressionExtraFunctions))
			{
				object labelValueObject;
				ReportBenchmarkInfo benchmarkInfo;
				ReportResolverValueType resolveType = ReportExpressionDB.ResolveValue(
					item.Data.Name,
					chartResolver,
					expressionExtraFunctions,
                    nameTable,
					null,
				    ReportExpressionNameTableMode.None,
                    out labelValueObject,
                    FP.UnknownId,
					out benchmarkInfo);

				// There is no default branch: result types other than these four are dropped just
				// like None.
				switch (resolveType)
				{
					case ReportResolverValueType.None:
						continue;

					case ReportResolverValueType.String:
				        axisData.Items.Add(new ResolvedAxisDataItem()
				                               {LinkParams = item.LinkParams, Name = (string) labelValueObject});
						ReportChartAxisRangeItem itemString =
                            ReportChartAxisRangeItem.CreateDefault();
						itemString.Name = ReportExpression.CreateLiteral((string)labelValueObject);
						axisRangeItemList.Add(itemString);
						break;

					case ReportResolverValueType.Double:
                        axisData.Items.Add(new ResolvedAxisDataItem
                                               {LinkParams = item.LinkParams, Name = (double) labelValueObject});
						ReportChartAxisRangeItem itemDouble =
                            ReportChartAxisRangeItem.CreateDefault();
						itemDouble.Name = ReportExpression.CreateLiteral((double) labelValueObject);
						axisRangeItemList.Add(itemDouble);
						break;

					case ReportResolverValueType.Int32:
                        axisData.Items.Add(new ResolvedAxisDataItem
                                               {LinkParams = item.LinkParams, Name = (int) labelValueObject});
						ReportChartAxisRangeItem itemInt =
                            ReportChartAxisRangeItem.CreateDefault();
						itemInt.Name = ReportExpression.CreateLiteral((int) labelValueObject);
						axisRangeItemList.Add(itemInt);
						break;

					case ReportResolverValueType.DateTime:
                        axisData.Items.Add(new ResolvedAxisDataItem
                                               {LinkParams = item.LinkParams, Name = (DateTime) labelValueObject});
						ReportChartAxisRangeItem itemDateTime =
                            ReportChartAxisRangeItem.CreateDefault();
						itemDateTime.Name =
                            ReportExpression.CreateLiteral((DateTime)labelValueObject);
						axisRangeItemList.Add(itemDateTime);
						break;
				}
			}

			axis.AxisRangeItems = axisRangeItemList.ToArray();

			return axisData;
		}

		/// <summary>
		/// Numeric literals are shifted by the chart's HorizontalAxisCrosses, for example 10 with
		/// crossing 3 becomes 7. DateTime and string literals are copied as new literals. Any other
		/// expression type, such as a formula or control reference, yields null.
		/// </summary>
		public static ReportExpression GetValue(
			ReportExpression expression, 
			ReportChart chartDefinition)
		{
			ReportExpression resultedExpression = null;
			if (expression.Type == ReportExpressionType.LiteralInt32)
			{
				resultedExpression = ReportExpression.CreateLiteral(expression.LiteralInt32Value - chartDefinition.HorizontalAxisCrosses);
			}
			else if (expression.Type == ReportExpressionType.LiteralDouble)
			{
				resultedExpression = ReportExpression.CreateLiteral(expression.LiteralDoubleValue - chartDefinition.HorizontalAxisCrosses);
			}
			else if (expression.Type == ReportExpressionType.LiteralDateTime)
			{
				resultedExpression = ReportExpression.CreateLiteral(expression.LiteralDateTimeValue);
			}
			else if (expression.Type == ReportExpressionType.LiteralString)
			{
				resultedExpression = ReportExpression.CreateLiteral(expression.LiteralStringValue);
			}

			return resultedExpression;
		}

        /// <summary>
        /// Accepts only Int32, Double and DateTime results and writes them as a literal; a string
        /// or unresolved result returns false and leaves value untouched.
        /// </summary>
        public static bool ResolvePointValue(
            IReportResolver resolver,
            ReportExpressionNameTable nameTable,
            ReportExpression valueExpression,
            ref ReportExpression value,
            IExpressionFunctions expressionExtraFunctions)
        {
            object valueObject;
            ReportBenchmarkInfo benchmarkInfo;

            ReportResolverValueType valueType = ReportExpressionDB.ResolveValue(
                valueExpression,
                resolver,
                expressionExtraFunctions,
                nameTable,
                null,
                ReportExpressionNameTableMode.None,
                out valueObject,
                FP.UnknownId,
                out benchmarkInfo);

            switch (valueType)
            {
                case ReportResolverValueType.Int32:
                    value = ReportExpression.CreateLiteral((int)valueObject);
                    return true;

                case ReportResolverValueType.Double:
                    value = ReportExpression.CreateLiteral((double)valueObject);
                    return true;

                case ReportResolverValueType.DateTime:
                    value = ReportExpression.CreateLiteral((DateTime)valueObject);
                    return true;

                default:
                    return false;
            }
        }

		/// <summary>
		/// Resolves value, then argument, then colour, and stops at the first failure, so later
		/// refs are not written. A null argument or colour expression counts as success and leaves
		/// its ref as it was.
		/// </summary>
		public static bool ResolvePoint(
            IReportResolver resolver,
            ReportExpressionNameTable nameTable,
			ReportExpression argumentExpression, 
			ReportExpression valueExpression, 
			ReportExpression colorExpression,
			ref ReportExpression argument,
			ref ReportExpression value,
			ref ReportExpression color,
            IExpressionFunctions expressionExtraFunctions)
		{
			if (!ResolvePointValue(
                    resolver,
                    nameTable,
                    valueExpression,
                    ref value,
                    expressionExtraFunctions))
			{
				return false;
			}

			if (!ResolveArgument(
					 resolver,
                     nameTable,
					 argumentExpression,
					 ref argument, 
                     expressionExtraFunctions))
			{
				return false;
			}

			if (!ResolveColor(
					 resolver,
                     nameTable,
					 colorExpression,
					 ref color, 
                     expressionExtraFunctions))
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Unlike values, string arguments are accepted, so category labels work; a null expression
		/// succeeds without writing argument.
		/// </summary>
		private static bool ResolveArgument(
            IReportResolver resolver,
            ReportExpressionNameTable nameTable,
            ReportExpression argumentExpression,
			ref ReportExpression argument,
            IExpressionFunctions expressionExtraFunctions)
		{
			if (argumentExpression != null)
			{
				object argumentObject;
				ReportBenchmarkInfo benchmarkInfo;

				ReportResolverValueType type = ReportExpressionDB.ResolveValue(
					argumentExpression,
					resolver,
					expressionExtraFunctions,
                    nameTable,
					null,
					ReportExpressionNameTableMode.None,
					out argumentObject,
                    FP.UnknownId,
					out benchmarkInfo);

				bool valueFound = false;

				switch (type)
				{
					case ReportResolverValueType.String:
						argument = ReportExpression.CreateLiteral((string) argumentObject);
						valueFound = true;
						break;

					case ReportResolverValueType.Double:
						argument = ReportExpression.CreateLiteral((double) argumentObject);
						valueFound = true;
						break;

					case ReportResolverValueType.Int32:
						argument = ReportExpression.CreateLiteral((int) argumentObject);
						valueFound = true;
						break;

					case ReportResolverValueType.DateTime:
						argument = ReportExpression.CreateLiteral((DateTime) argumentObject);
						valueFound = true;
						break;
				}

				if (!valueFound)
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Colours must resolve to numbers. A Double is rounded half to even, so 255.5 gives 256,
		/// and any non-numeric result fails the whole point in ResolvePoint.
		/// </summary>
		private static bool ResolveColor(
            IReportResolver resolver,
            ReportExpressionNameTable nameTable,
            ReportExpression colorExpression,
			ref ReportExpression color,
            IExpressionFunctions expressionExtraFunctions)
		{
			if (colorExpression != null)
			{
				object colorObject;
				ReportBenchmarkInfo benchmarkInfo;

				ReportResolverValueType type = ReportExpressionDB.ResolveValue(
					colorExpression,
					resolver,
					expressionExtraFunctions,
                    nameTable,
					null,
					ReportExpressionNameTableMode.None,
					out colorObject,
                    FP.UnknownId,
					out benchmarkInfo);

				bool valueFound = false;

				switch (type)
				{
					case ReportResolverValueType.Double:
						color = ReportExpression.CreateLiteral(Convert.ToInt32((double) colorObject));
						valueFound = true;
						break;

					case ReportResolverValueType.Int32:
						color = ReportExpression.CreateLiteral((int) colorObject);
						valueFound = true;
						break;
				}

				if (!valueFound)
				{
					return false;
				}
			}

			return true;
        }

        #endregion
	}
}
