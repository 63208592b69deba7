/*
 * Loads groups and persons from a report data source into the store's growing arrays, merging new
 * items by id and keeping parallel arrays such as members and injury data aligned with them. It
 * also answers index queries over loaded persons, layouts, stored files, benchmark sets and
 * assessments. Each load returns store indexes in the order the source reported the items, so a
 * caller can feed them into the next breakdown step. The data source is asked to apply the
 * condition first. When it applied none or only part, the condition is checked again here through
 * a StoreLevelNameTable bound to this store. The _allGroupsLoaded and _allPersonsLoaded flags are
 * set when the source filtered nothing, and they switch later calls to in-memory filtering.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DalneTor.Core;
using DalneTor.GameAnalysis.EventRef;
using DalneTor.GameAnalysis.Metadata;
using DalneTor.Metadata;
using FenlaNor.AMS.Expressions;
using FenlaNor.AMS.Layouts;
using FenlaNor.AMS.Metadata;
using MetadataLayout = FenlaNor.AMS.Metadata.Layout;
using FenlaNor.AMS.Reporting;

namespace FenlaNor.AMS.ReportEngine {
    public sealed partial class ReportResolver : IReportResolver {
        private sealed partial class Store {
            // ======================================================================
            // Load groups
            // ======================================================================

            /// <summary>
            /// Retrieve the specified groups, and adds them to the collection of loaded groups
            /// Returns the new indexes that were added, in the ORIGINAL order reported by the data source.
            /// Designed so that the indexes returned can be used as the next problem for a breakdown.
            /// </summary>
            public int[] LoadGroupsFromDataSource(IReportResolverDataSource dataSource, ReportBreakdownConditionParsed condition, ReportEnvironment environment, EnvironmentNameTable environmentNameTable, bool loadGroupImages, bool loadInjuryStatusDataByGroup, bool loadPersonPortraits, bool loadInjurySummaryDataByPerson, bool loadPersonProfileData) {
                // Once a load ran with no condition applied by the source, every group is already
                // in memory. The source is then skipped and the condition is matched against the
                // existing groups instead.
                if (_allGroupsLoaded) {
                    return LoadGroupsFromExisting(condition, null);
                }

                // oldCount marks where this call's new groups begin; every dependency step below
                // works only on indexes from oldCount upward.
                int oldCount = _groups.Length;
                // The two out flags say whether the source filtered by the condition at all, and
                // whether it filtered by all of it. Both decide below whether the condition must
                // be checked again here and whether the store now holds every group.
                Group[] loadGroups = dataSource.LoadGroups(condition, environment, environmentNameTable, out var loadAnyConditionApplied, out var loadConditionFullyApplied);
                int[] loadIndexes = new int[loadGroups.Length];
                int mergeIndex = 0;
                if (loadGroups.Length > 0) {
                    if (oldCount == 0) {
                        // First load
                        _groupIdToIndex_LoadOnDemand = null;
                        // On the first load the source array becomes the store's array and the id
                        // map is dropped, so it is rebuilt from the full array when a later load
                        // has to merge; the returned indexes are simply 0 to n-1.
                        _groups = loadGroups;
                        for (int loadIndex = 0; loadIndex < loadGroups.Length; ++loadIndex) {
                            loadIndexes[mergeIndex++] = loadIndex;
                        }
                    } else {
                        // Check for duplicates, and only load them if we have to
                        if (_groupIdToIndex_LoadOnDemand == null) {
                            // The id map is built lazily from the groups already held, only once a
                            // second load actually needs to merge.
                            _groupIdToIndex_LoadOnDemand = LoadGroupIdToIndex(_groups);
                        }
                        // Grows to the worst case where every loaded group is new, then trims to
                        // the real count after the loop. Example: holding ids 10 and 20, loading
                        // 20 and 30 grows to 4 slots, finds 20 at index 1, appends 30 at index 2,
                        // returns {1, 2} and trims _groups to 3.
                        Array.Resize(ref _groups, oldCount + loadGroups.Length);
                        int insertIndex = oldCount;
                        for (int loadIndex = 0; loadIndex < loadGroups.Length; ++loadIndex) {
                            int groupId = loadGroups[loadIndex].GroupId;
                            // Each new id goes into the map at once, so a group repeated within
                            // the same batch reuses its first slot instead of being appended
                            // twice.
                            if (!_groupIdToIndex_LoadOnDemand.TryGetValue(groupId, out var index)) {
                                _groups[insertIndex] = loadGroups[loadIndex];
                                index = insertIndex++;
                                _groupIdToIndex_LoadOnDemand.Add(groupId, index);
                            }
                            // Known and new groups alike get an entry, so the result keeps the
                            // source's order and length even when nothing new was stored.
                            loadIndexes[mergeIndex++] = index;
                        }
                        Array.Resize(ref _groups, insertIndex);
                    }
                }

                // Load needed dependencies (assumes groups only refer to persons and stored files and have no other dependencies,
                // and that are can throw away any groups that inadvertently load additional times)
                if (_groups.Length > oldCount) {
                    // Load group members
                    Array.Resize(ref _groupMembers, _groups.Length);
                    // Only groups appended by this call are sent to the source for members; groups
                    // already in the store keep their member lists.
                    int[] groupIds = new int[_groups.Length - oldCount];
                    for (int i = oldCount; i < _groups.Length; ++i) {
                        groupIds[i - oldCount] = _groups[i].GroupId;
                    }
                    // _groupMembers is parallel to _groups, and the source's result is copied into
                    // the slots from oldCount on. The source must return one member list per
                    // requested id in the same order, because Array.Copy throws if it returns
                    // fewer.
                    Array.Copy(dataSource.LoadGroupMembers(groupIds, environment.GroupMembershipRoleIds, environment.DateFrom, environment.DateTo), 0, _groupMembers, oldCount, groupIds.Length);

                    // Load persons
                    var loadPersonIds = new HashSet<int>();
                    // Member persons are fetched only when injury status by group is wanted;
                    // otherwise only creator and modifier persons are requested.
                    if (loadInjuryStatusDataByGroup) {
                        for (int i = oldCount; i < _groups.Length; ++i) {
                            foreach (var membership in _groupMembers[i]) {
                                // The set test keeps a person from being requested twice, and
                                // FindPersonIndex skips persons the store already holds.
                                if (!loadPersonIds.Contains(membership.PersonId) && FindPersonIndex(membership.PersonId) < 0)
                                    loadPersonIds.Add(membership.PersonId);
                            }
                        }
                    }
                    for (int i = oldCount; i < _groups.Length; ++i) {
                        var group = _groups[i];
                        // Creator and modifier ids are collected for every new group whatever the
                        // flags, so those persons can be resolved when the group is reported.
                        if (!loadPersonIds.Contains(group.CreatorId) && FindPersonIndex(group.CreatorId) < 0) loadPersonIds.Add(group.CreatorId);
                        if (!loadPersonIds.Contains(group.ModifiedById) && FindPersonIndex(group.ModifiedById) < 0) loadPersonIds.Add(group.ModifiedById);
                    }
                    // All missing persons are fetched in one call driven by an id condition rather
                    // than one call per person.
                    if (loadPersonIds.Count > 0) {
                        var personCondition = BuildPersonIdCondition(loadPersonIds, environmentNameTable);
                        // Injury status by person is requested exactly when injury status by group
                        // was, and skill-field entities are not followed for these persons.
                        LoadPersonsFromDataSource(dataSource, personCondition, environmentNameTable, loadPersonPortraits, loadInjurySummaryDataByPerson, loadInjuryStatusDataByGroup, false, loadPersonProfileData);
                    }

                    // Load group images (if desired)
                    if (loadGroupImages) {
                        for (int i = oldCount; i < _groups.Length; ++i) {
                            int storedFileId = _groups[i].Image;
                            // FP.UnknownId marks a group with no image; any other image id is
                            // added to _referencedStoredFileIds.
                            if (storedFileId != FP.UnknownId) {
                                _referencedStoredFileIds.Add(storedFileId);
                            }
                        }
                    }
                }

                // Apply condition (in case we load anything but just some items only)
                if (condition == null || loadConditionFullyApplied) {
                    // With no condition, or one the source fully applied, every returned index
                    // already matches. The store counts as fully loaded only if the source
                    // filtered nothing, because only then did the load return every group.
                    _allGroupsLoaded = !loadAnyConditionApplied;
                    return loadIndexes;
                }
                // Trims the index array to the number of entries actually written before it is
                // used for matching.
                Array.Resize(ref loadIndexes, mergeIndex);
                // The name table is bound to loadIndexes, so ItemIndex below is a position in that
                // array rather than a store index; the store index at that position is what gets
                // collected.
                var loadNameTable = StoreLevelNameTable.CreateForStore(ReportBreakdownType.Group, this, loadIndexes, StoreLevelNameTableCacheMode.WithinItem);
                int[] resultIndexes = new int[mergeIndex];
                var resultCount = 0;
                for (int i = 0; i < mergeIndex; ++i) {
                    int index = loadIndexes[i];
                    loadNameTable.ItemIndex = i;
                    // Groups the source returned that fail the parsed condition stay in the store;
                    // they are only left out of this result.
                    if (condition.IsMatch(loadNameTable)) {
                        resultIndexes[resultCount++] = index;
                    }
                }
                Array.Resize(ref resultIndexes, resultCount);
                // Same flag rule as the fully applied branch: a partly filtered load still marks
                // everything loaded if the source reported applying no condition.
                _allGroupsLoaded = !loadAnyConditionApplied;
                return resultIndexes;
            }

            // ======================================================================
            // Group querying/indexing
            // ======================================================================

            private static Dictionary<int, int> LoadGroupIdToIndex(Group[] groups) {
                // Sized to the array length up front. Dictionary.Add throws on a repeated GroupId,
                // so the array must hold each id only once.
                var retval = new Dictionary<int, int>(groups.Length);
                for (int i = 0; i < groups.Length; ++i) {
                    retval.Add(groups[i].GroupId, i);
                }
                return retval;
            }

            /// <summary>
            /// Given a breakdown type and a list of ids, create a condition that matches any of those ids
            /// </summary>
            private static ReportBreakdownCondition BuildIdCondition(ReportBreakdownType fieldType, string fieldName, IList<int> ids) {
                // Ids are formatted with the invariant culture so the string values do not depend
                // on the current thread's culture settings.
                var values = new string[ids.Count];
                for (int i = 0; i < ids.Count; ++i) {
                    values[i] = ids[i].ToString(CultureInfo.InvariantCulture);
                }
                return ReportBreakdownCondition.CreateFromValues(ReportBreakdownConditionType.Equals, fieldType, fieldName, values);
            }

            private static ReportBreakdownConditionParsed ParseIdCondition(ReportBreakdownCondition condition, EnvironmentNameTable environmentNameTable) {
                // Parses the id condition with only the environment name table; the two other
                // inputs are passed as null.
                return ReportBreakdownConditionParsed.CreateFromCondition(condition, null, null, environmentNameTable);
            }

            // ======================================================================
            // Person loading/querying/indexing
            // ======================================================================

            /// <summary>
            /// Returns person indexes from the collection of loaded persons that match the condition,
            /// in the order the persons appear in memory
            /// </summary>
            public int[] LoadPersonsFromExisting(ReportBreakdownConditionParsed condition, int[] restrictToPersonIndexes) {
                int[] retval;
                // With no condition a fresh array is returned even when restricting, so a caller
                // can change the result without touching its own restriction array.
                if (condition == null) {
                    // Return all indexes
                    if (restrictToPersonIndexes == null) {
                        retval = new int[_persons.Length];
                        for (var i = 0; i < _persons.Length; ++i) retval[i] = i;
                    } else {
                        retval = new int[restrictToPersonIndexes.Length];
                        Array.Copy(restrictToPersonIndexes, retval, restrictToPersonIndexes.Length);
                    }
                } else {
                    var resultCount = 0;
                    // Id-only conditions are answered from the id map without evaluating the
                    // condition per person, and ids not loaded are skipped. In this branch the
                    // result follows the order of condition.Ids.
                    if (condition.IdType == ReportBreakdownType.Person) {
                        // Conditions only on ids
                        var restrictSet = restrictToPersonIndexes == null ? null : new HashSet<int>(restrictToPersonIndexes);
                        var ids = condition.Ids;
                        // Sized to the id count, the most that can match; the resize after the
                        // branch trims it.
                        int[] indexes = new int[ids.Length];
                        for (int i = 0; i < ids.Length; ++i) {
                            int index = FindPersonIndex(ids[i]);
                            if (index >= 0) {
                                if (restrictSet == null || restrictSet.Contains(index)) {
                                    indexes[resultCount] = index;
                                    ++resultCount;
                                }
                            }
                        }
                        retval = indexes;
                    } else {
                        // Conditions on anything
                        var nameTable = StoreLevelNameTable.CreateForStore(ReportBreakdownType.Person, this, null, StoreLevelNameTableCacheMode.WithinItem);
                        int max_index = restrictToPersonIndexes == null ? _persons.Length : restrictToPersonIndexes.Length;
                        int[] indexes = null;
                        for (int i = 0; i < max_index; ++i) {
                            int index = restrictToPersonIndexes == null ? i : restrictToPersonIndexes[i];
                            nameTable.ItemIndex = index;
                            if (condition.IsMatch(nameTable)) {
                                if (indexes == null) {
                                    // The buffer is created on the first match and doubles when
                                    // full. Example: with 100 candidates it starts at 16 and grows
                                    // to 32, 64 and then 128 as matches arrive; it stays null if
                                    // nothing matches.
                                    indexes = new int[Math.Min(16, max_index)];
                                } else if (indexes.Length <= resultCount) {
                                    Array.Resize(ref indexes, resultCount * 2);
                                }
                                indexes[resultCount] = index;
                                ++resultCount;
                            }
                        }
                        retval = indexes;
                    }
                    // Array.Resize on a null array creates a new one, so no matches yields an
                    // empty array rather than null; otherwise it trims to resultCount.
                    Array.Resize(ref retval, resultCount);
                }
                return retval;
            }

            /// <summary>
            /// Wraps the ids in a person key condition and parses it, giving the form that
            /// LoadPersonsFromDataSource and the data source accept.
            /// </summary>
            public static ReportBreakdownConditionParsed BuildPersonIdCondition(ICollection<int> personIds, EnvironmentNameTable environmentNameTable) {
                return ParseIdCondition(ReportBreakdown.CreateKeyCondition(ReportBreakdownType.Person, personIds), environmentNameTable);
            }

            /// <summary>
            /// <para>
            /// Retrieve the specified persons, and adds them to the collection of loaded persons
            /// Returns the new indexes that were added, in the ORIGINAL order reported by the data source.
            /// Designed so that the indexes returned can be used as the next problem for a breakdown.
            /// </para>
            /// <para>
            /// This is a wrapper around LoadPersonsFromDataSource(dataSource, condition, environmentNameTable, loadPersonPortraits, loadInjurySummaryDataByPerson, loadInjuryStatusDataByPerson, loadPersonEntitiesFromSkillFields, loadPersons, anyConditionApplied, conditionFullyApplied)
            /// </para>
            /// </summary>
            public int[] LoadPersonsFromDataSource(IReportResolverDataSource dataSource, ReportBreakdownConditionParsed condition, EnvironmentNameTable environmentNameTable, bool loadPersonPortraits, bool loadInjurySummaryDataByPerson, bool loadInjuryStatusDataByPerson, bool loadPersonEntitiesFromSkillFields, bool loadPersonProfileData) {
                // Same shortcut as for groups: once every person is loaded, the condition is
                // applied in memory and the source is not called.
                if (_allPersonsLoaded) {
                    return LoadPersonsFromExisting(condition, null);
                }
                // Only the profile flag reaches the source query; the other flags drive the
                // dependency loading in the merging overload.
                Person[] loadPersons = dataSource.LoadPersons(condition, environmentNameTable, out var anyConditionApplied, out var conditionFullyApplied, loadPersonProfileData);
                // The overload below merges the fetched array into the store, loads dependencies
                // and applies any part of the condition the source left out.
                return LoadPersonsFromDataSource(dataSource, condition, environmentNameTable, loadPersonPortraits, loadInjurySummaryDataByPerson, loadInjuryStatusDataByPerson, loadPersonEntitiesFromSkillFields, loadPersons, anyConditionApplied, conditionFullyApplied);
            }

            public int[] LoadPersonsFromDataSource(IReportResolverDataSource dataSource, ReportBreakdownConditionParsed condition, EnvironmentNameTable environmentNameTable, bool loadPersonPortraits, bool loadInjurySummaryDataByPerson, bool loadInjuryStatusDataByPerson, bool loadPersonEntitiesFromSkillFields, Person[] loadPersons, bool anyConditionApplied, bool conditionFullyApplied)
            {
                int loadCount = loadPersons.Length;
                int[] loadIndexes = new int[loadCount];
                int mergeIndex = 0;
                if (loadCount > 0) {
                    int oldCount = _persons.Length;
                    // _persons grows to fit every loaded person and is trimmed after the loop.
                    // Example: holding id 7 at index 0 and loading ids 5, 7, 5 puts 5 at index 1,
                    // gives loadIndexes {1, 0, 1} and trims _persons to length 2.
                    Array.Resize(ref _persons, oldCount + loadCount);
                    int insertIndex = oldCount;
                    for (int loadIndex = 0; loadIndex < loadCount; ++loadIndex) {
                        Person person = loadPersons[loadIndex];
                        int personId = person.PersonId;
                        // _personIdToIndex is updated as each person is inserted, so a repeat
                        // within the same batch finds the slot just written.
                        int personIndex = FindPersonIndex(personId);
                        if (personIndex < 0) {
                            _persons[insertIndex] = person;
                            personIndex = insertIndex;
                            ++insertIndex;
                            _personIdToIndex.Add(personId, personIndex);
                        }
                        loadIndexes[mergeIndex++] = personIndex;
                    }
                    Array.Resize(ref _persons, insertIndex);
                    if (_persons.Length > oldCount) {
                        // Both injury arrays are kept parallel to _persons; their new slots start
                        // at the default value until they are filled below.
                        Array.Resize(ref _personInjurySummaryData, _persons.Length);
                        Array.Resize(ref _personInjuryStatusData, _persons.Length);
                        // LoadInjuryCodes runs first so InjuryCodes holds the codes handed to the
                        // source; its values are copied into an array for the call.
                        if (loadInjurySummaryDataByPerson) {
                            LoadInjuryCodes(dataSource);
                            int loadedCount = _persons.Length - oldCount;
                            int[] personIds = new int[loadedCount];
                            for (int i = 0; i < loadedCount; ++i) personIds[i] = _persons[oldCount + i].PersonId;
                            // As with group members, the source must return one entry per
                            // requested id in order; entries land at oldCount onward.
                            Array.Copy(dataSource.LoadInjurySummaryDataByPerson(personIds, _environment.SiteParameters, new List<InjuryCode>(InjuryCodes.Values).ToArray()), 0, _personInjurySummaryData, oldCount, loadedCount);
                        }
                        if (loadInjuryStatusDataByPerson) {
                            LoadInjuryCodes(dataSource);
                            int loadedCount = _persons.Length - oldCount;
                            int[] personIds = new int[loadedCount];
                            for (int i = 0; i < loadedCount; ++i) personIds[i] = _persons[oldCount + i].PersonId;
                            Array.Copy(dataSource.LoadInjuryStatusDataByPerson(personIds, _environment.SiteParameters, new List<InjuryCode>(InjuryCodes.Values).ToArray()), 0, _personInjuryStatusData, oldCount, loadedCount);
                        } else {
                            // When status data is not requested, each new person gets an
                            // InjuryStatusData built from just its id, so every new status slot
                            // holds an object. Summary data has no such fallback and unrequested
                            // slots keep their default.
                            for (int i = oldCount; i < _persons.Length; ++i) {
                                _personInjuryStatusData[i] = new InjuryStatusData(_persons[i].PersonId);
                            }
                        }

                        // Load entities referenced from person skill fields
                        if (loadPersonEntitiesFromSkillFields) {
                            int[] entityPersonSkillIndexes = null;
                            int entityPersonSkillCount = 0;
                            Sport sport = _environment.Sport;
                            if (sport != null) {
                                // The index buffer is sized by the active skill count, and the
                                // scan covers skill indexes 0 through 49.
                                int skillCount = sport.GetActiveSkillCount();
                                if (skillCount > 0) {
                                    entityPersonSkillIndexes = new int[skillCount];
                                    // A skill qualifies only if it is active, its control type
                                    // uses entities and its entity type is Person.
                                    for (int i = 0; i < 50; ++i) {
                                        if (sport.GetIsActiveByIndex(i) && LayoutField.ControlTypeUsesEntities(sport.GetSkillControlTypeByIndex(i))) {
                                            if (sport.GetEntityTypeByIndex(i) == EntityType.Person) {
                                                entityPersonSkillIndexes[entityPersonSkillCount++] = i;
                                            }
                                        }
                                    }
                                }
                            }
                            if (entityPersonSkillCount > 0) {
                                Array.Resize(ref entityPersonSkillIndexes, entityPersonSkillCount);
                                var newPersonIds = new HashSet<int>();
                                // For each new person, every qualifying skill value is read as a
                                // person id.
                                for (int i = oldCount; i < _persons.Length; ++i) {
                                    for (int j = 0; j < entityPersonSkillCount; ++j) {
                                        int entityId = _persons[i].GetSkillCodeValueIdByIndex(entityPersonSkillIndexes[j]);
                                        // Unknown ids, ids already collected in this pass and
                                        // persons already loaded are skipped.
                                        if (entityId != FP.UnknownId && !newPersonIds.Contains(entityId) && FindPersonIndex(entityId) < 0) {
                                            newPersonIds.Add(entityId);
                                        }
                                    }
                                }
                                if (newPersonIds.Count > 0) {
                                    // Persons referenced by skill fields are loaded as a single
                                    // batch through LoadPersonEntities.
                                    LoadPersonEntities(dataSource, newPersonIds);
                                }
                            }
                        }

                        // Load portraits (if desired)
                        if (loadPersonPortraits) {
                            for (int i = oldCount; i < _persons.Length; ++i) {
                                // Both the portrait and the square portrait file ids are
                                // considered, and unknown ids are skipped.
                                var portraitFileIds = new[] { _persons[i].PortraitFileId, _persons[i].PortraitSquareFileId };
                                foreach (var storedFileId in portraitFileIds) {
                                    if (storedFileId != FP.UnknownId) {
                                        _referencedStoredFileIds.Add(storedFileId);
                                    }
                                }
                            }
                        }
                    }
                }

                // Apply condition (in case we load anything but just some items only)
                if (condition == null || conditionFullyApplied) {
                    // Same completion rule as groups: the flag is set only when the source applied
                    // no condition.
                    _allPersonsLoaded = !anyConditionApplied;
                    return loadIndexes;
                }
                Array.Resize(ref loadIndexes, mergeIndex);
                HashSet<int> idSet = null;
                StoreLevelNameTable nameTable = null;
                // Id conditions are checked by set membership on PersonId, with no name table.
                // Other conditions use a table bound to loadIndexes, so ItemIndex is a position in
                // that array.
                if (condition.IdType == ReportBreakdownType.Person) {
                    idSet = new HashSet<int>(condition.Ids);
                } else {
                    nameTable = StoreLevelNameTable.CreateForStore(ReportBreakdownType.Person, this, loadIndexes, StoreLevelNameTableCacheMode.WithinItem);
                }
                int[] resultIndexes = new int[mergeIndex];
                var resultCount = 0;
                for (int i = 0; i < mergeIndex; ++i) {
                    int index = loadIndexes[i];
                    bool match;
                    if (idSet == null) {
                        nameTable.ItemIndex = i;
                        match = condition.IsMatch(nameTable);
                    } else {
                        // PersonId is read from the stored person at the store index, which covers
                        // persons that were already loaded before this call.
                        match = idSet.Contains(_persons[index].PersonId);
                    }
                    if (match) {
                        resultIndexes[resultCount++] = index;
                    }
                }
                Array.Resize(ref resultIndexes, resultCount);
                // Persons kept in the store but failing the condition are only left out of the
                // returned indexes.
                _allPersonsLoaded = !anyConditionApplied;
                return resultIndexes;
            }

            // ======================================================================
            // Stored file querying/(on-demand) indexing
            // ======================================================================

            public int FindStoredFileIndex(int storedFileId) {
                int personIndex = 0;
                // The stored-file id map is built from _storedFiles on the first lookup and reused
                // afterwards. The local named personIndex holds a stored-file index.
                if (_storedFileIdToIndex_LoadOnDemand == null)
                    _storedFileIdToIndex_LoadOnDemand = LoadStoredFileIdToIndex(_storedFiles);
                if (_storedFileIdToIndex_LoadOnDemand.TryGetValue(storedFileId, out personIndex))
                    return personIndex;
                return -1;
            }

            // ======================================================================
            // Person querying/(on-demand) indexing
            // ======================================================================

            public int FindPersonIndex(int personId) {
                // _personIdToIndex is filled as persons are loaded, so no lazy build is needed; -1
                // means the person is not loaded.
                int personIndex = 0;
                if (_personIdToIndex.TryGetValue(personId, out personIndex))
                    return personIndex;
                return -1;
            }

            // ======================================================================
            // Layout querying/(on-demand) indexing
            // ======================================================================

            public int[] LoadLayoutsFromExisting(ReportBreakdownConditionParsed condition, int[] restrictToLayoutIndexes) {
                int[] retval;
                if (condition == null) {
                    // Return all indexes
                    if (restrictToLayoutIndexes == null) {
                        retval = new int[_layouts.Length];
                        for (var i = 0; i < _layouts.Length; ++i) retval[i] = i;
                    } else {
                        retval = new int[restrictToLayoutIndexes.Length];
                        Array.Copy(restrictToLayoutIndexes, retval, restrictToLayoutIndexes.Length);
                    }
                } else {
                    var resultCount = 0;
                    // Id-only conditions map each id through the layout map; unknown ids are
                    // skipped, and the result follows the order of condition.Ids.
                    if (condition.IdType == ReportBreakdownType.Layout) {
                        // Conditions only on ids
                        var ids = condition.Ids;
                        int[] indexes = new int[ids.Length];
                        for (int i = 0; i < ids.Length; ++i) {
                            int index = FindLayoutIndex(ids[i]);
                            if (index >= 0) {
                                // The restriction is checked with a linear Array.IndexOf per id,
                                // with no set built as in the person version.
                                if (restrictToLayoutIndexes == null || Array.IndexOf(restrictToLayoutIndexes, index) >= 0) {
                                    indexes[resultCount] = index;
                                    ++resultCount;
                                }
                            }
                        }
                        retval = indexes;
                    } else {
                        // Conditions on anything
                        var nameTable = StoreLevelNameTable.CreateForStore(ReportBreakdownType.Layout, this, null, StoreLevelNameTableCacheMode.WithinItem);
                        int max_index = restrictToLayoutIndexes == null ? _layouts.Length : restrictToLayoutIndexes.Length;
                        int[] indexes = null;
                        for (int i = 0; i < max_index; ++i) {
                            int index = restrictToLayoutIndexes == null ? i : restrictToLayoutIndexes[i];
                            nameTable.ItemIndex = index;
                            if (condition.IsMatch(nameTable)) {
                                if (indexes == null) {
                                    // The buffer starts at 16 slots whatever the candidate count
                                    // and doubles when full.
                                    indexes = new int[16];
                                } else if (indexes.Length <= resultCount) {
                                    Array.Resize(ref indexes, resultCount * 2);
                                }
                                indexes[resultCount] = index;
                                ++resultCount;
                            }
                        }
                        retval = indexes;
                    }
                    // Trims to the match count, and gives an empty array when indexes is still
                    // null.
                    Array.Resize(ref retval, resultCount);
                }
                return retval;
            }

            /// <summary>
            /// Same key-condition building as for persons, keyed on layout ids.
            /// </summary>
            private static ReportBreakdownConditionParsed BuildLayoutIdCondition(ICollection<int> layoutIds, EnvironmentNameTable environmentNameTable) {
                return ParseIdCondition(ReportBreakdown.CreateKeyCondition(ReportBreakdownType.Layout, layoutIds), environmentNameTable);
            }

            /// <summary>
            /// Returns -1 for a layout id that is not loaded.
            /// </summary>
            private int FindLayoutIndex(int layoutId) {
                if (_layoutIdToIndex.TryGetValue(layoutId, out var index))
                    return index;
                return -1;
            }

            // ======================================================================
            // GameMetadata querying/(on-demand) indexing
            // ======================================================================

            /// <summary>
            /// Based on the set of layout fields and how their referenced entities may have changed, update the member lists.
            /// </summary>
            private void UpdateEntityIdsReferencedByLayoutField(LayoutFieldStoreFlags layoutFieldFlags, int entityId, HashSet<int> newPersonIds, HashSet<int> newStoredFileIds, HashSet<int> newMatchIds) {
                // Each flag is tested on its own, so one entity id may be collected as a person, a
                // stored file and a match at once if the field carries several flags. Person ids
                // skip those already collected or already loaded.
                if ((layoutFieldFlags & LayoutFieldStoreFlags.UsesPersonEntities) == LayoutFieldStoreFlags.UsesPersonEntities && entityId != FP.UnknownId && !newPersonIds.Contains(entityId) && FindPersonIndex(entityId) < 0) {
                    newPersonIds.Add(entityId);
                }
                // Stored file ids are checked against the ids already referenced, not against
                // newStoredFileIds; HashSet.Add ignores a repeat anyway.
                if ((layoutFieldFlags & LayoutFieldStoreFlags.UsesStoredFiles) == LayoutFieldStoreFlags.UsesStoredFiles && entityId != FP.UnknownId && !_referencedStoredFileIds.Contains(entityId)) {
                    newStoredFileIds.Add(entityId);
                }
                // Match ids must also be positive and not already present in _matchIdToIndex.
                if ((layoutFieldFlags & LayoutFieldStoreFlags.UsesMatches) == LayoutFieldStoreFlags.UsesMatches && entityId > 0 && entityId != FP.UnknownId && !newMatchIds.Contains(entityId) && !_matchIdToIndex.ContainsKey(entityId)) {
                    newMatchIds.Add(entityId);
                }
            }

            // ======================================================================
            // Benchmarks
            // ======================================================================

            private void LoadBenchmarksFromDb(int[] benchmarkSetIds) {
                // Ids repeated in the input and sets already held are dropped before the source is
                // asked. Example: {3, 3, 7} with set 7 loaded gives {3}.
                var newBenchmarkSetIds = new int[benchmarkSetIds.Length];
                int count = 0;
                foreach (var id in benchmarkSetIds) {
                    // The repeat check looks only at the first count entries, the ones accepted so
                    // far.
                    if (Array.IndexOf(newBenchmarkSetIds, id, 0, count) < 0 && FindBenchmarkSetIndex(id) < 0) {
                        newBenchmarkSetIds[count] = id;
                        ++count;
                    }
                }
                if (count > 0) {
                    Array.Resize(ref newBenchmarkSetIds, count);
                    int oldCount = BenchmarkSets.Length;
                    // Grows to hold every requested set and is trimmed after null results are
                    // skipped, so a set the source cannot return leaves no gap.
                    Array.Resize(ref BenchmarkSets, oldCount + count);
                    int currentLength = oldCount;
                    // Sets are loaded through the _dataSource field in one call for all new ids.
                    var newBenchmarkSets = _dataSource.LoadBenchmarkSets(newBenchmarkSetIds);
                    foreach (var benchmarkSet in newBenchmarkSets) {
                        if (benchmarkSet == null)
                            continue;
                        BenchmarkSets[currentLength] = benchmarkSet;
                        currentLength++;
                    }
                    Array.Resize(ref BenchmarkSets, currentLength);
                }
            }

            /// <summary>
            /// Searches the whole array of loaded sets and returns -1 if none has the id.
            /// </summary>
            public int FindBenchmarkSetIndex(int benchmarkSetId) {
                return FindBenchmarkSetIndex(benchmarkSetId, 0, BenchmarkSets.Length);
            }

            /// <summary>
            /// The baseIndex and count arguments let a search cover only part of BenchmarkSets.
            /// </summary>
            private int FindBenchmarkSetIndex(int benchmarkSetId, int baseIndex, int count) {
                for (int i = baseIndex; i < baseIndex + count; ++i) {
                    // A set is an array of benchmarks identified by its first element's
                    // BenchmarkSetId, so each stored set must hold at least one benchmark; the
                    // search is linear.
                    if (BenchmarkSets[i][0].BenchmarkSetId == benchmarkSetId) {
                        return i;
                    }
                }
                return -1;
            }

            private int FindBenchmarkIndex(int benchmarkSetIndex, int benchmarkId) {
                // Linear search within one set; -1 means that set holds no benchmark with this id.
                for (int i = 0; i < BenchmarkSets[benchmarkSetIndex].Length; ++i) {
                    if (BenchmarkSets[benchmarkSetIndex][i].BenchmarkId == benchmarkId) {
                        return i;
                    }
                }
                return -1;
            }

            /// <summary>
            /// Returns assessment indexes from the collection of loaded assessments that match the condition,
            /// in the order the items appear in memory
            /// </summary>
            public int[] LoadAssessmentsFromExisting(ReportResolverAssessmentPersonJoinField[] personJoinFieldIds, int[] restrictToPersonIndexes, int[] restrictToLayoutIndexes, ReportBreakdownConditionParsed condition, int[] restrictToAssessmentIndexes) {
                // Passes the store's assessment arrays and the lazy id map by ref, so a map built
                // inside is kept in _assessmentIdToIndex_LoadOnDemand for later calls.
                return LoadAssessmentsFromExisting(personJoinFieldIds, restrictToPersonIndexes, restrictToLayoutIndexes, condition, restrictToAssessmentIndexes, ReportBreakdownType.Assessment, _assessments, ref _assessmentIdToIndex_LoadOnDemand, _assessmentFieldPersons, Assessment_LayoutIndexes);
            }

            private int[] LoadAssessmentsFromExisting(ReportResolverAssessmentPersonJoinField[] personJoinFieldIds, int[] restrictToPersonIndexes, int[] restrictToLayoutIndexes, ReportBreakdownConditionParsed condition, int[] restrictToAssessmentIndexes, ReportBreakdownType breakdownType, Assessment[] assessments, ref Dictionary<int, int> assessmentIdToIndex_LoadOnDemand, AssessmentFieldPersonLite[][] assessmentFieldPersons, int[] assessment_LayoutIndexes) {
                // Only the Assessment breakdown type is accepted; any other throws before any work
                // is done.
                if (breakdownType != ReportBreakdownType.Assessment) {
                    throw new ArgumentOutOfRangeException(nameof(breakdownType), "Unexpected breakdown type = " + breakdownType.ToString());
                }
                // Determine the set of fields to use to restrict participating persons
                int[] personJoinFields = null;
                HashSet<int> restrictPersonIds = null;
                // The person restriction applies only when both restricting person indexes and
                // join fields are given.
                if (restrictToPersonIndexes != null && personJoinFieldIds != null && personJoinFieldIds.Length > 0) {
                    personJoinFields = new int[personJoinFieldIds.Length];
                    // Person maps to -2, which means searching the assessment's field-person list.
                    // Creator and Modifier map to 5 and 6, read through RecordData.GetInt32. If
                    // any join field is none of these, the flag turns false and the whole person
                    // restriction is dropped.
                    bool anyFixedFields = true;
                    for (int i = 0; i < personJoinFieldIds.Length; ++i) {
                        switch (personJoinFieldIds[i]) {
                            case ReportResolverAssessmentPersonJoinField.Person:
                                personJoinFields[i] = -2;
                                break;
                            case ReportResolverAssessmentPersonJoinField.Creator:
                                personJoinFields[i] = 5;
                                break;
                            case ReportResolverAssessmentPersonJoinField.Modifier:
                                personJoinFields[i] = 6;
                                break;
                            default:
                                anyFixedFields = false;
                                break;
                        }
                    }
                    // With the restriction dropped, personJoinFields returns to null and
                    // restrictPersonIds stays null, so every assessment passes the person test.
                    if (anyFixedFields) {
                        restrictPersonIds = new HashSet<int>();
                        for (int i = 0; i < restrictToPersonIndexes.Length; ++i) {
                            // Person indexes become ids because assessments refer to persons by
                            // id.
                            restrictPersonIds.Add(GetPersonByIndex(restrictToPersonIndexes[i]).PersonId);
                        }
                    } else {
                        personJoinFields = null;
                    }
                }
                // On-demand: Convert condition to ints (using _assessmentIndexByAssessmentId)
                int[] conditionAssessmentIndexes = null;
                StoreLevelNameTable conditionNameTable = null;
                if (condition != null) {
                    // Id conditions that carry ids are turned into assessment indexes through the
                    // lazily built map.
                    if (condition.IdType == breakdownType && condition.Ids.Length > 0) {
                        if (assessmentIdToIndex_LoadOnDemand == null) {
                            assessmentIdToIndex_LoadOnDemand = LoadAssessmentIdToIndex(assessments);
                        }
                        conditionAssessmentIndexes = new int[condition.Ids.Length];
                        int count = 0;
                        foreach (var id in condition.Ids) {
                            // TryGetValue writes into the next free slot. On a miss count does not
                            // advance, so the slot is overwritten by the next hit or cut off by
                            // the resize. Example: ids {4, 9, 12} with 9 unknown gives two
                            // indexes.
                            if (assessmentIdToIndex_LoadOnDemand.TryGetValue(id, out conditionAssessmentIndexes[count])) {
                                ++count;
                            }
                        }
                        if (count > 0) {
                            Array.Resize(ref conditionAssessmentIndexes, count);
                        } else {
                            // If no id resolves, the array returns to null and the name-table path
                            // below evaluates the condition per assessment.
                            conditionAssessmentIndexes = null;
                        }
                    }
                    // A name table is needed only when the condition could not be reduced to
                    // indexes.
                    if (conditionAssessmentIndexes == null) {
                        conditionNameTable = StoreLevelNameTable.CreateForStore(breakdownType, this, null, StoreLevelNameTableCacheMode.WithinItem);
                    }
                }
                // Determine the performance of each restricting field and condition
                restrictToAssessmentIndexes = CombineIndexArrays(restrictToAssessmentIndexes, conditionAssessmentIndexes);
                // A null combined array means no restriction, so the scan then covers every
                // assessment.
                int restrictCount;
                if (restrictToAssessmentIndexes == null) {
                    restrictCount = assessments.Length;
                } else {
                    restrictCount = restrictToAssessmentIndexes.Length;
                }
                // The dynamic index is used only for scans of more than 200 candidates that still
                // need per-item evaluation. One Indexes instance is kept across calls, and a
                // non-null result replaces the candidate list and its count.
                if (_enableDynamicIndexes && conditionNameTable != null && restrictCount > 200) {
                    if (_assessmentIndexes_LoadOnDemand == null) {
                        _assessmentIndexes_LoadOnDemand = new Indexes();
                    }
                    restrictToAssessmentIndexes = _assessmentIndexes_LoadOnDemand.GetFilteredItemIndexes(restrictToAssessmentIndexes, condition, conditionNameTable);
                    if (restrictToAssessmentIndexes != null) {
                        restrictCount = restrictToAssessmentIndexes.Length;
                    }
                }
                // Restrict our search list
                int[] resultIndexes = null;
                int resultCount = 0;
                for (int i = 0; i < restrictCount; ++i) {
                    int index = restrictToAssessmentIndexes == null ? i : restrictToAssessmentIndexes[i];
                    // assessment_LayoutIndexes maps an assessment index to its layout index, which
                    // is looked up linearly in the layout restriction.
                    if (restrictToLayoutIndexes == null || Array.IndexOf(restrictToLayoutIndexes, assessment_LayoutIndexes[index]) >= 0) {
                        // Check for person-restricted (a little broader: any person on the team, even if it isn't their assessment)
                        bool isMatch;
                        if (restrictPersonIds == null) {
                            isMatch = true;
                        } else {
                            isMatch = false;
                            // Join fields are combined with OR: the first field that names a
                            // restricted person admits the assessment.
                            foreach (var personJoinField in personJoinFields) {
                                if (personJoinField == -2) {
                                    foreach (var item in assessmentFieldPersons[index]) {
                                        if (restrictPersonIds.Contains(item.PersonId)) {
                                            isMatch = true;
                                            break;
                                        }
                                    }
                                    // Carries the inner foreach's match out of the loop over join
                                    // fields.
                                    if (isMatch) break;
                                } else {
                                    if (restrictPersonIds.Contains(assessments[index].RecordData.GetInt32(personJoinField))) {
                                        isMatch = true;
                                        break;
                                    }
                                }
                            }
                        }
                        // Check condition
                        if (isMatch && conditionNameTable != null) {
                            // The condition runs only after the cheaper layout and person tests
                            // pass. The table was created without an index list, so ItemIndex is
                            // the store index.
                            conditionNameTable.ItemIndex = index;
                            isMatch = condition.IsMatch(conditionNameTable);
                        }
                        if (isMatch) {
                            if (resultIndexes == null) {
                                // The first buffer holds at most 16 entries, or fewer when there
                                // are fewer candidates, and doubles when full.
                                resultIndexes = new int[Math.Min(16, restrictCount)];
                            } else if (resultIndexes.Length <= resultCount) {
                                Array.Resize(ref resultIndexes, resultCount * 2);
                            }
                            resultIndexes[resultCount] = index;
                            ++resultCount;
                        }
                    }
                }
                // Array.Resize turns a null buffer into an empty array, so a scan with no matches
                // returns an empty result rather than null.
                Array.Resize(ref resultIndexes, resultCount);
                return resultIndexes;
            }

            // ======================================================================
            // The rest are static
            // ======================================================================

            private static int[] GetMatchingIndexesForValueType<T>(ExpressionValue[] values, StoreLevelNameTable nameTable, string name, Func<ExpressionValue, T?> getValueFromExpression, Dictionary<string, Tuple<Dictionary<T, HashSet<int>>, HashSet<int>>> indexedNameToTypedLookup) where T : struct {
                // The lookup for each name is built once from the name table and cached in
                // indexedNameToTypedLookup. Later calls with the same name reuse it and only
                // convert the query values.
                if (!indexedNameToTypedLookup.TryGetValue(name, out var typedLookup)) {
                    // Build the lookup
                    typedLookup = LoadLookupForValueType(nameTable, name, getValueFromExpression);
                    // Adding under the name means the name-table scan for that name is not
                    // repeated on later calls.
                    indexedNameToTypedLookup.Add(name, typedLookup);
                }
                // Use the lookup
                return LookUpMatchingIndexesForValueType(values, typedLookup, getValueFromExpression);
            }
        }
    }
}
