/*
 * Connects a Forms MonthView to the native month view and translates between them.
 * CreateNativeView builds the native view and registers a delegate that routes native callbacks
 * for week containers, viewport changes, resets, idle and gestures back to the wrapper. Element
 * change notifications rebuild the whole native layout, except while RequestWeekContainers
 * navigates, when the pending update is captured so only the newly created weeks are built.
 * Gesture hit information is resolved against the element's visual data into interval and
 * appointment details before the matching event is raised.
 */
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Views;
using Com.Devexpress.Scheduler.Views.Hittesting;
using DevExpress.XamarinAndroid.Scheduler;
using DevExpress.XamarinAndroid.Scheduler.Interop;
using DevExpress.XamarinAndroid.Scheduler.Visual.Data;
using DevExpress.XamarinForms.Scheduler.Internal;
using Java.Lang;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using CellViewModel = DevExpress.XamarinForms.Scheduler.Internal.CellViewModel;
using ContentView = Android.Widget.FrameLayout;

namespace DevExpress.XamarinForms.Scheduler.Android.Internal {
    /// <summary>
    /// Native-facing adapter for MonthViewWrapper; each member forwards to the wrapper passed to
    /// the constructor.
    /// </summary>
    class MonthViewWrapperDelegate : Java.Lang.Object, INativeMonthViewInterop {
        readonly MonthViewWrapper baseWrapper;

        public MonthViewWrapperDelegate(MonthViewWrapper wrapper) {
            this.baseWrapper = wrapper;
        }

        public void RequestReset() {
            baseWrapper.RequestReset();
        }


       WeekContainerViewInfo[] INativeMonthViewInterop.RequestWeekContainers(int scrollDelta) {
            return baseWrapper.RequestWeekContainers(scrollDelta);
        }

        public IList<WeekContainerViewInfo> UpdateAppointmentViewPort(double p0) {
            return baseWrapper.UpdateAppointmentViewPort(p0);
        }

        void INativeIdleProvider.Idle() {
            baseWrapper.Idle();
        }

        void INativeGestureListener.Tap(SchedulerHitInfo hitInfo) {
            baseWrapper.Tap(hitInfo);
        }

        void INativeGestureListener.DoubleTap(SchedulerHitInfo hitInfo) {
            baseWrapper.DoubleTap(hitInfo);
        }

        void INativeGestureListener.LongPress(SchedulerHitInfo hitInfo) {
            baseWrapper.LongPress(hitInfo);
        }
    }

    public class MonthViewWrapper : SchedulerViewWrapper<MonthView, DevExpress.XamarinAndroid.Scheduler.Visual.MonthView> {
        /// <summary>
        /// Set only during RequestWeekContainers; while true, OnApplyChanges records the update
        /// descriptor instead of resetting the layout.
        /// </summary>
        bool disableApplyChanges;
        /// <summary>
        /// Update captured during navigation; RequestWeekContainers reads it and clears it back to
        /// null.
        /// </summary>
        UpdateDescriptor currentUpdateDescriptor;
        #region inner
        /// <summary>
        /// Passed by ref into CreateMonthViewInfo on full resets, so that call can replace the
        /// instance; the same loaders are reused when building single week containers.
        /// </summary>
        ViewLoaders viewLoaders = new ViewLoaders();
        MonthViewWrapperDelegate monthViewWrapperDelegate;
        #endregion

        public override DevExpress.XamarinAndroid.Scheduler.Visual.MonthView CreateNativeView() {
            DevExpress.XamarinAndroid.Scheduler.Visual.MonthView monthView = new DevExpress.XamarinAndroid.Scheduler.Visual.MonthView(Context);
            monthViewWrapperDelegate = new MonthViewWrapperDelegate(this);
            monthView.SetNativeMonthViewInterop(monthViewWrapperDelegate);
            monthView.SetNativeIdleProvider(monthViewWrapperDelegate);
            monthView.SetNativeGestureListener(monthViewWrapperDelegate);
            return monthView;
        }

        public override void InitializeNativeView(MonthView element) {
            // Configuration is set and handlers are attached before OnInitialized, so any
            // ApplyChanges or RequestNativeIdle raised during initialization is already handled.
            element.UseWideExtraRanges = true;
            element.ApplyChanges += OnApplyChanges;
            element.RequestNativeIdle += OnRequestNativeIdle;
            element.OnInitialized();
        }

        public override void Disconnect() {
            // Element can be null here; the handlers are detached before the base disconnect
            // releases styles and native resources.
            if(Element != null) {
                Element.ApplyChanges -= OnApplyChanges;
                Element.RequestNativeIdle -= OnRequestNativeIdle;
            }
            base.Disconnect();
        }

        void OnApplyChanges(object sender, UpdateDescriptorEventArgs e) {
            // Suppressed during navigation: keep the descriptor for RequestWeekContainers and skip
            // the full relayout.
            if(disableApplyChanges) {
                currentUpdateDescriptor = e.UpdateDescriptor;
                return;
            }
            // Otherwise rebuild the entire month layout from the element's current state.
            Control.ResetLayout(ViewInfoFactory.CreateMonthViewInfo(Context, Element, ref viewLoaders));
        }

        /// <summary>
        /// The native view answers an idle request through the delegate's Idle, which raises the
        /// element's idle event.
        /// </summary>
        void OnRequestNativeIdle(object sender, System.EventArgs e) {
            Control.RequestIdle();
        }

        internal void Idle() {
            Element.RaiseIdle();
        }

        internal void Tap(SchedulerHitInfo hitInfo) {
            SchedulerGestureEventArgs args = ConvertHitInfoToEventArgs(hitInfo);
            if(args != null) {
                Element.RaiseTapEvent(args);
            }
        }

        internal void DoubleTap(SchedulerHitInfo hitInfo) {
            SchedulerGestureEventArgs args = ConvertHitInfoToEventArgs(hitInfo);
            if(args != null) {
                Element.RaiseDoubleTapEvent(args);
            }
        }

        internal void LongPress(SchedulerHitInfo hitInfo) {
            SchedulerGestureEventArgs args = ConvertHitInfoToEventArgs(hitInfo);
            if(args != null) {
                Element.RaiseLongPressEvent(args);
            }
        }

        /// <summary>
        /// Hits that are neither cells nor appointments carry only the touch point. Otherwise
        /// hitInfo.Indices is read as a queue: first the container's logical index, then the cell
        /// index except for all-day hits, and for appointments a final value that is an appointment
        /// id in the all-day area or an index into the container's appointments elsewhere.
        /// </summary>
        SchedulerGestureEventArgs ConvertHitInfoToEventArgs(SchedulerHitInfo hitInfo) {
            Point touchPoint = new Point(hitInfo.X, hitInfo.Y);

            // All-day hits count as both their base kind and all-day, so an all-day appointment
            // sets both isApt and isAllDay.
            bool isCell = hitInfo.HitTest == SchedulerHitTest.Cell || hitInfo.HitTest == SchedulerHitTest.AllDayAreaCell;
            bool isApt = hitInfo.HitTest == SchedulerHitTest.Appointment || hitInfo.HitTest == SchedulerHitTest.AllDayAreaAppointment;
            bool isAllDay = hitInfo.HitTest == SchedulerHitTest.AllDayAreaCell || hitInfo.HitTest == SchedulerHitTest.AllDayAreaAppointment;

            if(!isCell && !isApt)
                return new SchedulerGestureEventArgs(touchPoint);

            DateTimeRange range;
            ICellContainerViewModel verticalContainer = null;

            ViewVisualData visualData = Element.VisualData;
            // Poll removes the head, so each later Poll reads the next value in order.
            int logicalIndex = (int)hitInfo.Indices.Poll();
            if(visualData is DayViewVisualData dayViewData) {
                if(isAllDay) {
                    // Containers are located by LogicalIndex with a binary search, which needs
                    // them in ascending LogicalIndex order.
                    int index = dayViewData.AllDayCellContainers.BinarySearch(logicalIndex, vm => vm.LogicalIndex);
                    verticalContainer = dayViewData.AllDayCellContainers[index];
                    range = verticalContainer.Interval;
                }
                else {
                    int index = dayViewData.CellContainers.BinarySearch(logicalIndex, vm => vm.LogicalIndex);
                    verticalContainer = dayViewData.CellContainers[index];
                    var vmIndex = (int)hitInfo.Indices.Poll();
                    range = ((CellViewModel)verticalContainer.Cells[vmIndex]).Interval;
                }
            }
            else if(visualData is MonthViewVisualData monthViewData) {
                int index = monthViewData.Weeks.BinarySearch(logicalIndex, vm => vm.LogicalIndex);
                verticalContainer = monthViewData.Weeks[index];
                range = ((CellViewModel)verticalContainer.Cells[(int)hitInfo.Indices.Poll()]).Interval;
            }
            else {
                // Visual data of any other type gives only the touch point.
                return new SchedulerGestureEventArgs(touchPoint);
            }
            IntervalInfo intervalInfo = new IntervalInfo(range.Start, range.End, isAllDay);
            if(isApt) {
                AppointmentViewModel model;
                if(isAllDay) {
                    var aptId = (long)hitInfo.Indices.Poll();
                    // All-day appointments are matched by Id rather than position; SingleOrDefault
                    // throws if two share the same Id.
                    model = verticalContainer.Appointments.SingleOrDefault(aptVm => aptVm.Id == aptId);
                }
                else {
                    model = verticalContainer.Appointments[(int)hitInfo.Indices.Poll()];
                }
                AppointmentInfo appointmentInfo = new AppointmentInfo(model.Appointment);
                return new SchedulerGestureEventArgs(touchPoint, intervalInfo, appointmentInfo);
            }

            return new SchedulerGestureEventArgs(touchPoint, intervalInfo, null);
        }

        /// <summary>
        /// Handles a native scroll by navigating the element forward for positive deltas and
        /// backward otherwise, with ApplyChanges suppressed so the resulting update is captured
        /// rather than applied. Example: scrollDelta -2 calls NavigateBackward(2), and zero calls
        /// NavigateBackward(0).
        /// </summary>
        internal WeekContainerViewInfo[] RequestWeekContainers(int scrollDelta) {
            disableApplyChanges = true;
            if(scrollDelta > 0) {
                Element.NavigateForward(scrollDelta);
            }
            else {
                Element.NavigateBackward(-scrollDelta);
            }
            // If navigation produced no update, the flag is cleared and an empty array is
            // returned.
            if(currentUpdateDescriptor == null) {
                disableApplyChanges = false;
                return new WeekContainerViewInfo[0];
            }
            // Only weeks whose LogicalIndex is among the descriptor's new containers are rebuilt,
            // in the order of visualData.Weeks; each is invalidated before its view info is
            // created.
            List<WeekContainerViewInfo> weeks = new List<WeekContainerViewInfo>(currentUpdateDescriptor.NewContainers.Count);
            MonthView owner = Element;
            MonthViewVisualData visualData = Element.VisualData as MonthViewVisualData;
            var monthCellContainers = visualData.Weeks;
            int count = monthCellContainers.Count;
            for(int i = 0; i < count; i++) {
                MonthCellContainerViewModel weekVM = monthCellContainers[i];
                if(currentUpdateDescriptor.NewContainers.Contains(weekVM.LogicalIndex)) {
                    weekVM.Invalidate();
                    WeekContainerViewInfo weekView = ViewInfoFactory.CreateWeekContainerViewInfo(Context, owner, weekVM, viewLoaders);
                    weeks.Add(weekView);
                }
            }
            // Both the flag and the descriptor are reset, so later element changes go back to full
            // relayouts.
            disableApplyChanges = false;
            currentUpdateDescriptor = null;
            return weeks.ToArray();
        }

        /// <summary>
        /// Stores the new appointment viewport on the visual data, then invalidates and rebuilds
        /// every week, not only new ones, returning them in Weeks order.
        /// </summary>
        internal IList<WeekContainerViewInfo> UpdateAppointmentViewPort(double appointmentsViewPort) {
            MonthView owner = Element;
            MonthViewVisualData visualData = owner.VisualData as MonthViewVisualData;
            visualData.AppointmentsViewPort = appointmentsViewPort;
            var monthCellContainers = visualData.Weeks;
            IList<WeekContainerViewInfo> weeks = new List<WeekContainerViewInfo>(monthCellContainers.Count);
            for(int i = 0; i < monthCellContainers.Count; i++) {
                MonthCellContainerViewModel weekVM = monthCellContainers[i];
                weekVM.Invalidate();
                WeekContainerViewInfo weekView = ViewInfoFactory.CreateWeekContainerViewInfo(Context, owner, weekVM, viewLoaders);
                weeks.Add(weekView);
            }
            return weeks;
        }

        /// <summary>
        /// Full rebuild on native request, the same as an unsuppressed ApplyChanges.
        /// </summary>
        internal void RequestReset() {
            Control.ResetLayout(ViewInfoFactory.CreateMonthViewInfo(Context, Element, ref viewLoaders));
        }
    }
}
