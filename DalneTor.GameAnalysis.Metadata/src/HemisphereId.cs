/*
 * Hemisphere values; Both is -1 and Unknown reuses the gender enum's 28.
 */
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
	public enum HemisphereId
	{
		Unknown = GACodeKnownId_Gender.Unknown,
		Northern = 1,
		Southern = 2,
		Both = -1,
	}
}
