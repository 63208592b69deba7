/*
 * Byte codes 0 to 11 for striker movement, with Unknown at 0. The step members alternate forward
 * and backward from 3 to 6, then 7 is TwoPlusStepsForward.
 */
namespace DalneTor.GameAnalysis.Metadata
{
    public enum TrxCricketStrikerMovementId : byte
    {
        Unknown = 0,
        NoMovement = 1,
        CaughtOnCrease = 2,
        SmallStepForward = 3,
        SmallStepBackward = 4,
        FullStepForward = 5,
        FullStepBackward = 6,
        TwoPlusStepsForward = 7,
        Ducked = 8,
        SwayedAway = 9,
        MovesInFront = 10,
        BacksAway = 11
    }
}
