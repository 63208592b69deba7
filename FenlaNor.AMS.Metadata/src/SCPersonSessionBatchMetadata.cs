/*
 * Describes the table behind session batches to the data layer: its name, twelve typed fields with
 * defaults, its primary key and its indexes and foreign keys. The description is built once into a
 * static RecordInvariantMetadata. It is then wrapped in a RecordMetadata, and both are exposed
 * through read-only properties.
 */
using DalneTor.Core;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
    public static class SCPersonSessionBatchMetadata
    {
        private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
        /// <summary>
        /// This initializer must stay below _invariantInstance, because static fields initialize in
        /// textual order; swapped, the wrapper would receive null.
        /// </summary>
        private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);

        public const string TableName = "tblSCPersonSessionBatch";

        public static RecordInvariantMetadata Invariant { get { return _invariantInstance; } }
        public static RecordMetadata Instance { get { return _instance; } }

        private static RecordInvariantMetadata GetInvariantMetadata()
        {
			return new RecordInvariantMetadata(TableName, GetFields(), GetPrimaryKey(), GetForeignKeys(), GetIndexes());
        }
        
        private static FieldInvariantMetadata[] GetFields()
        {
            // Each entry gives a field name and a default value; the string field also takes 255.
            return new FieldInvariantMetadata[]
            {
				new FieldInvariantMetadata("fldBatchId", FP.UnknownId)
				, new FieldInvariantMetadata("fldName", "", 255)
				, new FieldInvariantMetadata("fldCreatedById", 0)
				, new FieldInvariantMetadata("fldUpdatedById", 0)
				, new FieldInvariantMetadata("fldDateCreated", FP.UnknownDate)
				, new FieldInvariantMetadata("fldDateUpdated", FP.UnknownDate)
				, new FieldInvariantMetadata("fldRecurrencePattern", 0)
				, new FieldInvariantMetadata("fldRecurrenceRecurEvery", 0)
				, new FieldInvariantMetadata("fldRecurrenceDays", 0)
				, new FieldInvariantMetadata("fldRecurrenceEndType", 0)
				, new FieldInvariantMetadata("fldRecurrenceEndDate", FP.UnknownDate)
				, new FieldInvariantMetadata("fldRecurrenceCount", 0)
            };
        }

		private static RecordPrimaryKey GetPrimaryKey()
		{
			return new RecordPrimaryKey(1
			);
		}
		
		private static RecordIndex[] GetIndexes()
		{
			// Null, not an empty array, is passed on to the RecordInvariantMetadata constructor
			// for both indexes and foreign keys.
			return null;
		}
		
		private static RecordForeignKey[] GetForeignKeys()
		{
			return null;
		}
    }
}
