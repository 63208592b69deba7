/*
 * Wraps a Java cell view-info object and exposes one value, the bottom border color, as a
 * read-write int property that forwards every get and set to the Java getter and setter. The
 * static _members table holds the Java class and method IDs that the constructors and property
 * use. Each accessor has a static n_ callback and a lazily built delegate, which let Java calls on
 * a managed subclass reach that subclass's override.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace DevExpress.XamarinAndroid.Scheduler.Visual.Data {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.devexpress.scheduler.viewInfos.cells']/class[@name='CellViewInfo']"
	[global::Android.Runtime.Register ("com/devexpress/scheduler/viewInfos/cells/CellViewInfo", DoNotGenerateAcw=true)]
	public class CellViewInfo : global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.ItemViewInfo {

		/// <summary>
		/// Returns this class's own JNI class handle, hiding the parent's class_ref.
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
			// ThresholdClass and ThresholdType identify the Java class and managed type this
			// wrapper was registered for, so the runtime can tell whether an instance is a managed
			// subclass.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used by the runtime to wrap an existing Java cell object without creating a new one.
		/// </summary>
		protected CellViewInfo (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe CellViewInfo ()
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Skips creation when Java already built the object and is activating this managed
			// peer.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// Keyed on GetType(), so a subclass gets its own Java class; the handle is set in
				// between so that FinishCreateInstance works on this wrapper.
				var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}

		/// <summary>
		/// Cached getBottomBorderColor callback, shared across instances and built on first
		/// request.
		/// </summary>
		static Delegate cb_getBottomBorderColor;
#pragma warning disable 0169
		static Delegate GetGetBottomBorderColorHandler ()
		{
			if (cb_getBottomBorderColor == null)
				cb_getBottomBorderColor = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetBottomBorderColor);
			// Returned to the runtime, which registers it as the native implementation of
			// getBottomBorderColor for managed subclasses.
			return cb_getBottomBorderColor;
		}

		static int n_GetBottomBorderColor (IntPtr jnienv, IntPtr native__this)
		{
			// native__this is borrowed from the JNI call, so it is wrapped with DoNotTransfer, and
			// the virtual property then runs any override.
			var __this = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.CellViewInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.BottomBorderColor;
		}
#pragma warning restore 0169

		static Delegate cb_setBottomBorderColor_I;
#pragma warning disable 0169
		static Delegate GetSetBottomBorderColor_IHandler ()
		{
			if (cb_setBottomBorderColor_I == null)
				cb_setBottomBorderColor_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetBottomBorderColor_I);
			return cb_setBottomBorderColor_I;
		}

		static void n_SetBottomBorderColor_I (IntPtr jnienv, IntPtr native__this, int bottomBorderColor)
		{
			var __this = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.CellViewInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The int from Java is assigned unchanged, for example 0 arrives as 0.
			__this.BottomBorderColor = bottomBorderColor;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.scheduler.viewInfos.cells']/class[@name='CellViewInfo']/method[@name='getBottomBorderColor' and count(parameter)=0]"
		public virtual unsafe int BottomBorderColor {
			[Register ("getBottomBorderColor", "()I", "GetGetBottomBorderColorHandler")]
			get {
				const string __id = "getBottomBorderColor.()I";
				try {
					// Calls virtually for a plain CellViewInfo and non-virtually on this Java
					// class for a managed subclass, so an override calling base does not recurse
					// through Java.
					int __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
					return __rm;
				} finally {
				}
			}
			[Register ("setBottomBorderColor", "(I)V", "GetSetBottomBorderColor_IHandler")]
			set {
				const string __id = "setBottomBorderColor.(I)V";
				try {
					// One stack slot for the single int of the (I)V signature; it only has to live
					// until the Java call returns.
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (value);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
				}
			}
		}

		/// <summary>
		/// Links this wrapper to its Java class name; the property and constructors look up their
		/// method IDs here.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/devexpress/scheduler/viewInfos/cells/CellViewInfo", typeof (CellViewInfo));
	}
}
