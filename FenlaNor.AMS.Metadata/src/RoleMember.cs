/*
 * Typed view over a RoleMember record, stored in slots 0 to 9. The record ties a person, a role
 * and a region to a date span, with creator and modifier fields. Data is either new from
 * RoleMemberMetadata.Invariant or supplied by the caller and checked against it. Cloning copies
 * the data through the validating constructor. The two span setters change the value they are
 * given before storing it.
 */
using System;
using DalneTor.Core;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
    public sealed class RoleMember
    {
        private readonly RecordData _data;

        public RoleMember()
        {
            _data = new RecordData(RoleMemberMetadata.Invariant);
        }

        /// <summary>
        /// Caller data goes through ValidateRecordData against RoleMemberMetadata.Invariant before
        /// it is kept.
        /// </summary>
        public RoleMember(RecordData data)
        {
            Utilities.ValidateRecordData(data, RoleMemberMetadata.Invariant);
            _data = data;
        }

        public static RoleMember Create(RecordData data)
        {
            return new RoleMember(data);
        }
        
        public RecordData RecordData
        {
          get { return _data; }
        }
        
        public RoleMember Clone()
        {
            return Create(_data.Clone());
        }
        
        public int RoleMembershipId
        {
            get { return _data.GetInt32(0); }
            set { _data.SetInt32(0, value); }
        }
        
        public int PersonId
        {
            get { return _data.GetInt32(1); }
            set { _data.SetInt32(1, value); }
        }
        
        public int RoleId
        {
            get { return _data.GetInt32(2); }
            set { _data.SetInt32(2, value); }
        }
        
        public int RegionId
        {
            get { return _data.GetInt32(3); }
            set { _data.SetInt32(3, value); }
        }
        
        /// <summary>
        /// Keeps only the calendar day and stores it at 00:00:00, so a value at 14:30:45.500 is
        /// saved as 00:00:00 of the same day. The rebuilt DateTime has Kind Unspecified whatever
        /// the input's Kind was. The getter returns the stored value as it is.
        /// </summary>
        public DateTime DateStartCentral
        {
            get { return _data.GetDateTime(4); }
            set { _data.SetDateTime(4, new DateTime(value.Year, value.Month, value.Day, 00, 00, 00)); }
        }
        
        /// <summary>
        /// Stores the given day at 23:59:59, so the span runs to the last second of that day. A
        /// value at 08:15 becomes 23:59:59 of the same day, with milliseconds dropped and Kind
        /// Unspecified.
        /// </summary>
        public DateTime DateEndCentral
        {
            get { return _data.GetDateTime(5); }
            set { _data.SetDateTime(5, new DateTime(value.Year, value.Month, value.Day, 23, 59, 59)); }
        }
        
        public int CreatorId
        {
            get { return _data.GetInt32(6); }
            set { _data.SetInt32(6, value); }
        }
        
        public int ModifiedById
        {
            get { return _data.GetInt32(7); }
            set { _data.SetInt32(7, value); }
        }
        
        /// <summary>
        /// Unlike the span dates, the UTC stamps are stored exactly as given.
        /// </summary>
        public DateTime DateCreatedUTC
        {
            get { return _data.GetDateTime(8); }
            set { _data.SetDateTime(8, value); }
        }
        
        public DateTime DateModifiedUTC
        {
            get { return _data.GetDateTime(9); }
            set { _data.SetDateTime(9, value); }
        }
        
    }
}
