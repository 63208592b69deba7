/*
 * Exposes a Java day-view layout object to managed code over JNI, where each public property and
 * method forwards to its Java counterpart through the shared _members table, keyed by method name
 * plus JNI signature. In the other direction, Java calls into managed code through the static
 * Get...Handler methods. Each builds a delegate once and caches it in a cb_ field, and that
 * delegate points at an n_ callback, which finds the managed wrapper for the native handle and
 * calls the virtual managed member, so a managed override runs. Object arguments are passed as raw
 * handles, with GC.KeepAlive holding their wrappers until the Java call returns. Object and array
 * results are wrapped, and the wrapper takes over the returned local reference. The day-container
 * members use arrays or lists of DayContainerViewInfo in both directions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Android.Runtime;
using Java.Interop;


namespace DevExpress.XamarinAndroid.Scheduler.Visual.Data {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.devexpress.scheduler.viewInfos.views']/class[@name='DayViewInfoBase']"
	[global::Android.Runtime.Register ("com/devexpress/scheduler/viewInfos/views/DayViewInfoBase", DoNotGenerateAcw=true)]
	public unsafe class DayViewInfoBase : global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.SchedulerViewInfoBase {
		/// <summary>
		/// Single peer-member table for the Java class. Every instance call below looks up and
		/// caches its Java method here by the __id string. class_ref, JniPeerMembers,
		/// ThresholdClass and ThresholdType all read from it, so they always describe the same Java
		/// class.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/devexpress/scheduler/viewInfos/views/DayViewInfoBase", typeof (DayViewInfoBase));

		/// <summary>
		/// Cache for a callback delegate. Each cb_ field stays null until its Get...Handler runs,
		/// and that handler then stores and reuses the delegate. A delegate held in a static field
		/// is not collected while Java may still call through it.
		/// </summary>
		static Delegate cb_getAllDayAppointmentHeight;
		static Delegate cb_setAllDayAppointmentHeight_I;
		static Delegate cb_getMaxAllDayAppointmentRowCount;
		static Delegate cb_setMaxAllDayAppointmentRowCount_F;
		static Delegate cb_getMinTimeCellHeight;
		static Delegate cb_setMinTimeCellHeight_I;
		static Delegate cb_getSnapToPageScrolling;
		static Delegate cb_setSnapToPageScrolling_Z;
		/// <summary>
		/// The object-typed callbacks take and return raw JNI handles (IntPtr) rather than managed
		/// objects. Their n_ methods do the conversion to and from wrappers.
		/// </summary>
		static Delegate cb_getTimeIndicatorViewInfo;
		static Delegate cb_setTimeIndicatorViewInfo_Lcom_devexpress_scheduler_viewInfos_TimeIndicatorViewInfo_;
		static Delegate cb_getTimeRuler;
		static Delegate cb_setTimeRuler_Lcom_devexpress_scheduler_viewInfos_timeruler_TimeRulerViewInfo_;
		static Delegate cb_getTimeRulerWidth;
		/// <summary>
		/// The read-only members (TimeRulerWidth and the two container counts) have only a getter
		/// callback. They have no setter field.
		/// </summary>
		static Delegate cb_getTotalDayContainerCount;
		static Delegate cb_getVisibleDayContainerCount;
		static Delegate cb_getVisibleDayContainers;
		/// <summary>
		/// Callback for a method that takes an int and an object and returns an array. Its delegate
		/// type is Func&lt;IntPtr, IntPtr, int, IntPtr, IntPtr&gt;, in the order env, this, delta,
		/// view, result.
		/// </summary>
		static Delegate cb_requestDayContainers_ILcom_devexpress_scheduler_views_DayViewBase_;
		static Delegate cb_setDayContainers_Ljava_util_ArrayList_;
		static Delegate cb_updateDayContainers_Lcom_devexpress_scheduler_views_DayViewBase_;
		/// <summary>
		/// Hides the base class_ref so code that asks this type for its class handle gets this Java
		/// class rather than the base Java class.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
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
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps a Java object that already exists, for example one that Java hands back to managed
		/// code. The transfer argument tells the wrapper whether it takes over the JNI reference or
		/// must leave it to the caller.
		/// </summary>
		protected DayViewInfoBase (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.devexpress.scheduler.viewInfos.views']/class[@name='DayViewInfoBase']/constructor[@name='DayViewInfoBase' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe DayViewInfoBase () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// JNI signature of the Java no-argument constructor. It is used both to create the
			// object and to run its constructor.
			const string __id = "()V";

			// A handle can already be set when the runtime attached this wrapper to an existing
			// Java object before this body runs. Returning here avoids creating a second Java
			// object for the same wrapper.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// GetType() rather than this class is passed, so a managed subclass gets an
				// instance of its own Java counterpart class and not this base class.
				var __r = _members.InstanceMethods.StartCreateInstance (__id, GetType (), null);
				// The returned local reference is handed to SetHandle, which turns it into the
				// wrapper's own handle. From this point Handle is non-zero, and the wrapper, not
				// this method, owns the reference.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				// Runs the Java constructor on the object that was just allocated. It must come
				// after SetHandle so that Java code calling back during construction finds this
				// wrapper.
				_members.InstanceMethods.FinishCreateInstance (__id, this, null);
			} finally {
			}
		}

		/// <summary>
		/// Named in the Register attribute on the getter, so the runtime calls it when it binds
		/// native methods for a Java subclass. JNINativeWrapper.CreateDelegate wraps
		/// n_GetAllDayAppointmentHeight so that a managed exception is routed through the runtime's
		/// handler and does not fly across the native frame.
		/// </summary>
		static Delegate GetGetAllDayAppointmentHeightHandler ()
		{
			if (cb_getAllDayAppointmentHeight == null)
				cb_getAllDayAppointmentHeight = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetAllDayAppointmentHeight);
			return cb_getAllDayAppointmentHeight;
		}

		static int n_GetAllDayAppointmentHeight (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer is used because the handle belongs to the Java caller, so the wrapper
			// must not release it. The ! marks the result as non-null because Java only calls this
			// on a live instance.
			global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.DayViewInfoBase __this = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.DayViewInfoBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Goes through the virtual property, so a managed override answers the Java call.
			// Without an override, the base getter just calls Java again.
			return __this.AllDayAppointmentHeight;
		}

		static Delegate GetSetAllDayAppointmentHeight_IHandler ()
		{
			if (cb_setAllDayAppointmentHeight_I == null)
				cb_setAllDayAppointmentHeight_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetAllDayAppointmentHeight_I);
			return cb_setAllDayAppointmentHeight_I;
		}

		/// <summary>
		/// The int arrives already converted from a JNI jint. There is no range check, so whatever
		/// Java passes is handed to the setter.
		/// </summary>
		static void n_SetAllDayAppointmentHeight_I (IntPtr jnienv, IntPtr native__this, int allDayAppointmentHeight)
		{
			global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.DayViewInfoBase __this = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.DayViewInfoBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.AllDayAppointmentHeight = allDayAppointmentHeight;
		}

		/// <summary>
		/// Height, in the Java side's int units, for appointments in the all-day area. Reads and
		/// writes go straight to the Java object, and nothing is cached in the wrapper.
		/// </summary>
		public virtual unsafe int AllDayAppointmentHeight {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.scheduler.viewInfos.views']/class[@name='DayViewInfoBase']/method[@name='getAllDayAppointmentHeight' and count(parameter)=0]"
			[Register ("getAllDayAppointmentHeight", "()I", "GetGetAllDayAppointmentHeightHandler")]
			get {
				// The key is the method name, a dot, and the JNI signature. It must match the Java
				// method exactly, or the lookup in _members fails when first used.
				const string __id = "getAllDayAppointmentHeight.()I";
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
				return __rm;
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.scheduler.viewInfos.views']/class[@name='DayViewInfoBase']/method[@name='setAllDayAppointmentHeight' and count(parameter)=1 and parameter[1][@type='int']]"
			[Register ("setAllDayAppointmentHeight", "(I)V", "GetSetAllDayAppointmentHeight_IHandler")]
			set {
				const string __id = "setAllDayAppointmentHeight.(I)V";
				// The one-slot argument buffer lives on the stack for this call only. That is why
				// the accessor is unsafe, and nothing has to be freed afterwards.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			}
		}

		static Delegate GetGetMaxAllDayAppointmentRowCountHandler ()
		{
			if (cb_getMaxAllDayAppointmentRowCount == null)
				cb_getMaxAllDayAppointmentRowCount = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, float>) n_GetMaxAllDayAppointmentRowCount);
			return cb_getMaxAllDayAppointmentRowCount;
		}

		/// <summary>
		/// Returns a float because the Java getter's signature ends in F. The count crosses JNI as
		/// a 32-bit float with no rounding to an integer.
		/// </summary>
		static float n_GetMaxAllDayAppointmentRowCount (IntPtr jnienv, IntPtr native__this)
		{
			global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.DayViewInfoBase __this = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.DayViewInfoBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.MaxAllDayAppointmentRowCount;
		}

		static Delegate GetSetMaxAllDayAppointmentRowCount_FHandler ()
		{
			if (cb_setMaxAllDayAppointmentRowCount_F == null)
				cb_setMaxAllDayAppointmentRowCount_F = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, float>) n_SetMaxAllDayAppointmentRowCount_F);
			return cb_setMaxAllDayAppointmentRowCount_F;
		}

		static void n_SetMaxAllDayAppointmentRowCount_F (IntPtr jnienv, IntPtr native__this, float maxAllDayAppointmentRowCount)
		{
			global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.DayViewInfoBase __this = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.DayViewInfoBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.MaxAllDayAppointmentRowCount = maxAllDayAppointmentRowCount;
		}

		/// <summary>
		/// A row count typed as float to match the Java signatures ()F and (F)V. Callers that need
		/// a whole number must round it themselves, because no conversion happens here.
		/// </summary>
		public virtual unsafe float MaxAllDayAppointmentRowCount {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.scheduler.viewInfos.views']/class[@name='DayViewInfoBase']/method[@name='getMaxAllDayAppointmentRowCount' and count(parameter)=0]"
			[Register ("getMaxAllDayAppointmentRowCount", "()F", "GetGetMaxAllDayAppointmentRowCountHandler")]
			get {
				const string __id = "getMaxAllDayAppointmentRowCount.()F";
				// InvokeVirtualSingleMethod is the float-returning form of the call, matching the
				// F in the signature.
				var __rm = _members.InstanceMethods.InvokeVirtualSingleMethod (__id, this, null);
				return __rm;
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.scheduler.viewInfos.views']/class[@name='DayViewInfoBase']/method[@name='setMaxAllDayAppointmentRowCount' and count(parameter)=1 and parameter[1][@type='float']]"
			[Register ("setMaxAllDayAppointmentRowCount", "(F)V", "GetSetMaxAllDayAppointmentRowCount_FHandler")]
			set {
				const string __id = "setMaxAllDayAppointmentRowCount.(F)V";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			}
		}

		static Delegate GetGetMinTimeCellHeightHandler ()
		{
			if (cb_getMinTimeCellHeight == null)
				cb_getMinTimeCellHeight = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetMinTimeCellHeight);
			return cb_getMinTimeCellHeight;
		}

		static int n_GetMinTimeCellHeight (IntPtr jnienv, IntPtr native__this)
		{
			global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.DayViewInfoBase __this = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.DayViewInfoBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.MinTimeCellHeight;
		}

		static Delegate GetSetMinTimeCellHeight_IHandler ()
		{
			if (cb_setMinTimeCellHeight_I == null)
				cb_setMinTimeCellHeight_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetMinTimeCellHeight_I);
			return cb_setMinTimeCellHeight_I;
		}

		static void n_SetMinTimeCellHeight_I (IntPtr jnienv, IntPtr native__this, int minTimeCellHeight)
		{
			global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.DayViewInfoBase __this = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.DayViewInfoBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.MinTimeCellHeight = minTimeCellHeight;
		}

		/// <summary>
		/// Minimum height, in the Java side's int units, of a time cell. It is a plain get/set pair
		/// on the Java object, with no validation here.
		/// </summary>
		public virtual unsafe int MinTimeCellHeight {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.scheduler.viewInfos.views']/class[@name='DayViewInfoBase']/method[@name='getMinTimeCellHeight' and count(parameter)=0]"
			[Register ("getMinTimeCellHeight", "()I", "GetGetMinTimeCellHeightHandler")]
			get {
				const string __id = "getMinTimeCellHeight.()I";
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
				return __rm;
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.scheduler.viewInfos.views']/class[@name='DayViewInfoBase']/method[@name='setMinTimeCellHeight' and count(parameter)=1 and parameter[1][@type='int']]"
			[Register ("setMinTimeCellHeight", "(I)V", "GetSetMinTimeCellHeight_IHandler")]
			set {
				const string __id = "setMinTimeCellHeight.(I)V";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			}
		}

		static Delegate GetGetSnapToPageScrollingHandler ()
		{
			if (cb_getSnapToPageScrolling == null)
				cb_getSnapToPageScrolling = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_GetSnapToPageScrolling);
			return cb_getSnapToPageScrolling;
		}

		static bool n_GetSnapToPageScrolling (IntPtr jnienv, IntPtr native__this)
		{
			global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.DayViewInfoBase __this = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.DayViewInfoBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.SnapToPageScrolling;
		}

		static Delegate GetSetSnapToPageScrolling_ZHandler ()
		{
			if (cb_setSnapToPageScrolling_Z == null)
				cb_setSnapToPageScrolling_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetSnapToPageScrolling_Z);
			return cb_setSnapToPageScrolling_Z;
		}

		static void n_SetSnapToPageScrolling_Z (IntPtr jnienv, IntPtr native__this, bool snapToPageScrolling)
		{
			global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.DayViewInfoBase __this = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.DayViewInfoBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.SnapToPageScrolling = snapToPageScrolling;
		}

		/// <summary>
		/// Boolean switch carried as a JNI boolean (the Z in the signatures) and converted to and
		/// from a C# bool on each call.
		/// </summary>
		public virtual unsafe bool SnapToPageScrolling {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.scheduler.viewInfos.views']/class[@name='DayViewInfoBase']/method[@name='getSnapToPageScrolling' and count(parameter)=0]"
			[Register ("getSnapToPageScrolling", "()Z", "GetGetSnapToPageScrollingHandler")]
			get {
				const string __id = "getSnapToPageScrolling.()Z";
				var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
				return __rm;
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.scheduler.viewInfos.views']/class[@name='DayViewInfoBase']/method[@name='setSnapToPageScrolling' and count(parameter)=1 and parameter[1][@type='boolean']]"
			[Register ("setSnapToPageScrolling", "(Z)V", "GetSetSnapToPageScrolling_ZHandler")]
			set {
				const string __id = "setSnapToPageScrolling.(Z)V";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// The bool is packed as a JNI boolean argument, so true and false map directly to
				// Java's boolean values.
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			}
		}

		static Delegate GetGetTimeIndicatorViewInfoHandler ()
		{
			if (cb_getTimeIndicatorViewInfo == null)
				cb_getTimeIndicatorViewInfo = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetTimeIndicatorViewInfo);
			return cb_getTimeIndicatorViewInfo;
		}

		static IntPtr n_GetTimeIndicatorViewInfo (IntPtr jnienv, IntPtr native__this)
		{
			global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.DayViewInfoBase __this = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.DayViewInfoBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// ToLocalJniHandle gives the Java caller a fresh local reference, which it owns from
			// then on. The managed wrapper keeps its own reference.
			return JNIEnv.ToLocalJniHandle (__this.TimeIndicatorViewInfo);
		}

		static Delegate GetSetTimeIndicatorViewInfo_Lcom_devexpress_scheduler_viewInfos_TimeIndicatorViewInfo_Handler ()
		{
			if (cb_setTimeIndicatorViewInfo_Lcom_devexpress_scheduler_viewInfos_TimeIndicatorViewInfo_ == null)
				cb_setTimeIndicatorViewInfo_Lcom_devexpress_scheduler_viewInfos_TimeIndicatorViewInfo_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetTimeIndicatorViewInfo_Lcom_devexpress_scheduler_viewInfos_TimeIndicatorViewInfo_);
			return cb_setTimeIndicatorViewInfo_Lcom_devexpress_scheduler_viewInfos_TimeIndicatorViewInfo_;
		}

		static void n_SetTimeIndicatorViewInfo_Lcom_devexpress_scheduler_viewInfos_TimeIndicatorViewInfo_ (IntPtr jnienv, IntPtr native__this, IntPtr native_timeIndicatorViewInfo)
		{
			global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.DayViewInfoBase __this = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.DayViewInfoBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The argument is nullable because Java may pass null. DoNotTransfer again leaves the
			// incoming reference with the Java caller.
			global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.TimeIndicatorViewInfo? __arg0 = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.TimeIndicatorViewInfo> (native_timeIndicatorViewInfo, JniHandleOwnership.DoNotTransfer);
			__this.TimeIndicatorViewInfo = __arg0;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.scheduler.viewInfos.views']/class[@name='DayViewInfoBase']/method[@name='getTimeIndicatorViewInfo' and count(parameter)=0]"
		public virtual unsafe global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.TimeIndicatorViewInfo? TimeIndicatorViewInfo {
			[Register ("getTimeIndicatorViewInfo", "()Lcom/devexpress/scheduler/viewInfos/TimeIndicatorViewInfo;", "GetGetTimeIndicatorViewInfoHandler")]
			get {
				const string __id = "getTimeIndicatorViewInfo.()Lcom/devexpress/scheduler/viewInfos/TimeIndicatorViewInfo;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// TransferLocalRef makes the wrapper responsible for the local reference that Java
				// returned, so this getter needs no separate release.
				return global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.TimeIndicatorViewInfo> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.scheduler.viewInfos.views']/class[@name='DayViewInfoBase']/method[@name='setTimeIndicatorViewInfo' and count(parameter)=1 and parameter[1][@type='com.devexpress.scheduler.viewInfos.TimeIndicatorViewInfo']]"
			[Register ("setTimeIndicatorViewInfo", "(Lcom/devexpress/scheduler/viewInfos/TimeIndicatorViewInfo;)V", "GetSetTimeIndicatorViewInfo_Lcom_devexpress_scheduler_viewInfos_TimeIndicatorViewInfo_Handler")]
			set {
				const string __id = "setTimeIndicatorViewInfo.(Lcom/devexpress/scheduler/viewInfos/TimeIndicatorViewInfo;)V";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// Only the raw handle crosses into Java, and null becomes IntPtr.Zero, which
					// Java sees as null.
					__args [0] = new JniArgumentValue (value == null ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					// Keeps the value's wrapper reachable until Java returns. Without it, the
					// collector could finalize the wrapper mid-call and release the handle Java is
					// still using.
					GC.KeepAlive (value);
				}
			}
		}

		static Delegate GetGetTimeRulerHandler ()
		{
			if (cb_getTimeRuler == null)
				cb_getTimeRuler = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetTimeRuler);
			return cb_getTimeRuler;
		}

		static IntPtr n_GetTimeRuler (IntPtr jnienv, IntPtr native__this)
		{
			global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.DayViewInfoBase __this = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.DayViewInfoBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.TimeRuler);
		}

		static Delegate GetSetTimeRuler_Lcom_devexpress_scheduler_viewInfos_timeruler_TimeRulerViewInfo_Handler ()
		{
			if (cb_setTimeRuler_Lcom_devexpress_scheduler_viewInfos_timeruler_TimeRulerViewInfo_ == null)
				cb_setTimeRuler_Lcom_devexpress_scheduler_viewInfos_timeruler_TimeRulerViewInfo_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetTimeRuler_Lcom_devexpress_scheduler_viewInfos_timeruler_TimeRulerViewInfo_);
			return cb_setTimeRuler_Lcom_devexpress_scheduler_viewInfos_timeruler_TimeRulerViewInfo_;
		}

		static void n_SetTimeRuler_Lcom_devexpress_scheduler_viewInfos_timeruler_TimeRulerViewInfo_ (IntPtr jnienv, IntPtr native__this, IntPtr native_timeRulerViewInfo)
		{
			global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.DayViewInfoBase __this = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.DayViewInfoBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.TimeRulerViewInfo? __arg0 = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.TimeRulerViewInfo> (native_timeRulerViewInfo, JniHandleOwnership.DoNotTransfer);
			__this.TimeRuler = __arg0;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.scheduler.viewInfos.views']/class[@name='DayViewInfoBase']/method[@name='getTimeRuler' and count(parameter)=0]"
		public virtual unsafe global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.TimeRulerViewInfo? TimeRuler {
			[Register ("getTimeRuler", "()Lcom/devexpress/scheduler/viewInfos/timeruler/TimeRulerViewInfo;", "GetGetTimeRulerHandler")]
			get {
				const string __id = "getTimeRuler.()Lcom/devexpress/scheduler/viewInfos/timeruler/TimeRulerViewInfo;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.TimeRulerViewInfo> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.scheduler.viewInfos.views']/class[@name='DayViewInfoBase']/method[@name='setTimeRuler' and count(parameter)=1 and parameter[1][@type='com.devexpress.scheduler.viewInfos.timeruler.TimeRulerViewInfo']]"
			[Register ("setTimeRuler", "(Lcom/devexpress/scheduler/viewInfos/timeruler/TimeRulerViewInfo;)V", "GetSetTimeRuler_Lcom_devexpress_scheduler_viewInfos_timeruler_TimeRulerViewInfo_Handler")]
			set {
				const string __id = "setTimeRuler.(Lcom/devexpress/scheduler/viewInfos/timeruler/TimeRulerViewInfo;)V";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (value == null ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					GC.KeepAlive (value);
				}
			}
		}

		static Delegate GetGetTimeRulerWidthHandler ()
		{
			if (cb_getTimeRulerWidth == null)
				cb_getTimeRulerWidth = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetTimeRulerWidth);
			return cb_getTimeRulerWidth;
		}

		static int n_GetTimeRulerWidth (IntPtr jnienv, IntPtr native__this)
		{
			global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.DayViewInfoBase __this = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.DayViewInfoBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.TimeRulerWidth;
		}

		/// <summary>
		/// Read-only int that Java computes. It has no setter, so the managed side can only read it
		/// or override it.
		/// </summary>
		public virtual unsafe int TimeRulerWidth {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.scheduler.viewInfos.views']/class[@name='DayViewInfoBase']/method[@name='getTimeRulerWidth' and count(parameter)=0]"
			[Register ("getTimeRulerWidth", "()I", "GetGetTimeRulerWidthHandler")]
			get {
				const string __id = "getTimeRulerWidth.()I";
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
				return __rm;
			}
		}

		static Delegate GetGetTotalDayContainerCountHandler ()
		{
			if (cb_getTotalDayContainerCount == null)
				cb_getTotalDayContainerCount = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetTotalDayContainerCount);
			return cb_getTotalDayContainerCount;
		}

		static int n_GetTotalDayContainerCount (IntPtr jnienv, IntPtr native__this)
		{
			global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.DayViewInfoBase __this = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.DayViewInfoBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.TotalDayContainerCount;
		}

		/// <summary>
		/// Total number of day containers, as reported by the Java object on each read. Nothing
		/// about it is stored in the wrapper.
		/// </summary>
		public virtual unsafe int TotalDayContainerCount {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.scheduler.viewInfos.views']/class[@name='DayViewInfoBase']/method[@name='getTotalDayContainerCount' and count(parameter)=0]"
			[Register ("getTotalDayContainerCount", "()I", "GetGetTotalDayContainerCountHandler")]
			get {
				const string __id = "getTotalDayContainerCount.()I";
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
				return __rm;
			}
		}

		static Delegate GetGetVisibleDayContainerCountHandler ()
		{
			if (cb_getVisibleDayContainerCount == null)
				cb_getVisibleDayContainerCount = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetVisibleDayContainerCount);
			return cb_getVisibleDayContainerCount;
		}

		static int n_GetVisibleDayContainerCount (IntPtr jnienv, IntPtr native__this)
		{
			global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.DayViewInfoBase __this = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.DayViewInfoBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.VisibleDayContainerCount;
		}

		/// <summary>
		/// Count of visible day containers, read fresh from Java every time. This wrapper sets no
		/// relation between it and TotalDayContainerCount.
		/// </summary>
		public virtual unsafe int VisibleDayContainerCount {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.scheduler.viewInfos.views']/class[@name='DayViewInfoBase']/method[@name='getVisibleDayContainerCount' and count(parameter)=0]"
			[Register ("getVisibleDayContainerCount", "()I", "GetGetVisibleDayContainerCountHandler")]
			get {
				const string __id = "getVisibleDayContainerCount.()I";
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
				return __rm;
			}
		}

		static Delegate GetGetVisibleDayContainersHandler ()
		{
			if (cb_getVisibleDayContainers == null)
				cb_getVisibleDayContainers = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetVisibleDayContainers);
			return cb_getVisibleDayContainers;
		}

		static IntPtr n_GetVisibleDayContainers (IntPtr jnienv, IntPtr native__this)
		{
			global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.DayViewInfoBase __this = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.DayViewInfoBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The managed result is copied into a new Java array for the caller, so later changes
			// to the managed array are not seen by Java.
			return JNIEnv.NewArray (__this.GetVisibleDayContainers ());
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.scheduler.viewInfos.views']/class[@name='DayViewInfoBase']/method[@name='getVisibleDayContainers' and count(parameter)=0]"
		[Register ("getVisibleDayContainers", "()[Lcom/devexpress/scheduler/viewInfos/containers/DayContainerViewInfo;", "GetGetVisibleDayContainersHandler")]
		public virtual unsafe global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.DayContainerViewInfo?[]? GetVisibleDayContainers ()
		{
			const string __id = "getVisibleDayContainers.()[Lcom/devexpress/scheduler/viewInfos/containers/DayContainerViewInfo;";
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
			// GetArray copies each element of the returned Java array into a new managed array of
			// DayContainerViewInfo and takes over the array's local reference. The cast matches
			// the element type requested.
			return (global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.DayContainerViewInfo?[]?) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.DayContainerViewInfo));
		}

		static Delegate GetRequestDayContainers_ILcom_devexpress_scheduler_views_DayViewBase_Handler ()
		{
			if (cb_requestDayContainers_ILcom_devexpress_scheduler_views_DayViewBase_ == null)
				cb_requestDayContainers_ILcom_devexpress_scheduler_views_DayViewBase_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, IntPtr, IntPtr>) n_RequestDayContainers_ILcom_devexpress_scheduler_views_DayViewBase_);
			return cb_requestDayContainers_ILcom_devexpress_scheduler_views_DayViewBase_;
		}

		/// <summary>
		/// Java passes delta as a plain int and the view as a handle. Both are handed on unchanged
		/// to the virtual RequestDayContainers, and its array result is copied back out as a Java
		/// array.
		/// </summary>
		static IntPtr n_RequestDayContainers_ILcom_devexpress_scheduler_views_DayViewBase_ (IntPtr jnienv, IntPtr native__this, int delta, IntPtr native_dayViewBase)
		{
			global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.DayViewInfoBase __this = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.DayViewInfoBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.DayViewBase __arg1 = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.DayViewBase> (native_dayViewBase, JniHandleOwnership.DoNotTransfer);
			var __ret = JNIEnv.NewArray (__this.RequestDayContainers (delta, __arg1));
			return __ret;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.scheduler.viewInfos.views']/class[@name='DayViewInfoBase']/method[@name='requestDayContainers' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='com.devexpress.scheduler.views.DayViewBase']]"
		[Register ("requestDayContainers", "(ILcom/devexpress/scheduler/views/DayViewBase;)[Lcom/devexpress/scheduler/viewInfos/containers/DayContainerViewInfo;", "GetRequestDayContainers_ILcom_devexpress_scheduler_views_DayViewBase_Handler")]
		public virtual unsafe global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.DayContainerViewInfo?[]? RequestDayContainers (int delta, global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.DayViewBase? dayViewBase)
		{
			const string __id = "requestDayContainers.(ILcom/devexpress/scheduler/views/DayViewBase;)[Lcom/devexpress/scheduler/viewInfos/containers/DayContainerViewInfo;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (delta);
				__args [1] = new JniArgumentValue (dayViewBase == null ? IntPtr.Zero : ((global::Java.Lang.Object) dayViewBase).Handle);
				// Both arguments are already in the buffer here. The int goes by value and the
				// view goes as its handle.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return (global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.DayContainerViewInfo?[]?) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.DayContainerViewInfo));
			} finally {
				// Keeps dayViewBase's wrapper alive until Java returns, since only its handle was
				// passed.
				GC.KeepAlive (dayViewBase);
			}
		}

		static Delegate GetSetDayContainers_Ljava_util_ArrayList_Handler ()
		{
			if (cb_setDayContainers_Ljava_util_ArrayList_ == null)
				cb_setDayContainers_Ljava_util_ArrayList_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetDayContainers_Ljava_util_ArrayList_);
			return cb_setDayContainers_Ljava_util_ArrayList_;
		}

		static void n_SetDayContainers_Ljava_util_ArrayList_ (IntPtr jnienv, IntPtr native__this, IntPtr native_dayContainers)
		{
			global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.DayViewInfoBase __this = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.DayViewInfoBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Wraps the incoming Java ArrayList handle as an IList without taking ownership. The
			// list then reaches SetDayContainers as a managed view over the Java list.
			global::System.Collections.Generic.IList<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.DayContainerViewInfo?>? __arg0 = global::Android.Runtime.JavaList<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.DayContainerViewInfo>.FromJniHandle (native_dayContainers, JniHandleOwnership.DoNotTransfer);
			__this.SetDayContainers (__arg0);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.scheduler.viewInfos.views']/class[@name='DayViewInfoBase']/method[@name='setDayContainers' and count(parameter)=1 and parameter[1][@type='java.util.ArrayList']]"
		[Register ("setDayContainers", "(Ljava/util/ArrayList;)V", "GetSetDayContainers_Ljava_util_ArrayList_Handler")]
		public virtual unsafe void SetDayContainers (global::System.Collections.Generic.IList<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.DayContainerViewInfo?>? dayContainers)
		{
			const string __id = "setDayContainers.(Ljava/util/ArrayList;)V";
			// A local JNI reference is made here and owned by this method. It has to be deleted in
			// the finally block below whether or not the Java call throws.
			IntPtr native_dayContainers = global::Android.Runtime.JavaList<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.DayContainerViewInfo>.ToLocalJniHandle (dayContainers);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_dayContainers);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Deleting the local reference in finally stops references from piling up when
				// this runs many times on one thread. KeepAlive then holds the source list until
				// after the call.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_dayContainers);
				GC.KeepAlive (dayContainers);
			}
		}

		static Delegate GetUpdateDayContainers_Lcom_devexpress_scheduler_views_DayViewBase_Handler ()
		{
			if (cb_updateDayContainers_Lcom_devexpress_scheduler_views_DayViewBase_ == null)
				cb_updateDayContainers_Lcom_devexpress_scheduler_views_DayViewBase_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_UpdateDayContainers_Lcom_devexpress_scheduler_views_DayViewBase_);
			return cb_updateDayContainers_Lcom_devexpress_scheduler_views_DayViewBase_;
		}

		/// <summary>
		/// The view handle is wrapped without taking ownership and may be null. It is passed to the
		/// virtual UpdateDayContainers, so a managed override sees the Java call.
		/// </summary>
		static void n_UpdateDayContainers_Lcom_devexpress_scheduler_views_DayViewBase_ (IntPtr jnienv, IntPtr native__this, IntPtr native_dayViewBase)
		{
			global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.DayViewInfoBase __this = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.DayViewInfoBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.DayViewBase? __arg0 = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.DayViewBase> (native_dayViewBase, JniHandleOwnership.DoNotTransfer);
			__this.UpdateDayContainers (__arg0);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.scheduler.viewInfos.views']/class[@name='DayViewInfoBase']/method[@name='updateDayContainers' and count(parameter)=1 and parameter[1][@type='com.devexpress.scheduler.views.DayViewBase']]"
		[Register ("updateDayContainers", "(Lcom/devexpress/scheduler/views/DayViewBase;)V", "GetUpdateDayContainers_Lcom_devexpress_scheduler_views_DayViewBase_Handler")]
		public virtual unsafe void UpdateDayContainers (global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.DayViewBase? dayViewBase)
		{
			const string __id = "updateDayContainers.(Lcom/devexpress/scheduler/views/DayViewBase;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null view is sent as IntPtr.Zero, so Java receives null rather than an invalid
				// handle.
				__args [0] = new JniArgumentValue (dayViewBase == null ? IntPtr.Zero : ((global::Java.Lang.Object) dayViewBase).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Keeps the view's wrapper reachable until the Java call finishes, because Java
				// holds only its raw handle.
				GC.KeepAlive (dayViewBase);
			}
		}

	}
}
