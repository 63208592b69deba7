/*
 * Known code id for a database parameter; UsePools is 1.
 */
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
	public enum GACodeKnownId_DBParams
	{
		UsePools	=	1
	}
}
