/*
 * Codes a side as Right 1 or Left 2, and AllCombined -1 lies outside both.
 */
namespace DalneTor.GameAnalysis.Metadata
{
    public enum Laterality
    {
        AllCombined = -1,
        Right = 1,
        Left = 2,
        Unknown = 28,
    }
}
