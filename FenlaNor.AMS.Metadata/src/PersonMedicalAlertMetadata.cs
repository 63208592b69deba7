/*
 * Describes the tblPersonMedicalAlert table for DalneTor: ten columns with their defaults, a
 * primary key, an index and three foreign keys. Foreign keys and the index name columns by their
 * position in GetFields, such as 1 for fldPerson, 2 for fldMedicalAlert and 8 for fldCreator. The
 * metadata is built once by the two static fields at the bottom.
 */
using DalneTor.Core;
using DalneTor.Metadata;
using System;

namespace FenlaNor.AMS.Metadata
{
	/// <summary>
	/// tblPersonMedicalAlert
	/// </summary>
	public static class PersonMedicalAlertMetadata
	{
		public const string TableName = "tblPersonMedicalAlert";

		/// <summary>
		/// Gets the metadata for this table that will not change during runtime and depends on a specific DBMS type.
		/// </summary>
		public static RecordInvariantMetadata Invariant
		{
			get { return _invariantInstance; }
		}
		/// <summary>
		/// Gets the metadata for this table.
		/// </summary>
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
			// Array order fixes each column's position; the index, the foreign keys and
			// PersonMedicalAlert's accessors all use these positions.
			return new FieldInvariantMetadata[]
			{
				new FieldInvariantMetadata("fldId", FP.UnknownId),
				new FieldInvariantMetadata("fldPerson", FP.UnknownId),
				new FieldInvariantMetadata("fldMedicalAlert", FP.UnknownId),
				new FieldInvariantMetadata("fldMedicalAlertLevel", FP.UnknownId),
				new FieldInvariantMetadata("fldSecurityLevel", FP.UnknownId),
				new FieldInvariantMetadata("fldDateStart", FP.UnknownDate),
				new FieldInvariantMetadata("fldDateEnd", FP.UnknownDate),
				new FieldInvariantMetadata("fldNote", "", 0),
				new FieldInvariantMetadata("fldCreator", FP.UnknownId),
				new FieldInvariantMetadata("fldDateCreatedUTC", FP.UnknownDate),
			};
		}
		private static RecordPrimaryKey GetPrimaryKey()
		{
			return new RecordPrimaryKey(1);
		}
		private static RecordIndex[] GetIndexes()
		{
			return new RecordIndex[]
			{
				// idxPerson
				new RecordIndex(new int[] { 1 }),
			};
		}
		private static RecordForeignKey[] GetForeignKeys()
		{
			return new RecordForeignKey[]
			{
				// tblPerson on fldPerson
				new RecordForeignKey(new RecordForeignKeyField(1, "fldPerson"), "tblPerson"),
				// tblPerson on fldCreator
				new RecordForeignKey(new RecordForeignKeyField(8, "fldPerson"), "tblPerson"),
				// tblCode on fldMedicalAlert
				new RecordForeignKey(new RecordForeignKeyField(2, "fldCode"), "tblCode", String.Empty, "fldCodeType=" + 103.ToString(), true),
			};
		}

		/// <summary>
		/// Static initializers run in textual order, so this field must stay above _instance, which
		/// would otherwise receive null.
		/// </summary>
		private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
		private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);
	}
}
