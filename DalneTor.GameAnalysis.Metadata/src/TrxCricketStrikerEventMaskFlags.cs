/*
 * Striker events as bit flags over two 32-bit masks; mask 1 uses bits 0 to 28 and mask 2 defines
 * only None. The names match StrikerEventId members but the numbers do not: HitOnPads is 14 there
 * and 1 << 18 here.
 */
using System;

namespace DalneTor.GameAnalysis.Metadata
{
    // See ShotQCricket.H - ShotQCricketStrikerEventMask

    [Flags]
    public enum TrxCricketStrikerEventMask1Values  // 32 flags max
    {
        None = 0,

        /// <summary>
        /// Partnership milestones take bits 0 to 5 and individual milestones bits 6 to 11, one bit
        /// per step from 50 to 300. MilestoneIndividual100 is 1 &lt;&lt; 7, which is 128.
        /// </summary>
        MilestonePartnership50 = 1 << 0,
        MilestonePartnership100 = 1 << 1,
        MilestonePartnership150 = 1 << 2,
        MilestonePartnership200 = 1 << 3,
        MilestonePartnership250 = 1 << 4,
        MilestonePartnership300 = 1 << 5,

        MilestoneIndividual50 = 1 << 6,
        MilestoneIndividual100 = 1 << 7,
        MilestoneIndividual150 = 1 << 8,
        MilestoneIndividual200 = 1 << 9,
        MilestoneIndividual250 = 1 << 10,
        MilestoneIndividual300 = 1 << 11,

        InsideEdge = 1 << 12,
        OutsideEdge = 1 << 13,
        PlayAndMiss = 1 << 14,
        OtherContactError = 1 << 15,
        GaveChance = 1 << 16,
        Opportunity = 1 << 17,
        HitOnPads = 1 << 18,
        HitOnHead = 1 << 19,
        HitOnBody = 1 << 20,
        RetiredHurt = 1 << 21,
        SlowerBall = 1 << 22,
        ErrorBall = 1 << 23,
        BatterCharge = 1 << 24,
        SweepShot = 1 << 25,
        RampPaddleShot = 1 << 26,
        ReverseSwitch = 1 << 27,
        /// <summary>
        /// Bit 28 is the last one used, leaving bits 29 to 31 free in mask 1.
        /// </summary>
        FalseShot = 1 << 28
    }

    [Flags]
    public enum TrxCricketStrikerEventMask2Values  // 32 flags max
    {
        None = 0
    }
}
