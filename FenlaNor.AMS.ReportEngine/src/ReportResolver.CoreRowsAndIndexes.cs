/*
 * Groups breakdown aggregate settings, builds per-row component slots, merges and clips people's
 * membership date ranges, and narrows item index arrays using static conditions. The
 * CoreBreakdownParameters, CoreRowComponent and CoreRow types carry per-breakdown state for rows,
 * and InjuryStatusDataSourceGroup turns raw memberships into date ranges with no overlaps.
 * Indexes.GetFilteredItemIndexes reads each name a condition refers to, chooses either an
 * exact-value lookup or a sorted-range lookup, and folds each match array into the source indexes
 * with CombineIndexArrays. The lookup tables are built lazily by stepping a StoreLevelNameTable
 * through every item. They are then cached per name in the Indexes instance, so later filters on
 * the same name reuse them.
 */
using FenlaNor.AMS.Expressions;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Reporting;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace FenlaNor.AMS.ReportEngine
{
    public sealed partial class ReportResolver : IReportResolver
    {
        #region Breakdown Helpers

        /// <summary>
        /// Immutable pair that records which aggregate function a breakdown type uses and the
        /// offset that goes with it; both values are copied straight from a ReportBreakdown.
        /// </summary>
        private sealed class CoreBreakdownAggregateInfo
        {
            public readonly ReportAggregateFunction Function;
            public readonly int Offset;

            public CoreBreakdownAggregateInfo(ReportAggregateFunction function, int offset)
            {
                Function = function;
                Offset = offset;
            }
        }

        /// <summary>
        /// Maps each breakdown type that has an aggregate function to its
        /// CoreBreakdownAggregateInfo. Breakdowns whose function is None_ are left out, so only
        /// types with an aggregate appear. Instances are created only through CreateForBreakdowns,
        /// because the constructor is private.
        /// </summary>
        private sealed class CoreBreakdownParameters
        {
            /// <summary>
            /// A single shared instance with an empty map, returned whenever no breakdown carries
            /// an aggregate, so callers never get null and no separate empty object is allocated
            /// each time.
            /// </summary>
            private static readonly CoreBreakdownParameters _empty = new CoreBreakdownParameters(new Dictionary<ReportBreakdownType, CoreBreakdownAggregateInfo>(0));

            private readonly Dictionary<ReportBreakdownType, CoreBreakdownAggregateInfo> _aggregateInfoByType;

            public static CoreBreakdownParameters Empty
            {
                get { return _empty; }
            }

            /// <summary>
            /// Returns the shared Empty instance when none of the breakdowns has an aggregate. For
            /// example, two breakdowns that both use None_ give Empty, while one breakdown with a
            /// real function gives a new instance with a single entry.
            /// </summary>
            public static CoreBreakdownParameters CreateForBreakdowns(ReportBreakdown[] breakdowns)
            {
                Dictionary<ReportBreakdownType, CoreBreakdownAggregateInfo> aggregateInfoByType = CreateDictionaryForBreakdowns(breakdowns);
                if (aggregateInfoByType.Count > 0)
                {
                    return new CoreBreakdownParameters(aggregateInfoByType);
                }
                return _empty;
            }

            /// <summary>
            /// Builds the map with Dictionary.Add, so two breakdowns of the same type that both
            /// have an aggregate function throw ArgumentException. A duplicate whose function is
            /// None_ is skipped and causes no error.
            /// </summary>
            private static Dictionary<ReportBreakdownType, CoreBreakdownAggregateInfo> CreateDictionaryForBreakdowns(ReportBreakdown[] breakdowns)
            {
                Dictionary<ReportBreakdownType, CoreBreakdownAggregateInfo> aggregateInfoByType = new Dictionary<ReportBreakdownType, CoreBreakdownAggregateInfo>();
                foreach (ReportBreakdown breakdown in breakdowns)
                {
                    if (breakdown.AggregateFunction != ReportAggregateFunction.None_)
                    {
                        aggregateInfoByType.Add(breakdown.Type, new CoreBreakdownAggregateInfo(breakdown.AggregateFunction, breakdown.AggregateOffset));
                    }
                }
                return aggregateInfoByType;
            }

            private CoreBreakdownParameters(Dictionary<ReportBreakdownType, CoreBreakdownAggregateInfo> aggregateInfoByType)
            {
                _aggregateInfoByType = aggregateInfoByType;
            }

            /// <summary>
            /// Returns null when the type has no entry, because TryGetValue leaves the out value at
            /// its default; callers must treat null as "no aggregate for this breakdown".
            /// </summary>
            public CoreBreakdownAggregateInfo GetAggregateInfoByType(ReportBreakdownType breakdownType)
            {
                CoreBreakdownAggregateInfo info;
                _aggregateInfoByType.TryGetValue(breakdownType, out info);
                return info;
            }

            /// <summary>
            /// Rebuilds the map for the given breakdowns and checks that it holds exactly the same
            /// types, each with the same function and offset. Breakdowns that have no aggregate do
            /// not affect the result.
            /// </summary>
            public bool IsMatchForBreakdowns(ReportBreakdown[] breakdowns)
            {
                Dictionary<ReportBreakdownType, CoreBreakdownAggregateInfo> otherInfoByType = CreateDictionaryForBreakdowns(breakdowns);
                // If the counts are equal and every key of the other map is found here, the two
                // key sets are the same; that is why checking in one direction is enough.
                if (otherInfoByType.Count != _aggregateInfoByType.Count)
                {
                    return false;
                }

                foreach (KeyValuePair<ReportBreakdownType, CoreBreakdownAggregateInfo> pair in otherInfoByType)
                {
                    CoreBreakdownAggregateInfo info;
                    if (!_aggregateInfoByType.TryGetValue(pair.Key, out info))
                    {
                        return false;
                    }
                    if (pair.Value.Function != info.Function || pair.Value.Offset != info.Offset)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Mutable per-breakdown slot in a row: an index, which starts at -1 until it is set, and
        /// the indexes of the row's aggregates.
        /// </summary>
        private sealed class CoreRowComponent
        {
            /// <summary>
            /// Every new component shares this one zero-length array until AggregateIndexes is
            /// given a new array. A zero-length array has no elements to write, so sharing it
            /// cannot leak values between components.
            /// </summary>
            private static readonly int[] _emptyAggregateIndexes = new int[0];

            public int Index = -1;
            public int[] AggregateIndexes = _emptyAggregateIndexes;
        }

        /// <summary>
        /// A row of the resolved report, holding child resolvers, flags, and one CoreRowComponent
        /// for each breakdown type, indexed by the type's integer value.
        /// </summary>
        private sealed class CoreRow
        {
            public ReportResolver[] ChildData;
            public ReportResolverItemFlags Flags;

            /// <summary>
            /// The array has a fixed 48 slots, so any ReportBreakdownType whose integer value is
            /// outside 0 to 47 makes the get and set accessors throw IndexOutOfRangeException.
            /// </summary>
            private readonly CoreRowComponent[] _componentByType = new CoreRowComponent[48];

            public CoreRow()
            {
                // Each slot is filled with its own component up front, so GetComponentByType
                // returns a usable object even for types that were never set.
                for (int i = 0; i < 48; ++i)
                {
                    _componentByType[i] = new CoreRowComponent();
                }
            }

            /// <summary>
            /// Replaces the slot's object rather than changing it, so one component passed to
            /// several rows or types is shared by all of them; passing null puts null in the slot.
            /// </summary>
            public void SetComponentByType(ReportBreakdownType breakdownType, CoreRowComponent value)
            {
                _componentByType[(int)breakdownType] = value;
            }

            public CoreRowComponent GetComponentByType(ReportBreakdownType breakdownType)
            {
                return _componentByType[(int)breakdownType];
            }
        }

        /// <summary>
        /// Simple holder for an optional as-of date and a person; both start as null.
        /// </summary>
        private class BenchmarkContext
        {
            public DateTime? DateAsOf { get; set; }

            public Person Person { get; set; }
        }

        /// <summary>
        /// Converts group membership records into one set of non-overlapping date ranges per
        /// person, then clips those ranges to a reporting window.
        /// </summary>
        private static class InjuryStatusDataSourceGroup
        {
            /// <summary>
            /// Each person's list keeps one rule: no two stored ranges overlap. A new membership
            /// absorbs every stored range it overlaps and is then stored as one wider range. Ranges
            /// from different people are never merged.
            /// </summary>
            private static IList<ReportPersonDateRange> FlattenGroupMemberships(ReportMembership[] groupMembers)
            {
                Dictionary<int, List<ReportPersonDateRange>> rangesByPerson = new Dictionary<int, List<ReportPersonDateRange>>();
                foreach (ReportMembership member in groupMembers)
                {
                    ReportPersonDateRange range = new ReportPersonDateRange(member.PersonId, member.DateStart, member.DateEnd);
                    List<ReportPersonDateRange> personRanges;
                    if (rangesByPerson.TryGetValue(member.PersonId, out personRanges))
                    {
                        // Keep merging with overlapping ranges until none overlap anymore
                        bool merged;
                        do
                        {
                            merged = false;
                            for (int i = 0; i < personRanges.Count; ++i)
                            {
                                // The test is inclusive at both ends, so a range ending on the
                                // same instant another starts is merged with it. Ranges separated
                                // by any gap, even a short one, stay apart.
                                if (range.DateEnd >= personRanges[i].DateStart && range.DateStart <= personRanges[i].DateEnd)
                                {
                                    DateTime dateStart = personRanges[i].DateStart;
                                    if (dateStart > range.DateStart)
                                    {
                                        dateStart = range.DateStart;
                                    }
                                    DateTime dateEnd = personRanges[i].DateEnd;
                                    if (dateEnd < range.DateEnd)
                                    {
                                        dateEnd = range.DateEnd;
                                    }
                                    // Worked example: stored ranges 1–5 and 8–10 with a new range
                                    // 4–9. The first pass merges with 1–5 to give 1–9. The next
                                    // pass finds 8–10 and gives 1–10. A third pass finds nothing,
                                    // so only 1–10 is stored.
                                    range = new ReportPersonDateRange(range.PersonId, dateStart, dateEnd);
                                    // The stored range is removed because the merged range
                                    // replaces it. The scan then restarts, since RemoveAt shifts
                                    // later positions and the wider range may now overlap ranges
                                    // it missed before.
                                    personRanges.RemoveAt(i);
                                    merged = true;
                                    break;
                                }
                            }
                        } while (merged);
                        // At this point the range overlaps none of the person's remaining ranges,
                        // so adding it keeps the rule that no two overlap.
                        personRanges.Add(range);
                    }
                    else
                    {
                        personRanges = new List<ReportPersonDateRange>();
                        personRanges.Add(range);
                        rangesByPerson.Add(member.PersonId, personRanges);
                    }
                }

                // Concatenates every person's list into one flat list. No sorting is done, so
                // ranges come out in list and dictionary order, not in date order.
                List<ReportPersonDateRange> result = new List<ReportPersonDateRange>();
                foreach (KeyValuePair<int, List<ReportPersonDateRange>> pair in rangesByPerson)
                {
                    result.AddRange(pair.Value);
                }
                return result;
            }

            /// <summary>
            /// Merges the memberships first, so each person's ranges are clipped once without
            /// double counting, and then intersects each merged range with the window from dateFrom
            /// to dateTo, inclusive at both ends.
            /// </summary>
            public static IList<ReportPersonDateRange> GetTrimmedPersonDateRanges(ReportMembership[] groupMembers, DateTime dateFrom, DateTime dateTo)
            {
                IList<ReportPersonDateRange> flattenedRanges = FlattenGroupMemberships(groupMembers);
                List<ReportPersonDateRange> result = new List<ReportPersonDateRange>();
                foreach (ReportPersonDateRange range in flattenedRanges)
                {
                    // The clipped start is the later of the two starts and the clipped end is the
                    // earlier of the two ends. For example, a range from day 3 to day 12 clipped
                    // to a window of days 10 to 20 becomes days 10 to 12.
                    DateTime dateStart = dateFrom;
                    if (dateStart < range.DateStart)
                    {
                        dateStart = range.DateStart;
                    }
                    DateTime dateEnd = dateTo;
                    if (dateEnd > range.DateEnd)
                    {
                        dateEnd = range.DateEnd;
                    }
                    // When the range lies wholly outside the window, the clipped start ends up
                    // after the clipped end, and the range is dropped. Start equal to end is kept
                    // as a one-instant range.
                    if (dateStart <= dateEnd)
                    {
                        result.Add(new ReportPersonDateRange(range.PersonId, dateStart, dateEnd));
                    }
                }
                return result;
            }
        }

        #endregion

        #region Index Helpers

        sealed partial class Indexes
        {
            /// <summary>
            /// Gets a set of indexes for the pairs that match the given condition, which must
            /// be a static-valued condition.
            /// </summary>
            /// <param name="sourceIndexes">The indexes to narrow down.</param>
            /// <param name="condition">The condition to test.</param>
            /// <returns>The source indexes combined with the indexes of the items that match the condition.</returns>
            /// <param name="nameTable">The name resolver for the item being tested</param>
            public int[] GetFilteredItemIndexes(
                int[] sourceIndexes,
                ReportBreakdownConditionParsed condition,
                StoreLevelNameTable nameTable)
            {
                // A missing condition, a missing name table, or a condition that refers to no
                // names all leave the source indexes as they were.
                if (condition != null && nameTable != null)
                {
                    string[] conditionNames = condition.GetReferencedNames();
                    if (conditionNames.Length > 0)
                    {
                        // First find all the conditions bound to names that can be used for value
                        // lookups (strings, numbers, dates, etc.)
                        Dictionary<string, ExpressionValue[]> namedValueLookups
                            = new Dictionary<string, ExpressionValue[]>(conditionNames.Length);

                        // Then find all the conditions bound to names that can only use range lookups (more costly)
                        Dictionary<string, ExpressionValueRange[]> namedValueRangeLookups
                            = new Dictionary<string, ExpressionValueRange[]>(conditionNames.Length);

                        foreach (string conditionName in conditionNames)
                        {
                            bool singleOrMultipleValues;
                            // The out flag, together with a non-empty result, decides whether a
                            // name can be served from an index at all. Names that fail this are
                            // skipped here and do not narrow the indexes.
                            ExpressionValueRange[] ranges = condition.GetNameStaticConditionValueRanges(conditionName, out singleOrMultipleValues);
                            if (singleOrMultipleValues && ranges != null && ranges.Length > 0)
                            {
                                // Find the value type to determine how we'll search for the value
                                bool valueTypeFound = false;
                                ExpressionValueType commonValueType = ExpressionValueType.None;
                                // Every range must have at least one endpoint with a type, and
                                // every endpoint that has a type must share the same type.
                                // Otherwise the name can use neither lookup path.
                                foreach (ExpressionValueRange range in ranges)
                                {
                                    bool valueFoundInThisRange = false;
                                    foreach (ExpressionValue value in new ExpressionValue[] { range.Minimum, range.Maximum })
                                    {
                                        ExpressionValueType valueType = value.Type;
                                        if (valueType != ExpressionValueType.None)
                                        {
                                            valueFoundInThisRange = true;
                                            if (valueTypeFound)
                                            {
                                                // All values must either be Null, or match the value type from previous value ranges,
                                                // or we can't do a lookup on this name's value
                                                if (commonValueType == valueType)
                                                {
                                                    // continue
                                                }
                                                else
                                                {
                                                    // Once the common type is reset to None after a type
                                                    // was found, every later comparison fails and resets
                                                    // it again. The outer loop keeps running, but the
                                                    // check after the loop then rejects the name.
                                                    commonValueType = ExpressionValueType.None;
                                                    break;
                                                }
                                            }
                                            else
                                            {
                                                valueTypeFound = true;
                                                commonValueType = valueType;
                                            }
                                        }
                                    }
                                    if (!valueFoundInThisRange)
                                    {
                                        // Found a range with both null values; no lookup at all is possible
                                        commonValueType = ExpressionValueType.None;
                                        break;
                                    }
                                }
                                // Only names that passed the type check reach either table. Each
                                // name goes into exactly one table: the exact-value table or the
                                // range table.
                                if (valueTypeFound && commonValueType != ExpressionValueType.None)
                                {
                                    ExpressionValue[] values = ReportBreakdownConditionParsed.TryConvertValueRangesToValues(ranges);
                                    if (values == null)
                                    {
                                        // There are some ranges in here
                                        namedValueRangeLookups.Add(conditionName, ranges);
                                    }
                                    else
                                    {
                                        // All the value ranges turned into single-value selections because all the
                                        // minimums and maximums matched up; we can use the cheaper-to-evaluate
                                        // value lookup instead directly
                                        namedValueLookups.Add(conditionName, values);
                                    }
                                }
                            }
                        }

                        // Start applying lookups
                        foreach (KeyValuePair<string, ExpressionValue[]> pair in namedValueLookups)
                        {
                            string name = pair.Key;
                            ExpressionValue[] values = pair.Value;
                            int[] indexesForLookup;

                            // The switch is on the type of the first value. Double, DateTime and
                            // String each use their own cached table. Any other type yields null,
                            // and that name is left out of the combination.
                            switch (values[0].Type)
                            {
                                case ExpressionValueType.Double:
                                    indexesForLookup = GetMatchingIndexesForValueType<double>(values, nameTable, name, ExpressionValueAsNullableDouble, _indexedNameToDoubleLookup);
                                    break;
                                case ExpressionValueType.DateTime:
                                    indexesForLookup = GetMatchingIndexesForValueType<DateTime>(values, nameTable, name, ExpressionValueAsNullableDate, _indexedNameToDateLookup);
                                    break;
                                case ExpressionValueType.String:
                                    indexesForLookup = GetMatchingIndexesForReferenceType<string>(values, nameTable, name, ExpressionValueAsString, _indexedNameToStringLookup, StringComparer.OrdinalIgnoreCase);
                                    break;
                                default:
                                    indexesForLookup = null;
                                    break;
                            }

                            if (indexesForLookup != null)
                            {
                                // Each name's match array is folded into the running result in
                                // turn. Exact-value names are all applied before any range names.
                                sourceIndexes = ReportResolver.CombineIndexArrays(sourceIndexes, indexesForLookup);
                            }
                        }

                        foreach (KeyValuePair<string, ExpressionValueRange[]> pair in namedValueRangeLookups)
                        {
                            string name = pair.Key;
                            ExpressionValueRange[] ranges = pair.Value;
                            // The type is taken from the minimum, or from the maximum when the
                            // minimum is open. The earlier check guarantees that at least one of
                            // the two has a type.
                            ExpressionValueType valueType = ranges[0].Minimum.Type;
                            if (valueType == ExpressionValueType.None)
                            {
                                valueType = ranges[0].Maximum.Type;
                            }

                            int[] indexesForRange;
                            switch (valueType)
                            {
                                case ExpressionValueType.Double:
                                    indexesForRange = GetMatchingIndexesForValueType<double>(ranges, nameTable, name, ExpressionValueAsNullableDouble, _indexedNameToItemsSortedByDouble);
                                    break;
                                case ExpressionValueType.DateTime:
                                    indexesForRange = GetMatchingIndexesForValueType<DateTime>(ranges, nameTable, name, ExpressionValueAsNullableDate, _indexedNameToItemsSortedByDateTime);
                                    break;
                                case ExpressionValueType.String:
                                    // Strings are matched and ordered with OrdinalIgnoreCase on
                                    // both paths, so "abc" and "ABC" count as the same value and
                                    // as the same range position.
                                    indexesForRange = GetMatchingIndexesForReferenceType<string>(ranges, nameTable, name, ExpressionValueAsString, _indexedNameToItemsSortedByString, StringComparer.OrdinalIgnoreCase);
                                    break;
                                default:
                                    indexesForRange = null;
                                    break;
                            }

                            if (indexesForRange != null)
                            {
                                sourceIndexes = ReportResolver.CombineIndexArrays(sourceIndexes, indexesForRange);
                            }
                        }
                    }
                }

                return sourceIndexes;
            }

            #region Value Lookups

            /// <summary>
            /// Returns the sorted item indexes whose value equals any of the given values. The
            /// value-to-items table for this name is built on first use and then cached. The cache
            /// is keyed only by name, so a later call with another name table gets the table built
            /// from the first one.
            /// </summary>
            private static int[] GetMatchingIndexesForValueType<T>(ExpressionValue[] values, StoreLevelNameTable nameTable, string name, Func<ExpressionValue, T?> getValueFromExpression, Dictionary<string, Tuple<Dictionary<T, HashSet<int>>, HashSet<int>>> indexedNameToTypedLookup) where T : struct
            {
                Tuple<Dictionary<T, HashSet<int>>, HashSet<int>> lookup;
                if (!indexedNameToTypedLookup.TryGetValue(name, out lookup))
                {
                    lookup = LoadLookupForValueType(nameTable, name, getValueFromExpression);
                    indexedNameToTypedLookup.Add(name, lookup);
                }

                return LookUpMatchingIndexesForValueType(values, lookup, getValueFromExpression);
            }

            /// <summary>
            /// Same as the struct version, but for reference-type values. The table is built with
            /// the given equality comparer, and a null converted value marks an item as
            /// null-valued.
            /// </summary>
            private static int[] GetMatchingIndexesForReferenceType<T>(ExpressionValue[] values, StoreLevelNameTable nameTable, string name, Func<ExpressionValue, T> getValueFromExpression, Dictionary<string, Tuple<Dictionary<T, HashSet<int>>, HashSet<int>>> indexedNameToTypedLookup, IEqualityComparer<T> comparer) where T : class
            {
                Tuple<Dictionary<T, HashSet<int>>, HashSet<int>> lookup;
                if (!indexedNameToTypedLookup.TryGetValue(name, out lookup))
                {
                    lookup = LoadLookupForReferenceType(nameTable, name, getValueFromExpression, comparer);
                    indexedNameToTypedLookup.Add(name, lookup);
                }

                return LookUpMatchingIndexesForReferenceType(values, lookup, getValueFromExpression);
            }

            /// <summary>
            /// Scans every item of the name table and groups item indexes by their converted value.
            /// Items whose value cannot be converted go into a separate null set, which is returned
            /// as Item2 of the tuple.
            /// </summary>
            private static Tuple<Dictionary<T, HashSet<int>>, HashSet<int>> LoadLookupForValueType<T>(StoreLevelNameTable nameTable, string name, Func<ExpressionValue, T?> getValueFromExpression) where T : struct
            {
                Dictionary<T, HashSet<int>> dictionary = new Dictionary<T, HashSet<int>>();
                HashSet<int> nullIndexes = new HashSet<int>();
                int itemCount = nameTable.ItemCount;
                for (int itemIndex = 0; itemIndex < itemCount; ++itemIndex)
                {
                    // The name table is read through a cursor. Setting ItemIndex selects the item
                    // that GetValue reads, and after the loop the cursor is left on the last item.
                    nameTable.ItemIndex = itemIndex;

                    ExpressionValue value;
                    try
                    {
                        value = nameTable.GetValue(name);
                    }
                    catch (Exception)
                    {
                        // An item whose value throws on read is treated like a Null value, so one
                        // bad item does not stop the index from being built.
                        value = ExpressionValue.Null;
                    }

                    T? valueT = getValueFromExpression(value);
                    if (valueT.HasValue)
                    {
                        HashSet<int> hashSet;
                        if (!dictionary.TryGetValue(valueT.Value, out hashSet))
                        {
                            hashSet = new HashSet<int>();
                            dictionary.Add(valueT.Value, hashSet);
                        }
                        hashSet.Add(itemIndex);
                    }
                    else
                    {
                        nullIndexes.Add(itemIndex);
                    }
                }
                // Item1 maps each distinct value to its items, and Item2 holds items with no
                // value; every scanned item index ends up in exactly one of the two.
                return Tuple.Create(dictionary, nullIndexes);
            }

            /// <summary>
            /// Builds the same value-to-items table for reference-type values. Its dictionary uses
            /// the given comparer, so values that the comparer calls equal share a single entry.
            /// </summary>
            private static Tuple<Dictionary<T, HashSet<int>>, HashSet<int>> LoadLookupForReferenceType<T>(StoreLevelNameTable nameTable, string name, Func<ExpressionValue, T> getValueFromExpression, IEqualityComparer<T> comparer) where T : class
            {
                Dictionary<T, HashSet<int>> dictionary = new Dictionary<T, HashSet<int>>(comparer);
                HashSet<int> nullIndexes = new HashSet<int>();
                int itemCount = nameTable.ItemCount;
                for (int itemIndex = 0; itemIndex < itemCount; ++itemIndex)
                {
                    nameTable.ItemIndex = itemIndex;

                    ExpressionValue value;
                    try
                    {
                        value = nameTable.GetValue(name);
                    }
                    catch (Exception)
                    {
                        value = ExpressionValue.Null;
                    }

                    T valueT = getValueFromExpression(value);
                    if (valueT == null)
                    {
                        nullIndexes.Add(itemIndex);
                    }
                    else
                    {
                        HashSet<int> hashSet;
                        if (!dictionary.TryGetValue(valueT, out hashSet))
                        {
                            hashSet = new HashSet<int>();
                            dictionary.Add(valueT, hashSet);
                        }
                        hashSet.Add(itemIndex);
                    }
                }
                return Tuple.Create(dictionary, nullIndexes);
            }

            /// <summary>
            /// Unions the item sets for every requested value. A requested value that converts to
            /// nothing matches the items whose own value was null. A value that no item has adds
            /// nothing.
            /// </summary>
            private static int[] LookUpMatchingIndexesForValueType<T>(ExpressionValue[] values, Tuple<Dictionary<T, HashSet<int>>, HashSet<int>> lookup, Func<ExpressionValue, T?> getValueFromExpression) where T : struct
            {
                HashSet<int> indexes = new HashSet<int>();
                foreach (ExpressionValue value in values)
                {
                    T? itemValueT = getValueFromExpression(value);
                    if (itemValueT.HasValue)
                    {
                        HashSet<int> indexesForValue;
                        if (lookup.Item1.TryGetValue(itemValueT.Value, out indexesForValue))
                        {
                            indexes.UnionWith(indexesForValue);
                        }
                    }
                    else
                    {
                        // All indexes whose values were Null for this name value match
                        indexes.UnionWith(lookup.Item2);
                    }
                }

                // A HashSet has no fixed order, so the matches are copied to an array and sorted.
                // The result is therefore ascending and free of duplicates.
                int[] resultIndexes = new int[indexes.Count];
                indexes.CopyTo(resultIndexes, 0);
                Array.Sort(resultIndexes);
                return resultIndexes;
            }

            /// <summary>
            /// Mirrors the struct version: a null converted value selects the null-valued items,
            /// and any other value selects its entry. The result is returned as a sorted array with
            /// no duplicates.
            /// </summary>
            private static int[] LookUpMatchingIndexesForReferenceType<T>(ExpressionValue[] values, Tuple<Dictionary<T, HashSet<int>>, HashSet<int>> lookup, Func<ExpressionValue, T> getValueFromExpression) where T : class
            {
                HashSet<int> indexes = new HashSet<int>();
                foreach (ExpressionValue value in values)
                {
                    T itemValueT = getValueFromExpression(value);
                    if (itemValueT == null)
                    {
                        // All indexes whose values were Null for this name value match
                        indexes.UnionWith(lookup.Item2);
                    }
                    else
                    {
                        HashSet<int> indexesForValue;
                        if (lookup.Item1.TryGetValue(itemValueT, out indexesForValue))
                        {
                            indexes.UnionWith(indexesForValue);
                        }
                    }
                }

                int[] resultIndexes = new int[indexes.Count];
                indexes.CopyTo(resultIndexes, 0);
                Array.Sort(resultIndexes);
                return resultIndexes;
            }

            #endregion

            #region Range Lookups

            /// <summary>
            /// Returns the sorted item indexes whose value falls in any of the ranges. It may
            /// instead return null, which tells the caller that the ranges cover every item. The
            /// sorted list is cached per name in the same way as the value lookups.
            /// </summary>
            private static int[] GetMatchingIndexesForValueType<T>(ExpressionValueRange[] ranges, StoreLevelNameTable nameTable, string name, Func<ExpressionValue, T?> getValueFromExpression, Dictionary<string, Tuple<List<Tuple<T, int>>, HashSet<int>>> indexedNameToItemsSortedByKey) where T : struct
            {
                Tuple<List<Tuple<T, int>>, HashSet<int>> itemsSortedByKey;
                if (!indexedNameToItemsSortedByKey.TryGetValue(name, out itemsSortedByKey))
                {
                    itemsSortedByKey = LoadItemsSortedByKeyForValueType(nameTable, name, getValueFromExpression);
                    indexedNameToItemsSortedByKey.Add(name, itemsSortedByKey);
                }

                return LookUpMatchingIndexesForValueType(ranges, itemsSortedByKey, getValueFromExpression);
            }

            /// <summary>
            /// Reference-type variant. It wraps keyComparer in a comparer for (value, item index)
            /// tuples, so the same ordering is used when sorting the list and when searching it.
            /// </summary>
            private static int[] GetMatchingIndexesForReferenceType<T>(ExpressionValueRange[] ranges, StoreLevelNameTable nameTable, string name, Func<ExpressionValue, T> getValueFromExpression, Dictionary<string, Tuple<List<Tuple<T, int>>, HashSet<int>>> indexedNameToItemsSortedByKey, IComparer<T> keyComparer) where T : class
            {
                IComparer<Tuple<T, int>> comparer = new TupleKeyComparerWrapper<T>(keyComparer);
                Tuple<List<Tuple<T, int>>, HashSet<int>> itemsSortedByKey;
                if (!indexedNameToItemsSortedByKey.TryGetValue(name, out itemsSortedByKey))
                {
                    itemsSortedByKey = LoadItemsSortedByKeyForReferenceType(nameTable, name, getValueFromExpression, comparer);
                    indexedNameToItemsSortedByKey.Add(name, itemsSortedByKey);
                }

                return LookUpMatchingIndexesForReferenceType(ranges, itemsSortedByKey, getValueFromExpression, comparer);
            }

            /// <summary>
            /// Builds the list of (value, item index) pairs used for range searches. Items without
            /// a value are kept apart in the null set and are not part of the list.
            /// </summary>
            private static Tuple<List<Tuple<T, int>>, HashSet<int>> LoadItemsSortedByKeyForValueType<T>(StoreLevelNameTable nameTable, string name, Func<ExpressionValue, T?> getValueFromExpression) where T : struct
            {
                List<Tuple<T, int>> sortedNumbers = new List<Tuple<T, int>>();
                HashSet<int> nullIndexes = new HashSet<int>();
                int itemCount = nameTable.ItemCount;
                for (int itemIndex = 0; itemIndex < itemCount; ++itemIndex)
                {
                    nameTable.ItemIndex = itemIndex;

                    ExpressionValue value;
                    try
                    {
                        value = nameTable.GetValue(name);
                    }
                    catch (Exception)
                    {
                        value = ExpressionValue.Null;
                    }

                    T? valueT = getValueFromExpression(value);
                    if (valueT.HasValue)
                    {
                        sortedNumbers.Add(Tuple.Create(valueT.Value, itemIndex));
                    }
                    else
                    {
                        nullIndexes.Add(itemIndex);
                    }
                }
                // The default Tuple ordering compares the value first and the item index second.
                // This makes equal values sit together in ascending item order, which the sentinel
                // indexes used in the search depend on.
                sortedNumbers.Sort();
                return Tuple.Create(sortedNumbers, nullIndexes);
            }

            /// <summary>
            /// Same as the struct version, but sorts with the given tuple comparer instead of the
            /// default ordering.
            /// </summary>
            private static Tuple<List<Tuple<T, int>>, HashSet<int>> LoadItemsSortedByKeyForReferenceType<T>(StoreLevelNameTable nameTable, string name, Func<ExpressionValue, T> getValueFromExpression, IComparer<Tuple<T, int>> comparer) where T : class
            {
                List<Tuple<T, int>> sortedValues = new List<Tuple<T, int>>();
                HashSet<int> nullIndexes = new HashSet<int>();
                int itemCount = nameTable.ItemCount;
                for (int itemIndex = 0; itemIndex < itemCount; ++itemIndex)
                {
                    nameTable.ItemIndex = itemIndex;

                    ExpressionValue value;
                    try
                    {
                        value = nameTable.GetValue(name);
                    }
                    catch (Exception)
                    {
                        value = ExpressionValue.Null;
                    }

                    T valueT = getValueFromExpression(value);
                    if (valueT == null)
                    {
                        nullIndexes.Add(itemIndex);
                    }
                    else
                    {
                        sortedValues.Add(Tuple.Create(valueT, itemIndex));
                    }
                }
                sortedValues.Sort(comparer);
                return Tuple.Create(sortedValues, nullIndexes);
            }

            /// <summary>
            /// Finds the slice of the sorted list between a first position i and a last position j
            /// for each range, and unions the item indexes in those slices. Both ends are found by
            /// binary search, with sentinel item indexes that decide which side of equal values
            /// each end falls on.
            /// </summary>
            private static int[] LookUpMatchingIndexesForValueType<T>(ExpressionValueRange[] ranges, Tuple<List<Tuple<T, int>>, HashSet<int>> itemsSortedByKey, Func<ExpressionValue, T?> getValueFromExpression) where T : struct
            {
                List<Tuple<T, int>> itemsSortedByKeyList = itemsSortedByKey.Item1;
                HashSet<int> indexes = new HashSet<int>();
                foreach (ExpressionValueRange range in ranges)
                {
                    int i;
                    // An open minimum, or one that does not convert to the key type, starts the
                    // slice at the first item.
                    if (range.Minimum.Type == ExpressionValueType.None)
                    {
                        i = 0;
                    }
                    else
                    {
                        T? minT = getValueFromExpression(range.Minimum);
                        if (minT.HasValue)
                        {
                            int tupleRelativeOrder;
                            // A real item index is never int.MinValue or int.MaxValue, so the
                            // search never finds an exact match. int.MinValue sorts before every
                            // item with an equal value, which makes an inclusive minimum land on
                            // the first of them. int.MaxValue sorts after all of them, which skips
                            // them for an exclusive minimum.
                            if (range.MinimumIsInclusive)
                            {
                                tupleRelativeOrder = int.MinValue;
                            }
                            else
                            {
                                tupleRelativeOrder = int.MaxValue;
                            }

                            // Example with the sorted list (1,4), (3,0), (3,2), (5,1): for an
                            // inclusive minimum of 3, the search for (3, MinValue) misses with
                            // insertion point 1, so i is 1.
                            i = itemsSortedByKeyList.BinarySearch(Tuple.Create(minT.Value, tupleRelativeOrder));
                            if (i < 0)
                            {
                                // The bitwise complement of a negative BinarySearch result is the
                                // insertion point, which is the first position whose pair sorts
                                // after the search key.
                                i = ~i;
                            }
                        }
                        else
                        {
                            i = 0;
                        }
                    }

                    int j;
                    if (range.Maximum.Type == ExpressionValueType.None)
                    {
                        // An open maximum, or one that does not convert to the key type, ends the
                        // slice at the last item. For an empty list this gives -1.
                        j = itemsSortedByKeyList.Count - 1;
                    }
                    else
                    {
                        T? maxT = getValueFromExpression(range.Maximum);
                        if (maxT.HasValue)
                        {
                            int tupleRelativeOrder;
                            // For an inclusive maximum, int.MaxValue places the search key after
                            // every equal value, so those values are kept. For an exclusive
                            // maximum, int.MinValue places it before them, so they are excluded.
                            if (range.MaximumIsInclusive)
                            {
                                tupleRelativeOrder = int.MaxValue;
                            }
                            else
                            {
                                tupleRelativeOrder = int.MinValue;
                            }

                            j = itemsSortedByKeyList.BinarySearch(Tuple.Create(maxT.Value, tupleRelativeOrder));
                            if (j < 0)
                            {
                                j = ~j;
                                // One step back from the insertion point gives the last position
                                // at or below the bound. With the example list and an exclusive
                                // maximum of 5, the insertion point is 3 and j is 2, so items 0
                                // and 2 match.
                                j = j - 1;
                            }
                        }
                        else
                        {
                            j = itemsSortedByKeyList.Count - 1;
                        }
                    }
                    // A slice that covers the whole list means the range excludes nothing. The
                    // method then returns null, even if earlier ranges already added indexes. The
                    // same happens for an empty list, where i is 0 and j is -1.
                    if (i == 0 && j == itemsSortedByKeyList.Count - 1)
                    {
                        // No need to go any further, we can use all items (including the null ones, which are now accounted for)
                        indexes = null;
                        break;
                    }

                    // If the bounds cross, so that i is greater than j, no pair falls in the range
                    // and the loop adds nothing for it.
                    for (int k = i; k <= j; ++k)
                    {
                        indexes.Add(itemsSortedByKeyList[k].Item2);
                    }
                }

                // Null here tells GetFilteredItemIndexes to skip CombineIndexArrays for this name,
                // leaving the source indexes as they were.
                if (indexes == null)
                {
                    return null;
                }

                int[] resultIndexes = new int[indexes.Count];
                indexes.CopyTo(resultIndexes, 0);
                Array.Sort(resultIndexes);
                return resultIndexes;
            }

            #endregion
        }

        #endregion
    }
}
