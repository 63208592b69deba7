/*
 * Validates folder names and decides, for each folder type, whether the current user may add,
 * rename, delete, edit or upload in a resource folder. Apart from IsValidFolderName, which reads
 * the sibling folders through dataAccess, every method works only on its arguments and on flags
 * read from the SiteParametersContext store. Results feed one another through their parameters:
 * IsOwnPersonPrivateOrPublicFolder produces the ownership flag taken by
 * AllowAddDeleteRenameFolders and ShowUploadFile, and RenameAndDeleteAccess passes its combined
 * flag to CanRenameAndDelete. A folder id or parent id equal to FP.UnknownId marks the top folder,
 * and several checks refuse changes there.
 */
using DalneTor.Core;
using DalneTor.Metadata;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Metadata;
using System;

namespace FenlaNor.AMS.AMSData
{
    public static class ResourcesManager
    {
        /// <summary>
        /// Returns null when the name is acceptable, otherwise a message for the user. The checks
        /// run in order (blank, length, then duplicates among siblings), so the database is queried
        /// only when the cheaper checks pass.
        /// </summary>
        public static string IsValidFolderName(IDataAccess dataAccess, string newName, int folderId, int parentFolderId)
        {
            if (newName == null)
            {
                return "Folder name must not be blank";
            }
            // Trimming first means "   " counts as blank and " Docs " is measured and compared as
            // "Docs"; the trimmed value is used only locally.
            newName = newName.Trim();
            if (newName.Length <= 0)
            {
                return "Folder name must not be blank";
            }

            // The limit comes from the name field's metadata, and a limit of 0 or less turns the
            // check off. With a limit of 50, a trimmed name of 51 characters returns "Folder name
            // cannot be longer than 50 characters".
            int maxLength = PersonFolderMetadata.Invariant.Fields[(int)PersonFolderFieldIndex.fldName].Length;
            if ((maxLength > 0) && (newName.Length > maxLength))
            {
                return "Folder name cannot be longer than " + maxLength + " characters";
            }

            // Only the id and name fields of the parent's children are requested, which is all the
            // duplicate check below reads.
            PersonFolder[] children = dataAccess.GetChildren(new PersonFolderFieldIndex[] { PersonFolderFieldIndex.fldPersonFolder, PersonFolderFieldIndex.fldName }, parentFolderId, null);

            bool success = true;
            foreach (PersonFolder item in children)
            {
                // Skipping the folder's own id lets a rename keep its current name or change only
                // its case. The comparison is ordinal and ignores case, so "Docs" clashes with a
                // sibling named "DOCS".
                if ((item.PersonFolderId != folderId) && string.Equals(item.Name, newName, StringComparison.OrdinalIgnoreCase))
                {
                    success = false;
                    break;
                }
            }
            if (!success)
            {
                return "Folder name is already in use in this folder";
            }
            return null;
        }

        /// <summary>
        /// A folder whose parent id is FP.UnknownId is never renamed or deleted, whatever
        /// allowFolderEditing says.
        /// </summary>
        public static bool CanRenameAndDelete(
            bool allowFolderEditing,
            int personFolderParentFolderId)
        {
            return allowFolderEditing
                   &&
                   (personFolderParentFolderId != FP.UnknownId);
        }

        // Rename and Delete only allowed for my own folders
        // Can exclude My Top for tactical
        public static bool RenameAndDeleteAccess(
            int userContextPersonId,
            int personFolderCreatorId,
            bool allAccess,
            bool limitedAccess,
            int personFolderParentFolderId)
        {
            // allAccess allows any folder, while limitedAccess allows only folders created by the
            // current person; in both cases the parent-id check in CanRenameAndDelete still
            // applies.
            return CanRenameAndDelete(
                allAccess || (limitedAccess && (personFolderCreatorId == userContextPersonId)),
                personFolderParentFolderId);
        }

        /// <summary>
        /// Only the Group and AssessmentFiles types can give true, and both also need
        /// enablePotentialFolderEditing; every other type falls through the switch and returns
        /// false.
        /// </summary>
        public static bool AllowAccess(
            SiteParametersContext store,
            FPFolderType folderType,
            bool enablePotentialFolderEditing)
        {
            bool result = false;
            switch (folderType)
            {
                case FPFolderType.Group:
                    result = enablePotentialFolderEditing && store.AssetId_Resources_CanUploadGroup;
                    break;
                case FPFolderType.AssessmentFiles:
                    result = enablePotentialFolderEditing && store.AssetId_CanViewAssessments;
                    break;
            }
            return result;
        }

        public static bool AddAccess(bool allAccess, bool limitedAccess)
        {
            return allAccess || limitedAccess;
        }

        /// <summary>
        /// Needs both a matching id and one of the two personal folder types, so a group folder
        /// whose id happens to equal the person's id still returns false.
        /// </summary>
        public static bool IsOwnPersonPrivateOrPublicFolder(
            int userContextPersonId,
            FPFolderType folderType,
            int personOrGroupId)
        {
            return (personOrGroupId == userContextPersonId)
                   &&
                   ((folderType == FPFolderType.PersonPrivate)
                    || (folderType == FPFolderType.PersonPublic));
        }

        /// <summary>
        /// The checks run in order: the editing switch, then the top folder, then the per-type site
        /// permission.
        /// </summary>
        public static bool AllowAddDeleteRenameFolders(
            SiteParametersContext store,
            int currentFolderId,
            bool showSensitiveFiles,
            bool isOwnPersonPrivateOrPublicFolder,
            FPFolderType folderType,
            bool enablePotentialFolderEditing)
        {
            if (!enablePotentialFolderEditing)
            {
                return false;
            }
            if (currentFolderId == FP.UnknownId) // My Top
            {
                return false;
            }
            switch (folderType)
            {
                case FPFolderType.Global:
                    return store.AssetId_Resources_CanAddUpdateDeleteGlobal;
                case FPFolderType.Group:
                    return store.AssetId_Resources_CanAddUpdateDeleteGroup;
                case FPFolderType.Region:
                    return store.AssetId_Resources_CanAddUpdateDeleteRegion;
                default:
                    // Types without their own case fall back to ownership or the sensitive-files
                    // flag; for example, another person's PersonPrivate folder with
                    // showSensitiveFiles false returns false.
                    return isOwnPersonPrivateOrPublicFolder || showSensitiveFiles;
            }
        }

        /// <summary>
        /// Computes one edit right per folder type. personId is the folder's person, and it is
        /// compared with userId for the personal and default cases.
        /// </summary>
        public static bool CanEdit(
            SiteParametersContext store,
            FPFolderType folderType,
            int personId,
            int userId,
            int userRoleId)
        {
            bool allowEdit;
            switch (folderType)
            {
                case FPFolderType.Global:
                    allowEdit = store.AssetId_Resources_CanAddUpdateDeleteGlobal;
                    break;
                case FPFolderType.Group:
                    allowEdit = store.AssetId_Resources_CanAddUpdateDeleteGroup;
                    break;
                case FPFolderType.GroupMember:
                    allowEdit = store.AssetId_Resources_CanAddUpdateDeleteGroupMembers;
                    break;
                case FPFolderType.PersonPublic:
                    // A public personal folder can be edited by its owner or by anyone with the
                    // group-member edit right; a private one only by its owner.
                    allowEdit = (personId == userId) || store.AssetId_Resources_CanAddUpdateDeleteGroupMembers;
                    break;
                case FPFolderType.PersonPrivate:
                    allowEdit = (personId == userId);
                    break;
                case FPFolderType.Region:
                    allowEdit = store.AssetId_Resources_CanAddUpdateDeleteRegion;
                    break;
                case FPFolderType.TacticalVideo:
                    allowEdit = store.AssetId_Files_CanManageVideoContentTactical;
                    break;
                default:
                    allowEdit = (personId == userId);
                    break;
            }
            // Ad Hoc users can edit everything !!!
            if (userRoleId == 9) // Ad hoc user
            {
                // Because this is set after the switch, it overrides whatever the folder type
                // decided.
                allowEdit = true;
            }
            return allowEdit;
        }

        /// <summary>
        /// result starts as false and stays false at the top folder and for the Unknown and
        /// TacticalVideo types.
        /// </summary>
        public static bool ShowUploadFile(
            SiteParametersContext store, 
            int currentFolderId,
            FPFolderType folderType,
            bool isMyOwnPrivateOrPublicFolder,
            bool showSensitive)
        {
            bool result = false;
            if (currentFolderId != FP.UnknownId) // my top
            {
                switch (folderType)
                {
                    case FPFolderType.Unknown:
                        break;

                    case FPFolderType.Global:
                        result = (store.AssetId_Resources_CanAddUpdateDeleteGlobal || store.AssetId_Resources_CanUploadGlobal);
                        break;

                    case FPFolderType.Group:
                        result = (store.AssetId_Resources_CanAddUpdateDeleteGroup || store.AssetId_Resources_CanUploadGroup);
                        break;

                    case FPFolderType.Region:
                        result = store.AssetId_Resources_CanAddUpdateDeleteRegion;
                        break;

                    case FPFolderType.TacticalVideo:
                        result = false;
                        break;

                    case FPFolderType.AssessmentFiles:
                        // Both the site-wide assessment support and the user's view right are
                        // needed.
                        result = (store.SiteSupportsAssessments && store.AssetId_CanViewAssessments);
                        break;

                    case FPFolderType.MatchCenterAttachment: // Match Day and Video Centre folders
                        result = store.MatchViewCentre;
                        break;

                    case FPFolderType.Exercises:
                        // Uploading is allowed when either the exercise manager or the video
                        // library is both enabled and editable.
                        bool editExercise = store.AssetId_SandC_ExerciseManager && store.AssetId_SandC_ExerciseManager_AllowEdit;
                        bool editVideoLibrary = store.AssetId_SandC_VideoLibrary && store.AssetId_SandC_VideoLibrary_AllowEdit;
                        result = editExercise || editVideoLibrary;
                        break;

                    default:
                        // staff/private/personpublic
                        if ((folderType == FPFolderType.GroupMember) ||
                            (folderType == FPFolderType.PersonPrivate) ||
                            (folderType == FPFolderType.PersonPublic))
                        {
                            // The three personal types are checked in order: own folder, then the
                            // sensitive flag, then the group-member edit right.
                            if (isMyOwnPrivateOrPublicFolder)
                            {
                                // OWN Folder so can upload regardless of AssetId_Resources_CanAddUpdateDeleteGroupMembers
                                result = true;
                            }
                            else if (showSensitive)
                            {
                                // OTHER Person Folder and Sensitive docs allowed to be viewed
                                result = true;
                            }
                            else
                            {
                                // OTHER Person Folder, Sensitive not managed, dependant on AssetId_Resources_CanAddUpdateDeleteGroupMembers
                                result = store.AssetId_Resources_CanAddUpdateDeleteGroupMembers;
                            }
                        }
                        else
                        {
                            // Any other type has no site permission to fall back on, so only
                            // ownership or the sensitive flag allows uploads.
                            result = isMyOwnPrivateOrPublicFolder || showSensitive;
                        }
                        break;
                }

            }
            return result;
        }
    }
}
