/*
 * Turns a report definition into a tree of rendering panels, and before that folds the user's
 * selection into the definition's breakdown filters. LoadFilterConditionsByBreakdownType parses
 * selection keys into per-type condition arrays. MergeSelectionIntoBreakdowns then combines those
 * arrays with key ids, date limits and per-type parameters, and inserts missing breakdowns where a
 * type allows it. CreateContent walks the resolver's items and emits report and page header
 * panels, then nested group header and footer panels whenever group keys change, then detail
 * canvases that flow left to right and wrap into rows, then the footers, and finally prunes
 * invisible controls. The resolver's current item index is shared state that each section moves
 * before binding, so the order of these steps decides which item every canvas sees.
 */
using DalneTor.Core;
using DalneTor.GameAnalysis.EventRef;
using DalneTor.GameAnalysis.Metadata;
using DalneTor.Metadata;
using FenlaNor.AMS.Expressions;
using FenlaNor.AMS.Layouts;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Reporting;
using FenlaNor.AMS.ReportEngine.Rendering;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace FenlaNor.AMS.ReportEngine
{
    /// <summary>
    /// Holds no state of its own and works only through parameters. Callers must expect the passed
    /// breakdown array reference, breakdown objects, resolver item index and parent panel to be
    /// modified.
    /// </summary>
    public static class ReportLoader
    {
        /// <summary>
        /// Size of a canvas as produced by GetSizeX and GetSizeY. Callers copy Value into a panel
        /// dimension and add the matching proportional layout flag when IsProportional is set.
        /// </summary>
        public class SizeResult
        {
            /// <summary>
            /// Absolute size, or the value returned by ReportControlAdapter.GetPercentageValue when
            /// IsProportional is true.
            /// </summary>
            public double Value { get; set; }
            /// <summary>
            /// Stays false for plain numbers and for the static SizeX/SizeY fallback; only a string
            /// expression accepted as a percentage sets it.
            /// </summary>
            public bool IsProportional { get; set; }
        }

        // --------------------------------------------------------------------
        public static bool FindSortControlByName(
            ReportDefinition definition, string sortControlName,
            out ReportCanvas canvas, out int canvasControlIndex)
        {
            // Finds the first control named sortControlName, ignoring case. It searches the Detail
            // canvas first, then the group header and footer canvases in the order they appear in
            // Canvases. On success, canvas holds the matching canvas and canvasControlIndex is the
            // control's position in the flattened list from ReportCanvasAdapter.GetAllControls,
            // not its position in canvas.Controls. On failure they are null and -1.
            canvasControlIndex = -1;

            // The Detail canvas has priority, so a name repeated in a group canvas resolves to the
            // detail control.
            canvas = definition.GetCanvasByType(ReportCanvasType.Detail);

            if (canvas != null)
            {
                canvasControlIndex = FindSortControlByName(canvas, sortControlName);
                if (canvasControlIndex >= 0)
                {
                    return true;
                }
            }

            // Every canvas type other than GroupHeader and GroupFooter is skipped by the switch
            // below, so the Detail canvas is not searched a second time.
            foreach (ReportCanvas c in definition.Canvases)
            {
                canvas = c;
                if (canvas != null)
                {
                    switch (canvas.Type)
                    {
                        case ReportCanvasType.GroupHeader:
                        case ReportCanvasType.GroupFooter:
                            canvasControlIndex = FindSortControlByName(canvas, sortControlName);
                            if (canvasControlIndex >= 0)
                            {
                                return true;
                            }
                            break;
                        default:
                            break;
                    }
                }
            }

            // canvas still holds the last entry visited by the loop, so it is reset to keep the
            // failure result consistent.
            canvas = null;
            return false;
        }

        /// <summary>
        /// Scans the canvas's flattened controls in order and returns the first ordinal,
        /// case-insensitive match. With duplicate names the earlier control in GetAllControls order
        /// wins; -1 means nothing matched.
        /// </summary>
        private static int FindSortControlByName(ReportCanvas canvas, string sortControlName)
        {
            ReportControl[] allControls = ReportCanvasAdapter.GetAllControls(canvas.Controls);
            for (int i = 0; i < allControls.Length; i++)
            {
                if (String.Equals(allControls[i].Name, sortControlName, StringComparison.OrdinalIgnoreCase))
                {
                    return i;
                }
            }
            return -1;
        }

        // --------------------------------------------------------------------
        public static void MergeSelectionIntoBreakdowns(
            ref ReportBreakdown[] breakdowns, int[][] idsForConditionByBreakdownType,
            int[][] idsForRowConditionByBreakdownType,
            ReportBreakdownCondition[][] filterConditionsByBreakdownType,
            Dictionary<ReportBreakdownType, BreakdownParameters> breakdownParameters,
            DateTime dateMin, DateTime dateMax,
            IExpressionFunctions expressionFunctions,
            Func<int, IEventRefLevel> findEventRefLevel)
        {
            // Every per-type array in this method is indexed by the cast breakdown type. Every
            // ReportBreakdownType value must therefore be below this count, and the three jagged
            // input arrays need at least this many entries. Entries of
            // filterConditionsByBreakdownType must be non-null, which
            // LoadFilterConditionsByBreakdownType guarantees.
            const int breakdownTypeCount = 48;

            // Lookup from type to breakdown. If two breakdowns share a type, the later one in the
            // array wins and only it receives the merged conditions.
            ReportBreakdown[] breakdownByType = new ReportBreakdown[breakdownTypeCount];
            foreach (var breakdown in breakdowns)
            {
                breakdownByType[(int)breakdown.Type] = breakdown;
                // Each existing breakdown's RowConditionFormula is overwritten with the helper's
                // result, which includes its event reference condition. Parameter row formulas are
                // ANDed onto it further down.
                string newConditionFormula = ReportBreakdownHelper.GetRowBreakdownConditionFormulaIncludingEventRefCondition(findEventRefLevel, breakdown);
                breakdown.RowConditionFormula = newConditionFormula;
            }

            // Create breakdown date conditions (same for all types).

            var dateConditionByBreakdownType = new ReportBreakdownCondition[breakdownTypeCount];
            // Date conditions are built only when at least one bound is known, and only for
            // breakdowns already present. A breakdown inserted later in this method therefore
            // never gets a date condition.
            if (dateMin != FP.UnknownDate || dateMax != FP.UnknownDate)
            {
                foreach (var breakdown in breakdowns)
                {
                    string[] dateFields = ReportBreakdown.GetDateFieldsFromBreakdownType(breakdown.Type);
                    // Types without date fields are skipped here, so CreateBreakdownDateCondition
                    // is never asked for a type it would reject.
                    if (dateFields != null && 0 < dateFields.Length)
                    {
                        dateConditionByBreakdownType[(int)breakdown.Type] =
                            CreateBreakdownDateCondition(breakdown, dateMin, dateMax, expressionFunctions);
                    }
                }
            }
            // One key condition per type from the id lists. A null or empty list leaves the slot
            // null, meaning no key restriction for that type.
            ReportBreakdownCondition[] breakdownKeyConditions = new ReportBreakdownCondition[breakdownTypeCount];
            for (int reportBreakdownTypeIntKey = 0; reportBreakdownTypeIntKey < breakdownTypeCount; reportBreakdownTypeIntKey++)
            {
                if (idsForConditionByBreakdownType[reportBreakdownTypeIntKey] != null &&
                    0 != idsForConditionByBreakdownType[reportBreakdownTypeIntKey].Length)
                {
                    ReportBreakdownCondition condition = ReportBreakdown.CreateKeyCondition(
                        (ReportBreakdownType)reportBreakdownTypeIntKey, idsForConditionByBreakdownType[reportBreakdownTypeIntKey]);
                    breakdownKeyConditions[reportBreakdownTypeIntKey] = condition;
                }
            }
            // Built the same way from the row id lists. These conditions are appended with
            // AppendRowCondition rather than merged into the main condition.
            ReportBreakdownCondition[] breakdownRowKeyConditions = new ReportBreakdownCondition[breakdownTypeCount];
            for (int reportBreakdownTypeIntKey = 0; reportBreakdownTypeIntKey < breakdownTypeCount; reportBreakdownTypeIntKey++)
            {
                if (idsForRowConditionByBreakdownType[reportBreakdownTypeIntKey] != null &&
                    0 != idsForRowConditionByBreakdownType[reportBreakdownTypeIntKey].Length)
                {
                    ReportBreakdownCondition condition = ReportBreakdown.CreateKeyCondition(
                        (ReportBreakdownType)reportBreakdownTypeIntKey, 
                        idsForRowConditionByBreakdownType[reportBreakdownTypeIntKey]);
                    breakdownRowKeyConditions[reportBreakdownTypeIntKey] = condition;
                }
            }
            // A type is processed when anything applies to it: a date condition on an existing
            // breakdown, key ids, row key ids, filter conditions, or an entry in
            // breakdownParameters.
            for (int breakdownTypeIndex = 0; breakdownTypeIndex < breakdownTypeCount; breakdownTypeIndex++)
            {
                if (((breakdownByType[breakdownTypeIndex] != null &&
                      dateConditionByBreakdownType[breakdownTypeIndex] != null)) ||
                    breakdownKeyConditions[breakdownTypeIndex] != null ||
                    breakdownRowKeyConditions[breakdownTypeIndex] != null ||
                    filterConditionsByBreakdownType[breakdownTypeIndex].Length != 0 ||
                    breakdownParameters.ContainsKey((ReportBreakdownType)breakdownTypeIndex))
                {
                    ReportBreakdown reportBreakdown = breakdownByType[breakdownTypeIndex];

                    // A missing breakdown is created only for types that allow dynamic insertion.
                    // For any other type reportBreakdown stays null and that type's selection is
                    // not applied.
                    if (reportBreakdown == null &&
                        ReportBreakdown.GetBreakdownTypeSupportsDynamicallyInsertingBreakdown((ReportBreakdownType)breakdownTypeIndex))
                    {
                        // InsertBreakdown places the new breakdown at index 0 and replaces the
                        // breakdowns array through ref, so the caller receives a longer array. The
                        // lookup is updated too, so the steps below use the new breakdown.
                        breakdownByType[breakdownTypeIndex] = reportBreakdown =
                            InsertBreakdown(ref breakdowns, 0, (ReportBreakdownType)breakdownTypeIndex);
                    }
                    if (reportBreakdown != null)
                    {
                        // The key and date conditions may be null and are dropped if so; the
                        // filter conditions are all kept. For example, one key condition, no date
                        // condition and two filters give an And of three children. A single
                        // surviving condition is used directly, and none at all gives null.
                        ReportBreakdownCondition condition = CombineConditions(new[]
                        {
                            breakdownKeyConditions[breakdownTypeIndex],
                            dateConditionByBreakdownType[breakdownTypeIndex]
                        }, filterConditionsByBreakdownType[breakdownTypeIndex]);

                        // The combined condition is appended to whatever the breakdown already
                        // has. The row key condition, which may be null, is appended separately to
                        // the row conditions.
                        reportBreakdown.AppendCondition(condition);
                        reportBreakdown.AppendRowCondition(breakdownRowKeyConditions[breakdownTypeIndex]);

                        BreakdownParameters parameters;
                        if (breakdownParameters.TryGetValue((ReportBreakdownType)breakdownTypeIndex, out parameters))
                        {
                            // Parameter formulas are joined as text: an existing formula A and a
                            // parameter formula B become (A) AND (B). An empty existing formula is
                            // simply replaced.
                            if (!String.IsNullOrEmpty(parameters.ConditionFormula))
                            {
                                if (String.IsNullOrEmpty(reportBreakdown.ConditionFormula))
                                {
                                    reportBreakdown.ConditionFormula = parameters.ConditionFormula;
                                }
                                else
                                {
                                    reportBreakdown.ConditionFormula = "(" + reportBreakdown.ConditionFormula + ") AND (" + parameters.ConditionFormula + ")";
                                }
                            }

                            // Row formulas follow the same rule, on top of the event reference
                            // formula set at the start of this method.
                            if (!String.IsNullOrEmpty(parameters.RowConditionFormula))
                            {
                                if (String.IsNullOrEmpty(reportBreakdown.RowConditionFormula))
                                {
                                    reportBreakdown.RowConditionFormula = parameters.RowConditionFormula;
                                }
                                else
                                {
                                    reportBreakdown.RowConditionFormula = "(" + reportBreakdown.RowConditionFormula + ") AND (" + parameters.RowConditionFormula + ")";
                                }
                            }

                            // Default leaves MustExistForParent as the definition or
                            // InsertBreakdown set it; True and False override it.
                            switch (parameters.MustExistForParent)
                            {
                                case MustExistForParentMode.Default:
                                    // don't do anything
                                    break;
                                
                                case MustExistForParentMode.True:
                                    reportBreakdown.MustExistForParent = true;
                                    break;
                                
                                case MustExistForParentMode.False:
                                    reportBreakdown.MustExistForParent = false;
                                    break;

                                default:
                                    break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Parses parallel arrays of selection keys and item ids into filter conditions grouped by
        /// breakdown type. A key's type comes from the text before its first dot. Keys that are
        /// null, have no dot, start with a dot or name no known type are skipped. The result has 48
        /// entries, each a non-null array trimmed to its exact count, and empty for types with no
        /// filters.
        /// </summary>
        public static ReportBreakdownCondition[][] LoadFilterConditionsByBreakdownType(
            string[] selectionKeys, int[][] selectionItemIds)
        {
            const int breakdownTypeCount = 48;

            ReportBreakdownCondition[][] filterConditionsByBreakdownType =
                new ReportBreakdownCondition[breakdownTypeCount][];
            // Number of used slots in each type's array; the array itself is grown ahead of this
            // count.
            int[] filterCountByBreakdownType = new int[breakdownTypeCount];
            for (int i = 0; i < selectionKeys.Length; i++)
            {
                string selectionKey = selectionKeys[i];
                int[] selectionValues = selectionItemIds[i];

                // -1 marks "no type parsed", and the result of TryParseItemName is compared
                // against the same value.
                ReportBreakdownType breakdownType = (ReportBreakdownType)(-1);
                if (selectionKey != null)
                {
                    int idx = selectionKey.IndexOf('.');
                    if (idx > 0)
                    {
                        breakdownType = ReportBreakdown.TryParseItemName(selectionKey.Substring(0, idx));
                    }
                }
                if (breakdownType != (ReportBreakdownType)(-1))
                {
                    int parentLayoutId = 0;
                    // Only types with a parent layout look for a layout id; for all other types
                    // parentLayoutId stays 0.
                    if (ReportBreakdown.GetBreakdownTypeHasParentLayout(breakdownType))
                    {
                        string itemNameFromBreakdownType = ReportBreakdown.GetItemNameFromBreakdownType(breakdownType);
                        if (selectionKey.Length > itemNameFromBreakdownType.Length)
                        {
                            // Takes the text after the item name and its dot. For example, key
                            // Item.12~Rest with item name Item gives 12~Rest, and the digits
                            // before '~' are read as parent layout id 12.
                            string nameWithoutItemNameOrDot = selectionKey.Substring(itemNameFromBreakdownType.Length + 1);
                            int parentLayoutIdIndex = nameWithoutItemNameOrDot.IndexOf('~');
                            if (parentLayoutIdIndex >= 0)
                            {
                                // A failed parse leaves parentLayoutId at 0, which later means no
                                // layout condition. The invariant culture keeps the parse
                                // independent of the thread's culture.
                                int.TryParse(nameWithoutItemNameOrDot.Substring(0,parentLayoutIdIndex), System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out parentLayoutId);
                            }
                        }
                    }

                    // Each array starts with room for four conditions and doubles when full. The
                    // fifth filter for a type finds length 4 <= count 4 and grows the array to 8.
                    if (filterConditionsByBreakdownType[(int)breakdownType] == null)
                    {
                        filterConditionsByBreakdownType[(int)breakdownType] = new ReportBreakdownCondition[4];
                    }
                    else if (filterConditionsByBreakdownType[(int)breakdownType].Length <=
                             filterCountByBreakdownType[(int)breakdownType])
                    {
                        Array.Resize(ref filterConditionsByBreakdownType[(int)breakdownType],
                            filterCountByBreakdownType[(int)breakdownType] * 2);
                    }

                    // Ids are converted to invariant-culture strings because condition values are
                    // created from strings.
                    string[] selectionValuesAsStrings = new string[selectionValues.Length];
                    for (int j = 0; j < selectionValues.Length; j++)
                    {
                        selectionValuesAsStrings[j] = selectionValues[j].ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }

                    // The condition's field is the full selection key, including the layout part,
                    // and every id is listed as an Equals value.
                    ReportBreakdownCondition conditions = ReportBreakdownCondition.CreateFromValues(
                        ReportBreakdownConditionType.Equals, selectionKey, selectionValuesAsStrings);

                    // A positive layout id other than Golf wraps the condition as (layout != id)
                    // OR condition, so the filter restricts only rows whose layout equals the id.
                    // A zero id, or Golf, leaves the plain condition.
                    if (parentLayoutId > 0 && parentLayoutId != (int)AssessmentLayout.Golf)
                    {
                        ReportBreakdownCondition layoutCondition =
                            ReportBreakdownCondition.CreateFromValues(
                                ReportBreakdownConditionType.NotEquals, ReportBreakdown.GetItemNameFromBreakdownType(breakdownType) + ".Layout.AssessmentLayout",
                                new[] { parentLayoutId.ToString(System.Globalization.CultureInfo.InvariantCulture) });

                        // if the filter selection specifies a parent layout, then we need to 'not' that condition, because
                        // the filtered selection must only ever exist if both values are the same (this 'not'ing is for when the conditions are evaluated).
                        conditions = ReportBreakdownCondition.CreateFromChildConditions(ReportBreakdownConditionType.Or, new[] { layoutCondition, conditions });
                    }

                    // Stores the condition and advances the count in one step; the array was grown
                    // above, so the slot exists.
                    filterConditionsByBreakdownType[(int)breakdownType][filterCountByBreakdownType[(int)breakdownType]++] = conditions;
                }
            }
            // Trims every type to its count. Array.Resize on a null entry creates an empty array,
            // so no type ends up null.
            for (int i = 0; i < breakdownTypeCount; i++)
            {
                Array.Resize(ref filterConditionsByBreakdownType[i], filterCountByBreakdownType[i]);
            }

            return filterConditionsByBreakdownType;
        }

        /// <summary>
        /// Builds a start and finish date condition for one breakdown. Field names and formulas
        /// come from GetBreakdownDateConditions. A missing field name falls back to the first date
        /// field of the breakdown type, and a type with no date fields throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private static ReportBreakdownCondition CreateBreakdownDateCondition(
            ReportBreakdown breakdown,
            DateTime dateMin, DateTime dateMax,
            IExpressionFunctions externalFunctions)
        {
            string dateFieldNameStartOrNull, dateFieldNameFinishOrNull;
            ReportBreakdownCondition formulaStartOrNull, formulaFinishOrNull;
            ReportBreakdown.GetBreakdownDateConditions(breakdown, externalFunctions, out dateFieldNameStartOrNull, out dateFieldNameFinishOrNull, out formulaStartOrNull, out formulaFinishOrNull);

            if (dateFieldNameStartOrNull == null)
            {
                string[] dateFields = ReportBreakdown.GetDateFieldsFromBreakdownType(breakdown.Type);
                if (dateFields.Length != 0)
                {
                    dateFieldNameStartOrNull = dateFields[0];
                }
                else
                {
                    throw new ArgumentOutOfRangeException("breakdown", "Breakdown does not support dates = " + breakdown.Type.ToString());
                }
            }

            if (dateFieldNameFinishOrNull == null)
            {
                string[] dateFields = ReportBreakdown.GetDateFieldsFromBreakdownType(breakdown.Type);
                if (dateFields.Length != 0)
                {
                    dateFieldNameFinishOrNull = dateFields[0];
                }
                else
                {
                    throw new ArgumentOutOfRangeException("breakdown", "Breakdown does not support dates = " + breakdown.Type.ToString());
                }
            }

            // The start side defaults to None with no field or value. It becomes a literal dateMin
            // only when the breakdown has no start formula and dateMin is known, so the
            // selection's minimum never replaces a formula the breakdown already carries.
            ReportDateStyle dateStyleStart = ReportDateStyle.None;
            string fieldOrNameStart = null;
            object valueMinOrNull = null;
            if (formulaStartOrNull == null && dateMin != FP.UnknownDate)
            {
                // no report conditions, so this must be an absolute date condition.
                dateStyleStart = ReportDateStyle.Literal;
                fieldOrNameStart = null;
                valueMinOrNull = dateMin;
            }

            // The finish side follows the same rule with dateMax and the finish formula.
            ReportDateStyle dateStyleFinish = ReportDateStyle.None;
            string fieldOrNameFinish = null;
            object valueMaxOrNull = null;
            if (formulaFinishOrNull == null && dateMax != FP.UnknownDate)
            {
                // no report conditions, so this must be an absolute datecondition.
                dateStyleFinish = ReportDateStyle.Literal;
                fieldOrNameFinish = null;
                valueMaxOrNull = dateMax;
            }

            return ReportBreakdown.CreateDateCondition(
                dateFieldNameStartOrNull, dateFieldNameFinishOrNull,
                dateStyleStart, fieldOrNameStart, valueMinOrNull,
                dateStyleFinish, fieldOrNameFinish, valueMaxOrNull);
        }

        /// <summary>
        /// Creates a default breakdown of the given type with GroupBy and MustExistForParent off,
        /// so the inserted breakdown filters data without adding a group level. The array grows by
        /// one and the tail shifts right: [A, B] with index 0 becomes [A, B, null], then [A, A, B]
        /// after the copy, then [new, A, B].
        /// </summary>
        private static ReportBreakdown InsertBreakdown(ref ReportBreakdown[] reportBreakdowns, int insertAtIndex, ReportBreakdownType breakdownType)
        {
            ReportBreakdown breakdown = ReportBreakdown.CreateDefault();
            breakdown.Type = breakdownType;
            breakdown.GroupBy = false;
            breakdown.MustExistForParent = false;

            Array.Resize(ref reportBreakdowns, reportBreakdowns.Length + 1);
            // Array.Copy handles the overlapping source and target. It moves the Length -
            // (insertAtIndex + 1) elements that were at or after insertAtIndex.
            Array.Copy(reportBreakdowns, insertAtIndex, reportBreakdowns, insertAtIndex + 1, reportBreakdowns.Length - (insertAtIndex + 1));
            reportBreakdowns[insertAtIndex] = breakdown;

            return breakdown;
        }

        /// <summary>
        /// Flattens optional and mandatory conditions into one. Null entries of nullableConditions
        /// are dropped, every element of nonNullableConditions is kept, and the survivors go
        /// through SplitReportConditions. Returns null when nothing survives, the single condition
        /// when one remains, and otherwise an And of all of them.
        /// </summary>
        private static ReportBreakdownCondition CombineConditions(
            ReportBreakdownCondition[] nullableConditions,
            ReportBreakdownCondition[] nonNullableConditions)
        {
            // Sized for the worst case, then trimmed to count once the nulls are known.
            ReportBreakdownCondition[] conditions = new ReportBreakdownCondition[nullableConditions.Length + nonNullableConditions.Length];
            int count = 0;
            for (int j = 0; j < nullableConditions.Length; j++)
            {
                if (nullableConditions[j] != null)
                {
                    conditions[count] = nullableConditions[j];
                    count++;
                }
            }
            // The mandatory conditions follow the non-null optional ones, so the order stays key,
            // then date, then filters.
            Array.Copy(nonNullableConditions, 0, conditions, count, nonNullableConditions.Length);
            count += nonNullableConditions.Length;

            if (count <= 0)
            {
                return null;
            }
            Array.Resize(ref conditions, count);
            // Splitting runs after trimming, so each ' OR ' field becomes its own Or child inside
            // the final And.
            List<ReportBreakdownCondition> childConditions = SplitReportConditions(conditions);

            if (childConditions.Count == 1)
            {
                return childConditions[0];
            }
            return ReportBreakdownCondition.CreateFromChildConditions(ReportBreakdownConditionType.And, childConditions.ToArray());
        }

        /// <summary>
        /// Expands any condition whose Field contains ' OR ' into an Or of Equals conditions, one
        /// per field name, each with the original Values. For example, Field "A OR B" with values 1
        /// and 2 becomes Or(A = 1,2; B = 1,2). The split parts always use Equals, whatever the
        /// original type, and only the top-level Field is examined. All other conditions pass
        /// through unchanged and in order.
        /// </summary>
        private static List<ReportBreakdownCondition> SplitReportConditions(ReportBreakdownCondition[] childConditions)
        {
            List<ReportBreakdownCondition> splitConditions = new List<ReportBreakdownCondition>();
            foreach (ReportBreakdownCondition condition in childConditions)
            {
                if (condition.Field != null && condition.Field.Contains(" OR "))
                {
                    // RemoveEmptyEntries drops the blank parts produced by leading, trailing or
                    // doubled separators.
                    ReportBreakdownCondition[] orConditions =
                        condition.Field.Split(new[] { " OR " }, StringSplitOptions.RemoveEmptyEntries)
                            .Select(x => ReportBreakdownCondition.CreateFromValues(ReportBreakdownConditionType.Equals, x, condition.Values))
                            .ToArray();
                    ReportBreakdownCondition or = ReportBreakdownCondition.CreateFromChildConditions(ReportBreakdownConditionType.Or, orConditions);

                    splitConditions.Add(or);
                }
                else
                {
                    splitConditions.Add(condition);
                }
            }
            return splitConditions;
        }

        /// <summary>
        /// Works out a canvas height. A SizeYExpression result wins when it is a number (absolute)
        /// or a non-blank string accepted as a percentage (proportional). No expression, an
        /// evaluation error, a Null result, another value type or a rejected string all fall back
        /// to the static SizeY.
        /// </summary>
        public static SizeResult GetSizeY(
            ReportCanvas canvas,
            IExpressionNameTable nameTable,
            IExpressionFunctions expressionFunctions)
        {
            if (canvas.SizeYExpression != null)
            {
                ExpressionValue value = ExpressionValue.Null;
                try
                {
                    // An evaluation error leaves value as Null, which matches no case below, so
                    // the static size is used.
                    value = canvas.SizeYExpression.GetFormulaExpression(expressionFunctions).Evaluate(nameTable);
                }
                catch (Exception)
                {
                    // ignore errors and use unevaluated value
                }
                switch (value.Type)
                {
                    case ExpressionValueType.Double:
                        {
                            double? valueAsDouble = value.AsNullableDouble();
                            if (valueAsDouble.HasValue)
                            {
                                return new SizeResult()
                                {
                                    Value = valueAsDouble.Value,
                                };
                            }
                        }
                        break;

                    case ExpressionValueType.String:
                        {
                            string valueAsString = value.AsString();
                            if (!String.IsNullOrWhiteSpace(valueAsString))
                            {
                                // The result is compared with -1 to reject the string; any other
                                // result is returned as a proportional size.
                                double? doubleValue = ReportControlAdapter.GetPercentageValue(valueAsString);
                                if (doubleValue != -1)
                                {
                                    return new SizeResult()
                                    {
                                        IsProportional = true,
                                        Value = doubleValue.Value,
                                    };
                                }
                            }
                        }
                        break;
                }
            }
            // Fallback to the static design size, which is never proportional.
            return new SizeResult() { Value = canvas.SizeY };
        }

        /// <summary>
        /// Width counterpart of GetSizeY, with the same evaluation order and fallbacks, using
        /// SizeXExpression and SizeX.
        /// </summary>
        public static SizeResult GetSizeX(
            ReportCanvas canvas,
            IExpressionNameTable nameTable,
            IExpressionFunctions expressionFunctions)
        {
            if (canvas.SizeXExpression != null)
            {
                ExpressionValue value = ExpressionValue.Null;
                try
                {
                    value = canvas.SizeXExpression.GetFormulaExpression(expressionFunctions).Evaluate(nameTable);
                }
                catch (Exception)
                {
                    // ignore errors and use unevaluated value
                }
                switch (value.Type)
                {
                    case ExpressionValueType.Double:
                        {
                            double? valueAsDouble = value.AsNullableDouble();
                            if (valueAsDouble.HasValue)
                            {
                                return new SizeResult()
                                {
                                    Value = valueAsDouble.Value,
                                };
                            }
                        }
                        break;

                    case ExpressionValueType.String:
                        {
                            string valueAsString = value.AsString();
                            if (!String.IsNullOrWhiteSpace(valueAsString))
                            {
                                double? doubleValue = ReportControlAdapter.GetPercentageValue(valueAsString);
                                if (doubleValue != -1)
                                {
                                    return new SizeResult()
                                    {
                                        IsProportional = true,
                                        Value = doubleValue.Value,
                                    };
                                }
                            }
                        }
                        break;
                }
            }
            return new SizeResult() { Value = canvas.SizeX };
        }
        
        // --------------------------------------------------------------------
        public static void CreateContent(ReportDefinition definition,
            IReportResolver resolver,
            Panel parentControl,
            int maxItemCount,
            UserContextRoleMember userContext,
            bool includeHyperLinks,
            IUrlResolver linkProvider,
            ReportStoredFileCache storedFileCache,
            IExpressionFunctions expressionFunctions,
            int timeZoneOffsetMinutes,
            Dictionary<string, int[]> paletteDictionary)
        {
            // Entry point for rendering. An empty resolver goes to CreateContent_EmptyReport and
            // any other resolver to CreateContent_NonemptyReport; both add their panels to
            // parentControl.
            Stopwatch sw = Stopwatch.StartNew();

            if (resolver.ItemCount <= 0)
            {
                // empty report -- should be no breakdowns, and only one canvas
                CreateContent_EmptyReport(definition, resolver, parentControl, maxItemCount,
                    userContext, includeHyperLinks, linkProvider, storedFileCache,
                    expressionFunctions,
                    timeZoneOffsetMinutes, paletteDictionary);
            }
            else
            {
                CreateContent_NonemptyReport(definition, resolver, parentControl, maxItemCount,
                    userContext, includeHyperLinks, linkProvider, storedFileCache,
                    expressionFunctions,
                    timeZoneOffsetMinutes, paletteDictionary);
            }

            sw.Stop();
        }

        /// <summary>
        /// Renders the EmptyDataSource canvas into one panel, or adds a plain "(No data available)"
        /// label when the definition has no such canvas. The panel keeps the design height plus the
        /// top margin, because the sizes returned by Bind_SetCanvasStyle are not applied here. No
        /// child canvas data source is passed, since there are no items to span.
        /// </summary>
        private static void CreateContent_EmptyReport(ReportDefinition definition,
            IReportResolver resolver,
            Panel parentControl,
            int maxItemCount,
            UserContextRoleMember userContext,
            bool includeHyperLinks,
            IUrlResolver urlResolver,
            ReportStoredFileCache storedFileCache,
            IExpressionFunctions expressionFunctions,
            int timeZoneOffsetMinutes,
            Dictionary<string, int[]> paletteDictionary)
        {
            ReportCanvas c = definition.GetCanvasByType(ReportCanvasType.EmptyDataSource);
            if (c == null)
            {
                parentControl.Controls.Add(new Label()
                {
                    Text = "(No data available)",
                });
                return;
            }

            Panel p = new Panel();
            p.Position = Rendering.Position.Relative;
            p.SetHeight(c.SizeY + definition.RenderMarginTop);
            // A non-positive WidthRender passes -1 to SetWidth; every section panel in this class
            // uses the same expression.
            p.SetWidth(definition.WidthRender > 0 ? definition.WidthRender : -1);
            parentControl.Controls.Add(p);

            UserContextRoleMember currentUserContext = userContext;
            var nameTable = new ReportExpressionNameTable();
            IReportChildCanvasDataSource childCanvasDataSourceNull = null;
            // Load creates the canvas controls inside p, Bind fills them from the resolver, and
            // Bind_SetCanvasStyle positions and styles them. Every section below repeats this
            // order.
            var state = ReportCanvasAdapter.Load(c, p, includeHyperLinks, expressionFunctions);
            ReportCanvasAdapter.Bind(definition, c, state, resolver, currentUserContext, userContext,
                urlResolver, storedFileCache, nameTable, childCanvasDataSourceNull,
                expressionFunctions,
                timeZoneOffsetMinutes, paletteDictionary);
            ReportLoader.SizeResult resultY, resultX;
            ReportCanvasAdapter.Bind_SetCanvasStyle(definition, c, state, resolver, nameTable, userContext, definition.RenderMarginTop, definition.RenderMarginLeft, out resultY, out resultX,
                urlResolver,
                timeZoneOffsetMinutes, expressionFunctions);
        }

        /// <summary>
        /// Builds all sections for a non-empty resolver in this order: report header, page header,
        /// the detail loop with group headers and footers, page footer, report footer, then pruning
        /// of hidden controls. Group levels come from breakdowns that have GroupBy set and at least
        /// one header or footer canvas, in breakdown order, so level 0 is the outermost. Headers
        /// print from outer to inner levels and footers from inner to outer. Panels are added to
        /// parentControl in the order they are produced.
        /// </summary>
        private static void CreateContent_NonemptyReport(ReportDefinition definition,
            IReportResolver resolver,
            Panel parentControl,
            int maxItemCount,
            UserContextRoleMember userContext,
            bool includeHyperLinks,
            IUrlResolver urlResolver,
            ReportStoredFileCache storedFileCache,
            IExpressionFunctions expressionFunctions,
            int timeZoneOffsetMinutes,
            Dictionary<string, int[]> paletteDictionary)
        {
            UserContextRoleMember currentUserContext = userContext;

            // determine how many items we want to display on a page
            if (maxItemCount > resolver.ItemCount)
            {
                // maxItemCount caps how many items get a detail canvas and can only shrink here:
                // 100 requested with 40 items renders 40.
                maxItemCount = resolver.ItemCount;
            }

            ReportBreakdown[] breakdowns = new ReportBreakdown[0];
            int[] groupByBreakdownIndexes = new int[0];
            ReportCanvas[] breakdownGroupHeaderCanvas = new ReportCanvas[0];
            ReportCanvas[] breakdownGroupFooterCanvas = new ReportCanvas[0];
            // Without a data source or breakdowns all these arrays stay empty, and no grouping
            // happens.
            if (definition.DataSource != null && definition.DataSource.Breakdowns != null)
            {
                breakdowns = definition.DataSource.Breakdowns;
                groupByBreakdownIndexes = new int[breakdowns.Length];
                // The header and footer canvas arrays are indexed by breakdown index, while
                // groupByBreakdownIndexes maps each group level to that index.
                breakdownGroupHeaderCanvas = new ReportCanvas[breakdowns.Length];
                breakdownGroupFooterCanvas = new ReportCanvas[breakdowns.Length];
            }

            int groupByBreakdownCount = 0;
            for (int i = 0; i < breakdowns.Length; i++)
            {
                ReportBreakdown breakdown = breakdowns[i];
                if (breakdown.GroupBy)
                {
                    string canvasNameHeader = ReportDefinition.GetGroupHeaderOrFooterCanvasName(true, breakdown.Type);
                    breakdownGroupHeaderCanvas[i] = definition.GetCanvasByName(canvasNameHeader);

                    string canvasNameFooter = ReportDefinition.GetGroupHeaderOrFooterCanvasName(false, breakdown.Type);
                    breakdownGroupFooterCanvas[i] = definition.GetCanvasByName(canvasNameFooter);

                    // A group-by breakdown with neither canvas does not become a level, so it
                    // never triggers headers, footers or new detail panels.
                    if (breakdownGroupHeaderCanvas[i] != null || breakdownGroupFooterCanvas[i] != null)
                    {
                        groupByBreakdownIndexes[groupByBreakdownCount] = i;
                        groupByBreakdownCount++;
                    }
                }
            }
            // Trims the array to the number of levels found.
            Array.Resize(ref groupByBreakdownIndexes, groupByBreakdownCount);

            ReportCanvas reportHeaderCanvas = definition.GetCanvasByType(ReportCanvasType.ReportHeader);
            ReportCanvas pageHeaderCanvas = definition.GetCanvasByType(ReportCanvasType.PageHeader);
            ReportCanvas reportFooterCanvas = definition.GetCanvasByType(ReportCanvasType.ReportFooter);
            ReportCanvas pageFooterCanvas = definition.GetCanvasByType(ReportCanvasType.PageFooter);

            // These flags only affect margins: a report header takes the top margin, so the page
            // header and the details do not add their own.
            bool isTopOfReport = reportHeaderCanvas != null;
            bool isTopOfPage = pageHeaderCanvas != null;
            bool isBottomOfReport = reportFooterCanvas != null;

            bool perhapsIsBottomOfPage = false;

            if (reportHeaderCanvas != null)
            {
                // Header sections bind against the first item, and their child data source spans
                // every item, 0 through ItemCount - 1.
                if (resolver.ItemCount > 0)
                {
                    resolver.ItemIndex = 0;
                }
                Panel p = new Panel();
                p.CanvasType = ReportCanvasType.ReportHeader;
                p.Position = Rendering.Position.Relative;
                // The initial height is the design size plus the top margin. Below it is replaced
                // by the size Bind_SetCanvasStyle reports, with proportional flags added when that
                // size is a percentage.
                p.SetHeight(reportHeaderCanvas.SizeY + definition.RenderMarginTop);
                p.SetWidth(definition.WidthRender > 0 ? definition.WidthRender : -1);
                parentControl.Controls.Add(p);

                var nameTable = new ReportExpressionNameTable();
                var state = ReportCanvasAdapter.Load(reportHeaderCanvas, p,
                    includeHyperLinks, expressionFunctions);
                IReportChildCanvasDataSource childCanvasDataSource = new ReportChildCanvasDataSource(
                    definition, resolver, 0, resolver.ItemCount - 1, currentUserContext, userContext, storedFileCache,
                    urlResolver,
                    expressionFunctions,
                    timeZoneOffsetMinutes, paletteDictionary);
                ReportCanvasAdapter.Bind(definition, reportHeaderCanvas, state, resolver, currentUserContext, userContext,
                    urlResolver, storedFileCache, nameTable, childCanvasDataSource,
                    expressionFunctions,
                    timeZoneOffsetMinutes, paletteDictionary);
                ReportLoader.SizeResult resultY, resultX;
                ReportCanvasAdapter.Bind_SetCanvasStyle(definition, reportHeaderCanvas, state, resolver, nameTable, userContext, definition.RenderMarginTop, definition.RenderMarginLeft, out resultY, out resultX,
                    urlResolver,
                    timeZoneOffsetMinutes, expressionFunctions);
                p.SetHeight(resultY.Value);
                p.LayoutFlags = resultY.IsProportional ? p.LayoutFlags | AbsoluteLayoutFlags.HeightProportional : p.LayoutFlags;
                p.SetWidth(resultX.Value);
                p.LayoutFlags = resultX.IsProportional ? p.LayoutFlags | AbsoluteLayoutFlags.WidthProportional : p.LayoutFlags;
            }

            if (pageHeaderCanvas != null)
            {
                int pageHeaderMarginTop = 0;
                int pageHeaderMarginLeft = definition.RenderMarginLeft;
                // The page header takes the top margin only when there is no report header above
                // it.
                if (!isTopOfReport)
                {
                    pageHeaderMarginTop = definition.RenderMarginTop;
                }

                if (resolver.ItemCount > 0)
                {
                    resolver.ItemIndex = 0;
                }
                Panel p = new Panel();
                p.CanvasType = ReportCanvasType.PageHeader;
                p.Position = Rendering.Position.Relative;
                p.SetHeight(pageHeaderCanvas.SizeY + pageHeaderMarginTop);
                p.SetWidth(definition.WidthRender > 0 ? definition.WidthRender : -1);
                parentControl.Controls.Add(p);

                var nameTable = new ReportExpressionNameTable();
                var state = ReportCanvasAdapter.Load(pageHeaderCanvas, p,
                    includeHyperLinks, expressionFunctions);
                IReportChildCanvasDataSource childCanvasDataSource = new ReportChildCanvasDataSource(
                    definition, resolver, 0, resolver.ItemCount - 1, currentUserContext, userContext, storedFileCache,
                    urlResolver,
                    expressionFunctions, timeZoneOffsetMinutes, paletteDictionary);
                ReportCanvasAdapter.Bind(definition, pageHeaderCanvas, state, resolver, currentUserContext, userContext,
                    urlResolver, storedFileCache, nameTable, childCanvasDataSource,
                    expressionFunctions,
                    timeZoneOffsetMinutes, paletteDictionary);
                ReportLoader.SizeResult resultY, resultX;
                ReportCanvasAdapter.Bind_SetCanvasStyle(definition, pageHeaderCanvas, state, resolver, nameTable, userContext,
                    pageHeaderMarginTop, pageHeaderMarginLeft, out resultY, out resultX,
                    urlResolver,
                    timeZoneOffsetMinutes, expressionFunctions);
                p.SetHeight(resultY.Value);
                p.LayoutFlags = resultY.IsProportional ? p.LayoutFlags | AbsoluteLayoutFlags.HeightProportional : p.LayoutFlags;
                p.SetWidth(resultX.Value);
                p.LayoutFlags = resultX.IsProportional ? p.LayoutFlags | AbsoluteLayoutFlags.WidthProportional : p.LayoutFlags;
            }

            // Details, group headers and group footers are produced only when at least one item is
            // to be rendered.
            if (maxItemCount > 0)
            {
                int page = 0;
                // Usable row width for flowing canvases: WidthRender 800 with margins of 20 and 20
                // gives 760. It matters only when WidthRender is not 0.
                int availableWidth = definition.WidthRender - definition.RenderMarginLeft - definition.RenderMarginRight;
                resolver.ItemIndex = 0;

                // prime keys
                string[][] groupByKeyFields = new string[groupByBreakdownCount][];
                // The previous and current key arrays hold one int per key field of each level;
                // comparing them item by item detects group changes.
                int[][] previousGroupByKeys = new int[groupByBreakdownCount][];
                int[][] currentGroupByKeys = new int[groupByBreakdownCount][];
                for (int groupByBreakdownIndex = 0; groupByBreakdownIndex < groupByBreakdownCount; groupByBreakdownIndex++)
                {
                    int breakdownIndex = groupByBreakdownIndexes[groupByBreakdownIndex];
                    groupByKeyFields[groupByBreakdownIndex] = ReportBreakdown.GetKeyFieldsFromBreakdownType(breakdowns[breakdownIndex].Type);

                    previousGroupByKeys[groupByBreakdownIndex] = new int[groupByKeyFields[groupByBreakdownIndex].Length];
                    currentGroupByKeys[groupByBreakdownIndex] = new int[groupByKeyFields[groupByBreakdownIndex].Length];
                }
                for (int groupByBreakdownIndex = 0; groupByBreakdownIndex < groupByBreakdownCount; groupByBreakdownIndex++)
                {
                    for (int i = 0; i < groupByKeyFields[groupByBreakdownIndex].Length; i++)
                    {
                        string fieldName = groupByKeyFields[groupByBreakdownIndex][i];

                        object result;
                        ReportBenchmarkInfo resultBenchmark;
                        // Key fields are resolved as raw, unaggregated values at item 0. Anything
                        // that does not resolve to Int32 is stored as -1, so all such values
                        // compare equal.
                        ReportResolverValueType valueType = resolver.ResolveValue(
                            fieldName, fieldName, out result, FP.BenchmarkSet.Raw, out resultBenchmark, ReportAggregateFunction.None_, 0);
                        int resultInt32;
                        if (valueType == ReportResolverValueType.Int32)
                        {
                            resultInt32 = (int)result;
                        }
                        else
                        {
                            resultInt32 = -1;
                        }

                        currentGroupByKeys[groupByBreakdownIndex][i] = resultInt32;
                    }
                }

                // Layout state for the current group header and footer panels. PrintGroupHeaders
                // and PrintGroupFooters replace the panel and reset the positions whenever they
                // start a new section.
                double groupHeaderLeft = 0, groupHeaderTop = 0;
                Panel groupHeaderPanel = new Panel();
                groupHeaderPanel.Position = Rendering.Position.Relative;
                groupHeaderPanel.SetWidth(definition.WidthRender > 0 ? definition.WidthRender : -1);
                double groupHeaderPanelHeight = 0;

                double groupFooterLeft = 0, groupFooterTop = 0;
                Panel groupFooterPanel = new Panel();
                groupFooterPanel.Position = Rendering.Position.Relative;
                groupFooterPanel.SetWidth(definition.WidthRender > 0 ? definition.WidthRender : -1);
                double groupFooterPanelHeight = 0;

                // Section-change flags shared by the detail loop and the print helpers; a true
                // flag makes the next print of that section create a fresh panel.
                bool changeGroupHeaderSection = false;
                bool changeGroupFooterSection = false;
                bool changeDetailSection = false;
                // Last group level printed. Starting at -1 makes the first level printed always
                // open a new panel.
                int previousGroupByIndex = -1;

                // Prints every level's header for the first item before any detail is placed.
                PrintGroupHeaders(0, groupByBreakdownCount, ref previousGroupByIndex,
                    ref changeGroupHeaderSection, ref changeGroupFooterSection,
                    ref groupHeaderLeft, ref groupHeaderTop, ref groupHeaderPanel, ref groupHeaderPanelHeight,
                    ref perhapsIsBottomOfPage,
                    ref changeDetailSection,
                    parentControl, definition, resolver, userContext, groupByBreakdownIndexes, breakdownGroupHeaderCanvas,
                    groupByKeyFields, includeHyperLinks, urlResolver, storedFileCache, availableWidth, page,
                    expressionFunctions,
                    timeZoneOffsetMinutes, paletteDictionary);

                // The previous keys now hold item 0's keys, so the first pass of the loop compares
                // item 0 with itself.
                for (int i = 0; i < groupByBreakdownCount; i++)
                {
                    Array.Copy(currentGroupByKeys[i], previousGroupByKeys[i], groupByKeyFields[i].Length);
                }

                ReportCanvas detailCanvas = definition.GetCanvasByType(ReportCanvasType.Detail);
                if (detailCanvas != null)
                {
                    double detailPositionY = 0;
                    double detailPositionX = 0;
                    double runningHeight = 0, runningDetaiCanvasTotalHeight = 0;
                    Panel panel = null;
                    double detailCanvasSizeY = detailCanvas.SizeY;

                    // isFirstIteration suppresses the page-break check for item 0.
                    bool isFirstIteration = true;
                    for (int itemIndex = 0; itemIndex < maxItemCount; itemIndex++)
                    {
                        // The resolver moves to the new item only to read its keys. It is then
                        // restored to the previous item, so the footers printed below bind against
                        // the last item of the groups being closed.
                        int oldItemIndex = resolver.ItemIndex;
                        resolver.ItemIndex = itemIndex;

                        for (int i = 0; i < groupByBreakdownCount; i++)
                        {
                            for (int j = 0; j < groupByKeyFields[i].Length; j++)
                            {
                                string fieldName = groupByKeyFields[i][j];

                                object result;
                                ReportBenchmarkInfo resultBenchmark;
                                ReportResolverValueType valueType = resolver.ResolveValue(
                                    fieldName, fieldName, out result, FP.BenchmarkSet.Raw, out resultBenchmark, ReportAggregateFunction.None_, 0);
                                int resultInt32;
                                if (valueType == ReportResolverValueType.Int32)
                                {
                                    resultInt32 = (int)result;
                                }
                                else
                                {
                                    resultInt32 = -1;
                                }

                                currentGroupByKeys[i][j] = resultInt32;
                            }
                        }

                        resolver.ItemIndex = oldItemIndex;

                        // groupByCompareIndex becomes the outermost level whose keys differ, or
                        // groupByBreakdownCount when none do. With two levels, an outer change
                        // gives 0: footers close level 1 then 0, and headers open level 0 then 1.
                        // An inner-only change gives 1, so only level 1 closes and reopens. No
                        // change prints neither.
                        int groupByCompareIndex;
                        for (groupByCompareIndex = 0; groupByCompareIndex < groupByBreakdownCount; groupByCompareIndex++)
                        {
                            bool anyKeyHasChanged = false;
                            for (int i = 0; i < groupByKeyFields[groupByCompareIndex].Length; i++)
                            {
                                if (currentGroupByKeys[groupByCompareIndex][i] != previousGroupByKeys[groupByCompareIndex][i])
                                {
                                    anyKeyHasChanged = true;
                                    break;
                                }
                            }
                            if (anyKeyHasChanged)
                            {
                                break;
                            }
                        }
                        PrintGroupFooters(groupByCompareIndex, groupByBreakdownCount, ref previousGroupByIndex,
                            ref changeGroupHeaderSection, ref changeGroupFooterSection,
                            ref groupFooterLeft, ref groupFooterTop, ref groupFooterPanel, ref groupFooterPanelHeight,
                            ref changeDetailSection,
                            parentControl, definition, resolver, userContext, groupByBreakdownIndexes, breakdownGroupFooterCanvas,
                            groupByKeyFields, includeHyperLinks, urlResolver, storedFileCache, availableWidth, page,
                            expressionFunctions,
                            timeZoneOffsetMinutes, paletteDictionary);

                        // The resolver still points at the previous item here, so that item's
                        // NewPageAfter flag starts a new page before this one. Every section then
                        // gets a fresh panel and page advances.
                        if (!isFirstIteration && resolver.Flags.HasFlag(ReportResolverItemFlags.NewPageAfter))
                        {
                            changeDetailSection = true;
                            changeGroupFooterSection = true;
                            changeGroupHeaderSection = true;
                            page++;
                        }

                        // From here on the resolver stays on the current item, for both the group
                        // headers and the detail binding.
                        resolver.ItemIndex = itemIndex;

                        PrintGroupHeaders(groupByCompareIndex, groupByBreakdownCount, ref previousGroupByIndex,
                            ref changeGroupHeaderSection, ref changeGroupFooterSection,
                            ref groupHeaderLeft, ref groupHeaderTop, ref groupHeaderPanel, ref groupHeaderPanelHeight,
                            ref perhapsIsBottomOfPage,
                            ref changeDetailSection,
                            parentControl, definition, resolver, userContext, groupByBreakdownIndexes, breakdownGroupHeaderCanvas,
                            groupByKeyFields, includeHyperLinks, urlResolver, storedFileCache, availableWidth, page,
                            expressionFunctions,
                            timeZoneOffsetMinutes, paletteDictionary);

                        // A new detail panel starts after any group header or footer pass, because
                        // those set changeDetailSection, and after a page break. The panel stays
                        // hidden until a visible canvas is placed in it.
                        if (changeDetailSection || panel == null)
                        {
                            detailPositionY = 0;
                            detailPositionX = 0;
                            panel = new Panel();
                            panel.CanvasType = ReportCanvasType.Detail;
                            panel.Position = Rendering.Position.Relative;
                            panel.SetWidth(definition.WidthRender > 0 ? definition.WidthRender : -1);
                            runningHeight = detailCanvasSizeY;
                            panel.SetHeight(runningHeight);
                            runningDetaiCanvasTotalHeight = detailCanvasSizeY;
                            panel.Visible = false;
                            parentControl.Controls.Add(panel);
                        }

                        // Each item loads the detail canvas again into the same panel, so items
                        // share the panel and are positioned inside it.
                        var nameTable = new ReportExpressionNameTable();
                        var state = ReportCanvasAdapter.Load(detailCanvas, panel,
                            includeHyperLinks, expressionFunctions);
                        IReportChildCanvasDataSource childCanvasDataSource = null;
                        ReportCanvasAdapter.Bind(definition, detailCanvas, state, resolver, currentUserContext, userContext,
                            urlResolver, storedFileCache, nameTable, childCanvasDataSource,
                            expressionFunctions,
                            timeZoneOffsetMinutes, paletteDictionary);

                        // With WidthRender 0, any item after the first in a row wraps, giving one
                        // item per row. Otherwise an item wraps when it would pass availableWidth:
                        // with 760 available and 300-wide items, X goes 0, then 300, and the third
                        // wraps because 600 + 300 = 900 > 760. Item 0 never moves down, and hidden
                        // items never wrap.
                        bool createNewRowForElement = false;
                        if (state.Control.Visible && ((definition.WidthRender == 0 ? detailPositionX > 0 : (detailPositionX + GetSizeX(detailCanvas, nameTable, expressionFunctions).Value > availableWidth))))
                        {
                            detailPositionX = 0;
                            if (itemIndex > 0)
                            {
                                detailPositionY = runningDetaiCanvasTotalHeight;
                                createNewRowForElement = true;
                            }
                        }
                        // The top margin applies only when no report header, no page header and no
                        // group header canvas has been printed; perhapsIsBottomOfPage is set by
                        // PrintGroupHeaders.
                        int topMargin = 0;
                        if (isTopOfReport == false && isTopOfPage == false && perhapsIsBottomOfPage == false)
                        {
                            // this is the margin for between pages, and definitely isn't the first page, and isn't the page header
                            topMargin = definition.RenderMarginTop;
                        }

                        SizeResult resultY, resultX;
                        ReportCanvasAdapter.Bind_SetCanvasStyle(definition, detailCanvas, state, resolver, nameTable, userContext,
                            detailPositionY + topMargin, detailPositionX + definition.RenderMarginLeft, out resultY, out resultX,
                            urlResolver,
                            timeZoneOffsetMinutes, expressionFunctions);
                        // Without a fixed render width, the panel takes the width of the item just
                        // styled.
                        if (definition.WidthRender == 0)
                        {
                            panel.SetWidth(resultX.Value);
                            panel.LayoutFlags = resultX.IsProportional ? panel.LayoutFlags | AbsoluteLayoutFlags.WidthProportional : panel.LayoutFlags;
                        }

                        if (state.Control.Visible)
                        {
                            // A wrapped item adds its height to both running heights. While still
                            // in the first row, every visible item resets the height to its own
                            // height plus topMargin, so the last one in that row decides. In later
                            // rows only the item that opened the row adds height.
                            if (createNewRowForElement)
                            {
                                runningHeight += resultY.Value;
                                panel.SetHeight(runningHeight);
                                panel.LayoutFlags = resultY.IsProportional ? panel.LayoutFlags | AbsoluteLayoutFlags.HeightProportional : panel.LayoutFlags;

                                runningDetaiCanvasTotalHeight += resultY.Value;
                            }
                            else if (detailPositionY == 0)
                            {
                                // always need the height to scale to fit the first control
                                runningHeight = resultY.Value + topMargin;
                                panel.SetHeight(runningHeight);
                                panel.LayoutFlags = resultY.IsProportional ? panel.LayoutFlags | AbsoluteLayoutFlags.HeightProportional : panel.LayoutFlags;

                                runningDetaiCanvasTotalHeight = resultY.Value;
                            }
                            // A visible item settles the section state: the next details continue
                            // in this panel, while the next group header or footer starts a new
                            // one.
                            changeDetailSection = false;
                            changeGroupHeaderSection = true;
                            changeGroupFooterSection = true;
                            detailPositionX += GetSizeX(detailCanvas, nameTable, expressionFunctions).Value;

                            panel.Visible = true;
                        }

                        // The page number is written even when nothing in the panel became
                        // visible.
                        panel.Page = page;

                        // This item's keys become the baseline for the next comparison.
                        for (int i = 0; i < groupByBreakdownCount; i++)
                        {
                            Array.Copy(currentGroupByKeys[i], previousGroupByKeys[i], groupByKeyFields[i].Length);
                        }
                        isFirstIteration = false;
                    }
                }

                // After the last item every open level is closed, from the innermost to the
                // outermost; the resolver was last set to the final rendered item.
                PrintGroupFooters(0, groupByBreakdownCount, ref previousGroupByIndex,
                    ref changeGroupHeaderSection, ref changeGroupFooterSection,
                    ref groupFooterLeft, ref groupFooterTop, ref groupFooterPanel, ref groupFooterPanelHeight,
                    ref changeDetailSection,
                    parentControl, definition, resolver, userContext, groupByBreakdownIndexes, breakdownGroupFooterCanvas,
                    groupByKeyFields, includeHyperLinks, urlResolver, storedFileCache, availableWidth, page,
                    expressionFunctions,
                    timeZoneOffsetMinutes, paletteDictionary);
            }

            if (pageFooterCanvas != null)
            {
                int pageFooterMarginTop = 0;
                int pageFooterMarginLeft = definition.RenderMarginLeft;
                // The bottom margin is included in the page footer's initial height only when
                // there is no report footer; both footers are styled at top 0.
                if (isBottomOfReport == false)
                {
                    pageFooterMarginTop = definition.RenderMarginBottom;
                }

                // Footer sections bind against the last item, with a child data source spanning
                // all items.
                if (resolver.ItemCount > 0)
                {
                    resolver.ItemIndex = resolver.ItemCount - 1;
                }
                Panel p = new Panel();
                p.Position = Rendering.Position.Relative;
                p.SetHeight(pageFooterCanvas.SizeY + pageFooterMarginTop);
                p.SetWidth(definition.WidthRender > 0 ? definition.WidthRender : -1);
                parentControl.Controls.Add(p);

                var nameTable = new ReportExpressionNameTable();
                var state = ReportCanvasAdapter.Load(pageFooterCanvas, p,
                    includeHyperLinks, expressionFunctions);
                IReportChildCanvasDataSource childCanvasDataSource = new ReportChildCanvasDataSource(
                    definition, resolver, 0, resolver.ItemCount - 1, currentUserContext, userContext, storedFileCache,
                    urlResolver, expressionFunctions, timeZoneOffsetMinutes, paletteDictionary);
                ReportCanvasAdapter.Bind(definition, pageFooterCanvas, state, resolver, currentUserContext, userContext,
                    urlResolver, storedFileCache, nameTable, childCanvasDataSource,
                    expressionFunctions,
                    timeZoneOffsetMinutes, paletteDictionary);
                ReportLoader.SizeResult resultY, resultX;
                ReportCanvasAdapter.Bind_SetCanvasStyle(definition, pageFooterCanvas, state, resolver, nameTable, userContext,
                    0, pageFooterMarginLeft, out resultY, out resultX,
                    urlResolver,
                    timeZoneOffsetMinutes, expressionFunctions);
                p.SetHeight(resultY.Value);
                p.LayoutFlags = resultY.IsProportional ? p.LayoutFlags | AbsoluteLayoutFlags.HeightProportional : p.LayoutFlags;
                p.SetWidth(resultX.Value);
                p.LayoutFlags = resultX.IsProportional ? p.LayoutFlags | AbsoluteLayoutFlags.WidthProportional : p.LayoutFlags;
            }

            if (reportFooterCanvas != null)
            {
                int reportFooterMarginTop = 0;
                int reportFooterMarginLeft = definition.RenderMarginLeft;
                // The report footer always includes the bottom margin in its initial height, which
                // the styled size then replaces.
                reportFooterMarginTop = definition.RenderMarginBottom;

                if (resolver.ItemCount > 0)
                {
                    resolver.ItemIndex = resolver.ItemCount - 1;
                }
                Panel p = new Panel();
                p.CanvasType = ReportCanvasType.ReportFooter;
                p.Position = Rendering.Position.Relative;
                p.SetHeight(reportFooterCanvas.SizeY + reportFooterMarginTop);
                p.SetWidth(definition.WidthRender > 0 ? definition.WidthRender : -1);
                parentControl.Controls.Add(p);

                var nameTable = new ReportExpressionNameTable();
                var state = ReportCanvasAdapter.Load(reportFooterCanvas, p,
                    includeHyperLinks, expressionFunctions);
                IReportChildCanvasDataSource childCanvasDataSource = new ReportChildCanvasDataSource(
                    definition, resolver, 0, resolver.ItemCount - 1, currentUserContext, userContext, storedFileCache,
                    urlResolver, expressionFunctions, timeZoneOffsetMinutes, paletteDictionary);
                ReportCanvasAdapter.Bind(definition, reportFooterCanvas, state, resolver, currentUserContext, userContext,
                    urlResolver, storedFileCache, nameTable, childCanvasDataSource,
                    expressionFunctions,
                    timeZoneOffsetMinutes, paletteDictionary);
                ReportLoader.SizeResult resultY, resultX;
                ReportCanvasAdapter.Bind_SetCanvasStyle(definition, reportFooterCanvas, state, resolver, nameTable, userContext,
                    0, reportFooterMarginLeft, out resultY, out resultX,
                    urlResolver,
                    timeZoneOffsetMinutes, expressionFunctions);
                p.SetHeight(resultY.Value);
                p.LayoutFlags = resultY.IsProportional ? p.LayoutFlags | AbsoluteLayoutFlags.HeightProportional : p.LayoutFlags;
                p.SetWidth(resultX.Value);
                p.LayoutFlags = resultX.IsProportional ? p.LayoutFlags | AbsoluteLayoutFlags.WidthProportional : p.LayoutFlags;
            }
            // Drops every control still hidden after binding, including detail and group panels
            // that never received a visible canvas.
            RemoveHiddenElements(parentControl);
        }

        /// <summary>
        /// Removes invisible children from panel and, depth first, from every nested panel, and
        /// returns the number of visible controls found at all depths. Removal waits until after
        /// the loop, so the collection is not modified while it is being enumerated. A nested panel
        /// is cleaned before its own visibility is checked, so a hidden panel is cleaned and then
        /// removed.
        /// </summary>
        private static int RemoveHiddenElements(Panel panel)
        {
            int visibleCount = 0;
            List<Control> toRemove = new List<Control>();
            foreach (Control c in panel.Controls)
            {
                Panel cp = c as Panel;
                if (cp != null)
                {
                    visibleCount += RemoveHiddenElements(cp);
                }
                if (c.Visible)
                {
                    visibleCount++;
                }
                else
                {
                    toRemove.Add(c);
                }
            }
            foreach (Control c in toRemove)
            {
                panel.Controls.Remove(c);
            }
            return visibleCount;
        }

        /// <summary>
        /// Prints group headers for the levels from groupByIndexFrom through the innermost, outer
        /// level first, at the resolver's current item. Each level either reuses the current header
        /// panel or starts a new hidden one when the level differs from previousGroupByIndex or a
        /// change was requested. Canvases flow left to right and wrap inside it like detail items.
        /// Every processed level sets changeDetailSection, and hasGroupHeaderCanvas is set once any
        /// level has a header canvas, visible or not.
        /// </summary>
        private static void PrintGroupHeaders(int groupByIndexFrom, int groupByBreakdownCount, ref int previousGroupByIndex,
            ref bool changeGroupHeaderSection, ref bool changeGroupFooterSection,
            ref double groupHeaderLeft, ref double groupHeaderTop, ref Panel groupHeaderPanel, ref double groupHeaderPanelHeight,
            ref bool hasGroupHeaderCanvas,
            ref bool changeDetailSection,
            Panel parentControl, ReportDefinition definition, IReportResolver resolver,
            UserContextRoleMember userContext,
            int[] groupByBreakdownIndexes,
            ReportCanvas[] breakdownGroupHeaderCanvas,
            string[][] groupByKeyFields,
            bool includeHyperLinks,
            IUrlResolver urlResolver,
            ReportStoredFileCache storedFileCache,
            int availableWidth,
            int page,
            IExpressionFunctions expressionFunctions,
            int timeZoneOffsetMinutes,
            Dictionary<string, int[]> paletteDictionary)
        {
            for (int groupByBreakdownCountIndex = groupByIndexFrom; groupByBreakdownCountIndex < groupByBreakdownCount; groupByBreakdownCountIndex++)
            {
                // Moving to a different level forces new header and footer panels, so two levels
                // never share a panel.
                if (previousGroupByIndex != groupByBreakdownCountIndex)
                {
                    changeGroupHeaderSection = true;
                    changeGroupFooterSection = true;
                    previousGroupByIndex = groupByBreakdownCountIndex;
                }

                if (changeGroupHeaderSection)
                {
                    // need to create new Stack for group header
                    changeGroupHeaderSection = false;
                    groupHeaderLeft = 0;
                    groupHeaderTop = 0;
                    groupHeaderPanel = new Panel();
                    groupHeaderPanel.CanvasType = ReportCanvasType.DefaultCount_;
                    groupHeaderPanel.Position = Rendering.Position.Relative;
                    groupHeaderPanel.SetWidth(definition.WidthRender > 0 ? definition.WidthRender : -1);
                    groupHeaderPanel.Visible = false;
                    groupHeaderPanelHeight = 0;
                    parentControl.Controls.Add(groupHeaderPanel);
                }
                // Set even for levels without a header canvas, so any processed level makes the
                // next detail start a new panel.
                changeDetailSection = true;

                int breakdownIndex = groupByBreakdownIndexes[groupByBreakdownCountIndex];
                // The level maps back to its breakdown index to find the canvas; a level with only
                // a footer canvas prints nothing here.
                ReportCanvas c = breakdownGroupHeaderCanvas[breakdownIndex];
                if (c != null)
                {
                    UserContextRoleMember currentUserContext = userContext;
                    int firstChildCanvasIndex, lastChildCanvasIndex;
                    // The child range is derived from the resolver's current item and this level's
                    // key fields, where the report-level sections pass 0 and ItemCount - 1.
                    ReportChildCanvasUtilities.DeriveGroupCanvasChildIndexes(resolver, groupByKeyFields[groupByBreakdownCountIndex],
                        out firstChildCanvasIndex, out lastChildCanvasIndex);

                    var nameTable = new ReportExpressionNameTable();
                    var state = ReportCanvasAdapter.Load(c, groupHeaderPanel, includeHyperLinks, expressionFunctions);
                    IReportChildCanvasDataSource childCanvasDataSource = new ReportChildCanvasDataSource(
                        definition,
                        resolver, firstChildCanvasIndex, lastChildCanvasIndex, currentUserContext, userContext,
                        storedFileCache, urlResolver, expressionFunctions, timeZoneOffsetMinutes, paletteDictionary);
                    ReportCanvasAdapter.Bind(definition, c, state, resolver, currentUserContext, userContext,
                        urlResolver, storedFileCache, nameTable, childCanvasDataSource,
                        expressionFunctions,
                        timeZoneOffsetMinutes, paletteDictionary);

                    bool createNewRowForElement = false;
                    if (state.Control.Visible)
                    {
                        // Same wrap rule as the detail loop, with no first-item exception. A
                        // canvas wider than availableWidth wraps even at left 0, moving down by
                        // the current panel height, which is 0 in a fresh panel.
                        if (definition.WidthRender == 0 ?
                            (groupHeaderLeft > 0) :
                            ((groupHeaderLeft + GetSizeX(c, nameTable, expressionFunctions).Value > availableWidth)))
                        {
                            groupHeaderLeft = 0;
                            groupHeaderTop += groupHeaderPanelHeight;
                            createNewRowForElement = true;
                        }
                    }

                    SizeResult resultY, resultX;
                    ReportCanvasAdapter.Bind_SetCanvasStyle(definition, c, state, resolver, nameTable, userContext, groupHeaderTop, groupHeaderLeft + definition.RenderMarginLeft, out resultY, out resultX,
                        urlResolver,
                        timeZoneOffsetMinutes, expressionFunctions);
                    if (definition.WidthRender == 0)
                    {
                        groupHeaderPanel.SetWidth(resultX.Value);
                        groupHeaderPanel.LayoutFlags = resultX.IsProportional ? groupHeaderPanel.LayoutFlags | AbsoluteLayoutFlags.WidthProportional : groupHeaderPanel.LayoutFlags;
                    }

                    if (state.Control.Visible)
                    {
                        if (createNewRowForElement)
                        {
                            // A wrapped canvas adds its height. A canvas in the first row replaces
                            // the height, so the last one in that row decides. Group panels add no
                            // top margin.
                            groupHeaderPanelHeight += resultY.Value;
                            groupHeaderPanel.LayoutFlags = resultY.IsProportional ? groupHeaderPanel.LayoutFlags | AbsoluteLayoutFlags.HeightProportional : groupHeaderPanel.LayoutFlags;
                            groupHeaderPanel.SetHeight(groupHeaderPanelHeight);
                        }
                        else if (groupHeaderTop == 0)
                        {
                            // always need the height to scale to fit the first control
                            groupHeaderPanelHeight = resultY.Value;
                            groupHeaderPanel.LayoutFlags = resultY.IsProportional ? groupHeaderPanel.LayoutFlags | AbsoluteLayoutFlags.HeightProportional : groupHeaderPanel.LayoutFlags;
                            groupHeaderPanel.SetHeight(groupHeaderPanelHeight);
                        }
                        groupHeaderLeft += GetSizeX(c, nameTable, expressionFunctions).Value;

                        groupHeaderPanel.Visible = true;
                    }

                    // The page is set even when the canvas stayed hidden.
                    groupHeaderPanel.Page = page;
                    hasGroupHeaderCanvas = true;
                }
            }
        }

        /// <summary>
        /// Footer counterpart of PrintGroupHeaders. It walks from the innermost level down to
        /// groupByIndexTo, so inner groups close before outer ones, with the same panel reuse and
        /// wrapping rules. It binds at whatever item the resolver points to, which the caller keeps
        /// on the last item of the closing groups. Footer panels are marked GroupFooter, and the
        /// header-canvas flag is not touched.
        /// </summary>
        private static void PrintGroupFooters(int groupByIndexTo, int groupByBreakdownCount, ref int previousGroupByIndex,
            ref bool changeGroupHeaderSection, ref bool changeGroupFooterSection,
            ref double groupFooterLeft, ref double groupFooterTop, ref Panel groupFooterPanel, ref double groupFooterPanelHeight,
            ref bool changeDetailSection,
            Panel parentControl, ReportDefinition definition, IReportResolver resolver,
            UserContextRoleMember userContext,
            int[] groupByBreakdownIndexes,
            ReportCanvas[] breakdownGroupFooterCanvas,
            string[][] groupByKeyFields,
            bool includeHyperLinks,
            IUrlResolver urlResolver,
            ReportStoredFileCache storedFileCache,
            int availableWidth,
            int page,
            IExpressionFunctions expressionFunctions,
            int timeZoneOffsetMinutes,
            Dictionary<string, int[]> paletteDictionary)
        {
            for (int groupByBreakdownCountIndex = groupByBreakdownCount - 1; groupByBreakdownCountIndex >= groupByIndexTo; groupByBreakdownCountIndex--)
            {
                // A change of level forces new panels, exactly as in PrintGroupHeaders.
                if (previousGroupByIndex != groupByBreakdownCountIndex)
                {
                    changeGroupHeaderSection = true;
                    changeGroupFooterSection = true;

                    previousGroupByIndex = groupByBreakdownCountIndex;
                }

                if (changeGroupFooterSection)
                {
                    // need to create new Stack for group footer
                    changeGroupFooterSection = false;
                    groupFooterLeft = 0;
                    groupFooterTop = 0;
                    groupFooterPanel = new Panel();
                    groupFooterPanel.CanvasType = ReportCanvasType.GroupFooter;
                    groupFooterPanel.Position = Rendering.Position.Relative;
                    groupFooterPanel.SetWidth(definition.WidthRender > 0 ? definition.WidthRender : -1);
                    groupFooterPanel.Visible = false;
                    groupFooterPanelHeight = 0;
                    parentControl.Controls.Add(groupFooterPanel);
                }
                // Any closed level makes the next detail item start a new panel.
                changeDetailSection = true;

                int breakdownIndex = groupByBreakdownIndexes[groupByBreakdownCountIndex];
                ReportCanvas c = breakdownGroupFooterCanvas[breakdownIndex];
                if (c != null)
                {
                    UserContextRoleMember currentUserContext = userContext;
                    int firstChildCanvasIndex, lastChildCanvasIndex;
                    // The child range is derived from the resolver's current item, the last item
                    // of the group being closed.
                    ReportChildCanvasUtilities.DeriveGroupCanvasChildIndexes(
                        resolver, groupByKeyFields[groupByBreakdownCountIndex], out firstChildCanvasIndex, out lastChildCanvasIndex);

                    var nameTable = new ReportExpressionNameTable();
                    var state = ReportCanvasAdapter.Load(c, groupFooterPanel, includeHyperLinks, expressionFunctions);
                    IReportChildCanvasDataSource childCanvasDataSource = new ReportChildCanvasDataSource(
                        definition,
                        resolver, firstChildCanvasIndex, lastChildCanvasIndex, currentUserContext, userContext,
                        storedFileCache, urlResolver, expressionFunctions, timeZoneOffsetMinutes, paletteDictionary);
                    ReportCanvasAdapter.Bind(definition, c, state, resolver, currentUserContext, userContext,
                        urlResolver, storedFileCache, nameTable, childCanvasDataSource,
                        expressionFunctions,
                        timeZoneOffsetMinutes, paletteDictionary);

                    bool createNewRowForElement = false;
                    if (state.Control.Visible)
                    {
                        // Same wrap rule as PrintGroupHeaders.
                        if (definition.WidthRender == 0 ?
                            (groupFooterLeft > 0) :
                            ((groupFooterLeft + GetSizeX(c, nameTable, expressionFunctions).Value > availableWidth)))
                        {
                            groupFooterLeft = 0;
                            groupFooterTop += groupFooterPanelHeight;
                            createNewRowForElement = true;
                        }
                    }

                    SizeResult resultY, resultX;
                    ReportCanvasAdapter.Bind_SetCanvasStyle(definition, c, state, resolver, nameTable, userContext, groupFooterTop, groupFooterLeft + definition.RenderMarginLeft, out resultY, out resultX,
                        urlResolver,
                        timeZoneOffsetMinutes, expressionFunctions);
                    if (definition.WidthRender == 0)
                    {
                        groupFooterPanel.SetWidth(resultX.Value);
                        groupFooterPanel.LayoutFlags = resultX.IsProportional ? groupFooterPanel.LayoutFlags | AbsoluteLayoutFlags.WidthProportional : groupFooterPanel.LayoutFlags;
                    }

                    if (state.Control.Visible)
                    {
                        // Height bookkeeping matches the header panel: a wrapped canvas adds its
                        // height, and a first-row canvas replaces it.
                        if (createNewRowForElement)
                        {
                            groupFooterPanelHeight += resultY.Value;
                            groupFooterPanel.LayoutFlags = resultY.IsProportional ? groupFooterPanel.LayoutFlags | AbsoluteLayoutFlags.HeightProportional : groupFooterPanel.LayoutFlags;
                            groupFooterPanel.SetHeight(groupFooterPanelHeight);
                        }
                        else if (groupFooterTop == 0)
                        {
                            // always need the height to scale to fit the first control
                            groupFooterPanelHeight = resultY.Value;
                            groupFooterPanel.LayoutFlags = resultY.IsProportional ? groupFooterPanel.LayoutFlags | AbsoluteLayoutFlags.HeightProportional : groupFooterPanel.LayoutFlags;
                            groupFooterPanel.SetHeight(groupFooterPanelHeight);
                        }
                        groupFooterLeft += GetSizeX(c, nameTable, expressionFunctions).Value;

                        groupFooterPanel.Visible = true;
                    }

                    groupFooterPanel.Page = page;
                }
            }
        }
    }
}
