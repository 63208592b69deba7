/*
 * Keeps the displayed dates (Days), their count (DayCount) and the base Start date in step, and
 * turns the dates into one-day visible intervals. The handlers for Start, DayCount and Days, and
 * the OnInitialized override, run their work through one shared Locker, so assignments made inside
 * one of them do not start another. Navigation builds shifted day sets and either assigns them to
 * Days or passes them to VisibleIntervalsHelper. Days' CollectionChanged is subscribed on each
 * assignment, so editing the collection in place also re-syncs count and Start and queues a
 * visible-intervals change.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq.Expressions;
using DevExpress.XamarinForms.Core.Internal;
using DevExpress.XamarinForms.Scheduler.Internal;
using Xamarin.Forms;
namespace DevExpress.XamarinForms.Scheduler {
    public class DayView : DayViewBase {
        public static readonly BindableProperty DayCountProperty;
        public static readonly BindableProperty DaysProperty;
        static readonly BindableProperty ShowSingleDayHeaderInTimeRulerHeaderProperty;
        static DayView() {
            // DayCount defaults to 1, is coerced to at least 1, and a change rebuilds Days as that
            // many continuous days from Start.
            DayCountProperty = BindingUtils.Instance.CreateBindableProperty<DayView, int>(o => o.DayCount, 1, BindingMode.OneWay, null,
                (x, oldValue, newValue) => ((DayView)x).OnDayCountChanged((int)oldValue, (int)newValue),
                (x, value) => ((DayView)x).CoerceDayCount((int)value));
            DaysProperty = BindingUtils.Instance.CreateBindableProperty<DayView, IEnumerable<DateTime>>(o => o.Days, null, BindingMode.OneWay, null,
                (x, oldValue, newValue) => ((DayView)x).OnDaysChanged(oldValue, newValue));
            ShowSingleDayHeaderInTimeRulerHeaderProperty = BindingUtils.Instance.CreateBindableProperty<DayView, bool>(o => o.ShowSingleDayHeaderInTimeRulerHeader, false, BindingMode.OneWay, null,
                (x, oldValue, newValue) => ((DayView)x).OnShowSingleDayHeaderInTimeRulerHeaderChanged());
        }
        /// <summary>
        /// Shared by the Start, DayCount and Days handlers and OnInitialized; while one runs under
        /// it, the others skip their work.
        /// </summary>
        readonly Locker daysChangedLocker = new Locker();
        public DayView() {
            // Starts as an empty collection, which the Days change handler replaces with one
            // holding Start.
            Days = new ObservableCollection<DateTime>();
        }
        public int DayCount {
            get { return (int)GetValue(DayCountProperty); }
            set { SetValue(DayCountProperty, value); }
        }
        public IEnumerable<DateTime> Days {
            get { return (IEnumerable<DateTime>)GetValue(DaysProperty); }
            set { SetValue(DaysProperty, value); }
        }
        internal bool ShowSingleDayHeaderInTimeRulerHeader {
            get { return (bool)GetValue(ShowSingleDayHeaderInTimeRulerHeaderProperty); }
            set { SetValue(ShowSingleDayHeaderInTimeRulerHeaderProperty, value); }
        }
        internal bool ShouldShowSingleDayHeaderInTimeRulerHeader {
            // All five flags must hold; with DayCount 2 the single header is never moved into the
            // time ruler header.
            get { return ShowAllDayArea && ShowTimeRuler && ShowDayHeaders && ShowSingleDayHeaderInTimeRulerHeader && DayCount == 1; }
        }
        protected internal override bool ShouldShowDateHeaders {
            // Date headers are hidden exactly when the single day header is drawn in the time
            // ruler header instead.
            get { return base.ShowDayHeaders && !ShouldShowSingleDayHeaderInTimeRulerHeader; }
        }
        internal override void NavigateForward(int delta) {
            // NavigationByDays ignores the new days when a limit interval is set.
            NavigationByDays(Days.CreateNextDays(delta));
        }
        internal override void NavigateBackward(int delta) {
            NavigationByDays(Days.CreatePrevDays(delta));
        }
        internal override DateTimeRangeCollection CalculateVisibleIntervals(DateTime start) {
            // Each distinct, sorted date of Days becomes its own interval.
            return VisibleIntervalsHelper.CreateDaysIntervals(GetActualDays(start));
        }
        internal override void NavigateNextInterval() {
            // A null result means no shift was possible, and NavigationByInterval then leaves Days
            // unchanged.
            IEnumerable<DateTime> newDays = ShowWorkTimeOnly ?
                GetActualDays(Start).TryShiftToNextWorkDay(WorkDays) :
                GetActualDays(Start).TryShiftToNextDay();
            NavigationByInterval(newDays);
        }
        internal override void NavigatePrevInterval() {
            IEnumerable<DateTime> newDays = ShowWorkTimeOnly ?
                GetActualDays(Start).TryShiftToPrevWorkDay(WorkDays) :
                GetActualDays(Start).TryShiftToPrevDay();
            NavigationByInterval(newDays);
        }
        protected override void OnStartChangedCore(DateTime start) {
            // Skipped while locked, so Start set by the Days handler does not rebuild Days.
            daysChangedLocker.DoLockedActionIfNotLocked(() => {
                Days = CreateDays(start);
            });
        }
        protected internal override void OnInitialized() {
            daysChangedLocker.DoLockedActionIfNotLocked(() => {
                // Days is built from Start and DayCount before base initialization runs.
                Days = DaysHelper.CreateContinuousDays(Start, DayCount);
            });
            base.OnInitialized();
        }
        protected override IList<DateTimeRange> CreatePrevExtraVisibleIntervals() {
            // The preceding block shifted back by one, plus the last day of that block, each
            // become one-day ranges, then go through CalcActualVisibleIntervals.
            ObservableCollection<DateTime> prevDays = Days.CreatePrevDays();
            ObservableCollection<DateTime> extraPrevDays = prevDays.CreatePrevDays(1);
            extraPrevDays.Add(prevDays.Last());
            DateTimeRangeCollection result = new DateTimeRangeCollection(extraPrevDays.Select(x => new DateTimeRange(x, TimeSpan.FromDays(1))).ToList());
            result = CalcActualVisibleIntervals(result);
            return result;
        }
        protected override IList<DateTimeRange> CreateNextExtraVisibleIntervals() {
            // Mirrors the previous-interval case: the following block plus the last day of that
            // block shifted forward by one.
            ObservableCollection<DateTime> nextDays = Days.CreateNextDays();
            IEnumerable<DateTime> extraNextDays = nextDays.CreateNextDays(1);
            nextDays.Add(extraNextDays.Last());
            DateTimeRangeCollection result = new DateTimeRangeCollection(nextDays.Select(x => new DateTimeRange(x, TimeSpan.FromDays(1))).ToList());
            result = CalcActualVisibleIntervals(result);
            return result;
        }
        IEnumerable<DateTime> CreateDays(DateTime start) {
            // With no days yet, a continuous run from start is made; otherwise the existing day
            // pattern is shifted to start.Date.
            if(!Days.Any())
                return DaysHelper.CreateContinuousDays(start, DayCount);
            return Days.CreateShiftedDays(start.Date);
        }
        void NavigationByDays(IList<DateTime> days) {
            if(!HasLimitInterval) {
                VisibleIntervalsHelper.Update(this, days);
                UpdateVisibleIntervals();
            }
        }
        void NavigationByInterval(IEnumerable<DateTime> newDays) {
            if(newDays == null) return;
            if(newDays != null)
                Days = newDays;
        }
        IEnumerable<DateTime> GetActualDays(DateTime start) {
            // Null or empty Days yields only start's date; otherwise times are dropped, same-day
            // entries collapse to one, and dates are sorted ascending.
            if(this.Days == null || this.Days.Count() == 0) return start.Date.Yield();
            return Days.Select(x => x.Date).Distinct().OrderBy(x => x);
        }
        object CoerceDayCount(int value) {
            // For example 0 or -5 becomes 1.
            if(value < 1) return 1;
            return value;
        }
        void OnDayCountChanged(int oldValue, int newValue) {
            daysChangedLocker.DoLockedActionIfNotLocked(() => {
                // The helper's count can differ from the requested one; DayCount is then written
                // back, which the lock keeps from rebuilding Days again.
                ObservableCollection<DateTime> days = DaysHelper.CreateContinuousDays(Start, DayCount);
                Days = days;
                int actualCount = days.Count;
                if(newValue != actualCount)
                    DayCount = actualCount;
                UpdateVisibleIntervals();
                QueueApplyChanges(SchedulerChangeActions.VisibleIntervalsChanged);
            });
        }
        void OnDaysChanged(object oldValue, object newValue) {
            // The subscription moves from the old collection to the new one; a plain enumerable
            // that does not raise change events is not watched.
            INotifyCollectionChanged oldCollection = oldValue as INotifyCollectionChanged;
            INotifyCollectionChanged newCollection = newValue as INotifyCollectionChanged;
            if(oldCollection != null)
                oldCollection.CollectionChanged -= OnDaysCollectionChanged;
            if(newCollection != null)
                newCollection.CollectionChanged += OnDaysCollectionChanged;
            OnDaysCollectionChangedCore();
        }
        void OnDaysCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
            OnDaysCollectionChangedCore();
        }
        void OnDaysCollectionChangedCore() {
            daysChangedLocker.DoLockedActionIfNotLocked(() => {
                // Reached both after Days is assigned and after the collection is edited in place.
                int actualCount = Days != null ? Days.Count() : 0;
                if(actualCount == 0) {
                    // An empty or null Days is replaced by a one-item collection holding Start.
                    // Inside an assignment of Days, that assignment is applied after this handler
                    // and re-enters it, so the return leaves the sync to that run. After an edit of
                    // the collection it is applied at once while locked, so the sync goes on here.
                    Days = new ObservableCollection<DateTime>() { Start };
                    actualCount = Days != null ? Days.Count() : 0;
                    if(actualCount == 0)
                        return;
                }
                // DayCount follows the number of entries in Days.
                if(DayCount != actualCount)
                    DayCount = actualCount;
                // Start follows the earliest day; Days holding days 5 and 3 gives Start day 3 and
                // DayCount 2.
                DateTime newStart = Days.Min();
                if(Start != newStart)
                    Start = Days.Min();
                // Intervals are recomputed only after count and Start are in step.
                UpdateVisibleIntervals();
                QueueApplyChanges(SchedulerChangeActions.VisibleIntervalsChanged);
            });
        }
        void OnShowSingleDayHeaderInTimeRulerHeaderChanged() {
            // The header layout changes, so the whole active view is queued for an update rather
            // than only its intervals.
            QueueApplyChanges(SchedulerChangeActions.ActiveViewChanged);
        }
    }
}
