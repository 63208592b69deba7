/*
 * Shows the user's pending uploads grouped under a heading per state, and lets a file that is not
 * uploading be deleted. Load fetches the file handler's upload tasks and the paused file names,
 * and GetItems turns them into stored-file records grouped by state. Load then builds one titled
 * group per state and replaces Items on the main thread. The handler's upload started and
 * completed events call Load again; they are hooked in the constructor and unhooked or rehooked by
 * OnParentSet. A deletion runs DeleteFile inside one DAL, starts a save without waiting for it,
 * and reloads the list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using AMSApp.Helpers;
using DalneTor.Core;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.DataAccess;
using FenlaNor.AMS.Metadata;

namespace AMSApp.ViewModels
{
    /// <summary>
    /// The user's files on their way to the server, grouped by where their upload stands (the
    /// file handler's tasks, and files waiting in the local store with no upload yet). A file
    /// that is waiting can be taken off.
    /// </summary>
    public class FileUploadProgressViewModel : INotifyPropertyChanged, ISupportNavigationManager, ISupportAppearing, ISupportOnParentSet
    {
        ICommandFactory _commandFactory = Resolver.Resolve<ICommandFactory>();
        IFPDevice _device = Resolver.Resolve<IFPDevice>();
        IAMSStrings _amsStrings = Resolver.Resolve<IAMSStrings>();
        /// <summary>
        /// Starts as an empty collection so HasItems, which does not check for null, can be read
        /// before the first Load.
        /// </summary>
        ObservableCollection<Grouping<string, StoredFileListItem>> _items = new ObservableCollection<Grouping<string, StoredFileListItem>>();
        ICommand _doneCommand;
        ICommand _itemSelectedCommand;

        public FileUploadProgressViewModel(DbAccessLayerContainer dalContainer)
        {
            DALContainer = dalContainer;
            // Hooked at construction so the list follows upload progress even before OnParentSet
            // is first called.
            ApplyHandlers();
        }

        public INavigationManager NavigationManager { get; set; }

        public DbAccessLayerContainer DALContainer { get; set; }

        public string Title => _amsStrings.PendingUploads;

        public string DoneText => _amsStrings.Done;

        public string EmptyText => _amsStrings.NoFilesWaitingForUpload;

        public ObservableCollection<Grouping<string, StoredFileListItem>> Items
        {
            get { return _items; }
            set
            {
                _items = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(HasItems));
            }
        }

        public bool HasItems => Items.Count > 0;

        public ICommand DoneCommand => _doneCommand ?? (_doneCommand = _commandFactory.Create(async (object nothing) =>
        {
            await NavigationManager.GetNavigation().PopAsync();
        }));

        /// <summary>
        /// A file not being sent right now can be taken off: its upload, its local copy and its
        /// record go, and the server is told to delete it if it had it.
        /// </summary>
        public ICommand ItemSelectedCommand => _itemSelectedCommand ?? (_itemSelectedCommand = _commandFactory.Create(async (object item) =>
        {
            var fileItem = item as StoredFileListItem;
            if (fileItem == null)
                return;
            // Any answer other than Delete, including Cancel or dismissing the sheet, leaves the
            // file alone.
            var chosen = await NavigationManager.GetDialog().DisplayActionSheet(fileItem.Text, _amsStrings.Cancel, _amsStrings.Delete);
            if (chosen != _amsStrings.Delete)
                return;
            var fileHandler = DALContainer.GetFileHandler();
            var tasks = await fileHandler.FileUpload.GetTasks();
            var name = StoredFileHelper.GetStoredFileName(fileItem.StoredFile.StoredFileId);
            // Tasks are matched by the local stored-file name; a running upload of this file
            // blocks the deletion, while tasks in any other state do not.
            if (tasks.Any(x => x.Name == name && x.State == UploadDownloadTaskState.Running))
            {
                await NavigationManager.GetDialog().DisplayAlert(_amsStrings.Error, _amsStrings.PleaseWaitUntilTheSaveIsCompleted, _amsStrings.OK);
                return;
            }
            using (var dal = DALContainer.OpenDAL())
            {
                await DeleteFile(tasks, dal, fileItem.StoredFile, fileHandler, DALContainer.FileStorage, DALContainer.UserContext, DALContainer.Preferences.GetStoredSiteId());
            }
            // The save is started after the DAL is disposed and is not awaited, so the Load below
            // may run while it is still in progress.
            DALContainer.Manager.SaveWithoutWaitingToComplete();
            await Load();
        }));

        /// <summary>
        /// The stored file id a local file name stands for ("123" gives 123); 28 when the name is
        /// not an id.
        /// </summary>
        public static int GetStoredFileIdFromFilename(string filename)
        {
            // Parsing uses the invariant culture and NumberStyles.Integer, so "00045.dat" gives 45
            // and "-3" gives -3, while "photo.jpg", "" or null give FP.UnknownId.
            return int.TryParse(System.IO.Path.GetFileNameWithoutExtension(filename ?? string.Empty), System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out int id) ? id : FP.UnknownId;
        }

        /// <summary>
        /// The files of the upload tasks by their task's state, and the waiting (paused) files not
        /// in any task as suspended; files with no record are left out.
        /// </summary>
        public static List<IGrouping<UploadDownloadTaskState, StoredFile>> GetItems(IDataAccess dal, IList<UploadDownloadTask> tasks, HashSet<string> paused)
        {
            // Task names are kept so that a paused file which also has a task is listed once,
            // under the task's state.
            var taskNames = new HashSet<string>(tasks.Select(x => x.Name));
            // Ids from tasks and paused names are merged, with unparsable names removed and
            // duplicates dropped, so the records can be fetched in one query.
            var ids = tasks.Select(x => GetStoredFileIdFromFilename(x.Name)).Concat(paused.Select(GetStoredFileIdFromFilename)).Where(x => x != FP.UnknownId).Distinct().ToList();
            var files = dal.GetStoredFiles(ids).ToDictionary(x => x.StoredFileId);
            var pairs = new List<KeyValuePair<UploadDownloadTaskState, StoredFile>>();
            // Tasks whose id has no stored-file record are skipped, and two tasks with the same
            // name add the file twice.
            foreach (var task in tasks)
            {
                if (files.TryGetValue(GetStoredFileIdFromFilename(task.Name), out StoredFile file))
                    pairs.Add(new KeyValuePair<UploadDownloadTaskState, StoredFile>(task.State, file));
            }
            foreach (var name in paused.Where(x => !taskNames.Contains(x)))
            {
                if (files.TryGetValue(GetStoredFileIdFromFilename(name), out StoredFile file))
                    pairs.Add(new KeyValuePair<UploadDownloadTaskState, StoredFile>(UploadDownloadTaskState.Suspended, file));
            }
            // Groups are ordered by the numeric value of the state enum, not by when each state
            // first appears.
            return pairs.GroupBy(x => x.Key, x => x.Value).OrderBy(x => x.Key).ToList();
        }

        /// <summary>
        /// Takes a file off: its upload task, its local copy and its record go; a file the server
        /// already has is queued for deletion there, one it never had just leaves the upload
        /// queue.
        /// </summary>
        public static Task DeleteFile(IList<UploadDownloadTask> tasks, IDataAccess dal, StoredFile storedFile, IFileHandler fileHandler, IFPFileStorage fileStorage, UserContext userContext, int siteId)
        {
            var name = StoredFileHelper.GetStoredFileName(storedFile.StoredFileId);
            // The blob task is deleted only when the handler has a task for this name; a paused
            // file without one skips this step.
            if (tasks.Any(x => x.Name == name))
                fileHandler.DeleteBlobTask(name);
            var path = StoredFileHelper.GetStoredFilePath(siteId, storedFile.StoredFileId);
            if (fileStorage.FileExists(path))
                fileStorage.DeleteFile(path);
            // The pending upload of the record itself is dropped first, so the local file is never
            // sent.
            SyncParams.RemovePendingUpload(dal, storedFile.RecordData);
            // Only a record that already has a server id gets a delete queued; for a record still
            // marked for insert the server never had it, so removing it locally is enough.
            if (!DbAccessLayer.IsForInsert(storedFile.StoredFileId))
            {
                var deleteQueue = new DeleteQueue
                {
                    DateCreatedUTC = DateTime.UtcNow,
                    DeleteQueueId = dal.GetNextNumber(AutoNumberType.DeleteQueue, 1),
                    RoleMembershipId = userContext.RoleMembership,
                    Table = storedFile.RecordData.InvariantMetadata.Name
                };
                // The delete entry carries the record's key fields, which are read from RecordData
                // before the record is deleted below.
                deleteQueue.SetPKFieldList(SyncParams.CreateKey(storedFile.RecordData));
                DeleteQueueOrm.AddNew(deleteQueue, dal.Orm);
                // The delete entry is written as a pending upload so that the next sync sends it.
                SyncParams.WritePendingUpload(dal, deleteQueue.RecordData);
            }
            dal.Orm.Delete(storedFile.RecordData, false);
            // All the work runs synchronously, so the returned task is already completed.
            return Task.CompletedTask;
        }

        string GetStateText(UploadDownloadTaskState state)
        {
            switch (state)
            {
                case UploadDownloadTaskState.Running: return _amsStrings.Uploading;
                case UploadDownloadTaskState.Suspended: return _amsStrings.Suspended;
                // A task that is Canceling is shown under the Cancelled heading; any state not
                // listed falls to Unknown.
                case UploadDownloadTaskState.Canceling: return _amsStrings.Cancelled;
                case UploadDownloadTaskState.Completed: return _amsStrings.Completed;
                default: return _amsStrings.Unknown;
            }
        }

        public async Task Load()
        {
            var fileHandler = DALContainer.GetFileHandler();
            var tasks = await fileHandler.FileUpload.GetTasks();
            var groups = new ObservableCollection<Grouping<string, StoredFileListItem>>();
            using (var dal = DALContainer.OpenDAL())
            {
                var store = DALContainer.UserContext.GetStore();
                // Paused names are read inside the same DAL as the record lookups below.
                var paused = UploadStatusModel.GetPaused(dal, DALContainer.UserContext, DALContainer.Preferences.GetStoredSiteId());
                foreach (var group in GetItems(dal, tasks, paused))
                {
                    var items = group.Select(x =>
                    {
                        var folder = new PersonFolder();
                        // The result of Find is ignored: when no folder row exists, the item gets
                        // the folder type and owner id of a default PersonFolder.
                        PersonFolderOrm.Find(folder, dal.Orm, x.Folder, false);
                        return new StoredFileListItem(x, null, fileHandler, store, DALContainer.UserContext, folder.FolderType, folder.PersonOrGroupId);
                    }).ToList();
                    groups.Add(new Grouping<string, StoredFileListItem>(GetStateText(group.Key), items));
                }
            }
            // The whole grouped collection is built first and then assigned in one go on the main
            // thread, so the bound list changes once per Load.
            _device.BeginInvokeOnMainThread(() => Items = groups);
        }

        public Task OnAppearing()
        {
            return Load();
        }

        public void OnParentSet(bool parentIsNull)
        {
            // Both subscriptions are always removed first, so a page taken off its parent stops
            // reloading; they are added back only when a parent is set.
            var fileHandler = DALContainer.GetFileHandler();
            fileHandler.UploadStoredFileCompleted -= FileHandler_Changed;
            fileHandler.UploadStoredFileStarted -= FileHandler_Changed;
            if (!parentIsNull)
                ApplyHandlers();
        }

        void ApplyHandlers()
        {
            var fileHandler = DALContainer.GetFileHandler();
            // Removing before adding keeps exactly one subscription per event however often this
            // runs, since removing a delegate that was never added does nothing.
            fileHandler.UploadStoredFileCompleted -= FileHandler_Changed;
            fileHandler.UploadStoredFileCompleted += FileHandler_Changed;
            fileHandler.UploadStoredFileStarted -= FileHandler_Changed;
            fileHandler.UploadStoredFileStarted += FileHandler_Changed;
        }

        /// <summary>
        /// Event handlers must return void, so Load is awaited inside an async void method; the
        /// event's file name is not used and every change reloads the whole list.
        /// </summary>
        async void FileHandler_Changed(object sender, TypedEventArgs<string> e)
        {
            await Load();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
