/*
 * Bit flags for drawing a cell. Each opposite pair, such as WorkTime and NonWorkTime, uses its own
 * separate bit.
 */
using System;

namespace DevExpress.XamarinForms.Scheduler.Internal {
	[Flags]
	enum CellDrawFlags {
		WorkTime = 1 << 0,
		NonWorkTime = 1 << 1,
		Today = 1 << 2,
		NonToday = 1 << 3,
		HourEndBoundary = 1 << 4,
		NonHourEndBoundary = 1 << 5,
		FirstDayOfMonth = 1 << 6
	}
}
