/*
 * Gives managed code access to a Java object through a peer class. Its six properties (Column,
 * ColumnSpan, ColumnsCount, Id, Row, RowSpan) keep no managed state; every get and set becomes a
 * JNI call to the matching Java getter or setter. Outgoing calls go through the shared _members
 * table, which finds each Java method by a key made of its name and JNI signature. Calls also come
 * back from Java: when a managed subclass overrides a property, Java calls a static n_ callback,
 * which finds the managed peer and reads or writes the property, so the override runs. Each
 * callback is wrapped once and cached in a static field.
 */
using System;
using Android.Runtime;

namespace DevExpress.XamarinAndroid.Scheduler.Visual.Data {
	[global::Android.Runtime.Register ("com/devexpress/scheduler/viewInfos/appointments/AppointmentPositionViewInfo", DoNotGenerateAcw=true)]
	public class AppointmentPositionViewInfo : Recyclable {
		/// <summary>
		/// Holds the Java class binding for every instance and caches the method IDs looked up by
		/// the getters and setters below. The class name here must match the Java class exactly, or
		/// the lookups fail at run time.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/devexpress/scheduler/viewInfos/appointments/AppointmentPositionViewInfo", typeof (AppointmentPositionViewInfo));

		/// <summary>
		/// Raw JNI handle of the bound Java class, read from the same cached peer type that
		/// _members uses.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			// InvokeVirtual* compares the instance's runtime type with ThresholdType and
			// ThresholdClass. If a managed subclass is calling, it can make a nonvirtual call on
			// this Java class, so a subclass override that calls base does not come back into
			// itself.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used by the runtime to wrap a Java object that already exists. The transfer value says
		/// whether the wrapper takes ownership of the given reference.
		/// </summary>
		protected AppointmentPositionViewInfo (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe AppointmentPositionViewInfo () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle can already be set when the runtime is activating this peer for a Java
			// object that Java itself created. Building a second Java instance here would leave
			// the peer bound to the wrong object.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// Passing GetType() instead of this class means a managed subclass gets an
				// instance of its own Java class, which is what lets its overrides be called from
				// Java.
				var __rm = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
				// TransferLocalRef makes the wrapper take over the JNI local reference and keep a
				// lasting one in its place, so the handle stays valid after this call returns.
				SetHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				// Runs the Java no-argument constructor, "()V", on the object allocated above.
				// Until this call finishes, the Java object is allocated but not yet constructed.
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}


		static Delegate cb_getColumn;
#pragma warning disable 0169
		/// <summary>
		/// Created lazily and then cached, so every registration reuses one delegate.
		/// JNINativeWrapper.CreateDelegate wraps n_GetColumn so that a managed exception is handed
		/// back to Java instead of escaping across the native boundary. The runtime finds this
		/// method by the name given in the Register attribute on the Column getter.
		/// </summary>
		static Delegate GetGetColumnHandler ()
		{
			if (cb_getColumn == null)
				cb_getColumn = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, double>) n_GetColumn);
			return cb_getColumn;
		}

		static double n_GetColumn (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer is used because the this-reference belongs to the Java caller and must
			// not be released here. If a peer already exists it is returned; otherwise one is
			// created through the protected handle constructor.
			var __this = global::Java.Lang.Object.GetObject<AppointmentPositionViewInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Reads through the virtual property, so a subclass override runs. Without an
			// override, the base getter makes a virtual JNI call on the object.
			return __this.Column;
		}
#pragma warning restore 0169

		static Delegate cb_setColumn_D;
#pragma warning disable 0169
		static Delegate GetSetColumn_DHandler ()
		{
			if (cb_setColumn_D == null)
				cb_setColumn_D = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, double>) n_SetColumn_D);
			return cb_setColumn_D;
		}

		static void n_SetColumn_D (IntPtr jnienv, IntPtr native__this, double column)
		{
			var __this = global::Java.Lang.Object.GetObject<AppointmentPositionViewInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Assigning through the virtual property sends the value to a managed override when
			// there is one. Otherwise the base setter makes the Java setColumn call.
			__this.Column = column;
		}
#pragma warning restore 0169

		/// <summary>
		/// Double-valued, so fractional positions pass through unchanged. The third Register
		/// argument names the handler method that connects Java calls to overrides.
		/// </summary>
		public virtual unsafe double Column {
			[Register ("getColumn", "()D", "GetGetColumnHandler")]
			get {
				const string __id = "getColumn.()D";
				// The key "getColumn.()D" is the method name plus its JNI signature: no arguments,
				// returns double. The method ID is resolved the first time this key is used and
				// cached after that.
				var __rm = _members.InstanceMethods.InvokeVirtualDoubleMethod (__id, this, null);
				return __rm;
			}

			[Register ("setColumn", "(D)V", "GetSetColumn_DHandler")]
			set {
				const string __id = "setColumn.(D)V";
				// One argument slot on the stack holds the value for the duration of the JNI call,
				// so each set allocates nothing on the heap.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			}
		}


		static Delegate cb_getColumnSpan;
#pragma warning disable 0169
		static Delegate GetGetColumnSpanHandler ()
		{
			if (cb_getColumnSpan == null)
				cb_getColumnSpan = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, double>) n_GetColumnSpan);
			return cb_getColumnSpan;
		}

		static double n_GetColumnSpan (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<AppointmentPositionViewInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.ColumnSpan;
		}
#pragma warning restore 0169

		static Delegate cb_setColumnSpan_D;
#pragma warning disable 0169
		static Delegate GetSetColumnSpan_DHandler ()
		{
			if (cb_setColumnSpan_D == null)
				cb_setColumnSpan_D = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, double>) n_SetColumnSpan_D);
			return cb_setColumnSpan_D;
		}

		static void n_SetColumnSpan_D (IntPtr jnienv, IntPtr native__this, double columnSpan)
		{
			var __this = global::Java.Lang.Object.GetObject<AppointmentPositionViewInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.ColumnSpan = columnSpan;
		}
#pragma warning restore 0169

		/// <summary>
		/// Works like Column, with the same double type and the same routing through getColumnSpan
		/// and setColumnSpan.
		/// </summary>
		public virtual unsafe double ColumnSpan {
			[Register ("getColumnSpan", "()D", "GetGetColumnSpanHandler")]
			get {
				const string __id = "getColumnSpan.()D";
				var __rm = _members.InstanceMethods.InvokeVirtualDoubleMethod (__id, this, null);
				return __rm;
			}

			[Register ("setColumnSpan", "(D)V", "GetSetColumnSpan_DHandler")]
			set {
				const string __id = "setColumnSpan.(D)V";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			}
		}


		static Delegate cb_getColumnsCount;
#pragma warning disable 0169
		static Delegate GetGetColumnsCountHandler ()
		{
			if (cb_getColumnsCount == null)
				cb_getColumnsCount = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetColumnsCount);
			return cb_getColumnsCount;
		}

		static int n_GetColumnsCount (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<AppointmentPositionViewInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.ColumnsCount;
		}
#pragma warning restore 0169

		static Delegate cb_setColumnsCount_I;
#pragma warning disable 0169
		static Delegate GetSetColumnsCount_IHandler ()
		{
			if (cb_setColumnsCount_I == null)
				cb_setColumnsCount_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetColumnsCount_I);
			return cb_setColumnsCount_I;
		}

		static void n_SetColumnsCount_I (IntPtr jnienv, IntPtr native__this, int columnsCount)
		{
			var __this = global::Java.Lang.Object.GetObject<AppointmentPositionViewInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.ColumnsCount = columnsCount;
		}
#pragma warning restore 0169

		public virtual unsafe int ColumnsCount {
			[Register ("getColumnsCount", "()I", "GetGetColumnsCountHandler")]
			get {
				const string __id = "getColumnsCount.()I";
				// Uses the Int32 invoke variant because the Java getter returns int. A double
				// variant here would not match the "()I" signature.
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
				return __rm;
			}

			[Register ("setColumnsCount", "(I)V", "GetSetColumnsCount_IHandler")]
			set {
				const string __id = "setColumnsCount.(I)V";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			}
		}


		static Delegate cb_getId;
#pragma warning disable 0169
		static Delegate GetGetIdHandler ()
		{
			if (cb_getId == null)
				cb_getId = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, long>) n_GetId);
			return cb_getId;
		}

		static long n_GetId (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<AppointmentPositionViewInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.Id;
		}
#pragma warning restore 0169

		static Delegate cb_setId_J;
#pragma warning disable 0169
		static Delegate GetSetId_JHandler ()
		{
			if (cb_setId_J == null)
				cb_setId_J = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, long>) n_SetId_J);
			return cb_setId_J;
		}

		/// <summary>
		/// The long parameter matches J in the "(J)V" signature. On both sides, Java long and C#
		/// long are 64 bits wide, so ids are passed without narrowing.
		/// </summary>
		static void n_SetId_J (IntPtr jnienv, IntPtr native__this, long id)
		{
			var __this = global::Java.Lang.Object.GetObject<AppointmentPositionViewInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.Id = id;
		}
#pragma warning restore 0169

		/// <summary>
		/// Id is a 64-bit value carried as a JNI long, read and written with the Int64 invoke
		/// variant.
		/// </summary>
		public virtual unsafe long Id {
			[Register ("getId", "()J", "GetGetIdHandler")]
			get {
				const string __id = "getId.()J";
				var __rm = _members.InstanceMethods.InvokeVirtualInt64Method (__id, this, null);
				return __rm;
			}

			[Register ("setId", "(J)V", "GetSetId_JHandler")]
			set {
				const string __id = "setId.(J)V";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			}
		}


		static Delegate cb_getRow;
#pragma warning disable 0169
		static Delegate GetGetRowHandler ()
		{
			if (cb_getRow == null)
				cb_getRow = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, double>) n_GetRow);
			return cb_getRow;
		}

		static double n_GetRow (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<AppointmentPositionViewInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.Row;
		}
#pragma warning restore 0169

		static Delegate cb_setRow_D;
#pragma warning disable 0169
		static Delegate GetSetRow_DHandler ()
		{
			if (cb_setRow_D == null)
				cb_setRow_D = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, double>) n_SetRow_D);
			return cb_setRow_D;
		}

		static void n_SetRow_D (IntPtr jnienv, IntPtr native__this, double row)
		{
			var __this = global::Java.Lang.Object.GetObject<AppointmentPositionViewInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.Row = row;
		}
#pragma warning restore 0169

		/// <summary>
		/// Row and RowSpan mirror Column and ColumnSpan: double values, virtual JNI calls outward,
		/// and n_ callbacks inward for overrides.
		/// </summary>
		public virtual unsafe double Row {
			[Register ("getRow", "()D", "GetGetRowHandler")]
			get {
				const string __id = "getRow.()D";
				var __rm = _members.InstanceMethods.InvokeVirtualDoubleMethod (__id, this, null);
				return __rm;
			}

			[Register ("setRow", "(D)V", "GetSetRow_DHandler")]
			set {
				const string __id = "setRow.(D)V";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			}
		}


		static Delegate cb_getRowSpan;
#pragma warning disable 0169
		static Delegate GetGetRowSpanHandler ()
		{
			if (cb_getRowSpan == null)
				cb_getRowSpan = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, double>) n_GetRowSpan);
			return cb_getRowSpan;
		}

		static double n_GetRowSpan (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<AppointmentPositionViewInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.RowSpan;
		}
#pragma warning restore 0169

		static Delegate cb_setRowSpan_D;
#pragma warning disable 0169
		static Delegate GetSetRowSpan_DHandler ()
		{
			if (cb_setRowSpan_D == null)
				cb_setRowSpan_D = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, double>) n_SetRowSpan_D);
			return cb_setRowSpan_D;
		}

		static void n_SetRowSpan_D (IntPtr jnienv, IntPtr native__this, double rowSpan)
		{
			var __this = global::Java.Lang.Object.GetObject<AppointmentPositionViewInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Like the other setters, the value goes through the virtual property, so a managed
			// override or the Java setRowSpan receives it.
			__this.RowSpan = rowSpan;
		}
#pragma warning restore 0169

		public virtual unsafe double RowSpan {
			[Register ("getRowSpan", "()D", "GetGetRowSpanHandler")]
			get {
				const string __id = "getRowSpan.()D";
				var __rm = _members.InstanceMethods.InvokeVirtualDoubleMethod (__id, this, null);
				return __rm;
			}

			[Register ("setRowSpan", "(D)V", "GetSetRowSpan_DHandler")]
			set {
				// The "(D)V" signature must match the single double placed in the argument slot
				// below, or the JNI call passes a wrongly typed value.
				const string __id = "setRowSpan.(D)V";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			}
		}

	}
}
