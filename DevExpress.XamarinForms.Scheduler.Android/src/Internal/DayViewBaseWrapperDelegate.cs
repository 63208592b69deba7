/*
 * Forwards callbacks from the native day-based scheduler view to a DayViewBaseWrapper, so native
 * code can request containers for a scroll offset, report the top row index, signal idle and pass
 * gesture hit information. It derives from Java.Lang.Object so it can be handed to the native view
 * as an interop object, and each member only delegates to the wrapper given to the constructor.
 */
using DevExpress.XamarinAndroid.Scheduler;
using DevExpress.XamarinAndroid.Scheduler.Visual.Fields;
using Com.Devexpress.Scheduler.Views.Hittesting;
using DevExpress.XamarinAndroid.Scheduler.Interop;
using DevExpress.XamarinAndroid.Scheduler.Visual.Data;
using Java.Lang;
using DevExpress.XamarinForms.Scheduler.Internal;

namespace DevExpress.XamarinForms.Scheduler.Android.Internal
{
    class DayViewBaseWrapperDelegate<T> : Java.Lang.Object, INativeDayViewBaseInterop where T: DayViewBase {
        readonly DayViewBaseWrapper<T> baseWrapper;

        public DayViewBaseWrapperDelegate(DayViewBaseWrapper<T> wrapper) {
            this.baseWrapper = wrapper;
        }

        DayContainerViewInfo[] INativeDayViewBaseInterop.RequestContainers(int scrollDelta) {
            return baseWrapper.RequestContainers(scrollDelta);
        }

        void INativeDayViewBaseInterop.DayViewTopRowIndexChanged(double rowIndex) {
            baseWrapper.DayViewTopRowIndexChanged(rowIndex);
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
}
