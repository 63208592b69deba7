/*
 * Exposes the Java class com/devexpress/scheduler/viewInfos/views/MonthViewInfo to C#: int
 * properties for heights and for week and day counts, the day header provider container, and
 * methods that set, request and update WeekContainerViewInfo arrays and lists. Each managed member
 * packs its arguments into JniArgumentValue slots and calls the Java method through _members by a
 * "name.signature" id, converting returned Java arrays and objects into managed types. Each Java
 * method also has a static n_ callback, reached through a lazily cached delegate named in its
 * Register attribute, so Java can call an override in a managed subclass. Object arguments are
 * held with GC.KeepAlive until the Java call returns.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using Android.Runtime;
using Java.Interop;

namespace DevExpress.XamarinAndroid.Scheduler.Visual.Data {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.devexpress.scheduler.viewInfos.views']/class[@name='MonthViewInfo']"
	[global::Android.Runtime.Register ("com/devexpress/scheduler/viewInfos/views/MonthViewInfo", DoNotGenerateAcw=true)]
	public class MonthViewInfo : global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.SchedulerViewInfoBase {
		/// <summary>
		/// Shared lookup table for every Java call in this class. The class name must match the
		/// Java class exactly; each "name.signature" id used below is resolved against it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/devexpress/scheduler/viewInfos/views/MonthViewInfo", typeof (MonthViewInfo));

		/// <summary>
		/// Hides the inherited class_ref and returns the JNI class reference of MonthViewInfo
		/// itself.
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

		/// <summary>
		/// InvokeVirtual calls compare the instance's type with this managed peer type. A plain
		/// MonthViewInfo is called virtually on the Java side. A managed subclass gets a
		/// non-virtual call to this class's Java method, so an override that calls base does not
		/// loop back into itself.
		/// </summary>
		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java object. The transfer value says whether this peer takes ownership
		/// of the given reference.
		/// </summary>
		protected MonthViewInfo (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.devexpress.scheduler.viewInfos.views']/class[@name='MonthViewInfo']/constructor[@name='MonthViewInfo' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe MonthViewInfo () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "()V";

			// Skips creation when Java has already made the object and is only attaching this
			// managed peer.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			// Starts the Java object for the actual runtime type, then SetHandle takes ownership
			// of the local reference before the "()V" constructor is run.
			var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), null);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance (__id, this, null);
		}

		static Delegate cb_getAppointmentHeight;
#pragma warning disable 0169
		static Delegate GetGetAppointmentHeightHandler ()
		{
			// The callback delegate is created once and reused. The Register attribute on the
			// property getter names this method so the runtime can fetch it.
			if (cb_getAppointmentHeight == null)
				cb_getAppointmentHeight = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetAppointmentHeight);
			return cb_getAppointmentHeight;
		}

		static int n_GetAppointmentHeight (IntPtr jnienv, IntPtr native__this)
		{
			// Entered from Java. The reference belongs to the Java caller, so DoNotTransfer leaves
			// it alone, and the virtual property lets a subclass supply the value.
			global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.MonthViewInfo __this = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.MonthViewInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.AppointmentHeight;
		}
#pragma warning restore 0169

		/// <summary>
		/// Has a getter only. Each read is a fresh Java call, and nothing is cached on the managed
		/// side.
		/// </summary>
		public virtual unsafe int AppointmentHeight {
			[Register ("getAppointmentHeight", "()I", "GetGetAppointmentHeightHandler")]
			get { return _members.InstanceMethods.InvokeVirtualInt32Method ("getAppointmentHeight.()I", this, null); }
		}

		static Delegate cb_getCellHeaderHeight;
#pragma warning disable 0169
		static Delegate GetGetCellHeaderHeightHandler ()
		{
			if (cb_getCellHeaderHeight == null)
				cb_getCellHeaderHeight = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetCellHeaderHeight);
			return cb_getCellHeaderHeight;
		}

		static int n_GetCellHeaderHeight (IntPtr jnienv, IntPtr native__this)
		{
			// Same shape as the appointment height callback: it finds the managed peer and returns
			// the possibly overridden CellHeaderHeight.
			global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.MonthViewInfo __this = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.MonthViewInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.CellHeaderHeight;
		}
#pragma warning restore 0169

		/// <summary>
		/// Read-only here. Every access calls Java getCellHeaderHeight.
		/// </summary>
		public virtual unsafe int CellHeaderHeight {
			[Register ("getCellHeaderHeight", "()I", "GetGetCellHeaderHeightHandler")]
			get { return _members.InstanceMethods.InvokeVirtualInt32Method ("getCellHeaderHeight.()I", this, null); }
		}

		static Delegate cb_getDayHeaderViewProviderContainer;
#pragma warning disable 0169
		static Delegate GetGetDayHeaderViewProviderContainerHandler ()
		{
			if (cb_getDayHeaderViewProviderContainer == null)
				cb_getDayHeaderViewProviderContainer = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetDayHeaderViewProviderContainer);
			return cb_getDayHeaderViewProviderContainer;
		}

		static IntPtr n_GetDayHeaderViewProviderContainer (IntPtr jnienv, IntPtr native__this)
		{
			global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.MonthViewInfo __this = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.MonthViewInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// ToLocalJniHandle gives Java a new local reference to the container. A null container
			// becomes IntPtr.Zero, which Java sees as null.
			return JNIEnv.ToLocalJniHandle (__this.DayHeaderViewProviderContainer);
		}
#pragma warning restore 0169

		public virtual unsafe global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.IViewProviderContainer DayHeaderViewProviderContainer {
			[Register ("getDayHeaderViewProviderContainer", "()Lcom/devexpress/scheduler/providers/ViewProviderContainer;", "GetGetDayHeaderViewProviderContainerHandler")]
			get { return global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.IViewProviderContainer> (_members.InstanceMethods.InvokeVirtualObjectMethod ("getDayHeaderViewProviderContainer.()Lcom/devexpress/scheduler/providers/ViewProviderContainer;", this, null).Handle, JniHandleOwnership.TransferLocalRef); }
		}

		static Delegate cb_getDaysInWeekCount;
#pragma warning disable 0169
		static Delegate GetGetDaysInWeekCountHandler ()
		{
			if (cb_getDaysInWeekCount == null)
				cb_getDaysInWeekCount = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetDaysInWeekCount);
			return cb_getDaysInWeekCount;
		}

		static int n_GetDaysInWeekCount (IntPtr jnienv, IntPtr native__this)
		{
			// Returns the value of the possibly overridden DaysInWeekCount to Java.
			global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.MonthViewInfo __this = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.MonthViewInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.DaysInWeekCount;
		}

		static Delegate cb_setDaysInWeekCount_I;
		static Delegate GetSetDaysInWeekCount_IHandler ()
		{
			// Getter and setter each have their own cached delegate, so Java can reach either
			// override separately.
			if (cb_setDaysInWeekCount_I == null)
				cb_setDaysInWeekCount_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetDaysInWeekCount_I);
			return cb_setDaysInWeekCount_I;
		}

		static void n_SetDaysInWeekCount_I (IntPtr jnienv, IntPtr native__this, int value)
		{
			global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.MonthViewInfo __this = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.MonthViewInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Runs the managed setter. In a plain MonthViewInfo that setter forwards back to Java
			// through the non-virtual path described at ThresholdType.
			__this.DaysInWeekCount = value;
		}
#pragma warning restore 0169

		public virtual unsafe int DaysInWeekCount {
			[Register ("getDaysInWeekCount", "()I", "GetGetDaysInWeekCountHandler")]
			get { return _members.InstanceMethods.InvokeVirtualInt32Method ("getDaysInWeekCount.()I", this, null); }
			[Register ("setDaysInWeekCount", "(I)V", "GetSetDaysInWeekCount_IHandler")]
			set { JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setDaysInWeekCount.(I)V", this, __args); }
		}

		static Delegate cb_getVisibleWeeksCount;
#pragma warning disable 0169
		static Delegate GetGetVisibleWeeksCountHandler ()
		{
			if (cb_getVisibleWeeksCount == null)
				cb_getVisibleWeeksCount = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetVisibleWeeksCount);
			return cb_getVisibleWeeksCount;
		}

		static int n_GetVisibleWeeksCount (IntPtr jnienv, IntPtr native__this)
		{
			// Supplies the possibly overridden VisibleWeeksCount to Java.
			global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.MonthViewInfo __this = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.MonthViewInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.VisibleWeeksCount;
		}

		static Delegate cb_setVisibleWeeksCount_I;
		static Delegate GetSetVisibleWeeksCount_IHandler ()
		{
			if (cb_setVisibleWeeksCount_I == null)
				cb_setVisibleWeeksCount_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetVisibleWeeksCount_I);
			return cb_setVisibleWeeksCount_I;
		}

		static void n_SetVisibleWeeksCount_I (IntPtr jnienv, IntPtr native__this, int value)
		{
			global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.MonthViewInfo __this = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.MonthViewInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Forwards a Java-side assignment to the managed setter.
			__this.VisibleWeeksCount = value;
		}
#pragma warning restore 0169

		public virtual unsafe int VisibleWeeksCount {
			[Register ("getVisibleWeeksCount", "()I", "GetGetVisibleWeeksCountHandler")]
			get { return _members.InstanceMethods.InvokeVirtualInt32Method ("getVisibleWeeksCount.()I", this, null); }
			[Register ("setVisibleWeeksCount", "(I)V", "GetSetVisibleWeeksCount_IHandler")]
			set { JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setVisibleWeeksCount.(I)V", this, __args); }
		}

		static Delegate cb_getVisibleWeekContainers;
#pragma warning disable 0169
		static Delegate GetGetVisibleWeekContainersHandler ()
		{
			if (cb_getVisibleWeekContainers == null)
				cb_getVisibleWeekContainers = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetVisibleWeekContainers);
			return cb_getVisibleWeekContainers;
		}

		static IntPtr n_GetVisibleWeekContainers (IntPtr jnienv, IntPtr native__this)
		{
			global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.MonthViewInfo __this = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.MonthViewInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// JNIEnv.NewArray builds a Java array from the managed result, so Java receives a
			// WeekContainerViewInfo[] rather than a managed object.
			return JNIEnv.NewArray (__this.GetVisibleWeekContainers ());
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.scheduler.viewInfos.views']/class[@name='MonthViewInfo']/method[@name='getVisibleWeekContainers' and count(parameter)=0]"
		[Register ("getVisibleWeekContainers", "()[Lcom/devexpress/scheduler/viewInfos/containers/WeekContainerViewInfo;", "GetGetVisibleWeekContainersHandler")]
		public virtual unsafe global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.WeekContainerViewInfo[] GetVisibleWeekContainers ()
		{
			// GetArray takes ownership of the returned local reference and builds a managed array.
			// The element type makes each entry a WeekContainerViewInfo peer.
			return (global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.WeekContainerViewInfo[])JNIEnv.GetArray (_members.InstanceMethods.InvokeVirtualObjectMethod ("getVisibleWeekContainers.()[Lcom/devexpress/scheduler/viewInfos/containers/WeekContainerViewInfo;", this, null).Handle, JniHandleOwnership.TransferLocalRef, typeof (global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.WeekContainerViewInfo));
		}

		static Delegate cb_initialize_III;
#pragma warning disable 0169
		static Delegate GetInitialize_IIIHandler ()
		{
			if (cb_initialize_III == null)
				cb_initialize_III = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPIII_V) n_Initialize_III);
			return cb_initialize_III;
		}

		static void n_Initialize_III (IntPtr jnienv, IntPtr native__this, int weekCount, int appointmentHeight, int cellHeaderHeight)
		{
			global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.MonthViewInfo __this = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.MonthViewInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The three ints arrive in Java parameter order and are forwarded unchanged.
			__this.Initialize (weekCount, appointmentHeight, cellHeaderHeight);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.scheduler.viewInfos.views']/class[@name='MonthViewInfo']/method[@name='initialize' and count(parameter)=3 and parameter[1][@type='int'] and parameter[2][@type='int'] and parameter[3][@type='int']]"
		[Register ("initialize", "(III)V", "GetInitialize_IIIHandler")]
		public virtual unsafe void Initialize (int weekCount, int appointmentHeight, int cellHeaderHeight)
		{
			const string __id = "initialize.(III)V";
			// Slot order must follow the (III)V signature. Initialize(6, 40, 20) puts weekCount 6
			// in slot 0, appointmentHeight 40 in slot 1 and cellHeaderHeight 20 in slot 2. Because
			// all three are int, a swapped slot would pass wrong values without any type error.
			JniArgumentValue* __args = stackalloc JniArgumentValue [3];
			__args [0] = new JniArgumentValue (weekCount);
			__args [1] = new JniArgumentValue (appointmentHeight);
			__args [2] = new JniArgumentValue (cellHeaderHeight);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

		static Delegate cb_requestWeekContainers_ILcom_devexpress_scheduler_views_MonthView_;
#pragma warning disable 0169
		static Delegate GetRequestWeekContainers_ILcom_devexpress_scheduler_views_MonthView_Handler ()
		{
			if (cb_requestWeekContainers_ILcom_devexpress_scheduler_views_MonthView_ == null)
				cb_requestWeekContainers_ILcom_devexpress_scheduler_views_MonthView_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPIL_L) n_RequestWeekContainers_ILcom_devexpress_scheduler_views_MonthView_);
			return cb_requestWeekContainers_ILcom_devexpress_scheduler_views_MonthView_;
		}

		static IntPtr n_RequestWeekContainers_ILcom_devexpress_scheduler_views_MonthView_ (IntPtr jnienv, IntPtr native__this, int delta, IntPtr native_monthView)
		{
			global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.MonthViewInfo __this = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.MonthViewInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// A zero native_monthView gives a null monthView. The returned managed array is turned
			// back into a Java array for the caller.
			global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.MonthView monthView = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.MonthView> (native_monthView, JniHandleOwnership.DoNotTransfer);
			IntPtr __ret = JNIEnv.NewArray (__this.RequestWeekContainers (delta, monthView));
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.scheduler.viewInfos.views']/class[@name='MonthViewInfo']/method[@name='requestWeekContainers' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='com.devexpress.scheduler.views.MonthView']]"
		[Register ("requestWeekContainers", "(ILcom/devexpress/scheduler/views/MonthView;)[Lcom/devexpress/scheduler/viewInfos/containers/WeekContainerViewInfo;", "GetRequestWeekContainers_ILcom_devexpress_scheduler_views_MonthView_Handler")]
		public virtual unsafe global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.WeekContainerViewInfo[] RequestWeekContainers (int delta, global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.MonthView monthView)
		{
			// The try/finally exists only to hold monthView alive. Whatever the Java call throws
			// still propagates after the finally block.
			try {
				const string __id = "requestWeekContainers.(ILcom/devexpress/scheduler/views/MonthView;)[Lcom/devexpress/scheduler/viewInfos/containers/WeekContainerViewInfo;";
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (delta);
				// A null monthView is sent as a Java null. Otherwise its handle is read and stored
				// in the slot, so the peer must outlive the call.
				__args [1] = new JniArgumentValue (monthView == null ? IntPtr.Zero : ((global::Java.Lang.Object) monthView).Handle);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				// The returned Java array reference is owned and released by GetArray, which
				// yields the managed WeekContainerViewInfo array.
				return (global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.WeekContainerViewInfo[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.WeekContainerViewInfo));
			} finally {
				// Without KeepAlive the GC could collect monthView once its Handle was read, and
				// the reference held in __args could be released while Java still uses it.
				global::System.GC.KeepAlive (monthView);
			}
		}

		static Delegate cb_setHeaderViewProviderContainer_Lcom_devexpress_scheduler_providers_ViewProviderContainer_;
#pragma warning disable 0169
		static Delegate GetSetHeaderViewProviderContainer_Lcom_devexpress_scheduler_providers_ViewProviderContainer_Handler ()
		{
			if (cb_setHeaderViewProviderContainer_Lcom_devexpress_scheduler_providers_ViewProviderContainer_ == null)
				cb_setHeaderViewProviderContainer_Lcom_devexpress_scheduler_providers_ViewProviderContainer_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetHeaderViewProviderContainer_Lcom_devexpress_scheduler_providers_ViewProviderContainer_);
			return cb_setHeaderViewProviderContainer_Lcom_devexpress_scheduler_providers_ViewProviderContainer_;
		}

		static void n_SetHeaderViewProviderContainer_Lcom_devexpress_scheduler_providers_ViewProviderContainer_ (IntPtr jnienv, IntPtr native__this, IntPtr native_dayHeaderViewProviderContainer)
		{
			global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.MonthViewInfo __this = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.MonthViewInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Wraps the incoming Java container through the interface type without taking
			// ownership of the reference.
			global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.IViewProviderContainer dayHeaderViewProviderContainer = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.IViewProviderContainer> (native_dayHeaderViewProviderContainer, JniHandleOwnership.DoNotTransfer);
			__this.SetHeaderViewProviderContainer (dayHeaderViewProviderContainer);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.scheduler.viewInfos.views']/class[@name='MonthViewInfo']/method[@name='setHeaderViewProviderContainer' and count(parameter)=1 and parameter[1][@type='com.devexpress.scheduler.providers.ViewProviderContainer']]"
		[Register ("setHeaderViewProviderContainer", "(Lcom/devexpress/scheduler/providers/ViewProviderContainer;)V", "GetSetHeaderViewProviderContainer_Lcom_devexpress_scheduler_providers_ViewProviderContainer_Handler")]
		public virtual unsafe void SetHeaderViewProviderContainer (global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.IViewProviderContainer dayHeaderViewProviderContainer)
		{
			try {
				const string __id = "setHeaderViewProviderContainer.(Lcom/devexpress/scheduler/providers/ViewProviderContainer;)V";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// The interface is cast to Java.Lang.Object to reach its handle. An implementation
				// that is not a Java.Lang.Object subclass throws InvalidCastException here.
				__args [0] = new JniArgumentValue (dayHeaderViewProviderContainer == null ? IntPtr.Zero : ((global::Java.Lang.Object) dayHeaderViewProviderContainer).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				global::System.GC.KeepAlive (dayHeaderViewProviderContainer);
			}
		}

		static Delegate cb_setWeekContainers_Ljava_util_ArrayList_;
#pragma warning disable 0169
		static Delegate GetSetWeekContainers_Ljava_util_ArrayList_Handler ()
		{
			if (cb_setWeekContainers_Ljava_util_ArrayList_ == null)
				cb_setWeekContainers_Ljava_util_ArrayList_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetWeekContainers_Ljava_util_ArrayList_);
			return cb_setWeekContainers_Ljava_util_ArrayList_;
		}

		static void n_SetWeekContainers_Ljava_util_ArrayList_ (IntPtr jnienv, IntPtr native__this, IntPtr native_weekContainers)
		{
			global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.MonthViewInfo __this = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.MonthViewInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Wraps the incoming Java ArrayList as a managed IList of WeekContainerViewInfo before
			// handing it to the possibly overridden SetWeekContainers.
			System.Collections.Generic.IList<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.WeekContainerViewInfo> weekContainers = Android.Runtime.JavaList<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.WeekContainerViewInfo>.FromJniHandle (native_weekContainers, JniHandleOwnership.DoNotTransfer);
			__this.SetWeekContainers (weekContainers);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.scheduler.viewInfos.views']/class[@name='MonthViewInfo']/method[@name='setWeekContainers' and count(parameter)=1 and parameter[1][@type='java.util.ArrayList&lt;com.devexpress.scheduler.viewInfos.containers.WeekContainerViewInfo&gt;']]"
		[Register ("setWeekContainers", "(Ljava/util/ArrayList;)V", "GetSetWeekContainers_Ljava_util_ArrayList_Handler")]
		public virtual unsafe void SetWeekContainers (System.Collections.Generic.IList<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.WeekContainerViewInfo> weekContainers)
		{
			// Converts the managed list into a local Java list reference before the try block. If
			// this conversion throws, there is nothing to release yet.
			IntPtr native_weekContainers = global::Android.Runtime.JavaList<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.WeekContainerViewInfo>.ToLocalJniHandle (weekContainers);
			try {
				const string __id = "setWeekContainers.(Ljava/util/ArrayList;)V";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_weekContainers);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Deleting the local reference in finally frees it even when Java throws, so
				// repeated calls do not fill the JNI local reference table.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_weekContainers);
				// Keeps the managed list alive until Java has finished reading the converted list.
				global::System.GC.KeepAlive (weekContainers);
			}
		}

		static Delegate cb_setWeekCount_I;
#pragma warning disable 0169
		static Delegate GetSetWeekCount_IHandler ()
		{
			if (cb_setWeekCount_I == null)
				cb_setWeekCount_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetWeekCount_I);
			return cb_setWeekCount_I;
		}

		static void n_SetWeekCount_I (IntPtr jnienv, IntPtr native__this, int weekCount)
		{
			global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.MonthViewInfo __this = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.MonthViewInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Forwards the Java call to the possibly overridden SetWeekCount.
			__this.SetWeekCount (weekCount);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.scheduler.viewInfos.views']/class[@name='MonthViewInfo']/method[@name='setWeekCount' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("setWeekCount", "(I)V", "GetSetWeekCount_IHandler")]
		public virtual unsafe void SetWeekCount (int weekCount)
		{
			const string __id = "setWeekCount.(I)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			// One int slot. For example, SetWeekCount(6) calls Java setWeekCount(6).
			__args [0] = new JniArgumentValue (weekCount);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

		static Delegate cb_updateWeekContainers_Lcom_devexpress_scheduler_views_MonthView_;
#pragma warning disable 0169
		static Delegate GetUpdateWeekContainers_Lcom_devexpress_scheduler_views_MonthView_Handler ()
		{
			if (cb_updateWeekContainers_Lcom_devexpress_scheduler_views_MonthView_ == null)
				cb_updateWeekContainers_Lcom_devexpress_scheduler_views_MonthView_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_UpdateWeekContainers_Lcom_devexpress_scheduler_views_MonthView_);
			return cb_updateWeekContainers_Lcom_devexpress_scheduler_views_MonthView_;
		}

		static void n_UpdateWeekContainers_Lcom_devexpress_scheduler_views_MonthView_ (IntPtr jnienv, IntPtr native__this, IntPtr native_monthView)
		{
			global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.MonthViewInfo __this = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.MonthViewInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Both this and monthView are looked up without taking ownership. A zero handle for
			// monthView yields null.
			global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.MonthView monthView = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.MonthView> (native_monthView, JniHandleOwnership.DoNotTransfer);
			__this.UpdateWeekContainers (monthView);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.scheduler.viewInfos.views']/class[@name='MonthViewInfo']/method[@name='updateWeekContainers' and count(parameter)=1 and parameter[1][@type='com.devexpress.scheduler.views.MonthView']]"
		[Register ("updateWeekContainers", "(Lcom/devexpress/scheduler/views/MonthView;)V", "GetUpdateWeekContainers_Lcom_devexpress_scheduler_views_MonthView_Handler")]
		public virtual unsafe void UpdateWeekContainers (global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.MonthView monthView)
		{
			// Same null handling and KeepAlive pattern as RequestWeekContainers, but the Java
			// method returns nothing.
			try {
				const string __id = "updateWeekContainers.(Lcom/devexpress/scheduler/views/MonthView;)V";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (monthView == null ? IntPtr.Zero : ((global::Java.Lang.Object) monthView).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Keeps monthView reachable until Java has returned, so the handle passed in slot
				// 0 stays valid.
				global::System.GC.KeepAlive (monthView);
			}
		}

	}
}
