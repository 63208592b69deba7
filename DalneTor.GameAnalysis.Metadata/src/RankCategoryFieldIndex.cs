/*
 * Maps the 7 columns of a rank category; formula and custom report each have a second column next
 * to them.
 */
namespace DalneTor.GameAnalysis.Metadata {
	public enum RankCategoryFieldIndex {
		fldRankCategory = 0,
		fldName = 1,
		fldFormula = 2,
		fldFormula2 = 3,
		fldCustomReport = 4,
		fldCustomReport2 = 5,
		fldShortName = 6,
		Count = 7
	}
}
