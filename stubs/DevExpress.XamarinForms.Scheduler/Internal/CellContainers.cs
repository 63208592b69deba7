// Stand-ins for the scheduler library's cell-container view models (DayCellContainerViewModel,
// AllDayCellContainerViewModel, MonthCellContainerViewModel): that library is not served. Each
// container covers one interval of a view, holds its cells and lays out the appointments there.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace DevExpress.XamarinForms.Scheduler.Internal {
    public abstract class CellContainerViewModelBase : BindableBase, ICellContainerViewModel {
        IList cells;
        IList<AppointmentViewModel> appointments;
        ContainerState state;
        protected CellContainerViewModelBase(IList<DateTimeRange> intervals, DateTimeRange interval, ContainerState initialState) {
            Intervals = intervals;
            Interval = interval;
            LogicalIndex = DateTimeHelper.GetDayId(interval.Start);
            state = initialState;
        }
        public DateTimeRange Interval { get; }
        public IList<DateTimeRange> Intervals { get; }
        public int LogicalIndex { get; }
        public IList Cells { get { return cells; } protected set { SetProperty(ref cells, value, nameof(Cells)); } }
        public IList<AppointmentViewModel> Appointments { get { return appointments; } private set { SetProperty(ref appointments, value, nameof(Appointments)); } }
        public ContainerState State { get { return state; } private set { SetProperty(ref state, value, nameof(State)); } }
        protected abstract ViewBase View { get; }

        public void SetDirtyState() {
            Appointments = null;
            State = ContainerState.Dirty;
        }
        internal void SetEmptyState() {
            Appointments = null;
            State = ContainerState.Empty;
        }
        /// <summary>Lays out the appointments of the container's interval.</summary>
        public void SetLayoutContextProcessedState(UpdateDescriptor updateDescriptor) {
            Appointments = LayoutAppointments(View.GetCachedAppointments(AppointmentsInterval).ToList());
            State = ContainerState.LayoutContextProcessed;
        }
        public void InvalidateCells() {
            Cells = CreateCells();
        }
        public void InvalidateAppointments() {
            RaisePropertyChanged(nameof(Appointments));
        }
        public void Dispose() {
            Appointments = null;
            Cells = null;
        }
        protected virtual DateTimeRange AppointmentsInterval { get { return Interval; } }
        protected abstract IList CreateCells();
        protected abstract IList<AppointmentViewModel> LayoutAppointments(List<AppointmentItem> appointments);

        protected AppointmentViewModel CreateAppointmentViewModel(AppointmentItem appointment, DateTimeRange visibleInterval) {
            var storage = View.DataStorage;
            AppointmentLabelItem label = storage == null || appointment.LabelId == null ? null : storage.GetLabelItemById(appointment.LabelId);
            AppointmentStatusItem status = storage == null || appointment.StatusId == null ? null : storage.GetStatusItemById(appointment.StatusId);
            return new AppointmentViewModel(appointment, label, status, false, visibleInterval) {
                Text = appointment.Subject,
                SelectableInterval = visibleInterval
            };
        }
        /// <summary>Whether the appointment goes to a day view's all-day area: all-day ones and those of a day or longer.</summary>
        internal static bool IsAllDayAreaAppointment(AppointmentItem appointment) {
            return appointment.AllDay || appointment.LongerThanADay;
        }
        /// <summary>
        /// Puts each appointment (in start order) in the first lane whose previous appointment has
        /// ended, and returns the lane of each.
        /// </summary>
        protected static int[] AssignLanes(IList<DateTimeRange> ranges, out int laneCount) {
            var laneEnds = new List<DateTime>();
            var lanes = new int[ranges.Count];
            for (int i = 0; i < ranges.Count; i++) {
                int lane = laneEnds.FindIndex(end => end <= ranges[i].Start && !(ranges[i].IsEmpty && end == ranges[i].Start));
                if (lane < 0) {
                    lane = laneEnds.Count;
                    laneEnds.Add(ranges[i].End);
                } else
                    laneEnds[lane] = ranges[i].End;
                lanes[i] = lane;
            }
            laneCount = laneEnds.Count;
            return lanes;
        }
    }

    /// <summary>One day of a day view (its visible time): time-slot cells and timed appointments side by side.</summary>
    public class DayCellContainerViewModel : CellContainerViewModelBase {
        readonly DayViewVisualData visualData;
        public DayCellContainerViewModel(DayViewVisualData visualData, IList<DateTimeRange> intervals, DateTimeRange interval, DateTime baseDate)
            : base(intervals, interval, ContainerState.Dirty) {
            this.visualData = visualData;
            BaseDate = baseDate;
        }
        public DateTime BaseDate { get; }
        protected override ViewBase View { get { return visualData.View; } }
        public void ForceCreateCells() {
            base.Cells = CreateCells();
        }
        public new IList<DayViewCellViewModel> Cells { get { return (IList<DayViewCellViewModel>)base.Cells; } }
        protected override IList CreateCells() {
            DayViewBase view = visualData.View;
            var cells = new List<DayViewCellViewModel>();
            TimeSpan step = view.TimeScale;
            if (step <= TimeSpan.Zero)
                return cells;
            var day = new DateTimeRange(Interval.Start.Date, DateTimeHelper.DaySpan);
            var workTimes = view.TryGetWorkTimes(day).Where(x => x.IsValid).ToList();
            DateTimeRange group = DateTimeRange.Empty;
            for (DateTime start = Interval.Start; start < Interval.End; start += step) {
                if (start >= group.End)
                    group = new DateTimeRange(start, view.TimeScaleInterval);
                var slot = new DateTimeRange(start, start + step);
                TimeSpan offset = start - day.Start;
                bool isWorkTime = workTimes.Any(x => x.Contains(offset));
                var cell = new DayViewCellViewModel(slot, group, isWorkTime);
                visualData.CellDrawOptionsProvider.ProvideAndCustomizeOptions(cell, view.CellTemplate == null);
                cells.Add(cell);
            }
            return cells;
        }
        /// <summary>
        /// Row and RowSpan are in slot units from the top of the day; overlapping appointments get
        /// side-by-side columns within their overlap group.
        /// </summary>
        protected override IList<AppointmentViewModel> LayoutAppointments(List<AppointmentItem> appointments) {
            DayViewBase view = visualData.View;
            var timed = appointments.Where(x => !IsAllDayAreaAppointment(x)).OrderBy(x => x.Start).ThenByDescending(x => x.Duration).ToList();
            var result = new List<AppointmentViewModel>();
            double scale = view.TimeScale.Ticks;
            var visible = timed.Select(x => DateTimeRange.Intersect(x.Interval, Interval)).ToList();
            int groupStart = 0;
            DateTime groupEnd = DateTime.MinValue;
            for (int i = 0; i <= timed.Count; i++) {
                if (i == timed.Count || (i > groupStart && visible[i].Start >= groupEnd)) {
                    var groupRanges = visible.GetRange(groupStart, i - groupStart);
                    int columns;
                    int[] lanes = AssignLanes(groupRanges, out columns);
                    for (int k = 0; k < groupRanges.Count; k++) {
                        var vm = CreateAppointmentViewModel(timed[groupStart + k], groupRanges[k]);
                        vm.Row = (groupRanges[k].Start - Interval.Start).Ticks / scale;
                        vm.RowSpan = Math.Max(groupRanges[k].Duration.Ticks / scale, 0);
                        vm.FirstCellIndex = (int)Math.Floor(vm.Row);
                        vm.LastCellIndex = Math.Max(vm.FirstCellIndex, (int)Math.Ceiling(vm.Row + vm.RowSpan) - 1);
                        vm.Column = lanes[k];
                        vm.LastColumnPosition = lanes[k];
                        vm.ColumnsCount = columns;
                        vm.Id = result.Count;
                        visualData.AppointmentDrawOptionsProvider.ProvideAndCustomizeOptions(vm, view.AppointmentTemplate == null);
                        result.Add(vm);
                    }
                    groupStart = i;
                    groupEnd = DateTime.MinValue;
                }
                if (i < timed.Count && visible[i].End > groupEnd)
                    groupEnd = visible[i].End;
            }
            return result;
        }
    }

    /// <summary>The all-day area of one day of a day view: all-day appointments and those of a day or longer, stacked in rows.</summary>
    public class AllDayCellContainerViewModel : CellContainerViewModelBase {
        readonly DayViewVisualData visualData;
        public AllDayCellContainerViewModel(DayViewVisualData visualData, IList<DateTimeRange> intervals, DateTimeRange interval)
            : base(intervals, interval, ContainerState.Dirty) {
            this.visualData = visualData;
        }
        protected override ViewBase View { get { return visualData.View; } }
        protected override DateTimeRange AppointmentsInterval { get { return new DateTimeRange(Interval.Start.Date, DateTimeHelper.DaySpan); } }
        public void Update() {
            Cells = CreateCells();
        }
        protected override IList CreateCells() {
            var cells = new List<AllDayAreaCellViewModel>();
            foreach (var interval in Intervals) {
                var cell = new AllDayAreaCellViewModel(new DateTimeRange(interval.Start.Date, DateTimeHelper.DaySpan));
                visualData.AllDayCellDrawOptionsProvider.ProvideAndCustomizeOptions(cell, visualData.View.AllDayCellTemplate == null);
                cells.Add(cell);
            }
            return cells;
        }
        protected override IList<AppointmentViewModel> LayoutAppointments(List<AppointmentItem> appointments) {
            DayViewBase view = visualData.View;
            var day = AppointmentsInterval;
            var result = new List<AppointmentViewModel>();
            foreach (var appointment in appointments.Where(IsAllDayAreaAppointment).OrderBy(x => x.Start).ThenByDescending(x => x.Duration)) {
                var vm = CreateAppointmentViewModel(appointment, DateTimeRange.Intersect(appointment.Interval, day));
                vm.Row = result.Count;
                vm.RowSpan = 1;
                vm.Id = result.Count;
                visualData.AllDayAppointmentDrawOptionsProvider.ProvideAndCustomizeOptions(vm, view.AllDayAppointmentTemplate == null);
                result.Add(vm);
            }
            return result;
        }
    }

    /// <summary>One week row of a month view: a cell per shown day, appointments in lanes spanning their days.</summary>
    public class MonthCellContainerViewModel : CellContainerViewModelBase {
        readonly MonthViewVisualData visualData;
        public MonthCellContainerViewModel(MonthViewVisualData visualData, IList<DateTimeRange> weekDayIntervals, DateTimeRange interval)
            : base(weekDayIntervals, interval, ContainerState.Empty) {
            this.visualData = visualData;
        }
        protected override ViewBase View { get { return visualData.View; } }
        MonthView MonthView { get { return (MonthView)visualData.View; } }
        /// <summary>The height the cells give to appointments; 0 while unknown.</summary>
        public double AppointmentsViewport { get; set; }
        public new IList<MonthViewCellViewModel> Cells { get { return (IList<MonthViewCellViewModel>)base.Cells; } }
        protected override IList CreateCells() {
            var cells = new List<MonthViewCellViewModel>();
            foreach (var interval in Intervals) {
                var cell = new MonthViewCellViewModel(interval);
                visualData.CellDrawOptionsProvider.ProvideAndCustomizeOptions(cell, MonthView.CellTemplate == null);
                cells.Add(cell);
            }
            return cells;
        }
        protected override IList<AppointmentViewModel> LayoutAppointments(List<AppointmentItem> appointments) {
            var result = new List<AppointmentViewModel>();
            var items = new List<AppointmentItem>();
            var spans = new List<DateTimeRange>();
            foreach (var appointment in appointments.OrderBy(x => x.Start).ThenByDescending(x => x.Duration)) {
                int first = Intervals.ToList().FindIndex(x => x.IntersectsWithExcludingBoundsEx(appointment.Interval));
                if (first < 0)
                    continue;
                items.Add(appointment);
                spans.Add(appointment.Interval);
            }
            var dayRanges = spans.Select(x => new DateTimeRange(x.Start.Date, x.End > x.Start && x.End == x.End.Date ? x.End : x.End.Date.AddDays(1))).ToList();
            int laneCount;
            int[] lanes = AssignLanes(dayRanges, out laneCount);
            for (int i = 0; i < items.Count; i++) {
                var indexes = Intervals.Select((x, index) => new { x, index }).Where(p => p.x.IntersectsWithExcludingBoundsEx(items[i].Interval)).Select(p => p.index).ToList();
                var vm = CreateAppointmentViewModel(items[i], DateTimeRange.Intersect(items[i].Interval, Interval));
                vm.Row = lanes[i];
                vm.RowSpan = 1;
                vm.Column = indexes.First();
                vm.LastColumnPosition = indexes.Last();
                vm.ColumnsCount = Intervals.Count;
                vm.FirstCellIndex = vm.Column;
                vm.LastCellIndex = vm.LastColumnPosition;
                vm.Id = result.Count;
                visualData.AppointmentDrawOptionsProvider.ProvideAndCustomizeOptions(vm, MonthView.AppointmentTemplate == null);
                result.Add(vm);
            }
            return result;
        }
        /// <summary>A day shows its "more" button when its appointments need more rows than the viewport holds.</summary>
        internal void InvalidateMoreButtons() {
            var cells = Cells;
            if (cells == null)
                return;
            var appointments = Appointments ?? new List<AppointmentViewModel>();
            for (int i = 0; i < cells.Count; i++) {
                double rows = appointments.Where(x => x.Column <= i && x.LastColumnPosition >= i).Select(x => x.Row + 1).DefaultIfEmpty(0).Max();
                cells[i].ShowDownMoreButton = AppointmentsViewport > 0 && rows * MonthView.AppointmentHeight > AppointmentsViewport;
            }
        }
    }
}
