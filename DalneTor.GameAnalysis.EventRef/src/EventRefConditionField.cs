/*
 * Lists the fields a condition can test, plus internal enums for filter functions (And, Or, Not)
 * and filter node types, where several fields appear as separate Lo and Hi bounds.
 */
namespace DalneTor.GameAnalysis.EventRef
{
	public enum EventRefConditionField
	{
		None,
		StatTypeCode,
		FreeReason,
		DistanceCms,
		ContinuityBit,
		Tackle,
		Possession,
		Long1,
		Long2,
		Long3,
		Long4,
		Long5,
		Long6,
		Long7,
		Long8,
		Long9,
		HeartRate,
		Speed,
		Acceleration,
		Impact
	}

	internal enum EventRefFilterFunction
	{
		None,
		And,
		Or,
		Not
	}

	internal enum EventRefFilterType
	{
		None,
		Function,
		StatTypeCode,
		FreeReason,
		DistanceCmsLo,
		DistanceCmsHi,
		ContinuityBitsSet,
		Tackle,
		Possession,
		ElapsedMillisecsLo,
		ElapsedMillisecsHi,
		Long2,
		Long3,
		Long4,
		Long5,
		Long6,
		Long7,
		Long8,
		Long9,
		SpeedLo,
		SpeedHi,
		AccelerationLo,
		AccelerationHi,
		HeartRateLo,
		HeartRateHi,
		ImpactLo,
		ImpactHi,
		Reference
	}
}
