/*
 * Exposes one no-argument Java callback, idle, in both directions. Java reaches a .NET
 * implementation through the delegate cached by GetIdleHandler, whose n_Idle resolves the receiver
 * and calls Idle. .NET reaches a Java implementation through INativeIdleProviderInvoker. The
 * invoker checks that the wrapped handle implements the Java interface and keeps a global
 * reference to the object's concrete class for method lookup. It releases that reference when
 * disposed.
 */
using System;
using Android.Runtime;

namespace DevExpress.XamarinAndroid.Scheduler.Interop {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.devexpress.scheduler.views.interop']/interface[@name='NativeIdleProvider']"
	[Register ("com/devexpress/scheduler/views/interop/NativeIdleProvider", "", "DevExpress.XamarinAndroid.Scheduler.Interop.INativeIdleProviderInvoker")]
	public interface INativeIdleProvider : IJavaObject, IJavaPeerable {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.scheduler.views.interop']/interface[@name='NativeIdleProvider']/method[@name='idle' and count(parameter)=0]"
		[Register ("idle", "()V", "GetIdleHandler:DevExpress.XamarinAndroid.Scheduler.Interop.INativeIdleProviderInvoker, DevExpress.Xamarin.Android.Scheduler")]
		void Idle ();
	}

	/// <summary>
	/// Wraps a Java object implementing the idle interface, in the same way as the gesture-listener
	/// invoker.
	/// </summary>
	[global::Android.Runtime.Register ("com/devexpress/scheduler/views/interop/NativeIdleProvider", DoNotGenerateAcw=true)]
	internal class INativeIdleProviderInvoker : global::Java.Lang.Object, INativeIdleProvider {

		static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/devexpress/scheduler/views/interop/NativeIdleProvider", typeof (INativeIdleProviderInvoker));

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

		public static INativeIdleProvider GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<INativeIdleProvider> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.devexpress.scheduler.views.interop.NativeIdleProvider"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// Deletes the global class reference only once. Zeroing the field makes a repeated
			// disposal skip the delete.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		/// <summary>
		/// Validate runs before the base constructor, so a handle of another Java type throws
		/// InvalidCastException before any reference is kept.
		/// </summary>
		public INativeIdleProviderInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			// Promoted from the local reference so that it stays valid for later Idle calls. The
			// local reference is freed immediately afterwards.
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate cb_idle;
#pragma warning disable 0169
		static Delegate GetIdleHandler ()
		{
			// Built once and shared by every instance. The _JniMarshal_PP_V cast fixes the native
			// signature: environment and receiver in, nothing returned.
			if (cb_idle == null)
				cb_idle = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_Idle);
			return cb_idle;
		}

		/// <summary>
		/// Called by Java on a .NET implementation. The receiver handle is borrowed, so
		/// DoNotTransfer leaves its ownership with Java.
		/// </summary>
		static void n_Idle (IntPtr jnienv, IntPtr native__this)
		{
			INativeIdleProvider __this = global::Java.Lang.Object.GetObject<DevExpress.XamarinAndroid.Scheduler.Interop.INativeIdleProvider> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Idle ();
		}
#pragma warning restore 0169

		IntPtr id_idle;
		public void Idle ()
		{
			// The method ID is looked up on the first call only and then reused. The "()V"
			// signature must match the Java declaration of idle.
			if (id_idle == IntPtr.Zero)
				id_idle = JNIEnv.GetMethodID (class_ref, "idle", "()V");
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_idle);
		}

	}
}
