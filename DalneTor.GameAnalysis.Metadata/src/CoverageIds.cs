/*
 * Broadcast coverage kinds; Unknown borrows the gender enum's 28.
 */
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
	public enum CoverageIds
	{
		Unknown = GACodeKnownId_Gender.Unknown,
		FreeToAir = 1,
		Cable = 2,
	}
}
