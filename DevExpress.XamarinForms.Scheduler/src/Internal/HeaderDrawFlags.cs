/*
 * Bit flags for drawing a header: today or not, weekday, and day number.
 */
using System;

namespace DevExpress.XamarinForms.Scheduler.Internal {
	[Flags]
	enum HeaderDrawFlags {
		Today = 1 << 0,
		NonToday = 1 << 1,
		WeekDay = 1 << 2,
		DayNumber = 1 << 3
	}
}
