/*
 * Wraps a Java appointment view-info object so managed code can read and write its image flags,
 * colors, status width and text element info. Each property getter and setter forwards to the
 * matching Java method through the shared static _members table. Each accessor also has a static
 * n_ callback and a cached delegate, so that Java calls on a managed subclass land in that
 * subclass's overrides. An instance either wraps an existing Java object through the protected
 * handle constructor or asks Java to build a new one through the public constructor.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace DevExpress.XamarinAndroid.Scheduler.Visual.Data {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.devexpress.scheduler.viewInfos.appointments']/class[@name='AppointmentViewInfo']"
	[global::Android.Runtime.Register ("com/devexpress/scheduler/viewInfos/appointments/AppointmentViewInfo", DoNotGenerateAcw=true)]
	public class AppointmentViewInfo : global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.ItemViewInfo {

		/// <summary>
		/// Hides the parent's class_ref with this class's own JNI class handle, read from _members,
		/// so callers asking for the Java class of this exact type do not get the parent's.
		/// </summary>
		internal static new IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Hands the inherited Java.Lang.Object machinery this class's member table, so inherited
		/// calls resolve against this Java class rather than the parent's.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType describe the Java class and managed type this wrapper
		/// was registered for; the runtime compares them with the instance's real type to tell a
		/// plain wrapper from a managed subclass.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Returns typeof(AppointmentViewInfo) as registered in _members, not GetType(), so an
		/// instance of a managed subclass still compares as different from it.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used by the runtime to wrap a Java object that already exists; transfer decides whether
		/// this wrapper takes over the given JNI reference or leaves it with the caller.
		/// </summary>
		protected AppointmentViewInfo (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Creates a new Java instance through the Java no-argument constructor and binds it to
		/// this wrapper; the base gets a zero handle so that no Java object exists until the steps
		/// below run.
		/// </summary>
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe AppointmentViewInfo ()
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle is already present when Java created the object first and is now activating
			// its managed peer; going on would build a second Java object for the same wrapper.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// Keyed on GetType() rather than this class, so a managed subclass gets an
				// instance of its own Java class; StartCreateInstance, SetHandle and
				// FinishCreateInstance must run in this order with the same "()V" signature.
				var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
				// TransferLocalRef lets the wrapper take the local reference from
				// StartCreateInstance and keep its own long-lived reference in its place; this
				// must happen before FinishCreateInstance so the object already has its handle.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for the Java-to-managed getImagesTintColor callback; it stays null until
		/// the handler below is first asked for it.
		/// </summary>
		static Delegate cb_getImagesTintColor;
#pragma warning disable 0169
		/// <summary>
		/// Named in the Register attribute on the ImagesTintColor getter; the runtime calls it when
		/// it binds native methods for a managed subclass, so Java calls to getImagesTintColor
		/// reach that subclass's override.
		/// </summary>
		static Delegate GetGetImagesTintColorHandler ()
		{
			if (cb_getImagesTintColor == null)
				cb_getImagesTintColor = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetImagesTintColor);
			return cb_getImagesTintColor;
		}

		/// <summary>
		/// Entry point from Java: native__this is borrowed from the JNI call, so DoNotTransfer
		/// leaves it with the caller, and reading the virtual property dispatches to any override.
		/// </summary>
		static int n_GetImagesTintColor (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.AppointmentViewInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.ImagesTintColor;
		}
#pragma warning restore 0169

		/// <summary>
		/// Same lazy caching as cb_getImagesTintColor, for the setter callback with one int
		/// argument.
		/// </summary>
		static Delegate cb_setImagesTintColor_I;
#pragma warning disable 0169
		static Delegate GetSetImagesTintColor_IHandler ()
		{
			if (cb_setImagesTintColor_I == null)
				cb_setImagesTintColor_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetImagesTintColor_I);
			return cb_setImagesTintColor_I;
		}

		/// <summary>
		/// Java passes tintColor as a plain JNI int, so a value such as 255 arrives as 255 and goes
		/// straight into the virtual setter.
		/// </summary>
		static void n_SetImagesTintColor_I (IntPtr jnienv, IntPtr native__this, int tintColor)
		{
			var __this = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.AppointmentViewInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.ImagesTintColor = tintColor;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.scheduler.viewInfos.appointments']/class[@name='AppointmentViewInfo']/method[@name='getImagesTintColor' and count(parameter)=0]"
		public virtual unsafe int ImagesTintColor {
			// Each read makes a JNI call to getImagesTintColor; nothing is cached on the managed
			// side, so this getter reflects the Java object's current value.
			[Register ("getImagesTintColor", "()I", "GetGetImagesTintColorHandler")]
			get {
				const string __id = "getImagesTintColor.()I";
				try {
					// Calls virtually when this object is exactly AppointmentViewInfo, and
					// non-virtually on this Java class for a managed subclass, so an override that
					// calls base does not loop back through Java into itself.
					int __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
					return __rm;
				} finally {
				}
			}
			// Sends the new value to Java setImagesTintColor; no range check is made here, so any
			// int is passed through.
			[Register ("setImagesTintColor", "(I)V", "GetSetImagesTintColor_IHandler")]
			set {
				const string __id = "setImagesTintColor.(I)V";
				try {
					// One argument slot, matching the single int in the (I)V signature; stack
					// memory is enough because the Java call finishes before this method returns.
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (value);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached callback for getShowChangedRecurrenceImage, built on first request by the handler
		/// below and reused afterwards.
		/// </summary>
		static Delegate cb_getShowChangedRecurrenceImage;
#pragma warning disable 0169
		static Delegate GetGetShowChangedRecurrenceImageHandler ()
		{
			if (cb_getShowChangedRecurrenceImage == null)
				cb_getShowChangedRecurrenceImage = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_GetShowChangedRecurrenceImage);
			return cb_getShowChangedRecurrenceImage;
		}

		/// <summary>
		/// Returns the bool from the virtual property, which Java receives as a JNI boolean result.
		/// </summary>
		static bool n_GetShowChangedRecurrenceImage (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.AppointmentViewInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.ShowChangedRecurrenceImage;
		}
#pragma warning restore 0169

		static Delegate cb_setShowChangedRecurrenceImage_Z;
#pragma warning disable 0169
		static Delegate GetSetShowChangedRecurrenceImage_ZHandler ()
		{
			if (cb_setShowChangedRecurrenceImage_Z == null)
				cb_setShowChangedRecurrenceImage_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_SetShowChangedRecurrenceImage_Z);
			return cb_setShowChangedRecurrenceImage_Z;
		}

		/// <summary>
		/// Wraps the borrowed Java reference and applies the incoming flag through the virtual
		/// setter, so a subclass override sees values set from Java.
		/// </summary>
		static void n_SetShowChangedRecurrenceImage_Z (IntPtr jnienv, IntPtr native__this, bool showChangedRecurrenceImage)
		{
			var __this = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.AppointmentViewInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.ShowChangedRecurrenceImage = showChangedRecurrenceImage;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.scheduler.viewInfos.appointments']/class[@name='AppointmentViewInfo']/method[@name='getShowChangedRecurrenceImage' and count(parameter)=0]"
		public virtual unsafe bool ShowChangedRecurrenceImage {
			// Each read is a JNI round trip that turns the Java boolean result into a C# bool.
			[Register ("getShowChangedRecurrenceImage", "()Z", "GetGetShowChangedRecurrenceImageHandler")]
			get {
				const string __id = "getShowChangedRecurrenceImage.()Z";
				try {
					bool __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
					return __rm;
				} finally {
				}
			}
			[Register ("setShowChangedRecurrenceImage", "(Z)V", "GetSetShowChangedRecurrenceImage_ZHandler")]
			set {
				const string __id = "setShowChangedRecurrenceImage.(Z)V";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// JniArgumentValue stores true as JNI 1 and false as 0, matching the Z in the
					// (Z)V signature.
					__args [0] = new JniArgumentValue (value);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
				}
			}
		}

		static Delegate cb_getShowRecurrenceImage;
#pragma warning disable 0169
		/// <summary>
		/// Referenced by name from the ShowRecurrenceImage getter's Register attribute; that string
		/// must match this method's name, or the callback cannot be bound for subclasses.
		/// </summary>
		static Delegate GetGetShowRecurrenceImageHandler ()
		{
			if (cb_getShowRecurrenceImage == null)
				cb_getShowRecurrenceImage = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_GetShowRecurrenceImage);
			return cb_getShowRecurrenceImage;
		}

		static bool n_GetShowRecurrenceImage (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.AppointmentViewInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.ShowRecurrenceImage;
		}
#pragma warning restore 0169

		static Delegate cb_setShowRecurrenceImage_Z;
#pragma warning disable 0169
		static Delegate GetSetShowRecurrenceImage_ZHandler ()
		{
			if (cb_setShowRecurrenceImage_Z == null)
				cb_setShowRecurrenceImage_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_SetShowRecurrenceImage_Z);
			return cb_setShowRecurrenceImage_Z;
		}

		/// <summary>
		/// The Java-side setShowRecurrenceImage call on a managed subclass comes through here and
		/// is routed to the managed setter.
		/// </summary>
		static void n_SetShowRecurrenceImage_Z (IntPtr jnienv, IntPtr native__this, bool showRecurrenceImage)
		{
			var __this = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.AppointmentViewInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.ShowRecurrenceImage = showRecurrenceImage;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.scheduler.viewInfos.appointments']/class[@name='AppointmentViewInfo']/method[@name='getShowRecurrenceImage' and count(parameter)=0]"
		public virtual unsafe bool ShowRecurrenceImage {
			[Register ("getShowRecurrenceImage", "()Z", "GetGetShowRecurrenceImageHandler")]
			get {
				const string __id = "getShowRecurrenceImage.()Z";
				try {
					// Uses the same virtual or non-virtual choice as the other getters, keyed on
					// whether this instance is a managed subclass.
					bool __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
					return __rm;
				} finally {
				}
			}
			[Register ("setShowRecurrenceImage", "(Z)V", "GetSetShowRecurrenceImage_ZHandler")]
			set {
				const string __id = "setShowRecurrenceImage.(Z)V";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (value);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached getShowReminderImage callback, shared by every instance because the field is
		/// static.
		/// </summary>
		static Delegate cb_getShowReminderImage;
#pragma warning disable 0169
		static Delegate GetGetShowReminderImageHandler ()
		{
			if (cb_getShowReminderImage == null)
				cb_getShowReminderImage = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_GetShowReminderImage);
			return cb_getShowReminderImage;
		}

		static bool n_GetShowReminderImage (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.AppointmentViewInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.ShowReminderImage;
		}
#pragma warning restore 0169

		static Delegate cb_setShowReminderImage_Z;
#pragma warning disable 0169
		static Delegate GetSetShowReminderImage_ZHandler ()
		{
			if (cb_setShowReminderImage_Z == null)
				cb_setShowReminderImage_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_SetShowReminderImage_Z);
			return cb_setShowReminderImage_Z;
		}

		/// <summary>
		/// Turns a Java setShowReminderImage call into an assignment of the managed property, so
		/// overrides run even when Java is the caller.
		/// </summary>
		static void n_SetShowReminderImage_Z (IntPtr jnienv, IntPtr native__this, bool showReminderImage)
		{
			var __this = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.AppointmentViewInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.ShowReminderImage = showReminderImage;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.scheduler.viewInfos.appointments']/class[@name='AppointmentViewInfo']/method[@name='getShowReminderImage' and count(parameter)=0]"
		public virtual unsafe bool ShowReminderImage {
			[Register ("getShowReminderImage", "()Z", "GetGetShowReminderImageHandler")]
			get {
				// The id string combines the Java method name and JNI signature; _members uses it
				// to look up and reuse the Java method ID.
				const string __id = "getShowReminderImage.()Z";
				try {
					bool __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
					return __rm;
				} finally {
				}
			}
			[Register ("setShowReminderImage", "(Z)V", "GetSetShowReminderImage_ZHandler")]
			set {
				const string __id = "setShowReminderImage.(Z)V";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (value);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached getStatusColor callback; it is created once for the class, not per instance.
		/// </summary>
		static Delegate cb_getStatusColor;
#pragma warning disable 0169
		static Delegate GetGetStatusColorHandler ()
		{
			if (cb_getStatusColor == null)
				cb_getStatusColor = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetStatusColor);
			return cb_getStatusColor;
		}

		static int n_GetStatusColor (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.AppointmentViewInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.StatusColor;
		}
#pragma warning restore 0169

		static Delegate cb_setStatusColor_I;
#pragma warning disable 0169
		static Delegate GetSetStatusColor_IHandler ()
		{
			if (cb_setStatusColor_I == null)
				cb_setStatusColor_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetStatusColor_I);
			return cb_setStatusColor_I;
		}

		/// <summary>
		/// The int from Java is assigned unchanged, for example -1 arrives as -1, since no
		/// conversion or check is done.
		/// </summary>
		static void n_SetStatusColor_I (IntPtr jnienv, IntPtr native__this, int statusColor)
		{
			var __this = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.AppointmentViewInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.StatusColor = statusColor;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.scheduler.viewInfos.appointments']/class[@name='AppointmentViewInfo']/method[@name='getStatusColor' and count(parameter)=0]"
		public virtual unsafe int StatusColor {
			[Register ("getStatusColor", "()I", "GetGetStatusColorHandler")]
			get {
				const string __id = "getStatusColor.()I";
				try {
					// Reads the Java value on each call; the int is returned as is.
					int __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
					return __rm;
				} finally {
				}
			}
			[Register ("setStatusColor", "(I)V", "GetSetStatusColor_IHandler")]
			set {
				const string __id = "setStatusColor.(I)V";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (value);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached getStatusWidth callback, filled on first request by the handler below.
		/// </summary>
		static Delegate cb_getStatusWidth;
#pragma warning disable 0169
		static Delegate GetGetStatusWidthHandler ()
		{
			if (cb_getStatusWidth == null)
				cb_getStatusWidth = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetStatusWidth);
			return cb_getStatusWidth;
		}

		static int n_GetStatusWidth (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.AppointmentViewInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.StatusWidth;
		}
#pragma warning restore 0169

		static Delegate cb_setStatusWidth_I;
#pragma warning disable 0169
		static Delegate GetSetStatusWidth_IHandler ()
		{
			if (cb_setStatusWidth_I == null)
				cb_setStatusWidth_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetStatusWidth_I);
			return cb_setStatusWidth_I;
		}

		/// <summary>
		/// Passes the Java int through to the virtual setter unchanged; zero or negative widths are
		/// not filtered here.
		/// </summary>
		static void n_SetStatusWidth_I (IntPtr jnienv, IntPtr native__this, int statusWidth)
		{
			var __this = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.AppointmentViewInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.StatusWidth = statusWidth;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.scheduler.viewInfos.appointments']/class[@name='AppointmentViewInfo']/method[@name='getStatusWidth' and count(parameter)=0]"
		public virtual unsafe int StatusWidth {
			[Register ("getStatusWidth", "()I", "GetGetStatusWidthHandler")]
			get {
				const string __id = "getStatusWidth.()I";
				try {
					int __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
					return __rm;
				} finally {
				}
			}
			[Register ("setStatusWidth", "(I)V", "GetSetStatusWidth_IHandler")]
			set {
				const string __id = "setStatusWidth.(I)V";
				try {
					// A value such as 4 is placed as the single int argument and handed to Java
					// setStatusWidth unchanged.
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (value);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached getTextElementInfo callback, which, unlike the others, returns an object
		/// reference rather than a primitive.
		/// </summary>
		static Delegate cb_getTextElementInfo;
#pragma warning disable 0169
		static Delegate GetGetTextElementInfoHandler ()
		{
			if (cb_getTextElementInfo == null)
				cb_getTextElementInfo = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetTextElementInfo);
			return cb_getTextElementInfo;
		}

		static IntPtr n_GetTextElementInfo (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.AppointmentViewInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// ToLocalJniHandle gives Java a fresh local reference to the returned object, or a
			// zero handle when the property is null, which the Java caller receives as null.
			return JNIEnv.ToLocalJniHandle (__this.TextElementInfo);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached delegate for the setTextElementInfo callback, whose one argument is a Java object
		/// reference.
		/// </summary>
		static Delegate cb_setTextElementInfo_Lcom_devexpress_scheduler_viewInfos_TextElementViewInfo_;
#pragma warning disable 0169
		static Delegate GetSetTextElementInfo_Lcom_devexpress_scheduler_viewInfos_TextElementViewInfo_Handler ()
		{
			if (cb_setTextElementInfo_Lcom_devexpress_scheduler_viewInfos_TextElementViewInfo_ == null)
				cb_setTextElementInfo_Lcom_devexpress_scheduler_viewInfos_TextElementViewInfo_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetTextElementInfo_Lcom_devexpress_scheduler_viewInfos_TextElementViewInfo_);
			return cb_setTextElementInfo_Lcom_devexpress_scheduler_viewInfos_TextElementViewInfo_;
		}

		static void n_SetTextElementInfo_Lcom_devexpress_scheduler_viewInfos_TextElementViewInfo_ (IntPtr jnienv, IntPtr native__this, IntPtr native_textElementInfo)
		{
			var __this = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.AppointmentViewInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Both handles are borrowed from the JNI call, so each GetObject uses DoNotTransfer; a
			// zero handle from Java becomes null and is passed on as null.
			var textElementInfo = global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.TextElementViewInfo> (native_textElementInfo, JniHandleOwnership.DoNotTransfer)!;
			__this.TextElementInfo = textElementInfo;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.scheduler.viewInfos.appointments']/class[@name='AppointmentViewInfo']/method[@name='getTextElementInfo' and count(parameter)=0]"
		public virtual unsafe global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.TextElementViewInfo TextElementInfo {
			[Register ("getTextElementInfo", "()Lcom/devexpress/scheduler/viewInfos/TextElementViewInfo;", "GetGetTextElementInfoHandler")]
			get {
				const string __id = "getTextElementInfo.()Lcom/devexpress/scheduler/viewInfos/TextElementViewInfo;";
				try {
					// InvokeVirtualObjectMethod returns a local reference, which must be released
					// once it is wrapped.
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					// TransferLocalRef lets GetObject take over and release that local reference;
					// GetObject reuses the wrapper already registered for that Java object or
					// creates a new one, and a null Java result comes back as null.
					return global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.TextElementViewInfo> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
				} finally {
				}
			}
			[Register ("setTextElementInfo", "(Lcom/devexpress/scheduler/viewInfos/TextElementViewInfo;)V", "GetSetTextElementInfo_Lcom_devexpress_scheduler_viewInfos_TextElementViewInfo_Handler")]
			set {
				const string __id = "setTextElementInfo.(Lcom/devexpress/scheduler/viewInfos/TextElementViewInfo;)V";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// A null value is sent to Java as a zero handle, which Java sees as null; any
					// other value sends its Java handle.
					__args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					// Keeps the managed wrapper from being collected while Java still uses its
					// handle, since after the Handle read nothing else refers to value.
					global::System.GC.KeepAlive (value);
				}
			}
		}

		/// <summary>
		/// Ties this class to its Java class name and managed type; every accessor and constructor
		/// above looks up its Java method IDs through this table.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/devexpress/scheduler/viewInfos/appointments/AppointmentViewInfo", typeof (AppointmentViewInfo));
	}
}
