/*
 * Codes injury events: the hundreds pick the injured role (striker 100 up to umpire 600, fault
 * cases 700), and adding 10 turns a head code into its other code.
 */
namespace DalneTor.GameAnalysis.Metadata
{
    public enum InjuryEventId
    {
        StrikerHead = 100,
        StrikerOther = 110,
        NonStrikerHead = 200,
        NonStrikerOther = 210,
        BowlerHead = 300,
        BowlerOther = 310,
        KeeperHead = 400,
        KeeperOther = 410,
        FielderHead = 500,
        FielderOther = 510,
        UmpireHead = 600,
        UmpireOther = 610,
        BowlerFaultInjuryByBowling = 700,
        OtherFaultInjury = 710,
    }
}
