/*
 * Describes the tblPublishedReport table once, in static readonly fields: ten fields with default
 * values, a primary key, and no indexes or foreign keys. Invariant returns that shared description
 * and Instance wraps it in a RecordMetadata.
 */
using DalneTor.Core;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
    public static class PublishedReportMetadata
    {

        public const string TableName = "tblPublishedReport";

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
            // PublishedReport reads these fields by PublishedReportFieldIndex values cast to int,
            // so the order of entries here and that enum must stay in step.
            return new[] {
                new FieldInvariantMetadata("fldPublishedReportId", 0),
	            new FieldInvariantMetadata("fldReportLayoutId", FP.UnknownId),
	            new FieldInvariantMetadata("fldRoleMemberId", FP.UnknownId),
	            new FieldInvariantMetadata("fldName", "", 100),
	            new FieldInvariantMetadata("fldIsActive", true),
	            new FieldInvariantMetadata("fldSettings", "", 0),
	            new FieldInvariantMetadata("fldCreatorId", FP.UnknownId),
	            new FieldInvariantMetadata("fldModifiedById", FP.UnknownId),
	            new FieldInvariantMetadata("fldDateCreatedUTC", FP.UnknownDate),
	            new FieldInvariantMetadata("fldDateModifiedUTC", FP.UnknownDate),
            
            };
        }

        private static RecordPrimaryKey GetPrimaryKey()
        {
            return new RecordPrimaryKey(1);
        }

        private static RecordIndex[] GetIndexes()
        {
            return null;
        }

        private static RecordForeignKey[] GetForeignKeys()
        {
            return null;
        }

        /// <summary>
        /// Static initializers run in textual order, and _instance reads _invariantInstance, so
        /// swapping these two lines would pass null to RecordMetadata.
        /// </summary>
        private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
        private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);
    }
}
