/*
 * Backs a filter screen for building a video playlist. It holds checkable groups of source levels,
 * source events, teams, players, officials, possessions, phases, periods, five-minute periods and
 * zones, and sends the checked values to the game-analysis service. Each group pairs with an All
 * flag: the flag's setter unchecks every item, and the group's item handler, through Work, turns
 * the flag off when an item is checked and back on when none are. The constructor builds the fixed
 * groups, OnAppearing loads teams, players and officials for the chosen matches, and Apply turns
 * the selection into a playlist request.
 */
using DalneTor.Core;
using DalneTor.GameAnalysis.Metadata;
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
using AMSApp.Helpers.Checkable;
using AMSApp.Helpers.GameAnalysis;
using static AMSApp.Helpers.FileHelper;
using DalneTor.GameAnalysis;
using DalneTor.GameAnalysis.EventRef;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Xamarin.Core;
using HttpClient = System.Net.Http.HttpClient;
using System.IO;
using System.Xml;

namespace AMSApp.ViewModels
{
    public class PlayersEventsViewModel : INotifyPropertyChanged, ISupportNavigationManager, IDisposable
    {
        /// <summary>
        /// Event reference stat levels keyed by Id, filled once in the constructor. Only the first
        /// entry for each Id is kept, and Id 98 is skipped. GetSourceEvents reads it to build the
        /// source events for the selected level.
        /// </summary>
        Dictionary<int, EventRefStatLevel> _eventRefLevels;
        /// <summary>
        /// Each All flag is true while its group has no checked item. The property setter enforces
        /// this from the flag's side, and the group's PropertyChanged handler enforces it from the
        /// items' side by writing the field directly.
        /// </summary>
        bool _allClubs;
        bool _allPlayers;
        bool _allOfficials;
        bool _allPossessions;
        bool _allPhases;
        bool _allPeriods5min;
        bool _allPeriods;
        bool _allZones;
        bool _allSourceEvents;
        IAMSStrings _amsStrings;
        ICommandFactory _commandFactory;
        bool _isLoading;
        ICommand _changeStateAllClubsCommand;
        ICommand _changeStateAllPlayersCommand;
        ICommand _changeStateAllOfficialsCommand;
        ICommand _changeStateAllSourceEventsCommand;
        ICommand _changeStateAllPeriodsCommand;
        ICommand _changeStateAllPeriods5minCommand;
        ICommand _changeStateAllPossessionsCommand;
        ICommand _changeStateAllPhasesCommand;
        ICommand _changeStateAllZonesCommand;
        ICommand _applyCommand;
        ICommand _openZonePickerCommand;
        public DbAccessLayerContainer DALContainer;
        UserContext _userContext;
        /// <summary>
        /// Stat types read once in the constructor. GetSourceEvents offers them as source events
        /// when the selected level is 99.
        /// </summary>
        IList<StatType> _statTypes;
        IReachability _reachability;
        IPlatformApp _platformApp;
        IFileViewer _fileViewer;
        SelectMatchViewModel _selectMatchViewModel;
        ProductParams _productParams;
        /// <summary>
        /// Site parameters for the user's region and role. They supply the event reference XML and
        /// the switches that decide whether the player, possession and phase groups are shown.
        /// </summary>
        SiteParametersContext _store;

        public INavigationManager NavigationManager { get; set; }

        public SelectEventsGrouping SourceLevels { get; set; }
        public SelectEventsGrouping SourceEvents { get; set; }
        public SelectEventsGrouping Clubs { get; set; }
        public SelectEventsGrouping Players { get; set; }
        public SelectEventsGrouping Officials { get; set; }
        public SelectEventsGrouping Possessions { get; set; }
        public SelectEventsGrouping Phases { get; set; }
        public SelectEventsGrouping Periods5min { get; set; }
        public SelectEventsGrouping Periods { get; set; }
        public SelectEventsGrouping Zones { get; set; }

        public string Title => _amsStrings.Players + "/" + _amsStrings.Events;

        /// <summary>
        /// The source level group is only worth showing when there is a choice. With one level or
        /// none, ToGroupings leaves it out.
        /// </summary>
        public bool HasMultipleSourceLevels => SourceLevels.Count > 1;

        /// <summary>
        /// Builds the ordered list of groups for the view. Source level, players, officials,
        /// possessions and phases appear only when their condition holds. Source events, teams,
        /// periods, five-minute periods and zones are always present.
        /// </summary>
        public RangeObservableCollection<Grouping<string, ICheckableItem>> ToGroupings()
        {
            RangeObservableCollection<Grouping<string, ICheckableItem>> ret =
                new RangeObservableCollection<Grouping<string, ICheckableItem>>();
            if (HasMultipleSourceLevels) ret.Add(SourceLevels);
            ret.Add(SourceEvents);
            ret.Add(Clubs);
            if (_store.PlayersEventsSupportsPlayerSelection) ret.Add(Players);
            if (PlayersEventsSupportsOfficialsSelection) ret.Add(Officials);
            if (_store.PlayersEventsSupportsPossessionsSelection) ret.Add(Possessions);
            if (_store.PlayersEventsSupportsPhasesSelection) ret.Add(Phases);
            ret.Add(Periods);
            ret.Add(Periods5min);
            ret.Add(Zones);
            return ret;
        }

        public bool PlayersEventsSupportsPlayerSelection => _store.PlayersEventsSupportsPlayerSelection;

        public bool PlayersEventsSupportsPhasesSelection => _store.PlayersEventsSupportsPhasesSelection;

        public bool PlayersEventsSupportsPossessionsSelection => _store.PlayersEventsSupportsPossessionsSelection;

        /// <summary>
        /// Unlike the other Supports flags, this one is not read from the store. It is a settable
        /// property that starts as true.
        /// </summary>
        public bool PlayersEventsSupportsOfficialsSelection { get; set; } = true;

        /// <summary>
        /// Turning the flag on unchecks every source event, and turning it off checks them all. The
        /// item handler is detached around each change so that Work does not react to these writes
        /// and flip the flag back mid-loop. The same pattern repeats for every All property below.
        /// </summary>
        public bool AllSourceEvents
        {
            get => _allSourceEvents;
            set
            {
                if (_allSourceEvents != value)
                {
                    _allSourceEvents = value;
                    OnPropertyChanged();
                    SourceEvents.ForEach(x =>
                    {
                        x.PropertyChanged -= SourceEventsPropertyChanged;
                        x.Checked = !value;
                        x.PropertyChanged += SourceEventsPropertyChanged;
                    });
                }
            }
        }
        public bool AllZones
        {
            get => _allZones;
            set
            {
                if (_allZones != value)
                {
                    _allZones = value;
                    OnPropertyChanged();
                    Zones.ForEach(x =>
                    {
                        x.PropertyChanged -= ZonesPropertyChanged;
                        x.Checked = !value;
                        x.PropertyChanged += ZonesPropertyChanged;
                    });
                }
            }
        }
        public bool AllPeriods
        {
            get => _allPeriods;
            set
            {
                if (_allPeriods != value)
                {
                    _allPeriods = value;
                    OnPropertyChanged();
                    Periods.ForEach(x =>
                    {
                        x.PropertyChanged -= PeriodsPropertyChanged;
                        x.Checked = !value;
                        x.PropertyChanged += PeriodsPropertyChanged;
                    });
                }
            }
        }
        public bool AllPeriods5min
        {
            get => _allPeriods5min;
            set
            {
                if (_allPeriods5min != value)
                {
                    _allPeriods5min = value;
                    OnPropertyChanged();
                    Periods5min.ForEach(x =>
                    {
                        x.PropertyChanged -= Periods5minPropertyChanged;
                        x.Checked = !value;
                        x.PropertyChanged += Periods5minPropertyChanged;
                    });
                }
            }
        }
        public bool AllPhases
        {
            get => _allPhases;
            set
            {
                if (_allPhases != value)
                {
                    _allPhases = value;
                    OnPropertyChanged();
                    Phases.ForEach(x =>
                    {
                        x.PropertyChanged -= PhasesPropertyChanged;
                        x.Checked = !value;
                        x.PropertyChanged += PhasesPropertyChanged;
                    });
                }
            }
        }
        public bool AllPossessions
        {
            get => _allPossessions;
            set
            {
                if (_allPossessions != value)
                {
                    _allPossessions = value;
                    OnPropertyChanged();
                    Possessions.ForEach(x =>
                    {
                        x.PropertyChanged -= PossessionsPropertyChanged;
                        x.Checked = !value;
                        x.PropertyChanged += PossessionsPropertyChanged;
                    });
                }
            }
        }
        public bool AllClubs
        {
            get => _allClubs;
            set
            {
                if (_allClubs != value)
                {
                    _allClubs = value;
                    OnPropertyChanged();
                    Clubs.ForEach(x =>
                    {
                        x.PropertyChanged -= ClubsPropertyChanged;
                        x.Checked = !value;
                        x.PropertyChanged += ClubsPropertyChanged;
                    });
                }
            }
        }
        public bool AllOfficials
        {
            get => _allOfficials;
            set
            {
                if (_allOfficials != value)
                {
                    _allOfficials = value;
                    OnPropertyChanged();
                    Officials.ForEach(x =>
                    {
                        x.PropertyChanged -= OfficialsPropertyChanged;
                        x.Checked = !value;
                        x.PropertyChanged += OfficialsPropertyChanged;
                    });
                }
            }
        }
        public bool AllPlayers
        {
            get => _allPlayers;
            set
            {
                if (_allPlayers != value)
                {
                    _allPlayers = value;
                    OnPropertyChanged();
                    Players.ForEach(x =>
                    {
                        x.PropertyChanged -= PlayersPropertyChanged;
                        x.Checked = !value;
                        x.PropertyChanged += PlayersPropertyChanged;
                    });
                }
            }
        }

        public string ApplyText => _amsStrings.Apply;

        public string TeamsText => _amsStrings.Teams + ":";

        public string OfficialsText => _productParams.OfficialLiteralPluralUL + ":";

        public string PlayersText => _amsStrings.Players + ":";

        public string SourceLevelText => _amsStrings.SourceLevel + ":";

        public string SourceEventsText => _amsStrings.SourceEvents + ":";

        public string PossessionsText => _amsStrings.Possessions + ":";

        public string PeriodText => _amsStrings.Period + ":";

        public string PhasesText => _amsStrings.Phases + ":";

        public string ZoneText => _amsStrings.Zone + ":";

        public string HalfText => _amsStrings.Half + ":";

        /// <summary>
        /// Header text for each group's "all" row. For example, if the strings are "All" and
        /// "Teams", this yields "-- All Teams --".
        /// </summary>
        public string AllTeamsText => "-- " + _amsStrings.All + " " + _amsStrings.Teams + " --";
        public string AllOfficialsText => "-- " + _amsStrings.All + " " + _productParams.OfficialLiteralPluralUL + " --";

        public string AllPlayersText => "-- " + _amsStrings.All + " " + _amsStrings.Players + " --";

        public string AllEventsText => "-- " + _amsStrings.All + " " + _amsStrings.Events + " --";

        public string AllPeriodsText => "-- " + _amsStrings.All + " " + _amsStrings.Periods + " --";

        public string AllPossessionsText => "-- " + _amsStrings.All + " " + _amsStrings.Possessions + " --";

        public string AllPhasesText => "-- " + _amsStrings.All + " " + _amsStrings.Phases + " --";

        public string AllZonesText => "-- " + _amsStrings.All + " " + _amsStrings.Zones + " --";

        public string All5MinPeriodsText => "-- " + _amsStrings.All + " 5 min " + _amsStrings.Periods + " --";

        /// <summary>
        /// The setter raises PropertyChanged even when the value does not change. Apply sets it
        /// around the network call.
        /// </summary>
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
        /// Each command is created on first access and cached in its field, so the view always
        /// binds the same instance. Only the team toggle also awaits Load(false), because the
        /// checked teams decide which players are listed.
        /// </summary>
        public ICommand ChangeStateAllClubsCommand =>
            _changeStateAllClubsCommand ?? (_changeStateAllClubsCommand = _commandFactory.Create(async _ => { AllClubs = !AllClubs; await Load(false); }));

        public ICommand ChangeStateAllPlayersCommand =>
            _changeStateAllPlayersCommand ?? (_changeStateAllPlayersCommand =
                _commandFactory.Create(() => { AllPlayers = !AllPlayers; }));

        public ICommand ChangeStateAllOfficialsCommand =>
            _changeStateAllOfficialsCommand ?? (_changeStateAllOfficialsCommand =
                _commandFactory.Create(() => { AllOfficials = !AllOfficials; }));

        public ICommand ChangeStateAllSourceEventsCommand =>
            _changeStateAllSourceEventsCommand ?? (_changeStateAllSourceEventsCommand =
                _commandFactory.Create(() => { AllSourceEvents = !AllSourceEvents; }));

        public ICommand ChangeStateAllPeriodsCommand =>
            _changeStateAllPeriodsCommand ?? (_changeStateAllPeriodsCommand =
                _commandFactory.Create(() => { AllPeriods = !AllPeriods; }));

        public ICommand ChangeStateAllPeriods5minCommand =>
            _changeStateAllPeriods5minCommand ?? (_changeStateAllPeriods5minCommand =
                _commandFactory.Create(() => { AllPeriods5min = !AllPeriods5min; }));

        public ICommand ChangeStateAllPossessionsCommand =>
            _changeStateAllPossessionsCommand ?? (_changeStateAllPossessionsCommand =
                _commandFactory.Create(() => { AllPossessions = !AllPossessions; }));

        public ICommand ChangeStateAllPhasesCommand =>
            _changeStateAllPhasesCommand ?? (_changeStateAllPhasesCommand =
                _commandFactory.Create(() => { AllPhases = !AllPhases; }));

        public ICommand ChangeStateAllZonesCommand =>
            _changeStateAllZonesCommand ?? (_changeStateAllZonesCommand =
                _commandFactory.Create(() => { AllZones = !AllZones; }));

        public ICommand ApplyCommand =>
            _applyCommand ?? (_applyCommand = _commandFactory.Create(async _ => { await Apply(); }));

        /// <summary>
        /// Hands the picker a collection holding the same Zones grouping. Checks made in the picker
        /// therefore land on these items, and ZonesPropertyChanged keeps AllZones in step.
        /// </summary>
        public ICommand OpenZonePickerCommand =>
            _openZonePickerCommand ?? (_openZonePickerCommand = _commandFactory.Create(async _ =>
            {
                RangeObservableCollection<Grouping<string, ICheckableItem>> groupings =
                    new RangeObservableCollection<Grouping<string, ICheckableItem>>();
                groupings.Add(Zones);
                ZonePickerViewModel zonePicker = new ZonePickerViewModel(groupings, _amsStrings.Zones, _store, _amsStrings.Search);
                await NavigationManager.GetNavigation().PushAsync(zonePicker, "SelectableItemPage");
            }));

        /// <summary>
        /// Without a network connection, only an alert is shown. Otherwise IsLoading stays true
        /// until the request, file handling or the error alert has finished.
        /// </summary>
        public async Task Apply()
        {
            if (_reachability.IsNetworkAvailable)
            {
                IsLoading = true;
                string siteUrl = DALContainer.Preferences.GetStoredSiteUrl();
                string callType;
                int levelMask;
                using (IAppDataAccess dal = DALContainer.OpenDAL())
                {
                    // Looks up the game-analysis call type for the user's region and sends it with
                    // the request. The level mask is read but not used here.
                    RegionManager.GetCache(dal.Orm).FindGameAnalysisCallType(_userContext.Region, out callType, out levelMask, false);
                }
                // Each group adds the values of its checked items. When a group has nothing
                // checked, as is the case while its All flag is on, the array is empty. Each cast
                // assumes the group holds only the item type that the constructor or Load put in
                // it. Match ids come only from selected matches, so the array can be empty when
                // none are selected.
                TacticalVideoParams qd = new TacticalVideoParams
                {
                    MatchIds = _selectMatchViewModel.Items.Where(x => x.IsSelected).Select(x => x.Match).Select(x => x.MatchId).ToArray(),
                    ClubIds = Clubs.Where(x => x.Checked).Select(x => ((ClubCheckableItem)x).Value).ToArray(),
                    Players = GetPlayers(Players),
                    OfficialsForTrx = Officials.Where(x => x.Checked).Select(x => ((OfficialCheckableItem)x).Value).ToArray(),
                    Possessions = Possessions.Where(x => x.Checked).Select(x => ((PossessionCheckableItem)x).Value).ToArray(),
                    Phases = Phases.Where(x => x.Checked).Select(x => ((PhaseCheckableItem)x).Value).ToArray(),
                    FiveMinPeriods = Periods5min.Where(x => x.Checked).Select(x => ((Period5MinuteCheckableItem)x).Value).ToArray(),
                    Periods = Periods.Where(x => x.Checked).Select(x => ((PeriodCheckableItem)x).Value).ToArray(),
                    Zones = Zones.Where(x => x.Checked).Select(x => ((ZoneCheckableItem)x).Value).ToArray(),
                    SourceEvents = SourceEvents.Where(x => x.Checked).Select(x => ((IGenericCheckableItem<string>)x).Value).ToArray(),
                    CallType = callType,
                    SourceLevel = ((EventRefStatLevelCheckableItem)SelectedSourceLevel)?.Value ?? 0,
                    Officials = _selectMatchViewModel.SelectedOfficialIds.ToArray(),
                    Seasons = _selectMatchViewModel.SelectedSeasonsIds,
                    Series = _selectMatchViewModel.SelectedSeriesIds,
                    Rounds = _selectMatchViewModel.SelectedRoundIds,
                    ClubsMatchFilter = _selectMatchViewModel.SelectedClubIds,
                    AuditType = AuditType.SelectEvents
                };

                try
                {
                    OpenFileResponse fileResult = null;
                    AMSApp.DataAccess.BearerAuthTokenManager.GetRoleMembershipTokenParameters authParams = AppFileHandler.GetAuthParams(_userContext, siteUrl, DALContainer.Preferences.GetExternalAuthParams());
                    Tokens t = await Tokens.GetTokens(authParams);
                    // With tokens in hand, the playlist bytes are fetched and opened through
                    // FileHelper. With no access token at all, the result is an unknown error.
                    // With a token that is not usable, the result is an authentication error whose
                    // reason comes from the token's translated status.
                    if (t.HasTokens)
                    {
                        using (HttpClient client = ServiceHelper.GetClient())
                        {
                            Tokens.SetTokens(authParams.Data.SiteUrl, t, client);
                            byte[] response = await GameAnalysisServiceClient.GetPlaylistBySelection(authParams, client, qd);
                            using (IAppDataAccess dal = DALContainer.OpenDAL())
                            using (IGADataAccess gaDataAccess = DALContainer.OpenGADataAccess())
                            {
                                fileResult = await FileHelper.OpenPlaylist(dal, gaDataAccess, _userContext, siteUrl, _productParams, response, "Playlist", _reachability.IsNetworkAvailable,
                                    FenlaNor.AMS.Metadata.AuditType.SelectEvents, DALContainer.Preferences.GetExternalAuthParams(), DALContainer.UserContext.GetStore(), _platformApp);
                            }
                        }
                    }
                    else if (t.AccessToken == null)
                        fileResult = new OpenFileResponse(OpenFileResult.UnknownError);
                    else
                        fileResult = new OpenFileResponse(OpenFileResult.AuthenticationError)
                            {Reason = UpdatePasswordHelper.Translate(WebApiAssessmentEntryService.GetStatus(t.AccessToken))};
                    // All three outcomes go through the same result handler, which gets the
                    // navigation, dialog and viewer services.
                    await FileHelper.HandleOpenFileResult(DALContainer, _fileViewer, NavigationManager.GetNavigation(), NavigationManager.GetDialog(), _amsStrings, fileResult, _platformApp);
                }
                catch (Exception e)
                {
                    // Any exception from token retrieval, the service call or file handling ends
                    // up here as an alert. IsLoading is still reset on the next line.
                    await NavigationManager.GetDialog().DisplayAlert(_amsStrings.Error, e.Message, _amsStrings.OK);
                }
                IsLoading = false;
            }
            else
                await NavigationManager.GetDialog().DisplayAlert(_amsStrings.NoNetworkConnection,
                    _amsStrings.PleaseMakeSureYoureConnectedToAWiFiOrMobileNetwork, _amsStrings.OK);
        }

        /// <summary>
        /// Returns two parallel arrays over the checked players. Index 0 holds Item2 of each item's
        /// Value and index 1 holds the player id, so entry i of both arrays describes the same
        /// player. In ReloadPlayers, Item2 of that key is looked up as a club id. Every item is
        /// cast before filtering, so any item that is not a PlayerCheckableItem throws, even if it
        /// is unchecked.
        /// </summary>
        public static int[][] GetPlayers(IList<ICheckableItem> items)
        {
            int[][] ret = new int[2][];
            List<PlayerCheckableItem> t = items.Select(x => (PlayerCheckableItem)x).Where(x => x.Checked).ToList();
            ret[0] = t.Select(x => x.Value.Item2).ToArray();
            ret[1] = t.Select(x => x.Player.PlayerId).ToArray();
            return ret;
        }

        /// <summary>
        /// Reads as the first checked level, or null when none is checked. Setting it checks only
        /// the item that is the same instance as value and unchecks all others. The source events
        /// are then rebuilt for the new level.
        /// </summary>
        public ICheckableItem SelectedSourceLevel
        {
            get
            {
                return SourceLevels.FirstOrDefault(x => x.Checked);
            }
            set
            {
                foreach (ICheckableItem i in SourceLevels)
                {
                    i.Checked = ReferenceEquals(i, value);
                }
                OnSourceLevelChanged();
            }
        }

        /// <summary>
        /// The guard covers calls made before SourceEvents exists, such as while the constructor
        /// checks the first level.
        /// </summary>
        public void OnSourceLevelChanged()
        {
            if (SourceEvents != null)
            {
                // Handlers come off before UpdateItems so that copying Checked from old items to
                // new ones does not run Work.
                SourceEvents.ForEach(x => { x.PropertyChanged -= SourceEventsPropertyChanged; });
                // Items are matched on "value~text". An item whose key survives the level change
                // keeps its checked state through UpdateItem, and the others are replaced.
                GetSourceEvents().UpdateItems(SourceEvents, x => $"{((IGenericCheckableItem<string>)x).Value}~{x.Text}", UpdateItem);
                SourceEvents.ForEach(x =>
                {
                    // Removing before adding prevents a second subscription on an item that may
                    // already carry the handler.
                    x.PropertyChanged -= SourceEventsPropertyChanged;
                    x.PropertyChanged += SourceEventsPropertyChanged;
                });
                // Resets the group to "all" for the new level. If the flag was off, this unchecks
                // every item. If it was already on, the setter does nothing.
                AllSourceEvents = true;
            }
        }

        void OnPropertyChanged([CallerMemberNameAttribute] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Uses the selected matches, or every listed match when none is selected. It reads the
        /// teams playing in them, awaits the work in SelectDeliveriesViewModel and then rebuilds
        /// players and officials. With reloadClubs false, the team list and its checks are left as
        /// they are.
        /// </summary>
        private async Task Load(bool reloadClubs)
        {
            List<Match> matches;
            Club[] clubs;
            using (IAppDataAccess dal = DALContainer.OpenDAL())
            using (IGADataAccess gaDataAccess = DALContainer.OpenGADataAccess())
            {
                matches = _selectMatchViewModel.Items.Where(x => x.IsSelected).Select(x => x.Match).ToList();
                if (matches.Count == 0)
                    matches = _selectMatchViewModel.Items.Select(x => x.Match).ToList();
                // GetTeamIds of all matches are merged with Distinct, so a team playing in several
                // matches is fetched once.
                clubs = gaDataAccess.GetClubsByClubIds(new[] {ClubFieldIndex.fldClub, ClubFieldIndex.fldName},
                    matches.SelectMany(x => x.GetTeamIds()).Distinct().ToList());
                if (reloadClubs)
                {
                    // Handlers are off while the list is swapped, so that the copied checks do not
                    // trigger ClubsPropertyChanged, which would start another Load.
                    Clubs.ForEach(x => { x.PropertyChanged -= ClubsPropertyChanged; });
                    clubs.Select(x => (ICheckableItem)new ClubCheckableItem(x, string.Empty, false))
                        .ToList().UpdateItems(Clubs, x => ((ClubCheckableItem) x).Value, UpdateItem);
                    Clubs.ForEach(x => { x.PropertyChanged += ClubsPropertyChanged; });
                    // The team filter returns to "all" after a full reload.
                    AllClubs = true;
                }
                await SelectDeliveriesViewModel.Work(dal, gaDataAccess, matches, DALContainer, _reachability);
            }
            // ReloadPlayers opens its own data access after the first block has disposed its own.
            using (IGADataAccess gaDataAccess = DALContainer.OpenGADataAccess())
                ReloadPlayers(gaDataAccess, matches, clubs);
        }

        /// <summary>
        /// Rebuilds the player and official groups for the given matches. Players are limited to
        /// those of checked teams, or to all teams when none are checked. Both groups end up with
        /// their All flag on.
        /// </summary>
        void ReloadPlayers(IGADataAccess dal, List<Match> matches, Club[] clubs)
        {
            // An empty set means no team is checked, and then no team filter is applied.
            HashSet<int> clubIds = new HashSet<int>(Clubs.Where(x => x.Checked).Select(x => ((ClubCheckableItem) x).Value).ToList());
            Players.ForEach(x => { x.PropertyChanged -= PlayersPropertyChanged; });
            Officials.ForEach(x => { x.PropertyChanged -= OfficialsPropertyChanged; });
            MatchPlayer[] mplayers = dal.GetMatchPlayers(new[]{MatchPlayerFieldIndex.fldClub, MatchPlayerFieldIndex.fldPlayer},
                matches.Select(x => x.MatchId).ToList());
            if (clubIds.Count > 0)
                mplayers = mplayers.Where(x => clubIds.Contains(x.ClubId)).ToArray();
            Player[] players =
                dal.GetPlayers(null, mplayers.Select(x => x.PlayerId).ToList());
            Dictionary<int, Player> playersDictionary = players.ToDictionary(x => x.PlayerId);
            // Drops match players whose player record was not returned, so each remaining entry
            // has a Player to show.
            mplayers = mplayers.Where(x => playersDictionary.ContainsKey(x.PlayerId)).ToArray();
            Dictionary<int, string> clubIdToName = clubs.ToDictionary(x => x.ClubId, x => x.Name);
            // Officials come from every given match, minus FP.UnknownId, and are sorted by
            // "Surname, OtherNames".
            List<ICheckableItem> ev = dal.GetOfficials(null, matches.SelectMany(x => x.GetAllOfficialIds()).Where(x => x != FP.UnknownId).ToList(), false, null)
                .OrderBy(x => $"{x.Surname}, {x.OtherNames}").Select(x => (ICheckableItem)new OfficialCheckableItem(x, string.Empty, false)).ToList();

            // Grouping by match player key merges a player who appears in several matches into one
            // item. The key's Item1 is the player id and its Item2 the club id. An unknown club
            // gives an empty club name.
            mplayers.GroupBy(x => PlayerCheckableItem.GetMatchPlayerKey(x))
                .Select(x =>
                {
                    if (!clubIdToName.TryGetValue(x.Key.Item2, out string clubName))
                        clubName = string.Empty;
                    playersDictionary.TryGetValue(x.Key.Item1, out Player player);
                    return (ICheckableItem)new PlayerCheckableItem(clubName, player, x.Key, false, string.Empty, false);
                })
                .ToList().UpdateItems(Players, x => ((PlayerCheckableItem)x).Value, UpdateItem);
            // UpdateItem keeps the checks on players and officials that are still present after
            // the rebuild.
            ev.UpdateItems(Officials, x => ((OfficialCheckableItem) x).Value, UpdateItem);
            Players.ForEach(x => { x.PropertyChanged += PlayersPropertyChanged; });
            Officials.ForEach(x => { x.PropertyChanged += OfficialsPropertyChanged; });
            // Both flags are set after the handlers are reattached. A flag that was off unchecks
            // its items, and a flag that was already on leaves the copied checks in place.
            AllPlayers = true;
            AllOfficials = true;
        }

        /// <summary>
        /// Passed to UpdateItems so that an item that survives a rebuild keeps the user's check.
        /// </summary>
        static void UpdateItem(ICheckableItem oldItem, ICheckableItem newItem)
        {
            newItem.Checked = oldItem.Checked;
        }

        public Task OnAppearing()
        {
            // Each time the page appears, the teams are fully reloaded, which also resets the team
            // filter to all.
            return Load(true);
        }

        /// <summary>
        /// Resolves the platform services, starts every All flag as true and builds every group
        /// except teams, players and officials. Those three start empty and are filled by Load. The
        /// item handlers are attached last, after all groups exist.
        /// </summary>
        public PlayersEventsViewModel(DbAccessLayerContainer dalContainer, IAppDataAccess dal, IGADataAccess gaDataAccess, UserContext userContext, SelectMatchViewModel model)
        {
            _selectMatchViewModel = model;
            _userContext = userContext;
            DALContainer = dalContainer;
            _fileViewer = Resolver.Resolve<IFileViewer>();
            _amsStrings = Resolver.Resolve<IAMSStrings>();
            _commandFactory = Resolver.Resolve<ICommandFactory>();
            _reachability = Resolver.Resolve<IReachability>();
            _platformApp = Resolver.Resolve<IPlatformApp>();
            _allSourceEvents = true;
            _allClubs = true;
            _allPlayers = true;
            _allPeriods = true;
            _allPeriods5min = true;
            _allPossessions = true;
            _allPhases = true;
            _allZones = true;
            _allOfficials = true;
            _statTypes = StatTypeOrm.FindAll(gaDataAccess.Orm, 
                new[] {StatTypeFieldIndex.fldStatType, StatTypeFieldIndex.fldDescription}, null);
            _productParams = AppProductParams.GetProductParams(dal, DALContainer.UserContext.Region);
            Players = new SelectEventsGrouping(_amsStrings.Players, new List<IntCheckableItem>());
            Officials = new SelectEventsGrouping(_productParams.OfficialLiteralPluralUL, new List<IntCheckableItem>());
            Clubs = new SelectEventsGrouping(_amsStrings.Teams, new List<IntCheckableItem>());
            // The lookup passes true as its final argument here, while Apply passes false.
            RegionManager.GetCache(dal.Orm).FindGameAnalysisCallType(userContext.Region, out string callType, out int level, true);
            _store = SiteHelper.GetStore(userContext.Region, userContext.Role);
            EventRefXml eventRef = LoadEventRef(callType, (CallLevel)level, _store.EventRefXML);
            _eventRefLevels = new Dictionary<int, EventRefStatLevel>(eventRef.StatLevels.Count);
            // Keeps the first level for each Id and leaves out Id 98.
            foreach (EventRefStatLevel e in eventRef.StatLevels)
                if (e.Id != 98 && !_eventRefLevels.TryGetValue(e.Id, out EventRefStatLevel foo))
                    _eventRefLevels.Add(e.Id, e);
            SourceLevels = new SelectEventsGrouping(_amsStrings.SourceLevel,
                _eventRefLevels.Values.Select(x => new EventRefStatLevelCheckableItem(x)).ToList());
            // The handler is attached before the first level is checked, so checking it can reach
            // OnSourceLevelChanged. That call does nothing because SourceEvents is still null.
            SourceLevels.ForEach(x => { x.PropertyChanged += SourceLevelChanged; });
            var ret = SourceLevels.FirstOrDefault();
            if (ret != null)
                ret.Checked = true;
            // Built after a level is checked, so GetSourceEvents returns the events for that first
            // level. It returns an empty list when there are no levels.
            SourceEvents = new SelectEventsGrouping(_amsStrings.SourceEvents, GetSourceEvents());

            Possessions = new SelectEventsGrouping(_amsStrings.Possessions, SelectPlayersEventsHelper.GetPossessions(_productParams).Select(x => new PossessionCheckableItem(x)).ToList());
            Phases = new SelectEventsGrouping(_amsStrings.Phases, SelectPlayersEventsHelper.GetPhases(_productParams).Select(x => new PhaseCheckableItem(x)).ToList());

            Periods5min = new SelectEventsGrouping(_amsStrings.Periods, SelectPlayersEventsHelper.Get5MinPeriods().Select(x => new Period5MinuteCheckableItem(x)).ToList());
            // Periods are listed in their SortOrder.
            Periods = new SelectEventsGrouping(_amsStrings.Half, new ObservableCollection<PeriodCheckableItem>(
                PeriodOrm.FindAll(gaDataAccess.Orm).OrderBy(x => x.SortOrder).Select(x => new PeriodCheckableItem(x))
                    .ToList()));
            Zones = new SelectEventsGrouping(_amsStrings.Zones, new ObservableCollection<ZoneCheckableItem>(
                ZoneOrm.FindAll(gaDataAccess.Orm).Select(x => new ZoneCheckableItem(x)).ToList()));

            SourceEvents.ForEach(x => { x.PropertyChanged += SourceEventsPropertyChanged; });
            Periods.ForEach(x => { x.PropertyChanged += PeriodsPropertyChanged; });
            Periods5min.ForEach(x => { x.PropertyChanged += Periods5minPropertyChanged; });
            Possessions.ForEach(x => { x.PropertyChanged += PossessionsPropertyChanged; });
            Zones.ForEach(x => { x.PropertyChanged += ZonesPropertyChanged; });
            Phases.ForEach(x => { x.PropertyChanged += PhasesPropertyChanged; });
        }

        void SourceLevelChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == PropertyNameChecked)
                OnSourceLevelChanged();
        }

        /// <summary>
        /// Detaches the handlers that this class attached to the items. Each group is checked for
        /// null because a constructor that failed part way can leave later groups unset.
        /// </summary>
        public void Dispose()
        {
            if (SourceLevels != null)
                SourceLevels.ForEach(x => { x.PropertyChanged -= SourceLevelChanged; });
            if (SourceEvents != null)
                SourceEvents.ForEach(x => { x.PropertyChanged -= SourceEventsPropertyChanged; });
            if (Players != null)
                Players.ForEach(x => { x.PropertyChanged -= PlayersPropertyChanged; });
            if (Officials != null)
                Officials.ForEach(x => { x.PropertyChanged -= OfficialsPropertyChanged; });
            if (Clubs != null)
                Clubs.ForEach(x => { x.PropertyChanged -= ClubsPropertyChanged; });
            if (Periods != null)
                Periods.ForEach(x => { x.PropertyChanged -= PeriodsPropertyChanged; });
            if (Periods5min != null)
                Periods5min.ForEach(x => { x.PropertyChanged -= Periods5minPropertyChanged; });
            if (Possessions != null)
                Possessions.ForEach(x => { x.PropertyChanged -= PossessionsPropertyChanged; });
            if (Zones != null)
                Zones.ForEach(x => { x.PropertyChanged -= ZonesPropertyChanged; });
            if (Phases != null)
                Phases.ForEach(x => { x.PropertyChanged -= PhasesPropertyChanged; });
        }

        /// <summary>
        /// The only item property name that the handlers react to.
        /// </summary>
        const string PropertyNameChecked = "Checked";

        /// <summary>
        /// Each group handler gives Work a callback that writes the backing field and raises the
        /// notification. It bypasses the All setter, which would otherwise uncheck the items the
        /// user just checked.
        /// </summary>
        void PhasesPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Work(e, x =>
            {
                _allPhases = x;
                OnPropertyChanged(nameof(AllPhases));
            }, AllPhases, Phases.ToList());
        }

        void ZonesPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Work(e, x =>
            {
                _allZones = x;
                OnPropertyChanged(nameof(AllZones));
            }, AllZones, Zones.ToList());
        }

        void PossessionsPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Work(e, x =>
            {
                _allPossessions = x;
                OnPropertyChanged(nameof(AllPossessions));
            }, AllPossessions, Possessions.ToList());
        }

        void Periods5minPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Work(e, x =>
            {
                _allPeriods5min = x;
                OnPropertyChanged(nameof(AllPeriods5min));
            }, AllPeriods5min, Periods5min.ToList());
        }

        void PeriodsPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Work(e, x =>
            {
                _allPeriods = x;
                OnPropertyChanged(nameof(AllPeriods));
            }, AllPeriods, Periods.ToList());
        }

        void SourceEventsPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Work(e, x =>
            {
                _allSourceEvents = x;
                OnPropertyChanged(nameof(AllSourceEvents));
            }, AllSourceEvents, SourceEvents.ToList());
        }

        void OfficialsPropertyChanged(object senders, PropertyChangedEventArgs e)
        {
            Work(e, x =>
            {
                _allOfficials = x;
                OnPropertyChanged(nameof(AllOfficials));
            }, AllOfficials, Officials.ToList());
        }

        void PlayersPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Work(e, x =>
            {
                _allPlayers = x;
                OnPropertyChanged(nameof(AllPlayers));
            }, AllPlayers, Players.ToList());
        }

        /// <summary>
        /// Passes Clubs itself rather than a copy. It then awaits Load(false) on every property
        /// change a team item raises, not only on Checked, so that players match the new team
        /// filter.
        /// </summary>
        async void ClubsPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Work(e, x =>
            {
                _allClubs = x;
                OnPropertyChanged(nameof(AllClubs));
            }, AllClubs, Clubs);
            await Load(false);
        }

        /// <summary>
        /// Keeps an All flag consistent with its items after a Checked change. For example, if
        /// AllZones is true and the user checks a zone, Any finds it and the flag becomes false. If
        /// the user then unchecks that zone, nothing is checked and the flag becomes true again.
        /// </summary>
        static void Work(PropertyChangedEventArgs e, Action<bool> update, bool currentValue,
            IList<ICheckableItem> values)
        {
            if (e.PropertyName == PropertyNameChecked)
            {
                if (currentValue)
                {
                    if (values.Any(x => x.Checked))
                    {
                        update(false);
                    }
                }
                // This test uses the value passed in, not the new one, so a flag just turned off
                // in the block above is not turned back on within the same call.
                if (!currentValue)
                {
                    if (!values.Any(x => x.Checked))
                    {
                        update(true);
                    }
                }
            }
        }

        /// <summary>
        /// Returns an empty list when no level is checked or the level is not in _eventRefLevels.
        /// Level 99 yields every stat type. Any other level yields its event reference items that
        /// pass CheckRequirements with no requirements and all filters.
        /// </summary>
        private List<ICheckableItem> GetSourceEvents()
        {
            List<ICheckableItem> ret = new List<ICheckableItem>();
            if (SelectedSourceLevel != null)
            {
                int level = ((EventRefStatLevelCheckableItem) SelectedSourceLevel).Value;
                if (level == 99)
                {
                    ret = _statTypes.Select(x => new StatTypeCheckableItem(x)).ToList<ICheckableItem>();
                }
                else if (_eventRefLevels.TryGetValue(level, out EventRefStatLevel eventRefStatLevel))
                {
                    // Phone layouts get a white item background, and other idioms get a
                    // transparent one.
                    int defaultBackgroundColor = _platformApp.AppTargetIdiom == AppTargetIdiom.Phone
                        ? FPColor.White
                        : FPColor.Transparent;
                    var l = eventRefStatLevel.GetItems().Where(x =>
                        x.CheckRequirements(EventRefRequirements.None,
                            EventRefFilters.All));
                    ret = l.Select(x =>
                        new EventRefCheckableItem(x, defaultBackgroundColor)).ToList<ICheckableItem>();
                }
            }
            return ret;
        }

        /// <summary>
        /// Parses the event reference XML string for the given call type, limited to the coding
        /// level mask and the AMS select-events platform.
        /// </summary>
        internal static EventRefXml LoadEventRef(string callType, CallLevel codingLevelMask, string eventRefXML)
        {
            EventRefXml ret = new EventRefXml(callType);
            // Malformed XML makes the reader throw here, and the constructor calls this without a
            // catch.
            using (StringReader sr = new StringReader(eventRefXML))
            {
                using (XmlReader xr = XmlReader.Create(sr))
                {
                    ret.LoadFromXml(xr, codingLevelMask, new[] { EventRefPlatform.AmsSelectEvents }, false);
                }
            }
            return ret;
        }
    }
}
