/*
 * Unknown is 0, so an unset field of this type reads as Unknown; the other outcomes are 1 to 5.
 */
namespace DalneTor.GameAnalysis.Metadata {
	public enum MatchTeamComparisonCricket {
		Unknown = 0,
		Led = 1,
		Tied = 2,
		Behind = 3,
		Abandoned = 4,
		NoResult = 5
	}
}
