/*
 * Turns an event-reference condition tree into one of two forms through a shared builder
 * interface: a predicate evaluated in memory against RecordData rows, or a SQL WHERE fragment as
 * text. A caller builds each leaf with the field methods (value in set, inclusive lower or upper
 * bound, bitmask test), then combines the results bottom-up with the And, Or and Not methods. Each
 * builder maps a condition field enum to where the data lives, as a record field index or as a
 * column name, and throws for fields it does not map. Utilities holds the combining and SqlBuilder
 * helpers both builders share.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalneTor.GameAnalysis.Metadata;
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.EventRef
{
    /// <summary>
    /// Compiles conditions to closures; each leaf resolves its field index once at build time, so
    /// evaluating a record is a single read and compare.
    /// </summary>
    public sealed class EventRefPredicateBuilder : IEventRefConditionBuilder<Predicate<RecordData>>
    {
        #region IEventRefConditionBuilder methods
        /// <summary>
        /// Delegates to Utilities, so an empty list yields null and a single child is returned
        /// unwrapped.
        /// </summary>
        public Predicate<RecordData> BuildAnd(IList<Predicate<RecordData>> children)
        {
            return Utilities.CreateAllPredicate(children);
        }
        /// <summary>
        /// Same rules as BuildAnd: null for no children, the child itself for exactly one.
        /// </summary>
        public Predicate<RecordData> BuildOr(IList<Predicate<RecordData>> children)
        {
            return Utilities.CreateAnyPredicate(children);
        }
        public Predicate<RecordData> BuildNot(Predicate<RecordData> child)
        {
            return (data) => !child(data);
        }
        public Predicate<RecordData> BuildFieldIn(EventRefConditionField field, ICollection<int> values)
        {
            var fieldIndex = (int)GetFieldIndex(field);
            // A single value compares directly and skips building a set; e.g. values {7} gives
            // data.GetInt32(i) == 7.
            if (values.Count == 1)
            {
                int value = values.First();
                return (data) => data.GetInt32(fieldIndex) == value;
            }
            // Reuses the caller's collection when it already is a set; otherwise copies it into a
            // HashSet for constant-time lookups per record.
            var valuesSet = (values as ISet<int>) ?? new HashSet<int>(values);
            return (data) => valuesSet.Contains(data.GetInt32(fieldIndex));
        }
        public Predicate<RecordData> BuildFieldIn(EventRefConditionField field, ICollection<string> values)
        {
            var fieldIndex = (int)GetFieldIndex(field);
            if (values.Count == 1)
            {
                var value = values.First();
                // Text matching uses ordinal comparison ignoring case, so "ABC" matches "abc".
                return (data) => string.Equals(data.GetString(fieldIndex), value, StringComparison.OrdinalIgnoreCase);
            }
            // A newly built set gets the case-insensitive comparer; an incoming ISet is used with
            // whatever comparer it already has.
            var valuesSet = (values as ISet<string>) ?? new HashSet<string>(values, StringComparer.OrdinalIgnoreCase);
            return (data) => valuesSet.Contains(data.GetString(fieldIndex));
        }
        public Predicate<RecordData> BuildFieldLo(EventRefConditionField field, int value)
        {
            var fieldIndex = (int)GetFieldIndex(field);
            // Inclusive lower bound: value 100 accepts 100 and anything above it.
            return (data) => data.GetInt32(fieldIndex) >= value;
        }
        public Predicate<RecordData> BuildFieldHi(EventRefConditionField field, int value)
        {
            var fieldIndex = (int)GetFieldIndex(field);
            // Inclusive upper bound: value 100 accepts 100 and anything below it.
            return (data) => data.GetInt32(fieldIndex) <= value;
        }
        public Predicate<RecordData> BuildFieldHasAnyBitSetInMask(EventRefConditionField field, int value)
        {
            var fieldIndex = (int)GetFieldIndex(field);
            // True when the field and the mask share at least one set bit; e.g. field 6 (binary
            // 110) with mask 2 gives 2, so true, while mask 1 gives 0, so false. A zero mask never
            // matches.
            return (data) => (data.GetInt32(fieldIndex) & value) != 0;
        }
        #endregion
        #region Private methods
        /// <summary>
        /// Only fields backed by record columns are mapped here; Impact and any unlisted value,
        /// including Speed, Acceleration and HeartRate, reach the default branch and throw
        /// ArgumentOutOfRangeException at build time, not at evaluation.
        /// </summary>
        private static TrxFieldIndex GetFieldIndex(EventRefConditionField field)
        {
            switch (field)
            {
                case EventRefConditionField.StatTypeCode:
                    return TrxFieldIndex.fldTrxType;
                case EventRefConditionField.FreeReason:
                    return TrxFieldIndex.fldFreeReason;
                case EventRefConditionField.DistanceCms:
                    return TrxFieldIndex.fldDistanceCms;
                case EventRefConditionField.ContinuityBit:
                    return TrxFieldIndex.fldContinuityMask;
                case EventRefConditionField.Tackle:
                    return TrxFieldIndex.fldTackle;
                case EventRefConditionField.Possession:
                    return TrxFieldIndex.fldPossession;
                case EventRefConditionField.Long1:
                    return TrxFieldIndex.fldLong1;
                case EventRefConditionField.Long2:
                    return TrxFieldIndex.fldLong2;
                case EventRefConditionField.Long3:
                    return TrxFieldIndex.fldLong3;
                case EventRefConditionField.Long4:
                    return TrxFieldIndex.fldLong4;
                case EventRefConditionField.Long5:
                    return TrxFieldIndex.fldLong5;
                case EventRefConditionField.Long6:
                    return TrxFieldIndex.fldLong6;
                case EventRefConditionField.Long7:
                    return TrxFieldIndex.fldLong7;
                case EventRefConditionField.Long8:
                    return TrxFieldIndex.fldLong8;
                case EventRefConditionField.Long9:
                    return TrxFieldIndex.fldLong9;
                case EventRefConditionField.Impact:
                default:
                    var message = string.Format("Unsupported field = {0}", field);
                    throw new ArgumentOutOfRangeException("field", message);
            }
        }
        #endregion
    }
    /// <summary>
    /// Produces SQL text; how bitmask tests are written depends on how the target dialect expresses
    /// bitwise AND, which is supplied through the constructor.
    /// </summary>
    public sealed class EventRefSqlConditionBuilder : IEventRefConditionBuilder<string>
    {
        #region Fields
        /// <summary>
        /// Infix bitwise AND operator text; when non-empty it takes precedence over the function
        /// form.
        /// </summary>
        private readonly string _sqlBitwiseAndOperator;
        /// <summary>
        /// Name of a two-argument bitwise AND function, used only when no operator is configured.
        /// </summary>
        private readonly string _sqlBitwiseAndFunction;
        #endregion
        #region Constructor
        public EventRefSqlConditionBuilder(string sqlBitwiseAndOperator, string sqlBitwiseAndFunction)
        {
            _sqlBitwiseAndOperator = sqlBitwiseAndOperator;
            _sqlBitwiseAndFunction = sqlBitwiseAndFunction;
        }
        #endregion
        #region IEventRefConditionBuilder methods
        public string BuildAnd(IList<string> children)
        {
            // Each child is wrapped in parentheses and joined with AND; an empty list gives an
            // empty string.
            return BuildFunction("AND", children);
        }
        public string BuildOr(IList<string> children)
        {
            return BuildFunction("OR", children);
        }
        public string BuildNot(string child)
        {
            // Parenthesised so NOT applies to the whole child expression and not just its first
            // term.
            return "NOT (" + child + ")";
        }
        public string BuildFieldIn(EventRefConditionField field, ICollection<int> values)
        {
            var sqlBuilder = Utilities.CreateDefaultSqlBuilder();

            // SqlBuilder writes the column name and the IN list; the string overload below differs
            // only in the value type passed.
            sqlBuilder.AppendNameIn(GetFieldName(field), values);

            return sqlBuilder.ToString();
        }
        public string BuildFieldIn(EventRefConditionField field, ICollection<string> values)
        {
            var sqlBuilder = Utilities.CreateDefaultSqlBuilder();

            sqlBuilder.AppendNameIn(GetFieldName(field), values);

            return sqlBuilder.ToString();
        }
        public string BuildFieldLo(EventRefConditionField field, int value)
        {
            var sqlBuilder = Utilities.CreateDefaultSqlBuilder();

            // Inclusive lower bound, matching the predicate builder's >= comparison.
            sqlBuilder.AppendNameOpValue(GetFieldName(field), ">=", value);

            return sqlBuilder.ToString();
        }
        public string BuildFieldHi(EventRefConditionField field, int value)
        {
            var sqlBuilder = Utilities.CreateDefaultSqlBuilder();

            sqlBuilder.AppendNameOpValue(GetFieldName(field), "<=", value);

            return sqlBuilder.ToString();
        }
        public string BuildFieldHasAnyBitSetInMask(EventRefConditionField field, int value)
        {
            var sqlBuilder = Utilities.CreateDefaultSqlBuilder();

            // Picks one of three forms: with an operator the text has the shape (name op
            // value)<>0, with only a function F it has the shape F(name, value)<>0.
            if (!string.IsNullOrEmpty(_sqlBitwiseAndOperator))
            {
                var op = " " + _sqlBitwiseAndOperator + " ";
                sqlBuilder.Append('(').AppendNameOpValue(GetFieldName(field), op, value).Append(")<>").AppendValue(0);
            }
            else if (!string.IsNullOrEmpty(_sqlBitwiseAndFunction))
            {
                sqlBuilder.Append(_sqlBitwiseAndFunction).Append('(').AppendName(GetFieldName(field))
                    .Append(", ").AppendValue(value).Append(")<>").AppendValue(0);
            }
            else
            {
                // With neither form configured the condition is written as 1=2, which is always
                // false, so the bitmask test matches no rows.
                sqlBuilder.Append("1=2");
            }

            return sqlBuilder.ToString();
        }
        #endregion
        #region Private methods
        /// <summary>
        /// Covers more fields than the predicate builder's mapping, including Speed, Acceleration,
        /// HeartRate and Impact; any other enum value throws ArgumentOutOfRangeException.
        /// </summary>
        private static string GetFieldName(EventRefConditionField field)
        {
            switch (field)
            {
                case EventRefConditionField.StatTypeCode:
                    return "fldTrxType";
                case EventRefConditionField.FreeReason:
                    return "fldFreeReason";
                case EventRefConditionField.DistanceCms:
                    return "fldDistanceCms";
                case EventRefConditionField.ContinuityBit:
                    return "fldContinuityMask";
                case EventRefConditionField.Tackle:
                    return "fldTackle";
                case EventRefConditionField.Possession:
                    return "fldPossession";
                case EventRefConditionField.Long1:
                    return "fldLong1";
                case EventRefConditionField.Long2:
                    return "fldLong2";
                case EventRefConditionField.Long3:
                    return "fldLong3";
                case EventRefConditionField.Long4:
                    return "fldLong4";
                case EventRefConditionField.Long5:
                    return "fldLong5";
                case EventRefConditionField.Long6:
                    return "fldLong6";
                case EventRefConditionField.Long7:
                    return "fldLong7";
                case EventRefConditionField.Long8:
                    return "fldLong8";
                case EventRefConditionField.Long9:
                    return "fldLong9";
                case EventRefConditionField.Speed:
                    return "fldSpeed";
                case EventRefConditionField.Acceleration:
                    return "fldAcceleration";
                case EventRefConditionField.HeartRate:
                    return "fldHeartRate";
                case EventRefConditionField.Impact:
                    return "fldImpact";
                default:
                    var message = string.Format("Unsupported field = {0}", field);
                    throw new ArgumentOutOfRangeException("field", message);
            }
        }
        /// <summary>
        /// Joins children with the operator, parenthesising each to keep its own precedence; e.g.
        /// children a and b with OR give (a) OR (b). The prefix starts empty so no operator
        /// precedes the first child.
        /// </summary>
        private static string BuildFunction(string sqlOperator, IList<string> children)
        {
            var prefix = string.Empty;
            var op = " " + sqlOperator + " ";
            var sqlBuilder = Utilities.CreateDefaultSqlBuilder();
            foreach (var child in children)
            {
                sqlBuilder.Append(prefix).Append('(').Append(child).Append(')');
                prefix = op;
            }
            return sqlBuilder.ToString();
        }
        #endregion
    }
    static class Utilities
    {
        /// <summary>
        /// Every SQL fragment in this file is built with these same SqlBuilder settings, so quoting
        /// and literal formatting stay consistent across the pieces that get joined.
        /// </summary>
        public static SqlBuilder CreateDefaultSqlBuilder()
        {
            return new SqlBuilder('\'', "", "0x", "", "0x", false);
        }
        /// <summary>
        /// Stops at the first child that returns true; children after it are not evaluated.
        /// </summary>
        private static bool AnyPredicate<RecordData>(ICollection<Predicate<RecordData>> children, RecordData data)
        {
            foreach (var child in children)
            {
                if (child(data))
                    return true;
            }
            return false;
        }
        public static Predicate<RecordData> CreateAnyPredicate(IList<Predicate<RecordData>> children)
        {
            // Returns null for no children, so callers must handle a missing predicate; one child
            // is returned directly to avoid an extra call layer per record.
            if (children.Count == 0)
                return null;
            if (children.Count == 1)
                return children[0];
            return (data) => AnyPredicate(children, data);
        }
        /// <summary>
        /// Stops at the first child that returns false; children after it are not evaluated.
        /// </summary>
        private static bool AllPredicate<RecordData>(ICollection<Predicate<RecordData>> children, RecordData data)
        {
            foreach (var child in children)
            {
                if (!child(data))
                    return false;
            }
            return true;
        }
        /// <summary>
        /// Same null and single-child rules as CreateAnyPredicate, but all children must pass.
        /// </summary>
        public static Predicate<RecordData> CreateAllPredicate(IList<Predicate<RecordData>> children)
        {
            if (children.Count == 0)
                return null;
            if (children.Count == 1)
                return children[0];
            return (data) => AllPredicate(children, data);
        }
    }
}
