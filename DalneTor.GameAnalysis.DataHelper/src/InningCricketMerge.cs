namespace DalneTor.GameAnalysis.DataHelper
{
    using DalneTor.Data;
    using DalneTor.GameAnalysis.Metadata;

    internal static class InningCricketMerge
    {
        /// <summary>
        /// Repoints the batting and bowling team fields of innings rows from one id to
        /// another.
        /// </summary>
        public static void MergeClubs(
            DBDatabase db,
            int fromId,
            int toId)
        {
            MergeUtilities.MergeNonKeyFields
                (
                    db,
                    "tblInning",
                    new string[]
                    {
                        InningCricketFieldIndex.fldTeamBatting.ToString(),
                        InningCricketFieldIndex.fldTeamBowling.ToString()
                    },
                    fromId,
                    toId
                );
        }
    }
}
