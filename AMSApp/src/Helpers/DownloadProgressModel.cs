/*
 * Turns the video store's download events into two bindable values, a progress fraction and a
 * status line, raising PropertyChanged on each set. On construction it subscribes to the store and
 * counts the downloads once. Each status update counts again, while each progress message rewrites
 * the line with the video's name and percentage. Both handlers do their work on the main thread
 * through the device. A null video store leaves the model idle: no subscriptions, no count, an
 * empty line and zero progress.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using DalneTor.GameAnalysis;
using DalneTor.GameAnalysis.Metadata;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.App;

namespace AMSApp.Helpers
{
    /// <summary>
    /// The download bar of the video pages: how far the current download has got, which match
    /// video it is, and how many downloads remain. It follows the video store's events until
    /// RemoveEventHandlers.
    /// </summary>
    public class DownloadProgressModel : INotifyPropertyChanged
    {
        readonly IVideoStore _videoStore;
        readonly IAMSStrings _amsStrings;
        readonly IList<Match> _matches;
        readonly ProductParams _productParams;
        readonly Dictionary<string, MatchVideo> _matchVideos;
        readonly Dictionary<int, Club> _clubDictionary;
        /// <summary>
        /// Resolved when the model is built; both event handlers need it to reach the main thread.
        /// </summary>
        readonly IFPDevice _device = Resolver.Resolve<IFPDevice>();
        double _downloadProgressPercentage;
        string _downloadProgressString = string.Empty;

        /// <summary>
        /// matchVideos is keyed by file name; the matches and clubs name the match a file belongs to.
        /// </summary>
        public DownloadProgressModel(IVideoStore videoStore, IAMSStrings amsStrings, IList<Match> matches, ProductParams productParams,
            Dictionary<string, MatchVideo> matchVideos, Dictionary<int, Club> clubDictionary, IAppInfo appInfo)
        {
            _videoStore = videoStore;
            _amsStrings = amsStrings;
            _matches = matches;
            _productParams = productParams;
            _matchVideos = matchVideos;
            _clubDictionary = clubDictionary;
            if (_videoStore != null)
            {
                _videoStore.DownloadProgressChanged += VideoStore_DownloadProgressChanged;
                _videoStore.DownloadStatusUpdate += VideoStore_DownloadStatusUpdate;
                // Load is async void because a constructor can't await, so the constructor returns
                // before the count arrives and the line is set later.
                Load();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Holds the fraction from 0 to 1 that DownloadProgressMessage.Progress gives, not a value
        /// from 0 to 100.
        /// </summary>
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
        /// Counts the current and queued downloads; with none, the bar shows that nothing is
        /// downloading.
        /// </summary>
        async void Load()
        {
            await LoadAsync();
        }

        async Task LoadAsync()
        {
            var state = await _videoStore.GetVideoDownloadState(false);
            var currentFileName = state.CurrentlyDownloadingItem?.FileName ?? string.Empty;
            // The file being downloaded counts as one remaining, e.g. two queued plus one in
            // progress gives "3 " followed by the downloads-remaining text.
            int count = state.QueuedItems.Count + (string.IsNullOrEmpty(currentFileName) ? 0 : 1);
            DownloadProgressString = count == 0
                ? _amsStrings.NoActiveDownloads
                : count.ToString(CultureInfo.CurrentUICulture) + " " + _amsStrings.DownloadsRemaining;
            // While a file is still downloading, the bar keeps the last fraction the progress
            // handler set; it resets only when nothing is current.
            if (string.IsNullOrEmpty(currentFileName))
                DownloadProgressPercentage = 0;
        }

        void VideoStore_DownloadProgressChanged(object sender, DownloadProgressMessage e)
        {
            _device.BeginInvokeOnMainThread(() =>
            {
                DownloadProgressPercentage = e.Progress;
                // A progress of 0.456 shows as "46%", since the "0" format rounds to a whole
                // number.
                DownloadProgressString = _amsStrings.Downloading + " " + GetVideoName(e.Name) + " "
                    + (e.Progress * 100).ToString("0", CultureInfo.CurrentUICulture) + "%";
            });
        }

        void VideoStore_DownloadStatusUpdate(object sender, DownloadStatusUpdate e)
        {
            // A status change is answered by reading the store's state again, so the count
            // reflects the queue as it stands now.
            _device.BeginInvokeOnMainThread(async () => await LoadAsync());
        }

        /// <summary>
        /// "Club A v Club B Period 2" for a known match video, else the file name.
        /// </summary>
        string GetVideoName(string fileName)
        {
            // The file name is tried as a key first, then without its extension, e.g. "clip.mp4"
            // and then "clip". With no entry, no matching match or an empty match name, it falls
            // back to the file name without its extension.
            if (_matchVideos.TryGetValue(fileName, out MatchVideo video) || _matchVideos.TryGetValue(Path.GetFileNameWithoutExtension(fileName), out video))
            {
                var match = _matches.FirstOrDefault(x => x.MatchId == video.MatchId);
                if (match != null)
                {
                    var name = MatchDownloadItem.GetMatchName(_clubDictionary, match);
                    if (!string.IsNullOrEmpty(name))
                        return name + " " + _productParams.PeriodStringUL + " " + video.VideoSeqNo.ToString(CultureInfo.CurrentUICulture);
                }
            }
            return Path.GetFileNameWithoutExtension(fileName);
        }

        /// <summary>
        /// The store's events hold references to this model's handlers, so until this is called the
        /// model stays reachable from the store and keeps updating.
        /// </summary>
        public void RemoveEventHandlers()
        {
            if (_videoStore != null)
            {
                _videoStore.DownloadProgressChanged -= VideoStore_DownloadProgressChanged;
                _videoStore.DownloadStatusUpdate -= VideoStore_DownloadStatusUpdate;
            }
        }
    }
}
