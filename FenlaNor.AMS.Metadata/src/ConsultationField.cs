/*
 * Gives typed access to one stored value of a consultation's layout field, held in a RecordData
 * described by ConsultationFieldMetadata. A value can be stored as a string, integer or float.
 * Dates and booleans reuse the string slot through Utilities wrap and unwrap helpers.
 * ConsultationFieldMetadata builds the table's invariant metadata once: five fields, a key, and
 * one foreign key to tblConsultation.
 */
using System;
using DalneTor.Core;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
    /// <summary>
    /// Slots are addressed through ConsultationFieldFieldIndex, so their numbers must stay in step
    /// with the order of GetFields below.
    /// </summary>
    public sealed class ConsultationField
    {
        private readonly RecordData _data;

        public ConsultationField()
        {
            _data = new RecordData(ConsultationFieldMetadata.Invariant);
        }

        public ConsultationField(RecordData data)
        {
            Utilities.ValidateRecordData(data, ConsultationFieldMetadata.Invariant);
            _data = data;
        }

        public static ConsultationField Create(RecordData data)
        {
            return new ConsultationField(data);
        }

        public RecordData RecordData
        {
            get { return _data; }
        }

        public ConsultationField Clone()
        {
            return Create(_data.Clone());
        }

        public int ConsultationId
        {
            get { return _data.GetInt32((int)ConsultationFieldFieldIndex.fldConsultationId); }
            set { _data.SetInt32((int)ConsultationFieldFieldIndex.fldConsultationId, value); }
        }

        public int LayoutFieldId
        {
            get { return _data.GetInt32((int)ConsultationFieldFieldIndex.fldLayoutFieldId); }
            set { _data.SetInt32((int)ConsultationFieldFieldIndex.fldLayoutFieldId, value); }
        }

        public string StringValue
        {
            get { return _data.GetString((int)ConsultationFieldFieldIndex.fldStringValue); }
            set { _data.SetString((int)ConsultationFieldFieldIndex.fldStringValue, value); }
        }

        public int IntegerValue
        {
            get { return _data.GetInt32((int)ConsultationFieldFieldIndex.fldIntegerValue); }
            set { _data.SetInt32((int)ConsultationFieldFieldIndex.fldIntegerValue, value); }
        }

        public double FloatValue
        {
            get { return _data.GetDouble((int)ConsultationFieldFieldIndex.fldFloatValue); }
            set { _data.SetDouble((int)ConsultationFieldFieldIndex.fldFloatValue, value); }
        }

        public DateTime DateTimeValue
        {
            // Shares the fldStringValue slot with StringValue and BooleanValue, so setting any one
            // of them replaces the others' stored content.
            get { return Utilities.UnwrapDateTimeAsString(StringValue); }
            set { StringValue = Utilities.WrapDateTimeAsString(value); }
        }

        public bool BooleanValue
        {
            get { return Utilities.UnwrapBooleanAsString(StringValue); }
            set { StringValue = Utilities.WrapBooleanAsString(value); }
        }
    }

    public static class ConsultationFieldMetadata
    {
        public const string TableName = "tblConsultationField";

        /// <summary>
        /// Static initializers run in textual order, so this must stay above _instance, which is
        /// built from it.
        /// </summary>
        private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
        private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);

        public static RecordInvariantMetadata Invariant
        {
            get { return _invariantInstance; }
        }

        public static RecordMetadata Instance
        {
            get { return _instance; }
        }

        private static RecordInvariantMetadata GetInvariantMetadata()
        {
            return new RecordInvariantMetadata(
                TableName,
                GetFields(),
                GetPrimaryKey(),
                GetForeignKeys(),
                GetIndexes()
                );
        }

        private static FieldInvariantMetadata[] GetFields()
        {
            return new[]
            {
                new FieldInvariantMetadata("fldConsultationId", (int)ConsultationFieldFieldIndex.fldConsultationId),
                new FieldInvariantMetadata("fldLayoutFieldId", FP.UnknownId),
                new FieldInvariantMetadata("fldStringValue", "", 0),
                new FieldInvariantMetadata("fldIntegerValue", FP.UnknownId),
                new FieldInvariantMetadata("fldFloatValue", 28d)
            };
        }

        /// <summary>
        /// The key is the first two fields, fldConsultationId and fldLayoutFieldId: RecordPrimaryKey takes a field count, StringValue's index.
        /// </summary>
        private static RecordPrimaryKey GetPrimaryKey()
        {
            return new RecordPrimaryKey((int)ConsultationFieldFieldIndex.fldStringValue);
        }

        private static RecordIndex[] GetIndexes()
        {
            return null;
        }

        private static RecordForeignKey[] GetForeignKeys()
        {
            // Ties the fldConsultationId slot to the name fldConsultation in tblConsultation; this
            // is the only foreign key, and GetIndexes supplies no indexes.
            return new[]
            {
                new RecordForeignKey(
                    new RecordForeignKeyField((int)ConsultationFieldFieldIndex.fldConsultationId, "fldConsultation"),
                    "tblConsultation"
                    ),
            };
        }
    }
}
