/*
 * Byte codes 0 to 23 for how a delivery moved, with Unknown at 0 so that an unset byte reads as
 * unknown. The codes are contiguous, so the next free one is 24.
 */
namespace DalneTor.GameAnalysis.Metadata
{
    public enum TrxCricketBallMovementId : byte
    {
        Unknown = 0,
        NoMovement = 1,
        SeamIn = 2,
        SeamAway = 3,
        ReverseSwinger = 4,
        SlowerBall = 5,
        InSwinger = 6,
        AwaySwinger = 7,
        OffCutter = 8,
        LegCutter = 9,
        OffBreak = 10,
        Googly = 11,
        ArmBall = 12,
        TopSpinner = 13,
        LeftArmUnorthodox = 14,
        LegSpinner = 15,
        LeftArmOrthodox = 16,
        QuickerBall = 17,
        Doosra = 18,
        Slider = 19,
        Flipper = 20,
        CarromBall = 21,
        /// <summary>
        /// These two are separate codes from ReverseSwinger at 4.
        /// </summary>
        ReverseInSwinger = 22,
        ReverseOutSwinger = 23
    }
}
