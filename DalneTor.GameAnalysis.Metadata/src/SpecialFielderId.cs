namespace DalneTor.GameAnalysis.Metadata
{
    /// <summary>
    /// Fielder ids with a meaning of their own rather than a player; either may fill several
    /// fielder slots of one delivery.
    /// </summary>
    public enum SpecialFielderId
    {
        /// <summary>
        /// No fielder in the slot; the fielder columns default to 0.
        /// </summary>
        None = 0,
        /// <summary>
        /// A fielder who is not a listed player, held as the unknown player id.
        /// </summary>
        Other = 28
    }
}
