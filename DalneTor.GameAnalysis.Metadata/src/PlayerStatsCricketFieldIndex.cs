/*
 * Maps the 54 cricket statistics columns, 0 to 53, with player, match and team first at 0 to 2.
 */
namespace DalneTor.GameAnalysis.Metadata {
	public enum PlayerStatsCricketFieldIndex {
		/// <summary>
		/// Invalid_ is -1, outside 0 to 53, so it never names a column and throws if used as an
		/// array index.
		/// </summary>
		Invalid_ = -1,
		fldPlayer = 0,
		fldMatch = 1,
		fldTeam = 2,
		fldMatchesPlayed = 3,
		fldMatchesBatted = 4,
		fldInningsBatted = 5,
		/// <summary>
		/// The three innings splits follow the total at 6 to 8; wickets use the same three splits
		/// at 33 to 35.
		/// </summary>
		fldInningsFrom1To4 = 6,
		fldInningsFrom5To7 = 7,
		fldInningsFrom8Plus = 8,
		fldBallFaced = 9,
		fldMinutesBatted = 10,
		fldRunsScored = 11,
		fldHighestScore = 12,
		fldHighestScoreText = 13,
		fldNotOuts = 14,
		fldDucks = 15,
		fldFifties = 16,
		fldNineties = 17,
		fldCenturies = 18,
		fldFoursHit = 19,
		fldSixesHit = 20,
		fldMatchesBowled = 21,
		fldInningsBowled = 22,
		fldOversBowled = 23,
		fldFairBallsIntoOverBowled = 24,
		fldBallsBowled = 25,
		fldMaidens = 26,
		fldRunsConceded = 27,
		fldWides = 28,
		fldNoBalls = 29,
		fldWickets = 30,
		fldWickets5 = 31,
		fldWickets10 = 32,
		fldWicketsFrom1To4 = 33,
		fldWicketsFrom5To7 = 34,
		fldWicketsFrom8Plus = 35,
		fldFoursConceded = 36,
		fldSixesConceded = 37,
		fldMatchesFielded = 38,
		fldInningsFielded = 39,
		/// <summary>
		/// Catches, run outs and stumpings each take four columns, ungraded then grades 1 to 3; for
		/// example, catches use 40 to 43 and run outs 44 to 47.
		/// </summary>
		fldCatchesUngraded = 40,
		fldCatchesGrade1 = 41,
		fldCatchesGrade2 = 42,
		fldCatchesGrade3 = 43,
		fldRunOutsUngraded = 44,
		fldRunOutsGrade1 = 45,
		fldRunOutsGrade2 = 46,
		fldRunOutsGrade3 = 47,
		fldMatchesKept = 48,
		fldInningsKept = 49,
		fldStumpingsUngraded = 50,
		fldStumpingsGrade1 = 51,
		fldStumpingsGrade2 = 52,
		fldStumpingsGrade3 = 53,
		Count = 54
	}
}
