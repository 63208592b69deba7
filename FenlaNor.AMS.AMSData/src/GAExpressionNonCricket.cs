/*
 * Turns a parsed expression node into a filter over match events or summary records, and into a
 * value computed from them. Parsing fills the node type, keys and stat level through ParseType and
 * ParseAttribute, or the second Create sets them directly; TypeToString and SaveAttributesToXml
 * write them back. At evaluation MergeState clones the row state, then Evaluate builds either an
 * SQL condition or an in-memory predicate from it and hands that, with the stat type codes, to the
 * state's Stats object. The SQL builder and the predicate builder walk the same filters in the
 * same order. Both stop early for ball-in-play values, where only fields shared with summary
 * records apply.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using DalneTor.GameAnalysis.EventRef;
using DalneTor.GameAnalysis.Expressions;
using DalneTor.GameAnalysis.Metadata;
using DalneTor.Metadata;

namespace FenlaNor.AMS.AMSData
{
    /// <summary>
    /// Expression node for statistics of sports other than cricket: a count of events, a distance
    /// sum, or ball-in-play seconds. The events are chosen by keys of an event reference level
    /// (stat level 99, one key per stat type code, unless a statLevel attribute says otherwise) and
    /// by the row state, either as SQL text or as an in-memory predicate.
    /// </summary>
    public sealed class GAExpressionNonCricket : IExpressionSpecific
    {
        /// <summary>
        /// These are the spellings TypeToString writes. ParseType compares lowercased text, so
        /// "distanceMs" read back becomes "distancems" and still matches.
        /// </summary>
        private const string _typeStat = "stat";
        private const string _typeDistanceMs = "distanceMs";
        private const string _typeDistanceCms = "distanceCms";
        private const string _typePossessionSecs = "possessionSecs";
        private const string _attributeStatLevel = "statLevel";
        /// <summary>
        /// Separates keys in the type value. Split does not trim, so "a, b" yields the key " b"
        /// with its leading space.
        /// </summary>
        private const char _keySep = ',';
        /// <summary>
        /// When the first entry of a LongValues filter holds this marker, that filter is off.
        /// </summary>
        private const int _undefinedLongValue = -99;
        /// <summary>
        /// Five minutes in milliseconds: 5 × 60 × 1000.
        /// </summary>
        private const int _millisecsPerFiveMins = 300000;
        // The events that open and close a ball-in-play span; the playlist pairs them up.
        private static readonly string[] _ballInPlayStatTypeCodes = new string[] { "STCY", "ENCY" };

        private readonly string _callType;
        private readonly ExpressionSqlFormatOptions _sqlFormatOptions;
        private readonly EventRefLevelCache _eventRefLevelCache;
        /// <summary>
        /// Stays None until ParseType or the second Create sets it. A None node writes no type and
        /// no attributes.
        /// </summary>
        private GAExpressionNonCricketNodeType _nodeType;
        /// <summary>
        /// This is the default level; SaveAttributesToXml leaves statLevel out while it holds this
        /// value.
        /// </summary>
        private int _statLevelId = (int)EventRefKnownStatLevelId.Detailed;
        /// <summary>
        /// Empty means no key filter: GetStatTypeCodes then returns no codes, and no event
        /// reference condition is added.
        /// </summary>
        private string[] _keys = new string[0];
        /// <summary>
        /// Holds the names of attributes other than statLevel, in the order ParseAttribute saw
        /// them, duplicates included.
        /// </summary>
        private readonly List<string> _unknownAttributes = new List<string>();

        /// <summary>
        /// Private, so nodes come only from the Create methods.
        /// </summary>
        private GAExpressionNonCricket(string callType, ExpressionSqlFormatOptions sqlFormatOptions, EventRefLevelCache eventRefLevelCache)
        {
            _callType = callType;
            _sqlFormatOptions = sqlFormatOptions;
            _eventRefLevelCache = eventRefLevelCache;
        }

        /// <summary>
        /// Gives a blank node for the parser to fill through ParseType and ParseAttribute.
        /// </summary>
        public static GAExpressionNonCricket Create(string callType, ExpressionSqlFormatOptions sqlFormatOptions, EventRefLevelCache eventRefLevelCache)
        {
            return new GAExpressionNonCricket(callType, sqlFormatOptions, eventRefLevelCache);
        }

        /// <summary>
        /// Builds a complete node without parsing. A null keys array becomes empty, so later Length
        /// checks and string.Join need no null test.
        /// </summary>
        public static GAExpressionNonCricket Create(string callType, ExpressionSqlFormatOptions sqlFormatOptions, EventRefLevelCache eventRefLevelCache, GAExpressionNonCricketNodeType nodeType, int statLevelId, string[] keys)
        {
            return new GAExpressionNonCricket(callType, sqlFormatOptions, eventRefLevelCache)
            {
                _nodeType = nodeType,
                _statLevelId = statLevelId,
                _keys = keys ?? new string[0]
            };
        }

        public GAExpressionNonCricketNodeType NodeType => this._nodeType;

        /// <summary>
        /// statLevel picks the event reference level the keys belong to; every other attribute is
        /// recorded as given and accepted.
        /// </summary>
        public bool ParseAttribute(string name, string value)
        {
            if (string.Equals(name, _attributeStatLevel, StringComparison.OrdinalIgnoreCase))
            {
                // int.Parse throws on text that is not an integer. The name compares ignoring
                // case, so "STATLEVEL" sets the level too.
                _statLevelId = int.Parse(value, CultureInfo.InvariantCulture);
                return true;
            }
            _unknownAttributes.Add(name);
            // Returning true for unknown names means this node never rejects an attribute.
            return true;
        }

        /// <summary>
        /// Nothing is checked after parsing; the node is usable with whatever was parsed.
        /// </summary>
        public bool PostParse()
        {
            return true;
        }

        /// <summary>
        /// Returns false for other types so other handlers can try. The value holds the level keys,
        /// comma separated; it may be empty, which means every event.
        /// </summary>
        public bool ParseType(string type, string value, out IList<IExpressionSpecific> childSpecificExpressions)
        {
            childSpecificExpressions = null;
            // The type is lowercased before matching, so any casing of the four names is accepted;
            // a null type would throw here.
            switch (type.ToLowerInvariant())
            {
                case "stat":
                    _nodeType = GAExpressionNonCricketNodeType.ValueStat;
                    break;
                case "distancems":
                    _nodeType = GAExpressionNonCricketNodeType.ValueDistanceMs;
                    break;
                case "distancecms":
                    _nodeType = GAExpressionNonCricketNodeType.ValueDistanceCms;
                    break;
                case "possessionsecs":
                    _nodeType = GAExpressionNonCricketNodeType.ValuePossessionSecs;
                    break;
                default:
                    return false;
            }
            // Example: the value "A,B" gives the keys ["A","B"], and an empty or null value gives
            // no keys.
            _keys = string.IsNullOrEmpty(value) ? new string[0] : value.Split(_keySep);
            return true;
        }

        /// <summary>
        /// Writes the type and keys back in the spelling ParseType accepts, so saved text parses
        /// to the same node.
        /// </summary>
        public bool TypeToString(ref string type, ref string value)
        {
            switch (_nodeType)
            {
                case GAExpressionNonCricketNodeType.None:
                    // Returning false tells the caller this node has no type to write.
                    return false;
                case GAExpressionNonCricketNodeType.ValueStat:
                    type = GAExpressionNonCricket._typeStat;
                    break;
                case GAExpressionNonCricketNodeType.ValueDistanceMs:
                    type = GAExpressionNonCricket._typeDistanceMs;
                    break;
                case GAExpressionNonCricketNodeType.ValueDistanceCms:
                    type = GAExpressionNonCricket._typeDistanceCms;
                    break;
                case GAExpressionNonCricketNodeType.ValuePossessionSecs:
                    type = GAExpressionNonCricket._typePossessionSecs;
                    break;
                default:
                    throw new InvalidOperationException("Unexpected node type = " + _nodeType.ToString());
            }
            // Joins the keys with the same comma ParseType splits on; with no keys the value is an
            // empty string.
            value = string.Join(_keySep.ToString(), _keys);
            return true;
        }

        public IExpressionState MergeState(IExpressionState inRowState)
        {
            // Casts to the non-cricket row state and returns its Clone result as the merged state;
            // any other state type throws InvalidCastException.
            return ((GARowStateNonCricket)inRowState).Clone();
        }

        public double Evaluate(IExpressionState mergedRowState, out bool isError)
        {
            GARowStateNonCricket rowStateNonCricket = (GARowStateNonCricket)mergedRowState;
            isError = false;
            // Passing forEvaluateValue as true makes a ball-in-play node filter summary records.
            // The SQL here uses the format options given at creation, not any passed to
            // EvaluateHyperlink.
            if (rowStateNonCricket.Stats.EvaluateAsSqlCondition)
                return rowStateNonCricket.Stats.Evaluate(_nodeType, this.GetStatTypeCodes(), this.EvaluateHyperlinkInternal(mergedRowState, this._sqlFormatOptions, true));
            // The in-memory path, taken when the stats object does not evaluate SQL; both paths
            // pass the same node type and stat type codes.
            Predicate<RecordData> predicate = this.EvaluatePredicateInternal(mergedRowState, true);
            return rowStateNonCricket.Stats.Evaluate(_nodeType, this.GetStatTypeCodes(), predicate);
        }

        /// <summary>
        /// The stat type codes the keys stand for, each once; a ball-in-play node stands for the
        /// span markers.
        /// </summary>
        private IList<string> GetStatTypeCodes()
        {
            List<string> statTypeCodes = new List<string>();
            if (_nodeType == GAExpressionNonCricketNodeType.ValuePossessionSecs)
            {
                // The span markers replace any keys, so keys on a ball-in-play node do not change
                // its codes.
                statTypeCodes.AddRange(_ballInPlayStatTypeCodes);
                return statTypeCodes;
            }
            if (_keys.Length == 0)
                return statTypeCodes;
            // Looks up the items of the keys in the node's level, and adds codes shared by several
            // items only once. Example: items with codes [A,B] and [B,C] give [A,B,C], in
            // first-seen order.
            foreach (IEventRefItem item in _eventRefLevelCache.GetEventRefLevel(_statLevelId, true).FindItems(_keys))
            {
                foreach (string statTypeCode in item.GetStatTypeCodes())
                {
                    if (!statTypeCodes.Contains(statTypeCode))
                        statTypeCodes.Add(statTypeCode);
                }
            }
            return statTypeCodes;
        }

        /// <summary>
        /// Ball-in-play seconds are summed from summary records, so a value of that node filters
        /// summary records. A hyperlink or predicate always selects events: for that node the span
        /// markers, for the others the events of its keys.
        /// </summary>
        private bool UsesSummarySecs(bool forEvaluateValue)
        {
            // Example: Evaluate on a possessionSecs node gets true here, while EvaluateHyperlink
            // on the same node gets false and so selects events.
            return forEvaluateValue && _nodeType == GAExpressionNonCricketNodeType.ValuePossessionSecs;
        }

        public string EvaluateHyperlink(IExpressionState mergedRowState, ExpressionSqlFormatOptions sqlFormatOptions)
        {
            return this.EvaluateHyperlinkInternal(mergedRowState, sqlFormatOptions, false);
        }

        private string EvaluateHyperlinkInternal(IExpressionState mergedRowState, ExpressionSqlFormatOptions sqlFormatOptions, bool forEvaluateValue)
        {
            GARowStateNonCricket rowState = (GARowStateNonCricket)mergedRowState;
            bool summarySecs = this.UsesSummarySecs(forEvaluateValue);
            SqlBuilder sqlBuilder = new SqlBuilder('\'', "", "0x", "", "0x", false);
            // This separator goes before each condition. It is empty before the first and " AND "
            // after it, so the text never starts with AND; with no filters the result is an empty
            // string.
            string empty = string.Empty;
            // An id filter applies only when its array exists, is non-empty and its first entry is
            // positive; -1 (or 0) means no filter.
            if (IsSet(rowState.MatchIds))
            {
                // The same filter names a field from a different index enum for summary records
                // than for events, chosen by summarySecs.
                sqlBuilder.Append(empty).AppendNameIn(summarySecs ? SummarySecsFieldIndex.fldMatch : TrxFieldIndex.fldMatch, rowState.MatchIds);
                empty = " AND ";
            }
            if (rowState.TeamId > 0)
            {
                // A single team id, compared as a one-element IN list on the club or the
                // opposition field.
                sqlBuilder.Append(empty).AppendNameIn(GetTeamField(rowState, summarySecs), new int[1] { rowState.TeamId });
                empty = " AND ";
            }
            if (IsSet(rowState.Periods))
            {
                sqlBuilder.Append(empty).AppendNameIn(summarySecs ? SummarySecsFieldIndex.fldPeriod : TrxFieldIndex.fldPeriod, rowState.Periods);
                empty = " AND ";
            }
            if (IsSet(rowState.Zones))
            {
                sqlBuilder.Append(empty).AppendNameIn(summarySecs ? SummarySecsFieldIndex.fldZone : TrxFieldIndex.fldZone, rowState.Zones);
                empty = " AND ";
            }
            if (IsSet(rowState.FiveMins))
            {
                if (summarySecs)
                {
                    // Summary records hold the interval number itself, so the ids are matched
                    // directly.
                    sqlBuilder.Append(empty).AppendNameIn(SummarySecsFieldIndex.fldFiveMins, rowState.FiveMins);
                }
                else
                {
                    // An event carries no interval, so each interval becomes its range of
                    // milliseconds, joined with OR.
                    TrxFieldIndex millisecsField = rowState.UseGameTimeForFiveMins ? TrxFieldIndex.fldGameMilliSecs : TrxFieldIndex.fldMilliSecs;
                    // Example: FiveMins [2,3] gives ((ms >= 299500 AND ms < 599500) OR (ms >=
                    // 599500 AND ms < 899500)), where ms is the game or plain milliseconds field
                    // chosen by UseGameTimeForFiveMins. The outer parentheses keep the ORs inside
                    // the AND chain.
                    sqlBuilder.Append(empty).Append('(');
                    string or = string.Empty;
                    foreach (int fiveMins in rowState.FiveMins)
                    {
                        sqlBuilder.Append(or).Append('(').AppendNameOpValue(millisecsField, ">=", FiveMinsStartMillisecs(fiveMins))
                            .Append(" AND ").AppendNameOpValue(millisecsField, "<", FiveMinsStartMillisecs(fiveMins + 1)).Append(')');
                        or = " OR ";
                    }
                    sqlBuilder.Append(')');
                }
                empty = " AND ";
            }
            // The remaining filters are on event fields that summary records do not have.
            if (summarySecs)
                return sqlBuilder.ToString();

            if (_nodeType == GAExpressionNonCricketNodeType.ValuePossessionSecs)
            {
                // A ball-in-play node counts only the span markers, matched on the event type
                // field; its keys are not used.
                sqlBuilder.Append(empty).AppendNameIn(TrxFieldIndex.fldTrxType, _ballInPlayStatTypeCodes);
                empty = " AND ";
            }
            else if (_keys.Length != 0)
            {
                // The level turns the keys into its own condition text, using the database's form
                // of bitwise AND. An empty result adds nothing, so every event passes this step.
                string eventRefLevelSqlCondition = _eventRefLevelCache.GetEventRefLevel(_statLevelId, true)
                    .MakeSqlCondition(_keys, sqlFormatOptions.BitwiseAndOperator, sqlFormatOptions.BitwiseAndFunction);
                if (!string.IsNullOrEmpty(eventRefLevelSqlCondition))
                {
                    // Parenthesised so that any OR inside the level's condition stays within this
                    // AND term.
                    sqlBuilder.Append(empty).Append('(').Append(eventRefLevelSqlCondition).Append(')');
                    empty = " AND ";
                }
            }
            if (IsSet(rowState.PlayerIds))
            {
                sqlBuilder.Append(empty).AppendNameIn(TrxFieldIndex.fldPlayer, rowState.PlayerIds);
                empty = " AND ";
            }
            if (rowState.OfficialId > 0)
            {
                // The official is a single id compared for equality, not an IN list.
                sqlBuilder.Append(empty).AppendNameEqualsValue(TrxFieldIndex.fldOfficial, rowState.OfficialId);
                empty = " AND ";
            }
            if (IsSet(rowState.FreeReasons))
            {
                sqlBuilder.Append(empty).AppendNameIn(TrxFieldIndex.fldFreeReason, rowState.FreeReasons);
                empty = " AND ";
            }
            // Tackle values start at 0, so here 0 counts as a real filter and only negative values
            // skip it.
            if (rowState.Tackles != null && rowState.Tackles.Length != 0 && rowState.Tackles[0] >= 0)
            {
                sqlBuilder.Append(empty).AppendNameIn(TrxFieldIndex.fldTackle, rowState.Tackles);
                empty = " AND ";
            }
            // Lo and Hi bounds are inclusive, as in the event reference filters.
            if (rowState.DistanceCmsLo >= 0)
            {
                // Example: Lo 500 and Hi 1000 keep events with a distance from 500 to 1000 cm,
                // both ends included. A negative bound leaves that side open.
                sqlBuilder.Append(empty).AppendNameOpValue(TrxFieldIndex.fldDistanceCms, ">=", rowState.DistanceCmsLo);
                empty = " AND ";
            }
            if (rowState.DistanceCmsHi >= 0)
            {
                sqlBuilder.Append(empty).AppendNameOpValue(TrxFieldIndex.fldDistanceCms, "<=", rowState.DistanceCmsHi);
                empty = " AND ";
            }
            // Elapsed milliseconds are held in Long1.
            if (rowState.ElapsedMillisecsLo >= 0)
            {
                sqlBuilder.Append(empty).AppendNameOpValue(TrxFieldIndex.fldLong1, ">=", rowState.ElapsedMillisecsLo);
                empty = " AND ";
            }
            if (rowState.ElapsedMillisecsHi >= 0)
            {
                sqlBuilder.Append(empty).AppendNameOpValue(TrxFieldIndex.fldLong1, "<=", rowState.ElapsedMillisecsHi);
                empty = " AND ";
            }
            // Index lng maps to the field Long(2+lng) through GetLongField, and each set entry
            // adds its own IN term.
            for (int lng = 0; lng < rowState.LongValues.Length; lng++)
            {
                if (IsLongSet(rowState.LongValues[lng]))
                {
                    sqlBuilder.Append(empty).AppendNameIn(GetLongField(lng), rowState.LongValues[lng]);
                    empty = " AND ";
                }
            }
            if (rowState.ContinuityMaskValue > 0)
            {
                // Example: mask 6 with the operator "&" writes (field & 6)<>0, which keeps events
                // that have the bit for 2 or the bit for 4 set.
                sqlBuilder.Append(empty);
                // (field & mask) <> 0, written with the operator or the function the database has;
                // with neither, a condition that is always false.
                if (!string.IsNullOrEmpty(sqlFormatOptions.BitwiseAndOperator))
                    sqlBuilder.Append('(').AppendNameOpValue(TrxFieldIndex.fldContinuityMask, " " + sqlFormatOptions.BitwiseAndOperator + " ", rowState.ContinuityMaskValue).Append(")<>").AppendValue(0);
                else if (!string.IsNullOrEmpty(sqlFormatOptions.BitwiseAndFunction))
                    sqlBuilder.Append(sqlFormatOptions.BitwiseAndFunction).Append('(').AppendName(TrxFieldIndex.fldContinuityMask)
                        .Append(", ").AppendValue(rowState.ContinuityMaskValue).Append(")<>").AppendValue(0);
                else
                    sqlBuilder.Append("1=2");
                empty = " AND ";
            }
            if (IsSet(rowState.PositionIds))
            {
                sqlBuilder.Append(empty).AppendNameIn(TrxFieldIndex.fldPositionKey, rowState.PositionIds);
                empty = " AND ";
            }
            if (rowState.PossessionLo >= 0)
            {
                // Possession bounds are inclusive, like the distance bounds, and a negative bound
                // leaves that side open.
                sqlBuilder.Append(empty).AppendNameOpValue(TrxFieldIndex.fldPossession, ">=", rowState.PossessionLo);
                empty = " AND ";
            }
            if (rowState.PossessionHi >= 0)
            {
                sqlBuilder.Append(empty).AppendNameOpValue(TrxFieldIndex.fldPossession, "<=", rowState.PossessionHi);
                empty = " AND ";
            }
            // The period and milliseconds window: from Lo inclusive to Hi exclusive, ordered by
            // period first.
            if (rowState.PeriodMillisecsLo != null)
            {
                // Example: Lo at period 2, 60000 ms gives (period > 2 OR (period = 2 AND ms >=
                // 60000)), so any later period passes whatever its milliseconds.
                sqlBuilder.Append(empty).Append('(').AppendNameOpValue(TrxFieldIndex.fldPeriod, ">", rowState.PeriodMillisecsLo.Period)
                    .Append(" OR (").AppendNameEqualsValue(TrxFieldIndex.fldPeriod, rowState.PeriodMillisecsLo.Period)
                    .Append(" AND ").AppendNameOpValue(TrxFieldIndex.fldMilliSecs, ">=", rowState.PeriodMillisecsLo.Milliseconds).Append("))");
                empty = " AND ";
            }
            if (rowState.PeriodMillisecsHi != null)
            {
                // Example: Hi at period 2, 60000 ms keeps every period 1 event and the period 2
                // events before 60000; the Hi instant itself is left out.
                sqlBuilder.Append(empty).Append('(').AppendNameOpValue(TrxFieldIndex.fldPeriod, "<", rowState.PeriodMillisecsHi.Period)
                    .Append(" OR (").AppendNameEqualsValue(TrxFieldIndex.fldPeriod, rowState.PeriodMillisecsHi.Period)
                    .Append(" AND ").AppendNameOpValue(TrxFieldIndex.fldMilliSecs, "<", rowState.PeriodMillisecsHi.Milliseconds).Append("))");
                empty = " AND ";
            }
            return sqlBuilder.ToString();
        }

        public Predicate<RecordData> EvaluatePredicate(IExpressionState mergedRowState)
        {
            return this.EvaluatePredicateInternal(mergedRowState, false);
        }

        /// <summary>
        /// The same filters as the SQL form, field for field; the two must filter the same way.
        /// </summary>
        private Predicate<RecordData> EvaluatePredicateInternal(IExpressionState mergedRowState, bool forEvaluateValue)
        {
            // Casts like the other evaluation methods, so a wrong state type throws
            // InvalidCastException.
            GARowStateNonCricket rowState = (GARowStateNonCricket)mergedRowState;
            bool summarySecs = this.UsesSummarySecs(forEvaluateValue);
            // Filters collect here in the same order as in the SQL builder, and
            // Expression.CreateAllPredicate combines them at the end.
            List<Predicate<RecordData>> children = new List<Predicate<RecordData>>();
            if (IsSet(rowState.MatchIds))
                children.Add(CreateNameInPredicate(summarySecs ? (int)SummarySecsFieldIndex.fldMatch : (int)TrxFieldIndex.fldMatch, rowState.MatchIds));
            if (rowState.TeamId > 0)
                children.Add(CreateNameInPredicate(Convert.ToInt32(GetTeamField(rowState, summarySecs)), new int[1] { rowState.TeamId }));
            if (IsSet(rowState.Periods))
                children.Add(CreateNameInPredicate(summarySecs ? (int)SummarySecsFieldIndex.fldPeriod : (int)TrxFieldIndex.fldPeriod, rowState.Periods));
            if (IsSet(rowState.Zones))
                children.Add(CreateNameInPredicate(summarySecs ? (int)SummarySecsFieldIndex.fldZone : (int)TrxFieldIndex.fldZone, rowState.Zones));
            if (IsSet(rowState.FiveMins))
            {
                if (summarySecs)
                {
                    children.Add(CreateNameInPredicate((int)SummarySecsFieldIndex.fldFiveMins, rowState.FiveMins));
                }
                else
                {
                    int millisecsField = rowState.UseGameTimeForFiveMins ? (int)TrxFieldIndex.fldGameMilliSecs : (int)TrxFieldIndex.fldMilliSecs;
                    // Copied to locals so the lambda captures these values rather than rowState.
                    // The array itself is shared, so later changes to its entries would show in
                    // the predicate.
                    int[] fiveMinsIds = rowState.FiveMins;
                    children.Add(data =>
                    {
                        int millisecs = data.GetInt32(millisecsField);
                        foreach (int fiveMins in fiveMinsIds)
                        {
                            // Uses the same bounds as the SQL. Example: 299500 ms falls in
                            // interval 2, and 299499 ms in interval 1.
                            if (millisecs >= FiveMinsStartMillisecs(fiveMins) && millisecs < FiveMinsStartMillisecs(fiveMins + 1))
                                return true;
                        }
                        return false;
                    });
                }
            }
            // Ball-in-play values stop here, as in the SQL form.
            if (summarySecs)
                return Expression.CreateAllPredicate(children);

            if (_nodeType == GAExpressionNonCricketNodeType.ValuePossessionSecs)
            {
                // Array.IndexOf compares the strings exactly, case included, against the marker
                // array.
                children.Add(data => Array.IndexOf(_ballInPlayStatTypeCodes, data.GetString((int)TrxFieldIndex.fldTrxType)) >= 0);
            }
            else if (_keys.Length != 0)
            {
                // A null predicate from the level adds no filter, as an empty SQL condition does.
                Predicate<RecordData> eventRefLevelPredicate = _eventRefLevelCache.GetEventRefLevel(_statLevelId, true).CreatePredicate(_keys);
                if (eventRefLevelPredicate != null)
                    children.Add(eventRefLevelPredicate);
            }
            if (IsSet(rowState.PlayerIds))
                children.Add(CreateNameInPredicate((int)TrxFieldIndex.fldPlayer, rowState.PlayerIds));
            if (rowState.OfficialId > 0)
                children.Add(CreateNameInPredicate((int)TrxFieldIndex.fldOfficial, new int[1] { rowState.OfficialId }));
            if (IsSet(rowState.FreeReasons))
                children.Add(CreateNameInPredicate((int)TrxFieldIndex.fldFreeReason, rowState.FreeReasons));
            if (rowState.Tackles != null && rowState.Tackles.Length != 0 && rowState.Tackles[0] >= 0)
                children.Add(CreateNameInPredicate((int)TrxFieldIndex.fldTackle, rowState.Tackles));
            // The bounds are read once into locals, so each predicate keeps the values the row
            // state had when it was built.
            int distanceCmsLo = rowState.DistanceCmsLo, distanceCmsHi = rowState.DistanceCmsHi;
            if (distanceCmsLo >= 0)
                children.Add(data => data.GetInt32((int)TrxFieldIndex.fldDistanceCms) >= distanceCmsLo);
            if (distanceCmsHi >= 0)
                children.Add(data => data.GetInt32((int)TrxFieldIndex.fldDistanceCms) <= distanceCmsHi);
            int elapsedMillisecsLo = rowState.ElapsedMillisecsLo, elapsedMillisecsHi = rowState.ElapsedMillisecsHi;
            if (elapsedMillisecsLo >= 0)
                children.Add(data => data.GetInt32((int)TrxFieldIndex.fldLong1) >= elapsedMillisecsLo);
            if (elapsedMillisecsHi >= 0)
                children.Add(data => data.GetInt32((int)TrxFieldIndex.fldLong1) <= elapsedMillisecsHi);
            for (int lng = 0; lng < rowState.LongValues.Length; lng++)
            {
                if (IsLongSet(rowState.LongValues[lng]))
                    children.Add(CreateNameInPredicate((int)GetLongField(lng), rowState.LongValues[lng]));
            }
            int continuityMask = rowState.ContinuityMaskValue;
            if (continuityMask > 0)
                children.Add(data => (data.GetInt32((int)TrxFieldIndex.fldContinuityMask) & continuityMask) != 0);
            if (IsSet(rowState.PositionIds))
                children.Add(CreateNameInPredicate((int)TrxFieldIndex.fldPositionKey, rowState.PositionIds));
            int possessionLo = rowState.PossessionLo, possessionHi = rowState.PossessionHi;
            if (possessionLo >= 0)
                children.Add(data => data.GetInt32((int)TrxFieldIndex.fldPossession) >= possessionLo);
            if (possessionHi >= 0)
                children.Add(data => data.GetInt32((int)TrxFieldIndex.fldPossession) <= possessionHi);
            // The lambdas hold references to these instances, not copies of their Period and
            // Milliseconds.
            PeriodMillisecondsInstance lo = rowState.PeriodMillisecsLo, hi = rowState.PeriodMillisecsHi;
            if (lo != null)
                children.Add(data => data.GetInt32((int)TrxFieldIndex.fldPeriod) > lo.Period
                    || (data.GetInt32((int)TrxFieldIndex.fldPeriod) == lo.Period && data.GetInt32((int)TrxFieldIndex.fldMilliSecs) >= lo.Milliseconds));
            if (hi != null)
                children.Add(data => data.GetInt32((int)TrxFieldIndex.fldPeriod) < hi.Period
                    || (data.GetInt32((int)TrxFieldIndex.fldPeriod) == hi.Period && data.GetInt32((int)TrxFieldIndex.fldMilliSecs) < hi.Milliseconds));
            return Expression.CreateAllPredicate(children);
        }

        private static bool IsSet(int[] values)
        {
            // Only the first entry decides. [0, 5] counts as unset and filters nothing, while [3,
            // -1] is set and both values go into the IN list.
            return values != null && values.Length != 0 && values[0] > 0;
        }

        /// <summary>
        /// Long filters use -99 as their empty marker, so -1 and 0 are real values there.
        /// </summary>
        private static bool IsLongSet(int[] values)
        {
            // Example: [-1] and [0] are set, but [-99, 4] is not.
            return values != null && values.Length != 0 && values[0] != _undefinedLongValue;
        }

        /// <summary>
        /// LongValues is indexed 0..7 for Long2..Long9.
        /// </summary>
        private static TrxFieldIndex GetLongField(int longValuesIndex)
        {
            // Example: index 2 gives fldLong4. This depends on fldLong2 to fldLong9 having
            // consecutive enum values.
            return (TrxFieldIndex)((int)TrxFieldIndex.fldLong2 + longValuesIndex);
        }

        /// <summary>
        /// The team is the acting club, or the opposition when UsOppositionIndex is 1.
        /// </summary>
        private static Enum GetTeamField(GARowStateNonCricket rowState, bool summarySecs)
        {
            // Any UsOppositionIndex other than 1 selects the club field. The return type is Enum
            // so that one method can return either index enum.
            if (rowState.UsOppositionIndex == 1)
                return summarySecs ? SummarySecsFieldIndex.fldOpposition : TrxFieldIndex.fldOpposition;
            return summarySecs ? SummarySecsFieldIndex.fldClub : TrxFieldIndex.fldClub;
        }

        /// <summary>
        /// First millisecond of a five-minute interval (numbered from 1), matching
        /// Trx.IntervalMins(300): the milliseconds round to the nearest second, and as every
        /// interval starts on an even second a half second rounds up to it, so interval 2 starts
        /// at 299500.
        /// </summary>
        private static int FiveMinsStartMillisecs(int fiveMins)
        {
            // Example: interval 1 starts at -500 and interval 3 at 599500. Because of checked, an
            // interval number large enough to overflow throws OverflowException rather than
            // wrapping.
            return checked((fiveMins - 1) * _millisecsPerFiveMins - 500);
        }

        private static Predicate<RecordData> CreateNameInPredicate(int fieldIndex, ICollection<int> values)
        {
            // For each record, the field value is searched for among the values one by one.
            return data => values.Contains(data.GetInt32(fieldIndex));
        }

        /// <summary>
        /// Writes statLevel only when it is not the default, so ParseAttribute reads back the same
        /// level.
        /// </summary>
        public void SaveAttributesToXml(XmlWriter writer)
        {
            // A None node writes nothing. A Detailed level is left out because, when the attribute
            // is absent, ParseAttribute is never called and the default stays.
            if (_nodeType != GAExpressionNonCricketNodeType.None && _statLevelId != (int)EventRefKnownStatLevelId.Detailed)
                writer.WriteAttributeString(_attributeStatLevel, _statLevelId.ToString(CultureInfo.InvariantCulture));
        }
    }
}
