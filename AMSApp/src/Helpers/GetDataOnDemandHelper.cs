/*
 * Fetches, on demand, rows for the given match or entity ids that are missing from any of the Trx,
 * SummarySecs, MatchPlayer and conversation tables. GetSyncParams checks each requested id against
 * a per-table "found" set and adds a table plus an id-IN condition for each non-null set that
 * lacks some ids. It also builds a DynamicPolicy whose key blacklist lists the keys of rows the
 * data access objects already return for matches dated within the last month, with Replace as the
 * update strategy for every table. GetDataOnDemand passes those params to
 * AssessmentOptionsViewModel.Sync and reports whether the data is now in place. A null found set
 * means that table is never checked or synced.
 */
using DalneTor.GameAnalysis.Metadata;
using DalneTor.Metadata;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.DataAccess;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace AMSApp.Helpers
{
    /// <summary>
    /// Stateless helper; both methods are static and all state lives in the arguments.
    /// </summary>
    public class GetDataOnDemandHelper
    {
        /// <summary>
        /// Returns null when every id appears in every non-null found set, and also when all four
        /// sets are null. Otherwise it returns sync-all params narrowed to the tables with missing
        /// ids.
        /// </summary>
        private static SyncParams GetSyncParams(IList<int> entityIds, ISet<int> foundTrxMatchIds, ISet<int> foundSummarySecsMatchIds, ISet<int> foundConversationEntityIds, ISet<int> foundMatchPlayerMatchIds, IDataAccess dal, IGADataAccess gaDataAccess, UserContext userContext)
        {
            SyncParams syncParams = null;
            // Example: entityIds {1,2}, foundTrxMatchIds {1,2}, foundSummarySecsMatchIds {1}, the
            // rest null. Id 2 is missing from the SummarySecs set, so All is false and params are
            // built.
            if (!entityIds.All(x => (foundTrxMatchIds == null || foundTrxMatchIds.Contains(x)) && (foundSummarySecsMatchIds == null || foundSummarySecsMatchIds.Contains(x)) && (foundConversationEntityIds == null || foundConversationEntityIds.Contains(x)) && (foundMatchPlayerMatchIds == null || foundMatchPlayerMatchIds.Contains(x))))
            {
                // One builder is shared by every condition, so Length is reset to 0 before each
                // AppendNameIn. Without the reset, each condition would also contain the ones
                // before it.
                var sqlBuilder = AMSApp.ViewModels.SelectExerciseViewModel.GetSqlBuilder();

                // tables and tableConditions grow in step, so tableConditions[i] filters
                // tables[i]. The blacklist and strategy loop below walks tables in the same order
                // to keep every array aligned.
                var tables = new List<DbTable>();
                var tableConditions = new List<string>();

                if (foundTrxMatchIds != null)
                {
                    // Only the ids absent from this set go into the condition. With entityIds
                    // {1,2,3} and found {2}, the filter is on matches 1 and 3.
                    var matchIdsToSync = entityIds.Where(x => !foundTrxMatchIds.Contains(x)).ToList();
                    if (matchIdsToSync.Count > 0)
                    {
                        tables.Add(DbTable.Trx);
                        sqlBuilder.Length = 0;
                        sqlBuilder.AppendNameIn(TrxFieldIndex.fldMatch.ToString(), matchIdsToSync);
                        tableConditions.Add(sqlBuilder.ToString());
                    }
                }

                if (foundSummarySecsMatchIds != null)
                {
                    var matchIdsToSync = entityIds.Where(x => !foundSummarySecsMatchIds.Contains(x)).ToList();
                    if (matchIdsToSync.Count > 0)
                    {
                        tables.Add(DbTable.SummarySecs);
                        sqlBuilder.Length = 0;
                        sqlBuilder.AppendNameIn(SummarySecsFieldIndex.fldMatch.ToString(), matchIdsToSync);
                        tableConditions.Add(sqlBuilder.ToString());
                    }
                }

                if (foundMatchPlayerMatchIds != null)
                {
                    var matchIdsToSync = entityIds.Where(x => !foundMatchPlayerMatchIds.Contains(x)).ToList();
                    if (matchIdsToSync.Count > 0)
                    {
                        tables.Add(DbTable.MatchPlayer);
                        sqlBuilder.Length = 0;
                        sqlBuilder.AppendNameIn(MatchPlayerFieldIndex.fldMatch.ToString(), matchIdsToSync);
                        tableConditions.Add(sqlBuilder.ToString());
                    }
                }

                // The missing conversation entity ids drive four tables. The thread, comment and
                // role tables are filtered by their fldConversationEntityId column using the same
                // ids.
                if (foundConversationEntityIds != null)
                {
                    var entityIdsToSync = entityIds.Where(x => !foundConversationEntityIds.Contains(x)).ToList();
                    if (entityIdsToSync.Count > 0)
                    {
                        tables.Add(DbTable.Conversation);
                        sqlBuilder.Length = 0;
                        sqlBuilder.AppendNameIn(ConversationFieldIndex.fldEntityId.ToString(), entityIdsToSync);
                        tableConditions.Add(sqlBuilder.ToString());

                        tables.Add(DbTable.ConversationThread);
                        sqlBuilder.Length = 0;
                        sqlBuilder.AppendNameIn("fldConversationEntityId", entityIdsToSync);
                        tableConditions.Add(sqlBuilder.ToString());

                        tables.Add(DbTable.ConversationThreadComment);
                        sqlBuilder.Length = 0;
                        sqlBuilder.AppendNameIn("fldConversationEntityId", entityIdsToSync);
                        tableConditions.Add(sqlBuilder.ToString());

                        tables.Add(DbTable.ConversationThreadRole);
                        sqlBuilder.Length = 0;
                        sqlBuilder.AppendNameIn("fldConversationEntityId", entityIdsToSync);
                        tableConditions.Add(sqlBuilder.ToString());
                    }
                }

                // Starts from the sync-all params for this data access, then replaces its table
                // list and conditions with the narrowed ones.
                syncParams = SyncParams.GetSyncAllSyncParams(dal);
                syncParams.TableConditions = tableConditions.ToArray();
                syncParams.FetchTables = tables.ToArray();

                var syncPolicy = new DynamicPolicy();

                // Each table in tables gets one array of key tuples here. Each tuple is a
                // DbValueRange[] holding that table's composite key.
                var tableKeysBlackList = new List<DbValueRange[][]>();
                var tableUpdateStrategies = new List<DbTableUpdateStrategy>();

                IList<Trx> trxs = null;
                IList<SummarySecs> summarySecs = null;
                IList<MatchPlayer> matchPlayers = null;
                IList<Conversation> conversations = null;
                IList<ConversationThread> conversationThreads = null;
                IList<ConversationThreadComment> conversationThreadComments = null;
                IList<ConversationThreadRole> conversationThreadRoles = null;

                if (syncParams.FetchTables.Length > 0)
                {
                    // Works out the product flag, which changes how GetMatchDate picks a match's
                    // date.
                    var supportsConversations = MenuHelper.IsCricket(AppProductParams.GetProductParams(dal, userContext.Region), Resolver.Resolve<IPlatformApp>());

                    // The window starts at today's midnight minus one calendar month. For example,
                    // on 15 March it keeps matches dated on or after 15 February 00:00, judged by
                    // local time.
                    var currentDateTimePlusOffset = DateTime.Now.Date;
                    var aMonthAgo = currentDateTimePlusOffset.AddMonths(-1);
                    // Every match from gaDataAccess.Orm is loaded and filtered in memory;
                    // recentMatchIds keys all of the blacklist queries below.
                    var matches = MatchOrm.FindAll(gaDataAccess.Orm)
                        .Where(x => x.GetMatchDate(supportsConversations) >= aMonthAgo);
                    var recentMatchIds = matches.Select(x => x.MatchId).ToList();

                    if (syncParams.FetchTables.Contains(DbTable.Trx))
                    {
                        // Reads Trx rows for all recent matches, not only the missing ids, so
                        // their keys can be blacklisted across the whole month.
                        trxs = gaDataAccess.GetTrxs(null, recentMatchIds);
                    }

                    if (syncParams.FetchTables.Contains(DbTable.SummarySecs))
                    {
                        summarySecs = gaDataAccess.GetSummarySecs(null, recentMatchIds);
                    }

                    if (syncParams.FetchTables.Contains(DbTable.Conversation))
                    {
                        // Keeps type-100 conversations whose EntityId is a recent match. It also
                        // keeps every type-500 and type-400 conversation, whatever its entity.
                        conversations = ConversationOrm.FindAll(dal.Orm)
                            .Where(x => (x.EntityType == 100 && recentMatchIds.Contains(x.EntityId)) ||
                            x.EntityType == 500 ||
                            x.EntityType == 400).ToList();
                    }

                    if (syncParams.FetchTables.Contains(DbTable.ConversationThread))
                    {
                        // Reuses the conversations loaded above when present; otherwise it runs
                        // the same query again so the thread lookup sees the same set.
                        var currentConversations = conversations ?? ConversationOrm.FindAll(dal.Orm)
                                .Where(x => (x.EntityType == 100 && recentMatchIds.Contains(x.EntityId)) ||
                                x.EntityType == 500 ||
                                x.EntityType == 400).ToList();
                        // The HashSet makes each Contains check in the thread filter a
                        // constant-time lookup.
                        var conversationIds = new HashSet<int>(currentConversations.Select(x => x.Id).Distinct().ToArray());

                        conversationThreads = ConversationThreadOrm.FindAll(dal.Orm)
                            .Where(x => conversationIds.Contains(x.ConversationId)).ToList();
                    }

                    if (syncParams.FetchTables.Contains(DbTable.ConversationThreadComment))
                    {
                        var currentConversations = conversations ?? ConversationOrm.FindAll(dal.Orm)
                                .Where(x => (x.EntityType == 100 && recentMatchIds.Contains(x.EntityId)) ||
                                x.EntityType == 500 ||
                                x.EntityType == 400).ToList();
                        var conversationIds = new HashSet<int>(currentConversations.Select(x => x.Id).Distinct().ToArray());

                        // Chain for comments: conversations give conversation ids, those give
                        // threads, and thread ids match each comment's ParentThreadId.
                        var currentConversationThreads = conversationThreads ?? ConversationThreadOrm.FindAll(dal.Orm)
                            .Where(x => conversationIds.Contains(x.ConversationId)).ToList();
                        var threadIds = new HashSet<int>(currentConversationThreads.Select(x => x.Id).Distinct().ToList());

                        conversationThreadComments = ConversationThreadCommentOrm.FindAll(dal.Orm)
                            .Where(x => threadIds.Contains(x.ParentThreadId)).ToList();
                    }

                    if (syncParams.FetchTables.Contains(DbTable.ConversationThreadRole))
                    {
                        var currentConversations = conversations ?? ConversationOrm.FindAll(dal.Orm)
                                .Where(x => (x.EntityType == 100 && recentMatchIds.Contains(x.EntityId)) ||
                                x.EntityType == 500 ||
                                x.EntityType == 400).ToList();
                        var conversationIds = new HashSet<int>(currentConversations.Select(x => x.Id).Distinct().ToArray());

                        var currentConversationThreads = conversationThreads ?? ConversationThreadOrm.FindAll(dal.Orm)
                            .Where(x => conversationIds.Contains(x.ConversationId)).ToList();
                        var threadIds = new HashSet<int>(currentConversationThreads.Select(x => x.Id).Distinct().ToList());

                        // Roles link to threads through ThreadId rather than ParentThreadId.
                        conversationThreadRoles = ConversationThreadRoleOrm.FindAll(dal.Orm)
                            .Where(x => threadIds.Contains(x.ThreadId)).ToList();
                    }

                    if (syncParams.FetchTables.Contains(DbTable.MatchPlayer))
                    {
                        // Match players for every recent match, used only for their composite keys
                        // below.
                        matchPlayers = gaDataAccess.GetMatchPlayers(null, recentMatchIds);

                    }

                }

                // Every table here was loaded in the block above, so each list used by its case is
                // filled.
                foreach (var dbTable in tables)
                {
                    switch (dbTable)
                    {
                        case DbTable.Conversation:
                            {
                                // Conversation, thread and comment rows are keyed by their single
                                // Id.
                                tableKeysBlackList.Add(conversations.Select(x => new[] { new DbValueRange(x.Id) }).ToArray());
                                break;
                            }
                        case DbTable.ConversationThread:
                            {
                                tableKeysBlackList.Add(conversationThreads.Select(x => new[] { new DbValueRange(x.Id) }).ToArray());
                                break;
                            }
                        case DbTable.ConversationThreadComment:
                            {
                                tableKeysBlackList.Add(conversationThreadComments.Select(x => new[] { new DbValueRange(x.Id) }).ToArray());
                                break;
                            }
                        case DbTable.ConversationThreadRole:
                            {
                                // Roles have no own Id; the key is the pair (ThreadId,
                                // RoleTypeId).
                                tableKeysBlackList.Add(conversationThreadRoles.Select(x => new[] { new DbValueRange(x.ThreadId), new DbValueRange(x.RoleTypeId) }).ToArray());
                                break;
                            }
                        case DbTable.MatchPlayer:
                            {
                                // MatchPlayer key is (MatchId, ClubId, PlayerId), in that order.
                                tableKeysBlackList.Add(matchPlayers.Select(x => new[] { new DbValueRange(x.MatchId), new DbValueRange(x.ClubId), new DbValueRange(x.PlayerId) }).ToArray());
                                break;
                            }
                        case DbTable.SummarySecs:
                            {
                                // Six-part key. SummaryType is cast to int so it fits in a
                                // DbValueRange like the other parts.
                                tableKeysBlackList.Add(summarySecs.Select(x => new[] { new DbValueRange(x.MatchId), new DbValueRange(x.ClubId), new DbValueRange(x.PeriodId), new DbValueRange((int)x.SummaryType), new DbValueRange(x.ZoneId), new DbValueRange(x.FiveMins) }).ToArray());
                                break;
                            }
                        case DbTable.Trx:
                            {
                                // Trx key is (MatchId, CallNumber, Id).
                                tableKeysBlackList.Add(trxs.Select(x => new[] { new DbValueRange(x.MatchId), new DbValueRange(x.CallNumber), new DbValueRange(x.Id) }).ToArray());
                                break;
                            }

                    }
                    // Every fetched table gets the Replace strategy. One strategy is added per
                    // table, matching the table order.
                    tableUpdateStrategies.Add(DbTableUpdateStrategy.Replace);
                }

                // Both arrays have one entry per fetched table, in the same order as FetchTables.
                syncPolicy.TableKeysBlackList = tableKeysBlackList.ToArray();
                syncPolicy.TableUpdateStrategies = tableUpdateStrategies.ToArray();
                syncPolicy.TableIndexesBlackList = new int[] { };
                syncPolicy.TableKeysBlackListNextNumberBase = 20;

                // Attaching the policy is the last step; callers get params only when some table
                // has missing ids.
                syncParams.SyncPolicy = syncPolicy;
            }

            return syncParams;
        }

        /// <summary>
        /// foundTrxMatchIds has no default but may still be null. The other found sets default to
        /// null, which leaves their tables unchecked. Returns true when nothing needs fetching.
        /// </summary>
        public static async Task<bool> GetDataOnDemand(IDataAccess dal, IGADataAccess gaDataAccess, DbAccessLayerContainer dalContainer, IList<int> entityIds, IReachability reachability, ISet<int> foundTrxMatchIds, ISet<int> foundSummarySecsMatchIds = null, ISet<int> foundConversationMatchIds = null, ISet<int> foundMatchPlayerMatchIds = null)
        {
            var result = true;

            SyncParams syncParams = null;
            syncParams = GetSyncParams(entityIds, foundTrxMatchIds, foundSummarySecsMatchIds, foundConversationMatchIds, foundMatchPlayerMatchIds, dal, gaDataAccess, dalContainer.UserContext);

            if (syncParams != null)
            {
                // From here the result stays false unless the sync returns a result whose Status
                // is Succeeded. A null sync result counts as a failure.
                result = false;
                var syncResult = await AMSApp.ViewModels.AssessmentOptionsViewModel.Sync(dalContainer, reachability, syncParams, true);
                if (syncResult != null && syncResult.Status == SyncResultStatus.Succeeded)
                {
                    result = true;
                }
            }

            return result;
        }

    }
}
