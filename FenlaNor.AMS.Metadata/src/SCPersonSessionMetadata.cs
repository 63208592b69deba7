/*
 * Describes the tblSCPersonSession table to the DalneTor metadata layer: its columns with default
 * values and string lengths, its primary key, its indexes and its foreign keys. The static
 * initializers build one RecordInvariantMetadata from the private Get helpers and wrap it in a
 * RecordMetadata. Both objects are shared read-only singletons. Indexes and foreign keys name
 * columns by their 0-based position in the GetFields array, so that array's order holds the parts
 * together.
 */
using DalneTor.Core;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
    public static class SCPersonSessionMetadata
    {
        public const string TableName = "tblSCPersonSession";

        /// <summary>
        /// Static field initializers run in textual order, so this field must stay above _instance.
        /// If it were moved below, _instance would be constructed while this field still held null.
        /// </summary>
        private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();

        /// <summary>
        /// Wraps the same invariant object that Invariant returns, so both properties describe one
        /// table definition.
        /// </summary>
        private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);

        public static RecordInvariantMetadata Invariant
        {
            get
            {
                return _invariantInstance;
            }
        }

        public static RecordMetadata Instance
        {
            get
            {
                return _instance;
            }
        }

        private static RecordInvariantMetadata GetInvariantMetadata()
        {
            // TableName is a const, so using it here does not depend on field initialization
            // order. The helpers run once, during type initialization, and each fills one
            // constructor argument.
            var metadata = new RecordInvariantMetadata(
                    TableName,
                    GetFields(),
                    GetPrimaryKey(),
                    GetForeignKeys(),
                    GetIndexes()
                );
            return metadata;
        }

        private static FieldInvariantMetadata[] GetFields()
        {
            // Array order fixes each column's position: fldPersonSessionId is 0, fldPersonWeekId
            // 1, fldSessionId 5, fldLocation 23 and fldConsultationId 33. Adding an entry anywhere
            // but the end shifts every later position and breaks the numbers in GetIndexes and
            // GetForeignKeys. Id columns default to FP.UnknownId and date columns to
            // FP.UnknownDate. String entries take a length as their third argument: 255 for
            // fldName, 40 for fldCustomHeading, 100 for fldTagList, and 0 for fldDescription.
            var fields = new[] {
                    new FieldInvariantMetadata("fldPersonSessionId", FP.UnknownId),
                    new FieldInvariantMetadata("fldPersonWeekId", FP.UnknownId),
                    new FieldInvariantMetadata("fldPersonId", FP.UnknownId),
                    new FieldInvariantMetadata("fldEntityType", 1),
                    new FieldInvariantMetadata("fldDateSession", DalneTor.Core.FP.UnknownDate),
                    new FieldInvariantMetadata("fldSessionId", FP.UnknownId),
                    new FieldInvariantMetadata("fldName", "", 255),
                    new FieldInvariantMetadata("fldWeekId", FP.UnknownId),
                    new FieldInvariantMetadata("fldCreatedById", FP.UnknownId),
                    new FieldInvariantMetadata("fldUpdatedById", FP.UnknownId),
                    new FieldInvariantMetadata("fldDateCreated", DalneTor.Core.FP.UnknownDate),
                    new FieldInvariantMetadata("fldDateUpdated", DalneTor.Core.FP.UnknownDate),
                    new FieldInvariantMetadata("fldDescription", "", 0),
                    new FieldInvariantMetadata("fldTimeMinutes", 0),
                    new FieldInvariantMetadata("fldDistance", 0),
                    new FieldInvariantMetadata("fldDayIntoWeek", 0),
                    new FieldInvariantMetadata("fldProgramType", FP.UnknownId),
                    new FieldInvariantMetadata("fldCustomHeading", "", 40),
                    new FieldInvariantMetadata("fldSessionGroupId", FP.UnknownId),
                    new FieldInvariantMetadata("fldLevelId", FP.UnknownId),
                    new FieldInvariantMetadata("fldPredictedRPE", FP.UnknownId),
                    new FieldInvariantMetadata("fldColumnSortOrder", "", 40),
                    new FieldInvariantMetadata("fldTagList", "", 100),
                    new FieldInvariantMetadata("fldLocation", "", 100),
                    new FieldInvariantMetadata("fldDateSessionEnd", DalneTor.Core.FP.UnknownDate),
                    new FieldInvariantMetadata("fldCalendarItemType", FP.UnknownId),
                    new FieldInvariantMetadata("fldSinglesWins", 0),
                    new FieldInvariantMetadata("fldSinglesLosses", 0),
                    new FieldInvariantMetadata("fldDoublesWins", 0),
                    new FieldInvariantMetadata("fldDoublesLosses", 0),
                    new FieldInvariantMetadata("fldTournamentLinkId", FP.UnknownId),
                    new FieldInvariantMetadata("fldBatchId", FP.UnknownId),
                    new FieldInvariantMetadata("fldPlannedBalls", 0),
                    new FieldInvariantMetadata("fldConsultationId", FP.UnknownId),
                    new FieldInvariantMetadata("fldIsComplete", false),
                    new FieldInvariantMetadata("fldActualRPE", FP.UnknownId),
                    new FieldInvariantMetadata("fldLocationId", FP.UnknownId),
                    new FieldInvariantMetadata("fldActualTimeMinutes", 0),
                    new FieldInvariantMetadata("fldSurfaceId", FP.UnknownId),
                    new FieldInvariantMetadata("fldActualRPE2", FP.UnknownId),
                    new FieldInvariantMetadata("fldIsNotComplete", false),
                    new FieldInvariantMetadata("fldIsWeekly", false),
                };
            return fields;
        }

        private static RecordPrimaryKey GetPrimaryKey()
        {
            var primaryKey = new RecordPrimaryKey(1);
            return primaryKey;
        }

        private static RecordIndex[] GetIndexes()
        {
            // Positions trace through GetFields. The first index covers {2, 3, 4}: fldPersonId,
            // fldEntityType and fldDateSession. The second pairs {4} (fldDateSession) with a
            // second list {24, 3, 2, 16, 18, 23}: fldDateSessionEnd, fldEntityType, fldPersonId,
            // fldProgramType, fldSessionGroupId and fldLocation. The last covers fldLocation (23)
            // alone.
            var indexes = new[] {
                    new RecordIndex(new[] { 2, 3, 4 }), 
                    new RecordIndex(
                        new[] { 4 },
                        new[] { 24, 3, 2, 16, 18, 23 }), 
                    new RecordIndex(new[] { 23 })
                };
            return indexes;
        }

        private static RecordForeignKey[] GetForeignKeys()
        {
            // These ignore values are shared by most of the links. The links at positions 16 and 8
            // are built without them.
            var ignoreValues = new[] { FP.UnknownId };
            // Each RecordForeignKeyField is tied to its column by the number, which is the
            // position in GetFields, and the last argument names the referenced table. For
            // example, 16 is fldProgramType, 8 is fldCreatedById, 9 is fldUpdatedById and 33 is
            // fldConsultationId. Both 8 and 9 point at tblPerson, so two columns link to the same
            // table.
            var foreignKeys = new[] { 
                    new RecordForeignKey(
                        new RecordForeignKeyField(1, "fldPersonWeekId", ignoreValues), 
                        "tblSCPersonWeek"), 
                    new RecordForeignKey(
                        new RecordForeignKeyField(5, "fldSessionId", ignoreValues), 
                        "tblSCSession"), 
                    new RecordForeignKey(
                        new RecordForeignKeyField(16, "fldTypeId"), 
                        "tblSCType"), 
                    new RecordForeignKey(
                        new RecordForeignKeyField(18, "fldSessionGroupId", ignoreValues), 
                        "tblSCSessionGroup"), 
                    new RecordForeignKey(
                        new RecordForeignKeyField(19, "fldLevelId", ignoreValues), 
                        "tblSCLevel"), 
                    new RecordForeignKey(
                        new RecordForeignKeyField(7, "fldWeekId", ignoreValues), 
                        "tblSCWeek"),
                    new RecordForeignKey(
                        new RecordForeignKeyField(8, "fldPerson"), 
                        "tblPerson"),
                    new RecordForeignKey(
                        new RecordForeignKeyField(9, "fldPerson", ignoreValues), 
                        "tblPerson"), 
                    new RecordForeignKey(
                        new RecordForeignKeyField(33, "fldConsultation", ignoreValues), 
                        "tblConsultation")
                };
            return foreignKeys;
        }
    }
}
