namespace DalneTor.GameAnalysis
{
    /// <summary>
    /// This interface allows a '[CCID]Match' class a handy way to extract the 2-dimensional set-breakdown of a final match-score.
    /// </summary>
    public interface IScoreFormatter
    {
        /// <summary>
        /// Formats a final match score from its totals and its per-set parts.
        /// </summary>
        /// <returns>The formatted match score.</returns>
        /// <param name="scores"></param>
        /// <param name="scoreParts"></param>
        string FormatMatchScore( int[] scores, int[,] scoreParts );
    }   
}
