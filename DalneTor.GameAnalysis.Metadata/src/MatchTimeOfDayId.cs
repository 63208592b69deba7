/*
 * Ids step by ten, but Unknown is 28, so sorting by value puts it between DayNight (20) and Night
 * (30).
 */
namespace DalneTor.GameAnalysis.Metadata {
	public enum MatchTimeOfDayId {
		Unknown = 28,
		Day = 10,
		DayNight = 20,
		Night = 30
	}
}
