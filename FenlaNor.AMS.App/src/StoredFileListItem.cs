using System.ComponentModel;
using System.Runtime.CompilerServices;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.App
{
    /// <summary>
    /// File row of the file browser and of attachment lists. Text is the file name and
    /// Description the file's description; Progress is set while the file uploads.
    /// </summary>
    public class StoredFileListItem : ExtendedIListItem, INotifyPropertyChanged
    {
        private readonly IFPImageSource _imageSource;
        private readonly IFileHandler _fileHandler;
        private readonly SiteParametersContext _store;
        private readonly UserContext _userContext;
        private double _progress;

        public StoredFileListItem(StoredFile storedFile, IFPImageSource imageSource, IFileHandler fileHandler, SiteParametersContext store,
            UserContext userContext, FPFolderType folderType, int personOrGroupId)
        {
            StoredFile = storedFile;
            _imageSource = imageSource;
            _fileHandler = fileHandler;
            _store = store;
            _userContext = userContext;
            FolderType = folderType;
            PersonOrGroupId = personOrGroupId;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public StoredFile StoredFile { get; }

        /// <summary>
        /// The kind of folder the file is listed in, and the person or group that folder belongs to.
        /// </summary>
        public FPFolderType FolderType { get; }

        public int PersonOrGroupId { get; }

        public int Value => StoredFile.StoredFileId;

        public string Text => StoredFile.FileName;

        public string Description => StoredFile.Description;

        public string Tooltip => StoredFile.Description;

        public int BackgroundColorArgb => FPColor.DefaultBackgroundColor;

        public int ForegroundColorArgb => FPColor.DefaultTextColor;

        public int SelectedBackgroundColorArgb => FPColor.LightBlue;

        public int SelectedForegroundColorArgb => FPColor.White;

        public string ImageUrl => null;

        public IFPImageSource ImageSource => _imageSource;

        public bool IsEnabled => true;

        /// <summary>
        /// Editing and deleting follow the folder kind's resource rights (ResourcesManager.CanEdit).
        /// </summary>
        public bool CanEdit => ResourcesManager.CanEdit(_store, FolderType, PersonOrGroupId, _userContext.User, _userContext.Role);

        public bool CanDelete => CanEdit;

        /// <summary>
        /// A file can be opened only where a file handler is given to fetch it.
        /// </summary>
        public bool CanView => _fileHandler != null;

        public ListItemType ItemType => ListItemType.StoredFile;

        /// <summary>
        /// Upload progress from 0 to 1.
        /// </summary>
        public double Progress
        {
            get { return _progress; }
            set
            {
                if (_progress != value)
                {
                    _progress = value;
                    OnPropertyChanged(nameof(Progress));
                    OnPropertyChanged(nameof(HasProgress));
                }
            }
        }

        /// <summary>
        /// True only while an upload is under way (progress above 0 and below 1).
        /// </summary>
        public bool HasProgress => _progress > 0 && _progress < 1;

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
