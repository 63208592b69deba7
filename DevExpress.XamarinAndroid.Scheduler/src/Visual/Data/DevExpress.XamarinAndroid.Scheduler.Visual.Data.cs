/*
 * Lets managed code read and replace the appointment-position list of a Java appointment-container
 * view-info object through JNI. Managed-to-Java calls go through the shared _members table and
 * convert the list to and from a Java ArrayList. The static n_ methods run the reverse path, so
 * Java code that calls getAppointmentPositions or setAppointmentPositions reaches the managed
 * AppointmentPositions property, including any override. Handles arriving from Java are only
 * borrowed (DoNotTransfer). Handles returned by Java to managed code are taken over
 * (TransferLocalRef).
 */
using System;
using Android.Runtime;
using System.Collections.Generic;
using Java.Interop;

namespace DevExpress.XamarinAndroid.Scheduler.Visual.Data {
  // Metadata.xml XPath class reference: path="/api/package[@name='com.devexpress.scheduler.viewInfos.containers']/class[@name='AppointmentContainerViewInfo']"
  [global::Android.Runtime.Register ("com/devexpress/scheduler/viewInfos/containers/AppointmentContainerViewInfo", DoNotGenerateAcw=true)]
  public class AppointmentContainerViewInfo : global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.ScrollableItemContainerViewInfo {

    /// <summary>
    /// One per-type table holding the Java class and its member IDs. The constructor and the
    /// property below resolve their JNI signature strings through it, so its class name and managed
    /// type must stay paired with this class.
    /// </summary>
    static readonly JniPeerMembers _members = new XAPeerMembers ("com/devexpress/scheduler/viewInfos/containers/AppointmentContainerViewInfo", typeof (AppointmentContainerViewInfo));

    /// <summary>
    /// Raw jclass handle from the same table, for code that needs the Java class itself rather than
    /// an instance.
    /// </summary>
    internal static new IntPtr class_ref {
      get {
        return _members.JniPeerType.PeerReference.Handle;
      }
    }

    [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
    [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
    public override global::Java.Interop.JniPeerMembers JniPeerMembers {
      // Returning this type's table, rather than the base class's, makes inherited invocation code
      // look up members on this Java class.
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
      // Reports this class as the managed type that the table describes, so the runtime can
      // compare it with an instance's actual type when it dispatches calls.
      get { return _members.ManagedPeerType; }
    }

		/// <summary>
		/// Wraps a Java object that already exists; transfer decides whether this wrapper takes
		/// over the given reference or only borrows it.
		/// </summary>
		protected AppointmentContainerViewInfo (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

    // Metadata.xml XPath constructor reference: path="/api/package[@name='com.devexpress.scheduler.viewInfos.containers']/class[@name='AppointmentContainerViewInfo']/constructor[@name='AppointmentContainerViewInfo' and count(parameter)=0]"
    [Register (".ctor", "()V", "")]
    public unsafe AppointmentContainerViewInfo () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
    {
      // A non-zero handle at this point means a Java instance is already attached to this wrapper,
      // so creating a second one is skipped.
      if (Handle != IntPtr.Zero)
        return;

      const string __id = "()V";
      // Order matters: StartCreateInstance yields the new object's reference, SetHandle binds it
      // to this wrapper and takes over the local reference, and only then does
      // FinishCreateInstance complete construction with the same "()V" signature.
      var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), null);
      SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
      _members.InstanceMethods.FinishCreateInstance (__id, this, null);
    }

    /// <summary>
    /// Cached Java-to-managed delegate for the getter; it stays null until the handler below is
    /// first requested.
    /// </summary>
    static Delegate cb_getAppointmentPositions;
#pragma warning disable 0169
    /// <summary>
    /// Found by the name given in the getter's Register attribute. Creating the wrapper delegate
    /// once and reusing it avoids building a new one on each request.
    /// </summary>
    static Delegate GetGetAppointmentPositionsHandler ()
    {
      if (cb_getAppointmentPositions == null)
        cb_getAppointmentPositions = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetAppointmentPositions);
      return cb_getAppointmentPositions;
    }

    static IntPtr n_GetAppointmentPositions (IntPtr jnienv, IntPtr native__this)
    {
      // Finds the managed wrapper for the calling Java object without taking over its reference,
      // because the reference belongs to the JNI call.
      global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.AppointmentContainerViewInfo __this = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.AppointmentContainerViewInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
      // Reads through the virtual property so that a managed override is honoured, then returns a
      // fresh local ArrayList reference to Java.
      return JavaList<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.AppointmentPositionViewInfo>.ToLocalJniHandle (__this.AppointmentPositions);
    }
#pragma warning restore 0169

    static Delegate cb_setAppointmentPositions_Ljava_util_ArrayList_;
#pragma warning disable 0169
    static Delegate GetSetAppointmentPositions_Ljava_util_ArrayList_Handler ()
    {
      if (cb_setAppointmentPositions_Ljava_util_ArrayList_ == null)
        cb_setAppointmentPositions_Ljava_util_ArrayList_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetAppointmentPositions_Ljava_util_ArrayList_);
      return cb_setAppointmentPositions_Ljava_util_ArrayList_;
    }

    static void n_SetAppointmentPositions_Ljava_util_ArrayList_ (IntPtr jnienv, IntPtr native__this, IntPtr native_appointmentPositions)
    {
      global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.AppointmentContainerViewInfo __this = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.AppointmentContainerViewInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
      // Wraps the incoming Java list without taking ownership, since Java still holds that
      // reference, and then assigns it through the virtual setter.
      global::System.Collections.Generic.IList<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.AppointmentPositionViewInfo> __arg_appointmentPositions = global::Android.Runtime.JavaList<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.AppointmentPositionViewInfo>.FromJniHandle (native_appointmentPositions, JniHandleOwnership.DoNotTransfer);
      __this.AppointmentPositions = __arg_appointmentPositions;
    }
#pragma warning restore 0169

    // Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.scheduler.viewInfos.containers']/class[@name='AppointmentContainerViewInfo']/method[@name='getAppointmentPositions' and count(parameter)=0]"
    public virtual unsafe global::System.Collections.Generic.IList<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.AppointmentPositionViewInfo> AppointmentPositions {
      [Register ("getAppointmentPositions", "()Ljava/util/ArrayList;", "GetGetAppointmentPositionsHandler")]
      get {
        const string __id = "getAppointmentPositions.()Ljava/util/ArrayList;";
        // Calls the Java getter. FromJniHandle then takes over the returned local reference, so no
        // separate delete is needed here.
        var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
        return global::Android.Runtime.JavaList<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.AppointmentPositionViewInfo>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
      }
      [Register ("setAppointmentPositions", "(Ljava/util/ArrayList;)V", "GetSetAppointmentPositions_Ljava_util_ArrayList_Handler")]
      set {
        const string __id = "setAppointmentPositions.(Ljava/util/ArrayList;)V";
        // Builds a local Java list reference from value. The finally block deletes it and keeps
        // value reachable until the Java call has returned, whether or not that call throws.
        IntPtr native_value = global::Android.Runtime.JavaList<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.AppointmentPositionViewInfo>.ToLocalJniHandle (value);
        try {
          // One argument slot on the stack, matching the single ArrayList parameter in the
          // signature.
          JniArgumentValue* __args = stackalloc JniArgumentValue [1];
          __args [0] = new JniArgumentValue (native_value);
          _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
        } finally {
          JNIEnv.DeleteLocalRef (native_value);
          GC.KeepAlive (value);
        }
      }
    }

  }
}
