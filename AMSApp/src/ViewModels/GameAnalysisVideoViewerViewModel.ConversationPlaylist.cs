/*
 * Reacts to a change of the selected conversation layout. It first raises change notifications for
 * the flags that depend on the layout. Then, using one pair of data-access scopes, it refreshes
 * the scheduler timeline and rebuilds the playlist rows for the conversations under that layout.
 * The playlist rebuild loads threads, comments, roles, restrictions, layouts and attached files,
 * groups them by id and merges the resulting rows into Playlist.PlaylistRows. A separate method
 * matches the video player's quality and angle to the sources available for the current playlist
 * row, then refreshes its option lists.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using AMSApp.Helpers;
using AMSApp.Renderers;
using DalneTor;
using DalneTor.Core;
using DalneTor.Data;
using DalneTor.GameAnalysis;
using DalneTor.GameAnalysis.Metadata;
using DalneTor.Metadata;
using DalneTor.Metadata.Serialization;
using FenlaNor.AMS.App;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.ReportEngine;
using FenlaNor.AMS.Metadata;
using Newtonsoft.Json;
using FenlaNor.AMS.Reporting;

namespace AMSApp.ViewModels
{
    /// <summary>
    /// Video player view model (MVVM pattern)
    /// </summary>
    public partial class GameAnalysisVideoViewerViewModel : INotifyPropertyChanged, ISupportNavigationManager, ISupportBackNavigation, ISupportAppearing, ISupportOnParentSet
    {
        /// <summary>
        /// The command is created on the first get and cached in its field, so every later get
        /// returns the same instance.
        /// </summary>
        public ICommand ConversationLayoutItemChangedCommand
        {
            get
            {
                _conversationLayoutItemChangedCommand = _conversationLayoutItemChangedCommand ?? _commandFactory.Create(async s =>
                {
                    // These notifications are raised before any loading, so bindings that depend
                    // on the layout re-evaluate even when no layout is selected.
                    OnPropertyChanged(nameof(ShowAddThread));
                    OnPropertyChanged(nameof(ShowAddThreadButton));
                    OnPropertyChanged(nameof(ShowNewThreadButton));
                    OnPropertyChanged(nameof(SupportsTriggerArea));
                    OnPropertyChanged(nameof(SupportsTriggerArea2));
                    OnPropertyChanged(nameof(EditSupportsUpdateRating));
                    OnPropertyChanged(nameof(EditSupportsUpdateRating2));
                    OnPropertyChanged(nameof(AddSupportsUpdateRating));
                    OnPropertyChanged(nameof(AddSupportsUpdateRating2));
                    OnPropertyChanged(nameof(IsInAddThreadModeAndShowTVTimeOnAddThread));

                    // Both data-access objects stay open across the awaited playlist update and
                    // are disposed only after it finishes, so the timeline and the playlist share
                    // them.
                    using (var dal = DALContainer.OpenDAL())
                    using (var gaDataAccess = DALContainer.OpenGADataAccess())
                    {
                        // With no layout selected, nothing is reloaded and the existing timeline
                        // and playlist rows stay as they were.
                        if (ConversationsViewModel.SelectedConversationLayout != null)
                        {
                            var selectedConversations = dal.GetConversations(null, new[] { ConversationsViewModel.SelectedConversationLayout.Id }, _parameters.EntityIds);

                            // The timeline is rebuilt before the playlist; both read the same open
                            // data-access objects.
                            UpdateTimeline(dal, gaDataAccess);

                            await UpdatePlaylistByConversationId(dal, gaDataAccess, selectedConversations);
                        }
                    }
                });

                return _conversationLayoutItemChangedCommand;
            }
        }

        /// <summary>
        /// Replaces SchedulerDataSource only when an item is selected and the parameters hold more
        /// than one entity id; with null, zero or one id the data source is left unchanged.
        /// </summary>
        private void UpdateTimeline(IAppDataAccess dal, IGADataAccess gaDataAccess)
        {
            if (ConversationsViewModel.SelectedItem != null)
            {
                if (_parameters.EntityIds != null && _parameters.EntityIds.Count > 1)
                {
                    // The visible ids come from a comma-separated string; empty entries are
                    // dropped, so "4,,7" gives [4, 7], and an empty string gives an empty list. A
                    // non-numeric entry makes int.Parse throw.
                    var conversationIds = _store.VisibleConversationSubEntityIds.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToList();

                    // Only match conversations go on the timeline, which is laid out by match period.
                    var conversations = dal.GetConversations(null, conversationIds, _parameters.EntityIds).Where(c => c.EntityType == (int)ConversationEntityType.Match).ToList();
                    var conversationId = conversations.Select(c => c.Id).ToList();

                    // All thread rows are loaded and then filtered in memory, ordered by period
                    // and then mark time so the timeline receives them in match order.
                    var threads = ConversationThreadOrm.FindAll(dal.Orm).Where(x => conversationId.Contains(x.ConversationId)).OrderBy(x => x.Period).ThenBy(x => x.MarkMillisecs).ToList();

                    var matches = gaDataAccess.GetMatchesByMatchIds(null, _parameters.EntityIds);

                    // The match videos are flattened from every dictionary entry into one list.
                    SchedulerDataSource = GetSchedulerViewDataSources(dal, gaDataAccess, DALContainer.UserContext, _productParams, AMSStrings, _localVideoFileNames,
                                    conversations,
                                    threads,
                                    _matchVideoDictionary.Values.SelectMany(x => x).ToList(),
                                    matches,
                                    ConversationsViewModel.SelectedConversationLayout, _store, _streamingInfo);
                }
            }
        }

        private async Task UpdatePlaylistByConversationId(IAppDataAccess dal, IGADataAccess gaDataAccess, IList<Conversation> selectedConversations)
        {
            await SetPlaylistByConversation(dal, gaDataAccess, selectedConversations);
        }

        private async Task SetPlaylistByConversation(IDataAccess dataAccess, IGADataAccess gaDataAccess, IList<Conversation> selectedConversations)
        {
            // Clubs are keyed by ClubId; ToDictionary throws if two rows share an id.
            var clubs = ClubOrm.FindAll(gaDataAccess.Orm).ToDictionary(x => x.ClubId);

            var selectedConversationIds = selectedConversations.Select(x => x.Id).ToList();

            // Sorting by period and then mark time fixes the playlist order within each
            // conversation group.
            var threads = MatchViewCentreHelper.FindAllByConversationIds(dataAccess, gaDataAccess, DALContainer.UserContext.ToRoleMember(), _store, null, selectedConversationIds)
                .OrderBy(x => x.Period).ThenBy(x => x.MarkMillisecs).ToList();

            var matchIds = threads.Select(x => x.MatchId).Distinct().ToList();
            var matches = gaDataAccess.GetMatchesByMatchIds(null, matchIds);

            // Video URLs for the threads are awaited before any row is built.
            await LoadVideoUrls(threads);

            // GroupBy keeps source order inside each group, so each conversation's thread list
            // stays sorted by period and mark.
            var threadsByConversationId = threads.GroupBy(x => x.ConversationId).ToDictionary(x => x.Key, x => x.ToList());
            var threadIds = threads.Select(x => x.Id).ToList();
            // Comments are sorted by creation time before grouping, so each thread's list runs
            // oldest first; threads without comments get no key.
            var commentsByThreadId = dataAccess.GetConversationThreadComments(threadIds).OrderBy(x => x.DateCreatedUtc).ToList()
                .GroupBy(x => x.ParentThreadId).ToDictionary(x => x.Key, x => x.ToList());
            // Threads with no roles have no entry in this dictionary.
            var rolesByThreadId = dataAccess.GetConversationThreadRoles(threadIds).GroupBy(x => x.ThreadId).ToDictionary(x => x.Key, x => x.ToList());
            var conversationEntityRestriction = MatchViewCentreHelper.GetConversationEntityRestriction(dataAccess, gaDataAccess, DALContainer.UserContext.ToRoleMember(), _store, selectedConversations, FP.UnknownDate);
            // Only active layouts are kept, so a thread that refers to an inactive layout finds no
            // entry here.
            var conversationLayoutsById = ConversationLayoutOrm.FindAll(dataAccess.Orm).Where(x => x.IsActive).ToDictionary(x => x.Id);
            // File ids are made distinct before the lookup, so threads that share an attachment
            // are fetched once.
            var attachedFilesById = dataAccess.GetStoredFiles(threads.Select(x => x.AttachedFileId).Distinct().ToList()).ToDictionary(x => x.StoredFileId);

            // The built rows, the row key from ConversationsViewModel.GetKey and UpdateItem are
            // handed to UpdateItems together with the current Playlist.PlaylistRows.
            GetPlaylistRows2(selectedConversations, threadsByConversationId, commentsByThreadId, _localVideoFileNames, _dalContainer.UserContext, _personDictionary, _matchVideoDictionary,
                    ConversationsViewModel.RatingItems,
                    ConversationsViewModel.Rating2Items,
                    ConversationsViewModel.RoleItems,
                    ConversationsViewModel.TriggerAreaItems,
                    ConversationsViewModel.TriggerArea2Items,
                    conversationLayoutsById, attachedFilesById, conversationEntityRestriction, AMSStrings, _store,
                    _matchDictionary, clubs, _streamingInfo, rolesByThreadId)
                .UpdateItems(Playlist.PlaylistRows, ConversationsViewModel.GetKey, UpdateItem);
        }


        /// <summary>
        /// A source quality of -1 counts as a match for any selected quality throughout this
        /// method.
        /// </summary>
        private void ReloadOptionsForQualityAndAngle()
        {
            var streamingPaths = _streamingInfo.GetPaths(GetKey(CurrentPlaylistRow));

            var sourceOptions = PlaylistRowHelper.GetVideoSourcesForRow(_localVideoFileNames,
                    GetMatchVideos(CurrentPlaylistRow), streamingPaths);
            // The current selection is kept when some source has the current main angle at the
            // selected quality, or at quality -1.
            if (sourceOptions.FirstOrDefault(x => x.Angle == VideoPlayerViewModel.Angle.Main && (x.Quality == VideoPlayerViewModel.SelectedQualityLevelId || x.Quality == -1)) == null)
            {
                // The first fallback keeps the angle and adopts that source's quality. For
                // example, with sources (Wide, 720) and (Tactical, 1080), a Tactical selection at
                // 720 changes the quality to 1080.
                var sourceWithSameAngle = sourceOptions.FirstOrDefault(x =>
                    x.Angle == VideoPlayerViewModel.Angle.Main);

                if (sourceWithSameAngle == null)
                {
                    // The second fallback keeps the quality and switches the main angle.
                    var sourceWithSameQuality = sourceOptions.FirstOrDefault(x =>
                        x.Quality == VideoPlayerViewModel.SelectedQualityLevelId || x.Quality == -1);

                    if (sourceWithSameQuality == null)
                    {
                        // The last fallback takes both values from the first source; with no
                        // sources at all, the selection is left unchanged.
                        var firstSource = sourceOptions.FirstOrDefault();

                        if (firstSource != null)
                        {
                            VideoPlayerViewModel.SelectedQualityLevelId = firstSource.Quality;
                            VideoPlayerViewModel.Angle = new AngleCombination() { Main = firstSource.Angle };
                        }
                    }
                    else
                    {
                        VideoPlayerViewModel.Angle = new AngleCombination() { Main = sourceWithSameQuality.Angle };
                    }
                }
                else
                {
                    VideoPlayerViewModel.SelectedQualityLevelId = sourceWithSameAngle.Quality;
                }
            }

            // The angles offered are those available at the selected quality, or at -1, ordered by
            // FileHelper.GetAngleIndex and made distinct.
            var angles = sourceOptions.Where(x => x.Quality == VideoPlayerViewModel.SelectedQualityLevelId || x.Quality == -1).OrderBy(x => FileHelper.GetAngleIndex(x.Angle)).Select(x => x.Angle).Distinct().ToList();
            var qualities = sourceOptions.Where(x => x.Angle == VideoPlayerViewModel.Angle.Main).Select(x => x.Quality).Distinct().ToList();

            // Filtering AllQualityLevels keeps that list's order and objects, so a -1 source
            // quality appears only if AllQualityLevels has a level with that id.
            var qualityLevels =
                VideoPlayerViewModel.AllQualityLevels.Where(x => qualities.Contains(x.VideoQualityLevelId)).ToList();

            VideoPlayerViewModel.UpdateQualityOptions(qualityLevels);
            VideoPlayerViewModel.UpdateAngleOptions(angles);
        }
    }
}
