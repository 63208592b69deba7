/*
 * Describes the conversation table's schema once, when the class is first used.
 * GetInvariantMetadata gathers the table name, ten fields, the primary key, two foreign keys to
 * tblPerson and one composite index into a RecordInvariantMetadata, and _instance then wraps that
 * same object. Invariant and Instance hand out these two shared objects instead of building new
 * ones.
 */
namespace FenlaNor.AMS.Metadata
{
    using DalneTor;
    using DalneTor.Core;
    using DalneTor.Metadata;
    using DalneTor.Utilities;
    /// <summary>
    /// Static schema description for the conversation table, with the same initialization order as
    /// ConversationLayoutMetadata.
    /// </summary>
    public static class ConversationMetadata
    {
        /// <summary>
        /// GetInvariantMetadata reads TableName while this initializer runs. That is safe even
        /// though TableName is declared below, because a const is fixed at compile time and is not
        /// a static field waiting to be set.
        /// </summary>
        private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
        /// <summary>
        /// If this line were moved above _invariantInstance, it would receive null instead of the
        /// built metadata.
        /// </summary>
        private static readonly RecordMetadata _instance
            = new RecordMetadata(_invariantInstance);
        public const string TableName = "tblConversation";
        /// <summary>
        /// Every caller gets the one object built at type initialization, so ORM reads such as
        /// FindAll all share the same schema description.
        /// </summary>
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
            return new RecordInvariantMetadata(
                TableName,
                GetFields(),
                GetPrimaryKey(),
                GetForeignKeys(),
                GetIndexes());
        }
        /// <summary>
        /// Array positions here must match ConversationFieldIndex, since GetIndexes and
        /// GetForeignKeys refer to fields through that enum.
        /// </summary>
        private static FieldInvariantMetadata[] GetFields()
        {
            // Ids and references start at FP.UnknownId and the two UTC dates at FP.UnknownDate.
            // fldText passes 0 in the third argument, the position that ConversationLayoutMetadata
            // labels maxTextLength.
            return new FieldInvariantMetadata[]
            {
                new FieldInvariantMetadata(
                    "fldId"
                    , FP.UnknownId
                    ),
                new FieldInvariantMetadata(
                    "fldEntityType"
                    , FP.UnknownId
                    ),
                new FieldInvariantMetadata(
                    "fldEntityId"
                    , FP.UnknownId
                    ),
                new FieldInvariantMetadata(
                    "fldCreator"
                    , FP.UnknownId
                    ),
                new FieldInvariantMetadata(
                    "fldModifiedBy"
                    , FP.UnknownId
                    ),
                new FieldInvariantMetadata(
                    "fldDateCreatedUtc"
                    , FP.UnknownDate
                    ),
                new FieldInvariantMetadata(
                    "fldDateModifiedUtc"
                    , FP.UnknownDate
                    ),
                new FieldInvariantMetadata(
                    "fldText"
                    , ""
                    , 0
                    ),
                new FieldInvariantMetadata(
                    "fldRegion"
                    , FP.UnknownId
                    ),
                new FieldInvariantMetadata(
                    "fldSubEntityId"
                    , FP.UnknownId
                    ),
            };
        }
        private static RecordPrimaryKey GetPrimaryKey()
        {
            return new RecordPrimaryKey(
                1);
        }
        /// <summary>
        /// A single composite index covers EntityId followed by SubEntityId, in that order.
        /// </summary>
        private static RecordIndex[] GetIndexes()
        {
            // The index is built from enum casts. If ConversationFieldIndex matches the array
            // below, fldEntityId sits at position 2 and fldSubEntityId at position 9, so the index
            // array is {2, 9}.
            return new RecordIndex[]
            {
                new RecordIndex(
                    new int[]
                    {
                        (int)ConversationFieldIndex.fldEntityId,
                        (int)ConversationFieldIndex.fldSubEntityId
                    })
            };
        }
        /// <summary>
        /// The referenced column and table are given as plain strings and are not checked against
        /// any metadata here. The ModifiedBy entry's extra array holds FP.UnknownId, the same value
        /// fldModifiedBy has as its default.
        /// </summary>
        private static RecordForeignKey[] GetForeignKeys()
        {
            // Creator and ModifiedBy both reference fldPerson in tblPerson. Only the ModifiedBy
            // link passes the extra int array.
            return new RecordForeignKey[]
            {
                new RecordForeignKey(
                    new RecordForeignKeyField(
                        (int)ConversationFieldIndex.fldCreator,
                        "fldPerson"),
                    "tblPerson"),
                new RecordForeignKey(
                    new RecordForeignKeyField(
                        (int)ConversationFieldIndex.fldModifiedBy,
                        "fldPerson",
                        new int[] { FP.UnknownId }),
                    "tblPerson"),
            };
        }
    }
}
