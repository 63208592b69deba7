/*
 * Repoints the club field of session rows from one club id to another, used when merging two
 * clubs.
 */
namespace DalneTor.GameAnalysis.DataHelper
{
    using DalneTor.Data;
    using DalneTor.GameAnalysis.Metadata;

    internal static class SessionCricketMerge
    {
        public static void MergeClubs(DBDatabase db,
            int fromId, int toId)
        {
            MergeUtilities.MergeNonKeyField(db,
                "tblSessionCricket", SessionCricketFieldIndex.fldClub.ToString(), fromId, toId);
        }
    }
}
