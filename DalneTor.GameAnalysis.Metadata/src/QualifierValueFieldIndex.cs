/*
 * Maps the 4 columns of a qualifier value row, with qualifier and value first at 0 and 1.
 */
namespace DalneTor.GameAnalysis.Metadata {
	public enum QualifierValueFieldIndex {
		fldQualifier = 0,
		fldValue = 1,
		fldDescription = 2,
		fldActiveFlag = 3,
		Count = 4
	}
}
