/*
 * Maps the 42 columns of a series record, 0 to 41; Count 42 and every later explicit value must
 * change when a column is inserted.
 */
namespace DalneTor.GameAnalysis.Metadata {
	public enum SeriesFieldIndex {
		fldSeries = 0,
		fldName = 1,
		fldSortOrder = 2,
		fldDefault = 3,
		fldNumberOfRounds = 4,
		fldTerritory = 5,
		fldRepLevel = 6,
		fldActiveFlag = 7,
		fldUsePools = 8,
		fldGender = 9,
		fldDateStart = 10,
		fldDateEnd = 11,
		fldPointsForWin = 12,
		fldPointsForLoss = 13,
		fldPointsForDraw = 14,
		fldPointsForTie = 15,
		fldPointsForBye = 16,
		fldUsesBonusPoints = 17,
		/// <summary>
		/// There are twelve external id slots, 18 to 29, so suffix n sits at 18 + n.
		/// </summary>
		fldExternalIds0 = 18,
		fldExternalIds1 = 19,
		fldExternalIds2 = 20,
		fldExternalIds3 = 21,
		fldExternalIds4 = 22,
		fldExternalIds5 = 23,
		fldExternalIds6 = 24,
		fldExternalIds7 = 25,
		fldExternalIds8 = 26,
		fldExternalIds9 = 27,
		fldExternalIds10 = 28,
		fldExternalIds11 = 29,
		fldPermittedLicenceeNames = 30,
		fldPermittedLicenceeNamesDateTimeUpdatedUtc = 31,
		fldEarliestMatchPlayerDate = 32,
		/// <summary>
		/// The four power-play columns keep the same order as in SeasonSeriesFieldIndex, but they
		/// start at 33 here rather than 28.
		/// </summary>
		fldPowerPlayIds_Cricket = 33,
		fldPowerPlayStartOvers_Cricket = 34,
		fldPowerPlayEndOvers_Cricket = 35,
		fldPowerPlayOutfieldMaxFielderCounts_Cricket = 36,
		/// <summary>
		/// This column has no _Cricket suffix, unlike its SeasonSeriesFieldIndex counterpart at 32.
		/// </summary>
		fldDefaultBallType = 37,
		fldDefaultMatchLength_Cricket = 38,
		fldBallsPerOver_Cricket = 39,
		fldUpdateDateTimeUtc = 40,
		fldUpdateLicenceNumber = 41,
		Count = 42
	}
}
