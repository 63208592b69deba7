/*
 * Typed view over one RecordData shaped by ScheduledTaskToPayloadMetadata, with one property for
 * each payload field. Each property reads or writes its field by casting a
 * ScheduledTaskToPayloadFieldIndex to int. Enum properties are stored as Int32 and cast back on
 * read. The list properties are kept in a single string field each: elements are joined with '~'
 * on set and split on get, and ints are written and parsed in the invariant culture. The
 * RecordData property returns the held record itself, so edits made through it and edits made
 * through the properties act on the same data.
 */
using System;
using System.Text;
using System.Globalization;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
    public sealed class ScheduledTaskToPayload
    {
        /// <summary>
        /// The one record that every property reads and writes. Because the field is readonly, an
        /// instance never switches to another record, though the record itself can still change.
        /// </summary>
        private readonly RecordData _data;

        /// <summary>
        /// Separator for the list fields. An element that itself contains this char is split apart
        /// on the next read.
        /// </summary>
        private const char _arrayDelimiterChar = '~';

        /// <summary>
        /// Starts from a new record shaped by the payload metadata.
        /// </summary>
        public ScheduledTaskToPayload()
        {
            _data = new RecordData(ScheduledTaskToPayloadMetadata.Invariant);
        }

        /// <summary>
        /// Wraps an existing record after ValidateRecordData has checked it against the payload
        /// metadata. The reference is stored as is, so later changes the caller makes to that
        /// record show through these properties.
        /// </summary>
        public ScheduledTaskToPayload(RecordData data)
        {
            Utilities.ValidateRecordData(data, ScheduledTaskToPayloadMetadata.Invariant);
            _data = data;
        }

        /// <summary>
        /// Factory that takes a RecordData and returns an instance. It matches the method-group
        /// shape that ScheduledTask.Create fills in the ORM helpers.
        /// </summary>
        public static ScheduledTaskToPayload Create(RecordData data)
        {
            return new ScheduledTaskToPayload(data);
        }

        public RecordData RecordData
        {
            get { return _data; }
        }

        /// <summary>
        /// Clones the record and wraps the clone through Create, so the copy is validated like any
        /// other record.
        /// </summary>
        public ScheduledTaskToPayload Clone()
        {
            return Create(_data.Clone());
        }

        public Int32 PayloadId
        {
            get { return _data.GetInt32((int)ScheduledTaskToPayloadFieldIndex.fldPayloadId); }
            set { _data.SetInt32((int)ScheduledTaskToPayloadFieldIndex.fldPayloadId, value); }
        }

        public Int32 ScheduledTaskId
        {
            get { return _data.GetInt32((int)ScheduledTaskToPayloadFieldIndex.fldScheduledTaskId); }
            set { _data.SetInt32((int)ScheduledTaskToPayloadFieldIndex.fldScheduledTaskId, value); }
        }

        public Int32 Creator
        {
            get { return _data.GetInt32((int)ScheduledTaskToPayloadFieldIndex.fldCreator); }
            set { _data.SetInt32((int)ScheduledTaskToPayloadFieldIndex.fldCreator, value); }
        }

        public Int32 ModifiedBy
        {
            get { return _data.GetInt32((int)ScheduledTaskToPayloadFieldIndex.fldModifiedBy); }
            set { _data.SetInt32((int)ScheduledTaskToPayloadFieldIndex.fldModifiedBy, value); }
        }

        public DateTime DateCreatedUTC
        {
            get { return _data.GetDateTime((int)ScheduledTaskToPayloadFieldIndex.fldDateCreatedUTC); }
            set { _data.SetDateTime((int)ScheduledTaskToPayloadFieldIndex.fldDateCreatedUTC, value); }
        }

        public DateTime DateModifedUtc
        {
            get { return _data.GetDateTime((int)ScheduledTaskToPayloadFieldIndex.fldDateModifiedUtc); }
            set { _data.SetDateTime((int)ScheduledTaskToPayloadFieldIndex.fldDateModifiedUtc, value); }
        }

        /// <summary>
        /// Stored as its int value. An int in the record that matches no named member still casts
        /// without error.
        /// </summary>
        public ScheduledTaskType TaskType
        {
            get { return (ScheduledTaskType)_data.GetInt32((int)ScheduledTaskToPayloadFieldIndex.fldTaskType); }
            set { _data.SetInt32((int)ScheduledTaskToPayloadFieldIndex.fldTaskType, (int)value); }
        }

        /// <summary>
        /// Backed by the fldReport field.
        /// </summary>
        public Int32 ReportId
        {
            get { return _data.GetInt32((int)ScheduledTaskToPayloadFieldIndex.fldReport); }
            set { _data.SetInt32((int)ScheduledTaskToPayloadFieldIndex.fldReport, value); }
        }

        /// <summary>
        /// Stored as a '~'-joined string in fldReportGroups, so {3, 17} is written as "3~17" and
        /// read back as {3, 17}. Setting null or an empty array writes an empty string, which reads
        /// back as an empty array rather than null.
        /// </summary>
        public Int32[] ReportGroupIds
        {
            get { return GetInt32ArrayFromString(ScheduledTaskToPayloadFieldIndex.fldReportGroups); }
            set { SetInt32ArrayAsString(ScheduledTaskToPayloadFieldIndex.fldReportGroups, value); }
        }

        public Int32[] ReportPersonIds
        {
            get { return GetInt32ArrayFromString(ScheduledTaskToPayloadFieldIndex.fldReportPersons); }
            set { SetInt32ArrayAsString(ScheduledTaskToPayloadFieldIndex.fldReportPersons, value); }
        }

        /// <summary>
        /// Same string format without number parsing, so {"a", "b"} becomes "a~b". An array holding
        /// a single empty string also writes "" and therefore reads back as an empty array.
        /// </summary>
        public String[] ReportItem1Ids
        {
            get { return GetStringArrayFromString(ScheduledTaskToPayloadFieldIndex.fldReportItem1); }
            set { SetStringArrayAsString(ScheduledTaskToPayloadFieldIndex.fldReportItem1, value); }
        }

        public String[] ReportItem2Ids
        {
            get { return GetStringArrayFromString(ScheduledTaskToPayloadFieldIndex.fldReportItem2); }
            set { SetStringArrayAsString(ScheduledTaskToPayloadFieldIndex.fldReportItem2, value); }
        }

        /// <summary>
        /// Uses the same int list format as ReportGroupIds, stored in fldReportRoles.
        /// </summary>
        public Int32[] ReportRoleIds
        {
            get { return GetInt32ArrayFromString(ScheduledTaskToPayloadFieldIndex.fldReportRoles); }
            set { SetInt32ArrayAsString(ScheduledTaskToPayloadFieldIndex.fldReportRoles, value); }
        }

        public ReportExportFormat ExportType
        {
            get { return (ReportExportFormat)_data.GetInt32((int)ScheduledTaskToPayloadFieldIndex.fldExportType); }
            set { _data.SetInt32((int)ScheduledTaskToPayloadFieldIndex.fldExportType, (int)value); }
        }

        public Boolean IgnoreIfEmpty
        {
            get { return _data.GetBoolean((int)ScheduledTaskToPayloadFieldIndex.fldIgnoreIfEmpty); }
            set { _data.SetBoolean((int)ScheduledTaskToPayloadFieldIndex.fldIgnoreIfEmpty, value); }
        }

        public ReportExportTarget ExportSourceType
        {
            get { return (ReportExportTarget)_data.GetInt32((int)ScheduledTaskToPayloadFieldIndex.fldExportSourceType); }
            set { _data.SetInt32((int)ScheduledTaskToPayloadFieldIndex.fldExportSourceType, (int)value); }
        }

        /// <summary>
        /// The start of the selection window is described by a unit, a count of units, a time of
        /// day and an inclusive flag. These four are separate fields and are not checked against
        /// each other here.
        /// </summary>
        public ScheduledTaskDateOffsetUnit SelectionStartDateOffsetFromRunDateUtcUnit
        {
            get { return (ScheduledTaskDateOffsetUnit)_data.GetInt32((int)ScheduledTaskToPayloadFieldIndex.fldSelectionStartDateOffsetFromRunDateUtcUnit); }
            set { _data.SetInt32((int)ScheduledTaskToPayloadFieldIndex.fldSelectionStartDateOffsetFromRunDateUtcUnit, (int)value); }
        }

        public Int32 SelectionStartDateUnitsOffsetFromRunDateUtc
        {
            get { return _data.GetInt32((int)ScheduledTaskToPayloadFieldIndex.fldSelectionStartDateUnitsOffsetFromRunDateUtc); }
            set { _data.SetInt32((int)ScheduledTaskToPayloadFieldIndex.fldSelectionStartDateUnitsOffsetFromRunDateUtc, value); }
        }

        public DateTime SelectionStartDateTimeOfDay
        {
            get { return _data.GetDateTime((int)ScheduledTaskToPayloadFieldIndex.fldSelectionStartDateTimeOfDay); }
            set { _data.SetDateTime((int)ScheduledTaskToPayloadFieldIndex.fldSelectionStartDateTimeOfDay, value); }
        }

        public Boolean SelectionStartDateTimeOfDayIsInclusive
        {
            get { return _data.GetBoolean((int)ScheduledTaskToPayloadFieldIndex.fldSelectionStartDateTimeOfDayIsInclusive); }
            set { _data.SetBoolean((int)ScheduledTaskToPayloadFieldIndex.fldSelectionStartDateTimeOfDayIsInclusive, value); }
        }

        /// <summary>
        /// Same four-part layout as the start fields, applied to the end of the selection window.
        /// </summary>
        public ScheduledTaskDateOffsetUnit SelectionEndDateOffsetFromRunDateUtcUnit
        {
            get { return (ScheduledTaskDateOffsetUnit)_data.GetInt32((int)ScheduledTaskToPayloadFieldIndex.fldSelectionEndDateOffsetFromRunDateUtcUnit); }
            set { _data.SetInt32((int)ScheduledTaskToPayloadFieldIndex.fldSelectionEndDateOffsetFromRunDateUtcUnit, (int)value); }
        }

        public Int32 SelectionEndDateUnitsOffsetFromRunDateUtc
        {
            get { return _data.GetInt32((int)ScheduledTaskToPayloadFieldIndex.fldSelectionEndDateUnitsOffsetFromRunDateUtc); }
            set { _data.SetInt32((int)ScheduledTaskToPayloadFieldIndex.fldSelectionEndDateUnitsOffsetFromRunDateUtc, value); }
        }

        public DateTime SelectionEndDateTimeOfDay
        {
            get { return _data.GetDateTime((int)ScheduledTaskToPayloadFieldIndex.fldSelectionEndDateTimeOfDay); }
            set { _data.SetDateTime((int)ScheduledTaskToPayloadFieldIndex.fldSelectionEndDateTimeOfDay, value); }
        }

        public Boolean SelectionEndDateTimeOfDayIsInclusive
        {
            get { return _data.GetBoolean((int)ScheduledTaskToPayloadFieldIndex.fldSelectionEndDateTimeOfDayIsInclusive); }
            set { _data.SetBoolean((int)ScheduledTaskToPayloadFieldIndex.fldSelectionEndDateTimeOfDayIsInclusive, value); }
        }

        /// <summary>
        /// Plain Int32 rather than an enum, so any value can be stored.
        /// </summary>
        public Int32 ReportGroupMemberShowMode
        {
            get { return _data.GetInt32((int)ScheduledTaskToPayloadFieldIndex.fldReportGroupMemberShowMode); }
            set { _data.SetInt32((int)ScheduledTaskToPayloadFieldIndex.fldReportGroupMemberShowMode, value); }
        }

        public Boolean CurrentGroupMembersOnly
        {
            get { return _data.GetBoolean((int)ScheduledTaskToPayloadFieldIndex.fldCurrentGroupMembersOnly); }
            set { _data.SetBoolean((int)ScheduledTaskToPayloadFieldIndex.fldCurrentGroupMembersOnly, value); }
        }

        public Boolean IncludeReportInEmailBody
        {
            get { return _data.GetBoolean((int)ScheduledTaskToPayloadFieldIndex.fldIncludeReportInEmailBody); }
            set { _data.SetBoolean((int)ScheduledTaskToPayloadFieldIndex.fldIncludeReportInEmailBody, value); }
        }

        public Int32 SortOrder
        {
            get { return _data.GetInt32((int)ScheduledTaskToPayloadFieldIndex.fldSortOrder); }
            set { _data.SetInt32((int)ScheduledTaskToPayloadFieldIndex.fldSortOrder, value); }
        }

        public Boolean IncludeSubGroups
        {
            get { return _data.GetBoolean((int)ScheduledTaskToPayloadFieldIndex.fldIncludeSubGroups); }
            set { _data.SetBoolean((int)ScheduledTaskToPayloadFieldIndex.fldIncludeSubGroups, value); }
        }

        public Boolean IncludeSubGroupMembers
        {
            get { return _data.GetBoolean((int)ScheduledTaskToPayloadFieldIndex.fldIncludeSubGroupMembers); }
            set { _data.SetBoolean((int)ScheduledTaskToPayloadFieldIndex.fldIncludeSubGroupMembers, value); }
        }

        /// <summary>
        /// Free-form string stored exactly as given, with no '~' handling.
        /// </summary>
        public String BreakdownParameters
        {
            get { return _data.GetString((int)ScheduledTaskToPayloadFieldIndex.fldBreakdownParameters); }
            set { _data.SetString((int)ScheduledTaskToPayloadFieldIndex.fldBreakdownParameters, value); }
        }

        /// <summary>
        /// The list setters and getters all route through the shared static codec below, so every
        /// list field uses one format.
        /// </summary>
        private void SetInt32ArrayAsString(ScheduledTaskToPayloadFieldIndex fieldIndex, Int32[] values)
        {
            _data.SetString((int)fieldIndex, Int32ArrayToString(values));
        }

        private Int32[] GetInt32ArrayFromString(ScheduledTaskToPayloadFieldIndex fieldIndex)
        {
            return StringToInt32Array(_data.GetString((int)fieldIndex));
        }

        private void SetStringArrayAsString(ScheduledTaskToPayloadFieldIndex fieldIndex, string[] values)
        {
            _data.SetString((int)fieldIndex, StringArrayToString(values));
        }

        private String[] GetStringArrayFromString(ScheduledTaskToPayloadFieldIndex fieldIndex)
        {
            return ParseStringArray(_data.GetString((int)fieldIndex));
        }

        /// <summary>
        /// Parses each '~' token with int.Parse in the invariant culture. Null or empty text gives
        /// an empty array. An empty token, such as the middle one in "3~~5", makes int.Parse throw
        /// FormatException.
        /// </summary>
        private static int[] StringToInt32Array(string value)
        {
            return Array.ConvertAll(ParseStringArray(value), token => int.Parse(token, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Null and empty both map to a zero-length array. Otherwise String.Split keeps empty
        /// tokens, so "a~~b" yields three elements.
        /// </summary>
        private static string[] ParseStringArray(string value)
        {
            return string.IsNullOrEmpty(value) ? new string[] { } : value.Split(_arrayDelimiterChar);
        }

        /// <summary>
        /// Returns empty text for null or zero-length input. Otherwise the delimiter starts empty
        /// and becomes '~' after the first element, so it only ever sits between elements: {1, -2,
        /// 30} gives "1~-2~30".
        /// </summary>
        private static string Int32ArrayToString(Int32[] values)
        {
            if (values == null) return string.Empty;
            if (values.Length == 0) return string.Empty;
            StringBuilder str = new StringBuilder();
            string elementDelimiter = string.Empty;
            // Holds the delimiter char as a string so it can be assigned to elementDelimiter after
            // the first element.
            string _spaceReplacer = _arrayDelimiterChar.ToString();
            foreach (int value in values)
            {
                str.Append(elementDelimiter).Append(value.ToString(CultureInfo.InvariantCulture));
                elementDelimiter = _spaceReplacer;
            }

            return str.ToString();
        }

        /// <summary>
        /// Same join as Int32ArrayToString, but each element is appended as is. A null element
        /// appends nothing, so {"a", null} gives "a~", which reads back as {"a", ""}.
        /// </summary>
        private static string StringArrayToString(string[] values)
        {
            if (values == null) return string.Empty;
            if (values.Length == 0) return string.Empty;
            StringBuilder str = new StringBuilder();
            string elementDelimiter = string.Empty;
            string _spaceReplacer = _arrayDelimiterChar.ToString();
            foreach (string value in values)
            {
                str.Append(elementDelimiter).Append(value);
                elementDelimiter = _spaceReplacer;
            }

            return str.ToString();
        }
    }
}
