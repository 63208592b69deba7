namespace DalneTor.GameAnalysis.Metadata
{
    /// <summary>
    /// Database-wide naming of the game-analysis tables.
    /// </summary>
    public static class DBMetadata
    {
        /// <summary>
        /// Every table name starts with this prefix (tblRound, tblPlayer, ...).
        /// </summary>
        public const string TblPrefix = "tbl";
    }
}
