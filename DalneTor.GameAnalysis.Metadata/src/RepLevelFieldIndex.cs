/*
 * Maps the 9 columns of a rep level record, with two external id columns at 7 and 8.
 */
namespace DalneTor.GameAnalysis.Metadata {
	public enum RepLevelFieldIndex {
		fldRepLevel = 0,
		fldName = 1,
		fldDescription = 2,
		fldAbove1stGradeFlag = 3,
		fldActiveFlag = 4,
		fldSortOrder = 5,
		fldDefaultFlag = 6,
		fldExternalId0 = 7,
		fldExternalId1 = 8,
		Count = 9
	}
}
