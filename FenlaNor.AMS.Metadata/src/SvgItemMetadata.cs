/*
 * Builds the description of the tblSvgItem table once and exposes it both as Invariant and wrapped
 * in a RecordMetadata. The description is assembled from the field list, primary key, foreign keys
 * and indexes.
 */
using System;
using DalneTor.Metadata;
using DalneTor.Core;

namespace FenlaNor.AMS.Metadata
{
	public static class SvgItemMetadata
	{
		public const string TableName = "tblSvgItem";
		/// <summary>
		/// Static field initializers run in textual order, so this field must stay above _instance,
		/// which is built from it.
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
			FieldInvariantMetadata[] fields = GetFields();
			RecordPrimaryKey primaryKeyField = GetPrimaryKey();
			RecordForeignKey[] foreignKeys = GetForeignKeys();
			RecordIndex[] indexes = GetIndexes();
			return (new RecordInvariantMetadata(TableName, fields, primaryKeyField, foreignKeys, indexes));
		}

		private static FieldInvariantMetadata[] GetFields()
		{
			// The order of this array sets the positions used by SvgItem: 0 id, 1 title, 2 code
			// type, 3 value.
			FieldInvariantMetadata[] fields = new FieldInvariantMetadata[]
			{
				new FieldInvariantMetadata("fldSvgItemId", FP.UnknownId),
				new FieldInvariantMetadata("fldTitle", "", 50),
				new FieldInvariantMetadata("fldCodeTypeId", FP.UnknownId),
				new FieldInvariantMetadata("fldValue", "", 0)
			};
			return fields;
		}

		private static RecordPrimaryKey GetPrimaryKey()
		{
			return new RecordPrimaryKey(1);
		}

		private static RecordIndex[] GetIndexes()
		{
			// No indexes are declared; null is passed on rather than an empty array.
			return null;
		}

		private static RecordForeignKey[] GetForeignKeys()
		{
			// The record's only foreign key, pointing at tblCodeType.
			RecordForeignKey[] keys = 
			{
				new RecordForeignKey(new RecordForeignKeyField(2, "fldCodeType", new int[] { FP.UnknownId }), "tblCodeType")
			};
			return keys;
		}
	}
}
