using DalneTor;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
    /// <inheritdoc cref="SCExerciseTag" />
    public sealed class SCExerciseTag
    {
        /// <summary>
        /// The record data holds every field value; the properties read and write it by position.
        /// </summary>
        private readonly RecordData _data;

        // Create-new constructor
        /// <summary>Constructor to create a new (empty) instance</summary>
        public SCExerciseTag()
        {
            // A new record is laid out from the tag metadata, so fields start at their declared
            // defaults.
            _data = new RecordData(SCExerciseTagMetadata.Invariant);
        }

        // Instance constructor from data
        /// <summary>Constructor of an instance from existing data</summary>
        /// <param name="data">RecordData instance</param>
        public SCExerciseTag(RecordData data)
        {
            // The supplied data is checked against the tag metadata before it is kept, so a record
            // for another table is not taken in.
            Utilities.ValidateRecordData(data, SCExerciseTagMetadata.Invariant);
            _data = data;
        }

        // Create-from-data constructor
        /// <summary>Create an instance</summary>
        /// <param name="data">RecordData instance</param>
        /// <returns>This record</returns>
        public static SCExerciseTag Create(RecordData data)
        {
            // Method-group form of the constructor, for converters such as ConvertAll.
            return new SCExerciseTag(data);
        }

        /// <summary>RecordData instance</summary>
        public RecordData RecordData { get { return _data; } }

        /// <summary>Create a new instance from this</summary>
        /// <returns>Cloned copy</returns>
        public SCExerciseTag Clone()
        {
            // The record data is cloned before wrapping, so the copy does not share field storage
            // with this instance.
            return Create(_data.Clone());
        }

        // Field Properties

        /// <summary>Gets or sets fldExerciseTagId</summary>
        public int ExerciseTagId
        {
            // Position 0 is the first field in the metadata, fldExerciseTagId, which is the
            // primary key.
            get { return _data.GetInt32(0); }
            set { _data.SetInt32(0, value); }
        }

        /// <summary>Gets or sets fldText</summary>
        public string Text
        {
            get { return _data.GetString(1); }
            set { _data.SetString(1, value); }
        }

        /// <summary>Gets or sets fldExerciseTypeId</summary>
        public int ExerciseTypeId
        {
            // Position 2 is fldExerciseTypeId, the foreign key column into tblSCExerciseType.
            get { return _data.GetInt32(2); }
            set { _data.SetInt32(2, value); }
        }

        /// <summary>Gets or sets fldSortOrder</summary>
        public int SortOrder
        {
            get { return _data.GetInt32(3); }
            set { _data.SetInt32(3, value); }
        }

        /// <summary>Gets or sets fldTextColor</summary>
        public int TextColor
        {
            // Defaults to -16777216 in the metadata.
            get { return _data.GetInt32(4); }
            set { _data.SetInt32(4, value); }
        }

        /// <summary>Gets or sets fldBackgroundColor</summary>
        public int BackgroundColor
        {
            // Defaults to -1 in the metadata.
            get { return _data.GetInt32(5); }
            set { _data.SetInt32(5, value); }
        }

    }
}
