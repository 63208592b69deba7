/*
 * Describes the tblAssessmentFieldPersonHistory table: four fields, a primary key, three foreign
 * keys and no index list, built once into a shared invariant description and a RecordMetadata over
 * it. AssessmentFieldPersonHistory uses Invariant to create and validate its RecordData and reads
 * fields by position, so the array order in GetFields fixes which property maps to which column.
 */
#pragma warning disable 665     // Assignment in conditional expression is always constant; possibly you meant to use == instead of = ... Ignore !
#pragma warning disable 219     // The variable '...' is assigned but its value is never used
#pragma warning disable 162     // Unreachable code detected
#pragma warning disable 1570 1584 1591

using System;
using DalneTor.Metadata;
using DalneTor.Core;

namespace FenlaNor.AMS.Metadata
{
	/// <summary>
	/// Metadata for the table AssessmentFieldPersonHistory.
	/// </summary>
	public static class AssessmentFieldPersonHistoryMetadata
	{
		/// <summary>
		/// The table name.
		/// </summary>
		public const string TableName = "tblAssessmentFieldPersonHistory";

		/// <summary>
		/// Invariant metadata.
		/// </summary>
		public static RecordInvariantMetadata Invariant => _invariantInstance;

		/// <summary>
		/// Metadata instance.
		/// </summary>
		public static RecordMetadata Instance => _instance;

		private static RecordInvariantMetadata GetInvariantMetadata()
		{
			return new RecordInvariantMetadata
			(
				TableName,
				fields: GetFields(),
				primaryKey: GetPrimaryKey(),
				foreignKeys: GetForeignKeys(),
				indexes: GetIndexes()
			);
		}

		private static FieldInvariantMetadata[] GetFields()
		{
			// Order matters: position 0 is AssessmentHistoryId, 1 AssessmentId, 2 Id and 3
			// PersonId in the record class.
			return new FieldInvariantMetadata[]
			{
				new FieldInvariantMetadata("fldAssessmentHistoryId", FP.UnknownId),
				new FieldInvariantMetadata("fldAssessment", FP.UnknownId),
				new FieldInvariantMetadata("fldId", FP.UnknownId),
				new FieldInvariantMetadata("fldPerson", FP.UnknownId)
			};
		}

		private static RecordPrimaryKey GetPrimaryKey()
		{
			return new RecordPrimaryKey(3);
		}

		private static RecordIndex[] GetIndexes()
		{
			return null;
		}

		private static RecordForeignKey[] GetForeignKeys()
		{
			// Each foreign key names a field by its position in the fields array, along with a
			// column name and the referenced table.
			return new RecordForeignKey[]
			{
				new RecordForeignKey(field: new RecordForeignKeyField(0, "fldAssessmentHistoryId"), "tblAssessmentHistory" ),
				new RecordForeignKey(field: new RecordForeignKeyField(1, "fldAssessmentId"), "tblAssessmentHistory" ),
				new RecordForeignKey(field: new RecordForeignKeyField(3, "fldPerson", new int[]{FP.UnknownId}), "tblPerson" )
			};
		}

		/// <summary>
		/// Static initializers run in textual order, so this must stay above _instance, which would
		/// otherwise be built from a null invariant.
		/// </summary>
		static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
		static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);
	}
}
