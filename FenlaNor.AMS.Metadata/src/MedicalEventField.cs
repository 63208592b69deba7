/*
 * Wraps one RecordData laid out by MedicalEventFieldMetadata.Invariant: a row that ties a medical
 * event id and a layout field id to a value held as a string, an integer or a double.
 * DateTimeValue and BooleanValue have no fields of their own. They convert to and from StringValue
 * through Utilities, so they share its storage.
 */
using DalneTor.Metadata;
using System;

namespace FenlaNor.AMS.Metadata
{
    public sealed class MedicalEventField
    {
        private readonly RecordData _data;

        public MedicalEventField()
        {
            _data = new RecordData(MedicalEventFieldMetadata.Invariant);
        }

        /// <summary>
        /// Validates against this record's own metadata, not MedicalEvent's, before keeping the
        /// reference, which is not copied.
        /// </summary>
        public MedicalEventField(RecordData data)
        {
            Utilities.ValidateRecordData(data, MedicalEventFieldMetadata.Invariant);
            _data = data;
        }

        public static MedicalEventField Create(RecordData data)
        {
            return new MedicalEventField(data);
        }

        public RecordData RecordData
        {
            get { return _data; }
        }

        public MedicalEventField Clone()
        {
            return Create(_data.Clone());
        }

        /// <summary>
        /// Holds the id that the foreign key in MedicalEventFieldMetadata matches to
        /// fldMedicalEvent in tblMedicalEvent.
        /// </summary>
        public int MedicalEventId
        {
            get { return _data.GetInt32((int)MedicalEventFieldFieldIndex.fldMedicalEventId); }
            set { _data.SetInt32((int)MedicalEventFieldFieldIndex.fldMedicalEventId, value); }
        }

        public int LayoutFieldId
        {
            get { return _data.GetInt32((int)MedicalEventFieldFieldIndex.fldLayoutFieldId); }
            set { _data.SetInt32((int)MedicalEventFieldFieldIndex.fldLayoutFieldId, value); }
        }

        public string StringValue
        {
            get { return _data.GetString((int)MedicalEventFieldFieldIndex.fldStringValue); }
            set { _data.SetString((int)MedicalEventFieldFieldIndex.fldStringValue, value); }
        }

        public int IntegerValue
        {
            get { return _data.GetInt32((int)MedicalEventFieldFieldIndex.fldIntegerValue); }
            set { _data.SetInt32((int)MedicalEventFieldFieldIndex.fldIntegerValue, value); }
        }

        public double FloatValue
        {
            get { return _data.GetDouble((int)MedicalEventFieldFieldIndex.fldFloatValue); }
            set { _data.SetDouble((int)MedicalEventFieldFieldIndex.fldFloatValue, value); }
        }

        /// <summary>
        /// Setting this replaces StringValue with the wrapped text. A later write to StringValue or
        /// BooleanValue replaces the date in turn, since all three use fldStringValue.
        /// </summary>
        public DateTime DateTimeValue
        {
            get { return Utilities.UnwrapDateTimeAsString(StringValue); }
            set { StringValue = Utilities.WrapDateTimeAsString(value); }
        }

        public bool BooleanValue
        {
            get { return Utilities.UnwrapBooleanAsString(StringValue); }
            set { StringValue = Utilities.WrapBooleanAsString(value); }
        }
    }
}
