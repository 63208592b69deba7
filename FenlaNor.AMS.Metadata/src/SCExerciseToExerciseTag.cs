using DalneTor;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
    /// <inheritdoc cref="SCExerciseToExerciseTag" />
    public sealed class SCExerciseToExerciseTag
    {
        /// <summary>
        /// The record data holds every field value; the properties read and write it by position.
        /// </summary>
        private readonly RecordData _data;

        // Create-new constructor
        /// <summary>Constructor to create a new (empty) instance</summary>
        public SCExerciseToExerciseTag()
        {
            _data = new RecordData(SCExerciseToExerciseTagMetadata.Invariant);
        }

        // Instance constructor from data
        /// <summary>Constructor of an instance from existing data</summary>
        /// <param name="data">RecordData instance</param>
        public SCExerciseToExerciseTag(RecordData data)
        {
            Utilities.ValidateRecordData(data, SCExerciseToExerciseTagMetadata.Invariant);
            _data = data;
        }

        // Create-from-data constructor
        /// <summary>Create an instance</summary>
        /// <param name="data">RecordData instance</param>
        /// <returns>This record</returns>
        public static SCExerciseToExerciseTag Create(RecordData data)
        {
            return new SCExerciseToExerciseTag(data);
        }

        /// <summary>RecordData instance</summary>
        public RecordData RecordData { get { return _data; } }

        /// <summary>Create a new instance from this</summary>
        /// <returns>Cloned copy</returns>
        public SCExerciseToExerciseTag Clone()
        {
            return Create(_data.Clone());
        }

        // Field Properties

        /// <summary>Gets or sets fldExerciseTagId</summary>
        public int ExerciseTagId
        {
            get { return _data.GetInt32(0); }
            set { _data.SetInt32(0, value); }
        }

        /// <summary>Gets or sets fldExerciseId</summary>
        public int ExerciseId
        {
            get { return _data.GetInt32(1); }
            set { _data.SetInt32(1, value); }
        }
    }
}
