/*
 * Stores one record's field values in up to four typed arrays, one per storage type, rather than
 * one object per field. Boolean, Byte, Int16 and Int32 share the Int32 array, and Single and
 * Double share the Double array. String and Binary (as Base64 text) share the String array, and
 * DateTime has its own. The metadata's FieldIndexWithinStorageType maps a field position to its
 * slot in the matching array. A public record starts as a copy of the metadata's default record,
 * which CreateDefaultRecord fills from each field's DefaultValue.
 */
using StorageType = DalneTor.Metadata.RecordDataStorageType;
using System;

namespace DalneTor.Metadata
{
	// Contains variable record data, unique to each record instance.
	public sealed class RecordData
	{
		/// <summary>
		/// This instance is shared by records of the same type. CopyValuesFrom and
		/// RecordDataComparer require both records to hold the very same instance.
		/// </summary>
		private readonly RecordInvariantMetadata _invariantMetadata;
		/// <summary>
		/// Each array is null when no field uses that storage type, because AllocateValues returns
		/// null for a zero count.
		/// </summary>
		private readonly Int32[] _valuesInt32;
		private readonly Double[] _valuesDouble;
		private readonly String[] _valuesString;
		private readonly DateTime[] _valuesDateTime;

		// Record data objects are always accompanied by invariant record metadata objects, containing statically defined invariant information about the record data.
		public RecordData(RecordInvariantMetadata invariantMetadata)
			: this(invariantMetadata.DefaultRecord)
		{
		}

		// Create a clone of an existing record data that may have already been modified.
		private RecordData(RecordData cloneFrom)
		{
			_invariantMetadata = cloneFrom.InvariantMetadata;
			// The Int32 and Double arrays hold primitives, so Buffer.BlockCopy copies them as raw
			// bytes. The String and DateTime arrays go through Array.Copy, which copies references
			// to the same immutable strings.
			_valuesInt32 = CloneValuesBlockCopy(cloneFrom._valuesInt32, sizeof(Int32));
			_valuesDouble = CloneValuesBlockCopy(cloneFrom._valuesDouble, sizeof(Double));
			_valuesString = CloneValuesArrayCopy(cloneFrom._valuesString);
			_valuesDateTime = CloneValuesArrayCopy(cloneFrom._valuesDateTime);
		}

		// Used internally by RecordInvariantMetadata to create the default record.
		internal static RecordData CreateDefaultRecord(RecordInvariantMetadata invariantMetadata, int[] fieldCountByStorageType)
		{
			return new RecordData(invariantMetadata, fieldCountByStorageType);
		}

		/// <summary>
		/// fieldCountByStorageType is indexed by the numeric value of RecordDataStorageType. For
		/// example, entry [(int)StorageType.Double] gives the length of the Double array.
		/// </summary>
		private RecordData(RecordInvariantMetadata invariantMetadata, int[] fieldCountByStorageType)
		{
			_invariantMetadata = invariantMetadata;
			_valuesInt32 = AllocateValues<Int32>(fieldCountByStorageType[(int)StorageType.Int32]);
			_valuesDouble = AllocateValues<Double>(fieldCountByStorageType[(int)StorageType.Double]);
			_valuesString = AllocateValues<String>(fieldCountByStorageType[(int)StorageType.String]);
			_valuesDateTime = AllocateValues<DateTime>(fieldCountByStorageType[(int)StorageType.DateTime]);

			// Initialize field values to their defaults.
			int fieldCount = invariantMetadata.Fields.Count;
			for (int fieldIndex = 0; fieldIndex < fieldCount; fieldIndex = checked(fieldIndex + 1))
			{
				// Defaults go through SetValueInternal, so they skip the field's security handler
				// and are converted to the storage form; a Binary default becomes Base64 text.
				SetDefaultValue(fieldIndex);
			}
		}

		// Returns an object containing all metadata that is constant across all record instances.
		public RecordInvariantMetadata InvariantMetadata
		{
			get
			{
				return _invariantMetadata;
			}
		}

		// Supports setting and getting each field value declared in metadata.
		public void SetBoolean(int fieldIndex, Boolean value)
		{
			// Callers must pick the accessor that matches the field's DataType. These accessors
			// only look up the slot: they neither check the type nor call the security handler.
			_valuesInt32[_invariantMetadata.FieldIndexWithinStorageType[fieldIndex]] = (value) ? 1 : 0;
		}

		public Boolean GetBoolean(int fieldIndex)
		{
			return _valuesInt32[_invariantMetadata.FieldIndexWithinStorageType[fieldIndex]] != 0;
		}

		public void SetByte(int fieldIndex, Byte value)
		{
			_valuesInt32[_invariantMetadata.FieldIndexWithinStorageType[fieldIndex]] = value;
		}

		public Byte GetByte(int fieldIndex)
		{
			// The checked cast throws OverflowException if the slot holds a value outside 0 to
			// 255, for example 300 written to the same slot through SetInt32.
			return checked((Byte)_valuesInt32[_invariantMetadata.FieldIndexWithinStorageType[fieldIndex]]);
		}

		public void SetInt16(int fieldIndex, Int16 value)
		{
			_valuesInt32[_invariantMetadata.FieldIndexWithinStorageType[fieldIndex]] = value;
		}

		public Int16 GetInt16(int fieldIndex)
		{
			return checked((Int16)_valuesInt32[_invariantMetadata.FieldIndexWithinStorageType[fieldIndex]]);
		}

		public void SetInt32(int fieldIndex, Int32 value)
		{
			_valuesInt32[_invariantMetadata.FieldIndexWithinStorageType[fieldIndex]] = value;
		}

		public Int32 GetInt32(int fieldIndex)
		{
			return _valuesInt32[_invariantMetadata.FieldIndexWithinStorageType[fieldIndex]];
		}

		public void SetSingle(int fieldIndex, Single value)
		{
			_valuesDouble[_invariantMetadata.FieldIndexWithinStorageType[fieldIndex]] = value;
		}

		public Single GetSingle(int fieldIndex)
		{
			// Single values are stored widened to double and narrowed back here, so they
			// round-trip unchanged.
			return (Single)_valuesDouble[_invariantMetadata.FieldIndexWithinStorageType[fieldIndex]];
		}

		public void SetDouble(int fieldIndex, Double value)
		{
			_valuesDouble[_invariantMetadata.FieldIndexWithinStorageType[fieldIndex]] = value;
		}

		public Double GetDouble(int fieldIndex)
		{
			return _valuesDouble[_invariantMetadata.FieldIndexWithinStorageType[fieldIndex]];
		}

		public void SetString(int fieldIndex, String value)
		{
			_valuesString[_invariantMetadata.FieldIndexWithinStorageType[fieldIndex]] = value;
		}

		public String GetString(int fieldIndex)
		{
			return _valuesString[_invariantMetadata.FieldIndexWithinStorageType[fieldIndex]];
		}

		public void SetDateTime(int fieldIndex, DateTime value)
		{
			_valuesDateTime[_invariantMetadata.FieldIndexWithinStorageType[fieldIndex]] = value;
		}

		public DateTime GetDateTime(int fieldIndex)
		{
			return _valuesDateTime[_invariantMetadata.FieldIndexWithinStorageType[fieldIndex]];
		}

		public void SetBinary(int fieldIndex, Byte[] value)
		{
			// Binary values are kept as Base64 text in the String array. A null array makes
			// Convert.ToBase64String throw ArgumentNullException.
			_valuesString[_invariantMetadata.FieldIndexWithinStorageType[fieldIndex]] = Convert.ToBase64String(value);
		}

		public Byte[] GetBinary(int fieldIndex)
		{
			// Decoding creates a new byte array on every call, so changing the returned array does
			// not change the record.
			return Convert.FromBase64String(_valuesString[_invariantMetadata.FieldIndexWithinStorageType[fieldIndex]]);
		}

		public void SetValue(int fieldIndex, object value)
		{
			var field = _invariantMetadata.Fields[fieldIndex];		// get the field declaration
			// The break makes the body run at most once, so this acts as a single check. When a
			// handler is present, the incoming value is replaced by ClearValue's result before it
			// is converted and stored.
			while (field.Security != null)		// has a security handler?
			{
				value = field.Security.ClearValue(this, value);		// use the registered security handler to clear the value for internal use
				break;
			}
			SetValueInternal(fieldIndex, value);
		}

		public object GetValue(int fieldIndex)
		{
			var field = _invariantMetadata.Fields[fieldIndex];		// get the field declaration
			object typedValue = GetValueInternal(fieldIndex);
			// The handler is applied after conversion, so SecureValue receives the typed value,
			// such as a Boolean rather than the stored 0 or 1.
			while (field.Security != null)		// has a security handler?
			{
				typedValue = field.Security.SecureValue(this, typedValue);			// use the registered security handler to secure the value for external use
				break;
			}
			return typedValue;
		}

		public void SetDefaultValue(int fieldIndex)
		{
			SetValueInternal(fieldIndex, _invariantMetadata.Fields[fieldIndex].DefaultValue);
		}

		/// <summary>
		/// Accepts any value Convert can turn into the field's type. For an Int16 field, "12"
		/// becomes 12, while 40000 throws OverflowException. A Binary value must be a byte array;
		/// anything else throws InvalidCastException.
		/// </summary>
		private void SetValueInternal(int fieldIndex, object value)
		{
			var dataType = _invariantMetadata.Fields[fieldIndex].DataType;
			var fieldIndexWithinStorageType = _invariantMetadata.FieldIndexWithinStorageType[fieldIndex];
			switch (dataType)
			{
				case FieldType.Boolean:
					_valuesInt32[fieldIndexWithinStorageType] = Convert.ToBoolean(value)
						? 1
						: 0;
					break;
				case FieldType.Byte:
					_valuesInt32[fieldIndexWithinStorageType] = Convert.ToByte(value);
					break;
				case FieldType.Int16:
					_valuesInt32[fieldIndexWithinStorageType] = Convert.ToInt16(value);
					break;
				case FieldType.Int32:
					_valuesInt32[fieldIndexWithinStorageType] = Convert.ToInt32(value);
					break;
				case FieldType.Single:
					_valuesDouble[fieldIndexWithinStorageType] = Convert.ToSingle(value);
					break;
				case FieldType.Double:
					_valuesDouble[fieldIndexWithinStorageType] = Convert.ToDouble(value);
					break;
				case FieldType.String:
					_valuesString[fieldIndexWithinStorageType] = Convert.ToString(value);
					break;
				case FieldType.DateTime:
					_valuesDateTime[fieldIndexWithinStorageType] = Convert.ToDateTime(value);
					break;
				case FieldType.Binary:
					_valuesString[fieldIndexWithinStorageType] = Convert.ToBase64String((byte[])value);
					break;
				default:
					throw new InvalidOperationException("Unexpected field type = " + dataType);
			}
		}

		/// <summary>
		/// Reverses SetValueInternal's storage form and boxes the result with the CLR type that
		/// FieldTypeToType gives for the field.
		/// </summary>
		private object GetValueInternal(int fieldIndex)
		{
			var dataType = _invariantMetadata.Fields[fieldIndex].DataType;
			var fieldIndexWithinStorageType = _invariantMetadata.FieldIndexWithinStorageType[fieldIndex];
			switch (dataType)
			{
				case FieldType.Boolean:
					return _valuesInt32[fieldIndexWithinStorageType] != 0;
				case FieldType.Byte:
					return checked((Byte)_valuesInt32[fieldIndexWithinStorageType]);
				case FieldType.Int16:
					return checked((Int16)_valuesInt32[fieldIndexWithinStorageType]);
				case FieldType.Int32:
					return _valuesInt32[fieldIndexWithinStorageType];
				case FieldType.Single:
					return (Single)_valuesDouble[fieldIndexWithinStorageType];
				case FieldType.Double:
					return _valuesDouble[fieldIndexWithinStorageType];
				case FieldType.String:
					return _valuesString[fieldIndexWithinStorageType];
				case FieldType.DateTime:
					return _valuesDateTime[fieldIndexWithinStorageType];
				case FieldType.Binary:
					return Convert.FromBase64String(_valuesString[fieldIndexWithinStorageType]);
				default:
					throw new InvalidOperationException("Unexpected field type = " + dataType);
			}
		}

		// Create a clone of an existing record data that may have already been modified.
		public RecordData Clone()
		{
			return new RecordData(this);
		}

		// Copies all metadata values from another existing record data that may have already been modified.
		// Record data objects being copied need to be compatible, i.e., have identical record invariant metadata.
		public void CopyValuesFrom(RecordData copyFrom)
		{
			if (copyFrom == null)
			{
				throw new ArgumentNullException("copyFrom");
			}
			if (!Object.ReferenceEquals(_invariantMetadata, copyFrom.InvariantMetadata))
			{
				throw new ArgumentException("Incompatible record type", "copyFrom");
			}
			// Records built from the same metadata start from the same default record, so their
			// arrays share lengths and null pattern. Each array can therefore be copied element
			// for element.
			CopyValuesBlockCopy(copyFrom._valuesInt32, _valuesInt32, sizeof(Int32));
			CopyValuesBlockCopy(copyFrom._valuesDouble, _valuesDouble, sizeof(Double));
			CopyValuesArrayCopy(copyFrom._valuesString, _valuesString);
			CopyValuesArrayCopy(copyFrom._valuesDateTime, _valuesDateTime);
		}

		/// <summary>
		/// Maps each supported FieldType to the exact CLR type of its boxed values. CheckField
		/// compares default values against this type by equality. Any other value, such as
		/// FieldType.None, throws ArgumentOutOfRangeException.
		/// </summary>
		public static Type FieldTypeToType(FieldType value)
		{
			switch (value)
			{
				case FieldType.Boolean:
					return typeof(bool);
				case FieldType.Byte:
					return typeof(byte);
				case FieldType.Int16:
					return typeof(Int16);
				case FieldType.Int32:
					return typeof(Int32);
				case FieldType.Single:
					return typeof(float);
				case FieldType.Double:
					return typeof(double);
				case FieldType.String:
					return typeof(String);
				case FieldType.DateTime:
					return typeof(DateTime);
				case FieldType.Binary:
					return typeof(byte[]);
				default:
					throw new ArgumentOutOfRangeException("value", "Unexpected field type = " + value);
			}
		}

		/// <summary>
		/// Reverses FieldTypeToType for the nine supported CLR types. Any other type, including
		/// nullable and enum types, returns FieldType.None instead of throwing.
		/// </summary>
		public static FieldType TypeToFieldType(Type value)
		{
			if (value == typeof(Int32))
			{
				return FieldType.Int32;
			}
			if (value == typeof(String))
			{
				return FieldType.String;
			}
			if (value == typeof(Boolean))
			{
				return FieldType.Boolean;
			}
			if (value == typeof(DateTime))
			{
				return FieldType.DateTime;
			}
			if (value == typeof(Double))
			{
				return FieldType.Double;
			}
			if (value == typeof(Byte))
			{
				return FieldType.Byte;
			}
			if (value == typeof(Int16))
			{
				return FieldType.Int16;
			}
			if (value == typeof(Single))
			{
				return FieldType.Single;
			}
			if (value == typeof(byte[]))
			{
				return FieldType.Binary;
			}
			return FieldType.None;
		}

		/// <summary>
		/// Returns null, not an empty array, for counts of zero or less. The clone and copy helpers
		/// below treat null as meaning no fields of that storage type.
		/// </summary>
		private static T[] AllocateValues<T>(int count)
		{
			if (count <= 0)
			{
				return null;
			}
			return new T[count];
		}

		private static T[] CloneValuesBlockCopy<T>(T[] value, int sizeT)
		{
			if (value == null)
			{
				return null;
			}
			var clone = new T[value.Length];
			// BlockCopy counts bytes, so the element count is multiplied by the element size. The
			// checked multiplication throws on overflow instead of wrapping.
			Buffer.BlockCopy(value, 0, clone, 0, checked(value.Length * sizeT));
			return clone;
		}

		private static void CopyValuesBlockCopy(Array from, Array to, int sizeT)
		{
			if (from == null)
			{
				return;
			}
			Buffer.BlockCopy(from, 0, to, 0, checked(from.Length * sizeT));
		}

		private static T[] CloneValuesArrayCopy<T>(T[] value)
		{
			if (value == null)
			{
				return null;
			}
			var clone = new T[value.Length];
			Array.Copy(value, 0, clone, 0, value.Length);
			return clone;
		}

		private static void CopyValuesArrayCopy(Array from, Array to)
		{
			if (from == null)
			{
				return;
			}
			// The destination must have at least from.Length elements. This holds when both
			// records share metadata.
			Array.Copy(from, 0, to, 0, from.Length);
		}
	}
}
