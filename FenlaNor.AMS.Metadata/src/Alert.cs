/*
 * Wraps one Alert record as typed properties over a positional RecordData, built against
 * AlertMetadata.Invariant. Each property reads or writes the column at the position its field has
 * in AlertMetadata's field list. So a property's index and that list's order must change together.
 * Clone wraps the RecordData.Clone result through the validating factory.
 */
using System;
using DalneTor;
using DalneTor.Core;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
	public sealed class Alert
	{
		/// <summary>
		/// Holds every column value. The RecordData property hands out this same reference, so
		/// writes made through it show up in the typed properties.
		/// </summary>
		private readonly RecordData _data;
		#region Constructors

		public Alert()
		{
			// Built from the shared invariant metadata, so the positional indexes used below line
			// up with the field order in AlertMetadata.
			_data = new RecordData(AlertMetadata.Invariant);
		}

		public Alert(RecordData data)
		{
			// Validation runs before the field is set, so a failing check leaves no Alert behind.
			// The instance keeps the caller's object as it is, not a copy.
			Utilities.ValidateRecordData(data, AlertMetadata.Invariant);
			_data = data;
		}

		/// <summary>
		/// Has the same effect as the validating constructor, in a form that can be passed as a
		/// method group to converters.
		/// </summary>
		public static Alert Create(RecordData data)
		{
			return new Alert(data);
		}

		#endregion Constructors

		public RecordData RecordData
		{
			get
			{
				return _data;
			}
		}

		public Alert Clone()
		{
			// The copy goes back through Create, so it is validated against the Alert metadata
			// like any supplied record.
			return Alert.Create(_data.Clone());
		}

		#region Properties

		public Int32 AlertId
		{
			// Index 0 is fldAlert, the first entry in AlertMetadata's field list. Every index
			// below is that field's position in the list.
			get { return _data.GetInt32(0); }
			set { _data.SetInt32(0, value); }
		}

		public String Description
		{
			get { return _data.GetString(1); }
			set { _data.SetString(1, value); }
		}

		public Int32 PersonId
		{
			get { return _data.GetInt32(2); }
			set { _data.SetInt32(2, value); }
		}

		public Boolean UseEmail1
		{
			get { return _data.GetBoolean(3); }
			set { _data.SetBoolean(3, value); }
		}

		public Boolean UseEmail2
		{
			get { return _data.GetBoolean(4); }
			set { _data.SetBoolean(4, value); }
		}

		public Boolean UsePushNotifications
		{
			// Index 29 is fldUsePushNotifications, which is near the end of the metadata list. It
			// is not 5, even though the property sits beside the email flags here.
			get { return _data.GetBoolean(29); }
			set { _data.SetBoolean(29, value); }
		}

		public Int32 LayoutId
		{
			get { return _data.GetInt32(5); }
			set { _data.SetInt32(5, value); }
		}

		public String EncodedExpression
		{
			get { return _data.GetString(6); }
			set { _data.SetString(6, value); }
		}

		public String ExpressionFieldList
		{
			get { return _data.GetString(7); }
			set { _data.SetString(7, value); }
		}

		public String FieldWatchList
		{
			get { return _data.GetString(8); }
			set { _data.SetString(8, value); }
		}

		public String GroupShortList
		{
			get { return _data.GetString(9); }
			set { _data.SetString(9, value); }
		}

		public Boolean SendOnAdd
		{
			get { return _data.GetBoolean(10); }
			set { _data.SetBoolean(10, value); }
		}

		public Boolean SendOnUpdate
		{
			get { return _data.GetBoolean(11); }
			set { _data.SetBoolean(11, value); }
		}

		public Int32 ReportLayoutId
		{
			get { return _data.GetInt32(12); }
			set { _data.SetInt32(12, value); }
		}

		public Int32 CreatedById
		{
			get { return _data.GetInt32(13); }
			set { _data.SetInt32(13, value); }
		}

		public DateTime DateCreatedUtc
		{
			// Index 14 is fldDateCreatedUtc, whose declared default in the metadata is
			// FP.UnknownDate.
			get { return _data.GetDateTime(14); }
			set { _data.SetDateTime(14, value); }
		}

		public Int32 UpdatedById
		{
			get { return _data.GetInt32(15); }
			set { _data.SetInt32(15, value); }
		}

		public DateTime DateUpdatedUtc
		{
			get { return _data.GetDateTime(16); }
			set { _data.SetDateTime(16, value); }
		}

		public Int32 RoleMembershipId
		{
			get { return _data.GetInt32(17); }
			set { _data.SetInt32(17, value); }
		}

		public Boolean MeOnly
		{
			get { return _data.GetBoolean(18); }
			set { _data.SetBoolean(18, value); }
		}

		public Boolean Enabled
		{
			get { return _data.GetBoolean(19); }
			set { _data.SetBoolean(19, value); }
		}

		public Boolean IncludeReportInEmailBody
		{
			get { return _data.GetBoolean(20); }
			set { _data.SetBoolean(20, value); }
		}

		public Boolean IncludeReportAsAttachment
		{
			get { return _data.GetBoolean(21); }
			set { _data.SetBoolean(21, value); }
		}

		public Boolean IncludeOtherData
		{
			get { return _data.GetBoolean(22); }
			set { _data.SetBoolean(22, value); }
		}

		public Int32 AlertTemplateId
		{
			get { return _data.GetInt32(23); }
			set { _data.SetInt32(23, value); }
		}

		public String ReportGroupIds
		{
			get { return _data.GetString(24); }
			set { _data.SetString(24, value); }
		}

		public Boolean IncludeOtherRows
		{
			get { return _data.GetBoolean(25); }
			set { _data.SetBoolean(25, value); }
		}

		public Boolean HighImportance
		{
			get { return _data.GetBoolean(26); }
			set { _data.SetBoolean(26, value); }
		}

		public Boolean SendOnlyIfReportHasResults
		{
			get { return _data.GetBoolean(27); }
			set { _data.SetBoolean(27, value); }
		}

		public String Subject
		{
			get { return _data.GetString(28); }
			set { _data.SetString(28, value); }
		}

		public String PushNotificationBody
		{
			// Index 30 is fldPushNotificationBody, right after the push flag at 29.
			get { return _data.GetString(30); }
			set { _data.SetString(30, value); }
		}

		public Boolean IsAutoAssigned
		{
			// Index 31 is the last field in the metadata list. A new column must be appended after
			// it to keep the existing indexes valid.
			get { return _data.GetBoolean(31); }
			set { _data.SetBoolean(31, value); }
		}

		#endregion Properties
	}
}
