/*
 * Implements two parts of the report resolver: range lookups over per-name indexes, and the
 * factories that build breakdown joins between report items. The Indexes class keeps lookups and
 * sorted (key, row) lists per indexed name. A range query binary-searches one sorted list, using a
 * comparer that breaks ties between equal keys by row number, so each range becomes one slice of
 * the list whose row numbers are merged. Each BreakdownJoinFactory subclass reports what its joins
 * support. On CreateJoin it resolves every field to a metadata field index, and any field that has
 * none falls back to a qualified "item.key" name. When every field resolves, an index-based join
 * is returned, otherwise a key-based one; the none and self factories throw instead.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DalneTor.Metadata;
using FenlaNor.AMS.Expressions;
using FenlaNor.AMS.Layouts;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Reporting;

namespace FenlaNor.AMS.ReportEngine
{
    public sealed partial class ReportResolver : IReportResolver
    {
        private sealed partial class Indexes
        {
            /// <summary>
            /// Per indexed name, a map from a string value to the set of row numbers holding it,
            /// paired in the tuple with a second set of row numbers; the double and date fields
            /// below follow the same shape.
            /// </summary>
            private readonly Dictionary<string, System.Tuple<Dictionary<string, HashSet<int>>, HashSet<int>>> _indexedNameToStringLookup = new Dictionary<string, System.Tuple<Dictionary<string, HashSet<int>>, HashSet<int>>>();
            private readonly Dictionary<string, System.Tuple<Dictionary<double, HashSet<int>>, HashSet<int>>> _indexedNameToDoubleLookup = new Dictionary<string, System.Tuple<Dictionary<double, HashSet<int>>, HashSet<int>>>();
            private readonly Dictionary<string, System.Tuple<Dictionary<DateTime, HashSet<int>>, HashSet<int>>> _indexedNameToDateLookup = new Dictionary<string, System.Tuple<Dictionary<DateTime, HashSet<int>>, HashSet<int>>>();
            /// <summary>
            /// Per indexed name, a list of (value, row number) pairs for range searches, paired
            /// with a set of row numbers. LookUpMatchingIndexesForReferenceType reads only the
            /// list, and expects it to be sorted by the same comparer it is given.
            /// </summary>
            private readonly Dictionary<string, System.Tuple<List<System.Tuple<string, int>>, HashSet<int>>> _indexedNameToItemsSortedByString = new Dictionary<string, System.Tuple<List<System.Tuple<string, int>>, HashSet<int>>>();
            private readonly Dictionary<string, System.Tuple<List<System.Tuple<double, int>>, HashSet<int>>> _indexedNameToItemsSortedByDouble = new Dictionary<string, System.Tuple<List<System.Tuple<double, int>>, HashSet<int>>>();
            private readonly Dictionary<string, System.Tuple<List<System.Tuple<DateTime, int>>, HashSet<int>>> _indexedNameToItemsSortedByDateTime = new Dictionary<string, System.Tuple<List<System.Tuple<DateTime, int>>, HashSet<int>>>();


            /// <summary>
            /// Orders (key, row) pairs by key through the wrapped comparer, then by row number, so
            /// equal keys still have a total order. Range searches depend on this: probing with row
            /// int.MinValue or int.MaxValue lands just before or just after every pair that shares
            /// a key.
            /// </summary>
            private sealed class TupleKeyComparerWrapper<T> : IComparer<System.Tuple<T, int>>
            {
                private readonly IComparer<T> _keyComparer;

                public TupleKeyComparerWrapper(IComparer<T> keyComparer)
                {
                    _keyComparer = keyComparer;
                }

                /// <summary>
                /// Null pairs sort after every non-null pair, and two nulls compare equal, so nulls
                /// can only collect at the end of a sorted list.
                /// </summary>
                public int Compare(System.Tuple<T, int> x, System.Tuple<T, int> y)
                {
                    if (x == null)
                    {
                        if (y == null)
                            return 0;
                        else
                            return 1;
                    }
                    else
                    {
                        if (y == null)
                            return -1;
                    }

                    // The key comparer decides first; the row number is compared only on a tie,
                    // for example ("b",1) < ("b",4) < ("c",0).
                    var c = _keyComparer.Compare(x.Item1, y.Item1);
                    if (c == 0)
                        c = Comparer<int>.Default.Compare(x.Item2, y.Item2);
                    
                    return c;
                }
            }


            /// <summary>
            /// Returns the ascending, duplicate-free row numbers whose key falls inside any of the
            /// ranges. It returns null if some range spans the whole list, and an empty array if
            /// ranges is empty. Example over [("a",3),("b",1),("b",4),("c",2)] with inclusive
            /// minimum "b" and exclusive maximum "c": minIndex is 1, maxIndex is 2, and the result
            /// is [1,4].
            /// </summary>
            private static int[] LookUpMatchingIndexesForReferenceType<T>(ExpressionValueRange[] ranges, System.Tuple<List<System.Tuple<T, int>>, HashSet<int>> itemsSortedByKey, Func<FenlaNor.AMS.Expressions.ExpressionValue, T> getValueFromExpression, IComparer<System.Tuple<T, int>> comparer)
                where T : class
            {
                var keysSortedByValue = itemsSortedByKey.Item1;

                // A HashSet is used so that rows matched by more than one overlapping range are
                // kept only once.
                var matches = new HashSet<int>();

                foreach (var range in ranges)
                {
                    int minIndex, maxIndex;

                    // A minimum of type None leaves the range open at the bottom, so the slice
                    // starts at the first pair.
                    if (range.Minimum.Type == ExpressionValueType.None)
                        minIndex = 0;
                    else 
                    {
                        T minimum = getValueFromExpression(range.Minimum);
                        // A minimum that converts to null is treated the same as no minimum.
                        if (minimum == null)
                        {
                            minIndex = 0;
                        }
                        else
                        {
                            // The row used in the probe picks which end of a run of equal keys the
                            // search lands on. int.MinValue places the probe before every pair
                            // with key == minimum, so those pairs are included. int.MaxValue
                            // places it after them, so the slice starts at the first larger key.
                            int index1;
                            if (range.MinimumIsInclusive) 
                                index1 = int.MinValue;
                            else 
                                index1 = int.MaxValue;
                            minIndex = keysSortedByValue.BinarySearch(Tuple.Create(minimum, index1), comparer);
                            // On a miss, BinarySearch returns the bitwise complement of the
                            // insertion point. Complementing it back gives the index of the first
                            // pair that sorts after the probe, which may equal Count if none does.
                            if (minIndex < 0)
                                minIndex = ~minIndex;
                        }
                    }

                    // A maximum of type None leaves the range open at the top, so the slice ends
                    // at the last pair.
                    if (range.Maximum.Type == ExpressionValueType.None)
                        maxIndex = keysSortedByValue.Count - 1;
                    else
                    {
                        T maximum = getValueFromExpression(range.Maximum);
                        if (maximum == null)
                        {
                            maxIndex = keysSortedByValue.Count - 1;
                        }
                        else
                        {
                            // This mirrors the minimum. int.MaxValue puts the probe after every
                            // pair with key == maximum, so they are kept. int.MinValue puts it
                            // before them, so they are left out.
                            int index2;
                            if (range.MaximumIsInclusive) 
                                index2 = int.MaxValue;
                            else 
                                index2 = int.MinValue;
                            maxIndex = keysSortedByValue.BinarySearch(Tuple.Create(maximum, index2), comparer);
                            if (maxIndex < 0)
                            {
                                // The insertion point is the first pair after the probe.
                                // Subtracting one gives the last pair inside the bound. Example:
                                // probing ("c",int.MinValue) in [a,b,b,c] inserts at 3, so
                                // maxIndex becomes 2. A maximum below every key gives -1, and the
                                // loop below then adds nothing.
                                maxIndex = ~maxIndex;
                                maxIndex--;
                            }
                        }
                    }

                    // If a range covers every pair, its result would list every row, so the method
                    // stops and returns null instead. An empty list also ends here, because both
                    // indexes come out as 0 and -1.
                    if (minIndex == 0 && maxIndex == keysSortedByValue.Count - 1)
                    {
                        matches = null;
                        break;
                    }
                    else
                    {
                        // When minIndex is greater than maxIndex (for example minimum above
                        // maximum, or both bounds between two neighbouring keys), this loop adds
                        // nothing and the range contributes no rows.
                        for (var i = minIndex; i <= maxIndex; i++)
                            matches.Add(keysSortedByValue[i].Item2);
                    }
                }

                if (matches == null)
                    return null;

                // The set is copied to an array and sorted, so callers always get row numbers in
                // ascending order whatever order the ranges matched them in.
                var matchesArray = new int[matches.Count];
                matches.CopyTo(matchesArray, 0);
                Array.Sort(matchesArray);
                return matchesArray;
            }

            /// <summary>
            /// Static method-group wrappers for the ExpressionValue conversions, in the
            /// Func&lt;ExpressionValue, T&gt; shape that LookUpMatchingIndexesForReferenceType
            /// takes.
            /// </summary>
            private static double? ExpressionValueAsNullableDouble(FenlaNor.AMS.Expressions.ExpressionValue value)
            {
                return value.AsNullableDouble();
            }

            private static DateTime? ExpressionValueAsNullableDate(FenlaNor.AMS.Expressions.ExpressionValue value)
            {
                return value.AsNullableDate();
            }

            private static string ExpressionValueAsString(FenlaNor.AMS.Expressions.ExpressionValue value)
            {
                return value.AsString();
            }
        }

        /// <summary>
        /// Base for the objects that describe one kind of breakdown join. Subclasses report whether
        /// a join accepts a date span, a condition expression and null values, and build the
        /// IBreakdownJoin from field keys on each side.
        /// </summary>
        private abstract class BreakdownJoinFactory
        {
            public abstract bool SupportsDateFromTo { get; }
            public abstract bool SupportsConditionExpression { get; }
            public abstract bool AllowNull { get; }

            public abstract IBreakdownJoin CreateJoin(StoreLevel storeLevel,
                StoreLevelAccessor fromItemAccessor,
                StoreLevelAccessor toItemAccessor,
                ReportBreakdownType fromType,
                ReportBreakdownType toType,
                bool allFieldsMustMatch,
                string[] fromFieldKeys,
                string[] toFieldKeys,
                DateTime? dateFrom,
                DateTime? dateTo,
                ReportBreakdownConditionParsed conditionExpression);

            /// <summary>
            /// A single shared empty array is returned by default, so a factory with no fields on a
            /// side reports an empty array rather than null.
            /// </summary>
            private static readonly ReportBindingItem[] _emptyFields = Array.Empty<ReportBindingItem>();
            public virtual ReportBindingItem[] FromFields => _emptyFields;
            public virtual ReportBindingItem[] ToFields => _emptyFields;

            /// <summary>
            /// Maps field keys to positions in fields. Empty fields gives an empty result. Null or
            /// empty keys are treated as one blank key. A blank key selects position 0, and any
            /// other key is looked up by FindDataBindingItemByKey. Example: for fields [A,B,C],
            /// null keys give [0], and keys ["", "C"] give [0, position of C].
            /// </summary>
            protected static int[] GetFieldIndexes(ReportBindingItem[] fields, string[] fieldKeys)
            {
                var count = fields.Length;
                if (count == 0)
                {
                    return new int[0];
                }
                else
                {
                    // Substituting a single null key keeps the result at one entry, pointing to
                    // the first field, instead of returning nothing.
                    if (fieldKeys == null || fieldKeys.Length == 0)
                        fieldKeys = new string[] { null };

                    var results = new int[fieldKeys.Length];
                    for (var i = 0; i < fieldKeys.Length; i++)
                    {
                        if (string.IsNullOrEmpty(fieldKeys[i]))
                            results[i] = 0;
                        else
                            results[i] = FindDataBindingItemByKey(fields, fieldKeys[i]);
                    }
                    return results;
                }
            }

            /// <summary>
            /// Resolves keys to positions and then to metadata field indexes in one call.
            /// mustBeFound is passed through to each field's GetSingleMetadataFieldIndex.
            /// </summary>
            protected static int[] GetFieldMetadataIndexes(ReportBindingItem[] fields, string[] fieldKeys, bool mustBeFound)
            {
                return GetFieldMetadataIndexes(fields, GetFieldIndexes(fields, fieldKeys), mustBeFound);
            }

            /// <summary>
            /// Converts field positions to metadata field indexes, keeping the same order and
            /// length. A negative position becomes -1, and the field is not touched for it.
            /// </summary>
            protected static int[] GetFieldMetadataIndexes(ReportBindingItem[] fields, int[] fieldIndexes, bool mustBeFound)
            {
                var count = fieldIndexes.Length;
                if (count == 0)
                {
                    return new int[0];
                }
                else
                {
                    var results = new int[fieldIndexes.Length];
                    for (var i = 0; i < fieldIndexes.Length; i++)
                    {
                        var index = fieldIndexes[i];
                        if (index >= 0)
                            results[i] = fields[index].GetSingleMetadataFieldIndex(mustBeFound);
                        else
                            results[i] = -1;
                    }
                    return results;
                }
            }
        }

        /// <summary>
        /// Singleton for the absence of a join. It supports nothing, and CreateJoin always throws.
        /// </summary>
        private sealed class BreakdownJoinFactoryNone : BreakdownJoinFactory
        {
            private static readonly BreakdownJoinFactoryNone _instance = new BreakdownJoinFactoryNone();

            private BreakdownJoinFactoryNone()
            {
            }

            public static BreakdownJoinFactoryNone Instance => _instance;
            public override bool SupportsDateFromTo => false;
            public override bool SupportsConditionExpression => false;
            public override bool AllowNull => false;

            public override IBreakdownJoin CreateJoin(StoreLevel storeLevel,
                StoreLevelAccessor fromItemAccessor,
                StoreLevelAccessor toItemAccessor,
                ReportBreakdownType fromType,
                ReportBreakdownType toType,
                bool allFieldsMustMatch,
                string[] fromFieldKeys,
                string[] toFieldKeys,
                DateTime? dateFrom,
                DateTime? dateTo,
                ReportBreakdownConditionParsed conditionExpression)
            {
                throw new InvalidOperationException("Attempt to create join of type none");
            }
        }

        /// <summary>
        /// Supports neither dates nor condition expressions, and its CreateJoin always throws
        /// InvalidOperationException, so callers must handle self breakdowns without asking this
        /// factory for a join.
        /// </summary>
        private sealed class BreakdownJoinFactorySelf : BreakdownJoinFactory
        {
            public BreakdownJoinFactorySelf(ReportBindingItem field)
            {
            }

            public BreakdownJoinFactorySelf(ReportBindingItem[] fields)
            {
            }

            public override bool SupportsDateFromTo => false;
            public override bool SupportsConditionExpression => false;
            public override bool AllowNull => false;

            public override IBreakdownJoin CreateJoin(StoreLevel storeLevel,
                StoreLevelAccessor fromItemAccessor,
                StoreLevelAccessor toItemAccessor,
                ReportBreakdownType fromType,
                ReportBreakdownType toType,
                bool allFieldsMustMatch,
                string[] fromFieldKeys,
                string[] toFieldKeys,
                DateTime? dateFrom,
                DateTime? dateTo,
                ReportBreakdownConditionParsed conditionExpression)
            {
                throw new InvalidOperationException("Attempt to create join of type self");
            }
        }

        /// <summary>
        /// Builds joins that match items whose from-side field values equal their to-side field
        /// values. The public constructors accept a single field or an array on either side and
        /// wrap singles into one-element arrays.
        /// </summary>
        private sealed class BreakdownJoinFactoryFieldEquals : BreakdownJoinFactory
        {
            private readonly ReportBindingItem[] _fromFields;
            private readonly ReportBindingItem[] _toFields;
            /// <summary>
            /// Starts as false and changes only through AllowNullOverride, which is write-only;
            /// AllowNull reads it back.
            /// </summary>
            private bool _allowNull;

            public BreakdownJoinFactoryFieldEquals(ReportBindingItem fromField, ReportBindingItem toField) : this(new[] { fromField }, new[] { toField })
            {
            }

            public BreakdownJoinFactoryFieldEquals(ReportBindingItem[] fromFields, ReportBindingItem toField) : this(fromFields, new[] { toField })
            {
            }

            public BreakdownJoinFactoryFieldEquals(ReportBindingItem fromField, ReportBindingItem[] toFields) : this(new[] { fromField }, toFields)
            {
            }

            private BreakdownJoinFactoryFieldEquals(ReportBindingItem[] fromFields, ReportBindingItem[] toFields)
            {
                _fromFields = fromFields;
                _toFields = toFields;
            }

            public override ReportBindingItem[] FromFields => _fromFields;
            public override ReportBindingItem[] ToFields => _toFields;

            public override bool SupportsDateFromTo => false;
            public override bool SupportsConditionExpression => false;

            public bool AllowNullOverride
            {
                set => _allowNull = value;
            }
            public override bool AllowNull => _allowNull;

            public override IBreakdownJoin CreateJoin(StoreLevel storeLevel,
                StoreLevelAccessor fromItemAccessor,
                StoreLevelAccessor toItemAccessor,
                ReportBreakdownType fromType,
                ReportBreakdownType toType,
                bool allFieldsMustMatch,
                string[] fromFieldKeys,
                string[] toFieldKeys,
                DateTime? dateFrom,
                DateTime? dateTo,
                ReportBreakdownConditionParsed conditionExpression)
            {
                // These joins take no date span and no condition expression, and passing one
                // throws rather than being ignored. After the checks, the stored fields go to the
                // static overload.
                if (dateFrom.HasValue)
                    throw new ArgumentOutOfRangeException("dateFrom", "Dates not supported");
                if (dateTo.HasValue)
                    throw new ArgumentOutOfRangeException("dateTo", "Dates not supported");
                if (conditionExpression != null)
                    throw new ArgumentOutOfRangeException("conditionExpression", "Condition expression not supported");

                return CreateJoin(storeLevel, fromItemAccessor, toItemAccessor, fromType, toType, allFieldsMustMatch, _fromFields, _toFields, fromFieldKeys, toFieldKeys);
            }

            /// <summary>
            /// Resolves both sides to metadata field indexes without requiring them to exist.
            /// Fields left with -1 are given qualified names built from the item name for their
            /// breakdown type. The join's value type is derived from the fields, and the join class
            /// is chosen by whether every field on both sides resolved.
            /// </summary>
            public static IBreakdownJoin CreateJoin(StoreLevel storeLevel,
                StoreLevelAccessor fromItemAccessor,
                StoreLevelAccessor toItemAccessor,
                ReportBreakdownType fromType,
                ReportBreakdownType toType,
                bool allFieldsMustMatch,
                ReportBindingItem[] fromFields,
                ReportBindingItem[] toFields,
                string[] fromFieldKeys,
                string[] toFieldKeys)
            {
                var fromFieldIndexes = GetFieldMetadataIndexes(fromFields, fromFieldKeys, false);
                bool fromAllHaveIndexes;
                var fromFieldNames = GetFieldKeysWithoutIndexes(_breakdownTypeItemNames[(int)fromType], fromFields, fromFieldKeys, fromFieldIndexes, out fromAllHaveIndexes);

                var toFieldIndexes = GetFieldMetadataIndexes(toFields, toFieldKeys, false);
                bool toAllHaveIndexes;
                var toFieldNames = GetFieldKeysWithoutIndexes(_breakdownTypeItemNames[(int)toType], toFields, toFieldKeys, toFieldIndexes, out toAllHaveIndexes);

                var fieldType = DeriveFieldType(fromFields, toFields);

                // Only when every field on both sides has a metadata index can the join read
                // values by index alone. A single unresolved field on either side switches to the
                // key-based join, which receives both the indexes and the names.
                if (fromAllHaveIndexes && toAllHaveIndexes)
                {

                    return new BreakdownJoinFieldEqualsByFieldIndexes(fromItemAccessor, toItemAccessor, allFieldsMustMatch, fromFieldIndexes, toFieldIndexes, fieldType);
                }
                else
                {
                    return new BreakdownJoinFieldEqualsByKey(fromItemAccessor, toItemAccessor, allFieldsMustMatch, fromFieldIndexes, fromFieldNames, toFieldIndexes, toFieldNames, fieldType);
                }
            }

            /// <summary>
            /// Builds one name per index entry: null where the field has a metadata index,
            /// otherwise itemName + "." + the key. The key is the matching entry of fieldKeys, or
            /// the field's own Key when no keys were given. Example: item name "Item", indexes
            /// [3,-1], keys ["a","b"] gives [null,"Item.b"] and sets the out flag to false.
            /// </summary>
            public static string[] GetFieldKeysWithoutIndexes(string itemName, ReportBindingItem[] fields, string[] fieldKeys, int[] fieldIndexes, out bool allFieldsHaveFieldIndexes)
            {
                var fieldNames = new string[fieldIndexes.Length];
                allFieldsHaveFieldIndexes = true;
                for (var i = 0; i < fieldIndexes.Length; i++)
                    if (fieldIndexes[i] >= 0)
                        fieldNames[i] = null;
                    else
                    {
                        fieldNames[i] = itemName + ".";
                        // With no keys, GetFieldIndexes produced a single entry for position 0, so
                        // fields[i] here is the first field.
                        if (fieldKeys == null || fieldKeys.Length == 0)
                            fieldNames[i] += fields[i].Key;
                        else
                            fieldNames[i] += fieldKeys[i];
                        allFieldsHaveFieldIndexes = false;
                    }
                return fieldNames;
            }

            /// <summary>
            /// Scans the from fields and then the to fields. The first field typed String, Date or
            /// Double decides the result, and fields of any other type are skipped. If none
            /// matches, including when both arrays are empty, the type defaults to String.
            /// </summary>
            public static DalneTor.Metadata.FieldType DeriveFieldType(ReportBindingItem[] fromFields, ReportBindingItem[] toFields)
            {
                foreach (var fields in new[] { fromFields, toFields })
                    foreach (var field in fields)
                        switch (field.FieldType)
                        {
                            case FenlaNor.AMS.Metadata.FPValueType.String:
                                return DalneTor.Metadata.FieldType.String;
                            case FenlaNor.AMS.Metadata.FPValueType.Date:
                                return DalneTor.Metadata.FieldType.DateTime;
                            case FenlaNor.AMS.Metadata.FPValueType.Double:
                                return DalneTor.Metadata.FieldType.Double;
                        }
                return DalneTor.Metadata.FieldType.String;
            }
        }

        /// <summary>
        /// Builds joins that compare values across low and high bounds. Each side is either an
        /// array of fields, where each field serves as both its own low and high bound, or an
        /// explicit low/high pair. The constructors fill exactly one of the two forms per side.
        /// </summary>
        private sealed class BreakdownJoinFactoryFieldEqualsRange : BreakdownJoinFactory
        {
            private readonly ReportBindingItem[] _fromFields;
            private readonly ReportBindingItem _fromFieldLo;
            private readonly ReportBindingItem _fromFieldHi;
            private readonly ReportBindingItem[] _toFields;
            private readonly ReportBindingItem _toFieldLo;
            private readonly ReportBindingItem _toFieldHi;
            private bool _allowNull;

            public BreakdownJoinFactoryFieldEqualsRange(ReportBindingItem fromField, ReportBindingItem toField)
                : this(new[] { fromField }, null, null, new[] { toField }, null, null)
            {
            }

            public BreakdownJoinFactoryFieldEqualsRange(ReportBindingItem[] fromFields, ReportBindingItem[] toFields)
                : this(fromFields, null, null, toFields, null, null)
            {
            }

            public BreakdownJoinFactoryFieldEqualsRange(ReportBindingItem[] fromFields, ReportBindingItem toFieldLo, ReportBindingItem toFieldHi)
                : this(fromFields, null, null, null, toFieldLo, toFieldHi)
            {
            }

            public BreakdownJoinFactoryFieldEqualsRange(ReportBindingItem fromFieldLo, ReportBindingItem fromFieldHi, ReportBindingItem[] toFields)
                : this(null, fromFieldLo, fromFieldHi, toFields, null, null)
            {
            }

            public BreakdownJoinFactoryFieldEqualsRange(ReportBindingItem fromFieldLo, ReportBindingItem fromFieldHi, ReportBindingItem toFieldLo, ReportBindingItem toFieldHi)
                : this(null, fromFieldLo, fromFieldHi, null, toFieldLo, toFieldHi)
            {
            }

            private BreakdownJoinFactoryFieldEqualsRange(ReportBindingItem[] fromFields, ReportBindingItem fromFieldLo, ReportBindingItem fromFieldHi, ReportBindingItem[] toFields, ReportBindingItem toFieldLo, ReportBindingItem toFieldHi)
            {
                _fromFields = fromFields;
                _fromFieldLo = fromFieldLo;
                _fromFieldHi = fromFieldHi;
                _toFields = toFields;
                _toFieldLo = toFieldLo;
                _toFieldHi = toFieldHi;
            }

            /// <summary>
            /// When a side is given as a low/high pair, its field array is null, so the shared
            /// empty array is reported instead.
            /// </summary>
            public override ReportBindingItem[] FromFields => _fromFields ?? base.FromFields;
            public override ReportBindingItem[] ToFields => _toFields ?? base.ToFields;

            public override bool SupportsDateFromTo => false;
            public override bool SupportsConditionExpression => false;

            public bool AllowNullOverride
            {
                set => _allowNull = value;
            }
            public override bool AllowNull => _allowNull;

            public override IBreakdownJoin CreateJoin(StoreLevel storeLevel,
                StoreLevelAccessor fromItemAccessor,
                StoreLevelAccessor toItemAccessor,
                ReportBreakdownType fromType,
                ReportBreakdownType toType,
                bool allFieldsMustMatch,
                string[] fromFieldKeys,
                string[] toFieldKeys,
                DateTime? dateFrom,
                DateTime? dateTo,
                ReportBreakdownConditionParsed conditionExpression)
            {
                // Like the equality factory, this one rejects a date span or condition expression
                // with ArgumentOutOfRangeException instead of ignoring it.
                if (dateFrom.HasValue)
                    throw new ArgumentOutOfRangeException("dateFrom", "Dates not supported");
                if (dateTo.HasValue)
                    throw new ArgumentOutOfRangeException("dateTo", "Dates not supported");
                if (conditionExpression != null)
                    throw new ArgumentOutOfRangeException("conditionExpression", "Condition expression not supported");

                // Becomes false as soon as any bound on either side lacks a metadata index, which
                // decides between the two join classes at the end.
                bool allHaveIndexes = true;
                int[] fromLoIndexes, fromHiIndexes;
                string[] fromLoString, fromHiString;
                // For a low/high pair, each bound is resolved on its own into a one-element index
                // array and a one-element name array. The name is null when the index is found,
                // and the qualified "item.key" otherwise. Both bound fields must be non-null here.
                if (_fromFields == null)
                {
                    var idx = _fromFieldLo.GetSingleMetadataFieldIndex(false);
                    string key;
                    if (idx < 0)
                    {
                        key = _breakdownTypeItemNames[(int) fromType] + "." + _fromFieldLo.Key;
                        allHaveIndexes = false;
                    }
                    else
                        key = null;

                    fromLoIndexes = new[] { idx };
                    fromLoString = new[] { key };

                    idx = _fromFieldHi.GetSingleMetadataFieldIndex(false);
                    if (idx < 0)
                    {
                        key = _breakdownTypeItemNames[(int)fromType] + "." + _fromFieldHi.Key;
                        allHaveIndexes = false;
                    }
                    else
                        key = null;

                    fromHiIndexes = new[] { idx };
                    fromHiString = new[] { key };
                }
                else
                {
                    // With a field array, the low and high arrays are the same instances, so every
                    // field is compared against itself as both bounds. The names written through
                    // fromLoString are also seen through fromHiString.
                    fromLoIndexes = fromHiIndexes = GetFieldMetadataIndexes(_fromFields, fromFieldKeys, false);
                    fromLoString = fromHiString = new string[fromLoIndexes.Length];
                    for (var i = 0; i < fromLoIndexes.Length; i++)
                        if (fromLoIndexes[i] >= 0)
                            fromLoString[i] = null;
                        else
                        {
                            fromLoString[i] = _breakdownTypeItemNames[(int)fromType] + ".";
                            // Without keys, position i is the field's own key.
                            // GetFieldMetadataIndexes returned a single entry in that case, so
                            // only the first field is named.
                            if (fromFieldKeys == null || fromFieldKeys.Length == 0)
                                fromLoString[i] += _fromFields[i].Key;
                            else
                                fromLoString[i] += fromFieldKeys[i];
                            allHaveIndexes = false;
                        }
                }

                int[] toLoIndexes, toHiIndexes;
                string[] toLoString, toHiString;
                // The to side is resolved exactly as the from side above, either from its low/high
                // pair or from its shared field array.
                if (_toFields == null)
                {
                    var idx = _toFieldLo.GetSingleMetadataFieldIndex(false);
                    string key;
                    if (idx < 0)
                    {
                        key = _breakdownTypeItemNames[(int)toType] + "." + _toFieldLo.Key;
                        allHaveIndexes = false;
                    }
                    else
                        key = null;

                    toLoIndexes = new[] { idx };
                    toLoString = new[] { key };

                    idx = _toFieldHi.GetSingleMetadataFieldIndex(false);
                    if (idx < 0)
                    {
                        key = _breakdownTypeItemNames[(int)toType] + "." + _toFieldHi.Key;
                        allHaveIndexes = false;
                    }
                    else
                        key = null;

                    toHiIndexes = new[] { idx };
                    toHiString = new[] { key };
                }
                else
                {
                    toLoIndexes = toHiIndexes = GetFieldMetadataIndexes(_toFields, toFieldKeys, false);
                    toLoString = toHiString = new string[toLoIndexes.Length];
                    for (var i=0; i<toLoIndexes.Length; i++)
                        if (toLoIndexes[i] >= 0)
                            toLoString[i] = null;
                        else
                        {
                            toLoString[i] = _breakdownTypeItemNames[(int)toType] + ".";
                            if (toFieldKeys == null || toFieldKeys.Length == 0)
                                toLoString[i] += _toFields[i].Key;
                            else
                                toLoString[i] += toFieldKeys[i];
                            allHaveIndexes = false;
                        }
                }

                var fieldType = DeriveFieldType();

                // An index-based join is used only if every low and high bound on both sides
                // resolved; otherwise the key-based join gets the indexes together with the
                // qualified names.
                if (allHaveIndexes)
                {
                    return new BreakdownJoinFieldEqualsRangeByFieldIndexes(fromItemAccessor, toItemAccessor, allFieldsMustMatch, fromLoIndexes, fromHiIndexes, toLoIndexes, toHiIndexes, fieldType);
                }
                else
                {
                    return new BreakdownJoinFieldEqualsRangeByKey(fromItemAccessor, toItemAccessor, allFieldsMustMatch, fromLoIndexes, fromLoString, fromHiIndexes, fromHiString, toLoIndexes, toLoString, toHiIndexes, toHiString, fieldType);
                }
            }

            /// <summary>
            /// Checks the from side and then the to side, each as its array or as its low/high
            /// pair. The first String field gives String and the first Date field gives DateTime.
            /// Any other field type is skipped, and String is the default.
            /// </summary>
            private DalneTor.Metadata.FieldType DeriveFieldType()
            {
                foreach (var fields in new[] {(_fromFields ?? new[] {_fromFieldLo, _fromFieldHi}), (_toFields ?? new[] {_toFieldLo, _toFieldHi})})
                    foreach (var field in fields)
                        switch (field.FieldType)
                        {
                            case FenlaNor.AMS.Metadata.FPValueType.String:
                                return DalneTor.Metadata.FieldType.String;
                            case FenlaNor.AMS.Metadata.FPValueType.Date:
                                return DalneTor.Metadata.FieldType.DateTime;
                        }
                return DalneTor.Metadata.FieldType.String;
            }
        }

        private sealed partial class BreakdownJoinFactoryGroupMembership : BreakdownJoinFactory
        {
            /// <summary>
            /// Says whether the group is the from side of the join. The group side exposes only the
            /// group id item, and the other side exposes the person, role membership and group
            /// fields.
            /// </summary>
            private readonly bool _groupFieldIsFrom;
            private readonly ReportBindingItem[] _groupFields;
            private readonly ReportBindingItem[] _personFields;
            private readonly ReportBindingItem[] _roleMembershipFields;
            private readonly int _dateFromFieldIndex;
            private readonly int _dateToFieldIndex;

            public BreakdownJoinFactoryGroupMembership(bool groupFieldIsFrom, ReportBindingItem[] groupFields, ReportBindingItem[] personFields, ReportBindingItem[] roleMembershipFields, int dateFromFieldIndex, int dateToFieldIndex)
            {
                _groupFieldIsFrom = groupFieldIsFrom;
                _groupFields = groupFields;
                _personFields = personFields;
                _roleMembershipFields = roleMembershipFields;
                _dateFromFieldIndex = dateFromFieldIndex;
                _dateToFieldIndex = dateToFieldIndex;
            }

            /// <summary>
            /// The group-only variant of GetFromFields is not used by this property, which always
            /// asks for the flattened list.
            /// </summary>
            public override ReportBindingItem[] FromFields => GetFromFields(false);

            private ReportBindingItem[] GetFromFields(bool groupFieldsOnly)
            {
                if (_groupFieldIsFrom)
                {
                    // When group fields are configured, the group side is represented by the
                    // single _dataBindingItem_Group_GroupId item, and otherwise by the base empty
                    // array.
                    if (_groupFields != null && _groupFields.Length > 0)
                        return new[] {_dataBindingItem_Group_GroupId};
                    else 
                        return base.FromFields;
                }
                else
                {
                    // On the member side, asking for group fields only returns _groupFields as
                    // stored, which may be null. Otherwise the person, role membership and group
                    // fields are joined in that order.
                    if (groupFieldsOnly)
                        return _groupFields;
                    else
                        return FlattenFields(_personFields, _roleMembershipFields, _groupFields);
                }
            }

            public override ReportBindingItem[]  ToFields => GetToFields(false);

            /// <summary>
            /// The mirror of GetFromFields with the two sides swapped: the member fields go on the
            /// to side when the group is the from side.
            /// </summary>
            private ReportBindingItem[] GetToFields(bool groupFieldsOnly)
            {
                if (_groupFieldIsFrom)
                {
                    if (groupFieldsOnly)
                        return _groupFields;
                    else
                        return FlattenFields(_personFields, _roleMembershipFields, _groupFields);

                }
                else
                {
                    if (_groupFields != null && _groupFields.Length > 0)
                        return new[] {_dataBindingItem_Group_GroupId};
                    else
                        return base.ToFields;
                }
            }

            /// <summary>
            /// Concatenates the non-empty arrays in argument order and skips null or empty ones. If
            /// only one array is non-empty, that same array is returned without copying. If none
            /// are, the result is null. Example: (null, [R], [G1,G2]) gives a new array [R,G1,G2].
            /// </summary>
            private static ReportBindingItem[] FlattenFields(params ReportBindingItem[][] items)
            {
                ReportBindingItem[] first = null;
                List<ReportBindingItem> all  = null;
                foreach (var list in items)
                {
                    if (list != null && list.Length > 0)
                    {
                        if (first == null)
                            first = list;
                        else
                        {
                            // The list is created only once a second non-empty array appears,
                            // sized for the first two and seeded with the first array.
                            if (all == null)
                            {
                                all = new List<ReportBindingItem>(first.Length + list.Length);
                                all.AddRange(first);
                            }
                            all.AddRange(list);
                        }
                    }
                }
                if (all != null)
                    return all.ToArray();
                else
                    return first;
            }

            /// <summary>
            /// A date span and a condition expression are accepted only when person fields are
            /// configured.
            /// </summary>
            public override bool SupportsDateFromTo => (_personFields != null && _personFields.Length > 0);
            public override bool SupportsConditionExpression => (_personFields != null && _personFields.Length > 0);
            public override bool AllowNull => false;
        }
    }
}
