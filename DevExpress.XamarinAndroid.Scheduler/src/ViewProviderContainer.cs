/*
 * Lets managed code use a Java object that implements the scheduler's ViewProviderContainer
 * interface through the C# IViewProviderContainer interface, and lets Java call back into a
 * managed implementation. Calls from C# go out through the public members, which look up a JNI
 * method ID on the object's runtime class, pack the arguments into a JValue array and invoke the
 * Java method. Calls from Java come in through the static n_ methods, which each Get…Handler
 * method wraps in a delegate once. The constructor validates the handle and takes a global
 * reference to the class, and Dispose releases it, so every outgoing call must happen between the
 * two.
 */
#pragma warning disable 1591

using System;
using Android.Runtime;

namespace DevExpress.XamarinAndroid.Scheduler {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.devexpress.scheduler.providers']/interface[@name='ViewProviderContainer']"
	[global::Android.Runtime.Register ("com/devexpress/scheduler/providers/ViewProviderContainer", DoNotGenerateAcw=true)]
	internal class IViewProviderContainerInvoker : global::Java.Lang.Object, global::DevExpress.XamarinAndroid.Scheduler.IViewProviderContainer {
		/// <summary>
		/// Global reference to the Java object's concrete runtime class, not the interface class;
		/// every method ID below is looked up against it, and it is zero after Dispose.
		/// </summary>
		IntPtr class_ref;
		/// <summary>
		/// Callback delegates for the incoming direction, each created on first request by its
		/// Get…Handler method and then shared by all instances.
		/// </summary>
		static Delegate cb_getOwnerPanel;
		static Delegate cb_setOwnerPanel_Lcom_devexpress_scheduler_panels_ManagedLayoutViewGroup_;
		static Delegate cb_getViewInfos;
		static Delegate cb_getViewLoader;
		static Delegate cb_bindView_Landroid_view_View_;
		static Delegate cb_createNewView_ILandroid_content_Context_;
		static Delegate cb_getStubColor_I;
		static Delegate cb_recycle;
		static Delegate cb_recycleView_Landroid_view_View_;
		static Delegate cb_requestView_I;
		/// <summary>
		/// The interface class held by _members, used only by Validate for the instance check; it
		/// can differ from class_ref, which names the implementing class.
		/// </summary>
		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}
		
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			// Every instance returns the same static _members, which ties this wrapper to the
			// interface's JNI type name.
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			// Returns the implementing class taken in the constructor rather than the interface
			// class from _members.
			get { return class_ref; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}
		
		/// <summary>
		/// Returns the managed IViewProviderContainer for a Java handle; transfer states whether
		/// the caller gives up its reference to that handle.
		/// </summary>
		public static new global::DevExpress.XamarinAndroid.Scheduler.IViewProviderContainer? GetObject (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.IViewProviderContainer> (handle, transfer);
		}

		/// <summary>
		/// Runs inside the base-constructor call, so a handle whose Java object does not implement
		/// the interface throws InvalidCastException before any wrapper state exists. The message
		/// names the object's actual Java class.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.devexpress.scheduler.providers.ViewProviderContainer"));
			return handle;
		}
		
		/// <summary>
		/// Releases the class reference before the base disposal. Zeroing it means a second Dispose
		/// skips the delete instead of freeing the same global reference twice.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		/// <summary>
		/// Validate(handle) is evaluated before base runs, so the handle is checked before the
		/// wrapper takes it over under the given ownership.
		/// </summary>
		public IViewProviderContainerInvoker (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass yields a local reference that is only valid in the current JNI frame.
			// It is promoted to a global one so later calls can still use it, and the local one is
			// deleted at once so it does not sit in the local reference table.
			IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		/// <summary>
		/// Creates the delegate once with JNINativeWrapper and returns the cached one after that;
		/// the cast picks the marshalling shape, here two pointers in and an object handle out.
		/// </summary>
		static Delegate GetGetOwnerPanelHandler ()
		{
			if (cb_getOwnerPanel == null)
				cb_getOwnerPanel = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetOwnerPanel);
			return cb_getOwnerPanel;
		}

		/// <summary>
		/// Resolves the managed object behind the Java this with DoNotTransfer because the Java
		/// caller keeps its reference. The result goes back as a new local reference, which Java
		/// then owns.
		/// </summary>
		static IntPtr n_GetOwnerPanel (IntPtr jnienv, IntPtr native__this)
		{
			global::DevExpress.XamarinAndroid.Scheduler.IViewProviderContainer __this = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.IViewProviderContainer> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.OwnerPanel);
		}

		static Delegate GetSetOwnerPanel_Lcom_devexpress_scheduler_panels_ManagedLayoutViewGroup_Handler ()
		{
			if (cb_setOwnerPanel_Lcom_devexpress_scheduler_panels_ManagedLayoutViewGroup_ == null)
				cb_setOwnerPanel_Lcom_devexpress_scheduler_panels_ManagedLayoutViewGroup_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetOwnerPanel_Lcom_devexpress_scheduler_panels_ManagedLayoutViewGroup_);
			return cb_setOwnerPanel_Lcom_devexpress_scheduler_panels_ManagedLayoutViewGroup_;
		}

		/// <summary>
		/// Both handles are borrowed (DoNotTransfer). p0 may be null, as its nullable type allows,
		/// and is assigned to OwnerPanel unchanged.
		/// </summary>
		static void n_SetOwnerPanel_Lcom_devexpress_scheduler_panels_ManagedLayoutViewGroup_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::DevExpress.XamarinAndroid.Scheduler.IViewProviderContainer __this = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.IViewProviderContainer> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			global::DevExpress.XamarinAndroid.Scheduler.Visual.ManagedLayoutViewGroup? p0 = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.ManagedLayoutViewGroup> (native_p0, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.OwnerPanel = p0;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.scheduler.providers']/interface[@name='ViewProviderContainer']/method[@name='getOwnerPanel' and count(parameter)=0]"
		
		public unsafe global::DevExpress.XamarinAndroid.Scheduler.Visual.ManagedLayoutViewGroup? OwnerPanel {
			get {
				// Looked up lazily and cached per instance. The name and JNI signature must match
				// the Java declaration exactly, including the return class path.
				if (id_getOwnerPanel == IntPtr.Zero)
					id_getOwnerPanel = JNIEnv.GetMethodID (class_ref, "getOwnerPanel", "()Lcom/devexpress/scheduler/panels/ManagedLayoutViewGroup;");
				// TransferLocalRef hands the local reference returned by CallObjectMethod to the
				// wrapper, so it is not left in the local reference table.
				return global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.ManagedLayoutViewGroup> (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_getOwnerPanel), JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (id_setOwnerPanel_Lcom_devexpress_scheduler_panels_ManagedLayoutViewGroup_ == IntPtr.Zero)
					id_setOwnerPanel_Lcom_devexpress_scheduler_panels_ManagedLayoutViewGroup_ = JNIEnv.GetMethodID (class_ref, "setOwnerPanel", "(Lcom/devexpress/scheduler/panels/ManagedLayoutViewGroup;)V");
				// A one-element argument array on the stack that lives only for this call. The
				// JValue built from value carries the panel's handle to Java.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (value);
				JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_setOwnerPanel_Lcom_devexpress_scheduler_panels_ManagedLayoutViewGroup_, __args);
			}
		}

		static Delegate GetGetViewInfosHandler ()
		{
			if (cb_getViewInfos == null)
				cb_getViewInfos = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetViewInfos);
			return cb_getViewInfos;
		}

		static IntPtr n_GetViewInfos (IntPtr jnienv, IntPtr native__this)
		{
			global::DevExpress.XamarinAndroid.Scheduler.IViewProviderContainer __this = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.IViewProviderContainer> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			// The managed list is converted into a Java list handle with
			// JavaList.ToLocalJniHandle, because Java expects java.util.List here.
			return global::Android.Runtime.JavaList.ToLocalJniHandle (__this.ViewInfos);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.scheduler.providers']/interface[@name='ViewProviderContainer']/method[@name='getViewInfos' and count(parameter)=0]"
		
		public unsafe global::System.Collections.IList? ViewInfos {
			get {
				if (id_getViewInfos == IntPtr.Zero)
					id_getViewInfos = JNIEnv.GetMethodID (class_ref, "getViewInfos", "()Ljava/util/List;");
				// The Java list comes back wrapped as a non-generic IList, so callers see untyped
				// elements. Ownership of the returned local reference passes to the wrapper.
				return global::Android.Runtime.JavaList.FromJniHandle (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_getViewInfos), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate GetGetViewLoaderHandler ()
		{
			if (cb_getViewLoader == null)
				cb_getViewLoader = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetViewLoader);
			return cb_getViewLoader;
		}

		static IntPtr n_GetViewLoader (IntPtr jnienv, IntPtr native__this)
		{
			global::DevExpress.XamarinAndroid.Scheduler.IViewProviderContainer __this = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.IViewProviderContainer> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			// The managed view loader is returned to Java as a new local reference.
			return JNIEnv.ToLocalJniHandle (__this.ViewLoader);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.scheduler.providers']/interface[@name='ViewProviderContainer']/method[@name='getViewLoader' and count(parameter)=0]"
		
		public unsafe global::DevExpress.XamarinAndroid.Scheduler.IViewLoader? ViewLoader {
			get {
				if (id_getViewLoader == IntPtr.Zero)
					id_getViewLoader = JNIEnv.GetMethodID (class_ref, "getViewLoader", "()Lcom/devexpress/scheduler/providers/ViewLoader;");
				// The signature's return type is the ViewLoader interface, so the result is
				// wrapped as IViewLoader rather than as a concrete class.
				return global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.IViewLoader> (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_getViewLoader), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate GetBindView_Landroid_view_View_Handler ()
		{
			if (cb_bindView_Landroid_view_View_ == null)
				cb_bindView_Landroid_view_View_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_BindView_Landroid_view_View_);
			return cb_bindView_Landroid_view_View_;
		}

		/// <summary>
		/// Incoming bindView: the Java view is unwrapped without taking ownership and handed to the
		/// managed BindView.
		/// </summary>
		static void n_BindView_Landroid_view_View_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::DevExpress.XamarinAndroid.Scheduler.IViewProviderContainer __this = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.IViewProviderContainer> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			global::Android.Views.View? p0 = global::Java.Lang.Object.GetObject<global::Android.Views.View> (native_p0, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.BindView (p0);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.scheduler.providers']/interface[@name='ViewProviderContainer']/method[@name='bindView' and count(parameter)=1 and parameter[1][@type='android.view.View']]"
		public unsafe void BindView (global::Android.Views.View? p0)
		{
			if (id_bindView_Landroid_view_View_ == IntPtr.Zero)
				id_bindView_Landroid_view_View_ = JNIEnv.GetMethodID (class_ref, "bindView", "(Landroid/view/View;)V");
			// One argument holding the view's handle, matching the "(Landroid/view/View;)V"
			// signature.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_bindView_Landroid_view_View_, __args);
		}

		static Delegate GetCreateNewView_ILandroid_content_Context_Handler ()
		{
			if (cb_createNewView_ILandroid_content_Context_ == null)
				cb_createNewView_ILandroid_content_Context_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPIL_L) n_CreateNewView_ILandroid_content_Context_);
			return cb_createNewView_ILandroid_content_Context_;
		}

		/// <summary>
		/// The int argument arrives as a plain value and needs no conversion; only the Context
		/// handle is unwrapped. The view that is created goes back to Java as a local reference.
		/// </summary>
		static IntPtr n_CreateNewView_ILandroid_content_Context_ (IntPtr jnienv, IntPtr native__this, int p0, IntPtr native_p1)
		{
			global::DevExpress.XamarinAndroid.Scheduler.IViewProviderContainer __this = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.IViewProviderContainer> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			global::Android.Content.Context? p1 = global::Java.Lang.Object.GetObject<global::Android.Content.Context> (native_p1, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.CreateNewView (p0, p1));
			return __ret;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.scheduler.providers']/interface[@name='ViewProviderContainer']/method[@name='createNewView' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='android.content.Context']]"
		public unsafe global::Android.Views.View? CreateNewView (int p0, global::Android.Content.Context? p1)
		{
			if (id_createNewView_ILandroid_content_Context_ == IntPtr.Zero)
				id_createNewView_ILandroid_content_Context_ = JNIEnv.GetMethodID (class_ref, "createNewView", "(ILandroid/content/Context;)Landroid/view/View;");
			// Arguments are packed in signature order, int first and Context second. Swapping them
			// would not match "(ILandroid/content/Context;)".
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			global::Android.Views.View __ret = global::Java.Lang.Object.GetObject<global::Android.Views.View> (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_createNewView_ILandroid_content_Context_, __args), JniHandleOwnership.TransferLocalRef);
			return __ret;
		}

		/// <summary>
		/// Delegate shape _JniMarshal_PPI_I: two pointers and an int in, int out.
		/// </summary>
		static Delegate GetGetStubColor_IHandler ()
		{
			if (cb_getStubColor_I == null)
				cb_getStubColor_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_I) n_GetStubColor_I);
			return cb_getStubColor_I;
		}

		/// <summary>
		/// No object conversion happens. For example, a Java call with 3 reaches GetStubColor(3)
		/// unchanged, and the managed int is returned as is.
		/// </summary>
		static int n_GetStubColor_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::DevExpress.XamarinAndroid.Scheduler.IViewProviderContainer __this = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.IViewProviderContainer> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return __this.GetStubColor (p0);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.scheduler.providers']/interface[@name='ViewProviderContainer']/method[@name='getStubColor' and count(parameter)=1 and parameter[1][@type='int']]"
		public unsafe int GetStubColor (int p0)
		{
			if (id_getStubColor_I == IntPtr.Zero)
				id_getStubColor_I = JNIEnv.GetMethodID (class_ref, "getStubColor", "(I)I");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			// CallIntMethod returns the Java int directly, so unlike the object-returning members
			// there is no reference to take over.
			return JNIEnv.CallIntMethod (((global::Java.Lang.Object) this).Handle, id_getStubColor_I, __args);
		}

		static Delegate GetRecycleHandler ()
		{
			if (cb_recycle == null)
				cb_recycle = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_Recycle);
			return cb_recycle;
		}

		/// <summary>
		/// Incoming recycle with no arguments; it only resolves the managed target and forwards the
		/// call.
		/// </summary>
		static void n_Recycle (IntPtr jnienv, IntPtr native__this)
		{
			global::DevExpress.XamarinAndroid.Scheduler.IViewProviderContainer __this = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.IViewProviderContainer> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			__this.Recycle ();
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.scheduler.providers']/interface[@name='ViewProviderContainer']/method[@name='recycle' and count(parameter)=0]"
		public unsafe void Recycle ()
		{
			if (id_recycle == IntPtr.Zero)
				id_recycle = JNIEnv.GetMethodID (class_ref, "recycle", "()V");
			// Has no arguments, so no JValue array is built; the call uses the overload without
			// arguments.
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_recycle);
		}

		static Delegate GetRecycleView_Landroid_view_View_Handler ()
		{
			if (cb_recycleView_Landroid_view_View_ == null)
				cb_recycleView_Landroid_view_View_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_RecycleView_Landroid_view_View_);
			return cb_recycleView_Landroid_view_View_;
		}

		/// <summary>
		/// Incoming recycleView: the view handle is borrowed and may resolve to null.
		/// </summary>
		static void n_RecycleView_Landroid_view_View_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::DevExpress.XamarinAndroid.Scheduler.IViewProviderContainer __this = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.IViewProviderContainer> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			global::Android.Views.View? p0 = global::Java.Lang.Object.GetObject<global::Android.Views.View> (native_p0, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.RecycleView (p0);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.scheduler.providers']/interface[@name='ViewProviderContainer']/method[@name='recycleView' and count(parameter)=1 and parameter[1][@type='android.view.View']]"
		public unsafe void RecycleView (global::Android.Views.View? p0)
		{
			if (id_recycleView_Landroid_view_View_ == IntPtr.Zero)
				id_recycleView_Landroid_view_View_ = JNIEnv.GetMethodID (class_ref, "recycleView", "(Landroid/view/View;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			// Passes the view's handle as the only argument to Java's recycleView.
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_recycleView_Landroid_view_View_, __args);
		}

		static Delegate GetRequestView_IHandler ()
		{
			if (cb_requestView_I == null)
				cb_requestView_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_L) n_RequestView_I);
			return cb_requestView_I;
		}

		/// <summary>
		/// The int is forwarded as is, and the returned view goes back to Java as a new local
		/// reference.
		/// </summary>
		static IntPtr n_RequestView_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::DevExpress.XamarinAndroid.Scheduler.IViewProviderContainer __this = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.IViewProviderContainer> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.RequestView (p0));
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.scheduler.providers']/interface[@name='ViewProviderContainer']/method[@name='requestView' and count(parameter)=1 and parameter[1][@type='int']]"
		public unsafe global::Android.Views.View? RequestView (int p0)
		{
			if (id_requestView_I == IntPtr.Zero)
				id_requestView_I = JNIEnv.GetMethodID (class_ref, "requestView", "(I)Landroid/view/View;");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			// The local reference returned by Java is taken over by the wrapper.
			global::Android.Views.View __ret = global::Java.Lang.Object.GetObject<global::Android.Views.View> (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_requestView_I, __args), JniHandleOwnership.TransferLocalRef);
			return __ret;
		}

		/// <summary>
		/// Per-instance method ID caches; zero means not yet looked up. They are filled on first
		/// use against class_ref.
		/// </summary>
		IntPtr id_getOwnerPanel;
		IntPtr id_setOwnerPanel_Lcom_devexpress_scheduler_panels_ManagedLayoutViewGroup_;
		IntPtr id_getViewInfos;
		IntPtr id_getViewLoader;
		IntPtr id_bindView_Landroid_view_View_;
		IntPtr id_createNewView_ILandroid_content_Context_;
		IntPtr id_getStubColor_I;
		IntPtr id_recycle;
		IntPtr id_recycleView_Landroid_view_View_;
		IntPtr id_requestView_I;
		/// <summary>
		/// Shared peer metadata: the interface's JNI type name paired with this wrapper type. It
		/// supplies java_class_ref, JniPeerMembers and ThresholdType.
		/// </summary>
		private static readonly global::Java.Interop.JniPeerMembers _members =
			new global::Android.Runtime.XAPeerMembers ("com/devexpress/scheduler/providers/ViewProviderContainer", typeof (IViewProviderContainerInvoker));
	}
}
