using DalneTor;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
    /// <inheritdoc cref="SCTag" />
    public sealed class SCTag
    {
        /// <summary>
        /// The record data holds every field value; the properties read and write it by position.
        /// </summary>
        private readonly RecordData _data;

        // Create-new constructor
        /// <summary>Constructor to create a new (empty) instance</summary>
        public SCTag()
        {
            _data = new RecordData(SCTagMetadata.Invariant);
        }

        // Instance constructor from data
        /// <summary>Constructor of an instance from existing data</summary>
        /// <param name="data">RecordData instance</param>
        public SCTag(RecordData data)
        {
            Utilities.ValidateRecordData(data, SCTagMetadata.Invariant);
            _data = data;
        }

        // Create-from-data constructor
        /// <summary>Create an instance</summary>
        /// <param name="data">RecordData instance</param>
        /// <returns>This record</returns>
        public static SCTag Create(RecordData data)
        {
            return new SCTag(data);
        }

        /// <summary>RecordData instance</summary>
        public RecordData RecordData { get { return _data; } }

        /// <summary>Create a new instance from this</summary>
        /// <returns>Cloned copy</returns>
        public SCTag Clone()
        {
            return Create(_data.Clone());
        }

        // Field Properties

        /// <summary>Gets or sets fldTagId</summary>
        public int TagId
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
