/*
 * Byte codes for adjustment kinds, with None at 0 and the others numbered 1 to 26 explicitly. A
 * new kind needs a code above 26 that stays within the byte range.
 */
namespace DalneTor.GameAnalysis.Metadata
{
    public enum TrxCricketAdjustmentTypeId : byte
    {
        None = 0,
        CountOvers = 1,
        CountBalls = 2,             // Balls not including extras
        CountFairBalls = 3,         // Balls including extras
        ScoreNoBalls = 4,
        ScoreWides = 5,
        ScoreByes = 6,
        ScoreLegByes = 7,
        CountWickets = 8,
        ScoreRuns = 9,
        BowlerOver = 10,
        BowlerFairBalls = 11,
        BowlerMaidens = 12,
        BowlerWickets = 13,
        BowlerRuns = 14,
        BatterScore = 15,
        BatterBalls = 16,
        BatterMins = 17,
        LostTime = 18,
        LostTimeNoTimer = 19,
        BatterRetired = 20,
        BatterRetiredOut = 21,
        BowlerRetired = 22,
        /// <summary>
        /// The decrease kinds come in pairs in which each Undo code is one above the code it
        /// reverses: 23/24 for an over and 25/26 for an innings over.
        /// </summary>
        DecreaseOver = 23,
        UndoDecreaseOver = 24,
        DecreaseInningsOver = 25,
        UndoDecreaseInningsOver = 26,
    }
}
