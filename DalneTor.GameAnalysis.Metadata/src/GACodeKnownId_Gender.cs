/*
 * Gender ids 1 to 3; Unknown, 28, is reused by other enums here.
 */
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
	public enum GACodeKnownId_Gender
	{
		Male		=	1,
		Female,
		Mixed,
		Unknown		=	28
	}
}
