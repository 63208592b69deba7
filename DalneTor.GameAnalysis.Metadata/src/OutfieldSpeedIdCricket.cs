/*
 * Speeds step by 100; Unknown is 28, and no member is 0, so an unset field is none of them.
 */
namespace DalneTor.GameAnalysis.Metadata {
	public enum OutfieldSpeedIdCricket {
		Unknown = 28,
		Slow = 100,
		Normal = 200,
		Fast = 300
	}
}
