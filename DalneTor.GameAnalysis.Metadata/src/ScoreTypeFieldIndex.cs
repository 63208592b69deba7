/*
 * Maps the 11 columns of a score type; fldScorePartIndexH1 to H6 sit at 5 to 10, so Hn is at 4 +
 * n.
 */
namespace DalneTor.GameAnalysis.Metadata {
	public enum ScoreTypeFieldIndex {
		fldScoreType = 0,
		fldScoreGroup = 1,
		fldDescription = 2,
		fldPoints = 3,
		fldSortOrder = 4,
		fldScorePartIndexH1 = 5,
		fldScorePartIndexH2 = 6,
		fldScorePartIndexH3 = 7,
		fldScorePartIndexH4 = 8,
		fldScorePartIndexH5 = 9,
		fldScorePartIndexH6 = 10,
		Count = 11
	}
}
