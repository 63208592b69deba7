/*
 * Orders RecordData instances by comparing field values one at a time and returning the first
 * non-zero result. It compares either all fields in declaration order or a chosen list of field
 * positions. Null records sort before non-null ones, and both records must share the same metadata
 * instance (the comparer's own, if it was given one). Each field is read through the typed getter
 * that matches its DataType. Binary fields are ordered by length first, then byte by byte.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace DalneTor.Metadata
{
	public sealed class RecordDataComparer : IComparer<RecordData>, IComparer
	{
		private readonly RecordInvariantMetadata _metadata;
		private readonly int[] _fieldIndexes;

		public RecordDataComparer()
			: this(null, null)
		{
		}

		public RecordDataComparer(RecordInvariantMetadata metadata)
			: this(metadata, null)
		{
		}

		/// <summary>
		/// The positions are copied into a private array and checked against the metadata's field
		/// count up front, so later changes to the caller's sequence have no effect. A null
		/// sequence means all fields, and an empty one makes every pair of records compare equal.
		/// </summary>
		public RecordDataComparer(RecordInvariantMetadata metadata, IEnumerable<int> fieldIndexes)
		{
			_metadata = metadata;
			if (fieldIndexes != null)
			{
				if (metadata == null)
				{
					throw new ArgumentException("Field indexes specified but no metadata specified");
				}
				int fieldCount = metadata.Fields.Count;
				var indexListCopy = new List<int>();
				foreach (int index in fieldIndexes)
				{
					if (index < 0 || index >= fieldCount)
					{
						throw new ArgumentException("Field index out of range", "fieldIndexes");
					}
					indexListCopy.Add(index);
				}
				_fieldIndexes = indexListCopy.ToArray();
			}
		}

		public int Compare(RecordData value1, RecordData value2)
		{
			// The same reference, including two nulls, returns 0 before any null or metadata
			// check.
			if (Object.ReferenceEquals(value1, value2))
			{
				return 0;
			}
			if (value1 == null)
			{
				return -1;
			}
			if (value2 == null)
			{
				return +1;
			}

			// Make sure both arguments have matching metadata.
			RecordInvariantMetadata metadataInstance;
			if (_metadata == null)
			{
				if (!Object.ReferenceEquals(value1.InvariantMetadata, value2.InvariantMetadata))
				{
					throw new ArgumentException("Incompatible record type", "value1");
				}
				metadataInstance = value1.InvariantMetadata;
			}
			else
			{
				if (!Object.ReferenceEquals(value1.InvariantMetadata, _metadata))
				{
					throw new ArgumentException("Incompatible record type", "value1");
				}
				if (!Object.ReferenceEquals(value2.InvariantMetadata, _metadata))
				{
					throw new ArgumentException("Incompatible record type", "value2");
				}
				metadataInstance = _metadata;
			}

			int fieldCount;
			if (_fieldIndexes == null)
			{
				fieldCount = metadataInstance.Fields.Count;
			}
			else
			{
				fieldCount = _fieldIndexes.Length;
			}

			// The order is lexicographic. With fields (Name, Age), the records ("Ann", 40) and
			// ("Ann", 30) tie on Name, so Age decides and the result is positive.
			for (int index = 0; index < fieldCount; index = checked(index + 1))
			{
				int fieldIndex;
				if (_fieldIndexes == null)
				{
					fieldIndex = index;
				}
				else
				{
					fieldIndex = _fieldIndexes[index];
				}
				FieldType type = metadataInstance.Fields[fieldIndex].DataType;
				int subCompare;
				switch (type)
				{
					case FieldType.Boolean:
						// Boolean.CompareTo orders false before true.
						subCompare = value1.GetBoolean(fieldIndex).CompareTo(value2.GetBoolean(fieldIndex));
						break;
					case FieldType.Byte:
						subCompare = value1.GetByte(fieldIndex).CompareTo(value2.GetByte(fieldIndex));
						break;
					case FieldType.Int16:
						subCompare = value1.GetInt16(fieldIndex).CompareTo(value2.GetInt16(fieldIndex));
						break;
					case FieldType.Int32:
						subCompare = value1.GetInt32(fieldIndex).CompareTo(value2.GetInt32(fieldIndex));
						break;
					case FieldType.Single:
						subCompare = value1.GetSingle(fieldIndex).CompareTo(value2.GetSingle(fieldIndex));
						break;
					case FieldType.Double:
						subCompare = value1.GetDouble(fieldIndex).CompareTo(value2.GetDouble(fieldIndex));
						break;
					case FieldType.String:
						// String.Compare uses culture-sensitive ordering and sorts null before any
						// value.
						subCompare = String.Compare(value1.GetString(fieldIndex), value2.GetString(fieldIndex));
						break;
					case FieldType.DateTime:
						subCompare = value1.GetDateTime(fieldIndex).CompareTo(value2.GetDateTime(fieldIndex));
						break;
					case FieldType.Binary:
						subCompare = CompareByteArrays(value1.GetBinary(fieldIndex), value2.GetBinary(fieldIndex));
						break;
					default:
						throw new InvalidOperationException("Unexpected field type = " + type);
				}
				if (subCompare != 0)
				{
					return subCompare;
				}
			}
			return 0;
		}

		/// <summary>
		/// Null arrays sort before non-null ones, and two nulls compare equal.
		/// </summary>
		public static int CompareByteArrays(byte[] value1, byte[] value2)
		{
			if (value1 == null)
			{
				if (value2 == null)
				{
					return 0;
				}
				return -1;
			}
			if (value2 == null)
			{
				return +1;
			}
			return CompareByteArraysNotNull(value1, value2);
		}

		/// <summary>
		/// Length decides before content, so [9] sorts before [1, 2, 3] because 1 &lt; 3, even
		/// though 9 &gt; 1. Arrays of equal length are compared element by element as unsigned
		/// bytes.
		/// </summary>
		private static int CompareByteArraysNotNull(byte[] value1, byte[] value2)
		{
			// Attempt comparison based on content.
			int valueLength = value1.Length;
			int compare = valueLength.CompareTo(value2.Length);
			if (compare == 0)		// if same size, compare each element
			{
				for (int index = 0; index < valueLength; index = checked(index + 1))
				{
					compare = value1[index].CompareTo(value2[index]);
					if (compare != 0)
					{
						break;
					}
				}
			}
			return compare;
		}

		/// <summary>
		/// Both arguments are cast, so any non-null object that is not a RecordData throws
		/// InvalidCastException.
		/// </summary>
		int IComparer.Compare(object value1, object value2)
		{
			return Compare((RecordData)value1, (RecordData)value2);
		}
	}
}
