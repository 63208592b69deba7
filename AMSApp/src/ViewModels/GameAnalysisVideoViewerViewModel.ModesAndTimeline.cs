/*
 * Holds the thread add/edit mode flags, the timeline (scheduler) setup and several layout-driven
 * capability checks of a video viewer view model, plus a static helper that builds filtered
 * PersonFolder sync parameters. Mode setters raise change notifications for the computed
 * visibility properties, so bound controls refresh together. Streaming info is fetched only for
 * threads not yet found in any of the three lookups of _streamingInfo, and the result replaces
 * that shared field, which UpdateSchedulerView and Date later read. The scheduler window is
 * anchored at today's midnight, and Date converts the player's current time into a point on that
 * window. The rating and trigger-area checks filter _conversations to the layout selected in
 * ConversationsViewModel and return false when none is selected.
 */
#nullable disable
using Xamarin.Forms;
using DalneTor.Core;
using DalneTor.GameAnalysis.Metadata;
using FenlaNor.AMS.App;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.DataAccess;
using FenlaNor.AMS.Core;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Input;
using Azure.Storage.Blobs;
using AMSApp.Helpers;
using DalneTor.GameAnalysis;
using AMSApp.Helpers.ListItems;
using AMSApp.Helpers.Reporting;
using FFImageLoading.Forms;
using FenlaNor.AMS.SC;
using Plugin.Fingerprint.Abstractions;
using FileHelper = AMSApp.Helpers.FileHelper;
using SchedulerElement = AMSApp.Helpers.SchedulerElement;

namespace AMSApp.ViewModels
{
    public partial class GameAnalysisVideoViewerViewModel : INotifyPropertyChanged, ISupportNavigationManager, ISupportBackNavigation, ISupportAppearing, ISupportOnParentSet
    {
        /// <summary>
        /// Builds sync parameters that fetch only the PersonFolder rows whose folder matches one of
        /// folderIds, using Replace as the update strategy for that table.
        /// </summary>
        public static SyncParams GetPersonFolderSyncParams(IDataAccess dal, IList<int> folderIds, IList<PersonFolder> existing)
        {
            // The builder restricts rows to PersonFolder values in folderIds, and its SQL text
            // becomes the only table condition below.
            var personFolderSql = SelectExerciseViewModel.GetSqlBuilder();
            personFolderSql.AppendNameIn(PersonFolderFieldIndex.fldPersonFolder, folderIds);
            // Starts from the sync-all settings for dal, then narrows them to the PersonFolder
            // table alone.
            var personFolderSyncParams = SyncParams.GetSyncAllSyncParams(dal);
            personFolderSyncParams.TableConditions = new[] { personFolderSql.ToString() };
            personFolderSyncParams.FetchTables = new[] { DbTable.PersonFolder };
            // Each per-table array has one element, lined up with the single entry in FetchTables.
            // Every row in existing adds a one-id DbValueRange to the key blacklist, so an empty
            // existing list gives an empty inner blacklist.
            personFolderSyncParams.SyncPolicy = new DynamicPolicy()
            {
                TableKeysBlackList = new[] { existing.Select(x => new[] { new DbValueRange(x.PersonFolderId) }).ToArray() },
                TableUpdateStrategies = new[] { DbTableUpdateStrategy.Replace },
                TableIndexesBlackList = new int[] { },
                TableKeysBlackListNextNumberBase = 20
            };
            return personFolderSyncParams;
        }

        /// <summary>
        /// Checks both flags, so this is true while either the add form or the edit form is open.
        /// </summary>
        public bool IsInAddOrEditThreadMode { get { return IsInAddThreadMode || IsInEditThreadMode; } }
        public bool ShowPicker
        {
            // The picker is hidden while any of the four thread or comment modes is active.
            get { return !IsInAddThreadMode && !IsInEditThreadMode && !IsInAddCommentMode && !IsInEditCommentMode; }
        }

        public bool IsInEditThreadMode
        {
            get { return _isInEditMode; }
            // There is no equality check, so every assignment raises all of these notifications,
            // even when the value is unchanged. Dependent properties such as ShowPicker,
            // ShowNewThreadButton and IsInAddOrEditThreadMode have no setters, so they refresh
            // only through these notifications.
            set
            {
                _isInEditMode = value;
                OnPropertyChanged("IsInEditThreadMode");
                OnPropertyChanged("ShowNewThreadButton");
                OnPropertyChanged("ShowAddThreadButton");
                OnPropertyChanged("BackButtonText");
                OnPropertyChanged("ShowOptions");
                OnPropertyChanged("IsInAddOrEditThreadMode");
                OnPropertyChanged("ShowPicker");
                OnPropertyChanged("IsConversationPickerVisible");
            }
        }
        public bool IsInAddThreadMode
        {
            get { return _isInAddMode; }
            set
            {
                // Raises the same notifications as IsInEditThreadMode, plus
                // IsInAddThreadModeAndShowTVTimeOnAddThread, which reads this flag.
                _isInAddMode = value;
                OnPropertyChanged("IsInAddThreadMode");
                OnPropertyChanged("ShowNewThreadButton");
                OnPropertyChanged("ShowAddThreadButton");
                OnPropertyChanged("BackButtonText");
                OnPropertyChanged("ShowOptions");
                OnPropertyChanged("IsInAddOrEditThreadMode");
                OnPropertyChanged("IsInAddThreadModeAndShowTVTimeOnAddThread");
                OnPropertyChanged("ShowPicker");
                OnPropertyChanged("IsConversationPickerVisible");
            }
        }
        public bool IsInAddThreadModeAndShowTVTimeOnAddThread
        {
            get { return IsInAddThreadMode && ConversationsViewModel.ShowTVTimeOnAddThread; }
        }

        /// <summary>
        /// The new-thread button needs no active mode and ShowAddThread true. The add button below
        /// appears only inside add mode.
        /// </summary>
        public bool ShowNewThreadButton { get { return !IsInAddThreadMode && !IsInEditThreadMode && !IsInAddCommentMode && !IsInEditCommentMode && ShowAddThread; } }
        public bool ShowAddThreadButton { get { return IsInAddThreadMode && ShowAddThread; } }
        private async Task LoadVideoUrls(List<ConversationThread> threads)
        {
            // && binds tighter than ||, so a thread qualifies when its MatchId is positive and not
            // FP.UnknownId, or when it has a non-empty Filename, whatever its MatchId.
            var threadsWithMatchId = threads.Where(x => x.MatchId > 0 && x.MatchId != FP.UnknownId || !string.IsNullOrEmpty(x.Filename)).ToList();
            // A thread counts as missing only when none of the three lookups has an entry for it:
            // by match and period, by match, period and filename, or by filename alone. Threads
            // that are already known are not fetched again.
            var missingThreads = threadsWithMatchId.Where(x => !_streamingInfo.MatchStreamingInfo.ContainsKey(new FileHelper.MatchStreamingInfoKey(x.MatchId, x.Period)) &&
                !_streamingInfo.RowStreamingInfo.ContainsKey(new FileHelper.RowStreamingInfoKey(x.MatchId, x.Period, x.Filename)) &&
                !_streamingInfo.FilenameStreamingInfo.ContainsKey(x.Filename)).ToList();

            if (missingThreads.Count > 0)
            {
                // Tokens are requested only when something is missing, so a fully known thread
                // list makes no network call.
                var authParams = AppFileHandler.GetAuthParams(DALContainer.UserContext, DALContainer.Preferences.GetStoredSiteUrl(), DALContainer.Preferences.GetExternalAuthParams());
                var tokensResult = await DataAccess.Tokens.GetTokens(authParams);
                if (tokensResult.HasTokens)
                {
                    using (var client = DataAccess.ServiceHelper.GetClient())
                    {
                        // Tokens are attached to this client before GetStreamingInfo uses it. The
                        // client is disposed once that call returns.
                        DataAccess.Tokens.SetTokens(authParams.Data.SiteUrl, tokensResult, client);

                        // The returned object replaces the shared _streamingInfo field that Date
                        // and UpdateSchedulerView read.
                        _streamingInfo = await GetStreamingInfo(_streamingInfo, missingThreads, _reachability, _userContext, _preferences, client);
                    }
                }
                else if (tokensResult.AccessToken != null)
                {
                    // Without tokens but with an access token, the token's status is translated
                    // and passed to the authentication-failure flow. With neither, nothing is
                    // fetched and no message is shown.
                    await SyncHelper.HandleAuthenticationFailed(UpdatePasswordHelper.Translate(DataAccess.WebApiAssessmentEntryService.GetStatus(tokensResult.AccessToken)), AMSStrings, NavigationManager.GetDialog(), NavigationManager.GetNavigation(), _dalContainer, _app);
                }
            }
        }

        private void UpdateSchedulerView(IAppDataAccess dal, IGADataAccess gaDataAccess, IList<Conversation> conversations, List<ConversationThread> threads, IList<DalneTor.GameAnalysis.Metadata.Match> theMatches)
        {
            // Match videos from every entry of _matchVideoDictionary are flattened into one list.
            // The selected layout, the local file names and the current _streamingInfo all feed
            // the data sources.
            var matchIdToDataSources = GetSchedulerViewDataSources(dal, gaDataAccess, DALContainer.UserContext, _productParams, AMSStrings, _localVideoFileNames, conversations, threads, _matchVideoDictionary.Values.SelectMany(x => x).ToList(), theMatches, ConversationsViewModel.SelectedConversationLayout, _store, _streamingInfo);
            SetMatchForScheduleView(matchIdToDataSources);
        }

        private void SetMatchForScheduleView(ObservableCollection<SchedulerViewDataSource> matchIdToDataSources)
        {
            // A null result leaves the previous window and data source unchanged.
            if (matchIdToDataSources != null)
            {
                // The window starts at today's midnight and spans 110 minutes, for example 00:00
                // to 01:50, whatever the match's real date.
                var now = DateTime.Now.Date;

                SchedulerStartDate = now;
                SchedulerEndDate = now.AddMinutes(110);

                SchedulerDataSource = matchIdToDataSources;
            }
        }

        public bool CanViewConversationsReport
        {
            get
            {
                // A DAL is opened on every read, so each evaluation queries the store. The result
                // is true when any report layout is flagged as a match center report.
                var result = false;

                using (var dal = DALContainer.OpenDAL())
                {
                    result = ReportLayoutOrm.FindAll(dal.Orm).Any(x => x.IsMatchCenterReport);
                }

                return result;
            }
        }

        private void SchedulerDataSource_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // TimelineHasData is computed from the collection, so it must be raised again whenever
            // items are added or removed.
            OnPropertyChanged("TimelineHasData");
        }

        public bool IsTimelineLoaded { get { return SchedulerDataSource != null; } }
        public bool TimelineHasData
        {
            get
            {
                // Elements whose Value equals the key for a Min10 element with FP.UnknownId are
                // ignored, so a timeline holding only such elements counts as empty. An empty
                // collection also gives false.
                if (SchedulerDataSource != null)
                    return SchedulerDataSource.Any(x => { var key = x.Value; return !key.Equals(ConversationsViewModel.GetDataSourceKey(ConversationsViewModel.SchedulerElementType.Min10, FP.UnknownId.ToString(CultureInfo.InvariantCulture)));});

                return false;
            }
        }

        public string TimelineUnavailableText { get { return AMSStrings.Timeline + " " + AMSStrings.Unavailable; } }

        public string TVTimePlaceholderText { get { return AMSStrings.TV + " " + AMSStrings.Time; } }

        public bool EditSupportsUpdateRating2 { get {
                // Conversations are narrowed to the selected layout. The thread's second rating
                // code type is used, or FP.UnknownId when no thread is selected, and one
                // conversation that supports the update is enough. With no layout the result is
                // false.
                var result = false;

                if (ConversationsViewModel.SelectedConversationLayout != null)
                {
                    var layoutConversations = _conversations.Where(x => x.SubEntityId == ConversationsViewModel.SelectedConversationLayout.Id).ToList();
                    var threadRatingCodeType = SelectedThread == null ? FP.UnknownId : SelectedThread.Thread.RatingCodeTypeId2;
                    result = layoutConversations.Any(x => ConversationThreadPlaylistRow.GetSupportsUpdateRating(threadRatingCodeType, ConversationsViewModel.SelectedConversationLayout.RatingCodeTypeId2, x, _accessibleMatchIds, false));
                }

                return result;
            } }
        public bool EditSupportsUpdateRating { get {
                var result = false;

                if (ConversationsViewModel.SelectedConversationLayout != null)
                {
                    var layoutConversations = _conversations.Where(x => x.SubEntityId == ConversationsViewModel.SelectedConversationLayout.Id).ToList();
                    // Works like EditSupportsUpdateRating2, but uses the first rating code type on
                    // both the thread and the layout.
                    var threadRatingCodeType = SelectedThread == null ? FP.UnknownId : SelectedThread.Thread.RatingCodeTypeId;
                    result = layoutConversations.Any(x => ConversationThreadPlaylistRow.GetSupportsUpdateRating(threadRatingCodeType, ConversationsViewModel.SelectedConversationLayout.RatingCodeTypeId, x, _accessibleMatchIds, false));
                }

                return result;
            } }
        public bool AddSupportsUpdateRating2 { get {
                var result = false;

                if (ConversationsViewModel.SelectedConversationLayout != null)
                {
                    var layoutConversations = _conversations.Where(x => x.SubEntityId == ConversationsViewModel.SelectedConversationLayout.Id).ToList();
                    // Unlike the edit checks, adding always passes FP.UnknownId as the thread
                    // rating code type and true as the last argument.
                    result = layoutConversations.Any(x => ConversationThreadPlaylistRow.GetSupportsUpdateRating(FP.UnknownId, ConversationsViewModel.SelectedConversationLayout.RatingCodeTypeId2, x, _accessibleMatchIds, true));
                }

                return result;
            } }
        public bool AddSupportsUpdateRating { get {
                var result = false;

                if (ConversationsViewModel.SelectedConversationLayout != null)
                {
                    var layoutConversations = _conversations.Where(x => x.SubEntityId == ConversationsViewModel.SelectedConversationLayout.Id).ToList();
                    // Works like AddSupportsUpdateRating2, but with the layout's first rating code
                    // type.
                    result = layoutConversations.Any(x => ConversationThreadPlaylistRow.GetSupportsUpdateRating(FP.UnknownId, ConversationsViewModel.SelectedConversationLayout.RatingCodeTypeId, x, _accessibleMatchIds, true));
                }

                return result;
            } }
        public bool SupportsTriggerArea
        {
            get
            {
                var result = false;

                if (ConversationsViewModel.SelectedConversationLayout != null)
                {
                    var layoutConversations = _conversations.Where(x => x.SubEntityId == ConversationsViewModel.SelectedConversationLayout.Id).ToList();
                    // True when any conversation of the selected layout supports the layout's
                    // first trigger code type. SupportsTriggerArea2 does the same with the second.
                    result = layoutConversations.Any(x => ConversationThreadPlaylistRow.GetSupportsTriggerArea(ConversationsViewModel.SelectedConversationLayout.TriggerCodeTypeId, x, _accessibleMatchIds));
                }

                return result;
            }
        }
        public bool SupportsTriggerArea2
        {
            get
            {
                var result = false;

                if (ConversationsViewModel.SelectedConversationLayout != null)
                {
                    var layoutConversations = _conversations.Where(x => x.SubEntityId == ConversationsViewModel.SelectedConversationLayout.Id).ToList();
                    result = layoutConversations.Any(x => ConversationThreadPlaylistRow.GetSupportsTriggerArea(ConversationsViewModel.SelectedConversationLayout.TriggerCodeTypeId2, x, _accessibleMatchIds));
                }

                return result;
            }
        }
        public bool ShowAddThread
        {
            get
            {
                var result = false;

                // Outside conversation view the button is never offered. Inside it, the result
                // defaults to true when no layout is selected.
                if (IsConversationView)
                {
                    result = true;
                    if (ConversationsViewModel.SelectedConversationLayout != null)
                    {
                        var layoutConversations = _conversations.Where(x => x.SubEntityId == ConversationsViewModel.SelectedConversationLayout.Id).ToList();
                        // With a layout selected, its ShowAddThread flag must be set and at least
                        // one of its conversations must pass GetHasMatchAccess. A layout with no
                        // conversations gives false.
                        result = ConversationsViewModel.SelectedConversationLayout.ShowAddThread && layoutConversations.Any(x => GetHasMatchAccess(x, _store, _accessibleMatchIds));
                    }
                }

                return result;
            }
        }

        public int PlaylistBackgroundColor { get { return IsConversationView ? -16119286 : -855310; } }
        public int PlaylistBackgroundColorInner { get { return IsConversationView ? -16119286 : -1; } }

        public DateTime Date
        {
            get
            {
                // Falls back to the present moment when there is no timeline or no current row,
                // and also for periods other than 1 and 2.
                var date = DateTime.Now;

                if (SchedulerDataSource != null && CurrentPlaylistRow != null)
                {
                    var matchVids = GetMatchVideos(CurrentPlaylistRow);
                    var periodOffsetSecs = ConversationsViewModel.GetPeriodOffsetSecsDictionary(_streamingInfo, GetKey(CurrentPlaylistRow));
                    var offsetSec = PlaylistRowHelper.GetOffsetByAngle(VideoPlayerViewModel.Angle.Main, periodOffsetSecs, matchVids, CurrentPlaylistRow);
                    var period = CurrentPlaylistRow.PeriodId;

                    // Player time minus the main-angle offset gives the seconds into the period.
                    // For example, CurrentTime 130 and offset 10 give 120 s, so period 1 maps to 5
                    // min + 120 s = 00:07:00 on the window, and period 2 maps to 60 min + 120 s =
                    // 01:02:00.
                    var currentSec = (double)VideoPlayerViewModel.CurrentTime - offsetSec;

                    if (period == 1)
                        date = SchedulerStartDate.AddMinutes(5).AddSeconds(currentSec);
                    else if (period == 2)
                        date = SchedulerStartDate.AddMinutes(60).AddSeconds(currentSec);
                }

                return date;
            }
        }

        private async Task RunReport(ReportLayout reportLayout)
        {
            using (var dal = DALContainer.OpenDAL())
            {
                // Covers every group returned by GetCommonGroups, with past, future and descendant
                // groups included. It also covers every person in the local store and the viewer's
                // match ids, which are empty when EntityIds is null, up to today.
                var reportParams = new ReportParams
                {
                    ReportLayoutId = reportLayout.ReportLayoutId,
                    FromDate = new DateTime(2000, 1, 1), //< note weird min-date value init
                    ToDate = DateTime.Now.Date,
                    GroupIds = dal.GetCommonGroups(DALContainer.UserContext.ToRoleMember(), _store, new[] { GroupFieldIndex.fldName }, new GetCommonGroupsParams
                    {
                        ActiveOnly = false,
                        IncludePastGroups = true,
                        IncludeFutureGroups = true,
                        RequireMembershipToday = false,
                        GroupTypes = new[] { (CodeId_GroupType)(-1) },
                        IncludeRestricedMembership = false,
                        IncludeAncestors = false,
                        IncludeDescendants = true
                        , GroupCanSeeAllWithinRegionWithoutMembership = _store.AssetId_Item_Group_CanSeeAllWithinRegionWithoutMembership
                        , GroupCanSelectSensitive = _store.AssetId_Item_Group_SelectGroupsAllowSensitive
                        , CanCreateVisibleOnlyToMembers = _store.AssetId_CanCreateVisibleOnlyToMembers
                        , GroupCanSelectSensitiveIfGroupMember = _store.AssetId_Item_Group_SelectGroupsAllowSensitiveIfGroupMember
                    }).Select(x => x.GroupId).ToArray(),
                    CurrentGroupMembersOnly = reportLayout.DefaultCurrentGroupMemberSetting,
                    ShowMode = AssessmentDefaultShowMode.All,
                    AssessmentIds = new int[] { },
                    PersonIds = PersonOrm.FindAll(dal.Orm).Select(x => x.PersonId).ToArray(),
                    AssessmentIdsForRowCondition = new int[] { },
                    MatchIds = _parameters.EntityIds?.ToArray() ?? new int[] { },
                    ClubIds = new int[] { },
                    IncludeSubGroupMembers = reportLayout.DefaultIncludeSubGroupMembers,
                    IncludeSubGroups = reportLayout.DefaultIncludeSubGroups,
                };
                // The layout is loaded through this DAL while it is still open, and the form sheet
                // is pushed before the using block disposes the DAL.
                var vm = new ReportViewModel(DALContainer, new ReportParamsLoader(reportParams));
                await vm.EnsureReportLayoutIsLoaded(dal);
                vm.AddHandlers();
                vm.IsFormSheet = true;
                vm.BackButtonText = AMSStrings.Back;
                await NavigationManager.GetNavigation().PushModalFormSheetAsync<ReportViewModel>(vm);
            }
        }
        public ICommand SchedulerItemSelectedCommand
        {
            get
            {
                // Created on first read and then cached, so every binding gets the same command
                // instance.
                _schedulerItemSelectedCommand = _schedulerItemSelectedCommand ?? _commandFactory.Create(async s =>
               {
                   // The parameter is cast directly, so any value that is not a SchedulerElement
                   // throws. Elements without a Row do nothing.
                   var x = (SchedulerElement)s;

                   if (x.Row != null)
                   {
                       // The selected row becomes current and playback is flagged on before Update
                       // loads that row.
                       CurrentPlaylistRow = x.Row;
                       VideoPlayerViewModel.IsPlaying = true;
                       await Update(CurrentPlaylistRow);
                   }
               });

                return _schedulerItemSelectedCommand;
            }
        }
    }
}
