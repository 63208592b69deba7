/*
 * Maps the 6 columns of a history row: season, series, match, club, player and value.
 */
namespace DalneTor.GameAnalysis.Metadata {
	public enum StatsHistFieldIndex {
		fldSeason = 0,
		fldSeries = 1,
		fldMatch = 2,
		fldClub = 3,
		fldPlayer = 4,
		fldValue = 5,
		Count = 6
	}
}
