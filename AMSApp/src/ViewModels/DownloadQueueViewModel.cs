/*
 * Lists the unfinished video downloads from the video store as rows labelled downloading, queued
 * or paused. The list is rebuilt on each appearance, on each status update from the store and
 * after any action on a row. Progress events update the matching row's percentage text and, for
 * the current download, the overall progress value. Store event handlers are attached in the
 * constructor and are reattached or detached as the page gains or loses a parent.
 * GetFileNameWithExtension is shared with the tactical video page so both build the same stored
 * file names.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using AMSApp.Helpers;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Metadata;

namespace AMSApp.ViewModels
{
    /// <summary>
    /// The video downloads of this device that are not finished: the one downloading, the queued
    /// and the paused ones, with the progress of the current one. A row can be paused, resumed or
    /// removed.
    /// </summary>
    public class DownloadQueueViewModel : INotifyPropertyChanged, ISupportNavigationManager, ISupportAppearing, ISupportOnParentSet
    {
        /// <summary>
        /// Downloaded videos are kept as MP4 files.
        /// </summary>
        const string VideoExtension = ".mp4";

        ICommandFactory _commandFactory = Resolver.Resolve<ICommandFactory>();
        IVideoStore _videoStore = Resolver.Resolve<IVideoStore>();
        IFPDevice _device = Resolver.Resolve<IFPDevice>();
        IAMSStrings _amsStrings = Resolver.Resolve<IAMSStrings>();
        /// <summary>
        /// Read once in the constructor inside an open data access scope; only the nav bar colour
        /// is taken from it.
        /// </summary>
        readonly SiteParametersContext _store;
        ObservableCollection<VideoListItem> _items = new ObservableCollection<VideoListItem>();
        VideoListItem _selectedItem;
        /// <summary>
        /// Name of the item that was downloading at the last Load, or empty. Progress events for
        /// this name drive DownloadProgressPercentage.
        /// </summary>
        string _currentFileName = string.Empty;
        double _downloadProgressPercentage;
        string _downloadProgressString = string.Empty;
        bool _isBusy;
        ICommand _selectItemCommand;

        public DownloadQueueViewModel(DbAccessLayerContainer dalContainer)
        {
            DALContainer = dalContainer;
            // The store lookup runs inside an open data access layer, which is disposed as soon as
            // the store is read.
            using (dalContainer.OpenDAL())
            {
                _store = dalContainer.UserContext.GetStore();
            }
            // Subscribes at once, so progress events are handled even before OnParentSet runs.
            ApplyHandlers();
        }

        public INavigationManager NavigationManager { get; set; }

        public DbAccessLayerContainer DALContainer { get; set; }

        public string Title => _amsStrings.PendingDownloads;

        public int NavBarColor => _store.IOSAssessmentEntryAppNavBarBackgroundColor;

        public ObservableCollection<VideoListItem> Items
        {
            get { return _items; }
            set
            {
                _items = value;
                OnPropertyChanged();
            }
        }

        public VideoListItem SelectedItem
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
        /// Pause or resume (when the store can) and remove the tapped download.
        /// </summary>
        public ICommand SelectItemCommand => _selectItemCommand ?? (_selectItemCommand = _commandFactory.Create(async (object item) =>
        {
            var videoItem = item as VideoListItem;
            // Clears the selection so the same row can be tapped again; the row itself arrives as
            // the command parameter.
            SelectedItem = null;
            if (videoItem == null)
                return;
            // The paused state is read back from the row's label, so this holds only while Load
            // labels paused rows with this same string.
            var isPaused = videoItem.Description == _amsStrings.Paused;
            // Stores that cannot pause offer only Delete and Cancel in the sheet.
            var buttons = _videoStore.SupportsPauseAndResumeDownload()
                ? new[] { isPaused ? _amsStrings.Resume : _amsStrings.Pause }
                : new string[0];
            var chosen = await NavigationManager.GetDialog().DisplayActionSheet(videoItem.Text, _amsStrings.Cancel, _amsStrings.Delete, buttons);
            // Any answer other than Pause, Resume or Delete returns without reloading.
            if (chosen == _amsStrings.Pause)
                await _videoStore.PauseAsyncByFilename(videoItem.Text);
            else if (chosen == _amsStrings.Resume)
                await _videoStore.ResumeDownloadByFileName(videoItem.Text);
            else if (chosen == _amsStrings.Delete)
            {
                // The same two-step removal as the tactical video page's DeleteCommand: existing
                // data first, then the file entry.
                await _videoStore.DeleteExistingData(videoItem.Text);
                await _videoStore.Delete(videoItem.Text);
            }
            else
                return;
            // Reload so the row shows its new state or disappears.
            await Load();
        }));

        /// <summary>
        /// The name of a video file as stored on the device: the name given, with the video
        /// extension added when it has none ("123#A" becomes "123#A.mp4").
        /// </summary>
        public static string GetFileNameWithExtension(string filename)
        {
            // Null and empty both give empty, never ".mp4" on its own.
            if (string.IsNullOrEmpty(filename))
                return string.Empty;
            // An existing extension is kept, so "a.mov" stays "a.mov".
            return string.IsNullOrEmpty(Path.GetExtension(filename)) ? filename + VideoExtension : filename;
        }

        public async Task Load()
        {
            IsBusy = true;
            var state = await _videoStore.GetVideoDownloadState(false);
            var items = new ObservableCollection<VideoListItem>();
            // The current download always comes first, then the queued rows, then the paused ones,
            // each group in the store's order.
            _currentFileName = state.CurrentlyDownloadingItem?.FileName ?? string.Empty;
            if (!string.IsNullOrEmpty(_currentFileName))
                items.Add(new VideoListItem(_currentFileName, _amsStrings.Downloading));
            foreach (var x in state.QueuedItems)
                items.Add(new VideoListItem(x.FileName, _amsStrings.Queued));
            foreach (var x in state.Paused)
                items.Add(new VideoListItem(x.FileName, _amsStrings.Paused));
            // Replaces the whole collection instead of editing it, so bound lists refresh through
            // PropertyChanged on Items.
            Items = items;
            // Counts rows of all three kinds: one downloading and two queued give "3 " followed by
            // DownloadsRemaining.
            DownloadProgressString = items.Count == 0
                ? _amsStrings.NoActiveDownloads
                : items.Count.ToString(CultureInfo.CurrentUICulture) + " " + _amsStrings.DownloadsRemaining;
            // The progress value is reset only when nothing is downloading. Otherwise it keeps its
            // last value until the next progress event.
            if (string.IsNullOrEmpty(_currentFileName))
                DownloadProgressPercentage = 0;
            IsBusy = false;
        }

        public Task OnAppearing()
        {
            return Load();
        }

        public void OnParentSet(bool parentIsNull)
        {
            // Detaching on removal stops the store's events from reaching a page that is no longer
            // shown.
            if (parentIsNull)
            {
                _videoStore.DownloadProgressChanged -= VideoStore_DownloadProgressChanged;
                _videoStore.DownloadStatusUpdate -= VideoStore_DownloadStatusUpdate;
            }
            else
                ApplyHandlers();
        }

        void ApplyHandlers()
        {
            // Removing before adding keeps one subscription of each handler, even though this runs
            // from both the constructor and OnParentSet.
            _videoStore.DownloadProgressChanged -= VideoStore_DownloadProgressChanged;
            _videoStore.DownloadProgressChanged += VideoStore_DownloadProgressChanged;
            _videoStore.DownloadStatusUpdate -= VideoStore_DownloadStatusUpdate;
            _videoStore.DownloadStatusUpdate += VideoStore_DownloadStatusUpdate;
        }

        void VideoStore_DownloadProgressChanged(object sender, DownloadProgressMessage e)
        {
            // Updates to bound rows and properties are posted to the main thread, whatever thread
            // raised the event.
            _device.BeginInvokeOnMainThread(() =>
            {
                // Names match ignoring case. Progress is a fraction, so 0.4 shows as "40%".
                var item = Items.FirstOrDefault(x => string.Equals(x.Text, e.Name, StringComparison.OrdinalIgnoreCase));
                if (item != null)
                    item.ProgressText = (e.Progress * 100).ToString("0", CultureInfo.CurrentUICulture) + "%";
                if (string.Equals(e.Name, _currentFileName, StringComparison.OrdinalIgnoreCase))
                    DownloadProgressPercentage = e.Progress;
            });
        }

        void VideoStore_DownloadStatusUpdate(object sender, DownloadStatusUpdate e)
        {
            // Any status change rebuilds the whole list on the main thread.
            _device.BeginInvokeOnMainThread(async () => await Load());
        }

        public event PropertyChangedEventHandler PropertyChanged;

        void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
