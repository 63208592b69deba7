using System;

using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
	/// <summary>
	/// Metadata for tblAssessmentHistory: fields, key, foreign keys and index. Both instances are
	/// built once when the class is first used.
	/// </summary>
	public static
	class AssessmentHistoryMetadata
	{
		public const String TableName = "tblAssessmentHistory";

		#region Public Code

		public static
		RecordInvariantMetadata
		Invariant
		{
			get { return _invariantInstance; }
		}

		public static
		RecordMetadata
		Instance
		{
			get { return _instance; }
		}

		#endregion

		#region Private Code

		private static
		RecordInvariantMetadata
		GetInvariantMetadata()
		{
			return new RecordInvariantMetadata(
				TableName,
				GetFields(),
				GetPrimaryKey(),
				GetForeignKeys(),
				GetIndexes());
		}

		/// <summary>
		/// The order of this array has to match AssessmentHistoryFieldIndex, because properties
		/// look up fields by that enum's integer value.
		/// </summary>
		private static
		FieldInvariantMetadata[]
		GetFields()
		{
			// The date fields are described by this default value rather than by a FieldType.
			var minDateTime = new DateTime(2000, 1, 1);
			return new[]
			{
				new FieldInvariantMetadata("fldAssessmentHistoryId", FieldType.Int32),
				new FieldInvariantMetadata("fldAssessmentId", FieldType.Int32),
				new FieldInvariantMetadata("fldAssessmentLayoutId", FieldType.Int32),
				new FieldInvariantMetadata("fldAthleteId", FieldType.Int32),
				new FieldInvariantMetadata("fldBatchId", FieldType.Int32),
				new FieldInvariantMetadata("fldTestDate", minDateTime),
				new FieldInvariantMetadata("fldCreatorId", FieldType.Int32),
				new FieldInvariantMetadata("fldModifiedById", FieldType.Int32),
				new FieldInvariantMetadata("fldDateCreated", minDateTime),
				new FieldInvariantMetadata("fldIsDraft", false),
				new FieldInvariantMetadata("fldDateModifiedUtc", minDateTime),
				new FieldInvariantMetadata("fldDateLastUpdatedUtc", minDateTime),
				new FieldInvariantMetadata("fldLastUpdatedById", FieldType.Int32),
				new FieldInvariantMetadata("fldIsAutoSave", false)
			};
		}

		private static
		RecordPrimaryKey
		GetPrimaryKey()
		{
			// The primary key is the AssessmentLayoutId field position.
			return new RecordPrimaryKey((Int32)AssessmentHistoryFieldIndex.AssessmentLayoutId);
		}

		private static
		RecordIndex[]
		GetIndexes()
		{
			return new[]
			{
				new RecordIndex(new[] { (Int32)AssessmentHistoryFieldIndex.AssessmentId })
			};
		}

		private static
		RecordForeignKey[]
		GetForeignKeys()
		{
			// The key type lists are passed to each foreign key as they are; the three person
			// links share one array.
			var layoutKeyTypes = new[] { -1 };
			var personKeyTypes = new[] { 28 };
			return new []
			{
				new RecordForeignKey(new RecordForeignKeyField((Int32)AssessmentHistoryFieldIndex.AssessmentLayoutId, "fldLayout", layoutKeyTypes), "tblLayout"),
				new RecordForeignKey(new RecordForeignKeyField((Int32)AssessmentHistoryFieldIndex.AthleteId, "fldPerson", personKeyTypes), "tblPerson"),
				new RecordForeignKey(new RecordForeignKeyField((Int32)AssessmentHistoryFieldIndex.CreatorId, "fldPerson", personKeyTypes), "tblPerson"),
				new RecordForeignKey(new RecordForeignKeyField((Int32)AssessmentHistoryFieldIndex.ModifiedById, "fldPerson", personKeyTypes), "tblPerson")
			};
		}

		/// <summary>
		/// _invariantInstance must stay above _instance, because static initialisers run in text
		/// order. Swapping them would give RecordMetadata a null.
		/// </summary>
		private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
		private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);

		#endregion
	}
}
