// Stands in for the phone's offline video store (AMSApp.Droid/src/Helpers/AndroidVideoStore.cs, which hands
// downloads to Android's download service and keeps them in the Downloads folder): here the videos are files in the
// data folder's "videos" folder, downloaded one at a time in the order asked, the others waiting in a queue, with
// the same progress and status events. Built only with -p:HostWithApp=true.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using AMSApp.Helpers;
using FenlaNor.AMS.AMSData;
using DownloadStatus = AMSApp.ViewModels.DownloadTacticalVideoViewModel.DownloadStatus;

namespace AMSApp.Host
{
    /// <summary>The offline videos: downloaded files under the data folder, a download running and a queue of waiting ones.</summary>
    public sealed class HostVideoStore : IVideoStore, ILocalVideoStore
    {
        internal static readonly HttpClient Client = new HttpClient();
        private readonly string _folder;
        private readonly MainThread _main;
        private readonly List<DownloadItem> _queue = new List<DownloadItem>();
        private DownloadItem _current;
        private DownloadProgressMessage _progress;
        private CancellationTokenSource _cancel;

        public HostVideoStore(string dataFolder, MainThread main)
        {
            _folder = Folder(dataFolder);
            Directory.CreateDirectory(_folder);
            _main = main;
        }

        /// <summary>The folder of the data folder that holds the offline videos.</summary>
        internal static string Folder(string dataFolder) => Path.Combine(dataFolder, "videos");

        public bool AllowCellularAccess { get; set; }

        public event EventHandler<DownloadProgressMessage> DownloadProgressChanged;
        public event EventHandler<string> DownloadCompleted;
        public event EventHandler<DownloadStatusUpdate> DownloadStatusUpdate;

        private static string NameOnly(string fileName) => Path.GetFileNameWithoutExtension(fileName ?? string.Empty);

        private static bool Same(string a, string b) => string.Equals(NameOnly(a), NameOnly(b), StringComparison.OrdinalIgnoreCase);

        /// <summary>The stored file of that name, with or without its extension; null when there is none.</summary>
        private string Find(string fileName) =>
            string.IsNullOrEmpty(fileName) ? null : Directory.EnumerateFiles(_folder).FirstOrDefault(f => string.Equals(Path.GetFileName(f), fileName, StringComparison.OrdinalIgnoreCase))
                ?? Directory.EnumerateFiles(_folder).FirstOrDefault(f => Same(f, fileName) && string.IsNullOrEmpty(Path.GetExtension(fileName)));

        private void Raise(string fileName, DownloadStatus status) => _main.Post(() => DownloadStatusUpdate?.Invoke(this, new DownloadStatusUpdate(fileName, status)));

        /// <summary>Starts the download, or queues it behind the one running; either way it is reported as queued.</summary>
        public Task DownloadFile(string src, string dest)
        {
            var item = new DownloadItem { Url = src, FileName = Path.GetFileName(dest) };
            lock (_queue)
            {
                if (_current == null)
                    Start(item);
                else
                    _queue.Add(item);
            }
            Raise(item.FileName, DownloadStatus.Queued);
            return Task.CompletedTask;
        }

        private void Start(DownloadItem item)
        {
            _current = item;
            _progress = new DownloadProgressMessage { Name = item.FileName };
            _cancel = new CancellationTokenSource();
            CancellationToken token = _cancel.Token;
            _ = Task.Run(() => Download(item, token));
        }

        private async Task Download(DownloadItem item, CancellationToken token)
        {
            string part = Path.Combine(_folder, item.FileName + ".part");
            try
            {
                using (HttpResponseMessage response = await Client.GetAsync(item.Url, HttpCompletionOption.ResponseHeadersRead, token))
                {
                    response.EnsureSuccessStatusCode();
                    _progress.TotalBytes = response.Content.Headers.ContentLength ?? 0;
                    Raise(item.FileName, DownloadStatus.Downloading);
                    using (Stream source = await response.Content.ReadAsStreamAsync(token))
                    using (FileStream target = File.Create(part))
                    {
                        var buffer = new byte[81920];
                        int read;
                        while ((read = await source.ReadAsync(buffer, 0, buffer.Length, token)) > 0)
                        {
                            await target.WriteAsync(buffer, 0, read, token);
                            _progress.BytesDownloaded += read;
                            var message = new DownloadProgressMessage { Name = item.FileName, BytesDownloaded = _progress.BytesDownloaded, TotalBytes = _progress.TotalBytes };
                            _main.Post(() => DownloadProgressChanged?.Invoke(this, message));
                        }
                    }
                }
                File.Move(part, Path.Combine(_folder, item.FileName), true);
                _main.Post(() => DownloadCompleted?.Invoke(this, item.Url));
                Raise(NameOnly(item.FileName), DownloadStatus.Completed);
            }
            catch (Exception ex)
            {
                File.Delete(part);
                if (!token.IsCancellationRequested)
                {
                    Console.WriteLine("(download of " + item.FileName + " failed: " + ex.Message + ")");
                    Raise(item.FileName, DownloadStatus.Deleted);
                }
            }
            Next(item);
        }

        /// <summary>The download is over: the next waiting one starts.</summary>
        private void Next(DownloadItem finished)
        {
            lock (_queue)
            {
                if (_current != finished)
                    return;
                _current = null;
                if (_queue.Count > 0)
                {
                    DownloadItem next = _queue[0];
                    _queue.RemoveAt(0);
                    Start(next);
                }
            }
        }

        public Task<IList<string>> GetLocalVideoFileNames() =>
            Task.FromResult<IList<string>>(Directory.EnumerateFiles(_folder).Where(f => !f.EndsWith(".part", StringComparison.Ordinal)).Select(Path.GetFileName).OrderBy(f => f).ToList());

        public async Task<IList<string>> GetAvailableLocalVideoFileNamesWithoutExtension() => (await GetLocalVideoFileNames()).Select(NameOnly).ToList();

        public async Task<IList<LocalVideoFile>> GetLocalVideoFiles(IList<string> filenames) =>
            (await GetLocalVideoFileNames()).Where(f => filenames == null || filenames.Contains(f))
                .Select(f => new LocalVideoFile { FileName = f, Size = CommonAMSHelpers.GetFileSizeString(new FileInfo(Path.Combine(_folder, f)).Length) }).ToList();

        /// <summary>Android's download service can't pause a download: neither can this store.</summary>
        public bool SupportsPauseAndResumeDownload() => false;

        public void PauseAll()
        {
        }

        public Task<object> PauseAsyncByFilename(string filenameWithExtension) => Task.FromResult<object>(null);

        public Task ResumeDownloadByFileName(string fileName) => Task.CompletedTask;

        public Task<bool> CanRename(string fileName) => Task.FromResult(Find(fileName) != null);

        public Task<bool> CanDelete(string fileName) => Task.FromResult(Find(fileName) != null);

        /// <summary>Renames the stored file; a blank new name names no file, so the rename is refused and the file keeps its name.</summary>
        public void Rename(string oldName, string newName)
        {
            string file = Find(oldName);
            if (file != null && !string.IsNullOrWhiteSpace(Path.GetFileName(newName)))
                File.Move(file, Path.Combine(_folder, Path.GetFileName(newName)));
        }

        /// <summary>Deletes the file, stops its download and takes it off the queue; true when there was a file.</summary>
        public Task<bool> Delete(string fileName)
        {
            string file = Find(fileName);
            if (file != null)
                File.Delete(file);
            lock (_queue)
            {
                _queue.RemoveAll(x => Same(x.FileName, fileName));
                if (_current != null && Same(_current.FileName, fileName))
                {
                    _cancel.Cancel();
                    Next(_current);
                }
            }
            Raise(fileName, DownloadStatus.Deleted);
            return Task.FromResult(file != null);
        }

        public async Task<bool> Delete(IList<string> fileNames)
        {
            bool success = true;
            foreach (string fileName in fileNames)
                success &= await Delete(fileName);
            return success;
        }

        public Task<bool> DeleteExistingData(string fileName) => Delete(fileName);

        public Task<long> GetSize(string fileName)
        {
            string file = Find(fileName);
            return Task.FromResult(file == null ? 0 : new FileInfo(file).Length);
        }

        /// <summary>A copy of the video beside it, named "name copy.ext".</summary>
        public Task<string> Copy(string name)
        {
            string file = Find(name);
            if (file != null)
                File.Copy(file, Path.Combine(_folder, NameOnly(file) + " copy" + Path.GetExtension(file)), true);
            return Task.FromResult(string.Empty);
        }

        public async Task<VideoDownloadState> GetVideoDownloadState(bool useCachedData)
        {
            var state = new VideoDownloadState();
            lock (_queue)
            {
                if (_current != null)
                    state.CurrentlyDownloadingItem = new DownloadItem { Url = _current.Url, FileName = _current.FileName };
                state.QueuedItems = _queue.Select(x => new DownloadItem { Url = x.Url, FileName = x.FileName }).ToList();
            }
            state.DownloadedVideos = await GetLocalVideoFiles(null);
            return state;
        }

        public Task<bool> IsDownloadingByFileName(string filename)
        {
            lock (_queue)
                return Task.FromResult((_current != null && Same(_current.FileName, filename)) || _queue.Any(x => Same(x.FileName, filename)));
        }

        public Task<DownloadProgressMessage> GetDataByFileName(string fileName)
        {
            DownloadProgressMessage progress = _progress;
            return Task.FromResult(progress != null && _current != null && Same(progress.Name, fileName)
                ? new DownloadProgressMessage { Name = progress.Name, BytesDownloaded = progress.BytesDownloaded, TotalBytes = progress.TotalBytes }
                : new DownloadProgressMessage { Name = fileName });
        }

        /// <summary>Only the running download has part of its data here.</summary>
        public Task<bool> HasDataByFileName(string filename)
        {
            lock (_queue)
                return Task.FromResult(_current != null && Same(_current.FileName, filename));
        }

        public Task<IList<string>> GetFileNamesWithDataWhichArePausedWithExtension() => Task.FromResult<IList<string>>(new List<string>());

        public Task<IList<string>> GetFileNamesInQueueWithoutExtension()
        {
            lock (_queue)
                return Task.FromResult<IList<string>>(_queue.Select(x => NameOnly(x.FileName)).ToList());
        }

        public Task<IList<string>> GetFileNamesCurrentlyDownloadingWithoutExtension()
        {
            lock (_queue)
                return Task.FromResult<IList<string>>(_current == null ? new List<string>() : new List<string> { NameOnly(_current.FileName) });
        }

        public Task<int> GetNumberOfDownloads()
        {
            lock (_queue)
                return Task.FromResult(_queue.Count + (_current == null ? 0 : 1));
        }
    }
}
