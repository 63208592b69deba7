using System.Globalization;
using FenlaNor.AMS.App;

namespace AMSApp.Helpers
{
    /// <summary>
    /// Brings what an older version of the app left on the device up to date, once the user's
    /// container is open.
    /// </summary>
    public static class Converts
    {
        public static void RunConverts(DbAccessLayerContainer dalContainer)
        {
            MoveStoredFilesToNewFolder(dalContainer.FileStorage, dalContainer.Preferences.GetStoredSiteId());
        }

        /// <summary>
        /// Stored files used to live in "{siteId}/stored_files"; they now live in
        /// "{siteId}/filestore". Files not yet in the new folder are moved there (a file already there
        /// is kept), and the old folder goes.
        /// </summary>
        private static void MoveStoredFilesToNewFolder(IFPFileStorage fileStorage, int siteId)
        {
            string oldFolder = siteId.ToString(CultureInfo.InvariantCulture) + "/" + StoredFileHelper.OldStoredFileFolderPath;
            if (!fileStorage.DirectoryExists(oldFolder))
                return;

            string newFolder = StoredFileHelper.GetStoredFileRootPath(siteId);
            if (!fileStorage.DirectoryExists(newFolder))
                fileStorage.CreateDirectory(newFolder);

            foreach (string file in fileStorage.GetFiles(oldFolder))
            {
                string name = file.Substring(file.LastIndexOf('/') + 1);
                string target = StoredFileHelper.GetStoredFileFullPath(siteId, name);
                if (fileStorage.FileExists(target))
                    fileStorage.DeleteFile(oldFolder + "/" + name);
                else
                    fileStorage.MoveFile(oldFolder + "/" + name, target);
            }

            fileStorage.DeleteDirectory(oldFolder);
        }
    }
}
