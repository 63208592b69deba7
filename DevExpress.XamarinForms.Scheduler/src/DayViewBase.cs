/*
 * Provides the shared behaviour of the scheduler's day-based views. It holds their bindable
 * layout, style and time-range properties and turns them into the rows that DayViewVisualData
 * draws. Property changes go through callbacks that either update the current DayViewVisualData at
 * once or queue an ActiveViewChanged update. The visible time window flows from VisibleTime or the
 * work time into ActualVisibleTime, then through UpdateVisibleIntervals into
 * ActualVisibleIntervals. Each user style is merged at read time over a themed default style that
 * the view owns. A 30-second timer and each applied change refresh the current-time position, and
 * a lock stops TopRowTime and the visual data from driving each other in a loop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using DevExpress.XamarinForms.Core;
using DevExpress.XamarinForms.Core.Internal;
using DevExpress.XamarinForms.Core.Themes;
using DevExpress.XamarinForms.Scheduler.Internal;
using Xamarin.Forms;
namespace DevExpress.XamarinForms.Scheduler {
	/// <summary>
	/// Base for day-style views: it maps each visible day to a time-of-day window, keeps the top
	/// visible row in step with TopRowTime and works out per-day work time ranges.
	/// </summary>
	public abstract class DayViewBase : ViewBase {
		/// <summary>
		/// Public handle of a read-only property; only this class can write it, through
		/// ActualVisibleTimePropertyKey and the private setter.
		/// </summary>
		public static readonly BindableProperty ActualVisibleTimeProperty;
		static readonly BindablePropertyKey ActualVisibleTimePropertyKey;
		public static readonly BindableProperty WorkTimeProperty;
		public static readonly BindableProperty ShowWorkTimeOnlyProperty;
		public static readonly BindableProperty AllDayAppointmentStyleProperty;
		public static readonly BindableProperty AllDayAppointmentTemplateProperty;
		public static readonly BindableProperty AllDayAppointmentHeightProperty;
		public static readonly BindableProperty AllDayCellStyleProperty;
		public static readonly BindableProperty AllDayCellTemplateProperty;
		public static readonly BindableProperty AppointmentStyleProperty;
		public static readonly BindableProperty AppointmentTemplateProperty;
		public static readonly BindableProperty AppointmentMinHeightProperty;
		public static readonly BindableProperty CellStyleProperty;
		public static readonly BindableProperty CellTemplateProperty;
		public static readonly BindableProperty CellMinHeightProperty;
		public static readonly BindableProperty HeaderItemStyleProperty;
		public static readonly BindableProperty HeaderItemTemplateProperty;
		public static readonly BindableProperty TimeRulerWidthProperty;
		public static readonly BindableProperty TimeRulerHeaderStyleProperty;
		public static readonly BindableProperty TimeRulerHeaderTemplateProperty;
		public static readonly BindableProperty TimeRulerCellStyleProperty;
		public static readonly BindableProperty TimeRulerCellTemplateProperty;
		public static readonly BindableProperty TimeIndicatorStyleProperty;
		public static readonly BindableProperty TimeScaleIntervalProperty;
		public static readonly BindableProperty TimeScaleSlotCountProperty;
		public static readonly BindableProperty VisibleTimeProperty;
		public static readonly BindableProperty TopRowTimeProperty;
		public static readonly BindableProperty MaxAllDayAppointmentRowCountProperty;
		public static readonly BindableProperty SnapToCellsModeProperty;
		/// <summary>
		/// These five properties are not public; code outside this class reaches them through the
		/// internal wrappers further down.
		/// </summary>
		static readonly BindableProperty ShowTimeRulerProperty;
		static readonly BindableProperty ShowAllDayAreaProperty;
		static readonly BindableProperty ShowTimeIndicatorOverAppointmentProperty;
		static readonly BindableProperty TimeIndicatorVisibilityProperty;
		static readonly BindableProperty TimeMarkerVisibilityProperty;
		/// <summary>
		/// Holds the timer callback delegate in a field, so the instance passed to the timer lives
		/// as long as the view does.
		/// </summary>
		Func<bool> updateCurrentTimePositionRef;
		/// <summary>
		/// Registers every bindable property with its default value and, where one is given, a
		/// change callback. Properties with no callback (the templates, TimeRulerWidth,
		/// MaxAllDayAppointmentRowCount, ShowTimeIndicatorOverAppointment) take effect only when
		/// something reads them during the next layout.
		/// </summary>
		static DayViewBase() {
			// A change to ShowTimeRuler or to ShowAllDayArea queues an ActiveViewChanged update;
			// the handlers of both properties do the same thing, so either one rebuilds the view.
			ShowTimeRulerProperty = BindingUtils.Instance.CreateBindableProperty<DayViewBase, bool>(
				o => o.ShowTimeRuler,
				true, 
				BindingMode.OneWay,
				null,
				(x, oldValue, newValue) => (x as DayViewBase).OnShowAllDayAreaChanged((bool)oldValue, (bool)newValue));
			ShowAllDayAreaProperty = BindingUtils.Instance.CreateBindableProperty<DayViewBase, bool>(
				o => o.ShowAllDayArea,
				true,
				BindingMode.OneWay,
				null,
				(x, oldValue, newValue) => (x as DayViewBase).OnShowTimeRulerChanged((bool)oldValue, (bool)newValue));
			ShowTimeIndicatorOverAppointmentProperty = BindingUtils.Instance.CreateBindableProperty<DayViewBase, bool>(o => o.ShowTimeIndicatorOverAppointment, false);
			// The default work time runs from 9:00 to 18:00. A change recomputes the work time
			// cache and ActualVisibleTime, raises WorkTimeChanged and may move TopRowTime (see
			// OnWorkTimeChanged).
			WorkTimeProperty = BindingUtils.Instance.CreateBindableProperty<DayViewBase, TimeSpanRange>(o => o.WorkTime,
				new TimeSpanRange(TimeSpan.FromHours(9.0), TimeSpan.FromHours(18.0)), BindingMode.OneWay, null,
				(x, oldValue, newValue) => (x as DayViewBase).OnWorkTimeChanged((TimeSpanRange)oldValue, (TimeSpanRange)newValue));
			ShowWorkTimeOnlyProperty = BindingUtils.Instance.CreateBindableProperty<DayViewBase, bool>(o => o.ShowWorkTimeOnly,
				false, BindingMode.OneWay, null,
				(x, oldValue, newValue) => (x as DayViewBase).OnShowWorkTimeOnlyChanged((bool)oldValue, (bool)newValue));
			// Changing the snap mode has no direct handler; it only queues a full view update, so
			// the new mode is used on the next rebuild.
			SnapToCellsModeProperty = BindingUtils.Instance.CreateBindableProperty<DayViewBase, SnapToCellsMode>(
				o => o.SnapToCellsMode,
				SnapToCellsMode.Always, 
				BindingMode.OneWay,
				null,
				(x, oldValue, newValue) => (x as DayViewBase).QueueApplyChanges(SchedulerChangeActions.ActiveViewChanged));
			// Unlike most properties, the two visibility settings are pushed straight into the
			// current visual data and do not queue a rebuild.
			TimeIndicatorVisibilityProperty = BindingUtils.Instance.CreateBindableProperty<DayViewBase, TimeIndicatorVisibility>(
				o => o.TimeIndicatorVisibility,
				TimeIndicatorVisibility.TodayView,
				BindingMode.OneWay,
				null,
				(x, oldValue, newValue) => (x as DayViewBase).OnTimeIndicatorVisibilityChanged((TimeIndicatorVisibility)oldValue, (TimeIndicatorVisibility)newValue));
			TimeMarkerVisibilityProperty = BindingUtils.Instance.CreateBindableProperty<DayViewBase, TimeMarkerVisibility>(
				o => o.TimeMarkerVisibility,
				TimeMarkerVisibility.TodayView,
				BindingMode.OneWay,
				null,
				(x, oldValue, newValue) => (x as DayViewBase).OnTimeMarkerVisibilityChanged());
			// Every style property calls OnStyleChanged with the old and new style; the merged
			// style is built later by the matching GetActual…Style method.
			AllDayAppointmentStyleProperty = BindingUtils.Instance.CreateBindableProperty<DayViewBase, AppointmentStyle>(o => o.AllDayAppointmentStyle, null,
				BindingMode.OneWay, null,
				(x, oldValue, newValue) => (x as DayViewBase).OnStyleChanged(oldValue as AppointmentStyle, newValue as AppointmentStyle));
			AllDayAppointmentTemplateProperty = BindingUtils.Instance.CreateBindableProperty<DayViewBase, DataTemplate>(o => o.AllDayAppointmentTemplate, null);
			// Size changes (all-day appointment height 19, appointment minimum height 28, cell
			// minimum height 30) each queue an ActiveViewChanged update, because they change the
			// layout of the rows.
			AllDayAppointmentHeightProperty = BindingUtils.Instance.CreateBindableProperty<DayViewBase, double>(o => o.AllDayAppointmentHeight, 19.0,
				BindingMode.OneWay, null,
				(x, oldValue, newValue) => (x as DayViewBase).QueueApplyChanges(SchedulerChangeActions.ActiveViewChanged));
			AllDayCellStyleProperty = BindingUtils.Instance.CreateBindableProperty<DayViewBase, AllDayAreaCellStyle>(o => o.AllDayCellStyle, null,
				BindingMode.OneWay, null,
				(x, oldValue, newValue) => (x as DayViewBase).OnStyleChanged(oldValue as AllDayAreaCellStyle, newValue as AllDayAreaCellStyle));
			AllDayCellTemplateProperty = BindingUtils.Instance.CreateBindableProperty<DayViewBase, DataTemplate>(o => o.AllDayCellTemplate, null);
			AppointmentStyleProperty = BindingUtils.Instance.CreateBindableProperty<DayViewBase, AppointmentStyle>(o => o.AppointmentStyle, null,
				BindingMode.OneWay, null,
				(x, oldValue, newValue) => (x as DayViewBase).OnStyleChanged(oldValue as AppointmentStyle, newValue as AppointmentStyle));
			AppointmentTemplateProperty = BindingUtils.Instance.CreateBindableProperty<DayViewBase, DataTemplate>(o => o.AppointmentTemplate, null);
			AppointmentMinHeightProperty = BindingUtils.Instance.CreateBindableProperty<DayViewBase, double>(o => o.AppointmentMinHeight, 28.0,
				BindingMode.OneWay, null,
				(x, oldValue, newValue) => (x as DayViewBase).QueueApplyChanges(SchedulerChangeActions.ActiveViewChanged));
			CellStyleProperty = BindingUtils.Instance.CreateBindableProperty<DayViewBase, DayViewCellStyle>(o => o.CellStyle, null,
				 BindingMode.OneWay, null,
				(x, oldValue, newValue) => (x as DayViewBase).OnStyleChanged(oldValue as DayViewCellStyle, newValue as DayViewCellStyle));
			CellTemplateProperty = BindingUtils.Instance.CreateBindableProperty<DayViewBase, DataTemplate>(o => o.CellTemplate, null);
			CellMinHeightProperty = BindingUtils.Instance.CreateBindableProperty<DayViewBase, double>(o => o.CellMinHeight, 30.0,
				BindingMode.OneWay, null,
				(x, oldValue, newValue) => (x as DayViewBase).QueueApplyChanges(SchedulerChangeActions.ActiveViewChanged));
			HeaderItemStyleProperty = BindingUtils.Instance.CreateBindableProperty<DayViewBase, DayViewHeaderItemStyle>(o => o.HeaderItemStyle, null,
				BindingMode.OneWay, null,
				(x, oldValue, newValue) => (x as DayViewBase).OnStyleChanged(oldValue as DayViewHeaderItemStyle, newValue as DayViewHeaderItemStyle));
			HeaderItemTemplateProperty = BindingUtils.Instance.CreateBindableProperty<DayViewBase, DataTemplate>(o => o.HeaderItemTemplate, null);
			TimeRulerHeaderStyleProperty = BindingUtils.Instance.CreateBindableProperty<DayViewBase, TimeRulerHeaderStyle>(o => o.TimeRulerHeaderStyle, null,
				BindingMode.OneWay, null,
				(x, oldValue, newValue) => (x as DayViewBase).OnStyleChanged(oldValue as TimeRulerHeaderStyle, newValue as TimeRulerHeaderStyle));
			TimeRulerHeaderTemplateProperty = BindingUtils.Instance.CreateBindableProperty<DayViewBase, DataTemplate>(o => o.TimeRulerHeaderTemplate, null);
			TimeRulerCellStyleProperty = BindingUtils.Instance.CreateBindableProperty<DayViewBase, TimeRulerCellStyle>(o => o.TimeRulerCellStyle, null,
				BindingMode.OneWay, null,
				(x, oldValue, newValue) => (x as DayViewBase).OnStyleChanged(oldValue as TimeRulerCellStyle, newValue as TimeRulerCellStyle));
			TimeRulerCellTemplateProperty = BindingUtils.Instance.CreateBindableProperty<DayViewBase, DataTemplate>(o => o.TimeRulerCellTemplate, null);
			TimeRulerWidthProperty = BindingUtils.Instance.CreateBindableProperty<DayViewBase, double>(o => o.TimeRulerWidth, 60.0);
			TimeIndicatorStyleProperty = BindingUtils.Instance.CreateBindableProperty<DayViewBase, TimeIndicatorStyle>(o => o.TimeIndicatorStyle, null,
				BindingMode.OneWay, null,
				(x, oldValue, newValue) => (x as DayViewBase).OnStyleChanged(oldValue as TimeIndicatorStyle, newValue as TimeIndicatorStyle));
			// TimeScaleInterval (1 hour by default) and TimeScaleSlotCount (2 by default) together
			// give TimeScale, the length of one row: 1 hour / 2 = 30 minutes.
			TimeScaleIntervalProperty = BindingUtils.Instance.CreateBindableProperty<DayViewBase, TimeSpan>(o => o.TimeScaleInterval, TimeSpan.FromHours(1.0),
				BindingMode.OneWay, null,
				(x, oldValue, newValue) => (x as DayViewBase).OnTimeScaleIntervalChanged((TimeSpan)oldValue, (TimeSpan)newValue));
			// The coerce callback runs before the value is stored, so a slot count of 0 or below
			// is kept as 1 and TimeScale never divides by zero.
			TimeScaleSlotCountProperty = BindingUtils.Instance.CreateBindableProperty<DayViewBase, int>(o => o.TimeScaleSlotCount, 2, BindingMode.OneWay, null,
				(x, oldValue, newValue) => (x as DayViewBase).OnTimeScaleSlotCountChanged((int)oldValue, (int)newValue),
				(x, value) => (x as DayViewBase).CoerceTimeScaleSlotCount((int)value));
			// VisibleTime defaults to TimeSpanRange.Day; it is the window used when
			// ShowWorkTimeOnly is false.
			VisibleTimeProperty = BindingUtils.Instance.CreateBindableProperty<DayViewBase, TimeSpanRange>(o => o.VisibleTime, TimeSpanRange.Day,
				BindingMode.OneWay, null,
				(x, oldValue, newValue) => (x as DayViewBase).OnVisibleTimeChanged((TimeSpanRange)oldValue, (TimeSpanRange)newValue));
			// The 9-hour default matches the default work start. If TopRowTime was never set
			// explicitly, it is overwritten with WorkTime.Start on initialization, on a data
			// storage change and on a work time change.
			TopRowTimeProperty = BindingUtils.Instance.CreateBindableProperty<DayViewBase, TimeSpan>(o => o.TopRowTime,
				TimeSpan.FromHours(9), BindingMode.OneWay, null,
				(x, oldValue, newValue) => (x as DayViewBase).OnTopRowTimeChanged((TimeSpan)oldValue, (TimeSpan)newValue));
			// This row limit is stored as a double, not an int, and nothing in this class reacts
			// when it changes.
			MaxAllDayAppointmentRowCountProperty = BindingUtils.Instance.CreateBindableProperty<DayViewBase, double>(o => o.MaxAllDayAppointmentRowCount, 3.0);
			// ActualVisibleTime is registered read-only through a key. Its callback rebuilds the
			// visible intervals whenever the computed window changes.
			ActualVisibleTimePropertyKey = BindingUtils.Instance.CreateBindablePropertyReadOnly<DayViewBase, TimeSpanRange>(o => o.ActualVisibleTime,
				TimeSpanRange.Day,
				BindingMode.OneWay,
				null,
				(x, oldValue, newValue) => (x as DayViewBase).OnActualVisibleTimeChanged((TimeSpanRange)oldValue, (TimeSpanRange)newValue));
			ActualVisibleTimeProperty = ActualVisibleTimePropertyKey.BindableProperty;
		}
		/// <summary>
		/// Set while RecreateVisualData applies TopRowTime to new visual data, so
		/// OnTopRowTimeChanged skips its own SetTopRowTime call during that step.
		/// </summary>
		readonly Locker topRowTimeLocker = new Locker();
		/// <summary>
		/// Holds per-interval work time ranges collected from CustomWorkTime handlers; it is read
		/// only while IsCustomWorkTime is true.
		/// </summary>
		readonly CustomDayWorkTimesCache customWorkTimesCache = new CustomDayWorkTimesCache();
		/// <summary>
		/// Builds the default styles as soon as the view exists, so the GetActual…Style methods
		/// always have a base to clone.
		/// </summary>
		protected DayViewBase() {
			InitStyles();
		}
		public TimeSpanRange ActualVisibleTime {
			get { return (TimeSpanRange)GetValue(ActualVisibleTimeProperty); }
			// The setter is private and writes through the key, because ActualVisibleTime is
			// computed by CalculateActualVisibleTime and never set from outside.
			private set { SetValue(ActualVisibleTimePropertyKey, value); }
		}
		public AppointmentStyle AllDayAppointmentStyle {
			get { return (AppointmentStyle)GetValue(AllDayAppointmentStyleProperty); }
			set { SetValue(AllDayAppointmentStyleProperty, value); }
		}
		public DataTemplate AllDayAppointmentTemplate {
			get { return (DataTemplate)GetValue(AllDayAppointmentTemplateProperty); }
			set { SetValue(AllDayAppointmentTemplateProperty, value); }
		}
		public double AllDayAppointmentHeight {
			get { return (double)GetValue(AllDayAppointmentHeightProperty); }
			set { SetValue(AllDayAppointmentHeightProperty, value); }
		}
		public AllDayAreaCellStyle AllDayCellStyle {
			get { return (AllDayAreaCellStyle)GetValue(AllDayCellStyleProperty); }
			set { SetValue(AllDayCellStyleProperty, value); }
		}
		public DataTemplate AllDayCellTemplate {
			get { return (DataTemplate)GetValue(AllDayCellTemplateProperty); }
			set { SetValue(AllDayCellTemplateProperty, value); }
		}
		public AppointmentStyle AppointmentStyle {
			get { return (AppointmentStyle)GetValue(AppointmentStyleProperty); }
			set { SetValue(AppointmentStyleProperty, value); }
		}
		public DataTemplate AppointmentTemplate {
			get { return (DataTemplate)GetValue(AppointmentTemplateProperty); }
			set { SetValue(AppointmentTemplateProperty, value); }
		}
		public double AppointmentMinHeight {
			get { return (double)GetValue(AppointmentMinHeightProperty); }
			set { SetValue(AppointmentMinHeightProperty, value); }
		}
		public DayViewCellStyle CellStyle {
			get { return (DayViewCellStyle)GetValue(CellStyleProperty); }
			set { SetValue(CellStyleProperty, value); }
		}
		public DataTemplate CellTemplate {
			get { return (DataTemplate)GetValue(CellTemplateProperty); }
			set { SetValue(CellTemplateProperty, value); }
		}
		public double CellMinHeight {
			get { return (double)GetValue(CellMinHeightProperty); }
			set { SetValue(CellMinHeightProperty, value); }
		}
		public DayViewHeaderItemStyle HeaderItemStyle {
			get { return (DayViewHeaderItemStyle)GetValue(HeaderItemStyleProperty); }
			set { SetValue(HeaderItemStyleProperty, value); }
		}
		public DataTemplate HeaderItemTemplate {
			get { return (DataTemplate)GetValue(HeaderItemTemplateProperty); }
			set { SetValue(HeaderItemTemplateProperty, value); }
		}
		public double TimeRulerWidth {
			get { return (double)GetValue(TimeRulerWidthProperty); }
			set { SetValue(TimeRulerWidthProperty, value); }
		}
		public TimeRulerHeaderStyle TimeRulerHeaderStyle {
			get { return (TimeRulerHeaderStyle)GetValue(TimeRulerHeaderStyleProperty); }
			set { SetValue(TimeRulerHeaderStyleProperty, value); }
		}
		public DataTemplate TimeRulerHeaderTemplate {
			get { return (DataTemplate)GetValue(TimeRulerHeaderTemplateProperty); }
			set { SetValue(TimeRulerHeaderTemplateProperty, value); }
		}
		public TimeRulerCellStyle TimeRulerCellStyle {
			get { return (TimeRulerCellStyle)GetValue(TimeRulerCellStyleProperty); }
			set { SetValue(TimeRulerCellStyleProperty, value); }
		}
		public DataTemplate TimeRulerCellTemplate {
			get { return (DataTemplate)GetValue(TimeRulerCellTemplateProperty); }
			set { SetValue(TimeRulerCellTemplateProperty, value); }
		}
		public TimeIndicatorStyle TimeIndicatorStyle {
			get { return (TimeIndicatorStyle)GetValue(TimeIndicatorStyleProperty); }
			set { SetValue(TimeIndicatorStyleProperty, value); }
		}
		public TimeSpan TimeScaleInterval {
			get { return (TimeSpan)GetValue(TimeScaleIntervalProperty); }
			set { SetValue(TimeScaleIntervalProperty, value); }
		}
		public int TimeScaleSlotCount {
			get { return (int)GetValue(TimeScaleSlotCountProperty); }
			set { SetValue(TimeScaleSlotCountProperty, value); }
		}
		public TimeSpanRange VisibleTime {
			get { return (TimeSpanRange)GetValue(VisibleTimeProperty); }
			set { SetValue(VisibleTimeProperty, value); }
		}
		public TimeSpan TopRowTime {
			get { return (TimeSpan)GetValue(TopRowTimeProperty); }
			set { SetValue(TopRowTimeProperty, value); }
		}
		public double MaxAllDayAppointmentRowCount {
			get { return (double)GetValue(MaxAllDayAppointmentRowCountProperty); }
			set { SetValue(MaxAllDayAppointmentRowCountProperty, value); }
		}
		public TimeSpanRange WorkTime {
			get { return (TimeSpanRange)GetValue(WorkTimeProperty); }
			set { SetValue(WorkTimeProperty, value); }
		}
		public bool ShowWorkTimeOnly {
			get { return (bool)GetValue(ShowWorkTimeOnlyProperty); }
			set { SetValue(ShowWorkTimeOnlyProperty, value); }
		}
		public SnapToCellsMode SnapToCellsMode {
			get { return (SnapToCellsMode)GetValue(SnapToCellsModeProperty); }
			set { SetValue(SnapToCellsModeProperty, value); }
		}
		internal bool ShowTimeRuler {
			get { return (bool)GetValue(ShowTimeRulerProperty); }
			set { SetValue(ShowTimeRulerProperty, value); }
		}
		internal bool ShowAllDayArea {
			get { return (bool)GetValue(ShowAllDayAreaProperty); }
			set { SetValue(ShowAllDayAreaProperty, value); }
		}
		internal bool ShowTimeIndicatorOverAppointment {
			get { return (bool)GetValue(ShowTimeIndicatorOverAppointmentProperty); }
			set { SetValue(ShowTimeIndicatorOverAppointmentProperty, value); }
		}
		internal TimeIndicatorVisibility TimeIndicatorVisibility {
			get { return (TimeIndicatorVisibility)GetValue(TimeIndicatorVisibilityProperty); }
			set { SetValue(TimeIndicatorVisibilityProperty, value); }
		}
		internal TimeMarkerVisibility TimeMarkerVisibility {
			get { return (TimeMarkerVisibility)GetValue(TimeMarkerVisibilityProperty); }
			set { SetValue(TimeMarkerVisibilityProperty, value); }
		}
		/// <summary>
		/// Returns false, so ActualWorkTime resolves to WorkTime, TryGetWorkTimes gives one range
		/// per interval, and the custom work time cache is never filled.
		/// </summary>
		internal bool IsCustomWorkTime { 
			get { return false; }
		}
		/// <summary>
		/// Splits one scale interval into equal rows in ticks. For example, a 15-minute interval
		/// with 3 slots gives rows of 5 minutes each; integer tick division drops any remainder.
		/// </summary>
		internal TimeSpan TimeScale { get { return TimeSpan.FromTicks(TimeScaleInterval.Ticks / TimeScaleSlotCount); } }
		/// <summary>
		/// Day views show date headers exactly when the base ShowDayHeaders does; derived views can
		/// override this.
		/// </summary>
		protected internal virtual bool ShouldShowDateHeaders { get { return ShowDayHeaders; } }
		/// <summary>
		/// Read from the current visual data, which works out which time is shown in the last
		/// visible row.
		/// </summary>
		internal TimeSpan BottomRowTime { get { return ((DayViewVisualData)VisualData).CalcBottomRowTime(); } }
		/// <summary>
		/// The work time that governs the visible window when ShowWorkTimeOnly is on: the cache's
		/// total range for custom work times, otherwise WorkTime.
		/// </summary>
		internal TimeSpanRange ActualWorkTime { get { return IsCustomWorkTime ? customWorkTimesCache.TotalRange : WorkTime; } }
		internal event EventHandler<TimeToPositionEventArgs> TopRowTimeChanged;
		internal event EventHandler<TimeToPositionEventArgs> CurrentTimePositionChanged;
		internal event EventHandler WorkTimeChanged;
		internal event CustomWorkTimeEventHandler CustomWorkTime;
		/// <summary>
		/// Themed defaults owned by this view. They are created in InitStylesCore, detached and
		/// cleared in ReleaseStylesCore, and serve as the base for the matching user styles.
		/// </summary>
		AppointmentStyle DefaultAllDayAppointmentStyle { get; set; }
		AppointmentStyle DefaultAppointmentStyle { get; set; }
		AllDayAreaCellStyle DefaultAllDayCellStyle { get; set; }
		DayViewCellStyle DefaultCellStyle { get; set; }
		DayViewHeaderItemStyle DefaultHeaderItemStyle { get; set; }
		TimeRulerHeaderStyle DefaultTimeRulerHeaderStyle { get; set; }
		TimeRulerCellStyle DefaultTimeRulerCellStyle { get; set; }
		TimeIndicatorStyle DefaultTimeIndicatorStyle { get; set; }
		/// <summary>
		/// Builds the effective style as a clone of the themed default with the user's style
		/// applied on top. If no user style is set, the plain clone is returned. Callers get their
		/// own object, so the defaults are never changed.
		/// </summary>
		internal AppointmentStyle GetActualAllDayAppointmentStyle() {
			var actualStyle = DefaultAllDayAppointmentStyle.Clone() as AppointmentStyle;
			if (actualStyle == null || AllDayAppointmentStyle == null)
				return actualStyle;
			actualStyle.ApplyProperties(AllDayAppointmentStyle);
			return actualStyle;
		}
		/// <summary>
		/// Same merge as above, for regular (not all-day) appointments.
		/// </summary>
		internal AppointmentStyle GetActualAppointmentStyle() {
			var actualStyle = DefaultAppointmentStyle.Clone() as AppointmentStyle;
			if (actualStyle == null || AppointmentStyle == null)
				return actualStyle;
			actualStyle.ApplyProperties(AppointmentStyle);
			return actualStyle;
		}
		/// <summary>
		/// Same merge, for cells of the all-day area.
		/// </summary>
		internal AllDayAreaCellStyle GetActualAllDayCellStyle() {
			var actualStyle = DefaultAllDayCellStyle.Clone() as AllDayAreaCellStyle;
			if (actualStyle == null || AllDayCellStyle == null)
				return actualStyle;
			actualStyle.ApplyProperties(AllDayCellStyle);
			return actualStyle;
		}
		/// <summary>
		/// Same merge, for time-slot cells.
		/// </summary>
		internal DayViewCellStyle GetActualCellStyle() {
			var actualStyle = DefaultCellStyle.Clone() as DayViewCellStyle;
			if (actualStyle == null || CellStyle == null)
				return actualStyle;
			actualStyle.ApplyProperties(CellStyle);
			return actualStyle;
		}
		/// <summary>
		/// Same merge, for day header items.
		/// </summary>
		internal DayViewHeaderItemStyle GetActualHeaderItemStyle() {
			var actualStyle = DefaultHeaderItemStyle.Clone() as DayViewHeaderItemStyle;
			if (actualStyle == null || HeaderItemStyle == null)
				return actualStyle;
			actualStyle.ApplyProperties(HeaderItemStyle);
			return actualStyle;
		}
		/// <summary>
		/// Same merge, for the time ruler header.
		/// </summary>
		internal TimeRulerHeaderStyle GetActualTimeRulerHeaderStyle() {
			var actualStyle = DefaultTimeRulerHeaderStyle.Clone() as TimeRulerHeaderStyle;
			if (actualStyle == null || TimeRulerHeaderStyle == null)
				return actualStyle;
			actualStyle.ApplyProperties(TimeRulerHeaderStyle);
			return actualStyle;
		}
		/// <summary>
		/// Same merge, for time ruler cells.
		/// </summary>
		internal TimeRulerCellStyle GetActualTimeRulerCellStyle() {
			var actualStyle = DefaultTimeRulerCellStyle.Clone() as TimeRulerCellStyle;
			if (actualStyle == null || TimeRulerCellStyle == null)
				return actualStyle;
			actualStyle.ApplyProperties(TimeRulerCellStyle);
			return actualStyle;
		}
		/// <summary>
		/// Same merge, for the current-time indicator.
		/// </summary>
		internal TimeIndicatorStyle GetActualTimeIndicatorStyle() {
			var actualStyle = DefaultTimeIndicatorStyle.Clone() as TimeIndicatorStyle;
			if (actualStyle == null || TimeIndicatorStyle == null)
				return actualStyle;
			actualStyle.ApplyProperties(TimeIndicatorStyle);
			return actualStyle;
		}
		/// <summary>
		/// Builds and fills a whole new DayViewVisualData before publishing it, so readers of
		/// VisualData never see a half-built instance. The top row is positioned only after the
		/// assignment.
		/// </summary>
		internal override void RecreateVisualData(UpdateDescriptor updateDescriptor) {
			DayViewVisualData newVisualData = CreateVisualData();
			newVisualData.CreateCellContainers(updateDescriptor);
			newVisualData.InvalidateCells();
			// Must happen before SetTopRowTime, because OnTopRowTimeChanged and BottomRowTime work
			// through the VisualData property.
			VisualData = newVisualData;
			// Runs under the lock, so a TopRowTime change raised by this positioning does not call
			// SetTopRowTime again.
			topRowTimeLocker.DoLockedAction(() => newVisualData.SetTopRowTime());
		}
		DayViewVisualData CreateVisualData() {
			return new DayViewVisualData(this);
		}
		/// <summary>
		/// Reports the top visible position as a cell index, which may be fractional when a row is
		/// only partly scrolled.
		/// </summary>
		internal void RaiseTopRowTimeChanged(double cellIndex) {
			if (TopRowTimeChanged != null)
				TopRowTimeChanged(this, new TimeToPositionEventArgs(cellIndex));
		}
		/// <summary>
		/// Gives the work ranges for an interval. Without custom work time this is a single range
		/// taken from the interval's start day, which is TimeSpanRange.Empty on non-work days.
		/// </summary>
		internal IEnumerable<TimeSpanRange> TryGetWorkTimes(DateTimeRange interval) {
			return IsCustomWorkTime ? customWorkTimesCache.FindRanges(interval) : new List<TimeSpanRange>() { GetActualWorkTime(interval.Start) };
		}
		/// <summary>
		/// Starts a repeating 30-second refresh of the current-time position; the callback is
		/// UpdateCurrentTimePosition, which returns true each time.
		/// </summary>
		internal void StartCurrentTimeTimer() {
			updateCurrentTimePositionRef = UpdateCurrentTimePosition;
			new TimerWrapper(TimeSpan.FromSeconds(30), updateCurrentTimePositionRef).Start();
		}
		/// <summary>
		/// Work time for the day of baseDate: TimeSpanRange.Empty when IsWorkDay rejects the date,
		/// otherwise WorkTime without change.
		/// </summary>
		internal TimeSpanRange GetActualWorkTime(DateTime baseDate) {
			if (!IsWorkDay(baseDate))
				return TimeSpanRange.Empty;
			return WorkTime;
		}
		/// <summary>
		/// A null cache or null interval list returns at once and leaves the cache as it was.
		/// Otherwise the cache is cleared first, so ranges from earlier intervals do not remain.
		/// </summary>
		internal void CalculateWorkTimes(CustomWorkTimesCacheBase cache, IList<DateTimeRange> intervals) {
			if (cache == null || intervals == null) return;
			cache.Clear();
			CacheRangesFromIntervals(cache, intervals);
		}
		/// <summary>
		/// Undoes InitStylesCore: each default style loses its parent and is dropped, then the user
		/// styles are detached too.
		/// </summary>
		protected override void ReleaseStylesCore() {
			DefaultAllDayAppointmentStyle.Parent = null;
			DefaultAllDayAppointmentStyle = null;
			DefaultAppointmentStyle.Parent = null;
			DefaultAppointmentStyle = null;
			DefaultAllDayCellStyle.Parent = null;
			DefaultAllDayCellStyle = null;
			DefaultCellStyle.Parent = null;
			DefaultCellStyle = null;
			DefaultHeaderItemStyle.Parent = null;
			DefaultHeaderItemStyle = null;
			DefaultTimeRulerCellStyle.Parent = null;
			DefaultTimeRulerCellStyle = null;
			DefaultTimeRulerHeaderStyle.Parent = null;
			DefaultTimeRulerHeaderStyle = null;
			DefaultTimeIndicatorStyle.Parent = null;
			DefaultTimeIndicatorStyle = null;
			// User styles are detached only after the defaults; after this call the
			// GetActual…Style methods have no default to clone until styles are initialized again.
			UpdateParentForStyles(null);
		}
		/// <summary>
		/// Creates each default style with this view as its parent and applies the current theme to
		/// it, then attaches the user-assigned styles to this view as well.
		/// </summary>
		protected override void InitStylesCore() {
			DefaultAllDayAppointmentStyle = new AppointmentStyle { Parent = this };
			ThemeManager.Initialize(DefaultAllDayAppointmentStyle);
			DefaultAppointmentStyle = new AppointmentStyle { Parent = this };
			ThemeManager.Initialize(DefaultAppointmentStyle);
			DefaultAllDayCellStyle = new AllDayAreaCellStyle { Parent = this };
			ThemeManager.Initialize(DefaultAllDayCellStyle);
			DefaultCellStyle = new DayViewCellStyle { Parent = this };
			ThemeManager.Initialize(DefaultCellStyle);
			DefaultHeaderItemStyle = new DayViewHeaderItemStyle { Parent = this };
			ThemeManager.Initialize(DefaultHeaderItemStyle);
			DefaultTimeRulerCellStyle = new TimeRulerCellStyle { Parent = this };
			ThemeManager.Initialize(DefaultTimeRulerCellStyle);
			DefaultTimeRulerHeaderStyle = new TimeRulerHeaderStyle { Parent = this };
			ThemeManager.Initialize(DefaultTimeRulerHeaderStyle);
			DefaultTimeIndicatorStyle = new TimeIndicatorStyle { Parent = this };
			ThemeManager.Initialize(DefaultTimeIndicatorStyle);
			UpdateParentForStyles(this);
		}
		/// <summary>
		/// After the base works out the visible days, each day is narrowed to the active
		/// time-of-day window to give ActualVisibleIntervals.
		/// </summary>
		protected internal override void UpdateVisibleIntervals() {
			base.UpdateVisibleIntervals();
			ActualVisibleIntervals = CalcActualVisibleIntervals(VisibleIntervals);
		}
		/// <summary>
		/// Seeds TopRowTime from the work start before base initialization runs, so the first
		/// layout opens at the start of the working day unless the caller chose a top row time.
		/// </summary>
		protected internal override void OnInitialized() {
			if (!IsSet(TopRowTimeProperty))
				SetValue(TopRowTimeProperty, WorkTime.Start);
			base.OnInitialized();
		}
		/// <summary>
		/// Refreshes the current-time position before the base applies the queued changes, so the
		/// rebuilt view shows the present time at once.
		/// </summary>
		protected internal override void RaiseApplyChanges(UpdateDescriptor updateDescriptor) {
			UpdateCurrentTimePosition();
			base.RaiseApplyChanges(updateDescriptor);
		}
		/// <summary>
		/// Uses the work time window when ShowWorkTimeOnly is on, otherwise VisibleTime, and
		/// applies it to each source day.
		/// </summary>
		protected DateTimeRangeCollection CalcActualVisibleIntervals(IList<DateTimeRange> sourceVisibleIntervals) {
			return CreateActualIntervals(ShowWorkTimeOnly ? ActualWorkTime : VisibleTime, sourceVisibleIntervals);
		}
		/// <summary>
		/// Refreshes the custom work time cache for the new intervals first, because ActualWorkTime
		/// (and so the computed window) may read that cache.
		/// </summary>
		protected override void UpdateInnerVisibleWorkTime(DateTimeRangeCollection visibleIntervals) {
			UpdateInnerVisibleWorkTimeCore(visibleIntervals);
			SetActualVisibleTime(CalculateActualVisibleTime());
		}
		protected void SetActualVisibleTime(TimeSpanRange value) {
			ActualVisibleTime = value;
		}
		/// <summary>
		/// A new data storage resets the top row to the work start, unless TopRowTime was set
		/// explicitly.
		/// </summary>
		protected override void OnDataStorageChangedCore(SchedulerDataStorage oldValue, SchedulerDataStorage newValue) {
			base.OnDataStorageChangedCore(oldValue, newValue);
			if (!IsSet(TopRowTimeProperty))
				SetValue(TopRowTimeProperty, WorkTime.Start);
		}
		/// <summary>
		/// Inner visible intervals start empty for day views.
		/// </summary>
		protected override DateTimeRangeCollection CreateInnerVisibleIntervals() {
			return new DateTimeRangeCollection();
		}
		protected internal virtual void RaiseWorkTimeChanged() {
			if (WorkTimeChanged != null)
				WorkTimeChanged(this, new EventArgs());
		}
		protected internal virtual void RaiseCustomWorkTime(CustomWorkTimeEventArgs e) {
			if (CustomWorkTime != null)
				CustomWorkTime(this, e);
		}
		/// <summary>
		/// The same choice as in CalcActualVisibleIntervals: the work time when ShowWorkTimeOnly is
		/// on, otherwise VisibleTime.
		/// </summary>
		TimeSpanRange CalculateActualVisibleTime() {
			return ShowWorkTimeOnly ? ActualWorkTime : VisibleTime;
		}
		/// <summary>
		/// Adds the window's start and end offsets to each interval's start. For a day starting at
		/// midnight and a window of 8:00 to 20:00, the result runs from midnight+8h to
		/// midnight+20h. Only interval.Start is used, so the interval's own end plays no part.
		/// </summary>
		protected DateTimeRangeCollection CreateActualIntervals(TimeSpanRange visibleTime, IList<DateTimeRange> visibleIntervals) {
			DateTimeRangeCollection intervals = new DateTimeRangeCollection();
			foreach(DateTimeRange interval in visibleIntervals) {
				DateTime startTime = interval.Start + visibleTime.Start;
				// Caps the end offset at the distance to DateTime.MaxValue, so adding it cannot
				// overflow. On the last representable day, an end offset of 24h is cut to the time
				// left, and endTime becomes DateTime.MaxValue.
				TimeSpan timeToMaxDate = DateTime.MaxValue - interval.Start;
				TimeSpan correctEndTime = timeToMaxDate < visibleTime.End ? timeToMaxDate : visibleTime.End;
				DateTime endTime = interval.Start + correctEndTime;
				intervals.Add(new DateTimeRange(startTime, endTime));
			}
			return intervals;
		}
		/// <summary>
		/// Only rebuilds the cache when custom work time is in effect; otherwise nothing here needs
		/// the visible intervals.
		/// </summary>
		void UpdateInnerVisibleWorkTimeCore(DateTimeRangeCollection visibleIntervals) {
			if (IsCustomWorkTime)
				CalculateWorkTimes(customWorkTimesCache, visibleIntervals);
		}
		/// <summary>
		/// Writing ActualVisibleTime triggers OnActualVisibleTimeChanged when the stored value
		/// actually changes, which then rebuilds the intervals.
		/// </summary>
		void OnVisibleTimeChanged(TimeSpanRange oldValue, TimeSpanRange newValue) {
			SetActualVisibleTime(CalculateActualVisibleTime());
		}
		void RaiseCurrentTimePositionChanged(double currentTimePosition) {
			if (CurrentTimePositionChanged != null)
				CurrentTimePositionChanged(this, new TimeToPositionEventArgs(currentTimePosition));
		}
		/// <summary>
		/// The order matters. The cache is refreshed before the window is recomputed, listeners
		/// hear of the change after that, TopRowTime follows the new start only if it was never set
		/// explicitly, and a full update is queued last.
		/// </summary>
		void OnWorkTimeChanged(TimeSpanRange oldValue, TimeSpanRange newValue) {
			UpdateInnerVisibleWorkTimeCore(ActualVisibleIntervals);
			SetActualVisibleTime(CalculateActualVisibleTime());
			RaiseWorkTimeChanged();
			if (!IsSet(TopRowTimeProperty))
				SetValue(TopRowTimeProperty, newValue.Start);
			QueueApplyChanges(SchedulerChangeActions.ActiveViewChanged);
		}
		/// <summary>
		/// Asks CustomWorkTime handlers for each interval in turn. The event args are seeded with
		/// that day's default work time, so a handler that changes nothing keeps the default.
		/// </summary>
		void CacheRangesFromIntervals(CustomWorkTimesCacheBase cache, IList<DateTimeRange> intervals) {
			int intervalsCount = intervals.Count;
			for(int i = 0; i < intervalsCount; i++) {
				DateTimeRange interval = intervals[i];
				CustomWorkTimeEventArgs args = new CustomWorkTimeEventArgs(interval);
				TimeSpanRange currentWorkTime = GetActualWorkTime(interval.Start);
				args.WorkTime = currentWorkTime;
				RaiseCustomWorkTime(args);
				cache.AddRanges(interval, CreateWorkTimes(args, currentWorkTime));
			}
		}
		/// <summary>
		/// Picks the result in order of priority: a non-empty WorkTimes list from the handler, then
		/// a valid single WorkTime, then the default computed before the event was raised.
		/// </summary>
		IEnumerable<TimeSpanRange> CreateWorkTimes(CustomWorkTimeEventArgs args, TimeSpanRange defaultWorkTime) {
			IEnumerable<TimeSpanRange> workTimes = args.WorkTimes;
			if (workTimes != null && workTimes.Count() > 0)
				return workTimes;
			TimeSpanRange actualWorkTime = args.WorkTime;
			if (actualWorkTime.IsValid)
				return new List<TimeSpanRange>() { actualWorkTime };
			return new List<TimeSpanRange>() { defaultWorkTime };
		}
		/// <summary>
		/// Recomputes the current-time position in the visual data and raises
		/// CurrentTimePositionChanged with it. It is called by the timer and before each applied
		/// change.
		/// </summary>
		bool UpdateCurrentTimePosition() {
			DayViewVisualData visualData = ((DayViewVisualData)VisualData);
			visualData.UpdateCurrentTime();
			RaiseCurrentTimePositionChanged(visualData.CurrentTimePosition);
			return true;
		}
		/// <summary>
		/// Before the first visual data exists there is nothing to scroll; the new value is applied
		/// when RecreateVisualData calls SetTopRowTime.
		/// </summary>
		void OnTopRowTimeChanged(TimeSpan oldValue, TimeSpan newValue) {
			if (VisualData == null)
				return;
			// Skipped while RecreateVisualData holds the lock, so positioning new visual data does
			// not call SetTopRowTime a second time.
			topRowTimeLocker.DoLockedActionIfNotLocked(() => ((DayViewVisualData)VisualData).SetTopRowTime());
		}
		void OnShowWorkTimeOnlyChanged(bool oldValue, bool newValue) {
			SetActualVisibleTime(CalculateActualVisibleTime());
		}
		/// <summary>
		/// The only place where a new time window reaches the layout: the visible intervals are
		/// rebuilt at once, and drawing is left to the queued update.
		/// </summary>
		void OnActualVisibleTimeChanged(TimeSpanRange oldValue, TimeSpanRange newValue) {
			UpdateVisibleIntervals();
			QueueApplyChanges(SchedulerChangeActions.ActiveViewChanged);
		}
		void OnShowAllDayAreaChanged(bool oldValue, bool newValue) {
			QueueApplyChanges(SchedulerChangeActions.ActiveViewChanged);
		}
		void OnShowTimeRulerChanged(bool oldValue, bool newValue) {
			QueueApplyChanges(SchedulerChangeActions.ActiveViewChanged);
		}
		void OnTimeScaleIntervalChanged(TimeSpan oldValue, TimeSpan newValue) {
			QueueApplyChanges(SchedulerChangeActions.ActiveViewChanged);
		}
		void OnTimeScaleSlotCountChanged(int oldValue, int newValue) {
			QueueApplyChanges(SchedulerChangeActions.ActiveViewChanged);
		}
		/// <summary>
		/// Keeps the slot count at 1 or more; for example, 0 or -3 becomes 1.
		/// </summary>
		int CoerceTimeScaleSlotCount(int value) {
			return value >= 1 ? value : 1;
		}
		void OnTimeIndicatorVisibilityChanged(TimeIndicatorVisibility oldValue, TimeIndicatorVisibility newValue) {
			if(VisualData != null)
				((DayViewVisualData)VisualData).UpdateTimeIndicators();
		}
		void OnTimeMarkerVisibilityChanged() {
			if(VisualData != null)
				((DayViewVisualData)VisualData).RecalcTimeMarkerVisibility();
		}
		/// <summary>
		/// Sets or clears the parent of each style the user has assigned; unset style properties
		/// are skipped.
		/// </summary>
		void UpdateParentForStyles(View parent) {
			if(AppointmentStyle != null)
				AppointmentStyle.Parent = parent;
			if(AllDayAppointmentStyle != null)
				AllDayAppointmentStyle.Parent = parent;
			if(CellStyle != null)
				CellStyle.Parent = parent;
			if(AllDayCellStyle != null)
				AllDayCellStyle.Parent = parent;
			if(HeaderItemStyle != null)
				HeaderItemStyle.Parent = parent;
			if(TimeRulerCellStyle != null)
				TimeRulerCellStyle.Parent = parent;
			if(TimeRulerHeaderStyle != null)
				TimeRulerHeaderStyle.Parent = parent;
			if(TimeIndicatorStyle != null)
				TimeIndicatorStyle.Parent = parent;
		}
	}
}
