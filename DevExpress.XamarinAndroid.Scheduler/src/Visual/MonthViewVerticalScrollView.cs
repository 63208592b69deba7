/*
 * Wraps a Java scroll view class for the month view so managed code and Java can call each other's
 * methods through JNI. Managed calls to CalcHitInfo, ResetLayout and SetMeasureParams forward to
 * the Java virtual methods through the shared _members lookup. Calls from Java arrive at the
 * static n_ callbacks, which find the managed peer and dispatch to the same virtual methods, so
 * managed overrides take effect. Each callback delegate is built lazily by its handler getter and
 * cached in a static field.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using Android.Content;
using Android.Runtime;
using Java.Interop;
using Java.Lang;
using Com.Devexpress.Scheduler.Views.Hittesting;

namespace DevExpress.XamarinAndroid.Scheduler.Visual {
    [Register("com/devexpress/scheduler/views/MonthViewVerticalScrollView", DoNotGenerateAcw = true)]
    public class MonthViewVerticalScrollView : global::Android.Widget.ScrollView {
        /// <summary>
        /// Resolves the Java class and its methods by name and signature; every invocation and
        /// every peer type query in this class goes through this one instance.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers("com/devexpress/scheduler/views/MonthViewVerticalScrollView", typeof(MonthViewVerticalScrollView));

        /// <summary>
        /// Each cached delegate stays null until its handler getter first runs, then is reused for
        /// all later registrations.
        /// </summary>
        static Delegate cb_calcHitInfo_II;
        static Delegate cb_resetLayout;
        static Delegate cb_setMeasureParams_II;

        internal static new IntPtr class_ref
        {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override JniPeerMembers JniPeerMembers
        {
            get { return _members; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override IntPtr ThresholdClass
        {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override Type ThresholdType
        {
            get { return _members.ManagedPeerType; }
        }

        /// <summary>
        /// Used by the runtime to wrap an existing Java object; transfer decides whether this
        /// wrapper takes ownership of the given reference.
        /// </summary>
        protected MonthViewVerticalScrollView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) {
        }

        [Register(".ctor", "(Landroid/content/Context;Lcom/devexpress/scheduler/views/MonthView;)V", "")]
        public unsafe MonthViewVerticalScrollView(Context context, MonthView monthView) : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer) {
            const string signature = "(Landroid/content/Context;Lcom/devexpress/scheduler/views/MonthView;)V";
            // A handle already exists when construction started on the Java side, so creating a
            // second Java object would orphan one.
            if (Handle != IntPtr.Zero)
                return;
            try {
                // Null arguments are passed as IntPtr.Zero, which Java receives as null.
                JniArgumentValue* args = stackalloc JniArgumentValue[2];
                args[0] = new JniArgumentValue(context == null ? IntPtr.Zero : ((Java.Lang.Object)context).Handle);
                args[1] = new JniArgumentValue(monthView == null ? IntPtr.Zero : ((Java.Lang.Object)monthView).Handle);
                // Creates the Java object, has this wrapper take ownership of the returned local
                // reference, and then completes construction with the same arguments.
                var reference = _members.InstanceMethods.StartCreateInstance(signature, GetType(), args);
                SetHandle(reference.Handle, JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance(signature, this, args);
            } finally {
                // Keeps both wrappers alive until the JNI call has finished using their raw
                // handles.
                GC.KeepAlive(context);
                GC.KeepAlive(monthView);
            }
        }

        /// <summary>
        /// Named as the connector in the Register attribute on CalcHitInfo.
        /// </summary>
        static Delegate GetCalcHitInfo_IIHandler() {
            if (cb_calcHitInfo_II == null)
                cb_calcHitInfo_II = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPII_L(n_CalcHitInfo_II));
            return cb_calcHitInfo_II;
        }

        /// <summary>
        /// Wraps the Java receiver without taking ownership, calls the possibly overridden
        /// CalcHitInfo, and returns the result as a fresh local reference for Java.
        /// </summary>
        static IntPtr n_CalcHitInfo_II(IntPtr jnienv, IntPtr native__this, int x, int y) {
            var view = Java.Lang.Object.GetObject<MonthViewVerticalScrollView>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle(view.CalcHitInfo(x, y));
        }

        [Register("calcHitInfo", "(II)Lcom/devexpress/scheduler/views/hittesting/SchedulerHitInfo;", "GetCalcHitInfo_IIHandler")]
        public virtual unsafe SchedulerHitInfo CalcHitInfo(int x, int y) {
            JniArgumentValue* args = stackalloc JniArgumentValue[2];
            args[0] = new JniArgumentValue(x);
            args[1] = new JniArgumentValue(y);
            // The method is found by its name plus JNI signature; the returned local reference is
            // handed to the wrapper through TransferLocalRef.
            var result = _members.InstanceMethods.InvokeVirtualObjectMethod("calcHitInfo.(II)Lcom/devexpress/scheduler/views/hittesting/SchedulerHitInfo;", this, args);
            return Java.Lang.Object.GetObject<SchedulerHitInfo>(result.Handle, JniHandleOwnership.TransferLocalRef);
        }

        static Delegate GetResetLayoutHandler() {
            if (cb_resetLayout == null)
                cb_resetLayout = JNINativeWrapper.CreateDelegate(new _JniMarshal_PP_V(n_ResetLayout));
            return cb_resetLayout;
        }

        static void n_ResetLayout(IntPtr jnienv, IntPtr native__this) {
            var view = Java.Lang.Object.GetObject<MonthViewVerticalScrollView>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            view.ResetLayout();
        }

        [Register("resetLayout", "()V", "GetResetLayoutHandler")]
        public virtual unsafe void ResetLayout() {
            // Takes no parameters, so no argument array is passed.
            _members.InstanceMethods.InvokeVirtualVoidMethod("resetLayout.()V", this, null);
        }

        static Delegate GetSetMeasureParams_IIHandler() {
            if (cb_setMeasureParams_II == null)
                cb_setMeasureParams_II = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPII_V(n_SetMeasureParams_II));
            return cb_setMeasureParams_II;
        }

        /// <summary>
        /// The width and height ints from Java are passed unchanged to the virtual
        /// SetMeasureParams.
        /// </summary>
        static void n_SetMeasureParams_II(IntPtr jnienv, IntPtr native__this, int containerWidth, int containerHeight) {
            var view = Java.Lang.Object.GetObject<MonthViewVerticalScrollView>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            view.SetMeasureParams(containerWidth, containerHeight);
        }

        [Register("setMeasureParams", "(II)V", "GetSetMeasureParams_IIHandler")]
        public virtual unsafe void SetMeasureParams(int containerWidth, int containerHeight) {
            // Arguments go in declaration order, width then height, to match the (II)V signature.
            JniArgumentValue* args = stackalloc JniArgumentValue[2];
            args[0] = new JniArgumentValue(containerWidth);
            args[1] = new JniArgumentValue(containerHeight);
            _members.InstanceMethods.InvokeVirtualVoidMethod("setMeasureParams.(II)V", this, args);
        }
    }
}
