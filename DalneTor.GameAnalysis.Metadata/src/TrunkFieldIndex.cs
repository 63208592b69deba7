/*
 * Numbers Trunk record fields by position from fldKeyId at 0 to fldPayload1 at 11, so Count is 12.
 */
namespace DalneTor.GameAnalysis.Metadata
{
    public enum TrunkFieldIndex
    {
        fldKeyId,
        fldTypeId,
        fldSeqNo,
        fldMatch,
        fldPeriod,
        fldPossession,
        fldTackle,
        fldMillisecs,
        fldDateTimeEntered,
        fldDateTimeArchived,
        fldVersion,
        fldPayload1,

        Count
    }
}
