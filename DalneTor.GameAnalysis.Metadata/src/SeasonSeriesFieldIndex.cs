/*
 * Maps the 36 columns of a season-series record, led by season and series. The points columns
 * share names with SeriesFieldIndex but not positions: fldPointsForWin is 6 here and 12 there. An
 * index from one enum therefore cannot address the other's record.
 */
namespace DalneTor.GameAnalysis.Metadata {
	public enum SeasonSeriesFieldIndex {
		fldSeason = 0,
		fldSeries = 1,
		fldSeasonSeries = 2,
		fldContemporaryName = 3,
		fldDateStart = 4,
		fldDateEnd = 5,
		fldPointsForWin = 6,
		fldPointsForLoss = 7,
		fldPointsForDraw = 8,
		fldPointsForTie = 9,
		fldPointsForBye = 10,
		fldUsesBonusPoints = 11,
		fldActiveFlag = 12,
		fldDefault = 13,
		fldSortOrder = 14,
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
		/// <summary>
		/// Seven cricket columns, 27 to 33, sit between the external ids and the update columns at
		/// 34 and 35.
		/// </summary>
		fldReferralsPerInning_Cricket = 27,
		fldPowerPlayIds_Cricket = 28,
		fldPowerPlayStartOvers_Cricket = 29,
		fldPowerPlayEndOvers_Cricket = 30,
		fldPowerPlayOutfieldMaxFielderCounts_Cricket = 31,
		fldDefaultBallType_Cricket = 32,
		fldBallsPerOver_Cricket = 33,
		fldUpdateDateTimeUtc = 34,
		fldUpdateLicenceNumber = 35,
		Count = 36
	}
}
