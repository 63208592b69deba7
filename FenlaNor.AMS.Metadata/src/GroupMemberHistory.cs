namespace FenlaNor.AMS.Metadata
{
	using System;

	using DalneTor.Core;
	using DalneTor.Metadata;

	/// <summary>
	/// Represents information about a record in the tblGroupMemberHistory table.
	/// </summary>
	/// <remarks>This class allows to wrap information about a
	/// specific record in the database table.</remarks>
	public sealed class GroupMemberHistory
	{
		#region Constructors

		/// <summary>
		/// Initializes an empty instance of <see cref="GroupMemberHistory"/> class.
		/// </summary>
		/// <remarks>The new instance is an empty instance, i.e. one in which
		/// all fields are set to their default value.</remarks>
		public GroupMemberHistory()
		{
			// An empty record is built from the history table's invariant metadata, so each field
			// starts at the default declared in GetFields.
			_data = new RecordData(GroupMemberHistoryMetadata.Invariant);
		}

		/// <summary>
		/// Initializes an instance of <see cref="GroupMemberHistory"/>
		/// class with the provided record data.
		/// </summary>
		/// <param name="data">An instance of <see cref="RecordData"/>
		/// class that wraps data of a specific record.</param>
		/// <exception cref="ArgumentException">Metadata matching <see cref="GroupMemberHistory"/> is missing in the record data
		/// specified by the <paramref name="data"/> argument.</exception>
		public GroupMemberHistory(RecordData data)
		{
			// The data is checked against the history metadata before it is kept, so a plain
			// tblGroupMember record passed here is rejected.
			Utilities.ValidateRecordData(data, GroupMemberHistoryMetadata.Invariant);
			_data = data;
		}

		/// <summary>
		/// Creates an instance of <see cref="GroupMemberHistory"/>
		/// class with the provided data.
		/// </summary>
		/// <param name="data">An instance of <see cref="RecordData"/>
		/// class that wraps data of a specific record.</param>
		/// <returns>A new instance of <see cref="GroupMemberHistory"/> class.</returns>
		/// <exception cref="ArgumentException">Metadata matching <see cref="GroupMemberHistory"/> is missing in the record data
		/// specified by the <paramref name="data"/> argument.</exception>
		public static GroupMemberHistory Create(RecordData data)
		{
			// This factory has the same validation and exceptions as the constructor.
			return new GroupMemberHistory(data);
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets the record underlying data.
		/// </summary>
		public RecordData RecordData
		{
			// This returns the wrapped record itself, not a copy.
			get { return _data; }
		}

		/// <summary>
		/// Creates a copy of the current object.
		/// </summary>
		/// <returns>A new instance of <see cref="GroupMemberHistory"/> that is a copy
		/// of the current instance.</returns>
		public GroupMemberHistory Clone()
		{
			// The result wraps _data.Clone() and passes again through the same validation in the
			// constructor.
			return GroupMemberHistory.Create(_data.Clone());
		}

		#endregion

		#region tblGroupMemberHistory Fields

		/// <summary>
		/// pkGroupMemberHistoryId = ordinal position 0 in tblGroupMemberHistory
		/// </summary>
		public Int32 GroupMemberHistoryId
		{
			// In this table every ordinal after 0 is shifted by one compared with GroupMember,
			// because the membership id sits at 1. Do not copy ordinals between the two classes.
			get { return _data.GetInt32(0); }
			set { _data.SetInt32(0, value); }
		}

		/// <summary>
		/// fkGroupMember = ordinal position 1 in tblGroupMemberHistory
		/// </summary>
		public Int32 GroupMembershipId
		{
			// This ordinal is 1 here, while in GroupMember the same id is at ordinal 0.
			get { return _data.GetInt32(1); }
			set { _data.SetInt32(1, value); }
		}

		/// <summary>
		/// fkGroup = ordinal position 2 in tblGroupMemberHistory
		/// </summary>
		public Int32 GroupId
		{
			get { return _data.GetInt32(2); }
			set { _data.SetInt32(2, value); }
		}

		/// <summary>
		/// fkRoleMembership = ordinal position 3 in tblGroupMemberHistory
		/// </summary>
		public Int32 RoleMembershipId
		{
			get { return _data.GetInt32(3); }
			set { _data.SetInt32(3, value); }
		}

		/// <summary>
		/// fkMembershipStatus = ordinal position 6 in tblGroupMemberHistory
		/// </summary>
		public Int32 MembershipStatus
		{
			// Status and type come after the start and end dates (4 and 5), not in the order the
			// properties are declared.
			get { return _data.GetInt32(6); }
			set { _data.SetInt32(6, value); }
		}

		/// <summary>
		/// fkMembershipType = ordinal position 7 in tblGroupMemberHistory
		/// </summary>
		public Int32 MembershipType
		{
			get { return _data.GetInt32(7); }
			set { _data.SetInt32(7, value); }
		}

		/// <summary>
		/// dtmStart = ordinal position 4 in tblGroupMemberHistory
		/// </summary>
		public DateTime DateStartCentral
		{
			get { return _data.GetDateTime(4); }
			// Only the calendar day is kept, set to midnight. For example, 08:45 on a day becomes
			// 00:00:00 on that day, with DateTimeKind.Unspecified.
			set { _data.SetDateTime(4, new DateTime(value.Year, value.Month, value.Day, 0, 0, 0)); }
		}

		/// <summary>
		/// dtmEnd = ordinal position 5 in tblGroupMemberHistory
		/// </summary>
		public DateTime DateEndCentral
		{
			get { return _data.GetDateTime(5); }
			// The end date is stored as 23:59:59 of the given day, so a start-to-end range covers
			// both whole days.
			set { _data.SetDateTime(5, new DateTime(value.Year, value.Month, value.Day, 23, 59, 59)); }
		}

		/// <summary>
		/// dtmApplied = ordinal position 8 in tblGroupMemberHistory
		/// </summary>
		public DateTime DateApplied
		{
			get { return _data.GetDateTime(8); }
			// Like the other workflow dates, the value is moved to the last whole second of its
			// day.
			set { _data.SetDateTime(8, new DateTime(value.Year, value.Month, value.Day, 23, 59, 59)); }
		}

		/// <summary>
		/// dtmOffered = ordinal position 9 in tblGroupMemberHistory
		/// </summary>
		public DateTime DateOffered
		{
			get { return _data.GetDateTime(9); }
			set { _data.SetDateTime(9, new DateTime(value.Year, value.Month, value.Day, 23, 59, 59)); }
		}

		/// <summary>
		/// dtmRejected = ordinal position 10 in tblGroupMemberHistory
		/// </summary>
		public DateTime DateRejected
		{
			get { return _data.GetDateTime(10); }
			set { _data.SetDateTime(10, new DateTime(value.Year, value.Month, value.Day, 23, 59, 59)); }
		}

		/// <summary>
		/// dtmAccepted = ordinal position 11 in tblGroupMemberHistory
		/// </summary>
		public DateTime DateAccepted
		{
			get { return _data.GetDateTime(11); }
			set { _data.SetDateTime(11, new DateTime(value.Year, value.Month, value.Day, 23, 59, 59)); }
		}

		/// <summary>
		/// dtmDeclined = ordinal position 12 in tblGroupMemberHistory
		/// </summary>
		public DateTime DateDeclined
		{
			get { return _data.GetDateTime(12); }
			set { _data.SetDateTime(12, new DateTime(value.Year, value.Month, value.Day, 23, 59, 59)); }
		}

		/// <summary>
		/// txtNote = ordinal position 13 in tblGroupMemberHistory
		/// </summary>
		public String Note
		{
			get { return _data.GetString(13); }
			set { _data.SetString(13, value); }
		}

		/// <summary>
		/// fkCreator = ordinal position 14 in tblGroupMemberHistory
		/// </summary>
		public Int32 CreatorId
		{
			get { return _data.GetInt32(14); }
			set { _data.SetInt32(14, value); }
		}

		/// <summary>
		/// fkModifiedBy = ordinal position 15 in tblGroupMemberHistory
		/// </summary>
		public Int32 ModifiedById
		{
			get { return _data.GetInt32(15); }
			set { _data.SetInt32(15, value); }
		}

		/// <summary>
		/// dtmCreatedUTC = ordinal position 16 in tblGroupMemberHistory
		/// </summary>
		public DateTime DateCreatedUTC
		{
			get { return _data.GetDateTime(16); }
			// The UTC audit stamps, from here to ordinal 18, are stored exactly as given.
			set { _data.SetDateTime(16, value); }
		}

		/// <summary>
		/// dtmModifiedUTC = ordinal position 17 in tblGroupMemberHistory
		/// </summary>
		public DateTime DateModifiedUTC
		{
			get { return _data.GetDateTime(17); }
			set { _data.SetDateTime(17, value); }
		}

		/// <summary>
		/// dtmLastUpdatedUtc = ordinal position 18 in tblGroupMemberHistory
		/// </summary>
		public DateTime DateLastUpdatedUtc
		{
			// This field and the one at ordinal 19 exist only in the history table and have no
			// counterpart in GroupMember.
			get { return _data.GetDateTime(18); }
			set { _data.SetDateTime(18, value); }
		}

		/// <summary>
		/// fkLastUpdatedById = ordinal position 19 in tblGroupMemberHistory
		/// </summary>
		public Int32 LastUpdatedById
		{
			get { return _data.GetInt32(19); }
			set { _data.SetInt32(19, value); }
		}

		#endregion

		#region Fields

		/// <summary>
		/// The reference is fixed for the life of the instance.
		/// </summary>
		private readonly RecordData _data;

		#endregion
	}

	/// <summary>
	/// Provides metadata definitions for <see cref="GroupMemberHistory"/> record.
	/// </summary>
	/// <remarks>Wraps information about a specific database table in order to
	/// help create database queries and ensure referential integrity of business
	/// object data states in the application.
	/// </remarks>
	public static class GroupMemberHistoryMetadata
	{
		#region Constructors

		/// <summary>
		/// Gets the invariant metadata for the record.
		/// </summary>
		/// <value>The invariant metadata for the record.</value>
		public static RecordInvariantMetadata Invariant { get { return _invariantInstance; } }

		/// <summary>
		/// Gets the record metadata.
		/// </summary>
		/// <value>The record metadata.</value>
		public static RecordMetadata Instance { get { return _instance; } }

		#endregion

		#region Constants

		/// <summary>
		/// Describes the name of the table that is reflected by this class.
		/// </summary>
		/// <remarks>This is a constant value of "tblGroupMemberHistory".</remarks>
		public const String TableName = "tblGroupMemberHistory";

		#endregion

		#region Static methods

		/// <summary>
		/// Create an instance of <see cref="RecordInvariantMetadata"/> that is initialized with
		/// the descriptions of fields, keys, and indexes in the database table.
		/// </summary>
		/// <returns>An instance of <see cref="RecordInvariantMetadata"/> class.</returns>
		private static RecordInvariantMetadata GetInvariantMetadata()
		{
			// The helpers are called in argument order: fields, primary key, foreign keys,
			// indexes. Each is called once, when the static field that holds the result is first
			// initialized.
			return new RecordInvariantMetadata(
				TableName
				, GetFields()
				, GetPrimaryKey()
				, GetForeignKeys()
				, GetIndexes()
				);
		}

		/// <summary>
		/// Creates an array of <see cref="FieldInvariantMetadata"/> that describes table fields.
		/// </summary>
		/// <returns>An array of <see cref="FieldInvariantMetadata"/> that describes table fields.</returns>
		private static FieldInvariantMetadata[] GetFields()
		{
			// An entry's position in this array is the ordinal the properties use. For example,
			// the entry at index 4 is read by DateStartCentral through GetDateTime(4). Inserting
			// or reordering entries shifts every later property. The second argument of each entry
			// is the default value for that field in an empty record.
			return new FieldInvariantMetadata[]
			{
				new FieldInvariantMetadata("fldGroupMemberHistoryId", FP.UnknownId),
				new FieldInvariantMetadata("fldId", 0),
				new FieldInvariantMetadata("fldGroup", FP.UnknownId),
				new FieldInvariantMetadata("fldRoleMembership", 0),
				new FieldInvariantMetadata("fldDateStart", FP.UnknownDate),
				new FieldInvariantMetadata("fldDateEnd", FP.UnknownDate),
				new FieldInvariantMetadata("fldMembershipStatus", 400),
				new FieldInvariantMetadata("fldMembershipType", 100),
				new FieldInvariantMetadata("fldDateApplied", FP.UnknownDate),
				new FieldInvariantMetadata("fldDateOffered", FP.UnknownDate),
				new FieldInvariantMetadata("fldDateRejected", FP.UnknownDate),
				new FieldInvariantMetadata("fldDateAccepted", FP.UnknownDate),
				new FieldInvariantMetadata("fldDateDeclined", FP.UnknownDate),
				new FieldInvariantMetadata("fldNote", "", 75),
				new FieldInvariantMetadata("fldCreator", FP.UnknownId),
				new FieldInvariantMetadata("fldModifiedBy", FP.UnknownId),
				new FieldInvariantMetadata("fldDateCreatedUTC", FP.UnknownDate),
				new FieldInvariantMetadata("fldDateModifiedUTC", FP.UnknownDate),
				new FieldInvariantMetadata("fldDateLastUpdatedUtc", FP.UnknownDate),
				new FieldInvariantMetadata("fldLastUpdatedById", FP.UnknownId),
			};
		}

		/// <summary>
		/// Creates an instance of <see cref="RecordPrimaryKey"/> that describes table primary key.
		/// </summary>
		/// <returns>An instance of <see cref="RecordPrimaryKey"/> that describes table primary key.</returns>
		private static RecordPrimaryKey GetPrimaryKey()
		{
			// The argument is passed as given to RecordPrimaryKey.
			return new RecordPrimaryKey(2);
		}

		/// <summary>
		/// Creates a collection of <see cref="RecordIndex"/> instances
		/// that describe indexed fields on the database table.
		/// </summary>
		/// <returns>A collection of <see cref="RecordIndex"/> instances
		/// that describe indexed fields on the database table.</returns>
		private static RecordIndex[] GetIndexes()
		{
			// No index descriptions are supplied, so the invariant metadata receives null for
			// indexes.
			return null;
		}

		/// <summary>
		/// Create an array of <see cref="RecordForeignKey"/> instances that describes foreign keys on the database
		/// table.
		/// </summary>
		/// <returns>An array of <see cref="RecordForeignKey"/> instances that describes foreign keys on the database
		/// table.</returns>
		private static RecordForeignKey[] GetForeignKeys()
		{
			// An empty array is passed, not null, so no foreign keys are declared for this table.
			return new RecordForeignKey[]
			{
			};
		}

		#endregion

		#region Static fields

		/// <summary>
		/// Static initializers run in textual order, so this field must stay above _instance. If
		/// the two were swapped, _instance would be built from a null invariant.
		/// </summary>
		private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();

		/// <summary>
		/// The record metadata is built once, from the same invariant instance that Invariant
		/// returns.
		/// </summary>
		private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);

		#endregion
	}
}
