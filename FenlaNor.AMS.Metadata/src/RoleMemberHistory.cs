/*
 * Typed view over one row of tblRoleMemberHistory, laid out by RoleMemberHistoryMetadata. The row
 * holds its own id, the membership id it records, that membership's person, role, region and date
 * span, the audit fields and a last-updated pair. Construction, validation and cloning work as in
 * RoleMember. Each property reads a fixed slot, and the slot number is the field's position in
 * RoleMemberHistoryMetadata's field array.
 */
using System;
using DalneTor.Core;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
    public sealed class RoleMemberHistory
    {
        private readonly RecordData _data;

        public RoleMemberHistory()
        {
            _data = new RecordData(RoleMemberHistoryMetadata.Invariant);
        }

        /// <summary>
        /// Caller data is validated against RoleMemberHistoryMetadata.Invariant before it is kept.
        /// </summary>
        public RoleMemberHistory(RecordData data)
        {
            Utilities.ValidateRecordData(data, RoleMemberHistoryMetadata.Invariant);
            _data = data;
        }

        public static RoleMemberHistory Create(RecordData data)
        {
            return new RoleMemberHistory(data);
        }
        
        public RecordData RecordData
        {
          get { return _data; }
        }
        
        public RoleMemberHistory Clone()
        {
            return Create(_data.Clone());
        }

        public int RoleMemberHistoryId
        {
            get { return _data.GetInt32(0); }
            set { _data.SetInt32(0, value); }
        }
        
        /// <summary>
        /// Slot 1 is the field the metadata names fldId, not a field named after this property.
        /// </summary>
        public int RoleMembershipId
        {
            get { return _data.GetInt32(1); }
            set { _data.SetInt32(1, value); }
        }
        
        public int PersonId
        {
            get { return _data.GetInt32(2); }
            set { _data.SetInt32(2, value); }
        }
        
        public int RoleId
        {
            get { return _data.GetInt32(3); }
            set { _data.SetInt32(3, value); }
        }
        
        public int RegionId
        {
            get { return _data.GetInt32(4); }
            set { _data.SetInt32(4, value); }
        }
        
        /// <summary>
        /// Same day-start rule as RoleMember: the time is cut to 00:00:00 and Kind becomes
        /// Unspecified.
        /// </summary>
        public DateTime DateStartCentral
        {
            get { return _data.GetDateTime(5); }
            set { _data.SetDateTime(5, new DateTime(value.Year, value.Month, value.Day, 00, 00, 00)); }
        }
        
        /// <summary>
        /// Set to 23:59:59 of the given day, as in RoleMember.
        /// </summary>
        public DateTime DateEndCentral
        {
            get { return _data.GetDateTime(6); }
            set { _data.SetDateTime(6, new DateTime(value.Year, value.Month, value.Day, 23, 59, 59)); }
        }
        
        public int CreatorId
        {
            get { return _data.GetInt32(7); }
            set { _data.SetInt32(7, value); }
        }
        
        public int ModifiedById
        {
            get { return _data.GetInt32(8); }
            set { _data.SetInt32(8, value); }
        }
        
        public DateTime DateCreatedUTC
        {
            get { return _data.GetDateTime(9); }
            set { _data.SetDateTime(9, value); }
        }
        
        public DateTime DateModifiedUTC
        {
            get { return _data.GetDateTime(10); }
            set { _data.SetDateTime(10, value); }
        }

        /// <summary>
        /// Uses slot 12 while DateLastUpdatedUtc uses 11, because the metadata lists
        /// fldDateLastUpdatedUtc before fldLastUpdatedById. The numbers follow the metadata order,
        /// not the order of these properties. Swapping them would point each property at the
        /// other's field.
        /// </summary>
        public int LastUpdatedById
        {
            get { return _data.GetInt32(12); }
            set { _data.SetInt32(12, value); }
        }

        public DateTime DateLastUpdatedUtc
        {
            get { return _data.GetDateTime(11); }
            set { _data.SetDateTime(11, value); }
        }
    }
}
