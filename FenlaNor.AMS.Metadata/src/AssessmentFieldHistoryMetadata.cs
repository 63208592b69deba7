/*
 * Describes tblAssessmentFieldHistory once, in static initializers. It combines six fields, a
 * primary key, two foreign keys to tblAssessmentHistory and no indexes into a
 * RecordInvariantMetadata, and builds a RecordMetadata on top of that.
 */
namespace FenlaNor.AMS.Metadata {

	using System;
	using DalneTor.Core;
	using DalneTor.Metadata;
	

	public static class AssessmentFieldHistoryMetadata {

		public const String TableName = "tblAssessmentFieldHistory";

		public static RecordInvariantMetadata Invariant { get { return _invariantInstance; } }
		public static RecordMetadata Instance { get { return _instance; } }

		/// <summary>
		/// This field must stay declared above _instance. Static initializers run in text order, so
		/// otherwise _instance would receive a null invariant.
		/// </summary>
		private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
		private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);

		private static RecordInvariantMetadata GetInvariantMetadata() {
			return new RecordInvariantMetadata(TableName, GetFields(), GetPrimaryKey(), GetForeignKeys(), GetIndexes());
		}

		private static FieldInvariantMetadata[] GetFields() {
			// The order of this array sets each field's position, which AssessmentFieldHistory
			// uses in its Get and Set calls.
			return new[] {
				new FieldInvariantMetadata("fldAssessmentFieldHistoryId", FP.UnknownId),
				new FieldInvariantMetadata("fldAssessmentId", FP.UnknownId),
				new FieldInvariantMetadata("fldAssessmentFieldId", FP.UnknownId),
				new FieldInvariantMetadata("fldStringValue", "", 0),
				new FieldInvariantMetadata("fldIntegerValue", FP.UnknownId),
				new FieldInvariantMetadata("fldFloatValue", 28.0),
			};
		}

		private static RecordPrimaryKey GetPrimaryKey() {
			return new RecordPrimaryKey(3);
		}

		private static RecordIndex[] GetIndexes() {
			return null;
		}

		private static RecordForeignKey[] GetForeignKeys() {
			// Each foreign key pairs a field position here with a column name in
			// tblAssessmentHistory.
			return new[] {
				new RecordForeignKey(new RecordForeignKeyField(0, "fldAssessmentHistoryId"), "tblAssessmentHistory"),
				new RecordForeignKey(new RecordForeignKeyField(1, "fldAssessmentId"), "tblAssessmentHistory"),
			};
		}

	}


}
