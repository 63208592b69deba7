/*
 * Numbers the fields of a venue record by zero-based position, from 0 to 61, ending with Count.
 * The external identifier fields come in three runs of twelve slots each: one for the venue, one
 * for its north end and one for its south end.
 */
namespace DalneTor.GameAnalysis.Metadata
{
    public enum VenueFieldIndex
    {
        fldVenue = 0,
        fldName = 1,
        fldCode = 2,
        fldNEndName = 3,
        fldSEndName = 4,
        fldNorthAtLeft = 5,
        fldTimeZone = 6,
        fldIanaTimeZoneName = 7,
        fldCity = 8,
        fldProvince = 9,
        fldCountry = 10,
        fldCapacity = 11,
        fldAltitude = 12,
        fldLatitude = 13,
        fldLongitude = 14,
        fldHemisphere = 15,
        fldOrientation = 16,
        fldFieldShape = 17,
        fldFieldWidth = 18,
        fldFieldLength = 19,
        fldCurator = 20,
        fldActiveFlag = 21,
        fldSortOrder = 22,
        fldDefault = 23,
        /// <summary>
        /// Venue identifier slots take positions 24 to 35, so slot n sits at 24 plus n; for
        /// example, slot 5 is at 29.
        /// </summary>
        fldExternalIds0 = 24,
        fldExternalIds1 = 25,
        fldExternalIds2 = 26,
        fldExternalIds3 = 27,
        fldExternalIds4 = 28,
        fldExternalIds5 = 29,
        fldExternalIds6 = 30,
        fldExternalIds7 = 31,
        fldExternalIds8 = 32,
        fldExternalIds9 = 33,
        fldExternalIds10 = 34,
        fldExternalIds11 = 35,
        /// <summary>
        /// North end slots start at 36 and south end slots at 48, each run starting twelve past the
        /// run before it.
        /// </summary>
        fldNEndExternalIds0 = 36,
        fldNEndExternalIds1 = 37,
        fldNEndExternalIds2 = 38,
        fldNEndExternalIds3 = 39,
        fldNEndExternalIds4 = 40,
        fldNEndExternalIds5 = 41,
        fldNEndExternalIds6 = 42,
        fldNEndExternalIds7 = 43,
        fldNEndExternalIds8 = 44,
        fldNEndExternalIds9 = 45,
        fldNEndExternalIds10 = 46,
        fldNEndExternalIds11 = 47,
        fldSEndExternalIds0 = 48,
        fldSEndExternalIds1 = 49,
        fldSEndExternalIds2 = 50,
        fldSEndExternalIds3 = 51,
        fldSEndExternalIds4 = 52,
        fldSEndExternalIds5 = 53,
        fldSEndExternalIds6 = 54,
        fldSEndExternalIds7 = 55,
        fldSEndExternalIds8 = 56,
        fldSEndExternalIds9 = 57,
        fldSEndExternalIds10 = 58,
        fldSEndExternalIds11 = 59,
        fldUpdateDateTimeUtc = 60,
        fldUpdateLicenceNumber = 61,
        /// <summary>
        /// Count is implicitly 62, one past fldUpdateLicenceNumber.
        /// </summary>
        Count,
    }
}
