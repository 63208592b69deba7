/*
 * Holds the view models a day-style scheduler view binds to: day cell containers, date headers and
 * all-day containers kept aligned by index, plus a time ruler, a row count and the current-time
 * position. CreateCellContainers rebuilds these in a fixed order, because the row count must exist
 * before the current-time position is scaled by it. Vertical positions are measured in cell rows,
 * with a fraction for the part of a row. SetTopRowTime, UpdateTopRowTime, CalcBottomRowTime and
 * CalcMaxTopRowTime convert between such row offsets and times, using the cells of the first day
 * container.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;

namespace DevExpress.XamarinForms.Scheduler.Internal {
	public class DayViewVisualData : ViewVisualData {
		readonly AllDayCellDrawOptionsProvider allDayCellDrawOptionsProvider;
		readonly DayCellDrawOptionsProvider cellDrawOptionsProvider;
		readonly DayViewHeaderDrawOptionsProvider headerDrawOptionsProvider;
		readonly AppointmentDrawOptionsProvider allDayAppointmentDrawOptionsProvider;
		ObservableCollection<DayCellContainerViewModel> cellContainers;
		ObservableCollection<AllDayCellContainerViewModel> allDayCellContainers;
		ObservableCollection<DayViewHeaderItemViewModel> dateHeaders;
		TimeRulerViewModel timeRuler;
		int dayCount;
		int cellsCount;
		double currentTimePosition;
		bool isTimeMarkerVisible;
		readonly AppointmentDrawOptionsProvider appointmentDrawOptionsProvider;
		/// <summary>
		/// Viewport height in cell rows: CalcBottomRowTime adds it to VerticalScrollOffset and
		/// truncates the sum to a cell index. Setting it refreshes the more buttons.
		/// </summary>
		double viewportHeight = 0;
		public DayViewVisualData(DayViewBase view) : base(view) {
			this.dateHeaders = new ObservableCollection<DayViewHeaderItemViewModel>();
			this.cellContainers = new ObservableCollection<DayCellContainerViewModel>();
			this.allDayCellContainers = new ObservableCollection<AllDayCellContainerViewModel>();
			// The ruler exists only when ShowTimeRuler is set at construction; otherwise TimeRuler
			// stays null and header updates are skipped.
			this.timeRuler = view.ShowTimeRuler ? InitializeTimeRulerViewModel() : null;
			this.headerDrawOptionsProvider = new DayViewHeaderDrawOptionsProvider(view.GetActualHeaderItemStyle());
			this.allDayCellDrawOptionsProvider = new AllDayCellDrawOptionsProvider(view.GetActualAllDayCellStyle());
			this.cellDrawOptionsProvider = new DayCellDrawOptionsProvider(view.GetActualCellStyle());
			this.appointmentDrawOptionsProvider = new AppointmentDrawOptionsProvider(view.GetActualAppointmentStyle());
			this.allDayAppointmentDrawOptionsProvider = new AppointmentDrawOptionsProvider(view.GetActualAllDayAppointmentStyle());
		}
		public IList<DayViewHeaderItemViewModel> DateHeaders { get { return dateHeaders; } }
		public IList<DayCellContainerViewModel> CellContainers { get { return cellContainers; } }
		public IList<AllDayCellContainerViewModel> AllDayCellContainers { get { return allDayCellContainers; } }
		public TimeRulerViewModel TimeRuler {
			get { return timeRuler; }
			private set { SetProperty(ref timeRuler, value, nameof(TimeRuler)); }
		}
		public int DayCount {
			get { return dayCount; }
			private set { SetProperty(ref dayCount, value, nameof(DayCount)); }
		}
		public int CellsCount {
			get { return cellsCount; }
			private set { SetProperty(ref cellsCount, value, nameof(CellsCount)); }
		}
		public double CurrentTimePosition {
			get { return currentTimePosition; }
			private set { SetProperty(ref currentTimePosition, value, "CurrentTimePosition"); }
		}
		internal bool IsTimeMarkerVisible {
			get { return isTimeMarkerVisible; }
			private set { SetProperty(ref isTimeMarkerVisible, value, "IsTimeMarkerVisible"); }
		}
		internal double ViewportHeight {
			get { return viewportHeight; }
			set { SetProperty(ref viewportHeight, value, nameof(ViewportHeight), () => UpdateMoreButtons()); }
		}
		internal AllDayCellDrawOptionsProvider AllDayCellDrawOptionsProvider { get { return allDayCellDrawOptionsProvider; } }
		internal DayCellDrawOptionsProvider CellDrawOptionsProvider { get { return cellDrawOptionsProvider; } }
		internal AppointmentDrawOptionsProvider AppointmentDrawOptionsProvider { get { return appointmentDrawOptionsProvider; } }
		internal AppointmentDrawOptionsProvider AllDayAppointmentDrawOptionsProvider { get { return allDayAppointmentDrawOptionsProvider; } }
		/// <summary>
		/// Builds a new list on every call, with the day cell containers first and the all-day
		/// containers after them.
		/// </summary>
		internal sealed override IList<ICellContainerViewModel> AllCellContainers {
			get {
				var cells = CellContainers.Cast<ICellContainerViewModel>().ToList();
				cells.AddRange(AllDayCellContainers);
				return cells;
			}
		}
		internal new DayViewBase View { get { return (DayViewBase)base.View; } }
		/// <summary>
		/// Today's visible-time span: with 8:00–18:00 visible it runs from today 8:00 to today
		/// 18:00.
		/// </summary>
		DateTimeRange TodayInterval {
			get {
				var time = View.ActualVisibleTime;
				return new DateTimeRange(DateTime.Today + time.Start, DateTime.Today + time.End);
			}
		}
		/// <summary>
		/// CellsCount must be set before UpdateCurrentTimePosition, which scales by it and yields
		/// -1 when it is zero.
		/// </summary>
		internal sealed override void CreateCellContainers(UpdateDescriptor updateDescriptor) {
			DayCount = GetDayCount();
			UpdateCellsCount();
			UpdateTimeRulerHeader();
			CreateCellContainersCore(updateDescriptor);
			UpdateCurrentTimePosition();
			UpdateTimeIndicators();
			RecalcTimeMarkerVisibility();
		}
		internal void UpdateTimeIndicators() {
		}
		/// <summary>
		/// Clamps View.TopRowTime between the visible-time start and CalcMaxTopRowTime, writes it
		/// back, and raises the change as a fractional row. Example: with 8:00–18:00 visible, 20
		/// cells and a top of 9:15, the row is 1.25h / 10h × 20 = 2.5.
		/// </summary>
		internal void SetTopRowTime() {
			var cell = this.CellContainers.FirstOrDefault();
			if(cell == null)
				return;
			if(cell.Cells == null)
				cell.ForceCreateCells();
			var baseDate = cell.BaseDate;
			var offset = View.TopRowTime;
			var maxRow = CalcMaxTopRowTime();
			if(offset < View.ActualVisibleTime.Start)
				offset = View.ActualVisibleTime.Start;
			else if(maxRow < offset)
				offset = maxRow;
			// The clamp has already run, but with no cells nothing is written back or raised.
			if(cell.Cells.Count < 1) return;
			var startTime = (offset - View.ActualVisibleTime.Start).Ticks;
			var topRow = (double)startTime / View.ActualVisibleTime.Duration.Ticks * cell.Cells.Count;
			View.TopRowTime = offset;
			View.RaiseTopRowTimeChanged(topRow);
		}
		/// <summary>
		/// The bottom edge in rows is the scroll offset plus the viewport height. Its integer part
		/// picks the cell, capped at the last one, and its fraction scales that cell's duration.
		/// Example: 2 + 10.5 = 12.5 gives the start of cell 12 plus half its length, measured from
		/// the container's BaseDate.
		/// </summary>
		internal TimeSpan CalcBottomRowTime() {
			var cell = this.CellContainers.FirstOrDefault();
			if(cell == null)
				return TimeSpan.Zero;
			var cells = cell.Cells;
			if(cells == null) {
				cell.ForceCreateCells();
				cells = cell.Cells;
			}
			var offset = VerticalScrollOffset + ViewportHeight;
			var cellIndex = Math.Min((int)offset, cells.Count - 1);
			var cellInterval = cells[cellIndex].Interval;
			return cellInterval.Start - cell.BaseDate + TimeSpan.FromTicks((long)(cellInterval.Duration.Ticks * (offset - cellIndex)));
		}
		/// <summary>
		/// TimeMarkerVisibility values not listed here leave the flag unchanged.
		/// </summary>
		internal void RecalcTimeMarkerVisibility() {
			switch(View.TimeMarkerVisibility) {
				case TimeMarkerVisibility.Always:
					IsTimeMarkerVisible = true;
					break;
				case TimeMarkerVisibility.Never:
					IsTimeMarkerVisible = false;
					break;
				case TimeMarkerVisibility.TodayView:
					IsTimeMarkerVisible = View.ActualVisibleIntervals.Contains(TodayInterval);
					break;
			}
		}
		internal override void UpdateCurrentTime() {
			UpdateCurrentTimePosition();
		}
		protected override void OnVerticalScrollOffsetChanged() {
		}
		protected override void OnHorizontalScrollOffsetChanged() {
		}
		/// <summary>
		/// Inverse of SetTopRowTime: row 2.5 with 30-minute cells becomes the start of row 2 plus
		/// 15 minutes. Negative or past-the-end rows, or cells not yet created, leave TopRowTime
		/// unchanged.
		/// </summary>
		internal void UpdateTopRowTime(double verticalOffset) {
			var cell = this.CellContainers.FirstOrDefault();
			if(cell == null || cell.Cells == null)
				return;
			int rowIndex = (int)verticalOffset;
			if(rowIndex < 0 || rowIndex >= cell.Cells.Count)
				return;
			var cellInterval = cell.Cells[rowIndex].Interval;
			var rowStart = cellInterval.Start - cell.BaseDate;
			View.TopRowTime = rowStart + TimeSpan.FromTicks((long)(cellInterval.Duration.Ticks * (verticalOffset - rowIndex)));
		}
		/// <summary>
		/// Counts the TimeScale steps that start before the visible end, so a partial last step
		/// still counts: 8:00–18:00 in 45-minute steps gives 14 cells.
		/// </summary>
		void UpdateCellsCount() {
			int count = 0;
			DateTimeRange range = View.ActualVisibleTime.ToDateTimeRange();
			var delta = View.TimeScale;
			for(DateTime i = range.Start; i < range.End; i += delta)
				count++;
			CellsCount = count;
		}
		/// <summary>
		/// Builds over the view's extended intervals, not only the visible ones, with the three
		/// lists aligned by index. When there are no visible intervals it returns early and leaves
		/// the existing containers untouched.
		/// </summary>
		protected void CreateCellContainersCore(UpdateDescriptor updateDescriptor) {
			var intervals = View.ActualVisibleIntervals;
			if(intervals == null || intervals.Count == 0)
				return;
			var extendedIntervals = View.CreateExtendedVisibleIntervals();
			// Each day container gets a one-element interval list and, as its last argument, the
			// interval start moved back by the visible-time start.
			ContainerByIntervalBuilder.BuildIncrementally(updateDescriptor, extendedIntervals,
				CellContainers, x => new DayCellContainerViewModel(this, CreateIntervals(x), x, x.Start - View.ActualVisibleTime.Start),
				DateHeaders, x => {
					var h = new DayViewHeaderItemViewModel(x);
					headerDrawOptionsProvider.ProvideAndCustomizeOptions(h, View.HeaderItemTemplate == null);
					return h;
				},
				AllDayCellContainers, x => {
					var c = new AllDayCellContainerViewModel(this, CreateIntervals(x), x);
					// All-day containers are updated once when created; containers that are kept
					// are not refreshed here.
					c.Update();
					return c;
				}
			);
			if(updateDescriptor != null)
				updateDescriptor.AddUpdatedAllDayAreaContainer();
		}		
		/// <summary>
		/// Converts DateTime.Now from local time into the view's time zone, falling back to local
		/// time when the view has none.
		/// </summary>
		void UpdateCurrentTimePosition() {
			TimeZoneInfo timeZoneInfo = View.TimeZone ?? TimeZoneEngine.Local;
			DateTime date = TimeZoneEngine.ConvertTime(DateTime.Now, TimeZoneEngine.Local, timeZoneInfo);
			CurrentTimePosition = CalculateDateTimePosition(date);
		}
		void UpdateTimeRulerHeader() {
			if(timeRuler != null) timeRuler.UpdateHeader();
		}
		/// <summary>
		/// Returns a fractional row, or -1 when there are no cells, the visible time is empty, or
		/// the time lies outside it. Example: with 8:00–18:00 visible and 20 cells, 13:00 maps to
		/// 5h / 10h × 20 = 10.
		/// </summary>
		double CalculateDateTimePosition(DateTime dateTime) {
			if(CellsCount == 0)
				return -1;
			long now = CalcTimeOfDay(dateTime).Ticks;
			var visibleTime = View.ActualVisibleTime;
			var startTicks = visibleTime.Start.Ticks;
			var endTicks = visibleTime.End.Ticks;
			if(startTicks == endTicks || now > endTicks || now < startTicks)
				return -1;
			return (now - startTicks) * (double)CellsCount / (endTicks - startTicks);
		}
		/// <summary>
		/// Times earlier than the visible start are moved one day later, so visible ranges that run
		/// past midnight can match: with 20:00–28:00 visible, 01:00 becomes 25:00 and falls inside.
		/// </summary>
		TimeSpan CalcTimeOfDay(DateTime date) {
			var result = date.TimeOfDay;
			if(result < View.ActualVisibleTime.Start)
				result += new TimeSpan(1, 0, 0, 0);
			return result;
		}
		TimeRulerViewModel InitializeTimeRulerViewModel() {
			return new TimeRulerViewModel(View);
		}
		protected int GetDayCount() {
			return View.ActualVisibleIntervals.Count;
		}
		/// <summary>
		/// Finds the latest top time that still fills the viewport. The top cell sits
		/// floor(viewport) rows above the last cell and is entered at one minus the viewport's
		/// fractional part. Example: 20 half-hour cells and a 10.5-row viewport give cell 9 plus 15
		/// minutes, so the bottom lands exactly at the end of cell 19. A NaN viewport, or one
		/// taller than all rows, falls back to the end of the last cell.
		/// </summary>
		TimeSpan CalcMaxTopRowTime() {
			var cell = this.CellContainers.FirstOrDefault();
			if(cell == null)
				return TimeSpan.Zero;
			var cells = cell.Cells;
			if(cells == null) {
				cell.ForceCreateCells();
				cells = cell.Cells;
			}
			var baseDate = cell.BaseDate;
			int cellsCount = cells.Count;
			if(cellsCount == 0)
				return TimeSpan.Zero;
			int lastIndex = cellsCount - 1;
			if(double.IsNaN(ViewportHeight))
				return CreateMaxTopRowTimeFromCell(baseDate, cells[lastIndex]);
			int cellsInViewport = (int)Math.Floor(ViewportHeight);
			int cellIndex = lastIndex - cellsInViewport;
			if(cellIndex < 0 || cellIndex > lastIndex)
				return CreateMaxTopRowTimeFromCell(baseDate, cells[lastIndex]);
			var cellInterval = cells[cellIndex].Interval;
			TimeSpan offset = TimeSpan.FromTicks((long)(cellInterval.Duration.Ticks * (1.0 - (ViewportHeight - cellsInViewport))));
			return cellInterval.Start - baseDate + offset;
		}
		TimeSpan CreateMaxTopRowTimeFromCell(DateTime containerStart, DayViewCellViewModel cell) {
			DateTimeRange cellInterval = cell.Interval;
			return cellInterval.Start - containerStart + cellInterval.Duration;
		}
		/// <summary>
		/// A one-element observable collection, so each container covers exactly one interval.
		/// </summary>
		protected IList<DateTimeRange> CreateIntervals(DateTimeRange interval) {
			return new DXObservableCollection<DateTimeRange> { interval };
		}
	}
}
