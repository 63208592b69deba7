/*
 * Low-level upload channel that posts a file to a URL along with a role membership token and an
 * access token. It lists and cancels running tasks and raises start, progress, completion and
 * error events.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace FenlaNor.AMS.App
{
    public interface IFileUpload
    {
        /// <summary>
        /// Retrieves currently running tasks
        /// </summary>
        Task<IList<UploadDownloadTask>> GetTasks();

        event EventHandler<TypedEventArgs<string>> UploadFileCompleted;
        event EventHandler<TypedEventArgs<string>> UploadFileStarted;
        event EventHandler<TypedEventArgs<UploadError>> UploadFileError;
        event EventHandler<ProgressEventArgs> UploadFileProgress;

        /// <summary>
        /// data is a Func&lt;Stream&gt;, so the stream is created only when the implementation
        /// invokes it, not by the caller in advance.
        /// </summary>
        Task<bool> Post(string url, string filename, Func<Stream> data, string roleMembershipToken, string accessToken);
        Task<bool> Cancel(UploadDownloadTask value);
    }
}
