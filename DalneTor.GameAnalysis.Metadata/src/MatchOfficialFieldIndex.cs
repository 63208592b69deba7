/*
 * Positions of a match official record's fields are numbered from 0 in order, so Count is 17.
 */
namespace DalneTor.GameAnalysis.Metadata
{
    public enum MatchOfficialFieldIndex
    {
        fldMatch,
        fldRole,
        fldOfficial,
        /// <summary>
        /// Twelve external id slots fill indexes 3 to 14.
        /// </summary>
        fldExternalIds0,
        fldExternalIds1,
        fldExternalIds2,
        fldExternalIds3,
        fldExternalIds4,
        fldExternalIds5,
        fldExternalIds6,
        fldExternalIds7,
        fldExternalIds8,
        fldExternalIds9,
        fldExternalIds10,
        fldExternalIds11,
        fldUpdateDateTimeUtc,
        fldUpdateLicenceNumber,
        Count
    }
}
