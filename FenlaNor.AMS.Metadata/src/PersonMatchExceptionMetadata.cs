using DalneTor.Core;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
    /// <summary>
    /// Access the metadata for the tblPersonMatchException
    /// record specification.
    ///
    /// Use this class to make copies of the specific versions
    /// of the RecordMetadata and RecordInvariantMetadata structures.
    /// </summary>
    public static class PersonMatchExceptionMetadata
    {
        /// <summary>
        /// Get the table name used to access the persistent store.
        /// </summary>
        public const string TableName = "tblPersonMatchException";

        /// <summary>
        /// Get the invariant metadata for the tblPersonMatchException record.
        /// </summary>
        public static RecordInvariantMetadata Invariant
        {
            get { return _invariantInstance; }
        }

        /// <summary>
        /// Get the metadata for the tblPersonMatchException record.
        /// </summary>
        public static RecordMetadata Instance
        {
            get { return _instance; }
        }

        private static RecordInvariantMetadata GetInvariantMetadata()
        {
            // Field positions in GetFields are the indexes that the record accessors and the
            // foreign keys refer to.
            return new RecordInvariantMetadata(TableName, GetFields(), GetPrimaryKey(), GetForeignKeys(), GetIndexes());
        }

        private static FieldInvariantMetadata[] GetFields()
        {
            // The order of these entries fixes each field's index, so any reordering must also
            // update the accessors and the foreign keys.
            return new FieldInvariantMetadata[]
            {
                new FieldInvariantMetadata("fldPersonId1", 0),
                new FieldInvariantMetadata("fldPersonId2", 0),
                new FieldInvariantMetadata("fldDateCreatedUTC", FP.UnknownDate),
                new FieldInvariantMetadata("fldCreatorId", FP.UnknownId)
            };
        }

        private static RecordPrimaryKey GetPrimaryKey()
        {
            // Two is passed here, so this primary key does not fall back to a constructor default.
            return new RecordPrimaryKey(2);
        }

        private static RecordIndex[] GetIndexes()
        {
            // Returning null means no secondary indexes are declared for this table.
            return null;
        }

        private static RecordForeignKey[] GetForeignKeys()
        {
            // The foreign keys use field positions 0, 1 and 3, each linking to tblPerson. The date
            // at position 2 has no link.
            return new RecordForeignKey[]
            {
                new RecordForeignKey(new RecordForeignKeyField(0, "fldPerson"), "tblPerson"),
                new RecordForeignKey(new RecordForeignKeyField(1, "fldPerson"), "tblPerson"),
                new RecordForeignKey(new RecordForeignKeyField(3, "fldPerson"), "tblPerson")
            };
        }

        #region Private and Internal Fields
        // Private concrete instances of the metadata records.
        private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
        /// <summary>
        /// This must be declared after _invariantInstance, because static initializers run in text
        /// order; otherwise it would be built from null.
        /// </summary>
        private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);
        #endregion
    }
}
