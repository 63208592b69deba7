/*
 * Lists how an innings closed, with explicit values spaced by 100.
 */
namespace DalneTor.GameAnalysis.Metadata
{
    public enum InningClosureId
    {
        Unknown = 28,
        Declared = 100,
        TargetReached = 200,
        AllOut = 300,
        CompulsoryClose = 400,
        Forfeit = 500
    }
}
