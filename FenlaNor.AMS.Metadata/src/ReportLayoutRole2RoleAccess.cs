using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
	///<summary>This class is used to access tblReportLayoutRole2RoleAccess table.</summary>
	public sealed class ReportLayoutRole2RoleAccess
	{
		///<summary>Initialize a new instance of item with default data.</summary>
		public ReportLayoutRole2RoleAccess()
		{
			// A new item gets a record laid out by the table's invariant metadata, with default
			// values.
			_data = new RecordData(ReportLayoutRole2RoleAccessMetadata.Invariant);
		}

		///<summary>Wrap an existing RecordData instance into a new item.</summary>
		public ReportLayoutRole2RoleAccess(RecordData data)
		{
			// Foreign RecordData is checked against this table's metadata before wrapping, so the
			// typed accessors below can use fixed indexes.
			Utilities.ValidateRecordData(data, ReportLayoutRole2RoleAccessMetadata.Invariant);
			_data = data;
		}

		///<summary>Wrap an existing RecordData instance into a new item.</summary>
		public static ReportLayoutRole2RoleAccess Create(RecordData data)
		{
			return new ReportLayoutRole2RoleAccess(data);
		}

		///<summary>Provides access to internally contained generic RecordData instance.</summary>
		public RecordData RecordData { get { return _data; } }

		///<summary>Creates a copy of this item.</summary>
		public ReportLayoutRole2RoleAccess Clone()
		{
			// The underlying RecordData is cloned too, so changes to the copy do not reach this
			// item.
			return Create(_data.Clone());
		}

		#region Fields

		///<summary>Strongly typed access property to field of name fldReportLayout.
		///</summary>
		public int ReportLayoutId
		{
			// Index 0 must stay in step with the field order in
			// ReportLayoutRole2RoleAccessMetadata.GetFields.
			get { return _data.GetInt32(0); }
			set { _data.SetInt32(0, value); }
		}

		///<summary>Strongly typed access property to field of name fldRoleFrom.
		///</summary>
		public int RoleFromId
		{
			get { return _data.GetInt32(1); }
			set { _data.SetInt32(1, value); }
		}

		///<summary>Strongly typed access property to field of name fldRoleTo.
		///</summary>
		public int RoleToId
		{
			get { return _data.GetInt32(2); }
			set { _data.SetInt32(2, value); }
		}
		#endregion
		private readonly RecordData _data;

	}

}
