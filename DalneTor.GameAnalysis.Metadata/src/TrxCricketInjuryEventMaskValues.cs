/*
 * One bit per injury in pairs by role, with head on the even bit and other on the odd bit above
 * it. Bits 0 to 11 cover striker, non-striker, bowler, keeper, fielder and umpire in that order.
 */
using System;

namespace DalneTor.GameAnalysis.Metadata
{
    [Flags]
    public enum TrxCricketInjuryEventMaskValues
    {
        None = 0,

        // These must match AnalyzerCricket\ShotQ.h
        StrikerHead = 1<<0,
        StrikerOther = 1<<1,
        NonStrikerHead = 1<<2,
        NonStrikerOther = 1<<3,
        BowlerHead = 1<<4,
        BowlerOther = 1<<5,
        KeeperHead = 1<<6,
        KeeperOther = 1<<7,
        FielderHead = 1<<8,
        FielderOther = 1<<9,
        UmpireHead = 1<<10,
        UmpireOther = 1<<11
    }
}
