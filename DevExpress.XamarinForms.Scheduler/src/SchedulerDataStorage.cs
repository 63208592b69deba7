/*
 * Holds a scheduler's appointments, labels and statuses, and connects an optional DataSource, the
 * time zone settings and the registered views. Bindable properties route changes through static
 * callbacks into instance handlers: a new DataSource gets a back-reference to this storage, a new
 * TimeZone rebuilds the TimeZoneEngine and refreshes appointments, and label color changes are
 * pushed into LabelItems. Queries on appointments, recurrences and reminders are delegated to
 * controllers of AppointmentItems. Views added with RegisterView receive queued change actions
 * after refreshes and time zone changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.XamarinForms.Core.Internal;
using DevExpress.XamarinForms.Scheduler.Internal;
using DevExpress.XamarinForms.Core.Themes;
using Xamarin.Forms;
using System.Collections.Specialized;

namespace DevExpress.XamarinForms.Scheduler {
    public class SchedulerDataStorage : SchedulerElement {
        public static readonly BindableProperty DataSourceProperty;
        public static readonly BindableProperty DefaultLabelColorsProperty;
        public static readonly BindableProperty LabelColorsProperty;
        public static readonly BindableProperty TimeZoneProperty;
        readonly List<ViewBase> views;
        /// <summary>
        /// Each property callback casts the bindable object back to SchedulerDataStorage and
        /// forwards the old and new values to an instance handler; the DefaultLabelColors callback
        /// ignores both values and only recolors the labels.
        /// </summary>
        static SchedulerDataStorage() {
            DataSourceProperty = BindingUtils.Instance.CreateBindableProperty<SchedulerDataStorage, DataSource>(o => o.DataSource, null, BindingMode.TwoWay, null,
                (x, oldValue, newValue) => (x as SchedulerDataStorage).OnDataSourceChanged(oldValue as DataSource, newValue as DataSource));
            TimeZoneProperty = BindingUtils.Instance.CreateBindableProperty<SchedulerDataStorage, TimeZoneInfo>(o => o.TimeZone, null, BindingMode.TwoWay, null,
                (x, oldValue, newValue) => (x as SchedulerDataStorage).OnTimeZoneChanged(oldValue as TimeZoneInfo, newValue as TimeZoneInfo));
            DefaultLabelColorsProperty = BindingUtils.Instance.CreateBindableProperty<SchedulerDataStorage, LabelColorCollection>(o => o.DefaultLabelColors, null, BindingMode.TwoWay, null,
                (x, oldValue, newValue) => ((SchedulerDataStorage)x).UpdateLabelColors());
            LabelColorsProperty = BindingUtils.Instance.CreateBindableProperty<SchedulerDataStorage, LabelColorCollection>(o => o.LabelColors, null, BindingMode.TwoWay, null,
                (x, oldValue, newValue) => ((SchedulerDataStorage)x).OnLabelColorsChanged((LabelColorCollection)oldValue, (LabelColorCollection)newValue));
        }
        /// <summary>
        /// The collections are created before LabelColors is set, because a change of LabelColors
        /// runs OnLabelColorsChanged, which recolors LabelItems. UpdateTimeZones runs last, so
        /// TimeZoneEngine exists before any time query.
        /// </summary>
        public SchedulerDataStorage() {
            ThemeManager.Initialize(this);
            AppointmentItems = new AppointmentItemCollection(this);
            LabelItems = new AppointmentLabelItemCollection(this);
            LabelItems.FillDefaultLabels();
            StatusItems = new AppointmentStatusItemCollection(this);
            StatusItems.FillDefaultStatuses();
            views = new List<ViewBase>();
            // Starts with an empty collection and subscribes to its CollectionChanged. While it
            // stays empty, ActualLabelColors falls back to DefaultLabelColors.
            SetValue(LabelColorsProperty, new LabelColorCollection());
            UpdateTimeZones();
        }
        /// <summary>
        /// Read through a property, so each access takes the current machine time; GetClientTime is
        /// its only consumer here.
        /// </summary>
        DateTime DateTimeNow { get { return DateTime.Now; } }
        public DataSource DataSource {
            get { return (DataSource)GetValue(DataSourceProperty); }
            set { SetValue(DataSourceProperty, value); }
        }
        public AppointmentItemCollection AppointmentItems { get; }
        public AppointmentLabelItemCollection LabelItems { get; }
        public AppointmentStatusItemCollection StatusItems { get; }
        [Browsable(false)]
        public LabelColorCollection LabelColors {
            get { return (LabelColorCollection)GetValue(LabelColorsProperty); }
            set { SetValue(LabelColorsProperty, value); }
        }
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public LabelColorCollection DefaultLabelColors {
            get { return (LabelColorCollection)GetValue(DefaultLabelColorsProperty); }
            set { SetValue(DefaultLabelColorsProperty, value); }
        }
        [Xamarin.Forms.TypeConverter(typeof(TimeZoneInfoTypeConverter))]
        public TimeZoneInfo TimeZone {
            get { return (TimeZoneInfo)GetValue(TimeZoneProperty); }
            set { SetValue(TimeZoneProperty, value); }
        }
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public TimeZoneEngine TimeZoneEngine { get; set; }
        internal bool HasLimitInterval { get { return false; } }
        internal TimeZoneInfo ActualTimeZone {
            // An unset TimeZone means the storage works in TimeZoneEngine.Local.
            get { return TimeZone ?? TimeZoneEngine.Local; }
        }
        internal LabelColorCollection ActualLabelColors {
            // Custom colors win only when LabelColors is non-null and holds at least one entry; an
            // empty collection counts as unset.
            get { return (LabelColors != null && LabelColors.Any()) ? LabelColors : DefaultLabelColors; }
        }
        public event ItemsCollectionChangedEventHandler ItemsCollectionChanged;
        public event ItemPropertyChangedEventHandler ItemPropertyChanged;
        public event EventHandler RemindersChanged;
        public AppointmentItem CreateAppointmentItem() {
            return CreateItemCore(AppointmentItems);
        }
        public AppointmentLabelItem CreateLabelItem() {
            return CreateItemCore(LabelItems);
        }
        public AppointmentStatusItem CreateStatusItem() {
            return CreateItemCore(StatusItems);
        }
        /// <summary>
        /// When the collection is bound to a data source, a fresh source object is created first,
        /// so the new item wraps a record. Unbound collections create items with a null source
        /// object.
        /// </summary>
        static T CreateItemCore<T>(SchedulerBoundCollectionBase<T> items) where T : SourceObjectContainer {
            if (items.IsBound) {
                return items.CreateItem(items.CreateSourceObject());
            }
            return items.CreateItem(null);
        }
        public void RemoveAppointment(AppointmentItem appointment) {
            // Occurrences and changed occurrences stay in AppointmentItems: their Type becomes
            // DeletedOccurrence and the method returns. Any other type, such as Normal or Pattern,
            // is removed from the collection.
            if (appointment.Type == AppointmentType.Occurrence || appointment.Type == AppointmentType.ChangedOccurrence) {
                appointment.Type = AppointmentType.DeletedOccurrence;
                return;
            }
            AppointmentItems.Remove(appointment);
        }
        public IEnumerable<AppointmentItem> GetAppointments(DateTimeRange interval) {
            return AppointmentItems.TreeController.GetAppointments(interval, true, true);
        }
        public IEnumerable<AppointmentItem> GetExceptions(AppointmentItem pattern) {
            return GetExceptions(pattern.RecurrenceInfoId);
        }
        public IEnumerable<AppointmentItem> GetExceptions(object recurrenceInfoId) {
            return AppointmentItems.PatternController.GetExceptions(recurrenceInfoId);
        }
        public AppointmentItem GetAppointmentItemById(object id) {
            return AppointmentItems.GetById(id);
        }
        public AppointmentLabelItem GetLabelItemById(object id) {
            return LabelItems.GetById(id);
        }
        public AppointmentStatusItem GetStatusItemById(object id) {
            return StatusItems.GetById(id);
        }
        public IEnumerable<AppointmentItem> GetOccurrencesAndExceptions(AppointmentItem pattern, DateTimeRange interval) {
            return GetOccurrencesAndExceptions(pattern.RecurrenceInfoId, interval);
        }
        public IEnumerable<AppointmentItem> GetOccurrencesAndExceptions(object recurrenceInfoId, DateTimeRange interval) {
            return AppointmentItems.PatternController.GetAppointments(recurrenceInfoId, interval);
        }
        public AppointmentItem GetOccurrenceOrException(AppointmentItem pattern, int recurrenceIndex) {
            return GetOccurrenceOrException(pattern.RecurrenceInfoId, recurrenceIndex);
        }
        public AppointmentItem GetOccurrenceOrException(object recurrenceInfoId, int recurrenceIndex) {
            return AppointmentItems.PatternController.GetAppointment(recurrenceInfoId, recurrenceIndex);
        }
        public AppointmentItem GetPattern(AppointmentItem occurrenceOrException) {
            // A Normal appointment has no pattern, so null is returned. A pattern is its own
            // pattern, and anything else is resolved through its RecurrenceInfoId.
            if (occurrenceOrException.Type == AppointmentType.Normal)
                return null;
            if (occurrenceOrException.Type == AppointmentType.Pattern)
                return occurrenceOrException;
            return GetPattern(occurrenceOrException.RecurrenceInfoId);
        }
        public AppointmentItem GetPattern(object recurrenceInfoId) {
            return AppointmentItems.PatternController.GetPattern(recurrenceInfoId);
        }
        public void RefreshData() {
            RefreshData(RefreshDataKind.All);
        }
        public void RefreshData(RefreshDataKind kind) {
            // Each flag is tested separately, so a combined value refreshes several collections in
            // this order: statuses, labels, then appointments. Only the appointment refresh queues
            // StorageAppointmentsChanged for the views.
            if (kind.HasFlag(RefreshDataKind.Statuses))
                StatusItems.Refresh();
            if (kind.HasFlag(RefreshDataKind.Labels))
                LabelItems.Refresh();
            if (kind.HasFlag(RefreshDataKind.Appointments)) {
                AppointmentItems.Refresh();
                ForEachView(view => view.QueueApplyChanges(SchedulerChangeActions.StorageAppointmentsChanged));
            }
        }
        public IList<TriggeredReminder> GetNextReminders(int count) {
            // Reminders are searched from the current client time over a fixed 90-day window, and
            // count is passed on unchanged.
            return AppointmentItems.RemindersController.GetNextReminders(count, GetClientTime(), TimeSpan.FromDays(90));
        }
        public AppointmentItem FindAppointmentByReminder(Guid reminderGuid) {
            return AppointmentItems.RemindersController.FindAppointmentByReminder(reminderGuid);
        }
        internal void UpdateCellSelection(DateTimeRange selectedRange) {
        }
        internal DateTime GetClientTime() {
            // Passes the machine's current time and the Id of TimeZoneEngine.Local to
            // ToOperationTime on the current engine, so the result depends on the operation time
            // zone chosen in UpdateTimeZones.
            return TimeZoneEngine.ToOperationTime(DateTimeNow, TimeZoneEngine.Local.Id);
        }
        internal void RaiseItemsCollectionChanged(ItemsCollectionChangedEventArgs e) {
            if (ItemsCollectionChanged != null) {
                ItemsCollectionChanged(this, e);
            }
        }
        internal void RaiseItemPropertyChanged(ItemPropertyChangedEventArgs e) {
            if (ItemPropertyChanged != null) {
                ItemPropertyChanged(this, e);
            }
        }
        internal void OnInitialized() {
            InitDataSource();
        }
        internal void RegisterView(ViewBase view) {
            // Views are kept in a plain list, so a view registered twice receives each queued
            // action twice; Remove drops only one entry per call.
            views.Add(view);
        }
        internal void UnregisterView(ViewBase view) {
            views.Remove(view);
        }
        internal void QueueApplyChangesForEachView(SchedulerChangeActions actions) {
            ForEachView(view => view.QueueApplyChanges(actions));
        }
        internal void RaiseRemindersChanged() {
            RemindersChanged?.Invoke(this, new EventArgs());
        }
        #region bindings changed handlers
        protected override void OnBindingContextChanged() {
            // A null binding context returns early, so base handling runs only for a non-null
            // context.
            if (BindingContext == null) return;
            base.OnBindingContextChanged();
        }
        #endregion
        void InitDataSource() {
            // Does nothing when no DataSource is set; otherwise it passes initialization on.
            // OnInitialized is its only caller here.
            if (DataSource != null) {
                DataSource.OnInitialized();
            }
        }
        void OnDataSourceChanged(IDataSource oldValue, IDataSource newValue) {
            DataSource oldDataSource = oldValue as DataSource;
            DataSource newDataSource = newValue as DataSource;
            // The replaced source's back-reference is cleared before the new source points at this
            // storage. A null old or new value is skipped.
            if (oldDataSource != null) {
                oldDataSource.DataStorage = null;
            }
            if (newDataSource != null) {
                newDataSource.DataStorage = this;
            }
        }
        void UpdateTimeZones() {
            // A new engine is built on every call rather than updated in place. Its operation time
            // zone is TimeZone, or TimeZoneEngine.Local when TimeZone is null.
            var actualOperationTimeZone = TimeZone ?? TimeZoneEngine.Local;
            TimeZoneEngine = new TimeZoneEngine { OperationTimeZone = actualOperationTimeZone };
        }
        void OnTimeZoneChanged(TimeZoneInfo oldValue, TimeZoneInfo newValue) {
            // The engine is rebuilt before the refresh, so appointments are reloaded against the
            // new zone. The views then get both StorageAppointmentsChanged from the refresh and
            // ActiveViewChanged.
            UpdateTimeZones();
            RefreshData(RefreshDataKind.Appointments);
            ForEachView(view => view.QueueApplyChanges(SchedulerChangeActions.ActiveViewChanged));
        }
        void OnLabelColorsChanged(LabelColorCollection oldValue, LabelColorCollection newValue) {
            // Moving the subscription from the old collection to the new one means edits inside
            // the current collection recolor the labels, while a detached collection stops
            // triggering updates.
            if (oldValue != null)
                oldValue.CollectionChanged -= OnLabelColorsCollectionChanged;
            if (newValue != null)
                newValue.CollectionChanged += OnLabelColorsCollectionChanged;
            UpdateLabelColors();
        }
        void OnLabelColorsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
            UpdateLabelColors();
        }
        void UpdateLabelColors() {
            // LabelItems is get-only and assigned in the constructor, so it is null only for color
            // callbacks that run before that assignment; those callbacks are ignored.
            if (LabelItems != null)
                LabelItems.UpdateColors();
        }
        void ForEachView(Action<ViewBase> action) {
            views.ForEach(action);
        }
    }
}
