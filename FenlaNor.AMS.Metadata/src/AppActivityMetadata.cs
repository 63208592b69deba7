/*
 * Builds the description of tblAppActivity once, when the class is first used, and shares it with
 * every AppActivity. Static initializers run in declaration order, so _invariantInstance is
 * assembled first from the field list, primary key, foreign keys and indexes. Only then is it
 * wrapped in _instance. Invariant and Instance hand out these same two objects on every call.
 */
using DalneTor.Metadata;
using DalneTor.Utilities;
using DalneTor.Core;

namespace FenlaNor.AMS.Metadata
{
    public static class AppActivityMetadata
    {
        #region Privates

        public const string TableName = "tblAppActivity";
        /// <summary>
        /// Must stay above _instance, whose initializer reads this field; if the order were
        /// swapped, RecordMetadata would receive null.
        /// </summary>
        private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
        private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);
        #endregion

        #region Properties

        public static RecordInvariantMetadata Invariant
        {
            get { return _invariantInstance; }
        }

        public static RecordMetadata Instance
        {
            get { return _instance; }
        }
        #endregion

        #region Privates

        private static RecordInvariantMetadata GetInvariantMetadata()
        {
            // Argument order is table name, fields, primary key, foreign keys, indexes.
            return new RecordInvariantMetadata(
                    TableName,
                    GetFields(),
                    GetPrimaryKey(),
                    GetForeignKeys(),
                    GetIndexes());
        }

        private static FieldInvariantMetadata[] GetFields()
        {
            // Each entry pairs a column name with its default value, and string columns also carry
            // a length, for example 50 for fldDeviceString and 10 for fldAppVersion.
            return new[]
            {
                new FieldInvariantMetadata("fldAppActivity", FP.UnknownId),
                new FieldInvariantMetadata("fldRoleMembership", FP.UnknownId),
                new FieldInvariantMetadata("fldDeviceString", "", 50),
                new FieldInvariantMetadata("fldDateTimeUpdatedUtc", DalneTor.Core.FP.UnknownDate),
                new FieldInvariantMetadata("fldDateTimeCreatedUtc", DalneTor.Core.FP.UnknownDate),
                new FieldInvariantMetadata("fldDeviceOSVersion", "", 30),
                new FieldInvariantMetadata("fldDeviceType", 0),
                new FieldInvariantMetadata("fldAppVersion", "", 10),
                new FieldInvariantMetadata("fldIPAddress", "", 50),
                new FieldInvariantMetadata("fldDataVersion", 0),
                new FieldInvariantMetadata("fldFreeSpaceMB", 0)
            };
        }

        private static RecordPrimaryKey GetPrimaryKey()
        {
            return new RecordPrimaryKey(1);
        }

        private static RecordIndex[] GetIndexes()
        {
            // This table declares no indexes, so null is passed as the last constructor argument.
            return null;
        }

        private static RecordForeignKey[] GetForeignKeys()
        {
            // Holds FP.UnknownId, the same default that GetFields gives fldRoleMembership.
            int[] ignoreValues = { FP.UnknownId };
            return new []
            {
                new RecordForeignKey(new RecordForeignKeyField((int)AppActivityFieldIndex.fldRoleMembership, "fldId", ignoreValues), "tblRoleMember")
            };
        }
        #endregion
    }
}
