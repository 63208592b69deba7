/*
 * Renders the Forms MonthView with the native Android MonthView, and leaves the work to
 * DXViewRenderer and the MonthViewWrapper it is given.
 */
using Xamarin.Forms.Platform.Android;
using DevExpress.XamarinForms.Core.Android;

namespace DevExpress.XamarinForms.Scheduler.Android {
	public class MonthViewRenderer : DXViewRenderer<MonthView, DevExpress.XamarinAndroid.Scheduler.Visual.MonthView> {
		public MonthViewRenderer(global::Android.Content.Context context) : base(context, new Internal.MonthViewWrapper()) {
		}
	}
}
