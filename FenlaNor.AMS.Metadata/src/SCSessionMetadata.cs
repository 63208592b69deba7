using DalneTor;
using DalneTor.Core;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
    public static class SCSessionMetadata
    {
        public const string TableName = "tblSCSession";

        public static RecordInvariantMetadata Invariant
        {
            get { return _invariantInstance; }
        }

        public static RecordMetadata Instance
        {
            get { return _instance; }
        }

        #region Generated code, do not edit old methods, do edit new code if you need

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
            return new FieldInvariantMetadata[] {
                // Field Definition - fldSessionId
                new FieldInvariantMetadata(
                    "fldSessionId",
                    FP.UnknownId
                ),
                // Field Definition - fldName
                new FieldInvariantMetadata(
                    "fldName",
                    "",
                    60
                ),
                // Field Definition - fldWeekId
                new FieldInvariantMetadata(
                    "fldWeekId",
                    FP.UnknownId
                ),
                // Field Definition - fldCreatedById
                new FieldInvariantMetadata(
                    "fldCreatedById",
                    FP.UnknownId
                ),
                // Field Definition - fldUpdatedById
                new FieldInvariantMetadata(
                    "fldUpdatedById",
                    FP.UnknownId
                ),
                // Field Definition - fldDateCreated
                new FieldInvariantMetadata(
                    "fldDateCreated",
                    FP.UnknownDate
                ),
                // Field Definition - fldDateUpdated
                new FieldInvariantMetadata(
                    "fldDateUpdated",
                    FP.UnknownDate
                ),
                // Field Definition - fldDescription
                new FieldInvariantMetadata(
                    "fldDescription",
                    "",
                    0
                ),
                // Field Definition - fldTimeMinutes
                new FieldInvariantMetadata(
                    "fldTimeMinutes",
                    default(int)
                ),
                // Field Definition - fldDistance
                new FieldInvariantMetadata(
                    "fldDistance",
                    default(int)
                ),
                // Field Definition - fldDayIntoWeek
                new FieldInvariantMetadata(
                    "fldDayIntoWeek",
                    default(int)
                ),
                // Field Definition - fldCloneable
                new FieldInvariantMetadata(
                    "fldCloneable",
                    true
                ),
                // Field Definition - fldTimeOfDay
                new FieldInvariantMetadata(
                    "fldTimeOfDay",
                    FP.UnknownDate
                ),
                // Field Definition - fldDayIntoWeek1
                new FieldInvariantMetadata(
                    "fldDayIntoWeek1",
                    default(bool)
                ),
                // Field Definition - fldDayIntoWeek2
                new FieldInvariantMetadata(
                    "fldDayIntoWeek2",
                    default(bool)
                ),
                // Field Definition - fldDayIntoWeek3
                new FieldInvariantMetadata(
                    "fldDayIntoWeek3",
                    default(bool)
                ),
                // Field Definition - fldDayIntoWeek4
                new FieldInvariantMetadata(
                    "fldDayIntoWeek4",
                    default(bool)
                ),
                // Field Definition - fldDayIntoWeek5
                new FieldInvariantMetadata(
                    "fldDayIntoWeek5",
                    default(bool)
                ),
                // Field Definition - fldDayIntoWeek6
                new FieldInvariantMetadata(
                    "fldDayIntoWeek6",
                    default(bool)
                ),
                // Field Definition - fldDayIntoWeek7
                new FieldInvariantMetadata(
                    "fldDayIntoWeek7",
                    default(bool)
                ),
                // Field Definition - fldCustomHeading
                new FieldInvariantMetadata(
                    "fldCustomHeading",
                    "",
                    40
                ),
                // Field Definition - fldLevelId
                new FieldInvariantMetadata(
                    "fldLevelId",
                    FP.UnknownId
                ),
                // Field Definition - fldPredictedRPE
                new FieldInvariantMetadata(
                    "fldPredictedRPE",
                    FP.UnknownId
                ),
                // Field Definition - fldColumnSortOrder
                new FieldInvariantMetadata(
                    "fldColumnSortOrder",
                    "",
                    40
                ),
                // Field Definition - fldProgramType
                new FieldInvariantMetadata(
                    "fldProgramType",
                    FP.UnknownId
                ),
                // Field Definition - fldBatchId
                new FieldInvariantMetadata(
                    "fldBatchId",
                    FP.UnknownId
                ),
                // Field Definition - fldStreamIndex
                new FieldInvariantMetadata(
                    "fldStreamIndex",
                    28
                ),
                // Field Definition - fldAnyDayCount
                new FieldInvariantMetadata(
                    "fldAnyDayCount",
                    default(int)
                ),
            };
        }

        private static RecordPrimaryKey GetPrimaryKey()
        {
            return new RecordPrimaryKey(
                1
            );
        }

        private static RecordIndex[] GetIndexes()
        {
            return null;
        }

        private static RecordForeignKey[] GetForeignKeys()
        {
            int[] ignoreValues = new int[] { FP.UnknownId };
            return new RecordForeignKey[] {
                new RecordForeignKey(
                    new RecordForeignKeyField(2, "fldWeekId", ignoreValues),
                    "tblSCWeek"
                ),
                new RecordForeignKey(
                    new RecordForeignKeyField(21, "fldLevelId", ignoreValues),
                    "tblSCLevel"
                ),
                new RecordForeignKey(
                    new RecordForeignKeyField(3, "fldPerson"),
                    "tblPerson"
                ),
                new RecordForeignKey(
                    new RecordForeignKeyField(4, "fldPerson", ignoreValues),
                    "tblPerson"
                ),
            };
        }

#endregion

        private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();

        private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);
    }
}
