/*
 * Exposes the Java class com/devexpress/scheduler/viewInfos/cells/MonthCellViewInfo to C#, adding
 * one int property, DayHeaderHeight, to DayNumberCellViewInfo. Reads and writes of the property go
 * through _members to the Java getter and setter. The static n_ callbacks and their cached
 * delegates let Java reach an override of DayHeaderHeight in a managed subclass. The parameterless
 * constructor creates the backing Java object unless a Java handle is already attached.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using Android.Runtime;
using Java.Interop;

namespace DevExpress.XamarinAndroid.Scheduler.Visual.Data {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.devexpress.scheduler.viewInfos.cells']/class[@name='MonthCellViewInfo']"
	[global::Android.Runtime.Register ("com/devexpress/scheduler/viewInfos/cells/MonthCellViewInfo", DoNotGenerateAcw=true)]
	public class MonthCellViewInfo : global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.DayNumberCellViewInfo {
		/// <summary>
		/// Shared class and method lookups for every member here, keyed by the Java class name,
		/// which must match the Java side exactly.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/devexpress/scheduler/viewInfos/cells/MonthCellViewInfo", typeof (MonthCellViewInfo));

		/// <summary>
		/// Hides the inherited class_ref, so code using this type gets the JNI class reference of
		/// MonthCellViewInfo rather than that of its parent.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java object. The transfer value says whether this peer takes over the
		/// passed JNI reference.
		/// </summary>
		protected MonthCellViewInfo (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.devexpress.scheduler.viewInfos.cells']/class[@name='MonthCellViewInfo']/constructor[@name='MonthCellViewInfo' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe MonthCellViewInfo () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "()V";

			// A handle is already set when Java created the object and is activating its managed
			// peer. Creating a second Java object here would orphan the first one.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			// Passing the runtime type lets a managed subclass start its own Java wrapper class
			// instead of the base Java class. SetHandle turns the local reference into one owned
			// by this peer before FinishCreateInstance runs the "()V" constructor.
			var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), null);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance (__id, this, null);
		}

		static Delegate cb_getDayHeaderHeight;
#pragma warning disable 0169
		static Delegate GetGetDayHeaderHeightHandler ()
		{
			// The delegate is built on first request and cached in the static field, so every
			// later native registration reuses it.
			if (cb_getDayHeaderHeight == null)
				cb_getDayHeaderHeight = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetDayHeaderHeight);
			return cb_getDayHeaderHeight;
		}

		static int n_GetDayHeaderHeight (IntPtr jnienv, IntPtr native__this)
		{
			// Java keeps ownership of native__this, hence DoNotTransfer. The call then goes
			// through the virtual property, so a subclass override answers Java.
			global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.MonthCellViewInfo __this = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.MonthCellViewInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.DayHeaderHeight;
		}
#pragma warning restore 0169

		static Delegate cb_setDayHeaderHeight_I;
#pragma warning disable 0169
		static Delegate GetSetDayHeaderHeight_IHandler ()
		{
			if (cb_setDayHeaderHeight_I == null)
				cb_setDayHeaderHeight_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetDayHeaderHeight_I);
			return cb_setDayHeaderHeight_I;
		}

		static void n_SetDayHeaderHeight_I (IntPtr jnienv, IntPtr native__this, int dayHeaderHeight)
		{
			global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.MonthCellViewInfo __this = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.MonthCellViewInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.DayHeaderHeight = dayHeaderHeight;
		}
#pragma warning restore 0169

		public virtual unsafe int DayHeaderHeight {
			[Register ("getDayHeaderHeight", "()I", "GetGetDayHeaderHeightHandler")]
			get { return _members.InstanceMethods.InvokeVirtualInt32Method ("getDayHeaderHeight.()I", this, null); }
			[Register ("setDayHeaderHeight", "(I)V", "GetSetDayHeaderHeight_IHandler")]
			set { JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				// Packs the single int into one stack slot. For example, setting 24 calls Java
				// setDayHeaderHeight(24).
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setDayHeaderHeight.(I)V", this, __args); }
		}
	}
}
