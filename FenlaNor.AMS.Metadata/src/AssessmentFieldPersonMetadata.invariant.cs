/*
 * Builds the fixed table description for tblAssessmentFieldPerson: its fields, primary key, index
 * and foreign keys. Each of these is created once and shared through Invariant and Instance.
 */
using DalneTor.Core;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
    public static class AssessmentFieldPersonMetadata
    {
        /// <summary>
        /// Every field in GetFields uses this as its default value. It is also the value that the
        /// fldPerson foreign key lists as its ignore value.
        /// </summary>
        public const int DefaultAthleteFieldId = FP.UnknownId;
        public const string TableName = "tblAssessmentFieldPerson";
        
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
            return new RecordInvariantMetadata(TableName, GetFields(), GetPrimaryKey(), GetForeignKeys(), GetIndexes());
        }

        private static FieldInvariantMetadata[] GetFields()
        {
            return new[] {new FieldInvariantMetadata("fldAssessment", DefaultAthleteFieldId), new FieldInvariantMetadata("fldId", DefaultAthleteFieldId), new FieldInvariantMetadata("fldPerson", DefaultAthleteFieldId)};
        }

        private static RecordPrimaryKey GetPrimaryKey()
        {
            // Built from the single position 2, which is fldPerson in the GetFields order.
            return new RecordPrimaryKey(2);
        }

        private static RecordIndex[] GetIndexes()
        {
            // One index, covering only the field at position 2.
            return new[] {new RecordIndex(new[] {2})};
        }

        private static RecordForeignKey[] GetForeignKeys()
        {
            var ignoreValues = new[] {DefaultAthleteFieldId};
            
            // Position 0 links to tblTest through fldTest. Position 2 links to tblPerson through
            // fldPerson, carrying ignoreValues.
            return new[]
            {
                new RecordForeignKey(new RecordForeignKeyField(0, "fldTest"), "tblTest"),
                new RecordForeignKey(new RecordForeignKeyField(2, "fldPerson", ignoreValues), "tblPerson")
            };
        }

        /// <summary>
        /// Static initializers run in textual order, so this one must stay above _instance. If it
        /// were moved below, _instance would be built from a null invariant.
        /// </summary>
        private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
        private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);
    }
}
