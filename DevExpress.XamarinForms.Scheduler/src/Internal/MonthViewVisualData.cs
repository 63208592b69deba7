/*
 * Maintains the month view's weekday header row and its list of week containers, rebuilding both
 * incrementally from the view's visible and extended intervals. New weeks are marked dirty only
 * when they lie inside the visible range; reused weeks outside it are set empty. Scrolling runs
 * both ways. ScrollToRow moves the vertical offset to the week that starts the visible range. A
 * scroll onto a new whole row passes that week's start to UpdateStartOnScroll. Both paths go
 * through one shared locker.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace DevExpress.XamarinForms.Scheduler.Internal {
	public class MonthViewVisualData : ViewVisualData {
		readonly MonthViewHeaderDrawOptionsProvider headerDrawOptionsProvider;
		readonly MonthCellDrawOptionsProvider cellDrawOptionsProvider;
		readonly AppointmentDrawOptionsProvider appointmentDrawOptionsProvider;
		ObservableCollection<MonthViewHeaderItemViewModel> dateHeaders;
		ObservableCollection<MonthCellContainerViewModel> weeks;
		/// <summary>
		/// Shared by ScrollToRow and UpdateStart, so neither body runs while the other holds the
		/// lock.
		/// </summary>
		Locker scrollToRowLocker = new Locker();
		/// <summary>
		/// The whole row last seen at the top; scroll changes that stay within the same row are
		/// ignored.
		/// </summary>
		int topRowIndex = 0;
		int weekDayCount;
		double appointmentsViewPort;
		public MonthViewVisualData(MonthView view) : base(view) {
			this.dateHeaders = new ObservableCollection<MonthViewHeaderItemViewModel>();
			this.weeks = new ObservableCollection<MonthCellContainerViewModel>();
			this.ShouldScrollToStart = true;
			this.weekDayCount = 7;
			headerDrawOptionsProvider = new MonthViewHeaderDrawOptionsProvider(view.GetActualHeaderItemStyle());
			cellDrawOptionsProvider = new MonthCellDrawOptionsProvider(view.GetActualCellStyle());
			appointmentDrawOptionsProvider = new AppointmentDrawOptionsProvider(view.GetActualAppointmentStyle());
		}
		public IList<MonthViewHeaderItemViewModel> DateHeaders { get { return dateHeaders; } }
		public IList<MonthCellContainerViewModel> Weeks { get { return weeks; } }
		public int WeekDayCount {
			get { return weekDayCount; }
			private set { SetProperty(ref weekDayCount, value, "WeekDayCount"); }
		}
		/// <summary>
		/// Pushed to every existing week; weeks created later copy it in the factory.
		/// </summary>
		internal double AppointmentsViewPort {
			get { return appointmentsViewPort; }
			set {
				appointmentsViewPort = value;
				Weeks.ForEach(x => x.AppointmentsViewport = appointmentsViewPort);
			}
		}
		internal bool ShouldScrollToStart { get; set; }
		internal MonthCellDrawOptionsProvider CellDrawOptionsProvider { get { return cellDrawOptionsProvider; } }
		internal AppointmentDrawOptionsProvider AppointmentDrawOptionsProvider { get { return appointmentDrawOptionsProvider; } }
		internal override IList<ICellContainerViewModel> AllCellContainers { get { return Weeks.ToList<ICellContainerViewModel>(); } }
		internal override void CreateCellContainers(UpdateDescriptor updateDescriptor) {
			var visibleIntervals = View.ActualVisibleIntervals;
			if(visibleIntervals == null || visibleIntervals.Count == 0)
				return;
			var visibleInterval = new DateTimeRange(visibleIntervals.First().Start, visibleIntervals.Last().End);
			var view = (MonthView)base.View;
			var start = visibleInterval.Start;
			var end = visibleInterval.End;
			var dataStorage = view.DataStorage;
			// Headers start on the visible interval that contains the current time, if there is
			// one, and otherwise on the visible start.
			var targetDate = visibleInterval.Contains(DateTime.Now) ?
							View.ActualVisibleIntervals.First(vi => vi.Contains(DateTime.Now)).Start :
							start;
			// Seven days from the target date, minus non-work days when ShowWorkDaysOnly is set;
			// the count becomes WeekDayCount, e.g. 5 for Monday–Friday.
			var weekDayIntervals = CreateWeekDayIntervals(targetDate, targetDate.AddDays(7), view.WorkDays, view.ShowWorkDaysOnly);
			ContainerByIntervalBuilder.BuildIncrementally(updateDescriptor, weekDayIntervals, DateHeaders, x => {
				var h = new MonthViewHeaderItemViewModel(x);
				headerDrawOptionsProvider.ProvideAndCustomizeOptions(h, view.HeaderItemTemplate == null);
				return h;
			});
			var extendedIntervals = View.CreateExtendedVisibleIntervals();
			ContainerByIntervalBuilder.BuildIncrementally(updateDescriptor, extendedIntervals,
				Weeks, interval => {
					IList<DateTimeRange> weekDayIntervals2 = CreateWeekDayIntervals(interval.Start, interval.End, view.WorkDays, view.ShowWorkDaysOnly);
					var w = new MonthCellContainerViewModel(this, weekDayIntervals2, CreateVisibleInterval(interval, weekDayIntervals2));
					w.AppointmentsViewport = AppointmentsViewPort;
					// New weeks start dirty only when they lie inside the visible range.
					if(visibleInterval.Contains(w.Interval))
						w.SetDirtyState();
					return w;
				},
				container => {
					// Runs for weeks already in place: a week outside the visible range is
					// emptied, and an empty week inside it is marked dirty.
					if(!visibleInterval.Contains(container.Interval))
						container.SetEmptyState();
					else if(container.State == ContainerState.Empty)
						container.SetDirtyState();
				});
			// Runs after the weeks are rebuilt, so it can find the week whose start equals the
			// visible start.
			ScrollToRow(visibleInterval.Start);
			ShouldScrollToStart = false;
			WeekDayCount = weekDayIntervals.Count;
		}
		internal override void UpdateMoreButtons() {
			AllCellContainers.OfType<MonthCellContainerViewModel>().ToList().
				ForEach(x => x.InvalidateMoreButtons());
		}
		protected override void OnVerticalScrollOffsetChanged() {
			// Truncates the offset to a whole row.
			var rowOffset = (int)VerticalScrollOffset;
			if(rowOffset != topRowIndex)
				UpdateStart(rowOffset);
		}
		protected override void OnHorizontalScrollOffsetChanged() {
		}
		/// <summary>
		/// One-day ranges from start up to end. Example: starting on a Sunday, with Monday–Friday
		/// work days and ShowWorkDaysOnly set, this yields five ranges.
		/// </summary>
		IList<DateTimeRange> CreateWeekDayIntervals(DateTime start, DateTime end, WeekDays workDays, bool showWorkDaysOnly) {
			var res = new DXObservableCollection<DateTimeRange>();
			TimeSpan delta = TimeSpan.FromDays(1);
			for(DateTime i = start; i < end; i += delta) {
				if(showWorkDaysOnly && !DaysHelper.IsWorkDay(i.DayOfWeek, workDays))
					continue;
				res.Add(new DateTimeRange(i, delta));
			}
			return res;
		}
		/// <summary>
		/// Narrows a week to its first and last included day, e.g. Monday start to Friday end when
		/// only work days are shown; with no days the whole week is kept.
		/// </summary>
		DateTimeRange CreateVisibleInterval(DateTimeRange visibleInterval, IList<DateTimeRange> discreteIntervals) {
			if(discreteIntervals == null || discreteIntervals.Count == 0)
				return visibleInterval;
			return new DateTimeRange(discreteIntervals[0].Start, discreteIntervals.Last().End);
		}
		/// <summary>
		/// Sets the offset to the index of the first week that starts exactly at date; with no
		/// match the offset is unchanged.
		/// </summary>
		void ScrollToRow(DateTime date) {
			scrollToRowLocker.DoLockedActionIfNotLocked(() => {
				if(Weeks == null) return;
				for(int i = 0; i < Weeks.Count; i++) {
					if(Weeks[i].Interval.Start == date) {
						this.VerticalScrollOffset = i;
						return;
					}
				}
			});
		}
		void UpdateStart(int rowOffset) {	
			// topRowIndex is recorded even when the lock is held or the row is out of range.
			topRowIndex = rowOffset;
			scrollToRowLocker.DoLockedActionIfNotLocked(() => {
				if(Weeks == null) return;
				if(rowOffset < 0 || rowOffset >= Weeks.Count) return;
				((MonthView)View).UpdateStartOnScroll(Weeks[rowOffset].Interval.Start);
			});
		}
	}
}
