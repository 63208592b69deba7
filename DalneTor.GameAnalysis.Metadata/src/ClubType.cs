namespace DalneTor.GameAnalysis.Core
{
    /// <summary>
    /// Which side of a match a club's record belongs to.
    /// </summary>
    public enum ClubType
    {
        Home = 1
    }
}
