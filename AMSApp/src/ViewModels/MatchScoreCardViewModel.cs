/*
 * Shows a cricket match's score card, fetched from the analysis server, with one innings per page.
 * The constructor only reads the match description from the local store to use as the title. The
 * innings are fetched on first appearance through Load, which gets tokens for the stored site,
 * calls the scoreboard service, and fills LinesByInnings with the first innings selected.
 * SelectedCommand turns a tapped link into TacticalVideoParams and hands them to
 * SelectDeliveriesViewModel to open the playlist. IsBusy is set around the network work on both
 * paths.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using AMSApp.DataAccess;
using AMSApp.Helpers;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Metadata;
using HttpClient = System.Net.Http.HttpClient;

namespace AMSApp.ViewModels
{
    /// <summary>
    /// The score card of one cricket match, one page per innings, read from the analysis server.
    /// Tapping a figure opens the deliveries behind it as a playlist.
    /// </summary>
    public class MatchScoreCardViewModel : INotifyPropertyChanged, ISupportNavigationManager, ISupportAppearing
    {
        ICommandFactory _commandFactory = Resolver.Resolve<ICommandFactory>();
        IReachability _reachability = Resolver.Resolve<IReachability>();
        IPlatformApp _platformApp = Resolver.Resolve<IPlatformApp>();
        IFileViewer _fileViewer = Resolver.Resolve<IFileViewer>();
        IAMSStrings _amsStrings = Resolver.Resolve<IAMSStrings>();
        DbAccessLayerContainer _dalContainer;
        /// <summary>
        /// Used as the match for any link whose own match id is 0.
        /// </summary>
        readonly int _matchId;
        ObservableCollection<ScoreboardInnings> _linesByInnings = new ObservableCollection<ScoreboardInnings>();
        ScoreboardInnings _selectedItem;
        bool _isBusy;
        /// <summary>
        /// This is set before loading starts, so a later appearance does not load again, even when
        /// the first load showed an error.
        /// </summary>
        bool _isLoaded;
        string _title;
        ICommand _selectedCommand;

        public MatchScoreCardViewModel(DbAccessLayerContainer dalContainer, int matchId)
        {
            _dalContainer = dalContainer;
            _matchId = matchId;
            // Both data accesses are opened to learn the sport from the product parameters and to
            // read the match description. A match with no description falls back to the generic
            // Match text.
            using (var gaDataAccess = dalContainer.OpenGADataAccess())
            using (var dal = dalContainer.OpenDAL())
            {
                var productParams = AppProductParams.GetProductParams(dal, dalContainer.UserContext.Region);
                var isCricket = MenuHelper.IsCricket(productParams, _platformApp);
                var descriptions = CommonAMSData.LoadMatchIdToDescriptionAMS(gaDataAccess, new[] { matchId }, isCricket);
                _title = descriptions.TryGetValue(matchId, out string description) ? description : _amsStrings.Match;
            }
        }

        public INavigationManager NavigationManager { get; set; }

        public DbAccessLayerContainer DALContainer
        {
            get { return _dalContainer; }
            set
            {
                // Each of these setters raises a change on every set, even when the value is the
                // same.
                _dalContainer = value;
                OnPropertyChanged();
            }
        }

        public string Title
        {
            get { return _title; }
            set
            {
                _title = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<ScoreboardInnings> LinesByInnings
        {
            get { return _linesByInnings; }
            set
            {
                _linesByInnings = value;
                OnPropertyChanged();
            }
        }

        public ScoreboardInnings SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                _selectedItem = value;
                OnPropertyChanged();
            }
        }

        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                _isBusy = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// A scoreboard line link opens the deliveries of that batter, bowler and innings (with
        /// the how out, runs and extras it stands for); a player link opens that player's
        /// deliveries as batter in the match.
        /// </summary>
        public ICommand SelectedCommand
        {
            get
            {
                return _selectedCommand ?? (_selectedCommand = _commandFactory.Create(async (object o) =>
                {
                    var linkParams = o as MatchScoreCardLinkParams;
                    // Anything other than link parameters is ignored; the can-execute check below
                    // also disables the command for other values.
                    if (linkParams == null)
                        return;
                    // The network is checked before anything is opened, and the user gets the
                    // no-connection message instead.
                    if (!_reachability.IsNetworkAvailable)
                    {
                        await NavigationManager.GetDialog().DisplayAlert(_amsStrings.NoNetworkConnection, _amsStrings.PleaseMakeSureYoureConnectedToAWiFiOrMobileNetwork, _amsStrings.OK);
                        return;
                    }
                    // IsBusy is shown while the playlist is being opened.
                    IsBusy = true;
                    await SelectDeliveriesViewModel.OpenPlaylistBySelection(DALContainer, GetTacticalVideoParams(linkParams), NavigationManager, _reachability, _fileViewer, _amsStrings, _platformApp);
                    IsBusy = false;
                }, (object o) => o is MatchScoreCardLinkParams));
            }
        }

        TacticalVideoParams GetTacticalVideoParams(MatchScoreCardLinkParams linkParams)
        {
            string callType;
            int levelMask;
            using (var dal = DALContainer.OpenDAL())
            {
                // The region's call type is looked up here and goes into the query.
                RegionManager.GetCache(dal.Orm).FindGameAnalysisCallType(DALContainer.UserContext.Region, out callType, out levelMask, false);
            }
            var qd = new TacticalVideoParams
            {
                CallType = callType,
                MatchIds = new[] { linkParams.MatchId != 0 ? linkParams.MatchId : _matchId },
                AuditType = AuditType.SelectEvents
            };
            // A player link narrows only on the player as batter, along with the match, call type
            // and audit type.
            if (linkParams.LinkParamsType == MatchScoreCardLinkParamsType.PlayerLinkParams)
            {
                qd.BatterIds = new[] { linkParams.PlayerId };
            }
            else
            {
                // Each id of 0 becomes an empty array, so that field does not narrow the query.
                // Example: BowlerId 0 and StrikerId 12 give BowlerIds [] and BatterIds [12].
                qd.TeamBattingIds = ToArray(linkParams.TeamBattingId);
                qd.TeamBowlingIds = ToArray(linkParams.TeamBowlingId);
                qd.InningIds = ToArray(linkParams.InningId);
                qd.BatterIds = ToArray(linkParams.StrikerId);
                qd.BatterOutIds = ToArray(linkParams.BatterOutId);
                qd.BowlerIds = ToArray(linkParams.BowlerId);
                // HowOut Ignore also maps to an empty array; any other value narrows the query to
                // that one code.
                qd.HowOutCodes = linkParams.HowOut == DalneTor.GameAnalysis.Metadata.CricketPlaylistSqlHowOutId.Ignore ? new DalneTor.GameAnalysis.Metadata.CricketPlaylistSqlHowOutId[0] : new[] { linkParams.HowOut };
                // The runs and extras arrays are passed through as given.
                qd.Runs = linkParams.RunValues;
                qd.Extras = linkParams.ExtrasValues;
            }
            return qd;
        }

        /// <summary>
        /// An id of 0 in a link means the link does not narrow on it.
        /// </summary>
        static int[] ToArray(int id)
        {
            return id != 0 ? new[] { id } : new int[0];
        }

        /// <summary>
        /// Reads the score card the first time the page appears. Without a network, or when the
        /// server has none, the app's message is shown and the page stays empty.
        /// </summary>
        public async Task OnAppearing()
        {
            // The flag makes the load run only once per view model.
            if (_isLoaded)
                return;
            _isLoaded = true;
            await Load();
        }

        public async Task Load()
        {
            // This check comes before IsBusy is set, so the no-network path never shows the busy
            // state.
            if (!_reachability.IsNetworkAvailable)
            {
                await NavigationManager.GetDialog().DisplayAlert(_amsStrings.NoNetworkConnection, _amsStrings.PleaseMakeSureYoureConnectedToAWiFiOrMobileNetwork, _amsStrings.OK);
                return;
            }
            IsBusy = true;
            try
            {
                var siteUrl = DALContainer.Preferences.GetStoredSiteUrl();
                var authParams = AppFileHandler.GetAuthParams(DALContainer.UserContext, siteUrl, DALContainer.Preferences.GetExternalAuthParams());
                // Tokens are requested with the auth params built from the stored site URL and any
                // external auth parameters.
                var tokens = await Tokens.GetTokens(authParams);
                List<ScoreboardInnings> innings = null;
                if (tokens.HasTokens)
                {
                    // The tokens are set on a new client, which is disposed after the scoreboard
                    // call.
                    using (HttpClient client = ServiceHelper.GetClient())
                    {
                        Tokens.SetTokens(authParams.Data.SiteUrl, tokens, client);
                        innings = await GameAnalysisServiceClient.GetScoreboardLines(authParams, client, _matchId);
                    }
                }
                else if (tokens.AccessToken != null)
                {
                    await SyncHelper.HandleAuthenticationFailed(UpdatePasswordHelper.Translate(WebApiAssessmentEntryService.GetStatus(tokens.AccessToken)), _amsStrings, NavigationManager.GetDialog(), NavigationManager.GetNavigation(), DALContainer, _platformApp);
                }

                // Null covers both the paths without tokens and a server reply with nothing; an
                // empty list is handled the same way.
                if (innings == null || innings.Count == 0)
                {
                    await NavigationManager.GetDialog().DisplayAlert(_amsStrings.Error, _amsStrings.NoItemsFound, _amsStrings.OK);
                }
                else
                {
                    // The collection is replaced rather than filled, so one LinesByInnings change
                    // is raised, and the first innings becomes the page shown.
                    LinesByInnings = new ObservableCollection<ScoreboardInnings>(innings);
                    SelectedItem = LinesByInnings.FirstOrDefault();
                }
            }
            catch (Exception e)
            {
                // Any exception raised while fetching shows its message instead of the score card.
                await NavigationManager.GetDialog().DisplayAlert(_amsStrings.Error, e.Message, _amsStrings.OK);
            }
            // Cleared after both the success path and the caught-error path.
            IsBusy = false;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
