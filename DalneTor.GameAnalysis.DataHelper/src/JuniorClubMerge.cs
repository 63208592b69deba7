/*
 * Merges one junior club into another: a self-merge is rejected, players are moved through
 * PlayerMerge, and then the shared finalize step runs with the junior club metadata.
 */
#region usage
using System;
using DalneTor.Data;
using DalneTor.GameAnalysis.Metadata;
#endregion

namespace DalneTor.GameAnalysis.DataHelper {

public static class JuniorClubMerge {

    public static void Merge(DBDatabase db, Int32 fromId, Int32 toId) {
        if (fromId == toId) {
            throw new ArgumentException(String.Format("Attempt to merge entity with itself = {0}", toId), "toId");
        }

        PlayerMerge.MergeJuniorClubs(db, fromId, toId);

        MergeUtilities.FinalizeMerge(db, JuniorClubMetadata.Invariant, null, null, null, fromId, toId);
    }
}
}
