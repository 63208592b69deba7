/*
 * Byte codes 0 to 19 for the kind of Trx record, with Unknown at 0. Several kinds come as pairs on
 * consecutive codes, such as OverStart 8 / OverEnd 9 and KeeperUp 14 / KeeperBack 15.
 */
namespace DalneTor.GameAnalysis.Metadata
{
    public enum TrxCricketTypeId : byte // See ShotQCricketTrxTypeId.cs 
    {
        Unknown = 0,
        Delivery = 1,
        Event = 2,
        Batting = 3,
        Bowling = 4,
        Fielding = 5,
        Target = 6,
        Note = 7,
        OverStart = 8,
        OverEnd = 9,
        OverWicket = 10,
        RoundWicket = 11,
        PowerPlayStart = 12,
        PowerPlayEnd = 13,
        KeeperUp = 14,
        KeeperBack = 15,
        Adjustment = 16,
        FielderLocations = 17,
        SetEnd = 18,
        FlipPitch = 19,
    }
}
