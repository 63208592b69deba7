/*
 * Bit flags that can be set together in one 32-bit value; bits 0 to 12 are in use. A single flag
 * is tested with a bitwise and against the mask.
 */
using System;

namespace DalneTor.GameAnalysis.Metadata
{
    // See ShotQCricket.H - ShotQCricketEventMask

    [Flags]
    public enum TrxCricketEventMask1Values  // 32 flags max
    {
        None = 0,
        ReferralByBowlerWon = 1 << 0,
        ReferralByBowlerLost = 1 << 1,
        ReferralByStrikerWon = 1 << 2,
        ReferralByStrikerLost = 1 << 3,
        ReferralByBowlerLostUmpireCall = 1 << 4,
        ReferralByStrikerLostUmpireCall = 1 << 5,
        CodingReviewRequired = 1 << 6,
        UmpireReferral = 1 << 7,
        Appeal = 1 << 8,
        FreeHit = 1 << 9,
        BallDeadDead = 1 << 10,
        StrikerHitIt = 1 << 11,
        StrikerMissedIt = 1 << 12
    }
}
