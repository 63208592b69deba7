using System;
using DalneTor.Core;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
    /// <summary>
    /// Represents a single tblPersonMatchException record.
    /// </summary>
    public sealed class PersonMatchException
    {
        #region Private Fields
        // Declare the concrete record data storage for this entity.
        private readonly RecordData _data;
        #endregion

        #region CSLA Fields
        /// <summary>
        /// Construct a new record with all default fields.
        /// </summary>
        public PersonMatchException()
        {
            // A new record starts with the default values that the metadata declares for each
            // field.
            _data = new RecordData(PersonMatchExceptionMetadata.Invariant);
        }

        /// <summary>
        /// Construct a record with field data.
        /// </summary>
        /// <param name="data">The storage container for the field data.</param>
        public PersonMatchException(RecordData data)
        {
            // Incoming data is checked against this table's metadata before it is stored, so data
            // laid out for another record is not accepted here.
            Utilities.ValidateRecordData(data, PersonMatchExceptionMetadata.Invariant);
            _data = data;
        }

        /// <summary>
        /// Convert a RecordData structure into a new record.
        /// </summary>
        /// <param name="data">The incoming RecordData structure.</param>
        public static PersonMatchException Create(RecordData data)
        {
            return new PersonMatchException(data);
        }

        /// <summary>
        /// Get the storage container for the field data.
        /// </summary>
        public RecordData RecordData
        {
            get { return _data; }
        }

        /// <summary>
        /// Attach a clone of the field data block to this item.
        /// </summary>
        public PersonMatchException Clone()
        {
            // The clone wraps a cloned RecordData, so changes to it do not touch this item's
            // RecordData.
            return PersonMatchException.Create(_data.Clone());
        }
        #endregion

        /// <summary>
        /// Get or set the PersonId1 value.
        /// </summary>
        public int PersonId1
        {
            // Index 0 must match the position of fldPersonId1 in the metadata field list.
            get { return _data.GetInt32(0); }
            set { _data.SetInt32(0, value); }
        }

        /// <summary>
        /// Get or set the PersonId2 value.
        /// </summary>
        public int PersonId2
        {
            // Index 1 corresponds to fldPersonId2 in the metadata field list.
            get { return _data.GetInt32(1); }
            set { _data.SetInt32(1, value); }
        }

        /// <summary>
        /// Get or set the DateCreatedUTC value.
        /// </summary>
        public DateTime DateCreatedUTC
        {
            // Index 2 corresponds to fldDateCreatedUTC in the metadata field list.
            get { return _data.GetDateTime(2); }
            set { _data.SetDateTime(2, value); }
        }

        /// <summary>
        /// Get or set the CreatorId value.
        /// </summary>
        public int CreatorId
        {
            // Index 3 corresponds to fldCreatorId in the metadata field list.
            get { return _data.GetInt32(3); }
            set { _data.SetInt32(3, value); }
        }
    }
}
