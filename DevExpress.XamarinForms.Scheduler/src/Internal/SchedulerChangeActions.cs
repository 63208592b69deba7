/*
 * Bit flags naming the update steps a scheduler change requires, plus named combinations for
 * common kinds of change.
 */
using System;

namespace DevExpress.XamarinForms.Scheduler.Internal {
	[Flags]
	public enum SchedulerChangeActions {
		None,
		RecreateVisualData = 1 << 0,
		RaiseVisibleIntervalsChanged = 1 << 1,
		UpdateAppointmentsLayout = 1 << 2,
		ClearAppointmentsLayout = 1 << 3,
		/// <summary>
		/// Bits 4, 5 and 7 are left unused; the next assigned values are 64, 256 and 512.
		/// </summary>
		UpdateMoreButtons = 1 << 6,
		RaiseAppointmentDatesChanged = 1 << 8,
		RaiseAppointmentsUpdated = 1 << 9,
		/// <summary>
		/// ActiveViewChanged is StorageAppointmentsChanged without RaiseAppointmentDatesChanged.
		/// </summary>
		ActiveViewChanged = RecreateVisualData | RaiseVisibleIntervalsChanged | UpdateAppointmentsLayout | ClearAppointmentsLayout | RaiseAppointmentsUpdated,
		StorageAppointmentsChanged = RecreateVisualData | RaiseVisibleIntervalsChanged | UpdateAppointmentsLayout | ClearAppointmentsLayout | RaiseAppointmentDatesChanged | RaiseAppointmentsUpdated,
		/// <summary>
		/// VisibleIntervalsChanged omits RecreateVisualData and ClearAppointmentsLayout.
		/// </summary>
		VisibleIntervalsChanged = RaiseVisibleIntervalsChanged | UpdateAppointmentsLayout | RaiseAppointmentsUpdated,
		AppointmentsChanged = UpdateAppointmentsLayout | ClearAppointmentsLayout | RaiseAppointmentsUpdated,
		/// <summary>
		/// AppointmentRelatedDataChanged raises date changes but clears no layout.
		/// </summary>
		AppointmentRelatedDataChanged = UpdateAppointmentsLayout | RaiseAppointmentDatesChanged | RaiseAppointmentsUpdated,
	}
}
