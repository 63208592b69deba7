/*
 * Describes the layout of tblRoleMemberHistory: thirteen fields, each with a second value of
 * FP.UnknownId, FP.UnknownDate or 0, plus a primary key, no foreign keys and no indexes. All of
 * this is wrapped in one RecordInvariantMetadata. Invariant exposes that object to record wrappers
 * such as RoleMemberHistory, which create and validate their data against it. Instance wraps the
 * same object in a RecordMetadata. Both are built once, by static field initializers.
 */
using DalneTor.Core;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
    public static class RoleMemberHistoryMetadata
    {
        public const string TableName = "tblRoleMemberHistory";
        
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
                GetIndexes());
        }
        
        /// <summary>
        /// Array order fixes each field's slot number: RoleMemberHistory reads slot 0 as
        /// fldRoleMemberHistoryId through to slot 12 as fldLastUpdatedById. Inserting or reordering
        /// an entry shifts every property that reads a later slot.
        /// </summary>
        private static FieldInvariantMetadata[] GetFields()
        {
            return new FieldInvariantMetadata[]
                {
                    new FieldInvariantMetadata("fldRoleMemberHistoryId", FP.UnknownId),
                    new FieldInvariantMetadata("fldId", FP.UnknownId),
                    new FieldInvariantMetadata("fldPerson", 0),
                    new FieldInvariantMetadata("fldRole", 0),
                    new FieldInvariantMetadata("fldRegion", 0),
                    new FieldInvariantMetadata("fldDateStart", FP.UnknownDate),
                    new FieldInvariantMetadata("fldDateEnd", FP.UnknownDate),
                    new FieldInvariantMetadata("fldCreator", 0),
                    new FieldInvariantMetadata("fldModifiedBy", 0),
                    new FieldInvariantMetadata("fldDateCreatedUTC", FP.UnknownDate),
                    new FieldInvariantMetadata("fldDateModifiedUTC", FP.UnknownDate),
                    new FieldInvariantMetadata("fldDateLastUpdatedUtc", FP.UnknownDate),
                    new FieldInvariantMetadata("fldLastUpdatedById", 0)
                };
        }
        
        private static RecordPrimaryKey GetPrimaryKey()
        {
            return new RecordPrimaryKey(2);
        }
        
        /// <summary>
        /// Indexes are given as null, while foreign keys below are an empty array;
        /// RecordInvariantMetadata receives each in that form.
        /// </summary>
        private static RecordIndex[] GetIndexes()
        {
            return null;
        }
        
        private static RecordForeignKey[] GetForeignKeys()
        {
            return new RecordForeignKey[]
                {
                };
        }
        
        /// <summary>
        /// Static initializers run in textual order, so _invariantInstance exists before _instance
        /// uses it. Reversing these two lines would hand RecordMetadata a null.
        /// </summary>
        private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
        private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);
    }
}
