/*
 * Holds the report store's lazy loaders and lookups, plus a filtered per-level view over that
 * store. The Store loaders fill dictionaries and arrays from an IReportResolverDataSource once, or
 * only for ids not yet held. The FindAll* lookups go from an id or composite key to an array
 * index, then to the entity, and return null, -1 or FP.UnknownId on a miss. StoreLevel keeps, for
 * each of 48 breakdown types, an optional array of store indexes. Its getters turn a level-local
 * index into a store index through GetStoreIndex before calling Store, and turn store indexes back
 * through GetLocalIndex. StoreLevelAccessor joins a level's name table with an item getter, so
 * both read the same current ItemIndex.
 */
using DalneTor.Core;
using DalneTor.GameAnalysis.Metadata;
using DalneTor.Metadata;
using FenlaNor.AMS.Expressions;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Reporting;
using System;
using System.Collections.Generic;

namespace FenlaNor.AMS.ReportEngine
{
    public sealed partial class ReportResolver
    {
        private sealed partial class Store
        {
            /// <summary>
            /// Loads the injury codes at most once per non-empty result, replacing the dictionary
            /// with one keyed by InjuryCodeId. The ids from the data source must be distinct,
            /// because Dictionary.Add throws on a repeated key.
            /// </summary>
            private void LoadInjuryCodes(IReportResolverDataSource dataSource)
            {
                // An empty dictionary stands for "not loaded yet", so a data source that returns
                // no codes is asked again on every call.
                if (this.InjuryCodes.Count == 0)
                {
                    InjuryCode[] injuryCodes = dataSource.LoadInjuryCodes();

                    // The capacity is set to the array length so that filling the dictionary never
                    // has to grow it.
                    this.InjuryCodes = new Dictionary<int, InjuryCode>(injuryCodes.Length);
                    foreach (InjuryCode value in injuryCodes)
                    {
                        this.InjuryCodes.Add(value.InjuryCodeId, value);
                    }
                }
            }

            /// <summary>
            /// Works the same way as LoadInjuryCodes, for groups keyed by GroupId: it loads only
            /// while the dictionary is empty, and a repeated GroupId makes Add throw.
            /// </summary>
            private void LoadAllGroups(IReportResolverDataSource dataSource)
            {
                if (this.AllGroups.Count == 0)
                {
                    Group[] groups = dataSource.LoadAllGroups();

                    this.AllGroups = new Dictionary<int, Group>(groups.Length);
                    foreach (Group value in groups)
                    {
                        this.AllGroups.Add(value.GroupId, value);
                    }
                }
            }

            /// <summary>
            /// Appends the data source's SC types to _scTypes and records each new TypeId's array
            /// slot in _scTypeIdToIndex. The _allSCTypesLoaded flag makes every call after the
            /// first a no-op.
            /// </summary>
            private void LoadAllSCTypesFromDataSource(IReportResolverDataSource dataSource, EnvironmentNameTable environmentNameTable)
            {
                if (_allSCTypesLoaded)
                {
                    return;
                }

                bool isComplete, storeLoadComplete;
                // The isComplete and storeLoadComplete out values are received but not read in
                // this method.
                SCType[] scTypes = dataSource.LoadSCTypes(_scTypeFieldIndexes, null, null, environmentNameTable, out isComplete, out storeLoadComplete);
                if (scTypes.Length > 0)
                {
                    // The array first grows by the full batch size, then shrinks to what was
                    // actually kept. For example, with 3 existing types and 4 returned, one of
                    // them already known, it resizes to 7, fills slots 3 to 5, ends with index 6
                    // and trims to 6. The checked arithmetic throws OverflowException rather than
                    // wrapping.
                    int index = _scTypes.Length;
                    Array.Resize(ref _scTypes, checked(index + scTypes.Length));
                    foreach (SCType scType in scTypes)
                    {
                        // Skipping ids that are already indexed keeps _scTypes and
                        // _scTypeIdToIndex in step. The first occurrence of an id wins, including
                        // a repeat inside the same batch.
                        if (!_scTypeIdToIndex.ContainsKey(scType.TypeId))
                        {
                            _scTypes[index] = scType;
                            _scTypeIdToIndex.Add(scType.TypeId, index);
                            index = checked(index + 1);
                        }
                    }
                    // The array is trimmed so that its length equals the number of indexed types,
                    // with no unused slots at the end.
                    Array.Resize(ref _scTypes, index);
                }

                // The flag is set even when the data source returned nothing, so an empty load is
                // never retried.
                _allSCTypesLoaded = true;
            }

            /// <summary>
            /// Loads medical events and their fields. A null id collection means "load all", while
            /// a non-null one loads only the ids not already cached. Once a full load has run,
            /// later calls do nothing.
            /// </summary>
            private void LoadMedicalEventEntities(IReportResolverDataSource dataSource, ICollection<int> medicalEventIds)
            {
                if (_allMedicalEventEntitiesLoaded)
                {
                    return;
                }

                int[] medicalEventsToLoad;
                if (medicalEventIds == null)
                {
                    medicalEventsToLoad = null;
                }
                else
                {
                    // The HashSet removes repeated ids. For example, with ids {5, 5, 7} and 7
                    // already cached, the request is [5]. If every id is cached, the method
                    // returns without calling the data source.
                    HashSet<int> missingMedicalEventIds = new HashSet<int>();
                    foreach (int medicalEventId in medicalEventIds)
                    {
                        if (!MedicalEventEntities.ContainsKey(medicalEventId))
                        {
                            missingMedicalEventIds.Add(medicalEventId);
                        }
                    }
                    if (missingMedicalEventIds.Count == 0)
                    {
                        return;
                    }
                    medicalEventsToLoad = new int[missingMedicalEventIds.Count];
                    missingMedicalEventIds.CopyTo(medicalEventsToLoad);
                }

                // medicalEventsToLoad is null only on the load-all path, which asks the data
                // source for every medical event.
                dataSource.LoadAllMedicalEvents(medicalEventsToLoad, out var medicalEventEntities, out var medicalEventFieldEntities);

                foreach (MedicalEvent medicalEventEntity in medicalEventEntities)
                {
                    // Events already cached are kept and the incoming copy is dropped, so the
                    // first loaded instance wins.
                    if (!MedicalEventEntities.ContainsKey(medicalEventEntity.MedicalEventId))
                    {
                        MedicalEventEntities.Add(medicalEventEntity.MedicalEventId, medicalEventEntity);
                    }
                }

                // Fields are nested by MedicalEventId and then LayoutFieldId. An inner dictionary
                // is created on first sight of an event, and only the first field per (event,
                // layout field) pair is kept.
                foreach (MedicalEventField medicalEventFieldEntity in medicalEventFieldEntities)
                {
                    if (!MedicalEventFieldEntities.ContainsKey(medicalEventFieldEntity.MedicalEventId))
                    {
                        MedicalEventFieldEntities.Add(medicalEventFieldEntity.MedicalEventId, new Dictionary<int, MedicalEventField>());
                    }
                    if (!MedicalEventFieldEntities[medicalEventFieldEntity.MedicalEventId].ContainsKey(medicalEventFieldEntity.LayoutFieldId))
                    {
                        MedicalEventFieldEntities[medicalEventFieldEntity.MedicalEventId].Add(medicalEventFieldEntity.LayoutFieldId, medicalEventFieldEntity);
                    }
                }

                // Only a load-all call sets the flag. Partial loads leave it false, so later calls
                // can still fetch other ids or everything.
                if (medicalEventIds == null)
                {
                    _allMedicalEventEntitiesLoaded = true;
                }
            }

            /// <summary>
            /// _codeTypes and _codeTypes_codeDictionary are parallel: the same codeTypeIndex
            /// selects a code type and its codes keyed by id.
            /// </summary>
            public int CodeTypeCount => _codeTypes.Length;

            public CodeType GetCodeTypeByIndex(int codeTypeIndex) => _codeTypes[codeTypeIndex];

            public Dictionary<int, Code> GetCodeTypeByIndex_Codes(int codeTypeIndex) => _codeTypes_codeDictionary[codeTypeIndex];

            /// <summary>
            /// Returns -1 when the code type id is unknown. An index that is not negative can be
            /// passed to GetCodeTypeByIndex and GetCodeTypeByIndex_Codes.
            /// </summary>
            public int FindAllCodeTypeIndex(int codeTypeId) => (_codeTypeIdToIndex.TryGetValue(codeTypeId, out int codeTypeIndex) ? codeTypeIndex : -1);

            public int CodeCount => _codes.Length;

            public Code GetCodeByIndex(int codeIndex) => _codes[codeIndex];

            /// <summary>
            /// Finds the code type's position by a linear scan of _gaCodeTypeIds, then looks the
            /// code up in the dictionary at the same position in _gaCodes. It gives null when
            /// either the type or the code is missing.
            /// </summary>
            public GACode FindAllGACode(int gaCodeTypeId, int gaCodeId)
            {
                GACode? ret = null;

                int gaCodeTypeIndex = Array.IndexOf(_gaCodeTypeIds, gaCodeTypeId);
                if (gaCodeTypeIndex >= 0)
                {
                    _gaCodes[gaCodeTypeIndex].TryGetValue(gaCodeId, out ret);
                }

                return ret;
            }

            /// <summary>
            /// A linear scan that returns the first region with a matching RegionId, or null.
            /// </summary>
            public Region? FindAllRegion(int regionId)
            {
                for (int i = 0; i < _allRegions.Length; ++i)
                {
                    if (_allRegions[i].RegionId == regionId)
                    {
                        return _allRegions[i];
                    }
                }
                return null;
            }

            /// <summary>
            /// The match, its cricket stats and its summary seconds sit at the same index in three
            /// parallel arrays. On a miss, the shared empty lists are returned instead of null, so
            /// callers can enumerate them without checking.
            /// </summary>
            public bool FindAllMatch(int matchId, out Match? match, out IList<StatsSummaryCricket> matchStatsSummaryCricket, out IList<SummarySecs> matchSummarySecs)
            {
                if (_matchIdToIndex.TryGetValue(matchId, out int index))
                {
                    match = _matches[index];
                    matchStatsSummaryCricket = _matchStatsSummaryCricket[index];
                    matchSummarySecs = _matchSummarySecs[index];
                    return true;
                }
                match = null;
                matchStatsSummaryCricket = _matchStatsSummaryCricketEmpty;
                matchSummarySecs = _matchSummarySecsEmpty;
                return false;
            }

            public Season? FindAllSeason(int seasonId)
            {
                if (_seasonIdToIndex.TryGetValue(seasonId, out int seasonIndex))
                {
                    return _seasons[seasonIndex];
                }
                return null;
            }

            public Series? FindAllSeries(int seriesId)
            {
                if (_seriesIdToIndex.TryGetValue(seriesId, out int seriesIndex))
                {
                    return _series[seriesIndex];
                }
                return null;
            }

            /// <summary>
            /// The key is a Tuple, which compares by value, so a freshly created (season, series,
            /// pool) tuple finds the stored entry.
            /// </summary>
            public Pool? FindAllPool(int seasonId, int seriesId, int poolId)
            {
                if (_poolKeyToIndex.TryGetValue(Tuple.Create(seasonId, seriesId, poolId), out int poolIndex))
                {
                    return _pools[poolIndex];
                }
                return null;
            }

            /// <summary>
            /// Rounds are keyed by the full (season, series, pool, round) path, so the same round
            /// id under a different pool is a different entry.
            /// </summary>
            public Round? FindAllRound(int seasonId, int seriesId, int poolId, int roundId)
            {
                if (_roundKeyToIndex.TryGetValue(Tuple.Create(seasonId, seriesId, poolId, roundId), out int roundIndex))
                {
                    return _rounds[roundIndex];
                }
                return null;
            }

            public Venue? FindAllVenue(int venueId)
            {
                if (_venueIdToIndex.TryGetValue(venueId, out int venueIndex))
                {
                    return _venues[venueIndex];
                }
                return null;
            }

            public TournamentType? FindAllTournamentType(int tournamentTypeId)
            {
                if (_tournamentTypeIdToIndex.TryGetValue(tournamentTypeId, out int tournamentTypeIndex))
                {
                    return _tournamentTypes[tournamentTypeIndex];
                }
                return null;
            }

            public Tournament? FindAllTournament(int tournamentId)
            {
                if (_tournamentIdToIndex.TryGetValue(tournamentId, out int tournamentIndex))
                {
                    return _tournaments[tournamentIndex];
                }
                return null;
            }

            /// <summary>
            /// The official and its person index come from parallel arrays at the same position. On
            /// a miss, personIndex is -1 and official is null.
            /// </summary>
            public bool FindAllOfficial(int officialId, out Official? official, out int personIndex)
            {
                bool ret = _officialIdToIndex.TryGetValue(officialId, out int officialIndex);
                if (ret)
                {
                    official = _officials[officialIndex];
                    personIndex = _officialPersonIndexes[officialIndex];
                    return ret;
                }
                else
                {
                    official = null;
                    personIndex = -1;
                    return ret;
                }
            }

            /// <summary>
            /// Same pattern as FindAllOfficial, using _gaPersons and _gaPersonPersonIndexes.
            /// </summary>
            public bool FindAllGAPerson(int gaPersonId, out GAPerson? gaPerson, out int personIndex)
            {
                bool ret = _gaPersonIdToIndex.TryGetValue(gaPersonId, out int gaPersonIndex);
                if (ret)
                {
                    gaPerson = _gaPersons[gaPersonIndex];
                    personIndex = _gaPersonPersonIndexes[gaPersonIndex];
                    return ret;
                }
                else
                {
                    gaPerson = null;
                    personIndex = -1;
                    return ret;
                }
            }

            public Conversation? FindAllConversation(int conversationId)
            {
                if (_conversationIdToIndex.TryGetValue(conversationId, out int conversationIndex))
                {
                    return _conversations[conversationIndex];
                }
                return null;
            }

            public SCExercise? FindAllSCExercise(int scExerciseId)
            {
                if (_scExerciseIdToIndex.TryGetValue(scExerciseId, out int scExerciseIndex))
                {
                    return _scExercises[scExerciseIndex];
                }
                return null;
            }

            public ConversationThread? FindAllConversationThread(int conversationThreadId)
            {
                if (_conversationThreadIdToIndex.TryGetValue(conversationThreadId, out int conversationThreadIndex))
                {
                    return _conversationThreads[conversationThreadIndex];
                }
                return null;
            }

            public ConversationLayout? FindAllConversationLayout(int conversationLayoutId)
            {
                if (_conversationLayoutIdToIndex.TryGetValue(conversationLayoutId, out int conversationLayoutIndex))
                {
                    return _conversationLayouts[conversationLayoutIndex];
                }
                return null;
            }

            public Club? FindAllClub(int clubId)
            {
                if (_clubIdToIndex.TryGetValue(clubId, out int clubIndex))
                {
                    return _clubs[clubIndex];
                }
                return null;
            }

            /// <summary>
            /// Stat types are keyed by string. Whether the match ignores case depends on the
            /// comparer that _statTypeToIndex was built with.
            /// </summary>
            public StatType? FindAllStatType(string statType)
            {
                if (_statTypeToIndex.TryGetValue(statType, out int statTypeIndex))
                {
                    return _statTypes[statTypeIndex];
                }
                return null;
            }

            /// <summary>
            /// The key is the (qualifierId, valueId) pair, compared by value.
            /// </summary>
            public QualifierValue? FindAllQualifierValue(int qualifierId, int valueId)
            {
                Tuple<int, int> key = Tuple.Create(qualifierId, valueId);
                if (_qualifierValueToIndex.TryGetValue(key, out int qualifierValueIndex))
                {
                    return _qualifierValues[qualifierValueIndex];
                }
                return null;
            }

            /// <summary>
            /// FP.UnknownId is returned when the series has no recorded image file.
            /// </summary>
            public int FindAllSeriesImageStoredFileId(int seriesId)
            {
                if (_seriesIdToImageStoredFileId.TryGetValue(seriesId, out int imageStoredFileId))
                {
                    return imageStoredFileId;
                }
                return FP.UnknownId;
            }

            /// <summary>
            /// Same as FindAllSeriesImageStoredFileId, keyed by club id.
            /// </summary>
            public int FindAllClubImageStoredFileId(int clubId)
            {
                if (_clubIdToImageStoredFileId.TryGetValue(clubId, out int imageStoredFileId))
                {
                    return imageStoredFileId;
                }
                return FP.UnknownId;
            }

            /// <summary>
            /// The stored file is looked up directly by id in the thumbnail dictionary, giving null
            /// when it is absent.
            /// </summary>
            public StoredFile? FindAllStoredFileForThumbnailByStoredFileId(int storedFileId)
            {
                if (!_storedFileIdToStoredFileForThumbnails.TryGetValue(storedFileId, out StoredFile? storedFile))
                {
                    return null;
                }
                return storedFile;
            }

            public Player? FindAllPlayer(int playerId)
            {
                if (_playerIdToIndex.TryGetValue(playerId, out int playerIndex))
                {
                    return _players[playerIndex];
                }
                return null;
            }

            /// <summary>
            /// The (matchId, callNumber, trxId) index is built from _trxs on the first call and
            /// reused afterwards. Calls before any lookup pay no indexing cost.
            /// </summary>
            public Trx? FindAllTrx(int matchId, int callNumber, int trxId)
            {
                if (_trxIdToIndex_LoadOnDemand == null)
                {
                    _trxIdToIndex_LoadOnDemand = LoadTrxIdToIndex(_trxs);
                }

                if (_trxIdToIndex_LoadOnDemand.TryGetValue(Tuple.Create(matchId, callNumber, trxId), out int trxIndex))
                {
                    return _trxs[trxIndex];
                }
                return null;
            }

            public SCType? FindAllSCType(int scTypeId)
            {
                if (_scTypeIdToIndex.TryGetValue(scTypeId, out int scTypeIndex))
                {
                    return _scTypes[scTypeIndex];
                }
                return null;
            }

            /// <summary>
            /// Copies the referenced ids into a new array, so changes to the result do not touch
            /// the store's collection.
            /// </summary>
            public int[] GetReferencedStoredFileIds()
            {
                int[] ret = new int[_referencedStoredFileIds.Count];
                _referencedStoredFileIds.CopyTo(ret);
                return ret;
            }

            /// <summary>
            /// Orders (key, int) tuples by key with the supplied comparer and breaks ties on the
            /// int part. Null tuples sort after all non-null ones.
            /// </summary>
            private sealed class TupleKeyComparerWrapper<T> : IComparer<Tuple<T, int>>
            {
                private readonly IComparer<T> _keyComparer;

                public TupleKeyComparerWrapper(IComparer<T> keyComparer)
                {
                    _keyComparer = keyComparer;
                }

                /// <summary>
                /// x null with y set returns 1 and the reverse returns -1, which places nulls last.
                /// Two nulls compare equal. For example, ("b", 1) against ("b", 3) has equal keys,
                /// so the result comes from 1 versus 3 and is negative.
                /// </summary>
                public int Compare(Tuple<T, int>? x, Tuple<T, int>? y)
                {
                    if (x == null)
                    {
                        if (y == null)
                        {
                            return 0;
                        }
                        else
                        {
                            return 1;
                        }
                    }
                    if (y == null)
                    {
                        return -1;
                    }

                    int c = _keyComparer.Compare(x.Item1, y.Item1);
                    if (c == 0)
                    {
                        c = Comparer<int>.Default.Compare(x.Item2, y.Item2);
                    }
                    return c;
                }
            }
        }

        /// <summary>
        /// Gives one breakdown type's items to expression code. Setting ItemIndex writes into the
        /// name table, so the name table and ItemRecordData always refer to the same current item.
        /// </summary>
        private sealed class StoreLevelAccessor
        {
            private readonly ReportResolver.StoreLevelNameTable _nameTable;
            private readonly Func<int, RecordData> _getItem;
            public StoreLevelAccessor(ReportResolver.StoreLevelNameTable nameTable, Func<int, RecordData> getItem)
            {
                _nameTable = nameTable;
                _getItem = getItem;
            }
            public IExpressionNameTable NameTable => _nameTable;
            public int ItemCount => _nameTable.ItemCount;
            public int ItemIndex { get => _nameTable.ItemIndex; set => _nameTable.ItemIndex = value; }
            public RecordData ItemRecordData => _getItem(_nameTable.ItemIndex);
        }

        private sealed partial class StoreLevel
        {
            private readonly ReportResolver.Store _store;
            private readonly int[][] _itemIndexes; // null inner array item means all store items
            private readonly DateTime _groupDateFrom;
            private readonly DateTime _groupDateTo;
            private readonly DateTime _personDateFrom;
            private readonly DateTime _personDateTo;
            /// <summary>
            /// itemIndexes must hold exactly 48 entries, one per breakdown type, indexed by the
            /// (int) value of ReportBreakdownType.
            /// </summary>
            public StoreLevel(ReportResolver.Store store, int[][] itemIndexes, DateTime groupDateFrom, DateTime groupDateTo, DateTime personDateFrom, DateTime personDateTo)
            {
                if (store == null)
                {
                    throw new ArgumentNullException(nameof(store));
                }
                if (itemIndexes == null)
                {
                    throw new ArgumentNullException(nameof(itemIndexes));
                }
                if (itemIndexes.Length != 48)
                {
                    throw new ArgumentException("Invalid itemIndexes length = " + itemIndexes.Length + " (does not match breakdown type count = " + 48 + ")", nameof(itemIndexes));
                }
                _store = store;
                _itemIndexes = itemIndexes;
                _groupDateFrom = groupDateFrom;
                _groupDateTo = groupDateTo;
                _personDateFrom = personDateFrom;
                _personDateTo = personDateTo;
            }
            public ReportEnvironment Environment => _store.Environment;
            /// <summary>
            /// Builds the level's name table for the type and an item getter that already
            /// translates level indexes, then wraps them together.
            /// </summary>
            public StoreLevelAccessor GetItemsByType(ReportBreakdownType itemType, ReportResolver.StoreLevelNameTableCacheMode nameTableCacheMode)
            {
                var nameTable = ReportResolver.StoreLevelNameTable.CreateForStoreLevel(itemType, this, nameTableCacheMode);
                Func<int, RecordData> getItem = GetGetItemFuncByType(itemType);

                return new StoreLevelAccessor(nameTable, getItem);
            }
            /// <summary>
            /// With no subset, the store getter is returned unchanged and level index equals store
            /// index. Otherwise each level index is mapped through the subset; for example, with
            /// [4, 9], level index 1 reads store item 9.
            /// </summary>
            private Func<int, RecordData> GetGetItemFuncByType(ReportBreakdownType itemType)
            {
                Func<int, RecordData> storeGetItemFunc = _store.GetGetItemFuncByType(itemType);

                int[] itemIndexes = _itemIndexes[(int)itemType];
                if (itemIndexes == null)
                {
                    return storeGetItemFunc;
                }

                // Map level index to store index
                return (index) => storeGetItemFunc(itemIndexes[index]);
            }
            /// <summary>
            /// With no subset, the count is the store's full count for the type. Otherwise it is
            /// the subset length.
            /// </summary>
            public int GetItemCountByType(ReportBreakdownType itemType)
            {
                int[] itemIndexes = _itemIndexes[(int)itemType];
                if (itemIndexes == null)
                {
                    return _store.GetItemCountByType(itemType);
                }
                return itemIndexes.Length;
            }
            /// <summary>
            /// Returns null when the subset is as long as the store's item list for the type,
            /// treating it as "all items". Only the lengths are compared: with 5 store persons, any
            /// 5-entry array yields null.
            /// </summary>
            public int[] GetItemIndexesRaw(ReportBreakdownType itemType)
            {
                int[] itemIndexes = _itemIndexes[(int)itemType];
                if (itemIndexes != null && itemIndexes.Length == _store.GetItemCountByType(itemType))
                {
                    itemIndexes = null;
                }
                return itemIndexes;
            }

            /// <summary>
            /// Each index-based getter below takes a level-local index and translates it with
            /// GetStoreIndex before reading from the store.
            /// </summary>
            public Group GetGroupByIndex(int groupIndex) => _store.GetGroupByIndex(GetStoreIndex(ReportBreakdownType.Group, groupIndex));
            public DateTime GroupDateFrom => _groupDateFrom;
            public DateTime GroupDateTo => _groupDateTo;

            public ReportMembership[] GetGroupMembersByIndex(int groupIndex) => _store.GetGroupMembersByGroupIndex(GetStoreIndex(ReportBreakdownType.Group, groupIndex));

            /// <summary>
            /// Passing -1 for the id that is not being matched turns that filter off in
            /// CheckForMembership.
            /// </summary>
            public bool CheckForGroupMembershipByPersonId(int groupIndex, int personId, DateTime dateFrom, DateTime dateTo) => StoreLevel.CheckForMembership(GetGroupMembersByIndex(groupIndex), personId, -1, dateFrom, dateTo);
            public bool CheckForGroupMembershipByRoleMembershipId(int groupIndex, int roleMembershipId, DateTime dateFrom, DateTime dateTo) => StoreLevel.CheckForMembership(GetGroupMembersByIndex(groupIndex), -1, roleMembershipId, dateFrom, dateTo);

            public ReportMembership[] GetRoleMembersByRoleIndex(int roleIndex) => _store.RoleMembers[GetStoreIndex(ReportBreakdownType.Role, roleIndex)];

            public RoleMember GetRoleMember(int roleMembershipId) => _store.GetRoleMemberById(roleMembershipId);

            public bool CheckForRoleByPersonId(int roleIndex, int personId, DateTime dateFrom, DateTime dateTo) => StoreLevel.CheckForMembership(GetRoleMembersByRoleIndex(roleIndex), personId, -1, dateFrom, dateTo);
            /// <summary>
            /// Wraps the single role member in a one-element ReportMembership array so the same
            /// person and date overlap test in CheckForMembership applies.
            /// </summary>
            public bool CheckForRoleMembershipByPersonId(int roleMemberIndex, int personId, DateTime dateFrom, DateTime dateTo)
            {
                RoleMember roleMember = GetRoleMembershipByIndex(roleMemberIndex);
                return StoreLevel.CheckForMembership(new ReportMembership[] { new ReportMembership(roleMember.RoleMembershipId, roleMember.PersonId, roleMember.RoleId, roleMember.RegionId, roleMember.DateStartCentral, roleMember.DateEndCentral) }, personId, -1, dateFrom, dateTo);
            }

            /// <summary>
            /// Returns true if any member matches. A negative personId or roleMembershipId matches
            /// any value, and FP.UnknownDate leaves that end of the range open. The date test is
            /// interval overlap: a member running from day 10 to day 20, checked from day 15 with
            /// an open end, passes because 20 &gt;= 15. An empty array returns false.
            /// </summary>
            public static bool CheckForMembership(ReportMembership[] members, int personId, int roleMembershipId, DateTime dateFrom, DateTime dateTo)
            {
                foreach (ReportMembership roleMember in members)
                {
                    if ((personId < 0 || roleMember.PersonId == personId)
                        && (roleMembershipId < 0 || roleMember.RoleMembershipId == roleMembershipId)
                        && (dateFrom == FP.UnknownDate || roleMember.DateEnd >= dateFrom) && (dateTo == FP.UnknownDate || roleMember.DateStart <= dateTo))
                    {
                        return true;
                    }
                }
                return false;
            }

            public ISet<int> GetMatchPlayerIds(int matchIndex) => _store.GetMatchPlayerIds(GetStoreIndex(ReportBreakdownType.Match, matchIndex));

            public Person GetPersonByIndex(int personIndex) => _store.GetPersonByIndex(GetStoreIndex(ReportBreakdownType.Person, personIndex));
            public InjurySummaryData GetPersonInjurySummaryDataByIndex(int personIndex) => _store.GetPersonInjurySummaryDataByIndex(GetStoreIndex(ReportBreakdownType.Person, personIndex));
            public InjuryStatusData GetPersonInjuryStatusDataByIndex(int personIndex) => _store.GetPersonInjuryStatusDataByIndex(GetStoreIndex(ReportBreakdownType.Person, personIndex));

            public DateTime PersonDateFrom => _personDateFrom;
            public DateTime PersonDateTo => _personDateTo;

            /// <summary>
            /// Finds the person in the store, then converts the store index to this level's index.
            /// If the store has no such person, it returns -1.
            /// </summary>
            public int FindPersonIndex(int personId)
            {
                int storePersonIndex = _store.FindPersonIndex(personId);
                if (storePersonIndex >= 0)
                {
                    return GetLocalIndex(ReportBreakdownType.Person, storePersonIndex);
                }
                return -1;
            }
            /// <summary>
            /// Unlike the index getters, this ignores the level subset and reads the person and
            /// injury data straight from the store by store index.
            /// </summary>
            public bool Person_FindInUnderlyingStore(int personId, out Person person, out InjurySummaryData personInjurySummaryData, out InjuryStatusData personInjuryStatusData)
            {
                int storePersonIndex = _store.FindPersonIndex(personId);
                if (storePersonIndex >= 0)
                {
                    person = _store.GetPersonByIndex(storePersonIndex);
                    personInjurySummaryData = _store.GetPersonInjurySummaryDataByIndex(storePersonIndex);
                    personInjuryStatusData = _store.GetPersonInjuryStatusDataByIndex(storePersonIndex);
                    return true;
                }
                person = null;
                personInjurySummaryData = null;
                personInjuryStatusData = null;
                return false;
            }
            /// <summary>
            /// Also reads straight from the store, so a file outside this level's subset is still
            /// found.
            /// </summary>
            public bool StoredFile_FindInUnderlyingStore(int storedFileId, out StoredFile storedFile)
            {
                int storeStoredFileIndex = _store.FindStoredFileIndex(storedFileId);
                if (storeStoredFileIndex >= 0)
                {
                    storedFile = _store.GetStoredFileByIndex(storeStoredFileIndex);
                    return true;
                }
                storedFile = null;
                return false;
            }
            public StoredFile FindThumbnailStoredFileByStoredFileId(int storedFileId) => _store.GetStoredFileFromStoredFileId(storedFileId);

            public Layout GetLayoutByIndex(int layoutIndex) => _store.GetLayoutByIndex(GetStoreIndex(ReportBreakdownType.Layout, layoutIndex));
            public LayoutField[] GetLayoutFieldsByLayoutIndex(int layoutIndex) => _store.GetLayoutFieldsByLayoutIndex(GetStoreIndex(ReportBreakdownType.Layout, layoutIndex));

            /// <summary>
            /// Returns every layout and its fields from the store, not only those in this level.
            /// </summary>
            public void GetAllLayoutsAndFieldsFromUnderlyingStore(out Layout[] layouts, out LayoutField[][] layoutFields) => _store.GetAllLayoutsAndFields(out layouts, out layoutFields);

            public int FindLayoutFieldIndexByLayoutIndexAndFieldName(int layoutIndex, string fieldName) => _store.FindLayoutFieldIndexByLayoutIndexAndFieldName(GetStoreIndex(ReportBreakdownType.Layout, layoutIndex), fieldName);
            public int FindLayoutFieldIndexByLayoutIndexAndFieldId(int layoutIndex, int fieldId) => _store.FindLayoutFieldIndexByLayoutIndexAndFieldId(GetStoreIndex(ReportBreakdownType.Layout, layoutIndex), fieldId);

            public LayoutField GetLayoutFieldByLayoutIndexAndFieldIndex(int layoutIndex, int fieldIndex) => _store.GetLayoutFieldByLayoutIndexAndFieldIndex(GetStoreIndex(ReportBreakdownType.Layout, layoutIndex), fieldIndex);
            public LayoutFieldStoreDetails GetLayoutFieldDetailsByLayoutIndexAndFieldIndex(int layoutIndex, int fieldIndex) => _store.GetLayoutFieldDetailsByLayoutIndexAndFieldIndex(GetStoreIndex(ReportBreakdownType.Layout, layoutIndex), fieldIndex);

            public Assessment GetAssessmentByIndex(int assessmentIndex) => _store.GetAssessmentByIndex(GetStoreIndex(ReportBreakdownType.Assessment, assessmentIndex));
            public IList<AssessmentFieldPersonLite> GetAssessmentFieldPersonsByIndex(int assessmentIndex) => _store.GetAssessmentFieldPersonsByIndex(GetStoreIndex(ReportBreakdownType.Assessment, assessmentIndex));
            public object[] GetAssessmentByIndex_FieldValues(int assessmentIndex) => _store.AssessmentFieldValues[GetStoreIndex(ReportBreakdownType.Assessment, assessmentIndex)];
            /// <summary>
            /// The store holds the assessment's layout as a store index. It is converted back to a
            /// level index, and a negative value, meaning no layout, stays -1.
            /// </summary>
            public int GetAssessmentByIndex_LayoutIndex(int assessmentIndex)
            {
                int storeLayoutIndex = _store.Assessment_LayoutIndexes[GetStoreIndex(ReportBreakdownType.Assessment, assessmentIndex)];
                if (storeLayoutIndex >= 0)
                {
                    return GetLocalIndex(ReportBreakdownType.Layout, storeLayoutIndex);
                }
                return -1;
            }

            public MedicalEvent GetMedicalEventByIndex(int medicalEventIndex) => _store.GetMedicalEventByIndex(GetStoreIndex(ReportBreakdownType.MedicalEvent, medicalEventIndex));
            public InjuryStatusData GetMedicalEventInjuryStatusDataByIndex(int medicalEventIndex) => _store.GetMedicalEventInjuryStatusDataByIndex(GetStoreIndex(ReportBreakdownType.MedicalEvent, medicalEventIndex));
            /// <summary>
            /// Same conversion as GetAssessmentByIndex_LayoutIndex, for a medical event's layout.
            /// </summary>
            public int GetMedicalEventByIndex_LayoutIndex(int medicalEventIndex)
            {
                int storeLayoutIndex = _store.MedicalEvent_LayoutIndexes[GetStoreIndex(ReportBreakdownType.MedicalEvent, medicalEventIndex)];
                if (storeLayoutIndex >= 0)
                {
                    return GetLocalIndex(ReportBreakdownType.Layout, storeLayoutIndex);
                }
                return -1;
            }
            public Consultation GetConsultationByIndex(int consultationIndex) => _store.GetConsultationByIndex(GetStoreIndex(ReportBreakdownType.Consultation, consultationIndex));
            public MedicalEventField[] GetMedicalEventFieldsByIndex(int medicalEventIndex) => _store.GetMedicalEventFields(GetStoreIndex(ReportBreakdownType.MedicalEvent, medicalEventIndex));
            /// <summary>
            /// A negative fieldIndex returns null without reading the store.
            /// </summary>
            public MedicalEventField GetMedicalEventFieldsByMedicalEventIndexFieldIndex(int medicalEventIndex, int fieldIndex) => fieldIndex >= 0 ? _store.GetMedicalEventFields(GetStoreIndex(ReportBreakdownType.MedicalEvent, medicalEventIndex), fieldIndex) : null;
            public ConsultationField[] GetConsultationFieldsByIndex(int consultationIndex) => _store.GetConsultationFields(GetStoreIndex(ReportBreakdownType.Consultation, consultationIndex));
            public ConsultationField GetConsultationFieldByConsultationIndexFieldIndex(int consultationIndex, int fieldIndex) => fieldIndex >= 0 ? _store.GetConsultationFields(GetStoreIndex(ReportBreakdownType.Consultation, consultationIndex), fieldIndex) : null;
            /// <summary>
            /// Consultation_MedicalEventIndexes holds store indexes, so the event is read directly
            /// from the store. A negative entry means the consultation has no linked event.
            /// </summary>
            public MedicalEvent GetConsultationByIndex_MedicalEvent(int consultationIndex)
            {
                int index = _store.Consultation_MedicalEventIndexes[GetStoreIndex(ReportBreakdownType.Consultation, consultationIndex)];
                return index < 0 ? null : _store.GetMedicalEventByIndex(index);
            }
            /// <summary>
            /// Only the consultation index is translated. The layout field index is used as given,
            /// and the returned value is whatever the store's table holds.
            /// </summary>
            public int GetMedicalEventFieldIndexByConsultationIndexLayoutFieldIndex(int consultationIndex, int layoutFieldIndex) => _store.ConsultationLayoutField_MedicalEventFieldIndexes[GetStoreIndex(ReportBreakdownType.Consultation, consultationIndex)][layoutFieldIndex];
            /// <summary>
            /// Returns the raw store-side medical event index without GetLocalIndex, unlike the
            /// layout index getters.
            /// </summary>
            public int GetMedicalEventIndexByConsultationIndex(int consultationIndex) => _store.Consultation_MedicalEventIndexes[GetStoreIndex(ReportBreakdownType.Consultation, consultationIndex)];
            /// <summary>
            /// Same conversion as GetAssessmentByIndex_LayoutIndex, for a consultation's layout.
            /// </summary>
            public int GetConsultationByIndex_LayoutIndex(int consultationIndex)
            {
                int storeLayoutIndex = _store.Consultation_LayoutIndexes[GetStoreIndex(ReportBreakdownType.Consultation, consultationIndex)];
                if (storeLayoutIndex >= 0)
                {
                    return GetLocalIndex(ReportBreakdownType.Layout, storeLayoutIndex);
                }
                return -1;
            }

            /// <summary>
            /// Translates the level's audit index to a store index and returns that audit.
            /// </summary>
            public Audit GetAuditByIndex(int auditIndex) => _store.GetAuditByIndex(GetStoreIndex(ReportBreakdownType.Audit, auditIndex));
        }
    }
}
