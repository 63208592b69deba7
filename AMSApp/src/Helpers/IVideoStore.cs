/*
 * Manages local video files and their downloads. It covers listing, sizes, copying, and renaming
 * and deleting with permission checks. It runs a download queue that can be paused and resumed,
 * and raises events for progress, completion and status updates.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using AMSApp.ViewModels;
using FenlaNor.AMS.App;

namespace AMSApp.Helpers
{
    public interface IVideoStore
    {
        Task<string> Copy(string name);
        Task<IList<string>> GetLocalVideoFileNames();
        /// <summary>
        /// Reports whether the implementation supports pausing and resuming downloads.
        /// </summary>
        bool SupportsPauseAndResumeDownload();

        bool AllowCellularAccess { get; set; }

        Task<bool> CanRename(string fileName);
        Task<bool> CanDelete(string fileName);

        /// <summary>
        /// Delete comes in a list form and a single-name form, and both report the outcome as a
        /// bool.
        /// </summary>
        Task<bool> Delete(IList<string> fileNames);
        Task<bool> Delete(string fileName);
        Task<VideoDownloadState> GetVideoDownloadState(bool useCachedData);
        Task<bool> IsDownloadingByFileName(string filename);
        Task ResumeDownloadByFileName(string fileName);
        Task<DownloadProgressMessage> GetDataByFileName(string fileName);
        Task<bool> DeleteExistingData(string fileName);
        Task<bool> HasDataByFileName(string filename);
        /// <summary>
        /// File-name conventions differ between these queries: paused files come back with their
        /// extension, queued and downloading ones without it, and PauseAsyncByFilename expects a
        /// name with its extension.
        /// </summary>
        Task<IList<string>> GetFileNamesWithDataWhichArePausedWithExtension();
        Task<IList<string>> GetFileNamesInQueueWithoutExtension();
        Task<IList<string>> GetFileNamesCurrentlyDownloadingWithoutExtension();
        void PauseAll();
        Task<object> PauseAsyncByFilename(string filenameWithExtension);
        void Rename(string oldName, string newName);
        event EventHandler<DownloadProgressMessage> DownloadProgressChanged;
        event EventHandler<string> DownloadCompleted;
        event EventHandler<DownloadStatusUpdate> DownloadStatusUpdate;
        Task DownloadFile(string src, string dest);

        Task<long> GetSize(string fileName);
        Task<int> GetNumberOfDownloads();

        Task<IList<LocalVideoFile>> GetLocalVideoFiles(IList<string> filenames);
    }
}
