/*
 * Builds a checklist of videos for a set of playlist rows, grouped by match, shows it on a
 * selection page, and queues the checked videos for download at a quality the user picks.
 * DownloadAllVideos loads matches, clubs and match videos, fetches per-video source info with auth
 * tokens, then works out a label and a download status for each unique filename. It then pushes
 * the page and subscribes to the video store's three download events. Those handlers and
 * Model_OnDone all work through the shared _model field, so DownloadAllVideos must run before any
 * of them. Model_OnDone asks for a quality, starts the downloads, unsubscribes the handlers and
 * pops the page.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using FenlaNor.AMS.App;
using AMSApp.ViewModels;
using AMSApp.Helpers.Checkable;
using DalneTor.Core;
using DalneTor.Playlist;
using FenlaNor.AMS.Metadata;
using DalneTor.GameAnalysis.Metadata;
using FenlaNor.AMS.AMSData;
using DalneTor.GameAnalysis;

namespace AMSApp.Helpers
{
    public class DownloadVideoForPlaylistHelper
    {
        DbAccessLayerContainer _dalContainer;

        IAMSStrings _amsStrings;
        IVideoStore _videoStore;
        ProductParams _productParams;
        IPlatformApp _app;
        SiteParametersContext _store;
        INavigationManager _navigationManager;
        IReachability _reachability;
        /// <summary>
        /// Only passed on to DownloadFiles in Model_OnDone; DownloadAllVideos reads its own fresh
        /// list from the video store instead.
        /// </summary>
        IList<string> _localVideoFilenames;

        public DownloadVideoForPlaylistHelper(DbAccessLayerContainer dalContainer, IAMSStrings amsStrings, IVideoStore videoStore, ProductParams productParams, IPlatformApp app, SiteParametersContext store, INavigationManager navigationManager, IReachability reachability, IList<string> localVideoFilenames) {
            _dalContainer = dalContainer;
            _amsStrings = amsStrings;
            _videoStore = videoStore;
            _productParams = productParams;
            _app = app;
            _store = store;
            _navigationManager = navigationManager;
            _reachability = reachability;
            _localVideoFilenames = localVideoFilenames;
        }

        /// <summary>
        /// Set by DownloadAllVideos and read by the three download event handlers, which walk its
        /// Items to find the entry an event refers to.
        /// </summary>
        SelectableItemViewModel _model;

        /// <summary>
        /// Used only when fetching tokens fails, to report that result to the user.
        /// </summary>
        IFileViewer _fileViewer = Resolver.Resolve<IFileViewer>();


        public async Task DownloadAllVideos(IList<IPlaylistRow> rows) {

            using (var gaDataAccess = _dalContainer.OpenGADataAccess()) {

                // Keeps the first row for each filename, so repeated rows give one entry: three
                // rows for "a" and one for "b" give two entries.
                var uniqueByFilename = rows.GroupBy(x => x.Filename).ToDictionary(x => x.Key, x => x.First()).Values.ToList();
                var matchIds = rows.Select(x => x.MatchId).Distinct().ToList();
                var matchDictionary = gaDataAccess.GetMatchesByMatchIds(null, matchIds).ToDictionary(x => x.MatchId);

                // Clubs for every team in the loaded matches; these are needed to build the match
                // names used as group titles.
                var clubDictionary = gaDataAccess.GetClubsByClubIds(null, matchDictionary.Values.SelectMany(x=> x.GetTeamIds()).ToList()).ToDictionary(x => x.ClubId);

                var matchVideos = gaDataAccess.GetMatchVideos(null, matchIds);

                var videoRequestItems = FileHelper.GetVideoRequestItems(rows);

                // Starts empty, so without tokens every source lookup below finds nothing and no
                // video entries are added; the page still opens, showing only the group titles.
                MatchVideoHelper matchVideoInfo = new MatchVideoHelper(new List<VideoPeriodQualityAngle>());

                var authParams = AppFileHandler.GetAuthParams(_dalContainer.UserContext, _dalContainer.Preferences.GetStoredSiteUrl(), _dalContainer.Preferences.GetExternalAuthParams());
                var tokens = await DataAccess.Tokens.GetTokens(authParams);

                if (tokens.HasTokens) {
                    using (var client = DataAccess.ServiceHelper.GetClient()) {

                        // Tokens are set on this client before the source info request, and the
                        // client is disposed once that request returns.
                        DataAccess.Tokens.SetTokens(authParams.Data.SiteUrl, tokens, client);

                        matchVideoInfo = await DownloadTacticalVideoViewModel.GetMatchVideoInfo(_dalContainer.UserContext, _dalContainer.Preferences.GetStoredSiteUrl(), _productParams, _amsStrings, _dalContainer.Preferences.GetExternalAuthParams(), videoRequestItems, client);
                    }
                }
                else
                {
                    FileHelper.OpenFileResponse osr;

                    // A missing access token is reported as an unknown error; otherwise the reason
                    // is translated from the token's status. Execution then carries on and the
                    // page is still built.
                    if (tokens.AccessToken == null)
                        osr = new FileHelper.OpenFileResponse(FileHelper.OpenFileResult.UnknownError);
                    else
                        osr = new FileHelper.OpenFileResponse(FileHelper.OpenFileResult.AuthenticationError) { Reason = UpdatePasswordHelper.Translate(AMSApp.DataAccess.WebApiAssessmentEntryService.GetStatus(tokens.AccessToken)) };

                    await FileHelper.HandleOpenFileResult(_dalContainer, _fileViewer, _navigationManager.GetNavigation(), _navigationManager.GetDialog(), _amsStrings, osr, _app);
                }

                var localVideoFilenames = await _videoStore.GetLocalVideoFileNames();
                var data = new RangeObservableCollection<Grouping<string, ICheckableItem>>();

                var grouped = uniqueByFilename.GroupBy(x => x.MatchId).ToDictionary(x => x.Key, x => x.ToList());

                bool isCricket = MenuHelper.IsCricket(_productParams, _app);

                // Starts checked and sits alone in a first group whose title is a single space, so
                // it appears above every match section.
                var selectableItemAll = new SelectAllCheckableItem(_amsStrings.SelectAll, _amsStrings.Deselect + " " + _amsStrings.All)
                {
                    Checked = true
                };

                data.Add(new Grouping<string, ICheckableItem>(" ", new List<ICheckableItem>() { selectableItemAll }));

                // The downloading and queued names come without extensions and the paused names
                // with them; GetStatus strips the extension from every entry, so both forms
                // compare alike.
                var downloading = await _videoStore.GetFileNamesCurrentlyDownloadingWithoutExtension();

                var queued = await _videoStore.GetFileNamesInQueueWithoutExtension();

                var paused = await _videoStore.GetFileNamesWithDataWhichArePausedWithExtension();

                var matchVideosByMatch = matchVideos.GroupBy(x => x.MatchId).ToDictionary(x=> x.Key, x=> x.ToList());

                // Each match becomes one section of the page, holding one entry per unique
                // filename.
                foreach (var kvp in grouped) {

                    List<ICheckableItem> matches = new List<ICheckableItem>();
                    foreach (var set in kvp.Value) {

                        List<VideoPeriodQualityAngle> angles = new List<VideoPeriodQualityAngle>();

                        string filename = set.Filename;

                        string filenameWithExtension = string.Empty;

                        // Rows with an unknown match skip the match video lookup and keep their
                        // own filename as the label.
                        if (set.MatchId != FP.UnknownId) {

                            if (matchVideosByMatch.TryGetValue(set.MatchId, out var matchVideosForThisMatch)) {
                                // The row's angle is mapped through GetAngleIdForMatchVideo before
                                // comparing; among that angle's videos, the one whose VideoSeqNo
                                // equals the row's PeriodId is chosen.
                                var matchVideosForThisMatchByAngle = matchVideosForThisMatch.Where(z => z.Angle == FileHelper.GetAngleIdForMatchVideo(set.Angle)).ToList();

                                var theSingleMatchVideo = matchVideosForThisMatchByAngle.FirstOrDefault(z => z.VideoSeqNo == set.PeriodId);

                                if (theSingleMatchVideo != null) {

                                    filenameWithExtension = DownloadQueueViewModel.GetFileNameWithExtension(theSingleMatchVideo.Filename);


                                    // Counts how many of this angle's period videos share the
                                    // chosen file, which decides the label below.
                                    var filenameMatch = matchVideosForThisMatchByAngle.Where(z => z.Filename == theSingleMatchVideo.Filename).ToList();

                                    // If every period of the angle is in one file, the label is
                                    // the all-periods text plus the angle. If two of three periods
                                    // share a file, it becomes the plural period text, "1, 2",
                                    // then the angle. Otherwise it is the single period and angle
                                    // text. The description index is Angle - 1, computed under
                                    // checked so an overflow throws.
                                    if (filenameMatch.Count == matchVideosForThisMatchByAngle.Count) {
                                        filename = _productParams.AllPeriodsStringUL + " " +
                                            FileHelper.GetAngleDescriptionByIndex(checked(theSingleMatchVideo.Angle - 1));
                                    }
                                    else if (filenameMatch.Count > 1) {

                                        var periods = string.Join(", ", filenameMatch.Select(z => z.VideoSeqNo).ToArray());

                                        filename = _productParams.PeriodStringPluralUL + " " + periods + " " +
                                            FileHelper.GetAngleDescriptionByIndex(checked(theSingleMatchVideo.Angle - 1));
                                    }
                                    else
                                        filename = VideoListItem.GetPeriodAndAngleText(theSingleMatchVideo, _productParams.PeriodStringUL);
                                }
                            }

                            // Sources must match on match, period and mapped angle; the mapping is
                            // applied to both sides so different raw angle forms still compare
                            // equal.
                            angles = matchVideoInfo.GetItems().Where(z => z.MatchId == set.MatchId && z.PeriodId == set.PeriodId && FileHelper.GetAngleIdForMatchVideo(z.Angle) == FileHelper.GetAngleIdForMatchVideo(set.Angle)).ToList();
                        }


                        // When no match video was found, the row's own filename supplies the name
                        // with extension.
                        if (string.IsNullOrEmpty(filenameWithExtension) && !string.IsNullOrEmpty(set.Filename)) {
                            filenameWithExtension = DownloadQueueViewModel.GetFileNameWithExtension(set.Filename);
                        }

                        // Falls back to matching sources by exact filename, which is the only
                        // lookup left for rows of an unknown match.
                        if (angles.Count == 0)
                        {
                            angles = matchVideoInfo.GetItems().Where(q => q.FileName == set.Filename).ToList();
                        }

                        DownloadTacticalVideoViewModel.DownloadStatus status = GetStatus(localVideoFilenames, downloading, queued, paused, filenameWithExtension);

                        // Only videos not yet fetched, or paused, start checked; downloaded,
                        // downloading and queued ones start unchecked.
                        bool enabled = GetIsEnabled(status);


                        // Entries with no filename or no sources are dropped, so a section may end
                        // up empty.
                        if (!string.IsNullOrEmpty(filenameWithExtension) && angles.Count > 0) {

                            matches.Add(new VideoCheckableItem(filenameWithExtension, filename, angles, _amsStrings)
                            {
                                Checked = enabled,
                                DownloadStatus = status
                            });
                        }
                    }
                    // Matches that were not found in the database, including the unknown id, are
                    // all titled as other videos.
                    string title = string.Empty;
                    if (matchDictionary.TryGetValue(kvp.Key, out var theMatch)) {
                        title = VideoListItem.GetMatchNameWithDate(theMatch, isCricket, clubDictionary);
                    }
                    else {
                        title = _amsStrings.Other + " " + _amsStrings.Videos;
                    }

                    data.Add(new Grouping<string, ICheckableItem>(title, matches));
                }

                _model = new SelectableItemViewModel(data, _amsStrings.Select + " " + _amsStrings.Videos, _store, _amsStrings.SearchDotDotDot);

                _model.OKText = _amsStrings.Download;
                _model.OnDone += Model_OnDone;

                
                // Only checked video entries count, so the checked select-all entry alone does not
                // enable OK.
                _model.OKIsEnabled = _model.Items.SelectMany(x=>x).Where(x=> x is VideoCheckableItem && x.Checked).Count() > 0;

                // Each handler finds entries by comparing their Filename with the name carried by
                // the event, and recomputes whether OK is enabled.
                _videoStore.DownloadStatusUpdate += _videoStore_DownloadStatusUpdate;
                _videoStore.DownloadProgressChanged += _videoStore_DownloadProgressChanged;
                _videoStore.DownloadCompleted += _videoStore_DownloadCompleted;


                // Control returns once the page is pushed; the user's choice arrives later through
                // Model_OnDone.
                await _navigationManager.GetNavigation().PushAsync(_model, "SelectableItemPage");
            }

        }

        /// <summary>
        /// Marks every entry with the completed name as Downloaded; the loop does not stop at the
        /// first match.
        /// </summary>
        private void _videoStore_DownloadCompleted(object sender, string e) {
            foreach (var group in _model.Items) {
                foreach (var groupItem in group) {
                    if (groupItem is VideoCheckableItem item && item.Filename == e) {
                        item.DownloadStatus = DownloadTacticalVideoViewModel.DownloadStatus.Downloaded;
                        _model.OKIsEnabled = _model.Items.SelectMany(z => z).Where(z => z is VideoCheckableItem && z.Checked).Count() > 0;
                    }
                }
            }
        }

        /// <summary>
        /// Stores the latest progress message on each matching entry.
        /// </summary>
        private void _videoStore_DownloadProgressChanged(object sender, DownloadProgressMessage e) {
            foreach (var group in _model.Items) {
                foreach (var groupItem in group) {
                    if (groupItem is VideoCheckableItem item && item.Filename == e.Name) {
                        item.Progress = e;
                        _model.OKIsEnabled = _model.Items.SelectMany(z => z).Where(z => z is VideoCheckableItem && z.Checked).Count() > 0;
                    }
                }
            }
        }
        /// <summary>
        /// Copies the reported status onto each matching entry.
        /// </summary>
        private void _videoStore_DownloadStatusUpdate(object sender, DownloadStatusUpdate e) {
            foreach (var group in _model.Items) {
                foreach (var groupItem in group) {
                    if (groupItem is VideoCheckableItem item && item.Filename == e.FileName) {
                        item.DownloadStatus = e.Status;
                        _model.OKIsEnabled = _model.Items.SelectMany(z => z).Where(z => z is VideoCheckableItem && z.Checked).Count() > 0;
                    }
                }
            }
        }

        /// <summary>
        /// Compares names case-insensitively and without extensions, and picks the first list that
        /// holds the name: downloading, then queued, then paused, then local. So "clip.mp4", queued
        /// and also stored locally, gives Queued; a name found in no list gives NA.
        /// </summary>
        private static DownloadTacticalVideoViewModel.DownloadStatus GetStatus(IList<string> localVideoFilenames, IList<string> downloading, IList<string> queued, IList<string> paused, string filename)
        {
            string filenameWithoutExtension = Path.GetFileNameWithoutExtension(filename);
            DownloadTacticalVideoViewModel.DownloadStatus status = DownloadTacticalVideoViewModel.DownloadStatus.NA;

            if (downloading.Any(x => Path.GetFileNameWithoutExtension(x).Equals(filenameWithoutExtension, StringComparison.OrdinalIgnoreCase)))
                status = DownloadTacticalVideoViewModel.DownloadStatus.Downloading;
            else if (queued.Any(x => Path.GetFileNameWithoutExtension(x).Equals(filenameWithoutExtension, StringComparison.OrdinalIgnoreCase)))
                status = DownloadTacticalVideoViewModel.DownloadStatus.Queued;
            else if (paused.Any(x => Path.GetFileNameWithoutExtension(x).Equals(filenameWithoutExtension, StringComparison.OrdinalIgnoreCase)))
                status = DownloadTacticalVideoViewModel.DownloadStatus.Paused;
            else if (localVideoFilenames.Any(x => Path.GetFileNameWithoutExtension(x).Equals(filenameWithoutExtension, StringComparison.OrdinalIgnoreCase)))
                status = DownloadTacticalVideoViewModel.DownloadStatus.Downloaded;

            return status;
        }

        /// <summary>
        /// Decides the initial check state: true only for NA and Paused.
        /// </summary>
        public static bool GetIsEnabled(DownloadTacticalVideoViewModel.DownloadStatus status)
        {
            return (status == DownloadTacticalVideoViewModel.DownloadStatus.NA || status == DownloadTacticalVideoViewModel.DownloadStatus.Paused);
        }

        /// <summary>
        /// Runs as the page's done handler. It collects the checked video entries, offers only the
        /// quality levels their sources actually have, and downloads the chosen level.
        /// </summary>
        async void Model_OnDone(object sender, TypedEventArgs<IList<Grouping<string, ICheckableItem>>> e) {
            SelectableItemViewModel model = (SelectableItemViewModel)sender;

            List<VideoCheckableItem> items = e.Item.SelectMany(x => x).Where(x => x is VideoCheckableItem && x.Checked).Select(x => (VideoCheckableItem)x).ToList();

            // Gathers the quality levels of every source of every checked entry; duplicates do no
            // harm because they are only used in a Contains test.
            List<int> qualityLevelIds = items.SelectMany(x => x.Sources.Select(y => y.QualityLevelId)).ToList();

            using (var dal = _dalContainer.OpenDAL()) {

                var allQualityLevels = VideoQualityLevelOrm.FindAll(dal.Orm, null, null, null, -1);

                // If nothing is checked, or no level matches, the list is empty and the alert
                // below is shown instead.
                var choices = allQualityLevels.Where(x => qualityLevelIds.Contains(x.VideoQualityLevelId)).Select(x => x.Name).ToList();

                if (choices.Count > 0) {

                    var result = await model.NavigationManager.GetDialog().DisplayActionSheet(_amsStrings.Select + " " + _amsStrings.Quality, _amsStrings.Cancel, null, choices.ToArray());

                    // Cancel, or any text that names no level, yields null, and then nothing
                    // further happens and the page stays open.
                    var quality = allQualityLevels.FirstOrDefault(x => x.Name == result);

                    if (quality != null) {

                        // Each entry takes its source URL for the chosen level, and entries
                        // without one are dropped: three checked videos with one lacking that
                        // level give two downloads.
                        var list = items.Select(x => new DownloadItem() { FileName = x.Filename, Url = x.Sources.FirstOrDefault(z => z.QualityLevelId == quality.VideoQualityLevelId)?.Src ?? string.Empty }).Where(x => !string.IsNullOrEmpty(x.Url)).ToList();

                        await DownloadTacticalVideoViewModel.DownloadFiles(_reachability, _amsStrings, model.NavigationManager, _videoStore, list, _localVideoFilenames);


                        // Unchecked because the downloads are now handed to the store.
                        foreach (var item in items) {
                            item.Checked = false;
                        }

                        // The handlers are removed before the page is popped.
                        _videoStore.DownloadStatusUpdate -= new EventHandler<DownloadStatusUpdate>(_videoStore_DownloadStatusUpdate);
                        _videoStore.DownloadProgressChanged -= _videoStore_DownloadProgressChanged;
                        _videoStore.DownloadCompleted -= _videoStore_DownloadCompleted;

                        await model.NavigationManager.GetNavigation().PopAsync();
                    }
                }
                else {
                    // Reached when no checked source offers any known quality level.
                    await model.NavigationManager.GetDialog().DisplayAlert(_amsStrings.Error, "No options available", _amsStrings.OK);
                }
            }

        }
    }
}
