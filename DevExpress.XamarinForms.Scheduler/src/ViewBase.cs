/*
 * Base for scheduler views. It keeps bindable Start, FirstDayOfWeek, WorkDays, DataStorage and
 * day-header settings, turns their changes into recalculated visible intervals plus queued change
 * actions, and applies those actions to its visual data in a fixed order. Derived views supply
 * interval calculation, navigation, style setup and visual-data creation through abstract members.
 * Appointments for layout come from a cache that calls GetAppointments against the data storage
 * and is refreshed from the visible intervals. The view also registers with its data storage,
 * follows theme and style changes, raises gesture and idle events, and gives non-visual child
 * objects its binding context and parent.
 */
namespace DevExpress.XamarinForms.Scheduler {
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using DevExpress.XamarinForms.Core.Internal;
    using DevExpress.XamarinForms.Core.Themes;
    using DevExpress.XamarinForms.Scheduler.Internal;
    using DevExpress.XamarinForms.Scheduler.Themes;
    using Xamarin.Forms;

    public abstract class ViewBase : View, IBindingContextParent, IThemeChangingHandler {
        /// <summary>
        /// DataStorage, Start, FirstDayOfWeek and WorkDays bind two-way by default. Each change
        /// reaches the instance handlers near the end of the class through a static callback.
        /// </summary>
        public static readonly BindableProperty DataStorageProperty = BindingUtils.Instance.CreateBindableProperty<ViewBase, SchedulerDataStorage>(x => x.DataStorage, null, BindingMode.TwoWay, null, OnDataStoragePropertyChanged, null, null, null);
        /// <summary>
        /// DateTime.Today is read once, when the static fields initialize, so every view created
        /// later still defaults to that same day.
        /// </summary>
        public static readonly BindableProperty StartProperty = BindingUtils.Instance.CreateBindableProperty<ViewBase, DateTime>(x => x.Start, DateTime.Today, BindingMode.TwoWay, null, OnStartPropertyChanged, null, null, null);
        public static readonly BindableProperty FirstDayOfWeekProperty = BindingUtils.Instance.CreateBindableProperty<ViewBase, DayOfWeek>(x => x.FirstDayOfWeek, DayOfWeek.Sunday, BindingMode.TwoWay, null, OnFirstDayOfWeekPropertyChanged, null, null, null);
        public static readonly BindableProperty WorkDaysProperty = BindingUtils.Instance.CreateBindableProperty<ViewBase, WeekDays>(x => x.WorkDays, WeekDays.WorkDays, BindingMode.TwoWay, null, OnWorkDaysPropertyChanged, null, null, null);
        static readonly BindableProperty ShowDayHeadersProperty = BindingUtils.Instance.CreateBindableProperty<ViewBase, bool>(x => x.ShowDayHeaders, true, BindingMode.TwoWay, null, OnShowDayHeadersPropertyChanged, null, null, null);
        /// <summary>
        /// Appointment cache used for layout. It fills itself through GetAppointments and is scoped
        /// to layoutAppointmentsIntervals.
        /// </summary>
        readonly AppointmentsCache layoutAppointmentsCache;
        /// <summary>
        /// Copy of the visible intervals made in UpdateAppointmentsLayout. AllLayoutAppointments
        /// queries the cache over this list, so the list stays empty until the first layout update.
        /// </summary>
        readonly List<DateTimeRange> layoutAppointmentsIntervals;
        bool areStylesInitialized;
        /// <summary>
        /// Bindable children reported through ChildChanged. They receive this view's binding
        /// context and, if they are non-visual elements, this view as their parent.
        /// </summary>
        readonly IList<BindableObject> childElements = new List<BindableObject>();
        protected ViewBase() {
            // The lambda defers the virtual GetAppointments call until the cache actually asks for
            // data.
            this.layoutAppointmentsCache = new AppointmentsCache(x => GetAppointments(x));
            this.layoutAppointmentsIntervals = new List<DateTimeRange>();

            this.ActionQueue = new ActionQueue(this);
            // Loads the theme and subscribes this view to theme changes, which are routed to
            // UpdateStyles.
            ThemeLoader.Instance.LoadTheme();
            ThemeManager.AddThemeChangedHandler(this);
        }

        public DateTime Start {
            get { return (DateTime)GetValue(StartProperty); }
            set { SetValue(StartProperty, value); }
        }
        public DayOfWeek FirstDayOfWeek {
            get { return (DayOfWeek)GetValue(FirstDayOfWeekProperty); }
            set { SetValue(FirstDayOfWeekProperty, value); }
        }
        public WeekDays WorkDays {
            get { return (WeekDays)GetValue(WorkDaysProperty); }
            set { SetValue(WorkDaysProperty, value); }
        }
        public SchedulerDataStorage DataStorage {
            get { return (SchedulerDataStorage)GetValue(DataStorageProperty); }
            set { SetValue(DataStorageProperty, value); }
        }

        public event SchedulerGestureEventHandler Tap;
        public event SchedulerGestureEventHandler DoubleTap;
        public event SchedulerGestureEventHandler LongPress;

        public ReadOnlyObservableCollection<DateTimeRange> VisibleIntervals { get; internal set; }
        protected internal ViewVisualData VisualData { get; set; }
        internal bool ShowDayHeaders {
            get { return (bool)GetValue(ShowDayHeadersProperty); }
            set { SetValue(ShowDayHeadersProperty, value); }
        }
        internal TimeZoneInfo TimeZone {
            // Null when no DataStorage is assigned.
            get { return DataStorage == null ? null : DataStorage.ActualTimeZone; }
        }
        internal IEnumerable<AppointmentItem> AllLayoutAppointments {
            get {
                // Returns null, not an empty sequence, when no DataStorage is assigned.
                if (DataStorage == null)
                    return null;
                return layoutAppointmentsCache.GetAppointments(layoutAppointmentsIntervals);
            }
        }
        internal virtual DateTimeRangeCollection ActualVisibleIntervals { get; set; }
        internal event EventHandler<UpdateDescriptorEventArgs> ApplyChanges;
        internal event EventHandler RequestNativeIdle;
        internal event EventHandler Idle;
        internal bool HasLimitInterval {
            get { return false; }
        }
        internal ActionQueue ActionQueue { get; }
        internal string ThemeName {
            get { return ThemeManager.ThemeName; }
        }

        protected internal virtual void OnInitialized() {
            // Intervals are computed before the storage is initialized. Then the queued
            // ActiveViewChanged actions are forced to run immediately instead of being left in the
            // queue.
            UpdateVisibleIntervals();
            if (DataStorage != null)
                DataStorage.OnInitialized();
            ActionQueue.EnqueueChangeActions(SchedulerChangeActions.ActiveViewChanged);
            ActionQueue.ForceRunAllQueuedActions();
        }
        protected internal virtual void UpdateVisibleIntervals() {
            // The derived view computes the intervals from Start, and the same collection backs
            // both VisibleIntervals and ActualVisibleIntervals. UpdateInnerVisibleWorkTime runs
            // while ActualVisibleIntervals still holds the old value, so an override must use its
            // parameter instead.
            DateTimeRangeCollection visibleIntervals = CalculateVisibleIntervals(Start);
            VisibleIntervals = new ReadOnlyObservableCollection<DateTimeRange>(visibleIntervals);
            UpdateInnerVisibleWorkTime(visibleIntervals);
            this.ActualVisibleIntervals = visibleIntervals;
        }
        internal virtual void ApplyChangesCore(SchedulerChangeActions actions) {
            // The steps run in this order: rebuild the visual data, create cells, lay out
            // appointments, update the more buttons, then raise ApplyChanges. The descriptor
            // records whether RecreateVisualData was requested.
            UpdateDescriptor updateDescriptor = new UpdateDescriptor(actions.Contains(SchedulerChangeActions.RecreateVisualData));
            if (actions.Contains(SchedulerChangeActions.RecreateVisualData))
                RecreateVisualData(updateDescriptor);
            if (actions.Contains(SchedulerChangeActions.RaiseVisibleIntervalsChanged))
                VisualData.CreateCells(updateDescriptor);
            UpdateAppointmentsLayout(actions, updateDescriptor);
            if (actions.Contains(SchedulerChangeActions.UpdateMoreButtons))
                VisualData.UpdateMoreButtons();
            RaiseApplyChanges(updateDescriptor);
        }
        internal void QueueApplyChanges(SchedulerChangeActions actions) {
            ActionQueue.EnqueueChangeActions(actions);
        }
        internal void UpdateStyles() {
            // Style changes are ignored while the theme manager is refreshing. Otherwise a full
            // ActiveViewChanged update is queued.
            if (ThemeManager.IsRefreshing)
                return;
            QueueApplyChanges(SchedulerChangeActions.ActiveViewChanged);
        }
        internal virtual void NavigateNextInterval() {
            // Moves Start one week past the start of the first visible interval. If that interval
            // starts on a Monday, Start becomes the following Monday, and the Start callback then
            // recalculates the intervals. ActualVisibleIntervals must be non-empty, because First
            // throws on an empty sequence.
            this.Start = ActualVisibleIntervals.First().Start.AddDays(7);
        }
        internal virtual void NavigatePrevInterval() {
            this.Start = ActualVisibleIntervals.First().Start.AddDays(-7);
        }
        internal bool IsWorkDay(DateTime date) {
            return DaysHelper.IsWorkDay(date.DayOfWeek, WorkDays);
        }
        internal virtual void UpdateAppointmentsLayout(SchedulerChangeActions actions, UpdateDescriptor updateDescriptor) {
            // Clearing drops both the cells and the cached appointments, so nothing from the
            // previous layout remains in either.
            if (actions.Contains(SchedulerChangeActions.ClearAppointmentsLayout)) {
                VisualData.ClearCells();
                layoutAppointmentsCache.Clear();
            }
            if (actions.Contains(SchedulerChangeActions.UpdateAppointmentsLayout)) {
                // The interval list is rebuilt from the current visible intervals before the cache
                // is updated. With no visible intervals, it stays empty.
                layoutAppointmentsIntervals.Clear();
                if (ActualVisibleIntervals != null)
                    layoutAppointmentsIntervals.AddRange(ActualVisibleIntervals);
                layoutAppointmentsCache.UpdateIntervals(layoutAppointmentsIntervals);
                // Cells are processed after the cache update, so they work against appointments
                // for the new intervals.
                VisualData.ProcessCells(updateDescriptor);
                VisualData.InvalidateAppointments();
            }
        }
        internal void AddInplaceAppointment(AppointmentItem appointment) {
            // A temporary item is added to the cache and only the cells for that appointment are
            // reprocessed. RemoveInplaceAppointment reverses this the same way.
            layoutAppointmentsCache.AddTemporaryItem(appointment);
            VisualData.ProcessCells(appointment, null);
        }
        internal void RemoveInplaceAppointment(AppointmentItem appointment) {
            layoutAppointmentsCache.RemoveTemporaryItem(appointment);
            VisualData.ProcessCells(appointment, null);
        }
        internal IEnumerable<AppointmentItem> GetCachedAppointments(DateTimeRange interval) {
            return layoutAppointmentsCache.GetAppointments(interval);
        }
        internal List<DateTimeRange> CreateExtendedVisibleIntervals() {
            // With UseWideExtraRanges set, the result holds the previous extra intervals, then the
            // visible ones, then the next extra intervals. Otherwise it holds just the visible
            // intervals.
            List<DateTimeRange> result = new List<DateTimeRange>();
            if(UseWideExtraRanges)
                result.AddRange(CreatePrevExtraVisibleIntervals());
            result.AddRange(ActualVisibleIntervals);
            if (UseWideExtraRanges)
                result.AddRange(CreateNextExtraVisibleIntervals());
            return result;
        }
        internal bool UseWideExtraRanges { get; set; }
        #region Events
        internal void RaiseTapEvent(SchedulerGestureEventArgs args) {
            if (Tap != null)
                Tap(this, args);
        }
        internal void RaiseDoubleTapEvent(SchedulerGestureEventArgs args) {
            if (DoubleTap != null)
                DoubleTap(this, args);
        }
        internal void RaiseLongPressEvent(SchedulerGestureEventArgs args) {
            if (LongPress != null)
                LongPress(this, args);
        }
        protected internal virtual void RaiseApplyChanges(UpdateDescriptor updateDescriptor) {
            // The handler is copied to a local before the null check, so an unsubscribe on another
            // thread cannot null it between the check and the call.
            var h = this.ApplyChanges;
            if (h != null)
                h(this, new UpdateDescriptorEventArgs(updateDescriptor));
        }
        internal void RaiseIdle() {
            var h = this.Idle;
            if (h != null)
                h(this, EventArgs.Empty);
        }
        internal bool RaiseRequestNativeIdle() {
            // Returns false when nothing handles RequestNativeIdle, and true after raising it.
            if (RequestNativeIdle == null)
                return false;
            RequestNativeIdle(this, EventArgs.Empty);
            return true;
        }
        #endregion
        internal void ReleaseStyles() {
            // The flag keeps InitStylesCore and ReleaseStylesCore paired. Repeated InitStyles
            // calls run the core once, until ReleaseStyles resets the flag.
            if (areStylesInitialized) {
                ReleaseStylesCore();
                areStylesInitialized = false;
            }
        }
        internal void InitStyles() {
            if (!areStylesInitialized) {
                InitStylesCore();
                areStylesInitialized = true;
            }
        }
        protected void OnStyleChanged(ItemStyle oldValue, ItemStyle newValue) {
            // Moves the PropertyChanged subscription from the old style to the new one, so only
            // the current style triggers UpdateStyles. An update is then queued for the swap
            // itself.
            if (oldValue != null)
                oldValue.PropertyChanged -= OnStylePropertyChanged;
            if (newValue != null)
                newValue.PropertyChanged += OnStylePropertyChanged;
            UpdateStyles();
        }
        protected virtual void OnDataStorageChangedCore(SchedulerDataStorage oldValue, SchedulerDataStorage newValue) {
        }

        protected override void OnParentSet() {
            base.OnParentSet();
            // Once this view has a parent, child elements that still have no parent are adopted.
            // Visual elements and children that already have a parent are left alone.
            foreach (var child in childElements) {
                Element element = child as Element;
                if (element != null && element.Parent == null && !(element is VisualElement)) {
                    element.Parent = this;
                }
            }
        }
        protected virtual List<AppointmentItem> GetAppointments(DateTimeRange clientInterval) {
            // Returns an empty list when there is no storage. Otherwise it queries the storage's
            // appointment tree for the requested interval.
            if (DataStorage == null)
                return new List<AppointmentItem>();
            return DataStorage.AppointmentItems.TreeController.GetAppointments(clientInterval, true, true);
        }
        protected DateTimeRange GetVisibleRange() { return ActualVisibleIntervals.Interval; }
        protected abstract void ReleaseStylesCore();
        protected abstract void InitStylesCore();
        internal abstract void NavigateForward(int delta);
        internal abstract void NavigateBackward(int delta);
        protected abstract void OnStartChangedCore(DateTime start);
        protected abstract IList<DateTimeRange> CreatePrevExtraVisibleIntervals();
        protected abstract IList<DateTimeRange> CreateNextExtraVisibleIntervals();
        protected abstract DateTimeRangeCollection CreateInnerVisibleIntervals();


        protected virtual void UpdateInnerVisibleWorkTime(DateTimeRangeCollection visibleIntervals) { }
        internal abstract void RecreateVisualData(UpdateDescriptor updateDescriptor);
        internal abstract DateTimeRangeCollection CalculateVisibleIntervals(DateTime start);
        protected override void OnBindingContextChanged() {
            // Children receive the new binding context before the base class handles the change.
            foreach (var child in childElements) {
                BindableObject.SetInheritedBindingContext(child, BindingContext);
            }
            base.OnBindingContextChanged();
        }
        void OnStartChanged() {
            // The derived hook sees the new Start before the intervals are recalculated and
            // VisibleIntervalsChanged is queued.
            OnStartChangedCore(Start);
            UpdateVisibleIntervals();
            QueueApplyChanges(SchedulerChangeActions.VisibleIntervalsChanged);
        }
        void OnFirstDayOfWeekChanged() {
            UpdateVisibleIntervals();
            QueueApplyChanges(SchedulerChangeActions.VisibleIntervalsChanged);
        }
        void OnWorkDaysChanged(WeekDays oldValue, WeekDays newValue) {
            // Work-day changes recompute intervals like a Start change does, but queue
            // ActiveViewChanged instead of VisibleIntervalsChanged.
            UpdateVisibleIntervals();
            QueueApplyChanges(SchedulerChangeActions.ActiveViewChanged);
        }
        void OnStylePropertyChanged(object sender, PropertyChangedEventArgs e) {
            UpdateStyles();
        }

        void IThemeChangingHandler.OnThemeChanged() {
            UpdateStyles();
        }
        void OnShowDayHeadersChanged(bool oldValue, bool newValue) {
            QueueApplyChanges(SchedulerChangeActions.ActiveViewChanged);
        }
        /// <summary>
        /// Each static bindable callback casts the sender back to ViewBase and forwards the change
        /// to its instance handler.
        /// </summary>
        static void OnDataStoragePropertyChanged(BindableObject b, object oldValue, object newValue) {
            (b as ViewBase).OnDataStorageChanged(oldValue as SchedulerDataStorage, newValue as SchedulerDataStorage);
        }
        static void OnStartPropertyChanged(BindableObject b, object oldValue, object newValue) {
            (b as ViewBase).OnStartChanged();
        }
        static void OnFirstDayOfWeekPropertyChanged(BindableObject b, object oldValue, object newValue) {
            (b as ViewBase).OnFirstDayOfWeekChanged();
        }
        static void OnWorkDaysPropertyChanged(BindableObject b, object oldValue, object newValue) {
            (b as ViewBase).OnWorkDaysChanged((WeekDays)oldValue, (WeekDays)newValue);
        }
        static void OnShowDayHeadersPropertyChanged(BindableObject x, object oldValue, object newValue) {
            (x as ViewBase).OnShowDayHeadersChanged((bool)oldValue, (bool)newValue);
        }
        void OnDataStorageChanged(SchedulerDataStorage oldStorage, SchedulerDataStorage newStorage) {
            // The old storage unregisters this view before the new one registers it. Derived views
            // then react in OnDataStorageChangedCore.
            if (oldStorage != null)
                oldStorage.UnregisterView(this);
            if (newStorage != null)
                newStorage.RegisterView(this);
            OnDataStorageChangedCore(oldStorage, newStorage);
        }
        void IBindingContextParent.ChildChanged(BindableObject oldObj, BindableObject newObj) {
            // The replaced child loses its binding context, its parent and its place in
            // childElements.
            if (oldObj != null) {
                oldObj.BindingContext = null;
                Element element = oldObj as Element;
                if (element != null)
                    element.Parent = null;
                childElements.Remove(oldObj);
            }
            if (newObj != null) {
                // A new child that is not an Element inherits the binding context at once. A
                // non-visual element without a parent gets this view as its parent. Either kind is
                // kept in childElements, so later binding-context and parent changes reach it.
                Element newObjElement = newObj as Element;
                if (newObjElement == null) {
                    BindableObject.SetInheritedBindingContext(newObj, BindingContext);
                } else {
                    if (newObjElement.Parent == null && !(newObjElement is VisualElement)) {
                            newObjElement.Parent = this;
                    }
                }
                childElements.Add(newObj);
            }
        }
    }
}
