/*
 * Typed wrapper over a RecordData row of tblSCPersonProgram, plus the static metadata that
 * describes that table. SCPersonProgramMetadata builds one shared RecordInvariantMetadata listing
 * fifteen fields, a primary key, seven foreign keys and no indexes. Each SCPersonProgram either
 * creates fresh data from that metadata or validates supplied data against it. Every property
 * reads or writes by position in the RecordData, so property positions must match the order in
 * GetFields.
 */
using System;
using DalneTor.Core;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata {
	public sealed class SCPersonProgram {
		/// <summary>
		/// Set only in the constructors, and all property access and Clone work on it.
		/// </summary>
		private readonly RecordData _data;
		public SCPersonProgram() {
			_data = new RecordData(SCPersonProgramMetadata.Invariant);
		}
		/// <summary>
		/// Rejects data built for other metadata before wrapping it, then stores the RecordData as
		/// given.
		/// </summary>
		public SCPersonProgram(RecordData data) {
			Utilities.ValidateRecordData(data, SCPersonProgramMetadata.Invariant);
			_data = data;
		}
		public static SCPersonProgram Create(RecordData data) {
			return new SCPersonProgram(data);
		}
		public RecordData RecordData {
			get { return _data; }
		}
		/// <summary>
		/// Clones the underlying data and wraps the copy through Create, so the copy passes the
		/// same validation.
		/// </summary>
		public SCPersonProgram Clone() {
			return Create(_data.Clone());
		}
		#region SCPersonProgram - Persistent Fields
		/// <summary>
		/// Position 0 matches fldPersonProgramId in GetFields, and each property below uses the
		/// position of its field in that same order.
		/// </summary>
		public int PersonProgramId {
			get { return _data.GetInt32(0); }
			set { _data.SetInt32(0, value); }
		}
		public int PersonId {
			get { return _data.GetInt32(1); }
			set { _data.SetInt32(1, value); }
		}
		public DateTime DateStart {
			get { return _data.GetDateTime(2); }
			set { _data.SetDateTime(2, value); }
		}
		public DateTime DateEnd {
			get { return _data.GetDateTime(3); }
			set { _data.SetDateTime(3, value); }
		}
		public int ProgramId {
			get { return _data.GetInt32(4); }
			set { _data.SetInt32(4, value); }
		}
		public string Name {
			get { return _data.GetString(5); }
			set { _data.SetString(5, value); }
		}
		public int RegionId {
			get { return _data.GetInt32(6); }
			set { _data.SetInt32(6, value); }
		}
		public int CreatedById {
			get { return _data.GetInt32(7); }
			set { _data.SetInt32(7, value); }
		}
		public int UpdatedById {
			get { return _data.GetInt32(8); }
			set { _data.SetInt32(8, value); }
		}
		public DateTime DateCreated {
			get { return _data.GetDateTime(9); }
			set { _data.SetDateTime(9, value); }
		}
		public DateTime DateUpdated {
			get { return _data.GetDateTime(10); }
			set { _data.SetDateTime(10, value); }
		}
		public string Description {
			get { return _data.GetString(11); }
			set { _data.SetString(11, value); }
		}
		public int ProgramType {
			get { return _data.GetInt32(12); }
			set { _data.SetInt32(12, value); }
		}
		public int LevelId {
			get { return _data.GetInt32(13); }
			set { _data.SetInt32(13, value); }
		}
		public int BatchId {
			get { return _data.GetInt32(14); }
			set { _data.SetInt32(14, value); }
		}
		#endregion
	}

	public static class SCPersonProgramMetadata {
		public const string TableName = "tblSCPersonProgram";
		public static RecordInvariantMetadata Invariant {
			get { return _invariantInstance; }
		}
		public static RecordMetadata Instance {
			get { return _instance; }
		}
		private static RecordInvariantMetadata GetInvariantMetadata() {
			return new RecordInvariantMetadata(TableName, GetFields(), GetPrimaryKey(), GetForeignKeys(), GetIndexes());
		}
		/// <summary>
		/// This order defines the positions used by the SCPersonProgram properties and by the
		/// foreign-key field numbers, so inserting or reordering entries shifts them all.
		/// </summary>
		private static FieldInvariantMetadata[] GetFields() {
			return new[] {
				new FieldInvariantMetadata("fldPersonProgramId", FP.UnknownId),
				new FieldInvariantMetadata("fldPersonId", FP.UnknownId),
				new FieldInvariantMetadata("fldDateStart", FP.UnknownDate),
				new FieldInvariantMetadata("fldDateEnd", FP.UnknownDate),
				new FieldInvariantMetadata("fldProgramId", FP.UnknownId),
				new FieldInvariantMetadata("fldName", "", 100),
				new FieldInvariantMetadata("fldRegionId", FP.UnknownId),
				new FieldInvariantMetadata("fldCreatedById", FP.UnknownId),
				new FieldInvariantMetadata("fldUpdatedById", FP.UnknownId),
				new FieldInvariantMetadata("fldDateCreated", FP.UnknownDate),
				new FieldInvariantMetadata("fldDateUpdated", FP.UnknownDate),
				new FieldInvariantMetadata("fldDescription", "", 0),
				new FieldInvariantMetadata("fldProgramType", FP.UnknownId),
				new FieldInvariantMetadata("fldLevelId", FP.UnknownId),
				new FieldInvariantMetadata("fldBatchId", FP.UnknownId)
			};
		}
		private static RecordPrimaryKey GetPrimaryKey() {
			return new RecordPrimaryKey(1);
		}
		/// <summary>
		/// No indexes are declared, so null goes to the RecordInvariantMetadata constructor.
		/// </summary>
		private static RecordIndex[] GetIndexes() {
			return null;
		}
		/// <summary>
		/// Each foreign key gives a field position from GetFields, a column name and a referenced
		/// table, for example 6 is fldRegionId pointing at tblRegion, and four of the entries also
		/// carry the values array.
		/// </summary>
		private static RecordForeignKey[] GetForeignKeys() {
			int[] values = new[] { FP.UnknownId };
			return new[] {
				new RecordForeignKey(new RecordForeignKeyField(1, "fldPerson"), "tblPerson"),
				new RecordForeignKey(new RecordForeignKeyField(6, "fldRegion"), "tblRegion"),
				new RecordForeignKey(new RecordForeignKeyField(4, "fldProgramId", values), "tblSCProgram"),
				new RecordForeignKey(new RecordForeignKeyField(12, "fldTypeId", values), "tblSCType"),
				new RecordForeignKey(new RecordForeignKeyField(13, "fldLevelId", values), "tblSCLevel"),
				new RecordForeignKey(new RecordForeignKeyField(7, "fldPerson"), "tblPerson"),
				new RecordForeignKey(new RecordForeignKeyField(8, "fldPerson", values), "tblPerson")
			};
		}
		/// <summary>
		/// Static initializers run in text order, so _invariantInstance is built before _instance
		/// uses it, and swapping these two lines would hand RecordMetadata a null.
		/// </summary>
		private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
		private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);
	}
}
