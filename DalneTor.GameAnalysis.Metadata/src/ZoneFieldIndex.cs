/*
 * Numbers the fields of a zone record by zero-based position, 0 to 25, ending with Count.
 */
namespace DalneTor.GameAnalysis.Metadata
{
    public enum ZoneFieldIndex
    {
        fldZone = 0,
        fldDescriptionPreA = 1,
        fldDescriptionPostA = 2,
        fldIncludedTeamA = 3,
        fldXX1A = 4,
        fldXX2A = 5,
        fldYY1A = 6,
        fldYY2A = 7,
        /// <summary>
        /// The B group repeats the seven A fields at 1 to 7 in the same order, seven positions
        /// later.
        /// </summary>
        fldDescriptionPreB = 8,
        fldDescriptionPostB = 9,
        fldIncludedTeamB = 10,
        fldXX1B = 11,
        fldXX2B = 12,
        fldYY1B = 13,
        fldYY2B = 14,
        fldStartZoneFlag = 15,
        fldChannel = 16,
        fldChannelDescription = 17,
        fldChannelFontSize = 18,
        fldSection = 19,
        fldSectionDescription = 20,
        fldSectionFontSize = 21,
        fldPhysicalX1 = 22,
        fldPhysicalX2 = 23,
        fldPhysicalY1 = 24,
        fldPhysicalY2 = 25,
        /// <summary>
        /// Count is implicitly 26.
        /// </summary>
        Count,
    }
}
