/*
 * Wraps one RecordData laid out by MatchMetadata.Invariant and exposes its fields as typed
 * properties and index-based accessors, each reading or writing fields of that record by
 * MatchFieldIndex cast to int. Fields that repeat per team, period, inning or slot are listed in
 * static MatchFieldIndex tables, so callers pass a position and the table picks the field. Some
 * values are packed into one string field: power plays as two '~'-joined lists split by '|',
 * coordinate lists as "x,y" pairs joined by '~', and external ids and import results through
 * helper classes. A few getters derive values instead of returning stored ones: the team on the
 * left, team B's result and the bowling side. The static methods at the end turn cricket result
 * enums and numbers into text or a winning team index without touching a record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalneTor.Core;
using DalneTor.GameAnalysis.Core;
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
    /// <summary>
    /// Holds no state besides _data, so every value it reports comes from that record and every
    /// setter changes it; callers that share one RecordData between objects share all these fields.
    /// </summary>
    public sealed class Match
    {
        /// <summary>
        /// Assigned once in a constructor and never replaced, so RecordData and every accessor
        /// refer to the same backing record for the object's lifetime.
        /// </summary>
        private readonly RecordData _data;
        
        /// <summary>
        /// Starts from a new record built for MatchMetadata.Invariant, so each field begins with
        /// whatever default RecordData gives it.
        /// </summary>
        public Match()
        {
            _data = new RecordData(MatchMetadata.Invariant);
        }

        /// <summary>
        /// Runs Utilities.ValidateRecordData against the same MatchMetadata.Invariant layout the
        /// parameterless constructor uses before storing the record, so both construction paths
        /// target one field layout.
        /// </summary>
        public Match(RecordData data)
        {
            Utilities.ValidateRecordData(data, MatchMetadata.Invariant);

            _data = data;
        }

        /// <summary>
        /// Factory form of the validating constructor; Clone goes through it, so a cloned record is
        /// validated as well.
        /// </summary>
        public static Match Create(RecordData data)
        {
            return new Match(data);
        }

        /// <summary>
        /// Returns the stored record itself; use Clone when a separate Match with its own record is
        /// wanted.
        /// </summary>
        public RecordData RecordData
        {
            get { return _data; }
        }

        /// <summary>
        /// Builds the new Match over _data.Clone() and passes it through Create, so the copy is
        /// checked by ValidateRecordData like any other record.
        /// </summary>
        public Match Clone()
        {
            return Create(_data.Clone());
        }

        #region Match identifiers

        /// <summary>
        /// Also appears in the InvalidOperationException message that GetTeamIndex raises when a
        /// required team is missing.
        /// </summary>
        public int MatchId
        {
            get { return _data.GetInt32((int)MatchFieldIndex.fldMatch); }
            set { _data.SetInt32((int)MatchFieldIndex.fldMatch, value); }
        }

        public int SeasonId
        {
            get { return _data.GetInt32((int)MatchFieldIndex.fldSeason); }
            set { _data.SetInt32((int)MatchFieldIndex.fldSeason, value); }
        }

        public int SeriesId
        {
            get { return _data.GetInt32((int)MatchFieldIndex.fldSeries); }
            set { _data.SetInt32((int)MatchFieldIndex.fldSeries, value); }
        }

        public int PoolId
        {
            get { return _data.GetInt32((int)MatchFieldIndex.fldPool); }
            set { _data.SetInt32((int)MatchFieldIndex.fldPool, value); }
        }

        public int RoundId
        {
            get { return _data.GetInt32((int)MatchFieldIndex.fldRound); }
            set { _data.SetInt32((int)MatchFieldIndex.fldRound, value); }
        }

        public int MatchNumber
        {
            get { return _data.GetInt32((int)MatchFieldIndex.fldMatchNumber); }
            set { _data.SetInt32((int)MatchFieldIndex.fldMatchNumber, value); }
        }

        public int ClassificationId
        {
            get { return _data.GetInt32((int)MatchFieldIndex.fldClassification); }
            set { _data.SetInt32((int)MatchFieldIndex.fldClassification, value); }
        }

        public string CallType
        {
            get { return _data.GetString((int)MatchFieldIndex.fldCallType); }
            set { _data.SetString((int)MatchFieldIndex.fldCallType, value); }
        }

        #endregion

        #region People

        public string Caller
        {
            get { return _data.GetString((int)MatchFieldIndex.fldCaller); }
            set { _data.SetString((int)MatchFieldIndex.fldCaller, value); }
        }

        public string Recorder
        {
            get { return _data.GetString((int)MatchFieldIndex.fldRecorder); }
            set { _data.SetString((int)MatchFieldIndex.fldRecorder, value); }
        }

        #endregion

        #region Teams

        /// <summary>
        /// Position 0 is fldTeamA and position 1 fldTeamB; the other per-team tables in this class
        /// use the same A-then-B order, which is what lets GetTeamIndex, CalculateTeamIdPlayingLeft
        /// and GetTeamBowlingByInning_Cricket pick the other team with index ^ 1.
        /// </summary>
        private static readonly MatchFieldIndex[] _teamFieldIndexes = new[]
        {
            MatchFieldIndex.fldTeamA,
            MatchFieldIndex.fldTeamB,
        };

        /// <summary>
        /// Returns a new two-element array on each call, team A's id first, each read through
        /// GetTeamId.
        /// </summary>
        public int[] GetTeamIds()
        {
            return new[] { GetTeamId(0), GetTeamId(1) };
        }

        /// <summary>
        /// Like the other static Get...FieldIndexes methods, hands out the table through
        /// Utilities.CloneFieldIndexArray rather than returning the static field itself.
        /// </summary>
        public static MatchFieldIndex[] GetTeamFieldIndexes()
        {
            return Utilities.CloneFieldIndexArray(_teamFieldIndexes);
        }

        /// <summary>
        /// teamIndex must be 0 or 1; any other value makes the array lookup throw
        /// IndexOutOfRangeException before the record is read.
        /// </summary>
        public int GetTeamId(int teamIndex)
        {
            return _data.GetInt32((int)_teamFieldIndexes[teamIndex]);
        }

        /// <summary>
        /// Stores a team id, not an index; GetTeamIndex later maps ids back to positions 0 and 1 by
        /// comparing against these two fields.
        /// </summary>
        public void SetTeamId(int teamIndex, int value)
        {
            _data.SetInt32((int)_teamFieldIndexes[teamIndex], value);
        }
        #endregion

        #region Match date

        /// <summary>
        /// Stores value in fldDateStart, the same field that GetMatchDate and DateStart_Cricket
        /// read.
        /// </summary>
        public void SetMatchDate(bool isCricket, DateTime value)
        {
            _data.SetDateTime((int)MatchFieldIndex.fldDateStart, value);
            if (isCricket)
            {
                _data.SetDateTime((int)MatchFieldIndex.fldDateStart, value);
            }
        }

        /// <summary>
        /// Reads fldDateStart, the field SetMatchDate writes, whichever value isCricket has.
        /// </summary>
        public DateTime GetMatchDate(bool isCricket)
        {
            return isCricket
                ? _data.GetDateTime((int)MatchFieldIndex.fldDateStart)
                : _data.GetDateTime((int)MatchFieldIndex.fldDateStart);
        }

        /// <summary>
        /// Stored as the enum's int value; the getter casts back without a range check, so an int
        /// that TimeZoneIds does not define comes back as an undefined enum value rather than an
        /// error.
        /// </summary>
        public TimeZoneIds TimeZone
        {
            get { return (TimeZoneIds)_data.GetInt32((int)MatchFieldIndex.fldTimeZone); }
            set { _data.SetInt32((int)MatchFieldIndex.fldTimeZone, (int)value); }
        }

        public StartTypeIds StartType
        {
            get { return (StartTypeIds)_data.GetInt32((int)MatchFieldIndex.fldStartType); }
            set { _data.SetInt32((int)MatchFieldIndex.fldStartType, (int)value); }
        }

        /// <summary>
        /// Like TimeZone and StartType, kept as an int and cast back on read with no check that the
        /// value is defined in CoverageIds.
        /// </summary>
        public CoverageIds Coverage
        {
            get { return (CoverageIds)_data.GetInt32((int)MatchFieldIndex.fldCoverage); }
            set { _data.SetInt32((int)MatchFieldIndex.fldCoverage, (int)value); }
        }

        #endregion

        #region Venue

        public int VenueId
        {
            get { return _data.GetInt32((int)MatchFieldIndex.fldVenue); }
            set { _data.SetInt32((int)MatchFieldIndex.fldVenue, value); }
        }
        #endregion

        #region Conditions

        /// <summary>
        /// Same field as position 0 of _weatherConditionFieldIndexes, so this property and
        /// GetWeatherConditionIdByIndex(0) read one value.
        /// </summary>
        public int WeatherConditionId
        {
            get { return _data.GetInt32((int)MatchFieldIndex.fldWeatherCondition); }
            set { _data.SetInt32((int)MatchFieldIndex.fldWeatherCondition, value); }
        }

        public int WeatherCondition2Id
        {
            get { return _data.GetInt32((int)MatchFieldIndex.fldWeatherCondition2); }
            set { _data.SetInt32((int)MatchFieldIndex.fldWeatherCondition2, value); }
        }

        /// <summary>
        /// Position 0 is fldWeatherCondition and position 1 fldWeatherCondition2, the fields the
        /// two named weather properties use, so the named and index-based accessors share storage.
        /// </summary>
        private static readonly MatchFieldIndex[] _weatherConditionFieldIndexes = new[]
        {
            MatchFieldIndex.fldWeatherCondition,
            MatchFieldIndex.fldWeatherCondition2,
        };

        public static MatchFieldIndex[] GetWeatherConditionFieldIndexes()
        {
            return Utilities.CloneFieldIndexArray(_weatherConditionFieldIndexes);
        }

        /// <summary>
        /// periodIndex is zero-based and only 0 or 1 are valid; periodIndex 1 reads the same field
        /// as WeatherCondition2Id, and 2 throws IndexOutOfRangeException.
        /// </summary>
        public int GetWeatherConditionIdByIndex(int periodIndex)
        {
            return _data.GetInt32((int)_weatherConditionFieldIndexes[periodIndex]);
        }

        public void SetWeatherConditionIdByIndex(int periodIndex, int value)
        {
            _data.SetInt32((int)_weatherConditionFieldIndexes[periodIndex], value);
        }

        public int GroundConditionId
        {
            get { return _data.GetInt32((int)MatchFieldIndex.fldGroundCondition); }
            set { _data.SetInt32((int)MatchFieldIndex.fldGroundCondition, value); }
        }

        public int GroundCondition2Id
        {
            get { return _data.GetInt32((int)MatchFieldIndex.fldGroundCondition2); }
            set { _data.SetInt32((int)MatchFieldIndex.fldGroundCondition2, value); }
        }

        /// <summary>
        /// Same two-slot layout as the weather table: position 0 is GroundConditionId's field and
        /// position 1 GroundCondition2Id's.
        /// </summary>
        private static readonly MatchFieldIndex[] _groundConditionFieldIndexes = new[]
        {
            MatchFieldIndex.fldGroundCondition,
            MatchFieldIndex.fldGroundCondition2,
        };

        public static MatchFieldIndex[] GetGroundConditionFieldIndexes()
        {
            return Utilities.CloneFieldIndexArray(_groundConditionFieldIndexes);
        }

        /// <summary>
        /// periodIndex is zero-based, 0 or 1; e.g. 1 returns what GroundCondition2Id returns.
        /// </summary>
        public int GetGroundConditionIdByIndex(int periodIndex)
        {
            return _data.GetInt32((int)_groundConditionFieldIndexes[periodIndex]);
        }

        public void SetGroundConditionIdByIndex(int periodIndex, int value)
        {
            _data.SetInt32((int)_groundConditionFieldIndexes[periodIndex], value);
        }

        public int WindConditionId
        {
            get { return _data.GetInt32((int)MatchFieldIndex.fldWindCondition); }
            set { _data.SetInt32((int)MatchFieldIndex.fldWindCondition, value); }
        }

        public int WindCondition2Id
        {
            get { return _data.GetInt32((int)MatchFieldIndex.fldWindCondition2); }
            set { _data.SetInt32((int)MatchFieldIndex.fldWindCondition2, value); }
        }

        /// <summary>
        /// Position 0 is WindConditionId's field and position 1 WindCondition2Id's, matching the
        /// other condition tables.
        /// </summary>
        private static readonly MatchFieldIndex[] _windConditionFieldIndexes = new[]
        {
            MatchFieldIndex.fldWindCondition,
            MatchFieldIndex.fldWindCondition2,
        };

        public static MatchFieldIndex[] GetWindConditionFieldIndexes()
        {
            return Utilities.CloneFieldIndexArray(_windConditionFieldIndexes);
        }

        /// <summary>
        /// periodIndex is zero-based, 0 or 1; any other value throws IndexOutOfRangeException from
        /// the table lookup.
        /// </summary>
        public int GetWindConditionIdByIndex(int periodIndex)
        {
            return _data.GetInt32((int)_windConditionFieldIndexes[periodIndex]);
        }

        public void SetWindConditionIdByIndex(int periodIndex, int value)
        {
            _data.SetInt32((int)_windConditionFieldIndexes[periodIndex], value);
        }
        #endregion

        #region Toss

        /// <summary>
        /// Holds a team id, not a team index; CalculateTeamIdPlayingLeft maps it back to 0 or 1
        /// through GetTeamIndex.
        /// </summary>
        public int TossWonById
        {
            get { return _data.GetInt32((int)MatchFieldIndex.fldTossWonBy); }
            set { _data.SetInt32((int)MatchFieldIndex.fldTossWonBy, value); }
        }

        /// <summary>
        /// CalculateTeamIdPlayingLeft compares this string with exactly "N"; any other text,
        /// including null, counts as the other end and flips the computed side.
        /// </summary>
        public string ChosenEnd
        {
            get { return _data.GetString((int)MatchFieldIndex.fldChosenEnd); }
            set { _data.SetString((int)MatchFieldIndex.fldChosenEnd, value); }
        }

        /// <summary>
        /// One of the three inputs CalculateTeamIdPlayingLeft uses to decide which team plays on
        /// the left.
        /// </summary>
        public bool NorthAtLeft
        {
            get { return _data.GetBoolean((int)MatchFieldIndex.fldNorthAtLeft); }
            set { _data.SetBoolean((int)MatchFieldIndex.fldNorthAtLeft, value); }
        }
        #endregion

        #region Officials

        /// <summary>
        /// Uses fldOfficial1, which is also position 0 of _officialFieldIndexes, so
        /// GetOfficialIdByIndex(0) reads the same value.
        /// </summary>
        public int VideoOfficialId
        {
            get { return _data.GetInt32((int)MatchFieldIndex.fldOfficial1); }
            set { _data.SetInt32((int)MatchFieldIndex.fldOfficial1, value); }
        }

        /// <summary>
        /// Uses fldOfficial2, shared with position 1 of _officialFieldIndexes.
        /// </summary>
        public int VideoOfficial2Id
        {
            get { return _data.GetInt32((int)MatchFieldIndex.fldOfficial2); }
            set { _data.SetInt32((int)MatchFieldIndex.fldOfficial2, value); }
        }

        /// <summary>
        /// Nine official slots addressed by a zero-based officialIndex from 0 to 8; the first two
        /// overlap the two video official properties.
        /// </summary>
        private static readonly MatchFieldIndex[] _officialFieldIndexes = new[]
        {
            MatchFieldIndex.fldOfficial1,
            MatchFieldIndex.fldOfficial2,
            MatchFieldIndex.fldOfficial3,
            MatchFieldIndex.fldOfficial4,
            MatchFieldIndex.fldOfficial5,
            MatchFieldIndex.fldOfficial6,
            MatchFieldIndex.fldOfficial7,
            MatchFieldIndex.fldOfficial8,
            MatchFieldIndex.fldOfficial9,
        };

        public static MatchFieldIndex[] GetOfficialIdFieldIndexes()
        {
            return Utilities.CloneFieldIndexArray(_officialFieldIndexes);
        }

        /// <summary>
        /// e.g. officialIndex 2 reads fldOfficial3; 9 or more, or a negative index, throws
        /// IndexOutOfRangeException.
        /// </summary>
        public int GetOfficialIdByIndex(int officialIndex)
        {
            return _data.GetInt32((int)_officialFieldIndexes[officialIndex]);
        }

        public void SetOfficialIdByIndex(int officialIndex, int value)
        {
            _data.SetInt32((int)_officialFieldIndexes[officialIndex], value);
        }

        /// <summary>
        /// Takes its field list from MatchMetadata.GetAllOfficialFieldIndexes rather than from
        /// _officialFieldIndexes, and reads one id per field in that list's order through
        /// Utilities.ConvertAll.
        /// </summary>
        public int[] GetAllOfficialIds()
        {
            return Utilities.ConvertAll(MatchMetadata.GetAllOfficialFieldIndexes(), fieldIndex => _data.GetInt32((int)fieldIndex));
        }

        /// <summary>
        /// Same pattern as GetAllOfficialIds, but the field list comes from
        /// MatchMetadata.GetAllGAPersonFieldIndexes.
        /// </summary>
        public int[] GetAllGAPersonIds()
        {
            return Utilities.ConvertAll(MatchMetadata.GetAllGAPersonFieldIndexes(), fieldIndex => _data.GetInt32((int)fieldIndex));
        }
        #endregion

        #region Status

        /// <summary>
        /// Stored independently of Status; setting one leaves the other as it was.
        /// </summary>
        public bool Started
        {
            get { return _data.GetBoolean((int)MatchFieldIndex.fldStarted); }
            set { _data.SetBoolean((int)MatchFieldIndex.fldStarted, value); }
        }

        /// <summary>
        /// Kept as an int and cast back to MatchStatus on read without checking the value is
        /// defined.
        /// </summary>
        public MatchStatus Status
        {
            get { return (MatchStatus)_data.GetInt32((int)MatchFieldIndex.fldStatus); }
            set { _data.SetInt32((int)MatchFieldIndex.fldStatus, (int)value); }
        }

        public string Result
        {
            get { return _data.GetString((int)MatchFieldIndex.fldResult); }
            set { _data.SetString((int)MatchFieldIndex.fldResult, value); }
        }

        /// <summary>
        /// A separate stored field; nothing in this class updates it when TeamAMatchResult_Cricket
        /// changes, or the other way round.
        /// </summary>
        public int WinningTeamId
        {
            get { return _data.GetInt32((int)MatchFieldIndex.fldWinningTeam); }
            set { _data.SetInt32((int)MatchFieldIndex.fldWinningTeam, value); }
        }
        #endregion

        #region Export

        public bool ExportRequired
        {
            get { return _data.GetBoolean((int)MatchFieldIndex.fldExportRequired); }
            set { _data.SetBoolean((int)MatchFieldIndex.fldExportRequired, value); }
        }

        /// <summary>
        /// A plain int with no enum applied; ExportRequired is a separate flag and is not changed
        /// by setting this.
        /// </summary>
        public int ExportType
        {
            get { return _data.GetInt32((int)MatchFieldIndex.fldExportType); }
            set { _data.SetInt32((int)MatchFieldIndex.fldExportType, value); }
        }
        #endregion

        #region Attendance

        public int Attendance
        {
            get { return _data.GetInt32((int)MatchFieldIndex.fldAttendance); }
            set { _data.SetInt32((int)MatchFieldIndex.fldAttendance, value); }
        }
        #endregion

        #region TOD

        /// <summary>
        /// Six fields addressed by a zero-based periodIndex from 0 to 5.
        /// </summary>
        private static readonly MatchFieldIndex[] _todFieldIndexes = new[]
        {
            MatchFieldIndex.fldTOD1,
            MatchFieldIndex.fldTOD2,
            MatchFieldIndex.fldTOD3,
            MatchFieldIndex.fldTOD4,
            MatchFieldIndex.fldTOD5,
            MatchFieldIndex.fldTOD6,
        };

        public static MatchFieldIndex[] GetTodFieldIndexes()
        {
            return Utilities.CloneFieldIndexArray(_todFieldIndexes);
        }

        /// <summary>
        /// periodIndex is zero-based; e.g. 0 writes fldTOD1 and 5 writes fldTOD6, while 6 throws
        /// IndexOutOfRangeException.
        /// </summary>
        public void SetTOD(int periodIndex, DateTime value)
        {
            _data.SetDateTime((int)_todFieldIndexes[periodIndex], value);
        }

        public DateTime GetTOD(int periodIndex)
        {
            return _data.GetDateTime((int)_todFieldIndexes[periodIndex]);
        }
        #endregion

        #region Match rules

        /// <summary>
        /// A plain int; no accessor in this class reads it to change its own behaviour.
        /// </summary>
        public int MatchRules
        {
            get { return _data.GetInt32((int)MatchFieldIndex.fldMatchRules); }
            set { _data.SetInt32((int)MatchFieldIndex.fldMatchRules, value); }
        }
        #endregion

        #region Scores

        /// <summary>
        /// Each row holds a team's total in column 0 followed by six per-period fields; the public
        /// score methods take periodIndex -1 for the total and add 1 to reach the column. The
        /// cricket helpers below also use columns 4 to 6 of this table for other counts.
        /// </summary>
        private static readonly MatchFieldIndex[,] _scoreFieldIndexes = new[,]
        {
            { MatchFieldIndex.fldScoreA, MatchFieldIndex.fldScoreA1, MatchFieldIndex.fldScoreA2, MatchFieldIndex.fldScoreA3, MatchFieldIndex.fldScoreA4, MatchFieldIndex.fldScoreA5, MatchFieldIndex.fldScoreA6 },
            { MatchFieldIndex.fldScoreB, MatchFieldIndex.fldScoreB1, MatchFieldIndex.fldScoreB2, MatchFieldIndex.fldScoreB3, MatchFieldIndex.fldScoreB4, MatchFieldIndex.fldScoreB5, MatchFieldIndex.fldScoreB6 },
        };

        /// <summary>
        /// Writes the total by passing periodIndex -1, which the three-argument overload turns into
        /// column 0.
        /// </summary>
        public void SetScore(int teamIndex, int value)
        {
            SetScore(teamIndex, -1, value);
        }

        /// <summary>
        /// Always returns two entries, team A's total then team B's, each read with periodIndex -1.
        /// </summary>
        public int[] GetScores()
        {
            var result = new int[2];
            for (var i = 0; i < result.Length; ++i)
            {
                result[i] = GetScore(i);
            }
            return result;
        }

        public int GetScore(int teamIndex)
        {
            return GetScore(teamIndex, -1);
        }

        /// <summary>
        /// periodIndex runs from -1 for the total to 5 for the last period; e.g. teamIndex 1,
        /// periodIndex 2 writes column 3, fldScoreB3. Anything outside -1 to 5 throws
        /// IndexOutOfRangeException.
        /// </summary>
        public void SetScore(int teamIndex, int periodIndex, int value)
        {
            _data.SetInt32((int)_scoreFieldIndexes[teamIndex, periodIndex + 1], value);
        }

        /// <summary>
        /// Same mapping as the setter: column = periodIndex + 1, so GetScore(0, -1) reads
        /// fldScoreA.
        /// </summary>
        public int GetScore(int teamIndex, int periodIndex)
        {
            return _data.GetInt32((int)_scoreFieldIndexes[teamIndex, periodIndex + 1]);
        }

        /// <summary>
        /// Six parts per team; the cricket helpers read them as two innings of three parts each,
        /// overs, wickets and runs in that order.
        /// </summary>
        private static readonly MatchFieldIndex[,] _scorePartFieldIndexes = new[,]
        {
            { MatchFieldIndex.fldScoreAPart1, MatchFieldIndex.fldScoreAPart2, MatchFieldIndex.fldScoreAPart3, MatchFieldIndex.fldScoreAPart4, MatchFieldIndex.fldScoreAPart5, MatchFieldIndex.fldScoreAPart6 },
            { MatchFieldIndex.fldScoreBPart1, MatchFieldIndex.fldScoreBPart2, MatchFieldIndex.fldScoreBPart3, MatchFieldIndex.fldScoreBPart4, MatchFieldIndex.fldScoreBPart5, MatchFieldIndex.fldScoreBPart6 },
        };

        public void SetScorePart(int teamIndex, int scorePartIndex, int value)
        {
            _data.SetInt32((int)_scorePartFieldIndexes[teamIndex, scorePartIndex], value);
        }

        /// <summary>
        /// Returns a new 2 by 6 array laid out like _scorePartFieldIndexes; the 2 and 6 are
        /// literals and would have to change with the table's size.
        /// </summary>
        public int[,] GetScoreParts()
        {
            var result = new int[2, 6];
            for (var teamIndex = 0; teamIndex < 2; ++teamIndex)
            {
                for (var scorePartIndex = 0; scorePartIndex < 6; ++scorePartIndex)
                {
                    result[teamIndex, scorePartIndex] = GetScorePart(teamIndex, scorePartIndex);
                }
            }
            return result;
        }

        public int GetScorePart(int teamIndex, int scorePartIndex)
        {
            return _data.GetInt32((int)_scorePartFieldIndexes[teamIndex, scorePartIndex]);
        }
        #endregion

        #region Score helpers

        /// <summary>
        /// inningId is one-based; each inning takes three consecutive part columns, with overs at
        /// offset 0. e.g. inningId 2 gives periodIndex 1 and column 3, which is fldScoreAPart4 for
        /// team 0. Only inningId 1 and 2 fit the six columns.
        /// </summary>
        public void SetOvers_Cricket(int teamIndex, int inningId, int value)
        {
            var periodIndex = inningId - 1;
            _data.SetInt32((int)_scorePartFieldIndexes[teamIndex, 3 * periodIndex + 0], value);
        }

        /// <summary>
        /// Same column as SetOvers_Cricket: 3 * (inningId - 1), so column 0 for the first inning
        /// and 3 for the second.
        /// </summary>
        public int GetOvers_Cricket(int teamIndex, int inningId)
        {
            var periodIndex = inningId - 1;
            return _data.GetInt32((int)_scorePartFieldIndexes[teamIndex, 3 * periodIndex  + 0]);
        }

        /// <summary>
        /// Wickets sit at offset 1, so inningId 1 uses column 1 and inningId 2 column 4.
        /// </summary>
        public void SetWickets_Cricket(int teamIndex, int inningId, int value)
        {
            var periodIndex = inningId - 1;
            _data.SetInt32((int)_scorePartFieldIndexes[teamIndex, 3 * periodIndex + 1], value);
        }

        public int GetWickets_Cricket(int teamIndex, int inningId)
        {
            var periodIndex = inningId - 1;
            return _data.GetInt32((int)_scorePartFieldIndexes[teamIndex, 3 * periodIndex  + 1]);
        }

        /// <summary>
        /// Runs sit at offset 2, so inningId 1 uses column 2 and inningId 2 column 5, the last part
        /// column.
        /// </summary>
        public void SetRuns_Cricket(int teamIndex, int inningId, int value)
        {
            var periodIndex = inningId - 1;
            _data.SetInt32((int)_scorePartFieldIndexes[teamIndex, 3 * periodIndex + 2], value);
        }

        public int GetRuns_Cricket(int teamIndex, int inningId)
        {
            var periodIndex = inningId - 1;
            return _data.GetInt32((int)_scorePartFieldIndexes[teamIndex, 3 * periodIndex + 2]);
        }

        /// <summary>
        /// Stored in the score table, not the part table, at column 5 + periodIndex: inningId 1
        /// uses fldScoreA5 or fldScoreB5 and inningId 2 uses fldScoreA6 or fldScoreB6. These are
        /// the columns GetScore reads for periodIndex 4 and 5, so both methods see the same values.
        /// </summary>
        public void SetLatestFairBallInOver_Cricket(int teamIndex, int inningId, int value)
        {
            var periodIndex = inningId - 1;
            _data.SetInt32((int)_scoreFieldIndexes[teamIndex, 5 + periodIndex], value);
        }

        public int GetLatestFairBallInOver_Cricket(int teamIndex, int inningId)
        {
            var periodIndex = inningId - 1;
            return _data.GetInt32((int)_scoreFieldIndexes[teamIndex, 5 + periodIndex]);
        }

        /// <summary>
        /// Uses column 4 of the score table, fldScoreA4 or fldScoreB4, which is also what
        /// GetScore(teamIndex, 3) reads.
        /// </summary>
        public void SetTrxCount_Cricket(int teamIndex, int value)
        {
            _data.SetInt32((int)_scoreFieldIndexes[teamIndex, 4], value);
        }

        public int GetTrxCount_Cricket(int teamIndex)
        {
            return _data.GetInt32((int)_scoreFieldIndexes[teamIndex, 4]);
        }

        public int StandardTrxCount
        {
            get { return _data.GetInt32((int)MatchFieldIndex.fldStandardTrxCount); }
            set { _data.SetInt32((int)MatchFieldIndex.fldStandardTrxCount, value); }
        }

        public int OvercodeTrxCount
        {
            get { return _data.GetInt32((int)MatchFieldIndex.fldOvercodeTrxCount); }
            set { _data.SetInt32((int)MatchFieldIndex.fldOvercodeTrxCount, value); }
        }

        /// <summary>
        /// One count per batting team and inning; unlike the score helpers, these methods take a
        /// zero-based inningIndex, so 0 is the first inning and 1 the second.
        /// </summary>
        private static readonly MatchFieldIndex[,] _trxCountIndexes = new[,]
        {
            { MatchFieldIndex.fldTrxCountA1, MatchFieldIndex.fldTrxCountA2 },
            { MatchFieldIndex.fldTrxCountB1, MatchFieldIndex.fldTrxCountB2 },
        };

        /// <summary>
        /// battingTeamIndex and inningIndex are both zero-based and must be 0 or 1; e.g. (1, 0)
        /// writes fldTrxCountB1.
        /// </summary>
        public void SetBattingTrxCount_Cricket(int battingTeamIndex, int inningIndex, int value)
        {
            _data.SetInt32((int)_trxCountIndexes[battingTeamIndex, inningIndex], value);
        }

        public int GetBattingTrxCount_Cricket(int battingTeamIndex, int inningIndex)
        {
            return _data.GetInt32((int)_trxCountIndexes[battingTeamIndex, inningIndex]);
        }

        /// <summary>
        /// Same 2 by 2 shape and zero-based indexing as _trxCountIndexes.
        /// </summary>
        private static readonly MatchFieldIndex[,] _videoClipCountIndexes = new[,]
        {
            { MatchFieldIndex.fldVideoClipCountA1, MatchFieldIndex.fldVideoClipCountA2 },
            { MatchFieldIndex.fldVideoClipCountB1, MatchFieldIndex.fldVideoClipCountB2 },
        };

        public void SetBattingVideoClipCount_Cricket(int battingTeamIndex, int inningIndex, int value)
        {
            _data.SetInt32((int)_videoClipCountIndexes[battingTeamIndex, inningIndex], value);
        }

        public int GetBattingVideoClipCount_Cricket(int battingTeamIndex, int inningIndex)
        {
            return _data.GetInt32((int)_videoClipCountIndexes[battingTeamIndex, inningIndex]);
        }
        #endregion

        #region Other

        /// <summary>
        /// Only stored here; no setter in this class checks it before writing.
        /// </summary>
        public bool ReadOnly
        {
            get { return _data.GetBoolean((int)MatchFieldIndex.fldReadOnly); }
            set { _data.SetBoolean((int)MatchFieldIndex.fldReadOnly, value); }
        }

        /// <summary>
        /// Not used to bound the period-indexed accessors, which are limited only by the sizes of
        /// their tables.
        /// </summary>
        public int NumberOfPeriods
        {
            get { return _data.GetInt32((int)MatchFieldIndex.fldNumberOfPeriods); }
            set { _data.SetInt32((int)MatchFieldIndex.fldNumberOfPeriods, value); }
        }

        /// <summary>
        /// Coach for team A at position 0 and team B at position 1, the same order as
        /// _teamFieldIndexes.
        /// </summary>
        private static readonly MatchFieldIndex[] _coachIdFieldIndexes = new[]
        {
            MatchFieldIndex.fldCoachA,
            MatchFieldIndex.fldCoachB,
        };

        public static MatchFieldIndex[] GetCoachIdFieldIndexes()
        {
            return Utilities.CloneFieldIndexArray(_coachIdFieldIndexes);
        }

        /// <summary>
        /// teamIndex must be 0 or 1, matching the positions used by GetTeamId.
        /// </summary>
        public void SetCoachId(int teamIndex, int value)
        {
            _data.SetInt32((int)_coachIdFieldIndexes[teamIndex], value);
        }

        public int GetCoachId(int teamIndex)
        {
            return _data.GetInt32((int)_coachIdFieldIndexes[teamIndex]);
        }
        #endregion

        public int MultiHeaderCount
        {
            get { return _data.GetInt32((int)MatchFieldIndex.fldMultiHeaderCount); }
            set { _data.SetInt32((int)MatchFieldIndex.fldMultiHeaderCount, value); }
        }

        /// <summary>
        /// Twelve string slots addressed by a zero-based index from 0 to 11, each holding one
        /// packed list of ids.
        /// </summary>
        private static readonly MatchFieldIndex[] _externalIdsFieldIndexes = new[]
        {
            MatchFieldIndex.fldExternalIds0,
            MatchFieldIndex.fldExternalIds1,
            MatchFieldIndex.fldExternalIds2,
            MatchFieldIndex.fldExternalIds3,
            MatchFieldIndex.fldExternalIds4,
            MatchFieldIndex.fldExternalIds5,
            MatchFieldIndex.fldExternalIds6,
            MatchFieldIndex.fldExternalIds7,
            MatchFieldIndex.fldExternalIds8,
            MatchFieldIndex.fldExternalIds9,
            MatchFieldIndex.fldExternalIds10,
            MatchFieldIndex.fldExternalIds11,
        };

        public static MatchFieldIndex[] GetExternalIdsFieldIndexes()
        {
            return Utilities.CloneFieldIndexArray(_externalIdsFieldIndexes);
        }

        /// <summary>
        /// Replaces the whole list in that slot with the string ExternalIdsHelper.PackExternalIds
        /// builds; the int and long overloads below write the same field, so the last call wins.
        /// </summary>
        public void SetExternalIdsByIndex(int index, ICollection<string> values)
        {
            _data.SetString((int)_externalIdsFieldIndexes[index], ExternalIdsHelper.PackExternalIds(values));
        }

        /// <summary>
        /// Same slot as the string overload; only the packing of the values differs.
        /// </summary>
        public void SetExternalIdsByIndex(int index, ICollection<int> values)
        {
            _data.SetString((int)_externalIdsFieldIndexes[index], ExternalIdsHelper.PackExternalIds(values));
        }

        public void SetExternalIdsByIndex(int index, ICollection<long> values)
        {
            _data.SetString((int)_externalIdsFieldIndexes[index], ExternalIdsHelper.PackExternalIds(values));
        }

        /// <summary>
        /// Leaves reading, combining and writing the packed string to ExternalIdsHelper, handing it
        /// the record and the slot's raw field number.
        /// </summary>
        public void MergeIntoExternalIdsByIndex(int index, ICollection<string> values)
        {
            ExternalIdsHelper.MergeIntoExternalIdsByIndex(_data, (int)_externalIdsFieldIndexes[index], values);
        }

        public void MergeIntoExternalIdsByIndex(int index, ICollection<int> values)
        {
            ExternalIdsHelper.MergeIntoExternalIdsByIndex(_data, (int)_externalIdsFieldIndexes[index], values);
        }

        public void MergeIntoExternalIdsByIndex(int index, ICollection<long> values)
        {
            ExternalIdsHelper.MergeIntoExternalIdsByIndex(_data, (int)_externalIdsFieldIndexes[index], values);
        }

        /// <summary>
        /// Converts the twelve field indexes to ints with CastFieldIndexToInt and passes them in
        /// table order, with the record, to ExternalIdsHelper.GetAllExternalIds.
        /// </summary>
        public string[][] GetAllExternalIds()
        {
            return ExternalIdsHelper.GetAllExternalIds(_data, Utilities.ConvertAll(_externalIdsFieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Reads the raw string for the slot and leaves splitting it to
        /// ExternalIdsHelper.UnpackExternalIds; the Int32 and Int64 variants below read the same
        /// string and only parse it differently.
        /// </summary>
        public string[] GetExternalIdsByIndex(int index)
        {
            return ExternalIdsHelper.UnpackExternalIds(_data.GetString((int)_externalIdsFieldIndexes[index]));
        }

        public int[] GetExternalInt32IdsByIndex(int index)
        {
            return ExternalIdsHelper.UnpackExternalIdsToInt32(_data.GetString((int)_externalIdsFieldIndexes[index]));
        }

        public long[] GetExternalInt64IdsByIndex(int index)
        {
            return ExternalIdsHelper.UnpackExternalIdsToInt64(_data.GetString((int)_externalIdsFieldIndexes[index]));
        }

        /// <summary>
        /// Twelve string slots addressed by a zero-based index from 0 to 11, each holding a packed
        /// list of ImportResult values.
        /// </summary>
        private static readonly MatchFieldIndex[] _importResultFieldIndexes = new[]
        {
            MatchFieldIndex.fldImportResult0,
            MatchFieldIndex.fldImportResult1,
            MatchFieldIndex.fldImportResult2,
            MatchFieldIndex.fldImportResult3,
            MatchFieldIndex.fldImportResult4,
            MatchFieldIndex.fldImportResult5,
            MatchFieldIndex.fldImportResult6,
            MatchFieldIndex.fldImportResult7,
            MatchFieldIndex.fldImportResult8,
            MatchFieldIndex.fldImportResult9,
            MatchFieldIndex.fldImportResult10,
            MatchFieldIndex.fldImportResult11,
        };

        public static MatchFieldIndex[] GetImportResultFieldIndexes()
        {
            return Utilities.CloneFieldIndexArray(_importResultFieldIndexes);
        }

        /// <summary>
        /// Overwrites the slot with ImportResultHelper.Pack of values, discarding whatever list was
        /// stored there.
        /// </summary>
        public void SetImportResultsByIndex(int index, List<ImportResult> values)
        {
            _data.SetString((int)_importResultFieldIndexes[index], DalneTor.GameAnalysis.Metadata.ImportResultHelper.Pack(values));
        }

        /// <summary>
        /// Reads the current list through GetImportResultsByIndex, combines it with values in
        /// ImportResultHelper.Merge, then packs the outcome and writes it back to the same slot.
        /// </summary>
        public void MergeImportResultsByIndex(int index, ICollection<ImportResult> values)
        {
            _data.SetString((int)_importResultFieldIndexes[index], DalneTor.GameAnalysis.Metadata.ImportResultHelper.Pack(DalneTor.GameAnalysis.Metadata.ImportResultHelper.Merge(GetImportResultsByIndex(index), values)));
        }

        public List<ImportResult> GetImportResultsByIndex(int index)
        {
            return DalneTor.GameAnalysis.Metadata.ImportResultHelper.Unpack(_data.GetString((int)_importResultFieldIndexes[index]));
        }

        /// <summary>
        /// Five free string slots addressed by a zero-based extraIndex from 0 to 4.
        /// </summary>
        private static readonly MatchFieldIndex[] _extraFieldIndexes = new[]
        {
            MatchFieldIndex.fldExtra1,
            MatchFieldIndex.fldExtra2,
            MatchFieldIndex.fldExtra3,
            MatchFieldIndex.fldExtra4,
            MatchFieldIndex.fldExtra5,
        };

        public static MatchFieldIndex[] GetExtraFieldIndexes()
        {
            return Utilities.CloneFieldIndexArray(_extraFieldIndexes);
        }

        public void SetExtraByIndex(int extraIndex, string value)
        {
            _data.SetString((int)_extraFieldIndexes[extraIndex], value);
        }

        public string GetExtraByIndex(int extraIndex)
        {
            return _data.GetString((int)_extraFieldIndexes[extraIndex]);
        }

        /// <summary>
        /// Checks team A before team B and returns the first matching position, so if both slots
        /// hold the same id the answer is 0. With no match it throws InvalidOperationException when
        /// mustBeFound is true and returns -1 otherwise; e.g. teams 12 and 34 give 1 for teamId 34,
        /// and -1 or an exception for 56.
        /// </summary>
        public int GetTeamIndex(int teamId, bool mustBeFound)
        {
            for (var i = 0; i < 2; ++i)
            {
                if (GetTeamId(i) == teamId)
                {
                    return i;
                }
            }
            if (mustBeFound)
            {
                throw new InvalidOperationException(String.Format("Missing match team = {0} in match {1}", teamId, MatchId));
            }
            return -1;
        }

        /// <summary>
        /// Six slots addressed by a one-based periodId from 1 to 6, converted to positions 0 to 5
        /// by the accessors below.
        /// </summary>
        private static readonly MatchFieldIndex[] _teamIdOnLeftFieldIndexes = new[]
        {
            MatchFieldIndex.fldTeamIdOnLeft1,
            MatchFieldIndex.fldTeamIdOnLeft2,
            MatchFieldIndex.fldTeamIdOnLeft3,
            MatchFieldIndex.fldTeamIdOnLeft4,
            MatchFieldIndex.fldTeamIdOnLeft5,
            MatchFieldIndex.fldTeamIdOnLeft6,
        };

        public static MatchFieldIndex[] GetTeamIdOnLeftFieldIndexes()
        {
            return Utilities.CloneFieldIndexArray(_teamIdOnLeftFieldIndexes);
        }

        /// <summary>
        /// periodId must be 1 to 6, otherwise ArgumentOutOfRangeException is thrown before the
        /// record is read.
        /// </summary>
        public int GetTeamIdOnLeft(int periodId)
        {
            if (periodId <= 0 || periodId > _teamIdOnLeftFieldIndexes.Length)
            {
                throw new ArgumentOutOfRangeException("periodId", String.Format("Invalid {0} = {1}", "periodId", periodId));
            }

            // A stored id that is zero, negative or FP.UnknownId counts as not set, and the side
            // is computed by CalculateTeamIdPlayingLeft, so this getter can return an id that was
            // never stored.
            var s = _data.GetInt32((int)_teamIdOnLeftFieldIndexes[periodId - 1]);
            if (s <= 0 || s == FP.UnknownId)
            {
                s = CalculateTeamIdPlayingLeft(periodId);
            }
            return s;
        }

        /// <summary>
        /// Applies the same 1 to 6 check as the getter, then stores value as given; storing zero or
        /// FP.UnknownId makes the getter fall back to calculating the side.
        /// </summary>
        public void SetTeamIdOnLeft(int periodId, int value)
        {
            if (periodId <= 0 || periodId > _teamIdOnLeftFieldIndexes.Length)
            {
                throw new ArgumentOutOfRangeException("periodId", String.Format("Invalid {0} = {1}", "periodId", periodId));
            }

            _data.SetInt32((int)_teamIdOnLeftFieldIndexes[periodId - 1], value);
        }

        /// <summary>
        /// Starts from the toss winner's index and flips it with ^ 1 once for each condition that
        /// holds; e.g. teams 12 and 34, toss won by 34 gives 1, NorthAtLeft true keeps 1, ChosenEnd
        /// "S" flips to 0, periodId 2 flips back to 1, so 34 is returned, while periodId 3 would
        /// return 12.
        /// </summary>
        public int CalculateTeamIdPlayingLeft(int periodId)
        {
            var teamIndex = GetTeamIndex(TossWonById, false);
            // A toss winner that is neither team, including an unset one, falls back to team A's
            // index rather than failing.
            if (teamIndex < 0)
            {
                teamIndex = 0;
            }
            // Flips when north is not on the left.
            if (!NorthAtLeft)
            {
                teamIndex ^= 1;
            }
            // The comparison is ordinal and exact, so "n" or " N" also flip.
            if (ChosenEnd != "N")
            {
                teamIndex ^= 1;
            }
            // Only the parity of periodId matters here, so even periods swap sides relative to odd
            // ones; periodId is not range-checked in this method.
            if ((periodId & 1) == 0)
            {
                teamIndex ^= 1;
            }

            return GetTeamId(teamIndex);
        }

        /// <summary>
        /// Home flag for team A at position 0 and team B at position 1.
        /// </summary>
        private static readonly MatchFieldIndex[] _teamAtHomeFieldIndexes = new[]
        {
            MatchFieldIndex.fldTeamAAtHome,
            MatchFieldIndex.fldTeamBAtHome,
        };

        public static MatchFieldIndex[] GetTeamAtHomeFieldIndexes()
        {
            return Utilities.CloneFieldIndexArray(_teamAtHomeFieldIndexes);
        }

        /// <summary>
        /// teamIndex must be 0 or 1; both flags are stored separately, so nothing stops both teams
        /// being marked at home.
        /// </summary>
        public void SetTeamAtHome(int teamIndex, bool value)
        {
            _data.SetBoolean((int)_teamAtHomeFieldIndexes[teamIndex], value);
        }

        public bool GetTeamAtHome(int teamIndex)
        {
            return _data.GetBoolean((int)_teamAtHomeFieldIndexes[teamIndex]);
        }

        /// <summary>
        /// Interstate flag per team, position 0 for team A and 1 for team B.
        /// </summary>
        private static readonly MatchFieldIndex[] _teamInterstateFieldIndexes = new[]
        {
            MatchFieldIndex.fldTeamAInterstate,
            MatchFieldIndex.fldTeamBInterstate,
        };

        public static MatchFieldIndex[] GetTeamInterstateFieldIndexes()
        {
            return Utilities.CloneFieldIndexArray(_teamInterstateFieldIndexes);
        }

        public void SetTeamInterstate(int teamIndex, bool value)
        {
            _data.SetBoolean((int)_teamInterstateFieldIndexes[teamIndex], value);
        }

        public bool GetTeamInterstate(int teamIndex)
        {
            return _data.GetBoolean((int)_teamInterstateFieldIndexes[teamIndex]);
        }

        public int GeneralNoteId
        {
            get { return _data.GetInt32((int)MatchFieldIndex.fldGeneralNoteId); }
            set { _data.SetInt32((int)MatchFieldIndex.fldGeneralNoteId, value); }
        }

        public int InjuryNoteId
        {
            get { return _data.GetInt32((int)MatchFieldIndex.fldInjuryNoteId); }
            set { _data.SetInt32((int)MatchFieldIndex.fldInjuryNoteId, value); }
        }

        public int DbVersion
        {
            get { return _data.GetInt32((int)MatchFieldIndex.fldDbVersion); }
            set { _data.SetInt32((int)MatchFieldIndex.fldDbVersion, value); }
        }

        /// <summary>
        /// Stored independently of DbVersion; neither setter changes the other field.
        /// </summary>
        public int CurrentDbVersion
        {
            get { return _data.GetInt32((int)MatchFieldIndex.fldCurrentDbVersion); }
            set { _data.SetInt32((int)MatchFieldIndex.fldCurrentDbVersion, value); }
        }

        public string AppVersion
        {
            get { return _data.GetString((int)MatchFieldIndex.fldAppVersion); }
            set { _data.SetString((int)MatchFieldIndex.fldAppVersion, value); }
        }

        public int EngineVersion
        {
            get { return _data.GetInt32((int)MatchFieldIndex.fldEngineVersion); }
            set { _data.SetInt32((int)MatchFieldIndex.fldEngineVersion, value); }
        }

        public int RunsPerNoBall_Cricket
        {
            get { return _data.GetInt32((int)MatchFieldIndex.fldRunsPerNoBall); }
            set { _data.SetInt32((int)MatchFieldIndex.fldRunsPerNoBall, value); }
        }

        /// <summary>
        /// Stored here only; FormatOverBallDescription_Cricket is static, cannot read it, and uses
        /// a literal 6 instead.
        /// </summary>
        public int BallsPerOver_Cricket
        {
            get { return _data.GetInt32((int)MatchFieldIndex.fldBallsPerOver); }
            set { _data.SetInt32((int)MatchFieldIndex.fldBallsPerOver, value); }
        }

        public int RunsPerIntimidatoryNoBall_Cricket
        {
            get { return _data.GetInt32((int)MatchFieldIndex.fldRunsPerIntimidatoryNoBall); }
            set { _data.SetInt32((int)MatchFieldIndex.fldRunsPerIntimidatoryNoBall, value); }
        }

        public int RunsPerWide_Cricket
        {
            get { return _data.GetInt32((int)MatchFieldIndex.fldRunsPerWide); }
            set { _data.SetInt32((int)MatchFieldIndex.fldRunsPerWide, value); }
        }

        /// <summary>
        /// Reads the four power-play lists for the chosen batting side and pairs them by position;
        /// the ids list sets how many results there are, a shorter start, end or count list yields
        /// 0 for the missing positions, and extra entries in a longer list are ignored. e.g. ids
        /// "1~2", starts "0", ends "6~15", counts "2~4" give a second power play with start 0, end
        /// 15 and count 4.
        /// </summary>
        public PowerPlayCricket[] GetPowerPlays(bool forTeamABatting)
        {
            var powerPlayIds = GetPowerPlayIds(forTeamABatting);
            var startOvers = GetPowerPlayStartOvers(forTeamABatting);
            var endOvers = GetPowerPlayEndOvers(forTeamABatting);
            var outfieldMaxFielderCounts = GetPowerPlayOutfieldMaxFielderCounts(forTeamABatting);
            var result = new List<PowerPlayCricket>();
            for (var periodIndex = 0; periodIndex < powerPlayIds.Length; ++periodIndex)
            {
                var startOver = periodIndex >= startOvers.Length ? (short)0 : startOvers[periodIndex];
                var endOver = periodIndex >= endOvers.Length ? (short)0 : endOvers[periodIndex];
                var outfieldMaxFielderCount = periodIndex >= outfieldMaxFielderCounts.Length ? (byte)0 : outfieldMaxFielderCounts[periodIndex];
                result.Add(new PowerPlayCricket(forTeamABatting, powerPlayIds[periodIndex], startOver, endOver, outfieldMaxFielderCount));
            }

            return result.ToArray();
        }

        /// <summary>
        /// Separates team A's list from team B's within one field, team A's first; e.g. "1~2|3"
        /// holds 1 and 2 when team A bats and 3 when team B bats.
        /// </summary>
        private const char _powerPlayOuterSep = '|';
        /// <summary>
        /// Separates the values inside one side's list.
        /// </summary>
        private const char _powerPlayInnerSep = '~';

        /// <summary>
        /// Shares its field format with the other power-play setters; each of the four lists lives
        /// in its own field.
        /// </summary>
        public void SetPowerPlayIds(bool forTeamABatting, byte[] values)
        {
            SetPowerPlayValues(forTeamABatting, MatchFieldIndex.fldPowerPlayIds, ParseUInt8Invariant, FormatUInt8Invariant, values);
        }

        public byte[] GetPowerPlayIds(bool forTeamABatting)
        {
            return GetPowerPlayValues(forTeamABatting, MatchFieldIndex.fldPowerPlayIds, ParseUInt8Invariant);
        }

        public void SetPowerPlayStartOvers(bool forTeamABatting, short[] values)
        {
            SetPowerPlayValues(forTeamABatting, MatchFieldIndex.fldPowerPlayStartOvers, ParseInt16Invariant, FormatInt16Invariant, values);
        }

        public short[] GetPowerPlayStartOvers(bool forTeamABatting)
        {
            return GetPowerPlayValues(forTeamABatting, MatchFieldIndex.fldPowerPlayStartOvers, ParseInt16Invariant);
        }

        public void SetPowerPlayEndOvers(bool forTeamABatting, short[] values)
        {
            SetPowerPlayValues(forTeamABatting, MatchFieldIndex.fldPowerPlayEndOvers, ParseInt16Invariant, FormatInt16Invariant, values);
        }

        public short[] GetPowerPlayEndOvers(bool forTeamABatting)
        {
            return GetPowerPlayValues(forTeamABatting, MatchFieldIndex.fldPowerPlayEndOvers, ParseInt16Invariant);
        }

        public void SetPowerPlayOutfieldMaxFielderCounts(bool forTeamABatting, byte[] values)
        {
            SetPowerPlayValues(forTeamABatting, MatchFieldIndex.fldPowerPlayOutfieldMaxFielderCounts, ParseUInt8Invariant, FormatUInt8Invariant, values);
        }

        public byte[] GetPowerPlayOutfieldMaxFielderCounts(bool forTeamABatting)
        {
            return GetPowerPlayValues(forTeamABatting, MatchFieldIndex.fldPowerPlayOutfieldMaxFielderCounts, ParseUInt8Invariant);
        }

        /// <summary>
        /// Each field holds both sides' lists, so setting one side first reads the other side's
        /// current list and writes both back together. e.g. with "1~2|3" stored,
        /// SetPowerPlayIds(false, [4,5]) keeps [1,2] for team A and writes "1~2|4~5". If the other
        /// side's stored text fails to parse, the parse throws and nothing is written.
        /// </summary>
        private void SetPowerPlayValues<T>(bool forTeamABatting, MatchFieldIndex fieldIndex, Converter<string, T> parseValue, Converter<T, string> formatValue, T[] values)
        {
            var valuesFieldingArr = GetPowerPlayValues(!forTeamABatting, fieldIndex, parseValue);

            T[] valuesABattingArr, valuesBBattingArr;
            if (forTeamABatting)
            {
                valuesABattingArr = values;
                valuesBBattingArr = valuesFieldingArr;
            }
            else
            {
                valuesABattingArr = valuesFieldingArr;
                valuesBBattingArr = values;
            }

            // An empty array formats to an empty string, but the '|' is always written, so
            // clearing team A's list over "1~2|3" stores "|3" and team B's list keeps position 1.
            var valueStr = String.Format("{0}{1}{2}",
                String.Join(_powerPlayInnerSep.ToString(), Array.ConvertAll(valuesABattingArr, formatValue)),
                _powerPlayOuterSep,
                String.Join(_powerPlayInnerSep.ToString(), Array.ConvertAll(valuesBBattingArr, formatValue)));

            _data.SetString((int)fieldIndex, valueStr);
        }

        /// <summary>
        /// Takes the part before '|' for team A and the part after it for team B, then splits and
        /// parses that part.
        /// </summary>
        private T[] GetPowerPlayValues<T>(bool forTeamABatting, MatchFieldIndex fieldIndex, Converter<string, T> parseValue)
        {
            var valueStr = _data.GetString((int)fieldIndex);
            // Empty entries are kept, so an empty team A list before the separator still holds
            // position 0 and team B stays at position 1.
            var components = valueStr.Split(new[] { _powerPlayOuterSep }, StringSplitOptions.None);
            var innerIndex = forTeamABatting ? 0 : 1;
            // A field with no '|', such as "1~2", has only one component, so team B gets an empty
            // array while team A gets the whole string.
            if (innerIndex >= components.Length)
            {
                return Array.Empty<T>();
            }
            // RemoveEmptyEntries drops empty pieces, so "1~~2" yields two values and an empty side
            // yields none; each remaining piece is parsed, and one that is not a valid number
            // throws.
            var componentValues = components[innerIndex].Split(new[] { _powerPlayInnerSep }, StringSplitOptions.RemoveEmptyEntries);
            return Array.ConvertAll(componentValues, parseValue);
        }

        /// <summary>
        /// InvariantCulture keeps the stored text independent of the current culture, so what one
        /// machine writes parses the same way on another.
        /// </summary>
        private static string FormatUInt8Invariant(byte value)
        {
            return value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// byte.Parse throws on text that is not a whole number from 0 to 255.
        /// </summary>
        private static byte ParseUInt8Invariant(string value)
        {
            return byte.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
        }

        private static string FormatInt16Invariant(short value)
        {
            return value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// short.Parse throws on text outside the range -32768 to 32767.
        /// </summary>
        private static short ParseInt16Invariant(string value)
        {
            return short.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
        }

        public MatchLengthIdCricket MatchLengthCricket
        {
            get { return (MatchLengthIdCricket)_data.GetInt32((int)MatchFieldIndex.fldMatchLength); }
            set { _data.SetInt32((int)MatchFieldIndex.fldMatchLength, (int)value); }
        }

        public int ActualDaysPlayed_Cricket
        {
            get { return _data.GetInt32((int)MatchFieldIndex.fldActualDaysPlayed_Cricket); }
            set { _data.SetInt32((int)MatchFieldIndex.fldActualDaysPlayed_Cricket, value); }
        }

        /// <summary>
        /// Same fldDateStart field as SetMatchDate and GetMatchDate.
        /// </summary>
        public DateTime DateStart_Cricket
        {
            get { return _data.GetDateTime((int)MatchFieldIndex.fldDateStart); }
            set { _data.SetDateTime((int)MatchFieldIndex.fldDateStart, value); }
        }

        /// <summary>
        /// Together with DateStart_Cricket, suitable input for FormatDescriptionWithDate, which
        /// adds the end date only when it falls on a different day.
        /// </summary>
        public DateTime DateEnd_Cricket
        {
            get { return _data.GetDateTime((int)MatchFieldIndex.fldDateEnd); }
            set { _data.SetDateTime((int)MatchFieldIndex.fldDateEnd, value); }
        }

        public bool BehindBowlersArm_Cricket
        {
            get { return _data.GetBoolean((int)MatchFieldIndex.fldBehindBowlersArm); }
            set { _data.SetBoolean((int)MatchFieldIndex.fldBehindBowlersArm, value); }
        }

        /// <summary>
        /// Only team A's result is stored; team B's is derived by GetOppositeTeamMatchResult, e.g.
        /// a stored WonOutright gives LostOutright for teamIndex 1. Any teamIndex other than 0 or 1
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        public MatchResultCricket GetTeamMatchResult_Cricket(int teamIndex)
        {
            if (teamIndex < 0 || teamIndex > 1)
            {
                throw new ArgumentOutOfRangeException("teamIndex");
            }

            var teamAResultId = TeamAMatchResult_Cricket;
            var result = teamIndex == 0 ? teamAResultId : GetOppositeTeamMatchResult(teamAResultId);
            return result;
        }

        public MatchResultCricket TeamAMatchResult_Cricket
        {
            get { return (MatchResultCricket)_data.GetInt32((int)MatchFieldIndex.fldTeamAMatchResult); }
            set { _data.SetInt32((int)MatchFieldIndex.fldTeamAMatchResult, (int)value); }
        }

        /// <summary>
        /// Has no setter; set TeamAMatchResult_Cricket to change what this returns.
        /// </summary>
        public MatchResultCricket TeamBMatchResult_Cricket
        {
            get { return GetOppositeTeamMatchResult(TeamAMatchResult_Cricket); }
        }

        /// <summary>
        /// Swaps each Won and Lost pair, returns Drawn, Tied, Abandoned and NoResult unchanged
        /// because they read the same from both sides, and maps everything else, Unknown included,
        /// to Unknown. A new paired result needs its own cases here, or team B's result reads
        /// Unknown.
        /// </summary>
        public static MatchResultCricket GetOppositeTeamMatchResult(MatchResultCricket value)
        {
            switch (value)
            {
            case MatchResultCricket.WonOn1st:                  return MatchResultCricket.LostOn1st;
            case MatchResultCricket.LostOn1st:                 return MatchResultCricket.WonOn1st;
            case MatchResultCricket.WonOutright:               return MatchResultCricket.LostOutright;
            case MatchResultCricket.LostOutright:              return MatchResultCricket.WonOutright;
            case MatchResultCricket.Won1Day:                   return MatchResultCricket.Lost1Day;
            case MatchResultCricket.Lost1Day:                  return MatchResultCricket.Won1Day;
            case MatchResultCricket.WonOnDuckworthLewis:       return MatchResultCricket.LostOnDuckworthLewis;
            case MatchResultCricket.LostOnDuckworthLewis:      return MatchResultCricket.WonOnDuckworthLewis;
            case MatchResultCricket.WonOnForfeit:              return MatchResultCricket.LostOnForfeit;
            case MatchResultCricket.LostOnForfeit:             return MatchResultCricket.WonOnForfeit;
            case MatchResultCricket.WonTwenty20:               return MatchResultCricket.LostTwenty20;
            case MatchResultCricket.LostTwenty20:              return MatchResultCricket.WonTwenty20;
            case MatchResultCricket.WonTheHundred:             return MatchResultCricket.LostTheHundred;
            case MatchResultCricket.LostTheHundred:            return MatchResultCricket.WonTheHundred;
            case MatchResultCricket.Drawn:
            case MatchResultCricket.Tied:
            case MatchResultCricket.Abandoned:
            case MatchResultCricket.NoResult:                  return value;
            default:                                           return MatchResultCricket.Unknown;
            }
        }

        /// <summary>
        /// Batting team id for up to four innings, addressed by a one-based inningId from 1 to 4,
        /// although the score helpers above only have columns for innings 1 and 2.
        /// </summary>
        private static readonly MatchFieldIndex[] _teamBattingByInningCricketFieldIndexes = new[]
        {
            MatchFieldIndex.fldTeamBatting0,
            MatchFieldIndex.fldTeamBatting1,
            MatchFieldIndex.fldTeamBatting2,
            MatchFieldIndex.fldTeamBatting3,
        };

        public static MatchFieldIndex[] GetTeamBattingByInningCricketFieldIndexes()
        {
            return Utilities.CloneFieldIndexArray(_teamBattingByInningCricketFieldIndexes);
        }

        /// <summary>
        /// inningId is one-based; e.g. inningId 3 writes fldTeamBatting2, and 0 or 5 throws
        /// IndexOutOfRangeException.
        /// </summary>
        public void SetTeamBattingByInning_Cricket(int inningId, int value)
        {
            _data.SetInt32((int)_teamBattingByInningCricketFieldIndexes[inningId - 1], value);
        }

        public int GetTeamBattingByInning_Cricket(int inningId)
        {
            return _data.GetInt32((int)_teamBattingByInningCricketFieldIndexes[inningId - 1]);
        }

        /// <summary>
        /// Derives the fielding side from the stored batting side instead of storing it; e.g. teams
        /// 12 and 34 with 12 batting give index 0, flipped to 1, so 34 is returned.
        /// </summary>
        public int GetTeamBowlingByInning_Cricket(int inningId)
        {
            var teamBattingInInning = GetTeamBattingByInning_Cricket(inningId);
            // An unset batting side, meaning zero, negative or FP.UnknownId, returns 0 instead of
            // looking up a team.
            if (teamBattingInInning <= 0 || teamBattingInInning == FP.UnknownId)
            {
                return 0;
            }

            // mustBeFound is true here, so a batting id that matches neither team throws
            // InvalidOperationException.
            return GetTeamId(GetTeamIndex(teamBattingInInning, true) ^ 1);
        }

        /// <summary>
        /// Per-day attendance for up to five days, addressed by a one-based dayNumber from 1 to 5;
        /// it is separate from the Attendance total and neither updates the other.
        /// </summary>
        private static readonly MatchFieldIndex[] _attendanceByDayCricketFieldIndexes = new[]
        {
            MatchFieldIndex.fldAttendance1,
            MatchFieldIndex.fldAttendance2,
            MatchFieldIndex.fldAttendance3,
            MatchFieldIndex.fldAttendance4,
            MatchFieldIndex.fldAttendance5,
        };

        public static MatchFieldIndex[] GetAttendanceByDayCricketFieldIndexes()
        {
            return Utilities.CloneFieldIndexArray(_attendanceByDayCricketFieldIndexes);
        }

        public void SetAttendanceByDay_Cricket(int dayNumber, int value)
        {
            _data.SetInt32((int)_attendanceByDayCricketFieldIndexes[dayNumber - 1], value);
        }

        public int GetAttendanceByDay_Cricket(int dayNumber)
        {
            return _data.GetInt32((int)_attendanceByDayCricketFieldIndexes[dayNumber - 1]);
        }

        public MatchTossDecisionCricket TossDecision_Cricket
        {
            get { return (MatchTossDecisionCricket)_data.GetInt32((int)MatchFieldIndex.fldTossDecision); }
            set { _data.SetInt32((int)MatchFieldIndex.fldTossDecision, (int)value); }
        }

        /// <summary>
        /// The getter reads fldTimeOfDay alone; the two flags written by the setter are kept beside
        /// it for readers of the record.
        /// </summary>
        public MatchTimeOfDayId TimeOfDayId
        {
            get { return (MatchTimeOfDayId)_data.GetInt32((int)MatchFieldIndex.fldTimeOfDay); }
            set
            {
                _data.SetInt32((int)MatchFieldIndex.fldTimeOfDay, (int)value);
                // Night sets both flags true, DayNight sets only fldDayNight, and any other value
                // clears both, so these fields follow the last value assigned here. Writing
                // fldTimeOfDay directly through the record leaves them unchanged.
                _data.SetBoolean((int)MatchFieldIndex.fldNightMatch, value == MatchTimeOfDayId.Night);
                _data.SetBoolean((int)MatchFieldIndex.fldDayNight, value == MatchTimeOfDayId.DayNight || value == MatchTimeOfDayId.Night);
            }
        }

        /// <summary>
        /// Closure per team and inning: row 0 team A, row 1 team B, column 0 the first inning and
        /// column 1 the second.
        /// </summary>
        private static readonly MatchFieldIndex[,] _teamClosureCricketFieldIndexes = new[,]
        {
            {
                MatchFieldIndex.fldTeamA1stClosure,
                MatchFieldIndex.fldTeamA2ndClosure,
            },
            {
                MatchFieldIndex.fldTeamB1stClosure,
                MatchFieldIndex.fldTeamB2ndClosure,
            },
        };

        /// <summary>
        /// inningId is one-based and must be 1 or 2; e.g. teamIndex 1, inningId 2 writes
        /// fldTeamB2ndClosure.
        /// </summary>
        public void SetTeamClosure_Cricket(int teamIndex, int inningId, MatchClosureCricket value)
        {
            _data.SetInt32((int)_teamClosureCricketFieldIndexes[teamIndex, inningId - 1], (int)value);
        }

        public MatchClosureCricket GetTeamClosure_Cricket(int teamIndex, int inningId)
        {
            return (MatchClosureCricket)_data.GetInt32((int)_teamClosureCricketFieldIndexes[teamIndex, inningId - 1]);
        }

        /// <summary>
        /// Only team A's comparison is stored; GetOppositeTeamComparison gives team B's view of it.
        /// </summary>
        public MatchTeamComparisonCricket TeamA1stComparison_Cricket
        {
            get { return (MatchTeamComparisonCricket)_data.GetInt32((int)MatchFieldIndex.fldTeamA1stComparison); }
            set { _data.SetInt32((int)MatchFieldIndex.fldTeamA1stComparison, (int)value); }
        }

        /// <summary>
        /// Swaps Led and Behind, returns Tied, Abandoned and NoResult unchanged, and maps any other
        /// value to Unknown.
        /// </summary>
        public static MatchTeamComparisonCricket GetOppositeTeamComparison(MatchTeamComparisonCricket value)
        {
            switch (value)
            {
            case MatchTeamComparisonCricket.Led:          return MatchTeamComparisonCricket.Behind;
            case MatchTeamComparisonCricket.Behind:       return MatchTeamComparisonCricket.Led;
            case MatchTeamComparisonCricket.Tied:
            case MatchTeamComparisonCricket.Abandoned:
            case MatchTeamComparisonCricket.NoResult:     return value;
            default:                                      return MatchTeamComparisonCricket.Unknown;
            }
        }

        public int BroadcasterId1
        {
            get { return _data.GetInt32((int)MatchFieldIndex.fldBroadcaster); }
            set { _data.SetInt32((int)MatchFieldIndex.fldBroadcaster, value); }
        }

        public int BroadcasterId2
        {
            get { return _data.GetInt32((int)MatchFieldIndex.fldBroadcaster2); }
            set { _data.SetInt32((int)MatchFieldIndex.fldBroadcaster2, value); }
        }

        public int BroadcasterId3
        {
            get { return _data.GetInt32((int)MatchFieldIndex.fldBroadcaster3); }
            set { _data.SetInt32((int)MatchFieldIndex.fldBroadcaster3, value); }
        }

        /// <summary>
        /// Reads the three broadcaster fields into a new array on each access, so changing the
        /// returned array does not change the record.
        /// </summary>
        public int[] BroadcasterIds
        {
            get
            {
                return new[] { BroadcasterId1, BroadcasterId2, BroadcasterId3 };
            }
        }

        /// <summary>
        /// An index of 3 or more throws ArgumentOutOfRangeException; a negative index fails in the
        /// array lookup with IndexOutOfRangeException. Each mention of BroadcasterIds builds a
        /// fresh array, so the fields are read twice per call.
        /// </summary>
        public int BroadcasterIdByIndex(int index)
        {
            if (index >= BroadcasterIds.Length)
            {
                throw new ArgumentOutOfRangeException(String.Format("BroadcasterId index {0}", index));
            }

            return BroadcasterIds[index];
        }

        public int CuratorId
        {
            get { return _data.GetInt32((int)MatchFieldIndex.fldCurator); }
            set { _data.SetInt32((int)MatchFieldIndex.fldCurator, value); }
        }

        public int CoderId
        {
            get { return _data.GetInt32((int)MatchFieldIndex.fldCoder); }
            set { _data.SetInt32((int)MatchFieldIndex.fldCoder, value); }
        }

        /// <summary>
        /// Stored as a byte, so values run from 0 to 255.
        /// </summary>
        public byte CodingState
        {
            get { return _data.GetByte((int)MatchFieldIndex.fldCodingState); }
            set { _data.SetByte((int)MatchFieldIndex.fldCodingState, value); }
        }

        public int ReviewerId
        {
            get { return _data.GetInt32((int)MatchFieldIndex.fldReviewer); }
            set { _data.SetInt32((int)MatchFieldIndex.fldReviewer, value); }
        }

        public int Reviewer2Id
        {
            get { return _data.GetInt32((int)MatchFieldIndex.fldReviewer2); }
            set { _data.SetInt32((int)MatchFieldIndex.fldReviewer2, value); }
        }

        public int CitingCommissioner1Id
        {
            get { return _data.GetInt32((int)MatchFieldIndex.fldCitingCommissioner1); }
            set { _data.SetInt32((int)MatchFieldIndex.fldCitingCommissioner1, value); }
        }

        public int CitingCommissioner2Id
        {
            get { return _data.GetInt32((int)MatchFieldIndex.fldCitingCommissioner2); }
            set { _data.SetInt32((int)MatchFieldIndex.fldCitingCommissioner2, value); }
        }

        public int BallTypeId
        {
            get { return _data.GetInt32((int)MatchFieldIndex.fldBallType); }
            set { _data.SetInt32((int)MatchFieldIndex.fldBallType, value); }
        }

        /// <summary>
        /// Two slots addressed by a zero-based index, 0 or 1.
        /// </summary>
        private static readonly MatchFieldIndex[] _manOfMatchFieldIndexes = new[]
        {
            MatchFieldIndex.fldManOfMatch1,
            MatchFieldIndex.fldManOfMatch2
        };

        public static MatchFieldIndex[] GetManOfMatchFieldIndexes()
        {
            return Utilities.CloneFieldIndexArray(_manOfMatchFieldIndexes);
        }

        public void SetManOfMatchId(int index, int value)
        {
            _data.SetInt32((int)_manOfMatchFieldIndexes[index], value);
        }

        public int GetManOfMatchId(int index)
        {
            return _data.GetInt32((int)_manOfMatchFieldIndexes[index]);
        }

        /// <summary>
        /// Writes each point as "x,y" and joins the points with '~'; e.g. [(10,20),(30,40)] becomes
        /// "10,20~30,40". An empty array gives an empty string, which ConvertStringToXYs reads back
        /// as no points, while a null array makes Array.ConvertAll throw ArgumentNullException.
        /// </summary>
        private static string ConvertXYsToString(Tuple<int, int>[] value)
        {
            return String.Join("~", Array.ConvertAll(value, v => String.Format("{0},{1}", v.Item1, v.Item2)));
        }

        /// <summary>
        /// Null or empty text gives an empty array; otherwise each '~' piece must hold two
        /// comma-separated integers. A piece without a comma throws IndexOutOfRangeException,
        /// non-numeric text throws FormatException from Convert.ToInt32, and anything after a
        /// second comma is ignored.
        /// </summary>
        private Tuple<int, int>[] ConvertStringToXYs(string value)
        {
            if (String.IsNullOrEmpty(value))
            {
                return new Tuple<int, int>[0];
            }

            var points = value.Split('~');
            var results = new Tuple<int, int>[points.Length];
            for (var i = 0; i < points.Length; ++i)
            {
                var xyStrs = points[i].Split(',');
                results[i] = Tuple.Create(Convert.ToInt32(xyStrs[0]), Convert.ToInt32(xyStrs[1]));
            }

            return results;
        }

        /// <summary>
        /// Each get parses the stored string into a new array, so editing the returned array
        /// changes nothing; assign the property to store points.
        /// </summary>
        public Tuple<int, int>[] PitchXYs
        {
            get { return ConvertStringToXYs(_data.GetString((int)MatchFieldIndex.fldPitchXYs)); }
            set { _data.SetString((int)MatchFieldIndex.fldPitchXYs, ConvertXYsToString(value)); }
        }

        public Tuple<int, int>[] InnerCircleXYs
        {
            get { return ConvertStringToXYs(_data.GetString((int)MatchFieldIndex.fldInnerCircleXYs)); }
            set { _data.SetString((int)MatchFieldIndex.fldInnerCircleXYs, ConvertXYsToString(value)); }
        }

        public Tuple<int, int>[] BoundaryXYs
        {
            get { return ConvertStringToXYs(_data.GetString((int)MatchFieldIndex.fldBoundaryXYs)); }
            set { _data.SetString((int)MatchFieldIndex.fldBoundaryXYs, ConvertXYsToString(value)); }
        }

        /// <summary>
        /// Stored exactly as given; the setter does not convert the DateTime to UTC or check its
        /// Kind.
        /// </summary>
        public DateTime UpdateDateTimeUtc
        {
            get { return _data.GetDateTime((int)MatchFieldIndex.fldUpdateDateTimeUtc); }
            set { _data.SetDateTime((int)MatchFieldIndex.fldUpdateDateTimeUtc, value); }
        }

        public int UpdateLicenceNumber
        {
            get { return _data.GetInt32((int)MatchFieldIndex.fldUpdateLicenceNumber); }
            set { _data.SetInt32((int)MatchFieldIndex.fldUpdateLicenceNumber, value); }
        }

        public bool CodingRequired
        {
            get { return _data.GetBoolean((int)MatchFieldIndex.fldCodingRequired); }
            set { _data.SetBoolean((int)MatchFieldIndex.fldCodingRequired, value); }
        }

        public bool VideoIsExpected
        {
            get { return _data.GetBoolean((int)MatchFieldIndex.fldVideoIsExpected); }
            set { _data.SetBoolean((int)MatchFieldIndex.fldVideoIsExpected, value); }
        }

        /// <summary>
        /// Stored as a byte, limited to 0 to 255, as is TotalPitchesInBlock; no check ties the two
        /// together.
        /// </summary>
        public byte PitchNumberInBlock
        {
            get { return _data.GetByte((int)MatchFieldIndex.fldPitchNumberInBlock); }
            set { _data.SetByte((int)MatchFieldIndex.fldPitchNumberInBlock, value); }
        }

        public byte TotalPitchesInBlock
        {
            get { return _data.GetByte((int)MatchFieldIndex.fldTotalPitchesInBlock); }
            set { _data.SetByte((int)MatchFieldIndex.fldTotalPitchesInBlock, value); }
        }

        /// <summary>
        /// Stored as Int16, so each of the four boundary values is limited to -32768 to 32767.
        /// </summary>
        public short BoundaryDistanceCmsN
        {
            get { return _data.GetInt16((int)MatchFieldIndex.fldBoundaryDistanceCmsN); }
            set { _data.SetInt16((int)MatchFieldIndex.fldBoundaryDistanceCmsN, value); }
        }

        public short BoundaryDistanceCmsE
        {
            get { return _data.GetInt16((int)MatchFieldIndex.fldBoundaryDistanceCmsE); }
            set { _data.SetInt16((int)MatchFieldIndex.fldBoundaryDistanceCmsE, value); }
        }

        public short BoundaryDistanceCmsS
        {
            get { return _data.GetInt16((int)MatchFieldIndex.fldBoundaryDistanceCmsS); }
            set { _data.SetInt16((int)MatchFieldIndex.fldBoundaryDistanceCmsS, value); }
        }

        public short BoundaryDistanceCmsW
        {
            get { return _data.GetInt16((int)MatchFieldIndex.fldBoundaryDistanceCmsW); }
            set { _data.SetInt16((int)MatchFieldIndex.fldBoundaryDistanceCmsW, value); }
        }

        #region Static members

        /// <summary>
        /// e.g. "Alpha" and "Beta" give "Alpha v Beta"; string concatenation treats a null name as
        /// empty.
        /// </summary>
        public static string FormatDescription(string teamAName, string teamBName)
        {
            return teamAName + " v " + teamBName;
        }

        /// <summary>
        /// Adds the end date only when its calendar day differs from the start's, since .Date drops
        /// the time of day. No format provider is passed, so month abbreviations come from the
        /// current culture.
        /// </summary>
        public static string FormatDescriptionWithDate(string description, DateTime matchDateStart, DateTime matchDateEnd)
        {
            var result = description + " - " + matchDateStart.ToString("dd-MMM-yyyy");
            if (matchDateStart.Date != matchDateEnd.Date)
            {
                result += "-" + matchDateEnd.ToString("dd-MMM-yyyy");
            }

            return result;
        }

        /// <summary>
        /// Takes team A's result: each Won value gives 0, each Lost value gives 1, and every other
        /// value, including draws, ties and Unknown, gives -1, the same not-found value
        /// GetTeamIndex returns.
        /// </summary>
        public static int GetWinningMatchTeamIndex_Cricket(MatchResultCricket teamAMatchResult)
        {
            switch (teamAMatchResult)
            {
            case MatchResultCricket.WonOn1st:
            case MatchResultCricket.WonOutright:
            case MatchResultCricket.Won1Day:
            case MatchResultCricket.WonOnDuckworthLewis:
            case MatchResultCricket.WonOnForfeit:
            case MatchResultCricket.WonTwenty20:
            case MatchResultCricket.WonTheHundred:
                return 0;
            case MatchResultCricket.LostOn1st:
            case MatchResultCricket.LostOutright:
            case MatchResultCricket.Lost1Day:
            case MatchResultCricket.LostOnDuckworthLewis:
            case MatchResultCricket.LostOnForfeit:
            case MatchResultCricket.LostTwenty20:
            case MatchResultCricket.LostTheHundred:
                return 1;
            default:
                return -1;
            }
        }

        /// <summary>
        /// Worded from team A's result: LostOn1st and LostOutright say "Lost by" team A, while the
        /// other losses name team B as winner. Any value not listed gives an empty string.
        /// </summary>
        public static string GetMatchResultDescription_Cricket(MatchResultCricket matchResult, string teamAName, string teamBName)
        {
            switch (matchResult)
            {
            case MatchResultCricket.WonOn1st:              return "Won by " + teamAName + " on 1st Innings";
            case MatchResultCricket.WonOutright:           return "Won by " + teamAName + " outright";
            case MatchResultCricket.Won1Day:
            case MatchResultCricket.WonTwenty20:
            case MatchResultCricket.WonTheHundred:         return "Won by " + teamAName;
            case MatchResultCricket.WonOnDuckworthLewis:   return "Won by " + teamAName + " by DL";
            case MatchResultCricket.WonOnForfeit:          return "Won by " + teamAName + " on forfeit";
            case MatchResultCricket.LostOn1st:             return "Lost by " + teamAName + " on 1st Innings";
            case MatchResultCricket.LostOutright:          return "Lost by " + teamAName + " outright";
            case MatchResultCricket.Lost1Day:
            case MatchResultCricket.LostTwenty20:
            case MatchResultCricket.LostTheHundred:        return "Won by " + teamBName;
            case MatchResultCricket.LostOnDuckworthLewis:  return "Won by " + teamBName + " by DL";
            case MatchResultCricket.LostOnForfeit:         return "Won by " + teamBName + " on forfeit";
            case MatchResultCricket.Drawn:                 return "Match Drawn";
            case MatchResultCricket.Tied:                  return "Match Tied";
            case MatchResultCricket.Abandoned:             return "Match Abandoned";
            case MatchResultCricket.NoResult:              return "No Result";
            default:                                       return "";

            }
        }

        /// <summary>
        /// Gives a short label for each listed result and "Unknown" for anything else, Unknown
        /// included.
        /// </summary>
        public static string GetResultText_Cricket(MatchResultCricket value)
        {
            switch (value)
            {
            case MatchResultCricket.WonOn1st:                  return "Won on 1st";
            case MatchResultCricket.LostOn1st:                 return "Lost On 1st";
            case MatchResultCricket.WonOutright:               return "Won Outright";
            case MatchResultCricket.LostOutright:              return "Lost Outright";
            case MatchResultCricket.Won1Day:                   return "Won 1 Day";
            case MatchResultCricket.Lost1Day:                  return "Lost 1 Day";
            case MatchResultCricket.WonOnDuckworthLewis:       return "Won On Duckworth-Lewis";
            case MatchResultCricket.LostOnDuckworthLewis:      return "Lost On Duckworth-Lewis";
            case MatchResultCricket.WonOnForfeit:              return "Won On Forfeit";
            case MatchResultCricket.LostOnForfeit:             return "Lost On Forfeit";
            case MatchResultCricket.WonTwenty20:               return "Won T20";
            case MatchResultCricket.LostTwenty20:              return "Lost T20";
            case MatchResultCricket.WonTheHundred:             return "Won The Hundred";
            case MatchResultCricket.LostTheHundred:            return "Lost The Hundred";
            case MatchResultCricket.Drawn:                     return "Drawn";
            case MatchResultCricket.Tied:                      return "Tied";
            case MatchResultCricket.Abandoned:                 return "Abandoned";
            case MatchResultCricket.NoResult:                  return "No result";
            default:                                           return "Unknown";
            }
        }

        /// <summary>
        /// Same fallback as GetResultText_Cricket: values not listed map to "Unknown".
        /// </summary>
        public static string GetTeam1stComparisonText_Cricket(MatchTeamComparisonCricket value)
        {
            switch (value)
            {
                case MatchTeamComparisonCricket.Led:               return "Led";
                case MatchTeamComparisonCricket.Tied:              return "Tied";
                case MatchTeamComparisonCricket.Behind:            return "Behind";
                case MatchTeamComparisonCricket.Abandoned:         return "Abandoned";
                case MatchTeamComparisonCricket.NoResult:          return "No Result";
                default:                                           return "Unknown";
            }
        }

        /// <summary>
        /// Only ToBat and ToBowl have text; every other value, including an unset one, gives
        /// "Unknown".
        /// </summary>
        public static string GetTossDecisionText_Cricket(MatchTossDecisionCricket value)
        {
            switch (value)
            {
                case MatchTossDecisionCricket.ToBat:               return "To Bat";
                case MatchTossDecisionCricket.ToBowl:              return "To Bowl";
                default:                                           return "Unknown";
            }
        }

        /// <summary>
        /// Maps the five named closures to labels and any other value to "Unknown".
        /// </summary>
        public static string GetMatchClosureText_Cricket(MatchClosureCricket value)
        {
            switch (value)
            {
                case MatchClosureCricket.AllOut:                   return "All Out";
                case MatchClosureCricket.CompulsoryClosure:        return "Compulsory Closure";
                case MatchClosureCricket.Declared:                 return "Declared";
                case MatchClosureCricket.NotStarted:               return "Not Started";
                case MatchClosureCricket.Unfinished:               return "Unfinished";
                default:                                           return "Unknown";
            }
        }

        /// <summary>
        /// Builds a score such as wickets-runs; e.g. (3, 150, Declared) gives "3d-150", (4, 87,
        /// Unfinished) gives "4-87", and (10, 200, Unfinished) gives "200".
        /// </summary>
        public static string FormatInningDescription_Cricket(int wickets, int runs, MatchClosureCricket inningClosureId)
        {
            // An inning counts as not started when its closure is NotStarted, non-positive or
            // Constants.MatchClosureUnknown; such an inning gives empty text only when both
            // wickets and runs are 0, otherwise it is formatted like any other.
            if (inningClosureId == MatchClosureCricket.NotStarted ||
                (int)inningClosureId <= 0 ||
                inningClosureId == Constants.MatchClosureUnknown)
            {
                if (wickets == 0 && runs == 0)
                {
                    return String.Empty;
                }
            }

            string wicketsRunsStr;
            // Ten or more wickets, or an AllOut closure, shows the runs alone without a wickets
            // prefix, even if fewer than ten wickets were recorded.
            if (wickets >= 10 || inningClosureId == MatchClosureCricket.AllOut)
            {
                wicketsRunsStr = String.Empty;
            }
            else
            {
                wicketsRunsStr = wickets.ToString();
                if (inningClosureId == MatchClosureCricket.Declared)
                {
                    // The "d" sits between the wickets and the dash, e.g. "7d-320".
                    wicketsRunsStr += "d";
                }

                wicketsRunsStr += "-";
            }

            return wicketsRunsStr + runs;
        }

        /// <summary>
        /// A last ball of 0 or 6 counts as a completed over and shows the overs alone; otherwise
        /// the result is overs.ball, e.g. (12, 6) gives "12" and (12, 3) gives "12.3". The 6 is a
        /// literal and does not come from BallsPerOver_Cricket.
        /// </summary>
        public static string FormatOverBallDescription_Cricket(int overs, int lastBallInOver)
        {
            if (lastBallInOver == 6 || lastBallInOver == 0)
            {
                return overs.ToString();
            }
            
            return String.Format("{0}.{1}", overs, lastBallInOver);
        }
        #endregion

        #region Utility methods
        /// <summary>
        /// Serves as the converter GetAllExternalIds passes to Utilities.ConvertAll to turn the
        /// slot table into raw field numbers.
        /// </summary>
        private static int CastFieldIndexToInt(MatchFieldIndex index)
        {
            return (int)index;
        }
        #endregion
    }
}
