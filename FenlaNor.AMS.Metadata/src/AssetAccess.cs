/*
 * Wraps one RecordData for tblAssetAccess and exposes its four integer columns as properties. Each
 * property indexes the wrapped record by casting an AssetAccessFieldIndex member to int. Records
 * are created from AssetAccessMetadata.Invariant or validated against it. Clone goes through
 * Create.
 */
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
    public sealed class AssetAccess
    {
        #region Privates

        /// <summary>
        /// The only state; every property reads or writes this record.
        /// </summary>
        private readonly RecordData _data;
        #endregion

        #region Constructors

        public AssetAccess()
        {
            _data = new RecordData(AssetAccessMetadata.Invariant);
        }

        public AssetAccess(RecordData data)
        {
            // Validates the record before it is stored, so a record that fails the check is never
            // wrapped.
            Utilities.ValidateRecordData(data, AssetAccessMetadata.Invariant);

            _data = data;
        }

        public static AssetAccess Create(RecordData data)
        {
            return new AssetAccess(data);
        }

        #endregion

        #region Properties

        public RecordData RecordData 
        { 
            get { return _data; }
        }

        #endregion

        #region Methods

        public AssetAccess Clone()
        {
            // Wraps the cloned record, which is validated again through Create.
            return Create(_data.Clone());
        }

        #endregion

        #region COLUMNS Properties

        public int AssetAccessId
        {
            get { return _data.GetInt32((int) AssetAccessFieldIndex.fldAssetAccess); }
            set { _data.SetInt32((int)AssetAccessFieldIndex.fldAssetAccess, value); }
        }

        /// <summary>
        /// Defaults to 0 rather than FP.UnknownId, and no foreign key is declared for it.
        /// </summary>
        public int Asset
        {
            get { return _data.GetInt32((int) AssetAccessFieldIndex.fldAsset); }
            set { _data.SetInt32((int)AssetAccessFieldIndex.fldAsset, value); }
        }

        /// <summary>
        /// Linked in the metadata to fldRole of tblRole.
        /// </summary>
        public int AssetRole
        {
            get { return _data.GetInt32((int) AssetAccessFieldIndex.fldAssetRole); }
            set { _data.SetInt32((int)AssetAccessFieldIndex.fldAssetRole, value); }
        }

        /// <summary>
        /// Also linked to fldRole of tblRole, through a separate foreign key.
        /// </summary>
        public int AccessorRole
        {
            get { return _data.GetInt32((int) AssetAccessFieldIndex.fldAccessorRole); }
            set { _data.SetInt32((int)AssetAccessFieldIndex.fldAccessorRole, value); }
        }

        #endregion
    }
}
