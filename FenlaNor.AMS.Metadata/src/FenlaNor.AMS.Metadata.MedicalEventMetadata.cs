/*
 * Describes the tblMedicalEvent table for the DalneTor metadata layer: its field list with default
 * values, a primary key, one index and five foreign keys. All of it is built once, during static
 * initialization, by GetInvariantMetadata, which calls the four Get helpers and packs their
 * results into a RecordInvariantMetadata. A RecordMetadata is then wrapped around that invariant
 * object. Callers only read the two shared instances through the Invariant and Instance
 * properties. The one non-trivial step is the SQL filter string that GetForeignKeys builds and
 * attaches to the injury-code foreign key.
 */
using System;
using DalneTor;
using DalneTor.Core;
using DalneTor.Utilities;
using FenlaNor.AMS.Core;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
	public static class MedicalEventMetadata
	{
		/// <summary>
		/// Passed as the table name to RecordInvariantMetadata; because it is a const it is already
		/// usable while the static fields below are being initialized.
		/// </summary>
		public const string TableName = "tblMedicalEvent";
		/// <summary>
		/// Static field initializers run in text order, so this field is assigned before _instance;
		/// if the two lines were swapped, _instance would be built from a null invariant object.
		/// </summary>
		private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
		/// <summary>
		/// Built from _invariantInstance, so both properties describe the same table definition.
		/// </summary>
		private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);

		public static RecordInvariantMetadata Invariant
		{
			get { return _invariantInstance; }
		}

		public static RecordMetadata Instance
		{
			get { return _instance; }
		}

		/// <summary>
		/// Called only once, from the _invariantInstance initializer, so each Get helper also runs
		/// only once per AppDomain.
		/// </summary>
		private static RecordInvariantMetadata GetInvariantMetadata()
		{
			// The argument order is fields, primary key, foreign keys, indexes, and differs from
			// the order in which the helpers appear in this class.
			return new RecordInvariantMetadata(TableName, GetFields(), GetPrimaryKey(), GetForeignKeys(), GetIndexes());
		}

		/// <summary>
		/// Each entry pairs a column name with its default value: FP.UnknownId for identifier
		/// columns, FP.UnknownDate for date columns, 0 or false for numeric and flag columns, and
		/// String.Empty plus a third argument of 255 or 0 for text columns.
		/// </summary>
		private static FieldInvariantMetadata[] GetFields()
		{
			// The index and foreign keys below refer to columns by casting MedicalEventFieldIndex
			// members to int, so inserting, removing or reordering entries here must be matched in
			// that enum, or those integers will point at different columns.
			return new FieldInvariantMetadata[]
				{
					new FieldInvariantMetadata("fldMedicalEvent", FP.UnknownId),
					new FieldInvariantMetadata("fldPerson", FP.UnknownId),
					new FieldInvariantMetadata("fldInjuryCode", FP.UnknownId),
					new FieldInvariantMetadata("fldInjuryMechanismText", String.Empty, 255),
					new FieldInvariantMetadata("fldInjuryDateTime",    FP.UnknownDate),
					new FieldInvariantMetadata("fldDateReturnTraining", FP.UnknownDate),
					new FieldInvariantMetadata("fldDateReturnPlay",    FP.UnknownDate),
					new FieldInvariantMetadata("fldActivity", 0),
					new FieldInvariantMetadata("fldImmediateOutcome", 0),
					new FieldInvariantMetadata("fldInjuryPresentation", 0),
					new FieldInvariantMetadata("fldInjurySeverity", 0),
					new FieldInvariantMetadata("fldInjuryRestriction0", false),
					new FieldInvariantMetadata("fldInjuryRestriction1", false),
					new FieldInvariantMetadata("fldInjuryRestriction2", false),
					new FieldInvariantMetadata("fldInjuryRestriction3", false),
					new FieldInvariantMetadata("fldInjuryRestriction4", false),
					new FieldInvariantMetadata("fldSummary",           String.Empty, 0),
					new FieldInvariantMetadata("fldSeason", 0),
					new FieldInvariantMetadata("fldMatch", 0),
					new FieldInvariantMetadata("fldVenue", 0),
					new FieldInvariantMetadata("fldPosition", 0),
					new FieldInvariantMetadata("fldInjuryLaterality", 0),
					new FieldInvariantMetadata("fldSurveyStatus0", false),
					new FieldInvariantMetadata("fldSurveyStatus1", false),
					new FieldInvariantMetadata("fldSurveyStatus2", false),
					new FieldInvariantMetadata("fldSurveyStatus3", false),
					new FieldInvariantMetadata("fldSurveyStatus4", false),
					new FieldInvariantMetadata("fldExpectedMissedGames0", false),
					new FieldInvariantMetadata("fldExpectedMissedGames1", false),
					new FieldInvariantMetadata("fldExpectedMissedGames2", false),
					new FieldInvariantMetadata("fldExpectedMissedGames3", false),
					new FieldInvariantMetadata("fldExpectedMissedGames4", false),
					new FieldInvariantMetadata("fldBrief",             String.Empty, 255),
					new FieldInvariantMetadata("fldDateCreated",       FP.UnknownDate),
					new FieldInvariantMetadata("fldCreator", FP.UnknownId),
					new FieldInvariantMetadata("fldDateLastUpdated",   FP.UnknownDate),
					new FieldInvariantMetadata("fldLastUpdator", FP.UnknownId),
					new FieldInvariantMetadata("fldOnsetInt32Value0", 0),
					new FieldInvariantMetadata("fldOnsetInt32Value1", 0),
					new FieldInvariantMetadata("fldOnsetInt32Value2", 0),
					new FieldInvariantMetadata("fldOnsetInt32Value3", 0),
					new FieldInvariantMetadata("fldOnsetInt32Value4", 0),
					new FieldInvariantMetadata("fldOnsetInt32Value5", 0),
					new FieldInvariantMetadata("fldOnsetInt32Value6", 0),
					new FieldInvariantMetadata("fldOnsetInt32Value7", 0),
					new FieldInvariantMetadata("fldOnsetInt32Value8", 0),
					new FieldInvariantMetadata("fldOnsetInt32Value9", 0),
					new FieldInvariantMetadata("fldOnsetInt32Value10", 0),
					new FieldInvariantMetadata("fldOnsetInt32Value11", 0),
					new FieldInvariantMetadata("fldOutcomeInt32Value0", 0),
					new FieldInvariantMetadata("fldOutcomeInt32Value1", 0),
					new FieldInvariantMetadata("fldOutcomeInt32Value2", 0),
					new FieldInvariantMetadata("fldOutcomeInt32Value3", 0),
					new FieldInvariantMetadata("fldOutcomeInt32Value4", 0),
					new FieldInvariantMetadata("fldOutcomeInt32Value5", 0),
					new FieldInvariantMetadata("fldOutcomeInt32Value6", 0),
					new FieldInvariantMetadata("fldOutcomeInt32Value7", 0),
					new FieldInvariantMetadata("fldOutcomeInt32Value8", 0),
					new FieldInvariantMetadata("fldOutcomeInt32Value9", 0),
					new FieldInvariantMetadata("fldOutcomeInt32Value10", 0),
					new FieldInvariantMetadata("fldOutcomeInt32Value11", 0),
					new FieldInvariantMetadata("fldInjuryLocationId", 0),
					new FieldInvariantMetadata("fldInjuryMechanismId", 0),
					new FieldInvariantMetadata("fldInjurySurfaceId", 0),
					new FieldInvariantMetadata("fldTextValue0",        String.Empty, 0),
					new FieldInvariantMetadata("fldTextValue1",        String.Empty, 0),
					new FieldInvariantMetadata("fldTextValue2",        String.Empty, 0),
					new FieldInvariantMetadata("fldTextValue3",        String.Empty, 0),
					new FieldInvariantMetadata("fldTextValue4",        String.Empty, 0),
					new FieldInvariantMetadata("fldTextValue5",        String.Empty, 0),
					new FieldInvariantMetadata("fldTextValue6",        String.Empty, 0),
					new FieldInvariantMetadata("fldTextValue7",        String.Empty, 0),
					new FieldInvariantMetadata("fldTextValue8",        String.Empty, 0),
					new FieldInvariantMetadata("fldTextValue9",        String.Empty, 0),
					new FieldInvariantMetadata("fldTextValue10",       String.Empty, 0),
					new FieldInvariantMetadata("fldTextValue11",       String.Empty, 0),
					new FieldInvariantMetadata("fldTextValue12",       String.Empty, 0),
					new FieldInvariantMetadata("fldTextValue13",       String.Empty, 0),
					new FieldInvariantMetadata("fldTextValue14",       String.Empty, 0),
					new FieldInvariantMetadata("fldListCodeType0", 0),
					new FieldInvariantMetadata("fldListCodeType1", 0),
					new FieldInvariantMetadata("fldListCodeType2", 0),
					new FieldInvariantMetadata("fldListCodeType3", 0),
					new FieldInvariantMetadata("fldListCodeType4", 0),
					new FieldInvariantMetadata("fldListCodeType5", 0),
					new FieldInvariantMetadata("fldListCodeType6", 0),
					new FieldInvariantMetadata("fldListCodeType7", 0),
					new FieldInvariantMetadata("fldListCodeType8", 0),
					new FieldInvariantMetadata("fldListCodeType9", 0),
					new FieldInvariantMetadata("fldLayout", 0),
					new FieldInvariantMetadata("fldMonitorInjuryStatus", false),
					new FieldInvariantMetadata("fldBooleanValue0",     false),
					new FieldInvariantMetadata("fldBooleanValue1",     false),
					new FieldInvariantMetadata("fldBooleanValue2",     false),
					new FieldInvariantMetadata("fldBooleanValue3",     false),
					new FieldInvariantMetadata("fldBooleanValue4",     false),
					new FieldInvariantMetadata("fldBooleanValue5",     false),
					new FieldInvariantMetadata("fldBooleanValue6",     false),
					new FieldInvariantMetadata("fldBooleanValue7",     false),
					new FieldInvariantMetadata("fldBooleanValue8",     false),
					new FieldInvariantMetadata("fldBooleanValue9",     false),
					new FieldInvariantMetadata("fldTeamBatting", 0),
					new FieldInvariantMetadata("fldInning",            0),
					new FieldInvariantMetadata("fldBall",              0),
					new FieldInvariantMetadata("fldOver",              0)
				};
		}

		private static RecordPrimaryKey GetPrimaryKey()
		{
			// The argument is passed to RecordPrimaryKey unchanged, with no further columns.
			return new RecordPrimaryKey(1);
		}

		/// <summary>
		/// Returns a single index whose first array holds only fldPerson and whose second array
		/// lists fldMedicalEvent, fldInjuryCode and fldInjuryDateTime.
		/// </summary>
		private static RecordIndex[] GetIndexes()
		{
			return new RecordIndex[]
				{
					new RecordIndex(new int[] { (int)MedicalEventFieldIndex.fldPerson }, new int[] { (int)MedicalEventFieldIndex.fldMedicalEvent, (int)MedicalEventFieldIndex.fldInjuryCode, (int)MedicalEventFieldIndex.fldInjuryDateTime })
				};
		}

		/// <summary>
		/// Produces five keys: one to tblConsultation, one to tblInjuryCode carrying the SQL filter
		/// built here, and three to tblPerson for the person, creator and last-updater columns.
		/// </summary>
		private static RecordForeignKey[] GetForeignKeys()
		{
			// Passed only to the last-updater key; the creator key, which points at the same table
			// and column, gets no such list.
			int[] lastUpdatorValues = new int[] { FP.UnknownId };
			// Consultations of these four types are left out of the subquery below, so medical
			// events linked only to them do not satisfy the filter.
			int[] excludedMedicalConsultationTypes = new int[]
			{
				(int)MedicalConsultationType.WorkSiteRecord,
				(int)MedicalConsultationType.WorkSiteRecordNearMiss,
				(int)MedicalConsultationType.WorkSiteRestModified,
				(int)MedicalConsultationType.WorkSiteRestModifiedReview
			};
			// The resulting text is read once by ToString at the end of this method, so the filter
			// is fixed for the life of the process.
			SqlBuilder consultationFilter = new SqlBuilder('#', String.Empty, "0x", String.Empty, "0x", true);
			// Builds a condition of the form fldMedicalEvent IN (SELECT fldMedicalEvent FROM
			// tblConsultation WHERE type NOT IN (...) AND draft flag <> true), which compares this
			// table's event column with the consultation table's event column.
			consultationFilter.AppendName(MedicalEventFieldIndex.fldMedicalEvent).Append(" IN ");
			consultationFilter.Append('(');
			consultationFilter.Append(" SELECT ").AppendName(ConsultationFieldIndex.fldMedicalEvent);
			consultationFilter.Append("   FROM ").AppendName("tblConsultation");
			// Uses the four excluded types from above; a consultation whose type is one of them
			// cannot supply a matching event id.
			consultationFilter.Append("  WHERE ").AppendNameNotIn(ConsultationFieldIndex.fldConsultationMedicalType, excludedMedicalConsultationTypes);
			// Draft consultations are excluded as well, so an event qualifies only through a
			// non-draft consultation of an allowed type.
			consultationFilter.Append("    AND ").AppendNameNotEqualsValue(ConsultationFieldIndex.fldIsDraft, true);
			consultationFilter.Append(')');
			// Each key names the local column by its enum position and a column name, then the
			// target table; the three tblPerson keys all use the name fldPerson even though the
			// local columns are fldPerson, fldCreator and fldLastUpdator.
			return new RecordForeignKey[]
				{
					new RecordForeignKey(new RecordForeignKeyField((int)MedicalEventFieldIndex.fldMedicalEvent,  "fldMedicalEvent"), "tblConsultation"),
					new RecordForeignKey(new RecordForeignKeyField((int)MedicalEventFieldIndex.fldInjuryCode,    "fldInjuryCode"), "tblInjuryCode",
					                     consultationFilter.ToString(), String.Empty, true),
					new RecordForeignKey(new RecordForeignKeyField((int)MedicalEventFieldIndex.fldPerson,         "fldPerson"), "tblPerson"),
					new RecordForeignKey(new RecordForeignKeyField((int)MedicalEventFieldIndex.fldCreator,         "fldPerson"), "tblPerson"),
					new RecordForeignKey(new RecordForeignKeyField((int)MedicalEventFieldIndex.fldLastUpdator,     "fldPerson", lastUpdatorValues), "tblPerson")
				};
		}
	}

}
