/*
 * Maps one row of tblAlertTemplateAutoAssignment, tying an alert template to a region and a role
 * plus created and updated audit fields, onto typed properties over a RecordData buffer.
 * AlertTemplateAutoAssignmentMetadata builds the table description once, during static
 * initialization, from the field list, primary key, foreign keys and indexes. The wrapper class
 * uses its Invariant both to create empty buffers and to validate supplied ones. The position of
 * each entry in GetFields is the slot index the properties use.
 */
namespace FenlaNor.AMS.Metadata {
	using System;
	using DalneTor.Core;
	using DalneTor.Metadata;
	
	public sealed class AlertTemplateAutoAssignment {
		private readonly RecordData _data;
		
		public AlertTemplateAutoAssignment() {
			_data = new RecordData(AlertTemplateAutoAssignmentMetadata.Invariant);
		} // AlertTemplateAutoAssignment
		
		public AlertTemplateAutoAssignment(RecordData data) {
			Utilities.ValidateRecordData(data, AlertTemplateAutoAssignmentMetadata.Invariant);
			_data = data;
		} // AlertTemplateAutoAssignment
		
		public static AlertTemplateAutoAssignment Create(RecordData data) {
			return new AlertTemplateAutoAssignment(data);
		} // Create
		
		public RecordData RecordData {
			get { return _data; }
		} // RecordData
		
		public AlertTemplateAutoAssignment Clone() {
			return AlertTemplateAutoAssignment.Create(_data.Clone());
		} // Clone
		
		/// <summary>
		/// Slot 0 matches the first GetFields entry, fldAlertTemplate; each property here follows
		/// the same position-for-position mapping, e.g. slot 4 is fldDateCreatedUtc.
		/// </summary>
		public System.Int32 AlertTemplateId {
			get { return _data.GetInt32(0); }
			set { _data.SetInt32(0, value); }
		} // AlertTemplateId
		
		public System.Int32 RegionId {
			get { return _data.GetInt32(1); }
			set { _data.SetInt32(1, value); }
		} // RegionId
		
		public System.Int32 RoleId {
			get { return _data.GetInt32(2); }
			set { _data.SetInt32(2, value); }
		} // RoleId
		
		public System.Int32 CreatedById {
			get { return _data.GetInt32(3); }
			set { _data.SetInt32(3, value); }
		} // CreatedById
		
		public System.DateTime DateCreatedUtc {
			get { return _data.GetDateTime(4); }
			set { _data.SetDateTime(4, value); }
		} // DateCreatedUtc
		
		public System.Int32 UpdatedById {
			get { return _data.GetInt32(5); }
			set { _data.SetInt32(5, value); }
		} // UpdatedById
		
		public System.DateTime DateUpdatedUtc {
			get { return _data.GetDateTime(6); }
			set { _data.SetDateTime(6, value); }
		} // DateUpdatedUtc
	} // AlertTemplateAutoAssignment
	
	public static class AlertTemplateAutoAssignmentMetadata {
		public const System.String TableName = "tblAlertTemplateAutoAssignment";
		
		private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
		
		public static RecordInvariantMetadata Invariant {
			get { return _invariantInstance; }
		} // Invariant
		
		private static RecordInvariantMetadata GetInvariantMetadata() {
			return new RecordInvariantMetadata(TableName, AlertTemplateAutoAssignmentMetadata.GetFields(), AlertTemplateAutoAssignmentMetadata.GetPrimaryKey(), AlertTemplateAutoAssignmentMetadata.GetForeignKeys(), AlertTemplateAutoAssignmentMetadata.GetIndexes());
		} // GetInvariantMetadata
		
		/// <summary>
		/// Must stay below _invariantInstance: static field initializers run in textual order, so
		/// placing this first would pass a null invariant to RecordMetadata.
		/// </summary>
		private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);
		
		public static RecordMetadata Instance {
			get { return _instance; }
		} // Instance
		
		private static FieldInvariantMetadata[] GetFields() {
			// Order matters: each entry's array position is the slot index used by the property
			// accessors above, so inserting or reordering entries shifts every later property.
			return new FieldInvariantMetadata[] {
				new FieldInvariantMetadata("fldAlertTemplate", FP.UnknownId),
				new FieldInvariantMetadata("fldRegion", FP.UnknownId),
				new FieldInvariantMetadata("fldRole", FP.UnknownId),
				new FieldInvariantMetadata("fldCreatedBy", FP.UnknownId),
				new FieldInvariantMetadata("fldDateCreatedUtc", FP.UnknownDate),
				new FieldInvariantMetadata("fldUpdatedBy", FP.UnknownId),
				new FieldInvariantMetadata("fldDateUpdatedUtc", FP.UnknownDate),
			};
		} // GetFields
		
		private static RecordPrimaryKey GetPrimaryKey() {
			return new RecordPrimaryKey(3);
		} // GetPrimaryKey
		
		private static RecordIndex[] GetIndexes() {
			return null;
		} // GetIndexes
		
		private static RecordForeignKey[] GetForeignKeys() {
			// Slots 3 and 5 are fldCreatedBy and fldUpdatedBy in GetFields, so both audit fields
			// point at tblPerson through its fldPerson column.
			return new RecordForeignKey[] {
				new RecordForeignKey(new RecordForeignKeyField(3, "fldPerson"), "tblPerson"),
				new RecordForeignKey(new RecordForeignKeyField(5, "fldPerson"), "tblPerson"),
			};
		} // GetForeignKeys
	} // AlertTemplateAutoAssignmentMetadata
} // FenlaNor.AMS.Metadata
