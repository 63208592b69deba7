/*
 * Describes the table tblSCPersonSessionHistory to the DalneTor metadata layer so other code can
 * read and write its rows without repeating the schema. The first time the class is used,
 * GetInvariantMetadata assembles the table name, the field list, the primary key, the foreign keys
 * and the (empty) index list into one RecordInvariantMetadata. That object is wrapped in a
 * RecordMetadata, and both are shared through the static Invariant and Instance properties. The
 * same instances are handed to every caller and are never rebuilt; the ORM helpers for this table
 * read Invariant when they load rows.
 */
namespace FenlaNor.AMS.Metadata
{
	using FenlaNor.AMS.Core;
	using DalneTor.Core;
	using DalneTor.Metadata;
	
	/// <summary>
	/// Provides database table metadata for 'SCPersonSessionHistory' table.
	/// </summary>
	public static class SCPersonSessionHistoryMetadata {
		
		/// <summary>
		/// The database table name 'tblSCPersonSessionHistory'.
		/// </summary>
		public const string TableName = @"tblSCPersonSessionHistory";
		/// <summary>
		/// Static fields are initialized in the order they are written, so _invariantInstance must
		/// stay above _instance: if the two lines were swapped, the RecordMetadata constructor
		/// would receive null instead of the built invariant metadata.
		/// </summary>
		private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
		private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);

		/// <summary>
		/// Gets the database table invariant metadata.
		/// </summary>
		public static RecordInvariantMetadata Invariant {
			get {
				return _invariantInstance;
			}
		}

		/// <summary>
		/// Gets the database table metadata.
		/// </summary>
		public static RecordMetadata Instance {
			get {
				return _instance;
			}
		}
		
		/// <summary>
		/// Runs once, from the static field initializer, and calls the four builder methods in
		/// argument order: table name, fields, primary key, foreign keys, indexes.
		/// </summary>
		private static RecordInvariantMetadata GetInvariantMetadata() {
			RecordInvariantMetadata metadata = new RecordInvariantMetadata(
				TableName, 
				GetFields(), 
				GetPrimaryKey(),
				GetForeignKeys(),
				GetIndexes());
			return metadata;
		}
		
		/// <summary>
		/// Returns a new array of 46 field descriptors, each with the column name and a typed
		/// default: FP.UnknownId for id columns, FP.UnknownDate for dates, numbers, booleans, or
		/// string.Empty plus a numeric argument for text columns. The position of each entry
		/// matters because GetForeignKeys refers to fields by their index in this array (for
		/// example 2 for fldPersonWeekId, 6 for fldSessionId). Inserting, removing or reordering an
		/// entry shifts every later position, so those foreign key positions must be updated with
		/// it.
		/// </summary>
		private static FieldInvariantMetadata[] GetFields() {
			FieldInvariantMetadata[] metadataArray = new FieldInvariantMetadata[46];
			// Entries 0 and 1 are the two columns the ORM helpers use as the row key (HistoryId
			// and PersonSessionId).
			metadataArray[0] = new FieldInvariantMetadata("fldHistoryId", FP.UnknownId);
			metadataArray[1] = new FieldInvariantMetadata("fldPersonSessionId", FP.UnknownId);
			metadataArray[2] = new FieldInvariantMetadata("fldPersonWeekId", FP.UnknownId);
			metadataArray[3] = new FieldInvariantMetadata("fldPersonId", FP.UnknownId);
			metadataArray[4] = new FieldInvariantMetadata("fldEntityType", 1);
			metadataArray[5] = new FieldInvariantMetadata("fldDateSession", FP.UnknownDate);
			metadataArray[6] = new FieldInvariantMetadata("fldSessionId", FP.UnknownId);
			metadataArray[7] = new FieldInvariantMetadata("fldName", string.Empty, 255);
			metadataArray[8] = new FieldInvariantMetadata("fldWeekId", FP.UnknownId);
			metadataArray[9] = new FieldInvariantMetadata("fldCreatedById", FP.UnknownId);
			metadataArray[10] = new FieldInvariantMetadata("fldUpdatedById", FP.UnknownId);
			metadataArray[11] = new FieldInvariantMetadata("fldDateCreated", FP.UnknownDate);
			metadataArray[12] = new FieldInvariantMetadata("fldDateUpdated", FP.UnknownDate);
			metadataArray[13] = new FieldInvariantMetadata("fldDescription", string.Empty, 0);
			metadataArray[14] = new FieldInvariantMetadata("fldTimeMinutes", 0);
			metadataArray[15] = new FieldInvariantMetadata("fldDistance", 0);
			metadataArray[16] = new FieldInvariantMetadata("fldDayIntoWeek", 0);
			metadataArray[17] = new FieldInvariantMetadata("fldProgramType", FP.UnknownId);
			metadataArray[18] = new FieldInvariantMetadata("fldCustomHeading", string.Empty, 40);
			metadataArray[19] = new FieldInvariantMetadata("fldSessionGroupId", FP.UnknownId);
			metadataArray[20] = new FieldInvariantMetadata("fldLevelId", FP.UnknownId);
			metadataArray[21] = new FieldInvariantMetadata("fldPredictedRPE", FP.UnknownId);
			metadataArray[22] = new FieldInvariantMetadata("fldColumnSortOrder", string.Empty, 40);
			metadataArray[23] = new FieldInvariantMetadata("fldTagList", string.Empty, 100);
			metadataArray[24] = new FieldInvariantMetadata("fldLocation", string.Empty, 100);
			metadataArray[25] = new FieldInvariantMetadata("fldDateSessionEnd", FP.UnknownDate);
			metadataArray[26] = new FieldInvariantMetadata("fldCalendarItemType", FP.UnknownId);
			metadataArray[27] = new FieldInvariantMetadata("fldSinglesWins", 0);
			metadataArray[28] = new FieldInvariantMetadata("fldSinglesLosses", 0);
			metadataArray[29] = new FieldInvariantMetadata("fldDoublesWins", 0);
			metadataArray[30] = new FieldInvariantMetadata("fldDoublesLosses", 0);
			metadataArray[31] = new FieldInvariantMetadata("fldTournamentLinkId", FP.UnknownId);
			metadataArray[32] = new FieldInvariantMetadata("fldBatchId", FP.UnknownId);
			metadataArray[33] = new FieldInvariantMetadata("fldPlannedBalls", 0);
			metadataArray[34] = new FieldInvariantMetadata("fldConsultationId", FP.UnknownId);
			metadataArray[35] = new FieldInvariantMetadata("fldDateLastUpdatedUtc", FP.UnknownDate);
			metadataArray[36] = new FieldInvariantMetadata("fldLastUpdatedById", FP.UnknownId);
			metadataArray[37] = new FieldInvariantMetadata("fldActionType", 1);
			metadataArray[38] = new FieldInvariantMetadata("fldLocationId", FP.UnknownId);
			metadataArray[39] = new FieldInvariantMetadata("fldActualTimeMinutes", 0);
			metadataArray[40] = new FieldInvariantMetadata("fldSurfaceId", FP.UnknownId);
			metadataArray[41] = new FieldInvariantMetadata("fldIsComplete", false);
			metadataArray[42] = new FieldInvariantMetadata("fldActualRPE", FP.UnknownId);
			metadataArray[43] = new FieldInvariantMetadata("fldActualRPE2", FP.UnknownId);
			metadataArray[44] = new FieldInvariantMetadata("fldIsNotComplete", false);
			metadataArray[45] = new FieldInvariantMetadata("fldIsWeekly", false);
			return metadataArray;
		}
		
		/// <summary>
		/// The key's composition is not spelled out here. The ORM helpers always read and write the
		/// key as the pair HistoryId and PersonSessionId, the first two entries of GetFields.
		/// </summary>
		private static RecordPrimaryKey GetPrimaryKey() {
			RecordPrimaryKey key = new RecordPrimaryKey(2);
			return key;
		}
		
		/// <summary>
		/// Returns an empty array rather than null, so code that walks the indexes gets zero
		/// entries instead of a null reference.
		/// </summary>
		private static RecordIndex[] GetIndexes() {
			RecordIndex[] indexArray = new RecordIndex[0];
			return indexArray;
		}
		
		/// <summary>
		/// Builds nine foreign key links, one per array slot. Each link names a field position in
		/// GetFields, a column name and the referenced table. Most links also receive a one-element
		/// array holding FP.UnknownId as the values to ignore for that link, and each array is
		/// created separately, so no two links share one. The links in slots 2 and 6 are built
		/// without that argument. The two links to tblPerson use positions 9 and 10, which are
		/// distinct columns of this table.
		/// </summary>
		private static RecordForeignKey[] GetForeignKeys() {
			RecordForeignKey[] foreignKeyArray = new RecordForeignKey[9];
			int[] ignoreValues0 = new int[1];
			ignoreValues0[0] = FP.UnknownId;
			RecordForeignKeyField udtSCPersonWeekField = new RecordForeignKeyField(2, "fldPersonWeekId", ignoreValues0);
			foreignKeyArray[0] = new RecordForeignKey(udtSCPersonWeekField, "tblSCPersonWeek");
			int[] ignoreValues1 = new int[1];
			ignoreValues1[0] = FP.UnknownId;
			RecordForeignKeyField udtSCSessionField = new RecordForeignKeyField(6, "fldSessionId", ignoreValues1);
			foreignKeyArray[1] = new RecordForeignKey(udtSCSessionField, "tblSCSession");
			// Built with the two-argument constructor, so no ignore values are supplied for this
			// link.
			RecordForeignKeyField udtSCTypeField = new RecordForeignKeyField(17, "fldTypeId");
			foreignKeyArray[2] = new RecordForeignKey(udtSCTypeField, "tblSCType");
			int[] ignoreValues2 = new int[1];
			ignoreValues2[0] = FP.UnknownId;
			RecordForeignKeyField udtSCSessionGroupField = new RecordForeignKeyField(19, "fldSessionGroupId", ignoreValues2);
			foreignKeyArray[3] = new RecordForeignKey(udtSCSessionGroupField, "tblSCSessionGroup");
			int[] ignoreValues3 = new int[1];
			ignoreValues3[0] = FP.UnknownId;
			RecordForeignKeyField udtSCLevelField = new RecordForeignKeyField(20, "fldLevelId", ignoreValues3);
			foreignKeyArray[4] = new RecordForeignKey(udtSCLevelField, "tblSCLevel");
			int[] ignoreValues4 = new int[1];
			ignoreValues4[0] = FP.UnknownId;
			RecordForeignKeyField udtSCWeekField = new RecordForeignKeyField(8, "fldWeekId", ignoreValues4);
			foreignKeyArray[5] = new RecordForeignKey(udtSCWeekField, "tblSCWeek");
			// Like slot 2, this link to tblPerson gets no ignore values, unlike the link to
			// tblPerson in slot 7 below.
			RecordForeignKeyField udtPersonField = new RecordForeignKeyField(9, "fldPerson");
			foreignKeyArray[6] = new RecordForeignKey(udtPersonField, "tblPerson");
			int[] ignoreValues5 = new int[1];
			ignoreValues5[0] = FP.UnknownId;
			RecordForeignKeyField udtPersonField1 = new RecordForeignKeyField(10, "fldPerson", ignoreValues5);
			foreignKeyArray[7] = new RecordForeignKey(udtPersonField1, "tblPerson");
			int[] ignoreValues6 = new int[1];
			ignoreValues6[0] = FP.UnknownId;
			RecordForeignKeyField udtConsultationField = new RecordForeignKeyField(34, "fldConsultation", ignoreValues6);
			foreignKeyArray[8] = new RecordForeignKey(udtConsultationField, "tblConsultation");
			return foreignKeyArray;
		}
	}
}
