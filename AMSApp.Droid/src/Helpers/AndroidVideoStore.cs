/*
 * Queues video downloads through Android's system DownloadManager and starts a new download only
 * when no download is pending or running; other requests wait in an in-memory queue that is saved
 * as JSON in user preferences after each change. The constructor registers a broadcast receiver
 * for completed downloads. A successful completion raises events and a failed one skips them, and
 * both then start the next waiting task. Lookups scan the download manager's rows to map URLs to
 * file names and back, and fall back to the local queue when no row matches. Finished files are
 * found by display name in the MediaStore Downloads collection, which is also used to rename,
 * delete and copy them. Each status update clears the cached URL list, task list and download
 * state, so the next cached read rebuilds them.
 */
using System;
using Android.Views;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Widget;
using Android.Content;
using System.IO;
using System.Threading.Tasks;
using AMSApp.Helpers;
using System.Collections.Generic;
using System.Text;
using AMSApp.Droid.Helpers;
using FenlaNor.AMS.AMSData.Models;
using Environment = Android.OS.Environment;
using Uri = Android.Net.Uri;
using Java.Lang;
using Java.IO;
using FenlaNor.AMS.Xamarin.Android;
using Newtonsoft.Json;
using System.Linq;
using FenlaNor.AMS.AMSData;
using AMSApp.ViewModels;
using Java.Util;
using Android.Database;
using Android.Provider;
using static Android.Provider.MediaStore;
using Android.Graphics;
using Video = Android.Provider.MediaStore.Video;
using Xamarin.Essentials;
using static Android.OS.Environment;

namespace AMSApp.Droid.Helpers
{
    /// <summary>
    /// Each instance is bound to the activity that was current when it was constructed. Every
    /// instance registers its own completion receiver, so most of its state depends on that
    /// receiver to keep the queue moving.
    /// </summary>
    public class AndroidVideoStore
        : IVideoStore
    {
        /// <summary>
        /// One download waiting for the manager to become idle: its source URL and its destination
        /// name, relative to the public Downloads directory. Queue entries are serialized with
        /// Json.NET under DownloadTasksKey. GetDownloadTasksWithData also builds these from manager
        /// rows that have not succeeded.
        /// </summary>
        public class DownloadTask
        {
            public string Url { get; set; }

            public string FileName { get; set; }
        }

        public class AndroidDownloadListenerBroadCastReceiver
            : BroadcastReceiver
        {
            /// <summary>
            /// The receiver uses the store both to query its DownloadManager and to move on to the
            /// next queued task.
            /// </summary>
            AndroidVideoStore _videoStore;

            public AndroidDownloadListenerBroadCastReceiver(AndroidVideoStore videoStore)
            {
                this._videoStore = videoStore;
            }

            public override void OnReceive(Context context, Intent intent)
            {
                // If the extra is missing, 0 is used as the id. Whether any work is done then
                // depends only on the row count check below.
                var downloadId = intent.GetLongExtra(DownloadManager.ExtraDownloadId, 0);
                var cursor = _videoStore.DownloadManager.InvokeQuery(new DownloadManager.Query().SetFilterById(downloadId));

                if (cursor != null)
                {
                    // A query by id is expected to return one row. Any other count does nothing
                    // except close the cursor.
                    if (cursor.Count == 1)
                    {
                        cursor.MoveToPosition(0);

                        // The URL is passed on rather than the id, because DownloadComplete
                        // resolves the file name from the URL with a fresh query.
                        var url = cursor.GetString(cursor.GetColumnIndex(DownloadManager.ColumnUri));
                        var status = (DownloadStatus)cursor.GetInt(cursor.GetColumnIndex(DownloadManager.ColumnStatus));

                        // Only a successful download is reported as complete; a failed one just
                        // lets the next waiting task start.
                        if (status == DownloadStatus.Successful)
                        {
                            _videoStore.DownloadComplete(url);
                        }
                        else if (status == DownloadStatus.Failed)
                        {
                            // Statuses other than Successful and Failed, such as Paused, are
                            // ignored here, so the queue does not advance for them.
                            _videoStore.StartNextQueuedTask();
                        }
                    }

                    // The cursor is closed whenever it was opened, because the code elsewhere
                    // notes that an open cursor locks the download database.
                    cursor.Close();
                }
            }
        }



        public static string METHOD_NAME_PAUSE_DOWNLOAD = "pauseDownload";
        public static string METHOD_NAME_RESUME_DOWNLOAD = "resumeDownload";

        public DownloadManager DownloadManager { get; set; }

        public DownloadObserver DownloadObserver { get; set; }

        /// <summary>
        /// Filled only by GetUrlsInQueue(true) or GetUrlsInQueue(false), and reset to null by
        /// RaiseStatusUpdate.
        /// </summary>
        IList<string> _cachedUrlsInQueue;

        /// <summary>
        /// Holds the tasks that wait until no download is pending or running. The stored copy under
        /// DownloadTasksKey is rewritten after enqueues and dequeues, and Delete replaces the whole
        /// queue with a filtered copy.
        /// </summary>
        Queue<DownloadTask> Queue { get; set; }

        /// <summary>
        /// Read only when a request is built, so changing it affects downloads started afterwards,
        /// not ones already handed to the manager.
        /// </summary>
        public bool AllowCellularAccess { get; set; }

        public event EventHandler<string> DownloadCompleted;

        public event EventHandler<DownloadProgressMessage> DownloadProgressChanged;

        public event EventHandler<DownloadStatusUpdate> DownloadStatusUpdate;

        /// <summary>
        /// Captured once from MainActivity.CurrentActivity. It supplies the system download
        /// service, the receiver registration and the content resolver for every MediaStore call.
        /// </summary>
        public Activity Activity { get; }

        public static string DownloadTasksKey = "download-tasks";

        /// <summary>
        /// The name from the last progress message. It lets a Downloading status be raised once per
        /// file instead of on every progress tick.
        /// </summary>
        string _currentlyDownloadingFileName = string.Empty;
        MediaService _mediaService = new MediaService();

        /// <summary>
        /// Cached by HasDataByFileName and cleared on every status update.
        /// </summary>
        IList<DownloadTask> _cachedDownloadTasksWithData;

        AndroidUserPreferences _preferences;

        /// <summary>
        /// The result cached by GetVideoDownloadState, dropped on every status update.
        /// </summary>
        VideoDownloadState _videoDownloadState;

        public AndroidVideoStore()
        {
            Activity = MainActivity.CurrentActivity;
            _preferences = new AndroidUserPreferences();
            // Restores the queue saved by an earlier instance, so waiting tasks survive an app
            // restart. A null deserialization result starts an empty queue instead.
            var deserializedQueue = JsonConvert.DeserializeObject<Queue<DownloadTask>>(_preferences.GetString(DownloadTasksKey));

            if (deserializedQueue == null)
            {
                Queue = new Queue<DownloadTask>();
            }
            else
            {
                Queue = deserializedQueue;
            }

            DownloadManager = (DownloadManager)Activity.GetSystemService(Context.DownloadService);
            // The observer gets its own preferences instance. Its progress events are relayed
            // through DownloadObserver_DownloadProgressChanged.
            DownloadObserver = new DownloadObserver(DownloadManager, new AndroidUserPreferences());
            DownloadObserver.DownloadProgressChanged += DownloadObserver_DownloadProgressChanged;
            // Registering here means completions are handled as soon as the store exists,
            // including completions of downloads started by an earlier run.
            OnDownloadStart();
        }

        /// <summary>
        /// Progress is always forwarded, but a Downloading status update is raised only when the
        /// file name changes. For example, messages for a.mp4, a.mp4 and then b.mp4 raise one
        /// Downloading update for a.mp4 and one for b.mp4.
        /// </summary>
        void DownloadObserver_DownloadProgressChanged(object sender, DownloadProgressMessage e)
        {
            DownloadProgressChanged?.Invoke(sender, e);

            if (_currentlyDownloadingFileName != e.Name)
            {
                RaiseStatusUpdate(e.Name, DownloadTacticalVideoViewModel.DownloadStatus.Downloading);
            }

            // Updated after the comparison above, so the comparison always looks at the previous
            // message's name.
            _currentlyDownloadingFileName = e.Name;
        }

        /// <summary>
        /// The caches are cleared before the event fires, so handlers that ask for cached data
        /// right away receive rebuilt results.
        /// </summary>
        private void RaiseStatusUpdate(string fileName, DownloadTacticalVideoViewModel.DownloadStatus status)
        {
            // Download status will dirty the cached data
            _videoDownloadState = null;
            _cachedDownloadTasksWithData = null;
            _cachedUrlsInQueue = null;
            DownloadStatusUpdate?.Invoke(this, new DownloadStatusUpdate(fileName, status));
        }

        public void OnDownloadStart()
        {
            // The receiver only sees ActionDownloadComplete broadcasts. It fires for successful
            // and failed downloads alike, and the receiver branches on the row status.
            Activity.RegisterReceiver(new AndroidDownloadListenerBroadCastReceiver(this), new IntentFilter(DownloadManager.ActionDownloadComplete));
        }

        /// <summary>
        /// The order matters. Subscribers get the URL first. The status update then clears the
        /// caches. The next task is started last, and its own Queued status update follows this
        /// one.
        /// </summary>
        public void DownloadComplete(string url)
        {
            DownloadCompleted?.Invoke(this, url);
            // The name is looked up while the finished row still exists in the manager, because
            // the completed URL is no longer in Queue to fall back on.
            RaiseStatusUpdate(GetFileNameForDownloadUrl(url), DownloadTacticalVideoViewModel.DownloadStatus.Completed);
            StartNextQueuedTask();
        }

        private void StartNextQueuedTask()
        {
            // Clears the observer's tracked path, so progress for the finished file is no longer
            // attributed to it. DownloadFile sets the path again if it starts the next task at
            // once.
            DownloadObserver.CurrentPath = string.Empty;
            if (Queue.Count > 0)
            {
                DownloadTask nextTask = Queue.Dequeue();
                if (nextTask != null)
                {
                    // If another download is still pending or running, DownloadFile puts this task
                    // back at the end of the queue rather than the front.
                    DownloadFile(nextTask.Url, nextTask.FileName);
                }
            }
            // The queue is saved even when it was already empty, so the stored copy always matches
            // the one in memory after a download ends.
            _preferences.SetString(DownloadTasksKey, JsonConvert.SerializeObject(Queue));
        }

        /// <summary>
        /// Removes the first manager row whose URI equals the URL. The next queued task starts only
        /// when a row was removed and nothing else is pending or running. A URL that exists only in
        /// Queue is not matched here.
        /// </summary>
        public void CancelDownload(string url)
        {
            bool removed = false;
            var cursor = DownloadManager.InvokeQuery(new DownloadManager.Query());
            if (cursor != null)
            {
                for (int i = 0; i < cursor.Count; i++)
                {
                    cursor.MoveToPosition(i);

                    // Exact string comparison, so a URL that differs in case or encoding does not
                    // match.
                    if (cursor.GetString(cursor.GetColumnIndex(DownloadManager.ColumnUri)) == url)
                    {
                        var downloadId = cursor.GetLong(cursor.GetColumnIndex(DownloadManager.ColumnId));
                        DownloadManager.Remove(downloadId);
                        removed = true;
                        break;
                    }
                }

                cursor.Close();
            }

            if (removed && GetRunningDownloadsCount() == 0)
            {
                StartNextQueuedTask();
            }
        }

        /// <summary>
        /// Deletes the file through Delete(string); see that method for how the download-manager
        /// row and the MediaStore row are each handled.
        /// </summary>
        public Task<bool> DeleteExistingData(string fileName)
        {
            return Delete(fileName);
        }

        /// <summary>
        /// Either hands the request to the manager or queues it; a Queued status is raised in both
        /// cases. The returned task is already complete, so callers cannot await the download
        /// itself.
        /// </summary>
        public Task DownloadFile(string src, string dest)
        {
            // Limit the amount of concurrent downloads otherwise the service
            // will just simultaneously download all files until completion 
            var downloads = DownloadManager.InvokeQuery(new DownloadManager.Query().SetFilterByStatus(DownloadStatus.Pending | DownloadStatus.Running));
            // For example, while one file is running, a request for a second file is queued and
            // saved. When the first completes, the receiver calls DownloadComplete,
            // StartNextQueuedTask dequeues the second file, and it is sent to the manager.
            if (downloads.Count > 0)
            {
                // The queue is saved right after the enqueue, so a restart before the next
                // completion still finds this task.
                Queue.Enqueue(new DownloadTask { Url = src, FileName = dest });
                _preferences.SetString(DownloadTasksKey, JsonConvert.SerializeObject(Queue));
            }
            else
            {
                DownloadManager.Request request = new DownloadManager.Request(Uri.Parse(src));
                request.SetDescription("From DalneTor AMS");

                // Mobile data is allowed only when AllowCellularAccess is set; otherwise the
                // request is limited to Wi-Fi.
                request.SetAllowedNetworkTypes(AllowCellularAccess ? DownloadNetwork.Mobile | DownloadNetwork.Wifi : DownloadNetwork.Wifi);

                // The destination name is later matched against MediaStore display names by
                // GetFileByName, RenameFile and DeleteDB, so the same name must be used there.
                request.SetDestinationInExternalPublicDir(DirectoryDownloads, dest);

                // Set before Enqueue, so the first progress report can already be tied to this
                // file.
                DownloadObserver.CurrentPath = dest;

                DownloadManager.Enqueue(request);
            }

            RaiseStatusUpdate(dest, DownloadTacticalVideoViewModel.DownloadStatus.Queued);

            // Sorry this is strange but we need to close the cursor
            // or else StartDownload on next attempt will fail on strange reasons
            downloads.Close();

            return Task.CompletedTask;
        }

        /// <summary>
        /// Returns the destination name without its extension. It uses the first manager row with
        /// this URI and otherwise the first queued task with this URL. It returns an empty string
        /// when neither source has the URL. For example, a queued task with URL u and FileName
        /// intro.mp4, and no manager row yet, gives intro.
        /// </summary>
        public string GetFileNameForDownloadUrl(string url)
        {
            string result = string.Empty;

            var cursor = DownloadManager.InvokeQuery(new DownloadManager.Query());

            if (cursor != null)
            {
                for (int i = 0; i < cursor.Count; i++)
                {
                    cursor.MoveToPosition(i);

                    if (cursor.GetString(cursor.GetColumnIndex("uri")) == url)
                    {
                        // The literal "uri" is the column that DownloadManager.ColumnUri names
                        // elsewhere in this class.
                        result = System.IO.Path.GetFileNameWithoutExtension(AMSApp.Droid.Helpers.DownloadObserver.GetFileName(cursor));
                        break;
                    }
                }

                cursor.Close();
            }

            // On Android there is a small window of time where the download array data from the service is null
            // We need to attempt to use the queue too
            if (string.IsNullOrEmpty(result))
            {
                // The fallback covers tasks that are still waiting, because those have no manager
                // row.
                var queueItem = Queue.Where(x => x.Url == url).FirstOrDefault();
                if (queueItem != null)
                {
                    result = System.IO.Path.GetFileNameWithoutExtension(queueItem.FileName);
                }
            }

            return result;
        }

        /// <summary>
        /// Includes preview thumbnails; GetLocalVideoFileNames and GetVideoDownloadState call the
        /// overload without them to avoid reading preview files.
        /// </summary>
        public Task<IList<LocalVideoFile>> GetLocalVideoFiles()
        {
            return GetLocalVideoFiles(true);
        }

        public async Task<IList<string>> GetLocalVideoFileNames()
        {
            var files = await GetLocalVideoFiles(false);
            return files.Select(x => x.FileName).ToArray();
        }

        /// <summary>
        /// Lists media assets that are not still in the download manager in an unfinished state.
        /// Each asset is matched by full name, including its extension, against every row whose
        /// status is not Successful. An asset whose download finished, or that never went through
        /// the manager, is listed with its formatted size and, when asked for, its preview bytes.
        /// </summary>
        public async Task<IList<LocalVideoFile>> GetLocalVideoFiles(bool includeThumbnails)
        {
            List<LocalVideoFile> temp = new List<LocalVideoFile>();

            // Get the media assets
            var assets = await _mediaService.GetMediaAssetsAsync();

            if (assets != null)
            {
                // Anything which is currently downloading is not local
                var test = assets.Where(x => x != null).Select(x => x.Name).ToList();

                // One cursor is opened for all assets, and every row is scanned again for each
                // asset.
                var cursor = DownloadManager.InvokeQuery(new DownloadManager.Query());

                List<MediaAsset> removeMe = new List<MediaAsset>();

                foreach (var asset in assets)
                {
                    bool found = false;

                    if (cursor != null)
                    {
                        for (int i = 0; i < cursor.Count; i++)
                        {
                            cursor.MoveToPosition(i);

                            var filename = DownloadObserver.GetFileName(cursor);

                            var status = (DownloadStatus)cursor.GetInt(cursor.GetColumnIndex(DownloadManager.ColumnStatus));
                            // A matching row with any status other than Successful, whether
                            // pending, running, paused or failed, keeps the asset out of the
                            // result.
                            if (status != DownloadStatus.Successful && asset.Name == filename)
                            {
                                found = true;
                                break;
                            }
                        }
                    }

                    // Not found, its not downloading
                    if (!found)
                    {
                        // The assets collected here are the ones returned below as local files.
                        removeMe.Add(asset);
                    }
                }

                // Close it
                cursor.Close();

                foreach (var asset in removeMe)
                {
                    LocalVideoFile file = new LocalVideoFile
                    {
                        FileName = asset.Name,
                        Size = CommonAMSHelpers.GetFileSizeString(asset.Size)
                    };

                    // A thumbnail is read only when one is requested and the asset has a preview
                    // path.
                    if (includeThumbnails && !string.IsNullOrEmpty(asset.PreviewPath))
                    {
                        var bytes = System.IO.File.ReadAllBytes(asset.PreviewPath);
                        if (bytes != null)
                        {
                            file.PreviewImage = bytes;
                        }
                    }

                    temp.Add(file);
                }
            }

            return temp;
        }

        /// <summary>
        /// Encodes the bitmap as PNG. PNG is lossless, so Android ignores the quality argument of
        /// 0.
        /// </summary>
        public byte[] ConvertBitmapToByteArray(Bitmap bitmap)
        {
            byte[] result;
            using (MemoryStream ms = new MemoryStream())
            {
                bitmap.Compress(Bitmap.CompressFormat.Png, 0, ms);
                result = ms.ToArray();
            }
            return result;
        }

        /// <summary>
        /// Counts only tasks waiting in Queue; a download already handed to the manager is not
        /// included.
        /// </summary>
        public Task<int> GetNumberOfDownloads()
        {
            var completionSource = new TaskCompletionSource<int>();

            var downloads = GetUrlsInQueueSync();

            completionSource.TrySetResult(downloads.Count);

            return completionSource.Task;
        }

        /// <summary>
        /// The MediaStore query runs on a worker thread. The result is 0 when no Downloads entry
        /// has this exact display name.
        /// </summary>
        public async Task<long> GetSize(string fileName)
        {
            return (await Task.Run(() => GetFileByName(fileName, Activity)))?.Size ?? 0;
        }

        /// <summary>
        /// Resolves the URL through GetUrlFromFileName.
        /// </summary>
        public string GetUrlFromExistingDataByFileName(string fileName)
        {
            return GetUrlFromFileName(fileName);
        }

        /// <summary>
        /// Finds the URL by comparing names without extensions, so clip matches a row for clip.mp4,
        /// and clip.mp4 matches clip.webm. The first matching row wins, the queue is the fallback,
        /// and an empty string means no match.
        /// </summary>
        public string GetUrlFromFileName(string fileName)
        {
            string result = string.Empty;

            var cursor = DownloadManager.InvokeQuery(new DownloadManager.Query());
            if (cursor != null)
            {
                for (int i = 0; i < cursor.Count; i++)
                {
                    cursor.MoveToPosition(i);

                    var adjustedFile = DownloadObserver.GetFileName(cursor);

                    // Rows with no resolvable file name are skipped, so they can never match.
                    if (!string.IsNullOrEmpty(adjustedFile) &&
                        System.IO.Path.GetFileNameWithoutExtension(adjustedFile) == System.IO.Path.GetFileNameWithoutExtension(fileName))
                    {
                        result = cursor.GetString(cursor.GetColumnIndex("uri"));
                        break;
                    }
                }

                cursor.Close();
            }

            if (string.IsNullOrEmpty(result))
            {
                // On Android there is a small window of time where the download array data from the service is null
                // We need to attempt to use the queue too
                var queueItem = Queue.Where(x => System.IO.Path.GetFileNameWithoutExtension(x.FileName) == System.IO.Path.GetFileNameWithoutExtension(fileName)).FirstOrDefault();
                // Like the manager scan, the queue search takes the first task whose name matches
                // without its extension.
                if (queueItem != null)
                {
                    result = queueItem.Url;
                }
            }

            return result;
        }

        public Task<IList<string>> GetUrlsInQueue()
        {
            return GetUrlsInQueueAsync();
        }

        /// <summary>
        /// Takes the URLs of pending or running rows and maps each back to a name. That costs one
        /// extra manager query per URL. URLs with no resolvable name are dropped.
        /// </summary>
        public Task<IList<string>> GetFileNamesCurrentlyDownloadingWithoutExtension()
        {
            var downloads = GetUrlsCurrentlyDownloading();

            // GetFileNameForDownloadUrl already strips the extension, so stripping it again here
            // leaves the name unchanged.
            return Task.FromResult<IList<string>>(downloads.Select(x => GetFileNameForDownloadUrl(x)).Where(x => !string.IsNullOrEmpty(x)).Select(x => System.IO.Path.GetFileNameWithoutExtension(x)).ToList());
        }

        /// <summary>
        /// Same mapping as above, but over the waiting queue. Queued URLs resolve through the queue
        /// fallback when the manager has no row for them.
        /// </summary>
        public async Task<IList<string>> GetFileNamesInQueueWithoutExtension()
        {
            var urlsInQueue = await GetUrlsInQueue();

            return urlsInQueue.Select(x => GetFileNameForDownloadUrl(x)).Where(x => !string.IsNullOrEmpty(x)).Select(x => System.IO.Path.GetFileNameWithoutExtension(x)).ToList();
        }

        /// <summary>
        /// Returns the queue's URLs as an already-completed task.
        /// </summary>
        public Task<IList<string>> GetUrlsInQueueAsync()
        {
            var completionSource = new TaskCompletionSource<IList<string>>();

            var downloads = GetUrlsInQueueSync();

            completionSource.TrySetResult(downloads);

            return completionSource.Task;
        }

        /// <summary>
        /// Collects the ColumnUri value (held in description) of every row that is pending or
        /// running, in cursor order. The other two columns are read but not used.
        /// </summary>
        public IList<string> GetUrlsCurrentlyDownloading()
        {
            var downloadedUrls = new List<string>();

            var cursor = DownloadManager.InvokeQuery(new DownloadManager.Query());

            if (cursor != null)
            {
                for (var i = 0; i < cursor.Count; i++)
                {
                    cursor.MoveToPosition(i);

                    string description = cursor.GetString(cursor.GetColumnIndex(DownloadManager.ColumnUri));
                    string address = cursor.GetString(cursor.GetColumnIndex(DownloadManager.ColumnDescription));
                    string title = cursor.GetString(cursor.GetColumnIndex(DownloadManager.ColumnTitle));
                    DownloadStatus status = (DownloadStatus)cursor.GetInt(cursor.GetColumnIndex(DownloadManager.ColumnStatus));

                    if (status == DownloadStatus.Pending || status == DownloadStatus.Running)
                    {
                        downloadedUrls.Add(description);
                    }
                }

                cursor.Close();
            }

            return downloadedUrls;
        }

        /// <summary>
        /// Returns a new list each time, so callers such as GetVideoDownloadState can remove
        /// entries without changing Queue.
        /// </summary>
        public IList<string> GetUrlsInQueueSync()
        {
            var downloadedUrls = new List<string>();

            downloadedUrls.AddRange(Queue.Select(x => x.Url).ToList());

            return downloadedUrls;
        }

        /// <summary>
        /// Counts pending and running rows across the whole manager. CancelDownload and Delete
        /// start the next queued task only when this is 0.
        /// </summary>
        public int GetRunningDownloadsCount()
        {
            // NEVER keep a cursor it locks the database
            int count = 0;
            var cursor = DownloadManager.InvokeQuery(new DownloadManager.Query());

            if (cursor != null)
            {
                for (var i = 0; i < cursor.Count; i++)
                {
                    cursor.MoveToPosition(i);

                    string address = cursor.GetString(cursor.GetColumnIndex(DownloadManager.ColumnUri));
                    DownloadStatus status = (DownloadStatus)cursor.GetInt(cursor.GetColumnIndex(DownloadManager.ColumnStatus));

                    if (status == DownloadStatus.Pending || status == DownloadStatus.Running)
                    {
                        count++;
                    }
                }
                cursor.Close();
            }

            return count;
        }

        /// <summary>
        /// With useCachedData the list is reused until the next status update clears it. Without it
        /// the list is rebuilt and stored as the new cache.
        /// </summary>
        public Task<IList<string>> GetUrlsInQueue(bool useCachedData)
        {
            var taskCompletionSource = new TaskCompletionSource<IList<string>>();

            if (useCachedData)
            {
                if (_cachedUrlsInQueue == null)
                {
                    _cachedUrlsInQueue = GetUrlsInQueueSync();
                }

                taskCompletionSource.TrySetResult(_cachedUrlsInQueue);
            }
            else
            {
                // Force a refresh and repopulate it
                _cachedUrlsInQueue = GetUrlsInQueueSync();
                taskCompletionSource.TrySetResult(_cachedUrlsInQueue);
            }

            return taskCompletionSource.Task;
        }

        /// <summary>
        /// Returns the names from GetFileNamesWithDataInternal, which include queued tasks and
        /// every unfinished manager row, not only paused ones.
        /// </summary>
        public Task<IList<string>> GetFileNamesWithDataWhichArePausedWithExtension()
        {
            return Task.FromResult(GetFileNamesWithDataInternal());
        }

        /// <summary>
        /// Joins the queued names with the names of unfinished manager rows. It removes duplicates
        /// on the full names, drops empty ones, and then strips extensions. For example, a queue
        /// holding a.mp4 and rows for a.mp4 and b.mp4 give a and b. However, a.mp4 and a.mkv both
        /// survive the duplicate removal and each yield a.
        /// </summary>
        public IList<string> GetFileNamesWithDataInternal()
        {
            var queueTasks = Queue.Select(x => x.FileName).ToList();
            queueTasks.AddRange(GetFileNamesWithData(GetDownloadTasksWithData(DownloadManager)));
            return queueTasks.Distinct().Where(x => !string.IsNullOrEmpty(x))
                 .Select(x => System.IO.Path.GetFileNameWithoutExtension(x))
                 .ToList();
        }

        /// <summary>
        /// Builds a snapshot. The first queued URL is reported as the current item and the rest as
        /// queued items. Paused comes from manager rows with Paused status, and DownloadedVideos
        /// comes from the local-file listing without thumbnails. The snapshot is cached until the
        /// next status update.
        /// </summary>
        public async Task<VideoDownloadState> GetVideoDownloadState(bool useCachedData)
        {
            if (useCachedData && _videoDownloadState != null)
            {
                return _videoDownloadState;
            }

            var result = new TaskCompletionSource<VideoDownloadState>();

            var state = new VideoDownloadState();

            var urlsInQueue = GetUrlsInQueueSync();

            if (urlsInQueue.Count > 0)
            {
                string downloadingItem = urlsInQueue.First();
                // This removes the entry from the copy returned by GetUrlsInQueueSync; Queue
                // itself is unchanged.
                urlsInQueue.Remove(downloadingItem);

                // The name comes back without its extension, so GetFileName here only passes it
                // through.
                state.CurrentlyDownloadingItem = new DownloadItem
                {
                    Url = downloadingItem,
                    FileName = System.IO.Path.GetFileName(GetFileNameForDownloadUrl(downloadingItem))
                };

                state.QueuedItems = urlsInQueue.Select(x => new DownloadItem
                {
                    Url = x,
                    FileName = System.IO.Path.GetFileName(GetFileNameForDownloadUrl(x))
                }).ToList();
            }

            // Only rows with Paused status count; failed or pending rows are not included.
            state.Paused = GetUrlsWithPartialData();
            state.DownloadedVideos = await GetLocalVideoFiles(false);
            result.TrySetResult(state);

            // Save it off incase we need it again
            _videoDownloadState = state;

            // The completion source was already set just above, so this await returns at once with
            // the same state.
            return await result.Task;
        }

        /// <summary>
        /// Lists every manager row with Paused status, with the file part of its name and its URI.
        /// </summary>
        public List<DownloadItem> GetUrlsWithPartialData()
        {
            List<DownloadItem> items = new List<DownloadItem>();

            var cursor = DownloadManager.InvokeQuery(new DownloadManager.Query());

            if (cursor != null)
            {
                for (var i = 0; i < cursor.Count; i++)
                {
                    cursor.MoveToPosition(i);

                    string fileName = DownloadObserver.GetFileName(cursor);
                    string url = cursor.GetString(cursor.GetColumnIndex(DownloadManager.ColumnUri));
                    DownloadStatus status = (DownloadStatus)cursor.GetInt(cursor.GetColumnIndex(DownloadManager.ColumnStatus));

                    if (status == DownloadStatus.Paused)
                    {
                        items.Add(new DownloadItem
                        {
                            FileName = System.IO.Path.GetFileName(fileName),
                            Url = url
                        });
                    }
                }

                cursor.Close();
            }

            return items;
        }

        public Task<bool> HasDataByFileName(string filename)
        {
            return this.HasDataByFileName(new[] { filename });
        }

        /// <summary>
        /// The unfinished-task list is queried once and reused until a status update clears it, so
        /// repeated checks cost no further manager queries.
        /// </summary>
        public Task<bool> HasDataByFileName(IList<string> fileNames)
        {
            // First time check, we will check and cache it off since we aren't stopping
            // downloads anymore, not worth the potential performance check since this file
            // is checked over and over in the Update() method
            // Also the database needs to be unlocked during a resume
            if (_cachedDownloadTasksWithData == null)
            {
                _cachedDownloadTasksWithData = GetDownloadTasksWithData(DownloadManager);
            }

            return Task.FromResult<bool>(HasDataByFileName(fileNames, _cachedDownloadTasksWithData));
        }

        /// <summary>
        /// Returns the raw names, extensions included, from the given tasks.
        /// </summary>
        public IList<string> GetFileNamesWithData(IList<AndroidVideoStore.DownloadTask> downloadTasksWithData)
        {
            return downloadTasksWithData.Select(x => x.FileName).ToArray();
        }

        /// <summary>
        /// Returns true when any requested name matches a task name once both extensions are
        /// stripped. For example, a request for clip.mp4 and a task for clip.webm give true. An
        /// empty request list gives false.
        /// </summary>
        public static bool HasDataByFileName(IList<string> fileNames, IList<AndroidVideoStore.DownloadTask> downloadTasksWithData)
        {
            var cachedNames = downloadTasksWithData.Select(x => System.IO.Path.GetFileNameWithoutExtension(x.FileName)).ToArray();

            // Just disabled given iOS considers partial downloads data
            return fileNames.Select(x => System.IO.Path.GetFileNameWithoutExtension(x)).ToArray().Any(x => cachedNames.Contains(x));
        }

        /// <summary>
        /// Collects every row whose status is not Successful, including pending, running, paused
        /// and failed rows. Names are taken as the observer reports them, and the manager's cursor
        /// is closed before returning.
        /// </summary>
        public static List<DownloadTask> GetDownloadTasksWithData(DownloadManager downloadManager)
        {
            var downloadTasks = new List<DownloadTask>();

            var cursor = downloadManager.InvokeQuery(new DownloadManager.Query());

            if (cursor != null)
            {
                for (var i = 0; i < cursor.Count; i++)
                {
                    cursor.MoveToPosition(i);

                    string fileName = DownloadObserver.GetFileName(cursor);

                    if (cursor.GetInt(cursor.GetColumnIndex(DownloadManager.ColumnStatus)) != (int)DownloadStatus.Successful)
                    {
                        downloadTasks.Add(new DownloadTask
                        {
                            Url = cursor.GetString(cursor.GetColumnIndex(DownloadManager.ColumnUri)),
                            FileName = fileName
                        });
                    }
                }

                cursor.Close();
            }

            return downloadTasks;
        }

        /// <summary>
        /// Checks only the waiting queue. A URL the manager is already handling, but that is not in
        /// Queue, gives false.
        /// </summary>
        public Task<bool> IsDownloading(string url)
        {
            var completionSource = new TaskCompletionSource<bool>();

            var isDownloading = GetUrlsInQueueSync().Any(x => x == url);

            completionSource.TrySetResult(isDownloading);

            return completionSource.Task;
        }

        /// <summary>
        /// True when any of the URLs is in the waiting queue; an empty list gives false.
        /// </summary>
        public Task<bool> IsDownloadingAny(IList<string> urls)
        {
            var completionSource = new TaskCompletionSource<bool>();

            var urlsInQueue = GetUrlsInQueueSync();

            var result = urls.Any(x => urlsInQueue.Contains(x));

            completionSource.TrySetResult(result);

            return completionSource.Task;
        }

        public Task<bool> IsDownloadingByFileName(string filename)
        {
            // A name with no match gives an empty URL, which is then looked up in the queue like
            // any other URL.
            var url = GetUrlFromFileName(filename);
            return IsDownloading(url);
        }

        public void PauseAll()
        {
            foreach (var item in GetUrlsInQueueSync())
            {
                Pause(item);
            }
        }

        public Task<object> PauseAsync(string downloadUrl)
        {
            var completionSource = new TaskCompletionSource<object>();

            completionSource.TrySetResult(null);

            return completionSource.Task;
        }

        public Task<object> PauseAsyncByFilename(string filename)
        {
            var completionSource = new TaskCompletionSource<object>();

            completionSource.TrySetResult(null);

            return completionSource.Task;
        }

        public Task ResumeDownloadByFileName(string filename)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Returns the id of the first row whose URI equals the URL, or -1 when there is none.
        /// </summary>
        public long GetDownloadIdFromUrl(string url)
        {
            long result = -1;

            var cursor = DownloadManager.InvokeQuery(new DownloadManager.Query());
            if (cursor != null)
            {
                for (int i = 0; i < cursor.Count; i++)
                {
                    cursor.MoveToPosition(i);

                    if (cursor.GetString(cursor.GetColumnIndex("uri")) == url)
                    {
                        result = cursor.GetLong(cursor.GetColumnIndex(DownloadManager.ColumnId));
                        break;
                    }
                }
                cursor.Close();
            }

            return result;
        }

        public void Pause(string downloadUrl)
        {
            // NOTE: Not supported
        }

        public async Task<bool> CanRename(string fileName)
        {
            return await Task.Run(() => GetFileByName(fileName, Activity)) != null;
        }

        public async Task<bool> CanDelete(string fileName)
        {
            return await Task.Run(() => GetFileByName(fileName, Activity)) != null;
        }

        public async Task<bool> Delete(IList<string> fileNames)
        {
            bool success = true;

            var result = new TaskCompletionSource<bool>();

            foreach (var file in fileNames)
            {
                success &= await Delete(file);
            }

            result.TrySetResult(success);

            return await result.Task;
        }

        // https://stackoverflow.com/questions/67770428/access-downloads-folder-from-media-store-in-android-11-using-xamarin-forms

        // ORIGINAL:
        // https://stackoverflow.com/a/57212727
        public static MediaAsset GetFileByName(string filename, Activity activity)
        {
            // Looks up the first Downloads entry whose display name equals the name exactly,
            // extension included. It returns null when there is none.
            MediaAsset asset = null;

            var selectionMediaStore =
                // "_display_name" "mime_type" -- mime_type does not work
                "_display_name = ?";

            // Empty returns everything for some reason 
            var selectionArgsMediaStore = new[] { filename };

            //You can use a specific uri or as we don't know if that file is audio, video, image etc. we use the global one here
            var queryUri = Android.Provider.MediaStore.Downloads.ExternalContentUri;

            var cursor = activity.ContentResolver.Query(queryUri, MediaService.GetColumnsForAsset(), selectionMediaStore, selectionArgsMediaStore, null);

            // Only the first matching row is used if several entries share the display name.
            if (cursor.MoveToFirst())
            {
                asset = MediaService.GetAssetFromCursor(cursor);
            }

            cursor.Close();

            return asset;
        }

        // https://stackoverflow.com/a/66278206
        public static void RenameFile(ContentResolver resolver, string oldName, string newName)
        {
            // Which columns to return for each file
            var projection = new[] { MediaStore.IMediaColumns.Id };

            // How to find the file we want
            var selection = "_display_name = ?";
            // Matching uses the exact display name, so the old name must include its extension.
            var selectionArgs = new[] { oldName };

            // Let's go find it
            var external = MediaStore.Downloads.ExternalContentUri;
            var cur = resolver.Query(external, projection, selection, selectionArgs, null);

            // Only the first matching entry is renamed; when there is no match, nothing changes.
            if (cur.MoveToFirst())
            {
                var id = cur.GetLong(cur.GetColumnIndexOrThrow(MediaStore.IMediaColumns.Id));

                var isPending = new ContentValues();

                // Need to claim ownership first
                isPending.Put("is_pending", 1);
                // The new name is written in the same update that marks the entry pending.
                isPending.Put("_display_name", newName);
                resolver.Update(ContentUris.WithAppendedId(external, id), isPending, null, null);

                // Clearing the values keeps the second update from writing the name again, so it
                // only sets is_pending back to 0.
                isPending.Clear();

                // now that renaming is done release the item
                // so it will be visible to
                isPending.Put("is_pending", 0);
                resolver.Update(ContentUris.WithAppendedId(external, id), isPending, null, null);
            }

            cur.Close();
        }

        /// <summary>
        /// Deletes the first Downloads entry whose display name equals the name exactly. The result
        /// is true when such an entry was found and a delete was issued.
        /// </summary>
        public static bool DeleteDB(string filename, Activity activity)
        {
            bool success = false;

            var projection = new[] { MediaStore.IMediaColumns.Id };

            var selection = "_display_name = ?";
            var selectionArgs = new[] { filename };

            var external = MediaStore.Downloads.ExternalContentUri;

            var resolver = activity.ContentResolver;
            var cur = resolver.Query(external, projection, selection, selectionArgs, null);

            if (cur.MoveToFirst())
            {
                var id = cur.GetLong(cur.GetColumnIndexOrThrow(MediaStore.IMediaColumns.Id));

                var uri = ContentUris.WithAppendedId(external, id);

                resolver.Delete(uri, null, null);
                success = true;
            }

            cur.Close();

            return success;
        }

        /// <summary>
        /// A file known to the download manager, matched by name without extension, is removed
        /// through the manager. Otherwise its MediaStore entry is deleted by exact name. Queued
        /// tasks with the same name are dropped either way, the next task may start, and a Deleted
        /// status is raised.
        /// </summary>
        public Task<bool> Delete(string fileName)
        {
            var taskCompletionSource = new TaskCompletionSource<bool>();

            bool success = false;

            // When no name matches, the URL is empty and GetDownloadIdFromUrl normally returns -1,
            // which selects the MediaStore path.
            var downloadId = GetDownloadIdFromUrl(GetUrlFromFileName(fileName));

            if (downloadId >= 0)
            {
                // Remove returns how many downloads it removed, so success requires exactly one.
                success = DownloadManager.Remove(downloadId) == 1;
            }
            else
            {
                // Delete db
                success = DeleteDB(fileName, Activity);
            }

            // Remove any queued items
            Queue = new Queue<DownloadTask>(Queue.Where(s => System.IO.Path.GetFileNameWithoutExtension(s.FileName) != System.IO.Path.GetFileNameWithoutExtension(fileName)));

            // Same sequence as StartNextQueuedTask, but it runs only when nothing is pending or
            // running, and the queue is saved only in this branch.
            if (GetRunningDownloadsCount() == 0)
            {
                if (Queue.Count > 0)
                {
                    DownloadTask nextTask = Queue.Dequeue();
                    if (nextTask != null)
                    {
                        DownloadFile(nextTask.Url, nextTask.FileName);
                    }
                }
                _preferences.SetString(DownloadTasksKey, JsonConvert.SerializeObject(Queue));
            }

            // The status update also clears the caches, so later reads reflect the deletion.
            RaiseStatusUpdate(fileName, DownloadTacticalVideoViewModel.DownloadStatus.Deleted);

            taskCompletionSource.TrySetResult(success);

            return taskCompletionSource.Task;
        }

        /// <summary>
        /// Builds a new queue with every element except the one at index. ElementAt enumerates from
        /// the start for each position, and an index outside the queue's range copies every
        /// element.
        /// </summary>
        public Queue<T> RemoveAt<T>(Queue<T> queue, int index)
        {
            var queueToReturn = new Queue<T>(queue.Count - 1);

            for (int i = 0; i < queue.Count; i++)
            {
                if (i != index)
                {
                    queueToReturn.Enqueue(queue.ElementAt(i));
                }
            }

            return queueToReturn;
        }

        /// <summary>
        /// Renames the MediaStore Downloads entry through the activity's content resolver; see
        /// RenameFile for the match rules.
        /// </summary>
        public void Rename(string oldName, string newName)
        {
            RenameFile(Activity.ContentResolver, oldName, newName);
        }

        /// <summary>
        /// Returns false, so callers can tell that this store does not offer pause and resume.
        /// </summary>
        public bool SupportsPauseAndResumeDownload()
        {
            return false;
        }

        /// <summary>
        /// Delegates to the observer, which queries the given manager for this file's progress.
        /// </summary>
        public Task<DownloadProgressMessage> GetDataByFileName(string fileName)
        {
            return Task.FromResult(DownloadObserver.GetDownloadProgressMessage(DownloadManager, fileName));
        }

        /// <summary>
        /// A null list returns every local file. Otherwise names must match exactly, extension
        /// included, and thumbnails are loaded for all files before filtering.
        /// </summary>
        public async Task<IList<LocalVideoFile>> GetLocalVideoFiles(IList<string> filenames)
        {
            return (await GetLocalVideoFiles()).Where(x => filenames == null || filenames.Contains(x.FileName)).ToList();
        }

        /// <summary>
        /// Finds the Downloads entry by exact name, opens its content URI as a stream, and passes
        /// it to the exporter under the same name. The stream is disposed once the export finishes,
        /// and the returned string is always empty.
        /// </summary>
        public async Task<string> Copy(string name)
        {
            var file = GetFileByName(name, Activity);
            using (Stream save = MainActivity.CurrentActivity.ContentResolver.OpenInputStream(Uri.Parse(file.Path)))
            {
                await DroidVideoExporter.CreateFile(name, save);
            }

            return string.Empty;
        }

        /// <summary>
        /// A Java file filter that accepts files whose extension is in Extensions, ignoring case.
        /// For example, Clip.MP4 is accepted, while clip.avi and a name with no extension are not.
        /// </summary>
        public class VideoFileFilter : Java.Lang.Object, IFileFilter
        {
            public static string[] Extensions = new string[] { ".3gp", ".mp4", ".webm", ".mkv" };

            public bool Accept(Java.IO.File pathname)
            {
                // GetExtension includes the leading dot, which is why the entries in Extensions
                // start with one.
                var extension = System.IO.Path.GetExtension(pathname.Name);
                return Extensions.Any(x => string.Equals(x, extension, StringComparison.OrdinalIgnoreCase));
            }
        }
    }
}
