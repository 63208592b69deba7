/*
 * Column positions of per-period match offsets, 0 to 5; Count is 6.
 */
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
	public enum GpsDataMatchOffsetFieldIndex
	{
		fldMatchId					=	0,
		fldPeriod,
		fldPeriodAbsStartTime,
		fldPeriodAbsEndTime,
		fldPeriodRelStartTime,
		fldPeriodRelEndTime
		,Count
	}
}
