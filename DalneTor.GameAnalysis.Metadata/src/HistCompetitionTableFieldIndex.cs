/*
 * Column positions of a competition table row; from 6 to 23 each measure takes a home column at an
 * even index, then its away column; Count is 25.
 */
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
	public enum HistCompetitionTableFieldIndex
	{
		fldSeason				=	0,
		fldSeries,
		fldPool,
		fldRound,
		fldClub,
		fldByes,
		fldWinsHome,
		fldWinsAway,
		fldLossesHome,
		fldLossesAway,
		fldDrawsHome,
		fldDrawsAway,
		fldPointsScoredHome,
		fldPointsScoredAway,
		fldPointsConcededHome,
		fldPointsConcededAway,
		fldStandardPointsHome,
		fldStandardPointsAway,
		fldBonusPointsHome,
		fldBonusPointsAway,
		fldBonusPoints2Home,
		fldBonusPoints2Away,
		fldPenaltyPointsHome,
		fldPenaltyPointsAway,
		fldNotes
		,Count
	}
}
