using System;

namespace DalneTor.GameAnalysis
{
    /// <summary>
    /// The levels of detail at which a match can be coded.
    /// </summary>
    [Flags]
    public enum CallLevel
    {
        /// <summary>
        /// Each level is its own bit, so levels combine with bitwise OR; the values 1 and 2 are
        /// unused.
        /// </summary>
        None        = 0,
        Simple      = 4,
        Lite        = 8,
        Quick       = 16,
        Full        = 32,
        FullPlus    = 64,
        Level128    = 128,
        /// <summary>Every bit set: matches any call level.</summary>
        All         = -1
    }
}
