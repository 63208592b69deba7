/*
 * Maps the 8 columns of a position record; there are two external id columns, at 6 and 7.
 */
namespace DalneTor.GameAnalysis.Metadata {
	public enum PositionFieldIndex {
		fldPosition = 0,
		fldPositionCode = 1,
		fldDescription = 2,
		fldActiveFlag = 3,
		fldSortOrder = 4,
		fldJumperText = 5,
		fldExternalId0 = 6,
		fldExternalId1 = 7,
		Count = 8
	}
}
