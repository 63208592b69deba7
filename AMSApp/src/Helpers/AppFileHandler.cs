/*
 * Moves stored files between the server and the device's encrypted cache for one user and site,
 * and reports each outcome through events rather than exceptions. Both downloads and uploads first
 * get tokens from the user's refresh token; if that fails, DownloadFailedAuthenticationError is
 * raised, for uploads too, and the work stops. Downloads run either at once or through a priority
 * queue shared by all instances. That queue is drained one file at a time by a single running
 * loop. Uploads read the encrypted file back, record a task and post through IFileUpload. The
 * server is told only after the uploader reports the name complete.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using AMSApp.DataAccess;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Metadata;

namespace AMSApp.Helpers
{
    /// <summary>
    /// Moves stored files between the server and the device's encrypted file cache. Downloads
    /// fetch the file from the server (at once, or queued by priority); uploads hand the cached
    /// file to the device's background uploader and tell the server when it has arrived.
    /// </summary>
    public class AppFileHandler : IFileHandler
    {
        /// <summary>
        /// Static, so the lock, queue and running flag are shared by every AppFileHandler;
        /// DownloadFile and ClearQueue on any instance act on one queue.
        /// </summary>
        private static readonly object _queueLock = new object();
        /// <summary>
        /// Pairs of stored file id (Key) and priority (Value), kept in descending priority so that
        /// index 0 is always taken next.
        /// </summary>
        private static readonly List<KeyValuePair<int, int>> _downloadQueue = new List<KeyValuePair<int, int>>();
        /// <summary>
        /// True while a ProcessQueue loop runs; it is read and written only under _queueLock, so at
        /// most one loop drains the queue.
        /// </summary>
        private static bool _isProcessingQueue;

        private readonly UserContext _userContext;
        private readonly IFPFileStorage _fileStorage;
        private readonly int _siteId;
        private readonly string _siteUrl;
        private readonly PreferencesHelper _preferences;
        /// <summary>
        /// Upload tasks for the UI; the list itself is the lock for both it and _uploads.
        /// </summary>
        private readonly List<UploadDownloadTask> _tasks = new List<UploadDownloadTask>();
        /// <summary>
        /// Maps the uploader's item name to its stored file id so the completion handler knows
        /// which file to report; the entry is removed when completion arrives.
        /// </summary>
        private readonly Dictionary<string, int> _uploads = new Dictionary<string, int>();

        public AppFileHandler(UserContext userContext, IFPFileStorage fileStorage, int siteId, string siteUrl, PreferencesHelper preferences, IFileUpload fileUpload)
        {
            _userContext = userContext;
            _fileStorage = fileStorage;
            _siteId = siteId;
            _siteUrl = siteUrl;
            _preferences = preferences;
            FileUpload = fileUpload;
            if (fileUpload != null)
            {
                // The uploader's start and progress events are re-raised with this handler as the
                // sender.
                fileUpload.UploadFileStarted += (s, e) => UploadStoredFileStarted?.Invoke(this, e);
                fileUpload.UploadFileProgress += (s, e) => UploadFileProgress?.Invoke(this, e);
                fileUpload.UploadFileError += (s, e) =>
                {
                    // Completed is the only end state set, so an upload that failed and one that
                    // succeeded look the same in the task list.
                    SetTaskState(e.Item.Filename, UploadDownloadTaskState.Completed);
                    UploadError?.Invoke(this, e);
                };
                fileUpload.UploadFileCompleted += FileUpload_UploadFileCompleted;
            }
        }

        public IFileUpload FileUpload { get; }

        public event EventHandler<TypedEventArgs<int>> DownloadFileCompleted;
        public event EventHandler<EventArgs> DownloadFileTimeoutError;
        public event EventHandler<EventArgs> DownloadFileCommunicationsError;
        public event EventHandler<SyncFailedEventArgs> DownloadFailedAuthenticationError;
        public event EventHandler<TypedEventArgs<string>> UploadStoredFileCompleted;
        public event EventHandler<ProgressEventArgs> UploadFileProgress;
        public event EventHandler<TypedEventArgs<string>> UploadStoredFileStarted;
        public event EventHandler<TypedEventArgs<UploadError>> UploadError;
        public event EventHandler<EventArgs> DownloadFileNotFoundError;
        public event EventHandler<EventArgs> DownloadFileCancelledError;
        public event EventHandler<TypedEventArgs<int>> Error;

        public static BearerAuthTokenManager.GetRoleMembershipTokenParameters GetAuthParams(UserContext userContext, string siteUrl, ExternalAuthParams externalAuthParams)
        {
            return new BearerAuthTokenManager.GetRoleMembershipTokenParameters
            {
                Data = new BearerAuthTokenManager.GetTokenParameters
                {
                    ExternalAuthParams = externalAuthParams,
                    SiteUrl = siteUrl,
                    Username = userContext.UserName,
                    RefreshToken = userContext.RefreshToken
                },
                RoleMembershipId = userContext.RoleMembership
            };
        }

        /// <summary>
        /// The two enums share their numbers, so the server's code is the app's code.
        /// </summary>
        public static AppAuthenticationStatusCode GetReason(AuthenticationStatusCode status)
        {
            return (AppAuthenticationStatusCode)(int)status;
        }

        /// <summary>
        /// Where the site has tactical video, its .mp4 files are streamed rather than stored.
        /// </summary>
        public static bool IsStreamingVideoFileByFilename(SiteParametersContext store, string extension)
        {
            return store.SiteSupportsTacticalVideo && string.Equals(extension, ".mp4", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Drops the downloads still waiting; the one running finishes.
        /// </summary>
        public static void ClearQueue()
        {
            lock (_queueLock)
            {
                _downloadQueue.Clear();
            }
        }

        public List<UploadDownloadTask> GetBlobClientTasks()
        {
            lock (_tasks)
            {
                // Returns copies, so callers read states without holding the lock and cannot
                // change the live tasks.
                return _tasks.Select(x => new UploadDownloadTask { Name = x.Name, Type = x.Type, State = x.State }).ToList();
            }
        }

        public bool DeleteBlobTask(string name)
        {
            lock (_tasks)
            {
                // True when at least one task had that name.
                return _tasks.RemoveAll(x => x.Name == name) > 0;
            }
        }

        private void SetTaskState(string name, UploadDownloadTaskState state)
        {
            lock (_tasks)
            {
                foreach (var task in _tasks.Where(x => x.Name == name))
                    task.State = state;
            }
        }

        private async Task<Tokens> GetTokens(BearerAuthTokenManager.GetRoleMembershipTokenParameters authParams)
        {
            Tokens tokens = await Tokens.GetTokens(authParams);
            // A null AccessToken is read as no answer from the server and reported as a network
            // error; a token that is present but incomplete is an authentication refusal, and its
            // status is translated for the UI.
            if (!tokens.HasTokens)
            {
                DownloadFailedAuthenticationError?.Invoke(this, new SyncFailedEventArgs
                {
                    AuthenticationFailed = tokens.AccessToken != null,
                    Reason = tokens.AccessToken == null ? AppAuthenticationStatusCode.NetworkError : UpdatePasswordHelper.Translate(WebApiAssessmentEntryService.GetStatus(tokens.AccessToken)),
                    Message = string.Empty
                });
            }
            return tokens;
        }

        /// <summary>
        /// Fetches the file and saves it, encrypted, in the cache. Every failure is raised as its
        /// event and gives false.
        /// </summary>
        public async Task<bool> DownloadFileNow(int storedFileId, IProgress progress, CancellationToken cancellationToken)
        {
            var authParams = GetAuthParams(_userContext, _siteUrl, _preferences.GetExternalAuthParams());
            Tokens tokens = await GetTokens(authParams);
            if (!tokens.HasTokens)
                return false;

            byte[] bytes;
            try
            {
                // Each download gets a fresh client with the tokens set on it, disposed once the
                // bytes are in memory.
                using (System.Net.Http.HttpClient client = ServiceHelper.GetClient())
                {
                    Tokens.SetTokens(authParams.Data.SiteUrl, tokens, client);
                    bytes = await new StoredFileServiceClient().GetStoredFileAsync(authParams, client, storedFileId, progress, cancellationToken);
                }
            }
            catch (OperationCanceledException) when (cancellationToken.IsCancellationRequested)
            {
                // This catch comes before the TaskCanceledException catch, which derives from
                // OperationCanceledException, so a cancellation the caller asked for is reported
                // as cancelled. Any other TaskCanceledException, as HttpClient throws when its
                // timeout elapses, is reported as a timeout.
                DownloadFileCancelledError?.Invoke(this, EventArgs.Empty);
                return false;
            }
            catch (TaskCanceledException)
            {
                DownloadFileTimeoutError?.Invoke(this, EventArgs.Empty);
                return false;
            }
            catch (HttpRequestException)
            {
                DownloadFileCommunicationsError?.Invoke(this, EventArgs.Empty);
                return false;
            }
            catch (Exception)
            {
                // Unlike the other download errors, this one carries the file id.
                Error?.Invoke(this, new TypedEventArgs<int>(storedFileId));
                return false;
            }

            if (bytes == null)
            {
                // A null body is taken to mean the server has no such file.
                DownloadFileNotFoundError?.Invoke(this, EventArgs.Empty);
                return false;
            }

            using (var stream = new MemoryStream(bytes))
            {
                // Stored under the file's stored name for this site as a one-entry map of name to
                // stream; the memory stream is disposed after the save.
                StoredFileHelper.SaveAttachments(_fileStorage, new Dictionary<string, Stream> { { StoredFileHelper.GetStoredFileName(storedFileId), stream } }, _siteId, _preferences);
            }
            DownloadFileCompleted?.Invoke(this, new TypedEventArgs<int>(storedFileId));
            return true;
        }

        /// <summary>
        /// Queues the download; a higher priority goes first, equal priorities in order of asking.
        /// A file already queued is not queued twice.
        /// </summary>
        public void DownloadFile(int storedFileId, int priority)
        {
            lock (_queueLock)
            {
                // Duplicates are checked by file id only, so a later request with a higher
                // priority does not move the entry already queued.
                if (_downloadQueue.Any(x => x.Key == storedFileId))
                    return;
                // Inserting before the first lower priority keeps the list descending and equal
                // priorities first come, first served. For example, with [(7,5),(8,2)], a new
                // (9,5) gets index 1, giving [(7,5),(9,5),(8,2)]. When no entry has a lower
                // priority, FindIndex gives -1 and the new one goes last.
                int index = _downloadQueue.FindIndex(x => x.Value < priority);
                _downloadQueue.Insert(index < 0 ? _downloadQueue.Count : index, new KeyValuePair<int, int>(storedFileId, priority));
                // The flag is tested and set under the same lock as the insert, so an item added
                // while a loop runs is picked up by that loop rather than starting another.
                if (_isProcessingQueue)
                    return;
                _isProcessingQueue = true;
            }
            // The loop's task is discarded and the caller returns at once.
            _ = ProcessQueue();
        }

        private async Task ProcessQueue()
        {
            while (true)
            {
                int storedFileId;
                lock (_queueLock)
                {
                    if (_downloadQueue.Count == 0)
                    {
                        // The flag is cleared in the same locked step as the empty check, so a
                        // DownloadFile that arrives just afterwards sees false and starts a new
                        // loop.
                        _isProcessingQueue = false;
                        return;
                    }
                    storedFileId = _downloadQueue[0].Key;
                    _downloadQueue.RemoveAt(0);
                }
                // Files already cached are skipped, and each download finishes before the next
                // item is taken. Outcomes reach the events of the instance that started the loop,
                // whichever instance queued the file.
                if (!StoredFileHelper.StoredFileExistsInLocalCache(_fileStorage, _siteId, storedFileId))
                    await DownloadFileNow(storedFileId, null, CancellationToken.None);
            }
        }

        public void UploadFiles(IList<StoredFile> storedFiles, SiteParametersContext store)
        {
            // The list is copied so the caller's own list may change while the files upload one
            // after another in the background.
            _ = UploadAll(storedFiles.ToList(), store);
        }

        private async Task UploadAll(IList<StoredFile> storedFiles, SiteParametersContext store)
        {
            foreach (var storedFile in storedFiles)
                await UploadFile(storedFile, store);
        }

        /// <summary>
        /// Hands the cached file to the background uploader under its stored file name; the
        /// server is told once the uploader reports it complete.
        /// </summary>
        public async Task<bool> UploadFile(StoredFile file, SiteParametersContext store)
        {
            string name = StoredFileHelper.GetStoredFileName(file.StoredFileId);
            // Read and decrypted from this site's cache path; null means the file is not there,
            // and the error names the file.
            byte[] bytes = EncryptedFileManager.GetBytes(_fileStorage, _preferences, StoredFileHelper.GetStoredFilePath(_siteId, file.StoredFileId));
            if (bytes == null)
            {
                UploadError?.Invoke(this, new TypedEventArgs<UploadError>(new UploadError(name, new FileNotFoundException(file.FileName))));
                return false;
            }

            var authParams = GetAuthParams(_userContext, _siteUrl, _preferences.GetExternalAuthParams());
            Tokens tokens = await GetTokens(authParams);
            if (!tokens.HasTokens)
                return false;

            lock (_tasks)
            {
                // Recorded before posting so that the completion handler, which may run on another
                // thread, can find the id; any earlier task of the same name is replaced.
                _uploads[name] = file.StoredFileId;
                _tasks.RemoveAll(x => x.Name == name);
                _tasks.Add(new UploadDownloadTask { Name = name, Type = UploadDownloadTaskType.AMS, State = UploadDownloadTaskState.Running });
            }

            // The id is formatted with the invariant culture, so the query string holds plain
            // digits whatever the device locale.
            string url = authParams.Data.SiteUrl + "/api/StoredFile/UploadFile?fileId=" + file.StoredFileId.ToString(System.Globalization.CultureInfo.InvariantCulture);
            // The uploader gets a function that makes the stream rather than a stream, along with
            // the role membership token and the access token.
            bool posted = await FileUpload.Post(url, name, () => new MemoryStream(bytes), tokens.RoleMembershipToken, tokens.AccessToken.access_token);
            if (!posted)
                SetTaskState(name, UploadDownloadTaskState.Completed);
            return posted;
        }

        /// <summary>
        /// Ignores names this handler did not record. It gets tokens itself, so failing to get them
        /// raises no authentication event; the server is then not told, yet
        /// UploadStoredFileCompleted is raised either way.
        /// </summary>
        private async void FileUpload_UploadFileCompleted(object sender, TypedEventArgs<string> e)
        {
            int storedFileId;
            lock (_tasks)
            {
                if (!_uploads.TryGetValue(e.Item, out storedFileId))
                    return;
                _uploads.Remove(e.Item);
            }
            SetTaskState(e.Item, UploadDownloadTaskState.Completed);

            var authParams = GetAuthParams(_userContext, _siteUrl, _preferences.GetExternalAuthParams());
            Tokens tokens = await Tokens.GetTokens(authParams);
            if (tokens.HasTokens)
            {
                using (System.Net.Http.HttpClient client = ServiceHelper.GetClient())
                {
                    Tokens.SetTokens(authParams.Data.SiteUrl, tokens, client);
                    await StoredFileServiceClient.SetFileUploadCompleted(authParams, new StoredFileServiceClient.SetFileUploadCompletedParams { StoredFileId = storedFileId }, client);
                }
            }
            UploadStoredFileCompleted?.Invoke(this, e);
        }
    }
}
