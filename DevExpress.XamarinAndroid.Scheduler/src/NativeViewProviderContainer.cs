/*
 * Connects a Java class to managed code in both directions over JNI, using the shared peer
 * metadata in _members. Managed calls go out: each virtual member packs its arguments, invokes the
 * Java method named by its __id string and wraps whatever Java returns. Java calls come in: the
 * Register attribute on each member names a Get...Handler method, which builds and caches a
 * delegate around a static n_ method. That n_ method finds the managed peer and calls the same
 * virtual member, so an override in a managed subclass answers Java. The members cover an owner
 * panel, a list of view infos, a view loader, and creating, binding, recycling and looking up
 * views by logical index.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;


namespace DevExpress.XamarinAndroid.Scheduler {
	/// <summary>
	/// Register maps this type to the named Java class. DoNotGenerateAcw=true means no Android
	/// callable wrapper is produced for this type itself, because the Java class it binds already
	/// exists.
	/// </summary>
	[global::Android.Runtime.Register ("com/devexpress/scheduler/providers/NativeViewProviderContainer", DoNotGenerateAcw=true)]
	public class NativeViewProviderContainer : global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.Recyclable, IViewProviderContainer {
		/// <summary>
		/// Returns the JNI class handle held by _members, the same handle ThresholdClass reports.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			// Hands the shared static _members to the base class, so inherited members look up
			// methods on this Java class rather than on the parent's.
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			// The Java class handle for this exact binding type, which the runtime uses to tell
			// this type apart from managed subclasses of it.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			// The managed type registered with _members, paired with ThresholdClass above.
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used by the runtime when wrapping a Java object that already exists. transfer tells the
		/// wrapper whether it takes ownership of javaReference or leaves it with the caller.
		/// </summary>
		protected NativeViewProviderContainer (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[Register (".ctor", "()V", "")]
		public unsafe NativeViewProviderContainer () : base (IntPtr.Zero, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)
		{
			// JNI signature of the Java constructor with no arguments and a void result.
			const string __id = "()V";

			// A handle is already present when the runtime is binding this managed object to a
			// Java instance that exists. Creating a second Java object here would orphan that one,
			// so construction stops.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			// Passing the runtime type rather than the declared type lets a managed subclass get
			// its own Java peer class instead of a plain instance of the bound class.
			var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), null);
			// TransferLocalRef makes this object own the local reference from StartCreateInstance
			// and release it. The handle must be set before FinishCreateInstance so the new Java
			// object is already tied to this managed peer when construction completes.
			SetHandle (__r.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance (__id, this, null);
		}

		/// <summary>
		/// Each cb_ field caches one delegate for one Java method. It stays null until its
		/// Get...Handler is first called, then is reused for every later registration.
		/// </summary>
		static Delegate cb_getOwnerPanel;
		static Delegate cb_setOwnerPanel_Lcom_devexpress_scheduler_panels_ManagedLayoutViewGroup_;
		static Delegate cb_getViewInfos;
		static Delegate cb_setViewInfos_Ljava_util_List_;
		static Delegate cb_getViewLoader;
		static Delegate cb_setViewLoader_Lcom_devexpress_scheduler_providers_ViewLoader_;
		static Delegate cb_bindView_Landroid_view_View_;
		static Delegate cb_createNewView_ILandroid_content_Context_;
		static Delegate cb_getStubColor_I;
		static Delegate cb_getViewInfo_I;
		static Delegate cb_recycleView_Landroid_view_View_;
		static Delegate cb_requestView_I;
		static Delegate cb_setViewProvider_Lcom_devexpress_scheduler_providers_NativeViewProvider_;
		/// <summary>
		/// The runtime finds this method by the name given in OwnerPanel's Register attribute.
		/// JNINativeWrapper.CreateDelegate wraps n_GetOwnerPanel for the JNI boundary. The
		/// _JniMarshal_PP_L cast matches its shape: two pointers (JNIEnv and this) and a reference
		/// result.
		/// </summary>
		static Delegate GetGetOwnerPanelHandler ()
		{
			if (cb_getOwnerPanel == null)
				cb_getOwnerPanel = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetOwnerPanel);
			return cb_getOwnerPanel;
		}

		/// <summary>
		/// Entered from Java. native__this is wrapped with DoNotTransfer because the reference
		/// belongs to the JNI call frame, not to the wrapper. Reading OwnerPanel goes through the
		/// virtual property, so a subclass override supplies the value.
		/// </summary>
		static IntPtr n_GetOwnerPanel (IntPtr jnienv, IntPtr native__this)
		{
			global::DevExpress.XamarinAndroid.Scheduler.NativeViewProviderContainer __this = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.NativeViewProviderContainer> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			// Java expects a reference it can use after this method returns, so the managed panel
			// is turned into a new local JNI handle.
			return global::Android.Runtime.JNIEnv.ToLocalJniHandle (__this.OwnerPanel);
		}

		/// <summary>
		/// _JniMarshal_PPL_V matches n_SetOwnerPanel_..., which takes JNIEnv, this and one
		/// reference, and returns void.
		/// </summary>
		static Delegate GetSetOwnerPanel_Lcom_devexpress_scheduler_panels_ManagedLayoutViewGroup_Handler ()
		{
			if (cb_setOwnerPanel_Lcom_devexpress_scheduler_panels_ManagedLayoutViewGroup_ == null)
				cb_setOwnerPanel_Lcom_devexpress_scheduler_panels_ManagedLayoutViewGroup_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetOwnerPanel_Lcom_devexpress_scheduler_panels_ManagedLayoutViewGroup_);
			return cb_setOwnerPanel_Lcom_devexpress_scheduler_panels_ManagedLayoutViewGroup_;
		}

		static void n_SetOwnerPanel_Lcom_devexpress_scheduler_panels_ManagedLayoutViewGroup_ (IntPtr jnienv, IntPtr native__this, IntPtr native_panel)
		{
			global::DevExpress.XamarinAndroid.Scheduler.NativeViewProviderContainer __this = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.NativeViewProviderContainer> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			// The incoming panel reference is wrapped without taking ownership. The JNI frame
			// still owns it.
			global::DevExpress.XamarinAndroid.Scheduler.Visual.ManagedLayoutViewGroup panel = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.ManagedLayoutViewGroup> (native_panel, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			// Assigning through the virtual setter lets a subclass override see the value Java
			// passed.
			__this.OwnerPanel = panel;
		}

		static Delegate GetGetViewInfosHandler ()
		{
			if (cb_getViewInfos == null)
				cb_getViewInfos = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetViewInfos);
			return cb_getViewInfos;
		}

		/// <summary>
		/// JavaList.ToLocalJniHandle turns the managed IList from ViewInfos into a java.util.List
		/// handle Java can read.
		/// </summary>
		static IntPtr n_GetViewInfos (IntPtr jnienv, IntPtr native__this)
		{
			global::DevExpress.XamarinAndroid.Scheduler.NativeViewProviderContainer __this = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.NativeViewProviderContainer> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			return global::Android.Runtime.JavaList.ToLocalJniHandle (__this.ViewInfos);
		}

		static Delegate GetSetViewInfos_Ljava_util_List_Handler ()
		{
			if (cb_setViewInfos_Ljava_util_List_ == null)
				cb_setViewInfos_Ljava_util_List_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetViewInfos_Ljava_util_List_);
			return cb_setViewInfos_Ljava_util_List_;
		}

		static void n_SetViewInfos_Ljava_util_List_ (IntPtr jnienv, IntPtr native__this, IntPtr native_viewInfos)
		{
			global::DevExpress.XamarinAndroid.Scheduler.NativeViewProviderContainer __this = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.NativeViewProviderContainer> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			// JavaList.FromJniHandle presents the Java list as a non-generic IList before it is
			// handed to the ViewInfos setter.
			global::System.Collections.IList viewInfos = global::Android.Runtime.JavaList.FromJniHandle (native_viewInfos, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.ViewInfos = viewInfos;
		}

		static Delegate GetGetViewLoaderHandler ()
		{
			if (cb_getViewLoader == null)
				cb_getViewLoader = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetViewLoader);
			return cb_getViewLoader;
		}

		static IntPtr n_GetViewLoader (IntPtr jnienv, IntPtr native__this)
		{
			global::DevExpress.XamarinAndroid.Scheduler.NativeViewProviderContainer __this = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.NativeViewProviderContainer> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			return global::Android.Runtime.JNIEnv.ToLocalJniHandle (__this.ViewLoader);
		}

		static Delegate GetSetViewLoader_Lcom_devexpress_scheduler_providers_ViewLoader_Handler ()
		{
			if (cb_setViewLoader_Lcom_devexpress_scheduler_providers_ViewLoader_ == null)
				cb_setViewLoader_Lcom_devexpress_scheduler_providers_ViewLoader_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetViewLoader_Lcom_devexpress_scheduler_providers_ViewLoader_);
			return cb_setViewLoader_Lcom_devexpress_scheduler_providers_ViewLoader_;
		}

		static void n_SetViewLoader_Lcom_devexpress_scheduler_providers_ViewLoader_ (IntPtr jnienv, IntPtr native__this, IntPtr native_loader)
		{
			global::DevExpress.XamarinAndroid.Scheduler.NativeViewProviderContainer __this = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.NativeViewProviderContainer> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			// The loader arrives typed as the Java interface, so it is wrapped as IViewLoader
			// rather than as a concrete class.
			IViewLoader loader = global::Java.Lang.Object.GetObject<IViewLoader> (native_loader, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.ViewLoader = loader;
		}

		static Delegate GetBindView_Landroid_view_View_Handler ()
		{
			if (cb_bindView_Landroid_view_View_ == null)
				cb_bindView_Landroid_view_View_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_BindView_Landroid_view_View_);
			return cb_bindView_Landroid_view_View_;
		}

		static void n_BindView_Landroid_view_View_ (IntPtr jnienv, IntPtr native__this, IntPtr native_view)
		{
			global::DevExpress.XamarinAndroid.Scheduler.NativeViewProviderContainer __this = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.NativeViewProviderContainer> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			global::Android.Views.View view = global::Java.Lang.Object.GetObject<global::Android.Views.View> (native_view, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.BindView (view);
		}

		/// <summary>
		/// _JniMarshal_PPIL_L matches n_CreateNewView_...: JNIEnv, this, an int index and a context
		/// reference, returning a reference.
		/// </summary>
		static Delegate GetCreateNewView_ILandroid_content_Context_Handler ()
		{
			if (cb_createNewView_ILandroid_content_Context_ == null)
				cb_createNewView_ILandroid_content_Context_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPIL_L) n_CreateNewView_ILandroid_content_Context_);
			return cb_createNewView_ILandroid_content_Context_;
		}

		/// <summary>
		/// logicalIndex is a primitive JNI int, so it passes through unchanged. Only the context
		/// handle needs wrapping.
		/// </summary>
		static IntPtr n_CreateNewView_ILandroid_content_Context_ (IntPtr jnienv, IntPtr native__this, int logicalIndex, IntPtr native_context)
		{
			global::DevExpress.XamarinAndroid.Scheduler.NativeViewProviderContainer __this = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.NativeViewProviderContainer> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			global::Android.Content.Context context = global::Java.Lang.Object.GetObject<global::Android.Content.Context> (native_context, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			// The view returned by CreateNewView, possibly overridden, becomes a fresh local
			// handle for Java.
			IntPtr __ret = global::Android.Runtime.JNIEnv.ToLocalJniHandle (__this.CreateNewView (logicalIndex, context));
			return __ret;
		}

		/// <summary>
		/// _JniMarshal_PPI_I marks an int argument and an int result, so n_GetStubColor_I needs no
		/// handle conversion in either direction.
		/// </summary>
		static Delegate GetGetStubColor_IHandler ()
		{
			if (cb_getStubColor_I == null)
				cb_getStubColor_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_I) n_GetStubColor_I);
			return cb_getStubColor_I;
		}

		static int n_GetStubColor_I (IntPtr jnienv, IntPtr native__this, int logicalIndex)
		{
			global::DevExpress.XamarinAndroid.Scheduler.NativeViewProviderContainer __this = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.NativeViewProviderContainer> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			return __this.GetStubColor (logicalIndex);
		}

		static Delegate GetGetViewInfo_IHandler ()
		{
			if (cb_getViewInfo_I == null)
				cb_getViewInfo_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_L) n_GetViewInfo_I);
			return cb_getViewInfo_I;
		}

		/// <summary>
		/// GetViewInfo is protected, but this static member of the same class may still call it,
		/// which lets Java reach a subclass override.
		/// </summary>
		static IntPtr n_GetViewInfo_I (IntPtr jnienv, IntPtr native__this, int logicalIndex)
		{
			global::DevExpress.XamarinAndroid.Scheduler.NativeViewProviderContainer __this = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.NativeViewProviderContainer> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			return global::Android.Runtime.JNIEnv.ToLocalJniHandle (__this.GetViewInfo (logicalIndex));
		}

		static Delegate GetRecycleView_Landroid_view_View_Handler ()
		{
			if (cb_recycleView_Landroid_view_View_ == null)
				cb_recycleView_Landroid_view_View_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_RecycleView_Landroid_view_View_);
			return cb_recycleView_Landroid_view_View_;
		}

		/// <summary>
		/// Mirrors n_BindView_...: the view is wrapped without ownership and passed to the virtual
		/// RecycleView.
		/// </summary>
		static void n_RecycleView_Landroid_view_View_ (IntPtr jnienv, IntPtr native__this, IntPtr native_view)
		{
			global::DevExpress.XamarinAndroid.Scheduler.NativeViewProviderContainer __this = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.NativeViewProviderContainer> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			global::Android.Views.View view = global::Java.Lang.Object.GetObject<global::Android.Views.View> (native_view, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.RecycleView (view);
		}

		static Delegate GetRequestView_IHandler ()
		{
			if (cb_requestView_I == null)
				cb_requestView_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_L) n_RequestView_I);
			return cb_requestView_I;
		}

		/// <summary>
		/// RequestView takes only the index. The resulting view is converted to a local handle on
		/// the way back to Java.
		/// </summary>
		static IntPtr n_RequestView_I (IntPtr jnienv, IntPtr native__this, int logicalIndex)
		{
			global::DevExpress.XamarinAndroid.Scheduler.NativeViewProviderContainer __this = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.NativeViewProviderContainer> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			return global::Android.Runtime.JNIEnv.ToLocalJniHandle (__this.RequestView (logicalIndex));
		}

		static Delegate GetSetViewProvider_Lcom_devexpress_scheduler_providers_NativeViewProvider_Handler ()
		{
			if (cb_setViewProvider_Lcom_devexpress_scheduler_providers_NativeViewProvider_ == null)
				cb_setViewProvider_Lcom_devexpress_scheduler_providers_NativeViewProvider_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetViewProvider_Lcom_devexpress_scheduler_providers_NativeViewProvider_);
			return cb_setViewProvider_Lcom_devexpress_scheduler_providers_NativeViewProvider_;
		}

		static void n_SetViewProvider_Lcom_devexpress_scheduler_providers_NativeViewProvider_ (IntPtr jnienv, IntPtr native__this, IntPtr native_viewProvider)
		{
			global::DevExpress.XamarinAndroid.Scheduler.NativeViewProviderContainer __this = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.NativeViewProviderContainer> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			// The provider is wrapped as the INativeViewProvider interface and then routed to the
			// virtual SetViewProvider.
			INativeViewProvider viewProvider = global::Java.Lang.Object.GetObject<INativeViewProvider> (native_viewProvider, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.SetViewProvider (viewProvider);
		}

		/// <summary>
		/// Holds the Java class name and the managed type. Every Invoke... call below resolves its
		/// method ID through this object from the __id string, in the form "name.(argument
		/// types)result type".
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/devexpress/scheduler/providers/NativeViewProviderContainer", typeof (NativeViewProviderContainer));

		/// <summary>
		/// Each accessor calls the matching Java getter or setter. Their Register attributes also
		/// let Java calls reach an override of this property.
		/// </summary>
		public virtual unsafe global::DevExpress.XamarinAndroid.Scheduler.Visual.ManagedLayoutViewGroup OwnerPanel {
			[Register ("getOwnerPanel", "()Lcom/devexpress/scheduler/panels/ManagedLayoutViewGroup;", "GetGetOwnerPanelHandler")]
			get {
				const string __id = "getOwnerPanel.()Lcom/devexpress/scheduler/panels/ManagedLayoutViewGroup;";
				// When this object is a managed subclass, the call targets this class's Java
				// implementation directly. That way an override calling base.OwnerPanel does not
				// loop back through n_GetOwnerPanel.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// TransferLocalRef hands the returned local reference to the wrapper, so it is
				// released by the wrapper rather than leaked.
				return global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.ManagedLayoutViewGroup> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
			[Register ("setOwnerPanel", "(Lcom/devexpress/scheduler/panels/ManagedLayoutViewGroup;)V", "GetSetOwnerPanel_Lcom_devexpress_scheduler_panels_ManagedLayoutViewGroup_Handler")]
			set {
				const string __id = "setOwnerPanel.(Lcom/devexpress/scheduler/panels/ManagedLayoutViewGroup;)V";
				try {
					global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
					// A null value is sent as IntPtr.Zero, which Java receives as null. Otherwise
					// the object's own JNI handle is passed.
					__args [0] = new global::Java.Interop.JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					// Keeps value reachable until the Java call has returned, so collection or
					// finalization cannot release its handle while Java is still using it.
					global::System.GC.KeepAlive (value);
				}
			}
		}

		public virtual unsafe global::System.Collections.IList ViewInfos {
			[Register ("getViewInfos", "()Ljava/util/List;", "GetGetViewInfosHandler")]
			get {
				const string __id = "getViewInfos.()Ljava/util/List;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// Wraps the Java list returned by getViewInfos as an IList, owning the local
				// reference it received.
				return global::Android.Runtime.JavaList.FromJniHandle (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
			[Register ("setViewInfos", "(Ljava/util/List;)V", "GetSetViewInfos_Ljava_util_List_Handler")]
			set {
				const string __id = "setViewInfos.(Ljava/util/List;)V";
				// Converts value to a local Java list reference before the call. That reference
				// belongs to this setter.
				IntPtr native_viewInfos = global::Android.Runtime.JavaList.ToLocalJniHandle (value);
				try {
					global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
					__args [0] = new global::Java.Interop.JniArgumentValue (native_viewInfos);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					// The local reference from ToLocalJniHandle is deleted in finally, even if the
					// Java call throws, so repeated assignments do not build up local references.
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_viewInfos);
					global::System.GC.KeepAlive (value);
				}
			}
		}

		public virtual unsafe IViewLoader ViewLoader {
			[Register ("getViewLoader", "()Lcom/devexpress/scheduler/providers/ViewLoader;", "GetGetViewLoaderHandler")]
			get {
				const string __id = "getViewLoader.()Lcom/devexpress/scheduler/providers/ViewLoader;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// The result is wrapped as IViewLoader because the Java method returns the
				// interface type.
				return global::Java.Lang.Object.GetObject<IViewLoader> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
			[Register ("setViewLoader", "(Lcom/devexpress/scheduler/providers/ViewLoader;)V", "GetSetViewLoader_Lcom_devexpress_scheduler_providers_ViewLoader_Handler")]
			set {
				const string __id = "setViewLoader.(Lcom/devexpress/scheduler/providers/ViewLoader;)V";
				try {
					global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
					// Same null rule as OwnerPanel: a null loader becomes IntPtr.Zero for Java.
					__args [0] = new global::Java.Interop.JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					global::System.GC.KeepAlive (value);
				}
			}
		}

		/// <summary>
		/// Passes the view to Java's bindView. Java overrides of bindView run there, and managed
		/// overrides are reached from Java through n_BindView_....
		/// </summary>
		[Register ("bindView", "(Landroid/view/View;)V", "GetBindView_Landroid_view_View_Handler")]
		public virtual unsafe void BindView (global::Android.Views.View view)
		{
			const string __id = "bindView.(Landroid/view/View;)V";
			try {
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				// A null view is passed to Java as a null reference. A non-null view is passed by
				// its existing handle, with no new reference created.
				__args [0] = new global::Java.Interop.JniArgumentValue ((view == null) ? IntPtr.Zero : ((global::Java.Lang.Object) view).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				global::System.GC.KeepAlive (view);
			}
		}

		/// <summary>
		/// Creates a view for logicalIndex within context by calling Java's createNewView, and
		/// wraps the returned Java view.
		/// </summary>
		[Register ("createNewView", "(ILandroid/content/Context;)Landroid/view/View;", "GetCreateNewView_ILandroid_content_Context_Handler")]
		public virtual unsafe global::Android.Views.View CreateNewView (int logicalIndex, global::Android.Content.Context context)
		{
			const string __id = "createNewView.(ILandroid/content/Context;)Landroid/view/View;";
			try {
				// Two argument slots are needed. Slot 0 holds the int index by value and slot 1
				// holds the context handle, in the order of the JNI signature.
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [2];
				__args [0] = new global::Java.Interop.JniArgumentValue (logicalIndex);
				__args [1] = new global::Java.Interop.JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Android.Views.View> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			} finally {
				// Only context is kept alive, because logicalIndex is a plain value and has no
				// handle to protect.
				global::System.GC.KeepAlive (context);
			}
		}

		/// <summary>
		/// Returns the int from Java's getStubColor for the given index. There is no try/finally
		/// because the only argument is an int, with nothing to keep alive.
		/// </summary>
		[Register ("getStubColor", "(I)I", "GetGetStubColor_IHandler")]
		public virtual unsafe int GetStubColor (int logicalIndex)
		{
			const string __id = "getStubColor.(I)I";
			global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
			__args [0] = new global::Java.Interop.JniArgumentValue (logicalIndex);
			var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
			return __rm;
		}

		/// <summary>
		/// Protected, so it is reached from outside only through Java or through a subclass. The
		/// result is wrapped as an ItemViewInfo that owns the returned local reference.
		/// </summary>
		[Register ("getViewInfo", "(I)Lcom/devexpress/scheduler/viewInfos/ItemViewInfo;", "GetGetViewInfo_IHandler")]
		protected virtual unsafe global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.ItemViewInfo GetViewInfo (int logicalIndex)
		{
			const string __id = "getViewInfo.(I)Lcom/devexpress/scheduler/viewInfos/ItemViewInfo;";
			global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
			__args [0] = new global::Java.Interop.JniArgumentValue (logicalIndex);
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
			return global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.ItemViewInfo> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Hands a view to Java's recycleView. It keeps the view alive during the call exactly as
		/// BindView does.
		/// </summary>
		[Register ("recycleView", "(Landroid/view/View;)V", "GetRecycleView_Landroid_view_View_Handler")]
		public virtual unsafe void RecycleView (global::Android.Views.View view)
		{
			const string __id = "recycleView.(Landroid/view/View;)V";
			try {
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				__args [0] = new global::Java.Interop.JniArgumentValue ((view == null) ? IntPtr.Zero : ((global::Java.Lang.Object) view).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				global::System.GC.KeepAlive (view);
			}
		}

		/// <summary>
		/// Asks Java for the view at logicalIndex and wraps the returned reference, taking
		/// ownership of it.
		/// </summary>
		[Register ("requestView", "(I)Landroid/view/View;", "GetRequestView_IHandler")]
		public virtual unsafe global::Android.Views.View RequestView (int logicalIndex)
		{
			const string __id = "requestView.(I)Landroid/view/View;";
			global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
			__args [0] = new global::Java.Interop.JniArgumentValue (logicalIndex);
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
			return global::Java.Lang.Object.GetObject<global::Android.Views.View> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Passes the provider to Java's setViewProvider. A null provider is sent as a null
		/// reference, and the provider is kept alive until the call returns.
		/// </summary>
		[Register ("setViewProvider", "(Lcom/devexpress/scheduler/providers/NativeViewProvider;)V", "GetSetViewProvider_Lcom_devexpress_scheduler_providers_NativeViewProvider_Handler")]
		public virtual unsafe void SetViewProvider (INativeViewProvider viewProvider)
		{
			const string __id = "setViewProvider.(Lcom/devexpress/scheduler/providers/NativeViewProvider;)V";
			try {
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				__args [0] = new global::Java.Interop.JniArgumentValue ((viewProvider == null) ? IntPtr.Zero : ((global::Java.Lang.Object) viewProvider).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				global::System.GC.KeepAlive (viewProvider);
			}
		}

	}
}
