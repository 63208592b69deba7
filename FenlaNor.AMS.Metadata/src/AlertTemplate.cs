/*
 * Exposes one alert-template record as typed properties over a single RecordData buffer. Each
 * property reads or writes a fixed slot index in that buffer, so the class keeps no separate copy
 * of the values. An instance starts either empty, shaped by AlertTemplateMetadata.Invariant, or
 * around existing data that is first passed to Utilities.ValidateRecordData. The RecordData
 * property returns that same buffer, which is what ORM calls such as those in AlertOrm receive, so
 * property changes made before such a call are the ones it sees.
 */
namespace FenlaNor.AMS.Metadata {
	using System;
	using DalneTor.Metadata;
	
	public sealed class AlertTemplate {
		/// <summary>
		/// Assigned only in a constructor; every property getter and setter indexes into it.
		/// </summary>
		private readonly RecordData _data;
		
		public AlertTemplate() {
			// The new buffer is shaped by AlertTemplateMetadata.Invariant, so the slot indexes
			// below line up with that metadata's field list.
			_data = new RecordData(AlertTemplateMetadata.Invariant);
		} // AlertTemplate
		
		public AlertTemplate(RecordData data) {
			// Passed to Utilities.ValidateRecordData with the template metadata before it is
			// stored, then used as-is as the backing buffer.
			Utilities.ValidateRecordData(data, AlertTemplateMetadata.Invariant);
			_data = data;
		} // AlertTemplate
		
		/// <summary>
		/// Usable as a method group for turning rows into objects, the way AlertOrm passes
		/// Alert.Create to Utilities.ConvertAll.
		/// </summary>
		public static AlertTemplate Create(RecordData data) {
			return new AlertTemplate(data);
		} // Create
		
		public RecordData RecordData {
			get { return _data; }
		} // RecordData
		
		/// <summary>
		/// The new instance wraps whatever _data.Clone() returns rather than this instance's _data,
		/// and going through Create puts that result through the same validation as supplied data.
		/// </summary>
		public AlertTemplate Clone() {
			return AlertTemplate.Create(_data.Clone());
		} // Clone
		
		public System.Int32 AlertTemplateId {
			get { return _data.GetInt32(0); }
			set { _data.SetInt32(0, value); }
		} // AlertTemplateId
		
		public System.String Description {
			get { return _data.GetString(1); }
			set { _data.SetString(1, value); }
		} // Description
		
		public System.Boolean UseEmail1 {
			get { return _data.GetBoolean(2); }
			set { _data.SetBoolean(2, value); }
		} // UseEmail1
		
		public System.Boolean UseEmail2 {
			get { return _data.GetBoolean(3); }
			set { _data.SetBoolean(3, value); }
		} // UseEmail2
		
		/// <summary>
		/// Declared after UseEmail2 but stored in slot 25; the slot number, not the declaration
		/// order here, decides which field is read.
		/// </summary>
		public System.Boolean UsePushNotifications {
			get { return _data.GetBoolean(25); }
			set { _data.SetBoolean(25, value); }
		} // UsePushNotifications
		
		public System.Int32 LayoutId {
			get { return _data.GetInt32(4); }
			set { _data.SetInt32(4, value); }
		} // LayoutId
		
		public System.String EncodedExpression {
			get { return _data.GetString(5); }
			set { _data.SetString(5, value); }
		} // EncodedExpression
		
		public System.String ExpressionFieldList {
			get { return _data.GetString(6); }
			set { _data.SetString(6, value); }
		} // ExpressionFieldList
		
		public System.String FieldWatchList {
			get { return _data.GetString(7); }
			set { _data.SetString(7, value); }
		} // FieldWatchList
		
		public System.String GroupShortList {
			get { return _data.GetString(8); }
			set { _data.SetString(8, value); }
		} // GroupShortList
		
		public System.Boolean SendOnAdd {
			get { return _data.GetBoolean(9); }
			set { _data.SetBoolean(9, value); }
		} // SendOnAdd
		
		public System.Boolean SendOnUpdate {
			get { return _data.GetBoolean(10); }
			set { _data.SetBoolean(10, value); }
		} // SendOnUpdate
		
		public System.Int32 ReportLayoutId {
			get { return _data.GetInt32(11); }
			set { _data.SetInt32(11, value); }
		} // ReportLayoutId
		
		public System.Int32 CreatedById {
			get { return _data.GetInt32(12); }
			set { _data.SetInt32(12, value); }
		} // CreatedById
		
		public System.DateTime DateCreatedUtc {
			get { return _data.GetDateTime(13); }
			set { _data.SetDateTime(13, value); }
		} // DateCreatedUtc
		
		public System.Int32 UpdatedById {
			get { return _data.GetInt32(14); }
			set { _data.SetInt32(14, value); }
		} // UpdatedById
		
		public System.DateTime DateUpdatedUtc {
			get { return _data.GetDateTime(15); }
			set { _data.SetDateTime(15, value); }
		} // DateUpdatedUtc
		
		public System.Boolean MeOnly {
			get { return _data.GetBoolean(16); }
			set { _data.SetBoolean(16, value); }
		} // MeOnly
		
		public System.Boolean Enabled {
			get { return _data.GetBoolean(17); }
			set { _data.SetBoolean(17, value); }
		} // Enabled
		
		public System.Boolean IncludeReportInEmailBody {
			get { return _data.GetBoolean(18); }
			set { _data.SetBoolean(18, value); }
		} // IncludeReportInEmailBody
		
		public System.Boolean IncludeReportAsAttachment {
			get { return _data.GetBoolean(19); }
			set { _data.SetBoolean(19, value); }
		} // IncludeReportAsAttachment
		
		public System.Boolean IncludeOtherData {
			get { return _data.GetBoolean(20); }
			set { _data.SetBoolean(20, value); }
		} // IncludeOtherData
		
		public System.String ReportGroupIds {
			get { return _data.GetString(21); }
			set { _data.SetString(21, value); }
		} // ReportGroupIds
		
		public System.Boolean IncludeOtherRows {
			get { return _data.GetBoolean(22); }
			set { _data.SetBoolean(22, value); }
		} // IncludeOtherRows
		
		public System.Boolean SendOnlyIfReportHasResults {
			get { return _data.GetBoolean(23); }
			set { _data.SetBoolean(23, value); }
		} // SendOnlyIfReportHasResults
		
		public System.String Subject {
			get { return _data.GetString(24); }
			set { _data.SetString(24, value); }
		} // Subject
		
		/// <summary>
		/// Slot 26 is the highest index used in this class; the slots run 0 to 26, with 25 and 26
		/// declared out of order.
		/// </summary>
		public System.String PushNotificationBody {
			get { return _data.GetString(26); }
			set { _data.SetString(26, value); }
		} // PushNotificationBody
	} // AlertTemplate
} // FenlaNor.AMS.Metadata
