/*
 * Describes the tblPersonHistory table as static metadata for the DalneTor layer: six fields, a
 * primary key, one index and two foreign keys into tblPerson, built once during static
 * initialization. The invariant metadata must be created before _instance, which wraps it. The
 * field order in GetFields fixes the positions used by PersonHistory and by the foreign keys.
 */
using DalneTor.Core;
using DalneTor.Metadata;
using DalneTor.Utilities;

using FenlaNor.AMS;
using FenlaNor.AMS.Core;

namespace FenlaNor.AMS.Metadata
{
    public static class PersonHistoryMetadata
    {
        private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
        private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);

        public static RecordInvariantMetadata Invariant { get { return _invariantInstance; } }

        public static RecordMetadata Instance { get { return _instance; } }

        public const string TableName = "tblPersonHistory";

        private static DalneTor.Metadata.RecordInvariantMetadata GetInvariantMetadata()
        {
            return new RecordInvariantMetadata(TableName, GetFields(), GetPrimaryKey(), GetForeignKeys(), GetIndexes());
        }

        private static DalneTor.Metadata.FieldInvariantMetadata[] GetFields()
        {
            // Positions run from 0 to 5; the two string fields, the hash and the username, each
            // take a third argument of 64.
            return new DalneTor.Metadata.FieldInvariantMetadata[]
            {
                new FieldInvariantMetadata("fldPersonHistory", 0),
                new FieldInvariantMetadata("fldPerson", 0),
                new FieldInvariantMetadata("fldPasswordHash", "", 64),
                new FieldInvariantMetadata("fldDateLastUpdatedUTC", FP.UnknownDate),
                new FieldInvariantMetadata("fldLastUpdator", 0),
                new FieldInvariantMetadata("fldUsername", "", 64),
            };
        }

        private static DalneTor.Metadata.RecordPrimaryKey GetPrimaryKey()
        {
            return new RecordPrimaryKey(1);
        }

        private static DalneTor.Metadata.RecordIndex[] GetIndexes()
        {
            return new DalneTor.Metadata.RecordIndex[]
            {
                new RecordIndex(new int[]{1}, new int[]{2}),
            };
        }

        private static DalneTor.Metadata.RecordForeignKey[] GetForeignKeys()
        {
            // Field 1, the person, is linked with no list of values to ignore, while field 4, the
            // last updater, lists FP.UnknownId as its value to ignore.
            int[] ignoreValues = new int[] { FP.UnknownId };

            return new DalneTor.Metadata.RecordForeignKey[]
            {
                new DalneTor.Metadata.RecordForeignKey(new RecordForeignKeyField(1, "fldPerson"), "tblPerson"),
                new DalneTor.Metadata.RecordForeignKey(new RecordForeignKeyField(4, "fldPerson", ignoreValues), "tblPerson"),
            };
        }
    }
}
