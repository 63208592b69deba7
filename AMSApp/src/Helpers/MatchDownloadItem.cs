/*
 * Represents one match as a row in a download list, with the match name as Text and a download
 * status line as Description. GetMatchItems builds one item for each match that has videos and
 * passes each item only its own videos. The status is computed lazily. The first read of
 * Description starts an asynchronous load from the video store. Later download updates for any of
 * this match's files recompute it and raise PropertyChanged, so a bound view refreshes.
 * RemoveEventHandlers detaches Update from the store's DownloadStatusUpdate event.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Linq;
using DalneTor.GameAnalysis.Metadata;
using AMSApp.ViewModels;
using FenlaNor.AMS.App;
using System.IO;
using DalneTor.GameAnalysis;
using FenlaNor.AMS.AMSData;
namespace AMSApp.Helpers
{
    public class MatchDownloadItem : IListItem, INotifyPropertyChanged
    {
        public Match Match;
        IAMSStrings _amsStrings;
        ProductParams _productParams;
        IList<MatchVideo> _matchVideos;
        Dictionary<int, Club> _clubDictionary;
        IVideoStore _videoStore;
        IAppInfo _appInfo;

        public bool IsEnabled { get { return true; } }

        public IFPImageSource ImageSource
        {
            get
            {
                return null;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Holds the "available for download" text set by the constructor until the first status
        /// load replaces it.
        /// </summary>
        private string _description = string.Empty;
        public MatchDownloadItem(Match match, IList<MatchVideo> matchVideos, Dictionary<int, Club> clubDictionary, IVideoStore videoStore, IAMSStrings amsStrings, ProductParams productParams, IAppInfo appInfo)
        {
            _appInfo = appInfo;
            _clubDictionary = clubDictionary;
            _matchVideos = matchVideos;
            _amsStrings = amsStrings;
            _description = _amsStrings.AvailableForDownload;
            _productParams = productParams;
            _videoStore = videoStore;
            Match = match;
        }

        /// <summary>
        /// Handles the store's download status event. It reloads only when the updated file belongs
        /// to this match, so updates for other matches' videos leave this row untouched.
        /// </summary>
        public async void Update(object sender, DownloadStatusUpdate arg)
        {
            var files = _matchVideos.Select(x => Path.GetFileNameWithoutExtension(x.Filename)).ToList();
            // Both names are compared without extension: "abc.mp4" and "abc" match.
            string fileName = Path.GetFileNameWithoutExtension(arg.FileName);
             if (files.Contains(fileName))
            {
                await Load(_videoStore);
            }
        }

        async void Load()
        {
            await Load(_videoStore);
        }

        /// <summary>
        /// Fetches the store's current download state and turns it into status text for this match
        /// alone, by passing its id as the only element of the id array. Assigning Description
        /// raises the change notification.
        /// </summary>
        async Task Load(IVideoStore videoStore)
        {
            var state = await videoStore.GetVideoDownloadState(true);
            Description = DownloadTacticalVideoViewModel.GetStatusText(_matchVideos, state, _amsStrings, _productParams, new int[] { Match.MatchId }, string.Empty);
        }

        public int BackgroundColorArgb { get { return FPColor.White; } }

        public string Description
        {
            get
            {
                // The first read starts the load without waiting for it and returns the current
                // text at once. IsLoaded is set right after, so later reads never start another
                // load.
                if(IsLoaded == false)
                {
                    Load();
                    IsLoaded = true;
                }
                return _description;
            }
            set
            {
                var oldValue = _description;
                _description = value;
                // Notifies only on a real change, so a reload that yields the same text raises
                // nothing.
                if (oldValue != value)
                {
                    OnPropertyChanged("Description");
                }
            }
        }

        public bool IsLoaded { get; set; } = false;

        public int ForegroundColorArgb { get { return FPColor.Black; } }

        public string ImageUrl { get { return string.Empty; } }

        public int SelectedBackgroundColorArgb { get { return FPColor.LightBlue; } }

        public int SelectedForegroundColorArgb { get { return FPColor.White; } }

        public string Text
        {
            get
            {
                return GetMatchName(_clubDictionary, Match);
            }
        }

        public static string GetMatchName(Dictionary<int, Club> clubDictionary, Match match)
        {
            Club club1;
            Club club2;
            string name = String.Empty;
            // A name is produced only when the clubs for both team ids, 0 and 1, are in the club
            // dictionary. If either club is missing, the result is an empty string.
            if (clubDictionary.TryGetValue(match.GetTeamId(0), out club1) && clubDictionary.TryGetValue(match.GetTeamId(1), out club2))
            {
                name = MatchInfo.GetMatchName(club1.Name, club2.Name);
            }
            return name;
        }

        /// <summary>
        /// Shows the match date as the current culture's short date followed by a 12-hour time with
        /// an AM/PM designator.
        /// </summary>
        public string Date { get { return string.Format("{0:d} {0:h:mm tt}", Match.GetMatchDate(MenuHelper.IsCricket(_productParams, _appInfo))); } }

        public string Tooltip { get { return string.Empty; } }
        public int Value { get { return Match.MatchId; } }

        public static IList<MatchDownloadItem> GetMatchItems(IList<Match> matches, IList<MatchVideo> matchVideos, Dictionary<int, Club> clubDictionary, IVideoStore videoStore, IAMSStrings amsStrings, ProductParams productParams)
        {
            // The resolved platform app is handed to every item as its IAppInfo, which Date uses.
            IPlatformApp platformApp = Resolver.Resolve<IPlatformApp>();
            // Groups videos by match id so each match gets only its own files. A match with no
            // videos has no entry and is skipped: for example, matches 7 and 8 with videos only
            // for 7 yield a single item.
            Dictionary<int, List<MatchVideo>> matchVideoDictionary = matchVideos.GroupBy(x => x.MatchId).ToDictionary(x => x.Key, x => x.ToList());
            List<MatchDownloadItem> matchItems = new List<MatchDownloadItem>();
            foreach (Match match in matches)
            {
                List<MatchVideo> matchVideosForMatch;
                if (matchVideoDictionary.TryGetValue(match.MatchId, out matchVideosForMatch))
                {
                    matchItems.Add(new MatchDownloadItem(match, matchVideosForMatch, clubDictionary, videoStore, amsStrings, productParams, platformApp));
                }
            }
            return matchItems;
        }

        public void RemoveEventHandlers()
        {
            _videoStore.DownloadStatusUpdate -= Update;
        }
    }
}
