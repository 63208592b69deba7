/*
 * Codes match lengths from 1 to 15, skipping 8.
 */
namespace DalneTor.GameAnalysis.Metadata
{
    public enum MatchLengthIdCricket
    {
        OneDay = 1,
        TwoDay = 2,
        ThreeDay = 3,
        FourDay = 4,
        FiveDay = 5,
        SixDay = 6,
        Twenty20 = 7,
        OneDaySplitInnings = 9,
        Sixes = 10,
        Ten10 = 11,
        TheHundred = 12,
        Unlimited = 13,
        // For migration purpose only.
        Unknown = 28,
        /// <summary>
        /// Explicit values keep these in sequence after Unlimited 13, even though they sit below
        /// Unknown.
        /// </summary>
        DayNight = 14,
        LimitOvers96 = 15
    }
}
