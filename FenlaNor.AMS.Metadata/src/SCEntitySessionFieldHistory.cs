/*
 * Wraps one record laid out by the history metadata: the session-field values plus the record's
 * own id and the id of a session field. Each property maps to one slot of the backing record,
 * found by casting a field-index enum member to an int. The getters and setters use the record's
 * typed Int32, Double and String accessors. DateTimeValue and BooleanValue have no slots of their
 * own and are converted to and from text in the string slot. A new wrapper either builds a record
 * from the invariant metadata or checks a supplied one against it.
 */
using System;

using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
    /// <summary>
    /// Entity Session Field History
    /// </summary>
    public sealed class SCEntitySessionFieldHistory
    {
        /// <summary>
        /// Every property goes through this record. It is readonly, so the wrapper never switches
        /// to another record after construction.
        /// </summary>
        private readonly RecordData _data;

        public SCEntitySessionFieldHistory()
        {
            // The fresh record is built from the invariant metadata, so each field starts with the
            // default that GetFields declares for it.
            _data = new RecordData(SCEntitySessionFieldHistoryMetadata.Invariant);
        }

        public SCEntitySessionFieldHistory(RecordData data)
        {
            // The check against the history invariant metadata runs before the record is stored,
            // so the properties only ever index a record that went through it.
            Utilities.ValidateRecordData(data, SCEntitySessionFieldHistoryMetadata.Invariant);
            _data = data;
        }

        public static SCEntitySessionFieldHistory Create(RecordData data)
        {
            return new SCEntitySessionFieldHistory(data);
        }

        public RecordData RecordData
        {
            get
            {
                return _data;
            }
        }

        public SCEntitySessionFieldHistory Clone()
        {
            // The copied record is passed through Create and therefore checked again by the data
            // constructor.
            return Create(_data.Clone());
        }

        public int SCEntitySessionFieldHistoryId
        {
            get
            {
                return _data.GetInt32((Int32)SCEntitySessionFieldHistoryFieldIndex.fldSCEntitySessionFieldHistoryId);
            }
            set
            {
                _data.SetInt32((Int32)SCEntitySessionFieldHistoryFieldIndex.fldSCEntitySessionFieldHistoryId, value);
            }
        }

        public int PersonSessionId
        {
            get
            {
                return _data.GetInt32((Int32)SCEntitySessionFieldHistoryFieldIndex.fldPersonSessionId);
            }
            set
            {
                _data.SetInt32((Int32)SCEntitySessionFieldHistoryFieldIndex.fldPersonSessionId, value);
            }
        }

        public int SCEntitySessionFieldId
        {
            get
            {
                return _data.GetInt32((Int32)SCEntitySessionFieldHistoryFieldIndex.fldSCEntitySessionFieldId);
            }
            set
            {
                _data.SetInt32((Int32)SCEntitySessionFieldHistoryFieldIndex.fldSCEntitySessionFieldId, value);
            }
        }

        public string StringValue
        {
            get
            {
                return _data.GetString((Int32)SCEntitySessionFieldHistoryFieldIndex.fldStringValue);
            }
            set
            {
                _data.SetString((Int32)SCEntitySessionFieldHistoryFieldIndex.fldStringValue, value);
            }
        }

        public int IntegerValue
        {
            get
            {
                return _data.GetInt32((Int32)SCEntitySessionFieldHistoryFieldIndex.fldIntegerValue);
            }
            set
            {
                _data.SetInt32((Int32)SCEntitySessionFieldHistoryFieldIndex.fldIntegerValue, value);
            }
        }

        public double FloatValue
        {
            get
            {
                return _data.GetDouble((Int32)SCEntitySessionFieldHistoryFieldIndex.fldFloatValue);
            }
            set
            {
                _data.SetDouble((Int32)SCEntitySessionFieldHistoryFieldIndex.fldFloatValue, value);
            }
        }

        public DateTime DateTimeValue
        {
            get => Utilities.UnwrapDateTimeAsString(StringValue);
            set => StringValue = Utilities.WrapDateTimeAsString(value);
        }

        public bool BooleanValue
        {
            // BooleanValue shares the string slot with StringValue and DateTimeValue, so writing
            // any one of the three replaces the text the other two read.
            get => Utilities.UnwrapBooleanAsString(StringValue);
            set => StringValue = Utilities.WrapBooleanAsString(value);
        }
    }
}
