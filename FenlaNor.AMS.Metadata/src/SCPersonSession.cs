/*
 * Wraps one RecordData laid out by SCPersonSessionMetadata.Invariant and exposes its 42 stored
 * values as typed properties, each reading and writing a fixed position from 0 to 41. A new
 * instance starts from a fresh record. One built from existing data is first passed to
 * Utilities.ValidateRecordData with the same metadata and then keeps that record. AllDay is
 * derived from the start and end times through IsAllDay, and GroupByPersonDateAndSession builds a
 * three-level lookup over any sequence of sessions.
 */
using System;
using System.Collections.Generic;

using DalneTor.Metadata;


namespace FenlaNor.AMS.Metadata
{
    public sealed class SCPersonSession
    {
        /// <summary>
        /// The single backing store; every stored property below reads and writes it by position,
        /// and RecordData exposes it to callers.
        /// </summary>
        private readonly RecordData _data;

        public SCPersonSession()
        {
            _data = new RecordData(SCPersonSessionMetadata.Invariant);
        }

        /// <summary>
        /// Validation against SCPersonSessionMetadata.Invariant runs before the field is assigned;
        /// Create and Clone both build through this constructor.
        /// </summary>
        public SCPersonSession(RecordData data)
        {
            Utilities.ValidateRecordData(data, SCPersonSessionMetadata.Invariant);
            _data = data;
        }

        /// <summary>
        /// Static factory with the same validation as the constructor, in a shape that fits a
        /// method-group converter.
        /// </summary>
        public static SCPersonSession Create(RecordData data)
        {
            return new SCPersonSession(data);
        }

        public RecordData RecordData
        {
            get { return _data; }
        }

        /// <summary>
        /// Clones the record and rebuilds through Create, so the copy goes through the same
        /// validation as any wrapped record.
        /// </summary>
        public SCPersonSession Clone()
        {
            return Create(_data.Clone());
        }

        /// <summary>
        /// Each property uses a fixed position. PersonSessionId is position 0 and the others follow
        /// in declaration order up to IsWeekly at 41, so changing a number points the property at a
        /// different stored value.
        /// </summary>
        public int PersonSessionId
        {
            get { return _data.GetInt32(0); }
            set { _data.SetInt32(0, value); }
        }

        public int PersonWeekId
        {
            get { return _data.GetInt32(1); }
            set { _data.SetInt32(1, value); }
        }

        public int PersonId
        {
            get { return _data.GetInt32(2); }
            set { _data.SetInt32(2, value); }
        }

        public int EntityType
        {
            get { return _data.GetInt32(3); }
            set { _data.SetInt32(3, value); }
        }

        /// <summary>
        /// Start of the session; AllDay reads its time of day and GroupByPersonDateAndSession keys
        /// on its calendar date.
        /// </summary>
        public DateTime DateSession
        {
            get { return _data.GetDateTime(4); }
            set { _data.SetDateTime(4, value); }
        }

        public int SessionId
        {
            get { return _data.GetInt32(5); }
            set { _data.SetInt32(5, value); }
        }

        public string Name
        {
            get { return _data.GetString(6); }
            set { _data.SetString(6, value); }
        }

        public int WeekId
        {
            get { return _data.GetInt32(7); }
            set { _data.SetInt32(7, value); }
        }

        public int CreatedById
        {
            get { return _data.GetInt32(8); }
            set { _data.SetInt32(8, value); }
        }

        public int UpdatedById
        {
            get { return _data.GetInt32(9); }
            set { _data.SetInt32(9, value); }
        }

        public DateTime DateCreated
        {
            get { return _data.GetDateTime(10); }
            set { _data.SetDateTime(10, value); }
        }

        public DateTime DateUpdated
        {
            get { return _data.GetDateTime(11); }
            set { _data.SetDateTime(11, value); }
        }

        public string Description
        {
            get { return _data.GetString(12); }
            set { _data.SetString(12, value); }
        }

        public int TimeMinutes
        {
            get { return _data.GetInt32(13); }
            set { _data.SetInt32(13, value); }
        }

        public int Distance
        {
            get { return _data.GetInt32(14); }
            set { _data.SetInt32(14, value); }
        }

        public int DayIntoWeek
        {
            get { return _data.GetInt32(15); }
            set { _data.SetInt32(15, value); }
        }

        public int ProgramType
        {
            get { return _data.GetInt32(16); }
            set { _data.SetInt32(16, value); }
        }

        public string CustomHeading
        {
            get { return _data.GetString(17); }
            set { _data.SetString(17, value); }
        }

        public int SessionGroupId
        {
            get { return _data.GetInt32(18); }
            set { _data.SetInt32(18, value); }
        }

        public int LevelId
        {
            get { return _data.GetInt32(19); }
            set { _data.SetInt32(19, value); }
        }

        public int PredictedRPE
        {
            get { return _data.GetInt32(20); }
            set { _data.SetInt32(20, value); }
        }

        public string ColumnSortOrder
        {
            get { return _data.GetString(21); }
            set { _data.SetString(21, value); }
        }

        public string TagList
        {
            get { return _data.GetString(22); }
            set { _data.SetString(22, value); }
        }

        public string Location
        {
            get { return _data.GetString(23); }
            set { _data.SetString(23, value); }
        }

        /// <summary>
        /// End of the session, paired with DateSession in AllDay.
        /// </summary>
        public DateTime DateSessionEnd
        {
            get { return _data.GetDateTime(24); }
            set { _data.SetDateTime(24, value); }
        }

        /// <summary>
        /// Stored as an int and cast both ways; any stored int reads back as a
        /// PersonScheduleItemType, even one with no named member.
        /// </summary>
        public PersonScheduleItemType CalendarItemType
        {
            get { return (PersonScheduleItemType)_data.GetInt32(25); }
            set { _data.SetInt32(25, (int)value); }
        }

        public int SinglesWins
        {
            get { return _data.GetInt32(26); }
            set { _data.SetInt32(26, value); }
        }

        public int SinglesLosses
        {
            get { return _data.GetInt32(27); }
            set { _data.SetInt32(27, value); }
        }

        public int DoublesWins
        {
            get { return _data.GetInt32(28); }
            set { _data.SetInt32(28, value); }
        }

        public int DoublesLosses
        {
            get { return _data.GetInt32(29); }
            set { _data.SetInt32(29, value); }
        }

        public int TournamentLinkId
        {
            get { return _data.GetInt32(30); }
            set { _data.SetInt32(30, value); }
        }

        public int BatchId
        {
            get { return _data.GetInt32(31); }
            set { _data.SetInt32(31, value); }
        }

        public int PlannedBalls
        {
            get { return _data.GetInt32(32); }
            set { _data.SetInt32(32, value); }
        }

        public int ConsultationId
        {
            get { return _data.GetInt32(33); }
            set { _data.SetInt32(33, value); }
        }

        /// <summary>
        /// IsComplete (34) and IsNotComplete (40) are separate stored flags; nothing in this class
        /// keeps them opposite, so both can be true or both false.
        /// </summary>
        public bool IsComplete
        {
            get { return _data.GetBoolean(34); }
            set { _data.SetBoolean(34, value); }
        }

        public int ActualRPE
        {
            get { return _data.GetInt32(35); }
            set { _data.SetInt32(35, value); }
        }

        public int LocationId
        {
            get { return _data.GetInt32(36); }
            set { _data.SetInt32(36, value); }
        }

        public int ActualTimeMinutes
        {
            get { return _data.GetInt32(37); }
            set { _data.SetInt32(37, value); }
        }

        public int SurfaceId
        {
            get { return _data.GetInt32(38); }
            set { _data.SetInt32(38, value); }
        }

        public int ActualRPE2
        {
            get { return _data.GetInt32(39); }
            set { _data.SetInt32(39, value); }
        }

        public bool IsNotComplete
        {
            get { return _data.GetBoolean(40); }
            set { _data.SetBoolean(40, value); }
        }

        public bool IsWeekly
        {
            get { return _data.GetBoolean(41); }
            set { _data.SetBoolean(41, value); }
        }

        /// <summary>
        /// Looks only at the hour and minute of both times; seconds, milliseconds and the dates
        /// themselves are ignored. Example: a start at 00:00 and an end at 00:00 two days later
        /// give true; a start at 00:00:45 still gives true; an end at 09:15 gives false.
        /// </summary>
        public static bool IsAllDay(DateTime start, DateTime end)
        {
            return start.Hour == 0 && start.Minute == 0 &&
                   end.Hour == 0 && end.Minute == 0;
        }

        /// <summary>
        /// Derived, not stored: it has no setter and is recomputed from DateSession and
        /// DateSessionEnd on every read.
        /// </summary>
        public bool AllDay
        {
            get { return IsAllDay(DateSession, DateSessionEnd); }
        }

        /// <summary>
        /// Nested lookup of person id, then session calendar date with the time dropped, then
        /// session id, ending in the sessions in the order given; a key is created only when a
        /// session exists for it.
        /// </summary>
        public static Dictionary<int, Dictionary<DateTime, Dictionary<int, List<SCPersonSession>>>> GroupByPersonDateAndSession(IEnumerable<SCPersonSession> items)
        {
            // An empty sequence returns this empty outer dictionary; a null sequence throws
            // NullReferenceException at the foreach.
            var personSessions = new Dictionary<int, Dictionary<DateTime, Dictionary<int, List<SCPersonSession>>>>();
            foreach (SCPersonSession item in items)
            {
                Dictionary<DateTime, Dictionary<int, List<SCPersonSession>>> dateSessions;
                // Each level is fetched with TryGetValue and created on a miss, so one pass fills
                // all three levels without duplicate-key errors.
                if (!personSessions.TryGetValue(item.PersonId, out dateSessions))
                {
                    dateSessions = new Dictionary<DateTime, Dictionary<int, List<SCPersonSession>>>();
                    personSessions.Add(item.PersonId, dateSessions);
                }
                Dictionary<int, List<SCPersonSession>> sessionSessions;
                // Date drops the time, so sessions at 08:00 and 18:00 on the same day share one
                // key. Example: A (person 3, day D 08:00, session 7), B (3, D 18:00, 7) and C (3,
                // D+1, 7) give {3: {D: {7: [A, B]}, D+1: {7: [C]}}}.
                if (!dateSessions.TryGetValue(item.DateSession.Date, out sessionSessions))
                {
                    sessionSessions = new Dictionary<int, List<SCPersonSession>>();
                    dateSessions.Add(item.DateSession.Date, sessionSessions);
                }
                List<SCPersonSession> sessions;
                // The same session id on different days lands in different lists, because this
                // level sits under the date key.
                if (!sessionSessions.TryGetValue(item.SessionId, out sessions))
                {
                    sessions = new List<SCPersonSession>();
                    sessionSessions.Add(item.SessionId, sessions);
                }
                // Items are appended as they are met, so each innermost list keeps the order of
                // the input sequence.
                sessions.Add(item);
            }
            return personSessions;
        }
    }
}
