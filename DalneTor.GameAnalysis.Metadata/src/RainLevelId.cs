/*
 * Levels rise by 100 from NoRain; Unknown is 28, so it sorts below NoRain by value.
 */
namespace DalneTor.GameAnalysis.Metadata {
	public enum RainLevelId {
		Unknown = 28,
		NoRain = 100,
		Showers = 200,
		Rain = 300,
		HeavyRain = 400
	}
}
