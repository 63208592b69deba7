/*
 * Loads every match stored on the device, together with its videos and clubs, turns the matches
 * into download items, and groups those items by match date for display. The constructor runs Load
 * synchronously and only then subscribes to the video store's download status event, which passes
 * every update on to every raw item. Selecting an item opens a download page for that one match
 * when a network is available, and otherwise shows an alert. Dispose unsubscribes the store
 * handler and the progress model's handlers, clears RawItems and asks each grouped item to remove
 * its handlers.
 */
using AMSApp.Helpers;
using DevExpress.XamarinForms.Scheduler;
using DalneTor.Core;
using DalneTor.GameAnalysis;
using DalneTor.GameAnalysis.Core;
using DalneTor.GameAnalysis.EventRef;
using DalneTor.GameAnalysis.Expressions;
using DalneTor.GameAnalysis.Metadata;
using DalneTor.Metadata;
using DalneTor.Playlist.NonCricket;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Expressions;
using FenlaNor.AMS.Metadata;
using FenlaNor.Central.Sync;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace AMSApp.ViewModels
{
    public class RemoteVideoViewModel : INotifyPropertyChanged, IDisposable, ISupportNavigationManager
    {
        /// <summary>
        /// Each key is a formatted match-date string, so all items whose matches fall on the same
        /// calendar day share one group.
        /// </summary>
        private List<IGrouping<string, MatchDownloadItem>> _items;
        private bool _isBusy;
        private ICommand _selectItemCommand;
        private ICommand _showQueueCommand;
        private DownloadProgressModel _progressModel;
        private IReachability _reachabilty = Resolver.Resolve<IReachability>();
        private IList<Match> _matches;
        /// <summary>
        /// Keyed by video filename, keeping only the first video found for each filename.
        /// </summary>
        private Dictionary<string, MatchVideo> _matchVideos;
        private IAMSStrings _amsStrings = Resolver.Resolve<IAMSStrings>();
        private ICommandFactory _commandFactory = Resolver.Resolve<ICommandFactory>();
        private IVideoStore _videoStore = Resolver.Resolve<IVideoStore>();
        /// <summary>
        /// Keyed by ClubId and built from the team ids of all loaded matches.
        /// </summary>
        private Dictionary<int, Club> _clubDictionary;
        private ProductParams _productParams;
        private SiteParametersContext _store;

        public DbAccessLayerContainer DALContainer { get; set; }
        /// <summary>
        /// Flat list kept alongside the groups so that status updates can reach every item
        /// directly.
        /// </summary>
        public IList<MatchDownloadItem> RawItems { get; set; }
        public INavigationManager NavigationManager { get; set; }
        public List<IGrouping<string, MatchDownloadItem>> Items
        {
            get
            {
                return _items;
            }
            set
            {
                _items = value;
                // Raising PropertyChanged here lets a bound list refresh when Load replaces the
                // groups.
                OnPropertyChanged();
            }
        }

        public string Title
        {
            get
            {
                return _amsStrings.RemoteVideo;
            }
        }

        public bool IsBusy
        {
            get
            {
                return _isBusy;
            }
            set
            {
                _isBusy = value;
                OnPropertyChanged();
            }
        }

        public ICommand SelectItemCommand
        {
            get
            {
                // The command is created on first access and cached; its can-execute delegate
                // always returns true, so network availability is checked only when the command
                // runs.
                return _selectItemCommand ?? (_selectItemCommand = _commandFactory.Create(async (matchItem) =>
                {
                    if (_reachabilty.IsNetworkAvailable)
                    {
                        // The selected item's match is passed as a one-element array.
                        var viewModel = new DownloadTacticalVideoViewModel(DALContainer, new Match[] { ((MatchDownloadItem)matchItem).Match }, null);
                        await NavigationManager.GetNavigation().PushAsync<DownloadTacticalVideoViewModel>(viewModel);
                    }
                    else
                    {
                        await NavigationManager.GetDialog().DisplayAlert(_amsStrings.NoNetworkConnection, _amsStrings.PleaseMakeSureYoureConnectedToAWiFiOrMobileNetwork, _amsStrings.OK);
                    }
                }, (nothing) => true));
            }
        }

        public ICommand ShowQueueCommand
        {
            get
            {
                // Cached in the same way as SelectItemCommand, and always executable.
                return _showQueueCommand ?? (_showQueueCommand = _commandFactory.Create(async (nothing) =>
                {
                    var viewModel = new DownloadQueueViewModel(DALContainer);
                    await NavigationManager.GetNavigation().PushAsync<DownloadQueueViewModel>(viewModel);
                }, (nothing) => true));
            }
        }

        public int NavBarColor { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling property's name, for example "IsBusy" when called
        /// from that setter.
        /// </summary>
        void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public DownloadProgressModel ProgressModel
        {
            get
            {
                return _progressModel;
            }
            set
            {
                _progressModel = value;
                OnPropertyChanged();
            }
        }

        public RemoteVideoViewModel(DbAccessLayerContainer dalContainer)
        {
            // Starting with an empty list keeps Items non-null before Load assigns the grouped
            // result.
            Items = new List<IGrouping<string, MatchDownloadItem>>();

            DALContainer = dalContainer;
            Load();

            // The store keeps a reference to this view model until RemoveEventHandlers removes the
            // handler.
            _videoStore.DownloadStatusUpdate += _videoStore_DownloadStatusUpdate;
        }

        private void _videoStore_DownloadStatusUpdate(object sender, DownloadStatusUpdate arg)
        {
            // RawItems is null until Load assigns it.
            if (RawItems != null)
            {
                foreach (var dons in RawItems)
                {
                    // Every update is passed to every item; any filtering happens inside Update.
                    dons.Update(sender, arg);
                }
            }
        }

        public void RemoveEventHandlers()
        {
            if (_videoStore != null)
            {
                _videoStore.DownloadStatusUpdate -= _videoStore_DownloadStatusUpdate;
            }
            ProgressModel.RemoveEventHandlers();
        }

        public void Dispose()
        {
            RemoveEventHandlers();
            if (RawItems != null)
                RawItems.Clear();
            if (Items != null)
                foreach (var group in Items)
                {
                    group.ForEach(x => x.RemoveEventHandlers());
                }
        }

        public void Load()
        {
            IsBusy = true;
            // Both handles are disposed at the end of the block, so each query is materialised
            // with ToList or ToDictionary inside it.
            using (IAppDataAccess dal = DALContainer.OpenDAL())
            using (IGADataAccess gaDataAccess = DALContainer.OpenGADataAccess())
            {
                this._productParams = AppProductParams.GetProductParams(dal, DALContainer.UserContext.Region);

                // 28 leaves the club, player, official and person filters off, so every match on
                // the device is a candidate.
                this._matches = gaDataAccess.GetMatches(null, null, FP.UnknownId, FP.UnknownId, FP.UnknownId, FP.UnknownId, null, null).ToList();
                // Videos are fetched for exactly the loaded match ids.
                var matchVideos = gaDataAccess.GetMatchVideos(null, _matches.Select(x => x.MatchId).ToList());
                // Distinct collapses team ids shared across matches; ToDictionary throws if the
                // same ClubId comes back twice.
                this._clubDictionary = gaDataAccess.GetClubsByClubIds(null, _matches.SelectMany(x => x.GetTeamIds()).Distinct().ToList()).ToDictionary(x => x.ClubId);
                // Two video records with the same filename end up as one entry, the first one
                // returned.
                this._matchVideos = matchVideos.GroupBy(x => x.Filename).ToDictionary(x => x.Key, x => x.First());

                // The cricket flag decides which date GetMatchDate returns for each match.
                bool isCricket = MenuHelper.IsCricket(_productParams, Resolver.Resolve<IPlatformApp>());

                // Only matches with at least one video are listed, each with its own videos.
                RawItems = MatchDownloadItem.GetMatchItems(_matches, matchVideos, _clubDictionary, _videoStore, _amsStrings, _productParams);
                // The progress model receives the same matches, videos-by-filename and clubs, so
                // both views work from one snapshot.
                ProgressModel = new DownloadProgressModel(_videoStore, _amsStrings, _matches, _productParams, _matchVideos, _clubDictionary, Resolver.Resolve<IPlatformApp>());

                // GroupBy keeps groups in the order their first item appears in RawItems. The key
                // uses the current culture: abbreviated day name, day without a leading zero,
                // abbreviated month, and a four-digit year.
                Items = RawItems
                    .GroupBy(x =>
                    {
                        var d = x.Match.GetMatchDate(isCricket);
                        return d.Date.ToString("ddd d MMM yyyy");
                    })
                    .ToList();

            }
            // Load runs synchronously, so both IsBusy changes happen within this one call.
            IsBusy = false;
        }
    }
}
