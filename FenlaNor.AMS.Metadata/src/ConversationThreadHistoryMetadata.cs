/*
 * Builds the fixed schema description of tblConversationThreadHistory: its fields with default
 * values, a primary key, two foreign keys to tblPerson and no indexes. The private builder methods
 * run once, during static initialization, and feed a single RecordInvariantMetadata, which is then
 * wrapped in a RecordMetadata; both are exposed read-only. ConversationThreadHistoryOrm passes
 * Invariant to the ORM's ReadAll calls. GetLongFieldIndexByNumber maps a number from 1 to 9 onto
 * the fldLong1 to fldLong9 field indexes.
 */
using DalneTor.Core;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
    /// <summary>
    /// Metadata for table tblConversationThreadHistory.
    /// </summary>
    public static class ConversationThreadHistoryMetadata
    {
        /// <summary>
        /// The table name.
        /// </summary>
        public const string TableName = "tblConversationThreadHistory";

        /// <summary>
        /// Static field initializers run in textual order, so this field must stay above _instance;
        /// if it were moved below, _instance would be built from a null invariant.
        /// </summary>
        private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();

        /// <summary>
        /// Wraps the same invariant object, so Invariant and Instance always describe one schema.
        /// </summary>
        private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);

        /// <summary>
        /// RecordInvariant metadata instance.
        /// </summary>
        public static RecordInvariantMetadata Invariant
        {
            get { return _invariantInstance; }
        }

        /// <summary>
        /// RecordMetadata instance.
        /// </summary>
        public static RecordMetadata Instance
        {
            get { return _instance; }
        }

        private static RecordInvariantMetadata GetInvariantMetadata()
        {
            // Arguments go in as fields, primary key, foreign keys, then indexes; foreign keys
            // come before indexes even though the builder methods below are declared in the other
            // order.
            return new RecordInvariantMetadata(TableName, GetFields(), GetPrimaryKey(), GetForeignKeys(), GetIndexes());
        }

        /// <summary>
        /// Get LongFieldIndex by number, where number is an index 1 to 9.
        /// </summary>
        public static ConversationThreadHistoryFieldIndex GetLongFieldIndexByNumber(int number)
        {
            // The array is rebuilt on each call, and its order alone decides which field a number
            // maps to, so fldLong1 must stay first.
            var indexes = new[]
            {
                ConversationThreadHistoryFieldIndex.fldLong1,
                ConversationThreadHistoryFieldIndex.fldLong2,
                ConversationThreadHistoryFieldIndex.fldLong3,
                ConversationThreadHistoryFieldIndex.fldLong4,
                ConversationThreadHistoryFieldIndex.fldLong5,
                ConversationThreadHistoryFieldIndex.fldLong6,
                ConversationThreadHistoryFieldIndex.fldLong7,
                ConversationThreadHistoryFieldIndex.fldLong8,
                ConversationThreadHistoryFieldIndex.fldLong9,
            };
            // Converts the 1-based number to a 0-based position: number 3 reads indexes[2], which
            // is fldLong3. A number below 1 or above 9 throws IndexOutOfRangeException.
            return indexes[number - 1];
        }

        private static FieldInvariantMetadata[] GetFields()
        {
            // Entries are positional. At zero-based positions 3 and 4 sit fldCreator and
            // fldModifiedBy, the same numbers the foreign-key entries in GetForeignKeys use, so
            // inserting or moving an entry shifts what those numbers line up with. The string
            // entries take a third argument (0, 140 or 4). fldLong1 defaults to 1, while fldLong2
            // to fldLong9 default to 0.
            return new[]
            {
                new FieldInvariantMetadata("fldConversationThreadHistoryId", FP.UnknownId),
                new FieldInvariantMetadata("fldConversationThreadId", FP.UnknownId),
                new FieldInvariantMetadata("fldConversationId", FP.UnknownId),
                new FieldInvariantMetadata("fldCreator", FP.UnknownId),
                new FieldInvariantMetadata("fldModifiedBy", FP.UnknownId),
                new FieldInvariantMetadata("fldDateCreatedUtc", FP.UnknownDate),
                new FieldInvariantMetadata("fldDateModifiedUtc", FP.UnknownDate),
                new FieldInvariantMetadata("fldText", "", 0),
                new FieldInvariantMetadata("fldSortOrder", 0),
                new FieldInvariantMetadata("fldMarkInMillisecs", 0),
                new FieldInvariantMetadata("fldMarkMillisecs", 0),
                new FieldInvariantMetadata("fldMarkOutMillisecs", 0),
                new FieldInvariantMetadata("fldAngle", 0),
                new FieldInvariantMetadata("fldMatchId", 0),
                new FieldInvariantMetadata("fldCallNumber", 0),
                new FieldInvariantMetadata("fldTrxId", 0),
                new FieldInvariantMetadata("fldPeriod", 0),
                new FieldInvariantMetadata("fldTeamBatting", 0),
                new FieldInvariantMetadata("fldInning", 0),
                new FieldInvariantMetadata("fldDateLastUpdatedUtc", FP.UnknownDate),
                new FieldInvariantMetadata("fldLastUpdatedById", FP.UnknownId),
                new FieldInvariantMetadata("fldRating", FP.UnknownId),
                new FieldInvariantMetadata("fldAttachedFileId", FP.UnknownId),
                new FieldInvariantMetadata("fldLeadInMillisecs", 0),
                new FieldInvariantMetadata("fldMarkRawMillisecs", 0),
                new FieldInvariantMetadata("fldLeadOutMillisecs", 0),
                new FieldInvariantMetadata("fldSourceThreadId", FP.UnknownId),
                new FieldInvariantMetadata("fldTriggerAreaId", FP.UnknownId),
                new FieldInvariantMetadata("fldFilename", "", 140),
                new FieldInvariantMetadata("fldRatingCodeTypeId", FP.UnknownId),
                new FieldInvariantMetadata("fldTriggerCodeTypeId", FP.UnknownId),
                new FieldInvariantMetadata("fldRatingCodeTypeId2", FP.UnknownId),
                new FieldInvariantMetadata("fldRating2", FP.UnknownId),
                new FieldInvariantMetadata("fldTrxType", "NULL", 4),
                new FieldInvariantMetadata("fldTriggerAreaId2", FP.UnknownId),
                new FieldInvariantMetadata("fldTriggerCodeTypeId2", FP.UnknownId),
                new FieldInvariantMetadata("fldLong1", 1),
                new FieldInvariantMetadata("fldLong2", 0),
                new FieldInvariantMetadata("fldLong3", 0),
                new FieldInvariantMetadata("fldLong4", 0),
                new FieldInvariantMetadata("fldLong5", 0),
                new FieldInvariantMetadata("fldLong6", 0),
                new FieldInvariantMetadata("fldLong7", 0),
                new FieldInvariantMetadata("fldLong8", 0),
                new FieldInvariantMetadata("fldLong9", 0),
            };
        }

        private static RecordPrimaryKey GetPrimaryKey()
        {
            return new RecordPrimaryKey(2);
        }

        private static RecordIndex[] GetIndexes()
        {
            // Returns null, not an empty array, and GetInvariantMetadata passes it on unchanged.
            return null;
        }

        private static RecordForeignKey[] GetForeignKeys()
        {
            // Both keys point at tblPerson through a field named fldPerson. They differ only in
            // the number, 3 or 4, and in the second one carrying an extra array that holds
            // FP.UnknownId.
            return new[]
            {
                new RecordForeignKey(new RecordForeignKeyField(3, "fldPerson"), "tblPerson"),
                new RecordForeignKey(new RecordForeignKeyField(4, "fldPerson", new[] {FP.UnknownId}), "tblPerson"),
            };
        }
    }
}
