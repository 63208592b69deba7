/*
 * Numbers SummarySecs record fields by position from 0, so Count is 11; inserting a member shifts
 * every later index.
 */
namespace DalneTor.GameAnalysis.Metadata
{
    public enum SummarySecsFieldIndex
    {
        fldMatch,
        fldClub,
        fldPeriod,
        fldSummaryType,
        fldZone,
        fldFiveMins,
        fldSecs,
        fldMillisecs,
        fldOpposition,
        fldOppositionSecs,
        fldOppositionMillisecs,

        Count
    }
}
