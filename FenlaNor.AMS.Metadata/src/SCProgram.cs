using DalneTor.Core;
using DalneTor.Metadata;
using DalneTor.Utilities;
using System;
using System.Text;

namespace FenlaNor.AMS.Metadata
{
    /// <summary>
    /// Represents a view of record data of a row of the tblSCProgram
    /// database table. Type as SCProgram.
    /// </summary> 
    public sealed class SCProgram
    {
        /// <summary>
        /// Every property reads and writes through this shared RecordData, so changes are visible
        /// to anyone else holding RecordData.
        /// </summary>
        private readonly RecordData _data;

        // Constructors

        /// <summary>
        /// Construct a new SCProgram with default record data.
        /// </summary>
        public SCProgram()
        {
            // New data takes its defaults from the metadata; for example Cloneable starts true and
            // UseStreams starts false.
            _data = new RecordData(SCProgramMetadata.Invariant);
        }

        /// <summary>
        /// Construct a new SCProgram from a record data object.
        /// Throws <see cref="ArgumentNullException"/> if data is null.
        /// </summary>
        public SCProgram(RecordData data)
        {
            // Checked before assignment so the object never wraps data built for another table.
            Utilities.ValidateRecordData(data, SCProgramMetadata.Invariant);
            // The data is wrapped, not copied, so this object and the caller share every change.
            _data = data;
        }

        // Static constructor

        /// <summary>
        /// Create a new SCProgram from a record data object.
        /// Throws <see cref="ArgumentNullException"/> if data is null.
        /// </summary>
        public static SCProgram Create(RecordData data)
        {
            return new SCProgram(data);
        }

        // Record data

        /// <summary>
        /// The record data that this object views a wrapper for.
        /// </summary>
        public RecordData RecordData { get { return _data; } }

        public SCProgram Clone()
        {
            // Clones the data, so the copy's edits do not reach the original. Use this, not
            // Create(RecordData), when an independent copy is needed.
            return Create(_data.Clone());
        }

        // Attributes

        public int ProgramId
        {
            // Each index here must match the field position in SCProgramMetadata.GetFields; 0 is
            // fldProgramId.
            get { return _data.GetInt32(0); }
            set { _data.SetInt32(0, value); }
        }

        public string Name
        {
            get { return _data.GetString(1); }
            set { _data.SetString(1, value); }
        }

        public int RegionId
        {
            get { return _data.GetInt32(2); }
            set { _data.SetInt32(2, value); }
        }

        public int CreatedById
        {
            get { return _data.GetInt32(3); }
            set { _data.SetInt32(3, value); }
        }

        public int UpdatedById
        {
            get { return _data.GetInt32(4); }
            set { _data.SetInt32(4, value); }
        }

        public DateTime DateCreated
        {
            get { return _data.GetDateTime(5); }
            set { _data.SetDateTime(5, value); }
        }

        public DateTime DateUpdated
        {
            get { return _data.GetDateTime(6); }
            set { _data.SetDateTime(6, value); }
        }

        public string Description
        {
            get { return _data.GetString(7); }
            set { _data.SetString(7, value); }
        }

        /// <summary>
        /// Foreign key to tblSCType.
        /// </summary>
        public int ProgramType
        {
            // Index 8 is fldProgramType.
            get { return _data.GetInt32(8); }
            set { _data.SetInt32(8, value); }
        }

        public bool Cloneable
        {
            get { return _data.GetBoolean(9); }
            set { _data.SetBoolean(9, value); }
        }

        public string Author
        {
            get { return _data.GetString(10); }
            set { _data.SetString(10, value); }
        }

        /// <summary>
        /// Foreign key to tblSCLevel.
        /// </summary>
        public int LevelId
        {
            // Index 11 is fldLevelId.
            get { return _data.GetInt32(11); }
            set { _data.SetInt32(11, value); }
        }

        public bool UseStreams
        {
            get { return _data.GetBoolean(12); }
            set { _data.SetBoolean(12, value); }
        }

        public string Tag
        {
            get { return _data.GetString(13); }
            set { _data.SetString(13, value); }
        }
    }
}
