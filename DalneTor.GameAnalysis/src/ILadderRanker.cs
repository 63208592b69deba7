namespace DalneTor.GameAnalysis
{
    /// <summary>
    /// Compute a ranking value for a ladder.
    /// IMPLEMENTED BY CUSTOM LADDER's.
    /// </summary>
    public interface ILadderRanker
    {
        /// <summary>
        /// A greater result is expected to rank a team higher on the ladder.
        /// </summary>
        double GetRankValue( double points, int wins, int seasonFor, int seasonAgainst, int scoreType1For, int scoreType1Against);
    }
}
