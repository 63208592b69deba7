/*
 * Numbers the fields of a transaction record by zero-based position, from 0 to 33, with Count
 * closing the list.
 */
namespace DalneTor.GameAnalysis.Metadata
{
    public enum TrxFieldIndex
    {
        fldMatch = 0,
        fldCallNumber = 1,
        fldId = 2,
        fldTrxType = 3,
        fldClub = 4,
        fldOpposition = 5,
        fldPeriod = 6,
        fldPlayer = 7,
        fldOppositionPlayer = 8,
        fldFreeReason = 9,
        fldDistanceCms = 10,
        fldOfficial = 11,
        fldZone = 12,
        fldLong1 = 13,
        fldLong2 = 14,
        fldLong3 = 15,
        fldLong4 = 16,
        fldLong5 = 17,
        fldLong6 = 18,
        fldLong7 = 19,
        fldLong8 = 20,
        fldLong9 = 21,
        fldPositionKey = 22,
        fldPossession = 23,
        fldTackle = 24,
        fldPitchX = 25,
        fldPitchY = 26,
        fldMilliSecsMode = 27,
        fldMilliSecs = 28,
        fldGameMilliSecs = 29,
        fldEndMillisecs = 30,
        fldContinuityMask = 31,
        fldScore = 32,
        fldOppScore = 33,
        /// <summary>
        /// Count takes the implicit value 34, one past fldOppScore, so it equals the number of
        /// fields; adding a member before it raises Count by one.
        /// </summary>
        Count,
    }
}
