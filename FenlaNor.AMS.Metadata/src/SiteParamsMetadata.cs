/*
 * Builds the schema description for the site parameters table once, when the class is first used:
 * the table name, six fields with defaults, a primary key, and no indexes or foreign keys. The
 * order of the fields here is the position order SiteParams reads by.
 */
using DalneTor.Core;
using DalneTor.Metadata;

//
//	Description:
//  Persistent Domain Model Metadata Information for Table, Fields, Indexes and Foreign Keys
//

namespace FenlaNor.AMS.Metadata
{
    public static class SiteParamsMetadata
    {
        public const string TableName = "tblSiteParams";

        /// <summary>
        /// Static initializers run in declaration order, so this field must stay above _instance.
        /// If it were moved below, _instance would be built from null.
        /// </summary>
        private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();

        public static RecordInvariantMetadata Invariant
        {
            get { return _invariantInstance; }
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

        private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);

        public static RecordMetadata Instance
        {
            get { return _instance; }
        }

        private static FieldInvariantMetadata[] GetFields()
        {
            // Order matters: fldParamId is position 0 and fldFloatValue is position 5, matching
            // the indexes SiteParams reads and writes.
            return new FieldInvariantMetadata[]
            {
                new FieldInvariantMetadata("fldParamId", FP.UnknownId),
                new FieldInvariantMetadata("fldRegionId", FP.UnknownId),
                new FieldInvariantMetadata("fldRoleId", -1),
                new FieldInvariantMetadata("fldStringValue", "", 0),
                new FieldInvariantMetadata("fldIntegerValue", FP.UnknownId),
                new FieldInvariantMetadata("fldFloatValue", 28d)
            };
        }

        private static RecordPrimaryKey GetPrimaryKey()
        {
            return new RecordPrimaryKey(3);
        }

        private static RecordIndex[] GetIndexes()
        {
            // Returning null declares no indexes; GetForeignKeys does the same for foreign keys.
            return null;
        }

        private static RecordForeignKey[] GetForeignKeys()
        {
            return null;
        }
    }
}
