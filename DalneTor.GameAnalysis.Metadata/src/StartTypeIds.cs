/*
 * Start types are 1 to 3; no member is 0, so an unset field matches no name.
 */
namespace DalneTor.GameAnalysis.Metadata {
	public enum StartTypeIds {
		DayStart = 1,
		TwilightStart = 2,
		NightStart = 3
	}
}
