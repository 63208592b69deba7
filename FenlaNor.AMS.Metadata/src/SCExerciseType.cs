namespace FenlaNor.AMS.Metadata {
    using System;
    using DalneTor;
    using DalneTor.Metadata;

    /// <summary>
    /// The non-thread-safe in-memory representation of a record from the tblSCExerciseType table.
    /// </summary>
    public sealed class SCExerciseType {
        /// <summary>
        /// The data that backs this object.
        /// </summary>
        private readonly RecordData _data;

        // ========================
        // constructor: NEW RECORD
        // ========================

        /// <summary>
        /// Initializes a new instance of the <see cref="SCExerciseType"/> class that represents a new record in the tblSCExerciseType table.
        /// </summary>
        public SCExerciseType() {
            // A new record starts from the shared invariant metadata of tblSCExerciseType, so each
            // field begins at the default declared in SCExerciseTypeMetadata.GetFields (for
            // example Name is empty, SortOrder is 0, both library flags are false).
            _data = new RecordData(SCExerciseTypeMetadata.Invariant);
        }

        // ========================
        // constructor: EXISTING RECORD
        // ========================

        /// <summary>
        /// Initializes a new instance of the <see cref="SCExerciseType"/> class that
        /// represents the specified existing record in the tblSCExerciseType table.
        /// </summary>
        /// <param name="data">The data of an existing record.</param>
        public SCExerciseType(RecordData data) {
            // The data is checked against this table's invariant metadata before it is stored, so
            // a record built for another table is rejected here rather than misread later through
            // the wrong field indexes.
            Utilities.ValidateRecordData(data, SCExerciseTypeMetadata.Invariant);
            // The instance wraps the given data and does not copy it, so later changes through
            // either reference are visible to both.
            _data = data;
        }

        /// <summary>
        /// Creates a new instance of the <see cref="SCExerciseType"/> class that
        /// represents the specified existing record in the tblSCExerciseType table.
        /// </summary>
        /// <param name="data">The data of an existing record.</param>
        /// <returns>A new instance of the <see cref="SCExerciseType"/> class.</returns>
        public static SCExerciseType Create(RecordData data) {
            return new SCExerciseType(data);
        }

        /// <summary>
        /// Gets the data that backs this object.
        /// </summary>
        public RecordData RecordData {
            get {
                return _data;
            }
        }

        // ========================
        // properties
        // ========================

        /// <summary>
        /// Clones this object.
        /// </summary>
        /// <returns>A clone of this object.</returns>
        public SCExerciseType Clone() {
            // The backing data is cloned first, so the new object and this one can be changed
            // independently.
            return Create(_data.Clone());
        }

        /// <summary>
        /// Gets or sets the exercise type id.
        /// </summary>
        public int ExerciseTypeId {
            get {
                // Each property reads a fixed slot of the backing data by the integer value of
                // SCExerciseTypeFieldIndex, so the enum order must match the field order in
                // SCExerciseTypeMetadata.GetFields.
                return _data.GetInt32((Int32)SCExerciseTypeFieldIndex.fldExerciseTypeId);
            }
            set {
                _data.SetInt32((Int32)SCExerciseTypeFieldIndex.fldExerciseTypeId, value);
            }
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        public string Name {
            get {
                return _data.GetString((Int32)SCExerciseTypeFieldIndex.fldName);
            }
            set {
                // The metadata declares 40 as the size for fldName, which is what the record data
                // is described with for this field.
                _data.SetString((Int32)SCExerciseTypeFieldIndex.fldName, value);
            }
        }

        /// <summary>
        /// Gets or sets the sort order.
        /// </summary>
        public int SortOrder {
            get {
                // SortOrder defaults to 0 on a new record, so types that are never given a sort
                // order all share the same value.
                return _data.GetInt32((Int32)SCExerciseTypeFieldIndex.fldSortOrder);
            }
            set {
                _data.SetInt32((Int32)SCExerciseTypeFieldIndex.fldSortOrder, value);
            }
        }

        /// <summary>
        /// Gets or sets the use in exercise library.
        /// </summary>
        public bool UseInExerciseLibrary {
            get {
                return _data.GetBoolean((Int32)SCExerciseTypeFieldIndex.fldUseInExerciseLibrary);
            }
            set {
                _data.SetBoolean((Int32)SCExerciseTypeFieldIndex.fldUseInExerciseLibrary, value);
            }
        }

        /// <summary>
        /// Gets or sets the use in video library.
        /// </summary>
        public bool UseInVideoLibrary {
            get {
                return _data.GetBoolean((Int32)SCExerciseTypeFieldIndex.fldUseInVideoLibrary);
            }
            set {
                _data.SetBoolean((Int32)SCExerciseTypeFieldIndex.fldUseInVideoLibrary, value);
            }
        }
    }
}
