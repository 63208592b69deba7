/*
 * Mutable data holder pairing a fielder id with angle, length and location id values.
 */
namespace DalneTor.GameAnalysis.Metadata {
    public sealed class TrxCricketLocation {
        public int FielderId { get; set; }

        public short Angle2 { get; set; }
        public byte Length2 { get; set; }

        public TrxCricketFielderLocationId LocationId { get; set; }
    }
}
