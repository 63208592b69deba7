/*
 * Exposes a Java horizontal scroll view that is built for a day view, so C# code can call its
 * methods and C# subclasses can override them. DayViewBase.HorizontalScrollView returns an
 * instance of this type. Its constructor takes the Context and the owning DayViewBase, creates the
 * Java object, and binds its handle before the Java constructor runs. Each public member calls the
 * matching Java method through the shared _members table. Each n_ callback lets Java reach a C#
 * override of hit testing, layout reset, time position, top row or container updates.
 */
using Android.Runtime;
using System;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.OS;
using Java.Interop;
using DevExpress.XamarinAndroid.Scheduler;
using DevExpress.XamarinAndroid.Scheduler.Visual.Data;

namespace DevExpress.XamarinAndroid.Scheduler.Visual {

	/// <summary>
	/// DoNotGenerateAcw = true binds this type to an existing Java class instead of building a
	/// wrapper class for it.
	/// </summary>
	[Register ("com/devexpress/scheduler/views/DayViewHorizontalScrollView", DoNotGenerateAcw = true)]
	public class DayViewHorizontalScrollView : HorizontalScrollView {
		/// <summary>
		/// Shared class reference and method-ID cache for every call this type makes into Java.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/devexpress/scheduler/views/DayViewHorizontalScrollView", typeof (DayViewHorizontalScrollView));

		/// <summary>
		/// Cached callback delegate for CalcHitInfo. It stays null until GetCalcHitInfo_IIHandler
		/// first runs.
		/// </summary>
		static Delegate? cb_calcHitInfo_II;

		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Gives the interop runtime this type's own peer-member table.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType identify this binding's Java class and managed type for
		/// the base object. A C# subclass therefore still reaches this class's Java implementation.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java object. transfer decides whether this peer owns the reference or
		/// only borrows it.
		/// </summary>
		protected DayViewHorizontalScrollView (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[Register (".ctor", "(Landroid/content/Context;Lcom/devexpress/scheduler/views/DayViewBase;)V", "")]
		public unsafe DayViewHorizontalScrollView (global::Android.Content.Context? context, global::DevExpress.XamarinAndroid.Scheduler.Visual.DayViewBase? dayView) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Skips creation when the runtime has already attached this peer to a Java object.
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				__args [1] = new JniArgumentValue ((dayView == null) ? IntPtr.Zero : ((global::Java.Lang.Object) dayView).Handle);
				// Passing the runtime type gives a C# subclass its own Java counterpart. Binding
				// the handle before FinishCreateInstance lets callbacks made from the Java
				// constructor find this peer.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/content/Context;Lcom/devexpress/scheduler/views/DayViewBase;)V", ((object) this).GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Landroid/content/Context;Lcom/devexpress/scheduler/views/DayViewBase;)V", this, __args);
			} finally {
				global::System.GC.KeepAlive (context);
				// Both wrappers stay alive until the Java constructor has read their handles. A
				// null dayView is sent as a zero handle.
				global::System.GC.KeepAlive (dayView);
			}
		}

#pragma warning disable 0169
		/// <summary>
		/// Found by name through CalcHitInfo's Register attribute. The static field keeps the
		/// delegate alive while Java holds a pointer to it.
		/// </summary>
		static Delegate GetCalcHitInfo_IIHandler ()
		{
			if (cb_calcHitInfo_II == null)
				cb_calcHitInfo_II = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPII_L) n_CalcHitInfo_II);
			return cb_calcHitInfo_II;
		}

		/// <summary>
		/// Entered from Java when a C# subclass overrides CalcHitInfo. The Java caller keeps
		/// ownership of native__this.
		/// </summary>
		static IntPtr n_CalcHitInfo_II (IntPtr jnienv, IntPtr native__this, int x, int y)
		{
			var __this = global::Java.Lang.Object.GetObject<DevExpress.XamarinAndroid.Scheduler.Visual.DayViewHorizontalScrollView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Returns a new local reference to the hit info's Java object for the Java caller to
			// own.
			return JNIEnv.ToLocalJniHandle (__this.CalcHitInfo (x, y));
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.scheduler.views']/class[@name='DayViewHorizontalScrollView']/method[@name='calcHitInfo' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='int']]"
		[Register ("calcHitInfo", "(II)Lcom/devexpress/scheduler/views/hittesting/SchedulerHitInfo;", "GetCalcHitInfo_IIHandler")]
		public virtual unsafe global::Com.Devexpress.Scheduler.Views.Hittesting.SchedulerHitInfo CalcHitInfo (int x, int y)
		{
			const string __id = "calcHitInfo.(II)Lcom/devexpress/scheduler/views/hittesting/SchedulerHitInfo;";
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue (x);
			__args [1] = new JniArgumentValue (y);
			// For a C# subclass, the call goes to this Java class's implementation, so a base call
			// from an override does not re-enter n_CalcHitInfo_II. TransferLocalRef lets the
			// wrapper take over the returned reference.
			return global::Java.Lang.Object.GetObject<global::Com.Devexpress.Scheduler.Views.Hittesting.SchedulerHitInfo> (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args).Handle, JniHandleOwnership.TransferLocalRef)!;
		}

		static Delegate? cb_resetLayout;
#pragma warning disable 0169
		static Delegate GetResetLayoutHandler ()
		{
			if (cb_resetLayout == null)
				cb_resetLayout = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_ResetLayout);
			return cb_resetLayout;
		}

		/// <summary>
		/// Lets Java's resetLayout reach a C# override of ResetLayout.
		/// </summary>
		static void n_ResetLayout (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<DevExpress.XamarinAndroid.Scheduler.Visual.DayViewHorizontalScrollView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.ResetLayout ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.scheduler.views']/class[@name='DayViewHorizontalScrollView']/method[@name='resetLayout' and count(parameter)=0]"
		[Register ("resetLayout", "()V", "GetResetLayoutHandler")]
		public virtual unsafe void ResetLayout ()
		{
			const string __id = "resetLayout.()V";
			// The method takes no parameters, so null is passed in place of an argument array.
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
		}

		static Delegate? cb_setCurrentTimePosition_D;
#pragma warning disable 0169
		static Delegate GetSetCurrentTimePosition_DHandler ()
		{
			if (cb_setCurrentTimePosition_D == null)
				cb_setCurrentTimePosition_D = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPD_V) n_SetCurrentTimePosition_D);
			return cb_setCurrentTimePosition_D;
		}

		static void n_SetCurrentTimePosition_D (IntPtr jnienv, IntPtr native__this, double rowIndex)
		{
			var __this = global::Java.Lang.Object.GetObject<DevExpress.XamarinAndroid.Scheduler.Visual.DayViewHorizontalScrollView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Dispatches through the virtual member, so a C# override receives the row index sent
			// by Java.
			__this.SetCurrentTimePosition (rowIndex);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.scheduler.views']/class[@name='DayViewHorizontalScrollView']/method[@name='setCurrentTimePosition' and count(parameter)=1 and parameter[1][@type='double']]"
		[Register ("setCurrentTimePosition", "(D)V", "GetSetCurrentTimePosition_DHandler")]
		public virtual unsafe void SetCurrentTimePosition (double rowIndex)
		{
			const string __id = "setCurrentTimePosition.(D)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (rowIndex);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

		static Delegate? cb_setTopRowIndex_D;
#pragma warning disable 0169
		static Delegate GetSetTopRowIndex_DHandler ()
		{
			if (cb_setTopRowIndex_D == null)
				cb_setTopRowIndex_D = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPD_V) n_SetTopRowIndex_D);
			return cb_setTopRowIndex_D;
		}

		static void n_SetTopRowIndex_D (IntPtr jnienv, IntPtr native__this, double rowIndex)
		{
			var __this = global::Java.Lang.Object.GetObject<DevExpress.XamarinAndroid.Scheduler.Visual.DayViewHorizontalScrollView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Same callback pattern: find the managed peer, then call its virtual SetTopRowIndex.
			__this.SetTopRowIndex (rowIndex);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.scheduler.views']/class[@name='DayViewHorizontalScrollView']/method[@name='setTopRowIndex' and count(parameter)=1 and parameter[1][@type='double']]"
		[Register ("setTopRowIndex", "(D)V", "GetSetTopRowIndex_DHandler")]
		public virtual unsafe void SetTopRowIndex (double rowIndex)
		{
			const string __id = "setTopRowIndex.(D)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (rowIndex);
			// The row index is passed unchanged as a JNI double.
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

		static Delegate? cb_updateContainers_arrayLcom_devexpress_scheduler_viewInfos_containers_DayContainerViewInfo_Z;
#pragma warning disable 0169
		static Delegate GetUpdateContainers_arrayLcom_devexpress_scheduler_viewInfos_containers_DayContainerViewInfo_ZHandler ()
		{
			if (cb_updateContainers_arrayLcom_devexpress_scheduler_viewInfos_containers_DayContainerViewInfo_Z == null)
				cb_updateContainers_arrayLcom_devexpress_scheduler_viewInfos_containers_DayContainerViewInfo_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLZ_V) n_UpdateContainers_arrayLcom_devexpress_scheduler_viewInfos_containers_DayContainerViewInfo_Z);
			return cb_updateContainers_arrayLcom_devexpress_scheduler_viewInfos_containers_DayContainerViewInfo_Z;
		}

		static void n_UpdateContainers_arrayLcom_devexpress_scheduler_viewInfos_containers_DayContainerViewInfo_Z (IntPtr jnienv, IntPtr native__this, IntPtr native_containers, bool updateAllDayArea)
		{
			var __this = global::Java.Lang.Object.GetObject<DevExpress.XamarinAndroid.Scheduler.Visual.DayViewHorizontalScrollView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Copies the Java caller's array into a managed array without taking ownership of the
			// Java array.
			var containers = (global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.DayContainerViewInfo[]) JNIEnv.GetArray (native_containers, JniHandleOwnership.DoNotTransfer, typeof (global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.DayContainerViewInfo));
			__this.UpdateContainers (containers, updateAllDayArea);
			// Writes the managed elements back into the Java array, so replacements made by a C#
			// override reach the Java caller.
			if (containers != null) JNIEnv.CopyArray (containers, native_containers);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.scheduler.views']/class[@name='DayViewHorizontalScrollView']/method[@name='updateContainers' and count(parameter)=2 and parameter[1][@type='com.devexpress.scheduler.viewInfos.containers.DayContainerViewInfo[]'] and parameter[2][@type='boolean']]"
		[Register ("updateContainers", "([Lcom/devexpress/scheduler/viewInfos/containers/DayContainerViewInfo;Z)V", "GetUpdateContainers_arrayLcom_devexpress_scheduler_viewInfos_containers_DayContainerViewInfo_ZHandler")]
		public virtual unsafe void UpdateContainers (global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.DayContainerViewInfo[]? containers, bool updateAllDayArea)
		{
			const string __id = "updateContainers.([Lcom/devexpress/scheduler/viewInfos/containers/DayContainerViewInfo;Z)V";
			// Creates a Java array of the Java objects behind the managed elements.
			var native_containers = JNIEnv.NewArray (containers);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_containers);
				__args [1] = new JniArgumentValue (updateAllDayArea);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				if (containers != null) {
					// After Java returns, copies the array's elements back into containers so
					// elements Java replaced appear in the caller's array. The local array
					// reference is then released.
					JNIEnv.CopyArray (native_containers, containers);
					JNIEnv.DeleteLocalRef (native_containers);
				}
				// Keeps containers alive until the copy back has finished.
				global::System.GC.KeepAlive (containers);
			}
		}

	}
}
