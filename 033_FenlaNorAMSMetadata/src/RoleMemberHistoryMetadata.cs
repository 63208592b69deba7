using DalneTor.Core;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
    /// <summary>
    /// Column layout for tblRoleMemberHistory. The order of the entries in GetFields sets the
    /// positions used by RoleMemberHistory, so reordering them changes which column each property
    /// reads.
    /// </summary>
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
        /// Each entry's position here is the index the accessors pass to RecordData.
        /// </summary>
        private static FieldInvariantMetadata[] GetFields()
        {
            return new FieldInvariantMetadata[]
                {
                    new FieldInvariantMetadata("fldRoleMemberHistoryId", FieldType.Int32),
                    new FieldInvariantMetadata("fldId", default(FieldType)),
                    new FieldInvariantMetadata("fldPerson", default(FieldType)),
                    new FieldInvariantMetadata("fldRole", FieldType.Int32),
                    new FieldInvariantMetadata("fldRegion", FieldType.Int32),
                    new FieldInvariantMetadata("fldDateStart", FieldType.DateTime),
                    new FieldInvariantMetadata("fldDateEnd", FieldType.DateTime),
                    new FieldInvariantMetadata("fldCreator", FieldType.Int32),
                    new FieldInvariantMetadata("fldModifiedBy", FieldType.Int32),
                    new FieldInvariantMetadata("fldDateCreatedUTC", FieldType.DateTime),
                    new FieldInvariantMetadata("fldDateModifiedUTC", FieldType.DateTime),
                    new FieldInvariantMetadata("fldDateLastUpdatedUtc", FieldType.DateTime),
                    new FieldInvariantMetadata("fldLastUpdatedById", FieldType.Int32)
                };
        }
        
        /// <summary>
        /// The primary key is given only by the number passed here; what that number means is
        /// defined by RecordPrimaryKey.
        /// </summary>
        private static RecordPrimaryKey GetPrimaryKey()
        {
            return new RecordPrimaryKey(2);
        }
        
        /// <summary>
        /// No indexes are declared; this returns null, not an empty array.
        /// </summary>
        private static RecordIndex[] GetIndexes()
        {
            return null;
        }
        
        /// <summary>
        /// No foreign keys are declared; this returns an empty array, not null.
        /// </summary>
        private static RecordForeignKey[] GetForeignKeys()
        {
            return new RecordForeignKey[]
                {
                };
        }
        
        /// <summary>
        /// The invariant is built once when the type is initialised, and _instance wraps it, so
        /// these two fields must stay in this order.
        /// </summary>
        private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
        private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);
    }
}
