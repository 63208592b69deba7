/*
 * Coordinates stored-file transfers. Downloads can be queued by stored file id and priority, or
 * run at once with progress and cancellation. One or many stored files can be uploaded, and blob
 * tasks can be listed and deleted. Completion, progress and each kind of failure are reported
 * through separate events.
 */
using FenlaNor.AMS.DataAccess;
using FenlaNor.AMS.Metadata;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace FenlaNor.AMS.App
{
    public interface IFileHandler
    {
        bool DeleteBlobTask(string name);
        List<UploadDownloadTask> GetBlobClientTasks();
        /// <summary>
        /// Unlike DownloadFile, this call returns a Task&lt;bool&gt; the caller can await. It also
        /// accepts an IProgress whose Progress value can be updated during the transfer, and a
        /// CancellationToken to stop it.
        /// </summary>
        Task<bool> DownloadFileNow(int storedFileId, IProgress progress, CancellationToken cancellationToken);

        IFileUpload FileUpload { get; }

        /// <summary>
        /// Returns void, so a queued download's completion and failures reach callers through the
        /// Download events rather than a return value.
        /// </summary>
        void DownloadFile(int storedFileId, int priority);

        /// <summary>
        /// The batch upload returns void, while UploadFile returns a Task&lt;bool&gt; for a single
        /// file.
        /// </summary>
        void UploadFiles(IList<StoredFile> storedFiles, SiteParametersContext store);
        Task<bool> UploadFile(StoredFile file, SiteParametersContext store);

        event EventHandler<TypedEventArgs<int>> DownloadFileCompleted;
        event EventHandler<EventArgs> DownloadFileTimeoutError;
        event EventHandler<EventArgs> DownloadFileCommunicationsError;
        event EventHandler<SyncFailedEventArgs> DownloadFailedAuthenticationError;
        event EventHandler<TypedEventArgs<string>> UploadStoredFileCompleted;
        event EventHandler<ProgressEventArgs> UploadFileProgress;
        event EventHandler<TypedEventArgs<string>> UploadStoredFileStarted;
        event EventHandler<TypedEventArgs<UploadError>> UploadError;
        event EventHandler<EventArgs> DownloadFileNotFoundError;
        event EventHandler<EventArgs> DownloadFileCancelledError;
        event EventHandler<TypedEventArgs<int>> Error;
    }
}
