/*
 * Checks stored files before they are kept. An upload's extension is tested against a site
 * whitelist and blacklist, giving null or a message. A rename is refused when another file in the
 * same folder already has the name.
 */
using System;
using System.Collections.Generic;

namespace FenlaNor.AMS.AMSData.DataAccess
{
    public static class StoredFileHelper
    {
        /// <summary>
        /// Splits the list on semicolons, trims each entry and drops one leading dot before a
        /// case-insensitive compare, so " .PDF; docx" matches both "pdf" and "DOCX". Callers only
        /// pass a non-empty extension.
        /// </summary>
        private static bool FileExtensionMatchesList(string fileExtensionNoDot, string list)
        {
            foreach (string item in list.Split(';'))
            {
                string trimmedItem = item.Trim();

                if (trimmedItem.Length > 0)
                {
                    if (trimmedItem[0] == '.')
                    {
                        trimmedItem = trimmedItem.Substring(1);
                    }
                }
                if (string.Equals(fileExtensionNoDot, trimmedItem, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }


        /// <summary>
        /// Returns null when the name may be stored, otherwise a message. The extension is the
        /// trimmed text after the last dot: "report.tar.gz" gives "gz", while "notes" and "notes."
        /// give none.
        /// </summary>
        public static string ValidateStoredFileExtension(string fileName, Metadata.SiteParametersContext store)
        {
            string fileExtensionNoDot = string.Empty;

            int indexOfDot = fileName.LastIndexOf('.');
            if (indexOfDot >= 0)
            {
                fileExtensionNoDot = fileName.Substring(indexOfDot + 1).Trim();
            }

            bool retval = true;

            if (retval)
            {
                string whitelist = store.StoredFileExtensionWhitelist;

                // A non-empty whitelist rejects files without an extension and any extension not
                // on the list; with no whitelist, every name passes this step.
                if (!string.IsNullOrEmpty(whitelist))
                {
                    if (string.IsNullOrEmpty(fileExtensionNoDot))
                    {
                        retval = false;
                    }
                    else
                    {
                        if (!FileExtensionMatchesList(fileExtensionNoDot, whitelist))
                        {
                            retval = false;
                        }
                    }
                }
            }

            if (retval)
            {
                string blacklist = store.StoredFileExtensionBlacklist;

                // An unset blacklist falls back to this default. Files without an extension are
                // never blacklisted, and since the whitelist is checked first, an extension listed
                // in both is refused.
                if (string.IsNullOrEmpty(blacklist))
                {
                    blacklist = ".asp;.aspx";
                }

                if (!string.IsNullOrEmpty(blacklist))
                {
                    if (!string.IsNullOrEmpty(fileExtensionNoDot))
                    {
                        if (FileExtensionMatchesList(fileExtensionNoDot, blacklist))
                        {
                            retval = false;
                        }
                    }
                }
            }

            string error = string.Empty;

            if (retval)
            {
                error = null;
            }
            else
            {
                // For example, "page.aspx" under the default blacklist gives "Files with an
                // extension of .aspx cannot be uploaded".
                error = "Files ";

                if (string.IsNullOrEmpty(fileExtensionNoDot))
                {
                    error += "without an extension";
                }
                else
                {
                    error += "with an extension of ." + fileExtensionNoDot;
                }

                error += " cannot be uploaded";
            }

            return error;
        }

        /// <summary>
        /// Result of a file check; an empty Errors list means no problem was found.
        /// </summary>
        public class StoredFileResponse
        {
            public StoredFileResponse() { Errors = new List<string>(); }
            public StoredFileResponse(IList<string> errors) { Errors = errors; }
            public IList<string> Errors { get; set; }
        }

        /// <summary>
        /// Any file in the folder with this name but a different id blocks the rename. The file
        /// itself is skipped, so keeping its current name passes.
        /// </summary>
        public static StoredFileResponse IsFileRenamable(IDataAccess dataAccess, Metadata.StoredFile storedFile, string fileName)
        {
            foreach (Metadata.StoredFile sibling in dataAccess.FindAllByFolderIdFileName(new Metadata.StoredFileFieldIndex[1], storedFile.Folder, fileName, -1))
            {
                if (sibling.StoredFileId != storedFile.StoredFileId)
                {
                    return new StoredFileResponse(new string[] { "There is already a file named \"" + fileName + "\" in this location" });
                }
            }

            return new StoredFileResponse();
        }
    }
}
