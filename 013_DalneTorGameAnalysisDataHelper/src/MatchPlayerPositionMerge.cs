using DalneTor.Data;
using DalneTor.Metadata;
using DalneTor.GameAnalysis.Metadata;

namespace DalneTor.GameAnalysis.DataHelper
{
	/// <summary>
	/// Holds no members; the class has nothing to merge for match player positions.
	/// </summary>
	internal static class MatchPlayerPositionMerge
	{
	}
}
