/*
 * Match events as bit flags split over two 32-bit masks. Mask 1 uses bits 0 to 30 and mask 2 uses
 * bits 0 to 4. Most events come as Start/End or Replaces/Replaced pairs on adjacent bits. Each
 * value must be read against its own mask type, since the same bit names different events in each.
 */
using System;

namespace DalneTor.GameAnalysis.Metadata
{
    // See ShotQCricket.H - ShotQCricketMatchEventMask

    [Flags]
    public enum TrxCricketMatchEventMask1Values  // 32 flags max
    {
        None = 0,

        /// <summary>
        /// In each pair, Start takes the lower bit: StartDrinks is 1 &lt;&lt; 6 (64) and EndDrinks
        /// is 1 &lt;&lt; 7 (128), so a mask of 192 holds both.
        /// </summary>
        StartSession = 1 << 0,
        EndSession = 1 << 1,
        StartInnings = 1 << 2,
        AllOut = 1 << 3,
        Declaration = 1 << 4,
        EndOfTime = 1 << 5,
        StartDrinks = 1 << 6,
        EndDrinks = 1 << 7,
        StartOtherDelay = 1 << 8,
        EndOtherDelay = 1 << 9,
        StartLunch = 1 << 10,
        EndLunch = 1 << 11,
        StartTea = 1 << 12,
        EndTea = 1 << 13,

        Stumps = 1 << 14,

        MilestoneMatchWin = 1 << 15,
        MilestoneSeriesWin = 1 << 16,

        StartTimeout = 1 << 17,
        EndTimeout = 1 << 18,
        ReplacesCovid19 = 1 << 19,
        ReplacedCovid19 = 1 << 20,
        ReplacesConcussion = 1 << 21,
        ReplacedConcussion = 1 << 22,
        ReplacesXFactor = 1 << 23,     // Confidential
        ReplacedXFactor = 1 << 24,     // Confidential
        StartDay = 1 << 25,  // Added DalneTor 7 January 2025
        StartInjuryDelay = 1 << 26,
        EndInjuryDelay = 1 << 27,
        EndInnings = 1 << 28,
        StartRainDelay = 1 << 29,
        /// <summary>
        /// Bit 30 is the last positive single-bit int, so mask 1 has only bit 31 left, and 1
        /// &lt;&lt; 31 is negative.
        /// </summary>
        EndRainDelay = 1 << 30
    }

    [Flags]
    public enum TrxCricketMatchEventMask2Values  // 32 flags max
    {
        None = 0, 
        
        /// <summary>
        /// Bit 0 here is StartLightDelay, whereas in mask 1 it is StartSession.
        /// </summary>
        StartLightDelay = 1 << 0,
        EndLightDelay = 1 << 1,
        InningTimePenalty = 1 << 2,
        StartDinner = 1 << 3,
        EndDinner = 1 << 4
    }
}
