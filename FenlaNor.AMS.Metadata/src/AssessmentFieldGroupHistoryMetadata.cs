using DalneTor.Metadata;
using static DalneTor.Metadata.FieldType;

// AUTO-GENERATED CODE - DO NOT EDIT!
using DalneTor.Core;

namespace FenlaNor.AMS.Metadata
{
    public static class AssessmentFieldGroupHistoryMetadata
    {
        public const string TableName = "tblAssessmentFieldGroupHistory";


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
            return new RecordInvariantMetadata(TableName, GetFields(), GetPrimaryKey(), 
                GetForeignKeys(), GetIndexes());
        }


        private static FieldInvariantMetadata[] GetFields()
        {
            return new[]
            {
                new FieldInvariantMetadata("fldAssessmentHistoryId", FP.UnknownId),
                new FieldInvariantMetadata("fldAssessment", FP.UnknownId),
                new FieldInvariantMetadata("fldId", FP.UnknownId),
                new FieldInvariantMetadata("fldGroup", FP.UnknownId)
            };
        }


        private static RecordPrimaryKey GetPrimaryKey()
        {
            return new RecordPrimaryKey(3);
        }


        private static RecordIndex[] GetIndexes()
        {
            return null;
        }


        private static RecordForeignKey[] GetForeignKeys()
        {
            return new[]
            {
                new RecordForeignKey(
                    new RecordForeignKeyField(0, "fldAssessmentHistoryId"), 
                    "tblAssessmentHistory"
                ),
                new RecordForeignKey(
                    new RecordForeignKeyField(1, "fldTest"), 
                    "tblTest"
                ),
                new RecordForeignKey(
                    new RecordForeignKeyField(3, "fldGroup", new[] { (int) Int32 }), 
                    "tblGroup"
                )
            };
        }


        private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
        private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);
    }
}
