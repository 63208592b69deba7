/*
 * Gives managed code access to two Java scheduler types through JNI. ViewBaseInvoker is a concrete
 * managed class for wrapping Java ViewBase objects, and it supplies only its peer table.
 * ViewLayoutManager wraps a Java layout manager created for an owner view. It forwards view
 * queueing, measuring, layout and panel removal to Java, passing the panel's handle and integer
 * bounds or measure specs. Each call turns object arguments into JNI handles (null becomes a zero
 * handle) and invokes through the shared _members table. Its finally block releases any local
 * references it created and keeps the managed arguments alive until Java returns.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace DevExpress.XamarinAndroid.Scheduler.Visual {
  // Metadata.xml XPath class reference: path="/api/package[@name='com.devexpress.scheduler.views']/class[@name='ViewBase']"
  [global::Android.Runtime.Register("com/devexpress/scheduler/views/ViewBase", DoNotGenerateAcw=true)]
  internal class ViewBaseInvoker : global::DevExpress.XamarinAndroid.Scheduler.Visual.ViewBase {

		/// <summary>
		/// Wraps an existing Java ViewBase reference; transfer decides whether this wrapper owns
		/// that reference.
		/// </summary>
		public ViewBaseInvoker (global::System.IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer) : base (handle, transfer)
		{
		}

    /// <summary>
    /// Keyed to the Java ViewBase class but tied to ViewBaseInvoker as the managed type, so member
    /// lookups hit the Java base class while the runtime treats this class as the managed peer.
    /// </summary>
    static readonly JniPeerMembers _members = new XAPeerMembers ("com/devexpress/scheduler/views/ViewBase", typeof (ViewBaseInvoker));

    [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
    [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
    public override global::Java.Interop.JniPeerMembers JniPeerMembers {
      get { return _members; }
    }

    [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
    [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
    protected override global::System.Type ThresholdType {
      // Reports ViewBaseInvoker as the type the table describes, for the runtime's check against
      // an instance's actual type.
      get { return _members.ManagedPeerType; }
    }

	}

  // Metadata.xml XPath class reference: path="/api/package[@name='com.devexpress.scheduler.panels']/class[@name='ViewLayoutManager']"
  [global::Android.Runtime.Register("com/devexpress/scheduler/panels/ViewLayoutManager", DoNotGenerateAcw=true)]
  public sealed class ViewLayoutManager : global::Java.Lang.Object {

    /// <summary>
    /// One per-type table for the Java layout manager class. Every method below resolves its
    /// signature string through it.
    /// </summary>
    static readonly JniPeerMembers _members = new XAPeerMembers ("com/devexpress/scheduler/panels/ViewLayoutManager", typeof (ViewLayoutManager));

    /// <summary>
    /// Raw jclass handle for the layout manager, taken from the same table.
    /// </summary>
    internal static new IntPtr class_ref {
      get {
        return _members.JniPeerType.PeerReference.Handle;
      }
    }

    [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
    [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
    public override global::Java.Interop.JniPeerMembers JniPeerMembers {
      // Directs inherited invocation code to this class's member table.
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
		/// Wraps an existing Java layout manager. It is internal, so only code inside the assembly
		/// can attach a wrapper to a raw reference.
		/// </summary>
		internal ViewLayoutManager(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) {
		}

    // Metadata.xml XPath constructor reference: path="/api/package[@name='com.devexpress.scheduler.panels']/class[@name='ViewLayoutManager']/constructor[@name='ViewLayoutManager' and count(parameter)=1 and parameter[1][@type='com.devexpress.scheduler.views.ViewBase']]"
    [Register (".ctor", "(Lcom/devexpress/scheduler/views/ViewBase;)V", "")]
    public unsafe ViewLayoutManager (global::DevExpress.XamarinAndroid.Scheduler.Visual.ViewBase ownerView) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
    {
      // A handle that is already set means a Java object is attached, so the constructor call
      // below is skipped.
      if (Handle != IntPtr.Zero)
        return;

      try {
        const string __id = "(Lcom/devexpress/scheduler/views/ViewBase;)V";
        JniArgumentValue* __args = stackalloc JniArgumentValue [1];
        // A null ownerView is sent as a zero handle, so Java receives null rather than the call
        // failing on the managed side.
        __args [0] = new JniArgumentValue ((ownerView == null) ? IntPtr.Zero : ((global::Java.Lang.Object) ownerView).Handle);
        // The object is created, bound with SetHandle (taking over its local reference) and then
        // finished, in that order, with the same signature and arguments.
        var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
        SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
        _members.InstanceMethods.FinishCreateInstance (__id, this, __args);
      } finally {
        // Keeps ownerView alive until Java construction is done, so its handle stays valid during
        // the call even if nothing else references it.
        GC.KeepAlive (ownerView);
      }
    }

    // Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.scheduler.panels']/class[@name='ViewLayoutManager']/method[@name='getOwnerView' and count(parameter)=0]"
    public unsafe global::DevExpress.XamarinAndroid.Scheduler.Visual.ViewBase OwnerView {
      [Register ("getOwnerView", "()Lcom/devexpress/scheduler/views/ViewBase;", "")]
      get {
        const string __id = "getOwnerView.()Lcom/devexpress/scheduler/views/ViewBase;";
        // Invoked with abstract dispatch, so the Java object's own getOwnerView runs.
        var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
        // Maps the returned reference to a managed ViewBase wrapper and takes over the local
        // reference.
        return global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.ViewBase> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
      }
    }

    // Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.scheduler.panels']/class[@name='ViewLayoutManager']/method[@name='beginLayout' and count(parameter)=0]"
    [Register ("beginLayout", "()V", "")]
    public unsafe void BeginLayout ()
    {
      const string __id = "beginLayout.()V";
      // Takes no arguments and allocates nothing, so there is nothing to release afterwards.
      _members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, null);
    }

    // Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.scheduler.panels']/class[@name='ViewLayoutManager']/method[@name='endLayout' and count(parameter)=0]"
    [Register ("endLayout", "()V", "")]
    public unsafe void EndLayout ()
    {
      const string __id = "endLayout.()V";
      // Like BeginLayout, it passes no arguments and simply forwards to the Java endLayout method.
      _members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, null);
    }

    // Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.scheduler.panels']/class[@name='ViewLayoutManager']/method[@name='enqueueView' and count(parameter)=2 and parameter[1][@type='com.devexpress.scheduler.panels.ManagedLayoutViewGroup'] and parameter[2][@type='android.view.View']]"
    [Register ("enqueueView", "(Lcom/devexpress/scheduler/panels/ManagedLayoutViewGroup;Landroid/view/View;)V", "")]
    public unsafe void EnqueueView (global::DevExpress.XamarinAndroid.Scheduler.Visual.ManagedLayoutViewGroup ownerPanel, global::Android.Views.View view)
    {
      try {
        const string __id = "enqueueView.(Lcom/devexpress/scheduler/panels/ManagedLayoutViewGroup;Landroid/view/View;)V";
        JniArgumentValue* __args = stackalloc JniArgumentValue [2];
        // The argument order must match the signature: first the panel, then the view. Each null
        // is passed as a zero handle.
        __args [0] = new JniArgumentValue ((ownerPanel == null) ? IntPtr.Zero : ((global::Java.Lang.Object) ownerPanel).Handle);
        __args [1] = new JniArgumentValue ((view == null) ? IntPtr.Zero : ((global::Java.Lang.Object) view).Handle);
        _members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
      } finally {
        // Both managed arguments are kept reachable until the Java call returns, because Java only
        // sees their raw handles.
        GC.KeepAlive (ownerPanel);
        GC.KeepAlive (view);
      }
    }

    // Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.scheduler.panels']/class[@name='ViewLayoutManager']/method[@name='layout' and count(parameter)=5 and parameter[1][@type='com.devexpress.scheduler.panels.ManagedLayoutViewGroup'] and parameter[2][@type='int'] and parameter[3][@type='int'] and parameter[4][@type='int'] and parameter[5][@type='int']]"
    [Register ("layout", "(Lcom/devexpress/scheduler/panels/ManagedLayoutViewGroup;IIII)Z", "")]
    public unsafe bool Layout (global::DevExpress.XamarinAndroid.Scheduler.Visual.ManagedLayoutViewGroup ownerPanel, int left, int top, int right, int bottom)
    {
      try {
        const string __id = "layout.(Lcom/devexpress/scheduler/panels/ManagedLayoutViewGroup;IIII)Z";
        // Five slots, filled in signature order. For example, Layout(panel, 0, 0, 100, 50) sends
        // [panel handle, 0, 0, 100, 50] to the matching IIII parameters.
        JniArgumentValue* __args = stackalloc JniArgumentValue [5];
        __args [0] = new JniArgumentValue ((ownerPanel == null) ? IntPtr.Zero : ((global::Java.Lang.Object) ownerPanel).Handle);
        __args [1] = new JniArgumentValue (left);
        __args [2] = new JniArgumentValue (top);
        __args [3] = new JniArgumentValue (right);
        __args [4] = new JniArgumentValue (bottom);
        var __rm = _members.InstanceMethods.InvokeAbstractBooleanMethod (__id, this, __args);
        // The boolean comes straight from the Java method. This wrapper does not interpret it.
        return __rm;
      } finally {
        GC.KeepAlive (ownerPanel);
      }
    }

    // Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.scheduler.panels']/class[@name='ViewLayoutManager']/method[@name='layoutAll' and count(parameter)=5 and parameter[1][@type='com.devexpress.scheduler.panels.ManagedLayoutViewGroup'] and parameter[2][@type='int'] and parameter[3][@type='int'] and parameter[4][@type='int'] and parameter[5][@type='int']]"
    [Register ("layoutAll", "(Lcom/devexpress/scheduler/panels/ManagedLayoutViewGroup;IIII)V", "")]
    public unsafe void LayoutAll (global::DevExpress.XamarinAndroid.Scheduler.Visual.ManagedLayoutViewGroup panel, int left, int top, int right, int bottom)
    {
      try {
        const string __id = "layoutAll.(Lcom/devexpress/scheduler/panels/ManagedLayoutViewGroup;IIII)V";
        // The same five-slot layout as Layout: the panel handle, then left, top, right and bottom.
        // Here Java returns nothing.
        JniArgumentValue* __args = stackalloc JniArgumentValue [5];
        __args [0] = new JniArgumentValue ((panel == null) ? IntPtr.Zero : ((global::Java.Lang.Object) panel).Handle);
        __args [1] = new JniArgumentValue (left);
        __args [2] = new JniArgumentValue (top);
        __args [3] = new JniArgumentValue (right);
        __args [4] = new JniArgumentValue (bottom);
        _members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
      } finally {
        GC.KeepAlive (panel);
      }
    }

    // Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.scheduler.panels']/class[@name='ViewLayoutManager']/method[@name='layoutAllViews' and count(parameter)=6 and parameter[1][@type='com.devexpress.scheduler.panels.ManagedLayoutViewGroup'] and parameter[2][@type='android.view.View[]'] and parameter[3][@type='int'] and parameter[4][@type='int'] and parameter[5][@type='int'] and parameter[6][@type='int']]"
    [Register ("layoutAllViews", "(Lcom/devexpress/scheduler/panels/ManagedLayoutViewGroup;[Landroid/view/View;IIII)V", "")]
    public unsafe void LayoutAllViews (global::DevExpress.XamarinAndroid.Scheduler.Visual.ManagedLayoutViewGroup panel, global::Android.Views.View[] views, int left, int top, int right, int bottom)
    {
      // Copies the managed array into a new Java View array for the call.
      IntPtr native_views = JNIEnv.NewArray (views);
      try {
        const string __id = "layoutAllViews.(Lcom/devexpress/scheduler/panels/ManagedLayoutViewGroup;[Landroid/view/View;IIII)V";
        JniArgumentValue* __args = stackalloc JniArgumentValue [6];
        __args [0] = new JniArgumentValue ((panel == null) ? IntPtr.Zero : ((global::Java.Lang.Object) panel).Handle);
        __args [1] = new JniArgumentValue (native_views);
        __args [2] = new JniArgumentValue (left);
        __args [3] = new JniArgumentValue (top);
        __args [4] = new JniArgumentValue (right);
        __args [5] = new JniArgumentValue (bottom);
        _members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
      } finally {
        if (views != null) {
          // After the call, elements are copied back from the Java array into views, so any slot
          // Java replaced is visible to the caller. Both the copy-back and the delete are skipped
          // when views is null.
          JNIEnv.CopyArray (native_views, views);
          JNIEnv.DeleteLocalRef (native_views);
        }
        GC.KeepAlive (panel);
        GC.KeepAlive (views);
      }
    }

    // Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.scheduler.panels']/class[@name='ViewLayoutManager']/method[@name='layoutAllViews' and count(parameter)=6 and parameter[1][@type='com.devexpress.scheduler.panels.ManagedLayoutViewGroup'] and parameter[2][@type='java.util.Collection&lt;android.view.View&gt;'] and parameter[3][@type='int'] and parameter[4][@type='int'] and parameter[5][@type='int'] and parameter[6][@type='int']]"
    [Register ("layoutAllViews", "(Lcom/devexpress/scheduler/panels/ManagedLayoutViewGroup;Ljava/util/Collection;IIII)V", "")]
    public unsafe void LayoutAllViews (global::DevExpress.XamarinAndroid.Scheduler.Visual.ManagedLayoutViewGroup panel, global::System.Collections.Generic.ICollection<global::Android.Views.View> views, int left, int top, int right, int bottom)
    {
      // Builds a local Java Collection reference from views. Unlike the array overload, there is
      // no copy-back step afterwards.
      IntPtr native_views = global::Android.Runtime.JavaCollection<global::Android.Views.View>.ToLocalJniHandle (views);
      try {
        const string __id = "layoutAllViews.(Lcom/devexpress/scheduler/panels/ManagedLayoutViewGroup;Ljava/util/Collection;IIII)V";
        JniArgumentValue* __args = stackalloc JniArgumentValue [6];
        __args [0] = new JniArgumentValue ((panel == null) ? IntPtr.Zero : ((global::Java.Lang.Object) panel).Handle);
        __args [1] = new JniArgumentValue (native_views);
        __args [2] = new JniArgumentValue (left);
        __args [3] = new JniArgumentValue (top);
        __args [4] = new JniArgumentValue (right);
        __args [5] = new JniArgumentValue (bottom);
        _members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
      } finally {
        // The local collection reference is deleted on every path, including when the Java call
        // throws.
        JNIEnv.DeleteLocalRef (native_views);
        GC.KeepAlive (panel);
        GC.KeepAlive (views);
      }
    }

    // Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.scheduler.panels']/class[@name='ViewLayoutManager']/method[@name='measureAll' and count(parameter)=3 and parameter[1][@type='com.devexpress.scheduler.panels.ManagedLayoutViewGroup'] and parameter[2][@type='int'] and parameter[3][@type='int']]"
    [Register ("measureAll", "(Lcom/devexpress/scheduler/panels/ManagedLayoutViewGroup;II)V", "")]
    public unsafe void MeasureAll (global::DevExpress.XamarinAndroid.Scheduler.Visual.ManagedLayoutViewGroup panel, int childWidthMeasureSpec, int childHeightMeasureSpec)
    {
      try {
        const string __id = "measureAll.(Lcom/devexpress/scheduler/panels/ManagedLayoutViewGroup;II)V";
        JniArgumentValue* __args = stackalloc JniArgumentValue [3];
        __args [0] = new JniArgumentValue ((panel == null) ? IntPtr.Zero : ((global::Java.Lang.Object) panel).Handle);
        // The two measure specs are passed through unchanged as Java ints. This wrapper does no
        // decoding or validation of them.
        __args [1] = new JniArgumentValue (childWidthMeasureSpec);
        __args [2] = new JniArgumentValue (childHeightMeasureSpec);
        _members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
      } finally {
        GC.KeepAlive (panel);
      }
    }

    // Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.scheduler.panels']/class[@name='ViewLayoutManager']/method[@name='measureAllViews' and count(parameter)=4 and parameter[1][@type='com.devexpress.scheduler.panels.ManagedLayoutViewGroup'] and parameter[2][@type='android.view.View[]'] and parameter[3][@type='int'] and parameter[4][@type='int']]"
    [Register ("measureAllViews", "(Lcom/devexpress/scheduler/panels/ManagedLayoutViewGroup;[Landroid/view/View;II)V", "")]
    public unsafe void MeasureAllViews (global::DevExpress.XamarinAndroid.Scheduler.Visual.ManagedLayoutViewGroup panel, global::Android.Views.View[] views, int childWidthMeasureSpec, int childHeightMeasureSpec)
    {
      // Same marshalling as the array overload of LayoutAllViews: a Java copy of views goes in,
      // and its elements are copied back afterwards.
      IntPtr native_views = JNIEnv.NewArray (views);
      try {
        const string __id = "measureAllViews.(Lcom/devexpress/scheduler/panels/ManagedLayoutViewGroup;[Landroid/view/View;II)V";
        JniArgumentValue* __args = stackalloc JniArgumentValue [4];
        __args [0] = new JniArgumentValue ((panel == null) ? IntPtr.Zero : ((global::Java.Lang.Object) panel).Handle);
        __args [1] = new JniArgumentValue (native_views);
        __args [2] = new JniArgumentValue (childWidthMeasureSpec);
        __args [3] = new JniArgumentValue (childHeightMeasureSpec);
        _members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
      } finally {
        if (views != null) {
          // Copies back any elements Java changed and then frees the temporary array. This is
          // skipped when views is null.
          JNIEnv.CopyArray (native_views, views);
          JNIEnv.DeleteLocalRef (native_views);
        }
        GC.KeepAlive (panel);
        GC.KeepAlive (views);
      }
    }

    // Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.scheduler.panels']/class[@name='ViewLayoutManager']/method[@name='measureAllViews' and count(parameter)=4 and parameter[1][@type='com.devexpress.scheduler.panels.ManagedLayoutViewGroup'] and parameter[2][@type='java.util.Collection&lt;android.view.View&gt;'] and parameter[3][@type='int'] and parameter[4][@type='int']]"
    [Register ("measureAllViews", "(Lcom/devexpress/scheduler/panels/ManagedLayoutViewGroup;Ljava/util/Collection;II)V", "")]
    public unsafe void MeasureAllViews (global::DevExpress.XamarinAndroid.Scheduler.Visual.ManagedLayoutViewGroup panel, global::System.Collections.Generic.ICollection<global::Android.Views.View> views, int childWidthMeasureSpec, int childHeightMeasureSpec)
    {
      // Converts views to a local Java Collection reference, which the finally block always
      // deletes.
      IntPtr native_views = global::Android.Runtime.JavaCollection<global::Android.Views.View>.ToLocalJniHandle (views);
      try {
        const string __id = "measureAllViews.(Lcom/devexpress/scheduler/panels/ManagedLayoutViewGroup;Ljava/util/Collection;II)V";
        JniArgumentValue* __args = stackalloc JniArgumentValue [4];
        __args [0] = new JniArgumentValue ((panel == null) ? IntPtr.Zero : ((global::Java.Lang.Object) panel).Handle);
        __args [1] = new JniArgumentValue (native_views);
        __args [2] = new JniArgumentValue (childWidthMeasureSpec);
        __args [3] = new JniArgumentValue (childHeightMeasureSpec);
        _members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
      } finally {
        JNIEnv.DeleteLocalRef (native_views);
        GC.KeepAlive (panel);
        GC.KeepAlive (views);
      }
    }

    // Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.scheduler.panels']/class[@name='ViewLayoutManager']/method[@name='removePanel' and count(parameter)=1 and parameter[1][@type='com.devexpress.scheduler.panels.ManagedLayoutViewGroup']]"
    [Register ("removePanel", "(Lcom/devexpress/scheduler/panels/ManagedLayoutViewGroup;)[Landroid/view/View;", "")]
    public unsafe global::Android.Views.View[] RemovePanel (global::DevExpress.XamarinAndroid.Scheduler.Visual.ManagedLayoutViewGroup panel)
    {
      try {
        const string __id = "removePanel.(Lcom/devexpress/scheduler/panels/ManagedLayoutViewGroup;)[Landroid/view/View;";
        JniArgumentValue* __args = stackalloc JniArgumentValue [1];
        // Only the panel is passed. A null panel is sent to Java as a zero handle.
        __args [0] = new JniArgumentValue ((panel == null) ? IntPtr.Zero : ((global::Java.Lang.Object) panel).Handle);
        var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
        // Converts the returned Java View array into a managed array and takes over the returned
        // local reference, so no separate delete is needed.
        return (global::Android.Views.View[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Android.Views.View));
      } finally {
        // Keeps panel reachable until Java has finished with its handle.
        GC.KeepAlive (panel);
      }
    }

  }
}
