/*
 * Wraps a RecordData for tblSCGroupCalendar2RoleMember rows. It exposes the group calendar id, the
 * role membership id and three permission flags as typed properties, which read and write fields
 * by their field-index enum. The metadata class describes the table with five fields and their
 * defaults, a primary key, one foreign key to tblSCGroupCalendar and no indexes. These are built
 * into a static invariant description and a RecordMetadata created from it.
 */
using System;

using DalneTor.Metadata;
using DalneTor.Core;

namespace FenlaNor.AMS.Metadata
{
	public sealed class SCGroupCalendar2RoleMember
	{
		private readonly RecordData _data;

		public SCGroupCalendar2RoleMember()
		{
			_data = new RecordData(SCGroupCalendar2RoleMemberMetadata.Invariant);
		}

		/// <summary>
		/// Checks the supplied data against the invariant metadata before storing it; Create and
		/// Clone both go through this constructor.
		/// </summary>
		public SCGroupCalendar2RoleMember(RecordData data)
		{
			Utilities.ValidateRecordData(data, SCGroupCalendar2RoleMemberMetadata.Invariant);
			_data = data;
		}

		public static SCGroupCalendar2RoleMember Create(RecordData data)
		{
			return new SCGroupCalendar2RoleMember(data);
		}

		public RecordData RecordData => _data;

		/// <summary>
		/// Wraps the result of _data.Clone() through Create, so the clone passes the same metadata
		/// check as data handed in from outside.
		/// </summary>
		public SCGroupCalendar2RoleMember Clone()
		{
			return Create(_data.Clone());
		}

		public int SCGroupCalendarId
		{
			get => _data.GetInt32((int)SCGroupCalendar2RoleMemberFieldIndex.fldGroupCalendar);
			set => _data.SetInt32((int)SCGroupCalendar2RoleMemberFieldIndex.fldGroupCalendar, value);
		}

		public int RoleMembershipId
		{
			get => _data.GetInt32((int)SCGroupCalendar2RoleMemberFieldIndex.fldRoleMembership);
			set => _data.SetInt32((int)SCGroupCalendar2RoleMemberFieldIndex.fldRoleMembership, value);
		}

		public bool CanViewAll
		{
			get => _data.GetBoolean((int)SCGroupCalendar2RoleMemberFieldIndex.fldCanViewAll);
			set => _data.SetBoolean((int)SCGroupCalendar2RoleMemberFieldIndex.fldCanViewAll, value);
		}

		public bool CanEditOwn
		{
			get => _data.GetBoolean((int)SCGroupCalendar2RoleMemberFieldIndex.fldCanEditOwn);
			set => _data.SetBoolean((int)SCGroupCalendar2RoleMemberFieldIndex.fldCanEditOwn, value);
		}

		public bool CanEditAll
		{
			get => _data.GetBoolean((int)SCGroupCalendar2RoleMemberFieldIndex.fldCanEditAll);
			set => _data.SetBoolean((int)SCGroupCalendar2RoleMemberFieldIndex.fldCanEditAll, value);
		}
	}

	public static class SCGroupCalendar2RoleMemberMetadata
	{
		public const string TableName = @"tblSCGroupCalendar2RoleMember";

		/// <summary>
		/// Must stay above _instance, because static initializers run in textual order and
		/// _instance is built from this value.
		/// </summary>
		private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
		private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);

		public static RecordInvariantMetadata Invariant => _invariantInstance;
		public static RecordMetadata Instance => _instance;

		private static RecordInvariantMetadata GetInvariantMetadata()
		{
			return new RecordInvariantMetadata(TableName,
				GetFields(),
				GetPrimaryKey(),
				GetForeignKeys(),
				GetIndexes());
		}

		private static FieldInvariantMetadata[] GetFields()
		{
			// The id fields default to FP.UnknownId and the three permission flags default to
			// false until they are set.
			return new FieldInvariantMetadata[]
			{
				new FieldInvariantMetadata("fldGroupCalendar", FP.UnknownId),
				new FieldInvariantMetadata("fldRoleMembership", FP.UnknownId),
				new FieldInvariantMetadata("fldCanViewAll", false),
				new FieldInvariantMetadata("fldCanEditOwn", false),
				new FieldInvariantMetadata("fldCanEditAll", false),
			};
		}

		private static RecordPrimaryKey GetPrimaryKey()
		{
			return new RecordPrimaryKey(2);
		}

		private static RecordIndex[] GetIndexes()
		{
			return null;
		}

		private static RecordForeignKey[] GetForeignKeys()
		{
			// Only fldGroupCalendar is linked to another table; fldRoleMembership has no foreign
			// key declared here.
			return new RecordForeignKey[]
			{
				new RecordForeignKey(new RecordForeignKeyField((int)SCGroupCalendar2RoleMemberFieldIndex.fldGroupCalendar, @"fldGroupCalendar"),
					@"tblSCGroupCalendar"),
			};
		}
	}
}
