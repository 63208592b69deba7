/*
 * Wraps a Java date-header container view-info class that adds nothing to the header container it
 * derives from. The static _members table gives the runtime this class's JNI handle and managed
 * type. The constructors either wrap an existing Java object or create a new one through the Java
 * no-argument constructor.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace DevExpress.XamarinAndroid.Scheduler.Visual.Data {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.devexpress.scheduler.viewInfos.containers']/class[@name='DateHeaderContainerViewInfo']"
	[global::Android.Runtime.Register ("com/devexpress/scheduler/viewInfos/containers/DateHeaderContainerViewInfo", DoNotGenerateAcw=true)]
	public class DateHeaderContainerViewInfo : global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.HeaderContainerViewInfo {

		/// <summary>
		/// Hides the parent's class_ref with the handle of this exact Java class.
		/// </summary>
		internal static new IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			// Reports typeof(DateHeaderContainerViewInfo), so the runtime can spot a managed
			// subclass by comparing it with GetType().
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java object; transfer states whether the JNI reference is taken over.
		/// </summary>
		protected DateHeaderContainerViewInfo (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe DateHeaderContainerViewInfo ()
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle is present when Java created the object first, so no second Java instance
			// is made.
			if (Handle != IntPtr.Zero)
				return;

			try {
				var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
				// Takes over the local reference from StartCreateInstance before
				// FinishCreateInstance runs, keeping the required call order.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}

		/// <summary>
		/// Binds this wrapper to its Java class name for all JNI lookups.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/devexpress/scheduler/viewInfos/containers/DateHeaderContainerViewInfo", typeof (DateHeaderContainerViewInfo));
	}
}
