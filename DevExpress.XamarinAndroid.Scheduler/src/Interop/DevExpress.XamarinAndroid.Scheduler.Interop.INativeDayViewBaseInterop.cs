/*
 * Wraps a Java object that implements the day-view interop interface so managed code can call it,
 * and routes calls from Java back to a managed implementation. The constructor checks the handle
 * against the registered Java class, then keeps a global reference to the object's runtime class.
 * Outgoing calls look up method IDs against that reference and cache them per instance. The static
 * n_ methods are the incoming Java-to-managed entry points, reached through delegates that are
 * created lazily. Dispose releases the global class reference.
 */
using System;

using Android.Runtime;

namespace DevExpress.XamarinAndroid.Scheduler.Interop {
	[Register ("com/devexpress/scheduler/views/interop/NativeDayViewBaseInterop", DoNotGenerateAcw=true)]
	internal class INativeDayViewBaseInteropInvoker : global::Java.Lang.Object, global::DevExpress.XamarinAndroid.Scheduler.Interop.INativeDayViewBaseInterop {
		/// <summary>
		/// Class registered in _members, used only by Validate; unlike class_ref, it is not the
		/// runtime class of a particular instance.
		/// </summary>
		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Global reference owned by this instance; the method IDs are resolved against it, and
		/// Dispose frees it.
		/// </summary>
		IntPtr class_ref;

		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		public static DevExpress.XamarinAndroid.Scheduler.Interop.INativeDayViewBaseInterop GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<DevExpress.XamarinAndroid.Scheduler.Interop.INativeDayViewBaseInterop> (handle, transfer);
		}

		/// <summary>
		/// Runs inside the base-constructor argument, so a handle of the wrong Java type throws
		/// InvalidCastException before any wrapper state is set up.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.devexpress.scheduler.views.interop.NativeDayViewBaseInterop"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// Zeroing after the delete means a second Dispose skips DeleteGlobalRef instead of
			// freeing the same reference twice.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public INativeDayViewBaseInteropInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass yields a local reference, valid only in the current JNI frame, so it
			// is promoted to a global one and the local is freed at once.
			IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate cb_dayViewTopRowIndexChanged_D;
#pragma warning disable 0169
		/// <summary>
		/// Builds the callback delegate on first request and reuses it afterwards.
		/// </summary>
		static Delegate GetDayViewTopRowIndexChanged_DHandler ()
		{
			if (cb_dayViewTopRowIndexChanged_D == null)
				cb_dayViewTopRowIndexChanged_D = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPD_V) n_DayViewTopRowIndexChanged_D);
			return cb_dayViewTopRowIndexChanged_D;
		}

		/// <summary>
		/// Looks up the managed peer without taking ownership of native__this, because the Java
		/// caller still holds it, then forwards p0.
		/// </summary>
		static void n_DayViewTopRowIndexChanged_D (IntPtr jnienv, IntPtr native__this, double p0)
		{
			DevExpress.XamarinAndroid.Scheduler.Interop.INativeDayViewBaseInterop __this = global::Java.Lang.Object.GetObject<DevExpress.XamarinAndroid.Scheduler.Interop.INativeDayViewBaseInterop> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.DayViewTopRowIndexChanged (p0);
		}
#pragma warning restore 0169

		IntPtr id_dayViewTopRowIndexChanged_D;
		public unsafe void DayViewTopRowIndexChanged (double p0)
		{
			// "(D)V" is the JNI signature for one double argument and a void return; the ID is
			// resolved once per instance.
			if (id_dayViewTopRowIndexChanged_D == IntPtr.Zero)
				id_dayViewTopRowIndexChanged_D = JNIEnv.GetMethodID (class_ref, "dayViewTopRowIndexChanged", "(D)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_dayViewTopRowIndexChanged_D, __args);
		}

		static Delegate cb_requestContainers_I;
#pragma warning disable 0169
		static Delegate GetRequestContainers_IHandler ()
		{
			if (cb_requestContainers_I == null)
				cb_requestContainers_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_L) n_RequestContainers_I);
			return cb_requestContainers_I;
		}

		static IntPtr n_RequestContainers_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			DevExpress.XamarinAndroid.Scheduler.Interop.INativeDayViewBaseInterop __this = global::Java.Lang.Object.GetObject<DevExpress.XamarinAndroid.Scheduler.Interop.INativeDayViewBaseInterop> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// NewArray turns the managed result into a Java array and returns its handle to the
			// Java caller.
			return JNIEnv.NewArray (__this.RequestContainers (p0));
		}
#pragma warning restore 0169

		IntPtr id_requestContainers_I;
		/// <summary>
		/// The call returns a local reference to a Java array; GetArray takes ownership of it
		/// (TransferLocalRef) and converts each element to a managed DayContainerViewInfo.
		/// </summary>
		public unsafe DevExpress.XamarinAndroid.Scheduler.Visual.Data.DayContainerViewInfo[] RequestContainers (int p0)
		{
			if (id_requestContainers_I == IntPtr.Zero)
				id_requestContainers_I = JNIEnv.GetMethodID (class_ref, "requestContainers", "(I)[Lcom/devexpress/scheduler/viewInfos/containers/DayContainerViewInfo;");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			return (DevExpress.XamarinAndroid.Scheduler.Visual.Data.DayContainerViewInfo[]) JNIEnv.GetArray (JNIEnv.CallObjectMethod  (((global::Java.Lang.Object) this).Handle, id_requestContainers_I, __args), JniHandleOwnership.TransferLocalRef, typeof (DevExpress.XamarinAndroid.Scheduler.Visual.Data.DayContainerViewInfo));
		}

		/// <summary>
		/// Both java_class_ref and JniPeerMembers read from this table, which binds the Java class
		/// name to this managed type.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members =
			new global::Android.Runtime.XAPeerMembers ("com/devexpress/scheduler/views/interop/NativeDayViewBaseInterop", typeof (INativeDayViewBaseInteropInvoker));
	}
}
