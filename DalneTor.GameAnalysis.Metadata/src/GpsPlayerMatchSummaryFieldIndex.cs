/*
 * Column positions of a player's match summary: keys at 0 to 2, timing at 3 to 5, measures from 6;
 * Count is 14.
 */
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
	public enum GpsPlayerMatchSummaryFieldIndex
	{
		fldMatchId					=	0,
		fldClubId,
		fldPlayerId,
		fldTimeStart,
		fldTimeEnd,
		fldTimeElapsedMillisecs,
		fldDistance,
		fldSpeedMin,
		fldSpeedMax,
		fldSpeedAvg,
		fldHeartRateMin,
		fldHeartRateMax,
		fldHeartRateAvg,
		fldAccelerationMax
		,Count
	}
}
