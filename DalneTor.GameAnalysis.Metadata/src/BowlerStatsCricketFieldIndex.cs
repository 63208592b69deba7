/*
 * Column positions of a bowler stats record keyed by player, match, team and inning; members count
 * up from fldPlayer at 0, so Count is 18.
 */
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
	public enum BowlerStatsCricketFieldIndex
	{
		Invalid_		=	-1,
		fldPlayer		=	0,
		fldMatch,
		fldTeam,
		fldInning,
		fldBPos,
		fldOversBowled,
		fldFairBallsIntoOverBowled,
		fldBallsBowled,
		fldMaidens,
		fldRunsConceded,
		fldWides,
		fldNoBalls,
		fldWickets,
		fldWicketsFrom1To4,
		fldWicketsFrom5To7,
		fldWicketsFrom8Plus,
		fldFoursConceded,
		fldSixesConceded,
		Count
	}
}
