/*
 * Maps the 21 columns of a pool record, with season, series and pool leading at 0 to 2.
 */
namespace DalneTor.GameAnalysis.Metadata {
	public enum PoolFieldIndex {
		fldSeason = 0,
		fldSeries = 1,
		fldPool = 2,
		fldName = 3,
		fldShowInLadder = 4,
		fldActiveFlag = 5,
		fldSortOrder = 6,
		/// <summary>
		/// There are twelve external id slots, 7 to 18, so suffix n sits at 7 + n.
		/// </summary>
		fldExternalIds0 = 7,
		fldExternalIds1 = 8,
		fldExternalIds2 = 9,
		fldExternalIds3 = 10,
		fldExternalIds4 = 11,
		fldExternalIds5 = 12,
		fldExternalIds6 = 13,
		fldExternalIds7 = 14,
		fldExternalIds8 = 15,
		fldExternalIds9 = 16,
		fldExternalIds10 = 17,
		fldExternalIds11 = 18,
		fldUpdateDateTimeUtc = 19,
		fldUpdateLicenceNumber = 20,
		Count = 21
	}
}
