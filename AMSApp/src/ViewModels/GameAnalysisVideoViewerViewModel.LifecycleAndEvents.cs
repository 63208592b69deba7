using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using AMSApp.Helpers;
using AMSApp.Helpers.ListItems;
using AMSApp.Renderers;
using DalneTor.Core;
using DalneTor.GameAnalysis.Metadata;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.App;
using FenlaNor.AMS.DataAccess;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Xamarin.Core;
using Xamarin.Forms;

namespace AMSApp.ViewModels
{
    /// <summary>
    /// The page lifecycle, the row being played and how it is loaded into the player, and the
    /// player settings read from the user's preferences.
    /// </summary>
    public partial class GameAnalysisVideoViewerViewModel : INotifyPropertyChanged, ISupportNavigationManager, ISupportBackNavigation, ISupportAppearing, ISupportOnParentSet
    {
        private bool _isPlaylistCollapsed;
        private DownloadProgressModel _downloadProgressModel;

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// The conversations are read the first time the page appears; playlist and video modes
        /// get their rows from the constructor.
        /// </summary>
        public async Task OnAppearing()
        {
            if (!_loaded)
            {
                _loaded = true;
                if (IsConversationView)
                {
                    await LoadConversations(FP.UnknownId);
                }
            }
        }

        /// <summary>
        /// Once the page is removed the sync, network and download events are no longer
        /// followed and the player lets go of the display.
        /// </summary>
        public void OnParentSet(bool parentIsNull)
        {
            if (parentIsNull)
            {
                _isDisposed = true;
                Playlist.PlaylistRows.CollectionChanged -= PlaylistRows_CollectionChanged;
                DALContainer.SyncSucceeded -= DalContainer_SyncSucceeded;
                _reachability.NetworkStatusChanged -= Reachability_NetworkStatusChanged;
                if (_videoStore != null)
                {
                    _videoStore.DownloadCompleted -= VideoStore_DownloadCompleted;
                }
                DownloadProgressModel?.RemoveEventHandlers();
                VideoPlayerViewModel.PauseCommand?.Execute(null);
                VideoPlayerViewModel.Dispose();
            }
            else
            {
                _isDisposed = false;
                Playlist.PlaylistRows.CollectionChanged -= PlaylistRows_CollectionChanged;
                Playlist.PlaylistRows.CollectionChanged += PlaylistRows_CollectionChanged;
                DALContainer.SyncSucceeded -= DalContainer_SyncSucceeded;
                DALContainer.SyncSucceeded += DalContainer_SyncSucceeded;
                _reachability.NetworkStatusChanged -= Reachability_NetworkStatusChanged;
                _reachability.NetworkStatusChanged += Reachability_NetworkStatusChanged;
            }
        }

        /// <summary>
        /// Reads the conversations of the viewer's entities again and merges them into the
        /// playlist, selecting the picker item with the given value (the first one for the
        /// unknown id).
        /// </summary>
        private async Task LoadConversations(int selectedDropDownValue)
        {
            using (var dal = DALContainer.OpenDAL())
            using (var gaDataAccess = DALContainer.OpenGADataAccess())
            {
                await Init(dal, gaDataAccess, null, _parameters.EntityIds, selectedDropDownValue);
            }
        }

        /// <summary>
        /// After a sync the conversations shown are read again, keeping the picked item.
        /// </summary>
        private void DalContainer_SyncSucceeded(object sender, TypedEventArgs<DbSyncResults> e)
        {
            if (IsConversationView && !_isDisposed)
            {
                var selectedValue = ConversationsViewModel.SelectedItem?.Value ?? FP.UnknownId;
                _device.BeginInvokeOnMainThread(async () => await LoadConversations(selectedValue));
            }
        }

        /// <summary>
        /// Streaming paths cannot be read while offline; once the network is back the missing
        /// ones are read for the threads shown.
        /// </summary>
        private async void Reachability_NetworkStatusChanged(object sender, NetworkStatus e)
        {
            if (_reachability.IsNetworkAvailable && IsConversationView && !_isDisposed)
            {
                await LoadVideoUrls(Playlist.PlaylistRows.OfType<ConversationThreadPlaylistRow>().Select(x => x.Thread).ToList());
            }
        }

        /// <summary>
        /// A finished download is a local file from now on, so the current row may play it.
        /// </summary>
        private void VideoStore_DownloadCompleted(object sender, string fileName)
        {
            _device.BeginInvokeOnMainThread(() =>
            {
                if (!_localVideoFileNames.Contains(fileName))
                {
                    _localVideoFileNames = new List<string>(_localVideoFileNames) { fileName };
                }
                VideoPlayerViewModel.LocalVideoExistsForRow = GetLocalVideoExistsForRow();
            });
        }

        /// <summary>
        /// The audit of the first view is sent with the next sync.
        /// </summary>
        private async void TrySyncAudits(SyncParams syncParams)
        {
            await SyncQueue.EnqueueMessage(syncParams, false, DALContainer);
        }

        /// <summary>
        /// Cancelling the video file picker only closes it.
        /// </summary>
        private async void CancelEventHandler(object sender, EventArgs e)
        {
            await NavigationManager.GetNavigation().PopModalAsync();
        }

        public IPlaylistRow CurrentPlaylistRow
        {
            get { return _currentPlaylistRow; }
            set
            {
                _currentPlaylistRow = value;
                OnPropertyChanged(nameof(CurrentPlaylistRow));
                OnPropertyChanged(nameof(Date));
            }
        }

        /// <summary>
        /// The comments written on the threads shown, in playlist order; the empty rows for
        /// writing a new comment (no id yet) are left out.
        /// </summary>
        public IList<CommentItem> Comments => Playlist.PlaylistRows.OfType<CommentItem>().Where(x => x.Comment.Id != FP.UnknownId).ToList();

        private void PlaylistRows_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged(nameof(Comments));
        }

        public bool PlaylistLoaded
        {
            get { return _playlistLoaded; }
            set
            {
                _playlistLoaded = value;
                OnPropertyChanged(nameof(PlaylistLoaded));
            }
        }

        /// <summary>
        /// The rows of the timeline, one per conversation plus the ten-minute ruler.
        /// </summary>
        public ObservableCollection<SchedulerViewDataSource> SchedulerDataSource
        {
            get { return _schedulerViewDataSource; }
            set
            {
                if (_schedulerViewDataSource != null)
                {
                    _schedulerViewDataSource.CollectionChanged -= SchedulerDataSource_CollectionChanged;
                }
                _schedulerViewDataSource = value;
                if (_schedulerViewDataSource != null)
                {
                    _schedulerViewDataSource.CollectionChanged += SchedulerDataSource_CollectionChanged;
                }
                OnPropertyChanged(nameof(SchedulerDataSource));
                OnPropertyChanged(nameof(IsTimelineLoaded));
                OnPropertyChanged(nameof(TimelineHasData));
            }
        }

        public DateTime SchedulerStartDate
        {
            get { return _schedulerStartDate; }
            set
            {
                _schedulerStartDate = value;
                OnPropertyChanged(nameof(SchedulerStartDate));
            }
        }

        public DateTime SchedulerEndDate
        {
            get { return _schedulerEndDate; }
            set
            {
                _schedulerEndDate = value;
                OnPropertyChanged(nameof(SchedulerEndDate));
            }
        }

        public DownloadProgressModel DownloadProgressModel
        {
            get { return _downloadProgressModel; }
            set
            {
                _downloadProgressModel = value;
                OnPropertyChanged(nameof(DownloadProgressModel));
            }
        }

        /// <summary>
        /// A playlist's rows can be added to outside row editing.
        /// </summary>
        public bool ShowNewPlaylistRowButton => IsReorderable && !IsEditing;

        /// <summary>
        /// Whether the playlist rows are shown collapsed, as the user's preference says where the
        /// product supports it.
        /// </summary>
        public bool IsPlaylistCollapsed
        {
            get { return _isPlaylistCollapsed; }
            set
            {
                _isPlaylistCollapsed = value;
                OnPropertyChanged(nameof(IsPlaylistCollapsed));
            }
        }

        /// <summary>
        /// The clip being written or edited: the thread row's thread, and for a comment the
        /// thread it belongs to (a comment has no marks of its own).
        /// </summary>
        private ConversationThread EditingPlaylistRowThread => SelectedThread?.Thread;
        private ConversationThread NewThread => SelectedThread?.Thread;
        private ConversationThread EditingPlaylistRowComment => GetCommentThread(SelectedComment);
        private ConversationThread NewComment => GetCommentThread(SelectedComment);

        private ConversationThread GetCommentThread(CommentItem comment)
        {
            return Playlist.PlaylistRows.OfType<ConversationThreadPlaylistRow>()
                .FirstOrDefault(x => comment != null && x.Thread.Id == comment.Comment.ParentThreadId)?.Thread;
        }

        /// <summary>
        /// Moves only the thread's mark-out; the other marks stay as they are.
        /// </summary>
        private static void SetMarkOut(ConversationThread thread, int markOutMillisecs)
        {
            thread.SetRowMarkPoints(thread.MarkRawMillisecs, thread.LeadInMillisecs, thread.LeadOutMillisecs, thread.MarkInMillisecs, thread.MarkMillisecs, markOutMillisecs);
        }

        /// <summary>
        /// Keeps a nudged mark within the video: at its start when moving back, at its end when
        /// moving forward.
        /// </summary>
        private int GetCappedValue(int millisecs, bool capAtStart = false)
        {
            return capAtStart
                ? Math.Max(0, millisecs)
                : Math.Min(millisecs, (int)(VideoPlayerViewModel.Duration * 1000));
        }

        /// <summary>
        /// The match videos of the row's match, read once per match and kept.
        /// </summary>
        private IList<MatchVideo> GetMatchVideos(IPlaylistRow row)
        {
            if (!_matchVideoDictionary.TryGetValue(row.MatchId, out List<MatchVideo> matchVideos))
            {
                using (var gaDataAccess = DALContainer.OpenGADataAccess())
                {
                    matchVideos = gaDataAccess.GetMatchVideos(null, new[] { row.MatchId }).ToList();
                }
                _matchVideoDictionary[row.MatchId] = matchVideos;
            }
            return matchVideos;
        }

        /// <summary>
        /// The row before the given one in the list being played; the first row wraps round to
        /// the last. Rows whose mark-in shows "-" are passed over.
        /// </summary>
        public IPlaylistRow GetPreviousRow(IPlaylistRow row)
        {
            IList<IPlaylistRow> currentRows = _isPlayingFromPlaylist
                ? Playlist.PlaylistRows.OfType<IPlaylistRow>().ToList()
                : VideoPlayerRows;

            IPlaylistRow previousRow = null;
            int currentIndex = CurrentIndex(currentRows, row);
            if (currentIndex >= 0)
            {
                int previousIndex = currentIndex == 0
                    ? currentRows.Count - 1
                    : GetPreviousIndex(currentIndex - 1, currentRows);
                previousRow = GetRowByIndex(previousIndex, currentRows);
            }

            return previousRow;
        }

        private async Task PreviousItem()
        {
            var newRow = GetPreviousRow(CurrentPlaylistRow);
            if (newRow != null)
            {
                CurrentPlaylistRow = newRow;
                await Update(CurrentPlaylistRow);
            }
        }

        /// <summary>
        /// Plays the row from its mark-in: the quality and angle choices are fitted to the row,
        /// each supported angle seeks to the row's mark-in on its own timeline and ends at its
        /// mark-out.
        /// </summary>
        private Task Update(IPlaylistRow row)
        {
            ReloadOptionsForQualityAndAngle();
            var matchVideos = GetMatchVideos(row);
            var periodOffsetDictionary = ConversationsViewModel.GetPeriodOffsetSecsDictionary(_streamingInfo, GetKey(row));
            var angles = GetSupportedAngles(row, VideoPlayerViewModel.SelectedQualityLevelId);
            var mainSeekTimes = angles.ToDictionary(x => x, x => new SeekParams
            {
                Time = PlaylistRowHelper.GetMarkInByAngle(x, matchVideos, periodOffsetDictionary, row),
                IgnoreIfSeeking = false
            });
            var forwardPlaybackEndTimes = angles.ToDictionary(x => x, x => PlaylistRowHelper.GetMarkOutByAngle(x, matchVideos, periodOffsetDictionary, row));
            return Update(row, mainSeekTimes, forwardPlaybackEndTimes);
        }

        /// <summary>
        /// Loads the source of each angle to seek (a local file first, else the stream at the
        /// selected quality), seeks them and sets where playback stops.
        /// </summary>
        private async Task Update(IPlaylistRow row, Dictionary<string, SeekParams> mainSeekTimes, Dictionary<string, double> forwardPlaybackEndTimes)
        {
            var matchVideos = GetMatchVideos(row);
            var streamingPaths = _streamingInfo.GetPaths(GetKey(row));
            var periodOffsetDictionary = ConversationsViewModel.GetPeriodOffsetSecsDictionary(_streamingInfo, GetKey(row));

            var sources = new Dictionary<string, VideoSource>();
            var offsets = new Dictionary<string, double>();
            foreach (var angle in mainSeekTimes.Keys)
            {
                var source = GetSource(matchVideos, _localVideoFileNames, angle, row, VideoPlayerViewModel.SelectedQualityLevelId, streamingPaths);
                if (source != null)
                {
                    sources[angle] = source;
                    offsets[angle] = PlaylistRowHelper.GetOffsetByAngle(angle, periodOffsetDictionary, matchVideos, row);
                }
            }

            VideoPlayerViewModel.GetSources = () => sources;
            VideoPlayerViewModel.Offsets = offsets;
            VideoPlayerViewModel.OverlayText = row.Text;
            VideoPlayerViewModel.IsInRowContext = true;
            VideoPlayerViewModel.LocalVideoExistsForRow = GetLocalVideoExistsForRow();

            row.IsLoading = true;
            if (await VideoPlayerViewModel.SetSources(sources))
            {
                if (VideoPlayerViewModel.SeekToTimesCommand != null)
                {
                    await VideoPlayerViewModel.SeekToTimesCommand.ExecuteAsync(mainSeekTimes.Where(x => sources.ContainsKey(x.Key)).ToDictionary(x => x.Key, x => x.Value));
                }
                // Without stop-after-mark-out the clip plays on past its mark-out.
                var endTimes = VideoPlayerViewModel.StopAfterMarkOut
                    ? forwardPlaybackEndTimes
                    : forwardPlaybackEndTimes.ToDictionary(x => x.Key, x => double.PositiveInfinity);
                VideoPlayerViewModel.SetForwardPlaybackEndTimesCommand?.Execute(endTimes);
                if (VideoPlayerViewModel.IsPlaying)
                {
                    VideoPlayerViewModel.PlayCommand?.Execute(null);
                }
            }
            row.IsLoading = false;
            OnPropertyChanged(nameof(Date));
        }

        /// <summary>
        /// A new quality or angle: the choices are fitted to the current row again and the row is
        /// reloaded at the same moment on the new angle.
        /// </summary>
        private void OnQualityAndAngleChanged(AngleCombination oldAngle)
        {
            if (CurrentPlaylistRow != null)
            {
                ReloadOptionsForQualityAndAngle();
                OnAngleChanged(oldAngle);
            }
        }

        /// <summary>
        /// Playlist mode: full screen shows the video alone; out of full screen the playlist is
        /// shown beside it again when the viewer was opened with it.
        /// </summary>
        private void ToggleFullscreenDefault()
        {
            VideoPlayerViewModel.UpdateFullScreen();
            ShowPlaylist = _parameters.ShowPlaylist && !VideoPlayerViewModel.IsFullScreen;
        }

        /// <summary>
        /// A single video stays in full screen; the toggle shows or hides the navigation bar.
        /// </summary>
        private void ToggleFullscreenVideoOnly()
        {
            VideoPlayerViewModel.IsFullScreen = true;
            VideoPlayerViewModel.ShowNavigationBarInFullScreen = !VideoPlayerViewModel.ShowNavigationBarInFullScreen;
        }

        /// <summary>
        /// The overlay of the row's text on the video, as set in the video settings.
        /// </summary>
        private void ApplyOverlayTextSettings(IDataAccess dal)
        {
            var prefHelper = new PersonPreferenceHelper(dal, _userContext);
            VideoPlayerViewModel.ShowOverlay = prefHelper.GetBoolean(PreferenceBooleanIds.VideoOverlayPlaylistRow);
            VideoPlayerViewModel.OverlayPosAtBottom = prefHelper.GetBoolean(PreferenceBooleanIds.TacticalTextIsBottom);
            VideoPlayerViewModel.BoldText = prefHelper.GetBoolean(PreferenceBooleanIds.TacticalTextIsBold) ? FontAttributes.Bold : FontAttributes.None;
            VideoPlayerViewModel.FontSize = prefHelper.GetInt32(PreferenceInt32Ids.TacticalTextFontSize);
            VideoPlayerViewModel.FontType = prefHelper.GetString(PreferenceStringIds.TacticalTextFontType);
            VideoPlayerViewModel.ForegroundColor = prefHelper.GetInt32(PreferenceInt32Ids.TacticalTextColor);
            VideoPlayerViewModel.BackgroundColor = prefHelper.GetInt32(PreferenceInt32Ids.TacticalTextBackColor);
        }

        private void UpdateCollapsePlaylist(IDataAccess dal)
        {
            IsPlaylistCollapsed = _productParams?.SupportsPlaylistCollapse == true
                && new PersonPreferenceHelper(dal, _userContext).GetBoolean(PreferenceBooleanIds.ShowPlaylistsAsCollapsed);
        }
    }
}
