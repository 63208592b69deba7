/*
 * Picks out, by index, which SC person programs, weeks, sessions, entity session exercises and
 * exercises in the store's arrays satisfy a parsed breakdown condition. Each FromExisting method
 * filters items already held in memory. Candidates come from ids named in the condition, from
 * caller-given indexes, or from the whole array. They are then narrowed by the owning person or
 * session and by evaluating the condition per item. Each FromDataSource method asks the data
 * source for rows, appends unseen ones to the shared item arrays and their id-to-index maps, and
 * loads any people the new rows refer to. It re-checks the condition in memory only when the data
 * source says its own filtering was not exact, then loads the SC type tables.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DalneTor.Core;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Reporting;
using SCExerciseFieldType = FenlaNor.AMS.Metadata.SCExerciseFieldType;

namespace FenlaNor.AMS.ReportEngine
{
    public sealed partial class ReportResolver : IReportResolver
    {
        #region Supporting Classes

        private sealed partial class Store
        {
            /// <summary>
            /// Returns store indexes of already-loaded SC person programs that pass three filters
            /// in turn: membership in the candidate set, a link to one of the given people through
            /// any of the person fields, and the condition. The result is always a non-null array,
            /// possibly empty, in candidate order. Nothing is loaded or added to the store here.
            /// </summary>
            public int[] LoadSCPersonProgramsFromExisting(int[] personFieldIndexes, int[] restrictToPersonIndexes, ReportBreakdownConditionParsed condition, int[] restrictToSCPersonProgramIndexes)
            {
                HashSet<int> restrictToPersonIds = null;
                // The person restriction applies only when there are people to restrict to and at
                // least one person field to look in; otherwise every candidate passes this test.
                if (restrictToPersonIndexes != null && personFieldIndexes != null && personFieldIndexes.Length > 0)
                {
                    // Every person field index must be non-negative before the restriction is
                    // used. If any one is negative, no field is read and the person test is
                    // skipped as a whole, so no candidate is rejected by person.
                    bool allIndexed = true;
                    for (int i = 0; i < personFieldIndexes.Length; i++)
                        if (personFieldIndexes[i] < 0)
                        {
                            allIndexed = false;
                            break;
                        }
                    if (allIndexed)
                    {
                        // Person indexes are turned into person ids because the record fields hold
                        // ids. An empty restrictToPersonIndexes array gives an empty set, which
                        // makes every candidate fail the person test below.
                        restrictToPersonIds = new HashSet<int>();
                        for (int i = 0; i < restrictToPersonIndexes.Length; i++)
                            restrictToPersonIds.Add(GetPersonByIndex(restrictToPersonIndexes[i]).PersonId);
                    }
                }

                // Find direct indexes to SC person programs based on the condition (if possible).
                int[] swsDirectCandIndexes = null;
                StoreLevelNameTable condEvaluator = null;
                if (condition != null)
                {
                    // A condition keyed on SC person program ids can be answered by direct lookup
                    // in _scPersonProgramIdToIndex instead of scanning every program.
                    if (condition.IdType == ReportBreakdownType.SCPersonProgram
                        && condition.Ids.Length > 0)
                    {
                        // The array is sized for the worst case of every id being loaded.
                        // TryGetValue writes into the next free slot even on a miss, and a later
                        // hit overwrites that slot. For example, ids {5, 9, 7} with 5 and 7 loaded
                        // at indexes 2 and 4 give slots {2, 4, …} with a count of 2.
                        swsDirectCandIndexes = new int[condition.Ids.Length];
                        int swsDirectCandCount = 0;
                        foreach (int id in condition.Ids)
                            if (_scPersonProgramIdToIndex.TryGetValue(id, out swsDirectCandIndexes[swsDirectCandCount]))
                                swsDirectCandCount += 1;
                        // Trims off slots left by ids that are not loaded. If none was found the
                        // array becomes null, so the code below treats the condition as one to
                        // evaluate item by item.
                        if (swsDirectCandCount > 0)
                            Array.Resize(ref swsDirectCandIndexes, swsDirectCandCount);
                        else
                            swsDirectCandIndexes = null;
                    }

                    // The evaluator is built only when no direct indexes were found. When ids did
                    // resolve, the id lookup stands in for the condition and IsMatch is never
                    // called. The null subset means the evaluator addresses items by their
                    // store-wide index.
                    if (swsDirectCandIndexes == null)
                        condEvaluator = StoreLevelNameTable.CreateForStore(ReportBreakdownType.SCPersonProgram, this, null, StoreLevelNameTableCacheMode.WithinItem);
                }

                // Combine the direct indexes of person programs specified by the caller with the ones calculated (if any).
                restrictToSCPersonProgramIndexes = CombineIndexArrays(restrictToSCPersonProgramIndexes, swsDirectCandIndexes);

                // Find person programs that are candidate matches (before applying the condition).
                int swsCandCount;
                // A null index list after combining means every loaded program is a candidate, so
                // the loop scans 0 to _scPersonPrograms.Length - 1.
                if (restrictToSCPersonProgramIndexes == null)
                    swsCandCount = _scPersonPrograms.Length;
                else
                    swsCandCount = restrictToSCPersonProgramIndexes.Length;
                int[] swsMatchIndexes = null;
                int swsMatchCount = 0;
                for (int i = 0; i < swsCandCount; i++)
                {
                    int candIndex;
                    if (restrictToSCPersonProgramIndexes == null)
                        candIndex = i;
                    else
                        candIndex = restrictToSCPersonProgramIndexes[i];

                    // The person test and the condition test both start from matched = true, and
                    // each can only clear it. A later test is skipped once an earlier one has
                    // failed.
                    bool matched = true;
                    if (matched && restrictToPersonIds != null)
                    {
                        // A program passes if any listed person field holds one of the wanted
                        // person ids. The loop stops at the first hit.
                        DalneTor.Metadata.RecordData rd = _scPersonPrograms[candIndex].RecordData;
                        matched = false;
                        for (int j = 0; j < personFieldIndexes.Length; j++)
                            if (restrictToPersonIds.Contains(rd.GetInt32(personFieldIndexes[j])))
                            {
                                matched = true;
                                break;
                            }
                    }
                    if (matched && condEvaluator != null)
                    {
                        // ItemIndex is the store index itself, because this evaluator was created
                        // with no subset array.
                        condEvaluator.ItemIndex = candIndex;
                        if (!condition.IsMatch(condEvaluator))
                            matched = false;
                    }

                    if (matched)
                    {
                        // The match buffer starts at min(16, candidate count) and doubles when
                        // full. For example, 40 matches out of 100 candidates grow it from 16 to
                        // 32 and then to 64. It is never allocated when nothing matches.
                        if (swsMatchIndexes == null)
                            swsMatchIndexes = new int[Math.Min(16, swsCandCount)];
                        else if (swsMatchCount >= swsMatchIndexes.Length)
                            Array.Resize(ref swsMatchIndexes, 2 * swsMatchCount);
                        swsMatchIndexes[swsMatchCount] = candIndex;
                        swsMatchCount += 1;
                    }
                }
                // Array.Resize on a null array creates a new array of the requested length, so
                // zero matches return an empty array rather than null. Otherwise the buffer is
                // trimmed to the exact match count.
                Array.Resize(ref swsMatchIndexes, swsMatchCount);
                return swsMatchIndexes;
            }

            /// <summary>
            /// Loads SC person programs from the data source and merges them into
            /// _scPersonPrograms. It makes sure the people they refer to are loaded too. It returns
            /// the store indexes of the returned programs that satisfy the condition, re-testing in
            /// memory only when the data source's filtering was not exact. SC type tables are
            /// loaded before returning.
            /// </summary>
            public int[] LoadSCPersonProgramsFromDataSource(IReportResolverDataSource dataSource, int[] personFieldIndexes, int[] restrictToPersonIndexes, ReportBreakdownConditionParsed condition, EnvironmentNameTable environmentNameTable, bool loadPersonPortraits, bool loadInjurySummaryDataByPerson, bool loadInjuryStatusDataByPerson, bool loadPersonProfileData)
            {
                // Convert person indexes into person ids (because the data source does not have access to the loaded items, only loads from DB)
                int[] restrictToPersonIds = null;
                // A null restrictToPersonIndexes passes null on to the data source, which leaves
                // it unrestricted by person. GetPersonByIndex requires every index to refer to a
                // loaded person.
                if (restrictToPersonIndexes != null)
                {
                    restrictToPersonIds = new int[restrictToPersonIndexes.Length];
                    for (int i = 0; i < restrictToPersonIndexes.Length; i++)
                        restrictToPersonIds[i] = GetPersonByIndex(restrictToPersonIndexes[i]).PersonId;
                }

                // The array length before loading is the index the first newly appended program
                // will get. It is also where the person check below starts scanning.
                int spwsFirstNewIndexPlus1 = _scPersonPrograms.Length;
                bool spwsSQLSnapshotOut, spwsSQLSnapshotCorrect;
                // The data source applies the condition and person restriction in its query.
                // spwsSQLSnapshotCorrect reports whether that query already matched the condition
                // exactly, which decides whether the in-memory filter below is needed.
                SCPersonProgram[] loadedSCPersonPrograms = dataSource.LoadSCPersonPrograms(condition, environmentNameTable, personFieldIndexes, restrictToPersonIds, out spwsSQLSnapshotOut, out spwsSQLSnapshotCorrect);

                // One slot per loaded row. Every row writes exactly one entry, either its new or
                // its existing index, so spwsMatchCount always ends equal to the array length.
                int[] spwsMatchIndexes = new int[loadedSCPersonPrograms.Length];
                int spwsMatchCount = 0;
                if (loadedSCPersonPrograms.Length > 0)
                {
                    // The store array is grown for the worst case of all rows being new, then
                    // trimmed after the loop to the number actually appended.
                    Array.Resize(ref _scPersonPrograms, spwsFirstNewIndexPlus1 + loadedSCPersonPrograms.Length);
                    int newPersonProgramCount = spwsFirstNewIndexPlus1;
                    for (int i = 0; i < loadedSCPersonPrograms.Length; i++)
                    {
                        int spwsProgramId = loadedSCPersonPrograms[i].PersonProgramId;
                        int spwsProgramIndex;
                        // Rows whose id is already mapped reuse the existing store index and are
                        // not appended again. For example, with 10 programs loaded and rows A
                        // (new), B (already at 4), C (new), the result is {10, 4, 11} and the
                        // array is trimmed to 12.
                        if (!_scPersonProgramIdToIndex.TryGetValue(spwsProgramId, out spwsProgramIndex))
                        {
                            _scPersonPrograms[newPersonProgramCount] = loadedSCPersonPrograms[i];
                            spwsProgramIndex = newPersonProgramCount;
                            newPersonProgramCount += 1;

                            // The id map is updated as each program is appended. A repeated id
                            // later in the same batch therefore resolves to this index, and its
                            // index appears twice in the result.
                            _scPersonProgramIdToIndex.Add(spwsProgramId, spwsProgramIndex);
                        }
                        spwsMatchIndexes[spwsMatchCount] = spwsProgramIndex;
                        spwsMatchCount += 1;
                    }
                    Array.Resize(ref _scPersonPrograms, newPersonProgramCount);
                }

                // Verify that we have people for the newly loaded SC person programs
                if (_scPersonPrograms.Length > spwsFirstNewIndexPlus1)
                {
                    // Only programs appended by this call are scanned. Each new id not already
                    // queued and not found by FindPersonIndex is collected, so all missing people
                    // are fetched in one batch.
                    HashSet<int> personIds = new HashSet<int>();
                    for (int i = spwsFirstNewIndexPlus1; i < _scPersonPrograms.Length; i++)
                    {
                        // The owner, creator and updater ids are all treated as references to
                        // people that reports may need resolved.
                        int[] fks = new int[] { _scPersonPrograms[i].PersonId, _scPersonPrograms[i].CreatedById, _scPersonPrograms[i].UpdatedById };
                        foreach (int p in fks)
                        {
                            // FP.UnknownId marks an absent reference and is never requested.
                            // FindPersonIndex returning a negative value means the person is not
                            // yet in the store.
                            if ((p != FP.UnknownId) && !personIds.Contains(p) && (FindPersonIndex(p) < 0))
                                personIds.Add(p);
                        }
                    }
                    if (personIds.Count > 0)
                    {
                        // The missing ids are turned into a person-id condition so the existing
                        // person loader can fetch them. That loader also loads any portrait,
                        // injury and profile data the flags ask for.
                        ReportBreakdownConditionParsed condById = BuildPersonIdCondition(personIds, environmentNameTable);
                        LoadPersonsFromDataSource(dataSource, condById, environmentNameTable, loadPersonPortraits, loadInjurySummaryDataByPerson, loadInjuryStatusDataByPerson, false, loadPersonProfileData);
                    }
                }

                // Apply conditions (if appropriate)
                int[] spwsMatchIndexesFinal;
                // When there is no condition, or the data source says its query matched the
                // condition exactly, every loaded index is returned as is. The array is already
                // exactly full here.
                if (condition == null || spwsSQLSnapshotCorrect)
                    spwsMatchIndexesFinal = spwsMatchIndexes;
                else
                {
                    Array.Resize(ref spwsMatchIndexes, spwsMatchCount);
                    // This evaluator is built over the matched subset, so ItemIndex below is a
                    // position within spwsMatchIndexes, not a store index. This is unlike the
                    // FromExisting path. The resize before it changes nothing, since the count
                    // already equals the length.
                    StoreLevelNameTable condEvaluator = StoreLevelNameTable.CreateForStore(ReportBreakdownType.SCPersonProgram, this, spwsMatchIndexes, StoreLevelNameTableCacheMode.WithinItem);

                    spwsMatchIndexesFinal = new int[spwsMatchCount];
                    int spwsMatchFinalCount = 0;
                    for (int i = 0; i < spwsMatchCount; i++)
                    {
                        int spwsMatchIndex = spwsMatchIndexes[i];
                        // Position i selects the i-th matched program through the subset passed to
                        // the evaluator. spwsMatchIndex carries the matching store index into the
                        // result.
                        condEvaluator.ItemIndex = i;
                        if (condition.IsMatch(condEvaluator))
                        {
                            spwsMatchIndexesFinal[spwsMatchFinalCount] = spwsMatchIndex;
                            spwsMatchFinalCount += 1;
                        }
                    }
                    // Trims the result to the programs that passed. It may be empty but is never
                    // null.
                    Array.Resize(ref spwsMatchIndexesFinal, spwsMatchFinalCount);
                }

                // SC type tables are loaded on every path, including when nothing was returned, so
                // later evaluation can resolve type references.
                LoadAllSCTypesFromDataSource(dataSource, environmentNameTable);
                return spwsMatchIndexesFinal;
            }

            /// <summary>
            /// Same filtering as for programs, applied to already-loaded SC person weeks.
            /// Candidates can be narrowed by direct week ids from the condition and by caller-given
            /// week indexes. Each candidate must then link to a wanted person through any person
            /// field and satisfy the condition. The result is never null.
            /// </summary>
            public int[] LoadSCPersonWeeksFromExisting(int[] personFieldIndexes, int[] restrictToPersonIndexes, ReportBreakdownConditionParsed condition, int[] restrictToSCPersonWeekIndexes)
            {
                HashSet<int> restrictToPersonIds = null;
                // As for programs, a negative person field index disables the person test entirely
                // instead of rejecting candidates.
                if (restrictToPersonIndexes != null && personFieldIndexes != null && personFieldIndexes.Length > 0)
                {
                    bool allIndexed = true;
                    for (int i = 0; i < personFieldIndexes.Length; i++)
                        if (personFieldIndexes[i] < 0)
                        {
                            allIndexed = false;
                            break;
                        }
                    if (allIndexed)
                    {
                        // An empty restrictToPersonIndexes yields an empty id set, which rejects
                        // every week in the person test.
                        restrictToPersonIds = new HashSet<int>();
                        for (int i = 0; i < restrictToPersonIndexes.Length; i++)
                            restrictToPersonIds.Add(GetPersonByIndex(restrictToPersonIndexes[i]).PersonId);
                    }
                }

                // Find direct indexes to SC person weeks based on the condition (if possible).
                int[] swsDirectCandIndexes = null;
                StoreLevelNameTable condEvaluator = null;
                if (condition != null)
                {
                    // Direct lookup via _scPersonWeekIdToIndex is used only when the condition is
                    // keyed on SC person week ids and lists at least one id.
                    if (condition.IdType == ReportBreakdownType.SCPersonWeek
                        && condition.Ids.Length > 0)
                    {
                        // Unresolved ids leave stale slots past the count, and these are trimmed
                        // off. When none resolve, the condition falls back to per-item evaluation.
                        swsDirectCandIndexes = new int[condition.Ids.Length];
                        int swsDirectCandCount = 0;
                        foreach (int id in condition.Ids)
                            if (_scPersonWeekIdToIndex.TryGetValue(id, out swsDirectCandIndexes[swsDirectCandCount]))
                                swsDirectCandCount += 1;
                        if (swsDirectCandCount > 0)
                            Array.Resize(ref swsDirectCandIndexes, swsDirectCandCount);
                        else
                            swsDirectCandIndexes = null;
                    }

                    // When ids resolved, membership alone decides the condition. Otherwise the
                    // evaluator is created over the whole week array and addressed by store index.
                    if (swsDirectCandIndexes == null)
                        condEvaluator = StoreLevelNameTable.CreateForStore(ReportBreakdownType.SCPersonWeek, this, null, StoreLevelNameTableCacheMode.WithinItem);
                }

                // Combine the direct indexes of person weeks specified by the caller with the ones calculated (if any).
                restrictToSCPersonWeekIndexes = CombineIndexArrays(restrictToSCPersonWeekIndexes, swsDirectCandIndexes);

                // Find person weeks that are candidate matches (before applying the condition).
                int swsCandCount;
                // A null combined list means a full scan of _scPersonWeeks.
                if (restrictToSCPersonWeekIndexes == null)
                    swsCandCount = _scPersonWeeks.Length;
                else
                    swsCandCount = restrictToSCPersonWeekIndexes.Length;
                int[] swsMatchIndexes = null;
                int swsMatchCount = 0;
                for (int i = 0; i < swsCandCount; i++)
                {
                    int candIndex;
                    if (restrictToSCPersonWeekIndexes == null)
                        candIndex = i;
                    else
                        candIndex = restrictToSCPersonWeekIndexes[i];

                    bool matched = true;
                    if (matched && restrictToPersonIds != null)
                    {
                        // Reads each person field of the week's record data as an Int32 person id.
                        // The first one in the set accepts the week.
                        DalneTor.Metadata.RecordData rd = _scPersonWeeks[candIndex].RecordData;
                        matched = false;
                        for (int j = 0; j < personFieldIndexes.Length; j++)
                            if (restrictToPersonIds.Contains(rd.GetInt32(personFieldIndexes[j])))
                            {
                                matched = true;
                                break;
                            }
                    }
                    if (matched && condEvaluator != null)
                    {
                        // Store index, because the evaluator has no subset.
                        condEvaluator.ItemIndex = candIndex;
                        if (!condition.IsMatch(condEvaluator))
                            matched = false;
                    }

                    if (matched)
                    {
                        // The buffer starts at min(16, candidates) and doubles on overflow. For
                        // example, 17 matches grow it from 16 to 32.
                        if (swsMatchIndexes == null)
                            swsMatchIndexes = new int[Math.Min(16, swsCandCount)];
                        else if (swsMatchCount >= swsMatchIndexes.Length)
                            Array.Resize(ref swsMatchIndexes, 2 * swsMatchCount);
                        swsMatchIndexes[swsMatchCount] = candIndex;
                        swsMatchCount += 1;
                    }
                }
                // Resizing a null buffer yields an empty array, so callers always receive a
                // non-null result.
                Array.Resize(ref swsMatchIndexes, swsMatchCount);
                return swsMatchIndexes;
            }

            /// <summary>
            /// Loads SC person weeks from the data source and appends the unseen ones to
            /// _scPersonWeeks, keyed by PersonWeekId. It fetches people referenced by the new weeks
            /// that are not yet loaded. It returns the indexes of the returned weeks that pass the
            /// condition and then loads SC type tables.
            /// </summary>
            public int[] LoadSCPersonWeeksFromDataSource(IReportResolverDataSource dataSource, int[] personFieldIndexes, int[] restrictToPersonIndexes, ReportBreakdownConditionParsed condition, EnvironmentNameTable environmentNameTable, bool loadPersonPortraits, bool loadInjurySummaryDataByPerson, bool loadInjuryStatusDataByPerson, bool loadPersonProfileData)
            {
                // Convert person indexes into person ids (because the data source does not have access to the loaded items, only loads from DB)
                int[] restrictToPersonIds = null;
                // The data source filters by person id, so the given store indexes are converted
                // first. Null means no person restriction.
                if (restrictToPersonIndexes != null)
                {
                    restrictToPersonIds = new int[restrictToPersonIndexes.Length];
                    for (int i = 0; i < restrictToPersonIndexes.Length; i++)
                        restrictToPersonIds[i] = GetPersonByIndex(restrictToPersonIndexes[i]).PersonId;
                }

                int spwsFirstNewIndexPlus1 = _scPersonWeeks.Length;
                bool spwsSQLSnapshotOut, spwsSQLSnapshotCorrect;
                // spwsSQLSnapshotCorrect true means the rows already satisfy the condition
                // exactly, and no in-memory pass is needed.
                SCPersonWeek[] loadedSCPersonWeeks = dataSource.LoadSCPersonWeeks(condition, environmentNameTable, personFieldIndexes, restrictToPersonIds, out spwsSQLSnapshotOut, out spwsSQLSnapshotCorrect);

                int[] spwsMatchIndexes = new int[loadedSCPersonWeeks.Length];
                int spwsMatchCount = 0;
                if (loadedSCPersonWeeks.Length > 0)
                {
                    // Grown to hold every returned week, then trimmed to the ones actually
                    // appended.
                    Array.Resize(ref _scPersonWeeks, spwsFirstNewIndexPlus1 + loadedSCPersonWeeks.Length);
                    int newPersonWeekCount = spwsFirstNewIndexPlus1;
                    for (int i = 0; i < loadedSCPersonWeeks.Length; i++)
                    {
                        int spwsWeekId = loadedSCPersonWeeks[i].PersonWeekId;
                        int spwsWeekIndex;
                        // Already-known week ids keep their store index, so reloading the same
                        // week never duplicates it in _scPersonWeeks.
                        if (!_scPersonWeekIdToIndex.TryGetValue(spwsWeekId, out spwsWeekIndex))
                        {
                            _scPersonWeeks[newPersonWeekCount] = loadedSCPersonWeeks[i];
                            spwsWeekIndex = newPersonWeekCount;
                            newPersonWeekCount += 1;

                            // Registering the id as each week is appended lets a repeat in the
                            // same batch map to the same index.
                            _scPersonWeekIdToIndex.Add(spwsWeekId, spwsWeekIndex);
                        }
                        spwsMatchIndexes[spwsMatchCount] = spwsWeekIndex;
                        spwsMatchCount += 1;
                    }
                    Array.Resize(ref _scPersonWeeks, newPersonWeekCount);
                }

                // Verify that we have people for the newly loaded SC person weeks
                if (_scPersonWeeks.Length > spwsFirstNewIndexPlus1)
                {
                    // Collects person, creator and updater ids from the newly appended weeks only,
                    // skipping FP.UnknownId and people already in the store.
                    HashSet<int> personIds = new HashSet<int>();
                    for (int i = spwsFirstNewIndexPlus1; i < _scPersonWeeks.Length; i++)
                    {
                        int[] fks = new int[] { _scPersonWeeks[i].PersonId, _scPersonWeeks[i].CreatedById, _scPersonWeeks[i].UpdatedById };
                        foreach (int p in fks)
                        {
                            if ((p != FP.UnknownId) && !personIds.Contains(p) && (FindPersonIndex(p) < 0))
                                personIds.Add(p);
                        }
                    }
                    if (personIds.Count > 0)
                    {
                        // The missing people are fetched in one person load built from an id
                        // condition.
                        ReportBreakdownConditionParsed condById = BuildPersonIdCondition(personIds, environmentNameTable);
                        LoadPersonsFromDataSource(dataSource, condById, environmentNameTable, loadPersonPortraits, loadInjurySummaryDataByPerson, loadInjuryStatusDataByPerson, false, loadPersonProfileData);
                    }
                }

                // Apply conditions (if appropriate)
                int[] spwsMatchIndexesFinal;
                // No in-memory check is done without a condition, or when the data source reports
                // its filtering exact. The full index list is returned then.
                if (condition == null || spwsSQLSnapshotCorrect)
                    spwsMatchIndexesFinal = spwsMatchIndexes;
                else
                {
                    Array.Resize(ref spwsMatchIndexes, spwsMatchCount);
                    // Subset-based evaluator: ItemIndex is the position within spwsMatchIndexes.
                    StoreLevelNameTable condEvaluator = StoreLevelNameTable.CreateForStore(ReportBreakdownType.SCPersonWeek, this, spwsMatchIndexes, StoreLevelNameTableCacheMode.WithinItem);

                    spwsMatchIndexesFinal = new int[spwsMatchCount];
                    int spwsMatchFinalCount = 0;
                    for (int i = 0; i < spwsMatchCount; i++)
                    {
                        int spwsMatchIndex = spwsMatchIndexes[i];
                        condEvaluator.ItemIndex = i;
                        // Keeps the store index of each week at position i that satisfies the
                        // condition.
                        if (condition.IsMatch(condEvaluator))
                        {
                            spwsMatchIndexesFinal[spwsMatchFinalCount] = spwsMatchIndex;
                            spwsMatchFinalCount += 1;
                        }
                    }
                    Array.Resize(ref spwsMatchIndexesFinal, spwsMatchFinalCount);
                }

                // Runs whether or not any week was returned.
                LoadAllSCTypesFromDataSource(dataSource, environmentNameTable);
                return spwsMatchIndexesFinal;
            }

            /// <summary>
            /// Filters already-loaded SC person sessions in the same way as programs and weeks.
            /// Direct ids come through _scPersonSessionIdToIndex, the person test checks any person
            /// field, and the condition is applied to whatever remains.
            /// </summary>
            public int[] LoadSCPersonSessionsFromExisting(int[] personFieldIndexes, int[] restrictToPersonIndexes, ReportBreakdownConditionParsed condition, int[] restrictToSCPersonSessionIndexes)
            {
                HashSet<int> restrictToPersonIds = null;
                // The person test needs every person field index to be non-negative. Otherwise it
                // is dropped and all sessions pass it.
                if (restrictToPersonIndexes != null && personFieldIndexes != null && personFieldIndexes.Length > 0)
                {
                    bool allIndexed = true;
                    for (int i = 0; i < personFieldIndexes.Length; i++)
                        if (personFieldIndexes[i] < 0)
                        {
                            allIndexed = false;
                            break;
                        }
                    if (allIndexed)
                    {
                        restrictToPersonIds = new HashSet<int>();
                        for (int i = 0; i < restrictToPersonIndexes.Length; i++)
                            restrictToPersonIds.Add(GetPersonByIndex(restrictToPersonIndexes[i]).PersonId);
                    }
                }

                // Find direct indexes to SC person sessions based on the condition (if possible).
                int[] spsDirectCandIndexes = null;
                StoreLevelNameTable condEvaluator = null;
                if (condition != null)
                {
                    // Direct lookup applies only to conditions keyed on SC person session ids with
                    // at least one id.
                    if (condition.IdType == ReportBreakdownType.SCPersonSession
                        && condition.Ids.Length > 0)
                    {
                        // TryGetValue writes into the next free slot even on a miss, so only the
                        // first spsDirectCandCount entries are valid. The rest are trimmed, or the
                        // array becomes null if none resolved.
                        spsDirectCandIndexes = new int[condition.Ids.Length];
                        int spsDirectCandCount = 0;
                        foreach (int id in condition.Ids)
                            if (_scPersonSessionIdToIndex.TryGetValue(id, out spsDirectCandIndexes[spsDirectCandCount]))
                                spsDirectCandCount += 1;
                        if (spsDirectCandCount > 0)
                            Array.Resize(ref spsDirectCandIndexes, spsDirectCandCount);
                        else
                            spsDirectCandIndexes = null;
                    }

                    // The evaluator is needed only when the condition could not be reduced to
                    // known session indexes.
                    if (spsDirectCandIndexes == null)
                        condEvaluator = StoreLevelNameTable.CreateForStore(ReportBreakdownType.SCPersonSession, this, null, StoreLevelNameTableCacheMode.WithinItem);
                }

                // Combine the direct indexes of sessions specified by the caller with the ones calculated (if any).
                restrictToSCPersonSessionIndexes = CombineIndexArrays(restrictToSCPersonSessionIndexes, spsDirectCandIndexes);

                // Find sessions that are candidate matches (before applying the condition).
                int spsCandCount;
                // No index list means every loaded session is a candidate.
                if (restrictToSCPersonSessionIndexes == null)
                    spsCandCount = _scPersonSessions.Length;
                else
                    spsCandCount = restrictToSCPersonSessionIndexes.Length;
                int[] spsMatchIndexes = null;
                int spsMatchCount = 0;
                for (int i = 0; i < spsCandCount; i++)
                {
                    int candIndex;
                    if (restrictToSCPersonSessionIndexes == null)
                        candIndex = i;
                    else
                        candIndex = restrictToSCPersonSessionIndexes[i];

                    bool matched = true;
                    if (matched && restrictToPersonIds != null)
                    {
                        // A session passes the person test if any person field holds a wanted id.
                        // An empty id set rejects all sessions.
                        DalneTor.Metadata.RecordData rd = _scPersonSessions[candIndex].RecordData;
                        matched = false;
                        for (int j = 0; j < personFieldIndexes.Length; j++)
                            if (restrictToPersonIds.Contains(rd.GetInt32(personFieldIndexes[j])))
                            {
                                matched = true;
                                break;
                            }
                    }
                    if (matched && condEvaluator != null)
                    {
                        // Store-wide index, because this evaluator was created without a subset.
                        condEvaluator.ItemIndex = candIndex;
                        if (!condition.IsMatch(condEvaluator))
                            matched = false;
                    }

                    if (matched)
                    {
                        // The buffer is grown lazily, starting at min(16, candidates) and doubling
                        // when full.
                        if (spsMatchIndexes == null)
                            spsMatchIndexes = new int[Math.Min(16, spsCandCount)];
                        else if (spsMatchCount >= spsMatchIndexes.Length)
                            Array.Resize(ref spsMatchIndexes, 2 * spsMatchCount);
                        spsMatchIndexes[spsMatchCount] = candIndex;
                        spsMatchCount += 1;
                    }
                }
                // Always returns an array sized to the match count, empty when nothing matched.
                Array.Resize(ref spsMatchIndexes, spsMatchCount);
                return spsMatchIndexes;
            }

            /// <summary>
            /// Loads SC person sessions from the data source into _scPersonSessions and
            /// _scPersonSessionIdToIndex. It ensures referenced people are loaded. It returns store
            /// indexes of the returned sessions, re-checking the condition in memory only when the
            /// data source's filtering was not exact.
            /// </summary>
            public int[] LoadSCPersonSessionsFromDataSource(IReportResolverDataSource dataSource, int[] personFieldIndexes, int[] restrictToPersonIndexes, ReportBreakdownConditionParsed condition, EnvironmentNameTable environmentNameTable, bool loadPersonPortraits, bool loadInjurySummaryDataByPerson, bool loadInjuryStatusDataByPerson, bool loadPersonProfileData)
            {
                // Convert person indexes into person ids (because the data source does not have access to the loaded items, only loads from DB)
                int[] restrictToPersonIds = null;
                // Person indexes become person ids for the data source query. Null leaves the
                // query unrestricted by person.
                if (restrictToPersonIndexes != null)
                {
                    restrictToPersonIds = new int[restrictToPersonIndexes.Length];
                    for (int i = 0; i < restrictToPersonIndexes.Length; i++)
                        restrictToPersonIds[i] = GetPersonByIndex(restrictToPersonIndexes[i]).PersonId;
                }

                // The session count before loading, which is the index the first appended session
                // receives.
                int spsFirstNewIndexPlus1 = _scPersonSessions.Length;
                bool spsSQLSnapshotOut, spsSQLSnapshotCorrect;
                SCPersonSession[] loadedSCPersonSessions = dataSource.LoadSCPersonSessions(condition, environmentNameTable, personFieldIndexes, restrictToPersonIds, out spsSQLSnapshotOut, out spsSQLSnapshotCorrect);

                int[] spsMatchIndexes = new int[loadedSCPersonSessions.Length];
                int spsMatchCount = 0;
                if (loadedSCPersonSessions.Length > 0)
                {
                    // Worst-case growth, trimmed after the merge to the sessions actually
                    // appended.
                    Array.Resize(ref _scPersonSessions, spsFirstNewIndexPlus1 + loadedSCPersonSessions.Length);
                    int newPersonSessionCount = spsFirstNewIndexPlus1;
                    for (int i = 0; i < loadedSCPersonSessions.Length; i++)
                    {
                        int spsSessionId = loadedSCPersonSessions[i].PersonSessionId;
                        int spsSessionIndex;
                        // A session id already in the map reuses its index, so the result can name
                        // sessions that were loaded earlier.
                        if (!_scPersonSessionIdToIndex.TryGetValue(spsSessionId, out spsSessionIndex))
                        {
                            _scPersonSessions[newPersonSessionCount] = loadedSCPersonSessions[i];
                            spsSessionIndex = newPersonSessionCount;
                            newPersonSessionCount += 1;

                            // The map is kept in step with the array so later lookups by
                            // PersonSessionId find this index.
                            _scPersonSessionIdToIndex.Add(spsSessionId, spsSessionIndex);
                        }
                        spsMatchIndexes[spsMatchCount] = spsSessionIndex;
                        spsMatchCount += 1;
                    }
                    Array.Resize(ref _scPersonSessions, newPersonSessionCount);
                }

                // Verify that we have people for the newly loaded SC person sessions
                if (_scPersonSessions.Length > spsFirstNewIndexPlus1)
                {
                    // Only newly appended sessions are inspected for person, creator and updater
                    // ids missing from the store.
                    HashSet<int> personIds = new HashSet<int>();
                    for (int i = spsFirstNewIndexPlus1; i < _scPersonSessions.Length; i++)
                    {
                        int[] fks = new int[] { _scPersonSessions[i].PersonId, _scPersonSessions[i].CreatedById, _scPersonSessions[i].UpdatedById };
                        foreach (int p in fks)
                        {
                            // Skips the unknown marker, ids already queued, and people
                            // FindPersonIndex already finds.
                            if ((p != FP.UnknownId) && !personIds.Contains(p) && (FindPersonIndex(p) < 0))
                                personIds.Add(p);
                        }
                    }
                    if (personIds.Count > 0)
                    {
                        ReportBreakdownConditionParsed condById = BuildPersonIdCondition(personIds, environmentNameTable);
                        LoadPersonsFromDataSource(dataSource, condById, environmentNameTable, loadPersonPortraits, loadInjurySummaryDataByPerson, loadInjuryStatusDataByPerson, false, loadPersonProfileData);
                    }
                }

                // Apply conditions (if appropriate)
                int[] spsMatchIndexesFinal;
                // An exact data-source filter, or no condition, means the loaded index list is the
                // answer.
                if (condition == null || spsSQLSnapshotCorrect)
                    spsMatchIndexesFinal = spsMatchIndexes;
                else
                {
                    Array.Resize(ref spsMatchIndexes, spsMatchCount);
                    // The evaluator indexes into spsMatchIndexes, so the loop sets ItemIndex to
                    // the position i, not the store index.
                    StoreLevelNameTable condEvaluator = StoreLevelNameTable.CreateForStore(ReportBreakdownType.SCPersonSession, this, spsMatchIndexes, StoreLevelNameTableCacheMode.WithinItem);

                    spsMatchIndexesFinal = new int[spsMatchCount];
                    int spsMatchFinalCount = 0;
                    for (int i = 0; i < spsMatchCount; i++)
                    {
                        int spsMatchIndex = spsMatchIndexes[i];
                        condEvaluator.ItemIndex = i;
                        if (condition.IsMatch(condEvaluator))
                        {
                            spsMatchIndexesFinal[spsMatchFinalCount] = spsMatchIndex;
                            spsMatchFinalCount += 1;
                        }
                    }
                    // Trimmed to the sessions that passed. It is empty rather than null when none
                    // do.
                    Array.Resize(ref spsMatchIndexesFinal, spsMatchFinalCount);
                }

                LoadAllSCTypesFromDataSource(dataSource, environmentNameTable);
                return spsMatchIndexesFinal;
            }

            /// <summary>
            /// Filters already-loaded SC entity session exercises. An exercise must belong to one
            /// of the given person sessions, compared by PersonSessionId, and must satisfy the
            /// condition. There is no person test here. The result is never null.
            /// </summary>
            public int[] LoadSCEntitySessionExercFromExisting(int[] restrictToSCPersonSessionIndexes, ReportBreakdownConditionParsed condition, int[] restrictToSCEntitySessionExercisesIndexes)
            {
                int[] seswDirectSessionIds = null;
                // Session indexes are converted to PersonSessionId values because each exercise
                // stores the id of its session, not its index. An empty array rejects every
                // exercise.
                if (restrictToSCPersonSessionIndexes != null)
                {
                    seswDirectSessionIds = new int[restrictToSCPersonSessionIndexes.Length];
                    for (int i = 0; i < restrictToSCPersonSessionIndexes.Length; i++)
                        seswDirectSessionIds[i] = GetSCPersonSessionByIndex(restrictToSCPersonSessionIndexes[i]).PersonSessionId;
                }

                // Find direct indexes to entity session exercises based on the condition (if possible).
                int[] eswsDirectCandIndexes = null;
                StoreLevelNameTable condEvaluator = null;
                if (condition != null)
                {
                    // Conditions keyed on SC entity session exercise ids are resolved through
                    // _scEntitySessionExerciseIdToIndex instead of being evaluated per item.
                    if (condition.IdType == ReportBreakdownType.SCEntitySessionExercise
                        && condition.Ids.Length > 0)
                    {
                        // The array is sized for all ids, but only resolved ids advance the count.
                        // Leftover slots are trimmed, and the array is set to null if none
                        // resolved.
                        eswsDirectCandIndexes = new int[condition.Ids.Length];
                        int eswsDirectCandCount = 0;
                        foreach (int id in condition.Ids)
                            if (_scEntitySessionExerciseIdToIndex.TryGetValue(id, out eswsDirectCandIndexes[eswsDirectCandCount]))
                                eswsDirectCandCount += 1;
                        if (eswsDirectCandCount > 0)
                            Array.Resize(ref eswsDirectCandIndexes, eswsDirectCandCount);
                        else
                            eswsDirectCandIndexes = null;
                    }

                    // When no direct index resolved, the condition is evaluated per exercise by
                    // store index.
                    if (eswsDirectCandIndexes == null)
                        condEvaluator = StoreLevelNameTable.CreateForStore(ReportBreakdownType.SCEntitySessionExercise, this, null, StoreLevelNameTableCacheMode.WithinItem);
                }

                // Combine the direct indexes of session exercises specified by the caller with the ones calculated (if any).
                restrictToSCEntitySessionExercisesIndexes = CombineIndexArrays(restrictToSCEntitySessionExercisesIndexes, eswsDirectCandIndexes);

                // Find session exercises that are candidate matches (before applying the condition).
                int eswsCandCount;
                // A null combined list means a full scan of _scEntitySessionExercise.
                if (restrictToSCEntitySessionExercisesIndexes == null)
                    eswsCandCount = _scEntitySessionExercise.Length;
                else
                    eswsCandCount = restrictToSCEntitySessionExercisesIndexes.Length;
                int[] eswsMatchIndexes = null;
                int eswsMatchCount = 0;
                for (int i = 0; i < eswsCandCount; i++)
                {
                    int candIndex;
                    if (restrictToSCEntitySessionExercisesIndexes == null)
                        candIndex = i;
                    else
                        candIndex = restrictToSCEntitySessionExercisesIndexes[i];

                    bool matched = true;
                    if (matched && seswDirectSessionIds != null)
                        matched = Array.IndexOf(seswDirectSessionIds, _scEntitySessionExercise[candIndex].PersonSessionId) >= 0;
                    if (matched && condEvaluator != null)
                    {
                        // Store index, matching the evaluator built with no subset.
                        condEvaluator.ItemIndex = candIndex;
                        if (!condition.IsMatch(condEvaluator))
                            matched = false;
                    }

                    if (matched)
                    {
                        // Starts at min(16, candidates) and doubles on overflow, as in the other
                        // loaders.
                        if (eswsMatchIndexes == null)
                            eswsMatchIndexes = new int[Math.Min(16, eswsCandCount)];
                        else if (eswsMatchCount >= eswsMatchIndexes.Length)
                            Array.Resize(ref eswsMatchIndexes, 2 * eswsMatchCount);
                        eswsMatchIndexes[eswsMatchCount] = candIndex;
                        eswsMatchCount += 1;
                    }
                }
                // Returns an exact-length array, empty if nothing matched.
                Array.Resize(ref eswsMatchIndexes, eswsMatchCount);
                return eswsMatchIndexes;
            }

            /// <summary>
            /// Builds a lookup from exercise field id to its value. The value is taken from the
            /// integer, float or string member, according to GetSCExerciseValueType. Fields whose
            /// value type is none of these three are left out. When the same field id appears
            /// twice, the later value overwrites the earlier one.
            /// </summary>
            private Dictionary<SCExerciseFieldType, object> TransformExerciseFields(SCEntitySessionExerciseField[] fields)
            {
                Dictionary<SCExerciseFieldType, object> res = new Dictionary<SCExerciseFieldType, object>();
                foreach (SCEntitySessionExerciseField f in fields)
                {
                    switch (GetSCExerciseValueType(f.ExerciseFieldId))
                    {
                        case ReportResolverValueType.Int32:
                            res[f.ExerciseFieldId] = f.IntegerValue;
                            break;
                        case ReportResolverValueType.Double:
                            res[f.ExerciseFieldId] = f.FloatValue;
                            break;
                        case ReportResolverValueType.String:
                            res[f.ExerciseFieldId] = f.StringValue;
                            break;
                    }
                }
                return res;
            }

            /// <summary>
            /// Loads SC entity session exercises, optionally limited to the given person sessions,
            /// and merges them into _scEntitySessionExercise. Their fields are stored converted in
            /// the parallel _scEntitySessionExerciseFields array. It returns indexes of the loaded
            /// exercises that pass the condition and loads SC type tables. Unlike the person-based
            /// loaders, it loads no people.
            /// </summary>
            public int[] LoadSCEntitySessionExercisesFromDataSource(IReportResolverDataSource dataSource, int[] restrictToSCPersonSessionIndexes, ReportBreakdownConditionParsed condition, EnvironmentNameTable environmentNameTable)
            {
                int[] seswDirectSessionIds = null;
                // The data source filters by session id, so session indexes are converted to
                // PersonSessionId values. Null leaves the load unrestricted by session.
                if (restrictToSCPersonSessionIndexes != null)
                {
                    seswDirectSessionIds = new int[restrictToSCPersonSessionIndexes.Length];
                    for (int i = 0; i < restrictToSCPersonSessionIndexes.Length; i++)
                        seswDirectSessionIds[i] = GetSCPersonSessionByIndex(restrictToSCPersonSessionIndexes[i]).PersonSessionId;
                }

                int eswsFirstNewIndexPlus1 = _scEntitySessionExercise.Length;
                bool eswsSQLSnapshotOut, loadExercisesSQLSnapshotCorrect;
                SCEntitySessionExercise[] loadedSCEntitySessionExercise;
                SCEntitySessionExerciseField[][] loadedSCEntitySessionExerciseFields;
                // The data source returns exercises and their field arrays as parallel arrays:
                // loadedSCEntitySessionExerciseFields[i] belongs to
                // loadedSCEntitySessionExercise[i].
                dataSource.LoadSCEntitySessionExercises(condition, environmentNameTable, seswDirectSessionIds, out eswsSQLSnapshotOut, out loadExercisesSQLSnapshotCorrect, out loadedSCEntitySessionExercise, out loadedSCEntitySessionExerciseFields);

                int[] eswsMatchIndexes = new int[loadedSCEntitySessionExercise.Length];
                int eswsMatchCount = 0;
                if (loadedSCEntitySessionExercise.Length > 0)
                {
                    // Both store arrays are grown and later trimmed together. They must stay the
                    // same length, with entry k of each describing the same exercise.
                    Array.Resize(ref _scEntitySessionExercise, eswsFirstNewIndexPlus1 + loadedSCEntitySessionExercise.Length);
                    Array.Resize(ref _scEntitySessionExerciseFields, eswsFirstNewIndexPlus1 + loadedSCEntitySessionExercise.Length);
                    int newSessionExerciseCount = eswsFirstNewIndexPlus1;
                    for (int i = 0; i < loadedSCEntitySessionExercise.Length; i++)
                    {
                        int eswsExerciseId = loadedSCEntitySessionExercise[i].EntitySessionExerciseId;
                        int eswsExerciseIndex;
                        // An exercise id already mapped keeps its index. Its stored fields are not
                        // replaced by the newly loaded ones.
                        if (!_scEntitySessionExerciseIdToIndex.TryGetValue(eswsExerciseId, out eswsExerciseIndex))
                        {
                            _scEntitySessionExercise[newSessionExerciseCount] = loadedSCEntitySessionExercise[i];
                            // Field values are converted only for appended exercises, and stored
                            // at the same index as the exercise they belong to.
                            _scEntitySessionExerciseFields[newSessionExerciseCount] = TransformExerciseFields(loadedSCEntitySessionExerciseFields[i]);
                            eswsExerciseIndex = newSessionExerciseCount;
                            newSessionExerciseCount += 1;

                            // Registering the id as each exercise is appended keeps repeats within
                            // the batch from being appended twice.
                            _scEntitySessionExerciseIdToIndex.Add(eswsExerciseId, eswsExerciseIndex);
                        }
                        eswsMatchIndexes[eswsMatchCount] = eswsExerciseIndex;
                        eswsMatchCount += 1;
                    }
                    Array.Resize(ref _scEntitySessionExercise, newSessionExerciseCount);
                    Array.Resize(ref _scEntitySessionExerciseFields, newSessionExerciseCount);
                }

                // Apply conditions (if appropriate)
                int[] eswsMatchIndexesFinal;
                // With no condition, or when the data source reports its filtering exact, all
                // loaded indexes are returned.
                if (condition == null || loadExercisesSQLSnapshotCorrect)
                    eswsMatchIndexesFinal = eswsMatchIndexes;
                else
                {
                    Array.Resize(ref eswsMatchIndexes, eswsMatchCount);
                    // Subset evaluator: position i in eswsMatchIndexes is the item it reads.
                    StoreLevelNameTable condEvaluator = StoreLevelNameTable.CreateForStore(ReportBreakdownType.SCEntitySessionExercise, this, eswsMatchIndexes, StoreLevelNameTableCacheMode.WithinItem);

                    eswsMatchIndexesFinal = new int[eswsMatchCount];
                    int eswsMatchFinalCount = 0;
                    for (int i = 0; i < eswsMatchCount; i++)
                    {
                        int eswsMatchIndex = eswsMatchIndexes[i];
                        condEvaluator.ItemIndex = i;
                        if (condition.IsMatch(condEvaluator))
                        {
                            eswsMatchIndexesFinal[eswsMatchFinalCount] = eswsMatchIndex;
                            eswsMatchFinalCount += 1;
                        }
                    }
                    Array.Resize(ref eswsMatchIndexesFinal, eswsMatchFinalCount);
                }

                // SC type tables are loaded on every path before returning.
                LoadAllSCTypesFromDataSource(dataSource, environmentNameTable);
                return eswsMatchIndexesFinal;
            }

            /// <summary>
            /// Filters already-loaded SC exercises by the condition alone. Direct exercise ids are
            /// used when the condition is keyed on them, and caller-given indexes narrow the
            /// candidates. It returns store indexes, possibly an empty array but never null.
            /// </summary>
            public int[] LoadSCExercisesFromExisting(ReportBreakdownConditionParsed condition, int[] restrictToSCExerciseIndexes)
            {
                int[] scDirectCandIndexes = null;
                StoreLevelNameTable condEvaluator = null;
                if (condition != null)
                {
                    if (condition.IdType == ReportBreakdownType.SCExercise
                        && condition.Ids.Length > 0)
                    {
                        // Only ids found in _scExerciseIdToIndex advance the count. Stale slots
                        // are trimmed, and the array becomes null when none resolve.
                        scDirectCandIndexes = new int[condition.Ids.Length];
                        int scDirectCandCount = 0;
                        foreach (int id in condition.Ids)
                            if (_scExerciseIdToIndex.TryGetValue(id, out scDirectCandIndexes[scDirectCandCount]))
                                scDirectCandCount += 1;
                        if (scDirectCandCount > 0)
                            Array.Resize(ref scDirectCandIndexes, scDirectCandCount);
                        else
                            scDirectCandIndexes = null;
                    }

                    // Evaluated per exercise by store index only when the ids did not resolve
                    // directly.
                    if (scDirectCandIndexes == null)
                        condEvaluator = StoreLevelNameTable.CreateForStore(ReportBreakdownType.SCExercise, this, null, StoreLevelNameTableCacheMode.WithinItem);
                }

                // Combine the direct indexes of specified by the caller with the ones calculated (if any).
                restrictToSCExerciseIndexes = CombineIndexArrays(restrictToSCExerciseIndexes, scDirectCandIndexes);

                // Find SC exercises that are candidate matches (before applying the condition).
                int scCandCount;
                // No index list means every loaded exercise is considered.
                if (restrictToSCExerciseIndexes == null)
                    scCandCount = _scExercises.Length;
                else
                    scCandCount = restrictToSCExerciseIndexes.Length;
                int[] scMatchIndexes = null;
                int scMatchCount = 0;
                for (int i = 0; i < scCandCount; i++)
                {
                    int candIndex;
                    if (restrictToSCExerciseIndexes == null)
                        candIndex = i;
                    else
                        candIndex = restrictToSCExerciseIndexes[i];

                    bool matched = true;
                    if (matched && condEvaluator != null)
                    {
                        condEvaluator.ItemIndex = candIndex;
                        if (!condition.IsMatch(condEvaluator))
                            matched = false;
                    }

                    if (matched)
                    {
                        // The buffer starts at min(16, candidates) and doubles when full. For
                        // example, 33 matches go through sizes 16, 32 and 64.
                        if (scMatchIndexes == null)
                            scMatchIndexes = new int[Math.Min(16, scCandCount)];
                        else if (scMatchCount >= scMatchIndexes.Length)
                            Array.Resize(ref scMatchIndexes, 2 * scMatchCount);
                        scMatchIndexes[scMatchCount] = candIndex;
                        scMatchCount += 1;
                    }
                }
                // Resizing also covers the null buffer, so zero matches yield an empty array.
                Array.Resize(ref scMatchIndexes, scMatchCount);
                return scMatchIndexes;
            }
        }

        #endregion Supporting Classes
    }
}
