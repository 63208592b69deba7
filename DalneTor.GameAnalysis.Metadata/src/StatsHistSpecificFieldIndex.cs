/*
 * Shares its first five columns, 0 to 4, with StatsHistFieldIndex, then adds position key and two
 * interchange columns at 5 to 7.
 */
namespace DalneTor.GameAnalysis.Metadata {
	public enum StatsHistSpecificFieldIndex {
		fldSeason = 0,
		fldSeries = 1,
		fldMatch = 2,
		fldClub = 3,
		fldPlayer = 4,
		fldPositionKey = 5,
		fldInterchangesOn = 6,
		fldInterchangesOff = 7,
		Count = 8
	}
}
