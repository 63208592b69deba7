/*
 * Byte codes 1 to 8 for delivery length, with Unknown 0 as the unset value.
 */
namespace DalneTor.GameAnalysis.Metadata
{
    public enum TrxCricketDeliveryLengthId : byte
    {
        Unknown = 0,
        Beamer = 1,
        FullToss = 2,
        Yorker = 3,
        HalfVolley = 4,
        LengthBall = 5,
        BackOfALength = 6,
        Short = 7,
        HalfTracker = 8
    }
}
