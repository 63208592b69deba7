/*
 * Pace or spin; Unknown reuses the gender enum's Unknown value, 28.
 */
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
	public enum BowlingPace
	{
		AllCombined = -1,
		Pace = 1,
		Spin = 2,
		Unknown = GACodeKnownId_Gender.Unknown
	}
}
