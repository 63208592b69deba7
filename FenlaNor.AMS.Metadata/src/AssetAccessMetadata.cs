/*
 * Builds the description of tblAssetAccess once, on first use, from four integer fields, a primary
 * key and two foreign keys, and it declares no indexes. The static fields initialize in
 * declaration order, so the invariant exists before RecordMetadata wraps it. Invariant and
 * Instance return the same shared objects to every caller, and AssetAccess builds and validates
 * records with Invariant.
 */
using DalneTor.Metadata;
using DalneTor.Utilities;
using DalneTor.Core;

namespace FenlaNor.AMS.Metadata
{
    public static class AssetAccessMetadata
    {
        #region Privates

        public const string TableName = "tblAssetAccess";
        /// <summary>
        /// Must stay above _instance, whose initializer reads it; if the order were reversed, null
        /// would be wrapped.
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
            return new RecordInvariantMetadata(
                    TableName,
                    GetFields(),
                    GetPrimaryKey(),
                    GetForeignKeys(),
                    GetIndexes());
        }

        private static FieldInvariantMetadata[] GetFields()
        {
            // fldAsset defaults to 0, while the other three fields default to FP.UnknownId.
            return new[]
            {
                new FieldInvariantMetadata("fldAssetAccess", FP.UnknownId),
                new FieldInvariantMetadata("fldAsset", 0),
                new FieldInvariantMetadata("fldAssetRole", FP.UnknownId),
                new FieldInvariantMetadata("fldAccessorRole", FP.UnknownId)
            };
        }

        private static RecordPrimaryKey GetPrimaryKey()
        {
            return new RecordPrimaryKey(1);
        }

        private static RecordIndex[] GetIndexes()
        {
            // Returning null declares no indexes for this table.
            return null;
        }

        private static RecordForeignKey[] GetForeignKeys()
        {
            // One array is shared by both foreign keys, and it holds -1 rather than the
            // FP.UnknownId default used for the fields.
            int[] ignoreValues = { -1 };
            // Both keys point at the same column, fldRole of tblRole, and differ only in the
            // source field: fldAccessorRole for the first, fldAssetRole for the second.
            return new []
            {
                new RecordForeignKey(new RecordForeignKeyField((int)AssetAccessFieldIndex.fldAccessorRole, "fldRole", ignoreValues), "tblRole"),
                new RecordForeignKey(new RecordForeignKeyField((int)AssetAccessFieldIndex.fldAssetRole, "fldRole", ignoreValues), "tblRole")
            };
        }
        #endregion
    }
}
