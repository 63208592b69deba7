using DalneTor;
using DalneTor.Metadata;
using DalneTor.Core;

namespace FenlaNor.AMS.Metadata
{
    /// <inheritdoc cref="SCExerciseToPersonMetadata" />
    public static class SCExerciseToPersonMetadata
    {
        /// <summary>Table name</summary>
        public const string TableName = "tblSCExerciseToPerson";

        /// <summary>Invariant metadata for database table/record and fields</summary>
        public static RecordInvariantMetadata Invariant { get { return _invariantInstance; } }

        /// <summary>Metadata for database table/record and fields</summary>
        public static RecordMetadata Instance { get { return _instance; } }

        /// <summary>
        /// Must come before _instance, since static initialisers run in text order and _instance
        /// reads this field.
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

        /// <summary>
        /// Order fixes the field positions used by SCExerciseToPerson and SCExerciseToPersonFieldIndex.
        /// </summary>
        private static FieldInvariantMetadata[] GetFields()
        {
            return new FieldInvariantMetadata[]
            {
                /* ..01.. */ new FieldInvariantMetadata("fldExerciseId", FP.UnknownId),
                /* ..02.. */ new FieldInvariantMetadata("fldPersonId", FP.UnknownId),
            };
        }

        private static RecordPrimaryKey GetPrimaryKey()
        {
            return new RecordPrimaryKey(2);
        }

        private static RecordIndex[] GetIndexes()
        {
            return null;
        }

        private static RecordForeignKey[] GetForeignKeys()
        {
            return new RecordForeignKey[]
            {
                /* ..1.. */ new RecordForeignKey(new RecordForeignKeyField(
                                0,
                                "fldExerciseId"),
                            "tblSCExercise"),
                /* ..2.. */ new RecordForeignKey(new RecordForeignKeyField(
                                1,
                                "fldPerson"),
                            "tblPerson"),
            };
        }

    }
}
