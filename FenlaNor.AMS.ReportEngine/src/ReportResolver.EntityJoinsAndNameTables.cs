/*
 * Decides which items of one report breakdown relate to items of another, and lets expressions
 * read store values by name. Each join answers in one of two ways: GetMatchingToItemIndexes
 * returns the to-item indexes linked to the from accessor's current item, or null when only the
 * pairwise IsMatch check on both accessors' current items is offered. The group-series and
 * match-player joins build an inverted index from id to to-item indexes once, in their
 * constructors. BreakdownJoinParent combines child joins with AND or OR. The two name tables turn
 * names into ExpressionValue results through ResolveValue_Environment or ResolveValueInternal, and
 * StoreLevelNameTable can cache those results per item or for the current item only.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalneTor.Core;
using DalneTor.GameAnalysis.EventRef;
using DalneTor.GameAnalysis.Metadata;
using DalneTor.Metadata;
using FenlaNor.AMS.Expressions;
using FenlaNor.AMS.Layouts;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Reporting;

namespace FenlaNor.AMS.ReportEngine
{
    public sealed partial class ReportResolver : IReportResolver
    {
        private sealed partial class BreakdownJoinMatchPerson : IBreakdownJoin
        {
            /// <summary>
            /// Person field indexes that, when no match field indexes are given, select coach,
            /// official or media-reviewer ids of a match instead of its player ids.
            /// </summary>
            private const int CoachIdFieldIndex = 161;
            private const int OfficialIdFieldIndex = 162;
            private const int MediaReviewerFieldIndex = 163;

            /// <summary>
            /// Returns the set of person ids for the accessor's current item. On the match side
            /// every requested field contributes and the results are unioned. On the other side
            /// each listed field is read straight from the item's record.
            /// </summary>
            private static HashSet<int> GetItemPersonIds(
                StoreLevel storeLevel,
                StoreLevelAccessor itemAccessor,
                bool useMatchField,
                int[] personIdFieldIndexes,
                int[] matchFieldIndexes)
            {
                HashSet<int> result;
                if (useMatchField)
                {
                    result = null;
                    // On the match side the accessor's current item index is used directly as the
                    // match index into the store level.
                    int matchIndex = itemAccessor.ItemIndex;
                    for (int i = 0; i < personIdFieldIndexes.Length; ++i)
                    {
                        int personIdFieldIndex = personIdFieldIndexes[i];
                        ICollection<int> personIds;
                        // With no match field indexes, the person field index itself picks which
                        // ids of the match are taken. Otherwise the listed match fields are read
                        // from the match record.
                        if (matchFieldIndexes == null)
                        {
                            switch (personIdFieldIndex)
                            {
                                case CoachIdFieldIndex:
                                    {
                                        var match = storeLevel.GetMatchByIndex(matchIndex);
                                        // Takes both coach ids the match returns for arguments 0
                                        // and 1.
                                        personIds = new int[]
                                        {
                                            match.GetCoachId(0),
                                            match.GetCoachId(1)
                                        };
                                    }
                                    break;
                                case OfficialIdFieldIndex:
                                    {
                                        var match = storeLevel.GetMatchByIndex(matchIndex);
                                        personIds = match.GetAllOfficialIds();
                                    }
                                    break;
                                case MediaReviewerFieldIndex:
                                    {
                                        var match = storeLevel.GetMatchByIndex(matchIndex);
                                        personIds = new int[]
                                        {
                                            match.CuratorId,
                                            match.CoderId,
                                            match.ReviewerId
                                        };
                                    }
                                    break;
                                default:
                                    {
                                        // Any field index other than the three constants yields
                                        // the match's player ids from the store level.
                                        personIds = storeLevel.GetMatchPlayerIds(matchIndex);
                                    }
                                    break;
                            }
                        }
                        else
                        {
                            var match = storeLevel.GetMatchByIndex(matchIndex);
                            personIds = new List<int>();
                            for (int j = 0; j < matchFieldIndexes.Length; ++j)
                            {
                                // Each listed match field is read as an Int32 from the match
                                // record, so these fields must hold person ids.
                                int matchFieldValue = match.RecordData.GetInt32(matchFieldIndexes[j]);
                                // Zero and FP.UnknownId are skipped only in this branch. For
                                // example, field values 12, 0 and 12 give the list {12, 12}, which
                                // becomes {12} in the set. The switch branch above does no such
                                // filtering.
                                switch (matchFieldValue)
                                {
                                    // Ignore these values.
                                    case FP.UnknownId:
                                    case 0:
                                        continue;
                                }

                                ((List<int>)personIds).Add(matchFieldValue);
                            }
                        }

                        // The first field starts the set and later fields are unioned in, so an id
                        // found under any field counts.
                        if (result == null)
                        {
                            result = new HashSet<int>(personIds);
                        }
                        else
                        {
                            result.UnionWith(personIds);
                        }
                    }

                    // An empty personIdFieldIndexes array leaves result null, and this turns it
                    // into an empty set rather than returning null.
                    if (result == null)
                    {
                        result = new HashSet<int>();
                    }
                }
                else
                {
                    // Non-match side: each requested field of the item's own record holds one
                    // person id.
                    RecordData itemRecordData = itemAccessor.ItemRecordData;
                    var array = new int[personIdFieldIndexes.Length];
                    for (int i = 0; i < personIdFieldIndexes.Length; ++i)
                    {
                        int personIdFieldIndex = personIdFieldIndexes[i];
                        int personId = itemRecordData.GetInt32(personIdFieldIndex);
                        array[i] = personId;
                    }
                    // Duplicates collapse in the set. Values are kept as read, including zero. For
                    // example, fields holding 5, 5 and 0 give {5, 0}.
                    result = new HashSet<int>(array);
                }
                return result;
            }
        }

        /// <summary>
        /// Joins groups to series. A group whose ExternalId2 is empty belongs to every series in
        /// the store level. Otherwise it belongs to the series ids that
        /// ReportControl_Shared.GetSeriesIds returns for ExternalId2. The series side supplies its
        /// id from field 0 of its record.
        /// </summary>
        private sealed class BreakdownJoinGroupSeries : IBreakdownJoin
        {
            private readonly StoreLevel _storeLevel;
            private readonly StoreLevelAccessor _fromItemAccessor;
            private readonly StoreLevelAccessor _toItemAccessor;
            /// <summary>
            /// Combining rule used when the from item yields several series ids: true intersects
            /// the matching to-item sets, false unions them.
            /// </summary>
            private readonly bool _allFieldsMustMatch;
            /// <summary>
            /// True when the from accessor holds groups and the to accessor holds series. The to
            /// side is then read as series records.
            /// </summary>
            private readonly bool _groupFieldIsFrom;
            /// <summary>
            /// Inverted index from series id to the set of to-item indexes carrying that id. It is
            /// built once, from the to items as they are at construction.
            /// </summary>
            private readonly Dictionary<int, ISet<int>> _seriesIdToMatchingItemIndexes;

            public BreakdownJoinGroupSeries(
                StoreLevel storeLevel,
                StoreLevelAccessor fromItemAccessor,
                StoreLevelAccessor toItemAccessor,
                bool allFieldsMustMatch,
                bool matchFieldIsFrom)
            {
                _storeLevel = storeLevel;
                _fromItemAccessor = fromItemAccessor;
                _toItemAccessor = toItemAccessor;
                _allFieldsMustMatch = allFieldsMustMatch;
                _groupFieldIsFrom = matchFieldIsFrom;
                // Built last, because it reads the accessor and flag fields set above. Building it
                // moves the to accessor's ItemIndex and then puts it back.
                _seriesIdToMatchingItemIndexes = PrepareSeriesIdToMatchingItemIndexes();
            }

            /// <summary>
            /// Exposes the group-side flag under the name MatchFieldIsFrom.
            /// </summary>
            public bool MatchFieldIsFrom
            {
                get { return _groupFieldIsFrom; }
            }

            /// <summary>
            /// Reads the series ids of every to item and inverts them. For example, to items 0 →
            /// {10, 11} and 1 → {11} give 10 → {0} and 11 → {0, 1}.
            /// </summary>
            private Dictionary<int, ISet<int>> PrepareSeriesIdToMatchingItemIndexes()
            {
                // The to side is the group side exactly when the flag is false, hence the
                // negation.
                ISet<int>[] seriesIdsSetsArray = GetAllItemSeriesIds(_storeLevel, _toItemAccessor, !_groupFieldIsFrom);
                var result = new Dictionary<int, ISet<int>>();
                for (int index = 0; index < seriesIdsSetsArray.Length; ++index)
                {
                    foreach (int seriesId in seriesIdsSetsArray[index])
                    {
                        ISet<int> set;
                        if (!result.TryGetValue(seriesId, out set))
                        {
                            set = new HashSet<int>();
                            result.Add(seriesId, set);
                        }
                        set.Add(index);
                    }
                }
                return result;
            }

            /// <summary>
            /// Bulk path: reads the series ids of the from accessor's current item and looks them
            /// up in the prebuilt index. No scan over the to items is needed.
            /// </summary>
            public ISet<int> GetMatchingToItemIndexes()
            {
                HashSet<int> parentItemSeriesIds = GetItemSeriesIds(_storeLevel, _fromItemAccessor, _groupFieldIsFrom);
                ISet<int> toItemMatchingIndexes = GetMatchingIndexes(parentItemSeriesIds, _seriesIdToMatchingItemIndexes, _allFieldsMustMatch);
                return toItemMatchingIndexes;
            }

            /// <summary>
            /// Combines the index sets of each parent value found in the map. Values absent from
            /// the map are skipped, even when all fields must match. For example, parent {5, 7}
            /// with 5 → {0, 2} and 7 → {2, 3} gives {2} under all-must-match and {0, 2, 3}
            /// otherwise.
            /// </summary>
            private static ISet<int> GetMatchingIndexes<T>(HashSet<T> parentItemValues, Dictionary<T, ISet<int>> valueToMatchingItemIndexes, bool allFieldsMustMatch)
            {
                HashSet<int> result = null;
                foreach (T parentItemValue in parentItemValues)
                {
                    ISet<int> fieldMatchingToItemIndexes;
                    if (valueToMatchingItemIndexes.TryGetValue(parentItemValue, out fieldMatchingToItemIndexes))
                    {
                        if (result == null)
                        {
                            // Copies the first set so that the later intersect or union never
                            // changes the sets stored in the map.
                            result = new HashSet<int>(fieldMatchingToItemIndexes);
                        }
                        else if (allFieldsMustMatch)
                        {
                            result.IntersectWith(fieldMatchingToItemIndexes);
                        }
                        else
                        {
                            result.UnionWith(fieldMatchingToItemIndexes);
                        }
                    }
                }
                // When no parent value is found in the map, the result is an empty set, never
                // null.
                if (result == null)
                {
                    result = new HashSet<int>();
                }
                return result;
            }

            /// <summary>
            /// Pairwise path for the two accessors' current items. The group index comes from
            /// whichever side holds groups, and the series id from field 0 of the other side's
            /// record.
            /// </summary>
            public bool IsMatch()
            {
                int itemIndex;
                RecordData matchRecordData;
                if (_groupFieldIsFrom)
                {
                    itemIndex = _fromItemAccessor.ItemIndex;
                    matchRecordData = _toItemAccessor.ItemRecordData;
                }
                else
                {
                    itemIndex = _toItemAccessor.ItemIndex;
                    matchRecordData = _fromItemAccessor.ItemRecordData;
                }
                int matchSeriesId = matchRecordData.GetInt32(0);
                bool bIsMatch;
                // A series id that is zero, negative or FP.UnknownId never matches, not even a
                // group with no series.
                if (matchSeriesId > 0 && matchSeriesId != FP.UnknownId)
                {
                    Group @group = _storeLevel.GetGroupByIndex(itemIndex);
                    // A group with an empty ExternalId2 matches every valid series id.
                    if (string.IsNullOrEmpty(@group.ExternalId2))
                    {
                        bIsMatch = true;
                    }
                    else
                    {
                        var seriesIds = ReportControl_Shared.GetSeriesIds(@group.ExternalId2);
                        bIsMatch = seriesIds.Contains(matchSeriesId);
                    }
                }
                else
                {
                    bIsMatch = false;
                }
                // Either branch returns the value of bIsMatch, so _allFieldsMustMatch does not
                // change the result of a single check.
                if (bIsMatch != _allFieldsMustMatch)
                {
                    return bIsMatch;
                }
                return _allFieldsMustMatch;
            }

            /// <summary>
            /// Gathers one series-id set per item by stepping the shared accessor through every
            /// index and then restoring its original position. Callers keep their current item.
            /// </summary>
            private static ISet<int>[] GetAllItemSeriesIds(StoreLevel storeLevel, StoreLevelAccessor itemAccessor, bool useMatchField)
            {
                int itemCount = itemAccessor.ItemCount;
                // With no items it returns at once and never touches ItemIndex. Setting an index
                // on an empty accessor would have no valid value.
                if (itemCount == 0)
                {
                    var emptyResult = new HashSet<int>[0];
                    return emptyResult;
                }
                int originalIndex = itemAccessor.ItemIndex;
                var result = new ISet<int>[itemCount];
                for (int i = 0; i < itemCount; ++i)
                {
                    itemAccessor.ItemIndex = i;
                    result[i] = GetItemSeriesIds(storeLevel, itemAccessor, useMatchField);

                }
                // Restores the position saved before the loop, so the accessor's current item is
                // the same afterwards.
                itemAccessor.ItemIndex = originalIndex;
                return result;
            }

            /// <summary>
            /// Series ids for the accessor's current item. A group gives its own series, or all of
            /// them when ExternalId2 is empty. A series item gives the one id in field 0 of its
            /// record.
            /// </summary>
            private static HashSet<int> GetItemSeriesIds(StoreLevel storeLevel, StoreLevelAccessor itemAccessor, bool useMatchField)
            {
                HashSet<int> result;
                if (useMatchField)
                {
                    result = null;
                    int matchIndex = itemAccessor.ItemIndex;
                    ICollection<int> personIds;
                    // A group without a series is considered to be a member of all series.
                    var series = storeLevel.GetGroupByIndex(matchIndex);
                    if (string.IsNullOrEmpty(series.ExternalId2))
                    {
                        // Collects the ids of every series loaded in this store level, so the
                        // answer depends on which series the store level contains.
                        int itemCount = storeLevel.GetItemCountByType(ReportBreakdownType.Series);
                        var seriesIds = new List<int>(itemCount);
                        for (int index = 0; index < itemCount; ++index)
                        {
                            var thingy = storeLevel.GetSeriesByIndex(index);
                            seriesIds.Add(thingy.SeriesId);
                        }
                        personIds = seriesIds;
                    }
                    else
                    {
                        // The group's ExternalId2 value is parsed into its series ids by
                        // ReportControl_Shared.
                        personIds = ReportControl_Shared.GetSeriesIds(series.ExternalId2);
                    }
                    if (result == null)
                    {
                        result = new HashSet<int>(personIds);
                    }
                    else
                    {
                        result.UnionWith(personIds);
                    }
                }
                else
                {
                    RecordData itemRecordData = itemAccessor.ItemRecordData;
                    // The series id is read from field 0, the same field IsMatch reads for the
                    // series side.
                    int seriesId = itemRecordData.GetInt32(0);
                    result = new HashSet<int>(new int[] { seriesId });
                }
                return result;
            }
        }

        /// <summary>
        /// Joins matches to players. A match yields the player ids that the store level lists for
        /// it, and the player side yields one id from field 0 of its record. Its structure mirrors
        /// BreakdownJoinGroupSeries.
        /// </summary>
        private sealed class BreakdownJoinMatchPlayer : IBreakdownJoin
        {
            private readonly StoreLevel _storeLevel;
            private readonly StoreLevelAccessor _fromItemAccessor;
            private readonly StoreLevelAccessor _toItemAccessor;
            private readonly bool _allFieldsMustMatch;
            /// <summary>
            /// True when the from accessor holds matches. The to side is then read as player
            /// records.
            /// </summary>
            private readonly bool _matchFieldIsFrom;
            /// <summary>
            /// Inverted index from player id to the to-item indexes that carry it, built once from
            /// the to items at construction.
            /// </summary>
            private readonly Dictionary<int, ISet<int>> _playerIdToMatchingItemIndexes;

            public BreakdownJoinMatchPlayer(
                StoreLevel storeLevel,
                StoreLevelAccessor fromItemAccessor,
                StoreLevelAccessor toItemAccessor,
                bool allFieldsMustMatch,
                bool matchFieldIsFrom)
            {
                _storeLevel = storeLevel;
                _fromItemAccessor = fromItemAccessor;
                _toItemAccessor = toItemAccessor;
                _allFieldsMustMatch = allFieldsMustMatch;
                _matchFieldIsFrom = matchFieldIsFrom;
                // Built last because it depends on the fields above. It temporarily moves the to
                // accessor's ItemIndex.
                _playerIdToMatchingItemIndexes = PreparePlayerIdToMatchingItemIndexes();
            }

            public bool MatchFieldIsFrom
            {
                get { return _matchFieldIsFrom; }
            }

            private Dictionary<int, ISet<int>> PreparePlayerIdToMatchingItemIndexes()
            {
                // The to side is the match side exactly when the from side is not.
                ISet<int>[] playerIdsSetsArray = GetAllItemPlayerIds(_storeLevel, _toItemAccessor, !_matchFieldIsFrom);
                var result = new Dictionary<int, ISet<int>>();
                for (int index = 0; index < playerIdsSetsArray.Length; ++index)
                {
                    foreach (int playerId in playerIdsSetsArray[index])
                    {
                        ISet<int> set;
                        if (!result.TryGetValue(playerId, out set))
                        {
                            set = new HashSet<int>();
                            result.Add(playerId, set);
                        }
                        set.Add(index);
                    }
                }
                return result;
            }

            public ISet<int> GetMatchingToItemIndexes()
            {
                // Reads the ids of the from accessor's current item and returns the to-item
                // indexes reached through the player index.
                HashSet<int> parentItemPersonIds = GetItemPlayerIds(_storeLevel, _fromItemAccessor, _matchFieldIsFrom);
                ISet<int> toItemMatchingIndexes = GetMatchingIndexes(parentItemPersonIds, _playerIdToMatchingItemIndexes, _allFieldsMustMatch);
                return toItemMatchingIndexes;
            }

            /// <summary>
            /// Same combining rule as in BreakdownJoinGroupSeries. Unknown ids are skipped, a
            /// missing first set leaves an empty result, and the first set is copied.
            /// </summary>
            private static ISet<int> GetMatchingIndexes<T>(HashSet<T> parentItemValues, Dictionary<T, ISet<int>> valueToMatchingItemIndexes, bool allFieldsMustMatch)
            {
                HashSet<int> result = null;
                foreach (T parentItemValue in parentItemValues)
                {
                    ISet<int> fieldMatchingToItemIndexes;
                    if (valueToMatchingItemIndexes.TryGetValue(parentItemValue, out fieldMatchingToItemIndexes))
                    {
                        if (result == null)
                        {
                            result = new HashSet<int>(fieldMatchingToItemIndexes);
                        }
                        else if (allFieldsMustMatch)
                        {
                            result.IntersectWith(fieldMatchingToItemIndexes);
                        }
                        else
                        {
                            result.UnionWith(fieldMatchingToItemIndexes);
                        }
                    }
                }
                if (result == null)
                {
                    result = new HashSet<int>();
                }
                return result;
            }

            /// <summary>
            /// Pairwise check: a match's player list must contain the player id read from field 0
            /// of the other side's record.
            /// </summary>
            public bool IsMatch()
            {
                int itemIndex;
                RecordData matchRecordData;
                if (_matchFieldIsFrom)
                {
                    itemIndex = _fromItemAccessor.ItemIndex;
                    matchRecordData = _toItemAccessor.ItemRecordData;
                }
                else
                {
                    itemIndex = _toItemAccessor.ItemIndex;
                    matchRecordData = _fromItemAccessor.ItemRecordData;
                }
                int matchPlayerId = matchRecordData.GetInt32(0);
                bool bIsMatch;
                // Zero, negative and FP.UnknownId player ids are rejected before the store level
                // is consulted.
                if (matchPlayerId > 0 && matchPlayerId != FP.UnknownId)
                {
                    ISet<int> itemPlayerIds = _storeLevel.GetMatchPlayerIds(itemIndex);
                    bIsMatch = itemPlayerIds.Contains(matchPlayerId);
                }
                else
                {
                    bIsMatch = false;
                }
                // Returns bIsMatch in both branches.
                if (bIsMatch != _allFieldsMustMatch)
                    return bIsMatch;
                return _allFieldsMustMatch;
            }

            /// <summary>
            /// One player-id set per item, gathered by stepping the accessor through all indexes
            /// and then restoring its position. With zero items it returns an empty array.
            /// </summary>
            private static ISet<int>[] GetAllItemPlayerIds(StoreLevel storeLevel, StoreLevelAccessor itemAccessor, bool useMatchField)
            {
                int itemCount = itemAccessor.ItemCount;
                if (itemCount == 0)
                {
                    var emptyResult = new HashSet<int>[0];
                    return emptyResult;
                }
                int originalIndex = itemAccessor.ItemIndex;
                var result = new ISet<int>[itemCount];
                for (int i = 0; i < itemCount; ++i)
                {
                    itemAccessor.ItemIndex = i;
                    result[i] = GetItemPlayerIds(storeLevel, itemAccessor, useMatchField);

                }
                itemAccessor.ItemIndex = originalIndex;
                return result;
            }

            /// <summary>
            /// Match side: a copy of the store level's player set for the match at the current
            /// index, so later changes to the result leave the store level's set untouched. Player
            /// side: the single id in field 0.
            /// </summary>
            private static HashSet<int> GetItemPlayerIds(StoreLevel storeLevel, StoreLevelAccessor itemAccessor, bool useMatchField)
            {
                HashSet<int> result;
                if (useMatchField)
                {
                    int matchIndex = itemAccessor.ItemIndex;
                    ISet<int> personIds = storeLevel.GetMatchPlayerIds(matchIndex);
                    result = new HashSet<int>(personIds);
                }
                else
                {
                    RecordData itemRecordData = itemAccessor.ItemRecordData;
                    int personId = itemRecordData.GetInt32(0);
                    result = new HashSet<int>(new int[] { personId });
                }
                return result;
            }
        }

        /// <summary>
        /// Compares a field of the from item with a field of the to item after mapping one side
        /// through an injury code. Only the pairwise check is offered.
        /// </summary>
        private sealed class BreakdownJoinFieldEqualsViaInjuryCode : IBreakdownJoin
        {
            private readonly StoreLevel _storeLevel;
            private readonly StoreLevelAccessor _fromItemAccessor;
            private readonly StoreLevelAccessor _toItemAccessor;
            /// <summary>
            /// Selects which side's field holds an injury code id that must be translated before
            /// comparing.
            /// </summary>
            private readonly bool _injuryCodeFieldIsFrom;
            /// <summary>
            /// The injury code record field whose value replaces the code id.
            /// </summary>
            private readonly InjuryCodeFieldIndex _injuryCodeFieldIndex;
            private readonly int _fromFieldIndex;
            private readonly int _toFieldIndex;

            public BreakdownJoinFieldEqualsViaInjuryCode(
                StoreLevel storeLevel,
                StoreLevelAccessor fromItemAccessor,
                StoreLevelAccessor toItemAccessor,
                bool injuryCodeFieldIsFrom,
                InjuryCodeFieldIndex injuryCodeFieldIndex,
                int fromFieldIndex,
                int toFieldIndex)
            {
                _storeLevel = storeLevel;
                _fromItemAccessor = fromItemAccessor;
                _toItemAccessor = toItemAccessor;
                _injuryCodeFieldIsFrom = injuryCodeFieldIsFrom;
                _injuryCodeFieldIndex = injuryCodeFieldIndex;
                _fromFieldIndex = fromFieldIndex;
                _toFieldIndex = toFieldIndex;
            }

            /// <summary>
            /// Always null. Matching to items can only be found by calling IsMatch on each pair.
            /// </summary>
            public ISet<int> GetMatchingToItemIndexes()
            {
                return null;
            }

            /// <summary>
            /// Reads both fields, replaces the injury-code side with the id stored in that code's
            /// record, and compares. For example, from value 42 with code 42 holding 7 in the
            /// chosen field, and to value 7, gives true.
            /// </summary>
            public bool IsMatch()
            {
                int fromFieldValue = _fromItemAccessor.ItemRecordData.GetInt32(_fromFieldIndex);
                int toFieldValue = _toItemAccessor.ItemRecordData.GetInt32(_toFieldIndex);
                // An injury code id missing from the store level's dictionary makes the pair a
                // non-match, whatever the other side holds.
                if (_injuryCodeFieldIsFrom)
                {
                    if (!TryGetIdFromInjuryCode(_storeLevel.InjuryCodes, fromFieldValue, _injuryCodeFieldIndex, out fromFieldValue))
                        return false;
                }
                else
                {
                    if (!TryGetIdFromInjuryCode(_storeLevel.InjuryCodes, toFieldValue, _injuryCodeFieldIndex, out toFieldValue))
                        return false;
                }
                return fromFieldValue == toFieldValue;
            }

            /// <summary>
            /// Looks up the code by id and reads the selected field of its record as an Int32. On
            /// failure the output is set to -1 and false is returned.
            /// </summary>
            private static bool TryGetIdFromInjuryCode(Dictionary<int, InjuryCode> injuryCodeDictionary, int injuryCodeId, InjuryCodeFieldIndex injuryCodeFieldIndex, out int id)
            {
                InjuryCode injuryCode;
                if (injuryCodeDictionary.TryGetValue(injuryCodeId, out injuryCode))
                {
                    id = injuryCode.RecordData.GetInt32((int)injuryCodeFieldIndex);
                    return true;
                }
                id = -1;
                return false;
            }
        }

        /// <summary>
        /// Joins two items when they share an id. Each side's ids come from entity fields directly,
        /// or indirectly from a chosen field of matches that the side refers to. Only the pairwise
        /// check is offered.
        /// </summary>
        private sealed class BreakdownJoinFieldEqualsViaMatch : IBreakdownJoin
        {
            private readonly StoreLevel _storeLevel;
            private readonly StoreLevelAccessor _fromItemAccessor;
            private readonly StoreLevelAccessor _toItemAccessor;
            /// <summary>
            /// Field of each referenced match whose value is added to the id set.
            /// </summary>
            private readonly MatchFieldIndex _matchFieldIndex;
            private readonly bool _allFieldsMustMatch;
            /// <summary>
            /// Parallel arrays per side: a non-negative index reads the item record, and a negative
            /// index falls back to the key at the same position in the name table.
            /// </summary>
            private readonly int[] _fromEntityFieldIndexes;
            private readonly string[] _fromEntityFieldKeys;
            private readonly int[] _fromMatchFieldIndexes;
            private readonly string[] _fromMatchFieldKeys;
            private readonly int[] _toEntityFieldIndexes;
            private readonly string[] _toEntityFieldKeys;
            private readonly int[] _toMatchFieldIndexes;
            private readonly string[] _toMatchFieldKeys;

            public BreakdownJoinFieldEqualsViaMatch(
                StoreLevel storeLevel,
                StoreLevelAccessor fromItemAccessor,
                StoreLevelAccessor toItemAccessor,
                MatchFieldIndex matchFieldIndex,
                bool allFieldsMustMatch,
                int[] fromEntityFieldIndexes,
                string[] fromEntityFieldKeys,
                int[] fromMatchFieldIndexes,
                string[] fromMatchFieldKeys,
                int[] toEntityFieldIndexes,
                string[] toEntityFieldKeys,
                int[] toMatchFieldIndexes,
                string[] toMatchFieldKeys)
            {
                _storeLevel = storeLevel;
                _fromItemAccessor = fromItemAccessor;
                _toItemAccessor = toItemAccessor;
                _matchFieldIndex = matchFieldIndex;
                _allFieldsMustMatch = allFieldsMustMatch;

                _fromEntityFieldIndexes = fromEntityFieldIndexes;
                _fromEntityFieldKeys = fromEntityFieldKeys;
                _fromMatchFieldIndexes = fromMatchFieldIndexes;
                _fromMatchFieldKeys = fromMatchFieldKeys;
                _toEntityFieldIndexes = toEntityFieldIndexes;
                _toEntityFieldKeys = toEntityFieldKeys;
                _toMatchFieldIndexes = toMatchFieldIndexes;
                _toMatchFieldKeys = toMatchFieldKeys;
            }

            /// <summary>
            /// Always null, so callers must test pairs with IsMatch.
            /// </summary>
            public ISet<int> GetMatchingToItemIndexes()
            {
                return null;
            }

            /// <summary>
            /// Builds an id set for each side and succeeds when the sets share at least one id.
            /// When either set is empty, Overlaps returns false.
            /// </summary>
            public bool IsMatch()
            {
                HashSet<int> fromEntityIds = GetEntityIds(
                    _fromItemAccessor,
                    _fromEntityFieldIndexes,
                    _fromEntityFieldKeys,
                    _fromMatchFieldIndexes,
                    _fromMatchFieldKeys);
                HashSet<int> toEntityIds = GetEntityIds(
                    _toItemAccessor,
                    _toEntityFieldIndexes,
                    _toEntityFieldKeys,
                    _toMatchFieldIndexes,
                    _toMatchFieldKeys);
                return fromEntityIds.Overlaps(toEntityIds);
            }

            /// <summary>
            /// Collects ids for the accessor's current item in two passes: direct entity ids, then
            /// ids read from referenced matches.
            /// </summary>
            private HashSet<int> GetEntityIds(
                StoreLevelAccessor storeLevelAccessor,
                int[] entityFieldIndexes,
                string[] entityFieldKeys,
                int[] matchFieldIndexes,
                string[] matchFieldKeys)
            {
                var result = new HashSet<int>();

                for (int i = 0; i < entityFieldIndexes.Length; ++i)
                {
                    int? entityId;
                    // A negative index means the value is not a record field, so the key at the
                    // same position is looked up in the accessor's name table.
                    if (entityFieldIndexes[i] >= 0)
                    {
                        entityId = storeLevelAccessor.ItemRecordData.GetInt32(entityFieldIndexes[i]);
                    }
                    else
                    {
                        double? lValue = storeLevelAccessor.NameTable.GetValue(entityFieldKeys[i]).AsNullableDouble();
                        // A null name-table value adds no id for that field.
                        if (lValue != null)
                        {
                            // The double is truncated toward zero, so 12.9 becomes 12. The checked
                            // cast throws OverflowException for values outside the Int32 range.
                            entityId = checked((int)lValue.Value);
                        }
                        else
                        {
                            entityId = null;
                        }
                    }
                    if (entityId != null)
                    {
                        result.Add(entityId.Value);
                    }
                }

                // Each match field holds a match id, found either in the record or through the
                // name table as above.
                for (int i = 0; i < matchFieldIndexes.Length; ++i)
                {
                    int? matchId;
                    if (matchFieldIndexes[i] >= 0)
                    {
                        matchId = storeLevelAccessor.ItemRecordData.GetInt32(matchFieldIndexes[i]);
                    }
                    else
                    {
                        double? lValue = storeLevelAccessor.NameTable.GetValue(matchFieldKeys[i]).AsNullableDouble();
                        if (lValue != null)
                        {
                            matchId = checked((int)(lValue.Value));
                        }
                        else
                        {
                            matchId = null;
                        }
                    }
                    DalneTor.GameAnalysis.Metadata.Match match;
                    IList<StatsSummaryCricket> matchCricketSummaryStatsList;
                    IList<SummarySecs> matchSecsSummaryStatsList;
                    // Match ids that are null or not found by FindAllMatch add nothing. The
                    // summary statistics lists it returns go unused.
                    if (matchId != null && _storeLevel.FindAllMatch(matchId.Value, out match, out matchCricketSummaryStatsList, out matchSecsSummaryStatsList))
                    {
                        // The referenced match contributes the value of its configured field, not
                        // its own id.
                        result.Add(match.RecordData.GetInt32((int)_matchFieldIndex));
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Combines several child joins. When all children must match it behaves as AND, otherwise
        /// as OR, for both the bulk path and the pairwise path.
        /// </summary>
        private sealed class BreakdownJoinParent : IBreakdownJoin
        {
            private readonly bool _allChildrenMustMatch;
            private readonly IBreakdownJoin[] _children;

            public BreakdownJoinParent(bool allChildrenMustMatch, IBreakdownJoin[] children)
            {
                _allChildrenMustMatch = allChildrenMustMatch;
                _children = children;
            }

            /// <summary>
            /// Combines the children's to-item index sets. If any child answers null, the whole
            /// result is null and callers must fall back to IsMatch. With no children the result is
            /// also null.
            /// </summary>
            public ISet<int> GetMatchingToItemIndexes()
            {
                ISet<int> result = null;
                foreach (IBreakdownJoin child in _children)
                {
                    ISet<int> indexesForVisitingChild = child.GetMatchingToItemIndexes();
                    if (indexesForVisitingChild == null)
                        return null;

                    if (result == null)
                    {
                        // The first child's set is used directly and then changed in place by
                        // later intersects or unions. The shown joins return a new set on each
                        // call.
                        result = indexesForVisitingChild;
                    }
                    else if (_allChildrenMustMatch)
                    {
                        result.IntersectWith(indexesForVisitingChild);
                    }
                    else
                    {
                        result.UnionWith(indexesForVisitingChild);
                    }
                }
                return result;
            }

            /// <summary>
            /// Short-circuits at the first child whose result differs from the rule. Under AND the
            /// first false is returned, under OR the first true. For example, with OR and children
            /// false, true, false, it returns true after the second child. With no children it
            /// returns _allChildrenMustMatch.
            /// </summary>
            public bool IsMatch()
            {
                foreach (IBreakdownJoin child in _children)
                {
                    bool bIsMatch = child.IsMatch();
                    if (bIsMatch != _allChildrenMustMatch)
                    {
                        return bIsMatch;
                    }
                }
                return _allChildrenMustMatch;
            }
        }

        /// <summary>
        /// Name table that answers only names starting with "Environment.", resolving them against
        /// a store level that spans the store's whole environment date range.
        /// </summary>
        private sealed class EnvironmentNameTable : IExpressionNameTable
        {
            private readonly StoreLevel _environmentStoreLevel;

            public EnvironmentNameTable(Store store)
            {
                DateTime storeDateFrom = store.Environment.DateFrom;
                DateTime storeDateTo = store.Environment.DateTo;
                // The per-type index array is left with every slot empty, so this store level
                // carries no breakdown items. It only provides the date range and the store.
                _environmentStoreLevel = new StoreLevel(store, new int[48][], storeDateFrom, storeDateTo, storeDateFrom, storeDateTo);
            }

            /// <summary>
            /// Strips the prefix and resolves the rest as an environment value, then wraps the
            /// boxed result according to the returned value type. For example, "Environment.X" is
            /// resolved as "X".
            /// </summary>
            public ExpressionValue GetValue(string name)
            {
                // Names without the exact, case-sensitive prefix give ExpressionValue.Null. A null
                // name throws because StartsWith is called on it.
                if (!name.StartsWith("Environment.", StringComparison.Ordinal))
                {
                    return ExpressionValue.Null;
                }

                object parameterValue;
                ReportBenchmarkInfo valueBenchmarkInfo;
                // Item index and count are passed as -1, since no breakdown item is current here.
                switch (ResolveValue_Environment(name.Substring("Environment.".Length), out parameterValue, out valueBenchmarkInfo, _environmentStoreLevel, -1, -1))
                {
                    case ReportResolverValueType.Int32: return ExpressionValue.Create((int)parameterValue);
                    case ReportResolverValueType.Double: return ExpressionValue.Create((double)parameterValue);
                    case ReportResolverValueType.String: return ExpressionValue.Create((string)parameterValue);
                    case ReportResolverValueType.DateTime: return ExpressionValue.Create((DateTime)parameterValue);
                    default: return ExpressionValue.Null;
                }
            }
        }

        /// <summary>
        /// Name table that resolves names for one breakdown item at a time. The current item is
        /// chosen through ItemIndex, and values can optionally be cached.
        /// </summary>
        private sealed class StoreLevelNameTable : IExpressionNameTable
        {
            /// <summary>
            /// Builds a store level that holds only the given item indexes under itemType and spans
            /// the environment's full date range, then wraps it in a table.
            /// </summary>
            public static StoreLevelNameTable CreateForStore(
                ReportBreakdownType itemType,
                Store store,
                int[] itemIndexes,
                StoreLevelNameTableCacheMode cacheMode)
            {
                // Only the slot for itemType is filled. Every other breakdown type stays empty in
                // this store level.
                var storeLevelItemIndexes = new int[48][];
                storeLevelItemIndexes[(int)itemType] = itemIndexes;
                var storeLevel = new StoreLevel(
                    store,
                    storeLevelItemIndexes,
                    store.Environment.DateFrom,
                    store.Environment.DateTo,
                    store.Environment.DateFrom,
                    store.Environment.DateTo);
                return CreateForStoreLevel(itemType, storeLevel, cacheMode);
            }

            public static StoreLevelNameTable CreateForStoreLevel(
                ReportBreakdownType itemType,
                StoreLevel storeLevel,
                StoreLevelNameTableCacheMode cacheMode)
            {
                return new StoreLevelNameTable(itemType, storeLevel, cacheMode);
            }

            /// <summary>
            /// One shared empty parameter set, passed on every lookup.
            /// </summary>
            private static readonly CoreBreakdownParameters _coreBreakdownParameters = CoreBreakdownParameters.Empty;

            private readonly StoreLevel _storeLevel;
            private readonly CoreRow _coreRow;
            private readonly CoreRowComponent _coreRowComponent;
            private readonly int _itemCount;
            private readonly StoreLevelNameTableCacheMode _cacheMode;
            /// <summary>
            /// Cache of resolved values. WithinItem uses one dictionary for the current item,
            /// AcrossItems uses one per item, and any other mode uses null, which means no caching.
            /// </summary>
            private readonly Dictionary<string, ExpressionValue>[] _cachedValues;

            /// <summary>
            /// The item count comes from the store level, and the row component for itemType starts
            /// at index 0. ItemIndex moves this component.
            /// </summary>
            private StoreLevelNameTable(
                ReportBreakdownType itemType,
                StoreLevel storeLevel,
                StoreLevelNameTableCacheMode cacheMode)
            {
                _storeLevel = storeLevel;
                _itemCount = storeLevel.GetItemCountByType(itemType);
                _coreRow = new CoreRow();
                _coreRowComponent = _coreRow.GetComponentByType(itemType);
                // Starts at item 0 even when the store level has no items. The ItemIndex setter
                // would reject 0 in that case.
                _coreRowComponent.Index = 0;

                _cacheMode = cacheMode;
                switch (cacheMode)
                {
                    case StoreLevelNameTableCacheMode.WithinItem:
                        _cachedValues = new Dictionary<string, ExpressionValue>[1];
                        break;
                    case StoreLevelNameTableCacheMode.AcrossItems:
                        _cachedValues = new Dictionary<string, ExpressionValue>[_itemCount];
                        break;
                    default:
                        _cachedValues = null;
                        break;
                }
            }

            public int ItemCount
            {
                get { return _itemCount; }
            }

            public int ItemIndex
            {
                get { return _coreRowComponent.Index; }
                set
                {
                    // Accepts only 0 through ItemCount − 1. With three items, setting 3 throws
                    // ArgumentOutOfRangeException.
                    if (value < 0 || value >= _itemCount)
                        throw new ArgumentOutOfRangeException("value", "Value out of range [0, " + _itemCount + ") = " + value);
                    _coreRowComponent.Index = value;
                    // In WithinItem mode the single dictionary is dropped whenever the index is
                    // assigned, even to the same value, so cached values never leak from one item
                    // to the next.
                    if (_cacheMode == StoreLevelNameTableCacheMode.WithinItem)
                    {
                        _cachedValues[0] = null;
                    }
                }
            }

            /// <summary>
            /// Returns the cached value for the current item when present. Otherwise it resolves
            /// the name through ResolveValueInternal for the current item and stores the result
            /// when caching is on.
            /// </summary>
            public ExpressionValue GetValue(string name)
            {
                int itemIndex = _coreRowComponent.Index;

                int cacheIndex;
                switch (_cacheMode)
                {
                    case StoreLevelNameTableCacheMode.WithinItem: cacheIndex = 0; break;
                    // Guards against an index beyond the cache array. The array length is the item
                    // count taken at construction.
                    case StoreLevelNameTableCacheMode.AcrossItems: cacheIndex = itemIndex < _cachedValues.Length ? itemIndex : -1; break;
                    default: cacheIndex = -1; break;
                }

                ExpressionValue result;
                if (cacheIndex >= 0 &&
                    _cachedValues[cacheIndex] != null &&
                    _cachedValues[cacheIndex].TryGetValue(name, out result))
                {
                    return result;
                }

                object parameterValue;
                ReportBenchmarkInfo valueBenchmarkInfo;
                double? benchmarkMatchValue;
                Benchmark[] benchmarkArray;
                BenchmarkContext benchmarkContext;
                // The name is passed twice, together with the current item index, the item count
                // and the shared row. No benchmark set is given.
                switch (ResolveValueInternal(
                    name,
                    name,
                    out parameterValue,
                    out valueBenchmarkInfo,
                    out benchmarkMatchValue,
                    out benchmarkArray,
                    /*benchmarkSetId*/ FP.UnknownId,
                    _storeLevel,
                    itemIndex,
                    _itemCount,
                    _coreRow,
                    _coreBreakdownParameters,
                    /*aggregateFunction*/ (ReportAggregateFunction)(-1),
                    /*anEventDipSummaryDecimalFieldIndex*/ 0,
                    out benchmarkContext))
                {
                    case ReportResolverValueType.Int32: result = ExpressionValue.Create((int)parameterValue); break;
                    case ReportResolverValueType.Double: result = ExpressionValue.Create((double)parameterValue); break;
                    case ReportResolverValueType.String: result = ExpressionValue.Create((string)parameterValue); break;
                    case ReportResolverValueType.DateTime: result = ExpressionValue.Create((DateTime)parameterValue); break;
                    default: result = ExpressionValue.Null; break;
                }

                // Null results are cached too, so a name that resolves to nothing is not resolved
                // again for the same cache slot.
                if (cacheIndex >= 0)
                {
                    if (_cachedValues[cacheIndex] == null)
                        _cachedValues[cacheIndex] = new Dictionary<string, ExpressionValue>();
                    // Add cannot meet a duplicate key here, because the lookup above already
                    // returned when the name was cached.
                    _cachedValues[cacheIndex].Add(name, result);
                }

                return result;
            }
        }
    }
}
