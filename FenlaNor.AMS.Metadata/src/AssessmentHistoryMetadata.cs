/*
 * Builds the description of tblAssessmentHistory once, in static field initializers. The field
 * list with defaults, the primary key, the foreign keys and one index are combined into a
 * RecordInvariantMetadata, which also backs a RecordMetadata instance. AssessmentHistory reads the
 * description through Invariant.
 */
using System;

using DalneTor.Core;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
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

		private static
		FieldInvariantMetadata[]
		GetFields()
		{
			// One shared default for every DateTime field.
			var minDateTime = new DateTime(2000, 1, 1);
			// The second argument is each field's default: 0 for ids, false for flags and
			// minDateTime for dates.
			return new[]
			{
				new FieldInvariantMetadata("fldAssessmentHistoryId", 0),
				new FieldInvariantMetadata("fldAssessmentId", 0),
				new FieldInvariantMetadata("fldAssessmentLayoutId", 0),
				new FieldInvariantMetadata("fldAthleteId", 0),
				new FieldInvariantMetadata("fldBatchId", 0),
				new FieldInvariantMetadata("fldTestDate", minDateTime),
				new FieldInvariantMetadata("fldCreatorId", 0),
				new FieldInvariantMetadata("fldModifiedById", 0),
				new FieldInvariantMetadata("fldDateCreated", minDateTime),
				new FieldInvariantMetadata("fldIsDraft", false),
				new FieldInvariantMetadata("fldDateModifiedUtc", minDateTime),
				new FieldInvariantMetadata("fldDateLastUpdatedUtc", minDateTime),
				new FieldInvariantMetadata("fldLastUpdatedById", 0),
				new FieldInvariantMetadata("fldIsAutoSave", false)
			};
		}

		private static
		RecordPrimaryKey
		GetPrimaryKey()
		{
			// A field count: the key is the first two fields, fldAssessmentHistoryId and fldAssessmentId.
			return new RecordPrimaryKey((Int32)AssessmentHistoryFieldIndex.fldAssessmentLayoutId);
		}

		private static
		RecordIndex[]
		GetIndexes()
		{
			return new[]
			{
				new RecordIndex(new[] { (Int32)AssessmentHistoryFieldIndex.fldAssessmentId })
			};
		}

		private static
		RecordForeignKey[]
		GetForeignKeys()
		{
			// The ignore-value lists are passed to each foreign key as they are; the three person
			// links share one array.
			var ignoreValues0 = new[] { -1 };
			var ignoreValues1 = new[] { FP.UnknownId };
			// Four foreign keys, each pointing one field at fldLayout in tblLayout or fldPerson in
			// tblPerson; fldBatchId and fldLastUpdatedById get none.
			return new []
			{
				new RecordForeignKey(new RecordForeignKeyField((Int32)AssessmentHistoryFieldIndex.fldAssessmentLayoutId, "fldLayout", ignoreValues0), "tblLayout"),
				new RecordForeignKey(new RecordForeignKeyField((Int32)AssessmentHistoryFieldIndex.fldAthleteId, "fldPerson", ignoreValues1), "tblPerson"),
				new RecordForeignKey(new RecordForeignKeyField((Int32)AssessmentHistoryFieldIndex.fldCreatorId, "fldPerson", ignoreValues1), "tblPerson"),
				new RecordForeignKey(new RecordForeignKeyField((Int32)AssessmentHistoryFieldIndex.fldModifiedById, "fldPerson", ignoreValues1), "tblPerson")
			};
		}

		/// <summary>
		/// Static initializers run in textual order, so _invariantInstance is built before
		/// _instance uses it; reversing these two lines would hand null to the RecordMetadata
		/// constructor.
		/// </summary>
		private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
		private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);

		#endregion
	}
}
