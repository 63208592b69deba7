/*
 * Wraps one history record in typed properties. Each property reads or writes a fixed position,
 * from 0 to 45, in a RecordData shaped by SCPersonSessionHistoryMetadata.Invariant. A new instance
 * starts from that metadata, while existing data is first checked against it. Two properties turn
 * stored Int32 values into enums and back.
 */
using System;

using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
	public sealed class SCPersonSessionHistory
	{
		/// <summary>
		/// The only state of the class: every property goes through it, and RecordData hands out
		/// this same object.
		/// </summary>
		private readonly RecordData _data;

		public SCPersonSessionHistory() 
		{ 
			_data = new RecordData(SCPersonSessionHistoryMetadata.Invariant); 
		}

		/// <summary>
		/// The data is checked against the history metadata and then kept by reference. Writes
		/// through the properties therefore change the caller's RecordData as well.
		/// </summary>
		public SCPersonSessionHistory(RecordData data)
		{
			Utilities.ValidateRecordData(data, SCPersonSessionHistoryMetadata.Invariant);
			_data = data;
		}

		/// <summary>
		/// Has the shape of a RecordData-to-object converter, so it can be passed as a method
		/// group.
		/// </summary>
		public static SCPersonSessionHistory Create(RecordData data) { return new SCPersonSessionHistory(data); } 

		public RecordData RecordData { get { return _data; } }

		/// <summary>
		/// The cloned data goes through Create, so it is checked against the metadata again.
		/// </summary>
		public SCPersonSessionHistory Clone()
		{
			return Create(_data.Clone());
		}

		/// <summary>
		/// Position 0 holds HistoryId; each later property uses the next fixed position.
		/// </summary>
		public Int32 HistoryId
		{
			get { return _data.GetInt32(0); }
			set { _data.SetInt32(0, value); }
		}

		public Int32 PersonSessionId
		{
			get { return _data.GetInt32(1); }
			set { _data.SetInt32(1, value); }
		}

		public Int32 PersonWeekId
		{
			get { return _data.GetInt32(2); }
			set { _data.SetInt32(2, value); }
		}

		public Int32 PersonId
		{
			get { return _data.GetInt32(3); }
			set { _data.SetInt32(3, value); }
		}

		public Int32 EntityType
		{
			get { return _data.GetInt32(4); }
			set { _data.SetInt32(4, value); }
		}

		public DateTime DateSession
		{
			get { return _data.GetDateTime(5); }
			set { _data.SetDateTime(5, value); }
		}

		public Int32 SessionId
		{
			get { return _data.GetInt32(6); }
			set { _data.SetInt32(6, value); }
		}

		public String Name
		{
			get { return _data.GetString(7); }
			set { _data.SetString(7, value); }
		}

		public Int32 WeekId
		{
			get { return _data.GetInt32(8); }
			set { _data.SetInt32(8, value); }
		}

		public Int32 CreatedById
		{
			get { return _data.GetInt32(9); }
			set { _data.SetInt32(9, value); }
		}

		public Int32 UpdatedById
		{
			get { return _data.GetInt32(10); }
			set { _data.SetInt32(10, value); }
		}

		public DateTime DateCreated
		{
			get { return _data.GetDateTime(11); }
			set { _data.SetDateTime(11, value); }
		}

		public DateTime DateUpdated
		{
			get { return _data.GetDateTime(12); }
			set { _data.SetDateTime(12, value); }
		}

		public String Description
		{
			get { return _data.GetString(13); }
			set { _data.SetString(13, value); }
		}

		public Int32 TimeMinutes
		{
			get { return _data.GetInt32(14); }
			set { _data.SetInt32(14, value); }
		}

		public Int32 Distance
		{
			get { return _data.GetInt32(15); }
			set { _data.SetInt32(15, value); }
		}

		public Int32 DayIntoWeek
		{
			get { return _data.GetInt32(16); }
			set { _data.SetInt32(16, value); }
		}

		public Int32 ProgramType
		{
			get { return _data.GetInt32(17); }
			set { _data.SetInt32(17, value); }
		}

		public String CustomHeading
		{
			get { return _data.GetString(18); }
			set { _data.SetString(18, value); }
		}

		public Int32 SessionGroupId
		{
			get { return _data.GetInt32(19); }
			set { _data.SetInt32(19, value); }
		}

		public Int32 LevelId
		{
			get { return _data.GetInt32(20); }
			set { _data.SetInt32(20, value); }
		}

		public Int32 PredictedRPE
		{
			get { return _data.GetInt32(21); }
			set { _data.SetInt32(21, value); }
		}

		public String ColumnSortOrder
		{
			get { return _data.GetString(22); }
			set { _data.SetString(22, value); }
		}

		public String TagList
		{
			get { return _data.GetString(23); }
			set { _data.SetString(23, value); }
		}

		public String Location
		{
			get { return _data.GetString(24); }
			set { _data.SetString(24, value); }
		}

		public DateTime DateSessionEnd
		{
			get { return _data.GetDateTime(25); }
			set { _data.SetDateTime(25, value); }
		}

		/// <summary>
		/// Stored as Int32. The cast does no range check, so a stored 99 comes back as
		/// (PersonScheduleItemType)99 even if no such member exists.
		/// </summary>
		public PersonScheduleItemType CalendarItemType
		{
			get { return (PersonScheduleItemType)_data.GetInt32(26); }
			set { _data.SetInt32(26, (Int32)value); }
		}

		public Int32 SinglesWins
		{
			get { return _data.GetInt32(27); }
			set { _data.SetInt32(27, value); }
		}

		public Int32 SinglesLosses
		{
			get { return _data.GetInt32(28); }
			set { _data.SetInt32(28, value); }
		}

		public Int32 DoublesWins
		{
			get { return _data.GetInt32(29); }
			set { _data.SetInt32(29, value); }
		}

		public Int32 DoublesLosses
		{
			get { return _data.GetInt32(30); }
			set { _data.SetInt32(30, value); }
		}

		public Int32 TournamentLinkId
		{
			get { return _data.GetInt32(31); }
			set { _data.SetInt32(31, value); }
		}

		public Int32 BatchId
		{
			get { return _data.GetInt32(32); }
			set { _data.SetInt32(32, value); }
		}

		public Int32 PlannedBalls
		{
			get { return _data.GetInt32(33); }
			set { _data.SetInt32(33, value); }
		}

		public Int32 ConsultationId
		{
			get { return _data.GetInt32(34); }
			set { _data.SetInt32(34, value); }
		}

		public DateTime DateLastUpdatedUtc
		{
			get { return _data.GetDateTime(35); }
			set { _data.SetDateTime(35, value); }
		}

		public Int32 LastUpdatedById
		{
			get { return _data.GetInt32(36); }
			set { _data.SetInt32(36, value); }
		}

		/// <summary>
		/// Same Int32-to-enum cast as CalendarItemType, with no check that the value is a defined
		/// HistoryActionType.
		/// </summary>
		public HistoryActionType ActionType
		{
			get { return (HistoryActionType)_data.GetInt32(37); }
			set { _data.SetInt32(37, (Int32)value); }
		}

		public Int32 LocationId
		{
			get { return _data.GetInt32(38); }
			set { _data.SetInt32(38, value); }
		}

		public Int32 ActualTimeMinutes
		{
			get { return _data.GetInt32(39); }
			set { _data.SetInt32(39, value); }
		}

		public Int32 SurfaceId
		{
			get { return _data.GetInt32(40); }
			set { _data.SetInt32(40, value); }
		}

		/// <summary>
		/// IsComplete and IsNotComplete sit in separate positions, 41 and 44; nothing here keeps
		/// them opposite, so both can be true or both false.
		/// </summary>
		public bool IsComplete
		{
			get { return _data.GetBoolean(41); }
			set { _data.SetBoolean(41, value); }
		}

		public Int32 ActualRPE
		{
			get { return _data.GetInt32(42); }
			set { _data.SetInt32(42, value); }
		}

		/// <summary>
		/// Kept in its own position, 43; nothing links it to ActualRPE at 42.
		/// </summary>
		public Int32 ActualRPE2
		{
			get { return _data.GetInt32(43); }
			set { _data.SetInt32(43, value); }
		}

		public bool IsNotComplete
		{
			get { return _data.GetBoolean(44); }
			set { _data.SetBoolean(44, value); }
		}

		/// <summary>
		/// Position 45 is the last one used, so the record holds 46 fields in all.
		/// </summary>
		public bool IsWeekly
		{
			get { return _data.GetBoolean(45); }
			set { _data.SetBoolean(45, value); }
		}
	}
}
