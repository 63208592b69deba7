namespace DalneTor.GameAnalysis.Metadata
{
    /// <summary>
    /// Zero means the boundary type was not set manually.
    /// </summary>
    public enum TrxCricketBoundaryTypeId : byte
    {   // Default 0 is not manual
        None = 0,
        ToBoundary = 1,
        AllRun = 2
    }
}
