/*
 * Gives typed access to one tblPersonHistory row. All state lives in a RecordData shaped by
 * PersonHistoryMetadata.Invariant, and each property reads or writes one field of it by casting a
 * PersonHistoryFieldIndex value to its position. Instances either start with a fresh buffer or
 * adopt a given one after validation.
 */
using System;
using System.Text;

using FenlaNor.AMS;
using FenlaNor.AMS.Core;
using DalneTor.Core;
using DalneTor.Utilities;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
    public sealed class PersonHistory
    {
        /// <summary>
        /// Exposed to callers through RecordData, so edits made through the properties and edits
        /// made through that buffer change the same data.
        /// </summary>
        private readonly RecordData _data;

        public PersonHistory()
        {
            _data = new RecordData(PersonHistoryMetadata.Invariant);
        }

        /// <summary>
        /// Adopts data itself rather than a copy, after checking it against the person-history
        /// metadata; Create is this constructor in method-group form for ConvertAll-style mapping.
        /// </summary>
        public PersonHistory(RecordData data)
        {
            Utilities.ValidateRecordData(data, PersonHistoryMetadata.Invariant);
            _data = data;
        } 

        public static PersonHistory Create(RecordData data)
        {
            return new PersonHistory(data);
        }

        public RecordData RecordData { get { return _data; } }

        /// <summary>
        /// Copies the buffer first, so the clone gets its own buffer; the copy is validated again
        /// on the way through Create.
        /// </summary>
        public PersonHistory Clone()
        {
            return PersonHistory.Create(_data.Clone());
        }

        public int PersonHistoryId
        {
            get
            {
                return _data.GetInt32((int)PersonHistoryFieldIndex.fldPersonHistory);
            }
            set
            {
                _data.SetInt32((int)PersonHistoryFieldIndex.fldPersonHistory, value);
            }
        }

        public int PersonId
        {
            get
            {
                return _data.GetInt32((int)PersonHistoryFieldIndex.fldPerson);
            }
            set
            {
                _data.SetInt32((int)PersonHistoryFieldIndex.fldPerson, value);
            }
        }
        public string PasswordHash
        {
            get
            {
                return _data.GetString((int)PersonHistoryFieldIndex.fldPasswordHash);
            }
            set
            {
                _data.SetString((int)PersonHistoryFieldIndex.fldPasswordHash, value);
            }
        }

        /// <summary>
        /// No time zone conversion happens here; the value is stored and returned exactly as given
        /// in the UTC-named field.
        /// </summary>
        public DateTime DateLastUpdated
        {
            get
            {
                return _data.GetDateTime((int)PersonHistoryFieldIndex.fldDateLastUpdatedUTC);
            }
            set
            {
                _data.SetDateTime((int)PersonHistoryFieldIndex.fldDateLastUpdatedUTC, value);
            }
        }

        public int LastUpdatorId
        {
            get
            {
                return _data.GetInt32((int)PersonHistoryFieldIndex.fldLastUpdator);
            }
            set
            {
                _data.SetInt32((int)PersonHistoryFieldIndex.fldLastUpdator, value);
            }
        }

        public string Username
        {
            get
            {
                return _data.GetString((int)PersonHistoryFieldIndex.fldUsername);
            }
            set
            {
                _data.SetString((int)PersonHistoryFieldIndex.fldUsername, value);
            }
        }

    }
}
