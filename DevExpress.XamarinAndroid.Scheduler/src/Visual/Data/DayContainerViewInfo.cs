/*
 * Wraps a Java view-info class so managed code can read and write its day containers, header view
 * provider container, today flag and logical index. Every property accessor forwards through JNI
 * to the matching Java getter or setter, using method IDs looked up through the single static
 * `_members` table. For each accessor there is also a static `n_` callback and a lazily cached
 * delegate, which let Java calls land on the managed property, including an override in a managed
 * subclass. The parameterless constructor creates the backing Java object only when no handle is
 * attached yet, while the protected constructor wraps a reference that already exists.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace DevExpress.XamarinAndroid.Scheduler.Visual.Data {
    /// <summary>
    /// The attribute binds this managed type to the Java class name used by every lookup in this
    /// file. DoNotGenerateAcw=true stops the build from emitting a Java callable wrapper for it,
    /// because the Java class already exists.
    /// </summary>
    [global::Android.Runtime.Register ("com/devexpress/scheduler/viewInfos/containers/DayContainerViewInfo", DoNotGenerateAcw=true)]
    public class DayContainerViewInfo : global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.Recyclable {
        /// <summary>
        /// Reads the JNI class reference held by `_members`, the same handle `ThresholdClass`
        /// returns, so all three agree on which Java class is meant.
        /// </summary>
        internal static IntPtr class_ref {
            get {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        /// <summary>
        ///   <para>The Android parameter-less constructor</para>
        /// </summary>
        /// <java-name>
        /// &lt;init&gt;</java-name>
        [global::Android.Runtime.Register (".ctor", "()V", "")]
        public unsafe DayContainerViewInfo () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // A nonzero handle means a Java object is already linked to this peer, and creating
            // another would leave two Java objects for one managed instance, so the constructor
            // stops here.
            if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
                return;

            // The runtime type is passed rather than `DayContainerViewInfo`, so an instance of a
            // managed subclass is created through that subclass's own Java type. The "()V"
            // signature selects the parameterless Java constructor.
            global::Java.Interop.JniObjectReference __r = JniPeerMembers.InstanceMethods.StartCreateInstance ("()V", ((object) this).GetType (), null);
            // TransferLocalRef hands the local reference to the peer, which takes ownership of it.
            // After this the peer holds its own reference, and the local one must not be used
            // again.
            SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
            // Completes the two-step creation begun by `StartCreateInstance`. The handle is
            // already set at this point, so the peer and the Java object are linked before
            // construction finishes.
            JniPeerMembers.InstanceMethods.FinishCreateInstance ("()V", (global::Java.Interop.IJavaPeerable) this, null);
        }

        /// <summary>
        /// Caches the delegate for the Java getter callback. It stays null until the handler method
        /// below is first asked for it, and is then reused for every later request.
        /// </summary>
        static Delegate cb_getAllDayAppointmentContainer;
#pragma warning disable 0169
        /// <summary>
        /// Named as the third argument of the getter's Register attribute, so the runtime calls it
        /// when it needs a native callback for `getAllDayAppointmentContainer`. It wraps
        /// `n_GetAllDayAppointmentContainer` through `JNINativeWrapper` only on the first call and
        /// returns the cached delegate afterwards.
        /// </summary>
        static Delegate GetGetAllDayAppointmentContainerHandler ()
        {
            if (cb_getAllDayAppointmentContainer == null)
                cb_getAllDayAppointmentContainer = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_L (n_GetAllDayAppointmentContainer));
            return cb_getAllDayAppointmentContainer;
        }

        /// <summary>
        /// Entry point for Java calls to the getter. It resolves the managed peer for
        /// `native__this` without taking ownership, because that reference belongs to the JNI
        /// caller. It then reads the virtual property, so a managed override runs, and returns a
        /// fresh local reference for Java to consume.
        /// </summary>
        static IntPtr n_GetAllDayAppointmentContainer (IntPtr jnienv, IntPtr native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<DevExpress.XamarinAndroid.Scheduler.Visual.Data.DayContainerViewInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle (__this.AllDayAppointmentContainer);
        }
#pragma warning restore 0169

        /// <summary>
        /// Caches the setter callback delegate. The long suffix encodes the Java parameter type, so
        /// each overload signature gets its own field.
        /// </summary>
        static Delegate cb_setAllDayAppointmentContainer_Lcom_devexpress_scheduler_viewInfos_containers_AppointmentContainerViewInfo_;
#pragma warning disable 0169
        /// <summary>
        /// Same lazy create-once pattern as the getter handler, but it wraps a callback that takes
        /// one object argument and returns void.
        /// </summary>
        static Delegate GetSetAllDayAppointmentContainer_Lcom_devexpress_scheduler_viewInfos_containers_AppointmentContainerViewInfo_Handler ()
        {
            if (cb_setAllDayAppointmentContainer_Lcom_devexpress_scheduler_viewInfos_containers_AppointmentContainerViewInfo_ == null)
                cb_setAllDayAppointmentContainer_Lcom_devexpress_scheduler_viewInfos_containers_AppointmentContainerViewInfo_ = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPL_V (n_SetAllDayAppointmentContainer_Lcom_devexpress_scheduler_viewInfos_containers_AppointmentContainerViewInfo_));
            return cb_setAllDayAppointmentContainer_Lcom_devexpress_scheduler_viewInfos_containers_AppointmentContainerViewInfo_;
        }

        /// <summary>
        /// Java-side setter entry point. Both the receiver and the argument are looked up with
        /// DoNotTransfer because the caller keeps ownership of those references. The value is then
        /// assigned through the managed property, so an override sees it.
        /// </summary>
        static void n_SetAllDayAppointmentContainer_Lcom_devexpress_scheduler_viewInfos_containers_AppointmentContainerViewInfo_ (IntPtr jnienv, IntPtr native__this, IntPtr native_allDayAppointmentContainer)
        {
            var __this = global::Java.Lang.Object.GetObject<DevExpress.XamarinAndroid.Scheduler.Visual.Data.DayContainerViewInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var allDayAppointmentContainer = global::Java.Lang.Object.GetObject<DevExpress.XamarinAndroid.Scheduler.Visual.Data.AppointmentContainerViewInfo> (native_allDayAppointmentContainer, JniHandleOwnership.DoNotTransfer);
            __this.AllDayAppointmentContainer = allDayAppointmentContainer;
        }
#pragma warning restore 0169

        /// <summary>
        /// Each access crosses into Java, and the managed side holds no field of its own for this
        /// value. The getter asks the Java object every time, and the setter writes straight to it.
        /// </summary>
        public virtual unsafe global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.AppointmentContainerViewInfo AllDayAppointmentContainer {
            [Register ("getAllDayAppointmentContainer", "()Lcom/devexpress/scheduler/viewInfos/containers/AppointmentContainerViewInfo;", "GetGetAllDayAppointmentContainerHandler")]
            get {
                // The ID string is the Java method name, a dot, then its JNI signature. `_members`
                // uses this string to find the method ID and to cache it.
                const string __id = "getAllDayAppointmentContainer.()Lcom/devexpress/scheduler/viewInfos/containers/AppointmentContainerViewInfo;";
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
                // TransferLocalRef lets `GetObject` consume the returned local reference while it
                // finds or creates the managed wrapper for it, so that reference is not released a
                // second time.
                return global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.AppointmentContainerViewInfo> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
            [Register ("setAllDayAppointmentContainer", "(Lcom/devexpress/scheduler/viewInfos/containers/AppointmentContainerViewInfo;)V", "GetSetAllDayAppointmentContainer_Lcom_devexpress_scheduler_viewInfos_containers_AppointmentContainerViewInfo_Handler")]
            set {
                // The setter packs the single argument into a stack buffer, turning a null value
                // into a zero handle, which Java receives as null.
                const string __id = "setAllDayAppointmentContainer.(Lcom/devexpress/scheduler/viewInfos/containers/AppointmentContainerViewInfo;)V";
                try {
                    JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                    __args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : value.Handle);
                    _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
                } finally {
                    // Keeps the managed wrapper of `value` reachable until the JNI call has
                    // returned. Without this it could be collected during the call and its Java
                    // reference released while Java is still using it.
                    global::System.GC.KeepAlive (value);
                }
            }
        }

        /// <summary>
        /// Getter callback cache for the all-day cell container, filled the first time
        /// `GetGetAllDayCellContainerHandler` runs.
        /// </summary>
        static Delegate cb_getAllDayCellContainer;
#pragma warning disable 0169
        static Delegate GetGetAllDayCellContainerHandler ()
        {
            if (cb_getAllDayCellContainer == null)
                cb_getAllDayCellContainer = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_L (n_GetAllDayCellContainer));
            return cb_getAllDayCellContainer;
        }

        /// <summary>
        /// Converts the managed `AllDayCellContainer` result into a new local JNI reference for the
        /// Java caller.
        /// </summary>
        static IntPtr n_GetAllDayCellContainer (IntPtr jnienv, IntPtr native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<DevExpress.XamarinAndroid.Scheduler.Visual.Data.DayContainerViewInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle (__this.AllDayCellContainer);
        }
#pragma warning restore 0169

        static Delegate cb_setAllDayCellContainer_Lcom_devexpress_scheduler_viewInfos_containers_CellContainerViewInfo_;
#pragma warning disable 0169
        static Delegate GetSetAllDayCellContainer_Lcom_devexpress_scheduler_viewInfos_containers_CellContainerViewInfo_Handler ()
        {
            if (cb_setAllDayCellContainer_Lcom_devexpress_scheduler_viewInfos_containers_CellContainerViewInfo_ == null)
                cb_setAllDayCellContainer_Lcom_devexpress_scheduler_viewInfos_containers_CellContainerViewInfo_ = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPL_V (n_SetAllDayCellContainer_Lcom_devexpress_scheduler_viewInfos_containers_CellContainerViewInfo_));
            return cb_setAllDayCellContainer_Lcom_devexpress_scheduler_viewInfos_containers_CellContainerViewInfo_;
        }

        /// <summary>
        /// The argument is resolved as a `CellContainerViewInfo` wrapper, matching the Java
        /// parameter type in the method signature.
        /// </summary>
        static void n_SetAllDayCellContainer_Lcom_devexpress_scheduler_viewInfos_containers_CellContainerViewInfo_ (IntPtr jnienv, IntPtr native__this, IntPtr native_allDayCellContainer)
        {
            var __this = global::Java.Lang.Object.GetObject<DevExpress.XamarinAndroid.Scheduler.Visual.Data.DayContainerViewInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var allDayCellContainer = global::Java.Lang.Object.GetObject<DevExpress.XamarinAndroid.Scheduler.Visual.Data.CellContainerViewInfo> (native_allDayCellContainer, JniHandleOwnership.DoNotTransfer);
            __this.AllDayCellContainer = allDayCellContainer;
        }
#pragma warning restore 0169

        /// <summary>
        /// Holds the all-day cell container. It follows the same JNI forwarding pattern as
        /// `AllDayAppointmentContainer`, but the signatures name `CellContainerViewInfo`.
        /// </summary>
        public virtual unsafe global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.CellContainerViewInfo AllDayCellContainer {
            [Register ("getAllDayCellContainer", "()Lcom/devexpress/scheduler/viewInfos/containers/CellContainerViewInfo;", "GetGetAllDayCellContainerHandler")]
            get {
                const string __id = "getAllDayCellContainer.()Lcom/devexpress/scheduler/viewInfos/containers/CellContainerViewInfo;";
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
                // TransferLocalRef passes the returned local reference to `GetObject`, which takes
                // ownership of it.
                return global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.CellContainerViewInfo> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
            [Register ("setAllDayCellContainer", "(Lcom/devexpress/scheduler/viewInfos/containers/CellContainerViewInfo;)V", "GetSetAllDayCellContainer_Lcom_devexpress_scheduler_viewInfos_containers_CellContainerViewInfo_Handler")]
            set {
                const string __id = "setAllDayCellContainer.(Lcom/devexpress/scheduler/viewInfos/containers/CellContainerViewInfo;)V";
                try {
                    JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                    __args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : value.Handle);
                    _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
                } finally {
                    // Holds the managed wrapper alive until the Java setter has returned.
                    global::System.GC.KeepAlive (value);
                }
            }
        }

        /// <summary>
        /// Getter callback cache for the day appointment container. It stays null until it is first
        /// requested.
        /// </summary>
        static Delegate cb_getDayAppointmentContainer;
#pragma warning disable 0169
        static Delegate GetGetDayAppointmentContainerHandler ()
        {
            if (cb_getDayAppointmentContainer == null)
                cb_getDayAppointmentContainer = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_L (n_GetDayAppointmentContainer));
            return cb_getDayAppointmentContainer;
        }

        /// <summary>
        /// Java-side getter. Any managed override of `DayAppointmentContainer` supplies the
        /// returned value.
        /// </summary>
        static IntPtr n_GetDayAppointmentContainer (IntPtr jnienv, IntPtr native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<DevExpress.XamarinAndroid.Scheduler.Visual.Data.DayContainerViewInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle (__this.DayAppointmentContainer);
        }
#pragma warning restore 0169

        static Delegate cb_setDayAppointmentContainer_Lcom_devexpress_scheduler_viewInfos_containers_AppointmentContainerViewInfo_;
#pragma warning disable 0169
        static Delegate GetSetDayAppointmentContainer_Lcom_devexpress_scheduler_viewInfos_containers_AppointmentContainerViewInfo_Handler ()
        {
            if (cb_setDayAppointmentContainer_Lcom_devexpress_scheduler_viewInfos_containers_AppointmentContainerViewInfo_ == null)
                cb_setDayAppointmentContainer_Lcom_devexpress_scheduler_viewInfos_containers_AppointmentContainerViewInfo_ = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPL_V (n_SetDayAppointmentContainer_Lcom_devexpress_scheduler_viewInfos_containers_AppointmentContainerViewInfo_));
            return cb_setDayAppointmentContainer_Lcom_devexpress_scheduler_viewInfos_containers_AppointmentContainerViewInfo_;
        }

        /// <summary>
        /// Java-side setter for the day appointment container. The argument is wrapped without
        /// taking ownership and then assigned through the virtual property.
        /// </summary>
        static void n_SetDayAppointmentContainer_Lcom_devexpress_scheduler_viewInfos_containers_AppointmentContainerViewInfo_ (IntPtr jnienv, IntPtr native__this, IntPtr native_dayAppointmentContainer)
        {
            var __this = global::Java.Lang.Object.GetObject<DevExpress.XamarinAndroid.Scheduler.Visual.Data.DayContainerViewInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var dayAppointmentContainer = global::Java.Lang.Object.GetObject<DevExpress.XamarinAndroid.Scheduler.Visual.Data.AppointmentContainerViewInfo> (native_dayAppointmentContainer, JniHandleOwnership.DoNotTransfer);
            __this.DayAppointmentContainer = dayAppointmentContainer;
        }
#pragma warning restore 0169

        /// <summary>
        /// The day appointment container shares its Java type, `AppointmentContainerViewInfo`, with
        /// `AllDayAppointmentContainer`. Only the Java method names differ, so the two can hold
        /// different containers.
        /// </summary>
        public virtual unsafe global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.AppointmentContainerViewInfo DayAppointmentContainer {
            [Register ("getDayAppointmentContainer", "()Lcom/devexpress/scheduler/viewInfos/containers/AppointmentContainerViewInfo;", "GetGetDayAppointmentContainerHandler")]
            get {
                const string __id = "getDayAppointmentContainer.()Lcom/devexpress/scheduler/viewInfos/containers/AppointmentContainerViewInfo;";
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
                return global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.AppointmentContainerViewInfo> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
            [Register ("setDayAppointmentContainer", "(Lcom/devexpress/scheduler/viewInfos/containers/AppointmentContainerViewInfo;)V", "GetSetDayAppointmentContainer_Lcom_devexpress_scheduler_viewInfos_containers_AppointmentContainerViewInfo_Handler")]
            set {
                const string __id = "setDayAppointmentContainer.(Lcom/devexpress/scheduler/viewInfos/containers/AppointmentContainerViewInfo;)V";
                try {
                    JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                    __args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : value.Handle);
                    _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
                } finally {
                    // Ensures the value's Java reference stays valid for the whole call.
                    global::System.GC.KeepAlive (value);
                }
            }
        }

        /// <summary>
        /// Getter callback cache for the day cell container.
        /// </summary>
        static Delegate cb_getDayCellContainer;
#pragma warning disable 0169
        static Delegate GetGetDayCellContainerHandler ()
        {
            if (cb_getDayCellContainer == null)
                cb_getDayCellContainer = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_L (n_GetDayCellContainer));
            return cb_getDayCellContainer;
        }

        /// <summary>
        /// Returns the managed property's value to Java as a new local reference.
        /// </summary>
        static IntPtr n_GetDayCellContainer (IntPtr jnienv, IntPtr native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<DevExpress.XamarinAndroid.Scheduler.Visual.Data.DayContainerViewInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle (__this.DayCellContainer);
        }
#pragma warning restore 0169

        static Delegate cb_setDayCellContainer_Lcom_devexpress_scheduler_viewInfos_containers_CellContainerViewInfo_;
#pragma warning disable 0169
        static Delegate GetSetDayCellContainer_Lcom_devexpress_scheduler_viewInfos_containers_CellContainerViewInfo_Handler ()
        {
            if (cb_setDayCellContainer_Lcom_devexpress_scheduler_viewInfos_containers_CellContainerViewInfo_ == null)
                cb_setDayCellContainer_Lcom_devexpress_scheduler_viewInfos_containers_CellContainerViewInfo_ = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPL_V (n_SetDayCellContainer_Lcom_devexpress_scheduler_viewInfos_containers_CellContainerViewInfo_));
            return cb_setDayCellContainer_Lcom_devexpress_scheduler_viewInfos_containers_CellContainerViewInfo_;
        }

        /// <summary>
        /// Java-side setter for the day cell container. It resolves the receiver and the argument
        /// from the caller's references, then writes through the property.
        /// </summary>
        static void n_SetDayCellContainer_Lcom_devexpress_scheduler_viewInfos_containers_CellContainerViewInfo_ (IntPtr jnienv, IntPtr native__this, IntPtr native_dayCellContainer)
        {
            var __this = global::Java.Lang.Object.GetObject<DevExpress.XamarinAndroid.Scheduler.Visual.Data.DayContainerViewInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var dayCellContainer = global::Java.Lang.Object.GetObject<DevExpress.XamarinAndroid.Scheduler.Visual.Data.CellContainerViewInfo> (native_dayCellContainer, JniHandleOwnership.DoNotTransfer);
            __this.DayCellContainer = dayCellContainer;
        }
#pragma warning restore 0169

        /// <summary>
        /// The day cell container is typed like `AllDayCellContainer`, and each get or set is a
        /// separate JNI call on the Java object.
        /// </summary>
        public virtual unsafe global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.CellContainerViewInfo DayCellContainer {
            [Register ("getDayCellContainer", "()Lcom/devexpress/scheduler/viewInfos/containers/CellContainerViewInfo;", "GetGetDayCellContainerHandler")]
            get {
                const string __id = "getDayCellContainer.()Lcom/devexpress/scheduler/viewInfos/containers/CellContainerViewInfo;";
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
                return global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.CellContainerViewInfo> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
            [Register ("setDayCellContainer", "(Lcom/devexpress/scheduler/viewInfos/containers/CellContainerViewInfo;)V", "GetSetDayCellContainer_Lcom_devexpress_scheduler_viewInfos_containers_CellContainerViewInfo_Handler")]
            set {
                const string __id = "setDayCellContainer.(Lcom/devexpress/scheduler/viewInfos/containers/CellContainerViewInfo;)V";
                try {
                    JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                    __args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : value.Handle);
                    _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
                } finally {
                    // Holds the managed wrapper alive until the Java call completes.
                    global::System.GC.KeepAlive (value);
                }
            }
        }

        /// <summary>
        /// Getter callback cache for the header view provider container.
        /// </summary>
        static Delegate cb_getHeaderViewProviderContainer;
#pragma warning disable 0169
        static Delegate GetGetHeaderViewProviderContainerHandler ()
        {
            if (cb_getHeaderViewProviderContainer == null)
                cb_getHeaderViewProviderContainer = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_L (n_GetHeaderViewProviderContainer));
            return cb_getHeaderViewProviderContainer;
        }

        /// <summary>
        /// Returns the provider container to Java as a new local reference.
        /// </summary>
        static IntPtr n_GetHeaderViewProviderContainer (IntPtr jnienv, IntPtr native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<DevExpress.XamarinAndroid.Scheduler.Visual.Data.DayContainerViewInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle (__this.HeaderViewProviderContainer);
        }
#pragma warning restore 0169

        static Delegate cb_setHeaderViewProviderContainer_Lcom_devexpress_scheduler_providers_ViewProviderContainer_;
#pragma warning disable 0169
        static Delegate GetSetHeaderViewProviderContainer_Lcom_devexpress_scheduler_providers_ViewProviderContainer_Handler ()
        {
            if (cb_setHeaderViewProviderContainer_Lcom_devexpress_scheduler_providers_ViewProviderContainer_ == null)
                cb_setHeaderViewProviderContainer_Lcom_devexpress_scheduler_providers_ViewProviderContainer_ = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPL_V (n_SetHeaderViewProviderContainer_Lcom_devexpress_scheduler_providers_ViewProviderContainer_));
            return cb_setHeaderViewProviderContainer_Lcom_devexpress_scheduler_providers_ViewProviderContainer_;
        }

        /// <summary>
        /// The argument is resolved as an interface wrapper, `IViewProviderContainer`, rather than
        /// a concrete class, because the Java signature names the interface type.
        /// </summary>
        static void n_SetHeaderViewProviderContainer_Lcom_devexpress_scheduler_providers_ViewProviderContainer_ (IntPtr jnienv, IntPtr native__this, IntPtr native_viewProviderContainer)
        {
            var __this = global::Java.Lang.Object.GetObject<DevExpress.XamarinAndroid.Scheduler.Visual.Data.DayContainerViewInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var viewProviderContainer = global::Java.Lang.Object.GetObject<DevExpress.XamarinAndroid.Scheduler.Visual.Data.Builder.IViewProviderContainer> (native_viewProviderContainer, JniHandleOwnership.DoNotTransfer);
            __this.HeaderViewProviderContainer = viewProviderContainer;
        }
#pragma warning restore 0169

        /// <summary>
        /// The header view provider container is typed by an interface. Its Java signatures use a
        /// class path that differs from the container classes above.
        /// </summary>
        public virtual unsafe global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.Builder.IViewProviderContainer HeaderViewProviderContainer {
            [Register ("getHeaderViewProviderContainer", "()Lcom/devexpress/scheduler/providers/ViewProviderContainer;", "GetGetHeaderViewProviderContainerHandler")]
            get {
                const string __id = "getHeaderViewProviderContainer.()Lcom/devexpress/scheduler/providers/ViewProviderContainer;";
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
                // `GetObject` with an interface type argument returns a wrapper that implements
                // `IViewProviderContainer` over the returned Java reference.
                return global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.Builder.IViewProviderContainer> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
            [Register ("setHeaderViewProviderContainer", "(Lcom/devexpress/scheduler/providers/ViewProviderContainer;)V", "GetSetHeaderViewProviderContainer_Lcom_devexpress_scheduler_providers_ViewProviderContainer_Handler")]
            set {
                const string __id = "setHeaderViewProviderContainer.(Lcom/devexpress/scheduler/providers/ViewProviderContainer;)V";
                try {
                    JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                    // The interface-typed value is cast to `Java.Lang.Object` to reach its handle.
                    // A non-null value that is not a `Java.Lang.Object` makes this cast throw
                    // `InvalidCastException` before the Java call is made.
                    __args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
                    _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
                } finally {
                    global::System.GC.KeepAlive (value);
                }
            }
        }

        /// <summary>
        /// Caches the callback delegate for `isToday`. It is created on first request and reused
        /// after that.
        /// </summary>
        static Delegate cb_isToday;
#pragma warning disable 0169
        /// <summary>
        /// Wraps `n_IsToday` with a delegate shape that returns a JNI boolean.
        /// </summary>
        static Delegate GetIsTodayHandler ()
        {
            if (cb_isToday == null)
                cb_isToday = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_Z (n_IsToday));
            return cb_isToday;
        }

        /// <summary>
        /// Returns the managed boolean directly, because a primitive result needs no reference
        /// conversion.
        /// </summary>
        static bool n_IsToday (IntPtr jnienv, IntPtr native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<DevExpress.XamarinAndroid.Scheduler.Visual.Data.DayContainerViewInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return __this.IsToday;
        }
#pragma warning restore 0169

        static Delegate cb_setIsToday_Z;
#pragma warning disable 0169
        static Delegate GetSetIsToday_ZHandler ()
        {
            if (cb_setIsToday_Z == null)
                cb_setIsToday_Z = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPZ_V (n_SetIsToday_Z));
            return cb_setIsToday_Z;
        }

        /// <summary>
        /// The boolean arrives by value from Java, so only the receiver has to be resolved to a
        /// managed peer.
        /// </summary>
        static void n_SetIsToday_Z (IntPtr jnienv, IntPtr native__this, bool isToday)
        {
            var __this = global::Java.Lang.Object.GetObject<DevExpress.XamarinAndroid.Scheduler.Visual.Data.DayContainerViewInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.IsToday = isToday;
        }
#pragma warning restore 0169

        /// <summary>
        /// The getter and setter pass a primitive value with no object references, so there is
        /// nothing to keep alive and no try/finally is needed.
        /// </summary>
        public virtual unsafe bool IsToday {
            [Register ("isToday", "()Z", "GetIsTodayHandler")]
            get {
                const string __id = "isToday.()Z";
                // Calls the Java `isToday` method and returns its result unchanged.
                bool __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
                return __rm;
            }
            [Register ("setIsToday", "(Z)V", "GetSetIsToday_ZHandler")]
            set {
                const string __id = "setIsToday.(Z)V";
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                // The boolean is stored in the argument buffer as a JNI boolean for the `(Z)V`
                // setter.
                __args [0] = new JniArgumentValue (value);
                _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
            }
        }

        /// <summary>
        /// Caches the callback delegate for `getLogicalIndex`.
        /// </summary>
        static Delegate cb_getLogicalIndex;
#pragma warning disable 0169
        static Delegate GetGetLogicalIndexHandler ()
        {
            if (cb_getLogicalIndex == null)
                cb_getLogicalIndex = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_I (n_GetLogicalIndex));
            return cb_getLogicalIndex;
        }

        /// <summary>
        /// Returns the managed `LogicalIndex` value to Java as a plain int.
        /// </summary>
        static int n_GetLogicalIndex (IntPtr jnienv, IntPtr native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<DevExpress.XamarinAndroid.Scheduler.Visual.Data.DayContainerViewInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return __this.LogicalIndex;
        }
#pragma warning restore 0169

        static Delegate cb_setLogicalIndex_I;
#pragma warning disable 0169
        static Delegate GetSetLogicalIndex_IHandler ()
        {
            if (cb_setLogicalIndex_I == null)
                cb_setLogicalIndex_I = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPI_V (n_SetLogicalIndex_I));
            return cb_setLogicalIndex_I;
        }

        /// <summary>
        /// Writes the int passed by Java into the managed property, so an override of the setter
        /// runs.
        /// </summary>
        static void n_SetLogicalIndex_I (IntPtr jnienv, IntPtr native__this, int logicalIndex)
        {
            var __this = global::Java.Lang.Object.GetObject<DevExpress.XamarinAndroid.Scheduler.Visual.Data.DayContainerViewInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.LogicalIndex = logicalIndex;
        }
#pragma warning restore 0169

        /// <summary>
        /// The logical index is a Java int that this class neither checks nor clamps. Any range the
        /// value must stay in is enforced only by the Java class, if it enforces one.
        /// </summary>
        public virtual unsafe int LogicalIndex {
            [Register ("getLogicalIndex", "()I", "GetGetLogicalIndexHandler")]
            get {
                const string __id = "getLogicalIndex.()I";
                // Calls the Java `getLogicalIndex` method and returns its int result.
                int __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
                return __rm;
            }
            [Register ("setLogicalIndex", "(I)V", "GetSetLogicalIndex_IHandler")]
            set {
                const string __id = "setLogicalIndex.(I)V";
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                // The int is stored in the argument buffer for the `(I)V` setter signature.
                __args [0] = new JniArgumentValue (value);
                _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
            }
        }

        /// <summary>
        /// The single static member table for this class. Every accessor and the constructor
        /// resolve Java class and method IDs through it, keyed by the `__id` strings above.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers ("com/devexpress/scheduler/viewInfos/containers/DayContainerViewInfo", typeof (DayContainerViewInfo));
        /// <summary>
        /// Returns this class's own member table, so the constructor's
        /// `JniPeerMembers.InstanceMethods` calls target this Java class rather than the base
        /// class's.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
        public override global::Java.Interop.JniPeerMembers JniPeerMembers {
            get { return _members; }
        }

        /// <summary>
        /// Reports the same Java class handle as `class_ref`, taken from `_members`.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
        protected override IntPtr ThresholdClass {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        /// <summary>
        /// Reports the managed type recorded in `_members`, which is `DayContainerViewInfo`.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
        protected override global::System.Type ThresholdType {
            get { return _members.ManagedPeerType; }
        }

        /// <summary>
        /// Wraps an existing Java object reference instead of creating a new one. `transfer` says
        /// whether this peer takes ownership of `javaReference`.
        /// </summary>
        protected DayContainerViewInfo (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
        {
        }
    }
}
