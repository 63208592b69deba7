namespace DalneTor.Utilities
{
    /// <summary>
    /// Worm is a mode value for progress levels; it is only stored here.
    /// </summary>
    public enum ProgressMode
    {
        Standard = 0,
        Worm = 1
    }
}
