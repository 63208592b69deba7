/*
 * Builds the invariant metadata for tblSCEntitySessionField once, when the type initialises: five
 * fields, a primary key, one foreign key to tblSCPersonSession and no indexes. It then wraps that
 * in a RecordMetadata. Both public properties return these cached objects.
 */
using DalneTor.Metadata;
using DalneTor.Core;
namespace FenlaNor.AMS.Metadata
{
    public static class SCEntitySessionFieldMetadata
    {
        public const string TableName = "tblSCEntitySessionField";

        public static RecordInvariantMetadata Invariant => _invariantInstance;

        public static RecordMetadata Instance => _instance;

        private static RecordInvariantMetadata GetInvariantMetadata()
        {
            return new RecordInvariantMetadata(TableName, GetFields(), GetPrimaryKey(), GetForeignKeys(), GetIndexes());
        }

        private static FieldInvariantMetadata[] GetFields()
        {
            // The order of entries fixes each field's position. The values given are the per-field
            // defaults.
            return new FieldInvariantMetadata[]
            {
                new FieldInvariantMetadata("fldPersonSessionId", FP.UnknownId),
                new FieldInvariantMetadata("fldId", FP.UnknownId),
                new FieldInvariantMetadata("fldStringValue", "", 0),
                new FieldInvariantMetadata("fldIntegerValue", 0),
                new FieldInvariantMetadata("fldFloatValue", 0f),
            };
        }

        private static RecordPrimaryKey GetPrimaryKey()
        {
            return new RecordPrimaryKey(2);
        }

        private static RecordIndex[] GetIndexes()
        {
            // Null is passed to RecordInvariantMetadata to mean no indexes.
            return null;
        }

        private static RecordForeignKey[] GetForeignKeys()
        {
            return new RecordForeignKey[]
            {
                new RecordForeignKey(new RecordForeignKeyField(0, "fldPersonSessionId"), "tblSCPersonSession"),
            };
        }

        /// <summary>
        /// Static initialisers run in textual order, so this must stay above _instance, which reads
        /// it.
        /// </summary>
        private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
        private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);
    }
}
