/*
 * Chooses the view loader used for each kind of scheduler element. Parts without a data template
 * share one frame-time loader, and all templated parts share one threaded loader, taken from the
 * recycled pool when one is available. Each InitFor call first recycles and clears existing
 * loaders, so loaders match the latest view's templates.
 */
using DevExpress.XamarinAndroid.Scheduler;
using DevExpress.XamarinAndroid.Scheduler.Visual.Data;
using Android.Views;
using Android.Content;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms;
using static DevExpress.XamarinAndroid.Scheduler.Visual.Data.Recyclable;

namespace DevExpress.XamarinForms.Scheduler.Android.Internal {
    public class ViewLoaders {
        #region inner
        FrameTimeViewLoader frameTimeViewLoader;
        ThreadedViewLoader threadedViewLoader;
        #endregion

        #region properties
        public IViewLoader CellViewLoader { get; set; }

        public IViewLoader AppointmentViewLoader { get; set; }

        public IViewLoader DayHeaderViewLoader { get; set; }

        public IViewLoader AllDayCellViewLoader { get; set; }

        public IViewLoader AllDayAppointmentViewLoader { get; set; }

        public IViewLoader TimeRulerCellViewLoader { get; set; }

        public IViewLoader TimeRulerHeaderViewLoader { get; set; }
        #endregion

        /// <summary>
        /// Sets all seven loaders from the day view's templates.
        /// </summary>
        public void InitForDayView(DayViewBase dayView) {
            Recycle();
            CellViewLoader = CreateViewLoader(dayView.CellTemplate);
            AppointmentViewLoader = CreateViewLoader(dayView.AppointmentTemplate);
            DayHeaderViewLoader = CreateViewLoader(dayView.HeaderItemTemplate);
            AllDayCellViewLoader = CreateViewLoader(dayView.AllDayCellTemplate);
            AllDayAppointmentViewLoader = CreateViewLoader(dayView.AllDayAppointmentTemplate);
            TimeRulerCellViewLoader = CreateViewLoader(dayView.TimeRulerCellTemplate);
            TimeRulerHeaderViewLoader = CreateViewLoader(dayView.TimeRulerHeaderTemplate);
        }

        /// <summary>
        /// Only the cell, appointment and header loaders are set; the all-day and time-ruler
        /// loaders stay null after Recycle.
        /// </summary>
        public void InitForMonthView(MonthView monthView) {
            Recycle();
            CellViewLoader = CreateViewLoader(monthView.CellTemplate);
            AppointmentViewLoader = CreateViewLoader(monthView.AppointmentTemplate);
            DayHeaderViewLoader = CreateViewLoader(monthView.HeaderItemTemplate);
        }

        /// <summary>
        /// Recycles each shared loader at most once and drops the references, so the next
        /// CreateViewLoader call builds or fetches a fresh one.
        /// </summary>
        void Recycle() {
            if(frameTimeViewLoader != null) {
                frameTimeViewLoader.Recycle();
                frameTimeViewLoader = null;
            }
            if(threadedViewLoader != null) {
                threadedViewLoader.Recycle();
                threadedViewLoader = null;
            }

            CellViewLoader = null;
            AppointmentViewLoader = null;
            DayHeaderViewLoader = null;
            AllDayCellViewLoader = null;
            AllDayAppointmentViewLoader = null;
            TimeRulerCellViewLoader = null;
            TimeRulerHeaderViewLoader = null;
        }

        #region helpers
        /// <summary>
        /// Example: a day view with only AppointmentTemplate set gets the threaded loader for
        /// appointments and one shared frame-time loader for the other six parts.
        /// </summary>
        IViewLoader CreateViewLoader(DataTemplate dataTemplate) {
            if(dataTemplate == null) {
                if(frameTimeViewLoader == null)
                    frameTimeViewLoader = NativeObjectFactory.CreateFrameTimeViewLoader();
                return frameTimeViewLoader;
            }
            else {
                if(threadedViewLoader == null) {
                    threadedViewLoader = ViewInfoFactory.GetRecycledInstance<ThreadedViewLoader>();
                    if(threadedViewLoader == null)
                        threadedViewLoader = new ThreadedViewLoader();
                    // A pooled instance is marked as in use before it is handed out.
                    threadedViewLoader.IsRecycled = false;
                }
                return threadedViewLoader;
            }
        }
        #endregion
    }
}
