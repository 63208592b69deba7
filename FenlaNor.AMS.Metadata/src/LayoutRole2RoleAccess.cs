/*
 * Typed wrapper over a single tblLayoutRole2RoleAccess record. Each property reads or writes one
 * slot of the record by position, 0 through 3, matching the field order declared in
 * LayoutRole2RoleAccessMetadata. A record is either created fresh from the invariant metadata or
 * taken from existing data, which is first validated against it.
 */
namespace FenlaNor.AMS.Metadata
{
    using DalneTor.Metadata;

    public sealed class LayoutRole2RoleAccess
    {
        private readonly RecordData _data;

        public LayoutRole2RoleAccess()
        {
            _data = new RecordData(LayoutRole2RoleAccessMetadata.Invariant);
        }

        public LayoutRole2RoleAccess(RecordData data)
        {
            Utilities.ValidateRecordData(data, LayoutRole2RoleAccessMetadata.Invariant);
            _data = data;
        }

        public static LayoutRole2RoleAccess Create(RecordData data)
        {
            return new LayoutRole2RoleAccess(data);
        }

        public RecordData RecordData
        {
            get { return _data; }
        }

        public LayoutRole2RoleAccess Clone()
        {
            return Create(_data.Clone());
        }


        public int LayoutId
        {
            get { return _data.GetInt32(0); }
            set { _data.SetInt32(0, value); }
        }

        public int RoleFromId
        {
            get { return _data.GetInt32(1); }
            set { _data.SetInt32(1, value); }
        }

        public int RoleToId
        {
            get { return _data.GetInt32(2); }
            set { _data.SetInt32(2, value); }
        }

        public LayoutRole2RoleAccessType AccessType
        {
            // The stored int is cast to the enum unchanged, so a value with no named member still
            // comes back.
            get { return (LayoutRole2RoleAccessType)_data.GetInt32(3); }
            set { _data.SetInt32(3, (int)value); }
        }
    }
}
