/*
 * Bridges a Java month-view interface with three operations: a reset request, an integer-keyed
 * request for an array of week-container view infos, and a double-valued viewport update that
 * returns a list of them. Java calls into a .NET implementation through the cached Get…Handler
 * delegates. The n_ methods they wrap convert the managed results into a new Java array or a local
 * Java list handle. .NET calls into a Java implementation through INativeMonthViewInteropInvoker,
 * which caches each method ID and converts the returned Java array or ArrayList back to managed
 * form.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace DevExpress.XamarinAndroid.Scheduler.Interop {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.devexpress.scheduler.views.interop']/interface[@name='NativeMonthViewInterop']"
	[Register ("com/devexpress/scheduler/views/interop/NativeMonthViewInterop", "", "DevExpress.XamarinAndroid.Scheduler.Interop.INativeMonthViewInteropInvoker")]
	public interface INativeMonthViewInterop : IJavaObject, IJavaPeerable {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.scheduler.views.interop']/interface[@name='NativeMonthViewInterop']/method[@name='requestReset' and count(parameter)=0]"
		[Register ("requestReset", "()V", "GetRequestResetHandler:DevExpress.XamarinAndroid.Scheduler.Interop.INativeMonthViewInteropInvoker, DevExpress.Xamarin.Android.Scheduler")]
		void RequestReset ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.scheduler.views.interop']/interface[@name='NativeMonthViewInterop']/method[@name='requestWeekContainers' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("requestWeekContainers", "(I)[Lcom/devexpress/scheduler/viewInfos/containers/WeekContainerViewInfo;", "GetRequestWeekContainers_IHandler:DevExpress.XamarinAndroid.Scheduler.Interop.INativeMonthViewInteropInvoker, DevExpress.Xamarin.Android.Scheduler")]
		global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.WeekContainerViewInfo[] RequestWeekContainers (int p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.scheduler.views.interop']/interface[@name='NativeMonthViewInterop']/method[@name='updateAppointmentViewPort' and count(parameter)=1 and parameter[1][@type='double']]"
		[Register ("updateAppointmentViewPort", "(D)Ljava/util/ArrayList;", "GetUpdateAppointmentViewPort_DHandler:DevExpress.XamarinAndroid.Scheduler.Interop.INativeMonthViewInteropInvoker, DevExpress.Xamarin.Android.Scheduler")]
		global::System.Collections.Generic.IList<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.WeekContainerViewInfo> UpdateAppointmentViewPort (double p0);
	}

	/// <summary>
	/// Wraps a Java object that implements the month-view interface. As with the other invokers,
	/// construction validates the handle and keeps its concrete class as a global reference until
	/// Dispose.
	/// </summary>
	[global::Android.Runtime.Register ("com/devexpress/scheduler/views/interop/NativeMonthViewInterop", DoNotGenerateAcw=true)]
	internal class INativeMonthViewInteropInvoker : global::Java.Lang.Object, INativeMonthViewInterop {

		static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/devexpress/scheduler/views/interop/NativeMonthViewInterop", typeof (INativeMonthViewInteropInvoker));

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
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		public static INativeMonthViewInterop GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<INativeMonthViewInterop> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.devexpress.scheduler.views.interop.NativeMonthViewInterop"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public INativeMonthViewInteropInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// The local class reference is promoted to a global one for later method lookups and
			// then freed at once.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate cb_requestReset;
#pragma warning disable 0169
		static Delegate GetRequestResetHandler ()
		{
			// Delegate built on first request and shared by all instances. _JniMarshal_PP_V takes
			// the environment and receiver and returns nothing.
			if (cb_requestReset == null)
				cb_requestReset = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_RequestReset);
			return cb_requestReset;
		}

		/// <summary>
		/// Java-to-.NET entry for requestReset. The receiver is borrowed, so its ownership stays
		/// with Java.
		/// </summary>
		static void n_RequestReset (IntPtr jnienv, IntPtr native__this)
		{
			INativeMonthViewInterop __this = global::Java.Lang.Object.GetObject<DevExpress.XamarinAndroid.Scheduler.Interop.INativeMonthViewInterop> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.RequestReset ();
		}
#pragma warning restore 0169

		IntPtr id_requestReset;
		public void RequestReset ()
		{
			// The method ID is resolved once per instance. The call passes no arguments and
			// expects no result.
			if (id_requestReset == IntPtr.Zero)
				id_requestReset = JNIEnv.GetMethodID (class_ref, "requestReset", "()V");
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_requestReset);
		}

		static Delegate cb_requestWeekContainers_I;
#pragma warning disable 0169
		static Delegate GetRequestWeekContainers_IHandler ()
		{
			// The _JniMarshal_PPI_L cast gives the native signature: environment, receiver and an
			// int in, and an object reference out.
			if (cb_requestWeekContainers_I == null)
				cb_requestWeekContainers_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_L) n_RequestWeekContainers_I);
			return cb_requestWeekContainers_I;
		}

		static IntPtr n_RequestWeekContainers_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			INativeMonthViewInterop __this = global::Java.Lang.Object.GetObject<DevExpress.XamarinAndroid.Scheduler.Interop.INativeMonthViewInterop> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Each call builds a new Java array from the managed array that the implementation
			// returns, and hands its handle back to Java.
			return JNIEnv.NewArray (__this.RequestWeekContainers (p0));
		}
#pragma warning restore 0169

		IntPtr id_requestWeekContainers_I;
		public unsafe global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.WeekContainerViewInfo[] RequestWeekContainers (int p0)
		{
			if (id_requestWeekContainers_I == IntPtr.Zero)
				id_requestWeekContainers_I = JNIEnv.GetMethodID (class_ref, "requestWeekContainers", "(I)[Lcom/devexpress/scheduler/viewInfos/containers/WeekContainerViewInfo;");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			// CallObjectMethod returns a local reference. TransferLocalRef hands it to GetArray,
			// which builds a managed WeekContainerViewInfo[] from the Java array and takes over
			// that reference.
			return (global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.WeekContainerViewInfo[]) JNIEnv.GetArray (JNIEnv.CallObjectMethod  (((global::Java.Lang.Object) this).Handle, id_requestWeekContainers_I, __args), JniHandleOwnership.TransferLocalRef, typeof (global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.WeekContainerViewInfo));
		}

		static Delegate cb_updateAppointmentViewPort_D;
#pragma warning disable 0169
		static Delegate GetUpdateAppointmentViewPort_DHandler ()
		{
			// The _JniMarshal_PPD_L cast gives the native signature: a double in and an object
			// reference out.
			if (cb_updateAppointmentViewPort_D == null)
				cb_updateAppointmentViewPort_D = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPD_L) n_UpdateAppointmentViewPort_D);
			return cb_updateAppointmentViewPort_D;
		}

		static IntPtr n_UpdateAppointmentViewPort_D (IntPtr jnienv, IntPtr native__this, double p0)
		{
			INativeMonthViewInterop __this = global::Java.Lang.Object.GetObject<DevExpress.XamarinAndroid.Scheduler.Interop.INativeMonthViewInterop> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// ToLocalJniHandle turns the managed list returned by the implementation into a Java
			// list and returns it as a local reference for Java to receive.
			return Android.Runtime.JavaList<DevExpress.XamarinAndroid.Scheduler.Visual.Data.WeekContainerViewInfo>.ToLocalJniHandle (__this.UpdateAppointmentViewPort (p0));
		}
#pragma warning restore 0169

		IntPtr id_updateAppointmentViewPort_D;
		public unsafe global::System.Collections.Generic.IList<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.WeekContainerViewInfo> UpdateAppointmentViewPort (double p0)
		{
			if (id_updateAppointmentViewPort_D == IntPtr.Zero)
				id_updateAppointmentViewPort_D = JNIEnv.GetMethodID (class_ref, "updateAppointmentViewPort", "(D)Ljava/util/ArrayList;");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			// FromJniHandle wraps the returned ArrayList handle in a managed list.
			// TransferLocalRef gives it ownership of that local reference.
			return Android.Runtime.JavaList<DevExpress.XamarinAndroid.Scheduler.Visual.Data.WeekContainerViewInfo>.FromJniHandle (JNIEnv.CallObjectMethod  (((global::Java.Lang.Object) this).Handle, id_updateAppointmentViewPort_D, __args), JniHandleOwnership.TransferLocalRef);
		}

	}
}
