/*
 * Maps each column of a match-player record to its position, 0 to 50, so code can reach a column
 * by name. Every value is set explicitly, so inserting a column means renumbering each later
 * member and Count by hand.
 */
namespace DalneTor.GameAnalysis.Metadata {
	public enum MatchPlayerFieldIndex {
		fldMatch = 0,
		fldClub = 1,
		fldPlayer = 2,
		fldJumper = 3,
		fldJumperText = 4,
		fldCaptain = 5,
		fldSortOrder = 6,
		fldPositionCode = 7,
		fldPositionKey = 8,
		fldIsRunOn = 9,
		fldViceCaptain = 10,
		/// <summary>
		/// The six seconds columns run 11 to 16, so suffix n sits at 10 + n; for example,
		/// fldPlayingSecs3 is 13.
		/// </summary>
		fldPlayingSecs1 = 11,
		fldPlayingSecs2 = 12,
		fldPlayingSecs3 = 13,
		fldPlayingSecs4 = 14,
		fldPlayingSecs5 = 15,
		fldPlayingSecs6 = 16,
		fldMatchCount = 17,
		fldMedalPoints = 18,
		fldIndex = 19,
		fldSPos1 = 20,
		fldSPos2 = 21,
		fldBPos1 = 22,
		fldBPos2 = 23,
		fldWK = 24,
		fldSMins1 = 25,
		fldSMins2 = 26,
		fldHasBatted1 = 27,
		fldHasBatted2 = 28,
		fldHasBowled1 = 29,
		fldHasBowled2 = 30,
		fldHasFielded1 = 31,
		fldHasFielded2 = 32,
		/// <summary>
		/// There are twelve external id slots, 33 to 44, so suffix n sits at 33 + n; for example,
		/// fldExternalIds11 is 44.
		/// </summary>
		fldExternalIds0 = 33,
		fldExternalIds1 = 34,
		fldExternalIds2 = 35,
		fldExternalIds3 = 36,
		fldExternalIds4 = 37,
		fldExternalIds5 = 38,
		fldExternalIds6 = 39,
		fldExternalIds7 = 40,
		fldExternalIds8 = 41,
		fldExternalIds9 = 42,
		fldExternalIds10 = 43,
		fldExternalIds11 = 44,
		fldUpdateDateTimeUtc = 45,
		fldUpdateLicenceNumber = 46,
		fldFirstFielderPos = 47,
		fldSecondFielderPos = 48,
		fldFirstFielderBowlerPos = 49,
		fldSecondFielderBowlerPos = 50,
		/// <summary>
		/// Count must stay one past the last column, because it sizes the record, here 50 + 1 = 51.
		/// </summary>
		Count = 51
	}
}
