/*
 * Exposes an Android view group that is implemented in Java as an abstract managed class, so C#
 * can call its Java methods and Java can call back into C# overrides of them. Every bound Java
 * method other than the constructors is wired the same way. A static delegate field caches a
 * callback, and a static Get…Handler builds that callback on first request. A static n_ method
 * turns raw JNI handles into managed objects and calls the virtual member, and the virtual member
 * forwards to the Java method by name and signature through the shared _members table. Calls
 * therefore run managed caller → virtual member → Java, or Java → n_ method → managed override,
 * while the Tap, LongPress and DoubleTap events share one gesture listener object that is
 * installed in Java on first subscription.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace DevExpress.XamarinAndroid.Scheduler.Visual {
	/// <summary>
	/// Binds this managed type to the existing Java class named here; DoNotGenerateAcw keeps the
	/// build from emitting a Java wrapper for it. Implementing IIdleHandler lets an instance be
	/// added to an Android MessageQueue, with QueueIdle as its callback.
	/// </summary>
	[global::Android.Runtime.Register ("com/devexpress/scheduler/views/ViewBase", DoNotGenerateAcw=true)]
	public abstract class ViewBase : global::Android.Views.ViewGroup, global::Android.OS.MessageQueue.IIdleHandler
	{
		/// <summary>
		/// Holds the JNI class reference and caches method IDs for this Java class; every call
		/// below looks up its target here by a "name.signature" key, so a key that does not match
		/// the Java method exactly fails when called, not when built.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/devexpress/scheduler/views/ViewBase", typeof (ViewBase));
		/// <summary>
		/// Raw JNI handle of this Java class, hiding the class_ref inherited from ViewGroup so that
		/// code in this type refers to its own class.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Returning this type's own table makes the base Java.Lang.Object machinery resolve
		/// members against this Java class rather than ViewGroup.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType give the runtime this binding's Java class handle and
		/// managed type, which its dispatch logic uses to tell an instance of exactly this binding
		/// from one of a managed subclass.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used when the runtime wraps a Java object that already exists, such as one returned from
		/// a Java call; no Java constructor runs, and transfer says whether this wrapper takes over
		/// the given JNI reference.
		/// </summary>
		protected ViewBase (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Creates the Java peer for a new managed instance. The base gets a zero handle, so no
		/// Java object exists until the steps below run. StartCreateInstance yields a local
		/// reference to an instance of the Java class matching the runtime type, SetHandle adopts
		/// it, and FinishCreateInstance completes the constructor call with the same signature and
		/// arguments. The order matters because FinishCreateInstance works on the handle that
		/// SetHandle has just stored.
		/// </summary>
		[Register (".ctor", "(Landroid/content/Context;)V", "")]
		protected unsafe ViewBase (global::Android.Content.Context context) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "(Landroid/content/Context;)V";

			// A non-zero handle here means the Java object already exists, as when Java
			// constructed it and the runtime is activating this managed peer, so a second Java
			// object must not be created.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null context reaches Java as a null reference instead of failing on the
				// managed side.
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				// GetType() is used rather than typeof(ViewBase) so that a managed subclass gets
				// an instance of its own Java class, whose overrides route back into C#.
				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
				// TransferLocalRef hands the local reference to this wrapper, which keeps its own
				// reference and releases the local one.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				// Only context's raw handle sits in the argument buffer, so KeepAlive keeps the
				// managed wrapper, and with it the Java reference, alive until the JNI calls have
				// finished.
				global::System.GC.KeepAlive (context);
			}
		}

		/// <summary>
		/// Follows the same creation steps as the one-argument constructor, with the attribute set
		/// as a second Java argument; this is the constructor shape Android's layout inflation
		/// uses.
		/// </summary>
		[Register (".ctor", "(Landroid/content/Context;Landroid/util/AttributeSet;)V", "")]
		public unsafe ViewBase (global::Android.Content.Context context, global::Android.Util.IAttributeSet attrs) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "(Landroid/content/Context;Landroid/util/AttributeSet;)V";

			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				// A null attrs also maps to a null Java reference.
				__args [1] = new JniArgumentValue ((attrs == null) ? IntPtr.Zero : ((global::Java.Lang.Object) attrs).Handle);
				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				global::System.GC.KeepAlive (context);
				// Both object arguments are kept alive because the buffer holds only their raw
				// handles.
				global::System.GC.KeepAlive (attrs);
			}
		}

		/// <summary>
		/// Adds the default style attribute as a third, primitive argument; otherwise it matches
		/// the two-argument constructor.
		/// </summary>
		[Register (".ctor", "(Landroid/content/Context;Landroid/util/AttributeSet;I)V", "")]
		public unsafe ViewBase (global::Android.Content.Context context, global::Android.Util.IAttributeSet attrs, int defStyleAttr) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "(Landroid/content/Context;Landroid/util/AttributeSet;I)V";

			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				__args [1] = new JniArgumentValue ((attrs == null) ? IntPtr.Zero : ((global::Java.Lang.Object) attrs).Handle);
				// defStyleAttr is passed by value as a Java int, so unlike the two object
				// arguments it needs no KeepAlive below.
				__args [2] = new JniArgumentValue (defStyleAttr);
				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				global::System.GC.KeepAlive (context);
				global::System.GC.KeepAlive (attrs);
			}
		}

		/// <summary>
		/// Holds one cached delegate per Java method that a managed subclass may override. Each
		/// stays null until its Get…Handler runs, and is then reused and kept reachable in a static
		/// field for as long as Java may call through it.
		/// </summary>
		static Delegate cb_getViewInfo;
		static Delegate cb_getViewLayoutManager;
		static Delegate cb_addChildViews;
		static Delegate cb_calcHitInfo_II;
		static Delegate cb_onLayout_ZIIII;
		static Delegate cb_queueIdle;
		static Delegate cb_raiseDoubleTap_Lcom_devexpress_scheduler_views_hittesting_SchedulerHitInfo_;
		static Delegate cb_raiseLongPress_Lcom_devexpress_scheduler_views_hittesting_SchedulerHitInfo_;
		static Delegate cb_raiseTap_Lcom_devexpress_scheduler_views_hittesting_SchedulerHitInfo_;
		static Delegate cb_recycle;
		static Delegate cb_relayoutView;
		static Delegate cb_releaseResources;
		static Delegate cb_requestIdle;
		static Delegate cb_resetLayout_Lcom_devexpress_scheduler_viewInfos_SchedulerViewInfoBase_;
		static Delegate cb_setNativeGestureListener_Lcom_devexpress_scheduler_views_interop_NativeGestureListener_;
		static Delegate cb_setNativeIdleProvider_Lcom_devexpress_scheduler_views_interop_NativeIdleProvider_;
		#pragma warning disable 0169
		/// <summary>
		/// This handler getter is named in the Register attribute on ViewInfo, and the runtime
		/// requests it when registering a managed subclass that overrides the member. It builds the
		/// delegate only on the first request, with JNINativeWrapper adding the runtime's exception
		/// handling for calls arriving from Java.
		/// </summary>
		static Delegate GetGetViewInfoHandler ()
		{
			if (cb_getViewInfo == null)
				cb_getViewInfo = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetViewInfo);
			return cb_getViewInfo;
		}

		/// <summary>
		/// Called when Java's getViewInfo dispatches to a managed override. The incoming instance
		/// is looked up with DoNotTransfer because JNI still owns that reference, and the result
		/// goes back as a new local reference, or as a null reference when ViewInfo returns null.
		/// </summary>
		static IntPtr n_GetViewInfo (IntPtr jnienv, IntPtr native__this)
		{
			global::DevExpress.XamarinAndroid.Scheduler.Visual.ViewBase __this = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.ViewBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.ViewInfo);
		}
#pragma warning restore 0169

		/// <summary>
		/// Reads the value returned by Java's getViewInfo and adopts the returned local reference
		/// with TransferLocalRef, so the wrapper owns it. A null Java result comes back as null
		/// despite the non-nullable type, and a subclass override is what Java sees through
		/// n_GetViewInfo.
		/// </summary>
		public virtual unsafe global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.SchedulerViewInfoBase ViewInfo {
			[Register ("getViewInfo", "()Lcom/devexpress/scheduler/viewInfos/SchedulerViewInfoBase;", "GetGetViewInfoHandler")]
			get {
				const string __id = "getViewInfo.()Lcom/devexpress/scheduler/viewInfos/SchedulerViewInfoBase;";
				// Null arguments fit the empty () signature.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.SchedulerViewInfoBase> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

#pragma warning disable 0169
		/// <summary>
		/// Uses the same lazy pattern as the ViewInfo handler, here for getViewLayoutManager.
		/// </summary>
		static Delegate GetGetViewLayoutManagerHandler ()
		{
			if (cb_getViewLayoutManager == null)
				cb_getViewLayoutManager = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetViewLayoutManager);
			return cb_getViewLayoutManager;
		}

		/// <summary>
		/// Returns the managed override's layout manager to Java as a new local reference.
		/// </summary>
		static IntPtr n_GetViewLayoutManager (IntPtr jnienv, IntPtr native__this)
		{
			global::DevExpress.XamarinAndroid.Scheduler.Visual.ViewBase __this = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.ViewBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.ViewLayoutManager);
		}
#pragma warning restore 0169

		/// <summary>
		/// Has the same shape as ViewInfo: Java's getViewLayoutManager result is wrapped with
		/// TransferLocalRef, and a null result stays null.
		/// </summary>
		public virtual unsafe global::DevExpress.XamarinAndroid.Scheduler.Visual.ViewLayoutManager ViewLayoutManager {
			[Register ("getViewLayoutManager", "()Lcom/devexpress/scheduler/panels/ViewLayoutManager;", "GetGetViewLayoutManagerHandler")]
			get {
				const string __id = "getViewLayoutManager.()Lcom/devexpress/scheduler/panels/ViewLayoutManager;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.ViewLayoutManager> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

#pragma warning disable 0169
		/// <summary>
		/// Lazily builds the callback Java uses to reach a managed override of AddChildViews.
		/// </summary>
		static Delegate GetAddChildViewsHandler ()
		{
			if (cb_addChildViews == null)
				cb_addChildViews = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_AddChildViews);
			return cb_addChildViews;
		}

		/// <summary>
		/// Runs the managed AddChildViews on the instance Java called; there are no arguments or
		/// result to convert.
		/// </summary>
		static void n_AddChildViews (IntPtr jnienv, IntPtr native__this)
		{
			global::DevExpress.XamarinAndroid.Scheduler.Visual.ViewBase __this = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.ViewBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.AddChildViews ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Because the method is protected, only subclasses call or override it; the base call runs
		/// Java's addChildViews with no arguments.
		/// </summary>
		[Register ("addChildViews", "()V", "GetAddChildViewsHandler")]
		protected virtual unsafe void AddChildViews ()
		{
			const string __id = "addChildViews.()V";
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
		}

#pragma warning disable 0169
		/// <summary>
		/// Builds the calcHitInfo callback once; its Func type carries the two int coordinates
		/// after the two JNI pointers and returns a handle.
		/// </summary>
		static Delegate GetCalcHitInfo_IIHandler ()
		{
			if (cb_calcHitInfo_II == null)
				cb_calcHitInfo_II = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, int, IntPtr>) n_CalcHitInfo_II);
			return cb_calcHitInfo_II;
		}

		/// <summary>
		/// The int coordinates arrive by value and need no conversion, and the managed hit info
		/// goes back to Java as a new local reference.
		/// </summary>
		static IntPtr n_CalcHitInfo_II (IntPtr jnienv, IntPtr native__this, int x, int y)
		{
			global::DevExpress.XamarinAndroid.Scheduler.Visual.ViewBase __this = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.ViewBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.CalcHitInfo (x, y));
		}
#pragma warning restore 0169

		/// <summary>
		/// Passes x then y in the order of the (II) signature, so CalcHitInfo(120, 45) gives Java's
		/// calcHitInfo 120 as its first int and 45 as its second. The returned hit info is adopted
		/// with TransferLocalRef and is null when Java returns null.
		/// </summary>
		[Register ("calcHitInfo", "(II)Lcom/devexpress/scheduler/views/hittesting/SchedulerHitInfo;", "GetCalcHitInfo_IIHandler")]
		public virtual unsafe global::Com.Devexpress.Scheduler.Views.Hittesting.SchedulerHitInfo CalcHitInfo (int x, int y)
		{
			const string __id = "calcHitInfo.(II)Lcom/devexpress/scheduler/views/hittesting/SchedulerHitInfo;";
			var __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue (x);
			__args [1] = new JniArgumentValue (y);
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
			return global::Java.Lang.Object.GetObject<global::Com.Devexpress.Scheduler.Views.Hittesting.SchedulerHitInfo> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
		}

#pragma warning disable 0169
		/// <summary>
		/// Builds the onLayout callback once, typed with the bool flag and four ints.
		/// </summary>
		static Delegate GetOnLayout_ZIIIIHandler ()
		{
			if (cb_onLayout_ZIIII == null)
				cb_onLayout_ZIIII = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool, int, int, int, int>) n_OnLayout_ZIIII);
			return cb_onLayout_ZIIII;
		}

		/// <summary>
		/// Lets a managed subclass's OnLayout override run when Android's layout pass calls
		/// onLayout on the Java object.
		/// </summary>
		static void n_OnLayout_ZIIII (IntPtr jnienv, IntPtr native__this, bool changed, int l, int t, int r, int b)
		{
			global::DevExpress.XamarinAndroid.Scheduler.Visual.ViewBase __this = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.ViewBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.OnLayout (changed, l, t, r, b);
		}
#pragma warning restore 0169

		/// <summary>
		/// Overrides ViewGroup.OnLayout so that a base call reaches this Java class's own onLayout,
		/// not ViewGroup's abstract one.
		/// </summary>
		[Register ("onLayout", "(ZIIII)V", "GetOnLayout_ZIIIIHandler")]
		protected override unsafe void OnLayout (bool changed, int l, int t, int r, int b)
		{
			const string __id = "onLayout.(ZIIII)V";
			var __args = stackalloc JniArgumentValue [5];
			// Arguments follow the (ZIIII) order changed, left, top, right, bottom. A child placed
			// at (10, 20) with size 300 by 200 arrives as l=10, t=20, r=310, b=220.
			__args [0] = new JniArgumentValue (changed);
			__args [1] = new JniArgumentValue (l);
			__args [2] = new JniArgumentValue (t);
			__args [3] = new JniArgumentValue (r);
			__args [4] = new JniArgumentValue (b);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

#pragma warning disable 0169
		/// <summary>
		/// Builds the queueIdle callback once; through it, Java's idle handler interface reaches a
		/// managed QueueIdle.
		/// </summary>
		static Delegate GetQueueIdleHandler ()
		{
			if (cb_queueIdle == null)
				cb_queueIdle = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_QueueIdle);
			return cb_queueIdle;
		}

		/// <summary>
		/// Returns the managed override's answer straight to Java as a JNI boolean.
		/// </summary>
		static bool n_QueueIdle (IntPtr jnienv, IntPtr native__this)
		{
			global::DevExpress.XamarinAndroid.Scheduler.Visual.ViewBase __this = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.ViewBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.QueueIdle ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Under Android's IdleHandler contract, returning true keeps the handler registered for
		/// later idle periods and returning false removes it. The base version returns whatever
		/// Java's queueIdle returns.
		/// </summary>
		[Register ("queueIdle", "()Z", "GetQueueIdleHandler")]
		public virtual unsafe bool QueueIdle ()
		{
			const string __id = "queueIdle.()Z";
			var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
			return __rm;
		}

#pragma warning disable 0169
		/// <summary>
		/// Builds the raiseDoubleTap callback once; it takes a single object argument.
		/// </summary>
		static Delegate GetRaiseDoubleTap_Lcom_devexpress_scheduler_views_hittesting_SchedulerHitInfo_Handler ()
		{
			if (cb_raiseDoubleTap_Lcom_devexpress_scheduler_views_hittesting_SchedulerHitInfo_ == null)
				cb_raiseDoubleTap_Lcom_devexpress_scheduler_views_hittesting_SchedulerHitInfo_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_RaiseDoubleTap_Lcom_devexpress_scheduler_views_hittesting_SchedulerHitInfo_);
			return cb_raiseDoubleTap_Lcom_devexpress_scheduler_views_hittesting_SchedulerHitInfo_;
		}

		/// <summary>
		/// Wraps the incoming hit info with DoNotTransfer because JNI owns that reference; a null
		/// Java argument becomes null and is passed on unchecked.
		/// </summary>
		static void n_RaiseDoubleTap_Lcom_devexpress_scheduler_views_hittesting_SchedulerHitInfo_ (IntPtr jnienv, IntPtr native__this, IntPtr native_hitInfo)
		{
			global::DevExpress.XamarinAndroid.Scheduler.Visual.ViewBase __this = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.ViewBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Devexpress.Scheduler.Views.Hittesting.SchedulerHitInfo? hitInfo = global::Java.Lang.Object.GetObject<global::Com.Devexpress.Scheduler.Views.Hittesting.SchedulerHitInfo> (native_hitInfo, JniHandleOwnership.DoNotTransfer);
			__this.RaiseDoubleTap (hitInfo!);
		}
#pragma warning restore 0169

		/// <summary>
		/// Forwards the hit info to Java's raiseDoubleTap, sending a null hitInfo as a null
		/// reference.
		/// </summary>
		[Register ("raiseDoubleTap", "(Lcom/devexpress/scheduler/views/hittesting/SchedulerHitInfo;)V", "GetRaiseDoubleTap_Lcom_devexpress_scheduler_views_hittesting_SchedulerHitInfo_Handler")]
		public virtual unsafe void RaiseDoubleTap (global::Com.Devexpress.Scheduler.Views.Hittesting.SchedulerHitInfo hitInfo)
		{
			const string __id = "raiseDoubleTap.(Lcom/devexpress/scheduler/views/hittesting/SchedulerHitInfo;)V";
			try {
				var __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((hitInfo == null) ? IntPtr.Zero : ((global::Java.Lang.Object) hitInfo).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Keeps hitInfo alive until Java has returned, since only its raw handle sits in
				// the argument buffer.
				global::System.GC.KeepAlive (hitInfo);
			}
		}

#pragma warning disable 0169
		/// <summary>
		/// Builds the raiseLongPress callback once, following the same pattern as the double-tap
		/// handler.
		/// </summary>
		static Delegate GetRaiseLongPress_Lcom_devexpress_scheduler_views_hittesting_SchedulerHitInfo_Handler ()
		{
			if (cb_raiseLongPress_Lcom_devexpress_scheduler_views_hittesting_SchedulerHitInfo_ == null)
				cb_raiseLongPress_Lcom_devexpress_scheduler_views_hittesting_SchedulerHitInfo_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_RaiseLongPress_Lcom_devexpress_scheduler_views_hittesting_SchedulerHitInfo_);
			return cb_raiseLongPress_Lcom_devexpress_scheduler_views_hittesting_SchedulerHitInfo_;
		}

		/// <summary>
		/// Converts the hit info as n_RaiseDoubleTap does, then runs the managed RaiseLongPress.
		/// </summary>
		static void n_RaiseLongPress_Lcom_devexpress_scheduler_views_hittesting_SchedulerHitInfo_ (IntPtr jnienv, IntPtr native__this, IntPtr native_hitInfo)
		{
			global::DevExpress.XamarinAndroid.Scheduler.Visual.ViewBase __this = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.ViewBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Devexpress.Scheduler.Views.Hittesting.SchedulerHitInfo? hitInfo = global::Java.Lang.Object.GetObject<global::Com.Devexpress.Scheduler.Views.Hittesting.SchedulerHitInfo> (native_hitInfo, JniHandleOwnership.DoNotTransfer);
			__this.RaiseLongPress (hitInfo!);
		}
#pragma warning restore 0169

		/// <summary>
		/// Forwards to Java's raiseLongPress, with null mapped to a null reference and KeepAlive
		/// covering the call.
		/// </summary>
		[Register ("raiseLongPress", "(Lcom/devexpress/scheduler/views/hittesting/SchedulerHitInfo;)V", "GetRaiseLongPress_Lcom_devexpress_scheduler_views_hittesting_SchedulerHitInfo_Handler")]
		public virtual unsafe void RaiseLongPress (global::Com.Devexpress.Scheduler.Views.Hittesting.SchedulerHitInfo hitInfo)
		{
			const string __id = "raiseLongPress.(Lcom/devexpress/scheduler/views/hittesting/SchedulerHitInfo;)V";
			try {
				var __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((hitInfo == null) ? IntPtr.Zero : ((global::Java.Lang.Object) hitInfo).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				global::System.GC.KeepAlive (hitInfo);
			}
		}

#pragma warning disable 0169
		/// <summary>
		/// Builds the raiseTap callback once, following the same pattern as the other two gesture
		/// handlers.
		/// </summary>
		static Delegate GetRaiseTap_Lcom_devexpress_scheduler_views_hittesting_SchedulerHitInfo_Handler ()
		{
			if (cb_raiseTap_Lcom_devexpress_scheduler_views_hittesting_SchedulerHitInfo_ == null)
				cb_raiseTap_Lcom_devexpress_scheduler_views_hittesting_SchedulerHitInfo_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_RaiseTap_Lcom_devexpress_scheduler_views_hittesting_SchedulerHitInfo_);
			return cb_raiseTap_Lcom_devexpress_scheduler_views_hittesting_SchedulerHitInfo_;
		}

		/// <summary>
		/// Converts the hit info with DoNotTransfer and passes it, possibly null, to the managed
		/// RaiseTap.
		/// </summary>
		static void n_RaiseTap_Lcom_devexpress_scheduler_views_hittesting_SchedulerHitInfo_ (IntPtr jnienv, IntPtr native__this, IntPtr native_hitInfo)
		{
			global::DevExpress.XamarinAndroid.Scheduler.Visual.ViewBase __this = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.ViewBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Devexpress.Scheduler.Views.Hittesting.SchedulerHitInfo? hitInfo = global::Java.Lang.Object.GetObject<global::Com.Devexpress.Scheduler.Views.Hittesting.SchedulerHitInfo> (native_hitInfo, JniHandleOwnership.DoNotTransfer);
			__this.RaiseTap (hitInfo!);
		}
#pragma warning restore 0169

		/// <summary>
		/// Forwards to Java's raiseTap; the finally block keeps hitInfo alive even if the Java call
		/// throws.
		/// </summary>
		[Register ("raiseTap", "(Lcom/devexpress/scheduler/views/hittesting/SchedulerHitInfo;)V", "GetRaiseTap_Lcom_devexpress_scheduler_views_hittesting_SchedulerHitInfo_Handler")]
		public virtual unsafe void RaiseTap (global::Com.Devexpress.Scheduler.Views.Hittesting.SchedulerHitInfo hitInfo)
		{
			const string __id = "raiseTap.(Lcom/devexpress/scheduler/views/hittesting/SchedulerHitInfo;)V";
			try {
				var __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((hitInfo == null) ? IntPtr.Zero : ((global::Java.Lang.Object) hitInfo).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				global::System.GC.KeepAlive (hitInfo);
			}
		}

#pragma warning disable 0169
		/// <summary>
		/// Builds the recycle callback once.
		/// </summary>
		static Delegate GetRecycleHandler ()
		{
			if (cb_recycle == null)
				cb_recycle = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Recycle);
			return cb_recycle;
		}

		/// <summary>
		/// Runs the managed Recycle for the Java instance that was called.
		/// </summary>
		static void n_Recycle (IntPtr jnienv, IntPtr native__this)
		{
			global::DevExpress.XamarinAndroid.Scheduler.Visual.ViewBase __this = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.ViewBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.Recycle ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Calls Java's recycle; no arguments or result cross the boundary.
		/// </summary>
		[Register ("recycle", "()V", "GetRecycleHandler")]
		public virtual unsafe void Recycle ()
		{
			const string __id = "recycle.()V";
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
		}

#pragma warning disable 0169
		/// <summary>
		/// Builds the relayoutView callback once.
		/// </summary>
		static Delegate GetRelayoutViewHandler ()
		{
			if (cb_relayoutView == null)
				cb_relayoutView = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_RelayoutView);
			return cb_relayoutView;
		}

		/// <summary>
		/// Lets Java's relayoutView reach a managed override.
		/// </summary>
		static void n_RelayoutView (IntPtr jnienv, IntPtr native__this)
		{
			global::DevExpress.XamarinAndroid.Scheduler.Visual.ViewBase __this = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.ViewBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.RelayoutView ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Calls Java's relayoutView with no arguments.
		/// </summary>
		[Register ("relayoutView", "()V", "GetRelayoutViewHandler")]
		public virtual unsafe void RelayoutView ()
		{
			const string __id = "relayoutView.()V";
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
		}

#pragma warning disable 0169
		/// <summary>
		/// Builds the releaseResources callback once.
		/// </summary>
		static Delegate GetReleaseResourcesHandler ()
		{
			if (cb_releaseResources == null)
				cb_releaseResources = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_ReleaseResources);
			return cb_releaseResources;
		}

		/// <summary>
		/// Lets Java's releaseResources reach a managed override.
		/// </summary>
		static void n_ReleaseResources (IntPtr jnienv, IntPtr native__this)
		{
			global::DevExpress.XamarinAndroid.Scheduler.Visual.ViewBase __this = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.ViewBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.ReleaseResources ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Calls Java's releaseResources with no arguments.
		/// </summary>
		[Register ("releaseResources", "()V", "GetReleaseResourcesHandler")]
		public virtual unsafe void ReleaseResources ()
		{
			const string __id = "releaseResources.()V";
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
		}

#pragma warning disable 0169
		/// <summary>
		/// Builds the requestIdle callback once.
		/// </summary>
		static Delegate GetRequestIdleHandler ()
		{
			if (cb_requestIdle == null)
				cb_requestIdle = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_RequestIdle);
			return cb_requestIdle;
		}

		/// <summary>
		/// Lets Java's requestIdle reach a managed override.
		/// </summary>
		static void n_RequestIdle (IntPtr jnienv, IntPtr native__this)
		{
			global::DevExpress.XamarinAndroid.Scheduler.Visual.ViewBase __this = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.ViewBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.RequestIdle ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Calls Java's requestIdle with no arguments.
		/// </summary>
		[Register ("requestIdle", "()V", "GetRequestIdleHandler")]
		public virtual unsafe void RequestIdle ()
		{
			const string __id = "requestIdle.()V";
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
		}

#pragma warning disable 0169
		/// <summary>
		/// Builds the resetLayout callback once; it takes one object argument.
		/// </summary>
		static Delegate GetResetLayout_Lcom_devexpress_scheduler_viewInfos_SchedulerViewInfoBase_Handler ()
		{
			if (cb_resetLayout_Lcom_devexpress_scheduler_viewInfos_SchedulerViewInfoBase_ == null)
				cb_resetLayout_Lcom_devexpress_scheduler_viewInfos_SchedulerViewInfoBase_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_ResetLayout_Lcom_devexpress_scheduler_viewInfos_SchedulerViewInfoBase_);
			return cb_resetLayout_Lcom_devexpress_scheduler_viewInfos_SchedulerViewInfoBase_;
		}

		/// <summary>
		/// Wraps the incoming view info with DoNotTransfer, turning a null Java argument into null
		/// before calling ResetLayout.
		/// </summary>
		static void n_ResetLayout_Lcom_devexpress_scheduler_viewInfos_SchedulerViewInfoBase_ (IntPtr jnienv, IntPtr native__this, IntPtr native_viewInfo)
		{
			global::DevExpress.XamarinAndroid.Scheduler.Visual.ViewBase __this = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.ViewBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.SchedulerViewInfoBase? viewInfo = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.SchedulerViewInfoBase> (native_viewInfo, JniHandleOwnership.DoNotTransfer);
			__this.ResetLayout (viewInfo!);
		}
#pragma warning restore 0169

		/// <summary>
		/// Forwards the view info to Java's resetLayout, sending null as a null reference.
		/// </summary>
		[Register ("resetLayout", "(Lcom/devexpress/scheduler/viewInfos/SchedulerViewInfoBase;)V", "GetResetLayout_Lcom_devexpress_scheduler_viewInfos_SchedulerViewInfoBase_Handler")]
		public virtual unsafe void ResetLayout (global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.SchedulerViewInfoBase viewInfo)
		{
			const string __id = "resetLayout.(Lcom/devexpress/scheduler/viewInfos/SchedulerViewInfoBase;)V";
			try {
				var __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((viewInfo == null) ? IntPtr.Zero : ((global::Java.Lang.Object) viewInfo).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Keeps viewInfo alive until the JNI call has returned.
				global::System.GC.KeepAlive (viewInfo);
			}
		}

#pragma warning disable 0169
		/// <summary>
		/// Builds the setNativeGestureListener callback once, so a managed override sees listeners
		/// that Java sets.
		/// </summary>
		static Delegate GetSetNativeGestureListener_Lcom_devexpress_scheduler_views_interop_NativeGestureListener_Handler ()
		{
			if (cb_setNativeGestureListener_Lcom_devexpress_scheduler_views_interop_NativeGestureListener_ == null)
				cb_setNativeGestureListener_Lcom_devexpress_scheduler_views_interop_NativeGestureListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetNativeGestureListener_Lcom_devexpress_scheduler_views_interop_NativeGestureListener_);
			return cb_setNativeGestureListener_Lcom_devexpress_scheduler_views_interop_NativeGestureListener_;
		}

		/// <summary>
		/// Looks the listener up as the managed interface with DoNotTransfer; a null Java listener
		/// arrives as null.
		/// </summary>
		static void n_SetNativeGestureListener_Lcom_devexpress_scheduler_views_interop_NativeGestureListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_nativeGestureListener)
		{
			global::DevExpress.XamarinAndroid.Scheduler.Visual.ViewBase __this = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.ViewBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::DevExpress.XamarinAndroid.Scheduler.Interop.INativeGestureListener? nativeGestureListener = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Interop.INativeGestureListener> (native_nativeGestureListener, JniHandleOwnership.DoNotTransfer);
			__this.SetNativeGestureListener (nativeGestureListener!);
		}
#pragma warning restore 0169

		/// <summary>
		/// Weak reference to the one listener implementor shared by DoubleTap, LongPress and Tap;
		/// EventHelper creates a fresh implementor when this is null or its target has been
		/// collected.
		/// </summary>
		WeakReference? weak_implementor_SetNativeGestureListener;

		/// <summary>
		/// Subscriptions go through EventHelper. The first subscription to any of the three events
		/// creates the implementor, installs it in Java with SetNativeGestureListener and stores it
		/// above, and later subscriptions only add to its handler lists. For example, subscribing
		/// Tap and then LongPress creates one implementor and makes one Java call.
		/// </summary>
		public event global::System.EventHandler<global::DevExpress.XamarinAndroid.Scheduler.Interop.DoubleTapEventArgs> DoubleTap {
			add {
				global::Java.Interop.EventHelper.AddEventHandler<global::DevExpress.XamarinAndroid.Scheduler.Interop.INativeGestureListener, global::DevExpress.XamarinAndroid.Scheduler.Interop.INativeGestureListenerImplementor>(
						ref weak_implementor_SetNativeGestureListener,
						__CreateINativeGestureListenerImplementor,
						SetNativeGestureListener,
						(global::DevExpress.XamarinAndroid.Scheduler.Interop.INativeGestureListenerImplementor __h) => __h.DoubleTapHandler += value);
			}
			// Removal detaches value from the implementor and, once __IsEmpty reports the
			// implementor empty, clears the Java listener by passing null.
			remove {
				global::Java.Interop.EventHelper.RemoveEventHandler<global::DevExpress.XamarinAndroid.Scheduler.Interop.INativeGestureListener, global::DevExpress.XamarinAndroid.Scheduler.Interop.INativeGestureListenerImplementor> (
						ref weak_implementor_SetNativeGestureListener,
						global::DevExpress.XamarinAndroid.Scheduler.Interop.INativeGestureListenerImplementor.__IsEmpty,
						(global::DevExpress.XamarinAndroid.Scheduler.Interop.INativeGestureListener __v) => SetNativeGestureListener (null),
						(global::DevExpress.XamarinAndroid.Scheduler.Interop.INativeGestureListenerImplementor __h) => __h.DoubleTapHandler -= value);
			}
		}

		/// <summary>
		/// Uses the same shared-implementor scheme as DoubleTap, here adding to and removing from
		/// the LongPressHandler list.
		/// </summary>
		public event global::System.EventHandler<global::DevExpress.XamarinAndroid.Scheduler.Interop.LongPressEventArgs> LongPress {
			add {
				global::Java.Interop.EventHelper.AddEventHandler<global::DevExpress.XamarinAndroid.Scheduler.Interop.INativeGestureListener, global::DevExpress.XamarinAndroid.Scheduler.Interop.INativeGestureListenerImplementor>(
						ref weak_implementor_SetNativeGestureListener,
						__CreateINativeGestureListenerImplementor,
						SetNativeGestureListener,
						(global::DevExpress.XamarinAndroid.Scheduler.Interop.INativeGestureListenerImplementor __h) => __h.LongPressHandler += value);
			}
			remove {
				global::Java.Interop.EventHelper.RemoveEventHandler<global::DevExpress.XamarinAndroid.Scheduler.Interop.INativeGestureListener, global::DevExpress.XamarinAndroid.Scheduler.Interop.INativeGestureListenerImplementor> (
						ref weak_implementor_SetNativeGestureListener,
						global::DevExpress.XamarinAndroid.Scheduler.Interop.INativeGestureListenerImplementor.__IsEmpty,
						(global::DevExpress.XamarinAndroid.Scheduler.Interop.INativeGestureListener __v) => SetNativeGestureListener (null),
						(global::DevExpress.XamarinAndroid.Scheduler.Interop.INativeGestureListenerImplementor __h) => __h.LongPressHandler -= value);
			}
		}

		/// <summary>
		/// Uses the same shared-implementor scheme, here for the TapHandler list.
		/// </summary>
		public event global::System.EventHandler<global::DevExpress.XamarinAndroid.Scheduler.Interop.TapEventArgs> Tap {
			add {
				global::Java.Interop.EventHelper.AddEventHandler<global::DevExpress.XamarinAndroid.Scheduler.Interop.INativeGestureListener, global::DevExpress.XamarinAndroid.Scheduler.Interop.INativeGestureListenerImplementor>(
						ref weak_implementor_SetNativeGestureListener,
						__CreateINativeGestureListenerImplementor,
						SetNativeGestureListener,
						(global::DevExpress.XamarinAndroid.Scheduler.Interop.INativeGestureListenerImplementor __h) => __h.TapHandler += value);
			}
			remove {
				global::Java.Interop.EventHelper.RemoveEventHandler<global::DevExpress.XamarinAndroid.Scheduler.Interop.INativeGestureListener, global::DevExpress.XamarinAndroid.Scheduler.Interop.INativeGestureListenerImplementor> (
						ref weak_implementor_SetNativeGestureListener,
						global::DevExpress.XamarinAndroid.Scheduler.Interop.INativeGestureListenerImplementor.__IsEmpty,
						(global::DevExpress.XamarinAndroid.Scheduler.Interop.INativeGestureListener __v) => SetNativeGestureListener (null),
						(global::DevExpress.XamarinAndroid.Scheduler.Interop.INativeGestureListenerImplementor __h) => __h.TapHandler -= value);
			}
		}

		/// <summary>
		/// EventHelper calls this factory for the first subscription, and the new implementor is
		/// given this view.
		/// </summary>
		global::DevExpress.XamarinAndroid.Scheduler.Interop.INativeGestureListenerImplementor __CreateINativeGestureListenerImplementor ()
		{
			return new global::DevExpress.XamarinAndroid.Scheduler.Interop.INativeGestureListenerImplementor (this);
		}

		/// <summary>
		/// Forwards the listener to Java's setNativeGestureListener. The cast requires the listener
		/// to be a Java.Lang.Object, and null sends a null reference, which is how event removal
		/// detaches the shared implementor.
		/// </summary>
		[Register ("setNativeGestureListener", "(Lcom/devexpress/scheduler/views/interop/NativeGestureListener;)V", "GetSetNativeGestureListener_Lcom_devexpress_scheduler_views_interop_NativeGestureListener_Handler")]
		public virtual unsafe void SetNativeGestureListener (global::DevExpress.XamarinAndroid.Scheduler.Interop.INativeGestureListener nativeGestureListener)
		{
			const string __id = "setNativeGestureListener.(Lcom/devexpress/scheduler/views/interop/NativeGestureListener;)V";
			try {
				var __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((nativeGestureListener == null) ? IntPtr.Zero : ((global::Java.Lang.Object) nativeGestureListener).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Keeps the listener alive until Java has returned, since the buffer holds only
				// its raw handle.
				global::System.GC.KeepAlive (nativeGestureListener);
			}
		}

#pragma warning disable 0169
		/// <summary>
		/// Builds the setNativeIdleProvider callback once.
		/// </summary>
		static Delegate GetSetNativeIdleProvider_Lcom_devexpress_scheduler_views_interop_NativeIdleProvider_Handler ()
		{
			if (cb_setNativeIdleProvider_Lcom_devexpress_scheduler_views_interop_NativeIdleProvider_ == null)
				cb_setNativeIdleProvider_Lcom_devexpress_scheduler_views_interop_NativeIdleProvider_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetNativeIdleProvider_Lcom_devexpress_scheduler_views_interop_NativeIdleProvider_);
			return cb_setNativeIdleProvider_Lcom_devexpress_scheduler_views_interop_NativeIdleProvider_;
		}

		/// <summary>
		/// Looks up the idle provider as the managed interface with DoNotTransfer, passing null on
		/// when Java sent none.
		/// </summary>
		static void n_SetNativeIdleProvider_Lcom_devexpress_scheduler_views_interop_NativeIdleProvider_ (IntPtr jnienv, IntPtr native__this, IntPtr native_nativeIdleProvider)
		{
			global::DevExpress.XamarinAndroid.Scheduler.Visual.ViewBase __this = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.ViewBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::DevExpress.XamarinAndroid.Scheduler.Interop.INativeIdleProvider? nativeIdleProvider = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Interop.INativeIdleProvider> (native_nativeIdleProvider, JniHandleOwnership.DoNotTransfer);
			__this.SetNativeIdleProvider (nativeIdleProvider!);
		}
#pragma warning restore 0169

		/// <summary>
		/// Forwards the provider to Java's setNativeIdleProvider. The provider must be a
		/// Java.Lang.Object for the cast to succeed, and null is sent as a null reference.
		/// </summary>
		[Register ("setNativeIdleProvider", "(Lcom/devexpress/scheduler/views/interop/NativeIdleProvider;)V", "GetSetNativeIdleProvider_Lcom_devexpress_scheduler_views_interop_NativeIdleProvider_Handler")]
		public virtual unsafe void SetNativeIdleProvider (global::DevExpress.XamarinAndroid.Scheduler.Interop.INativeIdleProvider nativeIdleProvider)
		{
			const string __id = "setNativeIdleProvider.(Lcom/devexpress/scheduler/views/interop/NativeIdleProvider;)V";
			try {
				var __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((nativeIdleProvider == null) ? IntPtr.Zero : ((global::Java.Lang.Object) nativeIdleProvider).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Keeps the provider alive until the JNI call completes.
				global::System.GC.KeepAlive (nativeIdleProvider);
			}
		}
	}
}
