/*
 * Bowler event ids, banded in tens: ball changes at 10, warnings at 20, other events at 30.
 */
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
	public enum BowlerEventId
	{
		NewBall				=	10,
		ReplacementBall		=	11,
		
		WarningPitch		=	20,
		WarningShort		=	21,
		WarningBehaviour	=	22,

		Fall				=	30,
		Breakdown			=	31,
		Milestone5For		=	32,
		Milestone10For		=	33
	}
}
