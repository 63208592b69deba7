/*
 * Time ruler cell draw flags. None is 1, not zero, so it sets a bit like the others.
 */
using System;

namespace DevExpress.XamarinForms.Scheduler.Internal {
	[Flags]
	enum TimeRulerCellDrawFlags {
		None = 1 << 0,
		EndTimeIntervalBoundary = 1 << 1,
		StartTimeIntervalBoundary = 1 << 2
	}
}
