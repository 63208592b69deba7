/*
 * Cover ids step by 100 from Barren; Unknown is 28, and no member is 0.
 */
namespace DalneTor.GameAnalysis.Metadata {
	public enum PitchGrassCoverIdCricket {
		Unknown = 28,
		Barren = 100,
		Normal = 200,
		Green = 300
	}
}
