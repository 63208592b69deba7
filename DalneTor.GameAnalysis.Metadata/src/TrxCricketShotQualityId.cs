/*
 * Byte codes 0 to 28 for shot quality, with Unknown at 0. None (13) and NoShot (20) are distinct
 * codes, as are Missed (2) and PlayAndMiss (21), so code that treats such pairs alike must test
 * each value.
 */
namespace DalneTor.GameAnalysis.Metadata
{
    public enum TrxCricketShotQualityId : byte
    {   // Default 0 is not manual
        Unknown = 0,

        Middled = 1,
        Missed = 2,
        ThickEdge = 3,
        OutsideEdge = 4,
        InsideEdge = 5,
        TopEdge = 6,
        BottomEdge = 7,
        Padded = 8,
        Left = 9,
        Mistimed = 10,
        BatPad = 11,
        HitPad = 12,
        None = 13,
        LeadingEdge = 14,
        HitBody = 15,
        HitHelmet = 16,
        Gloved = 17,
        ShouldersArms = 18,
        WellTimed = 19,
        NoShot = 20,           // Striker only
        PlayAndMiss = 21,      // Striker only
        OtherContactError = 22,// Striker only
        Neutral = 23,
        Strong = 24,           // Striker only
        MissedLegSide = 25,
        PlayAndMissLegSide = 26,
        Spliced = 27,
        Edged = 28,
    }
}
