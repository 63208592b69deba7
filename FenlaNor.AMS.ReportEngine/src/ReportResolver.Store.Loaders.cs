using System;
using System.Collections.Generic;

using DalneTor.GameAnalysis.Metadata;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Reporting;

namespace FenlaNor.AMS.ReportEngine
{
    public sealed partial class ReportResolver : IReportResolver
    {
        private sealed partial class Store
        {
            /// <summary>
            /// Loads the conversations of the given matches (null: not restricted by match) that
            /// the data source returns for the condition, appends those not cached yet, and returns
            /// the store indexes of the loaded rows that pass the condition.
            /// </summary>
            public int[] LoadConversationsFromDataSource(IReportResolverDataSource dataSource, int[] restrictToMatchIndexes, ReportBreakdownConditionParsed condition, EnvironmentNameTable environmentNameTable)
            {
                int[] requestedMatchIds = GetMatchIdsForDBLookup(restrictToMatchIndexes);

                bool anyConditionApplied;
                bool conditionFullyApplied;
                ConversationFieldIndex[] fields = null;
                Conversation[] entities = dataSource.LoadConversations(fields, requestedMatchIds, condition, environmentNameTable, out anyConditionApplied, out conditionFullyApplied);

                int[] result = new int[entities.Length];
                if (entities.Length > 0)
                {
                    int j = _conversations.Length;
                    Array.Resize(ref _conversations, j + entities.Length);
                    for (int i = 0; i < entities.Length; ++i)
                    {
                        int index;
                        // A conversation already in the store keeps its cached copy and index.
                        if (!_conversationIdToIndex.TryGetValue(entities[i].Id, out index))
                        {
                            _conversations[j] = entities[i];
                            index = j;
                            ++j;
                            _conversationIdToIndex.Add(entities[i].Id, index);
                        }
                        result[i] = index;
                    }
                    Array.Resize(ref _conversations, j);
                }

                return FilterLoadedIndexes(ReportBreakdownType.Conversation, result, condition, conditionFullyApplied);
            }

            /// <summary>
            /// Loads the transactions of the given matches (null: not restricted by match), appends
            /// those not cached yet, loads the stat types they use and the qualifier values when
            /// asked, and returns the store indexes of the loaded rows that pass the condition.
            /// </summary>
            public int[] LoadTrxsFromDataSource(IReportResolverDataSource dataSource, int[] restrictToMatchIndexes, ReportBreakdownConditionParsed condition, EnvironmentNameTable environmentNameTable, bool loadStatTypes, bool loadQualifierValues)
            {
                int[] requestedMatchIds = GetMatchIdsForDBLookup(restrictToMatchIndexes);

                bool anyConditionApplied;
                bool conditionFullyApplied;
                TrxFieldIndex[] fields = null;
                Trx[] entities = dataSource.LoadTrxs(fields, requestedMatchIds, condition, environmentNameTable, out anyConditionApplied, out conditionFullyApplied);

                int baseIndex = _trxs.Length;
                int[] result = new int[entities.Length];
                if (entities.Length > 0)
                {
                    if (_trxIdToIndex_LoadOnDemand == null)
                    {
                        _trxIdToIndex_LoadOnDemand = LoadTrxIdToIndex(_trxs);
                    }

                    int j = baseIndex;
                    Array.Resize(ref _trxs, j + entities.Length);
                    for (int i = 0; i < entities.Length; ++i)
                    {
                        Trx trx = entities[i];
                        var key = Tuple.Create(trx.MatchId, trx.CallNumber, trx.Id);
                        int index;
                        if (!_trxIdToIndex_LoadOnDemand.TryGetValue(key, out index))
                        {
                            _trxs[j] = trx;
                            index = j;
                            ++j;
                            _trxIdToIndex_LoadOnDemand.Add(key, index);
                        }
                        result[i] = index;
                    }
                    Array.Resize(ref _trxs, j);

                    // The cached condition results cover the old transaction range only.
                    if (j > baseIndex)
                    {
                        _trxIndexes_LoadOnDemand = null;
                    }
                }

                if (loadStatTypes && _trxs.Length > baseIndex)
                {
                    HashSet<string> statTypes = new HashSet<string>(StringComparer.Ordinal);
                    for (int i = baseIndex; i < _trxs.Length; ++i)
                    {
                        string trxType = _trxs[i].TrxType;
                        if (!string.IsNullOrEmpty(trxType) && !_statTypeToIndex.ContainsKey(trxType))
                        {
                            statTypes.Add(trxType);
                        }
                    }
                    if (statTypes.Count > 0)
                    {
                        string[] statTypeArray = new string[statTypes.Count];
                        statTypes.CopyTo(statTypeArray);
                        LoadStatTypesFromDataSourceById(dataSource, statTypeArray);
                    }
                }

                if (loadQualifierValues)
                {
                    LoadAllQualifierValuesFromDataSource(dataSource);
                }

                return FilterLoadedIndexes(ReportBreakdownType.Trx, result, condition, conditionFullyApplied);
            }

            /// <summary>
            /// Loads the cricket transactions of the given matches (null: not restricted by match),
            /// appends those not cached yet and returns the store indexes of the loaded rows that
            /// pass the condition.
            /// </summary>
            public int[] LoadTrxCricketsFromDataSource(IReportResolverDataSource dataSource, int[] restrictToMatchIndexes, ReportBreakdownConditionParsed condition, EnvironmentNameTable environmentNameTable)
            {
                int[] requestedMatchIds = GetMatchIdsForDBLookup(restrictToMatchIndexes);

                bool anyConditionApplied;
                bool conditionFullyApplied;
                TrxCricketFieldIndex[] fields = null;
                TrxCricket[] entities = dataSource.LoadTrxCrickets(fields, requestedMatchIds, condition, environmentNameTable, out anyConditionApplied, out conditionFullyApplied);

                int[] result = new int[entities.Length];
                if (entities.Length > 0)
                {
                    if (_trxCricketIdToIndex_LoadOnDemand == null)
                    {
                        _trxCricketIdToIndex_LoadOnDemand = LoadTrxCricketIdToIndex(_trxCrickets);
                    }

                    int j = _trxCrickets.Length;
                    Array.Resize(ref _trxCrickets, j + entities.Length);
                    for (int i = 0; i < entities.Length; ++i)
                    {
                        TrxCricket trxCricket = entities[i];
                        var key = Tuple.Create(trxCricket.MatchId, trxCricket.TeamBattingId, trxCricket.InningId, trxCricket.Id);
                        int index;
                        if (!_trxCricketIdToIndex_LoadOnDemand.TryGetValue(key, out index))
                        {
                            _trxCrickets[j] = trxCricket;
                            index = j;
                            ++j;
                            _trxCricketIdToIndex_LoadOnDemand.Add(key, index);
                        }
                        result[i] = index;
                    }
                    Array.Resize(ref _trxCrickets, j);
                }

                return FilterLoadedIndexes(ReportBreakdownType.TrxCricket, result, condition, conditionFullyApplied);
            }

            /// <summary>
            /// Keeps the loaded store indexes whose rows pass the condition. With no condition, or
            /// when the data source applied all of it, the loaded indexes are returned as they are.
            /// The name table is built over loadedIndexes, so ItemIndex is the position within it.
            /// </summary>
            private int[] FilterLoadedIndexes(ReportBreakdownType breakdownType, int[] loadedIndexes, ReportBreakdownConditionParsed condition, bool conditionFullyApplied)
            {
                if (condition == null || conditionFullyApplied)
                {
                    return loadedIndexes;
                }

                StoreLevelNameTable nameTable = StoreLevelNameTable.CreateForStore(breakdownType, this, loadedIndexes, StoreLevelNameTableCacheMode.WithinItem);
                int[] result = new int[loadedIndexes.Length];
                int count = 0;
                for (int k = 0; k < loadedIndexes.Length; ++k)
                {
                    nameTable.ItemIndex = k;
                    if (condition.IsMatch(nameTable))
                    {
                        result[count] = loadedIndexes[k];
                        ++count;
                    }
                }
                Array.Resize(ref result, count);
                return result;
            }
        }
    }
}
