/*
 * Implicit values run from Unknown 0, the type's default, to NotStarted 5.
 */
namespace DalneTor.GameAnalysis.Metadata
{
    public enum MatchClosureCricket
    {
        Unknown,
        Declared,
        AllOut,
        Unfinished,
        CompulsoryClosure,
        NotStarted,
    }
}
