/*
 * Byte codes 1 to 7 for delivery line, from Wide to WideDownLeg, with Unknown at 0.
 */
namespace DalneTor.GameAnalysis.Metadata
{
    public enum TrxCricketDeliveryLineId : byte
    {
        Unknown = 0,
        Wide = 1,
        OutsideOff = 2,
        OffStump = 3,
        MiddleStump = 4,
        LegStump = 5,
        DownLeg = 6,
        WideDownLeg = 7
    }
}
