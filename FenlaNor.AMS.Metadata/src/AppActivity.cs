/*
 * Wraps one RecordData built from, or checked against, AppActivityMetadata.Invariant, and exposes
 * each column of tblAppActivity as a typed property. The properties hold no state of their own:
 * each get or set casts an AppActivityFieldIndex member to int and reads or writes that position
 * in the wrapped record. A caller either starts a new record with the parameterless constructor or
 * wraps an existing one, which is validated first. Clone goes through Create, so a cloned record
 * is validated the same way.
 */
using System;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
    public sealed class AppActivity
    {
        #region Privates

        /// <summary>
        /// The only state; readonly fixes which record this wrapper uses, while the setters below
        /// still change that record's field values.
        /// </summary>
        private readonly RecordData _data;
        #endregion

        #region Constructors

        public AppActivity()
        {
            // Uses the same shared invariant object that the other constructor validates against,
            // so new and wrapped records share one layout description.
            _data = new RecordData(AppActivityMetadata.Invariant);
        }

        public AppActivity(RecordData data)
        {
            // Runs before the assignment, so the accessors below only work on a record that was
            // checked against this table's invariant.
            Utilities.ValidateRecordData(data, AppActivityMetadata.Invariant);

            _data = data;
        }

        /// <summary>
        /// Same result as the constructor, including validation; Clone relies on it.
        /// </summary>
        public static AppActivity Create(RecordData data)
        {
            return new AppActivity(data);
        }

        #endregion

        #region Properties

        public RecordData RecordData 
        { 
            get { return _data; }
        }

        #endregion

        #region Methods

        public AppActivity Clone()
        {
            // Wraps the result of RecordData.Clone in a new AppActivity, so the copy also passes
            // ValidateRecordData.
            return Create(_data.Clone());
        }

        #endregion

        #region COLUMNS Properties

        /// <summary>
        /// Declared in AppActivityMetadata.GetFields with the default FP.UnknownId.
        /// </summary>
        public int AppActivityId
        {
            get { return _data.GetInt32((int) AppActivityFieldIndex.fldAppActivity); }
            set { _data.SetInt32((int)AppActivityFieldIndex.fldAppActivity, value); }
        }

        /// <summary>
        /// The metadata links this field to fldId in tblRoleMember; its ignore list holds
        /// FP.UnknownId, which is also this field's default.
        /// </summary>
        public int RoleMembershipId
        {
            get { return _data.GetInt32((int) AppActivityFieldIndex.fldRoleMembership); }
            set { _data.SetInt32((int)AppActivityFieldIndex.fldRoleMembership, value); }
        }

        /// <summary>
        /// Declared with the default "" and a length of 50.
        /// </summary>
        public string DeviceString
        {
            get { return _data.GetString((int) AppActivityFieldIndex.fldDeviceString); }
            set { _data.SetString((int)AppActivityFieldIndex.fldDeviceString, value); }
        }

        public DateTime DateTimeUpdatedUtc
        {
            // Both timestamp fields default to DalneTor.Core.FP.UnknownDate in the metadata.
            get { return _data.GetDateTime((int) AppActivityFieldIndex.fldDateTimeUpdatedUtc); }
            set { _data.SetDateTime((int)AppActivityFieldIndex.fldDateTimeUpdatedUtc, value); }
        }

        public DateTime DateTimeCreatedUtc
        {
            get { return _data.GetDateTime((int) AppActivityFieldIndex.fldDateTimeCreatedUtc); }
            set { _data.SetDateTime((int)AppActivityFieldIndex.fldDateTimeCreatedUtc, value); }
        }

        public string DeviceOSVersion
        {
            get { return _data.GetString((int) AppActivityFieldIndex.fldDeviceOSVersion); }
            set { _data.SetString((int)AppActivityFieldIndex.fldDeviceOSVersion, value); }
        }

        /// <summary>
        /// Held as a plain int with default 0.
        /// </summary>
        public int DeviceType
        {
            get { return _data.GetInt32((int) AppActivityFieldIndex.fldDeviceType); }
            set { _data.SetInt32((int)AppActivityFieldIndex.fldDeviceType, value); }
        }

        public string AppVersion
        {
            get { return _data.GetString((int) AppActivityFieldIndex.fldAppVersion); }
            set { _data.SetString((int)AppActivityFieldIndex.fldAppVersion, value); }
        }

        /// <summary>
        /// Declared with the default "" and a length of 50.
        /// </summary>
        public string IPAddress
        {
            get { return _data.GetString((int) AppActivityFieldIndex.fldIPAddress); }
            set { _data.SetString((int)AppActivityFieldIndex.fldIPAddress, value); }
        }

        public int DataVersion
        {
            get { return _data.GetInt32((int) AppActivityFieldIndex.fldDataVersion); }
            set { _data.SetInt32((int)AppActivityFieldIndex.fldDataVersion, value); }
        }

        public int FreeSpaceMB
        {
            get { return _data.GetInt32((int) AppActivityFieldIndex.fldFreeSpaceMB); }
            set { _data.SetInt32((int)AppActivityFieldIndex.fldFreeSpaceMB, value); }
        }

        #endregion
    }
}
