/*
 * Turns Java gesture callbacks into .NET events. The constructor creates a Java peer of a
 * registered Java class and binds it to this managed object. When the Java side calls DoubleTap,
 * LongPress or Tap with a hit-info object, the matching public handler field is invoked with the
 * stored sender and a new event-args object that wraps that hit info. Callers attach and detach
 * handlers directly on the delegate fields. __IsEmpty tells an owner when no handler remains.
 */
using System;
using Android.Runtime;

namespace DevExpress.XamarinAndroid.Scheduler.Interop {

	[global::Android.Runtime.Register ("mono/com/devexpress/scheduler/views/interop/NativeGestureListenerImplementor")]
	internal sealed class INativeGestureListenerImplementor : global::Java.Lang.Object, global::DevExpress.XamarinAndroid.Scheduler.Interop.INativeGestureListener {

		/// <summary>
		/// Passed as the sender argument of every event raised here; it is set once in the
		/// constructor.
		/// </summary>
		object sender;

		public global::System.EventHandler<global::DevExpress.XamarinAndroid.Scheduler.Interop.DoubleTapEventArgs> DoubleTapHandler;
		public global::System.EventHandler<global::DevExpress.XamarinAndroid.Scheduler.Interop.LongPressEventArgs> LongPressHandler;
		public global::System.EventHandler<global::DevExpress.XamarinAndroid.Scheduler.Interop.TapEventArgs> TapHandler;

		public INativeGestureListenerImplementor (object sender)
			: base (
				global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/devexpress/scheduler/views/interop/NativeGestureListenerImplementor", "()V"),
				JniHandleOwnership.TransferLocalRef)
		{
			// StartCreateInstance allocates the Java object whose handle the base constructor
			// takes over. FinishCreateInstance then runs its no-argument Java constructor on that
			// handle.
			global::Android.Runtime.JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, "()V");
			this.sender = sender;
		}

		public void DoubleTap (global::Com.Devexpress.Scheduler.Views.Hittesting.SchedulerHitInfo p0)
		{
			// Copying the field to a local first means a handler removed on another thread between
			// the null check and the call cannot lead to invoking null.
			global::System.EventHandler<global::DevExpress.XamarinAndroid.Scheduler.Interop.DoubleTapEventArgs> handler = DoubleTapHandler;
			if (handler != null)
				handler (sender, new global::DevExpress.XamarinAndroid.Scheduler.Interop.DoubleTapEventArgs (p0));
		}

		public void LongPress (global::Com.Devexpress.Scheduler.Views.Hittesting.SchedulerHitInfo p0)
		{
			global::System.EventHandler<global::DevExpress.XamarinAndroid.Scheduler.Interop.LongPressEventArgs> handler = LongPressHandler;
			if (handler != null)
				handler (sender, new global::DevExpress.XamarinAndroid.Scheduler.Interop.LongPressEventArgs (p0));
		}

		public void Tap (global::Com.Devexpress.Scheduler.Views.Hittesting.SchedulerHitInfo p0)
		{
			global::System.EventHandler<global::DevExpress.XamarinAndroid.Scheduler.Interop.TapEventArgs> handler = TapHandler;
			if (handler != null)
				handler (sender, new global::DevExpress.XamarinAndroid.Scheduler.Interop.TapEventArgs (p0));
		}

		internal static bool __IsEmpty (INativeGestureListenerImplementor value)
		{
			// True only when all three handler fields are null. For example, an instance with only
			// TapHandler set returns false.
			return value.DoubleTapHandler == null &&  value.LongPressHandler == null &&  value.TapHandler == null;
		}
	}
}
