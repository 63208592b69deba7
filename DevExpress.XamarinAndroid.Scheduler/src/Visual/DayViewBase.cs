/*
 * Exposes a Java day-view class to C# as a managed peer, so C# code can call its methods and C#
 * subclasses can override them. Each public member packs its arguments into JNI values, calls the
 * matching Java method through the shared _members table, and wraps any returned Java object or
 * array in managed form. Calls also run the other way: Java calls an n_ method, which finds the
 * managed peer for the Java object and calls the virtual member, so a C# override runs.
 * Constructors create the Java object and bind its handle before the Java constructor runs. The
 * handler getters lazily build and cache the delegates behind those Java-to-C# callbacks.
 */
using System;
using Android.Widget;
using Android.Runtime;
using Android.Content;
using Android.Views;
using Android.Util;
using Java.Interop;

using DevExpress.XamarinAndroid.Scheduler.Visual.Data;
using DevExpress.XamarinAndroid.Scheduler.Interop;

namespace DevExpress.XamarinAndroid.Scheduler.Visual {
        /// <summary>
        /// Binds this type to an existing Java class. DoNotGenerateAcw = true means no Java wrapper
        /// class is built for this type itself.
        /// </summary>
        [Register("com/devexpress/scheduler/views/DayViewBase", DoNotGenerateAcw = true)]
	public class DayViewBase : DevExpress.XamarinAndroid.Scheduler.Visual.ViewBase {
		/// <summary>
		/// Holds the Java class reference and the per-signature method lookups that every call in
		/// this class goes through. It is static, so all instances share one class lookup and
		/// method-ID cache.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/devexpress/scheduler/views/DayViewBase", typeof (DayViewBase));

		/// <summary>
		/// Raw JNI class handle, for code in the assembly that has to pass this Java class to JNI
		/// directly.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Hands this type's own peer-member table to the interop runtime, so members resolved for
		/// a DayViewBase use this Java class rather than the base class's.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType tell the base object which Java class and managed type
		/// this binding stands for. When the runtime type differs, as in a C# subclass, calls can
		/// be routed to this class's Java implementation.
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
		/// Used when the runtime wraps a Java object that already exists. transfer says whether
		/// this peer takes over the given reference or only borrows it.
		/// </summary>
		protected DayViewBase (System.IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[Register (".ctor", "(Landroid/content/Context;)V", "")]
		public unsafe DayViewBase (global::Android.Content.Context? context) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Handle is already set when the runtime attaches this managed object to a Java object
			// created on the Java side. Returning here prevents a second Java instance from being
			// created.
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				// Passing the runtime type lets a C# subclass get an instance of its own Java
				// counterpart class instead of a plain DayViewBase.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/content/Context;)V", ((object) this).GetType (), __args);
				// The handle is bound before FinishCreateInstance runs the Java constructor. If
				// that constructor calls an overridden method, the n_ callback can then find this
				// peer. TransferLocalRef makes the peer own the new reference and release the
				// local one.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Landroid/content/Context;)V", this, __args);
			} finally {
				// Keeps the context wrapper alive until the JNI call has finished, so its Java
				// reference cannot be released while the constructor still uses the raw handle.
				global::System.GC.KeepAlive (context);
			}
		}

		/// <summary>
		/// Follows the same create, bind, then construct sequence as the single-argument
		/// constructor, with the attribute set passed as a second object argument. A null attrs is
		/// sent as a zero handle.
		/// </summary>
		[Register (".ctor", "(Landroid/content/Context;Landroid/util/AttributeSet;)V", "")]
		public unsafe DayViewBase (global::Android.Content.Context? context, global::Android.Util.IAttributeSet? attrs) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				__args [1] = new JniArgumentValue ((attrs == null) ? IntPtr.Zero : ((global::Java.Lang.Object) attrs).Handle);
				var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/content/Context;Landroid/util/AttributeSet;)V", ((object) this).GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Landroid/content/Context;Landroid/util/AttributeSet;)V", this, __args);
			} finally {
				global::System.GC.KeepAlive (context);
				global::System.GC.KeepAlive (attrs);
			}
		}

		/// <summary>
		/// defStyleAttr is passed by value as a JNI int, so, unlike context and attrs, it needs no
		/// KeepAlive in the finally block.
		/// </summary>
		[Register (".ctor", "(Landroid/content/Context;Landroid/util/AttributeSet;I)V", "")]
		public unsafe DayViewBase (global::Android.Content.Context? context, global::Android.Util.IAttributeSet? attrs, int defStyleAttr) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				__args [1] = new JniArgumentValue ((attrs == null) ? IntPtr.Zero : ((global::Java.Lang.Object) attrs).Handle);
				__args [2] = new JniArgumentValue (defStyleAttr);
				var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/content/Context;Landroid/util/AttributeSet;I)V", ((object) this).GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Landroid/content/Context;Landroid/util/AttributeSet;I)V", this, __args);
			} finally {
				global::System.GC.KeepAlive (context);
				global::System.GC.KeepAlive (attrs);
			}
		}

		/// <summary>
		/// Cached callback delegate. It stays null until GetGetHorizontalScrollViewHandler first
		/// runs.
		/// </summary>
		static Delegate? cb_getHorizontalScrollView;
#pragma warning disable 0169
		/// <summary>
		/// The runtime finds this getter by the name given in the property's Register attribute
		/// when it registers native methods. Storing the delegate in a static field keeps it from
		/// being collected while Java still holds a pointer to it.
		/// </summary>
		static Delegate GetGetHorizontalScrollViewHandler ()
		{
			if (cb_getHorizontalScrollView == null)
				cb_getHorizontalScrollView = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetHorizontalScrollView);
			return cb_getHorizontalScrollView;
		}

		/// <summary>
		/// Entered from Java when Java code calls getHorizontalScrollView on an object whose C#
		/// type overrides the property. DoNotTransfer is used because the Java caller still owns
		/// native__this.
		/// </summary>
		static IntPtr n_GetHorizontalScrollView (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<DevExpress.XamarinAndroid.Scheduler.Visual.DayViewBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Returns a new local reference to the managed result's Java object, which the Java
			// caller then owns.
			return JNIEnv.ToLocalJniHandle (__this.HorizontalScrollView);
		}
#pragma warning restore 0169

		public virtual unsafe global::DevExpress.XamarinAndroid.Scheduler.Visual.DayViewHorizontalScrollView HorizontalScrollView {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.scheduler.views']/class[@name='DayViewBase']/method[@name='getHorizontalScrollView' and count(parameter)=0]"
			[Register ("getHorizontalScrollView", "()Lcom/devexpress/scheduler/views/DayViewHorizontalScrollView;", "GetGetHorizontalScrollViewHandler")]
			get {
				const string __id = "getHorizontalScrollView.()Lcom/devexpress/scheduler/views/DayViewHorizontalScrollView;";
				// If this object is a C# subclass, InvokeVirtualObjectMethod calls this Java
				// class's own implementation directly. A base call from an override therefore does
				// not loop back through n_GetHorizontalScrollView. TransferLocalRef lets the
				// wrapper take the returned local reference.
				return global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.DayViewHorizontalScrollView> (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		static Delegate? cb_requestContainers_I;
#pragma warning disable 0169
		static Delegate GetRequestContainers_IHandler ()
		{
			if (cb_requestContainers_I == null)
				cb_requestContainers_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_L) n_RequestContainers_I);
			return cb_requestContainers_I;
		}

		static IntPtr n_RequestContainers_I (IntPtr jnienv, IntPtr native__this, int scrollDelta)
		{
			var __this = global::Java.Lang.Object.GetObject<DevExpress.XamarinAndroid.Scheduler.Visual.DayViewBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Builds a new Java array from the managed result and returns it as a local reference
			// for the Java caller.
			return JNIEnv.NewArray(__this.RequestContainers (scrollDelta));
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.scheduler.views']/class[@name='DayViewBase']/method[@name='requestContainers' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("requestContainers", "(I)[Lcom/devexpress/scheduler/viewInfos/containers/DayContainerViewInfo;", "GetRequestContainers_IHandler")]
		public virtual unsafe global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.DayContainerViewInfo[] RequestContainers (int scrollDelta)
		{
			const string __id = "requestContainers.(I)[Lcom/devexpress/scheduler/viewInfos/containers/DayContainerViewInfo;";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (scrollDelta);
			// GetArray returns an untyped Array, hence the cast. TransferLocalRef releases the
			// Java array's local reference once its elements are wrapped.
			return (global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.DayContainerViewInfo[]) JNIEnv.GetArray (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args).Handle, JniHandleOwnership.TransferLocalRef, typeof (global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.DayContainerViewInfo));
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
			var __this = global::Java.Lang.Object.GetObject<DevExpress.XamarinAndroid.Scheduler.Visual.DayViewBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Dispatches through the virtual member, so a C# override of SetCurrentTimePosition
			// receives Java's call.
			__this.SetCurrentTimePosition (rowIndex);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.scheduler.views']/class[@name='DayViewBase']/method[@name='setCurrentTimePosition' and count(parameter)=1 and parameter[1][@type='double']]"
		[Register ("setCurrentTimePosition", "(D)V", "GetSetCurrentTimePosition_DHandler")]
		public virtual unsafe void SetCurrentTimePosition (double rowIndex)
		{
			const string __id = "setCurrentTimePosition.(D)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (rowIndex);
			// rowIndex is a double, passed unchanged as a JNI double.
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

		static Delegate? cb_setNativeDayViewBaseInterop_Lcom_devexpress_scheduler_views_interop_NativeDayViewBaseInterop_;
#pragma warning disable 0169
		static Delegate GetSetNativeDayViewBaseInterop_Lcom_devexpress_scheduler_views_interop_NativeDayViewBaseInterop_Handler ()
		{
			if (cb_setNativeDayViewBaseInterop_Lcom_devexpress_scheduler_views_interop_NativeDayViewBaseInterop_ == null)
				cb_setNativeDayViewBaseInterop_Lcom_devexpress_scheduler_views_interop_NativeDayViewBaseInterop_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetNativeDayViewBaseInterop_Lcom_devexpress_scheduler_views_interop_NativeDayViewBaseInterop_);
			return cb_setNativeDayViewBaseInterop_Lcom_devexpress_scheduler_views_interop_NativeDayViewBaseInterop_;
		}

		static void n_SetNativeDayViewBaseInterop_Lcom_devexpress_scheduler_views_interop_NativeDayViewBaseInterop_ (IntPtr jnienv, IntPtr native__this, IntPtr native_nativeDayViewBaseInterop)
		{
			var __this = global::Java.Lang.Object.GetObject<DevExpress.XamarinAndroid.Scheduler.Visual.DayViewBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Wraps the incoming Java interop object as the managed interface without taking
			// ownership, because the Java caller keeps its reference.
			var nativeDayViewBaseInterop = global::Java.Lang.Object.GetObject<DevExpress.XamarinAndroid.Scheduler.Interop.INativeDayViewBaseInterop> (native_nativeDayViewBaseInterop, JniHandleOwnership.DoNotTransfer)!;
			__this.SetNativeDayViewBaseInterop (nativeDayViewBaseInterop);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.scheduler.views']/class[@name='DayViewBase']/method[@name='setNativeDayViewBaseInterop' and count(parameter)=1 and parameter[1][@type='com.devexpress.scheduler.views.interop.NativeDayViewBaseInterop']]"
		[Register ("setNativeDayViewBaseInterop", "(Lcom/devexpress/scheduler/views/interop/NativeDayViewBaseInterop;)V", "GetSetNativeDayViewBaseInterop_Lcom_devexpress_scheduler_views_interop_NativeDayViewBaseInterop_Handler")]
		public virtual unsafe void SetNativeDayViewBaseInterop (global::DevExpress.XamarinAndroid.Scheduler.Interop.INativeDayViewBaseInterop? nativeDayViewBaseInterop)
		{
			const string __id = "setNativeDayViewBaseInterop.(Lcom/devexpress/scheduler/views/interop/NativeDayViewBaseInterop;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null argument is sent to Java as a zero handle.
				__args [0] = new JniArgumentValue ((nativeDayViewBaseInterop == null) ? IntPtr.Zero : ((global::Java.Lang.Object) nativeDayViewBaseInterop).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Keeps the interop wrapper alive until Java has received its handle.
				global::System.GC.KeepAlive (nativeDayViewBaseInterop);
			}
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
			var __this = global::Java.Lang.Object.GetObject<DevExpress.XamarinAndroid.Scheduler.Visual.DayViewBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Same callback pattern as n_SetCurrentTimePosition_D: find the peer, then call the
			// virtual member.
			__this.SetTopRowIndex (rowIndex);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.scheduler.views']/class[@name='DayViewBase']/method[@name='setTopRowIndex' and count(parameter)=1 and parameter[1][@type='double']]"
		[Register ("setTopRowIndex", "(D)V", "GetSetTopRowIndex_DHandler")]
		public virtual unsafe void SetTopRowIndex (double rowIndex)
		{
			const string __id = "setTopRowIndex.(D)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (rowIndex);
			// No result is read back; any effect of the top row index stays on the Java side.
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
			var __this = global::Java.Lang.Object.GetObject<DevExpress.XamarinAndroid.Scheduler.Visual.DayViewBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Copies the Java array's elements into a new managed array. DoNotTransfer is used
			// because the array belongs to the Java caller.
			var containers = (global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.DayContainerViewInfo[]) JNIEnv.GetArray (native_containers, JniHandleOwnership.DoNotTransfer, typeof (global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.DayContainerViewInfo));
			__this.UpdateContainers (containers, updateAllDayArea);
			// Writes the managed elements back into the caller's Java array, so elements replaced
			// by a C# override are visible to Java after the call.
			if (containers != null) JNIEnv.CopyArray (containers, native_containers);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.scheduler.views']/class[@name='DayViewBase']/method[@name='updateContainers' and count(parameter)=2 and parameter[1][@type='com.devexpress.scheduler.viewInfos.containers.DayContainerViewInfo[]'] and parameter[2][@type='boolean']]"
		[Register ("updateContainers", "([Lcom/devexpress/scheduler/viewInfos/containers/DayContainerViewInfo;Z)V", "GetUpdateContainers_arrayLcom_devexpress_scheduler_viewInfos_containers_DayContainerViewInfo_ZHandler")]
		public virtual unsafe void UpdateContainers (global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.DayContainerViewInfo[]? containers, bool updateAllDayArea)
		{
			const string __id = "updateContainers.([Lcom/devexpress/scheduler/viewInfos/containers/DayContainerViewInfo;Z)V";
			// Creates a Java array holding the Java objects behind each element of containers.
			var native_containers = JNIEnv.NewArray (containers);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_containers);
				__args [1] = new JniArgumentValue (updateAllDayArea);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				if (containers != null) {
					// Copies the Java array's elements back into containers after Java returns, so
					// elements Java replaced show up in the caller's array. The local array
					// reference is then released instead of staying in the thread's local
					// reference table.
					JNIEnv.CopyArray (native_containers, containers);
					JNIEnv.DeleteLocalRef (native_containers);
				}
				// Keeps containers and its wrappers alive until the array round trip has finished.
				global::System.GC.KeepAlive (containers);
			}
		}

		static Delegate? cb_updateTopRowTime_D;
#pragma warning disable 0169
		static Delegate GetUpdateTopRowTime_DHandler ()
		{
			if (cb_updateTopRowTime_D == null)
				cb_updateTopRowTime_D = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPD_V) n_UpdateTopRowTime_D);
			return cb_updateTopRowTime_D;
		}

		static void n_UpdateTopRowTime_D (IntPtr jnienv, IntPtr native__this, double rowIndex)
		{
			var __this = global::Java.Lang.Object.GetObject<DevExpress.XamarinAndroid.Scheduler.Visual.DayViewBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Same callback pattern as the other double-argument methods: find the managed peer,
			// then call its virtual UpdateTopRowTime.
			__this.UpdateTopRowTime (rowIndex);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.scheduler.views']/class[@name='DayViewBase']/method[@name='updateTopRowTime' and count(parameter)=1 and parameter[1][@type='double']]"
		[Register ("updateTopRowTime", "(D)V", "GetUpdateTopRowTime_DHandler")]
		public virtual unsafe void UpdateTopRowTime (double rowIndex)
		{
			const string __id = "updateTopRowTime.(D)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (rowIndex);
			// The row index goes to Java as a double, so a fractional row position passes through
			// as is.
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

	}
}
