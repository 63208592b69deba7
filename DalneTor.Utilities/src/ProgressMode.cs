namespace DalneTor.Utilities
{
    /// <summary>
    /// Worm is a mode value for progress levels; it is only stored here.
    /// </summary>
    public enum ProgressMode
    {
        Standard = 0,
        Worm = 1,
        /// <summary>The maximum is known, so Value counts items done (the Standard bar).</summary>
        ItemsKnown = Standard,
        /// <summary>The item count is not known (the Worm bar).</summary>
        Unknown = Worm
    }
}
