/*
 * Builds the table description for tblScheduledTaskToPayload once, when the class is first used:
 * its field list with default values, a primary key, three foreign keys and no indexes.
 * GetInvariantMetadata gathers the four private builders into one RecordInvariantMetadata. That
 * object is cached in a static field and wrapped in a RecordMetadata, and callers reach both
 * through the Invariant and Instance properties. ScheduledTaskToPayloadOrm passes Invariant to
 * ReadAll when it loads rows.
 */
using System;
using DalneTor.Core;
using DalneTor.Metadata;
using DalneTor.Utilities;

namespace FenlaNor.AMS.Metadata
{
	public static class ScheduledTaskToPayloadMetadata
	{
		public const String TableName = "tblScheduledTaskToPayload";
		/// <summary>
		/// Static initializers run in textual order, so this field must stay above _instance; if it
		/// were moved below, _instance would be built while this field was still null.
		/// </summary>
		private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
		private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);

		public static RecordInvariantMetadata Invariant { get { return _invariantInstance; } }
		public static RecordMetadata Instance { get { return _instance; } }

		private static RecordInvariantMetadata GetInvariantMetadata()
		{
			return new RecordInvariantMetadata(TableName, GetFields(), GetPrimaryKey(), GetForeignKeys(), GetIndexes());
		}

		/// <summary>
		/// The selection defaults set the start at -8 and the end at -1 units of Days, in the
		/// columns named as offsets from the run date. The start time of day is 00:00:00 and the
		/// end time is 23:59:59, and both are flagged inclusive.
		/// </summary>
		private static FieldInvariantMetadata[] GetFields()
		{
			// Each entry pairs a column name with its default value, and the string columns take
			// an extra argument of 0 after their empty default. The foreign keys below and every
			// ORM field selection address these entries through ScheduledTaskToPayloadFieldIndex
			// values cast to int.
			return new FieldInvariantMetadata[]
			{
				new FieldInvariantMetadata("fldPayloadId", FP.UnknownId),
				new FieldInvariantMetadata("fldScheduledTaskId", FP.UnknownId),
				new FieldInvariantMetadata("fldCreator", FP.UnknownId),
				new FieldInvariantMetadata("fldModifiedBy", FP.UnknownId),
				new FieldInvariantMetadata("fldDateCreatedUTC", FP.UnknownDate),
				new FieldInvariantMetadata("fldDateModifiedUtc", FP.UnknownDate),
				new FieldInvariantMetadata("fldTaskType", 0),
				new FieldInvariantMetadata("fldReport", 0),
				new FieldInvariantMetadata("fldReportGroups", "", 0),
				new FieldInvariantMetadata("fldReportPersons", "", 0),
				new FieldInvariantMetadata("fldExportType", (int)ReportExportFormat.Word),
				new FieldInvariantMetadata("fldIgnoreIfEmpty", false),
				new FieldInvariantMetadata("fldExportSourceType", (int)ReportExportTarget.ToGrid),
				new FieldInvariantMetadata("fldSelectionStartDateOffsetFromRunDateUtcUnit", (int)ScheduledTaskDateOffsetUnit.Days),
				new FieldInvariantMetadata("fldSelectionStartDateUnitsOffsetFromRunDateUtc", -8),
				new FieldInvariantMetadata("fldSelectionStartDateTimeOfDay", new DateTime(2000, 1, 1, 0, 0, 0)),
				new FieldInvariantMetadata("fldSelectionStartDateTimeOfDayIsInclusive", true),
				new FieldInvariantMetadata("fldSelectionEndDateOffsetFromRunDateUtcUnit", (int)ScheduledTaskDateOffsetUnit.Days),
				new FieldInvariantMetadata("fldSelectionEndDateUnitsOffsetFromRunDateUtc", -1),
				new FieldInvariantMetadata("fldSelectionEndDateTimeOfDay", new DateTime(2000, 1, 1, 23, 59, 59)),
				new FieldInvariantMetadata("fldSelectionEndDateTimeOfDayIsInclusive", true),
				new FieldInvariantMetadata("fldReportItem1", "", 0),
				new FieldInvariantMetadata("fldReportItem2", "", 0),
				new FieldInvariantMetadata("fldReportRoles", "", 0),
				new FieldInvariantMetadata("fldReportGroupMemberShowMode", (int)GroupMemberShowMode.ShowMost),
				new FieldInvariantMetadata("fldCurrentGroupMembersOnly", true),
				new FieldInvariantMetadata("fldIncludeReportInEmailBody", false),
				new FieldInvariantMetadata("fldSortOrder", (int)RecordListSortOrder.ByCreationDataNewestTop),
				new FieldInvariantMetadata("fldIncludeSubGroups", true),
				new FieldInvariantMetadata("fldIncludeSubGroupMembers", true),
				new FieldInvariantMetadata("fldBreakdownParameters", "", 0),
			};
		}

		private static RecordPrimaryKey GetPrimaryKey()
		{
			return new RecordPrimaryKey(1);
		}

		private static RecordIndex[] GetIndexes()
		{
			// No indexes are declared; null is passed to the RecordInvariantMetadata constructor
			// as the index list.
			return null;
		}

		private static RecordForeignKey[] GetForeignKeys()
		{
			// fldCreator and fldModifiedBy both point at fldPerson in tblPerson, but only
			// fldModifiedBy carries the extra array holding FP.UnknownId. fldScheduledTaskId
			// points at fldId in tblScheduledTask.
			return new RecordForeignKey[]
			{
				new RecordForeignKey(new RecordForeignKeyField((int)ScheduledTaskToPayloadFieldIndex.fldCreator, "fldPerson"), "tblPerson"),
				new RecordForeignKey(new RecordForeignKeyField((int)ScheduledTaskToPayloadFieldIndex.fldModifiedBy, "fldPerson", new Int32[] { FP.UnknownId }), "tblPerson"),
				new RecordForeignKey(new RecordForeignKeyField((int)ScheduledTaskToPayloadFieldIndex.fldScheduledTaskId, "fldId"), "tblScheduledTask"),
			};
		}
	}
}
