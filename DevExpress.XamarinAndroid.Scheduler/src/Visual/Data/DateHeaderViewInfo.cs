/*
 * Wraps a Java date-header view-info class that declares no members beyond those of the header
 * view-info it derives from. The static _members table supplies the JNI class handle and managed
 * type the runtime needs. The constructors either wrap an existing Java object or create a new one
 * through the Java no-argument constructor.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace DevExpress.XamarinAndroid.Scheduler.Visual.Data {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.devexpress.scheduler.viewInfos.headers']/class[@name='DateHeaderViewInfo']"
	[global::Android.Runtime.Register ("com/devexpress/scheduler/viewInfos/headers/DateHeaderViewInfo", DoNotGenerateAcw=true)]
	public class DateHeaderViewInfo : global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.HeaderViewInfo {

		/// <summary>
		/// Hides the parent's class_ref, returning this Java class's own handle.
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
			// Returns the registered managed type, typeof(DateHeaderViewInfo), for comparison with
			// the instance's real type.
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used to wrap a Java date header object that already exists.
		/// </summary>
		protected DateHeaderViewInfo (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe DateHeaderViewInfo ()
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Skips creation when Java is activating this peer for an object it already built.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// Keyed on GetType(), so a managed subclass gets its own Java class; Start,
				// SetHandle and Finish must run in this order.
				var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}

		/// <summary>
		/// Ties this wrapper to its Java class name; all JNI lookups for this type use it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/devexpress/scheduler/viewInfos/headers/DateHeaderViewInfo", typeof (DateHeaderViewInfo));
	}
}
