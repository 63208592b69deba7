using System;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Reporting;

namespace FenlaNor.AMS.ReportEngine
{
	/// <summary>
	/// One value a report can bind to: its key (the name after "Item."), the text shown to the
	/// report author, its value type, the layout it belongs to (0 for none), the code type of its
	/// values, and the breakdown fields it is read from.
	/// </summary>
	public sealed class ReportBindingItem
	{
		/// <summary>No items.</summary>
		public static readonly ReportBindingItem[] None = new ReportBindingItem[0];

		private readonly string _key;
		private readonly string _text;
		private readonly FPValueType _fieldType;
		private readonly int _parentLayoutId;
		private readonly int _codeTypeId;
		private readonly ReportBindingReference[] _references;

		public ReportBindingItem(string key, string text, FPValueType fieldType, int parentLayoutId, int codeTypeId, params ReportBindingReference[] references)
		{
			_key = key;
			_text = text;
			_fieldType = fieldType;
			_parentLayoutId = parentLayoutId;
			_codeTypeId = codeTypeId;
			_references = references ?? ReportBindingReference.None;
		}

		/// <summary>
		/// A built-in item: it belongs to no layout, and the flags name the code type of its values
		/// (AMS for none). isLayoutField is false for every built-in item.
		/// </summary>
		public ReportBindingItem(string key, string text, FPValueType fieldType, bool isLayoutField, DataBindingFlags flags, params ReportBindingReference[] references)
			: this(key, text, fieldType, 0, (int)flags, references)
		{
		}

		public string Key { get { return _key; } }

		public string Text { get { return _text; } }

		public FPValueType FieldType { get { return _fieldType; } }

		public int ParentLayoutId { get { return _parentLayoutId; } }

		public int CodeTypeId { get { return _codeTypeId; } }

		public ReportBindingReference[] References { get { return _references; } }

		/// <summary>
		/// The record column the item reads when it has one reference of one field; otherwise -1,
		/// or an exception when throwIfNone is set.
		/// </summary>
		public int GetSingleMetadataFieldIndex(bool throwIfNone)
		{
			if (_references.Length == 1 && _references[0].MetadataFieldIndexes.Length == 1)
				return _references[0].MetadataFieldIndexes[0];

			if (throwIfNone)
				throw new InvalidOperationException("Binding item has no single metadata field = " + _key);
			return -1;
		}

		/// <summary>
		/// The join field id of the item's one reference; otherwise -1, or an exception when
		/// throwIfNone is set.
		/// </summary>
		public int GetSingleJoinFieldId(bool throwIfNone)
		{
			if (_references.Length == 1)
				return _references[0].JoinFieldId;

			if (throwIfNone)
				throw new InvalidOperationException("Binding item has no single join field = " + _key);
			return -1;
		}
	}

	/// <summary>
	/// Where a binding item's value comes from: a breakdown type and the path of metadata field
	/// indexes within it (one index for a plain column, more to follow a link), and the join field
	/// id used when joining on it (-1 for none).
	/// </summary>
	public sealed class ReportBindingReference
	{
		/// <summary>No references.</summary>
		public static readonly ReportBindingReference[] None = new ReportBindingReference[0];

		private readonly ReportBreakdownType _breakdownType;
		private readonly int[] _metadataFieldIndexes;
		private readonly int _joinFieldId;

		public ReportBindingReference(ReportBreakdownType breakdownType, params int[] metadataFieldIndexes)
		{
			_breakdownType = breakdownType;
			_metadataFieldIndexes = metadataFieldIndexes ?? new int[0];
			_joinFieldId = -1;
		}

		public ReportBindingReference(ReportBreakdownType breakdownType, int metadataFieldIndex, int joinFieldId)
		{
			_breakdownType = breakdownType;
			_metadataFieldIndexes = new int[] { metadataFieldIndex };
			_joinFieldId = joinFieldId;
		}

		public ReportBreakdownType BreakdownType { get { return _breakdownType; } }

		public int[] MetadataFieldIndexes { get { return _metadataFieldIndexes; } }

		public int JoinFieldId { get { return _joinFieldId; } }
	}

	/// <summary>
	/// The code type of a built-in binding item's values, as a code type id; AMS marks an item
	/// whose values are not codes.
	/// </summary>
	public enum DataBindingFlags
	{
		AMS = FPCodeTypeId.Unknown,
		MaritalStatus = FPCodeTypeId.MaritalStatus,
		State = FPCodeTypeId.State,
		Gender = FPCodeTypeId.Gender,
		Country = FPCodeTypeId.Country,
		Relationship = FPCodeTypeId.EmergencyRelationship,
		EthnicOrigin = FPCodeTypeId.EthnicOrigin,
		Location = FPCodeTypeId.Location,
		ActualRPE = FPCodeTypeId.SandCActualRPECodes,
		PredictedRPE = FPCodeTypeId.SandCPlannedRPECodes,
	}
}
