/*
 * Run categories; members are offset, so Runs0 is 2 and Runs6 is 8.
 */
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
	public enum CricketRunId
	{
		Ignore						=	-1,
		AllRuns						=	0,
		ToWK,
		Runs0,
		Runs1,
		Runs2,
		Runs3,
		Runs4,
		Runs5,
		Runs6,
		Runs7Plus,
		Overthrows,
		Boundary,
		SixPlusWickets
	}
}
