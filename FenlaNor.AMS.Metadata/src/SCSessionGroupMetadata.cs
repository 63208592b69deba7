/*
 * Builds the schema description for the tblSCSessionGroup table once per process and exposes it
 * through Invariant and Instance. GetInvariantMetadata assembles the table name, the ordered field
 * list, the primary key, the foreign keys and the indexes into one RecordInvariantMetadata, and
 * RecordMetadata then wraps that object. SCSessionGroup relies on the order of the field list for
 * its property ordinals.
 */
using DalneTor.Core;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
    public static class SCSessionGroupMetadata
    {
        public static RecordInvariantMetadata Invariant
        {
            get { return _invariantInstance; }
        }

        public static RecordMetadata Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// C# runs static field initializers in textual order, so this field must stay above
        /// _instance, which reads it. Swapping them would hand null to the RecordMetadata
        /// constructor.
        /// </summary>
        private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
        private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);

        public const string TableName = "tblSCSessionGroup";

        private static RecordInvariantMetadata GetInvariantMetadata()
        {
            return new RecordInvariantMetadata(
                TableName,
                GetFields(),
                GetPrimaryKey(),
                GetForeignKeys(),
                GetIndexes());
        }

        private static FieldInvariantMetadata[] GetFields()
        {
            // Position in this array is each field's ordinal. The type of the second argument (an
            // id, a string, a date or an int) matches the accessor SCSessionGroup uses for that
            // ordinal.
            return new FieldInvariantMetadata[]
            {
                new FieldInvariantMetadata("fldSessionGroupId", FP.UnknownId),
                new FieldInvariantMetadata("fldName", "", 100),
                new FieldInvariantMetadata("fldDateSession", DalneTor.Core.FP.UnknownDate),
                new FieldInvariantMetadata("fldCreatedById", FP.UnknownId),
                new FieldInvariantMetadata("fldUpdatedById", FP.UnknownId),
                new FieldInvariantMetadata("fldDateCreated", DalneTor.Core.FP.UnknownDate),
                new FieldInvariantMetadata("fldDateUpdated", DalneTor.Core.FP.UnknownDate),
                new FieldInvariantMetadata("fldTimeMinutes", 0),
                new FieldInvariantMetadata("fldDateSessionEnd", DalneTor.Core.FP.UnknownDate),
            };
        }

        private static RecordPrimaryKey GetPrimaryKey()
        {
            return new RecordPrimaryKey(1);
        }

        private static RecordIndex[] GetIndexes()
        {
            // The table declares no indexes, and null is what reaches RecordInvariantMetadata.
            return null;
        }

        private static RecordForeignKey[] GetForeignKeys()
        {
            // Ordinals 3 and 4 (fldCreatedById and fldUpdatedById) both link to fldPerson in
            // tblPerson. Only the second passes an extra int array holding FP.UnknownId.
            return new RecordForeignKey[] 
            {
                new RecordForeignKey(new RecordForeignKeyField(3, "fldPerson"),
                    "tblPerson"),
                new RecordForeignKey(
                    new RecordForeignKeyField(
                        4,
                        "fldPerson",
                        new int[] { FP.UnknownId }),
                    "tblPerson"),
            };
        }
    }
}
