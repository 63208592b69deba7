/*
 * CodeType is a typed view over one RecordData laid out by CodeTypeMetadata.Invariant. Each
 * property reads or writes one field at its CodeTypeFieldIndex position, and the class holds no
 * state beyond that record. A record handed in from outside is checked against the same metadata
 * before it is kept. Clone copies the record and wraps the copy again through Create.
 */
using System;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
	public sealed class CodeType
	{
		private readonly RecordData _data;

		public CodeType()
		{
			_data = new RecordData(CodeTypeMetadata.Invariant);
		}

		public CodeType(RecordData data)
		{
			// Validation runs before the assignment, so _data is set only after the check against
			// the CodeType metadata returns.
			Utilities.ValidateRecordData(data, CodeTypeMetadata.Invariant);
			_data = data;
		}

		public static CodeType Create(RecordData data)
		{
			return new CodeType(data);
		}

		public RecordData RecordData
		{
			get { return _data; }
		}

		/// <summary>
		/// Clone goes through Create, so the copied data passes the same validation as data
		/// supplied from outside.
		/// </summary>
		public CodeType Clone()
		{
			return Create(_data.Clone());
		}

		public Int32 CodeTypeId
		{
			get { return _data.GetInt32((Int32)CodeTypeFieldIndex.fldCodeType); }
			set { _data.SetInt32((Int32)CodeTypeFieldIndex.fldCodeType, value); }
		}

		public String Description
		{
			get { return _data.GetString((Int32)CodeTypeFieldIndex.fldDescription); }
			set { _data.SetString((Int32)CodeTypeFieldIndex.fldDescription, value); }
		}

		public Boolean IsSystemOnly
		{
			get { return _data.GetBoolean((Int32)CodeTypeFieldIndex.fldIsSystemOnly); }
			set { _data.SetBoolean((Int32)CodeTypeFieldIndex.fldIsSystemOnly, value); }
		}

		public Boolean UseForCodeTypeDropDown
		{
			get { return _data.GetBoolean((Int32)CodeTypeFieldIndex.fldUseForCodeTypeDropDown); }
			set { _data.SetBoolean((Int32)CodeTypeFieldIndex.fldUseForCodeTypeDropDown, value); }
		}

		public Int32 SortOrder
		{
			get { return _data.GetInt32((Int32)CodeTypeFieldIndex.fldSortOrder); }
			set { _data.SetInt32((Int32)CodeTypeFieldIndex.fldSortOrder, value); }
		}

		/// <summary>
		/// Stored as an Int32 field; the getter casts whatever integer is stored back to
		/// FPValueType, and a C# enum cast does not check that the value is a defined member.
		/// </summary>
		public FPValueType ValueType
		{
			get { return (FPValueType)_data.GetInt32((Int32)CodeTypeFieldIndex.fldValueType); }
			set { _data.SetInt32((Int32)CodeTypeFieldIndex.fldValueType, (Int32)value); }
		}

		public Boolean IsActive
		{
			get { return _data.GetBoolean((Int32)CodeTypeFieldIndex.fldIsActive); }
			set { _data.SetBoolean((Int32)CodeTypeFieldIndex.fldIsActive, value); }
		}

		public Boolean HasColors
		{
			get { return _data.GetBoolean((Int32)CodeTypeFieldIndex.fldHasColors); }
			set { _data.SetBoolean((Int32)CodeTypeFieldIndex.fldHasColors, value); }
		}
	}
}
