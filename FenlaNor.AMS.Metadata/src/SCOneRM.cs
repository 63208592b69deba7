/*
 * Typed wrapper over a RecordData laid out by SCOneRMMetadata.Invariant, with each column exposed
 * as a property that reads or writes a fixed field position. Positions 0 to 8 follow the order of
 * the field list in SCOneRMMetadata, from fldOneRM to fldLoadingType.
 */
using System;
using System.Text;
using DalneTor.Core;
using DalneTor.Utilities;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
    public sealed class SCOneRM
    {
        private readonly RecordData _data;

        public SCOneRM()
        {
            _data = new RecordData(SCOneRMMetadata.Invariant);
        }

        /// <summary>
        /// Runs the schema check on the incoming data before keeping it, after which the instance
        /// uses that RecordData object itself, not a copy.
        /// </summary>
        public SCOneRM(RecordData data)
        {
            Utilities.ValidateRecordData(data, SCOneRMMetadata.Invariant);
            _data = data;
        }

        public static SCOneRM Create(RecordData data)
        {
            return new SCOneRM(data);
        }

        public RecordData RecordData 
        {
	        get { return _data; } 
        }

        /// <summary>
        /// Copies the RecordData and wraps the copy through Create, so the clone goes through the
        /// same schema check.
        /// </summary>
        public SCOneRM Clone()
        {
            return Create(_data.Clone());
        }

        public int OneRM
        {
            get { return _data.GetInt32(0); }
            set { _data.SetInt32(0, value); }
        }

        public string Name
        {
            get { return _data.GetString(1); }
            set { _data.SetString(1, value); }
        }

        public double DefaultValue
        {
            get { return _data.GetDouble(2); }
            set { _data.SetDouble(2, value); }
        }

        /// <summary>
        /// Positions 3 and 4 are the fields that the metadata's two foreign keys to tblPerson refer
        /// to.
        /// </summary>
        public int Creator
        {
            get { return _data.GetInt32(3); }
            set { _data.SetInt32(3, value); }
        }

        public int ModifiedBy
        {
            get { return _data.GetInt32(4); }
            set { _data.SetInt32(4, value); }
        }

        public DateTime DateCreatedUtc
        {
            get { return _data.GetDateTime(5); }
            set { _data.SetDateTime(5, value); }
        }

        public DateTime DateModifiedUtc
        {
            get { return _data.GetDateTime(6); }
            set { _data.SetDateTime(6, value); }
        }

        public double RoundingAmount
        {
            get { return _data.GetDouble(7); }
            set { _data.SetDouble(7, value); }
        }

        public int LoadingType
        {
            get { return _data.GetInt32(8); }
            set { _data.SetInt32(8, value); }
        }
    }
}
