/*
 * Contract for a disposable container of cells and appointments over an Interval, with a State
 * that callers move to dirty or layout-processed.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace DevExpress.XamarinForms.Scheduler.Internal {
	public interface ICellContainerViewModel : IIntervalContainer, IDisposable {
		int LogicalIndex { get; }
		IList Cells { get; }
		IList<AppointmentViewModel> Appointments { get; }
		ContainerState State { get; }
		void SetDirtyState();
		void SetLayoutContextProcessedState(UpdateDescriptor updateDescriptor);
		/// <summary>
		/// The two Invalidate calls handle cells and appointments separately.
		/// </summary>
		void InvalidateCells();
		void InvalidateAppointments();
	}
}
