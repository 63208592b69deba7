/*
 * Shows one downloadable video as a check box row whose text stays fixed while its description and
 * enabled state follow its download status and progress. Setting DownloadStatus or Progress raises
 * change events for the properties derived from them, so a bound row redraws its label and whether
 * it can be picked.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;
using AMSApp.ViewModels;
using FenlaNor.AMS.App;

namespace AMSApp.Helpers.Checkable
{
    /// <summary>
    /// A video of the download picker: the file to fetch, its sources at each quality, and how far
    /// its download has got. Only a video not yet fetched, or paused, can be picked.
    /// </summary>
    public class VideoCheckableItem : ICheckableItem
    {
        private readonly IAMSStrings _amsStrings;
        private bool _checked;
        /// <summary>
        /// The status decides both the label and whether the row can be checked.
        /// </summary>
        private DownloadTacticalVideoViewModel.DownloadStatus _downloadStatus;
        /// <summary>
        /// May be null before any progress is reported. Description then shows the downloading text
        /// alone.
        /// </summary>
        private DownloadProgressMessage _progress;

        public VideoCheckableItem(string filename, string text, IList<VideoPeriodQualityAngle> sources, IAMSStrings amsStrings)
        {
            Filename = filename;
            Text = text;
            Sources = sources;
            _amsStrings = amsStrings;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string Filename { get; }
        public IList<VideoPeriodQualityAngle> Sources { get; }
        public string Text { get; }

        public DownloadTacticalVideoViewModel.DownloadStatus DownloadStatus
        {
            get => _downloadStatus;
            set
            {
                _downloadStatus = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(Description));
                // IsEnabled is derived from the status, so it is re-announced here. Progress does
                // not affect it, so its setter leaves it out.
                OnPropertyChanged(nameof(IsEnabled));
            }
        }

        public DownloadProgressMessage Progress
        {
            get => _progress;
            set
            {
                _progress = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(Description));
            }
        }

        public string Description
        {
            get
            {
                switch (DownloadStatus)
                {
                    case DownloadTacticalVideoViewModel.DownloadStatus.Downloading:
                        // P0 shows the fraction as a whole percentage in the current culture. For
                        // example, a progress of 0.42 appends 42% in an English culture.
                        return Progress == null ? _amsStrings.Downloading : _amsStrings.Downloading + " " + Progress.Progress.ToString("P0", CultureInfo.CurrentCulture);
                    case DownloadTacticalVideoViewModel.DownloadStatus.Queued:
                        return _amsStrings.Queued;
                    case DownloadTacticalVideoViewModel.DownloadStatus.Paused:
                        return _amsStrings.Paused;
                    case DownloadTacticalVideoViewModel.DownloadStatus.Downloaded:
                        return _amsStrings.Downloaded;
                    // Any status not listed above, including the initial one, reads as available
                    // for download.
                    default:
                        return _amsStrings.AvailableForDownload;
                }
            }
        }

        /// <summary>
        /// The shared helper decides which statuses allow the video to be picked.
        /// </summary>
        public bool IsEnabled => DownloadVideoForPlaylistHelper.GetIsEnabled(DownloadStatus);

        public bool Checked
        {
            get => _checked;
            set
            {
                _checked = value;
                OnPropertyChanged();
            }
        }

        public string Image => string.Empty;
        public bool HasImage => false;
        public int BackgroundColorArgb => FPColor.White;
        public int TextColorArgb => FPColor.Black;
        public CheckableItemType Type => CheckableItemType.SelectionCheckBox;

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
