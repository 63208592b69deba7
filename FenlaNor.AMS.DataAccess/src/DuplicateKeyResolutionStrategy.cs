namespace FenlaNor.AMS.DataAccess
{
    /// <summary>
    /// How a record whose key is already present is treated.
    /// </summary>
    public enum DuplicateKeyResolutionStrategy
    {
        /// <summary>
        /// First item in wins.
        /// </summary>
        FirstInWins,

        /// <summary>
        /// Last item in wins.
        /// </summary>
        LastInWins,

        /// <summary>
        /// Duplicate keys never occur.
        /// </summary>
        WillNeverOccur
    }
}
