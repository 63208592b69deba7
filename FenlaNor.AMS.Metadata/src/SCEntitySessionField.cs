/*
 * Wraps one metadata-driven record and exposes its fields as typed properties. Each property reads
 * or writes one slot of the record, found by casting a field-index enum member to an int.
 * DateTimeValue and BooleanValue reuse the string slot through wrap and unwrap helpers. An
 * instance either builds a fresh record from the shared invariant metadata or takes an existing
 * record after checking it against that metadata.
 */
using System;

using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
    /// <summary>
    /// Entity Session Field
    /// </summary>
    public sealed class SCEntitySessionField
    {
        /// <summary>
        /// Backing record for every property. It is readonly, so an instance stays bound to the
        /// record it was built with.
        /// </summary>
        private readonly RecordData _data;

        public SCEntitySessionField()
        {
            _data = new RecordData(SCEntitySessionFieldMetadata.Invariant);
        }

        public SCEntitySessionField(RecordData data)
        {
            // The supplied record is checked against this type's invariant metadata before it
            // becomes the backing record.
            Utilities.ValidateRecordData(data, SCEntitySessionFieldMetadata.Invariant);
            _data = data;
        }

        public static SCEntitySessionField Create(RecordData data)
        {
            return new SCEntitySessionField(data);
        }

        public RecordData RecordData
        {
            get
            {
                return _data;
            }
        }

        public SCEntitySessionField Clone()
        {
            // The cloned record goes through Create and so through the validating constructor, the
            // same path as any record passed in from outside.
            return Create(_data.Clone());
        }

        public int PersonSessionId
        {
            get
            {
                return _data.GetInt32((Int32)SCEntitySessionFieldFieldIndex.fldPersonSessionId);
            }
            set
            {
                _data.SetInt32((Int32)SCEntitySessionFieldFieldIndex.fldPersonSessionId, value);
            }
        }

        public int Id
        {
            get
            {
                return _data.GetInt32((Int32)SCEntitySessionFieldFieldIndex.fldId);
            }
            set
            {
                _data.SetInt32((Int32)SCEntitySessionFieldFieldIndex.fldId, value);
            }
        }

        public string StringValue
        {
            get
            {
                return _data.GetString((Int32)SCEntitySessionFieldFieldIndex.fldStringValue);
            }
            set
            {
                _data.SetString((Int32)SCEntitySessionFieldFieldIndex.fldStringValue, value);
            }
        }

        public int IntegerValue
        {
            get
            {
                return _data.GetInt32((Int32)SCEntitySessionFieldFieldIndex.fldIntegerValue);
            }
            set
            {
                _data.SetInt32((Int32)SCEntitySessionFieldFieldIndex.fldIntegerValue, value);
            }
        }

        public double FloatValue
        {
            get
            {
                return _data.GetDouble((Int32)SCEntitySessionFieldFieldIndex.fldFloatValue);
            }
            set
            {
                _data.SetDouble((Int32)SCEntitySessionFieldFieldIndex.fldFloatValue, value);
            }
        }

        public DateTime DateTimeValue
        {
            // DateTimeValue has no slot of its own and is stored as text in the string field.
            // Setting it replaces StringValue, and BooleanValue reads that same text.
            get => Utilities.UnwrapDateTimeAsString(StringValue);
            set => StringValue = Utilities.WrapDateTimeAsString(value);
        }

        public bool BooleanValue
        {
            get => Utilities.UnwrapBooleanAsString(StringValue);
            set => StringValue = Utilities.WrapBooleanAsString(value);
        }
    }
}
