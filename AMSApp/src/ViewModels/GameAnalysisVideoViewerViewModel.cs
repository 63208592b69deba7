/*
 * Holds the state of a partial view model for a video viewer whose playlist mixes conversation
 * threads, comments and per-period match video rows, plus static helpers that the rest of the
 * class draws on. The helpers choose between a local file and a streaming URI for a row, check
 * rows and conversations for errors, pick a video quality level, build period rows for a match,
 * make text safe for file names, and merge refreshed items into the items already on screen.
 * Streaming paths are cached in the three dictionaries of a shared StreamingInfoSource.
 * GetStreamingInfo fills those dictionaries in place and only requests threads that are missing
 * from one of them.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;
using AMSApp.Helpers;
using AMSApp.Helpers.GameAnalysis;
using AMSApp.Helpers.ListItems;
using DalneTor.Core;
using DalneTor.GameAnalysis;
using DalneTor.GameAnalysis.Metadata;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Xamarin.Core;
using static AMSApp.Helpers.FileHelper;
using static AMSApp.Helpers.PlaylistRowHelper;

namespace AMSApp.ViewModels
{
    public partial class GameAnalysisVideoViewerViewModel : INotifyPropertyChanged, AMSApp.Helpers.ISupportNavigationManager, AMSApp.Helpers.ISupportBackNavigation, AMSApp.Helpers.ISupportAppearing, AMSApp.Helpers.ISupportOnParentSet
    {
        public Func<string>? OnDebugEventHandler;
        public Action? LogKeyboardStatus;
        private readonly GameAnalysisVideoViewerViewModelParams _parameters;
        private readonly IFileHandler _fileHandler;
        private readonly UserContext _userContext;
        private readonly PreferencesHelper _preferences;
        private readonly ProductParams _productParams;
        private readonly SiteParametersContext _store;
        private readonly ILocalVideoStore _localVideoStore;
        /// <summary>
        /// Two seconds, expressed in milliseconds.
        /// </summary>
        private const int _saveTimerMillis = 2 * 1000;
        private bool _isSyncInProgress;
        private ICommand _openVideoFolderCommand;
        private ICommand _openSelectRoleCommand;
        private ICommand _selectVideoCommand;
        private bool _isInEditCommentMode;
        private bool _isInAddCommentMode;
        private ICommand _keyPressCommand;
        private bool _isEditing;
        private int _selectedPlaylistIndex;
        private string _oldTitle;
        private ICommand _cancelEditPlaylistRowCommand;
        private IPlaylistRow? _editingRow;
        private IPlaylistRow? _copy;
        private ICommand _editPlaylistRowCommand;
        private ICommand _deletePlaylistRowCommand;
        private ConversationThreadPlaylistRow? _selectedThread;
        private IListItem _selectedTriggerAreaItem;
        private IListItem _selectedTriggerArea2Item;
        private IListItem _selectedRating;
        private IListItem _selectedRating2;
        private bool _isSelectRatingOpen;
        private ICommand _addRowCommand;
        private ICommand _clearRatingCommand;
        private ICommand _clearRating2Command;
        private ICommand _closeSelectRatingCommand;
        private ICommand _openSelectRatingCommand;
        private ICommand _selectRatingCommand;
        private ICommand _doneCommand;
        private ICommand _createThreadDoneCommand;
        private INavigationManager? _navigationManager;
        private ICommand _outputToFileCommand;
        private ICommand _sendToCommand;
        private ICommand _syncCommand;
        private bool _playlistLoaded;
        private ICommand _toggleShowPlaylistCommand;
        private IPlaylistRow? _currentPlaylistRow;
        private ICommand _conversationLayoutItemChangedCommand;
        private bool _isInEditMode;
        private bool _isInAddMode;
        private ICommand _schedulerItemSelectedCommand;
        private ICommand _schedulerDataSourceSelectedCommand;
        private ICommand _showCommentContextMenu;
        private ICommand _showConversationContextMenu;
        private ICommand _editConversationCommand;
        private ICommand _editCommentCommand;
        private ICommand _showThreadContextMenu;
        private ICommand _deleteAttachedFileCommand;
        private ICommand _openFileCommand;
        private ICommand _uploadCommand;
        private ICommand _editThreadCommand;
        private ConversationThreadPlaylistRow? _originalEditThread;
        private ICommand _createThreadCommand;
        private ICommand _showHideTimelineCommand;
        private ICommand _deleteThreadCommand;
        private ICommand _deleteConversationCommand;
        private bool _isPlayingFromPlaylist;
        private CommentItem? _originalCommentItem;
        private bool _hasChanged;
        private PageAction _pageAction;
        public ICommand _updateNewThreadMarkOutCommand;
        private ICommand _updateThreadCommand;
        private ICommand _updateMarkOutCommand;
        private ConversationsViewModel _conversationsViewModel;
        private string _title;
        private DbAccessLayerContainer _dalContainer;
        private bool _showPlaylist;
        private bool _isTimelineVisible;
        private ICommand _focusCommand;
        private ICommand? _focusAddThreadCommand;
        private ICommand? _focusAddCommentCommand;
        private ICommand? _unfocusAddCommentCommand;
        private ICommand _unfocusAddThreadCommand;
        private ICommand _unfocusCommand;
        private bool _loaded;
        private ICommand _showQueueCommand;
        private ICommand _openOptionsListCommand;
        private bool _isDisposed;
        private DateTime _schedulerStartDate;
        private DateTime _schedulerEndDate;
        private ObservableCollection<SchedulerViewDataSource> _schedulerViewDataSource;

        /// <summary>
        /// A null or empty name gives an empty string rather than a bare ".mp4"; otherwise the
        /// extension is appended, so "period1" becomes "period1.mp4".
        /// </summary>
        public static string GetFullFileName(string filename)
        {
            if (string.IsNullOrEmpty(filename))
            {
                return string.Empty;
            }
            return filename + ".mp4";
        }

        /// <summary>
        /// A local file is preferred when HasLocalVideo finds one; otherwise the streaming path for
        /// the requested quality and angle is used. The result is null when there is no local video
        /// and the path is empty or not a well-formed absolute URI.
        /// </summary>
        public static VideoSource? GetSource(IList<MatchVideo> matchVideos, IList<string> localVideoFileNames, string selectedAngle, IPlaylistRow row, int qualityLevelId, Dictionary<string, IList<VideoStreamingPath>> angleToPathsDictionary)
        {
            VideoSource? source = null;
            if (HasLocalVideo(localVideoFileNames, selectedAngle, row.Angle, row.GetFileName(row.Angle, matchVideos), matchVideos, row.PeriodId))
            {
                // Local
                source = new FileVideoSource(row.GetFileName(selectedAngle, matchVideos));
            }
            else
            {
                var path = GetUri(row, qualityLevelId, selectedAngle, angleToPathsDictionary);
                if (!string.IsNullOrEmpty(path) && Uri.IsWellFormedUriString(path, UriKind.Absolute))
                {
                    source = new UriVideoSource(new Uri(path));
                }
            }
            return source;
        }

        private static void UpdateMarkTimesBySrcInOut(IPlaylistRow row, int markIn, int markOut, int offset)
        {
            // The mark is the midpoint of the in and out points, using integer division. With
            // markIn 10000, markOut 16000 and offset 2000, mark is 13000, start is 11000, and lead
            // and follow are both 3000. With markIn 10000 and markOut 10001, mark is 10000, lead
            // is 0 and follow is 1.
            var mark = (markOut + markIn) / 2;
            var start = mark - offset;
            var lead = mark - markIn;
            var follow = markOut - mark;
            row.SetRowMarkPoints(start, lead, follow, markIn, mark, markOut);
        }

        public static bool IsMatch(MatchVideo matchVideo, string angle)
        {
            // Compares by angle text, so the numeric angle of the video is turned into the same
            // text form as the angle passed in.
            return GetAngleTextByMatchVideo(matchVideo) == angle;
        }

        public static string GetAngleTextByMatchVideo(MatchVideo matchVideo)
        {
            // MatchVideo.Angle is shifted down by one before the index lookup, so angle 1 reads
            // index 0.
            var angle = FileHelper.GetAngleTextByIndex((matchVideo.Angle - 1));
            return angle;
        }

        /// <summary>
        /// An empty string means the row is valid, and any other value is the message to show.
        /// Equal mark in and mark out times pass.
        /// </summary>
        private static string IsValid(IPlaylistRow row)
        {
            var errors = string.Empty;
            // Test that markout is after markin
            if (row.MarkInMillisecs > row.MarkOutMillisecs)
            {
                errors = "MarkOut is before MarkIn";
            }

            return errors;
        }

        /// <summary>
        /// Follows the same convention as IsValid: an empty result means no errors, and a null or
        /// empty conversation text fails.
        /// </summary>
        public static string GetConversationErrors(Conversation conversation)
        {
            var errors = string.Empty;
            if (string.IsNullOrEmpty(conversation.Text))
            {
                errors = "Conversation must have a title";
            }

            return errors;
        }

        /// <summary>
        /// Any index outside the list, including a negative one or any index into an empty list,
        /// gives null instead of throwing.
        /// </summary>
        private static IPlaylistRow? GetRowByIndex(int index, IList<IPlaylistRow> rows)
        {
            IPlaylistRow? row = null;
            if (index >= 0 && index < rows.Count)
            {
                row = rows[index];
            }
            return row;
        }

        /// <summary>
        /// Walks down from the requested level to 1 and stops at the first level that is available,
        /// so a request for 4 against {1, 3} gives 3. When nothing at or below the request exists,
        /// the first element the set enumerates is used. For example, 2 against {5} checks 2 and 1,
        /// finds neither, and gives 5. If the set is empty and nothing matched, the loop's final
        /// value is returned, so a request for 3 gives 0.
        /// </summary>
        public static int GetQualityId(int val, HashSet<int> videoQualityLevelIds)
        {
            var found = false;
            for (; val > 0; val--)
            {
                found = videoQualityLevelIds.Contains(val);
                if (found)
                {
                    break;
                }
            }
            if (!found && videoQualityLevelIds.Count > 0)
            {
                val = videoQualityLevelIds.First();
            }

            return val;
        }

        public static List<IPlaylistRow> GetRows(StreamingInfoSource streamingInfo, Match match, IList<MatchVideo> matchVideos, IList<string> localVideoFilenames)
        {
            var returnValue = new List<IPlaylistRow>();
            // Periods are numbered from 1, so loop index 0 is period 1.
            for (int i = 0; i < match.NumberOfPeriods; i++)
            {
                var periodId = i + 1;
                var key = new PersonNotificationsViewModel.StreamingInfoKey(match.MatchId, periodId, string.Empty);
                // Only the match video whose angle id comes from "=" is used for each period. A
                // period with no such video adds no row, so the list can be shorter than
                // NumberOfPeriods.
                var matchVideo = matchVideos.FirstOrDefault(z => z.VideoSeqNo == periodId && z.Angle == FileHelper.GetAngleIdForMatchVideo("="));
                if (matchVideo is not null)
                {
                    // The streaming lookup key for a period carries an empty file name.
                    var dictionary = streamingInfo.GetPaths(key);
                    var hasVideo = PlaylistRowHelper.HasAnyVideo(localVideoFilenames, matchVideo.Filename, dictionary, matchVideos);
                    returnValue.Add(new MatchVideoRow(matchVideo, hasVideo));
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Produces a string of the same length, replacing each character the platform rejects in
        /// file names, each space and each hyphen with an underscore. For example, "Game 1-2"
        /// becomes "Game_1_2".
        /// </summary>
        public static string ToValidFileName(string fileName)
        {
            var sb = new StringBuilder();
            char[] invalids = Path.GetInvalidFileNameChars();
            for (int i = 0; i < fileName.Length; i++)
            {
                char c = fileName[i];
                if (Array.IndexOf(invalids, c) >= 0 || c == ' ' || c == '-')
                {
                    c = '_';
                }

                sb.Append(c);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Null is rejected. A thread row whose thread id is still FP.UnknownId is also rejected,
        /// and every other non-null row, of any type, is accepted.
        /// </summary>
        public static bool IsPlaylistRow(IPlaylistRow value)
        {
            var returnValue = false;
            if (value != null)
            {
                returnValue = true;

                if (value is ConversationThreadPlaylistRow row)
                {
                    if (row.Thread.Id == FP.UnknownId)
                    {
                        returnValue = false;
                    }
                }
            }
            return returnValue;
        }

        public static HashSet<int> GetAccessibleMatchIds(IDataAccess dataAccess, IGADataAccess gaDataAccess)
        {
            var groups = GroupOrm.FindAll(dataAccess.Orm);
            var additionalMatchIds = new List<int>();
            // Each group's ExternalId2 is read as a comma-separated list of match ids. Entries
            // that do not parse as integers are skipped without error.
            foreach (var t in groups)
            {
                if (!string.IsNullOrEmpty(t.ExternalId2))
                {
                    foreach (var groupId2String in t.ExternalId2.Split(','))
                    {
                        if (int.TryParse(groupId2String, out var groupId2Int))
                        {
                            additionalMatchIds.Add(groupId2Int);
                        }
                    }
                }
            }

            // The parsed ids are passed as additional match ids, with the other id filters set to
            // FP.UnknownId. Collecting the returned ids into a HashSet removes any duplicates.
            var matches = gaDataAccess.GetMatches(new MatchFieldIndex[1], null, FP.UnknownId, FP.UnknownId, FP.UnknownId, FP.UnknownId, additionalMatchIds.ToArray(), null);
            var accessibleMatchIds = new HashSet<int>(matches.Select(x => x.MatchId).ToList());
            return accessibleMatchIds;
        }

        /// <summary>
        /// Searches forward from index for the first row whose DisplayMarkIn is not "-". For rows
        /// ["-", "-", "0:10"] and index 0 the result is 2. If no such row exists the last index is
        /// returned, so an empty list gives -1 and an index past the end gives Count - 1.
        /// </summary>
        public static int GetNextIndex(int index, IList<IPlaylistRow> rows)
        {
            var lastIndex = rows.Count - 1;
            for (int i = index; i < rows.Count; i++)
            {
                if (rows[i].DisplayMarkIn != "-")
                {
                    lastIndex = i;
                    break;
                }
            }
            return lastIndex;
        }

        public static List<int> GetVideoPreferenceIds(ProductParams? productParams)
        {
            var returnValue = new List<int>()
            {
                500068,
                500070,
                500069,
                10042,
                30044,
                10041,
                10040
            };

            // A null productParams counts as not supporting collapse, so the extra id is added
            // only when the flag is true.
            if (productParams?.SupportsPlaylistCollapse == true)
            {
                returnValue.Add(500229);
            }

            return returnValue;
        }

        private static IList<IListItem> GetPlaylistRows(IList<Conversation> conversations,
            IList<string> availableLocalVideoFileNames,
            UserContext userContext,
            Dictionary<int, Person> personDictionary,
            Dictionary<int, List<ConversationThread>> threads,
            Dictionary<int, List<ConversationThreadComment>> comments,
            Dictionary<int, List<MatchVideo>> matchVideos,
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
            // The parameters are reordered to match ConversationsViewModel.GetItems, and the user
            // context is converted to a role member on the way through.
            var returnValue = AMSApp.ViewModels.ConversationsViewModel.GetItems(conversations, threads, comments, matchVideos, availableLocalVideoFileNames, personDictionary, userContext.ToRoleMember(), ratings, ratings2, roles, triggerAreas, triggerAreas2, conversationLayouts, storedFiles, conversationEntityRestriction, amsStrings, store, matches, clubs, streamingInfo, threadIdToRoles);
            return returnValue;
        }

        /// <summary>
        /// Copies refreshed values from b into the existing item a in place, so bound views keep
        /// the same objects. b is cast to the type of a, so a b of a different type throws
        /// InvalidCastException. Items of any other type are left unchanged.
        /// </summary>
        public void UpdateItem(IListItem a, IListItem b)
        {
            if (a is ConversationThreadPlaylistRow tp)
            {
                var newTp = (ConversationThreadPlaylistRow)b;
                if (tp.MarkMillisecs != newTp.MarkMillisecs ||
                    tp.MarkInMillisecs != newTp.MarkInMillisecs ||
                    tp.MarkOutMillisecs != newTp.MarkOutMillisecs)
                {
                    // If this row is being edited then do not overwrite
                    if (tp != SelectedThread)
                    {
                        // Mark points are copied only when at least one of them differs and the
                        // row is not SelectedThread, so a refresh cannot overwrite times the user
                        // is changing.
                        tp.SetRowMarkPoints(newTp.Thread.MarkRawMillisecs, newTp.Thread.LeadInMillisecs, newTp.Thread.LeadOutMillisecs, newTp.MarkInMillisecs, newTp.MarkMillisecs, newTp.MarkOutMillisecs);
                    }
                }
            }
            else if (a is CommentItem comment)
            {
                var newComment = (CommentItem)b;
                if (comment.Text != newComment.Text)
                {
                    // Text is protected in the same way for SelectedComment.
                    if (comment != SelectedComment)
                    {
                        comment.Text = newComment.Text;
                    }
                }
                // Unlike the text, the modifier and modified date are always brought up to date,
                // even on the selected comment.
                if (comment.ModifiedBy != newComment.ModifiedBy)
                {
                    comment.ModifiedBy = newComment.ModifiedBy;
                }
                if (comment.DateModifiedUtc != newComment.DateModifiedUtc)
                {
                    comment.DateModifiedUtc = newComment.DateModifiedUtc;
                }
            }
        }

        public static string GetText(string tvTime, string threadComment)
        {
            // The time is prefixed with "TV " and separated from the comment by one space only
            // when present. ("12:30", "Good press") gives "TV 12:30 Good press", and ("", "Good
            // press") gives just "Good press".
            var returnValue = "";
            var andOrNot = "";
            if (!string.IsNullOrEmpty(tvTime))
            {
                returnValue = returnValue + andOrNot + "TV " + tvTime;
                andOrNot = " ";
            }
            returnValue = returnValue + andOrNot + threadComment;
            return returnValue;
        }

        private async static Task<StreamingInfoSource> GetStreamingInfo(StreamingInfoSource streamingInfo,
            IList<ConversationThread> threads,
            IReachability reachability,
            UserContext userContext,
            PreferencesHelper preferences,
            HttpClient client)
        {
            // Each query picks out threads whose entry is missing from one of the three caches.
            // Only threads with a positive, known MatchId qualify for the match-based and
            // row-based caches, and only threads with a file name qualify for the file-name cache.
            var streamingInfoForMatch = threads.Where(x => x.MatchId > 0 && x.MatchId != FP.UnknownId && (streamingInfo.MatchStreamingInfo.ContainsKey(new FileHelper.MatchStreamingInfoKey(x.MatchId, x.Period)) == false)).ToList();
            var streamingInfoForStoredFile = threads.Where(x => string.IsNullOrEmpty(x.Filename) == false && (streamingInfo.FilenameStreamingInfo.ContainsKey(x.Filename) == false)).ToList();
            var streamingInfoForStoredFileAndMatch = threads.Where(x => x.MatchId > 0 && x.MatchId != FP.UnknownId && (streamingInfo.RowStreamingInfo.ContainsKey(new FileHelper.RowStreamingInfoKey(x.MatchId, x.Period, x.Filename)) == false)).ToList();

            // A thread missing from more than one cache is added once for each cache it is missing
            // from.
            var threadsToLoad = new List<ConversationThread>();
            threadsToLoad.AddRange(streamingInfoForMatch);
            threadsToLoad.AddRange(streamingInfoForStoredFile);
            threadsToLoad.AddRange(streamingInfoForStoredFileAndMatch);
            // No request is made when every cache already holds what these threads need.
            if (threadsToLoad.Count > 0)
            {
                var newStreamingInfo = await GetPaths(reachability,
                    preferences.GetStoredSiteUrl(),
                    userContext,
                    threadsToLoad,
                    preferences.GetExternalAuthParams(),
                    client);

                //Update the dictionaries
                foreach (var x in newStreamingInfo.RowStreamingInfo)
                {
                    // Fetched entries overwrite any existing value for the same key. The passed-in
                    // StreamingInfoSource is updated and returned, so other holders of that
                    // instance see the new paths.
                    streamingInfo.RowStreamingInfo[x.Key] = x.Value;
                }
                foreach (var x in newStreamingInfo.MatchStreamingInfo)
                {
                    streamingInfo.MatchStreamingInfo[x.Key] = x.Value;
                }
                foreach (var x in newStreamingInfo.FilenameStreamingInfo)
                {
                    streamingInfo.FilenameStreamingInfo[x.Key] = x.Value;
                }

            }
            return streamingInfo;
        }

        /// <summary>
        /// Gathers the creator id of every thread and comment and drops repeats.
        /// </summary>
        public static IList<int> GetAuthorIds(IList<ConversationThread> threads, IList<ConversationThreadComment> comments)
        {
            var authorIds = new List<int>();
            authorIds.AddRange(threads.Select(x => x.Creator).ToList());
            authorIds.AddRange(comments.Select(x => x.Creator).ToList());
            var authors = authorIds.Distinct().ToList();
            return authors;
        }

        private static IList<IListItem> GetPlaylistRows2(IList<Conversation> selectedConversations,
            Dictionary<int, List<ConversationThread>> threads,
            Dictionary<int, List<ConversationThreadComment>> comments,
            IList<string> availableLocalVideoFileNames,
            UserContext userContext,
            Dictionary<int, Person> personDictionary,
            Dictionary<int, List<MatchVideo>> matchVideoDictionary,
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
            StreamingInfoSource streamingInfos,
            Dictionary<int, List<ConversationThreadRole>> threadIdToRoles)
        {
            // The per-key thread and comment lists are flattened into single lists before creator
            // ids are collected.
            var authors = GetAuthorIds(threads.Values.SelectMany(x => x).ToList(), comments.Values.SelectMany(x => x).ToList());
            // Passes the same arguments on to GetPlaylistRows, which reorders them for
            // ConversationsViewModel.GetItems.
            var returnValue = GetPlaylistRows(selectedConversations, availableLocalVideoFileNames, userContext, personDictionary, threads, comments, matchVideoDictionary, ratings, ratings2, roles, triggerAreas, triggerAreas2, conversationLayouts, storedFiles, conversationEntityRestriction, amsStrings, store, matches, clubs, streamingInfos, threadIdToRoles);
            return returnValue;
        }
    }
}
