using System;
using DalneTor.Metadata;
using DalneTor.Utilities;

// AUTO-GENERATED CODE - DO NOT EDIT!

namespace FenlaNor.AMS.Metadata
{
    /// <summary>
    /// Represents a scalar value of a property of a test performed by an examinee; for example:
    /// subjective impressions of an examiner who administered the test to the examinee (normal/abnormal...);
    /// raw and calculated scores; vision, hearing, and other medical data; flight phases; notes; and so forth.
    /// </summary>
    public sealed class AssessmentField
    {
        private readonly RecordData _data;


        public AssessmentField()
        {
            _data = new RecordData(AssessmentFieldMetadata.Invariant);
        }

        public AssessmentField(RecordData data)
        {
            Utilities.ValidateRecordData(data, AssessmentFieldMetadata.Invariant);
            _data = data;
        }


        public static AssessmentField Create(RecordData data)
        {
            return new AssessmentField(data);
        }


        public RecordData RecordData
        {
            get { return _data; }
        }


        public AssessmentField Clone()
        {
            return Create(_data.Clone());
        }


        public int TestId
        {
            get { return _data.GetInt32(0); }
            set { _data.SetInt32(0, value); }
        }

        public int Id
        {
            get { return _data.GetInt32(1); }
            set { _data.SetInt32(1, value); }
        }

        public string StringValue
        {
            get { return _data.GetString(2); }
            set { _data.SetString(2, value); }
        }

        public int IntegerValue
        {
            get { return _data.GetInt32(3); }
            set { _data.SetInt32(3, value); }
        }

        public double FloatValue
        {
            get { return _data.GetDouble(4); }
            set { _data.SetDouble(4, value); }
        }

        public DateTime DateTimeValue
        {
            get { return Utilities.UnwrapDateTimeAsString(this.StringValue); }
            set { this.StringValue = Utilities.WrapDateTimeAsString(value); }
        }
        
        public bool BooleanValue
        {
            get { return Utilities.UnwrapBooleanAsString(this.StringValue); }
            set { this.StringValue = Utilities.WrapBooleanAsString(value); }
        }
    }
}
