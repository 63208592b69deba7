/*
 * Describes the tblSCProgram table. Static initializers build one RecordInvariantMetadata from
 * fourteen fields, the primary key, five foreign keys and no indexes, then wrap it in one
 * RecordMetadata, and Invariant and Instance hand out those shared objects. SCProgram creates its
 * default RecordData from Invariant and passes wrapped data to Utilities.ValidateRecordData with
 * it, so its property indexes 0 to 13 must match the field order here.
 */
using DalneTor.Core;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
    public static class SCProgramMetadata
    {
        // Metadata properties

        /// <summary>
        /// The table name of the <see cref="SCProgram"/> table.
        /// </summary>
        public const string TableName = "tblSCProgram";

        /// <summary>
        /// Metadata about the <see cref="SCProgram"/> table. This is an invariant singleton.
        /// </summary>
        public static RecordInvariantMetadata Invariant { get { return _invariantInstance; } }

        /// <summary>
        /// Metadata about the <see cref="SCProgram"/> table. This is a mutable singleton.
        /// </summary>
        public static RecordMetadata Instance { get { return _instance; } }

        // Metadata construction

        private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();

        /// <summary>
        /// Depends on _invariantInstance being initialized first, which the textual order of the
        /// two static fields guarantees.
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
            // Positions match SCProgram's accessors: for example, 8 is read by ProgramType and 11
            // by LevelId, both with GetInt32. Positions 9 and 12 carry boolean values, and
            // SCProgram reads them with GetBoolean.
            return new FieldInvariantMetadata[]
            {
                /* 0 */ new FieldInvariantMetadata("fldProgramId", FP.UnknownId),
                /* 1 */ new FieldInvariantMetadata("fldName", "", 100),
                /* 2 */ new FieldInvariantMetadata("fldRegionId", FP.UnknownId),
                /* 3 */ new FieldInvariantMetadata("fldCreatedById", FP.UnknownId),
                /* 4 */ new FieldInvariantMetadata("fldUpdatedById", FP.UnknownId),
                /* 5 */ new FieldInvariantMetadata("fldDateCreated", FP.UnknownDate),
                /* 6 */ new FieldInvariantMetadata("fldDateUpdated", FP.UnknownDate),
                /* 7 */ new FieldInvariantMetadata("fldDescription", "", 0),
                /* 8 */ new FieldInvariantMetadata("fldProgramType", FP.UnknownId),
                /* 9 */ new FieldInvariantMetadata("fldCloneable", true),
                /* 10 */ new FieldInvariantMetadata("fldAuthor", "", 40),
                /* 11 */ new FieldInvariantMetadata("fldLevelId", FP.UnknownId),
                /* 12 */ new FieldInvariantMetadata("fldUseStreams", false),
                /* 13 */ new FieldInvariantMetadata("fldTag", "", 160)
            };
        }

        private static RecordPrimaryKey GetPrimaryKey()
        {
            // Takes the same single-integer form as SCPersonWeekMetadata uses for its key.
            return new RecordPrimaryKey(1);
        }

        private static RecordIndex[] GetIndexes()
        {
            // As in SCPersonWeekMetadata, null is passed on to stand for no indexes.
            return null;
        }

        private static RecordForeignKey[] GetForeignKeys()
        {
            // One array is shared by the foreign keys that take ignore values.
            int[] ignoreValues = new int[] { FP.UnknownId };
            // Keys are not listed in field order: key 1 links position 8, read as ProgramType, to
            // tblSCType, while the keys on positions 3 and 4, created-by and updated-by, come
            // last. Keys 1, 2 and 4 pass the shared ignoreValues array.
            return new RecordForeignKey[]
            {
                /* 0 */ new RecordForeignKey(
                    new RecordForeignKeyField(2, "fldRegion"),
                    "tblRegion"),

                /* 1 */ new RecordForeignKey(
                    new RecordForeignKeyField(8, "fldTypeId", ignoreValues),
                    "tblSCType"),

                /* 2 */ new RecordForeignKey(
                    new RecordForeignKeyField(11, "fldLevelId", ignoreValues),
                    "tblSCLevel"),

                /* 3 */ new RecordForeignKey(
                    new RecordForeignKeyField(3, "fldPerson"),
                    "tblPerson"),

                /* 4 */ new RecordForeignKey(
                    new RecordForeignKeyField(4, "fldPerson", ignoreValues),
                    "tblPerson")
            };
        }
    }
}
