/*
 * Flags choosing which data to refresh. All is 15, which sets the three named bits and also bit 8.
 */
using System;

namespace DevExpress.XamarinForms.Scheduler {
	[Flags]
	public enum RefreshDataKind {
		Labels = 1,
		Statuses = 2,
		Appointments = 4,
		All = 15
	}
}
