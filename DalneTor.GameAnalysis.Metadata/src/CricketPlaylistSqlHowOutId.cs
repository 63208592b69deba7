/*
 * Dismissal kinds for playlist filtering, with Ignore at -1 and AllOuts at 1.
 */
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
	public enum CricketPlaylistSqlHowOutId
	{
		Ignore					=	-1,
		AllOuts					=	1,
		CaughtAndBowled			=	2,
		Absent					=	3,
		AbsentInjured			=	4,
		Bowled					=	5,
		Caught					=	6,
		HandledBall				=	7,
		HitBallTwice			=	8,
		HitWicket				=	9,
		Lbw						=	10,
		/// <summary>
		/// ObstructedField is 12; no member takes 11, so numbering is not contiguous.
		/// </summary>
		ObstructedField			=	12,
		Retired					=	13,
		RetiredHurt				=	14,
		RunOut					=	15,
		Stumped					=	16,
		TimedOut				=	17,
		NotOut					=	18,
		RunOutThrow				=	19,
		RunOutThrowDeflect		=	20,
		StumpedBowled			=	21
	}
}
