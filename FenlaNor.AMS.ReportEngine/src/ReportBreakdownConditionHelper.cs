/*
 * Replaces placeholder values in a tree of breakdown conditions with values taken from an
 * IReportResolver. Comparison conditions hold strings, and any string containing '{' is split into
 * a field name, a format string and an offset, then looked up and formatted. And, Or and Not
 * conditions recurse into their children. Resolve rebuilds the tree wherever placeholders occur
 * and otherwise hands back the same instance. TryResolve instead splits a condition into a part
 * that resolved completely and a part that did not, and only And is divided. EqualsForResolver
 * compares two trees case-insensitively by type, field, values and children.
 */
using System;
using System.Globalization;
using DalneTor.GameAnalysis.EventRef;
using FenlaNor.AMS.Expressions;
using FenlaNor.AMS.Reporting;

namespace FenlaNor.AMS.ReportEngine
{
    internal static class ReportBreakdownConditionHelper
    {
        /// <summary>
        /// Returns the same instance when no value or child contained a placeholder, and a new
        /// condition otherwise; the caller in the And/Or/Not branch relies on this reference
        /// identity to detect change.
        /// </summary>
        public static ReportBreakdownCondition Resolve(ReportBreakdownCondition condition, IReportResolver resolver)
        {
            switch (condition.Type)
            {
                case ReportBreakdownConditionType.Equals:
                case ReportBreakdownConditionType.NotEquals:
                case ReportBreakdownConditionType.LessThanOrEqualTo:
                case ReportBreakdownConditionType.GreaterThanOrEqualTo:
                case ReportBreakdownConditionType.GreaterThan:
                case ReportBreakdownConditionType.LessThan:
                    // Starts as a copy of the original values so that values without a
                    // placeholder, or whose lookup fails, pass through unchanged.
                    string[] resolvedValues = new string[condition.Values.Length];
                    bool valuesWereResolved = false;
                    for (int valueNo = 0; valueNo < condition.Values.Length; ++valueNo)
                    {
                        string value = condition.Values[valueNo];
                        resolvedValues[valueNo] = value;

                        if (value.IndexOf('{') >= 0)
                        {
                            string fieldName;
                            string formatString;
                            int offset;
                            // When the split fails, the original text is kept in resolvedValues.
                            if (ReportUtils.SplitSourceOffsetValue(value, out fieldName, out formatString, out offset))
                            {
                                object resolvedValue;
                                ReportBenchmarkInfo resolvedTopResultsOrBenchmark;
                                ReportResolverValueType valueType =
                                    resolver.ResolveValue(fieldName, fieldName, out resolvedValue, 0x1C, out resolvedTopResultsOrBenchmark,
                                    ReportAggregateFunction.None_, 0);
                                // A None result leaves the original placeholder text in place.
                                if (valueType != ReportResolverValueType.None)
                                {
                                    // The offset is added to integers and doubles and applied as
                                    // days to DateTime; for any other value type it is ignored.
                                    // For example, an Int32 of 10 with offset 5 and format "D3"
                                    // becomes 15 and is formatted as "015".
                                    if (offset != 0)
                                    {
                                        switch (valueType)
                                        {
                                            case ReportResolverValueType.Int32:
                                                resolvedValue = (int)resolvedValue + offset;
                                                break;
                                            case ReportResolverValueType.Double:
                                                resolvedValue = (double)resolvedValue + offset;
                                                break;
                                            case ReportResolverValueType.DateTime:
                                                resolvedValue = ((DateTime)resolvedValue).AddDays(offset);
                                                break;
                                        }
                                    }

                                    // The format string is placed inside a composite format item,
                                    // so an Int32 15 with format "D3" becomes "{0:D3}" and yields
                                    // "015", using invariant culture.
                                    resolvedValues[valueNo] = string.Format(CultureInfo.InvariantCulture, "{0:" + formatString + "}", resolvedValue);
                                }
                            }

                            // Set for every value containing '{', even when the split or the
                            // lookup failed, so such a condition is still rebuilt with its
                            // unchanged text.
                            valuesWereResolved = true;
                        }
                    }

                    if (valuesWereResolved)
                        return ReportBreakdownCondition.CreateFromValues(condition.Type, condition.RawFieldType, condition.RawFieldName, resolvedValues);
                    break;

                case ReportBreakdownConditionType.And:
                case ReportBreakdownConditionType.Or:
                case ReportBreakdownConditionType.Not:
                    ReportBreakdownCondition[] resolvedChildConditions = new ReportBreakdownCondition[condition.ChildConditions.Length];
                    bool childConditionsWereResolved = false;
                    for (int childConditionNo = 0; childConditionNo < condition.ChildConditions.Length; ++childConditionNo)
                    {
                        resolvedChildConditions[childConditionNo] = Resolve(condition.ChildConditions[childConditionNo], resolver);
                        // Reference comparison works because Resolve returns the identical child
                        // when nothing in it changed; a single changed child causes the parent to
                        // be rebuilt.
                        childConditionsWereResolved = childConditionsWereResolved || (resolvedChildConditions[childConditionNo] != condition.ChildConditions[childConditionNo]);
                    }

                    if (childConditionsWereResolved)
                        return ReportBreakdownCondition.CreateFromChildConditions(condition.Type, resolvedChildConditions);
                    break;

                default:
                    // Any condition type other than the six comparisons and And, Or and Not throws
                    // here, including inside nested children.
                    throw new InvalidOperationException("Unexpected type = " + condition.Type.ToString());
            }

            return condition;
        }

        /// <summary>
        /// On full resolution resolvedCondition is set and unresolvedCondition is null; when
        /// nothing can be resolved, resolvedCondition is null and unresolvedCondition is the
        /// original instance; only an And with some resolved children sets both. Callers test
        /// unresolvedCondition for null to detect full resolution, as the recursion below does.
        /// </summary>
        public static void TryResolve(ReportBreakdownCondition condition, IReportResolver resolver,
            out ReportBreakdownCondition resolvedCondition, out ReportBreakdownCondition unresolvedCondition)
        {
            switch (condition.Type)
            {
                case ReportBreakdownConditionType.Equals:
                case ReportBreakdownConditionType.NotEquals:
                case ReportBreakdownConditionType.LessThanOrEqualTo:
                case ReportBreakdownConditionType.GreaterThanOrEqualTo:
                case ReportBreakdownConditionType.GreaterThan:
                case ReportBreakdownConditionType.LessThan:
                    string[] resolvedValues = new string[condition.Values.Length];
                    int resolvedCount = 0;

                    string[] unresolvedValues = new string[condition.Values.Length];
                    int unresolvedCount = 0;

                    for (int valueNo = 0; valueNo < condition.Values.Length; ++valueNo)
                    {
                        string value = condition.Values[valueNo];

                        string resolvedValue = null;
                        // A value is unresolved only when it contains '{' and either the split
                        // fails or the resolver returns None; plain values count as resolved as
                        // they are.
                        if (value.IndexOf('{') >= 0)
                        {
                            string fieldName;
                            string formatString;
                            int offset;
                            if (ReportUtils.SplitSourceOffsetValue(value, out fieldName, out formatString, out offset))
                            {
                                object resolvedValueObject;
                                ReportBenchmarkInfo resolvedTopResultsOrBenchmark;
                                ReportResolverValueType valueType =
                                    resolver.ResolveValue(fieldName, fieldName, out resolvedValueObject, 0x1C, out resolvedTopResultsOrBenchmark,
                                    ReportAggregateFunction.None_, 0);
                                if (valueType != ReportResolverValueType.None)
                                {
                                    if (offset != 0)
                                    {
                                        switch (valueType)
                                        {
                                            case ReportResolverValueType.Int32:
                                                resolvedValueObject = (int)resolvedValueObject + offset;
                                                break;
                                            case ReportResolverValueType.Double:
                                                resolvedValueObject = (double)resolvedValueObject + offset;
                                                break;
                                            case ReportResolverValueType.DateTime:
                                                resolvedValueObject = ((DateTime)resolvedValueObject).AddDays(offset);
                                                break;
                                        }
                                    }

                                    // Uses the same offset and formatting rules as Resolve, so
                                    // both methods produce identical text for the same
                                    // placeholder.
                                    resolvedValue = string.Format(CultureInfo.InvariantCulture, "{0:" + formatString + "}", resolvedValueObject);
                                }
                            }
                        }
                        else
                            resolvedValue = value;

                        if (resolvedValue != null)
                        {
                            resolvedValues[resolvedCount] = resolvedValue;
                            ++resolvedCount;
                        }
                        else
                        {
                            unresolvedValues[unresolvedCount] = value;
                            ++unresolvedCount;
                        }
                    }

                    // The values of a list are alternatives (joined with OR), so the list cannot
                    // be split safely: anything short of full resolution returns the whole
                    // condition as unresolved.
                    if (resolvedCount == condition.Values.Length)
                    {
                        resolvedCondition = ReportBreakdownCondition.CreateFromValues(condition.Type, condition.RawFieldType, condition.RawFieldName, resolvedValues);
                        unresolvedCondition = null;
                    }
                    else
                    {
                        resolvedCondition = null;
                        unresolvedCondition = condition;
                    }
                    break;

                case ReportBreakdownConditionType.And:
                case ReportBreakdownConditionType.Or:
                case ReportBreakdownConditionType.Not:
                    // Only AllOf can be split into a resolved and an unresolved part; the others need all child conditions to resolve
                    ReportBreakdownCondition[] resolvedChildConditions = new ReportBreakdownCondition[condition.ChildConditions.Length];
                    int resolvedChildCount = 0;

                    ReportBreakdownCondition[] unresolvedChildConditions = new ReportBreakdownCondition[condition.ChildConditions.Length];
                    int unresolvedChildCount = 0;

                    for (int childConditionNo = 0; childConditionNo < condition.ChildConditions.Length; ++childConditionNo)
                    {
                        ReportBreakdownCondition resolvedChildCondition;
                        ReportBreakdownCondition unresolvedChildCondition;
                        TryResolve(condition.ChildConditions[childConditionNo], resolver, out resolvedChildCondition, out unresolvedChildCondition);
                        // A child counts as resolved only when nothing in it is left over; a child
                        // And that split partially is treated as unresolved.
                        if (unresolvedChildCondition == null)
                        {
                            resolvedChildConditions[resolvedChildCount] = resolvedChildCondition;
                            ++resolvedChildCount;
                        }
                        else
                        {
                            // The original child, not its unresolved part, is stored, so a
                            // partially split child goes whole into the unresolved side.
                            unresolvedChildConditions[unresolvedChildCount] = condition.ChildConditions[childConditionNo];
                            ++unresolvedChildCount;
                        }
                    }

                    // A condition with no children passes this test and is returned as resolved.
                    if (resolvedChildCount == condition.ChildConditions.Length)
                    {
                        resolvedCondition = ReportBreakdownCondition.CreateFromChildConditions(condition.Type, resolvedChildConditions);
                        unresolvedCondition = null;
                    }
                    else
                    {
                        // Splitting is valid for And because And(resolved part) combined by And
                        // with And(unresolved part) matches the original. For example, And(A, B,
                        // C) with only B unresolved yields the resolved And(A', C') and the
                        // unresolved And(B).
                        if (resolvedChildCount > 0 && condition.Type == ReportBreakdownConditionType.And)
                        {
                            // The arrays were sized for all children, and resizing drops the
                            // unused null slots before the conditions are built.
                            Array.Resize(ref resolvedChildConditions, resolvedChildCount);
                            Array.Resize(ref unresolvedChildConditions, unresolvedChildCount);
                            resolvedCondition = ReportBreakdownCondition.CreateFromChildConditions(condition.Type, resolvedChildConditions);
                            unresolvedCondition = ReportBreakdownCondition.CreateFromChildConditions(condition.Type, unresolvedChildConditions);
                        }
                        else
                        {
                            // For Or and Not, or for an And with no resolved child, the original
                            // condition is returned whole.
                            resolvedCondition = null;
                            unresolvedCondition = condition;
                        }
                    }
                    break;

                default:
                    throw new InvalidOperationException("Unexpected type = " + condition.Type.ToString());
            }
        }

        /// <summary>
        /// Two nulls are equal, and one null against a non-null is not equal. Only Type, Field,
        /// Values and ChildConditions are compared; order matters in both arrays.
        /// </summary>
        public static bool EqualsForResolver(ReportBreakdownCondition condition1, ReportBreakdownCondition condition2)
        {
            if ((condition1 == null) != (condition2 == null))
                return false;

            if (condition1 != null)
            {
                if (condition1.Type != condition2.Type)
                    return false;
                // A null Field and an empty Field count as equal, and non-empty fields are
                // compared ignoring case.
                if (string.IsNullOrEmpty(condition1.Field) != string.IsNullOrEmpty(condition2.Field))
                    return false;
                if (!string.IsNullOrEmpty(condition1.Field))
                    if (!string.Equals(condition1.Field, condition2.Field, StringComparison.OrdinalIgnoreCase))
                        return false;
                // Values are compared with ordinal case-insensitive comparison, so "{Year}" and
                // "{YEAR}" match.
                if (!ReportBreakdownConditionHelper.ArrayOfStringIsEqual(condition1.Values, condition2.Values, StringComparison.OrdinalIgnoreCase))
                    return false;
                if (!ReportBreakdownConditionHelper.ArrayOfConditionIsEqual(condition1.ChildConditions, condition2.ChildConditions))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// A null array and an empty array count as equal, as do a null element and an empty
        /// element; otherwise lengths and each element in order must match.
        /// </summary>
        private static bool ArrayOfStringIsEqual(string[] array1, string[] array2, StringComparison comparisonType)
        {
            if ((array1 == null || array1.Length == 0) != (array2 == null || array2.Length == 0))
                return false;

            if (array1 != null && array1.Length > 0)
            {
                // Reaching here means both arrays are non-empty, because the check above rejected
                // any mismatch in emptiness, so array2 cannot be null.
                if (array1.Length != array2.Length)
                    return false;
                for (int valueNo = 0; valueNo < array1.Length; ++valueNo)
                {
                    if (string.IsNullOrEmpty(array1[valueNo]) != string.IsNullOrEmpty(array2[valueNo]))
                        return false;
                    if (!string.IsNullOrEmpty(array1[valueNo]))
                        if (!string.Equals(array1[valueNo], array2[valueNo], comparisonType))
                            return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Applies the same emptiness rules as the string version and recurses through
        /// EqualsForResolver for each pair of children.
        /// </summary>
        private static bool ArrayOfConditionIsEqual(ReportBreakdownCondition[] array1, ReportBreakdownCondition[] array2)
        {
            if ((array1 == null || array1.Length == 0) != (array2 == null || array2.Length == 0))
                return false;

            if (array1 != null && array1.Length > 0)
            {
                if (array1.Length != array2.Length)
                    return false;
                for (int valueNo = 0; valueNo < array1.Length; ++valueNo)
                {
                    if (!ReportBreakdownConditionHelper.EqualsForResolver(array1[valueNo], array2[valueNo]))
                        return false;
                }
            }
            return true;
        }
    }
}
