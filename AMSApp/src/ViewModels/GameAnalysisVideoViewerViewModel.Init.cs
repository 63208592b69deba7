/*
 * Loads everything the game analysis video viewer needs for the entity IDs in view, then builds
 * its conversation dropdown and playlist. For match entities it first notes which match IDs
 * already have transactions, summary seconds and player rows locally, then fetches missing data on
 * demand on a background task. After that it loads conversations and layouts, chooses the dropdown
 * contents and selection, and gathers threads, comments, roles, files, matches and clubs for the
 * selected layout. Those are turned into playlist rows that are merged into Playlist.PlaylistRows,
 * before the scheduler view is refreshed. It fills the shared fields _accessibleMatchIds,
 * _matchVideoDictionary, _conversations and _matchDictionary, and later steps read the selection
 * made partway through.
 */
using AMSApp.Helpers;
using AMSApp.Helpers.ListItems;
using DalneTor.Core;
using DalneTor.GameAnalysis.Metadata;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Metadata;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace AMSApp.ViewModels
{
	public partial class GameAnalysisVideoViewerViewModel : INotifyPropertyChanged, ISupportNavigationManager, ISupportBackNavigation, ISupportAppearing, ISupportOnParentSet
	{
        /// <summary>
        /// A null conversationIdsToIncludeInDropDownList keeps every conversation, and a null
        /// layout list means match views drop layouts that allow comments without match access. A
        /// selectedDropDownValue of FP.UnknownId selects the first dropdown item.
        /// </summary>
        private async Task Init(IAppDataAccess dal, IGADataAccess gaDataAccess, IList<int> conversationIdsToIncludeInDropDownList, IList<int> entityIds, int selectedDropDownValue, IList<int> conversationLayoutIdsToIncludeInDropDownList = null)
        {
            this._accessibleMatchIds = GetAccessibleMatchIds(dal, gaDataAccess);
            HashSet<int> foundTrxMatchIds = new HashSet<int>();
            HashSet<int> foundSummarySecsMatchIds = new HashSet<int>();
            HashSet<int> foundMatchPlayerMatchIds = new HashSet<int>();
            // Starts as an empty array, so UpdateSchedulerView receives no matches unless the
            // entity type is Match.
            Match[] theMatches = new Match[0];
            List<int> subTypes = default(List<int>);
            ConversationLayout[] conversationLayoutsForEntityType;
            ConversationLayout[] conversationLayoutsWithConversations;
            List<int> conversationLayoutIdsWithConversations;
            Dictionary<int, ConversationLayout> conversationLayoutDictionary;
            List<Conversation> conversations2;
            IList<Conversation> conversationsToUse;
            Dictionary<int, Club> clubDictionary;
            List<ConversationThread> threads;
            List<ConversationThread> selectedThreads;
            List<int> threadIds;
            List<int> matchIds;
            Dictionary<int, List<ConversationThreadRole>> roleDictionary;
            Dictionary<int, StoredFile> attachedFileDictionary;
            Dictionary<int, List<ConversationThread>> threadDictionary;
            Dictionary<int, List<ConversationThreadComment>> commentDictionary;
            MatchViewCentreHelper.ConversationEntityRestriction conversationEntityRestriction;
            // Only the Match case fills the found-ID sets; the other entity types leave them empty
            // before they are passed to GetDataOnDemand.
            switch (this._parameters.ConversationEntityType)
            {
                case ConversationEntityType.Match:
                    theMatches = gaDataAccess.GetMatchesByMatchIds(null, entityIds);
                    // Each query passes just the match field index. Player rows are reduced to
                    // distinct match IDs.
                    IEnumerable<int> matchIdsInMatchPlayer = (from x in gaDataAccess.GetMatchPlayers(new[] { MatchPlayerFieldIndex.fldMatch }, entityIds) select x.MatchId).Distinct().ToList();

                    foundTrxMatchIds = new HashSet<int>(from x in gaDataAccess.GetTrxs(new[] { TrxFieldIndex.fldMatch }, entityIds) select x.MatchId);
                    foundSummarySecsMatchIds = new HashSet<int>(from x in gaDataAccess.GetSummarySecs(new[] { SummarySecsFieldIndex.fldMatch }, entityIds) select x.MatchId);
                    foundMatchPlayerMatchIds = new HashSet<int>(matchIdsInMatchPlayer);
                    break;
                case ConversationEntityType.PersonFolder:
                    break;
                case ConversationEntityType.Group:
                    break;
                default:
                    break;
            }

            // Entity IDs that already have a conversation of this entity type, handed to the
            // on-demand fetch along with the found match sets.
            HashSet<int> foundConversationEntityIds = new HashSet<int>((from x in dal.GetConversations(new[] { ConversationFieldIndex.fldEntityId }, null, entityIds).Where(x => x.EntityType == (int)_parameters.ConversationEntityType) select x.EntityId).ToList());
            // The fetch runs on the thread pool. DalContainer_SyncSucceeded is detached while it
            // runs, so syncs it triggers do not invoke the handler. The handler is reattached only
            // if the view model was not disposed in the meantime.
            await Task.Run(async () =>
            {
                this.DALContainer.SyncSucceeded -= this.DalContainer_SyncSucceeded;
                await GetDataOnDemandHelper.GetDataOnDemand(dal, gaDataAccess, this.DALContainer, entityIds, this._reachability, foundTrxMatchIds, foundSummarySecsMatchIds, foundConversationEntityIds, foundMatchPlayerMatchIds);
                if (!this._isDisposed)
                {
                    // Removing before adding keeps the handler from being subscribed twice if it
                    // was attached again during the await.
                    this.DALContainer.SyncSucceeded -= this.DalContainer_SyncSucceeded;
                    this.DALContainer.SyncSucceeded += this.DalContainer_SyncSucceeded;
                }
            });
            // Keyed by MatchId, each entry listing that match's videos. It is built from
            // _parameters.EntityIds rather than the entityIds argument.
            _matchVideoDictionary = gaDataAccess.GetMatchVideos(null, _parameters.EntityIds).GroupBy(x => x.MatchId).ToDictionary(x => x.Key, x => x.ToList());

            // Parses the comma-separated visible subtype list. For example, "3,,7" gives [3, 7]
            // because empty entries are removed, while a non-numeric entry makes int.Parse throw.
            subTypes = this._store.VisibleConversationSubEntityIds.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(x => int.Parse(x, CultureInfo.InvariantCulture)).ToList();
            this._conversations = dal.GetConversations(null, subTypes, entityIds).Where(x => x.EntityType == (int)_parameters.ConversationEntityType).ToList();

            // An empty list here, unlike null, removes every conversation.
            if (conversationIdsToIncludeInDropDownList != null)
            {
                this._conversations = this._conversations.Where(x => conversationIdsToIncludeInDropDownList.Contains(x.Id)).ToList();
            }

            conversationLayoutsForEntityType = dal.GetConversationLayouts(this._store);
            conversationLayoutsWithConversations = conversationLayoutsForEntityType;
            // An explicit layout list takes precedence. Otherwise match views exclude layouts with
            // AllowCommentsWithoutMatchAccess, and other types keep all layouts.
            if (conversationLayoutIdsToIncludeInDropDownList != null)
            {
                conversationLayoutsWithConversations = conversationLayoutsForEntityType.Where(x => conversationLayoutIdsToIncludeInDropDownList.Contains(x.Id)).ToArray();
            }
            else if (this._parameters.ConversationEntityType == ConversationEntityType.Match)
            {
                conversationLayoutsWithConversations = conversationLayoutsForEntityType.Where(x => !x.AllowCommentsWithoutMatchAccess).ToArray();
            }

            // Keeps only layouts referenced by a loaded conversation's SubEntityId. For example,
            // SubEntityIds [4, 4, 9] against layouts 4, 5 and 9 leave layouts 4 and 9.
            conversationLayoutIdsWithConversations = this._conversations.Select(x => x.SubEntityId).ToList();
            conversationLayoutsWithConversations = conversationLayoutsWithConversations.Where(x => conversationLayoutIdsWithConversations.Contains(x.Id)).ToArray();

            // Person folders list individual conversations. Matches and groups list layouts
            // ordered by SortOrder. Any other type leaves DropdownListItems unchanged.
            switch (this._parameters.ConversationEntityType)
            {
                case ConversationEntityType.PersonFolder:
                    this.ConversationsViewModel.DropdownListItems = this._conversations.Select(x => new ConversationItem(x, this.DALContainer.UserContext.User, x.Text)).ToList<IListItem>();
                    break;
                case ConversationEntityType.Match:
                case ConversationEntityType.Group:
                    this.ConversationsViewModel.DropdownListItems = conversationLayoutsWithConversations.OrderBy(x => x.SortOrder).Select(x => new ConversationLayoutItem(x)).ToList<IListItem>();
                    break;
            }
            // ToDictionary throws if two layouts share an Id.
            this.ConversationsViewModel.ConversationLayouts = conversationLayoutsWithConversations.ToDictionary(x => x.Id);
            // If no item has the requested value, FirstOrDefault leaves SelectedItem null.
            if (selectedDropDownValue == FP.UnknownId)
            {
                this.ConversationsViewModel.SelectedItem = this.ConversationsViewModel.DropdownListItems.FirstOrDefault();
            }
            else
            {
                this.ConversationsViewModel.SelectedItem = this.ConversationsViewModel.DropdownListItems.FirstOrDefault(x => x.Value == selectedDropDownValue);
            }
            // These notifications come after the selection, so bindings re-read properties against
            // the newly selected item.
            OnPropertyChanged(nameof(ShowAddThread));
            OnPropertyChanged(nameof(ShowAddThreadButton));
            OnPropertyChanged(nameof(ShowNewThreadButton));
            OnPropertyChanged(nameof(SupportsTriggerArea));
            OnPropertyChanged(nameof(SupportsTriggerArea2));
            OnPropertyChanged(nameof(EditSupportsUpdateRating));
            OnPropertyChanged(nameof(EditSupportsUpdateRating2));

            List<int> conversationIds = this._conversations.Select(x => x.Id).ToList();
            if (this._parameters.ConversationEntityType == ConversationEntityType.PersonFolder)
            {
                // Distinct folder IDs, excluding FP.UnknownId. If fewer folders are found locally
                // than IDs requested, a person folder sync is queued.
                List<int> entityIds2 = this._conversations.Select(x => x.EntityId).Distinct().Where(x => x != FP.UnknownId).ToList();
                if (dal.GetPersonFolders(entityIds2).Length != entityIds2.Count)
                {
                    await SyncQueue.EnqueueMessage(GetPersonFolderSyncParams(dal, entityIds2, PersonFolderOrm.FindAll(dal.Orm, null, null, null, -1)), true, DALContainer);
                }
            }
            // Threads are loaded for every conversation, not just the selected layout's, because
            // the scheduler view receives all of them.
            threads = MatchViewCentreHelper.FindAllByConversationIds(dal, gaDataAccess, DALContainer.UserContext.ToRoleMember(), this._store, null, conversationIds).ToList();
            matchIds = threads.Select(x => x.MatchId).ToList();
            if (this._parameters.ConversationEntityType == ConversationEntityType.Match)
            {
                // Match views add their own entity IDs, so those matches are loaded even when they
                // have no threads.
                matchIds.AddRange(entityIds);
            }
            matchIds = matchIds.Distinct().ToList();
            // Assigning through the indexer overwrites existing entries, so a repeated match ID
            // does not throw.
            foreach (var match in gaDataAccess.GetMatchesByMatchIds(null, matchIds).ToList())
            {
                this._matchDictionary[match.MatchId] = match;
            }
            await LoadVideoUrls(threads);
            conversationLayoutDictionary = conversationLayoutsWithConversations.ToDictionary(x => x.Id);
            // With no selected layout, FP.UnknownId is used, so conversations2 holds only
            // conversations whose SubEntityId equals FP.UnknownId.
            int conversationLayoutId = this.ConversationsViewModel.SelectedConversationLayout?.Id ?? FP.UnknownId;
            conversations2 = this._conversations.Where(x => x.SubEntityId == conversationLayoutId).ToList();
            conversationsToUse = this._conversations;
            // With more than one entity, the scheduler receives only the selected layout's
            // conversations. With one entity it receives all of them.
            if (entityIds.Count > 1)
            {
                conversationsToUse = conversations2;
            }
            clubDictionary = ClubOrm.FindAll(gaDataAccess.Orm, null, null, null, -1).ToDictionary(x => x.ClubId);
            List<int> selectedConversationIds = conversations2.Select(x => x.Id).ToList();
            // Comments, roles and attached files below are loaded only for threads in the selected
            // layout's conversations.
            selectedThreads = threads.Where(x => selectedConversationIds.Contains(x.ConversationId)).ToList();
            threadIds = selectedThreads.Select(x => x.Id).ToList();
            IList<ConversationThreadComment> threadComments = dal.GetConversationThreadComments(threadIds);
            roleDictionary = dal.GetConversationThreadRoles(threadIds).GroupBy(x => x.ThreadId).ToDictionary(x => x.Key, x => x.ToList());
            // Duplicate attachment IDs are removed before lookup. ToDictionary would throw if two
            // stored files shared a StoredFileId.
            attachedFileDictionary = dal.GetStoredFiles(selectedThreads.Select(x => x.AttachedFileId).Distinct().ToList()).ToDictionary(x => x.StoredFileId);
            threadDictionary = selectedThreads.GroupBy(x => x.ConversationId).ToDictionary(x => x.Key, x => x.ToList());
            // Comments are grouped under their ParentThreadId so each thread's row can find its
            // comments.
            commentDictionary = threadComments.GroupBy(x => x.ParentThreadId).ToDictionary(x => x.Key, x => x.ToList());
            conversationEntityRestriction = MatchViewCentreHelper.GetConversationEntityRestriction(dal, gaDataAccess, this._userContext.ToRoleMember(), this._store, conversations2, FP.UnknownDate);

            // The freshly built rows are merged into the existing PlaylistRows.
            // ConversationsViewModel.GetKey is passed as the key selector and UpdateItem as the
            // update callback.
            IListExtensions.UpdateItems<IListItem, ConversationsViewModel.ConversationItemKey>(
                GetPlaylistRows2(
                    conversations2,
                    threadDictionary,
                    commentDictionary,
                    this._localVideoFileNames,
                    this._dalContainer.UserContext,
                    this._personDictionary,
                    this._matchVideoDictionary,
                    this.ConversationsViewModel.RatingItems,
                    this.ConversationsViewModel.Rating2Items,
                    this.ConversationsViewModel.RoleItems,
                    this.ConversationsViewModel.TriggerAreaItems,
                    this.ConversationsViewModel.TriggerArea2Items,
                    conversationLayoutDictionary,
                    attachedFileDictionary,
                    conversationEntityRestriction,
                    this.AMSStrings,
                    this._store,
                    this._matchDictionary,
                    clubDictionary,
                    this._streamingInfo,
                    roleDictionary),
                this.Playlist.PlaylistRows,
                this.ConversationsViewModel.GetKey, this.UpdateItem);
            // Set only after the rows have been merged.
            this.PlaylistLoaded = true;

            // Uses the full thread list together with conversationsToUse and the matches loaded at
            // the start for the Match type.
            this.UpdateSchedulerView(dal, gaDataAccess, conversationsToUse, threads, theMatches);
        }
    }
}
