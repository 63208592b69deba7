/*
 * Fielder event ids in three runs, 51 to 54, 60 to 64 and 68 to 76, each implicit member adding
 * one.
 */
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
	public enum FielderEventId
	{
		Misfield				=	51,
		DiveStop,
		DiveMisfield,
		OutstandingSave,
		MissedRunout			=	60,
		DroppedCatch,
		MissedStumping,
		Assist,
		Fumble,
		SlideStop				=	68,
		PressureField,
		SlideMiss,
		Throw,
		RunoutAssist,
		RunoutAssistMissed,
		CatchAssist,
		Catch,
		Runout
	}
}
