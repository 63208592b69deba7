/*
 * Coding states as multiples of PreMatch: 10, 20, 30, 40; Unknown is 28.
 */
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
	public enum Cricket_MatchCodingState
	{
		PreMatch	=	10,
		Live		=	2 * PreMatch,
		Unknown		=	GACodeKnownId_Gender.Unknown,
		InAudit		=	3 * PreMatch,
		Final		=	4 * PreMatch
	}
}
