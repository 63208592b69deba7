/*
 * None is 0, so an unset field reads as None; partnerships use two values, 4 and 5, one for each
 * batsman.
 */
namespace DalneTor.GameAnalysis.Metadata {
	public enum StatsSummaryCricketType {
		None = 0,
		Batting = 1,
		Bowling = 2,
		Fielding = 3,
		PartnershipBatsman1 = 4,
		PartnershipBatsman2 = 5
	}
}
