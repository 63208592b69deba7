/*
 * Builds the event filter groups for cricket deliveries and turns their ticks into a request for a
 * video playlist. The constructor fills the fixed groups from enums, the bowler style list and the
 * active cricket events in the game-analysis store. OnAppearing refills batters and bowlers from
 * the players of the matches chosen on the shared SelectMatchViewModel, first fetching missing
 * players from the server when a network is available. Apply reads the ticked values of every
 * group, plus the match, official, season, series, round and club choices of that match model,
 * into one TacticalVideoParams. OpenPlaylistBySelection sends it with fresh tokens and passes the
 * server's bytes to the playlist opener.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using AMSApp.DataAccess;
using AMSApp.Helpers;
using AMSApp.Helpers.GameAnalysis;
using DalneTor.GameAnalysis.Metadata;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Metadata;
using static AMSApp.Helpers.FileHelper;
using HttpClient = System.Net.Http.HttpClient;

namespace AMSApp.ViewModels
{
    /// <summary>
    /// The cricket event picker: batters, bowlers, how outs, runs, extras, bowling styles and
    /// hands, and the striker, bowler, fielder and injury events, within the matches ticked on the
    /// match tab (every listed match when none is ticked). Apply sends the selection to the
    /// analysis server and opens the playlist it returns. An empty group means no filter on it.
    /// </summary>
    public class SelectDeliveriesViewModel : INotifyPropertyChanged, ISupportNavigationManager
    {
        IAMSStrings _amsStrings = Resolver.Resolve<IAMSStrings>();
        ICommandFactory _commandFactory = Resolver.Resolve<ICommandFactory>();
        IReachability _reachability = Resolver.Resolve<IReachability>();
        IPlatformApp _platformApp = Resolver.Resolve<IPlatformApp>();
        IFileViewer _fileViewer = Resolver.Resolve<IFileViewer>();
        /// <summary>
        /// The signed-in context given by the caller. Its region picks the call type in Apply.
        /// </summary>
        UserContext _userContext;
        /// <summary>
        /// The match tab's model, shared with it. Its items and selected ids are read here and
        /// never written.
        /// </summary>
        SelectMatchViewModel _selectMatchViewModel;
        bool _isLoading;
        ICommand _applyCommand;

        /// <summary>
        /// A public field rather than a property, so it raises no change notice.
        /// </summary>
        public DbAccessLayerContainer DALContainer;

        public INavigationManager NavigationManager { get; set; }

        public SelectEventsGrouping Batters { get; set; }
        public SelectEventsGrouping Bowlers { get; set; }
        public SelectEventsGrouping HowOuts { get; set; }
        public SelectEventsGrouping Runs { get; set; }
        public SelectEventsGrouping Extras { get; set; }
        public SelectEventsGrouping BowlerStyles { get; set; }
        public SelectEventsGrouping BowlerHands { get; set; }
        public SelectEventsGrouping StrikerHands { get; set; }
        public SelectEventsGrouping StrikerEvents { get; set; }
        public SelectEventsGrouping BowlerEvents { get; set; }
        public SelectEventsGrouping FielderEvents { get; set; }
        public SelectEventsGrouping InjuryEvents { get; set; }

        public string Title => _amsStrings.Batting + "/" + _amsStrings.Bowling;

        public string ApplyText => _amsStrings.Apply;

        public bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                _isLoading = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Created on first read and reused. The command just awaits Apply.
        /// </summary>
        public ICommand ApplyCommand =>
            _applyCommand ?? (_applyCommand = _commandFactory.Create(async _ => { await Apply(); }));

        /// <summary>
        /// The fixed lists (how outs, runs, extras, styles, hands, events) are read here; batters
        /// and bowlers depend on the ticked matches and are read each time the page appears.
        /// </summary>
        public SelectDeliveriesViewModel(DbAccessLayerContainer dalContainer, UserContext userContext, SelectMatchViewModel model)
        {
            DALContainer = dalContainer;
            _userContext = userContext;
            _selectMatchViewModel = model;

            // Batters and bowlers start empty and are filled by OnAppearing.
            Batters = new SelectEventsGrouping(_amsStrings.Batters, new List<ICheckableItem>());
            Bowlers = new SelectEventsGrouping(_amsStrings.Bowlers, new List<ICheckableItem>());
            // Each enum group leaves out its Ignore value and its All value. An item's value is
            // the enum's integer, which Apply casts back.
            HowOuts = new SelectEventsGrouping(_amsStrings.HowOuts, GetEnumItems<CricketPlaylistSqlHowOutId>(x => x != CricketPlaylistSqlHowOutId.Ignore && x != CricketPlaylistSqlHowOutId.AllOuts));
            Runs = new SelectEventsGrouping(_amsStrings.Runs, GetEnumItems<CricketRunId>(x => x != CricketRunId.Ignore && x != CricketRunId.AllRuns));
            Extras = new SelectEventsGrouping(_amsStrings.Extras, GetEnumItems<CricketExtraId>(x => x != CricketExtraId.Ignore && x != CricketExtraId.AllExtras));
            // Each hand group gets its own item objects, so ticking a bowler hand does not tick
            // the same striker hand.
            BowlerHands = new SelectEventsGrouping(_amsStrings.BowlerHands, GetHandItems());
            StrikerHands = new SelectEventsGrouping(_amsStrings.StrikerHands, GetHandItems());
            // Styles come from SelectDeliveriesHelper, with the description as label and the style
            // id as value.
            BowlerStyles = new SelectEventsGrouping(_amsStrings.BowlerStyles,
                SelectDeliveriesHelper.GetBowlerStyleListItems().Select(x => (ICheckableItem)new IntCheckableItem(x.Description, x.BowlerStyleId)).ToList());

            // One game-analysis access serves all four event groups and is closed before the
            // constructor ends.
            using (var gaDataAccess = dalContainer.OpenGADataAccess())
            {
                StrikerEvents = new SelectEventsGrouping(_amsStrings.Striker, GetEventItems(gaDataAccess, EventCricketType.Striker));
                BowlerEvents = new SelectEventsGrouping(_amsStrings.Bowler, GetEventItems(gaDataAccess, EventCricketType.Bowler));
                FielderEvents = new SelectEventsGrouping(_amsStrings.Fielder, GetEventItems(gaDataAccess, EventCricketType.Fielder));
                InjuryEvents = new SelectEventsGrouping(_amsStrings.Injuries, GetEventItems(gaDataAccess, EventCricketType.Injury));
            }
        }

        /// <summary>
        /// Groups in the order the filter list shows them.
        /// </summary>
        public RangeObservableCollection<Grouping<string, ICheckableItem>> ToGroupings()
        {
            // A new collection is built on each call, but it holds the same grouping objects, so
            // ticks made through it are what Apply reads.
            return new RangeObservableCollection<Grouping<string, ICheckableItem>>
            {
                Batters, StrikerHands, StrikerEvents, HowOuts, Runs, Extras,
                Bowlers, BowlerHands, BowlerStyles, BowlerEvents, FielderEvents, InjuryEvents
            };
        }

        static List<ICheckableItem> GetEnumItems<T>(Func<T, bool> include) where T : struct, Enum
        {
            // Items come in Enum.GetValues order, labelled by SplitWords of the member name.
            // Convert.ToInt32 gives the underlying value, so the cast back in Apply gets the same
            // member.
            return Enum.GetValues(typeof(T)).Cast<T>().Where(include)
                .Select(x => (ICheckableItem)new IntCheckableItem(SplitWords(x.ToString()), Convert.ToInt32(x))).ToList();
        }

        static List<ICheckableItem> GetHandItems()
        {
            // Right is listed before left. The value is the Laterality integer.
            return new[] { Laterality.Right, Laterality.Left }
                .Select(x => (ICheckableItem)new IntCheckableItem(x.ToString(), (int)x)).ToList();
        }

        static List<ICheckableItem> GetEventItems(IGADataAccess gaDataAccess, EventCricketType eventType)
        {
            // Events are read in sort-order field order, and inactive ones are dropped. The value
            // is the event id.
            return gaDataAccess.GetEventCrickets(eventType, new[] { EventCricketFieldIndex.fldSortOrder })
                .Where(x => x.ActiveFlag)
                .Select(x => (ICheckableItem)new IntCheckableItem(x.Description, x.EventId)).ToList();
        }

        /// <summary>
        /// "CaughtAndBowled" becomes "Caught And Bowled"; digits start a word too ("Runs7Plus"
        /// becomes "Runs 7 Plus").
        /// </summary>
        static string SplitWords(string value)
        {
            var sb = new System.Text.StringBuilder();
            for (int i = 0; i < value.Length; i++)
            {
                var c = value[i];
                // Trace: for "Runs7Plus", '7' at index 4 follows 's', so a space goes before it,
                // and 'P' is upper case, so another goes before it. "Runs10" becomes "Runs 10"
                // because '0' follows a digit. Every upper-case letter starts a word, so "ABC"
                // becomes "A B C". The first character never gets a space, and an empty string
                // gives an empty string.
                if (i > 0 && (char.IsUpper(c) || (char.IsDigit(c) && !char.IsDigit(value[i - 1]))))
                    sb.Append(' ');
                sb.Append(c);
            }
            return sb.ToString();
        }

        IList<Match> GetMatches()
        {
            // Ticked matches are used first. With none ticked every listed match is used, and with
            // an empty match list the result is empty.
            var matches = _selectMatchViewModel.Items.Where(x => x.IsSelected).Select(x => x.Match).ToList();
            if (matches.Count == 0)
                matches = _selectMatchViewModel.Items.Select(x => x.Match).ToList();
            return matches;
        }

        /// <summary>
        /// Rebuilds batters and bowlers for the matches of the match tab, keeping the ticks of
        /// players still listed.
        /// </summary>
        public async Task OnAppearing()
        {
            var matches = GetMatches();
            // Work gets its own DAL and game-analysis access, and both are closed before the
            // players are read through a fresh game-analysis access.
            using (IAppDataAccess dal = DALContainer.OpenDAL())
            using (IGADataAccess gaDataAccess = DALContainer.OpenGADataAccess())
            {
                await Work(dal, gaDataAccess, matches, DALContainer, _reachability);
            }
            using (IGADataAccess gaDataAccess = DALContainer.OpenGADataAccess())
            {
                // The player rows of the chosen matches give the player ids. Distinct keeps a
                // player who played several of them only once.
                var matchPlayers = gaDataAccess.GetMatchPlayers(new[] { MatchPlayerFieldIndex.fldMatch, MatchPlayerFieldIndex.fldClub, MatchPlayerFieldIndex.fldPlayer },
                    matches.Select(x => x.MatchId).ToList());
                // Players are sorted and labelled by "Surname, OtherNames", with the player id as
                // value.
                var players = gaDataAccess.GetPlayers(null, matchPlayers.Select(x => x.PlayerId).Distinct().ToList())
                    .OrderBy(x => $"{x.Surname}, {x.OtherNames}")
                    .Select(x => (ICheckableItem)new IntCheckableItem($"{x.Surname}, {x.OtherNames}", x.PlayerId)).ToList();
                // UpdateItems is keyed on the player id and given UpdateItem, which carries the
                // old tick onto the new item.
                IListExtensions.UpdateItems(players, Batters, x => ((IntCheckableItem)x).Value, UpdateItem);
                // Bowlers get new item objects for the same players, so a batter tick and a bowler
                // tick stay separate even for one player.
                var bowlers = players.Select(x => (ICheckableItem)new IntCheckableItem(x.Text, ((IntCheckableItem)x).Value)).ToList();
                IListExtensions.UpdateItems(bowlers, Bowlers, x => ((IntCheckableItem)x).Value, UpdateItem);
            }
        }

        static void UpdateItem(ICheckableItem oldItem, ICheckableItem newItem)
        {
            // Only the tick is copied. The text comes from the new item.
            newItem.Checked = oldItem.Checked;
        }

        /// <summary>
        /// Fetches from the server the players of the matches that have none in the local store,
        /// so the player lists can be built from it.
        /// </summary>
        public static async Task Work(IAppDataAccess dal, IGADataAccess gaDataAccess, IList<Match> matches, DbAccessLayerContainer dalContainer, IReachability reachability)
        {
            // An empty id list returns at once, without touching the store or the network.
            var matchIds = matches.Select(x => x.MatchId).Distinct().ToList();
            if (matchIds.Count == 0)
                return;
            // Match ids that already have at least one player row stored.
            var foundMatchPlayerMatchIds = new HashSet<int>(gaDataAccess.GetMatchPlayers(new[] { MatchPlayerFieldIndex.fldMatch }, matchIds).Select(x => x.MatchId));
            // The server is asked only when some match has no stored players and a network is
            // available. Offline, the lists are built from what is already stored. The ids already
            // found are passed on, with null for the three other arguments.
            if (!matchIds.All(foundMatchPlayerMatchIds.Contains) && reachability.IsNetworkAvailable)
            {
                await GetDataOnDemandHelper.GetDataOnDemand(dal, gaDataAccess, dalContainer, matchIds, reachability, null, null, null, foundMatchPlayerMatchIds);
            }
        }

        static int[] Checked(SelectEventsGrouping grouping)
        {
            // Every item built in this class is an IntCheckableItem, so the cast holds for these
            // groups. When nothing is ticked the result is an empty array.
            return grouping.Where(x => x.Checked).Select(x => ((IntCheckableItem)x).Value).ToArray();
        }

        /// <summary>
        /// Sends the selection for the ticked matches and opens the playlist. Without a network
        /// only an alert is shown.
        /// </summary>
        public async Task Apply()
        {
            // Offline, an alert is shown and IsLoading is never set.
            if (!_reachability.IsNetworkAvailable)
            {
                await NavigationManager.GetDialog().DisplayAlert(_amsStrings.NoNetworkConnection,
                    _amsStrings.PleaseMakeSureYoureConnectedToAWiFiOrMobileNetwork, _amsStrings.OK);
                return;
            }

            IsLoading = true;
            string callType;
            int levelMask;
            using (IAppDataAccess dal = DALContainer.OpenDAL())
            {
                // The call type comes from the region cache for the user's region.
                RegionManager.GetCache(dal.Orm).FindGameAnalysisCallType(_userContext.Region, out callType, out levelMask, false);
            }
            // Each group's ticked integers are cast back to the enum type they were built from.
            // The match tab's official, season, series, round and club selections go in unchanged,
            // and AuditType travels on to the playlist opener.
            var qd = new TacticalVideoParams
            {
                MatchIds = _selectMatchViewModel.Items.Where(x => x.IsSelected).Select(x => x.Match.MatchId).ToArray(),
                CallType = callType,
                BatterIds = Checked(Batters),
                BowlerIds = Checked(Bowlers),
                HowOutCodes = Checked(HowOuts).Select(x => (CricketPlaylistSqlHowOutId)x).ToArray(),
                Runs = Checked(Runs).Select(x => (CricketRunId)x).ToArray(),
                Extras = Checked(Extras).Select(x => (CricketExtraId)x).ToArray(),
                BowlerStyleIds = Checked(BowlerStyles),
                BowlerHandIds = Checked(BowlerHands).Select(x => (Laterality)x).ToArray(),
                StrikerHandIds = Checked(StrikerHands).Select(x => (Laterality)x).ToArray(),
                StrikerEvents = Checked(StrikerEvents),
                BowlerEvents = Checked(BowlerEvents),
                FielderEvents = Checked(FielderEvents),
                InjuryEvents = Checked(InjuryEvents),
                Officials = _selectMatchViewModel.SelectedOfficialIds.ToArray(),
                Seasons = _selectMatchViewModel.SelectedSeasonsIds,
                Series = _selectMatchViewModel.SelectedSeriesIds,
                Rounds = _selectMatchViewModel.SelectedRoundIds,
                ClubsMatchFilter = _selectMatchViewModel.SelectedClubIds,
                AuditType = AuditType.SelectEvents
            };
            await OpenPlaylistBySelection(DALContainer, qd, NavigationManager, _reachability, _fileViewer, _amsStrings, _platformApp);
            // Errors inside OpenPlaylistBySelection are shown there instead of being thrown, so
            // the loading flag is cleared after a failure too.
            IsLoading = false;
        }

        /// <summary>
        /// Asks the analysis server for the clips of the selection and opens them as a playlist.
        /// Every outcome, including no tokens and an empty playlist, goes through the app's own
        /// open-file handling, which shows the message for it.
        /// </summary>
        public static async Task OpenPlaylistBySelection(DbAccessLayerContainer dalContainer, TacticalVideoParams qd, INavigationManager navigationManager,
            IReachability reachability, IFileViewer fileViewer, IAMSStrings amsStrings, IPlatformApp platformApp)
        {
            var userContext = dalContainer.UserContext;
            string siteUrl = dalContainer.Preferences.GetStoredSiteUrl();
            try
            {
                OpenFileResponse fileResult = null;
                // Auth params are built from the user context, the stored site URL and the
                // external auth settings. They serve both the token request and the playlist call.
                BearerAuthTokenManager.GetRoleMembershipTokenParameters authParams = AppFileHandler.GetAuthParams(userContext, siteUrl, dalContainer.Preferences.GetExternalAuthParams());
                Tokens t = await Tokens.GetTokens(authParams);
                // There are three outcomes. With tokens, the playlist is requested and opened.
                // With no access token at all, the result is an unknown error. With an access
                // token but HasTokens false, it is an authentication error whose reason is the
                // translated status of that token.
                if (t.HasTokens)
                {
                    using (HttpClient client = ServiceHelper.GetClient())
                    {
                        // Tokens are put on the client for the stored site before the request is
                        // sent.
                        Tokens.SetTokens(authParams.Data.SiteUrl, t, client);
                        byte[] response = await GameAnalysisServiceClient.GetPlaylistBySelection(authParams, client, qd);
                        // The DAL and game-analysis access are opened only after the server has
                        // answered. They are closed once the playlist is open, before the client
                        // is disposed.
                        using (IAppDataAccess dal = dalContainer.OpenDAL())
                        using (IGADataAccess gaDataAccess = dalContainer.OpenGADataAccess())
                        {
                            var productParams = AppProductParams.GetProductParams(dal, userContext.Region);
                            // The bytes are opened as a playlist named "Playlist", passing whether
                            // a network is still available and the request's audit type.
                            fileResult = await FileHelper.OpenPlaylist(dal, gaDataAccess, userContext, siteUrl, productParams, response, "Playlist", reachability.IsNetworkAvailable,
                                qd.AuditType, dalContainer.Preferences.GetExternalAuthParams(), userContext.GetStore(), platformApp);
                        }
                    }
                }
                else if (t.AccessToken == null)
                    fileResult = new OpenFileResponse(OpenFileResult.UnknownError);
                else
                    fileResult = new OpenFileResponse(OpenFileResult.AuthenticationError)
                        { Reason = UpdatePasswordHelper.Translate(WebApiAssessmentEntryService.GetStatus(t.AccessToken)) };
                // Runs for every outcome, so a success and both error results reach the user
                // through the same handling.
                await FileHelper.HandleOpenFileResult(dalContainer, fileViewer, navigationManager.GetNavigation(), navigationManager.GetDialog(), amsStrings, fileResult, platformApp);
            }
            catch (Exception e)
            {
                // Any exception from the tokens, the request, the opening or the handling is shown
                // as an alert with its message and is not rethrown.
                await navigationManager.GetDialog().DisplayAlert(amsStrings.Error, e.Message, amsStrings.OK);
            }
        }

        void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
