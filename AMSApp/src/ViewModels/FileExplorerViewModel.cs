/*
 * Lists one folder's child folders and files for a browsing page, and opens, returns or picks
 * whatever the user taps. GetItems reads the folder's stored files, builds pictures for image
 * files found in the local store, asks FileExplorerHelper for the rows and then filters them by
 * mode and extension. The constructor calls it once, and Load calls it again later and swaps the
 * bound collection on the main thread. Tapping a folder pushes a child view model that copies this
 * one's settings and re-raises its three events here, so a subscriber on the first page hears
 * picks made at any depth.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using AMSApp.Helpers;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.App;
using FenlaNor.AMS.DataAccess;
using FenlaNor.AMS.Metadata;
using Xamarin.Forms;

namespace AMSApp.ViewModels
{
    /// <summary>
    /// An image read from the local file store, for list rows that show a file's picture.
    /// </summary>
    public class StoredFileImageSource : IFPImageSource
    {
        public StoredFileImageSource(ImageSource source)
        {
            Source = source;
        }

        public ImageSource Source { get; private set; }

        /// <summary>
        /// A null Source counts as empty just as one reporting IsEmpty does, so callers need no
        /// separate null check.
        /// </summary>
        public bool IsEmpty => Source == null || Source.IsEmpty;
    }

    /// <summary>
    /// Browses the folders and files of one folder of the resources (a person's, a group's, the
    /// site's). A folder opens as a new page; a file is opened, or handed to the caller when it
    /// picks files (OpenFile) or folders (SelectFolder).
    /// </summary>
    public class FileExplorerViewModel : INotifyPropertyChanged, ISupportNavigationManager, ISupportAppearing, ISupportOnParentSet
    {
        /// <summary>
        /// Only files with these extensions, compared ignoring case, can get a picture in
        /// GetStoredFileIdToImageSourceDictionary; every other file is skipped there.
        /// </summary>
        static readonly string[] ImageExtensions = { ".jpg", ".jpeg", ".png", ".gif", ".bmp" };

        /// <summary>
        /// Field initializers run before the constructor body, so these services are already
        /// resolved when the constructor calls GetItems.
        /// </summary>
        ICommandFactory _commandFactory = Resolver.Resolve<ICommandFactory>();
        IReachability _reachability = Resolver.Resolve<IReachability>();
        IFPDevice _device = Resolver.Resolve<IFPDevice>();
        IFileViewer _fileViewer = Resolver.Resolve<IFileViewer>();
        IAMSStrings _amsStrings = Resolver.Resolve<IAMSStrings>();
        DbAccessLayerContainer _dalContainer;
        /// <summary>
        /// These three ids fix the folder shown for the page's whole life; showing another folder
        /// means a new view model, which ClickItemCommand pushes.
        /// </summary>
        readonly FPFolderType _folderType;
        readonly int _folderId;
        readonly int _personOrGroupId;
        ObservableCollection<ExtendedIListItem> _items = new ObservableCollection<ExtendedIListItem>();
        ExtendedIListItem _selectedItem;
        bool _isBusy;
        SyncReloadHandlers _syncReload;
        ICommand _clickItemCommand;
        ICommand _selectFolderCommand;
        ICommand _cancelCommand;
        ICommand _sync;

        /// <summary>
        /// Raised either by this page or by a pushed child, always with this page as sender, so a
        /// subscriber sees one source however deep the pick was made.
        /// </summary>
        public event EventHandler<TypedEventArgs<StoredFileListItem>> OnOKEventHandler;
        public event EventHandler<TypedEventArgs<PersonFolder>> OnFolderSelectedHandler;
        public event EventHandler<EventArgs> OnCancelEventHandler;

        public FileExplorerViewModel(DbAccessLayerContainer dalContainer, FPFolderType folderType, int folderId, int personOrGroupId, string title)
        {
            _dalContainer = dalContainer;
            _folderType = folderType;
            _folderId = folderId;
            _personOrGroupId = personOrGroupId;
            Title = title;
            // This runs before any object initializer sets Mode, ShowFilesInFolderMode or
            // FileExtension, so the first list is filtered with their defaults; Load filters with
            // whatever they hold by then.
            Items = new ObservableCollection<ExtendedIListItem>(GetItems());
            // Load is handed to SyncReloadHandlers along with the container; OnAppearing and
            // OnParentSet only pass their calls on to it.
            _syncReload = new SyncReloadHandlers(dalContainer, Load);
        }

        #region Properties

        public INavigationManager NavigationManager { get; set; }

        public DbAccessLayerContainer DALContainer
        {
            get { return _dalContainer; }
            set
            {
                _dalContainer = value;
                // Replacing the container raises PropertyChanged but does not rebuild Items; the
                // next GetItems or Load reads through the new one.
                OnPropertyChanged();
            }
        }

        public string Title { get; set; }

        public FileExplorerMode Mode { get; set; } = FileExplorerMode.OpenFile;

        public bool ShowCanUpload { get; set; } = true;

        /// <summary>
        /// When set, a picked file goes to OnOKEventHandler instead of being opened here.
        /// </summary>
        public bool CustomHandleOpenFile { get; set; }

        public string CancelButtonText { get; set; }

        public bool CanSync { get; set; } = true;

        /// <summary>
        /// When picking a folder, whether the folder's files are listed too.
        /// </summary>
        public bool ShowFilesInFolderMode { get; set; }

        /// <summary>
        /// Only files with this extension are listed (".mp4"); empty lists every file.
        /// </summary>
        public string FileExtension { get; set; } = string.Empty;

        public ObservableCollection<ExtendedIListItem> Items
        {
            get { return _items; }
            set
            {
                _items = value;
                OnPropertyChanged();
                // HasItems is computed, so it is raised by name here whenever the collection is
                // replaced; adding to or removing from the same collection does not raise it.
                OnPropertyChanged(nameof(HasItems));
            }
        }

        public bool HasItems => Items != null && Items.Count > 0;

        public ExtendedIListItem SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                _selectedItem = value;
                OnPropertyChanged();
            }
        }

        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                _isBusy = value;
                OnPropertyChanged();
            }
        }

        public bool IsSelectFolderMode => Mode == FileExplorerMode.SelectFolder;

        public string NoFilesOrFoldersFoundText => _amsStrings.NoFilesOrFoldersFound;

        public string SelectText => _amsStrings.Select;

        public string SyncText => _amsStrings.Sync;

        #endregion

        #region Commands

        /// <summary>
        /// A folder opens as a new page with the same settings and handlers; a file is opened or
        /// handed to the caller.
        /// </summary>
        public ICommand ClickItemCommand => _clickItemCommand ?? (_clickItemCommand = _commandFactory.Create(async (object item) =>
        {
            // Clearing the selection raises PropertyChanged, so a bound list can drop the
            // highlight of the tapped row.
            SelectedItem = null;
            if (item is PersonFolderListItem folderItem)
            {
                // The settings below are copied in an initializer, so they apply only after the
                // child's constructor has built its first list.
                var child = new FileExplorerViewModel(DALContainer, folderItem.PersonFolder.FolderType, folderItem.PersonFolder.PersonFolderId, folderItem.PersonFolder.PersonOrGroupId, folderItem.Text)
                {
                    Mode = Mode,
                    ShowCanUpload = ShowCanUpload,
                    CustomHandleOpenFile = CustomHandleOpenFile,
                    CancelButtonText = CancelButtonText,
                    CanSync = CanSync,
                    ShowFilesInFolderMode = ShowFilesInFolderMode,
                    FileExtension = FileExtension
                };
                // The child's handlers capture this page, so this page stays reachable for as long
                // as the child does; each re-raise passes the child's event args along unchanged.
                child.OnOKEventHandler += (s, e) => OnOKEventHandler?.Invoke(this, e);
                child.OnFolderSelectedHandler += (s, e) => OnFolderSelectedHandler?.Invoke(this, e);
                child.OnCancelEventHandler += (s, e) => OnCancelEventHandler?.Invoke(this, e);
                await NavigationManager.GetNavigation().PushAsync(child);
            }
            else if (item is StoredFileListItem fileItem && Mode != FileExplorerMode.SelectFolder)
            {
                if (CustomHandleOpenFile)
                    OnOKEventHandler?.Invoke(this, new TypedEventArgs<StoredFileListItem>(fileItem));
                else
                    await OpenFile(fileItem.StoredFile);
            }
        }, (object item) => true));

        /// <summary>
        /// Picks the folder this page shows.
        /// </summary>
        public ICommand SelectFolderCommand => _selectFolderCommand ?? (_selectFolderCommand = _commandFactory.Create((object nothing) =>
        {
            var folder = new PersonFolder();
            using (var dal = DALContainer.OpenDAL())
            {
                // When a PersonFolder row with _folderId exists, Find fills folder from it;
                // otherwise the record is built from the page's own ids, so a usable PersonFolder
                // is always passed on.
                if (!PersonFolderOrm.Find(folder, dal.Orm, _folderId, false))
                {
                    folder.PersonFolderId = _folderId;
                    folder.PersonOrGroupId = _personOrGroupId;
                    folder.FolderType = _folderType;
                }
            }
            // Raised after the DAL is disposed, so subscribers get a detached record rather than
            // an open data access.
            OnFolderSelectedHandler?.Invoke(this, new TypedEventArgs<PersonFolder>(folder));
        }, (object nothing) => IsSelectFolderMode));

        public ICommand CancelCommand => _cancelCommand ?? (_cancelCommand = _commandFactory.Create((object nothing) =>
        {
            OnCancelEventHandler?.Invoke(this, EventArgs.Empty);
        }));

        public ICommand Sync => _sync ?? (_sync = _commandFactory.Create(async (object nothing) =>
        {
            // Only the PersonFolder and StoredFile tables are passed, since those are the ones
            // this page lists.
            await SyncHelper.Sync(DALContainer, _reachability, NavigationManager.GetDialog(), _amsStrings,
                new[] { DbTable.PersonFolder, DbTable.StoredFile });
        }, (object nothing) => CanSync));

        #endregion

        #region Methods

        /// <summary>
        /// The folder's child folders and files (folders first, newest files first), limited to
        /// the extension asked for; picking a folder lists no files unless asked to.
        /// </summary>
        IList<ExtendedIListItem> GetItems()
        {
            var userContext = DALContainer.UserContext;
            var siteId = DALContainer.Preferences.GetStoredSiteId();
            using (var dal = DALContainer.OpenDAL())
            {
                var store = userContext.GetStore();
                var storedFiles = dal.GetStoredFiles(_folderId);
                // The file-name-to-path map feeds the resolver, and the names of files present
                // locally limit which files are read for pictures; the result is keyed by stored
                // file id.
                var fileImages = GetStoredFileIdToImageSourceDictionary(storedFiles, new GenericImageUrlResolver(GetFilenameToImageUrlDictionary(storedFiles, siteId)),
                    GetExistingStoredFileNames(storedFiles, siteId), siteId, DALContainer.FileStorage, DALContainer.Preferences);
                // Group folders are those of the groups the user chose to see (none chosen: all).
                var visibleGroupIds = new PersonPreferenceHelper(dal, userContext).GetInt32CSVArray(PreferenceStringIds.IOSAssessmentEntrySyncSpecificGroupIds);
                var items = FileExplorerHelper.GetFileExplorerItems(dal, userContext, _folderType, _folderId, _personOrGroupId, fileImages,
                    new Dictionary<FileExplorerHelper.FolderKey, IFPImageSource>(), _amsStrings, DALContainer.GetFileHandler(), store, false, false, false, visibleGroupIds);
                // Folder rows always pass the filter; only StoredFileListItem rows are tested.
                return items.Where(x =>
                {
                    var file = x as StoredFileListItem;
                    if (file == null)
                        return true;
                    // In folder-picking mode files are dropped unless ShowFilesInFolderMode is
                    // set, and the extension test below still applies when it is.
                    if (Mode == FileExplorerMode.SelectFolder && !ShowFilesInFolderMode)
                        return false;
                    // For example, FileExtension ".mp4" keeps "clip.MP4" because case is ignored
                    // and drops "clip.mov"; a name with no extension gives "" and is dropped
                    // unless FileExtension is empty.
                    return string.IsNullOrEmpty(FileExtension) || string.Equals(Path.GetExtension(file.StoredFile.FileName), FileExtension, StringComparison.OrdinalIgnoreCase);
                }).ToList();
            }
        }

        /// <summary>
        /// Returns stored-file names, not full paths, for files found under the site's root, making
        /// one FileExists call per file.
        /// </summary>
        IList<string> GetExistingStoredFileNames(IList<StoredFile> storedFiles, int siteId)
        {
            var root = StoredFileHelper.GetStoredFileRootPath(siteId);
            return storedFiles.Select(x => StoredFileHelper.GetStoredFileName(x.StoredFileId))
                .Where(x => DALContainer.FileStorage.FileExists($"{root}/{x}")).ToList();
        }

        /// <summary>
        /// Fetches the file from the server when it is not in the local store, then shows it with
        /// the device's viewer.
        /// </summary>
        async Task OpenFile(StoredFile storedFile)
        {
            var siteId = DALContainer.Preferences.GetStoredSiteId();
            // Only a file missing from the local cache needs the network; a cached file opens even
            // while offline.
            if (!StoredFileHelper.StoredFileExistsInLocalCache(DALContainer.FileStorage, siteId, storedFile.StoredFileId))
            {
                if (!_reachability.IsNetworkAvailable)
                {
                    await NavigationManager.GetDialog().DisplayAlert(_amsStrings.Error, _amsStrings.ThisFileDoesNotExistInYourLocalCache, _amsStrings.OK);
                    return;
                }
                // IsBusy spans only the download, and it is set back before either outcome is
                // reported.
                IsBusy = true;
                // No progress callback and no cancellation token are passed, so the wait lasts
                // until the handler returns.
                var downloaded = await DALContainer.GetFileHandler().DownloadFileNow(storedFile.StoredFileId, null, CancellationToken.None);
                IsBusy = false;
                if (!downloaded)
                {
                    await NavigationManager.GetDialog().DisplayAlert(_amsStrings.Error, _amsStrings.TheRequestedFileWasNotFoundOnTheServer, _amsStrings.OK);
                    return;
                }
            }
            var bytes = EncryptedFileManager.GetBytes(DALContainer.FileStorage, DALContainer.Preferences, StoredFileHelper.GetStoredFilePath(siteId, storedFile.StoredFileId));
            // A null read is reported in an alert instead of opening the viewer with nothing.
            if (bytes == null)
            {
                await NavigationManager.GetDialog().DisplayAlert(_amsStrings.Error, _amsStrings.UnableToOpenFile, _amsStrings.OK);
                return;
            }
            // The extension is passed separately from the name, taken from the same FileName.
            _fileViewer.Open(storedFile.FileName, Path.GetExtension(storedFile.FileName), bytes);
        }

        public void Load()
        {
            // The rows are built on the calling thread, which may be a background one; only the
            // assignment to the bound Items is sent to the main thread.
            var items = GetItems();
            _device.BeginInvokeOnMainThread(() =>
            {
                Items = new ObservableCollection<ExtendedIListItem>(items);
            });
        }

        public Task OnAppearing()
        {
            return _syncReload.OnAppearing();
        }

        public void OnParentSet(bool parentIsNull)
        {
            _syncReload.OnParentSet(parentIsNull);
        }

        /// <summary>
        /// Reads a stream to its end into a byte array.
        /// </summary>
        public static byte[] ReadFully(Stream input)
        {
            using (var ms = new MemoryStream())
            {
                // CopyTo starts at the stream's current position, so bytes before it are not
                // included.
                input.CopyTo(ms);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Maps each file's name to its path in the site's local file store.
        /// </summary>
        public static Dictionary<string, string> GetFilenameToImageUrlDictionary(IList<StoredFile> storedFiles, int siteId)
        {
            var dictionary = new Dictionary<string, string>();
            foreach (var storedFile in storedFiles)
            {
                // Files without a name get no entry; with duplicate names the later file wins, so
                // two files called "a.jpg" both resolve to the second one's path.
                if (!string.IsNullOrEmpty(storedFile.FileName))
                    dictionary[storedFile.FileName] = StoredFileHelper.GetStoredFilePath(siteId, storedFile.StoredFileId);
            }
            return dictionary;
        }

        /// <summary>
        /// The pictures of the image files held locally (fileExistenceCache lists the local stored
        /// file names), read through the resolver's paths and decrypted with the user's
        /// preferences. Files that are not images, or not held locally, get no entry.
        /// </summary>
        public static Dictionary<int, IFPImageSource> GetStoredFileIdToImageSourceDictionary(IList<StoredFile> storedFiles, ImageUrlResolver resolver, IList<string> fileExistenceCache,
            int siteId, IFPFileStorage fileStorage, PreferencesHelper preferences)
        {
            var dictionary = new Dictionary<int, IFPImageSource>();
            // The list of local names is copied into a set so each file's check below is a single
            // lookup.
            var existing = new HashSet<string>(fileExistenceCache);
            foreach (var storedFile in storedFiles)
            {
                // A null FileName becomes "", whose extension is "" and so fails the image test.
                var extension = Path.GetExtension(storedFile.FileName ?? string.Empty);
                if (!ImageExtensions.Contains(extension, StringComparer.OrdinalIgnoreCase))
                    continue;
                if (!existing.Contains(StoredFileHelper.GetStoredFileName(storedFile.StoredFileId)))
                    continue;
                // The path is looked up by file name through the resolver, so with duplicate names
                // it can point at another file's copy; the FileExists check below still guards the
                // read.
                var path = resolver.GetImagePath(storedFile.FileName);
                if (string.IsNullOrEmpty(path) || !fileStorage.FileExists(path))
                    continue;
                var source = LayoutBuilder.GetImageSource(path, preferences);
                // A file whose picture cannot be built gets no entry instead of an empty one.
                if (source != null)
                    dictionary[storedFile.StoredFileId] = new StoredFileImageSource(source);
            }
            return dictionary;
        }

        /// <summary>
        /// The server may give an uploaded file a new id; the file's record takes the id the
        /// sync stored for it.
        /// </summary>
        public static void ProcessSyncResults(SyncResult syncResult, StoredFile storedFile)
        {
            // A null result, or one with no Results, leaves storedFile's id unchanged.
            if (syncResult?.Results == null)
                return;
            foreach (var table in syncResult.Results.Tables.Where(x => x.TableIndex == (int)DbTable.StoredFile))
            {
                foreach (var row in table.SucceededRows)
                {
                    // Rows lacking either old or new data cannot show an id change and are
                    // skipped.
                    if (row.OldData == null || row.NewData == null)
                        continue;
                    var oldFile = new StoredFile(row.OldData);
                    // The match is on the old id, and the first match wins: a row whose old data
                    // has id 7 and new data id 40 turns storedFile 7 into 40, and the method
                    // returns at once.
                    if (oldFile.StoredFileId == storedFile.StoredFileId)
                    {
                        storedFile.StoredFileId = new StoredFile(row.NewData).StoredFileId;
                        return;
                    }
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling property's name, so setters call this with no
        /// argument.
        /// </summary>
        void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
