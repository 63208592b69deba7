namespace DalneTor.GameAnalysis.Metadata
{
    /// <summary>
    /// Zero means the bowler's side of the wicket is not known.
    /// </summary>
    public enum TrxCricketOverRoundId : byte
    {
        Unknown = 0,
        Over = 1,   // Over the wicket
        Round = 2   // Round the wicket
    }
}
