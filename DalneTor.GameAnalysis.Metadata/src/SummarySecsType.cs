/*
 * Numbers six summary kinds from 1 to 6, so a zero default matches none of them.
 */
namespace DalneTor.GameAnalysis.Metadata
{
    public enum SummarySecsType
    {
        Possession = 1,
        ActivityCycle = 2,
        Elapsed = 3,
        UsablePossession = 4,
        Advantage = 5,
        GameTime = 6
    }
}
