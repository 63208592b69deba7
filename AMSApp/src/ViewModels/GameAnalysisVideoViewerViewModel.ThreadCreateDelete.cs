/*
 * Deletes and creates conversation threads and deletes whole conversations from the video viewer,
 * keeping the database, the playlist rows and the scheduler timeline in step. Each command path
 * first checks DALContainer.IsSyncInProgress and only shows an alert while a sync runs; the delete
 * paths also ask for confirmation. Database reads and writes happen inside DAL scopes, then
 * matching playlist rows are removed or inserted, then a sync runs and its results are applied to
 * the playlist. The timeline is updated last, through UpdateTimelineByThread or
 * UpdateTimelineByConversation. Match videos per match id are cached in _matchVideoDictionary and
 * reused on later thread creations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AMSApp.Helpers;
using AMSApp.Helpers.ListItems;
using FenlaNor.AMS.App;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Xamarin.Forms;
using DalneTor.Core;
using DalneTor.GameAnalysis.Metadata;
using DalneTor.Metadata;
using System.ComponentModel;
using Xamarin.Forms;
using System.Windows.Input;
using SkiaSharp;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using DalneTor.GameAnalysis.Expressions;
using System.Globalization;
using Plugin.Fingerprint;
using FFImageLoading.Transformations;
using System.Collections.Concurrent;
using FenlaNor.AMS.Reporting;
using Xamarin.Essentials;
using DevExpress.XamarinForms.Charts;
using DevExpress.XamarinForms.Scheduler;
using Xamarin.CommunityToolkit.UI.Views;
using DalneTor.GameAnalysis.Core;
using SchedulerElement = AMSApp.Helpers.SchedulerElement;

namespace AMSApp.ViewModels
{
    public partial class GameAnalysisVideoViewerViewModel : INotifyPropertyChanged, ISupportNavigationManager, ISupportBackNavigation, ISupportAppearing, ISupportOnParentSet
    {
        /// <summary>
        /// Created on first access and cached in _deleteThreadCommand; the command parameter is
        /// cast to ConversationThreadPlaylistRow, so any other argument type throws
        /// InvalidCastException.
        /// </summary>
        public ICommand DeleteThreadCommand
        {
            get
            {
                _deleteThreadCommand = _deleteThreadCommand ?? _commandFactory.Create(async s =>
                {

                    var threadRow = (ConversationThreadPlaylistRow)s;
                    await DeleteThread(threadRow);
                });
                return _deleteThreadCommand;
            }
        }

        /// <summary>
        /// Deletes the thread in the database, removes its comment rows and the thread row from the
        /// playlist, syncs, then removes the thread's element from the timeline.
        /// </summary>
        async Task DeleteThread(ConversationThreadPlaylistRow threadRow)
        {

            if (DALContainer.IsSyncInProgress)
            {
                await NavigationManager.GetDialog().DisplayAlert(AMSStrings.SyncInProgress, AMSStrings.PleaseWaitUntilTheSyncProcessHasCompleted, AMSStrings.OK);

            }
            else
            {
                if (await NavigationManager.GetDialog().DisplayAlert(AMSStrings.Confirm, AMSStrings.AreYouSureYouWantToDeleteThisItem, AMSStrings.OK, AMSStrings.Cancel))
                {

                    // Materialised with ToList before anything is removed, so later removals from
                    // PlaylistRows do not disturb this query.
                    var comments = Playlist.PlaylistRows
                        .Where(x => x is CommentItem c && c.Comment.ParentThreadId == threadRow.Value)
                        .Select(x => (CommentItem)x).ToList();


                    // Declared outside the using blocks so the values read while the DAL is open
                    // remain available for the timeline update after both scopes are disposed.
                    Match match;
                    IList<MatchVideo> matchVideos;
                    Conversation conversation;
                    SyncParams syncParams;

                    using (var dal = DALContainer.OpenDAL())
                    using (var gaDataAccess = DALContainer.OpenGADataAccess())
                    {
                        ConversationsViewModel.DeleteThread(dal, _userContext, threadRow.Thread);

                        syncParams = ConversationsViewModel.GetSyncParams(dal);

                        conversation = new Conversation();

                        // When the conversation is not found it becomes null, and
                        // UpdateTimelineByThread then removes the element without renaming the
                        // data source title.
                        if (!ConversationOrm.Find(conversation, dal.Orm, threadRow.Thread.ConversationId, false))

                        {
                            conversation = null;
                        }

                        
                        match = new Match();
                        // Match and its videos come from the game-analysis data access and are
                        // only used for the timeline update below.
                        MatchOrm.Find(match, gaDataAccess.Orm, threadRow.MatchId, false);
                        matchVideos = gaDataAccess.GetMatchVideos(null, new int[] { threadRow.MatchId });


                    }

                    // Comment rows go first and the thread row after, so no comment row is left in
                    // the playlist without its parent thread.
                    foreach (var comment in comments)
                    {
                        Playlist.PlaylistRows.Remove(comment);
                    }


                   

                    Playlist.PlaylistRows.Remove(threadRow);


                    // Sync parameters were read while the DAL was open; the sync itself runs after
                    // both scopes are disposed and its results are applied to the playlist rows.
                    ConversationsViewModel.ApplySyncResults(await AssessmentOptionsViewModel.Sync(DALContainer, _reachability, syncParams, false), Playlist.PlaylistRows);


                    UpdateTimelineByThread(match, matchVideos, threadRow.Thread, PageAction.Delete, conversation);

                }
            }
        }

        /// <summary>
        /// Cached like DeleteThreadCommand; when SelectedThread is null and no sync is running, the
        /// command does nothing.
        /// </summary>
        public ICommand CreateThreadCommand
        {
            get
            {
                _createThreadCommand = _createThreadCommand ?? _commandFactory.Create(async s =>
                {

                    if (DALContainer.IsSyncInProgress)
                    {
                        await NavigationManager.GetDialog().DisplayAlert(AMSStrings.SyncInProgress, AMSStrings.PleaseWaitUntilTheSyncProcessHasCompleted, AMSStrings.OK);

                    }
                    else if (SelectedThread != null)
                    {
                        using (DALContainer.OpenDAL())
                        {

                            // Angle-to-paths map for the selected thread's video, looked up with
                            // GetKey(SelectedThread).
                            var angleToPathsDictionary = _streamingInfo.GetPaths(GetKey(SelectedThread));

                            // An unselected rating or second rating falls back to FP.UnknownId.
                            await PostNewThread(SelectedThread.MatchId, SelectedThread.PeriodId, ConversationsViewModel.SelectedConversationLayout,
                                SelectedThread.Conversation, ((IGenericListItem<int>)SelectedRating)?.Value ?? FP.UnknownId, ((IGenericListItem<int>)SelectedRating2)?.Value ?? FP.UnknownId,
                                SelectedThread.Roles.Select(x => x.Value).ToList(), angleToPathsDictionary, SelectedThread.Filename);
                        }
                    }
                });
                return _createThreadCommand;
            }
        }

        /// <summary>
        /// Builds a thread playlist row with the main angle and empty text and TV time, without
        /// saving anything; the mark times are passed straight through.
        /// </summary>
        private ConversationThreadPlaylistRow CreateInitialThread(
            int matchId, int periodId, ConversationLayout conversationLayout, Conversation conversation, int rating, int rating2, List<int> roleTypeIds, Dictionary<string, IList<FileHelper.VideoStreamingPath>> angleToPathsDictionary, string filename,
            double markInSecs, double markSecs, double markOutSecs)
        {
            using (var dal = DALContainer.OpenDAL())
            using (var gaDataAccess = DALContainer.OpenGADataAccess())
            {

                // Videos for a match are loaded at most once per match id and kept in
                // _matchVideoDictionary for later calls.
                if (!_matchVideoDictionary.TryGetValue(matchId, out List<MatchVideo> matchVideos))
                {
                    matchVideos = gaDataAccess.GetMatchVideos(null, new int[] { matchId }).ToList();
                    _matchVideoDictionary[matchId] = matchVideos;
                }


                return GetUnspecifiedAnglePlaylistRow(dal, gaDataAccess, _userContext, matchId, periodId, conversationLayout, conversation, rating, rating2, roleTypeIds,
                    ((IGenericListItem<int>)SelectedTriggerAreaItem)?.Value ?? FP.UnknownId, ((IGenericListItem<int>)SelectedTriggerArea2Item)?.Value ?? FP.UnknownId, angleToPathsDictionary,
                    markInSecs, markSecs, markOutSecs, VideoPlayerViewModel.Angle.Main, matchVideos, string.Empty, string.Empty, _personDictionary,
                    ConversationsViewModel.RatingItems, ConversationsViewModel.Rating2Items, ConversationsViewModel.RoleItems, ConversationsViewModel.TriggerAreaItems, ConversationsViewModel.TriggerArea2Items, _localVideoFileNames, filename, _streamingInfo);
            }
        }

        /// <summary>
        /// Builds a thread row from SelectedThread, validates it, saves the thread and its roles,
        /// inserts the row plus a blank comment row into the playlist, syncs, and adds the thread
        /// to the timeline.
        /// </summary>
        private async Task PostNewThread(
            int matchId, int periodId, ConversationLayout conversationLayout, Conversation conversation, int rating, int rating2, List<int> roleTypeIds, Dictionary<string, IList<FileHelper.VideoStreamingPath>> angleToPathsDictionary, string filename)
        {
            var markInMillisecs = SelectedThread.MarkInMillisecs;
            // Math.Round uses banker's rounding here, so 12,500 ms gives 12 s and 13,500 ms gives
            // 14 s. Example: mark in 12,400 ms becomes 12 s, mark out 15,600 ms becomes 16 s, and
            // the midpoint (12,400 + 15,600) / 2 / 1000 = 14 s.
            int markInSecs = (int)Math.Round(markInMillisecs / 1000d);

            var markOutMillisecs = SelectedThread.MarkOutMillisecs;
            int markOutSecs = (int)Math.Round(markOutMillisecs / 1000d);

            var markSecs = (int)Math.Round((markInMillisecs + markOutMillisecs) / 2 / 1000d);

            using (var dal = DALContainer.OpenDAL())
            using (var gaDataAccess = DALContainer.OpenGADataAccess())
            {

                var matchVideos = new List<MatchVideo>();

                if (!_matchVideoDictionary.TryGetValue(matchId, out matchVideos))
                {
                    matchVideos = gaDataAccess.GetMatchVideos(null, new int[] { matchId }).ToList();
                    _matchVideoDictionary[matchId] = matchVideos;
                }
                


                // Unlike CreateInitialThread, this passes the selected thread's text and TV time
                // rather than empty strings.
                ConversationThreadPlaylistRow initialThreadPlaylistRow = GetUnspecifiedAnglePlaylistRow(dal, gaDataAccess, _userContext, matchId, periodId, conversationLayout, conversation, rating, rating2, roleTypeIds,
                   ((IGenericListItem<int>)SelectedTriggerAreaItem)?.Value ?? FP.UnknownId, ((IGenericListItem<int>)SelectedTriggerArea2Item)?.Value ?? FP.UnknownId, angleToPathsDictionary,
                   markInSecs, markSecs, markOutSecs, "=", matchVideos, SelectedThread.Text, SelectedThread.TVTime, _personDictionary,
                   ConversationsViewModel.RatingItems, ConversationsViewModel.Rating2Items, ConversationsViewModel.RoleItems, ConversationsViewModel.TriggerAreaItems, ConversationsViewModel.TriggerArea2Items,  _localVideoFileNames, filename, _streamingInfo);


                // An unset trigger area (FP.UnknownId) gets empty display text on the row; the
                // second trigger area is handled the same way below.
                if (initialThreadPlaylistRow.Thread.TriggerAreaId == FP.UnknownId)
                {
                    initialThreadPlaylistRow.TriggerAreaText = string.Empty;
                }

                if (initialThreadPlaylistRow.Thread.TriggerAreaId2 == FP.UnknownId)
                {
                    initialThreadPlaylistRow.TriggerArea2Text = string.Empty;
                }

                ConversationThread thread = initialThreadPlaylistRow.Thread;

                // Nothing is written when validation fails; all errors are joined with newlines
                // into a single alert.
                IList<string> validationErrors = ConversationsViewModel.ValidateRow(thread, conversationLayout);

                if (validationErrors.Count == 0)
                {
                    // Each saved record is also written as a pending upload; the roles and the
                    // comment row below take their ThreadId from thread.Id after AddNew.
                    ConversationThreadOrm.AddNew(thread, dal.Orm);

                    SyncParams.WritePendingUpload(dal, thread.RecordData);

                    

                    var match = new Match();

                    // A missing match becomes null; it is still passed to GetPersonId for each
                    // role, and the timeline update at the end is skipped.
                    if (!MatchOrm.Find(match, dal.Orm, matchId, false))
                    {
                        match = null;
                    }


                    // Code items for the layout's thread role code type, keyed by CodeId; an empty
                    // dictionary when the layout's role type has no items. ToDictionary throws if
                    // two items share a CodeId.
                    var roleDictionary = (ConversationsViewModel.RoleItems.TryGetValue(conversationLayout.ThreadRoleCodeTypeId, out List<CodeListItem> roleItems) ? roleItems : new List<CodeListItem>()).Select(x => x.Code).ToDictionary(x => x.CodeId);

                    foreach (var roleCodeListItem in SelectedThread.Roles)
                    {

                        // One role record is saved and queued for upload for every role selected
                        // on the thread.
                        var role = new ConversationThreadRole()
                        {
                            PersonId = MatchViewCentreHelper.GetPersonId(roleCodeListItem.Value, roleDictionary, match),
                            RoleTypeId = roleCodeListItem.Value,
                            ThreadId = thread.Id

                        };

                        ConversationThreadRoleOrm.AddNew(role, dal.Orm);

                        SyncParams.WritePendingUpload(dal, role.RecordData);
                    }


                    // Blank comment row tied to the new thread, inserted directly after the thread
                    // row.
                    CommentItem commentItem = new CommentItem(new ConversationThreadComment()
                    {
                        ParentThreadId = thread.Id
                    }, null, _userContext.User);


                    // When the returned index is negative, neither row is inserted, although the
                    // thread and its roles are already saved.
                    int rowIndex = GetOverallRowIndex(Playlist.PlaylistRows, initialThreadPlaylistRow);

                    if (rowIndex >= 0)
                    {
                        Playlist.PlaylistRows.Insert(rowIndex, initialThreadPlaylistRow);
                        Playlist.PlaylistRows.Insert(rowIndex + 1, commentItem);
                    }



                    // After a successful save the thread text is cleared and DisableAll is called
                    // before syncing.
                    SelectedThread.Text = string.Empty;

                    DisableAll();





                    // Read inside the same DAL scope, after the thread and role writes above.
                    var syncParams = ConversationsViewModel.GetSyncParams(dal);





                    ConversationsViewModel.ApplySyncResults(await AssessmentOptionsViewModel.Sync(DALContainer, _reachability, syncParams, false), Playlist.PlaylistRows);




                    if (match != null)
                    {
                        UpdateTimelineByThread(match, matchVideos, thread, PageAction.Add, conversation);

                    }
                }
                else
                {
                    // Validation failure path: only the alert is shown, and SelectedThread keeps
                    // its text.
                    await NavigationManager.GetDialog().DisplayAlert(AMSStrings.Error, string.Join(Environment.NewLine, validationErrors), AMSStrings.OK);
                }
            }

        }

        /// <summary>
        /// Cached like the other commands; the parameter must be a ConversationItem or the cast
        /// throws.
        /// </summary>
        public ICommand DeleteConversationCommand
        {
            get
            {
                _deleteConversationCommand = _deleteConversationCommand ?? _commandFactory.Create(async s =>
                {

                    var conversationItem = (ConversationItem)s;

                    await DeleteConversation(conversationItem);

                });
                return _deleteConversationCommand;
            }
        }

        /// <summary>
        /// Deletes a conversation in the database, removes all of its thread and comment rows from
        /// the playlist, syncs, and removes its data source from the timeline.
        /// </summary>
        async Task DeleteConversation(ConversationItem conversationItem)
        {

            if (DALContainer.IsSyncInProgress)
            {
                await NavigationManager.GetDialog().DisplayAlert(AMSStrings.SyncInProgress, AMSStrings.PleaseWaitUntilTheSyncProcessHasCompleted, AMSStrings.OK);

            }
            else if (await NavigationManager.GetDialog().DisplayAlert(AMSStrings.Confirm, AMSStrings.AreYouSureYouWantToDeleteThisItem, AMSStrings.OK, AMSStrings.Cancel))
            {
                    // Thread rows of the conversation, then comment rows whose parent is one of
                    // those threads, are both collected before anything is deleted or removed.
                    var threadRows = Playlist.PlaylistRows.Where(
                        x => x is ConversationThreadPlaylistRow c && c.Thread.ConversationId == conversationItem.Conversation.Id).Select(x => (ConversationThreadPlaylistRow)x).ToList();

                    var threadIds = threadRows.Select(x => x.Thread.Id).ToList();

                    var commentRows = Playlist.PlaylistRows.Where(x => x is CommentItem c && threadIds.Contains(c.Comment.ParentThreadId)).Select(x => (CommentItem)x).ToList();


                    SyncParams syncParams;


                    // The delete and the read of sync parameters use two separate DAL scopes, with
                    // the playlist row removal in between.
                    using (var dal = DALContainer.OpenDAL())
                    {

                        
                        ConversationsViewModel.DeleteConversation(dal, _userContext, conversationItem.Conversation);
                    }

                    // Comment rows are removed before their thread rows, as in DeleteThread.
                    foreach (var comment in commentRows)
                    {
                        Playlist.PlaylistRows.Remove(comment);
                    }

                    foreach (var threadRow in threadRows)
                    {
                        Playlist.PlaylistRows.Remove(threadRow);
                    }

                    using (var dal = DALContainer.OpenDAL())
                    {
                        syncParams = ConversationsViewModel.GetSyncParams(dal);
                    }

                    ConversationsViewModel.ApplySyncResults(await AssessmentOptionsViewModel.Sync(DALContainer, _reachability, syncParams, false), Playlist.PlaylistRows);


                    // The whole conversation data source is removed from the timeline.
                    UpdateTimelineByConversation(conversationItem.Conversation, PageAction.Delete);
            }
        }

        /// <summary>
        /// Finds the timeline data source whose Value equals the conversation's key, built from the
        /// id formatted with the invariant culture. Delete removes it, Edit retitles it with the
        /// conversation text and current item count, and any other action changes nothing.
        /// </summary>
        public void UpdateTimelineByConversation(Conversation conversation, PageAction pageAction)
        {
            var dataSourceKey = ConversationsViewModel.GetDataSourceKey(ConversationsViewModel.SchedulerElementType.Conversation, conversation.Id.ToString(CultureInfo.InvariantCulture));


            // With no data source collection there is nothing to update.
            if (SchedulerDataSource is null)
            {
                return;
            }

            var dataSource = SchedulerDataSource.FirstOrDefault(x => x.Value.Equals(dataSourceKey));

            if (pageAction == PageAction.Delete)
            {
                SchedulerDataSource.Remove(dataSource);
            }
            else
            {
                if (dataSource != null)
                {
                    if (pageAction == PageAction.Edit)
                    {
                        dataSource.Name = ConversationsViewModel.GetSchedulerViewDataSourceTitleText(conversation.Text, dataSource.ItemsSource.Count);
                    }
                }
            }
        }

        /// <summary>
        /// Finds the conversation's data source, then within it the Thread-type element for this
        /// thread. Delete removes the element; Add and Edit first build a fresh element from the
        /// match, videos and thread. The title is refreshed with the new item count only when the
        /// conversation is known.
        /// </summary>
        public void UpdateTimelineByThread(Match match, IList<MatchVideo> matchVideos, ConversationThread thread, PageAction pageAction, Conversation conversation)
        {
            var dataSourceKey = ConversationsViewModel.GetDataSourceKey(ConversationsViewModel.SchedulerElementType.Conversation, thread.ConversationId.ToString(CultureInfo.InvariantCulture));

            if (!(SchedulerDataSource is null))
            {
                var dataSource = SchedulerDataSource.FirstOrDefault(x => x.Value.Equals(dataSourceKey));

                if (dataSource != null)
                {
                    // Only an element of the Thread type whose ThreadId matches is taken; when
                    // none exists this is null.
                    var schedulerElement = (SchedulerElement)(dataSource.ItemsSource.FirstOrDefault(x => x.Id.ThreadId == thread.Id && x.Id.ItemType == ConversationsViewModel.SchedulerElementType.Thread));

                    if (pageAction == PageAction.Delete)
                    {
                        dataSource.ItemsSource.Remove(schedulerElement);

                        if (!(conversation is null))
                        {
                            dataSource.Name = ConversationsViewModel.GetSchedulerViewDataSourceTitleText(conversation.Text, dataSource.ItemsSource.Count);
                        }
                    }
                    else
                    {
                        // Video start times are placed in a window from 5 to 60 minutes after
                        // SchedulerStartDate before the element's position is computed.
                        DateTime minDateTime = SchedulerStartDate.AddMinutes(5);
                        DateTime maxDateTime = SchedulerStartDate.AddMinutes(60);

                        Dictionary<int, Dictionary<int, DateTime>> matchIdToVideoStartTimeDictionary = ConversationsViewModel.GetDictionary(match, minDateTime, maxDateTime);




                        var tupleToMatchVideosDictionary = ToMatchIdToPeriodIdToMatchVideosDictionary(matchVideos);

                        SchedulerElement element = ConversationsViewModel.GetElement(_localVideoFileNames, tupleToMatchVideosDictionary, matchIdToVideoStartTimeDictionary, thread, _store, _streamingInfo);

                        
                        // Add only inserts when the thread has no element yet, and Edit only
                        // updates an existing one; Add for an existing element or Edit for a
                        // missing one does nothing.
                        if (schedulerElement is null && pageAction == PageAction.Add)
                        {
                            
                            dataSource.ItemsSource.Add(element);

                            

                            if (!(conversation is null))
                            {
                                dataSource.Name = ConversationsViewModel.GetSchedulerViewDataSourceTitleText(conversation.Text, dataSource.ItemsSource.Count);
                            }
                        }
                        else
                        {
                            if (!(schedulerElement is null) && pageAction == PageAction.Edit)
                            {
                                // Fields are copied onto the existing element rather than
                                // replacing it, so the same object stays in ItemsSource.
                                schedulerElement.Title = element.Title;
                                schedulerElement.Tooltip = element.Tooltip;
                                schedulerElement.Start = element.Start;
                                schedulerElement.End = element.End;
                                schedulerElement.Row = element.Row;


                            }
                        }
                    }




                }
            }
        }

    }
}
