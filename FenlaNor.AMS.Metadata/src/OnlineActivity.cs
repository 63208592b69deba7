/*
 * Wraps one online-activity RecordData in typed properties. Each getter and setter reads or writes
 * the slot picked by a field index cast to int. Enum-typed properties are stored as ints and cast
 * back on read.
 */
using System;
using DalneTor.Metadata;
using FenlaNor.AMS.Core;

namespace FenlaNor.AMS.Metadata
{
	public sealed class OnlineActivity
	{
		/// <summary>
		/// The only state. RecordData hands out this same object, so changes made through it show
		/// up in the properties. Clone copies it.
		/// </summary>
		private readonly RecordData _data;

		/// <summary>
		/// Starts a new record laid out by OnlineActivityMetadata.Invariant.
		/// </summary>
		public OnlineActivity() =>
			_data = new RecordData(OnlineActivityMetadata.Invariant);

		/// <summary>
		/// Validates the given data against the online-activity metadata, then keeps it by
		/// reference, not as a copy.
		/// </summary>
		public OnlineActivity(RecordData data)
		{
			Utilities.ValidateRecordData(data, OnlineActivityMetadata.Invariant);
			_data = data;
		}

		public static OnlineActivity Create(RecordData data) =>
			new OnlineActivity(data);

		public RecordData RecordData => _data;

		/// <summary>
		/// Goes through Create, so the cloned data passes the same validation as any other wrapped
		/// record.
		/// </summary>
		public OnlineActivity Clone() =>
			Create(_data.Clone());

		public int PersonId
		{
			get => _data.GetInt32((int)OnlineActivityFieldIndex.fldPerson);
			set => _data.SetInt32((int)OnlineActivityFieldIndex.fldPerson, value);
		}

		public int PageId
		{
			get => _data.GetInt32((int)OnlineActivityFieldIndex.fldPage);
			set => _data.SetInt32((int)OnlineActivityFieldIndex.fldPage, value);
		}

		public DateTime DateTime
		{
			get => _data.GetDateTime((int)OnlineActivityFieldIndex.fldDateTime);
			set => _data.SetDateTime((int)OnlineActivityFieldIndex.fldDateTime, value);
		}

		public string IPAddress
		{
			get => _data.GetString((int)OnlineActivityFieldIndex.fldIPAddress);
			set => _data.SetString((int)OnlineActivityFieldIndex.fldIPAddress, value);
		}

		/// <summary>
		/// Stored as an int. Reading casts any stored int to PageAction, even one with no named
		/// member.
		/// </summary>
		public PageAction Action
		{
			get => (PageAction)_data.GetInt32((int)OnlineActivityFieldIndex.fldAction);
			set => _data.SetInt32((int)OnlineActivityFieldIndex.fldAction, (int)value);
		}

		/// <summary>
		/// Same int storage as Action. Any stored int comes back as an AuditType value, named or
		/// not.
		/// </summary>
		public AuditType AuditItemId
		{
			get => (AuditType)_data.GetInt32((int)OnlineActivityFieldIndex.fldAuditItem);
			set => _data.SetInt32((int)OnlineActivityFieldIndex.fldAuditItem, (int)value);
		}

		public int KeyValue1
		{
			get => _data.GetInt32((int)OnlineActivityFieldIndex.fldKeyValue1);
			set => _data.SetInt32((int)OnlineActivityFieldIndex.fldKeyValue1, value);
		}

		public int KeyValue2
		{
			get => _data.GetInt32((int)OnlineActivityFieldIndex.fldKeyValue2);
			set => _data.SetInt32((int)OnlineActivityFieldIndex.fldKeyValue2, value);
		}

		public string Text
		{
			get => _data.GetString((int)OnlineActivityFieldIndex.fldText);
			set => _data.SetString((int)OnlineActivityFieldIndex.fldText, value);
		}

		public int CurrentRoleId
		{
			get => _data.GetInt32((int)OnlineActivityFieldIndex.fldCurrentRole);
			set => _data.SetInt32((int)OnlineActivityFieldIndex.fldCurrentRole, value);
		}

		public int CurrentRegionId
		{
			get => _data.GetInt32((int)OnlineActivityFieldIndex.fldCurrentRegion);
			set => _data.SetInt32((int)OnlineActivityFieldIndex.fldCurrentRegion, value);
		}
	}
}
