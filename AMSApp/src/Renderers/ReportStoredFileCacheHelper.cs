/*
 * Fills a caller-supplied ReportStoredFileCache from IDataAccess in two ways: all global report
 * files plus the images of one layout, or the files a report resolver references that the cache
 * does not already hold. Both static loaders add to the cache through Load. ResolveStoredFile
 * instead reads its own private dictionary and returns null for an id not found there.
 */
using System.Collections.Generic;
using System.Linq;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.ReportEngine;

namespace AMSApp.Renderers
{
    public sealed class ReportStoredFileCacheHelper
    {
        private readonly Dictionary<int, StoredFile> _storedFileDictionary = new Dictionary<int, StoredFile>();

        public static void LoadFilesForLayout(IDataAccess db, int reportLayoutId,
            ReportStoredFileCache cache)
        {
            // Global report files are loaded first, then images for the given layout id, into the
            // same cache.
            var files = db.GetStoredFilesByFolderTypes(
                new List<FPFolderType> {FPFolderType.ReportFiles_Global}
            );
            cache.Load(files);

            var backgroundResult = db.GetStoredFilesByLayoutIdsFolderTypes(
                new int[] {reportLayoutId},
                new List<FPFolderType> {FPFolderType.ReportLayout_Images}
            );
            cache.Load(backgroundResult);
        }

        public static void LoadFilesForResolver(IDataAccess db, IReportResolver reportResolver,
            ReportStoredFileCache cache)
        {
            var toResolve = reportResolver.GetReferencedStoredFileIds();
            // A resolver that references no files causes no database query.
            if (toResolve.Length == 0) return;

            // Despite its name, this set collects ids missing from the cache, and it also removes
            // repeats, for example referenced ids 3, 5, 5 with 3 cached give a query for 5 only.
            var haveAlready = new HashSet<int>();
            var dictionary = cache.GetDictionary();
            foreach (var id in toResolve)
                if (!dictionary.ContainsKey(id))
                    haveAlready.Add(id);

            var result = db.GetStoredFiles(haveAlready.ToArray());
            cache.Load(result);
        }

        public StoredFile ResolveStoredFile(int storedFileId)
        {
            // When the id is absent, TryGetValue leaves value as null, and that is returned.
            _storedFileDictionary.TryGetValue(storedFileId, out var value);
            return value;
        }
    }
}
