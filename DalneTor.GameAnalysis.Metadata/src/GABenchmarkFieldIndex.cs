/*
 * Column positions of a benchmark record with ten cut-off columns (5 to 14) and eleven color
 * columns (15 to 25), one more color than cut-off; Count is 26.
 */
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
	public enum GABenchmarkFieldIndex
	{
		fldBenchmark			=	0,
		fldMatch,
		fldClub,
		fldPlayer,
		fldBenchmarkType,
		fldCutOff0,
		fldCutOff1,
		fldCutOff2,
		fldCutOff3,
		fldCutOff4,
		fldCutOff5,
		fldCutOff6,
		fldCutOff7,
		fldCutOff8,
		fldCutOff9,
		fldCutOffColorARGB0,
		fldCutOffColorARGB1,
		fldCutOffColorARGB2,
		fldCutOffColorARGB3,
		fldCutOffColorARGB4,
		fldCutOffColorARGB5,
		fldCutOffColorARGB6,
		fldCutOffColorARGB7,
		fldCutOffColorARGB8,
		fldCutOffColorARGB9,
		fldCutOffColorARGB10
		,Count
	}
}
