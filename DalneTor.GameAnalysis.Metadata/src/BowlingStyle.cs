/*
 * Five bowling styles numbered 1 to 5; AllCombined is -1 and Unknown reuses the gender Unknown,
 * 28.
 */
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
	public enum BowlingStyle
	{
		AllCombined = -1,
		Fast = 1,
		FastMedium = 2,
		Medium = 3,
		OrthodoxSpin = 4,
		WristSpin = 5,
		Unknown = GACodeKnownId_Gender.Unknown
	}
}
