/*
 * Lets .NET code use a Java day-number cell view-info class, exposing its alternate background
 * color and day-number text element as properties. Each property reads or writes by calling the
 * matching Java getter or setter through JNI. The static n_ callbacks work the other way: Java
 * calls them, they find the managed peer and read or assign that same virtual property, so a
 * managed override can answer Java. The Get…Handler methods named in the Register attributes build
 * those callback delegates on first request.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace DevExpress.XamarinAndroid.Scheduler.Visual.Data;

[Register ("com/devexpress/scheduler/viewInfos/cells/DayNumberCellViewInfo", DoNotGenerateAcw=true)]
public class DayNumberCellViewInfo : CellViewInfo
{
	/// <summary>
	/// Declared new so this class's handle hides the CellViewInfo one and names this Java class.
	/// </summary>
	internal new static IntPtr class_ref {
		get {
			return _members.JniPeerType.PeerReference.Handle;
		}
	}

	[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
	[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
	public override unsafe JniPeerMembers JniPeerMembers {
		get {
			return _members;
		}
	}

	[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
	[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
	protected override IntPtr ThresholdClass {
		// Reports this class's own Java class and managed type instead of the inherited ones.
		get { return _members.JniPeerType.PeerReference.Handle; }
	}

	[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
	[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
	protected override global::System.Type ThresholdType {
		get { return _members.ManagedPeerType; }
	}

	/// <summary>
	/// Wraps an existing Java object; transfer decides whether this wrapper takes over the
	/// reference.
	/// </summary>
	protected DayNumberCellViewInfo (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

	[global::Android.Runtime.RegisterAttribute (".ctor", "()V", "")]
	public unsafe DayNumberCellViewInfo ()
		: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
	{
		// A nonzero Handle means a Java object is already bound to this peer, and creating another
		// would orphan it.
		if (Handle != IntPtr.Zero)
			return;
		// Passing the runtime type lets a managed subclass allocate its own Java wrapper class
		// instead of the base class.
		JniObjectReference reference = _members.InstanceMethods.StartCreateInstance ("()V", ((object) this).GetType (), null);
		// TransferLocalRef makes the wrapper adopt the local reference returned by the allocation.
		SetHandle (reference.Handle, JniHandleOwnership.TransferLocalRef);
		// Runs the Java no-argument constructor "()V" on the object allocated above.
		_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
	}

	private static Delegate cb_getAlternateBackgroundColor;

	private static Delegate GetGetAlternateBackgroundColorHandler ()
	{
		// Built once and cached in the static field, so later registrations reuse the same
		// delegate.
		if (cb_getAlternateBackgroundColor == null) {
			cb_getAlternateBackgroundColor = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, int>) n_GetAlternateBackgroundColor);
		}
		return cb_getAlternateBackgroundColor;
	}
	private static int n_GetAlternateBackgroundColor (IntPtr jnienv, IntPtr native__this)
	{
		// DoNotTransfer because the reference belongs to the incoming JNI call, not to the
		// wrapper.
		DayNumberCellViewInfo __this = global::Java.Lang.Object.GetObject<DayNumberCellViewInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		// Reading through the virtual property lets a managed override supply the value Java sees.
		return __this.AlternateBackgroundColor;
	}

	private static Delegate cb_setAlternateBackgroundColor_I;

	private static Delegate GetSetAlternateBackgroundColor_IHandler ()
	{
		if (cb_setAlternateBackgroundColor_I == null) {
			cb_setAlternateBackgroundColor_I = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, int>) n_SetAlternateBackgroundColor_I);
		}
		return cb_setAlternateBackgroundColor_I;
	}

	private static void n_SetAlternateBackgroundColor_I (IntPtr jnienv, IntPtr native__this, int color)
	{
		DayNumberCellViewInfo __this = global::Java.Lang.Object.GetObject<DayNumberCellViewInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		__this.AlternateBackgroundColor = color;
	}

	public virtual unsafe int AlternateBackgroundColor {
		[Register("getAlternateBackgroundColor", "()I", "GetGetAlternateBackgroundColorHandler")]
		get {
			const string __id = "getAlternateBackgroundColor.()I";
			// The id pairs the Java method name with its JNI signature; "()I" means no arguments
			// and an int result.
			int __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
			return __rm;
		}

		[Register("setAlternateBackgroundColor", "(I)V", "GetSetAlternateBackgroundColor_IHandler")]
		set {
			const string __id = "setAlternateBackgroundColor.(I)V";
			// A single argument slot on the stack avoids a heap allocation and lives only for this
			// call.
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (value);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}
	}

	private static Delegate cb_getDayNumberTextElement;

	private static Delegate GetGetDayNumberTextElementHandler ()
	{
		if (cb_getDayNumberTextElement == null) {
			cb_getDayNumberTextElement = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr>) n_GetDayNumberTextElement);
		}
		return cb_getDayNumberTextElement;
	}

	private static IntPtr n_GetDayNumberTextElement (IntPtr jnienv, IntPtr native__this)
	{
		DayNumberCellViewInfo __this = global::Java.Lang.Object.GetObject<DayNumberCellViewInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		// Java receives a local reference it can use for the rest of the callback.
		return JNIEnv.ToLocalJniHandle (__this.DayNumberTextElement);
	}

	private static Delegate cb_setDayNumberTextElement_Lcom_devexpress_scheduler_viewInfos_TextElementViewInfo_;

	private static Delegate GetSetDayNumberTextElement_Lcom_devexpress_scheduler_viewInfos_TextElementViewInfo_Handler ()
	{
		if (cb_setDayNumberTextElement_Lcom_devexpress_scheduler_viewInfos_TextElementViewInfo_ == null) {
			cb_setDayNumberTextElement_Lcom_devexpress_scheduler_viewInfos_TextElementViewInfo_ = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, IntPtr>) n_SetDayNumberTextElement_Lcom_devexpress_scheduler_viewInfos_TextElementViewInfo_);
		}
		return cb_setDayNumberTextElement_Lcom_devexpress_scheduler_viewInfos_TextElementViewInfo_;
	}

	private static void n_SetDayNumberTextElement_Lcom_devexpress_scheduler_viewInfos_TextElementViewInfo_ (IntPtr jnienv, IntPtr native__this, IntPtr native_textElement)
	{
		DayNumberCellViewInfo __this = global::Java.Lang.Object.GetObject<DayNumberCellViewInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		// The native reference is wrapped without taking ownership, so Java keeps control of the
		// object.
		TextElementViewInfo? textElement = global::Java.Lang.Object.GetObject<TextElementViewInfo> (native_textElement, JniHandleOwnership.DoNotTransfer);
		__this.DayNumberTextElement = textElement;
	}

	public virtual unsafe TextElementViewInfo? DayNumberTextElement {
		[Register("getDayNumberTextElement", "()Lcom/devexpress/scheduler/viewInfos/TextElementViewInfo;", "GetGetDayNumberTextElementHandler")]
		get {
			const string __id = "getDayNumberTextElement.()Lcom/devexpress/scheduler/viewInfos/TextElementViewInfo;";
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
			// TransferLocalRef lets the returned wrapper own the local reference from the call, so
			// it isn't leaked.
			return global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.TextElementViewInfo> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		[Register("setDayNumberTextElement", "(Lcom/devexpress/scheduler/viewInfos/TextElementViewInfo;)V", "GetSetDayNumberTextElement_Lcom_devexpress_scheduler_viewInfos_TextElementViewInfo_Handler")]
		set {
			const string __id = "setDayNumberTextElement.(Lcom/devexpress/scheduler/viewInfos/TextElementViewInfo;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null value is sent as IntPtr.Zero, which Java receives as null.
				__args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Keeps value reachable until the Java call returns, since only its raw handle was
				// passed and collecting it earlier could release that handle.
				global::System.GC.KeepAlive (value);
			}
		}
	}

	/// <summary>
	/// Ties the JNI class name to this managed type; every property call above looks up its Java
	/// method through this table.
	/// </summary>
	static readonly JniPeerMembers _members = new XAPeerMembers ("com/devexpress/scheduler/viewInfos/cells/DayNumberCellViewInfo", typeof (DayNumberCellViewInfo));
}
