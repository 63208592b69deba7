using DalneTor.Core;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
	/// <summary>
	/// Provides metadata about the "Assessment field group" record in the database.
	/// </summary>
	public static class AssessmentFieldGroupMetadata
	{
		/// <summary>
		/// Provides invariant metadata about the "Assessment field group" record in the database.
		/// </summary>
		/// <value>The invariant metadata in an instance of the <see cref="DalneTor.Metadata.RecordInvariantMetadata" /> class containing information about the database table, fields, primary key, foreign keys, and indexes.</value>
		public static RecordInvariantMetadata Invariant
		{
			get
			{
				return _invariantInstance;
			}
		}

		/// <summary>
		/// Provides both invariant and non-invariant metadata about the "Assessment field group" record in the database.
		/// </summary>
		/// <value>The metadata joined with invariant metadata in an instance of the <see cref="DalneTor.Metadata.RecordMetadata" /> class containing information about the database table, fields, primary key, foreign keys, and indexes.</value>
		public static RecordMetadata Instance
		{
			get
			{
				return _instance;
			}
		}

		/// <summary>
		/// The data table name for the record.
		/// </summary>
		public const string TableName = "tblAssessmentFieldGroup";

		/// <summary>
		/// A singleton instance of the invariant metadata for this record.
		/// </summary>
		private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();

		/// <summary>
		/// A singleton instance of the metadata for this record.
		/// </summary>
		private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);

		/// <summary>
		/// Gets the invariant information about this record table.
		/// </summary>
		/// <returns>The information in an instance of the <see cref="DalneTor.Metadata.RecordInvariantMetadata" /> class.</returns>
		private static RecordInvariantMetadata GetInvariantMetadata()
		{
			// The metadata is built once at type initialisation through the static readonly field,
			// so every caller shares one instance.
			return new RecordInvariantMetadata(TableName, GetFields(), GetPrimaryKey(), GetForeignKeys(), GetIndexes());
		}

		/// <summary>
		/// Gets the invariant information about fields in this record table.
		/// </summary>
		/// <returns>The information in a list of instances each of the <see cref="DalneTor.Metadata.FieldInvariantMetadata" /> class.</returns>
		private static FieldInvariantMetadata[] GetFields()
		{
			return new FieldInvariantMetadata[]
			{
				new FieldInvariantMetadata("fldAssessment", FP.UnknownId),
				new FieldInvariantMetadata("fldId", FP.UnknownId),
				new FieldInvariantMetadata("fldGroup", FP.UnknownId),
			};
		}

		/// <summary>
		/// Gets the invariant information about the primary key in this record table.
		/// </summary>
		/// <returns>The information in an instance of the <see cref="DalneTor.Metadata.RecordPrimaryKey" /> class.</returns>
		private static RecordPrimaryKey GetPrimaryKey()
		{
			// The value given to the primary key is read by the ORM; it is not checked here
			// against the field list.
			return new RecordPrimaryKey(2);
		}

		/// <summary>
		/// Gets the invariant information about indexes in this record table.
		/// </summary>
		/// <returns>The information in a list of instances each of the <see cref="DalneTor.Metadata.RecordIndex" /> class.</returns>
		private static RecordIndex[] GetIndexes()
		{
			// Null means the table declares no indexes to the metadata.
			return null;
		}

		/// <summary>
		/// Gets the invariant information about foreign keys to other record tables.
		/// </summary>
		/// <returns>The information in a list of instances each of the <see cref="DalneTor.Metadata.RecordForeignKey" /> class.</returns>
		private static RecordForeignKey[] GetForeignKeys()
		{
			// The same array is passed only to the second foreign key, so the first foreign key
			// link is built without it.
			int[] ignoreValues = new int[] { FP.UnknownId };
			return new RecordForeignKey[]
			{
				new RecordForeignKey(new RecordForeignKeyField(0, "fldTest"), "tblTest"),
				new RecordForeignKey(new RecordForeignKeyField(2, "fldGroup", ignoreValues), "tblGroup"),
			};
		}
	}
}
