/*
 * Adapts a PersonFolder to the row shape the file browser lists. Value, text and tooltip come from
 * the folder, the colours are the fixed defaults, and the edit and delete rights are worked out on
 * each read from the role member, the site parameters and the current FolderType.
 */
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.App
{
    /// <summary>
    /// Folder row of the file browser. FolderType is the kind of folder being browsed (set by
    /// FileExplorerHelper.GetItems), which decides whether the folder may be renamed or deleted.
    /// </summary>
    public class PersonFolderListItem : ExtendedIListItem
    {
        private readonly IFPImageSource _imageSource;
        private readonly UserContextRoleMember _roleMember;
        private readonly SiteParametersContext _store;

        public PersonFolderListItem(PersonFolder personFolder, IFPImageSource imageSource, UserContextRoleMember roleMember, SiteParametersContext store)
        {
            PersonFolder = personFolder;
            _imageSource = imageSource;
            _roleMember = roleMember;
            _store = store;
            FolderType = personFolder.FolderType;
        }

        public PersonFolder PersonFolder { get; }

        /// <summary>
        /// Settable, so a caller can replace the folder's own type. CanEdit and CanDelete read it
        /// on every access, so a change shows on their next read.
        /// </summary>
        public FPFolderType FolderType { get; set; }

        public int Value => PersonFolder.PersonFolderId;

        public string Text => PersonFolder.Name;

        public string Description => string.Empty;

        public string Tooltip => PersonFolder.Name;

        public int BackgroundColorArgb => FPColor.DefaultBackgroundColor;

        public int ForegroundColorArgb => FPColor.DefaultTextColor;

        public int SelectedBackgroundColorArgb => FPColor.LightBlue;

        public int SelectedForegroundColorArgb => FPColor.White;

        public string ImageUrl => null;

        public IFPImageSource ImageSource => _imageSource;

        public bool IsEnabled => true;

        /// <summary>
        /// Recomputed on every read, not cached. The last argument says whether potential-folder
        /// editing is enabled for this folder type, role member and site.
        /// </summary>
        public bool CanEdit => FileExplorerHelper.AllowEditFolder(_roleMember, _store, PersonFolder.PersonFolderId, PersonFolder.ParentFolderId,
            PersonFolder.PersonOrGroupId, PersonFolder.CreatorId, FolderType, FileExplorerHelper.EnablePotentialFolderEditing(FolderType, _roleMember, _store));

        public bool CanDelete => CanEdit;

        public bool CanView => true;

        public ListItemType ItemType => ListItemType.PersonFolder;

        public bool HasProgress => false;
    }
}
