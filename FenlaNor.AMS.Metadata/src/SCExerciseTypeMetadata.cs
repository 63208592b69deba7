namespace FenlaNor.AMS.Metadata {
    using System;
    using DalneTor.Core;
    using DalneTor.Metadata;

    /// <summary>
    /// The metadata of the tblSCExerciseType table.
    /// </summary>
    public static class SCExerciseTypeMetadata {
        /// <summary>
        /// Table name.
        /// </summary>
        public const string TableName = @"tblSCExerciseType";

        /// <summary>
        /// Gets the invariant metadata that is common to all instances.
        /// </summary>
        public static RecordInvariantMetadata Invariant {
            get {
                // Both properties return single static instances, so every SCExerciseType shares
                // the same metadata objects.
                return _invariantInstance;
            }
        }

        /// <summary>
        /// Gets the instance metadata.
        /// </summary>
        public static RecordMetadata Instance {
            get {
                return _instance;
              }
        }

        // ========================
        // Instance Metadata
        // ========================
        private static readonly RecordInvariantMetadata _invariantInstance =
            GetInvariantMetadata();

        /// <summary>
        /// This initializer must stay below _invariantInstance, because static fields are
        /// initialized in textual order and the instance metadata is built from the invariant
        /// metadata.
        /// </summary>
        private static readonly RecordMetadata _instance =
            new RecordMetadata(_invariantInstance);

        private static RecordInvariantMetadata GetInvariantMetadata() {
            return new RecordInvariantMetadata(
                            TableName,
                            GetFields(),
                            GetPrimaryKey(),
                            GetForeignKeys(),
                            GetIndexes());
        }

        // fields
        private static FieldInvariantMetadata[] GetFields() {
            // The position of each entry here is the field index used by SCExerciseTypeFieldIndex
            // and by the property accessors, so reordering or inserting entries changes which
            // column each property reads and writes.
            return new FieldInvariantMetadata[] {
                    // ExerciseTypeId  - fldExerciseTypeId  - 28 - System.Int32
                    new FieldInvariantMetadata(@"fldExerciseTypeId", FP.UnknownId),
                    // Name  - fldName  - 40 - System.String
                    new FieldInvariantMetadata(@"fldName", string.Empty, 40),
                    // SortOrder  - fldSortOrder  - 0 - System.Int32
                    new FieldInvariantMetadata(@"fldSortOrder", 0),
                    // UseInExerciseLibrary  - fldUseInExerciseLibrary  - 0 - System.Boolean
                    new FieldInvariantMetadata(@"fldUseInExerciseLibrary", false),
                    // UseInVideoLibrary  - fldUseInVideoLibrary  - 0 - System.Boolean
                    new FieldInvariantMetadata(@"fldUseInVideoLibrary", false),
                    };
        }

        // primary key
        private static RecordPrimaryKey GetPrimaryKey() {
            // The primary key is given as a count of key fields; 1 makes fldExerciseTypeId, the
            // first field, the only key field.
            return new RecordPrimaryKey(1); // ExerciseTypeId  - fldExerciseTypeId  - 28 - System.Int32
        }

        // indexes
        private static RecordIndex[] GetIndexes() {
            // The table declares no indexes and no foreign keys, so both are passed as null rather
            // than as empty arrays.
            return null;
        }

        // forign keys
        private static RecordForeignKey[] GetForeignKeys() {
            return null;
        }
    }
}
