/*
 * Levels step by 100 from VeryDry; Unknown is 28, and no member is 0.
 */
namespace DalneTor.GameAnalysis.Metadata {
	public enum PitchMoistureLevelIdCricket {
		Unknown = 28,
		VeryDry = 100,
		Dry = 200,
		Normal = 300,
		Moist = 400
	}
}
