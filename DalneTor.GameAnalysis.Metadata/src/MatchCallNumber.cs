namespace DalneTor.GameAnalysis.Metadata
{
    public enum MatchCallNumber
    {
        // The Sports Codes call marking the beginning of a cricket match.
        MainCall = 1,
        /// <summary>
        /// Values are not consecutive, so each number must be kept exactly as it is.
        /// </summary>
        ProzoneReferee = 31,
        Concussion = 32,
        Injury = 64
    }
}
