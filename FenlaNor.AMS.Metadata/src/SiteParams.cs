/*
 * Typed wrapper over one RecordData row laid out by SiteParamsMetadata, exposing six stored fields
 * by position plus two derived views. Each property reads or writes a fixed position in the shared
 * _data, so those positions must stay in step with the field order in
 * SiteParamsMetadata.GetFields. DateTimeValue and BooleanValue have no position of their own and
 * are encoded into StringValue.
 */
using DalneTor.Metadata;
using System;

namespace FenlaNor.AMS.Metadata
{
    public sealed class SiteParams
    {
        private readonly RecordData _data;

        public SiteParams()
        {
            _data = new RecordData(SiteParamsMetadata.Invariant);
        }

        /// <summary>
        /// ValidateRecordData checks the data against SiteParamsMetadata.Invariant, so the
        /// positional reads below match the expected layout. The object passed in is stored as is,
        /// so changes made through either reference show up in both.
        /// </summary>
        public SiteParams(RecordData data)
        {
            Utilities.ValidateRecordData(data, SiteParamsMetadata.Invariant);
            _data = data;
        }

        public static SiteParams Create(RecordData data)
        {
            return new SiteParams(data);
        }

        public RecordData RecordData
        {
            get
            {
                return _data;
            }
        }

        /// <summary>
        /// Wraps a clone of the record through Create, which runs the validation again.
        /// </summary>
        public SiteParams Clone()
        {
            return Create(_data.Clone());
        }

        public int ParamId
        {
            get
            {
                return _data.GetInt32(0);
            }

            set
            {
                _data.SetInt32(0, value);
            }
        }

        public int RegionId
        {
            get
            {
                return _data.GetInt32(1);
            }

            set
            {
                _data.SetInt32(1, value);
            }
        }

        public int RoleId
        {
            get
            {
                return _data.GetInt32(2);
            }

            set
            {
                _data.SetInt32(2, value);
            }
        }

        public string StringValue
        {
            get
            {
                return _data.GetString(3);
            }

            set
            {
                _data.SetString(3, value);
            }
        }

        public int IntegerValue
        {
            get
            {
                return _data.GetInt32(4);
            }

            set
            {
                _data.SetInt32(4, value);
            }
        }

        public double FloatValue
        {
            get
            {
                return _data.GetDouble(5);
            }

            set
            {
                _data.SetDouble(5, value);
            }
        }

        /// <summary>
        /// Stored as text in position 3, so setting it replaces StringValue, and BooleanValue reads
        /// that same text. The three properties share one slot, and only the last one written holds
        /// a meaningful value.
        /// </summary>
        public DateTime DateTimeValue
        {
            get
            {
                return Utilities.UnwrapDateTimeAsString(StringValue);
            }

            set
            {
                StringValue = Utilities.WrapDateTimeAsString(value);
            }
        }

        /// <summary>
        /// Uses the same shared text slot as DateTimeValue, encoded through the Utilities boolean
        /// helpers.
        /// </summary>
        public bool BooleanValue
        {
            get
            {
                return Utilities.UnwrapBooleanAsString(StringValue);
            }

            set
            {
                StringValue = Utilities.WrapBooleanAsString(value);
            }
        }
    }
}
