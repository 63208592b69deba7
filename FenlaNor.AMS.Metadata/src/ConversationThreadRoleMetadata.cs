/*
 * Describes tblConversationThreadRole for the DalneTor metadata layer in the same way as
 * ConversationThreadMetadata. It defines three id fields defaulting to FP.UnknownId, a primary
 * key, no indexes and two foreign keys, combines them once during static initialization and shares
 * them through Invariant and Instance. ConversationThreadRole reads and writes rows by these field
 * positions.
 */
using DalneTor.Core;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
    public static class ConversationThreadRoleMetadata
    {
        public const string TableName = "tblConversationThreadRole";

        /// <summary>
        /// Must stay declared before _instance, because static initializers run in textual order.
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
            var fields = GetFields();
            var primaryKey = GetPrimaryKey();
            var foreignKeys = GetForeignKeys();
            var indexes = GetIndexes();
            return new RecordInvariantMetadata(TableName, fields, primaryKey, foreignKeys, indexes);
        }

        private static FieldInvariantMetadata[] GetFields()
        {
            return new[]
            {
                new FieldInvariantMetadata("fldThreadId", FP.UnknownId),
                new FieldInvariantMetadata("fldRoleTypeId", FP.UnknownId),
                new FieldInvariantMetadata("fldPersonId", FP.UnknownId),
            };
        }

        private static RecordPrimaryKey GetPrimaryKey()
        {
            const int id = 2;
            return new RecordPrimaryKey(id);
        }

        private static RecordIndex[] GetIndexes()
        {
            return new RecordIndex[]
            {
            };
        }

        /// <summary>
        /// Ordinal 0 (fldThreadId) links to tblConversationThread, and ordinal 2 (fldPersonId)
        /// links to tblPerson. Only the person key lists FP.UnknownId as an unknown value.
        /// </summary>
        private static RecordForeignKey[] GetForeignKeys()
        {
            return new[]
            {
                new RecordForeignKey(new RecordForeignKeyField(0, "fldId"), "tblConversationThread"),
                new RecordForeignKey(new RecordForeignKeyField(2, "fldPerson", new[] {FP.UnknownId}), "tblPerson")
            };
        }

    }
}
