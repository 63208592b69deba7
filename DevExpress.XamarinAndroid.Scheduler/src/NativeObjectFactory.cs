/*
 * Exposes a Java class's static factories for the scheduler's view-info objects, its recycle
 * methods and a static map field to managed code. Each wrapper converts its arguments to JNI
 * values. It then invokes the Java static method found by name and signature through the shared
 * peer-members object, and wraps the returned local reference as a managed peer. Some results are
 * arguments to other factories: text elements go into cells and headers, cell and appointment
 * containers into day or week containers, and those into the day or month view, so callers build
 * inner objects first. Temporary Java arrays, strings and lists are released in finally blocks.
 */
using System;
using Java.Interop;

namespace DevExpress.XamarinAndroid.Scheduler {

	/// <summary>
	/// Binds this type to the Java class with the given JNI name. DoNotGenerateAcw tells the
	/// Android build not to emit a Java callable wrapper for it, because the Java class already
	/// exists in the bound library. All factory members are static, so callers never need an
	/// instance to use them.
	/// </summary>
	[global::Android.Runtime.Register ("com/devexpress/scheduler/NativeObjectFactory", DoNotGenerateAcw=true)]
	public sealed class NativeObjectFactory : global::Java.Lang.Object {

		/// <summary>
		/// Shared by every member below: it records the Java class name and the managed type, and
		/// it looks up static field and method IDs from the name-plus-signature strings passed to
		/// it. Renaming or moving the Java class means changing this string and the Register
		/// attribute together.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/devexpress/scheduler/NativeObjectFactory", typeof (NativeObjectFactory));

		/// <summary>
		/// Reads the Java class's static ViewInfosCache field on every get and wraps it as a
		/// non-generic IDictionary, so keys and values come back as objects the caller must cast.
		/// There is no setter, so managed code cannot reassign the field itself.
		/// </summary>
		[global::Android.Runtime.Register ("ViewInfosCache")]
		public static global::System.Collections.IDictionary ViewInfosCache {
			get {
				// The key is the field name, a dot, then its JNI type descriptor; here the
				// descriptor names java.util.HashMap, so the Java field must be declared with
				// exactly that type for the lookup to succeed. TransferLocalRef hands the local
				// reference from GetObjectValue to the dictionary wrapper, which then owns it.
				return global::Android.Runtime.JavaDictionary.FromJniHandle (_members.StaticFields.GetObjectValue ("ViewInfosCache.Ljava/util/HashMap;").Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Raw jclass handle of the bound Java class, the same value ThresholdClass returns. The
		/// new modifier hides the base member of the same name, so code in this assembly gets this
		/// class's handle rather than the base one.
		/// </summary>
		internal static new global::System.IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Returns the shared peer-members object so that instance operations inherited from
		/// Java.Lang.Object resolve against this Java class rather than java.lang.Object. The two
		/// attributes only hide the member from debugger displays and editor completion lists.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType together tell the base class which Java class and
		/// managed type this binding stands for. The runtime compares them with an instance's
		/// actual type when choosing between virtual and non-virtual Java calls.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Reports the managed type recorded in _members, which is NativeObjectFactory itself
		/// because that typeof was passed when _members was built.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java reference. It is internal and the only constructor, so no public
		/// path creates a new Java instance of this class. transfer says whether the wrapper takes
		/// over a local or global reference from the caller or leaves it untouched.
		/// </summary>
		internal NativeObjectFactory (global::System.IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Builds a month-view cell from border widths, four colors, a day-header height and a text
		/// element. As with CreateMonthViewInfo, the Java method name starts with an upper-case
		/// letter, so the name part of the id must keep that spelling. A null textElement reaches
		/// Java as null, and a null borderThickness skips the copy-back in the finally block.
		/// </summary>
		[global::Android.Runtime.Register ("CreateMonthCellViewInfo", "([IIIIIILcom/devexpress/scheduler/viewInfos/TextElementViewInfo;)Lcom/devexpress/scheduler/viewInfos/cells/MonthCellViewInfo;", "")]
		public static unsafe global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.MonthCellViewInfo CreateMonthCellViewInfo (int[] borderThickness, int backColor, int alternateBackColor, int leftBorderColor, int bottomBorderColor, int dayHeaderHeight, global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.TextElementViewInfo textElement)
		{
			const string __id = "CreateMonthCellViewInfo.([IIIIIILcom/devexpress/scheduler/viewInfos/TextElementViewInfo;)Lcom/devexpress/scheduler/viewInfos/cells/MonthCellViewInfo;";
			// A new Java int[] is filled from the managed array before the try block. This lets
			// the finally block copy it back and delete its local reference whatever the call
			// does.
			IntPtr native_borderThickness = global::Android.Runtime.JNIEnv.NewArray (borderThickness);
			try {
				// Arguments live in a stack buffer whose slots must follow the signature order
				// exactly: seven here, for the array, five ints and the text element. JNI does not
				// check slot types, so putting an int where the signature expects an object, or
				// reordering slots, can crash the process instead of raising a managed exception.
				JniArgumentValue* __args = stackalloc JniArgumentValue [7];
				__args [0] = new JniArgumentValue (native_borderThickness);
				__args [1] = new JniArgumentValue (backColor);
				__args [2] = new JniArgumentValue (alternateBackColor);
				__args [3] = new JniArgumentValue (leftBorderColor);
				__args [4] = new JniArgumentValue (bottomBorderColor);
				__args [5] = new JniArgumentValue (dayHeaderHeight);
				// A null managed reference becomes IntPtr.Zero, which Java receives as null;
				// otherwise the peer's current JNI handle is passed. The cast to Java.Lang.Object
				// is what exposes Handle.
				__args [6] = new JniArgumentValue (textElement == null ? IntPtr.Zero : ((global::Java.Lang.Object) textElement).Handle);
				// Calls the static Java method through the resolved ID and yields a local
				// reference to the result. That reference is valid only until it is wrapped or
				// deleted.
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				// GetObject wraps the local reference in a MonthCellViewInfo peer. Because of
				// TransferLocalRef it takes ownership of that reference, so no DeleteLocalRef is
				// needed for the result.
				return global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.MonthCellViewInfo> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			} finally {
				// The Java side may have written into the array, so its contents are copied back
				// into borderThickness before the local reference is deleted. For example, a
				// caller passing {1, 1, 0, 1} sees any element Java changed once the call returns.
				// When the caller passed null there is nothing to copy into, and the check skips
				// both steps.
				if (borderThickness != null) {
					global::Android.Runtime.JNIEnv.CopyArray (native_borderThickness, borderThickness);
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_borderThickness);
				}
				// GC.KeepAlive holds these managed objects reachable up to this point. Without it,
				// the collector could finalize a peer and release its Java reference while its
				// handle is still in the argument buffer Java is using.
				GC.KeepAlive (borderThickness);
				GC.KeepAlive (textElement);
			}
		}

		/// <summary>
		/// Assembles the month view from a list of week containers, a day-header provider container
		/// and three ints: week count, appointment height and cell-header height. The list elements
		/// are of the type CreateWeekContainerViewInfo returns.
		/// </summary>
		[global::Android.Runtime.Register ("CreateMonthViewInfo", "(Ljava/util/ArrayList;Lcom/devexpress/scheduler/providers/ViewProviderContainer;III)Lcom/devexpress/scheduler/viewInfos/views/MonthViewInfo;", "")]
		public static unsafe global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.MonthViewInfo CreateMonthViewInfo (global::System.Collections.Generic.IList<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.WeekContainerViewInfo> weekContainers, global::DevExpress.XamarinAndroid.Scheduler.IViewProviderContainer dayHeaderViewProviderContainer, int weekCount, int appointmentHeight, int cellHeaderHeight)
		{
			const string __id = "CreateMonthViewInfo.(Ljava/util/ArrayList;Lcom/devexpress/scheduler/providers/ViewProviderContainer;III)Lcom/devexpress/scheduler/viewInfos/views/MonthViewInfo;";
			// The managed list becomes a local reference to a java.util.ArrayList, matching the
			// Ljava/util/ArrayList; slot in the signature. weekCount is passed separately, and
			// nothing here checks it against the list's size.
			IntPtr native_weekContainers = global::Android.Runtime.JavaList<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.WeekContainerViewInfo>.ToLocalJniHandle (weekContainers);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [5];
				__args [0] = new JniArgumentValue (native_weekContainers);
				// The explicit cast from the interface requires the IViewProviderContainer
				// implementation to derive from Java.Lang.Object. A purely managed implementation
				// throws InvalidCastException here, before any Java call is made.
				__args [1] = new JniArgumentValue (dayHeaderViewProviderContainer == null ? IntPtr.Zero : ((global::Java.Lang.Object) dayHeaderViewProviderContainer).Handle);
				__args [2] = new JniArgumentValue (weekCount);
				__args [3] = new JniArgumentValue (appointmentHeight);
				__args [4] = new JniArgumentValue (cellHeaderHeight);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				return global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.MonthViewInfo> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			} finally {
				// Unlike the int arrays, the list is not copied back; only its local reference is
				// released, with no null check around the release.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_weekContainers);
				GC.KeepAlive (weekContainers);
				GC.KeepAlive (dayHeaderViewProviderContainer);
			}
		}

		/// <summary>
		/// Builds the provider container for all-day appointments from a list of item view infos
		/// and a view loader. Nine factories in this class share this exact parameter list and
		/// body, differing only in the Java method they name. A change to this marshaling pattern
		/// therefore applies to each of them.
		/// </summary>
		[global::Android.Runtime.Register ("createAllDayAppointmentViewProviderContainer", "(Ljava/util/ArrayList;Lcom/devexpress/scheduler/providers/ViewLoader;)Lcom/devexpress/scheduler/providers/NativeViewProviderContainer;", "")]
		public static unsafe global::DevExpress.XamarinAndroid.Scheduler.NativeViewProviderContainer CreateAllDayAppointmentViewProviderContainer (global::System.Collections.Generic.IList<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.ItemViewInfo> viewInfos, global::DevExpress.XamarinAndroid.Scheduler.IViewLoader viewLoader)
		{
			const string __id = "createAllDayAppointmentViewProviderContainer.(Ljava/util/ArrayList;Lcom/devexpress/scheduler/providers/ViewLoader;)Lcom/devexpress/scheduler/providers/NativeViewProviderContainer;";
			// viewInfos becomes a java.util.ArrayList local reference, matching the first slot of
			// the signature. The other provider factories convert their lists the same way.
			IntPtr native_viewInfos = global::Android.Runtime.JavaList<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.ItemViewInfo>.ToLocalJniHandle (viewInfos);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_viewInfos);
				// viewLoader must be an IViewLoader that derives from Java.Lang.Object, or the
				// cast throws. Null is allowed and reaches Java as null.
				__args [1] = new JniArgumentValue (viewLoader == null ? IntPtr.Zero : ((global::Java.Lang.Object) viewLoader).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				return global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.NativeViewProviderContainer> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_viewInfos);
				GC.KeepAlive (viewInfos);
				GC.KeepAlive (viewLoader);
			}
		}

		/// <summary>
		/// Builds the all-day cell container from a cell count and a provider container; unlike
		/// CreateCellContainerViewInfo, it also passes the count. No temporary Java objects are
		/// created, so the finally block only keeps the provider container alive.
		/// </summary>
		[global::Android.Runtime.Register ("createAllDayCellContainerViewInfo", "(ILcom/devexpress/scheduler/providers/ViewProviderContainer;)Lcom/devexpress/scheduler/viewInfos/containers/CellContainerViewInfo;", "")]
		public static unsafe global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.CellContainerViewInfo CreateAllDayCellContainerViewInfo (int cellCount, global::DevExpress.XamarinAndroid.Scheduler.IViewProviderContainer viewProviderContainer)
		{
			const string __id = "createAllDayCellContainerViewInfo.(ILcom/devexpress/scheduler/providers/ViewProviderContainer;)Lcom/devexpress/scheduler/viewInfos/containers/CellContainerViewInfo;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (cellCount);
				__args [1] = new JniArgumentValue (viewProviderContainer == null ? IntPtr.Zero : ((global::Java.Lang.Object) viewProviderContainer).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				return global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.CellContainerViewInfo> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			} finally {
				GC.KeepAlive (viewProviderContainer);
			}
		}

		/// <summary>
		/// Builds an all-day cell. The signature ([IIIII) means an int array followed by four ints:
		/// back color, left and bottom border colors, and left border height. It returns the same
		/// CellViewInfo type as CreateDayCellViewInfo, which differs only by lacking the last int.
		/// </summary>
		[global::Android.Runtime.Register ("createAllDayCellViewInfo", "([IIIII)Lcom/devexpress/scheduler/viewInfos/cells/CellViewInfo;", "")]
		public static unsafe global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.CellViewInfo CreateAllDayCellViewInfo (int[] borderThickness, int backColor, int leftBorderColor, int bottomBorderColor, int leftBorderHeight)
		{
			const string __id = "createAllDayCellViewInfo.([IIIII)Lcom/devexpress/scheduler/viewInfos/cells/CellViewInfo;";
			IntPtr native_borderThickness = global::Android.Runtime.JNIEnv.NewArray (borderThickness);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [5];
				__args [0] = new JniArgumentValue (native_borderThickness);
				__args [1] = new JniArgumentValue (backColor);
				__args [2] = new JniArgumentValue (leftBorderColor);
				__args [3] = new JniArgumentValue (bottomBorderColor);
				__args [4] = new JniArgumentValue (leftBorderHeight);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				return global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.CellViewInfo> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			} finally {
				// CopyArray has to run before DeleteLocalRef, because the native array handle can
				// no longer be used once its local reference is deleted.
				if (borderThickness != null) {
					global::Android.Runtime.JNIEnv.CopyArray (native_borderThickness, borderThickness);
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_borderThickness);
				}
				GC.KeepAlive (borderThickness);
			}
		}

		/// <summary>
		/// Builds the provider container for all-day cells, with the same marshaling as the all-day
		/// appointment version; only the Java method differs.
		/// </summary>
		[global::Android.Runtime.Register ("createAllDayCellViewProviderContainer", "(Ljava/util/ArrayList;Lcom/devexpress/scheduler/providers/ViewLoader;)Lcom/devexpress/scheduler/providers/NativeViewProviderContainer;", "")]
		public static unsafe global::DevExpress.XamarinAndroid.Scheduler.NativeViewProviderContainer CreateAllDayCellViewProviderContainer (global::System.Collections.Generic.IList<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.ItemViewInfo> viewInfos, global::DevExpress.XamarinAndroid.Scheduler.IViewLoader viewLoader)
		{
			const string __id = "createAllDayCellViewProviderContainer.(Ljava/util/ArrayList;Lcom/devexpress/scheduler/providers/ViewLoader;)Lcom/devexpress/scheduler/providers/NativeViewProviderContainer;";
			IntPtr native_viewInfos = global::Android.Runtime.JavaList<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.ItemViewInfo>.ToLocalJniHandle (viewInfos);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_viewInfos);
				__args [1] = new JniArgumentValue (viewLoader == null ? IntPtr.Zero : ((global::Java.Lang.Object) viewLoader).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				return global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.NativeViewProviderContainer> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_viewInfos);
				GC.KeepAlive (viewInfos);
				GC.KeepAlive (viewLoader);
			}
		}

		/// <summary>
		/// Builds an appointment container from a cell count, a list of appointment positions and a
		/// provider container. The positions are of the type CreateAppointmentPositionViewInfo
		/// returns. The signature puts the int first, then the ArrayList, then the provider
		/// container, and the slots below follow that order.
		/// </summary>
		[global::Android.Runtime.Register ("createAppointmentContainerViewInfo", "(ILjava/util/ArrayList;Lcom/devexpress/scheduler/providers/ViewProviderContainer;)Lcom/devexpress/scheduler/viewInfos/containers/AppointmentContainerViewInfo;", "")]
		public static unsafe global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.AppointmentContainerViewInfo CreateAppointmentContainerViewInfo (int cellsCount, global::System.Collections.Generic.IList<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.AppointmentPositionViewInfo> appointmentPositions, global::DevExpress.XamarinAndroid.Scheduler.IViewProviderContainer viewProviderContainer)
		{
			const string __id = "createAppointmentContainerViewInfo.(ILjava/util/ArrayList;Lcom/devexpress/scheduler/providers/ViewProviderContainer;)Lcom/devexpress/scheduler/viewInfos/containers/AppointmentContainerViewInfo;";
			IntPtr native_appointmentPositions = global::Android.Runtime.JavaList<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.AppointmentPositionViewInfo>.ToLocalJniHandle (appointmentPositions);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (cellsCount);
				__args [1] = new JniArgumentValue (native_appointmentPositions);
				__args [2] = new JniArgumentValue (viewProviderContainer == null ? IntPtr.Zero : ((global::Java.Lang.Object) viewProviderContainer).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				return global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.AppointmentContainerViewInfo> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			} finally {
				// Only the list's local reference needs releasing. cellsCount is a plain int, and
				// the provider container belongs to its managed peer, so it is kept alive rather
				// than deleted.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_appointmentPositions);
				GC.KeepAlive (appointmentPositions);
				GC.KeepAlive (viewProviderContainer);
			}
		}

		/// <summary>
		/// Creates one appointment's position from an id and fractional grid coordinates. The
		/// signature (JDDDDI) is a long, four doubles and an int, so row 1.5 with rowSpan 2.0
		/// reaches Java unchanged, with no rounding. Every argument is a primitive, so there is
		/// nothing to convert, release or keep alive, and the method needs no try/finally.
		/// </summary>
		[global::Android.Runtime.Register ("createAppointmentPositionViewInfo", "(JDDDDI)Lcom/devexpress/scheduler/viewInfos/appointments/AppointmentPositionViewInfo;", "")]
		public static unsafe global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.AppointmentPositionViewInfo CreateAppointmentPositionViewInfo (long id, double row, double column, double rowSpan, double columnSpan, int columnsCount)
		{
			const string __id = "createAppointmentPositionViewInfo.(JDDDDI)Lcom/devexpress/scheduler/viewInfos/appointments/AppointmentPositionViewInfo;";
			// Six slots for six primitives. The JniArgumentValue overload picks the JNI type from
			// the C# type, so id must stay long and the coordinates double for the slots to match
			// J and D in the signature.
			JniArgumentValue* __args = stackalloc JniArgumentValue [6];
			__args [0] = new JniArgumentValue (id);
			__args [1] = new JniArgumentValue (row);
			__args [2] = new JniArgumentValue (column);
			__args [3] = new JniArgumentValue (rowSpan);
			__args [4] = new JniArgumentValue (columnSpan);
			__args [5] = new JniArgumentValue (columnsCount);
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
			return global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.AppointmentPositionViewInfo> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Builds an appointment's visual description from eleven arguments: three colors, border
		/// thickness and content padding arrays, a status strip width and color, three image flags
		/// and a text element. The signature (III[I[IIIZZZL...;) puts the two arrays in slots 3 and
		/// 4 and the booleans, written Z, in slots 7 to 9.
		/// </summary>
		[global::Android.Runtime.Register ("createAppointmentViewInfo", "(III[I[IIIZZZLcom/devexpress/scheduler/viewInfos/TextElementViewInfo;)Lcom/devexpress/scheduler/viewInfos/appointments/AppointmentViewInfo;", "")]
		public static unsafe global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.AppointmentViewInfo CreateAppointmentViewInfo (int backColor, int borderColor, int tintColor, int[] borderThickness, int[] contentPadding, int statusWidth, int statusColor, bool showRecurrenceImage, bool showChangedRecurrenceImage, bool showReminderImage, global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.TextElementViewInfo textElementInfo)
		{
			const string __id = "createAppointmentViewInfo.(III[I[IIIZZZLcom/devexpress/scheduler/viewInfos/TextElementViewInfo;)Lcom/devexpress/scheduler/viewInfos/appointments/AppointmentViewInfo;";
			// Both Java arrays are created before the try, and each is later copied back and
			// released on its own.
			IntPtr native_borderThickness = global::Android.Runtime.JNIEnv.NewArray (borderThickness);
			IntPtr native_contentPadding = global::Android.Runtime.JNIEnv.NewArray (contentPadding);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [11];
				__args [0] = new JniArgumentValue (backColor);
				__args [1] = new JniArgumentValue (borderColor);
				__args [2] = new JniArgumentValue (tintColor);
				__args [3] = new JniArgumentValue (native_borderThickness);
				__args [4] = new JniArgumentValue (native_contentPadding);
				__args [5] = new JniArgumentValue (statusWidth);
				__args [6] = new JniArgumentValue (statusColor);
				__args [7] = new JniArgumentValue (showRecurrenceImage);
				__args [8] = new JniArgumentValue (showChangedRecurrenceImage);
				__args [9] = new JniArgumentValue (showReminderImage);
				__args [10] = new JniArgumentValue (textElementInfo == null ? IntPtr.Zero : ((global::Java.Lang.Object) textElementInfo).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				return global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.AppointmentViewInfo> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			} finally {
				// Each array has its own null check, so a null borderThickness does not stop
				// contentPadding from being copied back and released, and the reverse holds too.
				if (borderThickness != null) {
					global::Android.Runtime.JNIEnv.CopyArray (native_borderThickness, borderThickness);
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_borderThickness);
				}
				if (contentPadding != null) {
					global::Android.Runtime.JNIEnv.CopyArray (native_contentPadding, contentPadding);
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_contentPadding);
				}
				GC.KeepAlive (borderThickness);
				GC.KeepAlive (contentPadding);
				GC.KeepAlive (textElementInfo);
			}
		}

		/// <summary>
		/// Builds a cell container from a provider container alone, whereas the all-day variant
		/// also takes a cell count. Null reaches Java as null, and only the provider container
		/// needs keeping alive.
		/// </summary>
		[global::Android.Runtime.Register ("createCellContainerViewInfo", "(Lcom/devexpress/scheduler/providers/ViewProviderContainer;)Lcom/devexpress/scheduler/viewInfos/containers/CellContainerViewInfo;", "")]
		public static unsafe global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.CellContainerViewInfo CreateCellContainerViewInfo (global::DevExpress.XamarinAndroid.Scheduler.IViewProviderContainer viewProviderContainer)
		{
			const string __id = "createCellContainerViewInfo.(Lcom/devexpress/scheduler/providers/ViewProviderContainer;)Lcom/devexpress/scheduler/viewInfos/containers/CellContainerViewInfo;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (viewProviderContainer == null ? IntPtr.Zero : ((global::Java.Lang.Object) viewProviderContainer).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				return global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.CellContainerViewInfo> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			} finally {
				GC.KeepAlive (viewProviderContainer);
			}
		}

		/// <summary>
		/// Builds the date-header container from the time ruler width and a provider container. The
		/// int goes first to match the (IL...;) signature.
		/// </summary>
		[global::Android.Runtime.Register ("createDateHeaderContainerViewInfo", "(ILcom/devexpress/scheduler/providers/ViewProviderContainer;)Lcom/devexpress/scheduler/viewInfos/containers/DateHeaderContainerViewInfo;", "")]
		public static unsafe global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.DateHeaderContainerViewInfo CreateDateHeaderContainerViewInfo (int timeRulerWidth, global::DevExpress.XamarinAndroid.Scheduler.IViewProviderContainer viewProviderContainer)
		{
			const string __id = "createDateHeaderContainerViewInfo.(ILcom/devexpress/scheduler/providers/ViewProviderContainer;)Lcom/devexpress/scheduler/viewInfos/containers/DateHeaderContainerViewInfo;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (timeRulerWidth);
				__args [1] = new JniArgumentValue (viewProviderContainer == null ? IntPtr.Zero : ((global::Java.Lang.Object) viewProviderContainer).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				return global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.DateHeaderContainerViewInfo> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			} finally {
				GC.KeepAlive (viewProviderContainer);
			}
		}

		/// <summary>
		/// Builds a date header from back and alternate back colors, a border color, border
		/// thickness and content padding arrays, a text spacing and two text elements, the second
		/// for additional text. Its argument order differs from CreateTimeRulerHeaderViewInfo only
		/// by the extra alternateBackColor in slot 1.
		/// </summary>
		[global::Android.Runtime.Register ("createDateHeaderViewInfo", "(III[I[IILcom/devexpress/scheduler/viewInfos/TextElementViewInfo;Lcom/devexpress/scheduler/viewInfos/TextElementViewInfo;)Lcom/devexpress/scheduler/viewInfos/headers/DateHeaderViewInfo;", "")]
		public static unsafe global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.DateHeaderViewInfo CreateDateHeaderViewInfo (int backColor, int alternateBackColor, int borderColor, int[] borderThickness, int[] contentPadding, int textSpacing, global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.TextElementViewInfo textViewInfo, global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.TextElementViewInfo additionalTextViewInfo)
		{
			const string __id = "createDateHeaderViewInfo.(III[I[IILcom/devexpress/scheduler/viewInfos/TextElementViewInfo;Lcom/devexpress/scheduler/viewInfos/TextElementViewInfo;)Lcom/devexpress/scheduler/viewInfos/headers/DateHeaderViewInfo;";
			IntPtr native_borderThickness = global::Android.Runtime.JNIEnv.NewArray (borderThickness);
			IntPtr native_contentPadding = global::Android.Runtime.JNIEnv.NewArray (contentPadding);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [8];
				__args [0] = new JniArgumentValue (backColor);
				__args [1] = new JniArgumentValue (alternateBackColor);
				__args [2] = new JniArgumentValue (borderColor);
				__args [3] = new JniArgumentValue (native_borderThickness);
				__args [4] = new JniArgumentValue (native_contentPadding);
				__args [5] = new JniArgumentValue (textSpacing);
				// The two text elements are independent of each other: either may be null and
				// still reach Java as null.
				__args [6] = new JniArgumentValue (textViewInfo == null ? IntPtr.Zero : ((global::Java.Lang.Object) textViewInfo).Handle);
				__args [7] = new JniArgumentValue (additionalTextViewInfo == null ? IntPtr.Zero : ((global::Java.Lang.Object) additionalTextViewInfo).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				return global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.DateHeaderViewInfo> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			} finally {
				if (borderThickness != null) {
					global::Android.Runtime.JNIEnv.CopyArray (native_borderThickness, borderThickness);
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_borderThickness);
				}
				// contentPadding is handled like borderThickness: it is copied back from the Java
				// array and then released, but only when non-null.
				if (contentPadding != null) {
					global::Android.Runtime.JNIEnv.CopyArray (native_contentPadding, contentPadding);
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_contentPadding);
				}
				GC.KeepAlive (borderThickness);
				GC.KeepAlive (contentPadding);
				GC.KeepAlive (textViewInfo);
				GC.KeepAlive (additionalTextViewInfo);
			}
		}

		/// <summary>
		/// Builds the provider container for date headers from item view infos and a view loader.
		/// </summary>
		[global::Android.Runtime.Register ("createDateHeaderViewProviderContainer", "(Ljava/util/ArrayList;Lcom/devexpress/scheduler/providers/ViewLoader;)Lcom/devexpress/scheduler/providers/NativeViewProviderContainer;", "")]
		public static unsafe global::DevExpress.XamarinAndroid.Scheduler.NativeViewProviderContainer CreateDateHeaderViewProviderContainer (global::System.Collections.Generic.IList<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.ItemViewInfo> viewInfos, global::DevExpress.XamarinAndroid.Scheduler.IViewLoader viewLoader)
		{
			const string __id = "createDateHeaderViewProviderContainer.(Ljava/util/ArrayList;Lcom/devexpress/scheduler/providers/ViewLoader;)Lcom/devexpress/scheduler/providers/NativeViewProviderContainer;";
			IntPtr native_viewInfos = global::Android.Runtime.JavaList<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.ItemViewInfo>.ToLocalJniHandle (viewInfos);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_viewInfos);
				__args [1] = new JniArgumentValue (viewLoader == null ? IntPtr.Zero : ((global::Java.Lang.Object) viewLoader).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				return global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.NativeViewProviderContainer> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_viewInfos);
				GC.KeepAlive (viewInfos);
				GC.KeepAlive (viewLoader);
			}
		}

		/// <summary>
		/// Builds the provider container for day appointments, with the same list and loader
		/// marshaling as the other provider factories.
		/// </summary>
		[global::Android.Runtime.Register ("createDayAppointmentViewProviderContainer", "(Ljava/util/ArrayList;Lcom/devexpress/scheduler/providers/ViewLoader;)Lcom/devexpress/scheduler/providers/NativeViewProviderContainer;", "")]
		public static unsafe global::DevExpress.XamarinAndroid.Scheduler.NativeViewProviderContainer CreateDayAppointmentViewProviderContainer (global::System.Collections.Generic.IList<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.ItemViewInfo> viewInfos, global::DevExpress.XamarinAndroid.Scheduler.IViewLoader viewLoader)
		{
			const string __id = "createDayAppointmentViewProviderContainer.(Ljava/util/ArrayList;Lcom/devexpress/scheduler/providers/ViewLoader;)Lcom/devexpress/scheduler/providers/NativeViewProviderContainer;";
			IntPtr native_viewInfos = global::Android.Runtime.JavaList<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.ItemViewInfo>.ToLocalJniHandle (viewInfos);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_viewInfos);
				__args [1] = new JniArgumentValue (viewLoader == null ? IntPtr.Zero : ((global::Java.Lang.Object) viewLoader).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				return global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.NativeViewProviderContainer> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_viewInfos);
				GC.KeepAlive (viewInfos);
				GC.KeepAlive (viewLoader);
			}
		}

		/// <summary>
		/// Builds an ordinary day cell. ([IIII) is an int array and three ints, for back,
		/// left-border and bottom-border colors. Border thickness is copied back after the call, as
		/// in the other cell factories.
		/// </summary>
		[global::Android.Runtime.Register ("createDayCellViewInfo", "([IIII)Lcom/devexpress/scheduler/viewInfos/cells/CellViewInfo;", "")]
		public static unsafe global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.CellViewInfo CreateDayCellViewInfo (int[] borderThickness, int backColor, int leftBorderColor, int bottomBorderColor)
		{
			const string __id = "createDayCellViewInfo.([IIII)Lcom/devexpress/scheduler/viewInfos/cells/CellViewInfo;";
			IntPtr native_borderThickness = global::Android.Runtime.JNIEnv.NewArray (borderThickness);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue (native_borderThickness);
				__args [1] = new JniArgumentValue (backColor);
				__args [2] = new JniArgumentValue (leftBorderColor);
				__args [3] = new JniArgumentValue (bottomBorderColor);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				return global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.CellViewInfo> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			} finally {
				if (borderThickness != null) {
					global::Android.Runtime.JNIEnv.CopyArray (native_borderThickness, borderThickness);
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_borderThickness);
				}
				GC.KeepAlive (borderThickness);
			}
		}

		/// <summary>
		/// Builds the provider container for day cells and wraps the Java result as a
		/// NativeViewProviderContainer.
		/// </summary>
		[global::Android.Runtime.Register ("createDayCellViewProviderContainer", "(Ljava/util/ArrayList;Lcom/devexpress/scheduler/providers/ViewLoader;)Lcom/devexpress/scheduler/providers/NativeViewProviderContainer;", "")]
		public static unsafe global::DevExpress.XamarinAndroid.Scheduler.NativeViewProviderContainer CreateDayCellViewProviderContainer (global::System.Collections.Generic.IList<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.ItemViewInfo> viewInfos, global::DevExpress.XamarinAndroid.Scheduler.IViewLoader viewLoader)
		{
			const string __id = "createDayCellViewProviderContainer.(Ljava/util/ArrayList;Lcom/devexpress/scheduler/providers/ViewLoader;)Lcom/devexpress/scheduler/providers/NativeViewProviderContainer;";
			IntPtr native_viewInfos = global::Android.Runtime.JavaList<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.ItemViewInfo>.ToLocalJniHandle (viewInfos);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_viewInfos);
				__args [1] = new JniArgumentValue (viewLoader == null ? IntPtr.Zero : ((global::Java.Lang.Object) viewLoader).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				return global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.NativeViewProviderContainer> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_viewInfos);
				GC.KeepAlive (viewInfos);
				GC.KeepAlive (viewLoader);
			}
		}

		/// <summary>
		/// Combines one day's pieces: a logical index, all-day cell and appointment containers, a
		/// day cell container, an appointment container, a header provider container and a today
		/// flag. The containers are of the types CreateAllDayCellContainerViewInfo,
		/// CreateCellContainerViewInfo and CreateAppointmentContainerViewInfo return, so those
		/// calls come first unless null is passed.
		/// </summary>
		[global::Android.Runtime.Register ("createDayContainerViewInfo", "(ILcom/devexpress/scheduler/viewInfos/containers/CellContainerViewInfo;Lcom/devexpress/scheduler/viewInfos/containers/AppointmentContainerViewInfo;Lcom/devexpress/scheduler/viewInfos/containers/CellContainerViewInfo;Lcom/devexpress/scheduler/viewInfos/containers/AppointmentContainerViewInfo;Lcom/devexpress/scheduler/providers/ViewProviderContainer;Z)Lcom/devexpress/scheduler/viewInfos/containers/DayContainerViewInfo;", "")]
		public static unsafe global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.DayContainerViewInfo CreateDayContainerViewInfo (int logicalIndex, global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.CellContainerViewInfo allDayCellContainerViewInfo, global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.AppointmentContainerViewInfo allDayAppointmentContainerViewInfo, global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.CellContainerViewInfo dayCellContainerViewInfo, global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.AppointmentContainerViewInfo weekAppointmentContainerViewInfo, global::DevExpress.XamarinAndroid.Scheduler.IViewProviderContainer headerViewProviderContainer, bool isToday)
		{
			const string __id = "createDayContainerViewInfo.(ILcom/devexpress/scheduler/viewInfos/containers/CellContainerViewInfo;Lcom/devexpress/scheduler/viewInfos/containers/AppointmentContainerViewInfo;Lcom/devexpress/scheduler/viewInfos/containers/CellContainerViewInfo;Lcom/devexpress/scheduler/viewInfos/containers/AppointmentContainerViewInfo;Lcom/devexpress/scheduler/providers/ViewProviderContainer;Z)Lcom/devexpress/scheduler/viewInfos/containers/DayContainerViewInfo;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [7];
				__args [0] = new JniArgumentValue (logicalIndex);
				// The container slots follow the signature order exactly, with two
				// CellContainerViewInfo slots alternating with two AppointmentContainerViewInfo
				// slots. Swapping the all-day and day cell containers would still compile in C#,
				// but would hand them to the wrong Java parameters.
				__args [1] = new JniArgumentValue (allDayCellContainerViewInfo == null ? IntPtr.Zero : ((global::Java.Lang.Object) allDayCellContainerViewInfo).Handle);
				__args [2] = new JniArgumentValue (allDayAppointmentContainerViewInfo == null ? IntPtr.Zero : ((global::Java.Lang.Object) allDayAppointmentContainerViewInfo).Handle);
				__args [3] = new JniArgumentValue (dayCellContainerViewInfo == null ? IntPtr.Zero : ((global::Java.Lang.Object) dayCellContainerViewInfo).Handle);
				__args [4] = new JniArgumentValue (weekAppointmentContainerViewInfo == null ? IntPtr.Zero : ((global::Java.Lang.Object) weekAppointmentContainerViewInfo).Handle);
				__args [5] = new JniArgumentValue (headerViewProviderContainer == null ? IntPtr.Zero : ((global::Java.Lang.Object) headerViewProviderContainer).Handle);
				// The boolean travels as JNI Z, matching the last letter before the closing
				// parenthesis in the signature.
				__args [6] = new JniArgumentValue (isToday);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				return global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.DayContainerViewInfo> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			} finally {
				// Five peers are kept alive, one per object slot; logicalIndex and isToday are
				// primitives and need no such protection.
				GC.KeepAlive (allDayCellContainerViewInfo);
				GC.KeepAlive (allDayAppointmentContainerViewInfo);
				GC.KeepAlive (dayCellContainerViewInfo);
				GC.KeepAlive (weekAppointmentContainerViewInfo);
				GC.KeepAlive (headerViewProviderContainer);
			}
		}

		/// <summary>
		/// Builds the day-based view from a time ruler, a list of day containers and a time
		/// indicator. It also takes a snap-to-page flag, a minimum time-cell height, an all-day
		/// appointment height and a float maximum all-day appointment count. The return type is the
		/// base class DayViewInfoBase.
		/// </summary>
		[global::Android.Runtime.Register ("createDayViewInfo", "(Lcom/devexpress/scheduler/viewInfos/timeruler/TimeRulerViewInfo;Ljava/util/ArrayList;Lcom/devexpress/scheduler/viewInfos/TimeIndicatorViewInfo;ZIIF)Lcom/devexpress/scheduler/viewInfos/views/DayViewInfoBase;", "")]
		public static unsafe global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.DayViewInfoBase CreateDayViewInfo (global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.TimeRulerViewInfo timeRulerViewInfo, global::System.Collections.Generic.IList<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.DayContainerViewInfo> dayContainers, global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.TimeIndicatorViewInfo timeIndicatorViewInfo, bool snapToPageScrolling, int minTimeCellHeight, int allDayAppointmentHeight, float maxAllDayAppointmentCount)
		{
			const string __id = "createDayViewInfo.(Lcom/devexpress/scheduler/viewInfos/timeruler/TimeRulerViewInfo;Ljava/util/ArrayList;Lcom/devexpress/scheduler/viewInfos/TimeIndicatorViewInfo;ZIIF)Lcom/devexpress/scheduler/viewInfos/views/DayViewInfoBase;";
			// Only the list needs conversion; the time ruler and indicator are passed by their
			// existing handles.
			IntPtr native_dayContainers = global::Android.Runtime.JavaList<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.DayContainerViewInfo>.ToLocalJniHandle (dayContainers);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [7];
				__args [0] = new JniArgumentValue (timeRulerViewInfo == null ? IntPtr.Zero : ((global::Java.Lang.Object) timeRulerViewInfo).Handle);
				__args [1] = new JniArgumentValue (native_dayContainers);
				__args [2] = new JniArgumentValue (timeIndicatorViewInfo == null ? IntPtr.Zero : ((global::Java.Lang.Object) timeIndicatorViewInfo).Handle);
				__args [3] = new JniArgumentValue (snapToPageScrolling);
				__args [4] = new JniArgumentValue (minTimeCellHeight);
				__args [5] = new JniArgumentValue (allDayAppointmentHeight);
				// The count is a float, matching F in the signature, so fractional values such as
				// 2.5 are passed as they are.
				__args [6] = new JniArgumentValue (maxAllDayAppointmentCount);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				return global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.DayViewInfoBase> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			} finally {
				// Releases the ArrayList local reference, then keeps the three object arguments
				// alive until this point, after the Java call has returned.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_dayContainers);
				GC.KeepAlive (timeRulerViewInfo);
				GC.KeepAlive (dayContainers);
				GC.KeepAlive (timeIndicatorViewInfo);
			}
		}

		/// <summary>
		/// Creates a FrameTimeViewLoader with no arguments. The signature () takes nothing, so null
		/// is passed in place of an argument buffer, and with nothing to release there is no
		/// try/finally.
		/// </summary>
		[global::Android.Runtime.Register ("createFrameTimeViewLoader", "()Lcom/devexpress/scheduler/providers/FrameTimeViewLoader;", "")]
		public static unsafe global::DevExpress.XamarinAndroid.Scheduler.FrameTimeViewLoader CreateFrameTimeViewLoader ()
		{
			const string __id = "createFrameTimeViewLoader.()Lcom/devexpress/scheduler/providers/FrameTimeViewLoader;";
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
			return global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.FrameTimeViewLoader> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Builds the provider container for day cells of the month view from item view infos and a
		/// view loader.
		/// </summary>
		[global::Android.Runtime.Register ("createMonthDayCellViewProviderContainer", "(Ljava/util/ArrayList;Lcom/devexpress/scheduler/providers/ViewLoader;)Lcom/devexpress/scheduler/providers/NativeViewProviderContainer;", "")]
		public static unsafe global::DevExpress.XamarinAndroid.Scheduler.NativeViewProviderContainer CreateMonthDayCellViewProviderContainer (global::System.Collections.Generic.IList<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.ItemViewInfo> viewInfos, global::DevExpress.XamarinAndroid.Scheduler.IViewLoader viewLoader)
		{
			const string __id = "createMonthDayCellViewProviderContainer.(Ljava/util/ArrayList;Lcom/devexpress/scheduler/providers/ViewLoader;)Lcom/devexpress/scheduler/providers/NativeViewProviderContainer;";
			IntPtr native_viewInfos = global::Android.Runtime.JavaList<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.ItemViewInfo>.ToLocalJniHandle (viewInfos);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_viewInfos);
				__args [1] = new JniArgumentValue (viewLoader == null ? IntPtr.Zero : ((global::Java.Lang.Object) viewLoader).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				return global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.NativeViewProviderContainer> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_viewInfos);
				GC.KeepAlive (viewInfos);
				GC.KeepAlive (viewLoader);
			}
		}

		/// <summary>
		/// Builds the provider container for month headers, with the same list and loader
		/// marshaling.
		/// </summary>
		[global::Android.Runtime.Register ("createMonthHeaderViewProviderContainer", "(Ljava/util/ArrayList;Lcom/devexpress/scheduler/providers/ViewLoader;)Lcom/devexpress/scheduler/providers/NativeViewProviderContainer;", "")]
		public static unsafe global::DevExpress.XamarinAndroid.Scheduler.NativeViewProviderContainer CreateMonthHeaderViewProviderContainer (global::System.Collections.Generic.IList<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.ItemViewInfo> viewInfos, global::DevExpress.XamarinAndroid.Scheduler.IViewLoader viewLoader)
		{
			const string __id = "createMonthHeaderViewProviderContainer.(Ljava/util/ArrayList;Lcom/devexpress/scheduler/providers/ViewLoader;)Lcom/devexpress/scheduler/providers/NativeViewProviderContainer;";
			IntPtr native_viewInfos = global::Android.Runtime.JavaList<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.ItemViewInfo>.ToLocalJniHandle (viewInfos);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_viewInfos);
				__args [1] = new JniArgumentValue (viewLoader == null ? IntPtr.Zero : ((global::Java.Lang.Object) viewLoader).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				return global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.NativeViewProviderContainer> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_viewInfos);
				GC.KeepAlive (viewInfos);
				GC.KeepAlive (viewLoader);
			}
		}

		/// <summary>
		/// Builds a text element from a string, a typeface, a text color and a text size. This is
		/// the form the cell, header and appointment factories take for their text.
		/// </summary>
		[global::Android.Runtime.Register ("createTextElementViewInfo", "(Ljava/lang/String;Landroid/graphics/Typeface;II)Lcom/devexpress/scheduler/viewInfos/TextElementViewInfo;", "")]
		public static unsafe global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.TextElementViewInfo CreateTextElementViewInfo (string text, global::Android.Graphics.Typeface typeface, int textColor, int textSize)
		{
			const string __id = "createTextElementViewInfo.(Ljava/lang/String;Landroid/graphics/Typeface;II)Lcom/devexpress/scheduler/viewInfos/TextElementViewInfo;";
			// NewString makes a separate Java string from the managed one, so the managed string
			// needs no KeepAlive; the typeface is an existing peer and is passed by its handle.
			IntPtr native_text = global::Android.Runtime.JNIEnv.NewString (text);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue (native_text);
				__args [1] = new JniArgumentValue (typeface == null ? IntPtr.Zero : ((global::Java.Lang.Object) typeface).Handle);
				__args [2] = new JniArgumentValue (textColor);
				__args [3] = new JniArgumentValue (textSize);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				return global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.TextElementViewInfo> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			} finally {
				// Java strings are immutable, so unlike the int arrays nothing is copied back;
				// only the string's local reference is released.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_text);
				GC.KeepAlive (typeface);
			}
		}

		/// <summary>
		/// Builds the current-time indicator from a back color, triangle width and height, and a
		/// line height. All four are ints, so there is nothing to release and no try/finally.
		/// </summary>
		[global::Android.Runtime.Register ("createTimeIndicatorViewInfo", "(IIII)Lcom/devexpress/scheduler/viewInfos/TimeIndicatorViewInfo;", "")]
		public static unsafe global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.TimeIndicatorViewInfo CreateTimeIndicatorViewInfo (int backColor, int triangleWidth, int triangleHeight, int lineHeight)
		{
			const string __id = "createTimeIndicatorViewInfo.(IIII)Lcom/devexpress/scheduler/viewInfos/TimeIndicatorViewInfo;";
			JniArgumentValue* __args = stackalloc JniArgumentValue [4];
			__args [0] = new JniArgumentValue (backColor);
			__args [1] = new JniArgumentValue (triangleWidth);
			__args [2] = new JniArgumentValue (triangleHeight);
			__args [3] = new JniArgumentValue (lineHeight);
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
			return global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.TimeIndicatorViewInfo> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Builds the container for time-ruler cells from the ruler width and a provider container;
		/// its result is one of the two inputs of CreateTimeRulerViewInfo.
		/// </summary>
		[global::Android.Runtime.Register ("createTimeRulerCellContainerViewInfo", "(ILcom/devexpress/scheduler/providers/ViewProviderContainer;)Lcom/devexpress/scheduler/viewInfos/containers/TimeRulerCellContainerViewInfo;", "")]
		public static unsafe global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.TimeRulerCellContainerViewInfo CreateTimeRulerCellContainerViewInfo (int timeRulerWidth, global::DevExpress.XamarinAndroid.Scheduler.IViewProviderContainer viewProviderContainer)
		{
			const string __id = "createTimeRulerCellContainerViewInfo.(ILcom/devexpress/scheduler/providers/ViewProviderContainer;)Lcom/devexpress/scheduler/viewInfos/containers/TimeRulerCellContainerViewInfo;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (timeRulerWidth);
				__args [1] = new JniArgumentValue (viewProviderContainer == null ? IntPtr.Zero : ((global::Java.Lang.Object) viewProviderContainer).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				return global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.TimeRulerCellContainerViewInfo> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			} finally {
				GC.KeepAlive (viewProviderContainer);
			}
		}

		/// <summary>
		/// Builds one time-ruler cell from a back color, a content padding array, delimiter width,
		/// height and color, and a text element. Here the array sits in slot 1, matching
		/// (I[IIIIL...;), and not in slot 0 as in the cell factories.
		/// </summary>
		[global::Android.Runtime.Register ("createTimeRulerCellViewInfo", "(I[IIIILcom/devexpress/scheduler/viewInfos/TextElementViewInfo;)Lcom/devexpress/scheduler/viewInfos/timeruler/TimeRulerCellViewInfo;", "")]
		public static unsafe global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.TimeRulerCellViewInfo CreateTimeRulerCellViewInfo (int backColor, int[] contentPadding, int delimiterWidth, int delimiterHeight, int delimiterColor, global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.TextElementViewInfo textViewInfo)
		{
			const string __id = "createTimeRulerCellViewInfo.(I[IIIILcom/devexpress/scheduler/viewInfos/TextElementViewInfo;)Lcom/devexpress/scheduler/viewInfos/timeruler/TimeRulerCellViewInfo;";
			IntPtr native_contentPadding = global::Android.Runtime.JNIEnv.NewArray (contentPadding);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [6];
				__args [0] = new JniArgumentValue (backColor);
				__args [1] = new JniArgumentValue (native_contentPadding);
				__args [2] = new JniArgumentValue (delimiterWidth);
				__args [3] = new JniArgumentValue (delimiterHeight);
				__args [4] = new JniArgumentValue (delimiterColor);
				__args [5] = new JniArgumentValue (textViewInfo == null ? IntPtr.Zero : ((global::Java.Lang.Object) textViewInfo).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				return global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.TimeRulerCellViewInfo> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			} finally {
				// contentPadding is this method's single array, so it is the only one that needs
				// copy-back and release.
				if (contentPadding != null) {
					global::Android.Runtime.JNIEnv.CopyArray (native_contentPadding, contentPadding);
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_contentPadding);
				}
				GC.KeepAlive (contentPadding);
				GC.KeepAlive (textViewInfo);
			}
		}

		/// <summary>
		/// Builds the provider container for time-ruler cells from item view infos and a view
		/// loader.
		/// </summary>
		[global::Android.Runtime.Register ("createTimeRulerCellViewProviderContainer", "(Ljava/util/ArrayList;Lcom/devexpress/scheduler/providers/ViewLoader;)Lcom/devexpress/scheduler/providers/NativeViewProviderContainer;", "")]
		public static unsafe global::DevExpress.XamarinAndroid.Scheduler.NativeViewProviderContainer CreateTimeRulerCellViewProviderContainer (global::System.Collections.Generic.IList<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.ItemViewInfo> viewInfos, global::DevExpress.XamarinAndroid.Scheduler.IViewLoader viewLoader)
		{
			const string __id = "createTimeRulerCellViewProviderContainer.(Ljava/util/ArrayList;Lcom/devexpress/scheduler/providers/ViewLoader;)Lcom/devexpress/scheduler/providers/NativeViewProviderContainer;";
			IntPtr native_viewInfos = global::Android.Runtime.JavaList<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.ItemViewInfo>.ToLocalJniHandle (viewInfos);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_viewInfos);
				__args [1] = new JniArgumentValue (viewLoader == null ? IntPtr.Zero : ((global::Java.Lang.Object) viewLoader).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				return global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.NativeViewProviderContainer> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_viewInfos);
				GC.KeepAlive (viewInfos);
				GC.KeepAlive (viewLoader);
			}
		}

		/// <summary>
		/// Builds the container for the time-ruler header from the ruler width and a provider
		/// container; its result is the other input of CreateTimeRulerViewInfo.
		/// </summary>
		[global::Android.Runtime.Register ("createTimeRulerHeaderContainerViewInfo", "(ILcom/devexpress/scheduler/providers/ViewProviderContainer;)Lcom/devexpress/scheduler/viewInfos/containers/TimeRulerHeaderContainerViewInfo;", "")]
		public static unsafe global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.TimeRulerHeaderContainerViewInfo CreateTimeRulerHeaderContainerViewInfo (int timeRulerWidth, global::DevExpress.XamarinAndroid.Scheduler.IViewProviderContainer viewProviderContainer)
		{
			const string __id = "createTimeRulerHeaderContainerViewInfo.(ILcom/devexpress/scheduler/providers/ViewProviderContainer;)Lcom/devexpress/scheduler/viewInfos/containers/TimeRulerHeaderContainerViewInfo;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (timeRulerWidth);
				__args [1] = new JniArgumentValue (viewProviderContainer == null ? IntPtr.Zero : ((global::Java.Lang.Object) viewProviderContainer).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				return global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.TimeRulerHeaderContainerViewInfo> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			} finally {
				GC.KeepAlive (viewProviderContainer);
			}
		}

		/// <summary>
		/// Builds the time-ruler header from back and border colors, border thickness and content
		/// padding arrays, text spacing and two text elements. Its arguments match
		/// CreateDateHeaderViewInfo's without alternateBackColor, so from slot 1 on each index is
		/// one lower.
		/// </summary>
		[global::Android.Runtime.Register ("createTimeRulerHeaderViewInfo", "(II[I[IILcom/devexpress/scheduler/viewInfos/TextElementViewInfo;Lcom/devexpress/scheduler/viewInfos/TextElementViewInfo;)Lcom/devexpress/scheduler/viewInfos/timeruler/TimeRulerHeaderViewInfo;", "")]
		public static unsafe global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.TimeRulerHeaderViewInfo CreateTimeRulerHeaderViewInfo (int backColor, int borderColor, int[] borderThickness, int[] contentPadding, int textSpacing, global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.TextElementViewInfo textViewInfo, global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.TextElementViewInfo additionalTextViewInfo)
		{
			const string __id = "createTimeRulerHeaderViewInfo.(II[I[IILcom/devexpress/scheduler/viewInfos/TextElementViewInfo;Lcom/devexpress/scheduler/viewInfos/TextElementViewInfo;)Lcom/devexpress/scheduler/viewInfos/timeruler/TimeRulerHeaderViewInfo;";
			IntPtr native_borderThickness = global::Android.Runtime.JNIEnv.NewArray (borderThickness);
			IntPtr native_contentPadding = global::Android.Runtime.JNIEnv.NewArray (contentPadding);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [7];
				__args [0] = new JniArgumentValue (backColor);
				__args [1] = new JniArgumentValue (borderColor);
				__args [2] = new JniArgumentValue (native_borderThickness);
				__args [3] = new JniArgumentValue (native_contentPadding);
				__args [4] = new JniArgumentValue (textSpacing);
				__args [5] = new JniArgumentValue (textViewInfo == null ? IntPtr.Zero : ((global::Java.Lang.Object) textViewInfo).Handle);
				__args [6] = new JniArgumentValue (additionalTextViewInfo == null ? IntPtr.Zero : ((global::Java.Lang.Object) additionalTextViewInfo).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				return global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.TimeRulerHeaderViewInfo> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			} finally {
				// Both arrays are copied back and released separately, each only when the caller
				// passed a non-null array.
				if (borderThickness != null) {
					global::Android.Runtime.JNIEnv.CopyArray (native_borderThickness, borderThickness);
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_borderThickness);
				}
				if (contentPadding != null) {
					global::Android.Runtime.JNIEnv.CopyArray (native_contentPadding, contentPadding);
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_contentPadding);
				}
				GC.KeepAlive (borderThickness);
				GC.KeepAlive (contentPadding);
				GC.KeepAlive (textViewInfo);
				GC.KeepAlive (additionalTextViewInfo);
			}
		}

		/// <summary>
		/// Builds the provider container for time-ruler headers, the last of the nine factories
		/// that take a list and a loader.
		/// </summary>
		[global::Android.Runtime.Register ("createTimeRulerHeaderViewProviderContainer", "(Ljava/util/ArrayList;Lcom/devexpress/scheduler/providers/ViewLoader;)Lcom/devexpress/scheduler/providers/NativeViewProviderContainer;", "")]
		public static unsafe global::DevExpress.XamarinAndroid.Scheduler.NativeViewProviderContainer CreateTimeRulerHeaderViewProviderContainer (global::System.Collections.Generic.IList<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.ItemViewInfo> viewInfos, global::DevExpress.XamarinAndroid.Scheduler.IViewLoader viewLoader)
		{
			const string __id = "createTimeRulerHeaderViewProviderContainer.(Ljava/util/ArrayList;Lcom/devexpress/scheduler/providers/ViewLoader;)Lcom/devexpress/scheduler/providers/NativeViewProviderContainer;";
			IntPtr native_viewInfos = global::Android.Runtime.JavaList<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.ItemViewInfo>.ToLocalJniHandle (viewInfos);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_viewInfos);
				__args [1] = new JniArgumentValue (viewLoader == null ? IntPtr.Zero : ((global::Java.Lang.Object) viewLoader).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				return global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.NativeViewProviderContainer> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_viewInfos);
				GC.KeepAlive (viewInfos);
				GC.KeepAlive (viewLoader);
			}
		}

		/// <summary>
		/// Joins the header container and the cell container into a TimeRulerViewInfo, the first
		/// argument CreateDayViewInfo takes. Either container may be null and is then passed to
		/// Java as null.
		/// </summary>
		[global::Android.Runtime.Register ("createTimeRulerViewInfo", "(Lcom/devexpress/scheduler/viewInfos/containers/TimeRulerHeaderContainerViewInfo;Lcom/devexpress/scheduler/viewInfos/containers/TimeRulerCellContainerViewInfo;)Lcom/devexpress/scheduler/viewInfos/timeruler/TimeRulerViewInfo;", "")]
		public static unsafe global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.TimeRulerViewInfo CreateTimeRulerViewInfo (global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.TimeRulerHeaderContainerViewInfo timeRulerHeaderContainerViewInfo, global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.TimeRulerCellContainerViewInfo timeRulerCellContainerViewInfo)
		{
			const string __id = "createTimeRulerViewInfo.(Lcom/devexpress/scheduler/viewInfos/containers/TimeRulerHeaderContainerViewInfo;Lcom/devexpress/scheduler/viewInfos/containers/TimeRulerCellContainerViewInfo;)Lcom/devexpress/scheduler/viewInfos/timeruler/TimeRulerViewInfo;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (timeRulerHeaderContainerViewInfo == null ? IntPtr.Zero : ((global::Java.Lang.Object) timeRulerHeaderContainerViewInfo).Handle);
				__args [1] = new JniArgumentValue (timeRulerCellContainerViewInfo == null ? IntPtr.Zero : ((global::Java.Lang.Object) timeRulerCellContainerViewInfo).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				return global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.TimeRulerViewInfo> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			} finally {
				GC.KeepAlive (timeRulerHeaderContainerViewInfo);
				GC.KeepAlive (timeRulerCellContainerViewInfo);
			}
		}

		/// <summary>
		/// Joins a week's cell container and appointment container under a logical index into a
		/// WeekContainerViewInfo. A list of these is what CreateMonthViewInfo takes.
		/// </summary>
		[global::Android.Runtime.Register ("createWeekContainerViewInfo", "(ILcom/devexpress/scheduler/viewInfos/containers/CellContainerViewInfo;Lcom/devexpress/scheduler/viewInfos/containers/AppointmentContainerViewInfo;)Lcom/devexpress/scheduler/viewInfos/containers/WeekContainerViewInfo;", "")]
		public static unsafe global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.WeekContainerViewInfo CreateWeekContainerViewInfo (int logicalIndex, global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.CellContainerViewInfo weekCellContainerViewInfo, global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.AppointmentContainerViewInfo weekAppointmentContainerViewInfo)
		{
			const string __id = "createWeekContainerViewInfo.(ILcom/devexpress/scheduler/viewInfos/containers/CellContainerViewInfo;Lcom/devexpress/scheduler/viewInfos/containers/AppointmentContainerViewInfo;)Lcom/devexpress/scheduler/viewInfos/containers/WeekContainerViewInfo;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (logicalIndex);
				__args [1] = new JniArgumentValue (weekCellContainerViewInfo == null ? IntPtr.Zero : ((global::Java.Lang.Object) weekCellContainerViewInfo).Handle);
				__args [2] = new JniArgumentValue (weekAppointmentContainerViewInfo == null ? IntPtr.Zero : ((global::Java.Lang.Object) weekAppointmentContainerViewInfo).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				return global::Java.Lang.Object.GetObject<global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.WeekContainerViewInfo> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			} finally {
				GC.KeepAlive (weekCellContainerViewInfo);
				GC.KeepAlive (weekAppointmentContainerViewInfo);
			}
		}

		/// <summary>
		/// Asks the Java side for a recyclable view info of the given class. The Java method is
		/// generic, with T bounded by Recyclable, which the signature erases to Recyclable. The
		/// managed side returns it as Java.Lang.Object, so the caller passes the Java Class of the
		/// wanted type and converts the result to that type.
		/// </summary>
		[global::Android.Runtime.Register ("getRecycleViewInfo", "(Ljava/lang/Class;)Lcom/devexpress/scheduler/viewInfos/Recyclable;", "")]
		[global::Java.Interop.JavaTypeParameters (new string [] {"T extends com.devexpress.scheduler.viewInfos.Recyclable"})]
		public static unsafe global::Java.Lang.Object GetRecycleViewInfo (global::Java.Lang.Class type)
		{
			const string __id = "getRecycleViewInfo.(Ljava/lang/Class;)Lcom/devexpress/scheduler/viewInfos/Recyclable;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (type == null ? IntPtr.Zero : ((global::Java.Lang.Object) type).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			} finally {
				GC.KeepAlive (type);
			}
		}

		/// <summary>
		/// Passes a Recyclable view info to the Java recycleInstance method. The signature ends in
		/// V, meaning the Java method returns nothing, so InvokeVoidMethod is used and no result is
		/// wrapped.
		/// </summary>
		[global::Android.Runtime.Register ("recycleInstance", "(Lcom/devexpress/scheduler/viewInfos/Recyclable;)V", "")]
		public static unsafe void RecycleInstance (global::DevExpress.XamarinAndroid.Scheduler.Visual.Data.Recyclable instance)
		{
			const string __id = "recycleInstance.(Lcom/devexpress/scheduler/viewInfos/Recyclable;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (instance == null ? IntPtr.Zero : ((global::Java.Lang.Object) instance).Handle);
				_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				// The instance stays reachable until the Java call has returned, even if the
				// caller drops its own reference right after recycling.
				GC.KeepAlive (instance);
			}
		}

	}
}
