/*
 * A contract for supplying Android views for scheduler items: creating one per logical index,
 * binding an existing one to layout info and a view model, and giving a stub color.
 */
#nullable disable
#pragma warning disable 1591
using DevExpress.XamarinAndroid.Scheduler.Native;
using DevExpress.XamarinAndroid.Scheduler.Visual.Data;
using Android.Content;
using Android.Views;
using Android.Widget;
using DevExpress.XamarinForms.Scheduler.Internal;

namespace DevExpress.XamarinForms.Scheduler.Android {
	public interface IViewProvider {
		View CreateNewView(int logicalIndex, DevExpress.XamarinAndroid.Scheduler.Visual.Data.ItemViewInfo viewInfo, ItemViewModel viewModel, Context context);
		/// <summary>
		/// Unlike creation, binding takes no index or Context.
		/// </summary>
		void BindView(View view, DevExpress.XamarinAndroid.Scheduler.Visual.Data.ItemViewInfo viewInfo, ItemViewModel viewModel);
		int GetStubColor(int logicalIndex, DevExpress.XamarinAndroid.Scheduler.Visual.Data.ItemViewInfo viewInfo, ItemViewModel viewModel);
	}
}
#pragma warning restore 1591
