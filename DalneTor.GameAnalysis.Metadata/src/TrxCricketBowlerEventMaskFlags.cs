/*
 * Bowler events as bit flags in two 32-bit masks, so one value can hold several events combined
 * with |. Mask 1 uses bits 0 to 8; mask 2 defines only None.
 */
using System;

namespace DalneTor.GameAnalysis.Metadata
{
    // See ShotQCricket.H - ShotQCricketBowlerEventMask

    [Flags]
    public enum TrxCricketBowlerEventMask1Values  // 32 flags max
    {
        None = 0,
        Milestone5For = 1 << 0,
        Milestone10For = 1 << 1,
        NewBall = 1 << 2,
        ReplacementBall = 1 << 3,
        WarningPitch = 1 << 4,
        WarningShort = 1 << 5,
        WarningBehaviour = 1 << 6,
        Fall = 1 << 7,
        /// <summary>
        /// Bit 8 is 256; the next free flag in mask 1 is 1 &lt;&lt; 9.
        /// </summary>
        Breakdown = 1 << 8
    }

    [Flags]
    public enum TrxCricketBowlerEventMask2Values  // 32 flags max
    {
        None = 0
    }
}
