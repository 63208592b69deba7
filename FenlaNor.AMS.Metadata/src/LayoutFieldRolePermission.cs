/*
 * Exposes one row of the layout field role permission table as typed properties over a RecordData
 * the object holds for its whole life. Each property reads or writes one slot of that record,
 * addressed by casting a LayoutFieldRolePermissionFieldIndex member to int. The object therefore
 * has no state beyond the record itself.
 */
using DalneTor.Core;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
    public sealed class LayoutFieldRolePermission
    {
        /// <summary>
        /// Assigned once in a constructor and never replaced; every property value lives here.
        /// </summary>
        private readonly RecordData _data;

        public LayoutFieldRolePermission()
        {
            _data = new RecordData(LayoutFieldRolePermissionMetadata.Invariant);
        }

        /// <summary>
        /// Runs Utilities.ValidateRecordData against this table's invariant metadata before the
        /// record is stored, so records arriving from the ORM or from Clone go through the same
        /// check.
        /// </summary>
        public LayoutFieldRolePermission(RecordData data)
        {
            Utilities.ValidateRecordData(data, LayoutFieldRolePermissionMetadata.Invariant);
            _data = data;
        }

        public static LayoutFieldRolePermission Create(RecordData data)
        {
            return new LayoutFieldRolePermission(data);
        }

        public RecordData RecordData
        {
            get { return _data; }
        }

        /// <summary>
        /// Copies the record with RecordData.Clone and wraps it through Create, so the copy passes
        /// the same validation as any supplied record.
        /// </summary>
        public LayoutFieldRolePermission Clone()
        {
            return Create(_data.Clone());
        }

        #region Fields

        public int LayoutId
        {
            get { return _data.GetInt32((int)LayoutFieldRolePermissionFieldIndex.fldLayout); }
            set { _data.SetInt32((int)LayoutFieldRolePermissionFieldIndex.fldLayout, value); }
        }

        public int LayoutFieldId
        {
            get { return _data.GetInt32((int)LayoutFieldRolePermissionFieldIndex.fldLayoutField); }
            set { _data.SetInt32((int)LayoutFieldRolePermissionFieldIndex.fldLayoutField, value); }
        }

        public int RoleId
        {
            get { return _data.GetInt32((int)LayoutFieldRolePermissionFieldIndex.fldRole); }
            set { _data.SetInt32((int)LayoutFieldRolePermissionFieldIndex.fldRole, value); }
        }

        /// <summary>
        /// Stored as an int and cast in both directions. C# lets any int through the cast, so a
        /// stored number with no named LayoutFieldRolePermissionLevel member still comes back as
        /// that number.
        /// </summary>
        public LayoutFieldRolePermissionLevel PermissionLevel
        {
            get { return (LayoutFieldRolePermissionLevel)_data.GetInt32((int)LayoutFieldRolePermissionFieldIndex.fldPermissionLevel); }
            set { _data.SetInt32((int)LayoutFieldRolePermissionFieldIndex.fldPermissionLevel, (int)value); }
        }

        /// <summary>
        /// The DateTime passes straight through in both directions; its Kind is neither checked nor
        /// converted here despite the Utc in the name.
        /// </summary>
        public System.DateTime DateCreatedUtc
        {
            get { return _data.GetDateTime((int)LayoutFieldRolePermissionFieldIndex.fldDateCreated); }
            set { _data.SetDateTime((int)LayoutFieldRolePermissionFieldIndex.fldDateCreated, value); }
        }

        public int CreatorId
        {
            get { return _data.GetInt32((int)LayoutFieldRolePermissionFieldIndex.fldCreator); }
            set { _data.SetInt32((int)LayoutFieldRolePermissionFieldIndex.fldCreator, value); }
        }

        public System.DateTime DateModifiedUtc
        {
            get { return _data.GetDateTime((int)LayoutFieldRolePermissionFieldIndex.fldDateModified); }
            set { _data.SetDateTime((int)LayoutFieldRolePermissionFieldIndex.fldDateModified, value); }
        }

        public int ModifierId
        {
            get { return _data.GetInt32((int)LayoutFieldRolePermissionFieldIndex.fldModifier); }
            set { _data.SetInt32((int)LayoutFieldRolePermissionFieldIndex.fldModifier, value); }
        }

        #endregion
    }
}
