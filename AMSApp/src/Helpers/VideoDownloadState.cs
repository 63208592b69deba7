/*
 * Holds video download state: the item in progress, queued and paused items, and files already
 * downloaded.
 */
using System.Collections.Generic;

namespace AMSApp.Helpers
{
    public class VideoDownloadState
    {
        public DownloadItem CurrentlyDownloadingItem { get; set; }
        public List<DownloadItem> QueuedItems { get; set; }
        public IList<LocalVideoFile> DownloadedVideos { get; set; }
        public List<DownloadItem> Paused { get; set; } 

        /// <summary>
        /// Every member starts non-null, with an empty placeholder item, not null, as the current
        /// download.
        /// </summary>
        public VideoDownloadState()
        {
            CurrentlyDownloadingItem = new DownloadItem();
            QueuedItems = new List<DownloadItem>();
            DownloadedVideos = new List<LocalVideoFile>();
            Paused = new List<DownloadItem>();
        }
    }
}
