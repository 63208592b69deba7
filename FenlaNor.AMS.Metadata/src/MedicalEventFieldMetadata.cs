/*
 * Builds the layout of tblMedicalEventField once, in the static constructor, then wraps it in a
 * RecordMetadata. The layout has five field definitions, a primary key on one field, one foreign
 * key to tblMedicalEvent and no indexes. MedicalEventField uses Invariant to create and validate
 * its records.
 */
using DalneTor.Core;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
    public static class MedicalEventFieldMetadata
    {
        public const string TableName = @"tblMedicalEventField";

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
            // Passes the results of the four builders as separate arguments; GetIndexes
            // contributes null rather than an empty array.
            return new RecordInvariantMetadata(
                                              TableName, GetFields(), GetPrimaryKey(), GetForeignKeys(), GetIndexes());
        }

        private static FieldInvariantMetadata[] GetFields()
        {
            // These names match the MedicalEventFieldFieldIndex members that MedicalEventField and
            // the key builders below cast to int to address fields.
            var result = new FieldInvariantMetadata[]
                       {
                           new FieldInvariantMetadata("fldMedicalEventId", 0),
                           new FieldInvariantMetadata("fldLayoutFieldId", FP.UnknownId),
                           new FieldInvariantMetadata("fldStringValue", "", 0),
                           new FieldInvariantMetadata("fldIntegerValue", FP.UnknownId),
                           new FieldInvariantMetadata("fldFloatValue", 28d),
                       };

            return result;
        }

        private static RecordPrimaryKey GetPrimaryKey()
        {
            var result = new RecordPrimaryKey((int)MedicalEventFieldFieldIndex.fldStringValue);
            return result;
        }

        private static RecordIndex[] GetIndexes()
        {
            return null;
        }

        private static RecordForeignKey[] GetForeignKeys()
        {
            // Links fldMedicalEventId in this table to fldMedicalEvent in tblMedicalEvent, the
            // field behind MedicalEvent.MedicalEventId.
            var result = new RecordForeignKey[]
                       {
                           new RecordForeignKey(
                               new RecordForeignKeyField((int) MedicalEventFieldFieldIndex.fldMedicalEventId,
                                                         "fldMedicalEvent"), "tblMedicalEvent"),
                       };

            return result;
        }

        private static readonly RecordInvariantMetadata _invariantInstance;
        private static readonly RecordMetadata          _instance;

        /// <summary>
        /// _invariantInstance is assigned first because RecordMetadata is built from it; swapping
        /// the two lines would pass null.
        /// </summary>
        static MedicalEventFieldMetadata()
        {
            _invariantInstance = GetInvariantMetadata();
            _instance = new RecordMetadata(_invariantInstance);
        }
    }
}
