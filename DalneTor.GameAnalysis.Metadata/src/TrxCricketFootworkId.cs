/*
 * Byte codes 1 to 10 for footwork, with Unknown 0 as the default. Shared names do not share
 * numbers with TrxCricketStrikerMovementId: NoMovement is 5 here and 1 there.
 */
namespace DalneTor.GameAnalysis.Metadata
{
    public enum TrxCricketFootworkId : byte
    {   // Default 0 is not manual
        Unknown = 0,

        FrontFoot = 1,
        Backfoot = 2,
        DownTheTrack = 3,
        Shuffle = 4,
        NoMovement = 5,
        BacksAway = 6,
        MovesInFront = 7,
        Ducked = 8,
        SwayedAway = 9,
        DeepInCrease = 10
    }
}
