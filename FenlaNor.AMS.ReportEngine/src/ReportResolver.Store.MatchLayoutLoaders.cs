/*
 * Loads matches and layouts into the resolver's store. Each loader asks the data source for the
 * entities that fit an optional condition, appends those whose id is not yet in the store's id
 * map, and returns store indexes filtered by whatever part of the condition the source could not
 * apply. Appending matches starts a detail pass that grows the per-match arrays alongside
 * _matches, gathers the referenced ids not yet cached, and loads seasons, series, venues, clubs,
 * pools, rounds, code types, officials and game-analysis persons. Appending layouts likewise grows
 * the per-layout arrays, works out access flags and per-field details, and loads the entity lists
 * those fields resolve against. The per-match and per-layout arrays are indexed like _matches and
 * _layouts, so an append has to resize them together.
 */
using System;
using System.Collections.Generic;

using DalneTor.Core;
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
            /// Loads the matches with the given ids (null: not restricted by id) of the given series
            /// (null: not restricted by series) that the data source returns for the condition,
            /// appends those not cached yet together with what the match resolver reads for them
            /// (players, summaries, season, series, pool, round, venue, teams, codes, officials and
            /// game-analysis persons), and returns the store indexes of the loaded matches that pass
            /// the person and series restrictions and the condition.
            /// </summary>
            public int[] LoadMatchesFromDataSource(IReportResolverDataSource dataSource, int[] matchIds, int[] restrictToPersonIndexes, int[] restrictToSeriesIndexes, ReportBreakdownConditionParsed condition, EnvironmentNameTable environmentNameTable, bool loadMatchPlayers, bool loadClubImages, bool loadSeriesImages, bool loadStatsSummaryCricket, bool loadSummarySecs, bool loadPersonProfileData)
            {
                // Series restrictions arrive as store indexes, but the data source filters by id,
                // so each index is mapped to its cached series' id. A null restriction stays null
                // and leaves the load unrestricted by series.
                int[] seriesIds = null;
                if (restrictToSeriesIndexes != null)
                {
                    seriesIds = new int[restrictToSeriesIndexes.Length];
                    for (int i = 0; i < restrictToSeriesIndexes.Length; i++)
                    {
                        seriesIds[i] = GetSeriesByIndex(restrictToSeriesIndexes[i]).SeriesId;
                    }
                }

                bool anyConditionApplied;
                bool conditionFullyApplied;
                MatchFieldIndex[] fields = null;
                // Along with the matches, the data source reports whether it applied any of the
                // condition and whether it applied all of it; the second flag decides below
                // whether the condition is checked again.
                Match[] entities = dataSource.LoadMatches(fields, matchIds, seriesIds, condition, environmentNameTable, out anyConditionApplied, out conditionFullyApplied);

                // Taken before the append, so the matches from baseIndex on are exactly those this
                // call adds, which is the range the detail pass works on.
                int baseIndex = _matches.Length;
                int[] result = new int[entities.Length];
                if (entities.Length > 0)
                {
                    int j = baseIndex;
                    // The array is grown for the worst case, where every returned match is new,
                    // and trimmed afterwards to the slots filled. Example: 10 cached and 4
                    // returned, 1 of them already cached, gives a size of 14 and then 13.
                    Array.Resize(ref _matches, j + entities.Length);
                    for (int i = 0; i < entities.Length; ++i)
                    {
                        int index;
                        // A match already in the store keeps its cached copy and index.
                        if (!_matchIdToIndex.TryGetValue(entities[i].MatchId, out index))
                        {
                            _matches[j] = entities[i];
                            index = j;
                            ++j;
                            _matchIdToIndex.Add(entities[i].MatchId, index);
                        }
                        // result gets one entry per returned match, cached or new, so it can hold
                        // indexes below baseIndex.
                        result[i] = index;
                    }
                    Array.Resize(ref _matches, j);
                }

                // Details are loaded only when something was appended; a load that returns only
                // cached matches uses the details already stored.
                if (_matches.Length > baseIndex)
                {
                    LoadMatchDetailsFromDataSource(dataSource, baseIndex, environmentNameTable, loadMatchPlayers, loadClubImages, loadSeriesImages, loadStatsSummaryCricket, loadSummarySecs, loadPersonProfileData);
                }

                // The loaded matches are filtered as cached ones are; a condition the data source
                // applied in full is not evaluated again.
                return LoadMatchesFromExisting(restrictToPersonIndexes, restrictToSeriesIndexes, conditionFullyApplied ? null : condition, result);
            }

            /// <summary>
            /// Fills the per-match arrays for the matches appended from firstNewIndex on, and loads
            /// the entities they refer to that are not in the store yet.
            /// </summary>
            private void LoadMatchDetailsFromDataSource(IReportResolverDataSource dataSource, int firstNewIndex, EnvironmentNameTable environmentNameTable, bool loadMatchPlayers, bool loadClubImages, bool loadSeriesImages, bool loadStatsSummaryCricket, bool loadSummarySecs, bool loadPersonProfileData)
            {
                int count = _matches.Length;
                // The per-match arrays grow to the length of _matches, so index i in each of them
                // belongs to _matches[i]; existing entries keep their values.
                Array.Resize(ref _matchPlayerIds, count);
                Array.Resize(ref _matchStatsSummaryCricket, count);
                Array.Resize(ref _matchSummarySecs, count);

                // One slot per new match. Example: firstNewIndex 10 and count 13 give three ids,
                // at positions 0 to 2.
                int[] newMatchIds = new int[count - firstNewIndex];
                // Each set gathers referenced ids that the store does not have yet, so an id
                // shared by several new matches is requested once.
                HashSet<int> seasonIds = new HashSet<int>();
                HashSet<int> seriesIds = new HashSet<int>();
                HashSet<int> venueIds = new HashSet<int>();
                HashSet<int> clubIds = new HashSet<int>();
                HashSet<int> officialIds = new HashSet<int>();
                HashSet<int> gaPersonIds = new HashSet<int>();
                List<Pool> poolKeys = new List<Pool>();
                List<Round> roundKeys = new List<Round>();
                for (int i = firstNewIndex; i < count; i++)
                {
                    Match match = _matches[i];
                    newMatchIds[i - firstNewIndex] = match.MatchId;
                    // Matches without loaded players or summaries share the static empty ones.
                    _matchPlayerIds[i] = _matchPlayerIdsEmpty;
                    _matchStatsSummaryCricket[i] = _matchStatsSummaryCricketEmpty;
                    _matchSummarySecs[i] = _matchSummarySecsEmpty;

                    // Invalid ids and ids already in the matching id map are skipped; both team
                    // slots feed the same club set.
                    AddMissingId(seasonIds, match.SeasonId, _seasonIdToIndex);
                    AddMissingId(seriesIds, match.SeriesId, _seriesIdToIndex);
                    AddMissingId(venueIds, match.VenueId, _venueIdToIndex);
                    AddMissingId(clubIds, match.GetTeamId(0), _clubIdToIndex);
                    AddMissingId(clubIds, match.GetTeamId(1), _clubIdToIndex);
                    // A match can name several officials and game-analysis persons; each one goes
                    // through the same missing-id check.
                    foreach (int officialId in match.GetAllOfficialIds())
                    {
                        AddMissingId(officialIds, officialId, _officialIdToIndex);
                    }
                    foreach (int gaPersonId in match.GetAllGAPersonIds())
                    {
                        AddMissingId(gaPersonIds, gaPersonId, _gaPersonIdToIndex);
                    }
                    // Pools are keyed by season, series and pool, and rounds by those three plus
                    // round, so the same pool id under another series is a separate entry. These
                    // lists keep repeats; the repeats are dropped when the loaded rows are
                    // appended.
                    if (IsValidId(match.PoolId) && !_poolKeyToIndex.ContainsKey(Tuple.Create(match.SeasonId, match.SeriesId, match.PoolId)))
                    {
                        poolKeys.Add(new Pool() { SeasonId = match.SeasonId, SeriesId = match.SeriesId, PoolId = match.PoolId });
                    }
                    if (IsValidId(match.RoundId) && !_roundKeyToIndex.ContainsKey(Tuple.Create(match.SeasonId, match.SeriesId, match.PoolId, match.RoundId)))
                    {
                        roundKeys.Add(new Round() { SeasonId = match.SeasonId, SeriesId = match.SeriesId, PoolId = match.PoolId, RoundId = match.RoundId });
                    }
                }

                if (loadMatchPlayers)
                {
                    // Players are requested for the new match ids only, with just the match and
                    // player fields.
                    MatchPlayer[] matchPlayers = dataSource.LoadMatchPlayers(new MatchPlayerFieldIndex[] { MatchPlayerFieldIndex.fldMatch, MatchPlayerFieldIndex.fldPlayer }, newMatchIds);
                    foreach (MatchPlayer matchPlayer in matchPlayers)
                    {
                        int matchIndex;
                        // Rows for matches outside the new range are ignored, so sets already
                        // built for cached matches are never changed.
                        if (_matchIdToIndex.TryGetValue(matchPlayer.MatchId, out matchIndex) && matchIndex >= firstNewIndex)
                        {
                            // This compares references with the shared empty set: a match gets its
                            // own set before its first add, so the shared instance is never
                            // written to. Repeated player ids collapse in the set.
                            if (_matchPlayerIds[matchIndex] == _matchPlayerIdsEmpty)
                            {
                                _matchPlayerIds[matchIndex] = new HashSet<int>();
                            }
                            _matchPlayerIds[matchIndex].Add(matchPlayer.PlayerId);
                        }
                    }
                }

                // Only the batting and bowling rows and the possession seconds are read by the
                // match resolver.
                if (loadStatsSummaryCricket)
                {
                    StatsSummaryCricket[] summaries = dataSource.LoadStatsSummaryCrickets(null, newMatchIds, new StatsSummaryCricketType[] { StatsSummaryCricketType.Batting, StatsSummaryCricketType.Bowling });
                    foreach (StatsSummaryCricket summary in summaries)
                    {
                        int matchIndex;
                        if (_matchIdToIndex.TryGetValue(summary.MatchId, out matchIndex) && matchIndex >= firstNewIndex)
                        {
                            // As with players, the shared empty list is replaced with a new list
                            // before adding, and only new matches are filled.
                            if (_matchStatsSummaryCricket[matchIndex] == _matchStatsSummaryCricketEmpty)
                            {
                                _matchStatsSummaryCricket[matchIndex] = new List<StatsSummaryCricket>();
                            }
                            _matchStatsSummaryCricket[matchIndex].Add(summary);
                        }
                    }
                }
                if (loadSummarySecs)
                {
                    // Possession is the only seconds-summary type requested; its rows are attached
                    // to the new matches in the same way.
                    SummarySecs[] summaries = dataSource.LoadSummarySecs(null, newMatchIds, new SummarySecsType[] { SummarySecsType.Possession });
                    foreach (SummarySecs summary in summaries)
                    {
                        int matchIndex;
                        if (_matchIdToIndex.TryGetValue(summary.MatchId, out matchIndex) && matchIndex >= firstNewIndex)
                        {
                            if (_matchSummarySecs[matchIndex] == _matchSummarySecsEmpty)
                            {
                                _matchSummarySecs[matchIndex] = new List<SummarySecs>();
                            }
                            _matchSummarySecs[matchIndex].Add(summary);
                        }
                    }
                }

                // Each related list is loaded only when at least one id is missing, and only for
                // the missing ids, so loading the same matches again does not request them a
                // second time.
                if (seasonIds.Count > 0)
                {
                    LoadSeasonsFromDataSourceById(dataSource, ToArray(seasonIds));
                }
                if (seriesIds.Count > 0)
                {
                    LoadSeriesFromDataSourceById(dataSource, ToArray(seriesIds), loadSeriesImages);
                }
                if (venueIds.Count > 0)
                {
                    LoadVenuesFromDataSourceById(dataSource, ToArray(venueIds));
                }
                if (clubIds.Count > 0)
                {
                    // The club loader returns at once if an earlier load fetched all clubs;
                    // otherwise it appends these ids and, when asked, loads their images.
                    LoadClubsFromDataSourceById(dataSource, ToArray(clubIds), loadClubImages);
                }

                if (poolKeys.Count > 0)
                {
                    // Pools are requested by full key. The array grows by the number returned and
                    // is trimmed after keys already present, including repeats within this batch,
                    // are skipped.
                    Pool[] pools = dataSource.LoadPools(null, poolKeys.ToArray());
                    int j = _pools.Length;
                    Array.Resize(ref _pools, j + pools.Length);
                    foreach (Pool pool in pools)
                    {
                        var key = Tuple.Create(pool.SeasonId, pool.SeriesId, pool.PoolId);
                        if (!_poolKeyToIndex.ContainsKey(key))
                        {
                            _pools[j] = pool;
                            _poolKeyToIndex.Add(key, j);
                            j++;
                        }
                    }
                    Array.Resize(ref _pools, j);
                }
                if (roundKeys.Count > 0)
                {
                    // Rounds follow the same grow, skip and trim steps under their four-part key.
                    Round[] rounds = dataSource.LoadRounds(null, roundKeys.ToArray());
                    int j = _rounds.Length;
                    Array.Resize(ref _rounds, j + rounds.Length);
                    foreach (Round round in rounds)
                    {
                        var key = Tuple.Create(round.SeasonId, round.SeriesId, round.PoolId, round.RoundId);
                        if (!_roundKeyToIndex.ContainsKey(key))
                        {
                            _rounds[j] = round;
                            _roundKeyToIndex.Add(key, j);
                            j++;
                        }
                    }
                    Array.Resize(ref _rounds, j);
                }

                // The match resolver reads the match length and ball type codes.
                List<int> gaCodeTypeIds = new List<int>();
                foreach (int gaCodeTypeId in new int[] { (int)GACodeTypeKnownId.Cricket_MatchLength, (int)GACodeTypeKnownId.BallType })
                {
                    // Only code types not fetched before are requested; _gaCodeTypeIds lists the
                    // types already held.
                    if (Array.IndexOf(_gaCodeTypeIds, gaCodeTypeId) < 0)
                    {
                        gaCodeTypeIds.Add(gaCodeTypeId);
                    }
                }
                if (gaCodeTypeIds.Count > 0)
                {
                    // All codes for the missing types come back in one call and are split by
                    // CodeTypeId below.
                    GACode[] gaCodes = dataSource.LoadGACodes(null, gaCodeTypeIds.ToArray());
                    int j = _gaCodeTypeIds.Length;
                    // _gaCodeTypeIds and _gaCodes are parallel: slot j holds a type id and the
                    // dictionary of that type's codes keyed by code id.
                    Array.Resize(ref _gaCodeTypeIds, j + gaCodeTypeIds.Count);
                    Array.Resize(ref _gaCodes, j + gaCodeTypeIds.Count);
                    foreach (int gaCodeTypeId in gaCodeTypeIds)
                    {
                        // A type with no codes still gets its (empty) dictionary, so it is not
                        // requested again.
                        _gaCodeTypeIds[j] = gaCodeTypeId;
                        _gaCodes[j] = new Dictionary<int, GACode>();
                        // Every returned code is checked once per requested type; if a code id
                        // repeats within a type, the last one seen is kept.
                        foreach (GACode gaCode in gaCodes)
                        {
                            if (gaCode.CodeTypeId == gaCodeTypeId)
                            {
                                _gaCodes[j][gaCode.CodeId] = gaCode;
                            }
                        }
                        j++;
                    }
                }

                // Officials and game-analysis persons are linked to the AMS persons whose
                // GameAnalysisOfficialId / GameAnalysisPersonId name them.
                if (officialIds.Count > 0)
                {
                    // Persons are loaded first so that each official can be linked to its person
                    // index.
                    Dictionary<int, int> personIndexes = LoadPersonIndexesByGameAnalysisId(dataSource, "GameAnalysisOfficialId", officialIds, environmentNameTable, loadPersonProfileData, person => person.GameAnalysisOfficialId);
                    Official[] officials = dataSource.LoadOfficials(null, ToArray(officialIds));
                    int j = _officials.Length;
                    Array.Resize(ref _officials, j + officials.Length);
                    // _officials and _officialPersonIndexes grow and are trimmed together, so they
                    // stay parallel.
                    Array.Resize(ref _officialPersonIndexes, j + officials.Length);
                    foreach (Official official in officials)
                    {
                        if (!_officialIdToIndex.ContainsKey(official.OfficialId))
                        {
                            int personIndex;
                            _officials[j] = official;
                            // -1 marks an official that no loaded person names.
                            _officialPersonIndexes[j] = personIndexes.TryGetValue(official.OfficialId, out personIndex) ? personIndex : -1;
                            _officialIdToIndex.Add(official.OfficialId, j);
                            j++;
                        }
                    }
                    Array.Resize(ref _officials, j);
                    Array.Resize(ref _officialPersonIndexes, j);
                }
                if (gaPersonIds.Count > 0)
                {
                    // Same steps as for officials, keyed by the persons' GameAnalysisPersonId.
                    Dictionary<int, int> personIndexes = LoadPersonIndexesByGameAnalysisId(dataSource, "GameAnalysisPersonId", gaPersonIds, environmentNameTable, loadPersonProfileData, person => person.GameAnalysisPersonId);
                    GAPerson[] gaPersons = dataSource.LoadGAPersons(null, ToArray(gaPersonIds));
                    int j = _gaPersons.Length;
                    Array.Resize(ref _gaPersons, j + gaPersons.Length);
                    Array.Resize(ref _gaPersonPersonIndexes, j + gaPersons.Length);
                    foreach (GAPerson gaPerson in gaPersons)
                    {
                        if (!_gaPersonIdToIndex.ContainsKey(gaPerson.GAPersonId))
                        {
                            int personIndex;
                            _gaPersons[j] = gaPerson;
                            _gaPersonPersonIndexes[j] = personIndexes.TryGetValue(gaPerson.GAPersonId, out personIndex) ? personIndex : -1;
                            _gaPersonIdToIndex.Add(gaPerson.GAPersonId, j);
                            j++;
                        }
                    }
                    Array.Resize(ref _gaPersons, j);
                    Array.Resize(ref _gaPersonPersonIndexes, j);
                }
            }

            /// <summary>
            /// Loads the persons whose game-analysis id field (fieldName) holds one of the ids, and
            /// maps each id to the store index of its person.
            /// </summary>
            private Dictionary<int, int> LoadPersonIndexesByGameAnalysisId(IReportResolverDataSource dataSource, string fieldName, HashSet<int> ids, EnvironmentNameTable environmentNameTable, bool loadPersonProfileData, Func<Person, int> getGameAnalysisId)
            {
                // The ids become a condition on fieldName, which is then parsed, so the usual
                // person loader does the lookup with its own appending and filtering.
                ReportBreakdownConditionParsed personCondition = ParseIdCondition(BuildIdCondition(ReportBreakdownType.Person, fieldName, ToArray(ids)), environmentNameTable);
                // Profile data is the only option passed through here; the four other load options
                // are passed as false.
                int[] personIndexes = LoadPersonsFromDataSource(dataSource, personCondition, environmentNameTable, false, false, false, false, loadPersonProfileData);
                Dictionary<int, int> result = new Dictionary<int, int>();
                foreach (int personIndex in personIndexes)
                {
                    // If two persons carry the same game-analysis id, the one that comes later in
                    // personIndexes wins.
                    result[getGameAnalysisId(_persons[personIndex])] = personIndex;
                }
                return result;
            }

            /// <summary>
            /// Loads the layouts that the data source returns for the condition, appends those not
            /// cached yet with their fields, the user's access to them and what their fields refer
            /// to (code types, benchmark sets and the entity lists the field resolvers read), and
            /// returns the store indexes of the loaded layouts that pass the condition.
            /// </summary>
            public int[] LoadLayoutsFromDataSource(IReportResolverDataSource dataSource, ReportBreakdownConditionParsed condition, EnvironmentNameTable environmentNameTable, bool loadClubImages, bool loadSeriesImages)
            {
                // As with persons, a full earlier load lets every later condition be answered from
                // memory.
                if (_allLayoutsLoaded)
                {
                    // No data source call is made; the cached layouts are filtered by the
                    // condition.
                    return LoadLayoutsFromExisting(condition, null);
                }

                bool anyConditionApplied;
                bool conditionFullyApplied;
                Layout[] entities = dataSource.LoadLayouts(condition, environmentNameTable, out anyConditionApplied, out conditionFullyApplied);

                // Taken before the append, as for matches, so only layouts from this index on get
                // their details loaded.
                int baseIndex = _layouts.Length;
                int[] result = new int[entities.Length];
                if (entities.Length > 0)
                {
                    // Same grow, skip and trim steps as for matches, keyed by LayoutId; result
                    // keeps one index per returned layout.
                    int j = baseIndex;
                    Array.Resize(ref _layouts, j + entities.Length);
                    for (int i = 0; i < entities.Length; ++i)
                    {
                        int index;
                        if (!_layoutIdToIndex.TryGetValue(entities[i].LayoutId, out index))
                        {
                            _layouts[j] = entities[i];
                            index = j;
                            ++j;
                            _layoutIdToIndex.Add(entities[i].LayoutId, index);
                        }
                        result[i] = index;
                    }
                    Array.Resize(ref _layouts, j);
                }

                if (_layouts.Length > baseIndex)
                {
                    LoadLayoutDetailsFromDataSource(dataSource, baseIndex, environmentNameTable, loadClubImages, loadSeriesImages);
                }

                // If the source applied none of the condition, it returned every layout, so later
                // calls can be answered from memory. The code only gets here while the flag is
                // false.
                _allLayoutsLoaded = !anyConditionApplied;
                return FilterLoadedIndexes(ReportBreakdownType.Layout, result, condition, conditionFullyApplied);
            }

            /// <summary>
            /// Fills the per-layout arrays for the layouts appended from firstNewIndex on. The
            /// access flags come from the user's layout permission (none: no access), and a field
            /// is readable unless the user's field permission is None or Invisible.
            /// </summary>
            private void LoadLayoutDetailsFromDataSource(IReportResolverDataSource dataSource, int firstNewIndex, EnvironmentNameTable environmentNameTable, bool loadClubImages, bool loadSeriesImages)
            {
                int count = _layouts.Length;
                int[] layoutIds = new int[count - firstNewIndex];
                for (int i = firstNewIndex; i < count; i++)
                {
                    layoutIds[i - firstNewIndex] = _layouts[i].LayoutId;
                }

                // Fields and field permissions come back as one array per requested layout and are
                // read by position i - firstNewIndex, so their order follows layoutIds. Layout
                // permissions come back as one flat array and are matched by LayoutId.
                LayoutField[][] layoutFields = dataSource.LoadLayoutFields(null, layoutIds);
                LayoutPermission[] layoutPermissions = dataSource.LoadLayoutPermissions(null, layoutIds);
                LayoutFieldRolePermission[][] fieldPermissions = dataSource.LoadLayoutFieldRolePermissions(null, layoutIds);

                // These arrays grow alongside _layouts, so index i belongs to _layouts[i].
                Array.Resize(ref _layoutAccessFlags, count);
                Array.Resize(ref _layoutFields, count);
                Array.Resize(ref _layoutFieldNameToFieldIndex, count);
                Array.Resize(ref _layoutFieldIdToFieldIndex, count);
                Array.Resize(ref _layoutFieldDetails, count);

                LayoutFieldStoreFlags usedEntities = LayoutFieldStoreFlags.None;
                HashSet<int> codeTypeIds = new HashSet<int>();
                HashSet<int> benchmarkSetIds = new HashSet<int>();
                for (int i = firstNewIndex; i < count; i++)
                {
                    int layoutId = _layouts[i].LayoutId;

                    ReportLayoutAccessFlags accessFlags = ReportLayoutAccessFlags.None;
                    // Every permission row for the layout is checked and the flags are ORed, so
                    // two rows grant the union of their rights. Null rows are skipped, and a
                    // layout with no row keeps None.
                    foreach (LayoutPermission permission in layoutPermissions)
                    {
                        if (permission != null && permission.LayoutId == layoutId)
                        {
                            if (permission.CanViewGroupsMyRegion) accessFlags |= ReportLayoutAccessFlags.CanViewGroupsMyRegion;
                            if (permission.CanViewGroupsOtherRegions) accessFlags |= ReportLayoutAccessFlags.CanViewGroupsOtherRegions;
                            if (permission.CanViewIfCreatedByMe) accessFlags |= ReportLayoutAccessFlags.CanViewIfCreatedByMe;
                            if (permission.CanViewIfAboutMe) accessFlags |= ReportLayoutAccessFlags.CanViewIfAboutMe;
                            if (permission.Existence) accessFlags |= ReportLayoutAccessFlags.Existence;
                        }
                    }
                    _layoutAccessFlags[i] = accessFlags;

                    // Maps each field id to its level; when a field has several rows, the last one
                    // wins.
                    Dictionary<int, LayoutFieldRolePermissionLevel> fieldLevels = new Dictionary<int, LayoutFieldRolePermissionLevel>();
                    foreach (LayoutFieldRolePermission fieldPermission in fieldPermissions[i - firstNewIndex])
                    {
                        fieldLevels[fieldPermission.LayoutFieldId] = fieldPermission.PermissionLevel;
                    }

                    LayoutField[] fields = layoutFields[i - firstNewIndex];
                    // details is parallel to fields, and each field gets a new detail at the same
                    // position.
                    LayoutFieldStoreDetails[] details = new LayoutFieldStoreDetails[fields.Length];
                    for (int f = 0; f < fields.Length; f++)
                    {
                        LayoutField field = fields[f];
                        LayoutFieldStoreDetails detail = new LayoutFieldStoreDetails();

                        LayoutFieldRolePermissionLevel level;
                        // A field with no permission row counts as readable. Example: level
                        // Invisible leaves AccessAllowed unset, while any other level, or no row
                        // at all, sets it.
                        if (!fieldLevels.TryGetValue(field.FieldId, out level) || (level != LayoutFieldRolePermissionLevel.None && level != LayoutFieldRolePermissionLevel.Invisible))
                        {
                            detail.Flags = LayoutFieldStoreFlags.AccessAllowed;
                        }

                        // Only controls that hold entity references get entity flags and code type
                        // ids.
                        if (LayoutField.ControlTypeUsesEntities(field.ControlType))
                        {
                            // Picker controls imply their entity type, as for the binding items.
                            EntityType entityType;
                            switch (field.ControlType)
                            {
                                case FPControlType.MatchPicker:
                                    entityType = EntityType.GameAnalysisMatch;
                                    break;
                                case FPControlType.PersonPicker:
                                    entityType = EntityType.Person;
                                    break;
                                case FPControlType.FilePicker:
                                    entityType = EntityType.StoredFile;
                                    break;
                                default:
                                    entityType = field.EntityType;
                                    break;
                            }
                            // For code type fields, the field's EntityId is the code type id; it
                            // is collected so that the type's codes get loaded.
                            if (entityType == EntityType.CodeType)
                            {
                                detail.CodeTypeId = field.EntityId;
                                codeTypeIds.Add(field.EntityId);
                            }
                            // ORed so that AccessAllowed is kept; usedEntities collects the flags
                            // of every new field across all new layouts.
                            detail.Flags |= GetLayoutFieldEntityFlags(entityType);
                            usedEntities |= detail.Flags;
                        }

                        if (IsValidId(field.BenchmarkSetId))
                        {
                            benchmarkSetIds.Add(field.BenchmarkSetId);
                        }
                        details[f] = detail;
                    }

                    _layoutFields[i] = fields;
                    _layoutFieldDetails[i] = details;
                }

                // Code types and benchmark sets are loaded before the index pass below, because
                // that pass looks up benchmark sets in the store.
                if (codeTypeIds.Count > 0)
                {
                    LoadAllCodeTypes(codeTypeIds);
                }
                if (benchmarkSetIds.Count > 0)
                {
                    LoadBenchmarksFromDb(ToArray(benchmarkSetIds));
                }
                // Second pass: each field with a valid benchmark set id gets that set's store
                // index, which exists only after the load above.
                for (int i = firstNewIndex; i < count; i++)
                {
                    for (int f = 0; f < _layoutFields[i].Length; f++)
                    {
                        if (IsValidId(_layoutFields[i][f].BenchmarkSetId))
                        {
                            _layoutFieldDetails[i][f].BenchmarkSetIndex = FindBenchmarkSetIndex(_layoutFields[i][f].BenchmarkSetId);
                        }
                    }
                }

                // Field values are ids; the lists they are resolved against are loaded in full.
                if ((usedEntities & LayoutFieldStoreFlags.UsesTournaments) != 0)
                    LoadAllTournamentsFromDataSource(dataSource, environmentNameTable);
                if ((usedEntities & LayoutFieldStoreFlags.UsesTournamentTypes) != 0)
                    LoadAllTournamentTypesFromDataSource(dataSource, environmentNameTable);
                if ((usedEntities & LayoutFieldStoreFlags.UsesInjuryCodes) != 0)
                    LoadInjuryCodes(dataSource);
                if ((usedEntities & LayoutFieldStoreFlags.UsesRegions) != 0)
                    LoadAllRegions(dataSource);
                // A null id list asks for an unrestricted load, which marks clubs (and players,
                // below) as complete, so later calls return early.
                if ((usedEntities & LayoutFieldStoreFlags.UsesClubs) != 0)
                    LoadClubsFromDataSourceById(dataSource, null, loadClubImages);
                if ((usedEntities & LayoutFieldStoreFlags.UsesPlayers) != 0)
                    LoadPlayersFromDataSourceById(dataSource, null);
                if ((usedEntities & LayoutFieldStoreFlags.UsesSeasons) != 0)
                    LoadSeasonsFromDataSourceById(dataSource, null);
                if ((usedEntities & LayoutFieldStoreFlags.UsesSeries) != 0)
                    LoadSeriesFromDataSourceById(dataSource, null, loadSeriesImages);
                if ((usedEntities & LayoutFieldStoreFlags.UsesGroupEntities) != 0)
                    LoadAllGroups(dataSource);
            }

            /// <summary>
            /// The store flag telling which entity list a field value of the given entity type is
            /// resolved against.
            /// </summary>
            private static LayoutFieldStoreFlags GetLayoutFieldEntityFlags(EntityType entityType)
            {
                // Group, Camp and ConsultationGroup share one flag; any type not listed gives None
                // and adds no entity load.
                switch (entityType)
                {
                    case EntityType.Tournament: return LayoutFieldStoreFlags.UsesTournaments;
                    case EntityType.TournamentType: return LayoutFieldStoreFlags.UsesTournamentTypes;
                    case EntityType.InjuryCode: return LayoutFieldStoreFlags.UsesInjuryCodes;
                    case EntityType.Region: return LayoutFieldStoreFlags.UsesRegions;
                    case EntityType.GameAnalysisMatch: return LayoutFieldStoreFlags.UsesMatches;
                    case EntityType.GameAnalysisClub: return LayoutFieldStoreFlags.UsesClubs;
                    case EntityType.GameAnalysisPlayer: return LayoutFieldStoreFlags.UsesPlayers;
                    case EntityType.GameAnalysisSeason: return LayoutFieldStoreFlags.UsesSeasons;
                    case EntityType.GameAnalysisSeries: return LayoutFieldStoreFlags.UsesSeries;
                    case EntityType.StoredFile: return LayoutFieldStoreFlags.UsesStoredFiles;
                    case EntityType.Consultant: return LayoutFieldStoreFlags.UsesConsultants;
                    case EntityType.Person: return LayoutFieldStoreFlags.UsesPersonEntities;
                    case EntityType.Group:
                    case EntityType.Camp:
                    case EntityType.ConsultationGroup: return LayoutFieldStoreFlags.UsesGroupEntities;
                    case EntityType.MedicalEvent: return LayoutFieldStoreFlags.UsesMedicalEventEntities;
                    default: return LayoutFieldStoreFlags.None;
                }
            }

            /// <summary>
            /// Ids of zero or below, and 28, refer to nothing.
            /// </summary>
            private static bool IsValidId(int id)
            {
                return id > 0 && id != FP.UnknownId;
            }

            /// <summary>
            /// Adds the id only if it is valid and not loaded yet; the set drops repeats.
            /// </summary>
            private static void AddMissingId(HashSet<int> ids, int id, Dictionary<int, int> loadedIdToIndex)
            {
                if (IsValidId(id) && !loadedIdToIndex.ContainsKey(id))
                {
                    ids.Add(id);
                }
            }

            /// <summary>
            /// Copies the ids in the collection's enumeration order, and for a HashSet that order
            /// is not defined.
            /// </summary>
            private static int[] ToArray(ICollection<int> ids)
            {
                int[] result = new int[ids.Count];
                ids.CopyTo(result, 0);
                return result;
            }
        }
    }
}
