/*
 * Wraps one match call record in typed properties, where each getter and setter reads or writes
 * one field of the same RecordData through its MatchCallFieldIndex slot. The record layout comes
 * from MatchCallMetadata.Invariant, which the default constructor uses to build a record and the
 * other constructor checks incoming data against.
 */
using System;

using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
    public sealed class MatchCall
    {
        /// <summary>
        /// This is the only state the wrapper holds, so every property value lives in this record.
        /// </summary>
        private readonly RecordData _data;

        public MatchCall()
        {
            // Builds a new record shaped by the match call invariant metadata instead of taking
            // one from the caller.
            _data = new RecordData(MatchCallMetadata.Invariant);
        }

        public MatchCall(RecordData data)
        {
            // Incoming data is checked against the match call invariant before it is kept.
            Utilities.ValidateRecordData(data, MatchCallMetadata.Invariant);
            _data = data;
        }

        public static MatchCall Create(RecordData data)
        {
            return new MatchCall(data);
        }

        public RecordData RecordData
        {
            get
            {
                // Returns the same instance the properties use, not a copy, so edits made through
                // it show up in MatchId and the other properties.
                return _data;
            }
        }

        public MatchCall Clone()
        {
            // The record is cloned first and then passed through Create, so the copy goes through
            // the same validation as the constructor.
            return Create(_data.Clone());
        }

        public int MatchId
        {
            get
            {
                return _data.GetInt32((int)MatchCallFieldIndex.fldMatch);
            }
            set
            {
                // Setters write straight into the record, and this class adds no range or null
                // checks.
                _data.SetInt32((int)MatchCallFieldIndex.fldMatch, value);
            }
        }

        public int CallNumber
        {
            get
            {
                return _data.GetInt32((int)MatchCallFieldIndex.fldCallNumber);
            }
            set
            {
                _data.SetInt32((int)MatchCallFieldIndex.fldCallNumber, value);
            }
        }

        public int OvercodeTemplate
        {
            get
            {
                return _data.GetInt32((int)MatchCallFieldIndex.fldOvercodeTemplate);
            }
            set
            {
                _data.SetInt32((int)MatchCallFieldIndex.fldOvercodeTemplate, value);
            }
        }

        public string Description
        {
            get
            {
                return _data.GetString((int)MatchCallFieldIndex.fldDescription);
            }
            set
            {
                _data.SetString((int)MatchCallFieldIndex.fldDescription, value);
            }
        }

        public DateTime DateEntered
        {
            get
            {
                return _data.GetDateTime((int)MatchCallFieldIndex.fldDateEntered);
            }
            set
            {
                _data.SetDateTime((int)MatchCallFieldIndex.fldDateEntered, value);
            }
        }

        public DateTime UpdateDateTimeUtc
        {
            get
            {
                return _data.GetDateTime((int)MatchCallFieldIndex.fldUpdateDateTimeUtc);
            }
            set
            {
                _data.SetDateTime((int)MatchCallFieldIndex.fldUpdateDateTimeUtc, value);
            }
        }

        public int UpdateLicenceNumber
        {
            get
            {
                return _data.GetInt32((int)MatchCallFieldIndex.fldUpdateLicenceNumber);
            }
            set
            {
                _data.SetInt32((int)MatchCallFieldIndex.fldUpdateLicenceNumber, value);
            }
        }
    }
}
