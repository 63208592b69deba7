/*
 * Describes the tblSCPersonWeek table to the DalneTor metadata layer. When the class is first
 * used, static initializers build one RecordInvariantMetadata from the field list, primary key,
 * foreign keys and indexes, then wrap it in one RecordMetadata. Invariant and Instance hand out
 * those shared objects, and SCPersonWeekOrm passes Invariant to ReadAll when reading many rows.
 * Foreign keys refer to fields by their position in the field array, so the two lists must change
 * together.
 */
using DalneTor.Core;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
    public static class SCPersonWeekMetadata
    {
        // Metadata properties

        /// <summary>
        /// The table name of the <see cref="SCPersonWeek"/> table.
        /// </summary>
        public const string TableName = "tblSCPersonWeek";

        /// <summary>
        /// Metadata about the <see cref="SCPersonWeek"/> table. This is an invariant singleton.
        /// </summary>
        public static RecordInvariantMetadata Invariant { get { return _invariantInstance; } }

        /// <summary>
        /// Metadata about the <see cref="SCPersonWeek"/> table. This is a mutable singleton.
        /// </summary>
        public static RecordMetadata Instance { get { return _instance; } }

        // Metadata construction

        private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();

        /// <summary>
        /// Static field initializers run in textual order, so _invariantInstance is already built
        /// here; declaring this field above it would hand RecordMetadata a null.
        /// </summary>
        private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);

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
            // Array position is the field index: SCPersonWeekOrm casts SCPersonWeekFieldIndex
            // values to int to pick fields, and GetForeignKeys names positions 1, 2, 5, 7, 8 and
            // 9. Inserting or reordering entries shifts every index after it.
            return new FieldInvariantMetadata[]
            {
                /* 0 */ new FieldInvariantMetadata("fldPersonWeekId", FP.UnknownId),
                /* 1 */ new FieldInvariantMetadata("fldPersonProgramId", FP.UnknownId),
                /* 2 */ new FieldInvariantMetadata("fldPersonId", FP.UnknownId),
                /* 3 */ new FieldInvariantMetadata("fldDateStart", FP.UnknownDate),
                /* 4 */ new FieldInvariantMetadata("fldDateEnd", FP.UnknownDate),
                /* 5 */ new FieldInvariantMetadata("fldWeekId", FP.UnknownId),
                /* 6 */ new FieldInvariantMetadata("fldName", "", 60),
                /* 7 */ new FieldInvariantMetadata("fldProgramId", FP.UnknownId),
                /* 8 */ new FieldInvariantMetadata("fldCreatedById", FP.UnknownId),
                /* 9 */ new FieldInvariantMetadata("fldUpdatedById", FP.UnknownId),
                /* 10 */ new FieldInvariantMetadata("fldDateCreated", FP.UnknownDate),
                /* 11 */ new FieldInvariantMetadata("fldDateUpdated", FP.UnknownDate),
                /* 12 */ new FieldInvariantMetadata("fldDescription", "", 0)
            };
        }

        private static RecordPrimaryKey GetPrimaryKey()
        {
            // SCPersonWeekOrm sets only PersonWeekId before Select and Delete, so lookups by key
            // depend on this definition.
            return new RecordPrimaryKey(1);
        }

        private static RecordIndex[] GetIndexes()
        {
            // No secondary indexes are declared; null, not an empty array, is what reaches
            // RecordInvariantMetadata.
            return null;
        }

        private static RecordForeignKey[] GetForeignKeys()
        {
            // One array is shared by the foreign keys that take ignore values. Changing it
            // changes all of them together.
            int[] ignoreValues = new int[] { FP.UnknownId };
            // Each key pairs a field position with a referenced table; for example, key 2 links
            // position 5, fldWeekId, to tblSCWeek. Keys 2, 3 and 5 pass ignoreValues, while keys
            // 0, 1 and 4 pass none.
            return new RecordForeignKey[]
            {
                /* 0 */ new RecordForeignKey(
                    new RecordForeignKeyField(1, "fldPersonProgramId"),
                    "tblSCPersonProgram"),

                /* 1 */ new RecordForeignKey(
                    new RecordForeignKeyField(2, "fldPerson"),
                    "tblPerson"),

                /* 2 */ new RecordForeignKey(
                    new RecordForeignKeyField(5, "fldWeekId", ignoreValues),
                    "tblSCWeek"),

                /* 3 */ new RecordForeignKey(
                    new RecordForeignKeyField(7, "fldProgramId", ignoreValues),
                    "tblSCProgram"),

                /* 4 */ new RecordForeignKey(
                    new RecordForeignKeyField(8, "fldPerson"),
                    "tblPerson"),

                /* 5 */ new RecordForeignKey(
                    new RecordForeignKeyField(9, "fldPerson", ignoreValues),
                    "tblPerson")
            };
        }
    }
}
