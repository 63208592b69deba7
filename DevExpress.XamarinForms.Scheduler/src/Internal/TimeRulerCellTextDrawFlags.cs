/*
 * Bit flags choosing which time ruler label text is drawn.
 */
using System;

namespace DevExpress.XamarinForms.Scheduler.Internal {
	[Flags]
	enum TimeRulerCellTextDrawFlags {
		IntervalLabelText = 1 << 0,
		SlotLabelText = 1 << 1
	}
}
