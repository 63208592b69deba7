/*
 * Declares the managed view of a Java gesture-listener interface whose three callbacks each
 * receive a hit-info object, and wires it both ways. For Java calling a .NET implementation, the
 * handler method named in each Register attribute supplies a cached delegate to an n_ method. That
 * method resolves the managed receiver and hit info from their JNI handles and calls DoubleTap,
 * LongPress or Tap. For .NET calling a Java implementation, INativeGestureListenerInvoker looks up
 * each Java method ID once per instance and calls it through JNI. The event-args classes carry the
 * hit info into events.
 */
using System;
using Android.Runtime;

namespace DevExpress.XamarinAndroid.Scheduler.Interop {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.devexpress.scheduler.views.interop']/interface[@name='NativeGestureListener']"
	[Register ("com/devexpress/scheduler/views/interop/NativeGestureListener", "", "DevExpress.XamarinAndroid.Scheduler.Interop.INativeGestureListenerInvoker")]
	public interface INativeGestureListener : IJavaObject, IJavaPeerable {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.scheduler.views.interop']/interface[@name='NativeGestureListener']/method[@name='doubleTap' and count(parameter)=1 and parameter[1][@type='com.devexpress.scheduler.views.hittesting.SchedulerHitInfo']]"
		[Register ("doubleTap", "(Lcom/devexpress/scheduler/views/hittesting/SchedulerHitInfo;)V", "GetDoubleTap_Lcom_devexpress_scheduler_views_hittesting_SchedulerHitInfo_Handler:DevExpress.XamarinAndroid.Scheduler.Interop.INativeGestureListenerInvoker, DevExpress.Xamarin.Android.Scheduler")]
		void DoubleTap (global::Com.Devexpress.Scheduler.Views.Hittesting.SchedulerHitInfo p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.scheduler.views.interop']/interface[@name='NativeGestureListener']/method[@name='longPress' and count(parameter)=1 and parameter[1][@type='com.devexpress.scheduler.views.hittesting.SchedulerHitInfo']]"
		[Register ("longPress", "(Lcom/devexpress/scheduler/views/hittesting/SchedulerHitInfo;)V", "GetLongPress_Lcom_devexpress_scheduler_views_hittesting_SchedulerHitInfo_Handler:DevExpress.XamarinAndroid.Scheduler.Interop.INativeGestureListenerInvoker, DevExpress.Xamarin.Android.Scheduler")]
		void LongPress (global::Com.Devexpress.Scheduler.Views.Hittesting.SchedulerHitInfo p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.scheduler.views.interop']/interface[@name='NativeGestureListener']/method[@name='tap' and count(parameter)=1 and parameter[1][@type='com.devexpress.scheduler.views.hittesting.SchedulerHitInfo']]"
		[Register ("tap", "(Lcom/devexpress/scheduler/views/hittesting/SchedulerHitInfo;)V", "GetTap_Lcom_devexpress_scheduler_views_hittesting_SchedulerHitInfo_Handler:DevExpress.XamarinAndroid.Scheduler.Interop.INativeGestureListenerInvoker, DevExpress.Xamarin.Android.Scheduler")]
		void Tap (global::Com.Devexpress.Scheduler.Views.Hittesting.SchedulerHitInfo p0);
	}

	/// <summary>
	/// Wraps a Java object that implements the listener interface so that .NET code can call it.
	/// DoNotGenerateAcw stops a Java wrapper class from being generated for this type, because the
	/// Java interface already exists.
	/// </summary>
	[global::Android.Runtime.Register ("com/devexpress/scheduler/views/interop/NativeGestureListener", DoNotGenerateAcw=true)]
	internal class INativeGestureListenerInvoker : global::Java.Lang.Object, INativeGestureListener {

		/// <summary>
		/// Per-type JNI lookup data for the Java interface, shared by all instances. ThresholdType
		/// and the interface class handle used by Validate both come from it.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/devexpress/scheduler/views/interop/NativeGestureListener", typeof (INativeGestureListenerInvoker));

		/// <summary>
		/// Global reference to the concrete Java class of the wrapped object. It is taken in the
		/// constructor and deleted in Dispose. Method IDs are resolved against this class.
		/// </summary>
		IntPtr class_ref;

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		static IntPtr java_class_ref {
			// The interface's class handle. It is owned by _members rather than by an instance, so
			// Dispose does not release it.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		public static INativeGestureListener GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			// Returns the managed peer for the handle, applying the given ownership transfer to
			// that handle.
			return global::Java.Lang.Object.GetObject<INativeGestureListener> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			// Runs before the base constructor takes the handle. A Java object that does not
			// implement the interface is rejected with an InvalidCastException naming its actual
			// class, instead of being wrapped.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.devexpress.scheduler.views.interop.NativeGestureListener"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// Deletes the class reference only while it is non-zero. Zeroing it afterwards makes a
			// repeated Dispose skip the delete.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public INativeGestureListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass returns a local reference, which is valid only within the current
			// native frame. It is promoted to a global reference so it outlives this call, and the
			// local one is freed at once.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		/// <summary>
		/// Callback delegate shared by all instances and built on the first request, so repeated
		/// requests return the same delegate.
		/// </summary>
		static Delegate cb_doubleTap_Lcom_devexpress_scheduler_views_hittesting_SchedulerHitInfo_;
#pragma warning disable 0169
		static Delegate GetDoubleTap_Lcom_devexpress_scheduler_views_hittesting_SchedulerHitInfo_Handler ()
		{
			// JNINativeWrapper.CreateDelegate wraps n_DoubleTap… so that a managed exception is
			// handled by the runtime before control returns to Java.
			if (cb_doubleTap_Lcom_devexpress_scheduler_views_hittesting_SchedulerHitInfo_ == null)
				cb_doubleTap_Lcom_devexpress_scheduler_views_hittesting_SchedulerHitInfo_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_DoubleTap_Lcom_devexpress_scheduler_views_hittesting_SchedulerHitInfo_);
			return cb_doubleTap_Lcom_devexpress_scheduler_views_hittesting_SchedulerHitInfo_;
		}

		/// <summary>
		/// Entry point Java invokes on a .NET object that implements the interface. Both handles
		/// are borrowed, so DoNotTransfer leaves their ownership with Java.
		/// </summary>
		static void n_DoubleTap_Lcom_devexpress_scheduler_views_hittesting_SchedulerHitInfo_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			// Finds the managed object bound to the Java receiver, such as an
			// INativeGestureListenerImplementor, and dispatches the interface call to it.
			INativeGestureListener __this = global::Java.Lang.Object.GetObject<DevExpress.XamarinAndroid.Scheduler.Interop.INativeGestureListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// A zero native_p0 handle becomes a null hit info, which is passed on unchanged.
			global::Com.Devexpress.Scheduler.Views.Hittesting.SchedulerHitInfo p0 = global::Java.Lang.Object.GetObject<global::Com.Devexpress.Scheduler.Views.Hittesting.SchedulerHitInfo> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.DoubleTap (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Per-instance cache of the Java method ID. It is zero until the first outgoing call looks
		/// it up against class_ref.
		/// </summary>
		IntPtr id_doubleTap_Lcom_devexpress_scheduler_views_hittesting_SchedulerHitInfo_;
		public unsafe void DoubleTap (global::Com.Devexpress.Scheduler.Views.Hittesting.SchedulerHitInfo p0)
		{
			// The name and signature must match the Java declaration exactly, or the lookup fails.
			if (id_doubleTap_Lcom_devexpress_scheduler_views_hittesting_SchedulerHitInfo_ == IntPtr.Zero)
				id_doubleTap_Lcom_devexpress_scheduler_views_hittesting_SchedulerHitInfo_ = JNIEnv.GetMethodID (class_ref, "doubleTap", "(Lcom/devexpress/scheduler/views/hittesting/SchedulerHitInfo;)V");
			// Reserves one JNI argument slot on the stack. A null p0 is sent as a zero handle, so
			// Java receives null.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_doubleTap_Lcom_devexpress_scheduler_views_hittesting_SchedulerHitInfo_, __args);
		}

		/// <summary>
		/// longPress follows the same pattern as doubleTap: a cached callback delegate, an n_ entry
		/// point that resolves the receiver and hit info, and a lazily looked-up method ID for
		/// outgoing calls.
		/// </summary>
		static Delegate cb_longPress_Lcom_devexpress_scheduler_views_hittesting_SchedulerHitInfo_;
#pragma warning disable 0169
		static Delegate GetLongPress_Lcom_devexpress_scheduler_views_hittesting_SchedulerHitInfo_Handler ()
		{
			if (cb_longPress_Lcom_devexpress_scheduler_views_hittesting_SchedulerHitInfo_ == null)
				cb_longPress_Lcom_devexpress_scheduler_views_hittesting_SchedulerHitInfo_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_LongPress_Lcom_devexpress_scheduler_views_hittesting_SchedulerHitInfo_);
			return cb_longPress_Lcom_devexpress_scheduler_views_hittesting_SchedulerHitInfo_;
		}

		static void n_LongPress_Lcom_devexpress_scheduler_views_hittesting_SchedulerHitInfo_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			INativeGestureListener __this = global::Java.Lang.Object.GetObject<DevExpress.XamarinAndroid.Scheduler.Interop.INativeGestureListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Devexpress.Scheduler.Views.Hittesting.SchedulerHitInfo p0 = global::Java.Lang.Object.GetObject<global::Com.Devexpress.Scheduler.Views.Hittesting.SchedulerHitInfo> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.LongPress (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cache for the longPress method ID, filled on the first outgoing call.
		/// </summary>
		IntPtr id_longPress_Lcom_devexpress_scheduler_views_hittesting_SchedulerHitInfo_;
		public unsafe void LongPress (global::Com.Devexpress.Scheduler.Views.Hittesting.SchedulerHitInfo p0)
		{
			if (id_longPress_Lcom_devexpress_scheduler_views_hittesting_SchedulerHitInfo_ == IntPtr.Zero)
				id_longPress_Lcom_devexpress_scheduler_views_hittesting_SchedulerHitInfo_ = JNIEnv.GetMethodID (class_ref, "longPress", "(Lcom/devexpress/scheduler/views/hittesting/SchedulerHitInfo;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_longPress_Lcom_devexpress_scheduler_views_hittesting_SchedulerHitInfo_, __args);
		}

		/// <summary>
		/// tap follows the same pattern as doubleTap and longPress in both directions.
		/// </summary>
		static Delegate cb_tap_Lcom_devexpress_scheduler_views_hittesting_SchedulerHitInfo_;
#pragma warning disable 0169
		static Delegate GetTap_Lcom_devexpress_scheduler_views_hittesting_SchedulerHitInfo_Handler ()
		{
			if (cb_tap_Lcom_devexpress_scheduler_views_hittesting_SchedulerHitInfo_ == null)
				cb_tap_Lcom_devexpress_scheduler_views_hittesting_SchedulerHitInfo_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_Tap_Lcom_devexpress_scheduler_views_hittesting_SchedulerHitInfo_);
			return cb_tap_Lcom_devexpress_scheduler_views_hittesting_SchedulerHitInfo_;
		}

		static void n_Tap_Lcom_devexpress_scheduler_views_hittesting_SchedulerHitInfo_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			INativeGestureListener __this = global::Java.Lang.Object.GetObject<DevExpress.XamarinAndroid.Scheduler.Interop.INativeGestureListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Devexpress.Scheduler.Views.Hittesting.SchedulerHitInfo p0 = global::Java.Lang.Object.GetObject<global::Com.Devexpress.Scheduler.Views.Hittesting.SchedulerHitInfo> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.Tap (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cache for the tap method ID, filled on the first outgoing call.
		/// </summary>
		IntPtr id_tap_Lcom_devexpress_scheduler_views_hittesting_SchedulerHitInfo_;
		public unsafe void Tap (global::Com.Devexpress.Scheduler.Views.Hittesting.SchedulerHitInfo p0)
		{
			if (id_tap_Lcom_devexpress_scheduler_views_hittesting_SchedulerHitInfo_ == IntPtr.Zero)
				id_tap_Lcom_devexpress_scheduler_views_hittesting_SchedulerHitInfo_ = JNIEnv.GetMethodID (class_ref, "tap", "(Lcom/devexpress/scheduler/views/hittesting/SchedulerHitInfo;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_tap_Lcom_devexpress_scheduler_views_hittesting_SchedulerHitInfo_, __args);
		}

	}

	/// <summary>
	/// Wraps the hit info of one double-tap callback. The implementor creates a new instance for
	/// each event it raises.
	/// </summary>
	public class DoubleTapEventArgs : global::System.EventArgs {

		public DoubleTapEventArgs (global::Com.Devexpress.Scheduler.Views.Hittesting.SchedulerHitInfo p0)
		{
			this.p0 = p0;
		}
		global::Com.Devexpress.Scheduler.Views.Hittesting.SchedulerHitInfo p0;
	}

	/// <summary>
	/// Wraps the hit info of one long-press callback. A new instance is created for each event.
	/// </summary>
	public class LongPressEventArgs : global::System.EventArgs {

		public LongPressEventArgs (global::Com.Devexpress.Scheduler.Views.Hittesting.SchedulerHitInfo p0)
		{
			this.p0 = p0;
		}
		global::Com.Devexpress.Scheduler.Views.Hittesting.SchedulerHitInfo p0;
	}

	/// <summary>
	/// Wraps the hit info of one tap callback. A new instance is created for each event.
	/// </summary>
	public class TapEventArgs : global::System.EventArgs {

		public TapEventArgs (global::Com.Devexpress.Scheduler.Views.Hittesting.SchedulerHitInfo p0)
		{
			this.p0 = p0;
		}
		global::Com.Devexpress.Scheduler.Views.Hittesting.SchedulerHitInfo p0;
	}
}
