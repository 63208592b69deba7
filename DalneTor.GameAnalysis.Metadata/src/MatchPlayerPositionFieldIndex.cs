/*
 * Maps the 13 columns of a match-player-position record; fldPlayingSecs1 to 6 sit at 4 to 9, so
 * suffix n is at 3 + n.
 */
namespace DalneTor.GameAnalysis.Metadata {
	public enum MatchPlayerPositionFieldIndex {
		fldMatch = 0,
		fldClub = 1,
		fldPlayer = 2,
		fldPosition = 3,
		fldPlayingSecs1 = 4,
		fldPlayingSecs2 = 5,
		fldPlayingSecs3 = 6,
		fldPlayingSecs4 = 7,
		fldPlayingSecs5 = 8,
		fldPlayingSecs6 = 9,
		fldMatchCount = 10,
		fldUpdateDateTimeUtc = 11,
		fldUpdateLicenceNumber = 12,
		Count = 13
	}
}
