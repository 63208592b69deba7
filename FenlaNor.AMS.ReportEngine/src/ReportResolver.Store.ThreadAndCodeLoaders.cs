/*
 * Loads conversation threads, thread roles, thread comments, code types and codes into the store's
 * growing entity arrays. Each FromExisting method filters what the store already holds: it picks
 * candidate store indexes, narrows them by parent ids and, where given, by a parsed condition read
 * through a StoreLevelNameTable. Each FromDataSource method fetches from an
 * IReportResolverDataSource and appends only entities whose id or key is not yet mapped, so
 * existing store indexes never move, then re-checks the condition unless the source reports the
 * pass exhausted. Helpers load regions, persons and code types with their code dictionaries on
 * demand.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FenlaNor.AMS.Expressions;
using FenlaNor.AMS.Layouts;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Reporting;
using DalneTor;
using DalneTor.Core;
using System.IO;

namespace FenlaNor.AMS.ReportEngine
{
    public sealed partial class ReportResolver : IReportResolver
    {
        sealed partial class Store
        {
            /// <summary>
            /// Turns match indexes into the match ids a data source query expects, keeping the
            /// input order. Returns null when no restriction is given, and
            /// LoadConversationThreadsFromDataSource passes that null on unchanged; an empty input
            /// array gives an empty id array, not null. Each index must be valid for
            /// GetMatchByIndex.
            /// </summary>
            private int[] GetMatchIdsForDBLookup
                (
                int[] restrictToMatchIndexes)
            {
                int[] result = null;

                if (restrictToMatchIndexes != null)
                {
                    result = new int[restrictToMatchIndexes.Length];
                    for (int j = 0; j < restrictToMatchIndexes.Length; ++j)
                        result[j] = GetMatchByIndex(restrictToMatchIndexes[j]).MatchId;
                }

                return result;
            }

            /// <summary>
            /// Filters conversation threads already in the store and returns their store indexes.
            /// Candidates are either all threads or the given index list, combined with any indexes
            /// found for the condition's thread ids. Each candidate is kept only if its
            /// conversation and match are in the requested sets and, when a name table was built,
            /// the condition matches it. The result is never null: with no match it is an empty
            /// array.
            /// </summary>
            public int[] LoadConversationThreadsFromExisting
                (int[] restrictToConversationIndexes,
                int[] restrictToMatchIndexes,
                ReportBreakdownConditionParsed condition,
                int[] restrictToConversationThreadIndexes)
            {
                #region Get restrictions
                // The match restriction is held as a set for quick Contains checks; a null set
                // leaves matches unfiltered in the loop below.
                HashSet<int> requestedMatchIds =
                    GetMatchIdsForExisting(restrictToMatchIndexes);
                HashSet<int> requestedConversationIds = null;

                // Null means no conversation restriction. Indexes are mapped to conversation ids
                // because threads carry ConversationId, not a conversation index.
                if (restrictToConversationIndexes != null)
                {
                    requestedConversationIds = new HashSet<int>();
                    foreach (int restrictToConversationIndex in restrictToConversationIndexes)
                        requestedConversationIds.Add
                            (GetConversationByIndex(restrictToConversationIndex).Id);
                }
                #endregion

                #region Get conversation thread-id-based restrictions and name table
                int[] idRestrictToConversationThreadIndexes = null;
                StoreLevelNameTable nameTable = null;
                if (condition != null)
                {
                    // When the condition names thread ids directly, they are mapped to store
                    // indexes instead of evaluating the condition per item. Ids not yet in the
                    // store are dropped.
                    if (condition.IdType == ReportBreakdownType.ConversationThread
                        && condition.Ids.Length != 0)
                    {
                        idRestrictToConversationThreadIndexes = new int[condition.Ids.Length];
                        int idRestrictCount = 0;
                        foreach (int id in condition.Ids)
                        {
                            // TryGetValue writes straight into the next free slot. A failed lookup
                            // leaves a default there but does not advance the count, so the next
                            // hit overwrites it. Example: ids 4, 9, 6 with only 4 and 6 known give
                            // slots [index of 4, index of 6] and a count of 2, trimmed below.
                            if (_conversationThreadIdToIndex.TryGetValue
                                    (id, out idRestrictToConversationThreadIndexes[idRestrictCount]))
                                ++idRestrictCount;
                        }
                        // If none of the ids are in the store, the id restriction is dropped
                        // entirely, which sends the code to the name-table path so the condition
                        // is evaluated item by item.
                        if (idRestrictCount > 0)
                            Array.Resize(ref idRestrictToConversationThreadIndexes, idRestrictCount);
                        else
                            idRestrictToConversationThreadIndexes = null;
                    }

                    // A name table is built only when no id restriction applies; with an id
                    // restriction the id lookup stands in for the condition and it is not
                    // evaluated again. Here the table gets no item list, and ItemIndex is later
                    // set to the store index itself, unlike the data-source methods.
                    if (idRestrictToConversationThreadIndexes == null)
                        nameTable = StoreLevelNameTable.CreateForStore
                            (ReportBreakdownType.ConversationThread, this, null,
                            StoreLevelNameTableCacheMode.WithinItem);
                }
                #endregion

                #region Create start collection
                // CombineIndexArrays merges the caller's index restriction with the id-derived
                // one; a null result means every thread in the store is a candidate.
                restrictToConversationThreadIndexes = CombineIndexArrays
                    (restrictToConversationThreadIndexes, idRestrictToConversationThreadIndexes);
                // start is the number of candidates, not a store index: the length of the
                // restriction list or of the whole thread array.
                int start;
                if (restrictToConversationThreadIndexes == null)
                    start = _conversationThreads.Length;
                else
                    start = restrictToConversationThreadIndexes.Length;
                #endregion

                // resultIndexes is allocated lazily at the first match, sized Math.Min(16, start),
                // and doubled when full. Example: with start 100, the 17th match finds length 16
                // and resultCount 16 and resizes to 32.
                int[] resultIndexes = null;
                int resultCount = 0;
                for (int j = 0; j < start; ++j)
                {
                    int index;
                    // Either walk the store in order or follow the restriction list, which may be
                    // in any order; the result keeps that order.
                    if (restrictToConversationThreadIndexes == null)
                        index = j;
                    else
                        index = restrictToConversationThreadIndexes[j];
                    ConversationThread entity = _conversationThreads[index];

                    // f stays true until a filter rejects the entity; each later check is skipped
                    // once it is false.
                    bool f = true;

                    if (f && requestedConversationIds != null
                            && !requestedConversationIds.Contains(entity.ConversationId))
                        f = false;
                    if (f && requestedMatchIds != null
                            && !requestedMatchIds.Contains(entity.MatchId))
                        f = false;
                    if (f && nameTable != null)
                    {
                        // Positions the shared name table on this thread before the condition
                        // reads its fields.
                        nameTable.ItemIndex = index;
                        if (!condition.IsMatch(nameTable))
                            f = false;
                    }

                    if (f)
                    {
                        if (resultIndexes == null)
                            resultIndexes = new int[Math.Min(16, start)];
                        else if (resultIndexes.Length <= resultCount)
                            Array.Resize(ref resultIndexes, 2 * resultCount);
                        resultIndexes[resultCount] = index;
                        ++resultCount;
                    }
                }

                // Trims to the match count. When nothing matched resultIndexes is still null, and
                // Array.Resize on a null array creates a new empty one, so callers always get an
                // array.
                Array.Resize(ref resultIndexes, resultCount);
                return resultIndexes;
            }

            /// <summary>
            /// Fetches conversation threads from the data source, appends new ones to the store and
            /// returns store indexes for each returned thread that passes the condition. The flow
            /// is: translate restrictions to ids, load, merge by thread id, load missing creator
            /// and modifier persons for newly added threads, then re-evaluate the condition unless
            /// the source reports this pass exhausted. The person-related flags are handed
            /// unchanged to LoadPersonsFromDataSource.
            /// </summary>
            public int[] LoadConversationThreadsFromDataSource
                (IReportResolverDataSource dataSource, int[] restrictToConversationIndexes,
                int[] restrictToMatchIndexes, ReportBreakdownConditionParsed condition,
                EnvironmentNameTable environmentNameTable, bool loadPersonPortraits,
                bool loadInjurySummaryDataByPerson, bool loadInjuryStatusDataByPerson,
                bool loadPersonProfileData)
            {
                // Conversation indexes are converted to ids because the data source is queried by
                // id; null means no conversation restriction.
                int[] requestedConversationIds = null;

                if (restrictToConversationIndexes != null)
                {
                    requestedConversationIds = new int[restrictToConversationIndexes.Length];
                    for (int j = 0; j < restrictToConversationIndexes.Length; ++j)
                        requestedConversationIds[j] = GetConversationByIndex(restrictToConversationIndexes[j]).Id;
                }

                int[] requestedMatchIds = GetMatchIdsForDBLookup(restrictToMatchIndexes);

                // Current thread count; everything appended below lands at or after this index,
                // which lets later steps touch only the new threads.
                int baseIndex = _conversationThreads.Length;

                bool exhaustedThreadDataSource;
                bool thisPassExhausted;
                // A null field list is passed to the data source as is.
                ConversationThreadFieldIndex[] fields = null;
                ConversationThread[] entities = dataSource.LoadConversationThreads
                    (fields, requestedConversationIds, requestedMatchIds, condition,
                    environmentNameTable, out exhaustedThreadDataSource, out thisPassExhausted);

                #region Deal with conversation threads loaded from db
                // result is parallel to entities: one store index per loaded entity, whether newly
                // appended or already present.
                int[] result = new int[entities.Length];
                int resultCount = 0;
                if (entities.Length > 0)
                {
                    // Grows the store for the case where every loaded thread is new; the unused
                    // tail is trimmed after the merge.
                    Array.Resize(ref _conversationThreads, baseIndex + entities.Length);

                    // j is the next free store slot and, after the loop, the new store length.
                    int j = baseIndex;
                    // checked makes any int overflow in the index arithmetic throw
                    // OverflowException instead of wrapping.
                    checked
                    {
                        for (int i = 0; i < entities.Length; ++i)
                        {
                            int id = entities[i].Id;

                            int index;
                            // Threads already known by id keep their existing index and are not
                            // replaced. The id is added to the map at once, so a repeat within
                            // this batch resolves to the first copy. Example: baseIndex 10, loaded
                            // ids 5 (already at index 2), 7, 7 give result [2, 10, 10] and a store
                            // length of 11.
                            if (!_conversationThreadIdToIndex.TryGetValue(id, out index))
                            {
                                _conversationThreads[j] = entities[i];
                                index = j;
                                ++j;

                                _conversationThreadIdToIndex.Add(id, index);
                            }

                            result[resultCount] = index;
                            ++resultCount;
                        }
                    }

                    // Trims the growth slack so _conversationThreads.Length again equals the
                    // number of stored threads.
                    Array.Resize(ref _conversationThreads, j);
                }
                #endregion

                #region Get creator and modifiedby persons
                // Only threads appended in this call are scanned, so persons referenced by threads
                // that were already stored are not looked at here.
                if (_conversationThreads.Length > baseIndex)
                {
                    HashSet<int> personIds = new HashSet<int>();
                    checked
                    {
                        for (int j = baseIndex; j < _conversationThreads.Length; ++j)
                        {
                            // Both the creator and the last modifier are collected. FP.UnknownId
                            // marks an absent person and is skipped, as are ids already collected
                            // or already in the store, where a FindPersonIndex below zero counts
                            // as not present.
                            foreach (int personId in new int[] { _conversationThreads[j].Creator, _conversationThreads[j].ModifiedBy })
                            {
                                if (personId != FP.UnknownId
                                        && !personIds.Contains(personId)
                                        && FindPersonIndex(personId) < 0)
                                    personIds.Add(personId);
                            }
                        }
                    }

                    if (personIds.Count > 0)
                    {
                        // Missing persons are fetched in one data-source call through an id-based
                        // condition rather than one call per person.
                        ReportBreakdownConditionParsed personsCondition = BuildPersonIdCondition
                            (personIds, environmentNameTable);

                        LoadPersonsFromDataSource(dataSource, personsCondition,
                            environmentNameTable, loadPersonPortraits,
                            loadInjurySummaryDataByPerson, loadInjuryStatusDataByPerson, false,
                            loadPersonProfileData);
                    }
                }
                #endregion

                int[] resultIndexes;
                #region Refine result
                // The condition is re-applied locally only when it exists and the source did not
                // report thisPassExhausted; otherwise every loaded thread is returned, with
                // duplicate indexes if the source repeated an id.
                if (condition == null || thisPassExhausted)
                {
                    resultIndexes = result;
                }
                else
                {
                    // This name table is built over the result list, so ItemIndex below is the
                    // position j in result, not the store index.
                    StoreLevelNameTable nameTable = StoreLevelNameTable.CreateForStore
                        (ReportBreakdownType.ConversationThread, this, result,
                        StoreLevelNameTableCacheMode.WithinItem);

                    // Sized for the case where every item matches, then trimmed to the match
                    // count.
                    resultIndexes = new int[result.Length];
                    int resultIndexCount = 0;
                    checked
                    {
                        for (int j = 0; j < result.Length; ++j)
                        {
                            int index = result[j];

                            bool f = true;

                            if (f)
                            {
                                nameTable.ItemIndex = j;
                                f = condition.IsMatch(nameTable);
                            }

                            if (f)
                            {
                                resultIndexes[resultIndexCount] = index;
                                ++resultIndexCount;
                            }
                        }
                    }
                    Array.Resize(ref resultIndexes, resultIndexCount);
                }
                #endregion

                return resultIndexes;
            }


            /// <summary>
            /// Filters thread roles already in the store by parent thread and by the condition,
            /// returning their store indexes. Unlike threads, roles have no id-based shortcut, so a
            /// non-null condition is always evaluated item by item through the name table. The
            /// result is never null.
            /// </summary>
            public int[] LoadConversationThreadRolesFromExisting
                (int[] restrictToConversationThreadIndexes,
                ReportBreakdownConditionParsed condition,
                int[] restrictToConversationThreadRoleIndexes)
            {
                #region Get conversation id restrictions
                // Thread indexes become a set of thread ids, matched below against each role's
                // ThreadId; null leaves roles unfiltered by thread.
                HashSet<int> requestedConversationThreadIds = null;
                if (restrictToConversationThreadIndexes != null)
                {
                    requestedConversationThreadIds = new HashSet<int>();
                    foreach (int restrictToConversationThreadIndex in restrictToConversationThreadIndexes)
                        requestedConversationThreadIds.Add
                            (GetConversationThreadByIndex(restrictToConversationThreadIndex).Id);
                }
                #endregion

                #region Get thread-role-id-based restrictions and name table
                // Nothing assigns this, so it stays null and the name table is created whenever a
                // condition is given.
                int[] idRestrictToConversationThreadRoleIndexes = null;

                StoreLevelNameTable nameTable = null;
                if (condition != null
                        && idRestrictToConversationThreadRoleIndexes == null)
                    nameTable = StoreLevelNameTable.CreateForStore
                        (ReportBreakdownType.ConversationThreadRole, this, null,
                        StoreLevelNameTableCacheMode.WithinItem);
                #endregion

                #region Create start collection
                // Candidates come from the caller's list as combined here; a null result means all
                // stored roles.
                restrictToConversationThreadRoleIndexes = CombineIndexArrays
                    (restrictToConversationThreadRoleIndexes, idRestrictToConversationThreadRoleIndexes);
                int start;
                if (restrictToConversationThreadRoleIndexes == null)
                    start = _conversationThreadRoles.Length;
                else
                    start = restrictToConversationThreadRoleIndexes.Length;
                #endregion

                int[] resultIndexes = null;
                int resultCount = 0;
                for (int j = 0; j < start; ++j)
                {
                    int index;
                    if (restrictToConversationThreadRoleIndexes == null)
                        index = j;
                    else
                        index = restrictToConversationThreadRoleIndexes[j];
                    ConversationThreadRole entity = _conversationThreadRoles[index];

                    bool f = true;

                    if (f && requestedConversationThreadIds != null
                            && !requestedConversationThreadIds.Contains(entity.ThreadId))
                        f = false;
                    if (f && nameTable != null)
                    {
                        // The name table was built with no item list, so it is addressed by store
                        // index.
                        nameTable.ItemIndex = index;
                        if (!condition.IsMatch(nameTable))
                            f = false;
                    }

                    if (f)
                    {
                        // Same lazy growth as the thread filter: first allocation Math.Min(16,
                        // start), doubling when full.
                        if (resultIndexes == null)
                            resultIndexes = new int[Math.Min(16, start)];
                        else if (resultIndexes.Length <= resultCount)
                            Array.Resize(ref resultIndexes, 2 * resultCount);
                        resultIndexes[resultCount] = index;
                        ++resultCount;
                    }
                }

                // Array.Resize turns a null result into an empty array.
                Array.Resize(ref resultIndexes, resultCount);
                return resultIndexes;
            }

            /// <summary>
            /// Fetches thread roles for the given threads from the data source, appends roles not
            /// yet stored and returns store indexes for loaded roles that pass the condition. Roles
            /// are identified by the pair of thread id and role type id, so the store holds at most
            /// one role per type per thread.
            /// </summary>
            public int[] LoadConversationThreadRolesFromDataSource
                (IReportResolverDataSource dataSource,
                int[] restrictToConversationThreadIndexes,
                ReportBreakdownConditionParsed condition,
                EnvironmentNameTable environmentNameTable)
            {
                // Thread indexes are converted to thread ids for the query; null means roles of
                // any thread.
                int[] requestedConversationThreadIds = null;

                if (restrictToConversationThreadIndexes != null)
                {
                    requestedConversationThreadIds = new int[restrictToConversationThreadIndexes.Length];
                    for (int j = 0; j < restrictToConversationThreadIndexes.Length; ++j)
                        requestedConversationThreadIds[j] = GetConversationThreadByIndex(restrictToConversationThreadIndexes[j]).Id;
                }

                // New roles are appended from this index on.
                int baseIndex = _conversationThreadRoles.Length;

                bool exhaustedThreadDataSource;
                bool thisPassExhausted;
                ConversationThreadRoleFieldIndex[] fields = null;
                ConversationThreadRole[] entities = dataSource.LoadConversationThreadRoles
                    (fields, requestedConversationThreadIds, condition, environmentNameTable,
                    out exhaustedThreadDataSource, out thisPassExhausted);

                #region Deal with conversation thread roles loaded from db
                int[] result = new int[entities.Length];
                int resultCount = 0;
                if (entities.Length > 0)
                {
                    // Grows for the case where every loaded role is new; trimmed to j afterwards.
                    Array.Resize(ref _conversationThreadRoles, baseIndex + entities.Length);

                    int j = baseIndex;
                    checked
                    {
                        for (int i = 0; i < entities.Length; ++i)
                        {
                            int threadId = entities[i].ThreadId;
                            int roleTypeId = entities[i].RoleTypeId;
                            // The (ThreadId, RoleTypeId) tuple is the store key, and Tuple
                            // compares by value, so two loads of the same pair map to one index.
                            // Example: roles (3, 1), (3, 2), (3, 1) with none stored and baseIndex
                            // 0 give result [0, 1, 0] and two stored roles.
                            Tuple<int, int> key = Tuple.Create(threadId, roleTypeId);

                            int threadRoleIndex;
                            if (!_conversationThreadRoleIdToIndex.TryGetValue(key, out threadRoleIndex))
                            {
                                _conversationThreadRoles[j] = entities[i];
                                threadRoleIndex = j;
                                ++j;

                                _conversationThreadRoleIdToIndex.Add(key, threadRoleIndex);
                            }

                            result[resultCount] = threadRoleIndex;
                            ++resultCount;
                        }
                    }

                    Array.Resize(ref _conversationThreadRoles, j);
                }
                #endregion

                int[] resultIndexes;
                #region Refine result
                // Local re-check of the condition, skipped when there is no condition or the
                // source reports thisPassExhausted.
                if (condition == null || thisPassExhausted)
                {
                    resultIndexes = result;
                }
                else
                {
                    // Built over result, so ItemIndex takes positions in result rather than store
                    // indexes.
                    StoreLevelNameTable nameTable = StoreLevelNameTable.CreateForStore
                        (ReportBreakdownType.ConversationThreadRole, this, result,
                        StoreLevelNameTableCacheMode.WithinItem);

                    resultIndexes = new int[result.Length];
                    int resultIndexCount = 0;
                    checked
                    {
                        for (int j = 0; j < result.Length; ++j)
                        {
                            int index = result[j];

                            bool f = true;

                            if (f)
                            {
                                nameTable.ItemIndex = j;
                                f = condition.IsMatch(nameTable);
                            }

                            if (f)
                            {
                                resultIndexes[resultIndexCount] = index;
                                ++resultIndexCount;
                            }
                        }
                    }
                    Array.Resize(ref resultIndexes, resultIndexCount);
                }
                #endregion

                return resultIndexes;
            }
            

            /// <summary>
            /// Filters thread comments already in the store by parent thread id and by the
            /// condition, returning store indexes in candidate order, never null. When the
            /// condition lists comment ids, those are resolved through
            /// _conversationThreadCommentIdToIndex and replace per-item evaluation, as in the
            /// thread filter.
            /// </summary>
            public int[] LoadConversationThreadCommentsFromExisting
                (int[] restrictToConversationThreadIndexes,
                ReportBreakdownConditionParsed condition,
                int[] restrictToConversationThreadCommentIndexes)
            {
                #region Get conversation id restrictions
                // Set of parent thread ids; each comment is kept only if its ParentThreadId is in
                // it.
                HashSet<int> requestedConversationThreadIds = null;
                if (restrictToConversationThreadIndexes != null)
                {
                    requestedConversationThreadIds = new HashSet<int>();
                    foreach (int restrictToConversationThreadIndex in restrictToConversationThreadIndexes)
                        requestedConversationThreadIds.Add
                            (GetConversationThreadByIndex(restrictToConversationThreadIndex).Id);
                }
                #endregion

                #region Get thread comment-id-based restrictions and name table
                int[] idRestrictToConversationThreadCommentIndexes = null;

                StoreLevelNameTable nameTable = null;
                if (condition != null)
                {
                    // Ids found in the store become the candidate indexes; unknown ids are
                    // skipped.
                    if (condition.IdType == ReportBreakdownType.ConversationThreadComment
                        && condition.Ids.Length != 0)
                    {
                        idRestrictToConversationThreadCommentIndexes = new int[condition.Ids.Length];
                        int idRestrictCount = 0;
                        foreach (int id in condition.Ids)
                        {
                            // The out argument fills the next slot directly; a failed lookup's
                            // slot is overwritten by the next success because the count is not
                            // advanced.
                            if (_conversationThreadCommentIdToIndex.TryGetValue
                                    (id, out idRestrictToConversationThreadCommentIndexes[idRestrictCount]))
                                ++idRestrictCount;
                        }
                        if (idRestrictCount > 0)
                            Array.Resize(ref idRestrictToConversationThreadCommentIndexes, idRestrictCount);
                        else
                            idRestrictToConversationThreadCommentIndexes = null;
                    }

                    // The condition is evaluated per item only when the id path produced no
                    // indexes, including when none of the listed ids was found.
                    if (idRestrictToConversationThreadCommentIndexes == null)
                        nameTable = StoreLevelNameTable.CreateForStore
                            (ReportBreakdownType.ConversationThreadComment, this, null,
                            StoreLevelNameTableCacheMode.WithinItem);
                }
                #endregion

                #region Create start collection
                restrictToConversationThreadCommentIndexes = CombineIndexArrays
                    (restrictToConversationThreadCommentIndexes, idRestrictToConversationThreadCommentIndexes);
                int start;
                if (restrictToConversationThreadCommentIndexes == null)
                    start = _conversationThreadComments.Length;
                else
                    start = restrictToConversationThreadCommentIndexes.Length;
                #endregion

                int[] resultIndexes = null;
                int resultCount = 0;
                for (int j = 0; j < start; ++j)
                {
                    int index;
                    if (restrictToConversationThreadCommentIndexes == null)
                        index = j;
                    else
                        index = restrictToConversationThreadCommentIndexes[j];
                    ConversationThreadComment entity = _conversationThreadComments[index];

                    bool f = true;

                    if (f && requestedConversationThreadIds != null
                            && !requestedConversationThreadIds.Contains
                                    (entity.ParentThreadId))
                        f = false;
                    if (f && nameTable != null)
                    {
                        // Store index, because this name table has no item list.
                        nameTable.ItemIndex = index;
                        if (!condition.IsMatch(nameTable))
                            f = false;
                    }

                    if (f)
                    {
                        if (resultIndexes == null)
                            resultIndexes = new int[Math.Min(16, start)];
                        else if (resultIndexes.Length <= resultCount)
                            Array.Resize(ref resultIndexes, 2 * resultCount);
                        resultIndexes[resultCount] = index;
                        ++resultCount;
                    }
                }

                // Trims to the match count, or creates an empty array when nothing matched.
                Array.Resize(ref resultIndexes, resultCount);
                return resultIndexes;
            }

            /// <summary>
            /// Loads thread comments for the given threads, appends comments whose Id is not yet
            /// stored and returns one store index per loaded comment that passes the condition.
            /// Comments already in the store keep their slot and are not overwritten by the newly
            /// loaded copy.
            /// </summary>
            public int[] LoadConversationThreadCommentsFromDataSource
                (IReportResolverDataSource dataSource,
                int[] restrictToConversationThreadIndexes,
                ReportBreakdownConditionParsed condition,
                EnvironmentNameTable environmentNameTable)
            {
                // Thread ids for the query; null asks for comments of any thread.
                int[] requestedConversationThreadIds = null;

                if (restrictToConversationThreadIndexes != null)
                {
                    requestedConversationThreadIds = new int[restrictToConversationThreadIndexes.Length];
                    for (int j = 0; j < restrictToConversationThreadIndexes.Length; ++j)
                        requestedConversationThreadIds[j] = GetConversationThreadByIndex(restrictToConversationThreadIndexes[j]).Id;
                }

                int baseIndex = _conversationThreadComments.Length;

                bool exhaustedThreadDataSource;
                bool thisPassExhausted;
                ConversationThreadCommentFieldIndex[] fields = null;
                ConversationThreadComment[] entities = dataSource.LoadConversationThreadComments
                    (fields, requestedConversationThreadIds, condition, environmentNameTable,
                    out exhaustedThreadDataSource, out thisPassExhausted);

                #region Deal with conversation thread comments loaded from db
                int[] result = new int[entities.Length];
                int resultCount = 0;
                if (entities.Length > 0)
                {
                    // Grows for the case where every loaded comment is new; trimmed to j after the
                    // merge.
                    Array.Resize(ref _conversationThreadComments, baseIndex + entities.Length);

                    int j = baseIndex;
                    checked
                    {
                        for (int i = 0; i < entities.Length; ++i)
                        {
                            int id = entities[i].Id;

                            int threadCommentIndex;
                            // Known ids reuse the stored index; new ids take the next slot and are
                            // registered at once, so a repeated id in the same batch resolves to
                            // that slot.
                            if (!_conversationThreadCommentIdToIndex.TryGetValue(id, out threadCommentIndex))
                            {
                                _conversationThreadComments[j] = entities[i];
                                threadCommentIndex = j;
                                ++j;

                                _conversationThreadCommentIdToIndex.Add(id, threadCommentIndex);
                            }

                            result[resultCount] = threadCommentIndex;
                            ++resultCount;
                        }
                    }

                    Array.Resize(ref _conversationThreadComments, j);
                }
                #endregion

                int[] resultIndexes;
                #region Refine result
                // Without a condition, or when the source reports thisPassExhausted, every loaded
                // comment's index is returned.
                if (condition == null || thisPassExhausted)
                {
                    resultIndexes = result;
                }
                else
                {
                    // Name table over result; ItemIndex below is the position in result, which is
                    // why j and not index is assigned.
                    StoreLevelNameTable nameTable = StoreLevelNameTable.CreateForStore
                        (ReportBreakdownType.ConversationThreadComment, this, result,
                        StoreLevelNameTableCacheMode.WithinItem);

                    resultIndexes = new int[result.Length];
                    int resultIndexCount = 0;
                    checked
                    {
                        for (int j = 0; j < result.Length; ++j)
                        {
                            int index = result[j];

                            bool f = true;

                            if (f)
                            {
                                nameTable.ItemIndex = j;
                                f = condition.IsMatch(nameTable);
                            }

                            if (f)
                            {
                                resultIndexes[resultIndexCount] = index;
                                ++resultIndexCount;
                            }
                        }
                    }
                    Array.Resize(ref resultIndexes, resultIndexCount);
                }
                #endregion

                return resultIndexes;
            }


            /// <summary>
            /// Filters code types already in the store by the condition and returns their store
            /// indexes. Code types have no parent restriction. A condition that lists code type ids
            /// is resolved through _codeTypeIdToIndex and then not evaluated again; otherwise it is
            /// evaluated per item through a name table.
            /// </summary>
            public int[] LoadCodeTypesFromExisting
                (ReportBreakdownConditionParsed condition,
                int[] restrictToCodeTypeIndexes)
            {
                #region Get code type id-based restrictions and name table
                int[] idRestrictToCodeTypeIndexes = null;
                StoreLevelNameTable nameTable = null;
                if (condition != null)
                {
                    if (condition.IdType == ReportBreakdownType.CodeType
                        && condition.Ids.Length != 0)
                    {
                        idRestrictToCodeTypeIndexes = new int[condition.Ids.Length];
                        int idRestrictCount = 0;
                        foreach (int id in condition.Ids)
                        {
                            // Writes the found index into the next slot; misses do not advance the
                            // count, so their slot is reused.
                            if (_codeTypeIdToIndex.TryGetValue(id, out idRestrictToCodeTypeIndexes[idRestrictCount]))
                                ++idRestrictCount;
                        }
                        // If no listed id is known the restriction stays null, which switches to
                        // per-item evaluation below.
                        if (idRestrictCount > 0)
                            Array.Resize(ref idRestrictToCodeTypeIndexes, idRestrictCount);
                        else
                            idRestrictToCodeTypeIndexes = null;
                    }

                    if (idRestrictToCodeTypeIndexes == null)
                        nameTable = StoreLevelNameTable.CreateForStore
                            (ReportBreakdownType.CodeType, this, null,
                            StoreLevelNameTableCacheMode.WithinItem);
                }
                #endregion

                #region Create start collection
                restrictToCodeTypeIndexes = CombineIndexArrays
                    (restrictToCodeTypeIndexes, idRestrictToCodeTypeIndexes);
                int start;
                // Null after combining means every stored code type is a candidate.
                if (restrictToCodeTypeIndexes == null)
                    start = _codeTypes.Length;
                else
                    start = restrictToCodeTypeIndexes.Length;
                #endregion

                int[] resultIndexes = null;
                int resultCount = 0;
                for (int j = 0; j < start; ++j)
                {
                    int index;
                    if (restrictToCodeTypeIndexes == null)
                        index = j;
                    else
                        index = restrictToCodeTypeIndexes[j];

                    // No entity is read here: the condition, if any, is the only filter.
                    bool f = true;

                    if (f && nameTable != null)
                    {
                        nameTable.ItemIndex = index;
                        if (!condition.IsMatch(nameTable))
                            f = false;
                    }

                    if (f)
                    {
                        if (resultIndexes == null)
                            resultIndexes = new int[Math.Min(16, start)];
                        else if (resultIndexes.Length <= resultCount)
                            Array.Resize(ref resultIndexes, 2 * resultCount);
                        resultIndexes[resultCount] = index;
                        ++resultCount;
                    }
                }

                // Returns an empty array, not null, when nothing matched.
                Array.Resize(ref resultIndexes, resultCount);
                return resultIndexes;
            }
            
            /// <summary>
            /// Loads code types from the data source, appends new ones, fills a code dictionary for
            /// each newly appended type with a second data-source call, and returns store indexes
            /// for loaded types that pass the condition. _codeTypes_codeDictionary is kept parallel
            /// to _codeTypes: entry i holds the codes of the type at index i.
            /// </summary>
            public int[] LoadCodeTypesFromDataSource
                (IReportResolverDataSource dataSource,
                ReportBreakdownConditionParsed condition,
                EnvironmentNameTable environmentNameTable)
            {
                int baseIndex = _codeTypes.Length;

                bool exhaustedCodeTypeDataSource;
                bool thisPassExhausted;
                CodeTypeFieldIndex[] fields = null;
                // The second argument is null, so no id list is passed here, unlike the thread
                // loaders.
                CodeType[] entities = dataSource.LoadCodeTypes(fields, null,
                    condition, environmentNameTable,
                    out exhaustedCodeTypeDataSource, out thisPassExhausted);

                #region Deal with code types loaded from db
                int[] result = new int[entities.Length];
                int resultCount = 0;
                if (entities.Length > 0)
                {
                    Array.Resize(ref _codeTypes, baseIndex + entities.Length);

                    int j = baseIndex;
                    checked
                    {
                        for (int i = 0; i < entities.Length; ++i)
                        {
                            // Code types are keyed by CodeTypeId; a known id reuses its index and
                            // the stored type is kept.
                            int id = entities[i].CodeTypeId;

                            int index;
                            if (!_codeTypeIdToIndex.TryGetValue(id, out index))
                            {
                                _codeTypes[j] = entities[i];
                                index = j;
                                ++j;

                                _codeTypeIdToIndex.Add(id, index);
                            }

                            result[resultCount] = index;
                            ++resultCount;
                        }
                    }

                    Array.Resize(ref _codeTypes, j);
                }

                // Runs only when at least one type was appended; types already stored keep their
                // existing dictionaries.
                if (_codeTypes.Length > baseIndex)
                {
                    #region Load all needed codes in the code dictionary array
                    // Extends the parallel dictionary array to the new type count; existing
                    // entries keep their positions.
                    Array.Resize(ref _codeTypes_codeDictionary, _codeTypes.Length);
                    int[] codeTypeIds = new int[_codeTypes.Length - baseIndex];
                    checked
                    {
                        for (int j = baseIndex; j < _codeTypes.Length; ++j)
                        {
                            codeTypeIds[j - baseIndex] = _codeTypes[j].CodeTypeId;
                            // Each new type starts with an empty dictionary, so a type that gets
                            // no codes still has a non-null entry.
                            _codeTypes_codeDictionary[j] = new Dictionary<int, Code>();
                        }
                    }

                    bool exhaustedCodeDataSource;
                    bool thisCodePassExhausted;
                    CodeFieldIndex[] codeFields = null;
                    // One call loads the codes for all new type ids together.
                    Code[] codes = dataSource.LoadCodes(codeFields, codeTypeIds, null,
                        environmentNameTable,
                        out exhaustedCodeDataSource, out thisCodePassExhausted);

                    checked
                    {
                        foreach (Code c in codes)
                        {
                            int index;
                            // Codes go only into dictionaries of types appended in this call;
                            // codes for any other type are ignored. Dictionary.Add throws
                            // ArgumentException if the source returns the same CodeId twice for
                            // one type.
                            if (_codeTypeIdToIndex.TryGetValue(c.CodeTypeId, out index) && index >= baseIndex && index < _codeTypes.Length)
                                _codeTypes_codeDictionary[index].Add(c.CodeId, c);
                        }
                    }
                    #endregion
                }
                #endregion

                int[] resultIndexes;
                #region Refine result
                // Local condition check, skipped with no condition or an exhausted pass. Code
                // dictionaries were already loaded for every new type, whether or not it passes
                // here.
                if (condition == null || thisPassExhausted)
                {
                    resultIndexes = result;
                }
                else
                {
                    // Built over result, so ItemIndex is the position j.
                    StoreLevelNameTable nameTable = StoreLevelNameTable.CreateForStore
                        (ReportBreakdownType.CodeType, this, result,
                        StoreLevelNameTableCacheMode.WithinItem);

                    resultIndexes = new int[result.Length];
                    int resultIndexCount = 0;
                    checked
                    {
                        for (int j = 0; j < result.Length; ++j)
                        {
                            int index = result[j];

                            bool f = true;

                            if (f)
                            {
                                nameTable.ItemIndex = j;
                                f = condition.IsMatch(nameTable);
                            }

                            if (f)
                            {
                                resultIndexes[resultIndexCount] = index;
                                ++resultIndexCount;
                            }
                        }
                    }
                    Array.Resize(ref resultIndexes, resultIndexCount);
                }
                #endregion

                return resultIndexes;
            }
            /// <summary>
            /// Makes sure each code type id in codeTypeIds is in the store with its code
            /// dictionary, fetching only unknown ids in one call through the _dataSource field. The
            /// two out arrays are read as parallel: element i of newCodeTypeCodeDictionaryIds holds
            /// the codes for element i of newCodeTypes.
            /// </summary>
            private void LoadAllCodeTypes(ICollection<int> codeTypeIds)
            {
                // A set, so an id repeated in the input is requested once.
                HashSet<int> unknownIds = new HashSet<int>();
                foreach (int codeTypeId in codeTypeIds)
                {
                    if (!_codeTypeIdToIndex.ContainsKey(codeTypeId))
                        unknownIds.Add(codeTypeId);
                }

                // Nothing to fetch when all ids are known; the data source is not called.
                if (unknownIds.Count > 0)
                {
                    // Store length before the load; new types are appended from here.
                    int osz = _codeTypes.Length;
                    int[] items = new int[unknownIds.Count];
                    unknownIds.CopyTo(items, 0);
                    CodeType[] newCodeTypes;
                    Code[][] newCodeTypeCodeDictionaryIds;
                    _dataSource.LoadCodeTypes(items, out newCodeTypes, out newCodeTypeCodeDictionaryIds);

                    // An empty reply leaves both arrays unchanged.
                    if (newCodeTypes.Length != 0)
                    {
                        checked
                        {
                            // Both parallel arrays grow by the reply size; the slack is trimmed to
                            // sz at the end.
                            Array.Resize(ref _codeTypes, _codeTypes.Length + newCodeTypes.Length);
                            Array.Resize(ref _codeTypes_codeDictionary, _codeTypes_codeDictionary.Length + newCodeTypes.Length);

                            int sz = osz;
                            for (int i = 0; i < newCodeTypes.Length; ++i)
                            {
                                CodeType codeType = newCodeTypes[i];
                                Code[] codes = newCodeTypeCodeDictionaryIds[i];

                                // Null entries in the reply are skipped and take no slot.
                                if (codeType != null)
                                {
                                    int codeTypeId = codeType.CodeTypeId;

                                    int index;
                                    // A type id already stored, or repeated in the reply, is not
                                    // added again; the first copy wins.
                                    if (!_codeTypeIdToIndex.TryGetValue(codeTypeId, out index))
                                    {
                                        Dictionary<int, Code> dict = new Dictionary<int, Code>(codes.Length);
                                        // The indexer is used rather than Add, so a CodeId
                                        // repeated within one type overwrites the earlier code
                                        // instead of throwing.
                                        foreach (Code code in codes)
                                            dict[code.CodeId] = code;

                                        // The type and its dictionary share index sz, keeping the
                                        // two arrays parallel.
                                        index = sz;
                                        _codeTypes[index] = codeType;
                                        _codeTypes_codeDictionary[index] = dict;
                                        ++sz;

                                        _codeTypeIdToIndex.Add(codeTypeId, index);
                                    }
                                }
                            }
                            // Trims both arrays to the same length sz.
                            Array.Resize(ref _codeTypes, sz);
                            Array.Resize(ref _codeTypes_codeDictionary, sz);
                        }
                    }
                }
            }

            /// <summary>
            /// Filters codes already in the store by code type and by the condition, returning
            /// store indexes, never null. Codes have no id-based shortcut, so any condition is
            /// evaluated per item.
            /// </summary>
            public int[] LoadCodesFromExisting
                (int[] restrictToCodeTypeIndexes,
                ReportBreakdownConditionParsed condition,
                int[] restrictToCodeIndexes)
            {
                #region Get code type id-based restrictions
                // Code type indexes become CodeTypeId values matched against each code's
                // CodeTypeId; null leaves codes unfiltered by type.
                HashSet<int> requestedCodeTypeIds = null;

                if (restrictToCodeTypeIndexes != null)
                {
                    requestedCodeTypeIds = new HashSet<int>();
                    foreach (int restrictToCodeTypeIndex in restrictToCodeTypeIndexes)
                        requestedCodeTypeIds.Add(GetCodeTypeByIndex(restrictToCodeTypeIndex).CodeTypeId);
                }
                #endregion

                #region Get code-id-based restrictions and name table
                // Never assigned, so the name table is built whenever a condition is given.
                int[] idRestrictToCodeIndexes = null;

                StoreLevelNameTable nameTable = null;
                if (condition != null
                        && idRestrictToCodeIndexes == null)
                    nameTable = StoreLevelNameTable.CreateForStore
                        (ReportBreakdownType.Code, this, null,
                        StoreLevelNameTableCacheMode.WithinItem);
                #endregion

                #region Create start collection
                restrictToCodeIndexes = CombineIndexArrays
                    (restrictToCodeIndexes, idRestrictToCodeIndexes);
                int start;
                if (restrictToCodeIndexes == null)
                    start = _codes.Length;
                else
                    start = restrictToCodeIndexes.Length;
                #endregion

                int[] resultIndexes = null;
                int resultCount = 0;
                for (int j = 0; j < start; ++j)
                {
                    int index;
                    if (restrictToCodeIndexes == null)
                        index = j;
                    else
                        index = restrictToCodeIndexes[j];
                    Code entity = _codes[index];

                    bool f = true;

                    if (f && requestedCodeTypeIds != null
                            && !requestedCodeTypeIds.Contains(entity.CodeTypeId))
                        f = false;
                    if (f && nameTable != null)
                    {
                        // Store index, since this name table has no item list.
                        nameTable.ItemIndex = index;
                        if (!condition.IsMatch(nameTable))
                            f = false;
                    }

                    if (f)
                    {
                        if (resultIndexes == null)
                            resultIndexes = new int[Math.Min(16, start)];
                        else if (resultIndexes.Length <= resultCount)
                            Array.Resize(ref resultIndexes, 2 * resultCount);
                        resultIndexes[resultCount] = index;
                        ++resultCount;
                    }
                }

                // Empty array when nothing matched.
                Array.Resize(ref resultIndexes, resultCount);
                return resultIndexes;
            }

            /// <summary>
            /// Loads codes for the given code types into the flat _codes store, which is separate
            /// from the per-type dictionaries in _codeTypes_codeDictionary, and returns store
            /// indexes for loaded codes that pass the condition. A code is identified by the pair
            /// of CodeTypeId and CodeId, so equal CodeIds under different types are stored
            /// separately.
            /// </summary>
            public int[] LoadCodesFromDataSource
                (IReportResolverDataSource dataSource,
                int[] restrictToCodeTypeIndexes,
                ReportBreakdownConditionParsed condition,
                EnvironmentNameTable environmentNameTable)
            {
                // Type ids for the query; null asks for codes of any type.
                int[] requestedCodeTypeIds = null;

                if (restrictToCodeTypeIndexes != null)
                {
                    requestedCodeTypeIds = new int[restrictToCodeTypeIndexes.Length];
                    for (int j = 0; j < restrictToCodeTypeIndexes.Length; ++j)
                        requestedCodeTypeIds[j] = GetCodeTypeByIndex(restrictToCodeTypeIndexes[j]).CodeTypeId;
                }

                int baseIndex = _codes.Length;

                bool exhaustedCodeDataSource;
                bool thisPassExhausted;
                CodeFieldIndex[] fields = null;
                Code[] entities = dataSource.LoadCodes(fields, requestedCodeTypeIds,  condition,
                    environmentNameTable,
                    out exhaustedCodeDataSource, out thisPassExhausted);

                #region Deal with codes loaded from db
                int[] result = new int[entities.Length];
                int resultCount = 0;
                if (entities.Length > 0)
                {
                    // Grows for the case where every loaded code is new; trimmed to j after the
                    // merge.
                    Array.Resize(ref _codes, baseIndex + entities.Length);

                    int j = baseIndex;
                    checked
                    {
                    for (int i = 0; i < entities.Length; ++i)
                        {
                            // Tuple keys compare by value. Example: with baseIndex 5 and no stored
                            // keys, loaded keys (2, 10), (3, 10), (2, 10) give result [5, 6, 5]
                            // and a store length of 7.
                            Tuple<int, int> key = Tuple.Create(entities[i].CodeTypeId, entities[i].CodeId);

                            int index;
                            if (!_codeKeyToIndex.TryGetValue(key, out index))
                            {
                                _codes[j] = entities[i];
                                index = j;
                                ++j;

                                _codeKeyToIndex.Add(key, index);
                            }

                            result[resultCount] = index;
                            ++resultCount;
                        }
                    }

                    Array.Resize(ref _codes, j);
                }
                #endregion

                int[] resultIndexes;
                #region Refine result
                // Local condition check, skipped with no condition or an exhausted pass.
                if (condition == null || thisPassExhausted)
                {
                    resultIndexes = result;
                }
                else
                {
                    // ItemIndex below is the position in result, matching this item list.
                    StoreLevelNameTable nameTable = StoreLevelNameTable.CreateForStore
                        (ReportBreakdownType.Code, this, result,
                        StoreLevelNameTableCacheMode.WithinItem);

                    resultIndexes = new int[result.Length];
                    int resultIndexCount = 0;
                    checked
                    {
                        for (int j = 0; j < result.Length; ++j)
                        {
                            int index = result[j];

                            bool f = true;

                            if (f)
                            {
                                nameTable.ItemIndex = j;
                                f = condition.IsMatch(nameTable);
                            }

                            if (f)
                            {
                                resultIndexes[resultIndexCount] = index;
                                ++resultIndexCount;
                            }
                        }
                    }
                    Array.Resize(ref resultIndexes, resultIndexCount);
                }
                #endregion

                return resultIndexes;
            }
            #region Regions
            /// <summary>
            /// Loads all regions once. The check treats an empty array as not loaded, so
            /// _allRegions must be non-null beforehand, and an empty reply is fetched again on the
            /// next call.
            /// </summary>
            private void LoadAllRegions(IReportResolverDataSource dataSource)
            {
                if (_allRegions.Length == 0)
                    _allRegions = dataSource.LoadAllRegions();
            }
            #endregion


            /// <summary>
            /// Fills PersonEntities with the requested persons, or with every person when personIds
            /// is null. A null request that completes sets _allPersonEntitiesLoaded, after which
            /// every call returns at once.
            /// </summary>
            private void LoadPersonEntities(IReportResolverDataSource dataSource, ICollection<int> personIds)
            {
                if (_allPersonEntitiesLoaded)
                    return;

                int[] load;
                if (personIds == null)
                    load = null;
                else
                {
                    // Only ids not yet in PersonEntities are requested; if all are present the
                    // data source is not called.
                    HashSet<int> missing = new HashSet<int>();
                    foreach (int personId in personIds)
                    {
                        if (!PersonEntities.ContainsKey(personId))
                            missing.Add(personId);
                    }
                    if (missing.Count == 0)
                        return;

                    load = new int[missing.Count];
                    // HashSet.CopyTo fills the array from index 0.
                    missing.CopyTo(load);
                }

                // A null load asks the data source for all persons. Persons already present are
                // kept, and repeats in the reply are added once.
                foreach (Person p in dataSource.LoadAllPersons(load))
                {
                    if (!PersonEntities.ContainsKey(p.PersonId))
                        PersonEntities.Add(p.PersonId, p);
                }

                // Only a full load marks the cache complete; partial loads leave the flag
                // unchanged.
                if (load == null)
                    _allPersonEntitiesLoaded = true;
            }
        }
    }
}
