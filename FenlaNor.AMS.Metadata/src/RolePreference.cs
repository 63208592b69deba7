/*
 * A typed wrapper over a RecordData built from RolePreferenceMetadata.Invariant. Each property
 * reads or writes a fixed field slot in that record.
 */
namespace FenlaNor.AMS.Metadata
{
    public sealed class RolePreference
    {
        /// <summary>
        /// Every property reads and writes this record, and RecordData exposes the same instance to
        /// ORM code.
        /// </summary>
        private readonly DalneTor.Metadata.RecordData _data;

        public RolePreference()
        {
            _data = new DalneTor.Metadata.RecordData(RolePreferenceMetadata.Invariant);
        }

        /// <summary>
        /// The supplied record is validated against RolePreferenceMetadata.Invariant before it is
        /// stored; Create uses this constructor.
        /// </summary>
        public RolePreference(DalneTor.Metadata.RecordData data)
        {
            Utilities.ValidateRecordData(data, RolePreferenceMetadata.Invariant);
            _data = data;
        }

        public static RolePreference Create(DalneTor.Metadata.RecordData data)
        {
            return new RolePreference(data);
        }

        public DalneTor.Metadata.RecordData RecordData
        {
            get { return _data; }
        }

        public RolePreference Clone()
        {
            // Clones the underlying record and wraps the copy, so the new object does not share
            // this instance's _data field.
            return Create(_data.Clone());
        }

        /// <summary>
        /// Slot numbers follow the field order in RolePreferenceMetadata.GetFields, not the order
        /// of the properties. For example, RegionId is slot 1 and PreferenceId is slot 2.
        /// </summary>
        public int RoleId
        {
            get { return _data.GetInt32(0); }
            set { _data.SetInt32(0, value); }
        }

        public int PreferenceId
        {
            get { return _data.GetInt32(2); }
            set { _data.SetInt32(2, value); }
        }

        public int RegionId
        {
            get { return _data.GetInt32(1); }
            set { _data.SetInt32(1, value); }
        }

        public string Value
        {
            get { return _data.GetString(3); }
            set { _data.SetString(3, value); }
        }

        public int CreatorId
        {
            get { return _data.GetInt32(4); }
            set { _data.SetInt32(4, value); }
        }

        public int ModifiedById
        {
            get { return _data.GetInt32(7); }
            set { _data.SetInt32(7, value); }
        }

        public System.DateTime DateCreatedUTC
        {
            get { return _data.GetDateTime(5); }
            set { _data.SetDateTime(5, value); }
        }

        public System.DateTime DateModifiedUTC
        {
            get { return _data.GetDateTime(6); }
            set { _data.SetDateTime(6, value); }
        }
    }
}
