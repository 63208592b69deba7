using DalneTor;
using DalneTor.Metadata;
using DalneTor.Core;

namespace FenlaNor.AMS.Metadata
{
    /// <inheritdoc cref="SCLevelMetadata" />
    public static class SCLevelMetadata
    {
        /// <summary>Table name</summary>
        public const string TableName = "tblSCLevel";

        /// <summary>Invariant metadata for database table/record and fields</summary>
        public static RecordInvariantMetadata Invariant { get { return _invariantInstance; } }

        /// <summary>Metadata for database table/record and fields</summary>
        public static RecordMetadata Instance { get { return _instance; } }

        /// <summary>
        /// Must come before _instance, since static initialisers run in text order and _instance
        /// reads this field.
        /// </summary>
        private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
        private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);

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
        /// Order fixes the field positions used by SCLevel and SCLevelFieldIndex.
        /// </summary>
        private static FieldInvariantMetadata[] GetFields()
        {
            return new FieldInvariantMetadata[]
            {
                /* ..01.. */ new FieldInvariantMetadata("fldLevelId", FP.UnknownId),
                /* ..02.. */ new FieldInvariantMetadata("fldName", "", 40),
                /* ..03.. */ new FieldInvariantMetadata("fldSortOrder", 0),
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

    }
}
