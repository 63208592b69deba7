using FenlaNor.AMS.Metadata;
using System;
using System.Collections.Generic;

namespace FenlaNor.AMS.AMSData 
{
    /// <summary>
    /// Lookup of stored files by name, ignoring case and extension, that returns server-encoded
    /// files first when the result is limited.
    /// </summary>
    public sealed class StoredFileDictionary
    {
        // Key is the file name up to the first "." in the name (if any) with all alpha changed to upper case
        // Value is a List of StoredFile objects with the same file name (usually 1, but can be any number)
        private readonly Dictionary<string, List<StoredFile>> _dictionary = new Dictionary<string, List<StoredFile>>();

        public StoredFileDictionary()
        {
        }

        public StoredFileDictionary(IEnumerable<StoredFile> storedFiles)
        {
            foreach (StoredFile storedFile in storedFiles)
            {
                Add(storedFile);
            }
        }

        public void Add(StoredFile storedFile)
        {
            string fileName = storedFile.FileName;
            // Files with no name are silently skipped, so they can never be found or removed by
            // name.
            if (!string.IsNullOrEmpty(fileName))
            {
                string key = MakeKey(fileName);
                List<StoredFile> entries;
                if (!_dictionary.TryGetValue(key, out entries))
                {
                    entries = new List<StoredFile>();
                    _dictionary.Add(key, entries);
                }
                entries.Add(storedFile);
            }
        }

        // Returns null if not found
        public StoredFile Find(string fileName)
        {
            IList<StoredFile> multi = FindMulti(fileName, 1);
            return (multi.Count <= 0) ? null : multi[0];
        }

        //
        // Returns an empty list if none found.
        // Just returns the complete list, if there are any, if maxCount <= 0.
        // Otherwise prioritises server encoded clips over non-server encoded.
        //
        public IList<StoredFile> FindMulti(string fileName, int maxCount)
        {
            // The shared empty array is returned rather than a new list, so callers must not add
            // to it.
            if (string.IsNullOrEmpty(fileName))
            {
                return _noStoredFiles;
            }
            string key = MakeKey(fileName);

            List<StoredFile> candidateFiles;
            if (!_dictionary.TryGetValue(key, out candidateFiles))
            {
                return _noStoredFiles;
            }

            return FindMulti(candidateFiles, fileName, maxCount);
        }

        private static IList<StoredFile> FindMulti(IEnumerable<StoredFile> candidateFiles, string fileName, int maxCount)
        {
            IList<StoredFile> foundFiles = null;
            foreach (StoredFile storedFile in candidateFiles)
            {
                string candidateFileName = storedFile.FileName;
                // The name must match fully or up to the last dot. For the search "clip",
                // "clip.mp4" matches but "clip.v2.mp4" does not, since its last dot is at 7, not
                // 4. A search "clip.v2" does match it.
                if (candidateFileName.StartsWith(fileName, StringComparison.OrdinalIgnoreCase)
                    &&
                    ((candidateFileName.Length == fileName.Length) || (candidateFileName.LastIndexOf('.') == fileName.Length)))
                {
                    if (foundFiles == null)
                    {
                        foundFiles = new List<StoredFile>();
                    }
                    foundFiles.Add(storedFile);
                }
                // Trimming while scanning keeps the list at most maxCount+1 long. Later encoded
                // files can still replace unencoded ones.
                if ((maxCount > 0) && (foundFiles != null) && (foundFiles.Count > maxCount))
                {
                    foundFiles = TrimFoundFiles(foundFiles, maxCount);
                }
            }
            return foundFiles ?? _noStoredFiles;
        }

        private static IList<StoredFile> TrimFoundFiles(IList<StoredFile> foundFiles, int maxCount)
        {
            if (maxCount <= 0 || foundFiles.Count <= maxCount)
            {
                return foundFiles;
            }
            List<StoredFile> trimmedFiles = new List<StoredFile>(maxCount);
            // Two passes keep the original order within each group. For example, with maxCount 2,
            // [plain A, encoded B, encoded C] gives [B, C].
            for (int pass = 0; pass < 2; ++pass)
            {
                foreach (StoredFile foundFile in foundFiles)
                {
                    // First pass only accept encoded videos
                    // Second pass only accept the rest
                    // Step out of passes when we have enough files
                    if ((pass == 0) == (foundFile.ServerEncoded != 0))
                    {
                        trimmedFiles.Add(foundFile);
                        if (trimmedFiles.Count >= maxCount)
                        {
                            break;
                        }
                    }
                }
                if (trimmedFiles.Count >= maxCount)
                {
                    break;
                }
            }
            return trimmedFiles;
        }

        private static readonly StoredFile[] _noStoredFiles = new StoredFile[0];

        // returns false when not present
        public bool Remove(StoredFile storedFile)
        {
            string fileName = storedFile.FileName;
            if (string.IsNullOrEmpty(fileName))
            {
                return false;
            }
            string key = MakeKey(fileName);
            List<StoredFile> entries;
            if (!_dictionary.TryGetValue(key, out entries))
            {
                return false;
            }

            // Only the exact instance stored for this key is removed.
            if (!entries.Remove(storedFile))
            {
                return false;
            }
            // We don't leave empty entries
            if (entries.Count == 0)
            {
                _dictionary.Remove(key);
            }
            return true;
        }

        private static string MakeKey(string fileName)
        {
            // "Match.Day.mp4" gives the key "MATCH". A name starting with a dot gives an empty
            // key.
            int pos = fileName.IndexOf('.');
            string p = (pos < 0) ? fileName : fileName.Substring(0, pos);
            return p.ToUpperInvariant();
        }
    }
}
