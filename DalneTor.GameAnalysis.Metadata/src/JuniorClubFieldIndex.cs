/*
 * Gives the field positions of a junior club record, implicitly numbered 0 to 10, so Count equals
 * 11.
 */
namespace DalneTor.GameAnalysis.Metadata
{
    public enum JuniorClubFieldIndex
    {
        fldJuniorClub,
        fldName,
        fldNickName,
        fldRepLevel,
        fldActiveFlag,
        fldSortOrder,
        fldDefault,
        fldExternalId0,
        fldExternalId1,
        fldUpdateDateTimeUtc,
        fldUpdateLicenceNumber,
        Count
    }
}
