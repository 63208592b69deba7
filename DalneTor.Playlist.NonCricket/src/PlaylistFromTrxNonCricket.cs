/*
 * Turns a list of raw transaction records into playlist rows for non-cricket sports, one row per
 * record, in the same order as the input. The constructor stores sport-specific switches and a
 * shared entity cache. CreateRowsFromTrx prepares that cache once, then wraps each record in a Trx
 * and passes it, with those switches, to PopulateRowFromTrx. That method resolves match, club,
 * player, position, official, zone, stat type and qualifier names through the cache and writes
 * only the columns whose Supported flag is set. It builds the notes last, first through
 * PerformCustomNotesTemplateReplacements and then by column-key substitution over the finished
 * row, while GetQualifierValueFromPlaylistRow reads qualifier values back from a populated row
 * using the same static column-id tables.
 */
using DalneTor.Core;
using DalneTor.GameAnalysis;
using DalneTor.GameAnalysis.Metadata;
using DalneTor.Metadata;
using DalneTor.Utilities;
using DalneTor.Video;
using Match = DalneTor.GameAnalysis.Metadata.Match;
using Position = DalneTor.GameAnalysis.Metadata.Position;
using StatType = DalneTor.GameAnalysis.Metadata.StatType;
using Trx = DalneTor.GameAnalysis.Metadata.Trx;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace DalneTor.Playlist.NonCricket
{
    /// <summary>
    /// Per-row work is done by static methods that get every setting as an argument, so the only
    /// instance state that changes after construction is the column-key map, which is built on
    /// first use.
    /// </summary>
    public sealed class PlaylistFromTrxNonCricket : IPlaylistFromTrx
    {
        /// <summary>
        /// Lower bound of the inclusive range of transaction longs treated as qualifier slots. The
        /// loop in PopulateRowFromTrx starts at this value but indexes its arrays with a literal 2,
        /// so the two must stay equal.
        /// </summary>
        public const int QualifierLongNumberMin = 2;
        /// <summary>
        /// Upper bound of the inclusive qualifier range, giving 9 - 2 + 1 = 8 slots. That is the
        /// length of each per-row qualifier array and of each of the four column-id tables at the
        /// bottom of the class.
        /// </summary>
        public const int QualifierLongNumberMax = 9;

        /// <summary>
        /// Source of every id-to-name lookup made while populating rows. It is prepared with the
        /// full record list at the start of each CreateRowsFromTrx call, before any row is built.
        /// </summary>
        private readonly IPlaylistFromTrxNonCricketEntityCache _entityCache;
        /// <summary>
        /// Indexed by (int)PlaylistColumnId throughout, so the list needs an entry at every column
        /// id the row code reads. Each entry's Supported flag decides whether that column is
        /// written at all.
        /// </summary>
        private readonly IList<PlaylistColumn> _playlistColumns;
        /// <summary>
        /// When true, the call time columns and the $time$ note token take their milliseconds from
        /// the game clock instead of raw match time.
        /// </summary>
        private readonly bool _useGameClock;
        /// <summary>
        /// Only its Length is read here, to decide how many match extras are blanked on the
        /// placeholder match built for a match id of 0 or less.
        /// </summary>
        private readonly string[] _matchExtraLiterals;
        /// <summary>
        /// When false, the tackle value is stored as 0 and the $tackle$ note token, with its
        /// bracketed form, is removed.
        /// </summary>
        private readonly bool _useTackle;
        /// <summary>
        /// When false, the possession column is written as 0 whatever the transaction holds.
        /// </summary>
        private readonly bool _usesPossessions;
        /// <summary>
        /// When false, the ZoneId column is 0 and $zonedescription$ is blanked. The section and
        /// channel columns still look up the zone by id, since they do not check this flag.
        /// </summary>
        private readonly bool _usesZones;
        /// <summary>
        /// When false, DistanceOutGoal is written as 0 instead of being computed by the entity
        /// cache from the pitch X value.
        /// </summary>
        private readonly bool _supportsDistanceOut;
        /// <summary>
        /// Passed on to decide the GetMatchDate argument (true only for Hockey) and to
        /// PlayerScoreFromTrx.
        /// </summary>
        private readonly ProductNumber _productNumber;
        /// <summary>
        /// Passed to GetDefaultVideoFilename when a row has no called video filename from the match
        /// videos.
        /// </summary>
        private readonly char _periodChar;
        /// <summary>
        /// Never null after construction, because a null argument is stored as an empty string.
        /// </summary>
        private readonly string _notesTemplate;
        /// <summary>
        /// May be null. In that case both original row colours are written as 0.
        /// </summary>
        private readonly GetPlaylistRowColors _getRowColors;
        /// <summary>
        /// Keyed by stat type code. A matching value is spliced into the notes template in place of
        /// $eventdescription$ before the generic token replacements run.
        /// </summary>
        private readonly Dictionary<string, string> _statTypeCodeToDescriptionTemplate;
        /// <summary>
        /// Stays null until the first CreateRowsFromTrx call with at least one record, then holds
        /// the map for the life of the instance.
        /// </summary>
        private Dictionary<string, PlaylistColumnId> _playlistColumnKeyToId;

        /// <summary>
        /// Rejects null for the cache, the column list, the extras array and the
        /// description-template dictionary. notesTemplate and getRowColors may be null and are
        /// handled where they are used.
        /// </summary>
        public PlaylistFromTrxNonCricket(
            IPlaylistFromTrxNonCricketEntityCache entityCache,
            IList<PlaylistColumn> playlistColumns,
            bool useGameClock,
            string[] matchExtraLiterals,
            bool usesTackles,
            bool usesPossessions,
            bool usesZones,
            bool supportsDistanceOut,
            ProductNumber productNumber,
            char periodChar,
            string notesTemplate,
            Dictionary<string, string> statTypeCodeToDescriptionTemplate,
            GetPlaylistRowColors getRowColors)
        {
            if (entityCache == null)
                throw new ArgumentNullException(nameof(entityCache));
            if (playlistColumns == null)
                throw new ArgumentNullException(nameof(playlistColumns));
            if (matchExtraLiterals == null)
                throw new ArgumentNullException(nameof(matchExtraLiterals));
            if (statTypeCodeToDescriptionTemplate == null)
                throw new ArgumentNullException(nameof(statTypeCodeToDescriptionTemplate));

            _entityCache = entityCache;
            _playlistColumns = playlistColumns;
            _useGameClock = useGameClock;
            _matchExtraLiterals = matchExtraLiterals;
            _useTackle = usesTackles;
            _usesPossessions = usesPossessions;
            _usesZones = usesZones;
            _supportsDistanceOut = supportsDistanceOut;
            _productNumber = productNumber;
            _periodChar = periodChar;
            // A null template is stored as an empty string, so later Replace calls on it cannot
            // hit a null reference.
            _notesTemplate = (notesTemplate ?? string.Empty);
            _statTypeCodeToDescriptionTemplate = statTypeCodeToDescriptionTemplate;
            _getRowColors = getRowColors;
            // Left null on purpose so the map is built lazily from the stored columns inside
            // CreateRowsFromTrx.
            _playlistColumnKeyToId = null;
        }

        /// <summary>
        /// Returns one row per record, in input order, with row i numbered i + 1 for the
        /// $rownumber$ note token. An exception from any row, such as an unresolved match or
        /// player, ends the call and no partial array is returned.
        /// </summary>
        public PlaylistRow[] CreateRowsFromTrx(bool licenceeCanViewXYData, IList<RecordData> trxRecordData, IProgressLevel progressLevel)
        {
            if (trxRecordData == null)
                throw new ArgumentNullException(nameof(trxRecordData));
            // An empty list returns a new empty array before the column map is built, the cache is
            // prepared or the progress display is touched.
            if (trxRecordData.Count == 0)
                return new PlaylistRow[0];

            // The column-key map is built lazily on the first non-empty call and then reused. That
            // is safe because the column list is fixed at construction.
            if (_playlistColumnKeyToId == null)
                _playlistColumnKeyToId = PlaylistUtilities.LoadPlaylistColumnKeyToId(_playlistColumns);

            // Preparing the cache before the loop lets the per-row lookups hit preloaded entities.
            // It also resets the progress display, so the row-progress values are set after it.
            _entityCache.Prepare(trxRecordData, progressLevel);

            // The progress object is optional, and every use of it below is guarded against null.
            if (progressLevel != null)
            {
                progressLevel.Value = 0;
                // The maximum is the record count, so Value moves from 0 to Count across the loop.
                progressLevel.Maximum = trxRecordData.Count;
                progressLevel.Text = "Populating Rows...";
            }

            // Rows are stored by index, so the output array lines up with trxRecordData one to
            // one.
            var playlistRows = new PlaylistRow[trxRecordData.Count];
            for (var rowIndex = 0; rowIndex < trxRecordData.Count; rowIndex++)
            {
                // Progress is reported only every 128 rows, when the index has its low 7 bits
                // clear, to keep UI updates cheap.
                if (progressLevel != null && ((rowIndex & 127) == 0))
                {
                    // Value holds the 0-based index while the text shows the 1-based row. For
                    // example, at index 256 of 1000 the bar value is 256 and the text reads "257
                    // of 1000".
                    progressLevel.Value = rowIndex;
                    progressLevel.Text = "Populating Rows (" + (rowIndex + 1) + " of " + trxRecordData.Count + ")...";
                }

                // Each record gets its own Trx wrapper, and every field PopulateRowFromTrx reads
                // comes through it.
                var trx = new Trx(trxRecordData[rowIndex]);

                // A fresh store per row keeps column values from one record from leaking into the
                // next row.
                var row = new PlaylistRow(new PlaylistRowStoreArray());

                // The 1-based row number is passed here. The instance fields are handed over as
                // arguments so the populating method can stay static.
                PopulateRowFromTrx(row,
                    (rowIndex + 1),
                    trx,
                    _productNumber,
                    _playlistColumns,
                    _useTackle,
                    _usesPossessions,
                    _useGameClock,
                    _usesZones,
                    _supportsDistanceOut,
                    _matchExtraLiterals,
                    _periodChar,
                    _notesTemplate,
                    _statTypeCodeToDescriptionTemplate,
                    _getRowColors,
                    _entityCache,
                    _playlistColumnKeyToId);

                playlistRows[rowIndex] = row;
            }

            if (progressLevel != null)
            {
                // The last progress update inside the loop falls on the last multiple of 128, so
                // the value is set to Maximum here to show completion.
                progressLevel.Value = progressLevel.Maximum;
            }

            return playlistRows;
        }

        /// <summary>
        /// Fills one row in a fixed order: match-level data or a placeholder, then stat type and
        /// names, then plain columns, qualifiers, camera offsets, coordinates, match details, mark
        /// points, colours and finally notes. It throws InvalidOperationException for an unresolved
        /// positive match id, either of that match's clubs, or a positive player id other than
        /// FP.UnknownId. It throws ArgumentOutOfRangeException for a trigger-area qualifier on an
        /// unexpected long.
        /// </summary>
        private static void PopulateRowFromTrx(PlaylistRow row,
            int rowNumber,
            DalneTor.GameAnalysis.Metadata.Trx trx,
            ProductNumber productNumber,
            IList<PlaylistColumn> playlistColumns,
            bool useTackle,
            bool usePossession,
            bool useGameClock,
            bool useZone,
            bool useDistanceOut,
            string[] matchExtraLiterals,
            char periodChar,
            string notesTemplate,
            Dictionary<string, string> statTypeCodeToDescriptionTemplate,
            GetPlaylistRowColors getRowColors,
            IPlaylistFromTrxNonCricketEntityCache entityCache,
            Dictionary<string, PlaylistColumnId> playlistColumnKeyToId)
        {
            // Transaction fields are read once into locals, and the blocks below use these copies.
            var matchId = trx.MatchId;
            var callNumber = trx.CallNumber;
            var trxId = trx.Id;
            var periodId = trx.PeriodId;
            var zoneId = trx.ZoneId;
            var statTypeCode = trx.TrxType;
            var clubId = trx.ClubId;
            var playerId = trx.PlayerId;
            var positionId = trx.PositionKey;
            var officialId = trx.OfficialId;
            var millisecs = trx.Millisecs;
            // Both locals get the same value in each branch below. displayMillisecs feeds the
            // $time$ note and secondsToCall feeds the CallTime columns.
            int displayMillisecs;
            int secondsToCall;
            // The game clock drives the call time and the $time$ note. The match time column and
            // the video mark points always use raw match milliseconds.
            if (useGameClock)
            {
                displayMillisecs = trx.GameMillisecs;
                secondsToCall = displayMillisecs;
            }
            else
            {
                displayMillisecs = millisecs;
                secondsToCall = millisecs;
            }
            var distanceCms = trx.DistanceCms;
            // Tackle and possession are zeroed here, so both the columns and the notes see 0 when
            // the sport does not use them.
            var tackle = useTackle ? trx.Tackle : 0;
            var possession = (usePossession ? trx.Possession : 0);
            var freeReasonId = trx.FreeReasonId;
            string calledVideoFilename;
            double calledVideoStartSecs;
            Match match;
            // Slot i holds the name of match.GetTeamId(i), so a team index from GetTeamIndex can
            // be used directly to pick a name.
            var teamNames = new string[2];
            DateTime matchDateTime;
            string matchDescription;
            DateTime tod;

            // video time-to is = trx.Millisecs + 1000* (latCamOffsetTimeToSecs[periodId])
            var latCamOffsetTimeToSecs = new double[6, 7];
            // The first index is the camera angle minus 1, and the second is the period or video
            // sequence number. Column 0 stays 0, and columns 1 to 6 start at 10 seconds until a
            // match video overrides them.
            for (var angleIndex = 0; angleIndex < 6; angleIndex++)
            {
                latCamOffsetTimeToSecs[angleIndex, 0] = 0;
                for (var periodIndex = 1; periodIndex <= 6; periodIndex++)
                    latCamOffsetTimeToSecs[angleIndex, periodIndex] = 10;
            }

            // A match id above 0 must resolve to an existing match and both of its clubs,
            // otherwise the conversion throws. A match id of 0 or less builds a placeholder match
            // with "Unknown" names and unknown dates.
            if (matchId > 0)
            {
                // Lookups for a real match must succeed; unlike the club, position and official
                // lookups for the event itself, there is no fallback here.
                match = entityCache.TryGetMatchById(matchId);
                if (match == null)
                    throw new InvalidOperationException("Match not found = " + matchId);

                // Both team slots are resolved before the description is built, so a missing club
                // for either side stops the conversion.
                for (var i = 0; i < 2; i++)
                {
                    var teamId = match.GetTeamId(i);
                    var clubName = entityCache.TryGetClubNameById(teamId);
                    if (clubName == null)
                        throw new InvalidOperationException("Club not found = " + teamId);
                    teamNames[i] = clubName;
                }

                // Hockey passes true to GetMatchDate. The same date is used for both the start and
                // end of the description.
                matchDateTime = match.GetMatchDate(productNumber == ProductNumber.Hockey);
                // The description is built from the two club names in team-index order, with the
                // match date passed as both date arguments.
                matchDescription = Match.FormatDescriptionWithDate(
                    Match.FormatDescription(teamNames[0], teamNames[1]),
                    matchDateTime,
                    matchDateTime);

                // Index 0 is never written by the video loop, because sequence numbers start at 1.
                // Every slot starts empty, so an unmatched period falls through to the default
                // filename.
                var perPeriodVideoFilename = new string[7];
                for (var periodIndex = 0; periodIndex <= 6; periodIndex++)
                    perPeriodVideoFilename[periodIndex] = "";

                // A null result leaves every period's filename empty and every offset at its 10
                // second default.
                var matchVideos = entityCache.TryGetMatchVideosById(matchId);
                if (matchVideos != null)
                {
                    foreach (var ass in matchVideos)
                    {
                        // Only angles and sequence numbers from 1 to 6 fit the offset table and
                        // filename array, so anything outside that range is skipped instead of
                        // overflowing them. If two videos share an angle and sequence number, the
                        // later one in the list wins.
                        if ((ass.Angle > 0) && (ass.Angle <= 6) && (ass.VideoSeqNo > 0) && (ass.VideoSeqNo <= 6))
                        {
                            // Only angle 1 supplies the called video filename for each period,
                            // while every angle supplies an offset. Offset is in milliseconds, so
                            // 2500 becomes 2.5 seconds.
                            if (ass.Angle == 1)
                                perPeriodVideoFilename[ass.VideoSeqNo] = ass.Filename;

                            // For example, an angle-3 video with sequence 2 and offset -1500
                            // stores -1.5 at [2, 2], which the
                            // CalledVideoTimeToFrontBatsmanCamera2 column later shows.
                            latCamOffsetTimeToSecs[ass.Angle - 1, ass.VideoSeqNo] = ass.Offset / 1000.0;
                        }
                    }
                }

                // Out-of-range periods fall back to an empty filename and a zero start. The empty
                // filename is later replaced by the default name built from match, period
                // character and period.
                if ((periodId > 0) && (periodId <= 6))
                {
                    // The start offset comes from the angle-1 row only, matching the angle that
                    // supplies the filename.
                    calledVideoFilename = perPeriodVideoFilename[periodId];
                    calledVideoStartSecs = latCamOffsetTimeToSecs[0, periodId];
                }
                else
                {
                    calledVideoFilename = "";
                    calledVideoStartSecs = 0;
                }

                // Time of day is worked out only for a resolved match. The placeholder path uses
                // FP.UnknownDate.
                tod = trx.CalculateTod(match);
            }
            else
            {
                // Only the fields this method reads by name are set here. Venue, winner, toss,
                // coder and reviewer ids keep whatever the Match constructor gives them.
                match = new Match();
                match.MatchId = matchId;
                match.RoundId = 0;
                match.Caller = "";
                match.Recorder = "";

                calledVideoFilename = "";
                calledVideoStartSecs = 0;
                teamNames[0] = "Unknown";
                teamNames[1] = "Unknown";
                matchDateTime = FP.UnknownDate;
                matchDescription = "Unknown";
                // Extras are blanked for exactly matchExtraLiterals.Length slots, so the
                // MatchExtra1 to MatchExtra5 columns read empty strings for the placeholder when
                // that length covers them.
                for (var i = 0; i < matchExtraLiterals.Length; i++)
                    match.SetExtraByIndex(i, "");

                tod = FP.UnknownDate;
            }

            var statType = entityCache.TryGetStatTypeByCode(statTypeCode);
            if (statType == null)
            {
                statType = new StatType();
                statType.Code = statTypeCode;
                statType.Description = "";
                statType.LeadInMillisecs = 5000;
                statType.LeadOutMillisecs = 10000;
            }

            // Unlike the player, an unresolved club never throws. Ids of 0 or less and failed
            // lookups both give "Unknown", and this name is also the player name used when there
            // is no player.
            var clubName2 = "Unknown";
            if (clubId > 0)
            {
                clubName2 = entityCache.TryGetClubNameById(clubId);
                if (clubName2 == null)
                    clubName2 = "Unknown";
            }

            var playerName = "";
            // Player id 28 is handled like "no player", as it is for qualifier, venue, winning
            // team, toss, coder and reviewer ids, and the row shows the team name in its place.
            // Any other positive id must resolve, otherwise the whole conversion throws.
            if ((playerId <= 0) || (playerId == FP.UnknownId))
                playerName = clubName2;
            else
            {
                // This is the only name lookup for the event itself that throws when it misses.
                // Club, position, official, zone and free-reason lookups fall back to a default
                // instead.
                playerName = entityCache.TryGetPlayerNameById(playerId);
                if (playerName == null)
                    throw new InvalidOperationException("Player not found = " + playerId);
            }

            // These defaults stay for ids of 0 or less and for ids the cache cannot find.
            var positionCode = "UNKN";
            var positionDescription = "Unknown";
            if (positionId > 0)
            {
                var position = entityCache.TryGetPositionById(positionId);
                if (position != null)
                {
                    positionCode = position.PositionCode;
                    positionDescription = position.Description;
                }
            }

            // Zero, negative and unresolved official ids all show "Unknown" in the column and in
            // the $refereename$ note token.
            var officialName = "Unknown";
            if (officialId > 0)
            {
                officialName = entityCache.TryGetOfficialNameById(officialId);
                if (officialName == null)
                    officialName = "Unknown";
            }

            // The same defaulted name feeds both the VideoFilename and StreamFilename columns.
            var calledVideoFilenameWithDefault = (string.IsNullOrEmpty(calledVideoFilename))
                    ? PlaylistNonCricket.GetDefaultVideoFilename(matchId, periodChar, periodId)
                    : calledVideoFilename;

            if (playlistColumns[(int)PlaylistColumnId.VideoFilename].Supported)
                row.SetString(PlaylistColumnId.VideoFilename, calledVideoFilenameWithDefault);

            // Pre-roll and post-roll are fixed at 1.0 for every row. They are separate from the
            // stat type lead-in and lead-out used for mark points.
            if (playlistColumns[(int)PlaylistColumnId.PostRoll].Supported)
                row.SetDouble(PlaylistColumnId.PostRoll, 1.0);

            if (playlistColumns[(int)PlaylistColumnId.PreRoll].Supported)
                row.SetDouble(PlaylistColumnId.PreRoll, 1.0);

            if (playlistColumns[(int)PlaylistColumnId.StreamFilename].Supported)
                row.SetString(PlaylistColumnId.StreamFilename, calledVideoFilenameWithDefault);

            // Every row is tagged with the Call sequence type, stored as its integer value.
            if (playlistColumns[(int)PlaylistColumnId.StreamSeqNo].Supported)
                row.SetInt32(PlaylistColumnId.StreamSeqNo, (int)VideoSequenceType.Call);

            if (playlistColumns[(int)PlaylistColumnId.PeriodNumber].Supported)
            {
                // Negative ids are stored as 0 for the period, club, player and official columns.
                var periodNumber = (periodId >= 0) ? periodId : 0;
                row.SetInt32(PlaylistColumnId.PeriodNumber, periodNumber);

                // The period start time is nested under PeriodNumber, so it is written only when
                // both columns are supported.
                if (playlistColumns[(int)PlaylistColumnId.CalledVideoTimeOfPeriodStart].Supported)
                    row.SetDouble(PlaylistColumnId.CalledVideoTimeOfPeriodStart, calledVideoStartSecs);
            }

            if (playlistColumns[(int)PlaylistColumnId.MatchId].Supported)
                row.SetInt32(PlaylistColumnId.MatchId, matchId);

            if (playlistColumns[(int)PlaylistColumnId.CallNumber].Supported)
                row.SetInt32(PlaylistColumnId.CallNumber, callNumber);

            if (playlistColumns[(int)PlaylistColumnId.MatchDateTime].Supported)
                row.SetDateTime(PlaylistColumnId.MatchDateTime, matchDateTime);

            if (playlistColumns[(int)PlaylistColumnId.MatchDescription].Supported)
                row.SetString(PlaylistColumnId.MatchDescription, matchDescription);

            if (playlistColumns[(int)PlaylistColumnId.RoundId].Supported)
                row.SetInt32(PlaylistColumnId.RoundId, match.RoundId);

            // Writes the -1 and "Unknown" defaults first, so the club block below only has to
            // overwrite them when the opposition can be resolved.
            if (playlistColumns[(int)PlaylistColumnId.OppositionClubId].Supported)
            {
                row.SetInt32(PlaylistColumnId.OppositionClubId, -1);
                if (playlistColumns[(int)PlaylistColumnId.OppositionClubName].Supported)
                    row.SetString(PlaylistColumnId.OppositionClubName, "Unknown");
            }

            if (playlistColumns[(int)PlaylistColumnId.ClubId].Supported)
            {
                // For example, a club id of -3 is stored as 0, while the club name used elsewhere
                // was already "Unknown" for any id of 0 or less.
                var clubIdFixed = (clubId >= 0) ? clubId : 0;
                row.SetInt32(PlaylistColumnId.ClubId, clubIdFixed);

                if (playlistColumns[(int)PlaylistColumnId.ClubNameOrOppositionTeam].Supported)
                {
                    // Opposition is only resolved when the team belongs to the match. The other
                    // team's index is found by flipping 0 and 1 with XOR. Until then the row keeps
                    // the -1 and "Unknown" defaults set above.
                    if (playlistColumns[(int)PlaylistColumnId.OppositionClubId].Supported && (clubId > 0))
                    {
                        // GetTeamIndex gives a negative index when the club is not one of the
                        // match's teams, and in that case the defaults written above stay.
                        var index = match.GetTeamIndex(clubId, false);
                        if (index >= 0)
                        {
                            var otherTeamIndex = index ^ 1;
                            row.SetInt32(PlaylistColumnId.OppositionClubId, match.GetTeamId(otherTeamIndex));

                            if (playlistColumns[(int)PlaylistColumnId.OppositionClubName].Supported)
                                row.SetString(PlaylistColumnId.OppositionClubName, teamNames[otherTeamIndex]);
                        }
                    }

                    // The event team's own name is written whether or not an opposition was found.
                    row.SetString(PlaylistColumnId.ClubNameOrOppositionTeam, clubName2);
                }
            }

            if (playlistColumns[(int)PlaylistColumnId.PlayerId].Supported)
            {
                // Player ids are clamped for the column only. The jumper and name logic above and
                // below use the raw id.
                var playerIdFixed = (playerId >= 0) ? playerId : 0;
                row.SetInt32(PlaylistColumnId.PlayerId, playerIdFixed);

                if (playlistColumns[(int)PlaylistColumnId.PlayerName].Supported)
                    row.SetString(PlaylistColumnId.PlayerName, playerName);
            }

            // Position ids are written unclamped, unlike the period, club, player and official
            // ids.
            if (playlistColumns[(int)PlaylistColumnId.PositionId].Supported)
                row.SetInt32(PlaylistColumnId.PositionId, positionId);

            if (playlistColumns[(int)PlaylistColumnId.PositionCode].Supported)
                row.SetString(PlaylistColumnId.PositionCode, positionCode);

            if (playlistColumns[(int)PlaylistColumnId.PositionDescription].Supported)
                row.SetString(PlaylistColumnId.PositionDescription, positionDescription);

            if (playlistColumns[(int)PlaylistColumnId.OfficialId].Supported)
            {
                var officialIdFixed = (officialId >= 0) ? officialId : 0;
                row.SetInt32(PlaylistColumnId.OfficialId, officialIdFixed);

                if (playlistColumns[(int)PlaylistColumnId.OfficialName].Supported)
                    row.SetString(PlaylistColumnId.OfficialName, officialName);
            }

            if (playlistColumns[(int)PlaylistColumnId.ZoneId].Supported)
            {
                // Zone ids are zeroed when zones are switched off for this sport.
                var zoneIdFixed = ((useZone) && (zoneId > 0)) ? zoneId : 0;
                row.SetInt32(PlaylistColumnId.ZoneId, zoneIdFixed);
            }

            // The three description columns share one zone lookup, done only when at least one of
            // them is supported.
            var useSectionDescription = playlistColumns[(int)PlaylistColumnId.SectionAndChannelDescription].Supported;
            var useSectionOnlyDescription = playlistColumns[(int)PlaylistColumnId.SectionDescription].Supported;
            var useChannelOnlyDescription = playlistColumns[(int)PlaylistColumnId.ChannelDescription].Supported;
            if (useSectionDescription || useSectionOnlyDescription || useChannelOnlyDescription)
            {
                Zone zone;
                // The lookup ignores the zone switch, so section and channel text can appear even
                // when the ZoneId column is zeroed.
                if (zoneId > 0)
                    zone = entityCache.TryGetZoneById(zoneId);
                else
                    zone = null;

                if (useSectionDescription)
                {
                    string sectionDescription;
                    if (zone == null)
                        sectionDescription = "Unknown";
                    else
                        sectionDescription = zone.SectionDescription + " " + zone.ChannelDescription;
                    row.SetString(PlaylistColumnId.SectionAndChannelDescription, sectionDescription);
                }

                if (useSectionOnlyDescription)
                {
                    string sectionDescriptionOnly;
                    if (zone == null)
                        sectionDescriptionOnly = "Unknown";
                    else
                        sectionDescriptionOnly = zone.SectionDescription;
                    row.SetString(PlaylistColumnId.SectionDescription, sectionDescriptionOnly);
                }

                if (useChannelOnlyDescription)
                {
                    string channelDescriptionOnly;
                    if (zone == null)
                        channelDescriptionOnly = "Unknown";
                    else
                        channelDescriptionOnly = zone.ChannelDescription;
                    row.SetString(PlaylistColumnId.ChannelDescription, channelDescriptionOnly);
                }
            }

            if (playlistColumns[(int)PlaylistColumnId.TrxId].Supported)
                row.SetInt32(PlaylistColumnId.TrxId, trxId);

            if (playlistColumns[(int)PlaylistColumnId.CallTime].Supported)
            {
                // Negative times are clamped to 0 before being converted from milliseconds to
                // seconds. For example, 65000 ms gives 65.0 s.
                var secondsToCallFixed = (secondsToCall >= 0) ? (secondsToCall / 1000.0) : 0;
                row.SetDouble(PlaylistColumnId.CallTime, secondsToCallFixed);

                if (playlistColumns[(int)PlaylistColumnId.CallTimeText].Supported)
                    row.SetString(PlaylistColumnId.CallTimeText, DXTimeFormatter.FormatTime(TimeSpan.FromSeconds(secondsToCallFixed), false));
            }

            if (playlistColumns[(int)PlaylistColumnId.CallIntervalMins].Supported)
                row.SetInt32(PlaylistColumnId.CallIntervalMins, trx.GameIntervalMins(300));

            if (playlistColumns[(int)PlaylistColumnId.MatchTime].Supported)
            {
                // Match time always comes from raw milliseconds, so with the game clock on it can
                // differ from CallTime. Negative values clamp to 0 the same way.
                var matchTimeSecs = (millisecs >= 0) ? (millisecs / 1000.0) : 0;
                row.SetDouble(PlaylistColumnId.MatchTime, matchTimeSecs);

                if (playlistColumns[(int)PlaylistColumnId.MatchTimeText].Supported)
                    row.SetString(PlaylistColumnId.MatchTimeText, DXTimeFormatter.FormatTime(TimeSpan.FromSeconds(matchTimeSecs), false));
            }

            if (playlistColumns[(int)PlaylistColumnId.MatchIntervalMins].Supported)
                row.SetInt32(PlaylistColumnId.MatchIntervalMins, trx.IntervalMins(300));

            if (playlistColumns[(int)PlaylistColumnId.TOD].Supported)
            {
                // Hour and minute are taken from the same time of day, so for the placeholder
                // match they come from FP.UnknownDate.
                row.SetDateTime(PlaylistColumnId.TOD, tod);
                row.SetInt32(PlaylistColumnId.HourOfDayFromTOD, tod.Hour);
                row.SetInt32(PlaylistColumnId.MinuteOfDayFromTOD, tod.Minute);
            }

            if (playlistColumns[(int)PlaylistColumnId.DistanceInMetres].Supported)
            {
                // Centimetres are rounded to whole metres using .NET's default banker's rounding,
                // so 250 cm gives 2 m and 350 cm gives 4 m.
                row.SetInt32(PlaylistColumnId.DistanceInMetres, (int)Math.Round(distanceCms / 100.0));
            }

            // Uses the current culture's decimal separator, unlike the invariant formatting used
            // for qualifier values.
            if (playlistColumns[(int)PlaylistColumnId.Distance2Decimals].Supported)
                row.SetString(PlaylistColumnId.Distance2Decimals, (distanceCms / 100.0).ToString("#0.00"));

            if (playlistColumns[(int)PlaylistColumnId.FreeReasonId].Supported)
            {
                // The free reason id is stored as read, without clamping.
                row.SetInt32(PlaylistColumnId.FreeReasonId, freeReasonId);

                if (playlistColumns[(int)PlaylistColumnId.FreeReasonDescription].Supported)
                {
                    var freeReasonDescription = "";
                    // Only positive ids are looked up, and a missing description becomes an empty
                    // string rather than "Unknown".
                    if (freeReasonId > 0)
                    {
                        freeReasonDescription = entityCache.TryGetFreeReasonDescriptionById(freeReasonId);
                        if (freeReasonDescription == null)
                            freeReasonDescription = "";
                    }

                    row.SetString(PlaylistColumnId.FreeReasonDescription, freeReasonDescription);
                }
            }

            if (playlistColumns[(int)PlaylistColumnId.Tackle].Supported)
                row.SetInt32(PlaylistColumnId.Tackle, tackle);

            if (playlistColumns[(int)PlaylistColumnId.Possession].Supported)
                row.SetInt32(PlaylistColumnId.Possession, possession);

            if (playlistColumns[(int)PlaylistColumnId.Code].Supported)
            {
                row.SetString(PlaylistColumnId.Code, statTypeCode);

                if (playlistColumns[(int)PlaylistColumnId.CodeDescription].Supported)
                    row.SetString(PlaylistColumnId.CodeDescription, statType.Description);
            }

            // qualifierIds and qualifierValueIds are filled for every slot. The two description
            // arrays are filled only when their column is supported and otherwise stay null for
            // the notes step.
            var qualifierIds = new int[8];
            var qualifierDescriptionIds = new string[8];
            var qualifierValueIds = new int[8];
            var qualifierValueDescriptions = new string[8];

            for (var qualiferLongNumber = PlaylistFromTrxNonCricket.QualifierLongNumberMin; qualiferLongNumber <= PlaylistFromTrxNonCricket.QualifierLongNumberMax; qualiferLongNumber++)
            {
                // An id above 0 means the stat type defines a qualifier on this long. Every column
                // and token below treats 0 or less as "no qualifier".
                var qualifierId = statType.GetQualifier(qualiferLongNumber);
                // The four qualifier arrays and the column-id tables are indexed by long number
                // minus 2. They hold eight slots, matching QualifierLongNumberMin and
                // QualifierLongNumberMax (2..9), so changing those limits means resizing every
                // table.
                qualifierIds[qualiferLongNumber - 2] = qualifierId;

                var columnId = QualifierIdColumnIds[qualiferLongNumber - 2];
                if (playlistColumns[(int)columnId].Supported)
                    row.SetString(columnId, (qualifierId > 0) ? qualifierId.ToString(CultureInfo.InvariantCulture) : "-");

                columnId = PlaylistFromTrxNonCricket.QualifierDescriptionColumnIds[qualiferLongNumber - 2];
                if (playlistColumns[(int)columnId].Supported)
                {                    
                    var qualifierDescription = "-";
                    if (qualifierId > 0)
                    {
                        // A failed description lookup shows "-", the same text as a slot with no
                        // qualifier.
                        qualifierDescription = entityCache.TryGetQualifierDescriptionById(qualifierId);
                        if (qualifierDescription == null)
                            qualifierDescription = "-";
                    }

                    qualifierDescriptionIds[qualiferLongNumber - 2] = qualifierDescription;
                    row.SetString(columnId, qualifierDescription);
                }

                columnId = PlaylistFromTrxNonCricket.QualifierValueColumnIds[qualiferLongNumber - 2];
                // The value is only read when the stat type defines a qualifier on that long, and
                // zero is used otherwise. This keeps template value ids consistent with the "-"
                // shown in the columns.
                var trxQualifierValue = (qualifierId > 0) ? trx.GetLongByNumber(qualiferLongNumber) : 0;
                qualifierValueIds[qualiferLongNumber - 2] = trxQualifierValue;
                if (playlistColumns[(int)columnId].Supported)
                {
                    // Reads the same long as trxQualifierValue above, so the column text and the
                    // note value id agree. For example, long 5 holding 12 on a defined qualifier
                    // gives "12".
                    var valueString = (qualifierId > 0) ? trx.GetLongByNumber(qualiferLongNumber).ToString(CultureInfo.InvariantCulture) : "-";
                    row.SetString(columnId, valueString);
                }

                columnId = PlaylistFromTrxNonCricket.QualifierValueDescriptionColumnIds[qualiferLongNumber - 2];
                if (playlistColumns[(int)columnId].Supported)
                {
                    var qualifierValueDescription = "-";
                    if (qualifierId > 0)
                    {
                        // The value description is looked up by the qualifier id together with the
                        // raw long value.
                        qualifierValueDescription = entityCache.TryGetQualifierValueDescriptionByIds(qualifierId, trx.GetLongByNumber(qualiferLongNumber));
                        if (qualifierValueDescription == null)
                            qualifierValueDescription = "-";
                    }
                    qualifierValueDescriptions[qualiferLongNumber - 2] = qualifierValueDescription;      
                    row.SetString(columnId, qualifierValueDescription);
                }
            }

            if (playlistColumns[(int)PlaylistColumnId.JumperNo].Supported)
            {
                var jumperNo = 0;

                // Player id 28 never gets a jumper number. A number of 0 or less shows as blank.
                if ((matchId > 0) && (clubId > 0) && (playerId > 0))
                {
                    if (playerId != FP.UnknownId)
                        jumperNo = entityCache.TryGetMatchPlayerJumperNumber(matchId, playerId);
                }

                var jumperNoText = (jumperNo > 0) ? jumperNo.ToString() : "";
                row.SetString(PlaylistColumnId.JumperNo, jumperNoText);
            }

            if (playlistColumns[(int)PlaylistColumnId.PlayerScore].Supported)
            {
                // Long 4 is read whether or not the stat type defines a qualifier on it, and it is
                // converted using the product number.
                var rawPlayerScore = trx.GetLongByNumber(4);
                row.SetString(PlaylistColumnId.PlayerScore, PlaylistNonCricket.PlayerScoreFromTrx(productNumber, rawPlayerScore));
            }

            // Now Section for Custom Playlist Columns

            if (playlistColumns[(int)PlaylistColumnId.SetCustomOrder].Supported)
            {
                // The custom order column starts empty for every generated row.
                row.SetString(PlaylistColumnId.SetCustomOrder, "");
            }

            // Each camera column reads the angle row (angle minus 1) and the sequence column.
            // Unnumbered names read sequence 1 and names ending in n read sequence n. For example,
            // an angle-2, sequence-4 video with offset 3000 ms makes
            // CalledVideoTimeToBehindBatsmanCamera4 show 3.0. Unmatched cells keep the 10 second
            // default.
            if (playlistColumns[(int)PlaylistColumnId.CalledVideoTimeToLatCamera].Supported)
                row.SetDouble(PlaylistColumnId.CalledVideoTimeToLatCamera, latCamOffsetTimeToSecs[0, 1]);

            if (playlistColumns[(int)PlaylistColumnId.CalledVideoTimeToBehindBatsmanCamera].Supported)
                row.SetDouble(PlaylistColumnId.CalledVideoTimeToBehindBatsmanCamera, latCamOffsetTimeToSecs[1, 1]);

            if (playlistColumns[(int)PlaylistColumnId.CalledVideoTimeToFrontBatsmanCamera].Supported)
                row.SetDouble(PlaylistColumnId.CalledVideoTimeToFrontBatsmanCamera, latCamOffsetTimeToSecs[2, 1]);

            if (playlistColumns[(int)PlaylistColumnId.CalledVideoTimeToLatFieldingCamera].Supported)
                row.SetDouble(PlaylistColumnId.CalledVideoTimeToLatFieldingCamera, latCamOffsetTimeToSecs[3, 1]);

            if (playlistColumns[(int)PlaylistColumnId.CalledVideoTimeToBehindKeeperCamera].Supported)
                row.SetDouble(PlaylistColumnId.CalledVideoTimeToBehindKeeperCamera, latCamOffsetTimeToSecs[4, 1]);

            if (playlistColumns[(int)PlaylistColumnId.CalledVideoTimeToTramlineCamera].Supported)
                row.SetDouble(PlaylistColumnId.CalledVideoTimeToTramlineCamera, latCamOffsetTimeToSecs[5, 1]);

            // The numbered groups repeat the same six angle rows for sequences 2 to 6.
            if (playlistColumns[(int)PlaylistColumnId.CalledVideoTimeToLatCamera2].Supported)
                row.SetDouble(PlaylistColumnId.CalledVideoTimeToLatCamera2, latCamOffsetTimeToSecs[0, 2]);

            if (playlistColumns[(int)PlaylistColumnId.CalledVideoTimeToBehindBatsmanCamera2].Supported)
                row.SetDouble(PlaylistColumnId.CalledVideoTimeToBehindBatsmanCamera2, latCamOffsetTimeToSecs[1, 2]);

            if (playlistColumns[(int)PlaylistColumnId.CalledVideoTimeToFrontBatsmanCamera2].Supported)
                row.SetDouble(PlaylistColumnId.CalledVideoTimeToFrontBatsmanCamera2, latCamOffsetTimeToSecs[2, 2]);

            if (playlistColumns[(int)PlaylistColumnId.CalledVideoTimeToLatFieldingCamera2].Supported)
                row.SetDouble(PlaylistColumnId.CalledVideoTimeToLatFieldingCamera2, latCamOffsetTimeToSecs[3, 2]);

            if (playlistColumns[(int)PlaylistColumnId.CalledVideoTimeToBehindKeeperCamera2].Supported)
                row.SetDouble(PlaylistColumnId.CalledVideoTimeToBehindKeeperCamera2, latCamOffsetTimeToSecs[4, 2]);

            if (playlistColumns[(int)PlaylistColumnId.CalledVideoTimeToTramlineCamera2].Supported)
                row.SetDouble(PlaylistColumnId.CalledVideoTimeToTramlineCamera2, latCamOffsetTimeToSecs[5, 2]);

            if (playlistColumns[(int)PlaylistColumnId.CalledVideoTimeToLatCamera3].Supported)
                row.SetDouble(PlaylistColumnId.CalledVideoTimeToLatCamera3, latCamOffsetTimeToSecs[0, 3]);

            if (playlistColumns[(int)PlaylistColumnId.CalledVideoTimeToBehindBatsmanCamera3].Supported)
                row.SetDouble(PlaylistColumnId.CalledVideoTimeToBehindBatsmanCamera3, latCamOffsetTimeToSecs[1, 3]);

            if (playlistColumns[(int)PlaylistColumnId.CalledVideoTimeToFrontBatsmanCamera3].Supported)
                row.SetDouble(PlaylistColumnId.CalledVideoTimeToFrontBatsmanCamera3, latCamOffsetTimeToSecs[2, 3]);

            if (playlistColumns[(int)PlaylistColumnId.CalledVideoTimeToLatFieldingCamera3].Supported)
                row.SetDouble(PlaylistColumnId.CalledVideoTimeToLatFieldingCamera3, latCamOffsetTimeToSecs[3, 3]);

            if (playlistColumns[(int)PlaylistColumnId.CalledVideoTimeToBehindKeeperCamera3].Supported)
                row.SetDouble(PlaylistColumnId.CalledVideoTimeToBehindKeeperCamera3, latCamOffsetTimeToSecs[4, 3]);

            if (playlistColumns[(int)PlaylistColumnId.CalledVideoTimeToTramlineCamera3].Supported)
                row.SetDouble(PlaylistColumnId.CalledVideoTimeToTramlineCamera3, latCamOffsetTimeToSecs[5, 3]);

            if (playlistColumns[(int)PlaylistColumnId.CalledVideoTimeToLatCamera4].Supported)
                row.SetDouble(PlaylistColumnId.CalledVideoTimeToLatCamera4, latCamOffsetTimeToSecs[0, 4]);

            if (playlistColumns[(int)PlaylistColumnId.CalledVideoTimeToBehindBatsmanCamera4].Supported)
                row.SetDouble(PlaylistColumnId.CalledVideoTimeToBehindBatsmanCamera4, latCamOffsetTimeToSecs[1, 4]);

            if (playlistColumns[(int)PlaylistColumnId.CalledVideoTimeToFrontBatsmanCamera4].Supported)
                row.SetDouble(PlaylistColumnId.CalledVideoTimeToFrontBatsmanCamera4, latCamOffsetTimeToSecs[2, 4]);

            if (playlistColumns[(int)PlaylistColumnId.CalledVideoTimeToLatFieldingCamera4].Supported)
                row.SetDouble(PlaylistColumnId.CalledVideoTimeToLatFieldingCamera4, latCamOffsetTimeToSecs[3, 4]);

            if (playlistColumns[(int)PlaylistColumnId.CalledVideoTimeToBehindKeeperCamera4].Supported)
                row.SetDouble(PlaylistColumnId.CalledVideoTimeToBehindKeeperCamera4, latCamOffsetTimeToSecs[4, 4]);

            if (playlistColumns[(int)PlaylistColumnId.CalledVideoTimeToTramlineCamera4].Supported)
                row.SetDouble(PlaylistColumnId.CalledVideoTimeToTramlineCamera4, latCamOffsetTimeToSecs[5, 4]);

            if (playlistColumns[(int)PlaylistColumnId.CalledVideoTimeToLatCamera5].Supported)
                row.SetDouble(PlaylistColumnId.CalledVideoTimeToLatCamera5, latCamOffsetTimeToSecs[0, 5]);

            if (playlistColumns[(int)PlaylistColumnId.CalledVideoTimeToBehindBatsmanCamera5].Supported)
                row.SetDouble(PlaylistColumnId.CalledVideoTimeToBehindBatsmanCamera5, latCamOffsetTimeToSecs[1, 5]);

            if (playlistColumns[(int)PlaylistColumnId.CalledVideoTimeToFrontBatsmanCamera5].Supported)
                row.SetDouble(PlaylistColumnId.CalledVideoTimeToFrontBatsmanCamera5, latCamOffsetTimeToSecs[2, 5]);

            if (playlistColumns[(int)PlaylistColumnId.CalledVideoTimeToLatFieldingCamera5].Supported)
                row.SetDouble(PlaylistColumnId.CalledVideoTimeToLatFieldingCamera5, latCamOffsetTimeToSecs[3, 5]);

            if (playlistColumns[(int)PlaylistColumnId.CalledVideoTimeToBehindKeeperCamera5].Supported)
                row.SetDouble(PlaylistColumnId.CalledVideoTimeToBehindKeeperCamera5, latCamOffsetTimeToSecs[4, 5]);

            if (playlistColumns[(int)PlaylistColumnId.CalledVideoTimeToTramlineCamera5].Supported)
                row.SetDouble(PlaylistColumnId.CalledVideoTimeToTramlineCamera5, latCamOffsetTimeToSecs[5, 5]);

            if (playlistColumns[(int)PlaylistColumnId.CalledVideoTimeToLatCamera6].Supported)
                row.SetDouble(PlaylistColumnId.CalledVideoTimeToLatCamera6, latCamOffsetTimeToSecs[0, 6]);

            if (playlistColumns[(int)PlaylistColumnId.CalledVideoTimeToBehindBatsmanCamera6].Supported)
                row.SetDouble(PlaylistColumnId.CalledVideoTimeToBehindBatsmanCamera6, latCamOffsetTimeToSecs[1, 6]);

            if (playlistColumns[(int)PlaylistColumnId.CalledVideoTimeToFrontBatsmanCamera6].Supported)
                row.SetDouble(PlaylistColumnId.CalledVideoTimeToFrontBatsmanCamera6, latCamOffsetTimeToSecs[2, 6]);

            if (playlistColumns[(int)PlaylistColumnId.CalledVideoTimeToLatFieldingCamera6].Supported)
                row.SetDouble(PlaylistColumnId.CalledVideoTimeToLatFieldingCamera6, latCamOffsetTimeToSecs[3, 6]);

            if (playlistColumns[(int)PlaylistColumnId.CalledVideoTimeToBehindKeeperCamera6].Supported)
                row.SetDouble(PlaylistColumnId.CalledVideoTimeToBehindKeeperCamera6, latCamOffsetTimeToSecs[4, 6]);

            if (playlistColumns[(int)PlaylistColumnId.CalledVideoTimeToTramlineCamera6].Supported)
                row.SetDouble(PlaylistColumnId.CalledVideoTimeToTramlineCamera6, latCamOffsetTimeToSecs[5, 6]);

            // For the placeholder match these are the empty strings set when it was built.
            if (playlistColumns[(int)PlaylistColumnId.Caller].Supported)
                row.SetString(PlaylistColumnId.Caller, match.Caller);

            if (playlistColumns[(int)PlaylistColumnId.Recorder].Supported)
                row.SetString(PlaylistColumnId.Recorder, match.Recorder);

            // Extras are read by index 0 to 4 for the five extra columns.
            if (playlistColumns[(int)PlaylistColumnId.MatchExtra1].Supported)
                row.SetString(PlaylistColumnId.MatchExtra1, match.GetExtraByIndex(0));

            if (playlistColumns[(int)PlaylistColumnId.MatchExtra2].Supported)
                row.SetString(PlaylistColumnId.MatchExtra2, match.GetExtraByIndex(1));

            if (playlistColumns[(int)PlaylistColumnId.MatchExtra3].Supported)
                row.SetString(PlaylistColumnId.MatchExtra3, match.GetExtraByIndex(2));

            if (playlistColumns[(int)PlaylistColumnId.MatchExtra4].Supported)
                row.SetString(PlaylistColumnId.MatchExtra4, match.GetExtraByIndex(3));

            if (playlistColumns[(int)PlaylistColumnId.MatchExtra5].Supported)
                row.SetString(PlaylistColumnId.MatchExtra5, match.GetExtraByIndex(4));

            // The raw normalised coordinates are kept to two decimals, separate from the metre
            // values below.
            if (playlistColumns[(int)PlaylistColumnId.XCoordinate].Supported)
                row.SetDouble(PlaylistColumnId.XCoordinate, Math.Round(trx.PitchX, 2));

            if (playlistColumns[(int)PlaylistColumnId.YCoordinate].Supported)
                row.SetDouble(PlaylistColumnId.YCoordinate, Math.Round(trx.PitchY, 2));

            if (playlistColumns[(int)PlaylistColumnId.Xm].Supported)
            {
                double Xm, Ym;
                // Both outputs are computed, but only X is written here. For example, PitchX 0.5
                // gives 60 * 1.5 - 10 = 80.0.
                ConvertPitchXYmToXYm(trx.PitchX, trx.PitchY, out Xm, out Ym);

                row.SetString(PlaylistColumnId.Xm, Xm.ToString(CultureInfo.InvariantCulture));
            }

            if (playlistColumns[(int)PlaylistColumnId.Ym].Supported)
            {
                double Xm, Ym;
                // For example, PitchY -0.5 gives 35 * 0.5 = 17.5.
                ConvertPitchXYmToXYm(trx.PitchX, trx.PitchY, out Xm, out Ym);

                row.SetString(PlaylistColumnId.Ym, Ym.ToString(CultureInfo.InvariantCulture));
            }

            if (playlistColumns[(int)PlaylistColumnId.AbsoluteXmZeroToOneHundred].Supported)
            {
                double Xm, Ym;
                ConvertPitchXYmToXYm(trx.PitchX, trx.PitchY, out Xm, out Ym);
                var fixedXm = Xm;
                // Flips the coordinates to a fixed orientation when the event's team was not
                // attacking from the left in that period. Events from teams outside the match, or
                // with period 0 or less, are left unflipped. The goal lines at 0 and 100 swap, so
                // Xm 30 becomes 100 - 30 = 70.
                if (match.GetTeamIds().Contains(trx.ClubId) && (trx.PeriodId > 0) && (match.GetTeamIdOnLeft(trx.PeriodId) != trx.ClubId))
                    fixedXm = 100.0 - Xm;

                // Rounded again to one decimal after the optional flip, which keeps values such as
                // 100 - 80.3 at 19.7.
                row.SetDouble(PlaylistColumnId.AbsoluteXmZeroToOneHundred, Math.Round(fixedXm, 1));
            }

            if (playlistColumns[(int)PlaylistColumnId.AbsoluteYmZeroToFifty].Supported)
            {
                double Xm, Ym;
                ConvertPitchXYmToXYm(trx.PitchX, trx.PitchY, out Xm, out Ym);
                var fixedYm = Ym;
                // Mirrors across the 70 m span produced by ConvertPitchXYmToXYm. For example, Ym
                // 20 becomes 50.
                if (match.GetTeamIds().Contains(trx.ClubId) && (trx.PeriodId > 0) && (match.GetTeamIdOnLeft(trx.PeriodId) != trx.ClubId))
                    fixedYm = 70.0 - Ym;

                // For example, a flipped Ym of 17.5 becomes 70 - 17.5 = 52.5, and the column keeps
                // one decimal.
                row.SetDouble(PlaylistColumnId.AbsoluteYmZeroToFifty, Math.Round(fixedYm, 1));
            }

            if (playlistColumns[(int)PlaylistColumnId.DistanceOutGoal].Supported)
            {
                double distanceOut;
                if (useDistanceOut)
                    distanceOut = entityCache.PitchX2DistanceOut(trx.PitchX);
                else
                    distanceOut = 0;
                row.SetDouble(PlaylistColumnId.DistanceOutGoal, Math.Round(distanceOut, 2));
            }

            // Score and opposition score are copied straight from the transaction.
            if (playlistColumns[(int)PlaylistColumnId.PeriodEndScore].Supported)
                row.SetInt32(PlaylistColumnId.PeriodEndScore, trx.Score);

            if (playlistColumns[(int)PlaylistColumnId.OppositionPeriodEndScore].Supported)
                row.SetInt32(PlaylistColumnId.OppositionPeriodEndScore, trx.OppScore);

            // Positive when the event's team is ahead.
            if (playlistColumns[(int)PlaylistColumnId.MarginRunsMetresEtc].Supported)
                row.SetInt32(PlaylistColumnId.MarginRunsMetresEtc, (trx.Score - trx.OppScore));

            // Long 1 is written raw here, while MarginSecs below shows the same long divided by
            // 1000.
            if (playlistColumns[(int)PlaylistColumnId.Margin].Supported)
                row.SetInt32(PlaylistColumnId.Margin, trx.GetLongByNumber(1));

            // Long 1 is read as milliseconds and shown in seconds. For example, 1234 becomes
            // "1.23".
            if (playlistColumns[(int)PlaylistColumnId.MarginSecs].Supported)
                row.SetString(PlaylistColumnId.MarginSecs, (trx.GetLongByNumber(1) / 1000.0).ToString("0.00"));

            if (playlistColumns[(int)PlaylistColumnId.VenueId].Supported)
                row.SetInt32(PlaylistColumnId.VenueId, match.VenueId);

            if (playlistColumns[(int)PlaylistColumnId.VenueName].Supported)
            {
                var venueName = "";
                // Ids of 0 or less and FP.UnknownId skip the lookup, and a failed lookup also
                // leaves an empty name.
                if (match.VenueId > 0 && (match.VenueId != FP.UnknownId))
                {
                    venueName = entityCache.TryGetVenueNameById(match.VenueId);
                    if (venueName == null)
                        venueName = "";
                }

                row.SetString(PlaylistColumnId.VenueName, venueName);
            }

            if (playlistColumns[(int)PlaylistColumnId.WinningTeamId].Supported)
                row.SetInt32(PlaylistColumnId.WinningTeamId, match.WinningTeamId);

            if (playlistColumns[(int)PlaylistColumnId.WinningTeamName].Supported)
            {
                var winningTeamName = "";
                if (match.WinningTeamId > 0 && (match.WinningTeamId != FP.UnknownId))
                {
                    // The winner's name comes from the match's own team names, not from a cache
                    // lookup, so a winner outside the match's two teams gives an empty name.
                    var index = match.GetTeamIndex(match.WinningTeamId, false);
                    if (index >= 0)
                        winningTeamName = teamNames[index];
                }

                row.SetString(PlaylistColumnId.WinningTeamName, winningTeamName);
            }

            if (playlistColumns[(int)PlaylistColumnId.WinningTeamResult].Supported)
            {
                string result;
                // Any result other than W, L, D or T, including a null Result, falls to the
                // default and gives an empty string.
                switch (match.Result)
                {
                    case "W":
                    // "W" and "L" both produce "Won", because the result is reported from the
                    // winning team's point of view.
                    case "L":
                        result = "Won";
                        break;
                    case "D":
                        result = "Draw";
                        break;
                    case "T":
                        result = "Tie";
                        break;
                    case " ":
                        result = string.Empty;
                        break;
                    default:
                        result = string.Empty;
                        break;
                }

                row.SetString(PlaylistColumnId.WinningTeamResult, result);
            }

            if (playlistColumns[(int)PlaylistColumnId.TossWonById].Supported)
                row.SetInt32(PlaylistColumnId.TossWonById, match.TossWonById);

            if (playlistColumns[(int)PlaylistColumnId.TossWonByName].Supported)
            {
                var tossWinnerTeamName = "";
                if (match.TossWonById > 0 && (match.TossWonById != FP.UnknownId))
                {
                    // As with the winner, the toss winner's name is taken from teamNames by team
                    // index, and a non-member id leaves it empty.
                    var index = match.GetTeamIndex(match.TossWonById, false);
                    if (index >= 0)
                        tossWinnerTeamName = teamNames[index];
                }

                row.SetString(PlaylistColumnId.TossWonByName, tossWinnerTeamName);
            }

            if (playlistColumns[(int)PlaylistColumnId.CoderId].Supported)
                row.SetInt32(PlaylistColumnId.CoderId, match.CoderId);

            if (playlistColumns[(int)PlaylistColumnId.CoderName].Supported)
            {
                var coderName = "";
                if (match.CoderId > 0 && (match.CoderId != FP.UnknownId))
                {
                    // Coder and reviewer names use the same guard as venue: a positive id other
                    // than FP.UnknownId, with an empty string when the lookup misses.
                    coderName = entityCache.TryGetCoderNameById(match.CoderId);
                    if (coderName == null)
                        coderName = "";
                }
                row.SetString(PlaylistColumnId.CoderName, coderName);
            }

            if (playlistColumns[(int)PlaylistColumnId.ReviewerId].Supported)
                row.SetInt32(PlaylistColumnId.ReviewerId, match.ReviewerId);

            if (playlistColumns[(int)PlaylistColumnId.ReviewerName].Supported)
            {
                var reviewerName = "";
                if (match.ReviewerId > 0 && (match.ReviewerId != FP.UnknownId))
                {
                    reviewerName = entityCache.TryGetReviewerNameById(match.ReviewerId);
                    if (reviewerName == null)
                        reviewerName = "";
                }
                row.SetString(PlaylistColumnId.ReviewerName, reviewerName);
            }

            // Mark points are set through a dedicated row method instead of SetDouble, and only
            // when this column is supported.
            var videoRowMarkingNeeded = playlistColumns[(int)PlaylistColumnId.VideoRowMarkPoints].Supported;

            if (videoRowMarkingNeeded)
            {
                var leadIn = (statType.LeadInMillisecs / 1000.0);
                var leadOut = (statType.LeadOutMillisecs / 1000.0);

                // Uses the raw match time, not the game-clock time, even when useGameClock is set,
                // because the camera offsets are measured against the match timeline. Example: an
                // event at 125000 ms with a 10 s default offset gives videoTime 135 s, in-point
                // 130 s with a 5 s lead-in, and out-point 145 s with a 10 s lead-out.
                var eventTime = (millisecs / 1000.0);
                // Indexes the offset table by periodId, and a period outside 0..6 falls back to a
                // zero offset. Period 0 reads column 0, which is always 0, giving a mark point
                // equal to the raw event time.
                var videoTime = (eventTime + (((periodId >= 0) && (periodId <= 6)) ? latCamOffsetTimeToSecs[0, periodId] : 0));

                // In-point and out-point are measured from the offset-adjusted video time, not the
                // raw event time.
                var videoInPoint = videoTime - leadIn;
                var videoMarkPoint = videoTime;
                var videoOutPoint = videoTime + leadOut;

                row.SetRowMarkPoints(
                    eventTime,
                    leadIn,
                    leadOut,
                    videoInPoint,
                    videoMarkPoint,
                    videoOutPoint);

                if (playlistColumns[(int)PlaylistColumnId.MediaRowMarkPoints].Supported)
                    row.SetRowMarkPointsMedia(0, 0, 0);
            }

            var originalRowColourNeeded = playlistColumns[(int)PlaylistColumnId.OriginalRowTextColour].Supported;
            var originalRowBackgroundColourNeeded = playlistColumns[(int)PlaylistColumnId.OriginalRowBackgroundColour].Supported;

            if (originalRowColourNeeded || originalRowBackgroundColourNeeded)
            {
                var colourText = 0;
                var colourBackground = 0;
                // Both colours stay 0 when no delegate was supplied, and either colour can then be
                // written on its own.
                if (getRowColors != null)
                    getRowColors(trx, out colourText, out colourBackground);

                if (originalRowColourNeeded)
                    row.SetInt32(PlaylistColumnId.OriginalRowTextColour, colourText);

                if (originalRowBackgroundColourNeeded)
                    row.SetInt32(PlaylistColumnId.OriginalRowBackgroundColour, colourBackground);
            }

            if (playlistColumns[(int)PlaylistColumnId.ResultColourTrigger].Supported)
            {
                // 195 is the trigger-area qualifier id. The throw means any trade type that maps
                // it to a long other than 6 stops the whole batch, not just this row.
                int triggerAreaLongNumber = entityCache.TryGetLongNumberByStatTypeCodeQualifierId(trx.TrxType, 195);
                // A long number of 0 or less means the stat type has no such qualifier, and the
                // three trigger columns are left unset for this row.
                if (triggerAreaLongNumber > 0)
                {
                    if (triggerAreaLongNumber != 6)
                        throw new ArgumentOutOfRangeException(string.Format("Trx with Id={0} for Match={1}, TrxType={2} has Trigger Area qualifierId={3} on long{4} but trigger area is only supported on long{5}", trx.Id, trx.MatchId, trx.TrxType, 195, triggerAreaLongNumber, 6));
                    var triggerArea = trx.GetLongByNumber(triggerAreaLongNumber);
                    // The font id column and the Color column are written under the
                    // ResultColourTrigger check alone; their own Supported flags are not
                    // consulted.
                    row.SetInt32(PlaylistColumnId.ResultColourTrigger, triggerArea);
                    row.SetInt32(PlaylistColumnId.ResultColourTriggerFontId, triggerArea);
                    var triggerAreaDescription = entityCache.TryGetQualifierValueDescriptionByIds(195, triggerArea);
                    // Whatever the description lookup returns is written unchanged, with no
                    // fallback for a missing value.
                    row.SetString(PlaylistColumnId.Color, triggerAreaDescription);
                }
            }

            if (playlistColumns[(int)PlaylistColumnId.Notes].Supported)
            {
                string statTypeDescriptionTemplate;
                // When the code has a description template, it replaces $eventdescription$ before
                // the generic replacements run, so the template's own placeholders still get
                // filled in afterwards. When there is no template, a later step replaces
                // $eventdescription$ with the stat type description.
                if (!statTypeCodeToDescriptionTemplate.TryGetValue(statType.Code, out statTypeDescriptionTemplate))
                    statTypeDescriptionTemplate = null;

                // Only a non-empty template for the code is spliced in, and the replaced text is
                // trimmed before the column-key step.
                var customNotes = PerformCustomNotesTemplateReplacements(
                    (string.IsNullOrEmpty(statTypeDescriptionTemplate)) ? notesTemplate : notesTemplate.Replace("$eventdescription$", statTypeDescriptionTemplate),
                    entityCache,
                    rowNumber,
                    statType,
                    periodId,
                    displayMillisecs,
                    clubName2,
                    playerName,
                    officialName,
                    useTackle,
                    tackle,
                    useZone,
                    zoneId,
                    freeReasonId,
                    qualifierIds,
                    qualifierDescriptionIds,
                    qualifierValueIds,
                    qualifierValueDescriptions).Trim();

                // Column-key replacement runs last and reads the finished row, so every column it
                // may reference has to be set above this point.
                customNotes = PlaylistUtilities.ReplaceColumnKeysInNotesTemplate(customNotes, playlistColumnKeyToId, playlistColumns, row);
                row.SetString(PlaylistColumnId.Notes, customNotes);
            }
        }

        /// <summary>
        /// Called separately by the Xm, Ym and both absolute columns, each computing both outputs
        /// and using one.
        /// </summary>
        private static void ConvertPitchXYmToXYm(double pitchXm, double pitchYm, out double Xm, out double Ym)
        {
            // Maps the normalised pitch range -1..1 onto metres. X -1 gives -10 and X 1 gives 110,
            // a 120 m span. Y -1 gives 0 and Y 1 gives 70. Both values are rounded to one decimal
            // place.
            Xm = Math.Round(60.0 * (1.0 + pitchXm) - 10.0, 1);
            Ym = Math.Round(35.0 * (1.0 + pitchYm), 1);
        }

        /// <summary>
        /// Returns the template with its fixed tokens filled in, matching each token while ignoring
        /// case. The order of steps matters, and tokens not handled here stay in the text for the
        /// column-key pass that follows in PopulateRowFromTrx.
        /// </summary>
        private static string PerformCustomNotesTemplateReplacements(
            string notesTemplate,
            IPlaylistFromTrxNonCricketEntityCache entityCache,
            int rowNumber,
            StatType statType,
            int periodId,
            int displayMillisecs,
            string clubName,
            string playerName,
            string officialName,
            bool useTackle,
            int tackle,
            bool useZone,
            int zoneId,
            int freeReasonId,
            int[] qualifierIds,
            string[] qualifierDescriptions,
            int[] qualifierValueIds,
            string[] qualifierValueDescriptions)
        {
            var content = notesTemplate;

            // Runs first so that $eventdescriptionintemplate$ is turned into $eventdescription$
            // and then filled in by the later description replacement. If this ran afterwards, the
            // placeholder would stay literal.
            content = ReplaceInsensitive(content, "$eventdescriptionintemplate$", "$eventdescription$");

            // The row number and the period are formatted with the current culture, unlike
            // qualifier values in the columns.
            content = ReplaceInsensitive(content, "$rownumber$", rowNumber.ToString());
            // The raw period id is used here, so a negative period shows as negative even though
            // the PeriodNumber column clamps it to 0.
            content = ReplaceInsensitive(content, "$period$", periodId.ToString());
            // Uses the game-clock or raw milliseconds chosen in PopulateRowFromTrx. For example,
            // 65000 ms is passed as a 65 second span.
            content = ReplaceInsensitive(content, "$time$", DXTimeFormatter.FormatTime(TimeSpan.FromMilliseconds(displayMillisecs), false));

            // A value is written only when tackles are used and the tackle is not negative.
            // Otherwise the token is removed.
            if (useTackle && (tackle >= 0))
                content = ReplaceInsensitive(content, "$tackle$", tackle.ToString());
            else
            {
                // The bracketed and parenthesised forms are removed before the bare tokens so that
                // an empty value leaves no stray "[]" or "()" behind. The same pattern applies to
                // zone and free reason below.
                content = ReplaceInsensitive(content, "[$tackle$]", "");
                content = ReplaceInsensitive(content, "$tackle$", "");
            }

            // Code and description each have two token spellings that give the same text.
            content = ReplaceInsensitive(content, "$eventtype$", statType.Code);
            content = ReplaceInsensitive(content, "$eventdescription$", statType.Description);
            content = ReplaceInsensitive(content, "$code$", statType.Code);
            content = ReplaceInsensitive(content, "$codedescription$", statType.Description);
            content = ReplaceInsensitive(content, "$playername$", playerName);
            content = ReplaceInsensitive(content, "$teamname$", clubName);
            content = ReplaceInsensitive(content, "$refereename$", officialName);
            // The zone description is looked up only when the token appears, in any letter case,
            // so templates without it never touch the zone cache.
            if (content.IndexOf("$zonedescription$", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                string zoneDescription;
                if (useZone && (zoneId > 0))
                    zoneDescription = entityCache.GetZoneDescriptionById(zoneId);
                else
                    zoneDescription = "";
                if (string.IsNullOrEmpty(zoneDescription))
                {
                    // For example, "Kick ($zonedescription$)" with no zone becomes "Kick " before
                    // the trim in the caller.
                    content = ReplaceInsensitive(content, "($zonedescription$)", "");
                    content = ReplaceInsensitive(content, "$zonedescription$", "");
                }
                else
                    content = ReplaceInsensitive(content, "$zonedescription$", zoneDescription);
            }

            // The free reason follows the zone pattern, with an empty string for ids of 0 or less
            // and for failed lookups.
            if (content.IndexOf("$freereasondescription$", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                var freeReasonDescription = "";
                if (freeReasonId > 0)
                {
                    freeReasonDescription = entityCache.TryGetFreeReasonDescriptionById(freeReasonId);
                    if (freeReasonDescription == null)
                        freeReasonDescription = "";
                }

                if (string.IsNullOrEmpty(freeReasonDescription))
                {
                    content = ReplaceInsensitive(content, "($freereasondescription$)", "");
                    content = ReplaceInsensitive(content, "$freereasondescription$", "");
                }
                else
                    content = ReplaceInsensitive(content, "$freereasondescription$", freeReasonDescription);
            }

            // Slot i holds long number i + 2, so the template tokens run from $qualifier2...$ to
            // $qualifier9...$. Unsupported description columns leave nulls in the description
            // arrays; how a null replacement value is handled depends on AlvoTix.
            for (var i = 0; i < qualifierValueIds.Length; i++)
            {
                // For example, slot 3 handles long 5 and fills $qualifier5id$,
                // $qualifier5description$, $qualifier5valueid$ and $qualifier5valuedescription$.
                var qualifierValueId = qualifierValueIds[i];
                var qualifierValueDescription = qualifierValueDescriptions[i];

                var longNumber = i + 2;
                // Ids and value ids are written as numbers even when there is no qualifier, so
                // such a slot gives "0" in notes where the columns show "-".
                content = ReplaceInsensitive(content, string.Format("$qualifier{0}id$", longNumber), qualifierIds[i].ToString());
                content = ReplaceInsensitive(content, string.Format("$qualifier{0}description$", longNumber), qualifierDescriptions[i]);
                content = ReplaceInsensitive(content, string.Format("$qualifier{0}valueid$", longNumber), qualifierValueId.ToString());
                content = ReplaceInsensitive(content, string.Format("$qualifier{0}valuedescription$", longNumber), qualifierValueDescription);
            }

            return content;
        }

        /// <summary>
        /// Finds the qualifier column whose id matches qualifierId and returns its parsed value.
        /// Returns null for id 0 or less, id 28, no match, or a value that does not parse, such as
        /// "-".
        /// </summary>
        public static int? GetQualifierValueFromPlaylistRow(PlaylistRow row, int qualifierId)
        {
            // Ids of 0 or less and id 28 are treated as "no qualifier".
            if (!((qualifierId <= 0) || (qualifierId == FP.UnknownId)))
            {
                // Slots are scanned in order from long 2 to long 9. The first slot whose id text
                // parses to qualifierId and whose value parses wins. For example, Qualifier4Id
                // "17" with Qualifier4Value "3" returns 3 for id 17. If a matching slot's value is
                // "-", the scan moves on to later slots.
                for (var i = 0; i < PlaylistFromTrxNonCricket.QualifierIdColumnIds.Length; i++)
                {
                    int value;
                    if (
                        int.TryParse(row.GetString(PlaylistFromTrxNonCricket.QualifierIdColumnIds[i]), NumberStyles.Integer, CultureInfo.InvariantCulture, out value)
                        &&
                        (value == qualifierId)
                        )
                    {
                        int qualifierValueId;
                        if (int.TryParse(row.GetString(PlaylistFromTrxNonCricket.QualifierValueColumnIds[i]), NumberStyles.Integer, CultureInfo.InvariantCulture, out qualifierValueId))
                            return qualifierValueId;
                    }
                }
            }
            // Reached for excluded ids, when no slot matches, and when every matching slot's value
            // fails to parse.
            return null;
        }

        /// <summary>
        /// Every note token is matched with ordinal ignore-case comparison, so "$Time$" and
        /// "$TIME$" are replaced like "$time$".
        /// </summary>
        private static string ReplaceInsensitive(string source, string findValue, string replaceWithValue)
        {
            return AlvoTix.ReplaceUsingComparisonType(source, findValue, replaceWithValue, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Slot i is the id column for long i + 2. The order must match the other three tables and
        /// the per-row qualifier arrays.
        /// </summary>
        internal static readonly PlaylistColumnId[] QualifierIdColumnIds = new[]
        {
            PlaylistColumnId.Qualifier2Id,
            PlaylistColumnId.Qualifier3Id,
            PlaylistColumnId.Qualifier4Id,
            PlaylistColumnId.Qualifier5Id,
            PlaylistColumnId.Qualifier6Id,
            PlaylistColumnId.Qualifier7Id,
            PlaylistColumnId.Qualifier8Id,
            PlaylistColumnId.Qualifier9Id
        };
        /// <summary>
        /// Same slot order as QualifierIdColumnIds, giving the description column for each long.
        /// </summary>
        public static readonly PlaylistColumnId[] QualifierDescriptionColumnIds = new[]
        {
            PlaylistColumnId.Qualifier2Description,
            PlaylistColumnId.Qualifier3Description,
            PlaylistColumnId.Qualifier4Description,
            PlaylistColumnId.Qualifier5Description,
            PlaylistColumnId.Qualifier6Description,
            PlaylistColumnId.Qualifier7Description,
            PlaylistColumnId.Qualifier8Description,
            PlaylistColumnId.Qualifier9Description
        };
        /// <summary>
        /// Same slot order, giving the value column that GetQualifierValueFromPlaylistRow parses
        /// back.
        /// </summary>
        internal static readonly PlaylistColumnId[] QualifierValueColumnIds = new[]
        {
            PlaylistColumnId.Qualifier2Value,
            PlaylistColumnId.Qualifier3Value,
            PlaylistColumnId.Qualifier4Value,
            PlaylistColumnId.Qualifier5Value,
            PlaylistColumnId.Qualifier6Value,
            PlaylistColumnId.Qualifier7Value,
            PlaylistColumnId.Qualifier8Value,
            PlaylistColumnId.Qualifier9Value
        };
        /// <summary>
        /// Same slot order, giving the value-description column for each long from 2 to 9.
        /// </summary>
        public static readonly PlaylistColumnId[] QualifierValueDescriptionColumnIds = new[]
        {
            PlaylistColumnId.Qualifier2ValueDescription,
            PlaylistColumnId.Qualifier3ValueDescription,
            PlaylistColumnId.Qualifier4ValueDescription,
            PlaylistColumnId.Qualifier5ValueDescription,
            PlaylistColumnId.Qualifier6ValueDescription,
            PlaylistColumnId.Qualifier7ValueDescription,
            PlaylistColumnId.Qualifier8ValueDescription,
            PlaylistColumnId.Qualifier9ValueDescription
        };

    }
}
