/*
 * Codes wicketkeeper events in steps of 10, from 10 to 50.
 */
namespace DalneTor.GameAnalysis.Metadata
{
    public enum KeeperEventId
    {
        Drop = 10,
        Fumble = 20,
        DiveStop = 30,
        MissedStumping = 40,
        LegSide = 50
    }
}
