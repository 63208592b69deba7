namespace FenlaNor.AMS.Metadata
{
	using System;

	using DalneTor.Metadata;

	/// <summary>
	/// Represents information about a record in the tblGroupMember table.
	/// </summary>
	/// <remarks>This class allows to wrap information about a
	/// specific record in the database table.</remarks>
	public sealed class GroupMember
	{
		#region Constructors

		/// <summary>
		/// Initializes an empty instance of <see cref="GroupMember"/> class.
		/// </summary>
		/// <remarks>The new instance is an empty instance, i.e. one in which
		/// all fields are set to their default value.</remarks>
		public GroupMember()
		{
			// Each instance owns a fresh record built from the shared invariant metadata, so two
			// empty instances never share field values.
			_data = new RecordData(GroupMemberMetadata.Invariant);
		}

		/// <summary>
		/// Initializes an instance of <see cref="GroupMember"/>
		/// class with the provided record data.
		/// </summary>
		/// <param name="data">An instance of <see cref="RecordData"/>
		/// class that wraps data of a specific record.</param>
		/// <exception cref="ArgumentException">Metadata matching <see cref="GroupMember"/> is missing in the record data
		/// specified by the <paramref name="data"/> argument.</exception>
		public GroupMember(RecordData data)
		{
			// Validation runs before the assignment, so a record whose metadata does not match
			// this table is rejected and no instance ever wraps it.
			Utilities.ValidateRecordData(data, GroupMemberMetadata.Invariant);
			_data = data;
		}

		/// <summary>
		/// Creates an instance of <see cref="GroupMember"/>
		/// class with the provided data.
		/// </summary>
		/// <param name="data">An instance of <see cref="RecordData"/>
		/// class that wraps data of a specific record.</param>
		/// <returns>A new instance of <see cref="GroupMember"/> class.</returns>
		/// <exception cref="ArgumentException">Metadata matching <see cref="GroupMember"/> is missing in the record data
		/// specified by the <paramref name="data"/> argument.</exception>
		public static GroupMember Create(RecordData data)
		{
			// This factory has the same validation and exceptions as the constructor, and it lets
			// callers pass it as a method group.
			return new GroupMember(data);
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets the record underlying data.
		/// </summary>
		public RecordData RecordData
		{
			// This returns the wrapped record itself, so changes made through it also show up
			// through this instance's properties.
			get { return _data; }
		}

		/// <summary>
		/// Creates a copy of the current object.
		/// </summary>
		/// <returns>A new instance of <see cref="GroupMember"/> that is a copy
		/// of the current instance.</returns>
		public GroupMember Clone()
		{
			// The new instance wraps the result of _data.Clone() rather than _data itself, so
			// setters on the copy do not write into this instance's record.
			return GroupMember.Create(_data.Clone());
		}

		#endregion

		#region tblGroupMember Fields

		/// <summary>
		/// pkGroupMemberId = ordinal position 0 in tblGroupMember
		/// </summary>
		public Int32 GroupMembershipId
		{
			// Ordinals do not follow the order of the properties. Status and type sit at 5 and 6,
			// after the start and end dates at 3 and 4. A getter and its setter must always use
			// the same ordinal.
			get { return _data.GetInt32(0); }
			set { _data.SetInt32(0, value); }
		}

		/// <summary>
		/// fkGroup = ordinal position 1 in tblGroupMember
		/// </summary>
		public Int32 GroupId
		{
			get { return _data.GetInt32(1); }
			set { _data.SetInt32(1, value); }
		}

		/// <summary>
		/// fkRoleMembership = ordinal position 2 in tblGroupMember
		/// </summary>
		public Int32 RoleMembershipId
		{
			get { return _data.GetInt32(2); }
			set { _data.SetInt32(2, value); }
		}

		/// <summary>
		/// fkMembershipStatus = ordinal position 5 in tblGroupMember
		/// </summary>
		public Int32 MembershipStatus
		{
			get { return _data.GetInt32(5); }
			set { _data.SetInt32(5, value); }
		}

		/// <summary>
		/// fkMembershipType = ordinal position 6 in tblGroupMember
		/// </summary>
		public Int32 MembershipType
		{
			get { return _data.GetInt32(6); }
			set { _data.SetInt32(6, value); }
		}

		/// <summary>
		/// dtmStart = ordinal position 3 in tblGroupMember
		/// </summary>
		public DateTime DateStartCentral
		{
			get { return _data.GetDateTime(3); }
			// Only the calendar day is kept and the time is set to midnight. For example,
			// 14:30:15.250 becomes 00:00:00 on the same day. The new value has
			// DateTimeKind.Unspecified whatever kind was passed in.
			set { _data.SetDateTime(3, new DateTime(value.Year, value.Month, value.Day, 0, 0, 0)); }
		}

		/// <summary>
		/// dtmEnd = ordinal position 4 in tblGroupMember
		/// </summary>
		public DateTime DateEndCentral
		{
			get { return _data.GetDateTime(4); }
			// The time is forced to 23:59:59 on the same day, so an end date covers the whole day
			// when compared with a start date at midnight. Fractions of a second are dropped.
			set { _data.SetDateTime(4, new DateTime(value.Year, value.Month, value.Day, 23, 59, 59)); }
		}

		/// <summary>
		/// dtmApplied = ordinal position 7 in tblGroupMember
		/// </summary>
		public DateTime DateApplied
		{
			get { return _data.GetDateTime(7); }
			// As with the end date, the stored value is the last whole second of the given day,
			// not the time passed in.
			set { _data.SetDateTime(7, new DateTime(value.Year, value.Month, value.Day, 23, 59, 59)); }
		}

		/// <summary>
		/// dtmOffered = ordinal position 8 in tblGroupMember
		/// </summary>
		public DateTime DateOffered
		{
			get { return _data.GetDateTime(8); }
			set { _data.SetDateTime(8, new DateTime(value.Year, value.Month, value.Day, 23, 59, 59)); }
		}

		/// <summary>
		/// dtmRejected = ordinal position 9 in tblGroupMember
		/// </summary>
		public DateTime DateRejected
		{
			get { return _data.GetDateTime(9); }
			set { _data.SetDateTime(9, new DateTime(value.Year, value.Month, value.Day, 23, 59, 59)); }
		}

		/// <summary>
		/// dtmAccepted = ordinal position 10 in tblGroupMember
		/// </summary>
		public DateTime DateAccepted
		{
			get { return _data.GetDateTime(10); }
			set { _data.SetDateTime(10, new DateTime(value.Year, value.Month, value.Day, 23, 59, 59)); }
		}

		/// <summary>
		/// dtmDeclined = ordinal position 11 in tblGroupMember
		/// </summary>
		public DateTime DateDeclined
		{
			get { return _data.GetDateTime(11); }
			set { _data.SetDateTime(11, new DateTime(value.Year, value.Month, value.Day, 23, 59, 59)); }
		}

		/// <summary>
		/// txtNote = ordinal position 12 in tblGroupMember
		/// </summary>
		public String Note
		{
			get { return _data.GetString(12); }
			set { _data.SetString(12, value); }
		}

		/// <summary>
		/// fkCreator = ordinal position 13 in tblGroupMember
		/// </summary>
		public Int32 CreatorId
		{
			get { return _data.GetInt32(13); }
			set { _data.SetInt32(13, value); }
		}

		/// <summary>
		/// fkModifiedBy = ordinal position 14 in tblGroupMember
		/// </summary>
		public Int32 ModifiedById
		{
			get { return _data.GetInt32(14); }
			set { _data.SetInt32(14, value); }
		}

		/// <summary>
		/// dtmCreatedUTC = ordinal position 15 in tblGroupMember
		/// </summary>
		public DateTime DateCreatedUTC
		{
			get { return _data.GetDateTime(15); }
			// UTC audit stamps are stored exactly as given, with no truncation to the day.
			set { _data.SetDateTime(15, value); }
		}

		/// <summary>
		/// dtmModifiedUTC = ordinal position 16 in tblGroupMember
		/// </summary>
		public DateTime DateModifiedUTC
		{
			get { return _data.GetDateTime(16); }
			set { _data.SetDateTime(16, value); }
		}

		#endregion

		#region Fields

		/// <summary>
		/// The reference is fixed for the life of the instance, and all property access goes
		/// through this record.
		/// </summary>
		private readonly RecordData _data;

		#endregion
	}
}
