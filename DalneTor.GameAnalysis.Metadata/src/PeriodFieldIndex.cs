/*
 * Maps the 8 columns of a period record; fldDefaultFlag and fldMaxDefaultFlag are separate
 * adjacent columns, 3 and 4.
 */
namespace DalneTor.GameAnalysis.Metadata {
	public enum PeriodFieldIndex {
		fldPeriod = 0,
		fldDescription = 1,
		fldAbbreviation = 2,
		fldDefaultFlag = 3,
		fldMaxDefaultFlag = 4,
		fldSortOrder = 5,
		fldActiveFlag = 6,
		fldStartPeriodFlag = 7,
		Count = 8
	}
}
