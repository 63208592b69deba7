/*
 * Numbers the value types from 0 to 43. These numbers are not the StatsSummaryCricketFieldIndex
 * positions: Runs is 0 here, but fldRuns is 9.
 */
namespace DalneTor.GameAnalysis.Metadata {
	public enum StatsSummaryValueType {
		Runs = 0,
		Balls = 1,
		Wickets = 2,
		Overs = 3,
		FairBallsInOver = 4,
		MaidenOvers = 5,
		/// <summary>
		/// Wickets1 to Wickets11 run 6 to 16, so suffix n is at 5 + n.
		/// </summary>
		Wickets1 = 6,
		Wickets2 = 7,
		Wickets3 = 8,
		Wickets4 = 9,
		Wickets5 = 10,
		Wickets6 = 11,
		Wickets7 = 12,
		Wickets8 = 13,
		Wickets9 = 14,
		Wickets10 = 15,
		Wickets11 = 16,
		BallsWK = 17,
		/// <summary>
		/// Balls0 to Balls7 run 18 to 25, so suffix n is at 18 + n.
		/// </summary>
		Balls0 = 18,
		Balls1 = 19,
		Balls2 = 20,
		Balls3 = 21,
		Balls4 = 22,
		Balls5 = 23,
		Balls6 = 24,
		Balls7 = 25,
		WicketsBowled = 26,
		WicketsCaught = 27,
		WicketsRunOut = 28,
		WicketsStumped = 29,
		WicketsLBW = 30,
		WicketsOther = 31,
		DroppedCatches = 32,
		MissedRunouts = 33,
		MissedStumpings = 34,
		BowlerExtrasRuns = 35,
		BatterExtrasRuns = 36,
		ByeRuns = 37,
		LegByeRuns = 38,
		NoBallRuns = 39,
		WideRuns = 40,
		PenaltyRuns = 41,
		EarliestOverAndBall = 42,
		LatestOverAndBall = 43
	}
}
