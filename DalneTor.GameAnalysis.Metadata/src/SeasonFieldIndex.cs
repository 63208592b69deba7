/*
 * Maps the 22 columns of a season record, with start and end dates at 5 and 6.
 */
namespace DalneTor.GameAnalysis.Metadata {
	public enum SeasonFieldIndex {
		fldSeason = 0,
		fldName = 1,
		fldSortOrder = 2,
		fldDefault = 3,
		fldActiveFlag = 4,
		fldDateStart = 5,
		fldDateEnd = 6,
		fldHemisphere = 7,
		/// <summary>
		/// There are twelve external id slots, 8 to 19, so suffix n sits at 8 + n.
		/// </summary>
		fldExternalIds0 = 8,
		fldExternalIds1 = 9,
		fldExternalIds2 = 10,
		fldExternalIds3 = 11,
		fldExternalIds4 = 12,
		fldExternalIds5 = 13,
		fldExternalIds6 = 14,
		fldExternalIds7 = 15,
		fldExternalIds8 = 16,
		fldExternalIds9 = 17,
		fldExternalIds10 = 18,
		fldExternalIds11 = 19,
		fldUpdateDateTimeUtc = 20,
		fldUpdateLicenceNumber = 21,
		Count = 22
	}
}
