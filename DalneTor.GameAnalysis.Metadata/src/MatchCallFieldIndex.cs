/*
 * Positions of a match call record's fields run 0 to 6, with Count at 7.
 */
namespace DalneTor.GameAnalysis.Metadata
{
    public enum MatchCallFieldIndex
    {
        fldMatch,
        fldCallNumber,
        fldOvercodeTemplate,
        fldDescription,
        fldDateEntered,
        fldUpdateDateTimeUtc,
        fldUpdateLicenceNumber,
        Count
    }
}
