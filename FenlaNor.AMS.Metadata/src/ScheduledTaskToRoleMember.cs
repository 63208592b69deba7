/*
 * Wraps a two-column record that links a scheduled task to a role membership and describes that
 * record's table. ScheduledTaskToRoleMember holds one RecordData, either built from
 * ScheduledTaskToRoleMemberMetadata.Invariant or checked against it, and exposes both columns as
 * Int32 properties addressed by ScheduledTaskToRoleMemberFieldIndex. The metadata class builds its
 * invariant once in static initializers, with both columns declared as foreign keys.
 */
using System;
using DalneTor.Core;
using DalneTor.Metadata;
using DalneTor.Utilities;

namespace FenlaNor.AMS.Metadata
{
	public sealed class ScheduledTaskToRoleMember
	{ 
		private readonly RecordData _data;

		public ScheduledTaskToRoleMember()
		{
			_data = new RecordData(ScheduledTaskToRoleMemberMetadata.Invariant);
		}

		public ScheduledTaskToRoleMember(RecordData data)
		{
			// Data passed in from outside goes through ValidateRecordData against this table's
			// invariant before it is stored.
			Utilities.ValidateRecordData(data, ScheduledTaskToRoleMemberMetadata.Invariant);
			_data = data;
		}

		public static ScheduledTaskToRoleMember Create(RecordData data)
		{
			return new ScheduledTaskToRoleMember(data);
		}
		
		public RecordData RecordData { get { return _data; } }

		/// <summary>
		/// The copy goes through Create, so the cloned RecordData is validated the same way as data
		/// passed to the constructor.
		/// </summary>
		public ScheduledTaskToRoleMember Clone()
		{
			return Create(_data.Clone());
		}

		// Field accessors

		public Int32 ScheduledTaskId
		{ 
			get { return _data.GetInt32((Int32)ScheduledTaskToRoleMemberFieldIndex.fldScheduledTask); }
			set { _data.SetInt32((Int32)ScheduledTaskToRoleMemberFieldIndex.fldScheduledTask, value); }
		}

		public Int32 RoleMembershipId
		{ 
			get { return _data.GetInt32((Int32)ScheduledTaskToRoleMemberFieldIndex.fldRoleMembership); }
			set { _data.SetInt32((Int32)ScheduledTaskToRoleMemberFieldIndex.fldRoleMembership, value); }
		}
	}
	
	public static class ScheduledTaskToRoleMemberMetadata
	{
		public const String TableName = "tblScheduledTaskToRoleMember";
		/// <summary>
		/// This field must stay above _instance, because static initializers run from top to
		/// bottom.
		/// </summary>
		private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
		private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);

		public static RecordInvariantMetadata Invariant { get { return _invariantInstance; } }
		public static RecordMetadata Instance { get { return _instance; } }

		private static RecordInvariantMetadata GetInvariantMetadata()
		{
			return new RecordInvariantMetadata(TableName, GetFields(), GetPrimaryKey(), GetForeignKeys(), GetIndexes());
		}

		private static FieldInvariantMetadata[] GetFields()
		{
			return new FieldInvariantMetadata[]
			{
				new FieldInvariantMetadata("fldScheduledTask", FP.UnknownId),
				new FieldInvariantMetadata("fldRoleMembership", FP.UnknownId),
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
			// fldScheduledTask points at fldId in tblScheduledTask and fldRoleMembership at fldId
			// in tblRoleMember, and neither entry carries an extra value array.
			return new RecordForeignKey[]
			{
				new RecordForeignKey(new RecordForeignKeyField((int)ScheduledTaskToRoleMemberFieldIndex.fldScheduledTask, "fldId"), "tblScheduledTask"),
				new RecordForeignKey(new RecordForeignKeyField((int)ScheduledTaskToRoleMemberFieldIndex.fldRoleMembership, "fldId"), "tblRoleMember"),
			};
		}
	}
}
