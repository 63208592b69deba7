/*
 * Typed wrapper over a RecordData shaped by LayoutPermissionMetadata. Each property reads or
 * writes one field by position, so position N here is the Nth entry in that metadata's field list.
 * A parameterless instance starts from a fresh record built on the invariant metadata, while a
 * supplied record is first checked against it.
 */
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
    public sealed class LayoutPermission
    {
        /// <summary>
        /// The only state; every property goes through it, and RecordData returns this same object.
        /// </summary>
        private readonly RecordData _data;

        public LayoutPermission()
        {
            _data = new RecordData(LayoutPermissionMetadata.Invariant);
        }

        public LayoutPermission(RecordData data)
        {
            Utilities.ValidateRecordData(data, LayoutPermissionMetadata.Invariant);
            _data = data;
        }

        /// <summary>
        /// Exposes the constructor as a RecordData-to-LayoutPermission delegate, the same shape
        /// Layout.Create has in FindAll.
        /// </summary>
        public static LayoutPermission Create(RecordData data)
        {
            return new LayoutPermission(data);
        }

        public RecordData RecordData { get { return _data; } }

        /// <summary>
        /// Copies the underlying record through RecordData.Clone and wraps the copy via Create, so
        /// the copy also goes through validation.
        /// </summary>
        public LayoutPermission Clone()
        {
            return Create(_data.Clone());
        }

        public int LayoutId { get { return _data.GetInt32(0); } set { _data.SetInt32(0, value); } }
        public int RoleId { get { return _data.GetInt32(1); } set { _data.SetInt32(1, value); } }
        public bool Existence { get { return _data.GetBoolean(2); } set { _data.SetBoolean(2, value); } }
        public bool CanAdd { get { return _data.GetBoolean(3); } set { _data.SetBoolean(3, value); } }
        /// <summary>
        /// Names here differ from the column names and are matched by position only: index 4 is
        /// fldCanViewOwn and index 5 is fldCanEditOwn.
        /// </summary>
        public bool CanViewIfCreatedByMe { get { return _data.GetBoolean(4); } set { _data.SetBoolean(4, value); } }
        public bool CanEditIfCreatedByMe { get { return _data.GetBoolean(5); } set { _data.SetBoolean(5, value); } }
        public bool CanViewIfAboutMe { get { return _data.GetBoolean(6); } set { _data.SetBoolean(6, value); } }
        public bool CanEditIfAboutMe { get { return _data.GetBoolean(7); } set { _data.SetBoolean(7, value); } }
        public bool CanViewGroupsMyRegion { get { return _data.GetBoolean(8); } set { _data.SetBoolean(8, value); } }
        public bool CanEditGroupsMyRegion { get { return _data.GetBoolean(9); } set { _data.SetBoolean(9, value); } }
        public bool CanViewGroupsOtherRegions { get { return _data.GetBoolean(10); } set { _data.SetBoolean(10, value); } }
        public bool CanEditGroupsOtherRegions { get { return _data.GetBoolean(11); } set { _data.SetBoolean(11, value); } }
        public bool CanAccessViaApp { get { return _data.GetBoolean(12); } set { _data.SetBoolean(12, value); } }
        public bool CanAddGroupsMyRegion { get { return _data.GetBoolean(13); } set { _data.SetBoolean(13, value); } }
        public bool CanAddGroupsOtherRegions { get { return _data.GetBoolean(14); } set { _data.SetBoolean(14, value); } }
        /// <summary>
        /// Last field, index 15; its default in the metadata is -1 rather than FP.UnknownId.
        /// </summary>
        public int RegionId { get { return _data.GetInt32(15); } set { _data.SetInt32(15, value); } }
    }
}
