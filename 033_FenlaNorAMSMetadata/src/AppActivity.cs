using System;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
    /// <summary>
    /// Typed wrapper over a RecordData built from AppActivityMetadata.Invariant. Each property
    /// reads or writes one slot by its AppActivityFieldIndex cast to int, so the enum values must
    /// match the field order in AppActivityMetadata.GetFields.
    /// </summary>
    public sealed class AppActivity
    {
        #region Privates

        private readonly RecordData _data;
        #endregion

        #region Constructors

        public AppActivity()
        {
            _data = new RecordData(AppActivityMetadata.Invariant);
        }

        public AppActivity(RecordData data)
        {
            // The check runs before the data is kept, so an instance is never created around a
            // record that failed it.
            Utilities.ValidateRecordData(data, AppActivityMetadata.Invariant);

            _data = data;
        }

        public static AppActivity Create(RecordData data)
        {
            return new AppActivity(data);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Returns the wrapped instance itself, not a copy. The Orm helpers hand this object to
        /// IOrm, so loaded values land on this wrapper.
        /// </summary>
        public RecordData RecordData 
        { 
            get { return _data; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Goes through Create, so the copied data passes the same check as any record handed to
        /// the constructor.
        /// </summary>
        public AppActivity Clone()
        {
            return Create(_data.Clone());
        }

        #endregion

        #region COLUMNS Properties

        /// <summary>
        /// Key column. Find, SetKey, GetKey and the static Delete all work through this value.
        /// </summary>
        public int AppActivityId
        {
            get { return _data.GetInt32((int) AppActivityFieldIndex.AppActivityId); }
            set { _data.SetInt32((int)AppActivityFieldIndex.AppActivityId, value); }
        }

        public int RoleMembershipId
        {
            get { return _data.GetInt32((int) AppActivityFieldIndex.RoleMembershipId); }
            set { _data.SetInt32((int)AppActivityFieldIndex.RoleMembershipId, value); }
        }

        public string DeviceString
        {
            get { return _data.GetString((int) AppActivityFieldIndex.DeviceString); }
            set { _data.SetString((int)AppActivityFieldIndex.DeviceString, value); }
        }

        public DateTime DateTimeUpdatedUtc
        {
            get { return _data.GetDateTime((int) AppActivityFieldIndex.DateTimeUpdatedUtc); }
            set { _data.SetDateTime((int)AppActivityFieldIndex.DateTimeUpdatedUtc, value); }
        }

        public DateTime DateTimeCreatedUtc
        {
            get { return _data.GetDateTime((int) AppActivityFieldIndex.DateTimeCreatedUtc); }
            set { _data.SetDateTime((int)AppActivityFieldIndex.DateTimeCreatedUtc, value); }
        }

        public string DeviceOSVersion
        {
            get { return _data.GetString((int) AppActivityFieldIndex.DeviceOSVersion); }
            set { _data.SetString((int)AppActivityFieldIndex.DeviceOSVersion, value); }
        }

        public int DeviceType
        {
            get { return _data.GetInt32((int) AppActivityFieldIndex.DeviceType); }
            set { _data.SetInt32((int)AppActivityFieldIndex.DeviceType, value); }
        }

        public string AppVersion
        {
            get { return _data.GetString((int) AppActivityFieldIndex.AppVersion); }
            set { _data.SetString((int)AppActivityFieldIndex.AppVersion, value); }
        }

        public string IPAddress
        {
            get { return _data.GetString((int) AppActivityFieldIndex.IPAddress); }
            set { _data.SetString((int)AppActivityFieldIndex.IPAddress, value); }
        }

        public int DataVersion
        {
            get { return _data.GetInt32((int) AppActivityFieldIndex.DataVersion); }
            set { _data.SetInt32((int)AppActivityFieldIndex.DataVersion, value); }
        }

        public int FreeSpaceMB
        {
            get { return _data.GetInt32((int) AppActivityFieldIndex.FreeSpaceMB); }
            set { _data.SetInt32((int)AppActivityFieldIndex.FreeSpaceMB, value); }
        }

        #endregion
    }
}
