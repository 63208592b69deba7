/*
 * Wraps a tblSiteReference row, held as RecordData, in typed properties and builds the table's
 * static metadata. Each property reads or writes one slot of RecordData by position. Those
 * positions follow the order of the array in GetFields, so fldName is slot 1 and fldIsActive slot
 * 2, though the properties are declared in another order. SiteReferenceMetadata builds its
 * invariant metadata once, when the type is initialized, and both constructors bind to that
 * instance.
 */
using System;
using DalneTor.Core;
using DalneTor.Metadata;

namespace FenlaNor.Central.Metadata
{
	public sealed class SiteReference
	{
		private readonly RecordData _data;

		public SiteReference()
		{
			_data = new RecordData(SiteReferenceMetadata.Invariant);
		}

		/// <summary>
		/// Passes data through Utilities.ValidateRecordData against SiteReferenceMetadata.Invariant
		/// before keeping it as the store behind every property.
		/// </summary>
		public SiteReference(RecordData data)
		{
			Utilities.ValidateRecordData(data, SiteReferenceMetadata.Invariant);
			_data = data;
		}

		public static SiteReference Create(RecordData data)
		{
			return new SiteReference(data);
		}

		public RecordData RecordData
		{
			get { return _data; }
		}

		/// <summary>
		/// Slot 0 is the first entry in GetFields; reordering that array means changing every index
		/// in these accessors.
		/// </summary>
		public int SiteReferenceId
		{
			get { return _data.GetInt32(0); }
			set { _data.SetInt32(0, value); }
		}

		public bool IsActive
		{
			get { return _data.GetBoolean(2); }
			set { _data.SetBoolean(2, value); }
		}

		public string Name
		{
			get { return _data.GetString(1); }
			set { _data.SetString(1, value); }
		}

		public string Description
		{
			get { return _data.GetString(3); }
			set { _data.SetString(3, value); }
		}

		public int ForeColorArgb
		{
			get { return _data.GetInt32(4); }
			set { _data.SetInt32(4, value); }
		}

		public int BackColorArgb
		{
			get { return _data.GetInt32(5); }
			set { _data.SetInt32(5, value); }
		}

		public string LogCloudUrl
		{
			get { return _data.GetString(6); }
			set { _data.SetString(6, value); }
		}

		public int LogCloudEncryptionVersion
		{
			get { return _data.GetInt32(7); }
			set { _data.SetInt32(7, value); }
		}

		public string LogCloudEncryptionKey
		{
			get { return _data.GetString(8); }
			set { _data.SetString(8, value); }
		}
	}

	public static class SiteReferenceMetadata
	{
		public const string TableName = "tblSiteReference";

		public static class FieldNames
		{
			public const string fldSiteReferenceId = "fldSiteReferenceId";
			public const string fldName = "fldName";
			public const string fldIsActive = "fldIsActive";
			public const string fldDescription = "fldDescription";
			public const string fldForeColorArgb = "fldForeColorArgb";
			public const string fldBackColorArgb = "fldBackColorArgb";
			public const string fldLogCloudUrl = "fldLogCloudUrl";
			public const string fldLogCloudEncryptionVersion = "fldLogCloudEncryptionVersion";
			public const string fldLogCloudEncryptionKey = "fldLogCloudEncryptionKey";
		}

		/// <summary>
		/// Static initializers run in text order, so _invariantInstance is built before _instance
		/// wraps it; swapping these lines would hand RecordMetadata a null.
		/// </summary>
		private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
		private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);

		public static RecordInvariantMetadata Invariant
		{
			get { return _invariantInstance; }
		}

		public static RecordMetadata Instance
		{
			get { return _instance; }
		}

		private static RecordInvariantMetadata GetInvariantMetadata()
		{
			return new RecordInvariantMetadata(TableName, GetFields(), GetPrimaryKey(), GetForeignKeys(), GetIndexes());
		}
		private static FieldInvariantMetadata[] GetFields()
		{
			// Entries are named by calling ToString on SiteReferenceFieldIndex members, which
			// yields each member's name and so matches the FieldNames constants. String fields
			// take an extra number after their default, while integer and boolean fields give only
			// a default.
			return new []
			{
				new FieldInvariantMetadata(SiteReferenceFieldIndex.fldSiteReferenceId.ToString(), FP.UnknownId),
				new FieldInvariantMetadata(SiteReferenceFieldIndex.fldName.ToString(), String.Empty, 0),
				new FieldInvariantMetadata(SiteReferenceFieldIndex.fldIsActive.ToString(), false),
				new FieldInvariantMetadata(SiteReferenceFieldIndex.fldDescription.ToString(), String.Empty, 100),
				new FieldInvariantMetadata(SiteReferenceFieldIndex.fldForeColorArgb.ToString(), -16777216),
				new FieldInvariantMetadata(SiteReferenceFieldIndex.fldBackColorArgb.ToString(), -1),
				new FieldInvariantMetadata(SiteReferenceFieldIndex.fldLogCloudUrl.ToString(), String.Empty, 0),
				new FieldInvariantMetadata(SiteReferenceFieldIndex.fldLogCloudEncryptionVersion.ToString(), 0),
				new FieldInvariantMetadata(SiteReferenceFieldIndex.fldLogCloudEncryptionKey.ToString(), String.Empty, 44),
			};
		}

		private static RecordPrimaryKey GetPrimaryKey()
		{
			return new RecordPrimaryKey(1);
		}
		
		/// <summary>
		/// No indexes or foreign keys are declared; null goes to RecordInvariantMetadata for both.
		/// </summary>
		private static RecordIndex[] GetIndexes()
		{
			return null;
		}
		private static RecordForeignKey[] GetForeignKeys()
		{
			return null;
		}
	}
}
