using DalneTor;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
    /// <inheritdoc cref="SCExerciseToPerson" />
    public sealed class SCExerciseToPerson
    {
        /// <summary>
        /// The record data holds every field value; the properties read and write it by position.
        /// </summary>
        private readonly RecordData _data;

        // Create-new constructor
        /// <summary>Constructor to create a new (empty) instance</summary>
        public SCExerciseToPerson()
        {
            _data = new RecordData(SCExerciseToPersonMetadata.Invariant);
        }

        // Instance constructor from data
        /// <summary>Constructor of an instance from existing data</summary>
        /// <param name="data">RecordData instance</param>
        public SCExerciseToPerson(RecordData data)
        {
            Utilities.ValidateRecordData(data, SCExerciseToPersonMetadata.Invariant);
            _data = data;
        }

        // Create-from-data constructor
        /// <summary>Create an instance</summary>
        /// <param name="data">RecordData instance</param>
        /// <returns>This record</returns>
        public static SCExerciseToPerson Create(RecordData data)
        {
            return new SCExerciseToPerson(data);
        }

        /// <summary>RecordData instance</summary>
        public RecordData RecordData { get { return _data; } }

        /// <summary>Create a new instance from this</summary>
        /// <returns>Cloned copy</returns>
        public SCExerciseToPerson Clone()
        {
            return Create(_data.Clone());
        }

        // Field Properties

        /// <summary>Gets or sets fldExerciseId</summary>
        public int ExerciseId
        {
            get { return _data.GetInt32(0); }
            set { _data.SetInt32(0, value); }
        }

        /// <summary>Gets or sets fldPersonId</summary>
        public int PersonId
        {
            get { return _data.GetInt32(1); }
            set { _data.SetInt32(1, value); }
        }
    }
}
