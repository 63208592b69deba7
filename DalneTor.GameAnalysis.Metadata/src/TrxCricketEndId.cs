/*
 * Names the two ends as North 1 and South 2, with Unknown 0.
 */
namespace DalneTor.GameAnalysis.Metadata
{
    public enum TrxCricketEndId : byte
    {
        Unknown = 0,
        North = 1,
        South = 2
    }
}
