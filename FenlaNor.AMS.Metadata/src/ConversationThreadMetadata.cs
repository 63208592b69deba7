/*
 * Describes the tblConversationThread table to the DalneTor metadata layer. Private builders
 * produce the field list with defaults, the primary key, the foreign keys and the indexes, and
 * GetInvariantMetadata combines them into one RecordInvariantMetadata during static
 * initialization. That object is wrapped once in a RecordMetadata, and both are shared through the
 * Invariant and Instance properties, so every caller sees the same objects.
 * GetLongFieldIndexByNumber separately turns a one-based slot number into one of the nine fldLong
 * field indexes.
 */
using DalneTor.Core;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
    public static class ConversationThreadMetadata
    {
        public const string TableName = "tblConversationThread";

        /// <summary>
        /// Static initializers run in declaration order, so this must stay above _instance. If it
        /// moved below, _instance would be built from a null invariant.
        /// </summary>
        private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
        private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);

        public static RecordInvariantMetadata Invariant
        {
            get { return _invariantInstance; }
        }

        public static RecordMetadata Instance
        {
            get { return _instance; }
        }

        private static RecordInvariantMetadata GetInvariantMetadata()
        {
            // The fields, primary key, foreign keys and indexes are all built before a single
            // RecordInvariantMetadata is constructed from them together with TableName.
            var fields = GetFields();
            var primaryKey = GetPrimaryKey();
            var foreignKeys = GetForeignKeys();
            var indexes = GetIndexes();
            return new RecordInvariantMetadata(TableName, fields, primaryKey, foreignKeys, indexes);
        }

        /// <summary>
        /// Maps slots 1..9 to fldLong1..fldLong9 by subtracting one, so 3 gives array index 2,
        /// which is fldLong3. A number of 0 or 10 throws IndexOutOfRangeException, and checked
        /// makes int.MinValue throw OverflowException instead of wrapping to int.MaxValue. The
        /// array is rebuilt on each call.
        /// </summary>
        public static ConversationThreadFieldIndex GetLongFieldIndexByNumber(int number)
        {
            var fieldIndexes = new ConversationThreadFieldIndex[]
            {
                ConversationThreadFieldIndex.fldLong1,
                ConversationThreadFieldIndex.fldLong2,
                ConversationThreadFieldIndex.fldLong3,
                ConversationThreadFieldIndex.fldLong4,
                ConversationThreadFieldIndex.fldLong5,
                ConversationThreadFieldIndex.fldLong6,
                ConversationThreadFieldIndex.fldLong7,
                ConversationThreadFieldIndex.fldLong8,
                ConversationThreadFieldIndex.fldLong9,
            };
            return fieldIndexes[checked(number - 1)];
        }

        /// <summary>
        /// Each field's position in this array is its ordinal, and the key builders below refer to
        /// those ordinals, so inserting or reordering entries shifts them. The second argument is
        /// the default value. String fields also take a third argument, such as 140 for fldFilename
        /// and 4 for fldTrxType. fldLong1 is the only long slot that defaults to 1.
        /// </summary>
        private static FieldInvariantMetadata[] GetFields()
        {
            return new[]
            {
                new FieldInvariantMetadata("fldId", FP.UnknownId),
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
                new FieldInvariantMetadata("fldRoleCodeTypeId", FP.UnknownId),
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

        /// <summary>
        /// Builds the primary key from field ordinal 1. GetIndexes declares its single index over
        /// the same ordinal.
        /// </summary>
        private static RecordPrimaryKey GetPrimaryKey()
        {
            const int id = 1;
            return new RecordPrimaryKey(id);
        }

        private static RecordIndex[] GetIndexes()
        {
            const int id = 1;
            return new[]
            {
                new RecordIndex(new[] {id})
            };
        }

        private static RecordForeignKey[] GetForeignKeys()
        {
            // Counting from zero in GetFields, ordinals 2, 3 and 19 are fldCreator, fldModifiedBy
            // and fldAttachedFileId. The last two keys share this FP.UnknownId array as their
            // unknown values, while the first key is given none.
            var unknownValues = new[] {FP.UnknownId};
            return new[]
            {
                new RecordForeignKey(new RecordForeignKeyField(2, "fldPerson"), "tblPerson"),
                new RecordForeignKey(new RecordForeignKeyField(3, "fldPerson", unknownValues), "tblPerson"),
                new RecordForeignKey(
                    new RecordForeignKeyField(19, "fldFile", unknownValues),
                    "tblStoredFile")
            };
        }
    }
}
