/*
 * Builds, once at type initialization, the description of tblSCExerciseTag. It has six fields
 * whose array order matches the slots SCExerciseTag reads, from ExerciseTagId at 0 to
 * BackgroundColor at 5. It also has a primary key, null indexes, and one foreign key into
 * tblSCExerciseType. The invariant and full metadata objects are created and shared as in
 * SCExerciseMetadata.
 */
using DalneTor;
using DalneTor.Metadata;
using DalneTor.Core;

namespace FenlaNor.AMS.Metadata
{
    /// <inheritdoc cref="SCExerciseTagMetadata" />
    public static class SCExerciseTagMetadata
    {
        /// <summary>Table name</summary>
        public const string TableName = "tblSCExerciseTag";

        /// <summary>Invariant metadata for database table/record and fields</summary>
        public static RecordInvariantMetadata Invariant { get { return _invariantInstance; } }

        /// <summary>Metadata for database table/record and fields</summary>
        public static RecordMetadata Instance { get { return _instance; } }

        /// <summary>
        /// Must stay above _instance, because static initializers run in textual order.
        /// </summary>
        private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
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
            return new FieldInvariantMetadata[]
            {
                /* ..01.. */ new FieldInvariantMetadata("fldExerciseTagId", FP.UnknownId),
                /* ..02.. */ new FieldInvariantMetadata("fldText", "", 40),
                /* ..03.. */ new FieldInvariantMetadata("fldExerciseTypeId", FP.UnknownId),
                /* ..04.. */ new FieldInvariantMetadata("fldSortOrder", 0),
                /* ..05.. */ new FieldInvariantMetadata("fldTextColor", -16777216),
                /* ..06.. */ new FieldInvariantMetadata("fldBackgroundColor", -1),
            };
        }

        private static RecordPrimaryKey GetPrimaryKey()
        {
            return new RecordPrimaryKey(1);
        }

        private static RecordIndex[] GetIndexes()
        {
            // No indexes; null is passed on, as for the exercise table.
            return null;
        }

        private static RecordForeignKey[] GetForeignKeys()
        {
            // The field is named twice, by position 2 and by name, so both must change together.
            // Position 2 is also the slot that SCExerciseTag's ExerciseTypeId property reads and
            // writes.
            return new RecordForeignKey[]
            {
                /* ..1.. */ new RecordForeignKey(new RecordForeignKeyField(
                                2,
                                "fldExerciseTypeId"),
                            "tblSCExerciseType")
            };
        }

    }
}
