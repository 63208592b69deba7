/*
 * Wraps one Role record's RecordData and exposes its fields as typed properties, each reading or
 * writing a fixed slot from 0 to 8. The record is either created empty from RoleMetadata.Invariant
 * or supplied by the caller. Caller data is checked against that metadata before it is kept.
 */
using DalneTor.Core;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
    public sealed class Role
    {
        private readonly RecordData _data;

        public Role()
        {
            _data = new RecordData(RoleMetadata.Invariant);
        }

        /// <summary>
        /// Passes the data to ValidateRecordData with RoleMetadata.Invariant before storing it.
        /// Create and Clone both come through here, so a cloned record is checked too.
        /// </summary>
        public Role(RecordData data)
        {
            Utilities.ValidateRecordData(data, RoleMetadata.Invariant);
            _data = data;
        }

        /// <summary>
        /// Factory shaped as a method group, so a converter such as Utilities.ConvertAll can turn
        /// RecordData items into Role objects.
        /// </summary>
        public static Role Create(RecordData data)
        {
            return new Role(data);
        }
        
        public RecordData RecordData
        {
          get { return _data; }
        }
        
        /// <summary>
        /// Builds a new Role around _data.Clone(), so it does not hold this object's data instance.
        /// </summary>
        public Role Clone()
        {
            return Create(_data.Clone());
        }
        
        public int RoleId
        {
            get { return _data.GetInt32(0); }
            set { _data.SetInt32(0, value); }
        }
        
        public string Name
        {
            get { return _data.GetString(1); }
            set { _data.SetString(1, value); }
        }
        
        public string NamePlural
        {
            get { return _data.GetString(2); }
            set { _data.SetString(2, value); }
        }
        
        public string AName
        {
            get { return _data.GetString(3); }
            set { _data.SetString(3, value); }
        }
        
        public string PossessionName
        {
            get { return _data.GetString(4); }
            set { _data.SetString(4, value); }
        }
        
        public string PossessionNamePlural
        {
            get { return _data.GetString(5); }
            set { _data.SetString(5, value); }
        }
        
        public bool IsActive
        {
            get { return _data.GetBoolean(6); }
            set { _data.SetBoolean(6, value); }
        }
        
        /// <summary>
        /// Stored as an int in slot 7. C# does not range-check the cast to KnownRoleType, so an int
        /// with no matching member comes back as that raw value.
        /// </summary>
        public KnownRoleType RoleType
        {
            get { return (KnownRoleType) _data.GetInt32(7); }
            set { _data.SetInt32(7, (int) value); }
        }
        
        public bool CanLogOn
        {
            get { return _data.GetBoolean(8); }
            set { _data.SetBoolean(8, value); }
        }
        
    }
}
