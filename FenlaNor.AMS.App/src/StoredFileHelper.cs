/*
 * Builds per-site paths for stored files in the form "siteId/filestore/name" and uses an
 * IFPFileStorage to check, save, rename and filter those files. Stored file ids become file names
 * as invariant-culture numbers, and every path built here goes through GetStoredFileRootPath and
 * GetStoredFileFullPath, so they share one layout. Saving first creates the site folder and then
 * its filestore subfolder, and only then hands the stream to EncryptedFileManager.
 * GetNewStoredFiles reads sync results to reload stored file records, and SyncFailedEventArgs
 * carries the details of a failed sync.
 */
namespace FenlaNor.AMS.App
{
    public static class StoredFileHelper
    {
        public const string OldStoredFileFolderPath = "stored_files";
        /// <summary>
        /// This is the folder placed under each site id folder, so site 5 has the root
        /// "5/filestore".
        /// </summary>
        public const string NewStoredFileFolderPath = "filestore";

        /// <summary>
        /// Each entry is a file name, not a full path, and is kept only if its portrait path exists
        /// in the store; input order is kept, and a null or empty name reaches the store as an
        /// empty path.
        /// </summary>
        public static System.Collections.Generic.IList<string> GetExistingPortraitPersonIds(IFPFileStorage store, System.Collections.Generic.IList<string> filenames, int siteId)
        {
            System.Collections.Generic.List<string> ret = new System.Collections.Generic.List<string>();
            foreach (string id in filenames)
            {
                string path = GetPortraitPath(id, siteId);

                if (StoredFileHelper.FileExists(store, path))
                    ret.Add(id);
            }

            return ret;
        }

        /// <summary>
        /// A null person gives an empty string; otherwise the portrait id becomes the name, so
        /// PortraitSquareFileId 42 on site 3 maps to "3/filestore/42".
        /// </summary>
        public static string GetPortraitPath(FenlaNor.AMS.Metadata.Person person, int siteId)
        {
            string ret = string.Empty;

            if (person != null)
                ret = GetPortraitPath(GetStoredFileName(person.PortraitSquareFileId), siteId);

            return ret;
        }

        public static string GetPortraitPath(string filename, int siteId)
        {
            // This guard returns empty rather than a root-only path such as "3/filestore/".
            if (string.IsNullOrEmpty(filename))
                return string.Empty;

            return GetStoredFileFullPath(siteId, filename);
        }

        public static string GetStoredFileFullPath(int siteId, string filename)
        {
            return GetStoredFileRootPath(siteId) + "/" + filename;
        }

        public static string GetStoredFileRootPath(int siteId)
        {
            // Formatting with the invariant culture keeps the folder name independent of the
            // current culture.
            return siteId.ToString(System.Globalization.CultureInfo.InvariantCulture) + "/" + NewStoredFileFolderPath;
        }

        public static string GetStoredFileName(int storedFileId)
        {
            return storedFileId.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Each key is used as the file name inside the site's filestore folder; if one save
        /// throws, the loop stops and files saved before it remain.
        /// </summary>
        public static void SaveAttachments(IFPFileStorage store, System.Collections.Generic.Dictionary<string, System.IO.Stream> attachmentDictionary, int siteId, PreferencesHelper preferencesHelper)
        {
            foreach (System.Collections.Generic.KeyValuePair<string, System.IO.Stream> kvp in attachmentDictionary)
            {
                string filename = kvp.Key;
                System.IO.Stream file = kvp.Value;
                SaveAttachment(store, filename, file, siteId, preferencesHelper);
            }
        }

        /// <summary>
        /// One path is returned per record, in input order, and duplicate ids give duplicate paths.
        /// </summary>
        public static System.Collections.Generic.IList<string> GetStoredFileFullPaths(int siteId, System.Collections.Generic.IList<FenlaNor.AMS.Metadata.StoredFile> storedFiles)
        {
            System.Collections.Generic.List<string> ret = new System.Collections.Generic.List<string>();

            foreach (FenlaNor.AMS.Metadata.StoredFile sf in storedFiles)
            {
                string path = GetStoredFileFullPath(siteId, GetStoredFileName(sf.StoredFileId));
                ret.Add(path);
            }

            return ret;
        }

        public static bool StoredFileExistsInLocalCache(IFPFileStorage store, int siteId, int storedFileId)
        {
            string path = GetStoredFileFullPath(siteId, GetStoredFileName(storedFileId));
            return store.FileExists(path);
        }

        static void SaveAttachment(IFPFileStorage store, string fileName, System.IO.Stream byteArray, int siteId, PreferencesHelper preferencesHelper)
        {
            string fullPath = GetStoredFileFullPath(siteId, fileName);
            string rootPath = GetStoredFileRootPath(siteId);

            // The site folder is created before the root because the root sits inside it.
            if (!store.DirectoryExists(siteId.ToString(System.Globalization.CultureInfo.InvariantCulture)))
            {
                store.CreateDirectory(siteId.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }

            if (!store.DirectoryExists(rootPath))
            {
                store.CreateDirectory(rootPath);
            }

            // Writing the stream is left to EncryptedFileManager, which also receives the
            // preferences helper.
            FenlaNor.AMS.App.EncryptedFileManager.SaveStoredFile(store, preferencesHelper, byteArray, fullPath);
        }

        /// <summary>
        /// Returns, in input order, the records whose file is not yet in the store for this site.
        /// </summary>
        public static System.Collections.Generic.IList<FenlaNor.AMS.Metadata.StoredFile> GetStoredFilesThatDontAlreadyExist(IFPFileStorage store, int siteId, System.Collections.Generic.IList<FenlaNor.AMS.Metadata.StoredFile> storedFiles)
        {
            System.Collections.Generic.List<FenlaNor.AMS.Metadata.StoredFile> ret = new System.Collections.Generic.List<FenlaNor.AMS.Metadata.StoredFile>();

            foreach (FenlaNor.AMS.Metadata.StoredFile sf in storedFiles)
            {
                string fileName = GetStoredFilePath(siteId, sf.StoredFileId);

                if (!store.FileExists(fileName))
                    ret.Add(sf);
            }
            return ret;
        }

        public static string GetStoredFilePath(int siteId, int storedFileId)
        {
            string fileName = GetStoredFileFullPath(siteId, GetStoredFileName(storedFileId));
            return fileName;
        }

        public static System.Collections.Generic.IList<FenlaNor.AMS.Metadata.StoredFile> GetNewStoredFiles(FenlaNor.AMS.AMSData.IDataAccess dal, FenlaNor.AMS.DataAccess.DbSyncResults results)
        {
            System.Collections.Generic.List<FenlaNor.AMS.Metadata.StoredFile> ret = new System.Collections.Generic.List<FenlaNor.AMS.Metadata.StoredFile>();

            foreach (FenlaNor.AMS.DataAccess.DbTableSyncResults result in results.Tables)
            {
                // Only results for table index 11 are read; rows from other tables are ignored.
                if (result.TableIndex == 11)
                {
                    foreach (FenlaNor.AMS.DataAccess.DbRowSyncResults row in result.SucceededRows)
                    {
                        // This object is built only to read the id from the row's new data.
                        FenlaNor.AMS.Metadata.StoredFile sf = new FenlaNor.AMS.Metadata.StoredFile(row.NewData);

                        FenlaNor.AMS.Metadata.StoredFile sf2 = new FenlaNor.AMS.Metadata.StoredFile();
                        // The record is reloaded through the ORM, so a row whose id Find cannot
                        // locate is dropped from the result.
                        if (FenlaNor.AMS.Metadata.StoredFileOrm.Find(sf2, dal.Orm, sf.StoredFileId, false))
                        {
                            ret.Add(sf2);
                        }
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Both names are relative to the site's filestore folder; nothing happens when the old
        /// file is missing.
        /// </summary>
        public static void RenameStoredFile(IFPFileStorage store, string oldName, string newName, int siteId)
        {
            string oldPath = GetStoredFileFullPath(siteId, oldName);
            string newPath = GetStoredFileFullPath(siteId, newName);
            if (store.FileExists(oldPath))
            {
                // The copy comes before the delete, so the old file is removed only after CopyFile
                // returns.
                store.CopyFile(oldPath, newPath);
                store.DeleteFile(oldPath);
            }
        }

        public static bool FileExists(IFPFileStorage store, string path)
        {
            return store.FileExists(path);
        }
    }

    /// <summary>
    /// Carries the details of a failed sync: the exception, whether authentication failed, a
    /// message and an authentication status code.
    /// </summary>
    public class SyncFailedEventArgs : System.EventArgs
    {
        public System.Exception Exception { get; set; }

        public bool AuthenticationFailed { get; set; }

        public string Message { get; set; }

        public AppAuthenticationStatusCode Reason { get; set; }
    }
}
