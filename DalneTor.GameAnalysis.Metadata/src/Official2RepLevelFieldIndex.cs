/*
 * Maps the 7 columns of an official's per-rep-level record, with the debut columns at 2 to 4 and
 * the last columns at 5 and 6.
 */
namespace DalneTor.GameAnalysis.Metadata {
	public enum Official2RepLevelFieldIndex {
		fldOfficial = 0,
		fldRepLevel = 1,
		fldDebutSeason = 2,
		fldDebutMatch = 3,
		fldDebutNote = 4,
		fldLastSeason = 5,
		fldLastMatch = 6,
		Count = 7
	}
}
