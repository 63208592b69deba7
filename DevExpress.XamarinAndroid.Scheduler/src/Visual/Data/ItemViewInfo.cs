/*
 * Gives Java objects of class com/devexpress/scheduler/viewInfos/ItemViewInfo a concrete managed
 * peer type. It adds no members of its own and only supplies the peer lookup data the base class
 * needs.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using Android.Runtime;
using Java.Interop;

namespace DevExpress.XamarinAndroid.Scheduler.Visual.Data {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.devexpress.scheduler.viewInfos']/class[@name='ItemViewInfo']"
	[global::Android.Runtime.Register ("com/devexpress/scheduler/viewInfos/ItemViewInfo", DoNotGenerateAcw=true)]
	internal class ItemViewInfoInvoker : global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.ItemViewInfo {
		/// <summary>
		/// Binds this wrapper to the Java class name. The string must match the Java class exactly,
		/// or peer lookups fail at runtime.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/devexpress/scheduler/viewInfos/ItemViewInfo", typeof (ItemViewInfoInvoker));

		public ItemViewInfoInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
		{
		}

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}
	}
}
