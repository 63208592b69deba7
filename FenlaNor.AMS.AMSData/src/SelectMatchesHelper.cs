/*
 * Works out which of the given match ids have video that exists among the known tactical stored
 * files. It can first narrow the stored-file lookup to the user's region folders. For cricket it
 * then matches each id against file names directly; for other sports it walks the match-video
 * records and checks each record's file name. The result is always a subset of the ids passed in.
 */
using System.Collections.Generic;
using System.Globalization;
using DalneTor.GameAnalysis.Metadata;
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.AMSData
{
    public static class SelectMatchesHelper
    {
        public static HashSet<int> GetMatchIdsWithVideoFiles(IDataAccess dal, IGADataAccess dalGA,
            SiteParametersContext store, bool isCricket, ICollection<int> matchIds, UserContextRoleMember roleMember)
        {
            // Empty input returns at once, skipping the region and stored-file queries.
            if (matchIds.Count == 0)
            {
                return new HashSet<int>();
            }

            List<int> knownFolderIds = null;

            // Both site flags must be set for a folder restriction; otherwise knownFolderIds stays
            // null and is passed as null to GetKnownTacticalStoredFiles.
            if (store.SiteSupportsRegionalFolders && store.TacticalVideoSearchRegionsAsKnownFolders)
            {
                var cache = RegionManager.GetCache(dal.Orm);
                knownFolderIds = new List<int>();

                // Descendants of the user's region come first, in depth-first order; ancestors are
                // appended after them when the site enables that.
                knownFolderIds.AddRange(cache.GetChildrenInDepthFirstOrder(roleMember.RegionId, true));

                if (store.SiteIncludesAncestorRegionsForFiles)
                {
                    knownFolderIds.AddRange(cache.GetAncestorsInAscendingOrder(roleMember.RegionId, false));
                }
            }

            // Only the file name and server-encoded fields are requested, which is what the Find
            // lookups below rely on.
            var storedFiles = new StoredFileDictionary(dal.GetKnownTacticalStoredFiles(store,
                new[] {StoredFileFieldIndex.fldFilename, StoredFileFieldIndex.fldServerEncoded}, true,
                knownFolderIds));

            var ans = new HashSet<int>();

            if (isCricket)
            {
                foreach (var matchId in matchIds)
                {
                    // Cricket video files are looked up by the match id as invariant-culture text,
                    // e.g. match 1234 needs a stored file named "1234".
                    var filename = matchId.ToString(CultureInfo.InvariantCulture);

                    if (storedFiles.Find(filename) != null)
                    {
                        ans.Add(matchId);
                    }
                }
            }
            else
            {
                ICollection<int> ids2;

                // Up to 500 ids are passed to the query; for larger sets null is passed instead,
                // and the Contains check below keeps the result limited to the requested matches
                // either way.
                if (matchIds.Count <= 500)
                {
                    ids2 = matchIds;
                }
                else
                {
                    ids2 = null;
                }

                foreach (var vid in dalGA.GetMatchVideos(
                    new[] {MatchVideoFieldIndex.fldMatch, MatchVideoFieldIndex.fldFilename}, ids2))
                {
                    var matchId = vid.MatchId;

                    // A match with several videos is added on its first found file; its later
                    // videos skip the Find call.
                    if (matchIds.Contains(matchId) && !ans.Contains(matchId) && storedFiles.Find(vid.Filename) != null)
                    {
                        ans.Add(matchId);
                    }
                }
            }

            return ans;
        }
    }
}
