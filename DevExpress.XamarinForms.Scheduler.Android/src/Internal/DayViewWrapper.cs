/*
 * Binds the generic day-based wrapper to the Forms DayView type; all behaviour comes from
 * DayViewBaseWrapper, with DayView as its element type.
 */
using Android.Content;
using Com.Devexpress.Scheduler.Views.Hittesting;
using DevExpress.XamarinAndroid.Scheduler;
using DevExpress.XamarinAndroid.Scheduler.Visual;
using DevExpress.XamarinAndroid.Scheduler.Visual.Data;
using DevExpress.XamarinAndroid.Scheduler.Interop;
using Java.Lang;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using DevExpress.XamarinAndroid.Scheduler.Visual.Fields;
using DevExpress.XamarinForms.Scheduler.Internal;
using Java.Text;
using Java.Util;
using static DevExpress.XamarinAndroid.Scheduler.Visual.Data.Recyclable;
using AndroidView = Android.Views.View;

namespace DevExpress.XamarinForms.Scheduler.Android.Internal {
    /// <summary>
    /// Adds no members; it only fixes the type argument.
    /// </summary>
    public class DayViewWrapper : DayViewBaseWrapper<DayView> {
    }
}
