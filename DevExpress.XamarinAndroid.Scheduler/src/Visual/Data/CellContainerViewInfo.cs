/*
 * Wraps a Java cell-container view-info class, a scrollable item container whose Java type
 * parameter T is bounded by the cell view-info class. The managed wrapper is not generic, so that
 * bound is recorded only as attribute metadata and is not checked here. It adds no properties: the
 * static _members table supplies the Java class handle and type identity, and the constructors
 * either wrap an existing Java object or create a new one.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace DevExpress.XamarinAndroid.Scheduler.Visual.Data {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.devexpress.scheduler.viewInfos.containers']/class[@name='CellContainerViewInfo']"
	// Metadata.xml XPath type parameter reference: path="/api/package[@name='com.devexpress.scheduler.viewInfos.containers']/class[@name='CellContainerViewInfo']/type-parameters/type-parameter[@name='T']"

	[Register ("com/devexpress/scheduler/viewInfos/containers/CellContainerViewInfo", DoNotGenerateAcw=true)]
	[global::Java.Interop.JavaTypeParameters (new string [] {"T extends com.devexpress.scheduler.viewInfos.cells.CellViewInfo"})]
	public class CellContainerViewInfo : global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.ScrollableItemContainerViewInfo {

		// Hides the parent's class_ref so that callers get the handle of this Java class, not of
		// the scrollable container parent.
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
			// Reports typeof(CellContainerViewInfo) from _members, letting the runtime tell a
			// managed subclass apart from this wrapper.
			get { return _members.ManagedPeerType; }
		}

		// Wraps an existing Java container object; transfer states who owns the passed JNI
		// reference afterwards.
		protected CellContainerViewInfo (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe CellContainerViewInfo ()
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Set already when Java created the object and is activating this managed peer, in
			// which case no new Java object is made.
			if (Handle != IntPtr.Zero)
				return;

			try {
				var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}

		// Binds this wrapper to its Java class name; all JNI lookups for this type go through it.
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/devexpress/scheduler/viewInfos/containers/CellContainerViewInfo", typeof (CellContainerViewInfo));
	}
}
