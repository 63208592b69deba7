/*
 * Lets the user pick a period, angle and quality for a match's video, then download, pause or
 * delete that file. The constructor builds the period and angle lists from the match videos and
 * the quality list from every known quality. On the first appearance with a network, OnAppearing
 * fetches the server's sources and narrows the qualities to those offered. Each change of period
 * or angle, each command and each store event for the chosen file re-reads the download state
 * through UpdateStatus, which recomputes the status and the Can flags. The static helpers for
 * status text, sources and queuing take all their inputs as arguments.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using AMSApp.DataAccess;
using AMSApp.Helpers;
using DalneTor.GameAnalysis;
using DalneTor.GameAnalysis.Metadata;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Metadata;
using HttpClient = System.Net.Http.HttpClient;

namespace AMSApp.ViewModels
{
    /// <summary>
    /// Downloads a match's video for offline use: pick the period, angle and quality, then
    /// download, pause or delete that file through the device's video store. The server gives the
    /// sources of each period, angle and quality.
    /// </summary>
    public class DownloadTacticalVideoViewModel : INotifyPropertyChanged, ISupportNavigationManager, ISupportAppearing, ISupportOnParentSet
    {
        /// <summary>
        /// Where a video file stands on this device.
        /// </summary>
        public enum DownloadStatus
        {
            /// <summary>
            /// No trace of the file on the device; downloads can start from this state.
            /// </summary>
            NA,
            Queued,
            Downloading,
            Paused,
            Downloaded,
            Completed,
            Deleted
        }

        ICommandFactory _commandFactory = Resolver.Resolve<ICommandFactory>();
        IReachability _reachability = Resolver.Resolve<IReachability>();
        IVideoStore _videoStore = Resolver.Resolve<IVideoStore>();
        IFPDevice _device = Resolver.Resolve<IFPDevice>();
        IAMSStrings _amsStrings = Resolver.Resolve<IAMSStrings>();
        readonly IList<Match> _matches;
        readonly IList<MatchVideo> _matchVideos;
        readonly ProductParams _productParams;
        readonly SiteParametersContext _store;
        /// <summary>
        /// Starts empty, so DownloadCommand finds no source and shows NoSourcesAvailable until
        /// OnAppearing fills it.
        /// </summary>
        MatchVideoHelper _videoInfo = new MatchVideoHelper(new List<VideoPeriodQualityAngle>());
        IListItem _selectedPeriodItem;
        IListItem _selectedAngleItem;
        IListItem _selectedVideoQualityLevelItem;
        /// <summary>
        /// Drives Status and every Can flag; only UpdateStatus writes it.
        /// </summary>
        DownloadStatus _status = DownloadStatus.NA;
        string _fileSize = string.Empty;
        double _downloadProgressPercentage;
        string _downloadProgressString = string.Empty;
        bool _isBusy;
        /// <summary>
        /// Set before the fetch starts, so the server is asked at most once, even when that fetch
        /// fails.
        /// </summary>
        bool _isLoaded;
        ICommand _downloadCommand;
        ICommand _pauseCommand;
        ICommand _deleteCommand;
        ICommand _showQueueCommand;

        public DownloadTacticalVideoViewModel(DbAccessLayerContainer dalContainer, IList<Match> matches, IList<MatchVideo> matchVideos)
        {
            DALContainer = dalContainer;
            _matches = matches;
            // The data access layer and the game analysis access are open only for this block;
            // everything needed later is copied into fields.
            using (var dal = dalContainer.OpenDAL())
            using (var gaDataAccess = dalContainer.OpenGADataAccess())
            {
                _store = dalContainer.UserContext.GetStore();
                _productParams = AppProductParams.GetProductParams(dal, dalContainer.UserContext.Region);
                var matchIds = matches.Select(x => x.MatchId).ToList();
                // Match videos passed in are used as given. With null, they are read for all the
                // matches' ids.
                _matchVideos = matchVideos ?? gaDataAccess.GetMatchVideos(null, matchIds).ToList();
                var isCricket = MenuHelper.IsCricket(_productParams, Resolver.Resolve<IPlatformApp>());
                var clubIdToName = CommonAMSData.LoadClubIdToName(gaDataAccess, matches);
                // Each match contributes one description, and the descriptions are joined with
                // commas.
                Title = string.Join(", ", CommonAMSData.LoadMatchIdToDescriptionAMS(matches, isCricket, clubIdToName).Values);
                QualityLevelItems = VideoQualityLevelOrm.FindAll(dal.Orm, null, null, null, -1)
                    .Select(x => (IListItem)new GenericListItem { Value = x.VideoQualityLevelId, Text = x.Name }).ToList();
            }
            // One entry per distinct video sequence number, in ascending order, labelled with the
            // product's period word. For example, sequence 2 gives the period word followed by "
            // 2".
            PeriodItems = _matchVideos.Select(x => x.VideoSeqNo).Distinct().OrderBy(x => x)
                .Select(x => (IListItem)new GenericListItem { Value = x, Text = _productParams.PeriodStringUL + " " + x.ToString(CultureInfo.CurrentUICulture) }).ToList();
            // Angles are numbered from 1 while the description lookup is indexed from 0, hence x -
            // 1.
            AngleItems = _matchVideos.Select(x => x.Angle).Distinct().OrderBy(x => x)
                .Select(x => (IListItem)new GenericListItem { Value = x, Text = FileHelper.GetAngleDescriptionByIndex(x - 1) }).ToList();
            // The fields are set directly, so the setters' UpdateStatus does not run from the
            // constructor; OnAppearing runs it later.
            _selectedPeriodItem = PeriodItems.FirstOrDefault();
            _selectedAngleItem = AngleItems.FirstOrDefault();
            _selectedVideoQualityLevelItem = QualityLevelItems.FirstOrDefault();
            ApplyHandlers();
        }

        #region Properties

        public INavigationManager NavigationManager { get; set; }

        public DbAccessLayerContainer DALContainer { get; set; }

        public string Title { get; private set; }

        public string BackButtonText => _amsStrings.Back;

        public int NavBarColor => _store.IOSAssessmentEntryAppNavBarBackgroundColor;

        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                _isBusy = value;
                OnPropertyChanged();
            }
        }

        public IList<IListItem> PeriodItems { get; private set; }
        public IList<IListItem> AngleItems { get; private set; }

        /// <summary>
        /// The qualities the server offers for the chosen file (every known quality until it
        /// answers).
        /// </summary>
        public IList<IListItem> QualityLevelItems { get; private set; }

        public IListItem SelectedPeriodItem
        {
            get { return _selectedPeriodItem; }
            set
            {
                _selectedPeriodItem = value;
                OnPropertyChanged();
                // The refresh is not awaited, so the setter returns before the status and Can
                // flags change.
                _ = UpdateStatus();
            }
        }

        public IListItem SelectedAngleItem
        {
            get { return _selectedAngleItem; }
            set
            {
                _selectedAngleItem = value;
                OnPropertyChanged();
                _ = UpdateStatus();
            }
        }

        public IListItem SelectedVideoQualityLevelItem
        {
            get { return _selectedVideoQualityLevelItem; }
            set
            {
                _selectedVideoQualityLevelItem = value;
                OnPropertyChanged();
                // Quality does not change the selected file name or its status, so no UpdateStatus
                // runs here.
                OnPropertyChanged(nameof(FileSize));
            }
        }

        /// <summary>
        /// A picker is shown only when there is a real choice: a single period gives no period
        /// picker.
        /// </summary>
        public bool ShowPeriod => PeriodItems.Count > 1;
        public bool ShowAngle => AngleItems.Count > 1;
        /// <summary>
        /// Quality can be chosen only while a download could start, since only DownloadCommand uses
        /// it.
        /// </summary>
        public bool CanSelectQuality => QualityLevelItems.Count > 0 && CanDownload;

        public string OptionsText => _amsStrings.Options;
        public string StatusText => _amsStrings.Status;
        public string PeriodText => _amsStrings.Period;
        public string QualityText => _amsStrings.Quality;
        public string AngleText => _amsStrings.Angle;
        public string SizeText => _amsStrings.FileSize;
        public string AboutDownloadText => _amsStrings.ManageVideo;
        public string DownloadText => _amsStrings.Download;
        public string PauseText => _amsStrings.Pause;
        public string DeleteText => _amsStrings.Delete;

        public string Status => GetStatusText(_status, _amsStrings);

        public bool IsDownloadingByFileName => _status == DownloadStatus.Downloading;

        /// <summary>
        /// A paused file can be downloaded again; Downloading, Queued and Downloaded files cannot.
        /// </summary>
        public bool CanDownload => _status == DownloadStatus.NA || _status == DownloadStatus.Paused;
        /// <summary>
        /// Pausing also requires the store to support it, whatever the status.
        /// </summary>
        public bool CanPause => (_status == DownloadStatus.Downloading || _status == DownloadStatus.Queued) && _videoStore.SupportsPauseAndResumeDownload();
        public bool CanDelete => _status == DownloadStatus.Downloaded || _status == DownloadStatus.Paused;

        public string FileSize
        {
            get { return _fileSize; }
            set
            {
                _fileSize = value;
                OnPropertyChanged();
            }
        }

        public double DownloadProgressPercentage
        {
            get { return _downloadProgressPercentage; }
            set
            {
                _downloadProgressPercentage = value;
                OnPropertyChanged();
            }
        }

        public string DownloadProgressString
        {
            get { return _downloadProgressString; }
            set
            {
                _downloadProgressString = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The match video of the chosen period and angle, or null.
        /// </summary>
        MatchVideo SelectedMatchVideo => _matchVideos.FirstOrDefault(x =>
            (SelectedPeriodItem == null || x.VideoSeqNo == SelectedPeriodItem.Value) && (SelectedAngleItem == null || x.Angle == SelectedAngleItem.Value));

        /// <summary>
        /// The match video's file name with ".mp4" added when it has no extension, or empty when
        /// nothing matches.
        /// </summary>
        string SelectedFileName => SelectedMatchVideo == null ? string.Empty : DownloadQueueViewModel.GetFileNameWithExtension(SelectedMatchVideo.Filename);

        #endregion

        #region Commands

        public ICommand DownloadCommand => _downloadCommand ?? (_downloadCommand = _commandFactory.Create(async (object nothing) =>
        {
            var video = SelectedMatchVideo;
            if (video == null)
                return;
            // The source must match the chosen video's match, period and angle, and also the
            // chosen quality unless none is selected. Server angles are text and are converted to
            // ids before the comparison.
            var source = _videoInfo.GetItems().FirstOrDefault(x => x.MatchId == video.MatchId && x.PeriodId == video.VideoSeqNo
                && FileHelper.GetAngleIdForMatchVideo(x.Angle) == video.Angle && (SelectedVideoQualityLevelItem == null || x.QualityLevelId == SelectedVideoQualityLevelItem.Value));
            if (source == null || string.IsNullOrEmpty(source.Src))
            {
                await NavigationManager.GetDialog().DisplayAlert(_amsStrings.Error, _amsStrings.NoSourcesAvailable, _amsStrings.OK);
                return;
            }
            // Files already on the device are skipped inside DownloadFiles.
            var localVideoFilenames = await _videoStore.GetLocalVideoFileNames();
            // Queues a single item whose local name comes from the match video, not from the
            // server's file name.
            await DownloadFiles(_reachability, _amsStrings, NavigationManager, _videoStore, new List<DownloadItem> { new DownloadItem { FileName = SelectedFileName, Url = source.Src } }, localVideoFilenames);
            await UpdateStatus();
        }));

        public ICommand PauseCommand => _pauseCommand ?? (_pauseCommand = _commandFactory.Create(async (object nothing) =>
        {
            // The status is re-read afterwards, so the buttons show the paused state.
            await _videoStore.PauseAsyncByFilename(SelectedFileName);
            await UpdateStatus();
        }));

        public ICommand DeleteCommand => _deleteCommand ?? (_deleteCommand = _commandFactory.Create(async (object nothing) =>
        {
            var fileName = SelectedFileName;
            // An empty name means no video matches the selection; the store must also agree that
            // the file can be deleted.
            if (string.IsNullOrEmpty(fileName) || !await _videoStore.CanDelete(fileName))
            {
                await NavigationManager.GetDialog().DisplayAlert(_amsStrings.Error, _amsStrings.UnableToDeleteTheSelectedVideo, _amsStrings.OK);
                return;
            }
            // Only a Yes answer continues.
            if (!await NavigationManager.GetDialog().DisplayAlert(_amsStrings.Delete, _amsStrings.AreYouSureYouWantToDeleteThisVideo, _amsStrings.Yes, _amsStrings.No))
                return;
            await _videoStore.DeleteExistingData(fileName);
            await _videoStore.Delete(fileName);
            await UpdateStatus();
        }));

        public ICommand ShowQueueCommand => _showQueueCommand ?? (_showQueueCommand = _commandFactory.Create(async (object nothing) =>
        {
            // The queue page gets the same container and loads its rows when it appears.
            await NavigationManager.GetNavigation().PushAsync(new DownloadQueueViewModel(DALContainer));
        }));

        #endregion

        #region Methods

        /// <summary>
        /// Asks the server once for the sources of the match's files, then shows where the chosen
        /// file stands.
        /// </summary>
        public async Task OnAppearing()
        {
            // The fetch is skipped offline and marked done only when attempted, so a later
            // appearance with a network still tries.
            if (!_isLoaded && _reachability.IsNetworkAvailable)
            {
                _isLoaded = true;
                IsBusy = true;
                try
                {
                    var siteUrl = DALContainer.Preferences.GetStoredSiteUrl();
                    var authParams = AppFileHandler.GetAuthParams(DALContainer.UserContext, siteUrl, DALContainer.Preferences.GetExternalAuthParams());
                    // Without tokens nothing is fetched, and the quality list keeps every known
                    // level.
                    var tokens = await Tokens.GetTokens(authParams);
                    if (tokens.HasTokens)
                    {
                        // One client serves both the token setup and the playlist call, and is
                        // then disposed.
                        using (HttpClient client = ServiceHelper.GetClient())
                        {
                            Tokens.SetTokens(authParams.Data.SiteUrl, tokens, client);
                            // One request per match video, in _matchVideos order;
                            // GetMatchVideoInfo pairs the response's angle lists with these
                            // requests by position.
                            var requestItems = _matchVideos.Select(x => new VideoUrlRequestItem
                            {
                                MatchId = x.MatchId,
                                PeriodId = x.VideoSeqNo,
                                CameraAngle = FileHelper.GetAngleTextByIndex(x.Angle - 1),
                                FileName = x.Filename
                            }).ToList();
                            _videoInfo = await GetMatchVideoInfo(DALContainer.UserContext, siteUrl, _productParams, _amsStrings, DALContainer.Preferences.GetExternalAuthParams(), requestItems, client);
                        }
                        // Keeps, in their original order, only the known qualities that have at
                        // least one source. For example, known levels 1, 2 and 3 with sources only
                        // at 2 leave just 2.
                        var offered = new HashSet<int>(_videoInfo.GetItems().Select(x => x.QualityLevelId));
                        QualityLevelItems = QualityLevelItems.Where(x => offered.Contains(x.Value)).ToList();
                        OnPropertyChanged(nameof(QualityLevelItems));
                        // With no quality offered, the selection becomes null and CanSelectQuality
                        // turns false.
                        SelectedVideoQualityLevelItem = QualityLevelItems.FirstOrDefault();
                    }
                }
                catch (Exception e)
                {
                    // Any failure while getting tokens or fetching is shown as its message, and
                    // the page keeps the quality list it has.
                    await NavigationManager.GetDialog().DisplayAlert(_amsStrings.Error, e.Message, _amsStrings.OK);
                }
                IsBusy = false;
            }
            // Runs on every appearance, whether or not a fetch took place.
            await UpdateStatus();
        }

        async Task UpdateStatus()
        {
            // The name is read once, so the state lookup and the size query refer to the same
            // file.
            var fileName = SelectedFileName;
            var state = await _videoStore.GetVideoDownloadState(false);
            _status = GetStatus(state, fileName);
            // The size is asked only for a downloaded file; other states show no size.
            FileSize = _status == DownloadStatus.Downloaded ? FormatSize(await _videoStore.GetSize(fileName)) : string.Empty;
            OnPropertyChanged(nameof(Status));
            OnPropertyChanged(nameof(IsDownloadingByFileName));
            OnPropertyChanged(nameof(CanDownload));
            OnPropertyChanged(nameof(CanPause));
            OnPropertyChanged(nameof(CanDelete));
            OnPropertyChanged(nameof(CanSelectQuality));
        }

        static string FormatSize(long bytes)
        {
            // Binary megabytes with one decimal: 5,242,880 bytes give "5.0 MB", with the decimal
            // separator of the current culture.
            return (bytes / (1024.0 * 1024.0)).ToString("0.0", CultureInfo.CurrentUICulture) + " MB";
        }

        static bool SameFile(string a, string b)
        {
            // Compares names without directory or extension, ignoring case, so "ABC.mp4" matches
            // "abc"; an empty name matches nothing.
            return !string.IsNullOrEmpty(a) && !string.IsNullOrEmpty(b)
                && Path.GetFileNameWithoutExtension(a).Equals(Path.GetFileNameWithoutExtension(b), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Checks from most to least active, so a file that is both queued and downloaded reports
        /// Queued.
        /// </summary>
        static DownloadStatus GetStatus(VideoDownloadState state, string fileName)
        {
            if (SameFile(state.CurrentlyDownloadingItem?.FileName, fileName))
                return DownloadStatus.Downloading;
            if (state.QueuedItems.Any(x => SameFile(x.FileName, fileName)))
                return DownloadStatus.Queued;
            if (state.Paused.Any(x => SameFile(x.FileName, fileName)))
                return DownloadStatus.Paused;
            if (state.DownloadedVideos.Any(x => SameFile(x.FileName, fileName)))
                return DownloadStatus.Downloaded;
            return DownloadStatus.NA;
        }

        static string GetStatusText(DownloadStatus status, IAMSStrings amsStrings)
        {
            switch (status)
            {
                case DownloadStatus.Downloading: return amsStrings.Downloading;
                case DownloadStatus.Queued: return amsStrings.Queued;
                case DownloadStatus.Paused: return amsStrings.Paused;
                case DownloadStatus.Downloaded:
                // Completed shows the same text as Downloaded.
                case DownloadStatus.Completed: return amsStrings.Downloaded;
                // NA and every other value read as available for download.
                default: return amsStrings.AvailableForDownload;
            }
        }

        /// <summary>
        /// The state of the given matches' video files on this device, most active first: any
        /// downloading, else any queued, else any paused, else downloaded when every file is
        /// here; the extra text follows when given.
        /// </summary>
        public static string GetStatusText(IList<MatchVideo> matchVideos, VideoDownloadState state, IAMSStrings amsStrings, ProductParams productParams, int[] matchIds, string extra)
        {
            // Only videos of the listed match ids count, and a repeated file name counts once.
            var fileNames = matchVideos.Where(x => matchIds.Contains(x.MatchId)).Select(x => x.Filename).Distinct().ToList();
            var statuses = fileNames.Select(x => GetStatus(state, x)).ToList();
            DownloadStatus status;
            if (statuses.Contains(DownloadStatus.Downloading))
                status = DownloadStatus.Downloading;
            else if (statuses.Contains(DownloadStatus.Queued))
                status = DownloadStatus.Queued;
            else if (statuses.Contains(DownloadStatus.Paused))
                status = DownloadStatus.Paused;
            else if (statuses.Count > 0 && statuses.All(x => x == DownloadStatus.Downloaded))
                status = DownloadStatus.Downloaded;
            else
                status = DownloadStatus.NA;
            var text = GetStatusText(status, amsStrings);
            // For example, three downloaded files give the Downloaded text followed by " (3 " and
            // the Files word and ")".
            if (status == DownloadStatus.Downloaded && statuses.Count > 1)
                text += " (" + statuses.Count.ToString(CultureInfo.CurrentUICulture) + " " + amsStrings.Files + ")";
            // Extra text, when present, is appended after a space.
            return string.IsNullOrEmpty(extra) ? text : text + " " + extra;
        }

        /// <summary>
        /// Asks the server for the sources of the requested files: one entry per period, angle
        /// and quality, with its address.
        /// </summary>
        public static async Task<MatchVideoHelper> GetMatchVideoInfo(UserContext userContext, string siteUrl, ProductParams productParams, IAMSStrings amsStrings,
            ExternalAuthParams externalAuthParams, IList<VideoUrlRequestItem> requestItems, HttpClient client)
        {
            var items = new List<VideoPeriodQualityAngle>();
            var response = await GameAnalysisServiceClient.GetPlaylist(AppFileHandler.GetAuthParams(userContext, siteUrl, externalAuthParams), client, requestItems);
            // A null response or null angles give an empty helper, so no source is found.
            if (response?.Angles != null)
            {
                // Response angle lists are paired with request items by index, and extra entries
                // on either side are ignored.
                for (int i = 0; i < requestItems.Count && i < response.Angles.Count; i++)
                {
                    var request = requestItems[i];
                    for (int index = 0; index < response.Angles[i].Count; index++)
                    {
                        // Each angle of a request yields one entry per streaming path, that is,
                        // one per quality.
                        var angle = response.Angles[i][index];
                        foreach (var path in angle.StreamingPaths ?? new StreamingPath[0])
                        {
                            // A missing angle name falls back to the text for the angle's
                            // position, and a missing file name falls back to the requested one.
                            items.Add(new VideoPeriodQualityAngle
                            {
                                MatchId = request.MatchId,
                                PeriodId = request.PeriodId,
                                Angle = string.IsNullOrEmpty(angle.Angle) ? FileHelper.GetAngleTextByIndex(index) : angle.Angle,
                                FileName = string.IsNullOrEmpty(angle.FileName) ? request.FileName : angle.FileName,
                                QualityLevelId = path.VideoQualityLevelId,
                                Src = path.Url
                            });
                        }
                    }
                }
            }
            return new MatchVideoHelper(items);
        }

        /// <summary>
        /// Queues the files not already on the device. Offline nothing is queued; over mobile data
        /// the user confirms first.
        /// </summary>
        public static async Task DownloadFiles(IReachability reachability, IAMSStrings amsStrings, INavigationManager navigationManager, IVideoStore videoStore,
            IList<DownloadItem> items, IList<string> localVideoFilenames)
        {
            // Offline, the user is told and nothing is queued.
            if (!reachability.IsNetworkAvailable)
            {
                await navigationManager.GetDialog().DisplayAlert(amsStrings.NoNetworkConnection, amsStrings.PleaseMakeSureYoureConnectedToAWiFiOrMobileNetwork, amsStrings.OK);
                return;
            }
            // On carrier data the user must confirm, and declining stops before anything is
            // queued.
            if (reachability.InternetConnectionStatus == NetworkStatus.ReachableViaCarrierDataNetwork)
            {
                if (!await navigationManager.GetDialog().DisplayAlert(amsStrings.Warning, amsStrings.YouAreAboutToDownloadThisVideoOverCellularData, amsStrings.Continue, amsStrings.Cancel))
                    return;
                // Once confirmed, cellular access is switched on in the store; this code never
                // turns it back off.
                videoStore.AllowCellularAccess = true;
            }
            // Files already on the device, matched by SameFile, are skipped; the rest go to the
            // store one at a time in list order.
            foreach (var item in items.Where(x => !localVideoFilenames.Any(y => SameFile(y, x.FileName))))
            {
                await videoStore.DownloadFile(item.Url, item.FileName);
            }
        }

        /// <summary>
        /// Removing first keeps a single subscription, since both the constructor and OnParentSet
        /// attach handlers.
        /// </summary>
        void ApplyHandlers()
        {
            _videoStore.DownloadProgressChanged -= VideoStore_DownloadProgressChanged;
            _videoStore.DownloadProgressChanged += VideoStore_DownloadProgressChanged;
            _videoStore.DownloadStatusUpdate -= VideoStore_DownloadStatusUpdate;
            _videoStore.DownloadStatusUpdate += VideoStore_DownloadStatusUpdate;
        }

        public void OnParentSet(bool parentIsNull)
        {
            if (parentIsNull)
            {
                _videoStore.DownloadProgressChanged -= VideoStore_DownloadProgressChanged;
                _videoStore.DownloadStatusUpdate -= VideoStore_DownloadStatusUpdate;
            }
            else
                ApplyHandlers();
        }

        void VideoStore_DownloadProgressChanged(object sender, DownloadProgressMessage e)
        {
            // Events for other files are ignored, and this check runs on the event's thread before
            // anything is posted.
            if (!SameFile(e.Name, SelectedFileName))
                return;
            _device.BeginInvokeOnMainThread(() =>
            {
                DownloadProgressPercentage = e.Progress;
                // Progress is a fraction: 0.4 shows as the Downloading text followed by " 40%".
                DownloadProgressString = _amsStrings.Downloading + " " + (e.Progress * 100).ToString("0", CultureInfo.CurrentUICulture) + "%";
            });
        }

        void VideoStore_DownloadStatusUpdate(object sender, DownloadStatusUpdate e)
        {
            // Only status changes of the chosen file trigger a refresh, which runs on the main
            // thread.
            if (SameFile(e.FileName, SelectedFileName))
                _device.BeginInvokeOnMainThread(async () => await UpdateStatus());
        }

        public event PropertyChangedEventHandler PropertyChanged;

        void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
