/*
 * Builds the match list for a match picker from the local store and keeps it current. The
 * constructor reads site settings, fills Items at once through GetItems and subscribes to sync and
 * network events. GetItems turns the user's accessible series into match ids, loads the matches,
 * filters them and sorts them newest first. It then fetches clubs, series, venues, officials,
 * videos and logos in batches into dictionaries, so each MatchItem is built from lookups rather
 * than from one query per match. Load rereads the list and swaps it into Items on the main thread,
 * carrying the ticks over; it runs on every appearance after the first and after each successful
 * sync. OnParentSet attaches or detaches the sync and network handlers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using AMSApp.Helpers;
using DalneTor.Core;
using DalneTor.GameAnalysis.Metadata;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.DataAccess;
using FenlaNor.AMS.Metadata;

namespace AMSApp.ViewModels
{
    /// <summary>
    /// Lists the matches the signed-in user may see, newest first. With single select a tap
    /// reports the match through ItemSelected; with multi select a tap ticks the match, and the
    /// ticked matches are read from Items by the pages built on this one (events, deliveries).
    /// </summary>
    public class SelectMatchViewModel : INotifyPropertyChanged, ISupportNavigationManager, ISupportAppearing, ISupportOnParentSet
    {
        /// <summary>
        /// Handlers return a Task so that RaiseItemSelected can await each one in turn; a plain
        /// void event could not be awaited.
        /// </summary>
        public delegate Task ItemSelectedEventHandler(object sender, TypedEventArgs<MatchItem> e);

        /// <summary>
        /// These services are resolved when the fields are initialised, before the constructor body
        /// runs, which reads _platformApp to set IsCricket.
        /// </summary>
        ICommandFactory _commandFactory = Resolver.Resolve<ICommandFactory>();
        IReachability _reachability = Resolver.Resolve<IReachability>();
        IPlatformApp _platformApp = Resolver.Resolve<IPlatformApp>();
        IFPDevice _device = Resolver.Resolve<IFPDevice>();
        IAMSStrings _amsStrings = Resolver.Resolve<IAMSStrings>();

        DbAccessLayerContainer _dalContainer;
        SiteParametersContext _store;
        /// <summary>
        /// Fixed at construction; every later Load calls GetItems again with the same values.
        /// </summary>
        readonly IList<int> _seriesIds;
        readonly DateTime _dateRestriction;
        readonly IList<int> _restrictMatchIds;
        readonly bool _allowDownload;
        readonly bool _includeUpcomingMatches;
        readonly bool _onlyMatchesWithVideo;
        readonly Func<Match, bool> _filter;
        /// <summary>
        /// Created with the field, so Items is never null; Load changes this instance rather than
        /// replacing it, so bindings keep the same collection.
        /// </summary>
        RangeObservableCollection<MatchItem> _items = new RangeObservableCollection<MatchItem>();
        bool _isBusy;
        bool _isLoading;
        /// <summary>
        /// True only between the constructor and the first OnAppearing, which then skips a second
        /// read.
        /// </summary>
        bool _isLoaded;
        ICommand _selectItemCommand;
        ICommand _downloadCommand;
        ICommand _doneCommand;
        ICommand _sync;

        public event ItemSelectedEventHandler ItemSelected;
        public event PropertyChangedEventHandler PropertyChanged;

        public SelectMatchViewModel(DbAccessLayerContainer dalContainer, string title, bool allowMultiSelect, DateTime dateRestriction, bool allowDownload)
            : this(dalContainer, title, allowMultiSelect, null, dateRestriction, null, allowDownload, false, false, null)
        {
        }

        public SelectMatchViewModel(DbAccessLayerContainer dalContainer, string title, bool allowMultiSelect, DateTime dateRestriction, bool allowDownload, bool includeUpcomingMatches)
            : this(dalContainer, title, allowMultiSelect, null, dateRestriction, null, allowDownload, includeUpcomingMatches, false, null)
        {
        }

        /// <summary>
        /// seriesIds narrows the matches to those series (null or empty: every series the user can
        /// reach); restrictMatchIds narrows them to those matches (null or empty: no narrowing);
        /// dateRestriction is the earliest match date shown (FP.UnknownDate: no limit).
        /// </summary>
        public SelectMatchViewModel(DbAccessLayerContainer dalContainer, string title, bool allowMultiSelect, IList<int> seriesIds, DateTime dateRestriction,
            IList<int> restrictMatchIds, bool allowDownload, bool includeUpcomingMatches, bool onlyMatchesWithVideo, Func<Match, bool> filter)
        {
            _dalContainer = dalContainer;
            Title = title;
            AllowMultiSelect = allowMultiSelect;
            _seriesIds = seriesIds;
            _dateRestriction = dateRestriction;
            _restrictMatchIds = restrictMatchIds;
            _allowDownload = allowDownload;
            _includeUpcomingMatches = includeUpcomingMatches;
            _onlyMatchesWithVideo = onlyMatchesWithVideo;
            _filter = filter;

            // The DAL is opened only to read the product parameters and is disposed before
            // GetItems opens its own.
            using (var dal = dalContainer.OpenDAL())
            {
                _store = dalContainer.UserContext.GetStore();
                var productParams = AppProductParams.GetProductParams(dal, dalContainer.UserContext.Region);
                IsCricket = MenuHelper.IsCricket(productParams, _platformApp);
            }

            // The copy makes GetItems' selected-series filter apply the constructor's series as
            // well, and later edits to SelectedSeriesIds leave the caller's list untouched.
            SelectedSeriesIds = seriesIds != null ? new List<int>(seriesIds) : new List<int>();

            // The list is filled at once, so callers that read Items before the page appears (the
            // match picker's label, the events tab) already see the matches.
            Items.InsertRange(0, GetItems());
            _isLoaded = true;
            // Handlers are attached here as well as in OnParentSet, so a sync reloads the list
            // before the page has a parent.
            ApplyOnSyncHandlers();
        }

        #region Properties

        public INavigationManager NavigationManager { get; set; }

        public DbAccessLayerContainer DALContainer
        {
            get { return _dalContainer; }
            set
            {
                _dalContainer = value;
                OnPropertyChanged();
            }
        }

        public string Title { get; set; }

        public bool IsModal { get; set; }

        public bool AllowMultiSelect { get; private set; }

        public bool IsCricket { get; private set; }

        /// <summary>
        /// Replacing the collection raises HasItems too; code that only adds to or clears the
        /// existing collection must raise HasItems itself, as Load does.
        /// </summary>
        public RangeObservableCollection<MatchItem> Items
        {
            get { return _items; }
            set
            {
                _items = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(HasItems));
            }
        }

        public bool HasItems => Items != null && Items.Count > 0;

        /// <summary>
        /// A new list on each read, in the order of Items (newest first); ticking a match later
        /// does not change a list already returned.
        /// </summary>
        public IList<MatchItem> SelectedItems => Items.Where(x => x.IsSelected).ToList();

        /// <summary>
        /// Match filters on top of the access rules; an empty list means no filter on that field.
        /// </summary>
        public IList<int> SelectedSeasonsIds { get; set; } = new List<int>();
        public IList<int> SelectedSeriesIds { get; set; } = new List<int>();
        public IList<int> SelectedRoundIds { get; set; } = new List<int>();
        public IList<int> SelectedClubIds { get; set; } = new List<int>();
        public IList<int> SelectedOfficialIds { get; set; } = new List<int>();

        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                _isBusy = value;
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

        /// <summary>
        /// Stays false whenever downloads are not allowed, whatever the connection; it is re-raised
        /// when the network status changes.
        /// </summary>
        public bool IsNetworkAvailable => _allowDownload && _reachability.IsNetworkAvailable;

        /// <summary>
        /// The select button is only for a modal multi-select list, which DoneCommand closes.
        /// </summary>
        public bool ShowSelectButton => AllowMultiSelect && IsModal;

        public bool SupportsOfficialTextOnSelectMatchUI => _store.SupportsOfficialTextOnSelectMatchUI;

        /// <summary>
        /// Builds a new resolver and path on every read.
        /// </summary>
        public string MatchIconUrl => new StoredFileImageUrlResolver(_dalContainer.Preferences.GetStoredSiteId()).GetImagePathFromStoredFileId(_store.MatchCenterIcon);

        public string EmptyText => _amsStrings.No + " " + _amsStrings.Matches + " " + _amsStrings.Found;

        public string BackButtonText => _amsStrings.Back;

        public string OKText => _amsStrings.OK;

        public string ManageVideoText => _amsStrings.ManageVideo;

        public string SyncLabel => _amsStrings.Sync;

        public int ButtonBackgroundColor => _store.IOSAssessmentEntryAppNavBarBackgroundColor;

        public int ButtonTextColor => _store.IOSAssessmentEntryAppNavBarForeColor;

        #endregion

        #region Commands

        /// <summary>
        /// Multi select ticks or unticks the match; single select reports it to the handlers of
        /// ItemSelected, one after the other.
        /// </summary>
        public ICommand SelectItemCommand
        {
            get
            {
                // Created on first read and cached; it can always execute, and a parameter that is
                // not a MatchItem is ignored.
                return _selectItemCommand ?? (_selectItemCommand = _commandFactory.Create(async (object item) =>
                {
                    var matchItem = item as MatchItem;
                    if (matchItem == null)
                        return;
                    if (AllowMultiSelect)
                    {
                        // The tick is held on the item itself, which is how Load carries it over
                        // to the rows it reads again (matched by match id).
                        matchItem.IsSelected = !matchItem.IsSelected;
                    }
                    else
                    {
                        await RaiseItemSelected(matchItem);
                    }
                }, (object item) => true));
            }
        }

        /// <summary>
        /// Opens the video download page of the swiped match.
        /// </summary>
        public ICommand DownloadCommand
        {
            get
            {
                return _downloadCommand ?? (_downloadCommand = _commandFactory.Create(async (object item) =>
                {
                    var matchItem = item as MatchItem;
                    if (matchItem == null)
                        return;
                    if (_reachability.IsNetworkAvailable)
                    {
                        // The download page gets a one-element array holding the swiped match.
                        var viewModel = new DownloadTacticalVideoViewModel(DALContainer, new Match[] { matchItem.Match }, null);
                        await NavigationManager.GetNavigation().PushAsync<DownloadTacticalVideoViewModel>(viewModel);
                    }
                    else
                    {
                        await NavigationManager.GetDialog().DisplayAlert(_amsStrings.NoNetworkConnection, _amsStrings.PleaseMakeSureYoureConnectedToAWiFiOrMobileNetwork, _amsStrings.OK);
                    }
                }, (object item) => true));
            }
        }

        /// <summary>
        /// Closes the modal list once the matches are ticked; the ticked matches stay in Items.
        /// </summary>
        public ICommand DoneCommand
        {
            get
            {
                return _doneCommand ?? (_doneCommand = _commandFactory.Create(async (object nothing) =>
                {
                    // With nothing ticked the user is warned and the modal page stays open.
                    if (SelectedItems.Count == 0)
                    {
                        await NavigationManager.GetDialog().DisplayAlert(_amsStrings.Error, _amsStrings.PleaseSelectAtLeast1Row, _amsStrings.OK);
                        return;
                    }
                    await NavigationManager.GetNavigation().PopModalAsync();
                }, (object nothing) => true));
            }
        }

        public ICommand Sync
        {
            get
            {
                // Created without a can-execute test, so it can be invoked while a sync is already
                // running; SyncHelper decides whether one is queued.
                return _sync ?? (_sync = _commandFactory.Create(async (object s) =>
                {
                    IsLoading = true;
                    // IsLoading is cleared by the sync result handler; a sync that was not queued
                    // (offline, one already running) clears it here.
                    if (!await SyncHelper.Sync(_dalContainer, _reachability, NavigationManager.GetDialog(), _amsStrings, DbAccessLayerContainer.GetFetchTables()))
                        IsLoading = false;
                }));
            }
        }

        #endregion

        #region Methods

        async Task RaiseItemSelected(MatchItem item)
        {
            // The delegate is copied first, so handlers removed during the loop are still called
            // this time; an exception from one handler stops the ones after it.
            var handler = ItemSelected;
            if (handler == null)
                return;
            foreach (ItemSelectedEventHandler h in handler.GetInvocationList())
            {
                await h(this, new TypedEventArgs<MatchItem>(item));
            }
        }

        /// <summary>
        /// Earliest match date whose video can be played. Sites that keep only recent matches set
        /// the number of months; cricket matches run over several days, so their span is counted
        /// from the start of the day the limit falls on. No setting means no limit.
        /// </summary>
        public static DateTime GetDateRestrictionForVideoPlayback(bool isCricket)
        {
            // With no current app or container there is no limit.
            var dalContainer = AppHelper.FPCurrent?.DALContainer;
            if (dalContainer == null)
                return FP.UnknownDate;
            var months = dalContainer.UserContext.GetStore().RecentMatchesOnlyMonths;
            if (months <= 0)
                return FP.UnknownDate;
            // Example: three months set, now at 14:30 gives three months back at 14:30; for
            // cricket, Date moves it to midnight of that day, so matches earlier that day are
            // kept.
            var from = DateTime.Now.AddMonths(-months);
            return isCricket ? from.Date : from;
        }

        /// <summary>
        /// Reads the matches from the local store: the ids the user's groups give access to,
        /// narrowed by the constructor's series, matches and date, then by the selected filters.
        /// Matches not yet started are left out unless upcoming matches are asked for.
        /// </summary>
        IList<MatchItem> GetItems()
        {
            var userContext = _dalContainer.UserContext;
            using (var dal = _dalContainer.OpenDAL())
            using (var gaDataAccess = _dalContainer.OpenGADataAccess())
            {
                // Starts from the series the user's role membership can reach; the constructor's
                // series can only narrow this set, never add to it.
                ICollection<int> seriesIds = MatchViewCentreHelper.GetAccessibleConversationSeriesIds(dal, userContext.ToRoleMember(), _store);
                if (_seriesIds != null && _seriesIds.Count > 0)
                    seriesIds = seriesIds.Intersect(_seriesIds).ToList();
                // An empty list is treated as null, so it is handled the same as no list at all.
                ICollection<int> restrictMatchIds = (_restrictMatchIds != null && _restrictMatchIds.Count > 0) ? _restrictMatchIds : null;

                var matchIds = gaDataAccess.GetMatchIdsWithAccess(seriesIds, restrictMatchIds, _dateRestriction);
                // Stops before any match query when no ids are reachable.
                if (matchIds.Length == 0)
                    return new List<MatchItem>();

                // The filters below are deferred and run once, when the sequence is sorted into a
                // list.
                IEnumerable<Match> matches = gaDataAccess.GetMatchesByMatchIds(null, matchIds);
                var now = DateTime.Now;
                if (!_includeUpcomingMatches)
                    matches = matches.Where(x => x.Started || x.GetMatchDate(IsCricket) <= now);
                if (SelectedSeasonsIds.Count > 0)
                    matches = matches.Where(x => SelectedSeasonsIds.Contains(x.SeasonId));
                if (SelectedSeriesIds.Count > 0)
                    matches = matches.Where(x => SelectedSeriesIds.Contains(x.SeriesId));
                if (SelectedRoundIds.Count > 0)
                    matches = matches.Where(x => SelectedRoundIds.Contains(x.RoundId));
                // A match passes when either of its teams is a selected club.
                if (SelectedClubIds.Count > 0)
                    matches = matches.Where(x => x.GetTeamIds().Any(SelectedClubIds.Contains));
                if (SelectedOfficialIds.Count > 0)
                    matches = matches.Where(x => x.GetAllOfficialIds().Any(SelectedOfficialIds.Contains));
                if (_filter != null)
                    matches = matches.Where(_filter);
                // Sorting uses the same cricket-aware date as the upcoming-match test.
                var matchList = matches.OrderByDescending(x => x.GetMatchDate(IsCricket)).ToList();

                var ids = matchList.Select(x => x.MatchId).ToList();
                // Videos are grouped by match; a match with no video has no key here, and its item
                // gets null.
                var videos = ids.Count > 0
                    ? gaDataAccess.GetMatchVideos(null, ids).GroupBy(x => x.MatchId).ToDictionary(x => x.Key, x => (IList<MatchVideo>)x.ToList())
                    : new Dictionary<int, IList<MatchVideo>>();
                // Done after the video lookup so that clubs, series, venues and officials are
                // fetched only for the matches that remain.
                if (_onlyMatchesWithVideo)
                    matchList = matchList.Where(x => videos.ContainsKey(x.MatchId)).ToList();

                var clubs = gaDataAccess.GetClubsByClubIds(null, matchList.SelectMany(x => x.GetTeamIds()).Distinct().ToList()).ToDictionary(x => x.ClubId);
                var series = gaDataAccess.GetSeriessBySeriesIds(null, matchList.Select(x => x.SeriesId).Distinct().ToList()).ToDictionary(x => x.SeriesId);
                var venues = gaDataAccess.GetVenuesByVenueIds(null, matchList.Select(x => x.VenueId).Distinct().ToList()).ToDictionary(x => x.VenueId);
                // Unset official slots hold FP.UnknownId and are left out of the lookup.
                var officials = gaDataAccess.GetOfficials(null, matchList.SelectMany(x => x.GetAllOfficialIds()).Where(x => x != FP.UnknownId).Distinct().ToList(), false, null).ToDictionary(x => x.OfficialId);

                // Logos are read for every stored file of each folder type, not only those for the
                // listed matches.
                var seriesLogos = GetLogos(dal, FPFolderType.SeriesLogo);
                var clubLogos = GetLogos(dal, FPFolderType.Club);
                // A series or team with no logo gets null; team ids 0 and 1 fill the two club logo
                // slots.
                return matchList.Select(x => new MatchItem(x, IsCricket, clubs, series, venues, officials,
                    videos.TryGetValue(x.MatchId, out IList<MatchVideo> v) ? v : null, FPColor.White)
                {
                    SeriesLogo = seriesLogos.TryGetValue(x.SeriesId, out string s) ? s : null,
                    ClubALogo = clubLogos.TryGetValue(x.GetTeamId(0), out string a) ? a : null,
                    ClubBLogo = clubLogos.TryGetValue(x.GetTeamId(1), out string b) ? b : null
                }).ToList();
            }
        }

        /// <summary>
        /// The logos of one folder type by the id of what they show: each logo's description holds its series' or club's id.
        /// </summary>
        Dictionary<int, string> GetLogos(IAppDataAccess dal, FPFolderType folderType)
        {
            var resolver = new StoredFileImageUrlResolver(_dalContainer.Preferences.GetStoredSiteId());
            var logos = new Dictionary<int, string>();
            foreach (var file in dal.GetStoredFilesByFolderTypes(new[] { folderType }))
            {
                // Descriptions that do not parse as an invariant-culture integer are skipped; when
                // two files give the same id, the later one wins.
                if (int.TryParse(file.Description, NumberStyles.Integer, CultureInfo.InvariantCulture, out int id))
                    logos[id] = resolver.GetImagePathFromStoredFileId(file.StoredFileId);
            }
            return logos;
        }

        /// <summary>
        /// Reads the list again and keeps the ticks of matches that are still listed.
        /// </summary>
        public Task Load()
        {
            // GetItems runs on the caller's thread; only the change to Items is sent to the main
            // thread.
            IsBusy = true;
            var newItems = GetItems();
            // Ticks are read before the swap; a ticked match that is no longer listed loses its
            // tick.
            var selected = new HashSet<int>(Items.Where(x => x.IsSelected).Select(x => x.Match.MatchId));
            foreach (var item in newItems)
                item.IsSelected = selected.Contains(item.Match.MatchId);
            // The returned task completes before this callback runs, so IsBusy may still be true
            // when the caller resumes.
            _device.BeginInvokeOnMainThread(() =>
            {
                // Clear and InsertRange act on the same instance, so views bound to Items stay
                // bound.
                Items.Clear();
                Items.InsertRange(0, newItems);
                OnPropertyChanged(nameof(HasItems));
                IsBusy = false;
            });
            return Task.CompletedTask;
        }

        /// <summary>
        /// The constructor has already read the list, so the first appearance does not read it
        /// again.
        /// </summary>
        public Task OnAppearing()
        {
            // The constructor's read is used once; the flag is cleared so every later appearance
            // calls Load.
            if (_isLoaded)
            {
                _isLoaded = false;
                OnPropertyChanged(nameof(HasItems));
                return Task.CompletedTask;
            }
            return Load();
        }

        public void OnParentSet(bool parentIsNull)
        {
            if (parentIsNull)
                RemoveOnSyncHandlers();
            else
                ApplyOnSyncHandlers();
        }

        void ApplyOnSyncHandlers()
        {
            // Removing before adding keeps a single subscription, because both the constructor and
            // OnParentSet call this method.
            _dalContainer.SyncSucceeded -= DALContainer_SyncSucceeded;
            _dalContainer.SyncSucceeded += DALContainer_SyncSucceeded;
            _reachability.NetworkStatusChanged -= Reachability_NetworkStatusChanged;
            _reachability.NetworkStatusChanged += Reachability_NetworkStatusChanged;
        }

        void RemoveOnSyncHandlers()
        {
            _dalContainer.SyncSucceeded -= DALContainer_SyncSucceeded;
            _reachability.NetworkStatusChanged -= Reachability_NetworkStatusChanged;
        }

        void Reachability_NetworkStatusChanged(object sender, NetworkStatus e)
        {
            OnPropertyChanged(nameof(IsNetworkAvailable));
        }

        /// <summary>
        /// async void because it is an event handler; an exception from Load is not returned to the
        /// code that raised the event.
        /// </summary>
        async void DALContainer_SyncSucceeded(object sender, TypedEventArgs<DbSyncResults> e)
        {
            // Clears the flag set by the Sync command before the list is read again.
            IsLoading = false;
            await Load();
        }

        /// <summary>
        /// CallerMemberName supplies the name of the calling property when none is passed.
        /// </summary>
        void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
