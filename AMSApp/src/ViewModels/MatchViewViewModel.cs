/*
 * Evaluates the site's match view template on one match's events in the local analysis store, and
 * offers the events behind each figure as a video playlist. OnAppearing runs Load on a worker
 * thread. Load reads the match, the product parameters, the call type and the template and sets
 * Title. It then either fills MatchViewData and marks the view loaded, or leaves an error message.
 * SelectedCommand builds playlist rows from the events behind a tapped figure and pushes the video
 * viewer in playlist mode.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using AMSApp.Helpers;
using AMSApp.Helpers.GameAnalysis;
using DalneTor.GameAnalysis;
using DalneTor.GameAnalysis.EventRef;
using DalneTor.GameAnalysis.Metadata;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Metadata;

namespace AMSApp.ViewModels
{
    /// <summary>
    /// The match view of one match: the site's match view template evaluated on the match's
    /// events in the local store (summary and detail figures per team). Tapping a figure plays the
    /// events behind it in the video viewer.
    /// </summary>
    public class MatchViewViewModel : INotifyPropertyChanged, ISupportNavigationManager, ISupportAppearing
    {
        ICommandFactory _commandFactory = Resolver.Resolve<ICommandFactory>();
        IAMSStrings _amsStrings = Resolver.Resolve<IAMSStrings>();
        readonly int _matchId;
        MatchViewData _matchViewData;
        string _errorMessage = string.Empty;
        string _title = string.Empty;
        bool _isLoading;
        /// <summary>
        /// IsLoaded becomes true only after a successful evaluation, so a page that showed an error
        /// tries again on its next appearance.
        /// </summary>
        bool _isLoaded;
        ICommand _selectedCommand;

        public MatchViewViewModel(DbAccessLayerContainer dalContainer, int matchId)
        {
            DALContainer = dalContainer;
            _matchId = matchId;
        }

        public INavigationManager NavigationManager { get; set; }

        public DbAccessLayerContainer DALContainer { get; set; }

        public string Title
        {
            get { return _title; }
            set
            {
                _title = value;
                OnPropertyChanged();
            }
        }

        public MatchViewData MatchViewData
        {
            get { return _matchViewData; }
            set
            {
                _matchViewData = value;
                OnPropertyChanged();
            }
        }

        public string ErrorMessage
        {
            get { return _errorMessage; }
            set
            {
                _errorMessage = value;
                OnPropertyChanged();
            }
        }

        public bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                _isLoading = value;
                OnPropertyChanged();
            }
        }

        public bool IsLoaded
        {
            get { return _isLoaded; }
            set
            {
                _isLoaded = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Opens the events behind a figure as a playlist; a figure with no events shows the
        /// app's message for an empty playlist.
        /// </summary>
        public ICommand SelectedCommand => _selectedCommand ?? (_selectedCommand = _commandFactory.Create(async (object o) =>
        {
            var linkParams = o as MatchViewLinkParams;
            if (linkParams == null)
                return;
            // A null event list and an empty one are treated alike.
            if (linkParams.Trxs == null || linkParams.Trxs.Length == 0)
            {
                await NavigationManager.GetDialog().DisplayAlert(_amsStrings.Playlist, _amsStrings.NoPlaylistRowsFound, _amsStrings.OK);
                return;
            }
            IList<IPlaylistRow> rows;
            using (var dal = DALContainer.OpenDAL())
            using (var gaDataAccess = DALContainer.OpenGADataAccess())
            {
                var productParams = AppProductParams.GetProductParams(dal, DALContainer.UserContext.Region);
                // Stat types are keyed by code, and the first one is kept where codes repeat, so
                // ToDictionary meets no duplicate keys.
                var statTypes = StatTypeOrm.FindAll(gaDataAccess.Orm).GroupBy(x => x.Code).ToDictionary(x => x.Key, x => x.First());
                // Holds only the linked match's videos, grouped by match id. The dictionary is
                // empty when the match has no video records.
                var matchVideos = gaDataAccess.GetMatchVideos(null, new[] { linkParams.MatchId }).GroupBy(x => x.MatchId).ToDictionary(x => x.Key, x => x.ToList());
                // Rows are ordered by period and then by time within the period. Each row is
                // marked as having video only when the match has video records.
                rows = linkParams.Trxs.OrderBy(x => x.PeriodId).ThenBy(x => x.Millisecs)
                    .Select(x => (IPlaylistRow)AppPlaylistRow.Create(MatchViewData.GetPlaylistRow(x, statTypes, matchVideos, productParams.PeriodChar), matchVideos.ContainsKey(linkParams.MatchId)))
                    .ToList();
            }
            var parameters = new GameAnalysisVideoViewerViewModelParams
            {
                DALContainer = DALContainer,
                Mode = GameAnalysisVideoViewerViewModel.VideoPlayerMode.Playlist,
                Title = Title,
                ShowPlaylist = true,
                PlaylistRows = rows,
                EntityIds = new List<int> { linkParams.MatchId },
                LocalVideoFilenames = await GameAnalysisVideoViewerViewModelParams.GetLocalVideoFilenames()
            };
            // A new viewer is pushed on each tap.
            await NavigationManager.GetNavigation().PushAsync(new GameAnalysisVideoViewerViewModel(parameters));
        }, (object o) => o is MatchViewLinkParams));

        /// <summary>
        /// Evaluates the site's template on the match once the page appears. A site with no
        /// template, an unknown match, or a match with no events shows a message instead.
        /// </summary>
        public async Task OnAppearing()
        {
            // Once a view has been evaluated, appearing again returns without showing the loading
            // state.
            if (IsLoaded)
                return;
            IsLoading = true;
            // The evaluation runs on a worker thread, and the property changes Load makes are
            // raised from that thread.
            await Task.Run(() => Load());
            IsLoading = false;
        }

        void Load()
        {
            var userContext = DALContainer.UserContext;
            using (var dal = DALContainer.OpenDAL())
            using (var gaDataAccess = DALContainer.OpenGADataAccess())
            {
                var store = userContext.GetStore();
                var productParams = AppProductParams.GetProductParams(dal, userContext.Region);
                // The call type and level feed the event reference cache built below.
                RegionManager.GetCache(dal.Orm).FindGameAnalysisCallType(userContext.Region, out string callType, out int callLevel, true);
                var match = gaDataAccess.GetMatchesByMatchIds(null, new[] { _matchId }).FirstOrDefault();
                // The checks run in order: unknown match, then missing template, then no events.
                // The first one that fails sets its message and returns without setting
                // MatchViewData, and the title is already set when a later check fails.
                if (match == null)
                {
                    ErrorMessage = _amsStrings.Match + " " + _amsStrings.NotFound;
                    return;
                }
                var isCricket = MenuHelper.IsCricket(productParams, Resolver.Resolve<IPlatformApp>());
                // The title comes from the match description, built with the club names read for
                // this one match, and is indexed by _matchId.
                Title = CommonAMSData.LoadMatchIdToDescriptionAMS(new[] { match }, isCricket, CommonAMSData.LoadClubIdToName(gaDataAccess, new[] { match }))[_matchId];
                // The cache is built from the product number, the call type and level, and the
                // site's event reference XML, and is passed in when the template is read.
                var cellCache = new EventRefLevelCache(productParams.ProductNumber, callType, (CallLevel)callLevel, gaDataAccess, store.EventRefXML);
                var matchViewXml = MatchViewData.LoadMatchViewXml(gaDataAccess, productParams, store.MatchViewTemplate, callType, cellCache);
                if (matchViewXml == null)
                {
                    ErrorMessage = _amsStrings.View + " " + _amsStrings.NotFound;
                    return;
                }
                // Only whether the match has any events is checked here.
                if (gaDataAccess.GetTrxs(null, new[] { _matchId }).Length == 0)
                {
                    ErrorMessage = _amsStrings.NoPlaylistRowsFound;
                    return;
                }
                MatchViewData = MatchViewData.GetMatchViewDetailsByMatch(gaDataAccess, matchViewXml, match, productParams, false, true);
                // Success clears any error message left by an earlier appearance.
                ErrorMessage = string.Empty;
                IsLoaded = true;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
