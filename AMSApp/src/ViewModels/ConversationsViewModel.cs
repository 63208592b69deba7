/*
 * Builds what the conversation view shows and edits: playlist rows for each conversation with its
 * sorted threads, their comments and an empty row for a new comment, and timeline data sources
 * that place each thread's clip by its match period. It also resolves a thread's rating, role and
 * trigger codes against the layout, turns the player's time into mark points, validates threads,
 * and creates, edits and deletes conversation records in the local store. Each store change in the
 * instance methods is made inside an opened data access layer, and the pending uploads are
 * collected with GetSyncParams before it closes. Only then does Sync run, and ApplySyncResults
 * writes its results back into the row list passed to the constructor. Setting SelectedItem or
 * ConversationLayouts also raises change notices for the picked layout and ShowTVTimeOnAddThread,
 * which are derived from both.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using AMSApp.Helpers;
using AMSApp.Helpers.ListItems;
using DalneTor.Core;
using DalneTor.GameAnalysis;
using DalneTor.GameAnalysis.MatchView;
using DalneTor.GameAnalysis.Metadata;
using DalneTor.Metadata;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Metadata;
using static AMSApp.Helpers.FileHelper;
using SchedulerElement = AMSApp.Helpers.SchedulerElement;

namespace AMSApp.ViewModels
{
    /// <summary>
    /// The conversations part of the video viewer: the conversations or layouts to pick from, the
    /// code lists of ratings, roles and trigger areas, and the work on conversations, threads and
    /// comments in the local store (create, validate, mark in/out, delete) with the sync of what
    /// changed. The viewer's playlist rows are the rows it keeps up to date.
    /// </summary>
    public class ConversationsViewModel : INotifyPropertyChanged, ISupportNavigationManager
    {
        /// <summary>
        /// The kinds of row on the viewer's timeline: the ten-minute ruler, one row per
        /// conversation, and a thread's clip within a conversation's row.
        /// </summary>
        public enum SchedulerElementType
        {
            Min10,
            Conversation,
            Thread
        }

        /// <summary>
        /// Identifies a timeline row or clip: its kind and key, and for a clip its thread.
        /// </summary>
        public struct SchedulerElementKey : IEquatable<SchedulerElementKey>
        {
            public SchedulerElementKey(SchedulerElementType itemType, string key, int threadId)
            {
                ItemType = itemType;
                // A null key is stored as an empty string, so a key built with null and one built
                // with an empty string compare and hash alike.
                Key = key ?? string.Empty;
                ThreadId = threadId;
            }

            public SchedulerElementType ItemType { get; }
            public string Key { get; }
            public int ThreadId { get; }

            /// <summary>
            /// Value equality over all three fields, so two keys built separately for the same row
            /// or clip match.
            /// </summary>
            public bool Equals(SchedulerElementKey other)
            {
                return ItemType == other.ItemType && Key == other.Key && ThreadId == other.ThreadId;
            }

            public override bool Equals(object obj) => obj is SchedulerElementKey other && Equals(other);

            /// <summary>
            /// Hashes the same three fields that Equals compares, which keeps equal keys in the
            /// same dictionary or set bucket.
            /// </summary>
            public override int GetHashCode() => HashCode.Combine(ItemType, Key, ThreadId);
        }

        /// <summary>
        /// The kinds of row in the conversation playlist.
        /// </summary>
        public enum ConversationItemType
        {
            Conversation,
            Thread,
            Comment,
            Other
        }

        /// <summary>
        /// Identifies a playlist row across reloads. A comment is keyed with its thread, so the
        /// rows for comments not yet written (all without an id) stay apart.
        /// </summary>
        public struct ConversationItemKey : IEquatable<ConversationItemKey>
        {
            /// <summary>
            /// For a thread, parentId holds its conversation id and for a comment its thread id;
            /// conversations and other rows pass FP.UnknownId (see GetKey).
            /// </summary>
            public ConversationItemKey(ConversationItemType itemType, int id, int parentId)
            {
                ItemType = itemType;
                Id = id;
                ParentId = parentId;
            }

            public ConversationItemType ItemType { get; }
            public int Id { get; }
            public int ParentId { get; }

            public bool Equals(ConversationItemKey other)
            {
                // Id alone is not enough: unsaved comment rows of different threads share an id,
                // so ParentId keeps them apart.
                return ItemType == other.ItemType && Id == other.Id && ParentId == other.ParentId;
            }

            public override bool Equals(object obj) => obj is ConversationItemKey other && Equals(other);

            public override int GetHashCode() => HashCode.Combine(ItemType, Id, ParentId);
        }

        /// <summary>
        /// These names are compared with the table names in a sync result by GetNewIds, using
        /// ordinal string equality, so they must match the server's table names exactly.
        /// </summary>
        private const string ConversationTable = "tblConversation";
        private const string ConversationThreadTable = "tblConversationThread";
        private const string ConversationThreadCommentTable = "tblConversationThreadComment";

        /// <summary>
        /// Both services are taken from the resolver when the instance is constructed, not when
        /// they are first used.
        /// </summary>
        private readonly ICommandFactory _commandFactory = Resolver.Resolve<ICommandFactory>();
        private readonly IReachability _reachability = Resolver.Resolve<IReachability>();
        /// <summary>
        /// The caller's own list, held by reference: DeleteComment removes rows from it and
        /// ApplySyncResults rewrites ids in it, so the caller sees both changes.
        /// </summary>
        private readonly IList<IListItem> _rows;
        /// <summary>
        /// The backing lists start empty, and their setters replace null with an empty list, so the
        /// getters do not return null.
        /// </summary>
        private IList<IListItem> _dropdownListItems = new List<IListItem>();
        private IListItem _selectedItem;
        private Dictionary<int, ConversationLayout> _conversationLayouts = new Dictionary<int, ConversationLayout>();
        private IList<CodeListItem> _currentRatingItems = new List<CodeListItem>();
        private IList<CodeListItem> _currentRating2Items = new List<CodeListItem>();
        private IList<CodeListItem> _currentTriggerAreaItems = new List<CodeListItem>();
        private IList<CodeListItem> _currentTriggerArea2Items = new List<CodeListItem>();
        /// <summary>
        /// Filled on the first read of DeleteCommentCommand and reused after that.
        /// </summary>
        private ICommand _deleteCommentCommand;

        public ConversationsViewModel(DbAccessLayerContainer dalContainer, IList<IListItem> rows)
        {
            DALContainer = dalContainer;
            _rows = rows;
        }

        public DbAccessLayerContainer DALContainer { get; private set; }

        public IAMSStrings AMSStrings { get; set; } = Resolver.Resolve<IAMSStrings>();

        public INavigationManager NavigationManager { get; set; }

        /// <summary>
        /// Code lists by code type id: the images of the first and second rating, the roles of a
        /// thread and the texts of the two trigger areas.
        /// </summary>
        public Dictionary<int, List<CodeListItem>> RatingItems { get; set; } = new Dictionary<int, List<CodeListItem>>();
        public Dictionary<int, List<CodeListItem>> Rating2Items { get; set; } = new Dictionary<int, List<CodeListItem>>();
        public Dictionary<int, List<CodeListItem>> RoleItems { get; set; } = new Dictionary<int, List<CodeListItem>>();
        public Dictionary<int, List<CodeListItem>> TriggerAreaItems { get; set; } = new Dictionary<int, List<CodeListItem>>();
        public Dictionary<int, List<CodeListItem>> TriggerArea2Items { get; set; } = new Dictionary<int, List<CodeListItem>>();

        /// <summary>
        /// The layouts of the picker's items, by layout id.
        /// </summary>
        public Dictionary<int, ConversationLayout> ConversationLayouts
        {
            get { return _conversationLayouts; }
            set
            {
                // A null dictionary becomes an empty one, so SelectedConversationLayout can call
                // TryGetValue without a null check.
                _conversationLayouts = value ?? new Dictionary<int, ConversationLayout>();
                OnPropertyChanged();
                // The picked layout is looked up in this dictionary, so replacing the dictionary
                // can change it even though SelectedItem stays the same.
                OnSelectedConversationLayoutChanged();
            }
        }

        /// <summary>
        /// The picker's items: conversations (of a person) or conversation layouts (of matches
        /// and observations).
        /// </summary>
        public IList<IListItem> DropdownListItems
        {
            get { return _dropdownListItems; }
            set
            {
                _dropdownListItems = value ?? new List<IListItem>();
                OnPropertyChanged();
            }
        }

        public IListItem SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                _selectedItem = value;
                OnPropertyChanged();
                // The derived layout properties have no setters of their own, so they are
                // announced here whenever the pick changes.
                OnSelectedConversationLayoutChanged();
            }
        }

        /// <summary>
        /// The layout of the picked item: a conversation's own layout, or the picked layout.
        /// </summary>
        public ConversationLayout SelectedConversationLayout
        {
            get
            {
                ConversationLayout layout = null;
                // A conversation is keyed by the layout it belongs to (its SubEntityId); any other
                // item is itself a layout, keyed by its Value. For example, a conversation whose
                // SubEntityId is 7 picks layout 7.
                if (SelectedItem is ConversationItem conversationItem)
                {
                    ConversationLayouts.TryGetValue(conversationItem.Conversation.SubEntityId, out layout);
                }
                else if (SelectedItem != null)
                {
                    ConversationLayouts.TryGetValue(SelectedItem.Value, out layout);
                }
                // Null when nothing is picked or the dictionary has no layout under that id.
                return layout;
            }
        }

        /// <summary>
        /// False when there is no picked layout, as well as when the layout says so.
        /// </summary>
        public bool ShowTVTimeOnAddThread => SelectedConversationLayout?.ShowTVTimeOnAddThread ?? false;

        /// <summary>
        /// The codes the thread being rated may take, per slot.
        /// </summary>
        public IList<CodeListItem> CurrentRatingItems
        {
            get { return _currentRatingItems; }
            set { _currentRatingItems = value ?? new List<CodeListItem>(); OnPropertyChanged(); }
        }

        public IList<CodeListItem> CurrentRating2Items
        {
            get { return _currentRating2Items; }
            set { _currentRating2Items = value ?? new List<CodeListItem>(); OnPropertyChanged(); }
        }

        public IList<CodeListItem> CurrentTriggerAreaItems
        {
            get { return _currentTriggerAreaItems; }
            set { _currentTriggerAreaItems = value ?? new List<CodeListItem>(); OnPropertyChanged(); }
        }

        public IList<CodeListItem> CurrentTriggerArea2Items
        {
            get { return _currentTriggerArea2Items; }
            set { _currentTriggerArea2Items = value ?? new List<CodeListItem>(); OnPropertyChanged(); }
        }

        /// <summary>
        /// Arguments that are not a CommentItem are ignored; a comment row goes through the same
        /// confirmation and sync as a direct call to DeleteComment.
        /// </summary>
        public ICommand DeleteCommentCommand => _deleteCommentCommand ?? (_deleteCommentCommand = _commandFactory.Create(async (object item) =>
        {
            if (item is CommentItem commentItem)
            {
                await DeleteComment(commentItem);
            }
        }));

        /// <summary>
        /// Raised by both setters the picked layout depends on.
        /// </summary>
        private void OnSelectedConversationLayoutChanged()
        {
            OnPropertyChanged(nameof(SelectedConversationLayout));
            OnPropertyChanged(nameof(ShowTVTimeOnAddThread));
        }

        #region Keys

        /// <summary>
        /// Builds the key of a playlist row from the record behind it, so a row can be matched
        /// again after the rows are rebuilt.
        /// </summary>
        public ConversationItemKey GetKey(IListItem item)
        {
            switch (item)
            {
                case ConversationItem conversationItem:
                    // A conversation has no parent, so its ParentId is FP.UnknownId.
                    return new ConversationItemKey(ConversationItemType.Conversation, conversationItem.Conversation.Id, FP.UnknownId);
                case ConversationThreadPlaylistRow threadRow:
                    return new ConversationItemKey(ConversationItemType.Thread, threadRow.Thread.Id, threadRow.Thread.ConversationId);
                case CommentItem commentItem:
                    return new ConversationItemKey(ConversationItemType.Comment, commentItem.Comment.Id, commentItem.Comment.ParentThreadId);
                default:
                    // Rows of other kinds are keyed by their Value alone.
                    return new ConversationItemKey(ConversationItemType.Other, item.Value, FP.UnknownId);
            }
        }

        /// <summary>
        /// The key of a ruler or conversation row; only thread clips carry a thread id.
        /// </summary>
        public static SchedulerElementKey GetDataSourceKey(SchedulerElementType itemType, string key)
        {
            return new SchedulerElementKey(itemType, key, FP.UnknownId);
        }

        private static SchedulerElementKey GetElementKey(ConversationThread thread)
        {
            // The thread id is used twice, as the invariant-culture string key and as ThreadId.
            return new SchedulerElementKey(SchedulerElementType.Thread, thread.Id.ToString(CultureInfo.InvariantCulture), thread.Id);
        }

        #endregion

        #region Playlist rows

        /// <summary>
        /// The playlist of the conversations: each conversation's row, then its threads in the
        /// layout's sort order, each followed by its comments (oldest first) and a row to write a
        /// new comment. Conversations whose layout is not given (inactive) are left out.
        /// </summary>
        public static IList<IListItem> GetItems(IList<Conversation> conversations,
            Dictionary<int, List<ConversationThread>> threads,
            Dictionary<int, List<ConversationThreadComment>> comments,
            Dictionary<int, List<MatchVideo>> matchVideos,
            IList<string> availableLocalVideoFileNames,
            Dictionary<int, Person> personDictionary,
            UserContextRoleMember roleMember,
            Dictionary<int, List<CodeListItem>> ratings,
            Dictionary<int, List<CodeListItem>> ratings2,
            Dictionary<int, List<CodeListItem>> roles,
            Dictionary<int, List<CodeListItem>> triggerAreas,
            Dictionary<int, List<CodeListItem>> triggerAreas2,
            Dictionary<int, ConversationLayout> conversationLayouts,
            Dictionary<int, StoredFile> storedFiles,
            MatchViewCentreHelper.ConversationEntityRestriction conversationEntityRestriction,
            IAMSStrings amsStrings,
            SiteParametersContext store,
            Dictionary<int, Match> matches,
            Dictionary<int, Club> clubs,
            StreamingInfoSource streamingInfo,
            Dictionary<int, List<ConversationThreadRole>> threadIdToRoles)
        {
            var items = new List<IListItem>();
            foreach (var conversation in conversations)
            {
                // A conversation's layout id is its SubEntityId; a conversation without an entry
                // in conversationLayouts gets no rows at all, nor do its threads or comments.
                if (!conversationLayouts.TryGetValue(conversation.SubEntityId, out ConversationLayout layout))
                    continue;

                // A conversation with no threads still gets its own row, with a ClipCount of 0.
                var conversationThreads = threads.TryGetValue(conversation.Id, out List<ConversationThread> t) ? t : new List<ConversationThread>();
                // The sort is given the codes of the layout's first rating and first trigger code
                // types; GetCodes yields an empty list when a code type has no codes here.
                conversationThreads = MatchViewCentreHelper.Sort(layout.ThreadSortOrder, conversationThreads,
                    GetCodes(ratings, layout.RatingCodeTypeId), GetCodes(triggerAreas, layout.TriggerCodeTypeId));

                // ClipCount is the number of threads listed under the row. CreatorName is empty
                // when the creator is not in personDictionary.
                items.Add(new ConversationItem(conversation, roleMember.PersonId, conversation.Text)
                {
                    ClipCount = conversationThreads.Count,
                    CreatorName = personDictionary.TryGetValue(conversation.Creator, out Person conversationCreator) ? PersonHelper.GetName(conversationCreator) : string.Empty
                });

                foreach (var thread in conversationThreads)
                {
                    // Videos are looked up by the thread's match; a match with none gives an empty
                    // list, which GetThreadRow passes on.
                    var threadMatchVideos = matchVideos.TryGetValue(thread.MatchId, out List<MatchVideo> mv) ? mv : new List<MatchVideo>();
                    // The role type ids recorded for the thread; a thread without roles gets an
                    // empty list, so its row shows no role codes.
                    var threadRoleTypeIds = (threadIdToRoles.TryGetValue(thread.Id, out List<ConversationThreadRole> threadRoles) ? threadRoles : new List<ConversationThreadRole>())
                        .Select(x => x.RoleTypeId).ToList();
                    items.Add(GetThreadRow(thread, conversation, layout, threadMatchVideos, availableLocalVideoFileNames, personDictionary, roleMember,
                        ratings, ratings2, roles, triggerAreas, triggerAreas2, storedFiles, conversationEntityRestriction, store, streamingInfo, threadRoleTypeIds));

                    var threadComments = comments.TryGetValue(thread.Id, out List<ConversationThreadComment> c) ? c : new List<ConversationThreadComment>();
                    // OrderBy is a stable sort, so comments created at the same time keep the
                    // order they have in the dictionary's list.
                    foreach (var comment in threadComments.OrderBy(x => x.DateCreatedUtc))
                    {
                        // The creator is null when not found in personDictionary.
                        items.Add(new CommentItem(comment, personDictionary.TryGetValue(comment.Creator, out Person commentCreator) ? commentCreator : null, roleMember.PersonId));
                    }
                    // The row for writing a new comment: a comment that only knows its thread,
                    // with no creator. Each thread gets exactly one, after its existing comments.
                    items.Add(new CommentItem(new ConversationThreadComment { ParentThreadId = thread.Id }, null, roleMember.PersonId));
                }
            }
            return items;
        }

        private static ConversationThreadPlaylistRow GetThreadRow(ConversationThread thread, Conversation conversation, ConversationLayout layout, IList<MatchVideo> matchVideos,
            IList<string> availableLocalVideoFileNames, Dictionary<int, Person> personDictionary, UserContextRoleMember roleMember,
            Dictionary<int, List<CodeListItem>> ratings, Dictionary<int, List<CodeListItem>> ratings2, Dictionary<int, List<CodeListItem>> roles,
            Dictionary<int, List<CodeListItem>> triggerAreas, Dictionary<int, List<CodeListItem>> triggerAreas2, Dictionary<int, StoredFile> storedFiles,
            MatchViewCentreHelper.ConversationEntityRestriction conversationEntityRestriction, SiteParametersContext store, StreamingInfoSource streamingInfo, IList<int> roleTypeIds)
        {
            // Both lookups leave null when the key is missing, and the row is built with that
            // null.
            personDictionary.TryGetValue(thread.Creator, out Person creator);
            storedFiles.TryGetValue(thread.AttachedFileId, out StoredFile attachedFile);

            // Each slot is looked up under the thread's own code type, or the layout's when the
            // thread has none (see GetCodeTypeId). A code that is not found leaves null, which
            // becomes an empty image or text below.
            var ratingItem = GetCodeItem(ratings, GetCodeTypeId(thread.RatingCodeTypeId, layout.RatingCodeTypeId), thread.Rating);
            var rating2Item = GetCodeItem(ratings2, GetCodeTypeId(thread.RatingCodeTypeId2, layout.RatingCodeTypeId2), thread.Rating2);
            var triggerAreaItem = GetCodeItem(triggerAreas, GetCodeTypeId(thread.TriggerCodeTypeId, layout.TriggerCodeTypeId), thread.TriggerAreaId);
            var triggerArea2Item = GetCodeItem(triggerAreas2, GetCodeTypeId(thread.TriggerCodeTypeId2, layout.TriggerCodeTypeId2), thread.TriggerAreaId2);
            // Of the role code type's codes, only those whose value is one of the thread's role
            // type ids are kept.
            var roleItems = (roles.TryGetValue(GetCodeTypeId(thread.RoleCodeTypeId, layout.ThreadRoleCodeTypeId), out List<CodeListItem> r) ? r : new List<CodeListItem>())
                .Where(x => roleTypeIds.Contains(x.Value)).ToList();

            var angle = ConversationThreadPlaylistRow.GetAngleFromThread(thread);
            // Identifies the thread's video (match, period, file name) in the streaming info, both
            // for its period offsets and for its streaming paths.
            var key = new PersonNotificationsViewModel.StreamingInfoKey(thread.MatchId, thread.Period, thread.Filename);
            var periodOffsetSecs = ConversationThreadPlaylistRow.GetPeriodOffsetSecs(angle, matchVideos, thread.Period, GetPeriodOffsetSecsDictionary(streamingInfo, key));
            var fileName = PlaylistRowHelper.GetFileName(angle, angle, thread.Filename, matchVideos, thread.Period);
            // The row counts as having video when any of the local files, the streaming paths or
            // the match videos can supply it.
            var hasVideo = PlaylistRowHelper.HasAnyVideo(availableLocalVideoFileNames, fileName, streamingInfo.GetPaths(key), matchVideos);

            return new ConversationThreadPlaylistRow(thread, conversation, creator, layout, attachedFile,
                ratingItem?.ImageUrl ?? string.Empty, rating2Item?.ImageUrl ?? string.Empty, roleItems,
                triggerAreaItem?.Text ?? string.Empty, triggerArea2Item?.Text ?? string.Empty,
                store, roleMember, conversationEntityRestriction, periodOffsetSecs, hasVideo);
        }

        /// <summary>
        /// A thread keeps the code type it was rated under; a thread without one takes the
        /// layout's.
        /// </summary>
        private static int GetCodeTypeId(int threadCodeTypeId, int layoutCodeTypeId)
        {
            // Both FP.UnknownId and 0 count as "none". For example, a thread code type of 0 and a
            // layout code type of 12 give 12; a thread code type of 5 gives 5 whatever the layout
            // has.
            return threadCodeTypeId == FP.UnknownId || threadCodeTypeId == 0 ? layoutCodeTypeId : threadCodeTypeId;
        }

        private static CodeListItem GetCodeItem(Dictionary<int, List<CodeListItem>> items, int codeTypeId, int value)
        {
            // Null when the code type has no list or the list has no code with that value; when
            // values repeat, the first one wins.
            return items.TryGetValue(codeTypeId, out List<CodeListItem> list) ? list.FirstOrDefault(x => x.Value == value) : null;
        }

        private static ICollection<Code> GetCodes(Dictionary<int, List<CodeListItem>> items, int codeTypeId)
        {
            // A code type that is missing gives an empty collection rather than null.
            return (items.TryGetValue(codeTypeId, out List<CodeListItem> list) ? list : new List<CodeListItem>()).Select(x => x.Code).ToList();
        }

        /// <summary>
        /// The codes a thread may take in one slot: the active codes of the layout's code type,
        /// and the thread's current code even when it is inactive or of another code type.
        /// </summary>
        public IList<CodeListItem> GetCodeItems(Dictionary<int, List<CodeListItem>> items, int layoutCodeTypeId, int currentValue, int threadCodeTypeId)
        {
            // Inactive codes are dropped from the list unless one of them is the thread's current
            // value, so a thread never loses its current choice.
            var result = (items.TryGetValue(layoutCodeTypeId, out List<CodeListItem> list) ? list : new List<CodeListItem>())
                .Where(x => x.Code.IsActive || x.Value == currentValue).ToList();
            var currentCodeTypeId = GetCodeTypeId(threadCodeTypeId, layoutCodeTypeId);
            // Only when the thread was rated under a different code type and its value is missing
            // from the layout's list is the old code looked up. For example, layout code type 10,
            // thread code type 11 and value 3, with no 3 among the layout's codes: code 3 of type
            // 11 is inserted first. The check compares values only, so a layout code with the same
            // value stops the insert.
            if (currentCodeTypeId != layoutCodeTypeId && result.All(x => x.Value != currentValue))
            {
                var current = GetCodeItem(items, currentCodeTypeId, currentValue);
                if (current != null)
                {
                    result.Insert(0, current);
                }
            }
            return result;
        }

        #endregion

        #region Timeline

        /// <summary>
        /// Where each period of the match starts on the timeline: the first at minDateTime, the
        /// last at maxDateTime and those between evenly spaced (a match of two halves starts them
        /// at minDateTime and maxDateTime).
        /// </summary>
        public static Dictionary<int, Dictionary<int, DateTime>> GetDictionary(Match match, DateTime minDateTime, DateTime maxDateTime)
        {
            // Only match.MatchId is keyed, so the result holds one entry, or none when match is
            // null.
            var result = new Dictionary<int, Dictionary<int, DateTime>>();
            if (match != null)
            {
                // A match with zero or fewer periods is treated as one period, which starts at
                // minDateTime.
                var periodCount = Math.Max(match.NumberOfPeriods, 1);
                var periodStarts = new Dictionary<int, DateTime>();
                for (int periodId = 1; periodId <= periodCount; periodId++)
                {
                    // The span is divided by the number of gaps between starts, in whole ticks.
                    // For example, with minDateTime at 5 minutes, maxDateTime at 60 and three
                    // periods, the 55 minutes are split into 27.5-minute gaps, giving starts at 5,
                    // 32.5 and 60 minutes.
                    periodStarts[periodId] = periodCount == 1
                        ? minDateTime
                        : minDateTime.AddTicks((maxDateTime - minDateTime).Ticks / (periodCount - 1) * (periodId - 1));
                }
                result[match.MatchId] = periodStarts;
            }
            return result;
        }

        public static string GetSchedulerViewDataSourceTitleText(string conversationText, int count)
        {
            // For example, "Defending (4)"; the count is formatted in the current culture.
            return string.Format(CultureInfo.CurrentCulture, "{0} ({1})", conversationText, count);
        }

        /// <summary>
        /// The thread's clip on the timeline: from its mark-in to its mark-out, measured from the
        /// start of its period, placed where that period starts on the timeline. The clip plays
        /// the thread.
        /// </summary>
        public static SchedulerElement GetElement(IList<string> localVideoFileNames, Dictionary<Tuple<int, int>, List<MatchVideo>> matchIdToPeriodIdToMatchVideos,
            Dictionary<int, Dictionary<int, DateTime>> matchIdToVideoStartTime, ConversationThread thread, SiteParametersContext store, StreamingInfoSource streamingInfo)
        {
            // The clip is built without a conversation or layout.
            return GetElement(localVideoFileNames, matchIdToPeriodIdToMatchVideos, matchIdToVideoStartTime, thread, store, streamingInfo, null, null);
        }

        /// <summary>
        /// The clip's row carries the thread's conversation and layout where they are known.
        /// </summary>
        private static SchedulerElement GetElement(IList<string> localVideoFileNames, Dictionary<Tuple<int, int>, List<MatchVideo>> matchIdToPeriodIdToMatchVideos,
            Dictionary<int, Dictionary<int, DateTime>> matchIdToVideoStartTime, ConversationThread thread, SiteParametersContext store, StreamingInfoSource streamingInfo,
            Conversation conversation, ConversationLayout conversationLayout)
        {
            // Videos are keyed by (match id, period) pairs; when the pair is missing the list is
            // empty.
            var matchVideos = matchIdToPeriodIdToMatchVideos.TryGetValue(Tuple.Create(thread.MatchId, thread.Period), out List<MatchVideo> mv) ? mv : new List<MatchVideo>();
            var periodStart = GetPeriodStart(matchIdToVideoStartTime, thread.MatchId, thread.Period);

            var angle = ConversationThreadPlaylistRow.GetAngleFromThread(thread);
            var key = new PersonNotificationsViewModel.StreamingInfoKey(thread.MatchId, thread.Period, thread.Filename);
            var periodOffsetSecs = ConversationThreadPlaylistRow.GetPeriodOffsetSecs(angle, matchVideos, thread.Period, GetPeriodOffsetSecsDictionary(streamingInfo, key));
            // The mark is taken relative to the start of the period's video and clamped at zero.
            // For example, MarkInMillisecs 90000 and an offset of 30 seconds put the clip 60
            // seconds after the period's start, while a mark before the offset starts exactly at
            // the period's start.
            var start = periodStart.AddSeconds(Math.Max(thread.MarkInMillisecs / 1000d - periodOffsetSecs, 0));
            var end = periodStart.AddSeconds(Math.Max(thread.MarkOutMillisecs / 1000d - periodOffsetSecs, 0));
            // Both times are clamped the same way, so this only happens when the mark-out lies
            // before the mark-in; the clip then has no length.
            if (end < start)
            {
                end = start;
            }

            var fileName = PlaylistRowHelper.GetFileName(angle, angle, thread.Filename, matchVideos, thread.Period);
            var hasVideo = PlaylistRowHelper.HasAnyVideo(localVideoFileNames, fileName, streamingInfo.GetPaths(key), matchVideos);
            // A row with no creator, attached file, codes, role member or restriction: it carries
            // just enough for the clip to play the thread.
            var row = new ConversationThreadPlaylistRow(thread, conversation, null, conversationLayout, null, string.Empty, string.Empty, new List<CodeListItem>(), string.Empty, string.Empty,
                store, null, null, periodOffsetSecs, hasVideo);

            // For example, "mark-in - mark-out" in the formatting of FormatTimeFromMilliseconds,
            // followed by the thread's text when there is any.
            var tooltip = PlaylistRowHelper.FormatTimeFromMilliseconds(thread.MarkInMillisecs) + " - " + PlaylistRowHelper.FormatTimeFromMilliseconds(thread.MarkOutMillisecs);
            if (!string.IsNullOrEmpty(thread.Text))
            {
                tooltip = tooltip + " " + thread.Text;
            }

            // Clip keys come from the thread id, so clips of different threads never share a key.
            return new SchedulerElement(row, start, end, thread.Text ?? string.Empty, FPColor.Blue, tooltip, GetElementKey(thread), FPColor.White);
        }

        /// <summary>
        /// A period the match does not have starts with the match's first period; a match not on
        /// the timeline starts at the earliest start there.
        /// </summary>
        private static DateTime GetPeriodStart(Dictionary<int, Dictionary<int, DateTime>> matchIdToVideoStartTime, int matchId, int periodId)
        {
            // A match whose periods are known but not this one falls back to its earliest start,
            // which for starts from GetDictionary is period 1.
            if (matchIdToVideoStartTime.TryGetValue(matchId, out Dictionary<int, DateTime> periodStarts) && periodStarts.Count > 0)
            {
                return periodStarts.TryGetValue(periodId, out DateTime start) ? start : periodStarts.Values.Min();
            }
            var allStarts = matchIdToVideoStartTime.Values.SelectMany(x => x.Values).ToList();
            // With no starts at all, the clip is placed at today's local midnight.
            return allStarts.Count > 0 ? allStarts.Min() : DateTime.Now.Date;
        }

        /// <summary>
        /// The timeline from startDate: a ruler marked every ten minutes, then one row per
        /// conversation with the clips of its threads. Periods start 5 minutes in and the last at
        /// 60 minutes; threads of matches not given have no place and are left off.
        /// </summary>
        public static ObservableCollection<SchedulerViewDataSource> GetScheduleViewDataSources(DateTime startDate, IList<string> availableLocalVideoFileNames, IList<MatchVideo> matchVideos,
            IList<Match> theMatches, Dictionary<int, string> clubsDictionary, IAMSStrings amsStrings, IList<Conversation> conversations, IList<ConversationThread> threads,
            SiteParametersContext store, MatchViewXml matchView, IAppDataAccess dal, IGADataAccess gaDataAccess, ProductParams productParams, UserContext userContext,
            ConversationLayout conversationLayout, StreamingInfoSource streamingInfo)
        {
            var dataSources = new ObservableCollection<SchedulerViewDataSource>();

            var ruler = new SchedulerViewDataSource
            {
                Name = string.Empty,
                Value = GetDataSourceKey(SchedulerElementType.Min10, FP.UnknownId.ToString(CultureInfo.InvariantCulture))
            };
            // Eleven ten-minute blocks, labelled 0 to 100, cover the first 110 minutes from
            // startDate.
            for (int minutes = 0; minutes < 110; minutes += 10)
            {
                var text = minutes.ToString(CultureInfo.CurrentCulture);
                ruler.ItemsSource.Add(new SchedulerElement(null, startDate.AddMinutes(minutes), startDate.AddMinutes(minutes + 10), text, FPColor.White, text,
                    new SchedulerElementKey(SchedulerElementType.Min10, minutes.ToString(CultureInfo.InvariantCulture), FP.UnknownId), FPColor.Black));
            }
            dataSources.Add(ruler);

            // Period starts are spread between 5 and 60 minutes after startDate, so every clip
            // starts within the ruler's range.
            var minDateTime = startDate.AddMinutes(5);
            var maxDateTime = startDate.AddMinutes(60);
            var matchIdToVideoStartTime = new Dictionary<int, Dictionary<int, DateTime>>();
            foreach (var match in theMatches)
            {
                // If theMatches holds the same match id twice, the later match's period starts
                // replace the earlier one's.
                foreach (var pair in GetDictionary(match, minDateTime, maxDateTime))
                {
                    matchIdToVideoStartTime[pair.Key] = pair.Value;
                }
            }
            var matchIdToPeriodIdToMatchVideos = GameAnalysisVideoViewerViewModel.ToMatchIdToPeriodIdToMatchVideosDictionary(matchVideos);

            foreach (var conversation in conversations)
            {
                var dataSource = new SchedulerViewDataSource
                {
                    Value = GetDataSourceKey(SchedulerElementType.Conversation, conversation.Id.ToString(CultureInfo.InvariantCulture))
                };
                // Threads are taken in the order of the threads list; a thread whose match has no
                // period starts is skipped, so it does not count in the row's title.
                foreach (var thread in threads.Where(x => x.ConversationId == conversation.Id && matchIdToVideoStartTime.ContainsKey(x.MatchId)))
                {
                    dataSource.ItemsSource.Add(GetElement(availableLocalVideoFileNames, matchIdToPeriodIdToMatchVideos, matchIdToVideoStartTime, thread, store, streamingInfo,
                        conversation, conversationLayout != null && conversationLayout.Id == conversation.SubEntityId ? conversationLayout : null));
                }
                // Set after the clips are added, so the count in the title is the number of clips
                // shown.
                dataSource.Name = GetSchedulerViewDataSourceTitleText(conversation.Text, dataSource.ItemsSource.Count);
                dataSources.Add(dataSource);
            }

            return dataSources;
        }

        #endregion

        #region Marks

        /// <summary>
        /// Where each angle's video starts the period, in seconds, as the server gave it for the
        /// row's video; empty when nothing is known.
        /// </summary>
        public static Dictionary<string, double> GetPeriodOffsetSecsDictionary(StreamingInfoSource streamingInfo, PersonNotificationsViewModel.StreamingInfoKey key)
        {
            // A null source, or no info for the key, gives an empty dictionary, so callers can use
            // TryGetValue without checking for null.
            return streamingInfo?.GetInfo(key)?.OffsetSecs ?? new Dictionary<string, double>();
        }

        /// <summary>
        /// The player's time on its angle, moved onto the thread's own angle (whose period starts
        /// at offsetSecs), in whole milliseconds.
        /// </summary>
        private static int GetThreadMillisecs(ConversationThread thread, double currentTime, string angle, IList<MatchVideo> matchVideos, double offsetSecs, StreamingInfoSource streamingInfo)
        {
            // The offsets come from the thread's own match, period and file name, not from the
            // player's.
            var periodOffsetSecs = GetPeriodOffsetSecsDictionary(streamingInfo, new PersonNotificationsViewModel.StreamingInfoKey(thread.MatchId, thread.Period, thread.Filename));
            var matchVideo = PlaylistRowHelper.GetMatchVideoByAngle(angle, matchVideos, thread.Period);
            double angleOffsetSecs;
            // The angle's offset is taken from its match video (its Offset, converted to seconds)
            // when there is one, then from the streaming offsets for that angle, and otherwise set
            // to zero.
            if (matchVideo != null)
            {
                angleOffsetSecs = matchVideo.Offset / 1000d;
            }
            else if (!periodOffsetSecs.TryGetValue(angle, out angleOffsetSecs))
            {
                angleOffsetSecs = 0;
            }
            // GetTimeByAngle moves the player's time from the angle's offset onto the thread's
            // (offsetSecs); the seconds are turned into milliseconds and rounded with Math.Round's
            // default rounding of halves to even before the cast to int.
            return (int)Math.Round(1000 * PlaylistRowHelper.GetTimeByAngle(currentTime, angleOffsetSecs, offsetSecs));
        }

        /// <summary>
        /// Moves the thread's mark-in to the player's time; the mark and mark-out stay, the
        /// lead-in and lead-out follow.
        /// </summary>
        public static void UpdateMarkIn(ConversationThread thread, double currentTime, string angle, IList<MatchVideo> matchVideos, double offsetSecs, UserContext userContext, StreamingInfoSource streamingInfo)
        {
            var markInMillisecs = GetThreadMillisecs(thread, currentTime, angle, matchVideos, offsetSecs, streamingInfo);
            // The arguments are, in order, raw mark, lead-in, lead-out, mark-in, mark and
            // mark-out. Lead-in becomes mark-in minus mark and lead-out becomes mark-out minus
            // mark-in. For example, mark 60000, mark-out 70000 and a new mark-in of 55000 give a
            // lead-in of -5000 and a lead-out of 15000.
            thread.SetRowMarkPoints(thread.MarkRawMillisecs, markInMillisecs - thread.MarkMillisecs, thread.MarkOutMillisecs - markInMillisecs,
                markInMillisecs, thread.MarkMillisecs, thread.MarkOutMillisecs);
            // Only the thread object changes here; nothing is written to the store in this method.
            thread.ModifiedBy = userContext.User;
            thread.DateModifiedUtc = DateTime.UtcNow;
        }

        /// <summary>
        /// Moves the thread's mark-out to the player's time; the mark-in and mark stay, the
        /// lead-out follows.
        /// </summary>
        public static void UpdateMarkOut(ConversationThread thread, double currentTime, string angle, IList<MatchVideo> matchVideos, double offsetSecs, UserContext userContext, StreamingInfoSource streamingInfo)
        {
            var markOutMillisecs = GetThreadMillisecs(thread, currentTime, angle, matchVideos, offsetSecs, streamingInfo);
            // The lead-in is kept and the lead-out becomes mark-out minus mark-in. For example,
            // mark-in 55000 and a new mark-out of 80000 give a lead-out of 25000.
            thread.SetRowMarkPoints(thread.MarkRawMillisecs, thread.LeadInMillisecs, markOutMillisecs - thread.MarkInMillisecs,
                thread.MarkInMillisecs, thread.MarkMillisecs, markOutMillisecs);
            // As with the mark-in, the change stays in the thread object; the caller stores it.
            thread.ModifiedBy = userContext.User;
            thread.DateModifiedUtc = DateTime.UtcNow;
        }

        #endregion

        #region Validation

        public IList<string> ValidateTimes(int markInMillisecs, int markOutMillisecs)
        {
            var errors = new List<string>();
            // The two checks are independent, so a negative mark-in with an even earlier mark-out
            // yields both messages; equal marks pass.
            if (markInMillisecs < 0)
            {
                errors.Add("MarkIn is before the start of the video");
            }
            if (markInMillisecs > markOutMillisecs)
            {
                errors.Add("MarkOut is before MarkIn");
            }
            return errors;
        }

        /// <summary>
        /// The ratings the layout requires must be given, and the thread must meet the layout's
        /// validation rule (its error text tells what is wrong).
        /// </summary>
        public IList<string> ValidateRatingAndTriggerArea(ConversationThread thread, ConversationLayout conversationLayout)
        {
            var errors = new List<string>();
            if (conversationLayout != null)
            {
                // A slot is required only when the layout marks it required and also gives it a
                // code type. A rating counts as missing when it is FP.UnknownId or 0.
                for (int i = 0; i < ConversationLayout.RatingCount; i++)
                {
                    var rating = thread.GetRatingByIndex(i);
                    if (conversationLayout.GetIsRatingRequiredByIndex(i) && conversationLayout.GetRatingCodeTypeIdByIndex(i) != FP.UnknownId
                        && (rating == FP.UnknownId || rating == 0))
                    {
                        // Index 0 gives "Rating is required", index 1 gives "Rating 2 is
                        // required", and so on.
                        errors.Add(i == 0 ? "Rating is required" : "Rating " + (i + 1).ToString(CultureInfo.CurrentCulture) + " is required");
                    }
                }
                // The layout's rule is evaluated on the thread; when it fails, the layout's own
                // error text is used if it has one.
                if (!MatchViewCentreHelper.IsValidConversationThread(conversationLayout.ValidationRule, thread, ExpressionExtraFunctions.Instance))
                {
                    errors.Add(string.IsNullOrEmpty(conversationLayout.ErrorText) ? "The thread does not meet the conversation's rule" : conversationLayout.ErrorText);
                }
            }
            // Without a layout there is nothing to check and the list is empty.
            return errors;
        }

        public IList<string> ValidateRow(ConversationThread thread, ConversationLayout conversationLayout)
        {
            var errors = new List<string>();
            // Time errors come before rating and rule errors in the combined list.
            errors.AddRange(ValidateTimes(thread.MarkInMillisecs, thread.MarkOutMillisecs));
            errors.AddRange(ValidateRatingAndTriggerArea(thread, conversationLayout));
            return errors;
        }

        #endregion

        #region Records

        public static ConversationThread GetThread(UserContext userContext, int id, int matchId, int periodId, string text,
            int markMillisecs, int markInMillisecs, int markOutMillisecs, int sortOrder, int conversationId, int rating, int rating2, int triggerAreaId, int triggerAreaId2,
            string angle, int ratingCodeTypeId, int ratingCodeTypeId2, int triggerCodeTypeId, int triggerCodeTypeId2, int roleCodeTypeId,
            string filename, int markRawMillisecs, int leadInMillisecs, int leadOutMillisecs)
        {
            // One timestamp is used for both dates, so a new thread's created and modified times
            // are equal.
            var now = DateTime.UtcNow;
            var thread = new ConversationThread
            {
                Id = id,
                ConversationId = conversationId,
                Creator = userContext.User,
                ModifiedBy = userContext.User,
                DateCreatedUtc = now,
                DateModifiedUtc = now,
                Text = text,
                SortOrder = sortOrder,
                Angle = GetAngleId(angle),
                MatchId = matchId,
                Period = periodId,
                Rating = rating,
                Rating2 = rating2,
                TriggerAreaId = triggerAreaId,
                TriggerAreaId2 = triggerAreaId2,
                RatingCodeTypeId = ratingCodeTypeId,
                RatingCodeTypeId2 = ratingCodeTypeId2,
                TriggerCodeTypeId = triggerCodeTypeId,
                TriggerCodeTypeId2 = triggerCodeTypeId2,
                RoleCodeTypeId = roleCodeTypeId,
                Filename = filename
            };
            // The mark points are set through SetRowMarkPoints after the initializer rather than
            // as properties.
            thread.SetRowMarkPoints(markRawMillisecs, leadInMillisecs, leadOutMillisecs, markInMillisecs, markMillisecs, markOutMillisecs);
            return thread;
        }

        public static ConversationThreadComment GetComment(UserContext userContext, int id, int parentThreadId, string text)
        {
            // As with threads, the creator and modifier are both the current user, and both dates
            // share one timestamp.
            var now = DateTime.UtcNow;
            return new ConversationThreadComment
            {
                Id = id,
                ParentThreadId = parentThreadId,
                Text = text,
                Creator = userContext.User,
                ModifiedBy = userContext.User,
                DateCreatedUtc = now,
                DateModifiedUtc = now
            };
        }

        /// <summary>
        /// What the conversation records waiting for upload, and the deletions waiting, are.
        /// </summary>
        public static SyncParams GetSyncParams(IDataAccess dal)
        {
            // All pending uploads are read once, and each kind of record is then loaded by the ids
            // taken from them. It must be called while the data access layer is still open and
            // after the local change is written, so that the change is included.
            var pendingUploads = PendingUploadOrm.FindAll(dal.Orm);
            return new SyncParams
            {
                Conversations = dal.GetConversationsByConversationIds(SyncParams.GetConversationIdsFromPendingUploads(pendingUploads)),
                ConversationThreads = dal.GetConversationThreadsByConversationThreadIds(SyncParams.GetConversationThreadIdsFromPendingUploads(pendingUploads)),
                ConversationThreadComments = dal.GetConversationThreadCommentsByConversationThreadCommentIds(SyncParams.GetConversationThreadCommentIdsFromPendingUploads(pendingUploads)),
                ConversationThreadRoles = dal.GetConversationThreadRolesByConversationThreadRoleIds(SyncParams.GetConversationThreadRoleKeysFromPendingUploads(pendingUploads)),
                DeleteQueueItems = dal.GetDeleteQueues(SyncParams.GetDeleteQueueIdsFromPendingUploads(pendingUploads))
            };
        }

        /// <summary>
        /// Gives the rows the ids the server assigned to new conversations, threads and comments,
        /// and the rows that refer to them the new ids too.
        /// </summary>
        public static void ApplySyncResults(SyncResult syncResult, IList<IListItem> rows)
        {
            var conversationIds = GetNewIds(syncResult, ConversationTable, x => new Conversation(x).Id);
            var threadIds = GetNewIds(syncResult, ConversationThreadTable, x => new ConversationThread(x).Id);
            var commentIds = GetNewIds(syncResult, ConversationThreadCommentTable, x => new ConversationThreadComment(x).Id);
            // When the sync assigned no new ids, the rows are left as they are.
            if (conversationIds.Count == 0 && threadIds.Count == 0 && commentIds.Count == 0)
                return;

            // Rows other than conversations, threads and comments are not touched.
            foreach (var row in rows)
            {
                switch (row)
                {
                    case ConversationItem conversationItem:
                        if (conversationIds.TryGetValue(conversationItem.Conversation.Id, out int conversationId))
                            conversationItem.Conversation.Id = conversationId;
                        break;
                    case ConversationThreadPlaylistRow threadRow:
                        // A thread takes its own new id and also its conversation's new id, since
                        // both may have been created offline.
                        if (threadIds.TryGetValue(threadRow.Thread.Id, out int threadId))
                            threadRow.Thread.Id = threadId;
                        if (conversationIds.TryGetValue(threadRow.Thread.ConversationId, out int threadConversationId))
                            threadRow.Thread.ConversationId = threadConversationId;
                        break;
                    case CommentItem commentItem:
                        // Comments, including the empty new-comment rows, take their thread's new
                        // id as parent, so they stay attached to their thread after the sync.
                        if (commentIds.TryGetValue(commentItem.Comment.Id, out int commentId))
                            commentItem.Comment.Id = commentId;
                        if (threadIds.TryGetValue(commentItem.Comment.ParentThreadId, out int parentThreadId))
                            commentItem.Comment.ParentThreadId = parentThreadId;
                        break;
                }
            }
        }

        /// <summary>
        /// Old id to new id for the rows of the table that a synchronized result changed.
        /// </summary>
        private static Dictionary<int, int> GetNewIds(SyncResult syncResult, string tableName, Func<RecordData, int> getId)
        {
            var result = new Dictionary<int, int>();
            // Only a succeeded sync with results counts; otherwise the map is empty.
            if (syncResult != null && syncResult.Status == SyncResultStatus.Succeeded && syncResult.Results != null)
            {
                foreach (var table in syncResult.Results.Tables.Where(x => x.TableName == tableName))
                {
                    // Rows lacking old or new data are skipped, and ids that did not change are
                    // left out. If an old id appears twice, the later row's new id wins.
                    foreach (var row in table.SucceededRows.Where(x => x.OldData != null && x.NewData != null))
                    {
                        var oldId = getId(row.OldData);
                        var newId = getId(row.NewData);
                        if (oldId != newId)
                            result[oldId] = newId;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Removes the record from the local store and from the uploads waiting; a record the
        /// server already has (its id is not a pending-upload id) is queued for deletion there.
        /// </summary>
        private static void DeleteRecord(IAppDataAccess dal, UserContext userContext, RecordData recordData, bool isOnServer)
        {
            // The pending upload is removed first, so the deleted record is not uploaded again on
            // the next sync.
            SyncParams.RemovePendingUpload(dal, recordData);
            // A record created offline and never uploaded only needs to leave the local store; a
            // record the server has needs a delete queue entry.
            if (isOnServer)
            {
                var deleteQueueItem = new DeleteQueue
                {
                    DateCreatedUTC = DateTime.UtcNow,
                    DeleteQueueId = dal.GetNextNumber(AutoNumberType.DeleteQueue, 1),
                    RoleMembershipId = userContext.RoleMembership,
                    Table = recordData.InvariantMetadata.Name
                };
                deleteQueueItem.SetPKFieldList(SyncParams.CreateKey(recordData));
                DeleteQueueOrm.AddNew(deleteQueueItem, dal.Orm);
                // The queue entry is itself a pending upload, and that is how the deletion reaches
                // the server at the next sync.
                SyncParams.WritePendingUpload(dal, deleteQueueItem.RecordData);
            }
        }

        private static void DeleteComment(IAppDataAccess dal, UserContext userContext, ConversationThreadComment comment)
        {
            // Whether the server has the comment is judged from its own id.
            ConversationThreadCommentOrm.Delete(comment, dal.Orm, false);
            DeleteRecord(dal, userContext, comment.RecordData, !DbAccessLayer.IsIdAPendingUploadId(comment.Id));
        }

        /// <summary>
        /// Deletes the thread with its comments and roles.
        /// </summary>
        public static void DeleteThread(IAppDataAccess dal, UserContext userContext, ConversationThread thread)
        {
            // Judged once from the thread's id and also used for the thread's roles; comments are
            // judged from their own ids in DeleteComment.
            var isOnServer = !DbAccessLayer.IsIdAPendingUploadId(thread.Id);
            // Comments and roles are removed before the thread itself, so the store never holds
            // children of a deleted thread.
            foreach (var comment in dal.GetConversationThreadComments(new[] { thread.Id }))
            {
                DeleteComment(dal, userContext, comment);
            }
            foreach (var role in dal.GetConversationThreadRoles(new[] { thread.Id }))
            {
                ConversationThreadRoleOrm.Delete(role, dal.Orm, false);
                DeleteRecord(dal, userContext, role.RecordData, isOnServer);
            }
            ConversationThreadOrm.Delete(thread, dal.Orm, false);
            DeleteRecord(dal, userContext, thread.RecordData, isOnServer);
        }

        /// <summary>
        /// Deletes the conversation with its threads.
        /// </summary>
        public static void DeleteConversation(IAppDataAccess dal, UserContext userContext, Conversation conversation)
        {
            // Each thread goes through DeleteThread, which also takes its comments and roles.
            foreach (var thread in dal.GetConversationThreads(conversation.Id))
            {
                DeleteThread(dal, userContext, thread);
            }
            ConversationOrm.Delete(conversation, dal.Orm, false);
            // Like a comment, the conversation is judged from its own id.
            DeleteRecord(dal, userContext, conversation.RecordData, !DbAccessLayer.IsIdAPendingUploadId(conversation.Id));
        }

        private async Task Sync(SyncParams syncParams)
        {
            // The sync's results rewrite the ids in the shared rows, so rows created offline get
            // their server ids.
            ApplySyncResults(await AssessmentOptionsViewModel.Sync(DALContainer, _reachability, syncParams, false), _rows);
        }

        /// <summary>
        /// After the user confirms, deletes the comment, takes its row off the playlist and syncs.
        /// </summary>
        public async Task DeleteComment(CommentItem row)
        {
            // While a sync runs, the user is only told to wait and nothing is deleted.
            if (DALContainer.IsSyncInProgress)
            {
                await NavigationManager.GetDialog().DisplayAlert(AMSStrings.SyncInProgress, AMSStrings.PleaseWaitUntilTheSyncProcessHasCompleted, AMSStrings.OK);
            }
            else if (await NavigationManager.GetDialog().DisplayAlert(AMSStrings.Confirm, AMSStrings.AreYouSureYouWantToDeleteThisItem, AMSStrings.OK, AMSStrings.Cancel))
            {
                SyncParams syncParams;
                // The deletion and the reading of the sync parameters happen within one opened
                // data access layer, which is closed before the sync starts.
                using (var dal = DALContainer.OpenDAL())
                {
                    DeleteComment(dal, DALContainer.UserContext, row.Comment);
                    syncParams = GetSyncParams(dal);
                }
                // The row is taken off only after the store change, so a failure in the store
                // leaves the row in the playlist.
                _rows.Remove(row);
                await Sync(syncParams);
            }
        }

        /// <summary>
        /// Asks for the conversation's new title and stores it; an empty title is refused.
        /// </summary>
        public async Task EditConversation(ConversationItem item)
        {
            // As with deleting, no edit is allowed while a sync runs.
            if (DALContainer.IsSyncInProgress)
            {
                await NavigationManager.GetDialog().DisplayAlert(AMSStrings.SyncInProgress, AMSStrings.PleaseWaitUntilTheSyncProcessHasCompleted, AMSStrings.OK);
                return;
            }

            var text = await NavigationManager.GetDialog().DisplayPromptAsync(AMSStrings.Edit + " " + AMSStrings.Conversation, AMSStrings.Title,
                AMSStrings.OK, AMSStrings.Cancel, initialValue: item.Text ?? string.Empty);
            // Null means the user cancelled the prompt; an empty string goes on to validation.
            if (text == null)
                return;

            // Validation is done on a temporary conversation that holds only the new text.
            var errors = GameAnalysisVideoViewerViewModel.GetConversationErrors(new Conversation { Text = text });
            if (!string.IsNullOrEmpty(errors))
            {
                await NavigationManager.GetDialog().DisplayAlert(AMSStrings.Error, errors, AMSStrings.OK);
                return;
            }

            var conversation = item.Conversation;
            SyncParams syncParams;
            using (var dal = DALContainer.OpenDAL())
            {
                // The change is stored, queued for upload and collected for sync within the same
                // opened data access layer.
                conversation.Text = text;
                conversation.ModifiedBy = DALContainer.UserContext.User;
                conversation.DateModifiedUtc = DateTime.UtcNow;
                ConversationOrm.Update(conversation, dal.Orm);
                SyncParams.WritePendingUpload(dal, conversation.RecordData);
                syncParams = GetSyncParams(dal);
            }

            item.Text = text;
            // Picker items for the same conversation can be separate objects, so each one gets the
            // new text as well.
            foreach (var dropdownItem in DropdownListItems.OfType<ConversationItem>().Where(x => x != item && x.Conversation.Id == conversation.Id))
            {
                dropdownItem.Conversation.Text = text;
                dropdownItem.Text = text;
            }
            // As in DeleteComment, the sync runs after the data access layer is closed and the
            // rows are updated.
            await Sync(syncParams);
        }

        #endregion

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling property's name, so the setters can call this
        /// without arguments.
        /// </summary>
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
