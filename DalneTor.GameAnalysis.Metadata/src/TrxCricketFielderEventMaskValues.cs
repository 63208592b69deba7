/*
 * Fielder events as bit flags in one 32-bit int, so a single value can record several of them.
 * Members are not listed in bit order. Bits 0 to 30 are all assigned, leaving only bit 31, and 1
 * << 31 is a negative int.
 */
using System;

namespace DalneTor.GameAnalysis.Metadata
{
    // See AnalyzerCricket\ShotQ.H - ShotQCricketFieldEventMask

    [Flags]
    public enum TrxCricketFielderEventMaskValues  // Covers combinations of union fields in TeSinglesTrx (TrxSingles.CS) plus fallback to record what was not encoded
    {
        None = 0,

        // WasEventMaskRunout
        Assist = 1 << 0,
        OutstandingSave = 1 << 1,

        // WasEventMaskMissedCatch
        Fumble = 1 << 2,
        Misfield = 1 << 3,
        SlideStop = 1 << 4,
        SlideMiss = 1 << 5,
        DiveStop = 1 << 6,
        DiveMisfield = 1 << 7,
        DroppedCatch = 1 << 8,
        MissedRunout = 1 << 9,
        MissedStumping = 1 << 10,
        PressureField = 1 << 11,
        KeeperDiveStop = 1 << 12,
        KeeperFumble = 1 << 13,
        KeeperDrop = 1 << 14,
        LegSide = 1 << 15,

        // Deprecated
        Catch = 1 << 16,
        Runout = 1 << 17,

        /// <summary>
        /// Bit 18 is skipped here because Touched uses it below. Bits 22 and 23 belong to the two
        /// Partnership flags at the end.
        /// </summary>
        ThrowHit = 1 << 19,
        ThrowMiss = 1 << 20,
        GoodThrow = 1 << 21,
        ErrorThrow = 1 << 24,
        ThrowWasBackedUp = 1 << 25,
        ThrowWasNotBackedUp = 1 << 26,
        Throw = 1 << 27,

        RunoutAssist = 1 << 28,
        RunoutAssistMissed = 1 << 29,
        CatchAssist = 1 << 30,
        Touched = 1 << 18,
        Partnership_Runs_Purple = 1 << 22,
        Partnership_Runs_Pink = 1 << 23
    }
}
