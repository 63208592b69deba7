/*
 * Presents one published-report row as typed properties over a RecordData laid out by
 * PublishedReportMetadata.Invariant. Each property reads or writes a single field by casting a
 * PublishedReportFieldIndex member to its int slot, so that enum must line up with the field order
 * declared in PublishedReportMetadata. The record is held by reference, so property writes show up
 * through RecordData and changes made through RecordData show up in the properties.
 */
using System;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
    public sealed class PublishedReport
    {
        private readonly RecordData _data;

        public PublishedReport()
        {
            // Builds a new record from the same metadata that the other constructor validates
            // against.
            _data = new RecordData(PublishedReportMetadata.Invariant);
        }

        public PublishedReport(RecordData data)
        {
            // Validation against this table's metadata runs before the record is stored, and the
            // caller's instance is kept as is rather than copied.
            Utilities.ValidateRecordData(data, PublishedReportMetadata.Invariant);
            _data = data;
        }

        /// <summary>
        /// A static method form of the constructor, so it can be passed as a converter, the way
        /// Role.Create is handed to Utilities.ConvertAll.
        /// </summary>
        public static PublishedReport Create(RecordData data)
        {
            return new PublishedReport(data);
        }

        public RecordData RecordData
        {
            get { return _data; }
        }

        public PublishedReport Clone()
        {
            // Wraps a clone of the record through Create, so the copy goes through the same
            // validation as a record supplied by a caller.
            return PublishedReport.Create(_data.Clone());
        }

        public int PublishedReportId
        {
            get { return _data.GetInt32((int)PublishedReportFieldIndex.fldPublishedReportId); }
            set { _data.SetInt32((int)PublishedReportFieldIndex.fldPublishedReportId, value); }
        }

        public int ReportLayoutId
        {
            get { return _data.GetInt32((int)PublishedReportFieldIndex.fldReportLayoutId); }
            set { _data.SetInt32((int)PublishedReportFieldIndex.fldReportLayoutId, value); }
        }

        public int RoleMemberId
        {
            get { return _data.GetInt32((int)PublishedReportFieldIndex.fldRoleMemberId); }
            set { _data.SetInt32((int)PublishedReportFieldIndex.fldRoleMemberId, value); }
        }

        public string Name
        {
            get { return _data.GetString((int)PublishedReportFieldIndex.fldName); }
            set { _data.SetString((int)PublishedReportFieldIndex.fldName, value); }
        }

        public bool IsActive
        {
            get { return _data.GetBoolean((int)PublishedReportFieldIndex.fldIsActive); }
            set { _data.SetBoolean((int)PublishedReportFieldIndex.fldIsActive, value); }
        }

        public string Settings
        {
            get { return _data.GetString((int)PublishedReportFieldIndex.fldSettings); }
            set { _data.SetString((int)PublishedReportFieldIndex.fldSettings, value); }
        }

        public int CreatorId
        {
            get { return _data.GetInt32((int)PublishedReportFieldIndex.fldCreatorId); }
            set { _data.SetInt32((int)PublishedReportFieldIndex.fldCreatorId, value); }
        }

        public int ModifiedById
        {
            get { return _data.GetInt32((int)PublishedReportFieldIndex.fldModifiedById); }
            set { _data.SetInt32((int)PublishedReportFieldIndex.fldModifiedById, value); }
        }

        public DateTime DateCreatedUTC
        {
            get { return _data.GetDateTime((int)PublishedReportFieldIndex.fldDateCreatedUTC); }
            set { _data.SetDateTime((int)PublishedReportFieldIndex.fldDateCreatedUTC, value); }
        }

        public DateTime DateModifiedUTC
        {
            get { return _data.GetDateTime((int)PublishedReportFieldIndex.fldDateModifiedUTC); }
            set { _data.SetDateTime((int)PublishedReportFieldIndex.fldDateModifiedUTC, value); }
        }
    }
}
