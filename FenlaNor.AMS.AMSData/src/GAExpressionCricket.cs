/*
 * Cricket-specific expression node that parses a type/value pair (batterStat or bowlerStat, with
 * the value ballCount) and writes it back out. It evaluates by filtering cricket transaction
 * records taken from a GARowStateCricket row state. Evaluate builds either a SQL condition string
 * through SqlBuilder or an in-memory predicate over RecordData, depending on
 * Stats.EvaluateAsSqlCondition, and passes it with the node and stat type to Stats.Evaluate. Both
 * builders use the same rules: each id array in the row state adds a field-IN filter only when it
 * is non-null, non-empty and its first element passes the check, and a transaction-type-equals-1
 * filter is always included.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using DalneTor.GameAnalysis.Expressions;
using DalneTor.GameAnalysis.Metadata;
using DalneTor.Metadata;

namespace FenlaNor.AMS.AMSData
{
    public sealed class GAExpressionCricket : IExpressionSpecific
    {
        /// <summary>
        /// These two spellings are what TypeToString writes. ParseType compares its input in
        /// lowercase, so any casing is accepted.
        /// </summary>
        private const string _typeBatterStat = "batterStat";
        private const string _typeBowlerStat = "bowlerStat";
        private readonly ExpressionSqlFormatOptions _sqlFormatOptions;
        private GAExpressionCricketNodeType _nodeType;
        private GAExpressionCricketStatType _statType;
        /// <summary>
        /// Collects every attribute name passed to ParseAttribute; nothing else here reads it.
        /// </summary>
        private readonly List<string> _unknownAttributes = new List<string>();

        /// <summary>
        /// Private, so instances come only from the Create methods.
        /// </summary>
        private GAExpressionCricket(ExpressionSqlFormatOptions sqlFormatOptions)
        {
            _sqlFormatOptions = sqlFormatOptions;
        }

        public static GAExpressionCricket Create(ExpressionSqlFormatOptions sqlFormatOptions)
        {
            return new GAExpressionCricket(sqlFormatOptions);
        }

        /// <summary>
        /// Sets node and stat type directly, for callers that build a node without parsing.
        /// </summary>
        public static GAExpressionCricket Create(ExpressionSqlFormatOptions sqlFormatOptions, GAExpressionCricketNodeType nodeType, GAExpressionCricketStatType statType)
        {
            return new GAExpressionCricket(sqlFormatOptions)
            {
                _nodeType = nodeType,
                _statType = statType
            };
        }

        public GAExpressionCricketNodeType NodeType => this._nodeType;

        public GAExpressionCricketStatType StatType => this._statType;

        /// <summary>
        /// Every attribute is accepted: its name is added to _unknownAttributes as passed, and true
        /// is returned, so no attribute makes parsing fail.
        /// </summary>
        public bool ParseAttribute(string name, string value)
        {
            name.ToLowerInvariant();
            _unknownAttributes.Add(name);
            return true;
        }

        public bool PostParse()
        {
            return true;
        }

        /// <summary>
        /// Returns false for a type it does not know, leaving the node unchanged. A known type with
        /// any value other than ballCount (any case) throws ArgumentOutOfRangeException. No child
        /// expressions are ever produced.
        /// </summary>
        public bool ParseType(string type, string value, out IList<IExpressionSpecific> childSpecificExpressions)
        {
            childSpecificExpressions = null;
            switch (type.ToLower())
            {
                case "batterstat":
                    _nodeType = GAExpressionCricketNodeType.BatterStat;
                    if (value.ToLower() == "ballcount")
                    {
                        _statType = GAExpressionCricketStatType.BallCount;
                        break;
                    }
                    throw new ArgumentOutOfRangeException(nameof(value), "Unexpected " + type + " value = " + value);
                case "bowlerstat":
                    _nodeType = GAExpressionCricketNodeType.BowlerStat;
                    if (value.ToLower() != "ballcount")
                        throw new ArgumentOutOfRangeException(nameof(value), "Unexpected " + type + " value = " + value);
                    _statType = GAExpressionCricketStatType.BallCount;
                    break;
                default:
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Writes back the names ParseType reads, in their camel-case form. A None node returns
        /// false and leaves both refs as they were. Any other node or stat combination throws.
        /// </summary>
        public bool TypeToString(ref string type, ref string value)
        {
            switch (_nodeType)
            {
                case GAExpressionCricketNodeType.None:
                    return false;
                case GAExpressionCricketNodeType.BatterStat:
                    type = GAExpressionCricket._typeBatterStat;
                    switch (_statType)
                    {
                        case GAExpressionCricketStatType.BallCount:
                            value = "ballCount";
                            break;
                        default:
                            throw new InvalidOperationException("Unexpected " + type + " stat type = " + _statType.ToString());
                    }
                    break;
                case GAExpressionCricketNodeType.BowlerStat:
                    type = GAExpressionCricket._typeBowlerStat;
                    switch (_statType)
                    {
                        case GAExpressionCricketStatType.BallCount:
                            value = "ballCount";
                            break;
                        default:
                            throw new InvalidOperationException("Unexpected " + type + " stat type = " + _statType.ToString());
                    }
                    break;
                default:
                    throw new InvalidOperationException("Unexpected node type = " + _nodeType.ToString());
            }
            return true;
        }

        /// <summary>
        /// The incoming state must be a GARowStateCricket or the cast throws. The clone lets
        /// evaluation work on its own copy.
        /// </summary>
        public IExpressionState MergeState(IExpressionState inRowState)
        {
            return ((GARowStateCricket)inRowState).Clone();
        }

        /// <summary>
        /// isError is always set to false here. The SQL path uses the format options stored at
        /// creation, not ones from the caller.
        /// </summary>
        public double Evaluate(IExpressionState mergedRowState, out bool isError)
        {
            GARowStateCricket rowStateCricket = (GARowStateCricket)mergedRowState;
            isError = false;
            if (rowStateCricket.Stats.EvaluateAsSqlCondition)
                return rowStateCricket.Stats.Evaluate(_nodeType, _statType, this.EvaluateHyperlinkInternal(mergedRowState, this._sqlFormatOptions, true));
            Predicate<RecordData> predicate = this.EvaluatePredicateInternal(mergedRowState, true);
            return rowStateCricket.Stats.Evaluate(_nodeType, _statType, predicate);
        }

        public string EvaluateHyperlink(IExpressionState mergedRowState, ExpressionSqlFormatOptions sqlFormatOptions)
        {
            return this.EvaluateHyperlinkInternal(mergedRowState, sqlFormatOptions, false);
        }

        /// <summary>
        /// The clauses are joined with AND: `empty` is the text written before the next clause,
        /// empty until the first clause is added and " AND " after it. For example, MatchIds {12}
        /// with MatchInningIds {3} gives a match IN (12) clause, an inning IN (2) clause and a
        /// transaction type = 1 clause, in that order.
        /// </summary>
        private string EvaluateHyperlinkInternal(IExpressionState mergedRowState, ExpressionSqlFormatOptions sqlFormatOptions, bool forEvaluateValue)
        {
            GARowStateCricket rowStateCricket = (GARowStateCricket)mergedRowState;
            SqlBuilder sqlBuilder = new SqlBuilder('\'', "", "0x", "", "0x", false);
            string empty = string.Empty;
            // Only the first element is tested; later elements go into the IN list whatever their
            // value.
            if (rowStateCricket.MatchIds != null && rowStateCricket.MatchIds.Length != 0 && rowStateCricket.MatchIds[0] > 0)
            {
                sqlBuilder.Append(empty).AppendNameIn(TrxCricketFieldIndex.fldMatch, rowStateCricket.MatchIds);
                empty = " AND ";
            }
            if (rowStateCricket.TeamBattingIds != null && rowStateCricket.TeamBattingIds.Length != 0 && rowStateCricket.TeamBattingIds[0] > 0)
            {
                sqlBuilder.Append(empty).AppendNameIn(TrxCricketFieldIndex.fldTeamBatting, rowStateCricket.TeamBattingIds);
                empty = " AND ";
            }
            int enumValue = 0;
            // A single match innings is folded to a team innings the same way as in
            // CricketMatchItemHelper: 1 or 2 become 1, and 3 or 4 become 2. Several match innings,
            // or a value outside 1 to 4, leave enumValue at 0 and add no clause here.
            if (rowStateCricket.MatchInningIds != null && rowStateCricket.MatchInningIds.Length != 0 && rowStateCricket.MatchInningIds[0] > 0)
            {
                if (rowStateCricket.MatchInningIds.Length == 1)
                {
                    switch (rowStateCricket.MatchInningIds[0])
                    {
                        case 1:
                        case 2:
                            enumValue = 1;
                            break;
                        case 3:
                        case 4:
                            enumValue = 2;
                            break;
                    }
                }
                if (enumValue > 0)
                {
                    sqlBuilder.Append(empty).AppendNameIn(TrxCricketFieldIndex.fldInning, new int[1]
                    {
                        enumValue
                    });
                    empty = " AND ";
                }
            }
            // InningIds applies only when MatchInningIds added no inning clause, so fldInning is
            // never filtered twice.
            if (rowStateCricket.InningIds != null && rowStateCricket.InningIds.Length != 0 && (rowStateCricket.InningIds[0] > 0 && enumValue <= 0))
            {
                sqlBuilder.Append(empty).AppendNameIn(TrxCricketFieldIndex.fldInning, rowStateCricket.InningIds);
                empty = " AND ";
            }
            // This clause is always written, so the condition is never empty, and every clause
            // after it is prefixed with " AND ".
            sqlBuilder.Append(empty).AppendNameEqualsValue(TrxCricketFieldIndex.fldTrxTypeId, 1);
            empty = " AND ";
            if (rowStateCricket.DayIds != null && rowStateCricket.DayIds.Length != 0 && rowStateCricket.DayIds[0] > 0)
            {
                sqlBuilder.Append(empty).AppendNameIn(TrxCricketFieldIndex.fldDayId, rowStateCricket.DayIds);
                empty = " AND ";
            }
            if (rowStateCricket.SessionIds != null && rowStateCricket.SessionIds.Length != 0 && rowStateCricket.SessionIds[0] > 0)
            {
                sqlBuilder.Append(empty).AppendNameIn(TrxCricketFieldIndex.fldSessionNo, rowStateCricket.SessionIds);
                empty = " AND ";
            }
            // Over ids test for zero or more, so over 0 is a valid filter, unlike the other ids,
            // which must be positive.
            if (rowStateCricket.OverIds != null && rowStateCricket.OverIds.Length != 0 && rowStateCricket.OverIds[0] >= 0)
            {
                sqlBuilder.Append(empty).AppendNameIn(TrxCricketFieldIndex.fldOver, rowStateCricket.OverIds);
                empty = " AND ";
            }
            if (rowStateCricket.BallIds != null && rowStateCricket.BallIds.Length != 0 && rowStateCricket.BallIds[0] > 0)
            {
                sqlBuilder.Append(empty).AppendNameIn(TrxCricketFieldIndex.fldBallInOver, rowStateCricket.BallIds);
                empty = " AND ";
            }
            return sqlBuilder.ToString();
        }

        public Predicate<RecordData> EvaluatePredicate(IExpressionState mergedRowState)
        {
            return this.EvaluatePredicateInternal(mergedRowState, false);
        }

        /// <summary>
        /// Builds the same filters as EvaluateHyperlinkInternal, in the same order, but as
        /// delegates. Fields are read as Int32 or as byte depending on which factory is used for
        /// them.
        /// </summary>
        private Predicate<RecordData> EvaluatePredicateInternal(IExpressionState mergedRowState, bool forEvaluateValue) {
            GARowStateCricket rowStateCricket = (GARowStateCricket)mergedRowState;
            List<Predicate<RecordData>> children = new List<Predicate<RecordData>>();
            if (rowStateCricket.MatchIds != null && rowStateCricket.MatchIds.Length != 0 && rowStateCricket.MatchIds[0] > 0)
                children.Add(CreateNameInPredicateInt32(TrxCricketFieldIndex.fldMatch, rowStateCricket.MatchIds));
            if (rowStateCricket.TeamBattingIds != null && rowStateCricket.TeamBattingIds.Length != 0 && rowStateCricket.TeamBattingIds[0] > 0)
                children.Add(CreateNameInPredicateInt32(TrxCricketFieldIndex.fldTeamBatting, rowStateCricket.TeamBattingIds));
            int enumValue = 0;
            if (rowStateCricket.MatchInningIds != null && rowStateCricket.MatchInningIds.Length != 0 && rowStateCricket.MatchInningIds[0] > 0) {
                if (rowStateCricket.MatchInningIds.Length == 1) {
                    switch (rowStateCricket.MatchInningIds[0]) {
                        case 1:
                        case 2:
                            enumValue = 1;
                            break;
                        case 3:
                        case 4:
                            enumValue = 2;
                            break;
                    }
                }
                if (enumValue > 0)
                    children.Add(CreateNameInPredicateInt32(TrxCricketFieldIndex.fldInning, new int[1] {
            enumValue
          } ));
            }
            if (rowStateCricket.InningIds != null && rowStateCricket.InningIds.Length != 0 && (rowStateCricket.InningIds[0] > 0 && enumValue <= 0))
                children.Add(CreateNameInPredicateInt32(TrxCricketFieldIndex.fldInning, rowStateCricket.InningIds));
            // The transaction-type check reads column 4 as a byte directly and requires the value
            // 1, matching the fldTrxTypeId clause on the SQL path.
            children.Add(data => data.GetByte(4) == 1);
            if (rowStateCricket.DayIds != null && rowStateCricket.DayIds.Length != 0 && rowStateCricket.DayIds[0] > 0)
                children.Add(CreateNameInPredicateByte(TrxCricketFieldIndex.fldDayId, rowStateCricket.DayIds));
            if (rowStateCricket.SessionIds != null && rowStateCricket.SessionIds.Length != 0 && rowStateCricket.SessionIds[0] > 0)
                children.Add(CreateNameInPredicateByte(TrxCricketFieldIndex.fldSessionNo, rowStateCricket.SessionIds));
            if (rowStateCricket.OverIds != null && rowStateCricket.OverIds.Length != 0 && rowStateCricket.OverIds[0] >= 0)
                children.Add(CreateNameInPredicateInt32(TrxCricketFieldIndex.fldOver, rowStateCricket.OverIds));
            if (rowStateCricket.BallIds != null && rowStateCricket.BallIds.Length != 0 && rowStateCricket.BallIds[0] > 0)
                children.Add(CreateNameInPredicateByte(TrxCricketFieldIndex.fldBallInOver, rowStateCricket.BallIds));
            // The transaction-type predicate is always present, so the list is never empty here
            // and the result is never null.
            return CreateAllPredicate(children);
        }

        /// <summary>
        /// The closure keeps a reference to the given collection and calls its Contains for each
        /// record.
        /// </summary>
        private static Predicate<RecordData> CreateNameInPredicateInt32(TrxCricketFieldIndex fieldIndex, ICollection<int> values)
        {
            return data => values.Contains(data.GetInt32((int)fieldIndex));
        }

        /// <summary>
        /// The byte read is widened to int before Contains, so values such as session 3 match an
        /// int 3 in the collection.
        /// </summary>
        private static Predicate<RecordData> CreateNameInPredicateByte(TrxCricketFieldIndex fieldIndex, ICollection<int> values)
        {
            return data => values.Contains(data.GetByte((int)fieldIndex));
        }

        /// <summary>
        /// Stops at the first child that returns false; an empty list yields true.
        /// </summary>
        private static bool AllPredicate<RecordData>(IList<Predicate<RecordData>> children, RecordData data)
        {
            foreach (Predicate<RecordData> child in (IEnumerable<Predicate<RecordData>>)children)
            {
                if (!child(data))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Returns null for no children and the single child itself for one, so no wrapper is
        /// added. For more it returns a conjunction over the list.
        /// </summary>
        private static Predicate<RecordData> CreateAllPredicate(IList<Predicate<RecordData>> children)
        {
            if (children.Count == 0)
                return null;
            if (children.Count == 1)
                return children[0];
            return data => AllPredicate(children, data);
        }

        public void SaveAttributesToXml(XmlWriter writer)
        {
        }
    }
}
