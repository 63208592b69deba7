/*
 * Names known stat level ids and one summary level id; EventRefXml.IsStatTypeLevelId treats the
 * first four as stat type levels.
 */
namespace DalneTor.GameAnalysis.EventRef
{
	public enum EventRefKnownStatLevelId
	{
		BallInPlayBrief = 96,
		PossessionCycles = 97,
		BallInPlayExpanded = 98,
		Detailed = 99,
		Overcode = 9100,
		Biometrics = 9200,
	}

	public enum EventRefKnownStatSummaryLevelId
	{
		ShowInCompressedMatch = 100
	}
}
