/*
 * Typed wrapper over one RecordData laid out by GACodeMetadata.Invariant. Named properties read
 * and write fixed field positions 0 to 6, and three groups of five generic integer, boolean and
 * string fields are reached by a one-based ordinal through static lookup arrays. The wrapper holds
 * no state besides the RecordData, so every setter writes straight into it.
 */
using DalneTor.Metadata;
using DalneTor.Utilities;

namespace DalneTor.GameAnalysis.Metadata
{
	public sealed class GACode
	{
		public GACode()
		{
			_data = new RecordData(GACodeMetadata.Invariant);
		}

		/// <summary>
		/// Validates against the GACode metadata, then keeps the given RecordData itself, so the
		/// caller and this object share one record.
		/// </summary>
		public GACode(RecordData data)
		{
			Utilities.ValidateRecordData(data, GACodeMetadata.Invariant);
			_data = data;
		}

		public static GACode Create(RecordData data)
		{
			return new GACode(data);
		}

		public RecordData RecordData
		{
			get
			{
				return _data;
			}
		}

		/// <summary>
		/// Wraps _data.Clone() through Create, which validates the copy again.
		/// </summary>
		public GACode Clone()
		{
			return GACode.Create(_data.Clone());
		}

		/// <summary>
		/// Positions 0 to 6 must match the order of the field array in GACodeMetadata; reordering
		/// that array would shift what these properties read.
		/// </summary>
		public int CodeTypeId
		{
			get
			{
				return _data.GetInt32(0);
			}
			set
			{
				_data.SetInt32(0, value);
			}
		}

		public int CodeId
		{
			get
			{
				return _data.GetInt32(1);
			}
			set
			{
				_data.SetInt32(1, value);
			}
		}

		public string Description
		{
			get
			{
				return _data.GetString(2);
			}
			set
			{
				_data.SetString(2, value);
			}
		}

		public string ExportCode1
		{
			get
			{
				return _data.GetString(3);
			}
			set
			{
				_data.SetString(3, value);
			}
		}

		public int SortOrder
		{
			get
			{
				return _data.GetInt32(4);
			}
			set
			{
				_data.SetInt32(4, value);
			}
		}

		public bool Default
		{
			get
			{
				return _data.GetBoolean(5);
			}
			set
			{
				_data.SetBoolean(5, value);
			}
		}

		public bool Active
		{
			get
			{
				return _data.GetBoolean(6);
			}
			set
			{
				_data.SetBoolean(6, value);
			}
		}

		/// <summary>
		/// Maps ordinals 1 to 5 onto the five integer fields; the boolean and string arrays below
		/// follow the same pattern.
		/// </summary>
		private static readonly GACodeFieldIndex[] _integerFieldIndexes = new GACodeFieldIndex[]
			{
				GACodeFieldIndex.fldInteger1,
				GACodeFieldIndex.fldInteger2,
				GACodeFieldIndex.fldInteger3,
				GACodeFieldIndex.fldInteger4,
				GACodeFieldIndex.fldInteger5
			};

		public static GACodeFieldIndex[] GetIntegerFieldIndexes()
		{
			// Hands out the result of CloneFieldIndexArray rather than the static array that the
			// ordinal accessors index into.
			return Utilities.CloneFieldIndexArray<GACodeFieldIndex>(GACode._integerFieldIndexes);
		}

		/// <summary>
		/// Ordinal 3 becomes array slot 2, which is fldInteger3. Ordinals outside 1 to 5 throw
		/// IndexOutOfRangeException, and int.MinValue throws OverflowException from the checked
		/// subtraction.
		/// </summary>
		public void SetIntegerByOrdinal(int oneBasedOrdinal, int value)
		{
			_data.SetInt32((int)_integerFieldIndexes[(checked(oneBasedOrdinal - 1))], value);
		}

		public int GetIntegerByOrdinal(int oneBasedOrdinal)
		{
			return _data.GetInt32((int)_integerFieldIndexes[(checked(oneBasedOrdinal - 1))]);
		}

		private static readonly GACodeFieldIndex[] _booleanFieldIndexes = new GACodeFieldIndex[]
			{
				GACodeFieldIndex.fldBoolean1,
				GACodeFieldIndex.fldBoolean2,
				GACodeFieldIndex.fldBoolean3,
				GACodeFieldIndex.fldBoolean4,
				GACodeFieldIndex.fldBoolean5
			};

		public static GACodeFieldIndex[] GetBooleanFieldIndexes()
		{
			return Utilities.CloneFieldIndexArray<GACodeFieldIndex>(GACode._booleanFieldIndexes);
		}

		public void SetBooleanByOrdinal(int oneBasedOrdinal, bool value)
		{
			_data.SetBoolean((int)_booleanFieldIndexes[(checked(oneBasedOrdinal - 1))], value);
		}

		public bool GetBooleanByOrdinal(int oneBasedOrdinal)
		{
			return _data.GetBoolean((int)_booleanFieldIndexes[(checked(oneBasedOrdinal - 1))]);
		}

		private static readonly GACodeFieldIndex[] _stringFieldIndexes = new GACodeFieldIndex[]
			{
				GACodeFieldIndex.fldString1,
				GACodeFieldIndex.fldString2,
				GACodeFieldIndex.fldString3,
				GACodeFieldIndex.fldString4,
				GACodeFieldIndex.fldString5
			};

		public static GACodeFieldIndex[] GetStringFieldIndexes()
		{
			return Utilities.CloneFieldIndexArray<GACodeFieldIndex>(GACode._stringFieldIndexes);
		}

		public void SetStringByOrdinal(int oneBasedOrdinal, string value)
		{
			_data.SetString((int)_stringFieldIndexes[(checked(oneBasedOrdinal - 1))], value);
		}

		public string GetStringByOrdinal(int oneBasedOrdinal)
		{
			return _data.GetString((int)_stringFieldIndexes[(checked(oneBasedOrdinal - 1))]);
		}

		/// <summary>
		/// Set only in a constructor; readonly fixes the reference, not the record's contents.
		/// </summary>
		private readonly RecordData _data;
	}
}
