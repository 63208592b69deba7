/*
 * Ids step by 100 from Normal; Unknown is 28, and no member is 0.
 */
namespace DalneTor.GameAnalysis.Metadata {
	public enum PitchQualityIdCricket {
		Unknown = 28,
		Normal = 100,
		Deteriorating = 200,
		Slow = 300,
		Low = 400
	}
}
