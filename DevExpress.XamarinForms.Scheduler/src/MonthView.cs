/*
 * Provides the scheduler's month layout by declaring bindable properties for appointment, cell and
 * header item styles and templates, appointment height, week count and work-day filtering, then
 * routing their changes either to OnStyleChanged, to QueueApplyChanges, or to a recalculation of
 * visible intervals. Each style pairs a theme-initialized default, parented to the view, with an
 * optional user style, and GetActual*Style merges the two on demand. Navigation moves Start in
 * whole weeks, and visible intervals come from the start date, WeekCount and FirstDayOfWeek. Extra
 * intervals on each side cover WeekCount + 1 weeks. UpdateWeekCount and the WeekCount change
 * handler share one Locker.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using DevExpress.XamarinForms.Core.Internal;
using DevExpress.XamarinForms.Core.Themes;
using DevExpress.XamarinForms.Scheduler.Internal;

namespace DevExpress.XamarinForms.Scheduler {
    public class MonthView : ViewBase {
        public static readonly BindableProperty HeaderItemStyleProperty;
        public static readonly BindableProperty HeaderItemTemplateProperty;
        public static readonly BindableProperty AppointmentStyleProperty;
        public static readonly BindableProperty AppointmentTemplateProperty;
        public static readonly BindableProperty AppointmentHeightProperty;
        public static readonly BindableProperty CellStyleProperty;
        public static readonly BindableProperty CellTemplateProperty;
        public static readonly BindableProperty WeekCountProperty;
        public static readonly BindableProperty ShowWorkDaysOnlyProperty;
        /// <summary>
        /// Private field with an internal wrapper property; changing it only queues
        /// ActiveViewChanged and leaves the visible intervals as they are.
        /// </summary>
        static readonly BindableProperty StretchAppointmentsProperty;

        /// <summary>
        /// Registers every bindable property once per type; the three style properties pass old and
        /// new values, cast to their style types, to OnStyleChanged, while the template properties
        /// have no change callback at all.
        /// </summary>
        static MonthView() {
            AppointmentStyleProperty = BindingUtils.Instance.CreateBindableProperty<MonthView, AppointmentStyle>(o => o.AppointmentStyle, null, BindingMode.OneWay, null,
                (x, oldValue, newValue) => (x as MonthView).OnStyleChanged(oldValue as AppointmentStyle, newValue as AppointmentStyle), null, null, null);
            AppointmentTemplateProperty = BindingUtils.Instance.CreateBindableProperty<MonthView, DataTemplate>(o => o.AppointmentTemplate, null, BindingMode.OneWay, null, null, null, null, null);
            // Defaults to 19; a change queues ActiveViewChanged but does not rebuild visible
            // intervals.
            AppointmentHeightProperty = BindingUtils.Instance.CreateBindableProperty<MonthView, double>(o => o.AppointmentHeight, 19d, BindingMode.OneWay, null,
                (x, oldValue, newValue) => (x as MonthView).QueueApplyChanges(SchedulerChangeActions.ActiveViewChanged), null, null, null);
            CellStyleProperty = BindingUtils.Instance.CreateBindableProperty<MonthView, MonthViewCellStyle>(o => o.CellStyle, null, BindingMode.OneWay, null,
                (x, oldValue, newValue) => (x as MonthView).OnStyleChanged(oldValue as MonthViewCellStyle, newValue as MonthViewCellStyle), null, null, null);
            CellTemplateProperty = BindingUtils.Instance.CreateBindableProperty<MonthView, DataTemplate>(o => o.CellTemplate, null, BindingMode.OneWay, null, null, null, null, null);
            HeaderItemStyleProperty = BindingUtils.Instance.CreateBindableProperty<MonthView, MonthViewHeaderItemStyle>(o => o.HeaderItemStyle, null, BindingMode.OneWay, null,
                (x, oldValue, newValue) => (x as MonthView).OnStyleChanged(oldValue as MonthViewHeaderItemStyle, newValue as MonthViewHeaderItemStyle), null, null, null);
            HeaderItemTemplateProperty = BindingUtils.Instance.CreateBindableProperty<MonthView, DataTemplate>(o => o.HeaderItemTemplate, null, BindingMode.OneWay, null, null, null, null, null);
            // Defaults to 6 weeks; CoerceWeekCount runs before the change callback, so 0 or -3
            // arrive in OnWeekCountChanged as 1.
            WeekCountProperty = BindingUtils.Instance.CreateBindableProperty<MonthView, int>(o => o.WeekCount, 6, BindingMode.OneWay, null,
                (x, oldValue, newValue) => (x as MonthView).OnWeekCountChanged((int)oldValue, (int)newValue),
                (x, value) => (x as MonthView).CoerceWeekCount((int)value), null, null);
            // Unlike AppointmentHeight, toggling this recomputes the visible intervals before
            // queueing ActiveViewChanged.
            ShowWorkDaysOnlyProperty = BindingUtils.Instance.CreateBindableProperty<MonthView, bool>(o => o.ShowWorkDaysOnly, false, BindingMode.OneWay, null,
                (x, oldValue, newValue) => (x as MonthView).ShowWorkDaysOnlyChanged(), null, null, null);
            StretchAppointmentsProperty = BindingUtils.Instance.CreateBindableProperty<MonthView, bool>(o => o.StretchAppointments, false, BindingMode.OneWay, null,
                (x, oldValue, newValue) => (x as MonthView).QueueApplyChanges(SchedulerChangeActions.ActiveViewChanged), null, null, null);
        }

        /// <summary>
        /// Guards WeekCount assignments: UpdateWeekCount sets WeekCount inside
        /// DoLockedActionIfNotLocked, and OnWeekCountChanged runs its refresh through the same
        /// locker.
        /// </summary>
        readonly Locker weekCountChangedLocker = new Locker();

        public MonthView() {
            this.InitStyles();
        }
        public int WeekCount {
            get { return (int)GetValue(WeekCountProperty); }
            set { SetValue(WeekCountProperty, value); }
        }
        public double AppointmentHeight {
            get { return (double)GetValue(AppointmentHeightProperty); }
            set { SetValue(AppointmentHeightProperty, value); }
        }
        public AppointmentStyle AppointmentStyle {
            get { return (AppointmentStyle)GetValue(AppointmentStyleProperty); }
            set { SetValue(AppointmentStyleProperty, value); }
        }
        public DataTemplate AppointmentTemplate {
            get { return (DataTemplate)GetValue(AppointmentTemplateProperty); }
            set { SetValue(AppointmentTemplateProperty, value); }
        }
        public MonthViewCellStyle CellStyle {
            get { return (MonthViewCellStyle)GetValue(CellStyleProperty); }
            set { SetValue(CellStyleProperty, value); }
        }
        public DataTemplate CellTemplate {
            get { return (DataTemplate)GetValue(CellTemplateProperty); }
            set { SetValue(CellTemplateProperty, value); }
        }
        public MonthViewHeaderItemStyle HeaderItemStyle {
            get { return (MonthViewHeaderItemStyle)GetValue(HeaderItemStyleProperty); }
            set { SetValue(HeaderItemStyleProperty, value); }
        }
        public DataTemplate HeaderItemTemplate {
            get { return (DataTemplate)GetValue(HeaderItemTemplateProperty); }
            set { SetValue(HeaderItemTemplateProperty, value); }
        }
        public bool ShowWorkDaysOnly {
            get { return (bool)GetValue(ShowWorkDaysOnlyProperty); }
            set { SetValue(ShowWorkDaysOnlyProperty, value); }
        }
        internal bool StretchAppointments {
            get { return (bool)GetValue(StretchAppointmentsProperty); }
            set { SetValue(StretchAppointmentsProperty, value); }
        }
        /// <summary>
        /// Theme-backed defaults created in InitStylesCore and cleared in ReleaseStylesCore; the
        /// GetActual*Style methods call Clone on them, so they must be set before those methods
        /// run.
        /// </summary>
        AppointmentStyle DefaultAppointmentStyle { get; set; }
        MonthViewCellStyle DefaultCellStyle { get; set; }
        MonthViewHeaderItemStyle DefaultHeaderItemStyle { get; set; }
        /// <summary>
        /// Typed copy of the visual data, assigned together with the base VisualData in
        /// RecreateVisualData.
        /// </summary>
        MonthViewVisualData MonthViewVisualData { get; set; }
        /// <summary>
        /// Clones the default style and applies the user's AppointmentStyle onto that clone, so
        /// values set by the user override theme values while the default itself is not passed to
        /// ApplyProperties; with no user style, the bare clone is returned.
        /// </summary>
        internal AppointmentStyle GetActualAppointmentStyle() {
            var result = this.DefaultAppointmentStyle.Clone() as AppointmentStyle;
            if (result == null || this.AppointmentStyle == null)
                return result;
            result.ApplyProperties(AppointmentStyle);
            return result;
        }
        /// <summary>
        /// Same merge as for appointments: cloned default cell style overlaid with CellStyle when
        /// one is set.
        /// </summary>
        internal MonthViewCellStyle GetActualCellStyle() {
            var result = this.DefaultCellStyle.Clone() as MonthViewCellStyle;
            if (result == null || this.CellStyle == null)
                return result;
            result.ApplyProperties(CellStyle);
            return result;
        }
        /// <summary>
        /// Same merge for header items: cloned default overlaid with HeaderItemStyle when one is
        /// set.
        /// </summary>
        internal MonthViewHeaderItemStyle GetActualHeaderItemStyle() {
            var result = this.DefaultHeaderItemStyle.Clone() as MonthViewHeaderItemStyle;
            if (result == null || this.HeaderItemStyle == null)
                return result;
            result.ApplyProperties(HeaderItemStyle);
            return result;
        }
        /// <summary>
        /// Does nothing while a limit interval is set; otherwise hands the scrolled-to date, as
        /// given, to VisibleIntervalsHelper.Update.
        /// </summary>
        internal void UpdateStartOnScroll(DateTime start) {
            if (HasLimitInterval)
                return;
            DateTime actualStart = this.ActualVisibleIntervals.Start;
            DateTime newStart = this.CalculateVisibleIntervals(start).Start;
            VisibleIntervalsHelper.Update(this, start);
        }
        /// <summary>
        /// Moves by delta whole weeks, e.g. delta 2 adds 14 days to Start before ShiftStart
        /// recomputes the interval start.
        /// </summary>
        internal override void NavigateForward(int delta) {
            ShiftStart(this.Start.AddDays(delta * 7));
        }
        /// <summary>
        /// Mirror of NavigateForward: delta 1 moves Start 7 days back.
        /// </summary>
        internal override void NavigateBackward(int delta) {
            ShiftStart(this.Start.AddDays(-delta * 7));
        }
        /// <summary>
        /// Builds fresh visual data from the current view state and stores the same instance in
        /// both VisualData and MonthViewVisualData.
        /// </summary>
        internal override void RecreateVisualData(UpdateDescriptor updateDescriptor) {
            VisualData = MonthViewVisualData = new MonthViewVisualData(this);
        }
        /// <summary>
        /// The time of day is dropped via start.Date, and the block spans WeekCount weeks laid out
        /// by FirstDayOfWeek.
        /// </summary>
        internal override DateTimeRangeCollection CalculateVisibleIntervals(DateTime start) {
            return VisibleIntervalsHelper.CreateMonthIntervals(start.Date, WeekCount, FirstDayOfWeek);
        }
        internal void UpdateWeekCount(int weekCount) {
            // Assigns WeekCount inside the shared locker, the same one OnWeekCountChanged uses for
            // its interval refresh.
            weekCountChangedLocker.DoLockedActionIfNotLocked(() => WeekCount = weekCount);
        }
        /// <summary>
        /// Detaches all six styles from this view and drops the defaults; user styles stay assigned
        /// but lose their Parent until InitStylesCore sets it again.
        /// </summary>
        protected override void ReleaseStylesCore() {
            DefaultAppointmentStyle.Parent = null;
            DefaultAppointmentStyle = null;
            DefaultCellStyle.Parent = null;
            DefaultCellStyle = null;
            DefaultHeaderItemStyle.Parent = null;
            DefaultHeaderItemStyle = null;
            if (AppointmentStyle != null)
                AppointmentStyle.Parent = null;
            if (CellStyle != null)
                CellStyle.Parent = null;
            if (HeaderItemStyle != null)
                HeaderItemStyle.Parent = null;
        }
        /// <summary>
        /// Creates new defaults parented to this view and initializes them through ThemeManager,
        /// then re-parents any user styles so both sets again point at this view.
        /// </summary>
        protected override void InitStylesCore() {
            DefaultAppointmentStyle = new AppointmentStyle() { Parent = this };
            ThemeManager.Initialize(DefaultAppointmentStyle);
            DefaultCellStyle = new MonthViewCellStyle() { Parent = this };
            ThemeManager.Initialize(DefaultCellStyle);
            DefaultHeaderItemStyle = new MonthViewHeaderItemStyle() { Parent = this };
            ThemeManager.Initialize(DefaultHeaderItemStyle);
            if (AppointmentStyle != null)
                AppointmentStyle.Parent = this;
            if (CellStyle != null)
                CellStyle.Parent = this;
            if (HeaderItemStyle != null)
                HeaderItemStyle.Parent = this;
        }
        /// <summary>
        /// The month view starts from an empty inner interval collection.
        /// </summary>
        protected override DateTimeRangeCollection CreateInnerVisibleIntervals() {
            return new DateTimeRangeCollection();
        }
        /// <summary>
        /// A Start change needs no month-specific handling here.
        /// </summary>
        protected override void OnStartChangedCore(DateTime start) {
        }
        protected override void OnBindingContextChanged() {
            base.OnBindingContextChanged();
        }
        /// <summary>
        /// Lower bound of 1 week; larger values pass through unchanged. Returns object because it
        /// serves as the bindable property's coerce callback.
        /// </summary>
        object CoerceWeekCount(int value) {
            if (value < 1)
                return 1;
            return value;
        }
        /// <summary>
        /// Rebuilds visible intervals and queues VisibleIntervalsChanged, run through the shared
        /// locker that UpdateWeekCount also uses.
        /// </summary>
        void OnWeekCountChanged(int oldValue, int newValue) {
            weekCountChangedLocker.DoLockedActionIfNotLocked(() => {
                this.UpdateVisibleIntervals();
                QueueApplyChanges(SchedulerChangeActions.VisibleIntervalsChanged);
            });
        }
        /// <summary>
        /// Work-day filtering changes which days are visible, so intervals are rebuilt before the
        /// view change is queued.
        /// </summary>
        void ShowWorkDaysOnlyChanged() {
            UpdateVisibleIntervals();
            QueueApplyChanges(SchedulerChangeActions.ActiveViewChanged);
        }
        /// <summary>
        /// Ignored when a limit interval is set; otherwise the target date is normalized through
        /// CalculateVisibleIntervals, and that computed start, not the raw date, is given to
        /// VisibleIntervalsHelper.Update.
        /// </summary>
        void ShiftStart(DateTime start) {
            if (HasLimitInterval)
                return;
            DateTime actualStart = this.ActualVisibleIntervals[0].Start;
            DateTime newStart = CalculateVisibleIntervals(start).Start;
            VisibleIntervalsHelper.Update(this, newStart);
        }
        /// <summary>
        /// Steps back 7 × (WeekCount + 1) days and builds WeekCount + 1 weeks from there; with
        /// WeekCount 6 that is 49 days back and 7 weeks, a block that runs up to the current Start
        /// before the helper's week alignment.
        /// </summary>
        protected override IList<DateTimeRange> CreatePrevExtraVisibleIntervals() {
            DateTime startDate = this.Start;
            startDate = startDate.Add(-TimeSpan.FromDays(7 * (WeekCount + 1)));
            return new List<DateTimeRange>(VisibleIntervalsHelper.CreateMonthIntervals(startDate.Date, WeekCount + 1, FirstDayOfWeek));
        }
        /// <summary>
        /// Starts right after the current block, 7 × WeekCount days ahead (42 for 6 weeks), and
        /// builds WeekCount + 1 weeks from there.
        /// </summary>
        protected override IList<DateTimeRange> CreateNextExtraVisibleIntervals() {
            DateTime startDate = this.Start;
            startDate = startDate.Add(TimeSpan.FromDays(7 * WeekCount));
            return new List<DateTimeRange>(VisibleIntervalsHelper.CreateMonthIntervals(startDate.Date, WeekCount + 1, FirstDayOfWeek));
        }
    }
}
