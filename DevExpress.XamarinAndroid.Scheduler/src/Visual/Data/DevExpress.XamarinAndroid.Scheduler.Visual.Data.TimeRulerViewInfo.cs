/*
 * Defines managed peers for two Java layout-data classes, both derived from Recyclable: a
 * time-ruler record and a week container record. Each property getter or setter forwards to the
 * matching Java accessor through the class's _members table. Each accessor is identified by a
 * "name.signature" string. For every accessor there is also a static n_ callback, which lets Java
 * reach a managed override of the virtual property. Its delegate is built lazily by the handler
 * method that the accessor's Register attribute names. The public constructors create the backing
 * Java object only when no handle is bound yet.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace DevExpress.XamarinAndroid.Scheduler.Visual.Data {
	/// <summary>
	/// <para>Contains data required to calculate location and size of time ruler that represents time axis.</para>
	/// </summary>
	[Register ("com/devexpress/scheduler/viewInfos/timeruler/TimeRulerViewInfo", DoNotGenerateAcw=true)]
	public class TimeRulerViewInfo : global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.Recyclable {
		/// <summary>
		/// Hides the base class's class_ref with this type's own Java class handle, taken from
		/// _members.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Wraps an existing Java reference; transfer decides whether this peer takes ownership of
		/// javaReference or leaves it with the caller.
		/// </summary>
		protected TimeRulerViewInfo (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		[Register (".ctor", "()V", "")]
		public unsafe TimeRulerViewInfo () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// If a handle is already bound by the time the base constructor returns, this peer
			// already has a Java object, so no second one is created.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			// The runtime type is passed rather than TimeRulerViewInfo itself, so the choice of
			// Java class follows the actual managed subclass.
			global::Java.Interop.JniObjectReference reference = _members.InstanceMethods.StartCreateInstance ("()V", this.GetType (), null);
			// TransferLocalRef makes the peer take over the local reference returned by
			// StartCreateInstance.
			SetHandle (reference.Handle, JniHandleOwnership.TransferLocalRef);
			// Runs after SetHandle, so the handle is already bound to this peer when the Java
			// "()V" constructor is invoked.
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override IntPtr ThresholdClass {
			// Returns the declared class from _members, not the class of the individual instance.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		static Delegate cb_getCellContainer;
#pragma warning disable 0169
		/// <summary>
		/// Named in the Register attribute on the CellContainer getter; it creates the delegate on
		/// first use and caches it in cb_getCellContainer.
		/// </summary>
		static Delegate GetGetCellContainerHandler ()
		{
			if (cb_getCellContainer == null)
				cb_getCellContainer = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetCellContainer);
			return cb_getCellContainer;
		}

		/// <summary>
		/// Entry point when Java calls getCellContainer on an object whose peer is managed; the
		/// result goes back to Java as a new local JNI handle.
		/// </summary>
		static IntPtr n_GetCellContainer (IntPtr jnienv, IntPtr native__this)
		{
			DevExpress.XamarinAndroid.Scheduler.Visual.Data.TimeRulerViewInfo __this = global::Java.Lang.Object.GetObject<DevExpress.XamarinAndroid.Scheduler.Visual.Data.TimeRulerViewInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.CellContainer);
		}
#pragma warning restore 0169

		static Delegate cb_setCellContainer_Lcom_devexpress_scheduler_viewInfos_containers_TimeRulerCellContainerViewInfo_;
#pragma warning disable 0169
		/// <summary>
		/// Handler named by the CellContainer setter's Register attribute; it caches the delegate
		/// in the matching static field.
		/// </summary>
		static Delegate GetSetCellContainer_Lcom_devexpress_scheduler_viewInfos_containers_TimeRulerCellContainerViewInfo_Handler ()
		{
			if (cb_setCellContainer_Lcom_devexpress_scheduler_viewInfos_containers_TimeRulerCellContainerViewInfo_ == null)
				cb_setCellContainer_Lcom_devexpress_scheduler_viewInfos_containers_TimeRulerCellContainerViewInfo_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetCellContainer_Lcom_devexpress_scheduler_viewInfos_containers_TimeRulerCellContainerViewInfo_);
			return cb_setCellContainer_Lcom_devexpress_scheduler_viewInfos_containers_TimeRulerCellContainerViewInfo_;
		}

		/// <summary>
		/// Both incoming handles are wrapped with DoNotTransfer, because the Java caller keeps
		/// ownership of them.
		/// </summary>
		static void n_SetCellContainer_Lcom_devexpress_scheduler_viewInfos_containers_TimeRulerCellContainerViewInfo_ (IntPtr jnienv, IntPtr native__this, IntPtr native_cellContainerViewInfo)
		{
			DevExpress.XamarinAndroid.Scheduler.Visual.Data.TimeRulerViewInfo __this = global::Java.Lang.Object.GetObject<DevExpress.XamarinAndroid.Scheduler.Visual.Data.TimeRulerViewInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			DevExpress.XamarinAndroid.Scheduler.Visual.Data.TimeRulerCellContainerViewInfo cellContainerViewInfo = global::Java.Lang.Object.GetObject<DevExpress.XamarinAndroid.Scheduler.Visual.Data.TimeRulerCellContainerViewInfo> (native_cellContainerViewInfo, JniHandleOwnership.DoNotTransfer);
			__this.CellContainer = cellContainerViewInfo;
		}
#pragma warning restore 0169

		/// <summary>
		/// The getter invokes Java getCellContainer and hands the returned local reference to
		/// GetObject, which takes ownership of it. GetObject then yields the managed peer.
		/// </summary>
		public virtual unsafe global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.TimeRulerCellContainerViewInfo CellContainer {
			[Register ("getCellContainer", "()Lcom/devexpress/scheduler/viewInfos/containers/TimeRulerCellContainerViewInfo;", "GetGetCellContainerHandler")]
			get {
				const string __id = "getCellContainer.()Lcom/devexpress/scheduler/viewInfos/containers/TimeRulerCellContainerViewInfo;";
				return global::Java.Lang.Object.GetObject<DevExpress.XamarinAndroid.Scheduler.Visual.Data.TimeRulerCellContainerViewInfo> (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
			[Register ("setCellContainer", "(Lcom/devexpress/scheduler/viewInfos/containers/TimeRulerCellContainerViewInfo;)V", "GetSetCellContainer_Lcom_devexpress_scheduler_viewInfos_containers_TimeRulerCellContainerViewInfo_Handler")]
			set {
				const string __id = "setCellContainer.(Lcom/devexpress/scheduler/viewInfos/containers/TimeRulerCellContainerViewInfo;)V";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// A null value is sent as IntPtr.Zero, which Java receives as null.
					__args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					// Keeps value reachable until the Java call returns, so its handle is not
					// released while the call is still using it.
					GC.KeepAlive (value);
				}
			}
		}

		static Delegate cb_getHeaderContainer;
#pragma warning disable 0169
		/// <summary>
		/// Lazily built delegate for Java calls to getHeaderContainer; the getter's Register
		/// attribute names this method.
		/// </summary>
		static Delegate GetGetHeaderContainerHandler ()
		{
			if (cb_getHeaderContainer == null)
				cb_getHeaderContainer = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetHeaderContainer);
			return cb_getHeaderContainer;
		}

		/// <summary>
		/// Fetches HeaderContainer, which may be a managed override, and returns it to Java as a
		/// local handle.
		/// </summary>
		static IntPtr n_GetHeaderContainer (IntPtr jnienv, IntPtr native__this)
		{
			DevExpress.XamarinAndroid.Scheduler.Visual.Data.TimeRulerViewInfo __this = global::Java.Lang.Object.GetObject<DevExpress.XamarinAndroid.Scheduler.Visual.Data.TimeRulerViewInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.HeaderContainer);
		}
#pragma warning restore 0169

		static Delegate cb_setHeaderContainer_Lcom_devexpress_scheduler_viewInfos_containers_TimeRulerHeaderContainerViewInfo_;
#pragma warning disable 0169
		/// <summary>
		/// Creates and caches the delegate for the setHeaderContainer callback the first time it is
		/// requested.
		/// </summary>
		static Delegate GetSetHeaderContainer_Lcom_devexpress_scheduler_viewInfos_containers_TimeRulerHeaderContainerViewInfo_Handler ()
		{
			if (cb_setHeaderContainer_Lcom_devexpress_scheduler_viewInfos_containers_TimeRulerHeaderContainerViewInfo_ == null)
				cb_setHeaderContainer_Lcom_devexpress_scheduler_viewInfos_containers_TimeRulerHeaderContainerViewInfo_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetHeaderContainer_Lcom_devexpress_scheduler_viewInfos_containers_TimeRulerHeaderContainerViewInfo_);
			return cb_setHeaderContainer_Lcom_devexpress_scheduler_viewInfos_containers_TimeRulerHeaderContainerViewInfo_;
		}

		/// <summary>
		/// Resolves both the target peer and the argument peer from handles the Java caller still
		/// owns, then assigns through the virtual property.
		/// </summary>
		static void n_SetHeaderContainer_Lcom_devexpress_scheduler_viewInfos_containers_TimeRulerHeaderContainerViewInfo_ (IntPtr jnienv, IntPtr native__this, IntPtr native_headerContainerViewInfo)
		{
			DevExpress.XamarinAndroid.Scheduler.Visual.Data.TimeRulerViewInfo __this = global::Java.Lang.Object.GetObject<DevExpress.XamarinAndroid.Scheduler.Visual.Data.TimeRulerViewInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			DevExpress.XamarinAndroid.Scheduler.Visual.Data.TimeRulerHeaderContainerViewInfo headerContainerViewInfo = global::Java.Lang.Object.GetObject<DevExpress.XamarinAndroid.Scheduler.Visual.Data.TimeRulerHeaderContainerViewInfo> (native_headerContainerViewInfo, JniHandleOwnership.DoNotTransfer);
			__this.HeaderContainer = headerContainerViewInfo;
		}
#pragma warning restore 0169

		/// <summary>
		/// Same pattern as CellContainer, but with the TimeRulerHeaderContainerViewInfo signature;
		/// the getter takes ownership of the returned local reference.
		/// </summary>
		public virtual unsafe global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.TimeRulerHeaderContainerViewInfo HeaderContainer {
			[Register ("getHeaderContainer", "()Lcom/devexpress/scheduler/viewInfos/containers/TimeRulerHeaderContainerViewInfo;", "GetGetHeaderContainerHandler")]
			get {
				const string __id = "getHeaderContainer.()Lcom/devexpress/scheduler/viewInfos/containers/TimeRulerHeaderContainerViewInfo;";
				return global::Java.Lang.Object.GetObject<DevExpress.XamarinAndroid.Scheduler.Visual.Data.TimeRulerHeaderContainerViewInfo> (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
			[Register ("setHeaderContainer", "(Lcom/devexpress/scheduler/viewInfos/containers/TimeRulerHeaderContainerViewInfo;)V", "GetSetHeaderContainer_Lcom_devexpress_scheduler_viewInfos_containers_TimeRulerHeaderContainerViewInfo_Handler")]
			set {
				const string __id = "setHeaderContainer.(Lcom/devexpress/scheduler/viewInfos/containers/TimeRulerHeaderContainerViewInfo;)V";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// A null header container is passed to Java as a null reference (IntPtr.Zero).
					__args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					// Prevents collection of value while its handle is in use by the Java call.
					GC.KeepAlive (value);
				}
			}
		}

		static Delegate cb_getWidth;
#pragma warning disable 0169
		/// <summary>
		/// Builds the delegate for Java calls to getWidth the first time it is needed.
		/// </summary>
		static Delegate GetGetWidthHandler ()
		{
			if (cb_getWidth == null)
				cb_getWidth = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetWidth);
			return cb_getWidth;
		}

		/// <summary>
		/// Returns the int straight to Java; primitives need no handle conversion.
		/// </summary>
		static int n_GetWidth (IntPtr jnienv, IntPtr native__this)
		{
			DevExpress.XamarinAndroid.Scheduler.Visual.Data.TimeRulerViewInfo __this = global::Java.Lang.Object.GetObject<DevExpress.XamarinAndroid.Scheduler.Visual.Data.TimeRulerViewInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Width;
		}
#pragma warning restore 0169

		/// <summary>
		/// Read-only: only getWidth is registered, so Width has no setter; the value comes from
		/// Java on every read.
		/// </summary>
		public virtual unsafe int Width {
			[Register ("getWidth", "()I", "GetGetWidthHandler")]
			get {
				const string __id = "getWidth.()I";
				int __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
				return __rm;
			}
		}

		/// <summary>
		/// Holds the Java class name and managed type; class_ref, ThresholdClass and every accessor
		/// call go through it.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members =
			new global::Android.Runtime.XAPeerMembers ("com/devexpress/scheduler/viewInfos/timeruler/TimeRulerViewInfo", typeof (TimeRulerViewInfo));
	}
}

namespace DevExpress.XamarinAndroid.Scheduler.Visual.Data {
	/// <summary>
	/// <para>Contains data required to calculate location and size of calendar views that represent week.</para>
	/// </summary>
	[Register ("com/devexpress/scheduler/viewInfos/containers/WeekContainerViewInfo", DoNotGenerateAcw=true)]
	public class WeekContainerViewInfo : global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.Recyclable {
		/// <summary>
		/// Hides the base class_ref with the handle of this type's own Java class.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Used to wrap a Java object that already exists; ownership of javaReference follows
		/// transfer.
		/// </summary>
		protected WeekContainerViewInfo (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		[Register (".ctor", "()V", "")]
		public unsafe WeekContainerViewInfo () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Returns early when a Java object is already bound, so the constructor never makes a
			// second one.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			// As in TimeRulerViewInfo, this allocates through the runtime type, takes over the
			// local reference, and then runs the Java "()V" constructor.
			global::Java.Interop.JniObjectReference reference = _members.InstanceMethods.StartCreateInstance ("()V", this.GetType (), null);
			SetHandle (reference.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override IntPtr ThresholdClass {
			// Declared Java class of WeekContainerViewInfo, read from _members.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		static Delegate cb_getDayAppointmentContainer;
#pragma warning disable 0169
		/// <summary>
		/// Delegate for Java calls to getDayAppointmentContainer; it is created once and named by
		/// the getter's Register attribute.
		/// </summary>
		static Delegate GetGetDayAppointmentContainerHandler ()
		{
			if (cb_getDayAppointmentContainer == null)
				cb_getDayAppointmentContainer = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetDayAppointmentContainer);
			return cb_getDayAppointmentContainer;
		}

		/// <summary>
		/// Java-side entry that returns the managed DayAppointmentContainer value as a local JNI
		/// handle.
		/// </summary>
		static IntPtr n_GetDayAppointmentContainer (IntPtr jnienv, IntPtr native__this)
		{
			DevExpress.XamarinAndroid.Scheduler.Visual.Data.WeekContainerViewInfo __this = global::Java.Lang.Object.GetObject<DevExpress.XamarinAndroid.Scheduler.Visual.Data.WeekContainerViewInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.DayAppointmentContainer);
		}
#pragma warning restore 0169

		static Delegate cb_setDayAppointmentContainer_Lcom_devexpress_scheduler_viewInfos_containers_AppointmentContainerViewInfo_;
#pragma warning disable 0169
		/// <summary>
		/// Lazily creates the delegate for the setDayAppointmentContainer callback.
		/// </summary>
		static Delegate GetSetDayAppointmentContainer_Lcom_devexpress_scheduler_viewInfos_containers_AppointmentContainerViewInfo_Handler ()
		{
			if (cb_setDayAppointmentContainer_Lcom_devexpress_scheduler_viewInfos_containers_AppointmentContainerViewInfo_ == null)
				cb_setDayAppointmentContainer_Lcom_devexpress_scheduler_viewInfos_containers_AppointmentContainerViewInfo_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetDayAppointmentContainer_Lcom_devexpress_scheduler_viewInfos_containers_AppointmentContainerViewInfo_);
			return cb_setDayAppointmentContainer_Lcom_devexpress_scheduler_viewInfos_containers_AppointmentContainerViewInfo_;
		}

		/// <summary>
		/// Wraps the Java-owned handles without taking ownership, then assigns through the virtual
		/// setter.
		/// </summary>
		static void n_SetDayAppointmentContainer_Lcom_devexpress_scheduler_viewInfos_containers_AppointmentContainerViewInfo_ (IntPtr jnienv, IntPtr native__this, IntPtr native_dayAppointmentContainer)
		{
			DevExpress.XamarinAndroid.Scheduler.Visual.Data.WeekContainerViewInfo __this = global::Java.Lang.Object.GetObject<DevExpress.XamarinAndroid.Scheduler.Visual.Data.WeekContainerViewInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			DevExpress.XamarinAndroid.Scheduler.Visual.Data.AppointmentContainerViewInfo dayAppointmentContainer = global::Java.Lang.Object.GetObject<DevExpress.XamarinAndroid.Scheduler.Visual.Data.AppointmentContainerViewInfo> (native_dayAppointmentContainer, JniHandleOwnership.DoNotTransfer);
			__this.DayAppointmentContainer = dayAppointmentContainer;
		}
#pragma warning restore 0169

		/// <summary>
		/// The getter calls Java getDayAppointmentContainer and converts the returned local
		/// reference, taking ownership of it.
		/// </summary>
		public virtual unsafe global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.AppointmentContainerViewInfo DayAppointmentContainer {
			[Register ("getDayAppointmentContainer", "()Lcom/devexpress/scheduler/viewInfos/containers/AppointmentContainerViewInfo;", "GetGetDayAppointmentContainerHandler")]
			get {
				const string __id = "getDayAppointmentContainer.()Lcom/devexpress/scheduler/viewInfos/containers/AppointmentContainerViewInfo;";
				return global::Java.Lang.Object.GetObject<DevExpress.XamarinAndroid.Scheduler.Visual.Data.AppointmentContainerViewInfo> (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
			[Register ("setDayAppointmentContainer", "(Lcom/devexpress/scheduler/viewInfos/containers/AppointmentContainerViewInfo;)V", "GetSetDayAppointmentContainer_Lcom_devexpress_scheduler_viewInfos_containers_AppointmentContainerViewInfo_Handler")]
			set {
				const string __id = "setDayAppointmentContainer.(Lcom/devexpress/scheduler/viewInfos/containers/AppointmentContainerViewInfo;)V";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// A null container becomes a Java null.
					__args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					// Holds value alive until the Java setter returns.
					GC.KeepAlive (value);
				}
			}
		}

		static Delegate cb_getLogicalIndex;
#pragma warning disable 0169
		/// <summary>
		/// Delegate for Java calls to getLogicalIndex, cached after the first request.
		/// </summary>
		static Delegate GetGetLogicalIndexHandler ()
		{
			if (cb_getLogicalIndex == null)
				cb_getLogicalIndex = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetLogicalIndex);
			return cb_getLogicalIndex;
		}

		/// <summary>
		/// Returns the int value unchanged to Java.
		/// </summary>
		static int n_GetLogicalIndex (IntPtr jnienv, IntPtr native__this)
		{
			DevExpress.XamarinAndroid.Scheduler.Visual.Data.WeekContainerViewInfo __this = global::Java.Lang.Object.GetObject<DevExpress.XamarinAndroid.Scheduler.Visual.Data.WeekContainerViewInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.LogicalIndex;
		}
#pragma warning restore 0169

		static Delegate cb_setLogicalIndex_I;
#pragma warning disable 0169
		/// <summary>
		/// Creates the delegate for the int setter callback on first use.
		/// </summary>
		static Delegate GetSetLogicalIndex_IHandler ()
		{
			if (cb_setLogicalIndex_I == null)
				cb_setLogicalIndex_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetLogicalIndex_I);
			return cb_setLogicalIndex_I;
		}

		/// <summary>
		/// The int arrives by value, so only the target handle needs resolving.
		/// </summary>
		static void n_SetLogicalIndex_I (IntPtr jnienv, IntPtr native__this, int logicalIndex)
		{
			DevExpress.XamarinAndroid.Scheduler.Visual.Data.WeekContainerViewInfo __this = global::Java.Lang.Object.GetObject<DevExpress.XamarinAndroid.Scheduler.Visual.Data.WeekContainerViewInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.LogicalIndex = logicalIndex;
		}
#pragma warning restore 0169

		/// <summary>
		/// The value is kept on the Java object; each get or set crosses JNI through the "(I)V" and
		/// "()I" accessors.
		/// </summary>
		public virtual unsafe int LogicalIndex {
			[Register ("getLogicalIndex", "()I", "GetGetLogicalIndexHandler")]
			get {
				const string __id = "getLogicalIndex.()I";
				int __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
				return __rm;
			}
			[Register ("setLogicalIndex", "(I)V", "GetSetLogicalIndex_IHandler")]
			set {
				const string __id = "setLogicalIndex.(I)V";
				// No try/finally or KeepAlive here, since an int argument carries no object
				// handle.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			}
		}

		static Delegate cb_getMonthCellContainer;
#pragma warning disable 0169
		/// <summary>
		/// Delegate for Java calls to getMonthCellContainer, built on first request.
		/// </summary>
		static Delegate GetGetMonthCellContainerHandler ()
		{
			if (cb_getMonthCellContainer == null)
				cb_getMonthCellContainer = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetMonthCellContainer);
			return cb_getMonthCellContainer;
		}

		/// <summary>
		/// Sends the managed MonthCellContainer value back to Java as a local handle.
		/// </summary>
		static IntPtr n_GetMonthCellContainer (IntPtr jnienv, IntPtr native__this)
		{
			DevExpress.XamarinAndroid.Scheduler.Visual.Data.WeekContainerViewInfo __this = global::Java.Lang.Object.GetObject<DevExpress.XamarinAndroid.Scheduler.Visual.Data.WeekContainerViewInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.MonthCellContainer);
		}
#pragma warning restore 0169

		static Delegate cb_setMonthCellContainer_Lcom_devexpress_scheduler_viewInfos_containers_CellContainerViewInfo_;
#pragma warning disable 0169
		/// <summary>
		/// Lazily creates the delegate for the setMonthCellContainer callback.
		/// </summary>
		static Delegate GetSetMonthCellContainer_Lcom_devexpress_scheduler_viewInfos_containers_CellContainerViewInfo_Handler ()
		{
			if (cb_setMonthCellContainer_Lcom_devexpress_scheduler_viewInfos_containers_CellContainerViewInfo_ == null)
				cb_setMonthCellContainer_Lcom_devexpress_scheduler_viewInfos_containers_CellContainerViewInfo_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetMonthCellContainer_Lcom_devexpress_scheduler_viewInfos_containers_CellContainerViewInfo_);
			return cb_setMonthCellContainer_Lcom_devexpress_scheduler_viewInfos_containers_CellContainerViewInfo_;
		}

		/// <summary>
		/// The incoming handle, whatever its parameter name, is assigned to MonthCellContainer;
		/// neither handle changes owner.
		/// </summary>
		static void n_SetMonthCellContainer_Lcom_devexpress_scheduler_viewInfos_containers_CellContainerViewInfo_ (IntPtr jnienv, IntPtr native__this, IntPtr native_dayCellContainers)
		{
			DevExpress.XamarinAndroid.Scheduler.Visual.Data.WeekContainerViewInfo __this = global::Java.Lang.Object.GetObject<DevExpress.XamarinAndroid.Scheduler.Visual.Data.WeekContainerViewInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			DevExpress.XamarinAndroid.Scheduler.Visual.Data.CellContainerViewInfo dayCellContainers = global::Java.Lang.Object.GetObject<DevExpress.XamarinAndroid.Scheduler.Visual.Data.CellContainerViewInfo> (native_dayCellContainers, JniHandleOwnership.DoNotTransfer);
			__this.MonthCellContainer = dayCellContainers;
		}
#pragma warning restore 0169

		/// <summary>
		/// Typed as CellContainerViewInfo; the getter takes ownership of the local reference that
		/// Java returns.
		/// </summary>
		public virtual unsafe global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.CellContainerViewInfo MonthCellContainer {
			[Register ("getMonthCellContainer", "()Lcom/devexpress/scheduler/viewInfos/containers/CellContainerViewInfo;", "GetGetMonthCellContainerHandler")]
			get {
				const string __id = "getMonthCellContainer.()Lcom/devexpress/scheduler/viewInfos/containers/CellContainerViewInfo;";
				return global::Java.Lang.Object.GetObject<DevExpress.XamarinAndroid.Scheduler.Visual.Data.CellContainerViewInfo> (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
			[Register ("setMonthCellContainer", "(Lcom/devexpress/scheduler/viewInfos/containers/CellContainerViewInfo;)V", "GetSetMonthCellContainer_Lcom_devexpress_scheduler_viewInfos_containers_CellContainerViewInfo_Handler")]
			set {
				const string __id = "setMonthCellContainer.(Lcom/devexpress/scheduler/viewInfos/containers/CellContainerViewInfo;)V";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// A null value is passed to Java as IntPtr.Zero.
					__args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					// Keeps value from being collected until the Java call has finished.
					GC.KeepAlive (value);
				}
			}
		}

		/// <summary>
		/// Binds this managed type to its Java class name for all member lookups in this class.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members =
			new global::Android.Runtime.XAPeerMembers ("com/devexpress/scheduler/viewInfos/containers/WeekContainerViewInfo", typeof (WeekContainerViewInfo));
	}
}
