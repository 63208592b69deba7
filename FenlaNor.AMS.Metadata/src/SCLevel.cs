using DalneTor;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
    /// <inheritdoc cref="SCLevel" />
    public sealed class SCLevel
    {
        /// <summary>
        /// The record data holds every field value; the properties read and write it by position.
        /// </summary>
        private readonly RecordData _data;

        // Create-new constructor
        /// <summary>Constructor to create a new (empty) instance</summary>
        public SCLevel()
        {
            _data = new RecordData(SCLevelMetadata.Invariant);
        }

        // Instance constructor from data
        /// <summary>Constructor of an instance from existing data</summary>
        /// <param name="data">RecordData instance</param>
        public SCLevel(RecordData data)
        {
            Utilities.ValidateRecordData(data, SCLevelMetadata.Invariant);
            _data = data;
        }

        // Create-from-data constructor
        /// <summary>Create an instance</summary>
        /// <param name="data">RecordData instance</param>
        /// <returns>This record</returns>
        public static SCLevel Create(RecordData data)
        {
            return new SCLevel(data);
        }

        /// <summary>RecordData instance</summary>
        public RecordData RecordData { get { return _data; } }

        /// <summary>Create a new instance from this</summary>
        /// <returns>Cloned copy</returns>
        public SCLevel Clone()
        {
            return Create(_data.Clone());
        }

        // Field Properties

        /// <summary>Gets or sets fldLevelId</summary>
        public int LevelId
        {
            get { return _data.GetInt32(0); }
            set { _data.SetInt32(0, value); }
        }

        /// <summary>Gets or sets fldName</summary>
        public string Name
        {
            get { return _data.GetString(1); }
            set { _data.SetString(1, value); }
        }

        /// <summary>Gets or sets fldSortOrder</summary>
        public int SortOrder
        {
            get { return _data.GetInt32(2); }
            set { _data.SetInt32(2, value); }
        }
    }
}
