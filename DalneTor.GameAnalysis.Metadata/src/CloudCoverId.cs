/*
 * Cloud cover levels in steps of 100; Unknown takes the gender enum's 28.
 */
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
	public enum CloudCoverId
	{
		Unknown = GACodeKnownId_Gender.Unknown,
		Clear = 100,
		PartlyCloudy = 200,
		Cloudy = 300
	}
}
