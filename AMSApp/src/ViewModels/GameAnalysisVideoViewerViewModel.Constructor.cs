/*
 * Builds the video viewer's state from one parameters object, inside two data-access scopes that
 * close when construction ends. It reads the user's player preferences, points the player view
 * model's commands back at this class's handlers, subscribes to network, download and sync events,
 * and loads store-level quality and angle settings. It then branches on mode: conversation mode
 * gets an empty playlist plus code lists for ratings, roles and trigger areas, while other modes
 * wrap the given rows in a named playlist. A first view of a stored playlist is audited and a sync
 * is attempted. Last, it loads either people or match videos, keyed by id.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using DevExpress.XamarinForms.Charts;
using FFImageLoading;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using DalneTor;
using DalneTor.Core;
using DalneTor.GameAnalysis;
using DalneTor.GameAnalysis.Expressions;
using DalneTor.GameAnalysis.Metadata;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.App;
using FenlaNor.AMS.DataAccess;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Xamarin.Core;
using Newtonsoft.Json;
using AMSApp.Converters;
using AMSApp.Extensions;
using AMSApp.Helpers;
using static AMSApp.Helpers.FileHelper;
using AMSApp.Helpers.GameAnalysis;
using AMSApp.Platform.Interfaces;
using AMSApp.Renderers;
using AMSApp.Views;
using FenlaNor.AMS.Core;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;

namespace AMSApp.ViewModels
{
    public partial class GameAnalysisVideoViewerViewModel : INotifyPropertyChanged, ISupportNavigationManager, ISupportBackNavigation, ISupportAppearing, ISupportOnParentSet
    {
        /// <summary>
        /// These services are resolved as field initializers, so they exist before the constructor
        /// body subscribes to their events and wires handlers that use them.
        /// </summary>
        readonly IUserDialogs _dialogs = Resolver.Resolve<IUserDialogs>();
        readonly ICommandFactory _commandFactory = Resolver.Resolve<ICommandFactory>();
        readonly IFileViewer _fileViewer = Resolver.Resolve<IFileViewer>();
        public IAMSStrings AMSStrings { get; set; } = Resolver.Resolve<IAMSStrings>();
        readonly IFPDevice _device = Resolver.Resolve<IFPDevice>();
        readonly IVideoStore _videoStore = Resolver.Resolve<IVideoStore>();
        readonly IPlatformApp _app = Resolver.Resolve<IPlatformApp>();
        readonly IReachability _reachability = Resolver.Resolve<IReachability>();
        readonly IMediaPicker _mediaPicker = Resolver.Resolve<IMediaPicker>();
        readonly IFilePicker _filePicker = Resolver.Resolve<IFilePicker>();

        /// <summary>
        /// The constructor adds exactly one playlist here, in whichever mode branch runs.
        /// </summary>
        public RangeObservableCollection<Playlist> Playlists { get; set; } = new RangeObservableCollection<Playlist>();
        public IDisplay Display { get; set; } = Resolver.Resolve<IDisplay>();

        /// <summary>
        /// Keyed by PersonId and filled only for the conversation view; although readonly, it is
        /// replaced inside the constructor, which the language permits.
        /// </summary>
        readonly Dictionary<int, Person> _personDictionary = new Dictionary<int, Person>();
        private StreamingInfoSource _streamingInfo = new StreamingInfoSource();
        private Dictionary<int, Match> _matchDictionary = new Dictionary<int, Match>();
        private HashSet<int> _accessibleMatchIds = new HashSet<int>();
        private IList<Conversation> _conversations = new List<Conversation>();
        public VideoPlayerViewModel VideoPlayerViewModel { get; set; } = new VideoPlayerViewModel();

        private ObservableCollection<IPlaylistRow> _videoPlayerRows = new ObservableCollection<IPlaylistRow>();

        IList<string> _localVideoFileNames = new List<string>();

        /// <summary>
        /// Filled only outside the conversation view; a match with no videos has no key at all
        /// rather than an empty list.
        /// </summary>
        Dictionary<int, List<MatchVideo>> _matchVideoDictionary = new Dictionary<int, List<MatchVideo>>();
        public GameAnalysisVideoViewerViewModel(GameAnalysisVideoViewerViewModelParams parameters)
        {
            // Stays null unless this constructor records a new view audit; the sync attempt near
            // the end checks it.
            SyncParams syncParams = null;
            // Both scopes are disposed when the constructor returns, so every query result kept in
            // a field is materialised with ToList or ToDictionary before then.
            using (var dataAccess = parameters.DALContainer.OpenDAL())
            {
                using (var gaDataAccess = parameters.DALContainer.OpenGADataAccess())
                {
                    this._parameters = parameters;
                    _reachability.NetworkStatusChanged += Reachability_NetworkStatusChanged;
                    _userContext = parameters.DALContainer.UserContext;
                    var personPreferenceHelper = new PersonPreferenceHelper(dataAccess, _userContext);
                    // Preferences are copied onto the player before its commands are wired, so the
                    // first playback uses the saved quality, continuous-play and
                    // stop-after-mark-out choices.
                    VideoPlayerViewModel.SelectedQualityLevelId = personPreferenceHelper.GetInt32(PreferenceInt32Ids.TacticalVideoQualityLevel);
                    VideoPlayerViewModel.IsContinuous = personPreferenceHelper.GetBoolean(PreferenceBooleanIds.TacticalVideoPlayContinuous);
                    VideoPlayerViewModel.StopAfterMarkOut = personPreferenceHelper.GetBoolean(PreferenceBooleanIds.StopAfterMarkOut);
                    // Previous and next navigation only runs at a zoom scale of exactly 1; at 1.5,
                    // for example, the request is ignored so the zoomed view is not replaced by
                    // another item.
                    VideoPlayerViewModel.PreviousItem = _commandFactory.Create(async () =>
                    {
                        if (VideoPlayerViewModel.ZoomState.Scale == 1)
                        {
                            await PreviousItem();
                        }
                    });
                    VideoPlayerViewModel.OnGoToNextItemCommand = _commandFactory.Create<object>(async play =>
                    {
                        if (VideoPlayerViewModel.ZoomState.Scale == 1)
                        {
                            await GoToNextItem();
                        }
                    });
                    VideoPlayerViewModel.OnQualityChangedCommand = _commandFactory.Create(() => OnQualityChanged());
                    VideoPlayerViewModel.OnIsContinuousChanged = _commandFactory.Create(() => IsContinuousChanged());
                    // Built as a CustomCommand rather than through the factory; it hands the
                    // previous angle combination to the handler.
                    VideoPlayerViewModel.OnUpdateQualityAngle = new CustomCommand<AngleCombination>(oldAngle =>
                    {
                        OnQualityAndAngleChanged(oldAngle);
                    });
                    // Raising PropertyChanged for Date on every time change keeps anything bound
                    // to Date in step with playback.
                    VideoPlayerViewModel.OnCurrentTimeChanged = _commandFactory.Create(() => OnPropertyChanged(nameof(Date)));
                    VideoPlayerViewModel.OnShowOverlayOptions = _commandFactory.Create(async () => await OnShowOverlayOptions());
                    VideoPlayerViewModel.OnUpdateForwardPlaybackEndTime =
                        _commandFactory.Create(() => UpdateForwardPlaybackEndTime());
                    VideoPlayerViewModel.OnStopAfterMarkOutChanged =
                        _commandFactory.Create(() => OnStopAfterMarkOut());
                    // The argument is cast directly to VideoError, so any other argument type
                    // throws an InvalidCastException inside the command.
                    VideoPlayerViewModel.OnErrorHandle = _commandFactory.Create<object>(s=>HandleError((VideoError)s));
                    VideoPlayerViewModel.OnPlayerItemDidReachEnd = _commandFactory.Create(() => ReachedEnd());

                    // Outside conversation mode, hiding the playlist forces the player to stay
                    // full screen; in conversation mode AlwaysFullScreen keeps its existing value
                    // and picks the layout text below.
                    if (parameters.Mode != VideoPlayerMode.Conversation)
                    {
                        VideoPlayerViewModel.AlwaysFullScreen = !parameters.ShowPlaylist;
                    }

                    // Reset here so conversation mode never shows the playlist; the
                    // non-conversation branch later sets it from the parameters.
                    ShowPlaylist = false;
                    if (parameters.Mode == VideoPlayerMode.Conversation)
                    {
                        if (VideoPlayerViewModel.AlwaysFullScreen)
                        {
                            SetScreenLayout(GetVideoOnlyText());
                        }
                        else
                        {
                            SetScreenLayout(GetVideoAndConversationText());
                        }
                    }

                    // Video mode opens straight into full screen with the navigation bar still
                    // visible.
                    if (parameters.Mode == VideoPlayerMode.Video)
                    {
                        VideoPlayerViewModel.IsFullScreen = true;
                        VideoPlayerViewModel.ShowNavigationBarInFullScreen = true;
                    }

                    _fileHandler = parameters.DALContainer.GetFileHandler();
                    DALContainer = parameters.DALContainer;
                    _streamingInfo = parameters.StreamingInfo;
                    _localVideoStore = parameters.VideoStore;
                    // The resolved store is null-checked before subscribing, so a missing
                    // registration skips download notifications instead of failing.
                    if (_videoStore != null)
                    {
                        _videoStore.DownloadCompleted += VideoStore_DownloadCompleted;
                    }

                    var productParams = AppProductParams.GetProductParams(dataAccess, DALContainer.UserContext.Region);
                    var isCricket = MenuHelper.IsCricket(productParams, _app);
                    // The download model starts with no matches, videos or clubs; it only receives
                    // the store, strings, product settings and app.
                    DownloadProgressModel = new DownloadProgressModel(_videoStore, AMSStrings, new Match[0], productParams,
                        new Dictionary<string, MatchVideo>(),
                        new Dictionary<int, Club>(), _app);
                    _store = parameters.DALContainer.UserContext.GetStore();
                    _preferences = parameters.DALContainer.Preferences;
                    _productParams = AppProductParams.GetProductParams(dataAccess, parameters.DALContainer.UserContext.Region);
                    _localVideoFileNames = parameters.LocalVideoFilenames;
                    // The 10-second time step is offered for every product except cricket.
                    VideoPlayerViewModel.Supports10sTime = !MenuHelper.IsCricket(_productParams,_app);
                    VideoPlayerViewModel.AllQualityLevels = VideoQualityLevelOrm.FindAll(dataAccess.Orm, null, null, null, -1);
                    VideoPlayerViewModel.Duration = 1;
                    // The helper and the list items are both built from the same AllQualityLevels
                    // list, so they describe the same set of levels.
                    VideoPlayerViewModel.VideoQualityHelper = VideoQualityHelper.Create(VideoPlayerViewModel.AllQualityLevels);
                    VideoPlayerViewModel.QualityLevelItems =
                        VideoPlayerViewModel.AllQualityLevels.Select(x => new VideoQualityLevelListItem(x)).ToList();

                    // Angle combinations and angle names are JSON strings held by the store;
                    // malformed JSON makes Newtonsoft throw and aborts construction.
                    VideoPlayerViewModel.SupportedAngleCombinations =
                        JsonConvert.DeserializeObject<List<AngleCombination>>(_store.SupportedAngleCombinations);

                    VideoPlayerViewModel.AngleNames = JsonConvert.DeserializeObject<Dictionary<string, string>>(_store.VideoAngleNames);

                    VideoPlayerViewModel.IsMultiEnabled = _store.VideoPlayerSupportsMultiAngle;

                    var automatic = personPreferenceHelper.GetBoolean(PreferenceBooleanIds.TacticalVideoAutoPlay);

                    // Each mode gets its own full-screen toggle; a mode other than these three
                    // leaves OnToggleFullScreenCommand unset.
                    if (parameters.Mode == VideoPlayerMode.Conversation)
                    {
                        VideoPlayerViewModel.OnToggleFullScreenCommand = _commandFactory.Create(() => ToggleFullscreen());
                    }
                    else if (parameters.Mode == VideoPlayerMode.Playlist)
                    {
                        VideoPlayerViewModel.OnToggleFullScreenCommand = _commandFactory.Create(() => ToggleFullscreenDefault());
                    }
                    else if (parameters.Mode == VideoPlayerMode.Video)
                    {
                        VideoPlayerViewModel.OnToggleFullScreenCommand = _commandFactory.Create(() => ToggleFullscreenVideoOnly());
                    }

                    Title = parameters.Title;

                    // Subscribed while the DAL container is live; the handler is on this class.
                    parameters.DALContainer.SyncSucceeded += DalContainer_SyncSucceeded;

                    var playlistId = parameters.PlaylistId;
                    var pl = new StoredFile();
                    // A viewer opened without a stored playlist keeps the unknown id, so no view
                    // audit is recorded for it.
                    if (playlistId != FP.UnknownId)
                    {
                        // Find fills pl and reports whether the stored file exists; if it does
                        // not, no audit is written.
                        if (StoredFileOrm.Find(pl, dataAccess.Orm, playlistId, false))
                        {
                            // Audits are looked up by user, role, region and playlist id, so only
                            // the first view for that combination is recorded.
                            var existingAudit = dataAccess.GetAudits(_userContext.User, _userContext.Role
                                , _userContext.Region, playlistId, AuditType.Playlist, AuditAction.View);
                            if (existingAudit.Length == 0)
                            {
                                // The audit carries the number of rows passed in, e.g. 14 for a
                                // playlist opened with 14 clips.
                                var audit = AuditHelper.GetAuditPlaylist(dataAccess, _userContext.User, _userContext.Region,
                                    _userContext.Role, pl, AuditType.Playlist, AuditAction.View, parameters.PlaylistRows.Count, string.Empty);

                                DbAccessLayer.AddNewAudit(dataAccess, audit);

                                // The audit is saved locally first and only queued for sync here;
                                // the sync itself is attempted after layout and settings are
                                // loaded.
                                syncParams = new SyncParams { Audits = new[] { audit } };
                            }
                        }
                    }

                    if (parameters.Mode == VideoPlayerMode.Conversation)
                    {
                        // Conversation mode starts from an empty playlist; the rows to play go
                        // only into VideoPlayerRows.
                        var playlist = new Playlist();
                        Playlists.Add(playlist);

                        this.ConversationsViewModel = new ConversationsViewModel(DALContainer, Playlist.PlaylistRows);
                        // The ObservableCollection constructor copies the rows, so later changes
                        // to VideoPlayerRows leave parameters.PlaylistRows unchanged.
                        VideoPlayerRows = new ObservableCollection<IPlaylistRow>(parameters.PlaylistRows);

                        var layouts = ConversationLayoutOrm.FindAll(dataAccess.Orm, null, null, null, -1);
                        // Each layout can name up to five code types; the Unknown id is filtered
                        // out, so a layout with RatingCodeTypeId 12 and an Unknown
                        // TriggerCodeTypeId adds 12 to the rating list only.
                        var ratingCodeTypeIds = layouts.Select(x => x.RatingCodeTypeId).Where(x => x != (int)FPCodeTypeId.Unknown).ToList();
                        var rating2CodeTypeIds = layouts.Select(x => x.RatingCodeTypeId2).Where(x => x != (int)FPCodeTypeId.Unknown).ToList();
                        var roleCodeTypeIds = layouts.Select(x => x.ThreadRoleCodeTypeId).Where(x => x != (int)FPCodeTypeId.Unknown).ToList();
                        var triggerAreaCodeTypeIds = layouts.Select(x => x.TriggerCodeTypeId).Where(x => x != (int)FPCodeTypeId.Unknown).ToList();
                        var triggerArea2CodeTypeIds = layouts.Select(x => x.TriggerCodeTypeId2).Where(x => x != (int)FPCodeTypeId.Unknown).ToList();

                        var storedFileResolver = new StoredFileImageUrlResolver(DALContainer.Preferences.GetStoredSiteId());

                        // All five id lists are concatenated into a single query, and the results
                        // are then split back into dictionaries by code type.
                        var codes = dataAccess.FindCodesByCodeTypeIds(null,
                            ratingCodeTypeIds.Concat(triggerAreaCodeTypeIds).Concat(triggerArea2CodeTypeIds).Concat(rating2CodeTypeIds).Concat(roleCodeTypeIds).ToList());
                        // Rating codes are grouped by code type, and each code's IntegerValue is
                        // used as a stored file id to resolve its image; a type listed in two
                        // categories appears in both dictionaries.
                        ConversationsViewModel.RatingItems = codes.Where(x => ratingCodeTypeIds.Contains(x.CodeTypeId))
                            .GroupBy(x => x.CodeTypeId)
                            .ToDictionary(x => x.Key, x =>
                                x.Select(y => new CodeListItem(y) { ImageUrl = storedFileResolver.GetImagePathFromStoredFileId(y.IntegerValue) })
                                    .ToList());
                        ConversationsViewModel.Rating2Items = codes.Where(x => rating2CodeTypeIds.Contains(x.CodeTypeId))
                            .GroupBy(x => x.CodeTypeId)
                            .ToDictionary(x => x.Key, x =>
                                x.Select(y => new CodeListItem(y) { ImageUrl = storedFileResolver.GetImagePathFromStoredFileId(y.IntegerValue) })
                                    .ToList());
                        // Role items carry the code's own colours instead of an image.
                        ConversationsViewModel.RoleItems = codes.Where(x => roleCodeTypeIds.Contains(x.CodeTypeId))
                            .GroupBy(x => x.CodeTypeId)
                            .ToDictionary(x => x.Key, x =>
                                x.Select(y => new CodeListItem(y) { BackgroundColorArgb = y.BackgroundColor, ForegroundColorArgb = y.ForegroundColor })
                                    .ToList());
                        // Trigger area items get an image plus a fixed dark background and white
                        // text, unlike rating items.
                        ConversationsViewModel.TriggerAreaItems = codes
                            .Where(x => triggerAreaCodeTypeIds.Contains(x.CodeTypeId))
                            .GroupBy(x => x.CodeTypeId)
                            .ToDictionary(x => x.Key, x =>
                                x.Select(y => new CodeListItem(y)
                                {
                                    ImageUrl = storedFileResolver.GetImagePathFromStoredFileId(y.IntegerValue),
                                    BackgroundColorArgb = ColorHelper.ColorFromString("#2d2d2d"),
                                    ForegroundColorArgb = FPColor.White
                                }).ToList());
                        ConversationsViewModel.TriggerArea2Items = codes.Where(x => triggerArea2CodeTypeIds.Contains(x.CodeTypeId))
                            .GroupBy(x => x.CodeTypeId)
                            .ToDictionary(x => x.Key, x =>
                                x.Select(y => new CodeListItem(y)
                                {
                                    ImageUrl = storedFileResolver.GetImagePathFromStoredFileId(y.IntegerValue),
                                    BackgroundColorArgb = ColorHelper.ColorFromString("#2d2d2d"),
                                    ForegroundColorArgb = FPColor.White
                                }).ToList());

                    }
                    else
                    {
                        // Non-conversation modes play from the given rows, so the playlist is
                        // built from them at once and marked loaded.
                        _isPlayingFromPlaylist = true;
                        ShowPlaylist = parameters.ShowPlaylist;
                        // The playlist is tied to the stored file id, which may be the unknown id
                        // when no stored playlist was opened.
                        var playlist = new Playlist
                        {
                            Name = parameters.Title,
                            StoredFileId = parameters.PlaylistId
                        };
                        playlist.PlaylistRows.AddRange(parameters.PlaylistRows);
                        Playlists.Add(playlist);

                        this.ConversationsViewModel = new ConversationsViewModel(DALContainer, Playlist.PlaylistRows);
                        VideoPlayerRows = new ObservableCollection<IPlaylistRow>(parameters.PlaylistRows);
                        PlaylistLoaded = true;
                    }

                    // Both calls receive the still-open data access, so they must run before the
                    // using blocks close.
                    ApplyOverlayTextSettings(dataAccess);
                    UpdateCollapsePlaylist(dataAccess);

                    if (syncParams != null)
                    {
                        TrySyncAudits(syncParams);
                    }

                    if (IsConversationView)
                    {
                        // ToDictionary throws if two people share a PersonId.
                        _personDictionary = PersonOrm.FindAll(dataAccess.Orm, null, null, null, -1).ToDictionary(x => x.PersonId);
                    }
                    else
                    {
                        // Match ids taken from the rows may repeat; GetMatchVideos receives the
                        // full list, and grouping by MatchId gives one list of videos per match.
                        _matchVideoDictionary = gaDataAccess.GetMatchVideos(null, parameters.PlaylistRows.Select(x => x.MatchId).ToList()).GroupBy(x=>x.MatchId).ToDictionary(x=>x.Key,x=>x.ToList());
                    }

                }
            }
        }

    }
}
