/*
 * Connects the Forms day, week and work-week views to the native Android DayViewBase control
 * through DXViewRenderer. Each concrete renderer only chooses which wrapper to build and pass to
 * the shared base constructor.
 */
using DevExpress.XamarinAndroid.Scheduler.Visual;
using DevExpress.XamarinForms.Core.Android;
using DevExpress.XamarinForms.Scheduler.Android.Internal;

namespace DevExpress.XamarinForms.Scheduler.Android {
	public abstract class DayViewBaseRenderer<T> : DXViewRenderer<T, DevExpress.XamarinAndroid.Scheduler.Visual.DayViewBase> where T : DayViewBase {
		/// <summary>
		/// The wrapper parameter is typed to T, so a renderer can only be given a wrapper for the
		/// same element kind it renders.
		/// </summary>
		public DayViewBaseRenderer(global::Android.Content.Context context, DayViewBaseWrapper<T> wrapper) : base(context, wrapper) { }
	}
	public class DayViewRenderer : DayViewBaseRenderer<DayView> {
		public DayViewRenderer(global::Android.Content.Context context) : base(context, new DayViewWrapper()) { }
	}
	public class WeekViewRenderer : DayViewBaseRenderer<WeekView> {
		public WeekViewRenderer(global::Android.Content.Context context) : base(context, new WeekViewWrapper()) { }
	}
	public class WorkWeekViewRenderer : DayViewBaseRenderer<WorkWeekView> {
		public WorkWeekViewRenderer(global::Android.Content.Context context) : base(context, new WorkWeekViewWrapper()) { }
	}
}
