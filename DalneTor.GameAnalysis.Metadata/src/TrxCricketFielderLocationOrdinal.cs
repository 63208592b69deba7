/*
 * Numbers AngleLo, AngleHi, LengthLo and LengthHi from 1 to 4, with no member at 0.
 */
namespace DalneTor.GameAnalysis.Metadata
{
    public enum TrxCricketFielderLocationOrdinal : byte
    {
        AngleLo = 1,
        AngleHi = 2,
        LengthLo = 3,
        LengthHi = 4
    }
}
