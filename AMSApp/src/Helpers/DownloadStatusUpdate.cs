using AMSApp.ViewModels;

namespace AMSApp.Helpers
{
    /// <summary>
    /// The video store's news that a file's download changed state.
    /// </summary>
    public class DownloadStatusUpdate
    {
        public DownloadStatusUpdate(string fileName, DownloadTacticalVideoViewModel.DownloadStatus status)
        {
            FileName = fileName;
            Status = status;
        }

        public string FileName { get; }
        public DownloadTacticalVideoViewModel.DownloadStatus Status { get; }
    }
}
