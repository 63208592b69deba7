/*
 * Builds the items shown in a file explorer view. GetFileExplorerItems loads a folder's child
 * folders and the files stored in it, then GetItems wraps both in list items and attaches any icon
 * found in the caller's image-source dictionaries. Folder icons are looked up by a FolderKey,
 * which GetKey builds from a folder's id, type and entity. EnablePotentialFolderEditing decides
 * per folder type whether editing can be offered, and AllowEditFolder takes that flag and combines
 * it with the ResourcesManager checks into one rename/delete decision.
 */
using System.Collections.Generic;
using System.Linq;
using DalneTor.Core;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.App
{
    public static class FileExplorerHelper
    {
        /// <summary>
        /// Used as a dictionary key; default struct equality compares all three properties, so two
        /// folders match only when id, type and entity all agree.
        /// </summary>
        public struct FolderKey
        {
            public int FolderId { get; set; }
            public FPFolderType FolderType { get; set; }
            public int EntityId { get; set; }
        }

        public static IList<ExtendedIListItem> GetFileExplorerItems(
             IDataAccess dal,
            UserContext userContext,
            FPFolderType folderType,
            int folderId,
            int personOrGroupId,
            Dictionary<int, IFPImageSource> fileImageSources,
            Dictionary<FolderKey, IFPImageSource> folderImageSources,
            IAMSStrings amsStrings,
            IFileHandler fileHandler,
            SiteParametersContext store,
            bool includeAthletesOnly,
            bool includePastGroups,
            bool includeCurrentMembersOnly,
            IList<int> groupIdRestriction)
        {
            IList<PersonFolder> childPersonFolders = new List<PersonFolder>();
            IList<StoredFile> storedFiles = new List<StoredFile>();

            var key = string.Empty;
            if (string.IsNullOrEmpty(key))
            {
                // Child folders are filtered by the include flags and the group restriction, which
                // are passed through unchanged.
                childPersonFolders = DbAccessLayer.GetChildPersonFolders(
                    dal,
                    userContext,
                    amsStrings: amsStrings,
                    folderType: folderType,
                    folderId: folderId,
                    personOrGroupId: personOrGroupId,
                    includeAthletesOnly: includeAthletesOnly,
                    includePastGroups: includePastGroups,
                    includeCurrentMembersOnly: includeCurrentMembersOnly,
                    groupIdRestrictions: groupIdRestriction,
                    store: store
                    );
                // Only files stored directly in folderId are loaded, not files in its child
                // folders.
                storedFiles = dal.GetStoredFiles(folderId);
            }
            else
            {
                var x = DbAccessLayer.GetAllChildPersonFolders(
                    dal,
                    userContext,
                    amsStrings: amsStrings,
                    folderType: folderType,
                    folderId: folderId,
                    personOrGroupId: personOrGroupId,
                    includeAthletesOnly: includeAthletesOnly,
                    includePastGroups: includePastGroups,
                    includeCurrentMembersOnly: includeCurrentMembersOnly,
                    groupIdRestriction: groupIdRestriction,
                    store: store).Select(y => y.PersonFolderId).ToList();
                storedFiles = dal.GetStoredFiles(x, key);
            }

            // The result holds folders first, then files; an item whose id or key has no entry in
            // the image dictionaries gets a null image source.
            IList<ExtendedIListItem> fileExplorerItems = GetItems(
                storedFiles,
                childPersonFolders,
                fileImageSources,
                folderImageSources,
                fileHandler,
                store,
                folderType,
                personOrGroupId,
                userContext);
            return fileExplorerItems;
        }

        public static FolderKey GetKey(PersonFolder folder)
        {
            // PersonOrGroupId becomes EntityId, so whoever fills folderImageSources must build
            // keys from the same three values or no icon will match.
            return new FolderKey() { FolderId = folder.PersonFolderId, EntityId = folder.PersonOrGroupId, FolderType = folder.FolderType };
        }

        public static bool AllowEditFolder(UserContextRoleMember roleMember, SiteParametersContext store, int personFolderId, int personFolderParentFolderId, int personFolderPersonOrGroupId, int personFolderCreatorId, FPFolderType folderType, bool enablePotentialFolderEditing)
        {
            // The flag is forced off for a folder whose id is FP.UnknownId, whatever the caller
            // passed; the cleared flag then feeds both the add/delete/rename check and the access
            // check.
            enablePotentialFolderEditing &= personFolderId != FP.UnknownId;
            var isOwnPersonFolder = ResourcesManager.IsOwnPersonPrivateOrPublicFolder(roleMember.PersonId, folderType, personFolderPersonOrGroupId);
            var canSeeSensitiveFiles = store.AssetId_Item_Files_AllowSeeSensitiveFiles;
            var allowAddDeleteRenameFolders = ResourcesManager.AllowAddDeleteRenameFolders(store, personFolderId, canSeeSensitiveFiles, isOwnPersonFolder, folderType, enablePotentialFolderEditing);
            var allowAccess = ResourcesManager.AllowAccess(store, folderType, enablePotentialFolderEditing);
            // The final answer also weighs the current person against the folder's creator and
            // takes the parent folder id into account.
            return ResourcesManager.RenameAndDeleteAccess(roleMember.PersonId, personFolderCreatorId, allowAddDeleteRenameFolders, allowAccess, personFolderParentFolderId);
        }

        public static IList<ExtendedIListItem> GetItems(
    IList<StoredFile> storedFiles, 
    IList<PersonFolder> personFolders,
    Dictionary<int, IFPImageSource> fileImageSources,
    Dictionary<FolderKey, IFPImageSource> folderImageSource,
    IFileHandler fileHandler,
    SiteParametersContext store, 
    FPFolderType folderType, int personOrGroupId, UserContext userContext)
        {
            var fileExplorerItems = new List<ExtendedIListItem>();

            // Files are sorted by newest ResourceDate first, and ties go to the higher
            // StoredFileId (ids 7 and 5 on the same date give 7, then 5). Select is lazy, so these
            // list items are built only when enumerated below.
            var fileExplorerItemsStoredFiles = storedFiles.OrderByDescending(x => x.ResourceDate).ThenByDescending(x => x.StoredFileId).Select(
                     x =>
                     {
                         IFPImageSource imageSourceFile;
                         // TryGetValue returns null for a file with no icon entry instead of
                         // throwing.
                         return new StoredFileListItem(x, fileImageSources.TryGetValue(x.StoredFileId, out imageSourceFile) ? imageSourceFile : null, fileHandler, store, userContext, folderType, personOrGroupId);
                     });
            foreach (var personFolder in personFolders.Select(x =>
            {
                IFPImageSource imageSourceFolder;
                // ToRoleMember is called once per folder, and each item's FolderType is set to the
                // folderType of the view being listed.
                return new PersonFolderListItem(x, folderImageSource.TryGetValue(GetKey(x), out imageSourceFolder) ? imageSourceFolder : null, userContext.ToRoleMember(), store) { FolderType = folderType };
            }
            ))
                fileExplorerItems.Add(personFolder);

            // Files are appended after every folder, so folders always lead the returned list.
            foreach (var fileExplorerItem in fileExplorerItemsStoredFiles)
                fileExplorerItems.Add(fileExplorerItem);
            return fileExplorerItems;
        }



        /// <summary>
        /// Maps a folder type to whether editing may be offered at all; Unknown, Root and any type
        /// not listed yield false.
        /// </summary>
        public static bool EnablePotentialFolderEditing(FPFolderType folderType, UserContextRoleMember userContext, SiteParametersContext store)
        {
            var enableFTPFolderEditing = false;

            switch (folderType)
            {
                case FPFolderType.FTPFolder:
                    enableFTPFolderEditing = true;
                    break;
                case FPFolderType.PersonPrivate:
                    // Private person folders need both the personal-files setting and the
                    // private-folder visibility setting.
                    enableFTPFolderEditing = store.AssetId_Files_CanSeePersonal && store.AssetId_CanSeePersonPrivateFolder;
                    break;
                case FPFolderType.Folder:
                case FPFolderType.Area:
                case FPFolderType.FilesLibrary:
                case FPFolderType.ItemsLibrary:
                    enableFTPFolderEditing = true;
                    break;
                case FPFolderType.SonicHealthImport:
                    // Requires a configured Sonic Health API URL and a user whose role id is 9.
                    enableFTPFolderEditing = !string.IsNullOrEmpty(store.SonicHealthApiUrl) && userContext.RoleId == 9;
                    break;
                case FPFolderType.DomoExport:
                    // Requires both a Domo client id and a Domo client secret to be set, plus role
                    // id 9.
                    enableFTPFolderEditing = !string.IsNullOrEmpty(store.DomoClientId) && !string.IsNullOrEmpty(store.DomoClientSecret) && userContext.RoleId == 9;
                    break;
                case FPFolderType.LabResults:
                    enableFTPFolderEditing = userContext.RoleId == 9;
                    break;
                case FPFolderType.CoachLibrary:
                    // Enabled only when the site supports assessments.
                    enableFTPFolderEditing = store.SiteSupportsAssessments;
                    break;
                case FPFolderType.Unknown:
                case FPFolderType.Root:
                default:
                    break;
            }

            return enableFTPFolderEditing;
        }
    }
}
