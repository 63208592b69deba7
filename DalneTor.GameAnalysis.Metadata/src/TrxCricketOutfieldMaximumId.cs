namespace DalneTor.GameAnalysis.Metadata
{
    /// <summary>
    /// The most fielders allowed outside the inner circle during a power play; each value is the
    /// fielder count itself, and 0 means not known.
    /// </summary>
    public enum TrxCricketOutfieldMaximumId : byte
    {
        Unknown = 0,
        Two = 2,
        Three = 3,
        Four = 4,
        Five = 5
    }
}
