namespace DalneTor.GameAnalysis.DataHelper
{
    using DalneTor.Data;
    using DalneTor.GameAnalysis.Metadata;

    internal static class InningCricketMerge
    {
        /// <summary>
        /// Repoints the first batter and first bowler fields of innings rows from one id to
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
                        InningCricketFieldIndex.FirstBatterId.ToString(),
                        InningCricketFieldIndex.FirstBowlerId.ToString()
                    },
                    fromId,
                    toId
                );
        }
    }
}
