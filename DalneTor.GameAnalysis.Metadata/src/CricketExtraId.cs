/*
 * Extra kinds from AllExtras (0) to NotAnExtra (6); Ignore is -1.
 */
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
	public enum CricketExtraId
	{
		Ignore			=	-1,
		AllExtras,
		NoBalls,
		Wides,
		LegByes,
		Byes,
		PenaltyRuns,
		NotAnExtra
	}
}
