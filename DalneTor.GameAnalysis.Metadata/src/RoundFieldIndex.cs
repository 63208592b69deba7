/*
 * Maps the 29 columns of a round record, with season, series, pool and round leading at 0 to 3.
 */
namespace DalneTor.GameAnalysis.Metadata {
	public enum RoundFieldIndex {
		fldSeason = 0,
		fldSeries = 1,
		fldPool = 2,
		fldRound = 3,
		fldRoundNumber = 4,
		fldName = 5,
		fldContemporaryName = 6,
		fldMatchesPerRound = 7,
		fldActiveFlag = 8,
		fldSortOrder = 9,
		fldDefault = 10,
		fldIsFinal = 11,
		fldIsGrandFinal = 12,
		fldIsPlayOff = 13,
		fldIsCurrentRound = 14,
		/// <summary>
		/// There are twelve external id slots, 15 to 26, so suffix n sits at 15 + n; the update
		/// columns follow at 27 and 28.
		/// </summary>
		fldExternalIds0 = 15,
		fldExternalIds1 = 16,
		fldExternalIds2 = 17,
		fldExternalIds3 = 18,
		fldExternalIds4 = 19,
		fldExternalIds5 = 20,
		fldExternalIds6 = 21,
		fldExternalIds7 = 22,
		fldExternalIds8 = 23,
		fldExternalIds9 = 24,
		fldExternalIds10 = 25,
		fldExternalIds11 = 26,
		fldUpdateDateTimeUtc = 27,
		fldUpdateLicenceNumber = 28,
		Count = 29
	}
}
