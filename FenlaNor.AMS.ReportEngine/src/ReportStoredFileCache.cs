/*
 * Keeps StoredFile records by id and serves their contents as read-only streams, holding recently
 * read contents in memory. Load fills the record map, and ResolveStoredFile reads from it.
 * ResolveStoredFileToStream first looks in a first-in first-out byte queue whose total size is
 * held at or below 5 MB. On a miss it reads the file through the IUrlResolver and queues the bytes
 * if they fit.
 */
using FenlaNor.AMS.Metadata;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace FenlaNor.AMS.ReportEngine
{
    public sealed class ReportStoredFileCache
    {
        readonly Dictionary<int, StoredFile> _storedFileDictionary = new Dictionary<int, StoredFile>();
        private static readonly StoredFileFieldIndex[] _storedFileFieldIndexes;
        private long _storedFileBytesTotalSize = 0;
        private const long _storedFileBytesMaxTotalSize = 5 * 1024 * 1024; // 5 MB
        readonly Queue<Tuple<int, byte[]>> _storedFileBytes = new Queue<Tuple<int, byte[]>>();

        public void Load(IList<StoredFile> storedFiles)
        {
            foreach (var storedFile in storedFiles)
                _storedFileDictionary[storedFile.StoredFileId] = storedFile;
        }

        public Dictionary<int, StoredFile> GetDictionary()
        {
            // Returns a new dictionary, so callers can add or remove entries without touching the
            // cache, though the StoredFile objects themselves are shared.
            return _storedFileDictionary.ToDictionary(x => x.Key, x => x.Value);
        }

        public StoredFile ResolveStoredFile(int storedFileId)
        {
            StoredFile storedFile;
            // On a miss TryGetValue leaves the out value at its default, so an unknown id returns
            // null rather than throwing.
            _storedFileDictionary.TryGetValue(storedFileId, out storedFile);
            return storedFile;
        }

        public Stream ResolveStoredFileToStream(StoredFile storedFile, IUrlResolver urlResolver)
        {
            if (storedFile == null)
                throw new ArgumentNullException(nameof(storedFile));

            byte[] storedFileBytes;
            // This is a linear scan, and a hit does not move the entry, so entries are evicted in
            // insertion order, not by use.
            Tuple<int, byte[]> storedFileByteCandidate = _storedFileBytes.FirstOrDefault(candidate => candidate.Item1 == storedFile.StoredFileId);

            if (storedFileByteCandidate == null)
            {
                using (var buffer = new MemoryStream())
                {
                    using (var internalStoredFileStream = urlResolver.OpenStoredFileForReading(storedFile))
                        internalStoredFileStream.CopyTo(buffer);

                    storedFileBytes = buffer.ToArray();
                }

                // Files larger than 5 MB are still returned to the caller but are never cached.
                if (storedFileBytes.Length <= _storedFileBytesMaxTotalSize)
                {
                    // Save to cache for optimization in next requests
                    storedFileByteCandidate = Tuple.Create(storedFile.StoredFileId, storedFileBytes);

                    _storedFileBytes.Enqueue(storedFileByteCandidate);
                    _storedFileBytesTotalSize += storedFileBytes.Length;

                    // (!) Remove old Stored Files. Note that new stored file is added already.
                    while (_storedFileBytesTotalSize > _storedFileBytesMaxTotalSize)
                    {
                        // The oldest entry leaves first. The new entry is last in the queue and is
                        // at most 5 MB on its own, so the loop stops before reaching it. Example:
                        // with 3 MB and 1.5 MB cached, adding 2 MB gives 6.5 MB; removing the 3 MB
                        // entry leaves 3.5 MB.
                        Tuple<int, byte[]> removeCandidate = _storedFileBytes.Dequeue();
                        _storedFileBytesTotalSize -= removeCandidate.Item2.Length;
                    }
                }
            }
            else
                storedFileBytes = storedFileByteCandidate.Item2;

            // The stream is not writable and wraps the cached array, so readers cannot change the
            // bytes kept for later requests.
            return new MemoryStream(storedFileBytes, false);
        }
    }
}
