/*
 * Maps the 59 columns of a cricket summary row. The first nine, 0 to 8, identify the row, ending
 * with fldType, and the figures run from 9.
 */
namespace DalneTor.GameAnalysis.Metadata {
	public enum StatsSummaryCricketFieldIndex {
		fldMatch = 0,
		fldClub = 1,
		fldPlayer = 2,
		fldPartner = 3,
		fldInning = 4,
		fldSpell = 5,
		fldOpponent = 6,
		fldPowerPlay = 7,
		fldType = 8,
		fldRuns = 9,
		fldBalls = 10,
		fldBallsWK = 11,
		/// <summary>
		/// fldBalls0 to fldBalls6 sit at 12 to 18, so suffix n is at 12 + n; fldBalls7Plus at 19
		/// closes the run.
		/// </summary>
		fldBalls0 = 12,
		fldBalls1 = 13,
		fldBalls2 = 14,
		fldBalls3 = 15,
		fldBalls4 = 16,
		fldBalls5 = 17,
		fldBalls6 = 18,
		fldBalls7Plus = 19,
		fldWickets = 20,
		fldOvers = 21,
		fldBallsInOver = 22,
		fldFairBallsInOver = 23,
		/// <summary>
		/// The ball columns for the five extra types, 24 to 28, are matched in the same order by
		/// run columns at 29 to 33, each five apart.
		/// </summary>
		fldNoBallBalls = 24,
		fldWideBalls = 25,
		fldByeBalls = 26,
		fldLegByeBalls = 27,
		fldPenaltyBalls = 28,
		fldNoBallRuns = 29,
		fldWideRuns = 30,
		fldByeRuns = 31,
		fldLegByeRuns = 32,
		fldPenaltyRuns = 33,
		/// <summary>
		/// fldWickets1 to 11 sit at 34 to 44, so suffix n is at 33 + n.
		/// </summary>
		fldWickets1 = 34,
		fldWickets2 = 35,
		fldWickets3 = 36,
		fldWickets4 = 37,
		fldWickets5 = 38,
		fldWickets6 = 39,
		fldWickets7 = 40,
		fldWickets8 = 41,
		fldWickets9 = 42,
		fldWickets10 = 43,
		fldWickets11 = 44,
		fldMaidenOvers = 45,
		fldWicketsCaught = 46,
		fldWicketsBowled = 47,
		fldWicketsLBW = 48,
		fldWicketsStumped = 49,
		fldWicketsRunOut = 50,
		fldWicketsOther = 51,
		fldDroppedCatches = 52,
		fldMissedRunouts = 53,
		fldMissedStumpings = 54,
		/// <summary>
		/// Earliest and latest each use two columns, over then ball in over, at 55 to 58.
		/// </summary>
		fldEarliestOver = 55,
		fldEarliestBallInOver = 56,
		fldLatestOver = 57,
		fldLatestBallInOver = 58,
		Count = 59
	}
}
