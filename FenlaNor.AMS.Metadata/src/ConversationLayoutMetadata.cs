/*
 * Describes the tblConversationLayout table once, as shared static metadata. GetInvariantMetadata
 * puts together the table name, the ordered column list from GetFields, a primary key, and null
 * foreign keys and indexes into one RecordInvariantMetadata. A RecordMetadata is then built on top
 * of that same object. Invariant and Instance hand these two objects out, and
 * ConversationLayoutOrm passes Invariant to the ORM whenever it reads many rows.
 */
namespace FenlaNor.AMS.Metadata
{
    using DalneTor;
    using DalneTor.Core;
    using DalneTor.Metadata;
    using DalneTor.Utilities;
    public static class ConversationLayoutMetadata
    {
        /// <summary>
        /// Static field initializers run in textual order, so this field must stay above _instance.
        /// If it were moved below, _instance would be built from a still-null _invariantInstance.
        /// </summary>
        private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
        /// <summary>
        /// Built once, on first use of the class, around the invariant object above, and never
        /// replaced afterwards.
        /// </summary>
        private static readonly RecordMetadata _instance
            = new RecordMetadata(_invariantInstance);
        /// <summary>
        /// Because this is a const, GetInvariantMetadata can use it no matter how the static fields
        /// are ordered.
        /// </summary>
        public const string TableName = "tblConversationLayout";
        /// <summary>
        /// Returns the same RecordInvariantMetadata object on every call. FindAll and FindAllAsync
        /// in ConversationLayoutOrm hand it to orm.ReadAll and orm.ReadAllAsync.
        /// </summary>
        public static RecordInvariantMetadata Invariant
        {
            get
            {
                return _invariantInstance;
            }
        }
        /// <summary>
        /// Returns the single RecordMetadata built over Invariant, the same instance each time.
        /// </summary>
        public static RecordMetadata Instance
        {
            get
            {
                return _instance;
            }
        }
        /// <summary>
        /// Called only from the _invariantInstance initializer, so the field, key, index and
        /// foreign-key arrays are built exactly once.
        /// </summary>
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
        /// Each entry gives a column name and an initial value: FP.UnknownId for the id-style
        /// columns, false for the flags, and a number or an empty string otherwise. Some text
        /// columns add a third argument, for example 50 for fldTitle and fldFilterTitle or 30 for
        /// fldNewClipText. The ORM helpers refer to columns only by ConversationLayoutFieldIndex
        /// values cast to int, so when adding or moving an entry, check that enum as well.
        /// </summary>
        private static FieldInvariantMetadata[] GetFields()
        {
            return new FieldInvariantMetadata[]
            {
                new FieldInvariantMetadata(
                    "fldId"
                    , FP.UnknownId
                    ),
                new FieldInvariantMetadata(
                    "fldTitle"
                    , ""
                    , 50 /*maxTextLength*/
                    ),
                new FieldInvariantMetadata(
                    "fldFilterTitle"
                    , ""
                    , 50 /*maxTextLength*/
                    ),
                new FieldInvariantMetadata(
                    "fldSortOrder"
                    , 0
                    ),
                new FieldInvariantMetadata(
                    "fldShowAddThread"
                    , false
                    ),
                new FieldInvariantMetadata(
                    "fldShowAttachedFile"
                    , false
                    ),
                new FieldInvariantMetadata(
                    "fldShowTVTimeOnAddThread"
                    , false
                    ),
                new FieldInvariantMetadata(
                    "fldRatingCodeTypeId"
                    , FP.UnknownId
                    ),
                new FieldInvariantMetadata(
                    "fldIsActive"
                    , false
                    ),
                new FieldInvariantMetadata(
                    "fldThreadSortOrder"
                    , 1
                    ),
                new FieldInvariantMetadata(
                    "fldIsRatingRequired"
                    , false
                    ),
                new FieldInvariantMetadata(
                    "fldNewClipText"
                    , ""
                    , 30 /*maxTextLength*/
                    ),
                new FieldInvariantMetadata(
                    "fldAllowCommentsWithoutMatchAccess"
                    , false
                    ),
                new FieldInvariantMetadata(
                    "fldCanBeSendTarget"
                    , false
                    ),
                new FieldInvariantMetadata(
                    "fldAutoGenType"
                    , 1
                    ),
                new FieldInvariantMetadata(
                    "fldTriggerCodeTypeId"
                    , FP.UnknownId
                    ),
                new FieldInvariantMetadata(
                    "fldValidationRule"
                    , ""
                    , 0
                    ),
                new FieldInvariantMetadata(
                    "fldErrorText"
                    , ""
                    , 0
                    ),
                new FieldInvariantMetadata(
                    "fldCanBeSendToCurrentMatchTarget"
                    , false
                    ),
                new FieldInvariantMetadata(
                    "fldEventRefLevelId"
                    , 0
                    ),
                new FieldInvariantMetadata(
                    "fldEventRefItemKeys"
                    , ""
                    , 0
                    ),
                new FieldInvariantMetadata(
                    "fldAllowEditConversation"
                    , false
                    ),
                new FieldInvariantMetadata(
                    "fldRatingCodeTypeId2"
                    , FP.UnknownId
                    ),
                new FieldInvariantMetadata(
                    "fldIsRatingRequired2"
                    , false
                    ),
                new FieldInvariantMetadata(
                    "fldAllowEditingIfUnknownCreator"
                    , false
                    ),
                new FieldInvariantMetadata(
                    "fldShowSelectVideoSource"
                    , false
                    ),
                new FieldInvariantMetadata(
                    "fldEntityType"
                    , FP.UnknownId
                    ),
                new FieldInvariantMetadata(
                    "fldRatingQualifierId2"
                    , FP.UnknownId
                    ),
                new FieldInvariantMetadata(
                    "fldRatingDefaultValueId2"
                    , FP.UnknownId
                    ),
                new FieldInvariantMetadata(
                    "fldThreadDefaults"
                    , ""
                    , 0
                    ),
                new FieldInvariantMetadata(
                    "fldThreadRoleCodeTypeId"
                    , FP.UnknownId
                    ),
                new FieldInvariantMetadata(
                    "fldThreadRoleDefaultValueId"
                    , FP.UnknownId
                    ),
                new FieldInvariantMetadata(
                    "fldRoleQualifierId"
                    , FP.UnknownId
                    ),
                new FieldInvariantMetadata(
                    "fldTriggerCodeTypeId2"
                    , FP.UnknownId
                    ),
            };
        }
        /// <summary>
        /// Built from a single integer argument. Elsewhere, ConversationLayoutOrm handles the
        /// record key as the one int Id, through SetKey and GetKey.
        /// </summary>
        private static RecordPrimaryKey GetPrimaryKey()
        {
            return new RecordPrimaryKey(
                1);
        }
        /// <summary>
        /// Returns null rather than an empty array, and GetInvariantMetadata passes that null on as
        /// the index list.
        /// </summary>
        private static RecordIndex[] GetIndexes()
        {
            return null;
        }
        /// <summary>
        /// Also returns null rather than an empty array; this is the foreign-key list that
        /// GetInvariantMetadata hands to RecordInvariantMetadata.
        /// </summary>
        private static RecordForeignKey[] GetForeignKeys()
        {
            return null;
        }
    }
}
