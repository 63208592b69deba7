/*
 * Holds a scheduler view's scroll offsets and owning view, and moves the cell containers that a
 * subclass supplies through their states. ProcessCells turns Dirty containers into
 * LayoutContextProcessed ones, and ClearCells returns non-Empty ones to Dirty. Each invalidation
 * acts only on containers in its matching state, so the order of calls decides which containers
 * are affected.
 */
using System.Collections.Generic;
using System.Linq;
namespace DevExpress.XamarinForms.Scheduler.Internal {
	public abstract class ViewVisualData : BindableBase {
		double vertScrollOffset;
		double horzScrollOffset;
		ViewBase view;
		public double VerticalScrollOffset {
			get { return vertScrollOffset; }
			set { this.SetProperty(ref vertScrollOffset, value, () => { OnVerticalScrollOffsetChanged(); }); }
		}
		public double HorizontalScrollOffset {
			get { return horzScrollOffset; }
			set { this.SetProperty(ref horzScrollOffset, value, () => { OnHorizontalScrollOffsetChanged(); }); }
		}
		internal ViewBase View { get { return view; } }
		internal abstract IList<ICellContainerViewModel> AllCellContainers { get; }
		protected ViewVisualData(ViewBase view) {
			this.view = view;
		}
		internal abstract void CreateCellContainers(UpdateDescriptor updateDescriptor);
		internal virtual void UpdateMoreButtons() { }
		internal virtual void UpdateCurrentTime() { }
		/// <summary>
		/// Containers are built before invalidating, so InvalidateCells can reach newly built
		/// containers that are in the Dirty state.
		/// </summary>
		internal void CreateCells(UpdateDescriptor updateDescriptor) {
			CreateCellContainers(updateDescriptor);
			InvalidateCells();
		}
		internal void ClearCells() {
			// Empty containers stay Empty; every other container is marked Dirty for the next
			// processing pass.
			AllCellContainers.Where(c => c.State != ContainerState.Empty).ForEach(c => c.SetDirtyState());
		}
		internal void InvalidateCells() {
			AllCellContainers.Where(c => c.State == ContainerState.Dirty).ForEach(c => c.InvalidateCells());
		}
		internal void InvalidateAppointments() {
			AllCellContainers.Where(c => c.State == ContainerState.LayoutContextProcessed).ForEach(c => c.InvalidateAppointments());
		}
		internal void ProcessCells(UpdateDescriptor updateDescriptor) {
			AllCellContainers.Where(c => c.State == ContainerState.Dirty).ForEach(c => c.SetLayoutContextProcessedState(updateDescriptor));
		}
		/// <summary>
		/// Reprocesses only the containers whose interval holds the given appointment, whatever
		/// their current state.
		/// </summary>
		internal void ProcessCells(AppointmentItem appointment, UpdateDescriptor updateDescriptor) {
			AllCellContainers.Where(c => c.Interval.HasAppointment(appointment)).ForEach(c => c.SetLayoutContextProcessedState(updateDescriptor));
		}
		protected virtual void OnVerticalScrollOffsetChanged() { }
		protected virtual void OnHorizontalScrollOffsetChanged() { }
		/// <summary>
		/// Searches only containers that overlap the appointment's interval and skips those with no
		/// appointment list. Returns the first view model whose appointment compares equal to the
		/// given one, or null if there is none.
		/// </summary>
		protected virtual AppointmentViewModel FindAppointmentViewModel(AppointmentItem appointment) {
			return FindCellContainers(appointment.Interval)
				.Where(x => x.Appointments != null).SelectMany(x => x.Appointments)
				.FirstOrDefault(aptViewModel => aptViewModel.Appointment == appointment);
		}
		IEnumerable<ICellContainerViewModel> FindCellContainers(DateTimeRange interval) {
			return AllCellContainers.Where(cc =>
				cc.Interval.IntersectsWithExcludingBoundsEx(interval)
			);
		}
	}
}
