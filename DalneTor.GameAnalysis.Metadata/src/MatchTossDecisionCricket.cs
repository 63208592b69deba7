/*
 * Unknown is 0, so an unset field of this type reads as Unknown rather than either decision.
 */
namespace DalneTor.GameAnalysis.Metadata {
	public enum MatchTossDecisionCricket {
		Unknown = 0,
		ToBat = 1,
		ToBowl = 2
	}
}
