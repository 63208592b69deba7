/*
 * Decides whether two report breakdowns are close enough to share resolver results, and collects
 * the field names that a breakdown's conditions and sorts depend on. The equality check compares
 * the fixed properties first, then the groups enabled by the caller's flags. It hands condition
 * and join comparison to their helpers and compares sort expressions through the sort helper.
 * Field collection builds each condition formula by merging the event-ref filter formula into the
 * breakdown formula, parses it with a shared name table, and expands every referenced name through
 * ReportResolver into the caller's list. The overall and row formula getters share one merge
 * routine and differ only in which level id, keys and formula they pass in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalneTor.GameAnalysis.EventRef;
using FenlaNor.AMS.Expressions;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Reporting;

namespace FenlaNor.AMS.ReportEngine
{
    /// <summary>
    /// Holds no state; every method works only on its arguments and the caller's list.
    /// </summary>
    internal static class ReportBreakdownHelper
    {
        /// <summary>
        /// Decides whether two breakdowns are close enough to share resolver results. The flags
        /// relax the checks for aggregation, limits, condition formulas, field dates and sort
        /// order. Two null breakdowns are equal.
        /// </summary>
        public static bool EqualsForResolver(ReportBreakdown breakdown1, ReportBreakdown breakdown2,
            bool isAggregatedMustMatch, bool conditionFormulaeMustMatch, bool fieldDatesMustMatch, bool sortOrdersMustMatch, bool limitDetailsMustMatch)
        {
            // A mismatch in nullness returns false before any property is read, so later code can
            // read breakdown2 whenever breakdown1 is non-null.
            if ((breakdown1 == null) != (breakdown2 == null))
                return false;

            if (breakdown1 != null)
            {
                // Checks that sit outside a flag test, from here down to the joins, apply on every
                // call whatever flags are passed.
                if (breakdown1.Type != breakdown2.Type)
                    return false;
                if (breakdown1.GroupBy != breakdown2.GroupBy)
                    return false;
                if (breakdown1.MustExistForParent != breakdown2.MustExistForParent)
                    return false;
                // Only whether each breakdown aggregates matters here; two different aggregate
                // functions still match.
                if (isAggregatedMustMatch && ((breakdown1.AggregateFunction == ReportAggregateFunction.None_) != (breakdown2.AggregateFunction == ReportAggregateFunction.None_)))
                    return false;
                if (breakdown1.IsSubset != breakdown2.IsSubset)
                    return false;

                if (limitDetailsMustMatch)
                {
                    if (breakdown1.LimitStyle != breakdown2.LimitStyle)
                        return false;
                    if (breakdown1.LimitMaxCount != breakdown2.LimitMaxCount)
                        return false;
                    // Null and empty limit field lists count as the same, and the set comparison
                    // below runs only when both lists have entries.
                    if ((breakdown1.LimitFields == null || breakdown1.LimitFields.Length == 0) != (breakdown2.LimitFields == null || breakdown2.LimitFields.Length == 0))
                        return false;
                    if (breakdown1.LimitFields != null && breakdown1.LimitFields.Length > 0)
                    {
                        // Limit fields are compared as sets in both directions, so order is
                        // ignored and duplicates are not counted.
                        foreach (ReportBreakdownLimitField field1 in breakdown1.LimitFields)
                        {
                            // Each direction is a nested scan, so [A, A, B] and [B, A] match
                            // because every item of one list is found in the other, despite the
                            // different lengths.
                            bool found = false;
                            foreach (ReportBreakdownLimitField field2 in breakdown2.LimitFields)
                            {
                                if (ReportBreakdownLimitFieldHelper.IsEqual(field2, field1))
                                {
                                    found = true;
                                    break;
                                }
                            }
                            if (!found)
                                return false;
                        }
                        foreach (ReportBreakdownLimitField field2 in breakdown2.LimitFields)
                        {
                            bool found = false;
                            foreach (ReportBreakdownLimitField field1 in breakdown1.LimitFields)
                            {
                                if (ReportBreakdownLimitFieldHelper.IsEqual(field1, field2))
                                {
                                    found = true;
                                    break;
                                }
                            }
                            if (!found)
                                return false;
                        }
                    }
                }

                // With this flag off, event-ref filters and the formula text are ignored, but the
                // structured Condition further down is still compared.
                if (conditionFormulaeMustMatch)
                {
                    // A level id of zero or less means no event-ref filter, so both sides must
                    // agree on having one before the ids are compared.
                    if ((breakdown1.EventRefLevelId > 0) != (breakdown2.EventRefLevelId > 0))
                        return false;
                    if (breakdown1.EventRefLevelId > 0)
                    {
                        if (breakdown1.EventRefLevelId != breakdown2.EventRefLevelId)
                            return false;

                        // Null and empty key lists count as the same; only when both hold keys are
                        // they compared item by item.
                        if ((breakdown1.EventRefItemKeys == null || breakdown1.EventRefItemKeys.Length == 0) != (breakdown2.EventRefItemKeys == null || breakdown2.EventRefItemKeys.Length == 0))
                            return false;
                        if (breakdown1.EventRefItemKeys != null && breakdown1.EventRefItemKeys.Length > 0)
                        {
                            // Event-ref item keys are compared as ordinal, case-sensitive sets in
                            // both directions, ignoring order.
                            foreach (string s1 in breakdown1.EventRefItemKeys)
                            {
                                bool found = false;
                                foreach (string s2 in breakdown2.EventRefItemKeys)
                                {
                                    if (string.Equals(s2, s1, StringComparison.Ordinal))
                                    {
                                        found = true;
                                        break;
                                    }
                                }
                                if (!found)
                                    return false;
                            }
                            foreach (string s2 in breakdown2.EventRefItemKeys)
                            {
                                bool found = false;
                                foreach (string s1 in breakdown1.EventRefItemKeys)
                                {
                                    if (string.Equals(s1, s2, StringComparison.Ordinal))
                                    {
                                        found = true;
                                        break;
                                    }
                                }
                                if (!found)
                                    return false;
                            }
                        }
                    }
                    // The formula text is compared outside the level-id test, so breakdowns
                    // without an event-ref filter still need matching formulas. The comparison
                    // ignores case, but a null formula and an empty one do not match.
                    if (!string.Equals(breakdown1.ConditionFormula, breakdown2.ConditionFormula, StringComparison.OrdinalIgnoreCase))
                        return false;
                }

                // The structured condition is compared on every call, through the condition
                // helper, where null and empty fields and values count as equal and text ignores
                // case.
                if (!ReportBreakdownConditionHelper.EqualsForResolver(breakdown1.Condition, breakdown2.Condition))
                    return false;

                if (fieldDatesMustMatch)
                {
                    // Date bounds are compared as text ignoring case, not as parsed dates, so two
                    // spellings of the same date do not match, and neither do null and empty.
                    if (!string.Equals(breakdown1.FieldDateFrom, breakdown2.FieldDateFrom, StringComparison.OrdinalIgnoreCase))
                        return false;
                    if (!string.Equals(breakdown1.FieldDateTo, breakdown2.FieldDateTo, StringComparison.OrdinalIgnoreCase))
                        return false;
                }

                if (sortOrdersMustMatch)
                {
                    ReportSortExpression[] sorts1 = breakdown1.SortExpressions;
                    ReportSortExpression[] sorts2 = breakdown2.SortExpressions;
                    if ((sorts1 == null || sorts1.Length == 0) != (sorts2 == null || sorts2.Length == 0))
                        return false;
                    if (sorts1 != null && sorts1.Length > 0)
                    {
                        if (sorts1.Length != sorts2.Length)
                            return false;
                        // Sort expressions are compared position by position because sort order is
                        // significant.
                        for (int sortNo = 0; sortNo < sorts1.Length; ++sortNo)
                        {
                            if (!ReportSortExpressionHelper.IsEqual(sorts1[sortNo], sorts2[sortNo], true))
                                return false;
                        }
                    }
                }

                // Joins are compared in order. Unlike the other arrays, a null join list and an
                // empty one are not treated as equal.
                if ((breakdown1.Joins == null) != (breakdown2.Joins == null))
                    return false;
                if (breakdown1.Joins != null)
                {
                    if (breakdown1.Joins.Length != breakdown2.Joins.Length)
                        return false;
                    // Each join is compared with the join at the same index, so the same joins in
                    // a different order make the breakdowns unequal.
                    for (int breakdownNo = 0; breakdownNo < breakdown1.Joins.Length; ++breakdownNo)
                    {
                        if (!ReportBreakdownJoinHelper.EqualsForResolver(breakdown1.Joins[breakdownNo], breakdown2.Joins[breakdownNo]))
                            return false;
                    }
                }
            }

            // Every enabled check passed, or both breakdowns were null.
            return true;
        }

        /// <summary>
        /// Appends to fieldNames the fields used by the breakdown's overall condition, row
        /// condition and sort expressions. It does nothing when the breakdown is not of the
        /// requested type, and duplicates are not removed.
        /// </summary>
        public static void GetReferencedFieldNames(
            SiteParametersContext siteParams, Sport sport, ReportBreakdown breakdown,
            ReportBreakdownType breakdownType, IExpressionFunctions externalFunctions,
            Func<int, IEventRefLevel> findEventRefLevel, List<string> fieldNames, ReportDefinition definition)
        {
            // For a breakdown of another type nothing is parsed and the caller's list is left
            // unchanged.
            if (breakdown.Type == breakdownType)
            {
                // One name table is shared by both condition parses.
                ReportExpressionNameTable nameTable = new ReportExpressionNameTable();

                // The overall condition is parsed with its event-ref filter merged in, so fields
                // used only by that filter are also collected.
                string conditionFormula = GetOverallBreakdownConditionFormulaIncludingEventRefCondition(findEventRefLevel, breakdown);

                // A null parse result is skipped below and adds no names.
                ReportBreakdownConditionParsed condition = ReportBreakdownConditionParsed.CreateFromCondition(breakdown.Condition,
                    conditionFormula, externalFunctions, nameTable);

                if (condition != null)
                {
                    // ReportResolver can expand one referenced name into several field names. All
                    // of them are appended, so a field used by both conditions and a sort appears
                    // several times.
                    foreach (string fieldName in condition.GetReferencedNames())
                        fieldNames.AddRange(ReportResolver.GetReferencedFieldNames(siteParams, sport, fieldName, breakdownType, definition));
                }

                // Same path as the overall condition, but built from the row event-ref level, row
                // keys and row formula.
                string rowConditionFormula = GetRowBreakdownConditionFormulaIncludingEventRefCondition(findEventRefLevel, breakdown);

                ReportBreakdownConditionParsed rowCondition = ReportBreakdownConditionParsed.CreateFromCondition(breakdown.RowCondition,
                    rowConditionFormula, externalFunctions, nameTable);

                if (rowCondition != null)
                {
                    foreach (string fieldName in rowCondition.GetReferencedNames())
                        fieldNames.AddRange(ReportResolver.GetReferencedFieldNames(siteParams, sport, fieldName, breakdownType, definition));
                }

                ReportSortExpression[] sorts = breakdown.SortExpressions;
                // Sort expressions are not parsed here; each raw expression string goes straight
                // to ReportResolver, and a null array adds nothing.
                if (sorts != null)
                {
                    foreach (ReportSortExpression sort in sorts)
                        fieldNames.AddRange(ReportResolver.GetReferencedFieldNames(siteParams, sport, sort.Expression, breakdownType, definition));
                }
            }
        }

        internal static string GetOverallBreakdownConditionFormulaIncludingEventRefCondition(Func<int, IEventRefLevel> findEventRefLevel,
            ReportBreakdown breakdown)
        {
            // Feeds the overall event-ref level id, item keys and condition formula into the
            // shared merge routine.
            return GetBreakdownConditionFormulaIncludingEventRefCondition(findEventRefLevel, 
                breakdown.Type, breakdown.EventRefLevelId, breakdown.EventRefItemKeys, breakdown.ConditionFormula);
        }

        internal static string GetRowBreakdownConditionFormulaIncludingEventRefCondition(Func<int, IEventRefLevel> findEventRefLevel,
            ReportBreakdown breakdown)
        {
            // Feeds the row-level event-ref level id, item keys and formula into the same merge
            // routine, so both getters produce formulas in the same shape.
            return GetBreakdownConditionFormulaIncludingEventRefCondition(findEventRefLevel,
                breakdown.Type, breakdown.RowEventRefLevelId, breakdown.RowEventRefItemKeys, breakdown.RowConditionFormula);
        }

        /// <summary>
        /// For Event and Play breakdowns, joins the event-ref filter formula with the breakdown
        /// formula using AND. Other types return the breakdown formula unchanged.
        /// </summary>
        private static string GetBreakdownConditionFormulaIncludingEventRefCondition(Func<int, IEventRefLevel> findEventRefLevel,
            ReportBreakdownType breakdownType, int breakdownEventRefLevelId, string[] breakdownEventRefItemKeys, string breakdownConditionFormula)
        {
            string conditionFormula = breakdownConditionFormula;

            // Only these two breakdown types get an event-ref formula merged in. For any other
            // type findEventRefLevel is never called and the breakdown formula is returned as is,
            // which may be null.
            if (breakdownType == ReportBreakdownType.Trx || breakdownType == ReportBreakdownType.ConversationThread)
            {
                string eventRefConditionFormula = ReportBreakdownConditionParsed.BuildEventRefConditionFormula(
                    findEventRefLevel, breakdownType, breakdownEventRefLevelId, breakdownEventRefItemKeys);

                // When the event-ref formula is null or empty, nothing is stripped, so "=A>1"
                // comes back still starting with '='. Only a merged result loses its leading '='.
                if (!string.IsNullOrEmpty(eventRefConditionFormula))
                {
                    // A leading '=' is stripped from both parts before joining. For example,
                    // "=A>1" with event-ref "=B=2" gives "(B=2) AND (A>1)".
                    if (!string.IsNullOrEmpty(conditionFormula) && conditionFormula[0] == '=')
                        conditionFormula = conditionFormula.Substring(1);
                    if (!string.IsNullOrEmpty(eventRefConditionFormula) && eventRefConditionFormula[0] == '=')
                        eventRefConditionFormula = eventRefConditionFormula.Substring(1);

                    // With no breakdown formula, the event-ref formula is used alone, without
                    // parentheses.
                    conditionFormula = string.IsNullOrEmpty(conditionFormula) ? eventRefConditionFormula : "(" + eventRefConditionFormula + ") AND (" + conditionFormula + ")";
                }
            }

            // The result is the breakdown formula unchanged, the stripped event-ref formula on its
            // own, or both joined with AND.
            return conditionFormula;
        }
    }
}
