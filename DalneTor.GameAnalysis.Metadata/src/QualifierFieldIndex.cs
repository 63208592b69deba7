/*
 * Maps the 6 columns of a qualifier record; Count 6 equals the column total.
 */
namespace DalneTor.GameAnalysis.Metadata {
	public enum QualifierFieldIndex {
		fldQualifier = 0,
		fldDescription = 1,
		fldUsesPossessionSourceZoneForValue = 2,
		fldUsesCurrentTackleForValue = 3,
		fldIsOvercode = 4,
		fldActiveFlag = 5,
		Count = 6
	}
}
