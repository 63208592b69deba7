/*
 * Flag set naming filterable event properties, one bit per property, so supported filters can be
 * combined and tested bitwise; bits 6 and 7 are not assigned.
 */
using System;

namespace DalneTor.GameAnalysis.EventRef
{
	[Flags]
	public enum EventRefFilters
	{
		None = 0,
		StatType = (1 << 0),
		FreeReason = (1 << 1),
		DistanceCms = (1 << 2),
		ContinuityBit = (1 << 3),
		Tackle = (1 << 4),
		Possession = (1 << 5),
		ElapsedMillisecs = (1 << 8),
		Long2 = (1 << 9),
		Long3 = (1 << 10),
		Long4 = (1 << 11),
		Long5 = (1 << 12),
		Long6 = (1 << 13),
		Long7 = (1 << 14),
		Long8 = (1 << 15),
		Long9 = (1 << 16),
		HeartRate = (1 << 17),
		Speed = (1 << 18),
		Acceleration = (1 << 19),
		Impact = (1 << 20),
		/// <summary>
		/// Combines every named flag above, so a new flag is covered by All only if it is also
		/// added to this list.
		/// </summary>
		All =
			StatType |
			FreeReason |
			DistanceCms |
			ContinuityBit |
			Tackle |
			ElapsedMillisecs |
			Possession |
			Long2 |
			Long3 |
			Long4 |
			Long5 |
			Long6 |
			Long7 |
			Long8 |
			Long9 |
			HeartRate |
			Speed |
			Acceleration |
			Impact
	}
}
