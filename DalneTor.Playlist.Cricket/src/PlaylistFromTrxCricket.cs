/*
 * Builds playlist rows from cricket ball records, one record at a time, by looking up match, team,
 * player, official, venue and code details through a shared entity cache and writing them into
 * named columns. CreateRowsFromTrx builds the column key map once and reuses it on later calls. It
 * calls Prepare on the cache before any lookup, then wraps each record in a TrxCricket and fills a
 * fresh row through PopulateRowFromTrx. AddRows then emits that row, camera-angle copies of it, or
 * both. PopulateRowFromTrx throws InvalidOperationException when some referenced entities cannot
 * be found, and falls back to empty or "Unknown" text for others. It finishes by expanding the
 * notes template against the filled row.
 */
namespace DalneTor.Playlist.Cricket
{
    using System;
    using System.Collections.Generic;
    using System.Text;

    using Core;
    using GameAnalysis.Metadata;
    using Utilities;

    /// <summary>
    /// Holds per-instance settings and a lazily built column map, so one instance can convert
    /// several record lists in turn with the same columns, clip choices and notes template.
    /// </summary>
    public sealed class PlaylistFromTrxCricket : IPlaylistFromTrx
    {
        /// <summary>
        /// Shared lookup source for every id-to-name step. CreateRowsFromTrx calls Prepare with the
        /// current record list before any row is populated, so lookups made during population work
        /// on that prepared state.
        /// </summary>
        private readonly PlaylistFromTrxCricketEntityCache _entityCache;
        /// <summary>
        /// Used twice: to build the column key map and, inside PopulateRowFromTrx, to replace
        /// column keys in the notes template with values from the filled row.
        /// </summary>
        private readonly IList<PlaylistColumn> _playlistColumns;
        /// <summary>
        /// The constructor rejects the case where both this flag and the add-on flag are false, so
        /// every instance emits at least one kind of row.
        /// </summary>
        private readonly bool _includeNormalClips;
        private readonly bool _includeAddOnClips;
        /// <summary>
        /// Template for the Notes column; it holds $...$ placeholders and column keys that are
        /// replaced for each row. A null template is stored as an empty string, so the replacement
        /// code never sees null.
        /// </summary>
        private readonly string _notesTemplate;

        /// <summary>
        /// Null until the first non-empty CreateRowsFromTrx call builds it from _playlistColumns.
        /// Later calls reuse it and do not rebuild it.
        /// </summary>
        private Dictionary<string, PlaylistColumnId> _playlistColumnKeyToId;

        /// <summary>
        /// The clip-flag check runs before the null checks. A call with both flags false therefore
        /// throws ArgumentException even when entityCache or playlistColumns is also null.
        /// </summary>
        public PlaylistFromTrxCricket(PlaylistFromTrxCricketEntityCache entityCache, IList<PlaylistColumn> playlistColumns, bool includeNormalClips, bool includeAddOnClips, string notesTemplate)
        {
            if (!(includeNormalClips || includeAddOnClips))
            {
                throw new ArgumentException("Neither normal nor add-on clips included");
            }
            _entityCache = entityCache ?? throw new ArgumentNullException(nameof(entityCache));
            _playlistColumns = playlistColumns ?? throw new ArgumentNullException(nameof(playlistColumns));
            _includeNormalClips = includeNormalClips;
            _includeAddOnClips = includeAddOnClips;
            _notesTemplate = notesTemplate ?? String.Empty;
            // Null marks the map as not yet built; CreateRowsFromTrx tests for it on each call.
            _playlistColumnKeyToId = null;
        }

        /// <summary>
        /// Returns a row count that can differ from the record count. Each record yields zero or
        /// one normal row plus its add-on angle rows. For example, three records with only normal
        /// clips give three rows. If every record has VideoClipCount 3 and both flags are on, the
        /// result has nine rows. Any exception from PopulateRowFromTrx for a single record ends the
        /// whole call, and no partial array is returned.
        /// </summary>
        public PlaylistRow[] CreateRowsFromTrx(bool licenceeCanViewXYData, IList<DalneTor.Metadata.RecordData> trxRecordData, IProgressLevel progressLevel)
        {
            if (trxRecordData == null)
            {
                throw new ArgumentNullException(nameof(trxRecordData));
            }
            // Empty input returns early, before the column map is built and before the cache is
            // prepared, so an empty call leaves the instance untouched.
            if (trxRecordData.Count == 0)
            {
                return new PlaylistRow[0];
            }

            if (_playlistColumnKeyToId == null)
            {
                _playlistColumnKeyToId = PlaylistUtilities.LoadPlaylistColumnKeyToId(_playlistColumns);
            }

            // Prepare receives the same progress object and may drive it, so the progress values
            // are reset for row population only after Prepare returns.
            _entityCache.Prepare(trxRecordData, progressLevel);

            if (progressLevel != null)
            {
                progressLevel.Value = 0;
                progressLevel.Maximum = trxRecordData.Count;
                progressLevel.Text = "Populating Rows...";
            }

            var rows = new List<PlaylistRow>();

            for (var i = 0; i < trxRecordData.Count; i++)
            {
                // The mask 127 updates progress only when i is a multiple of 128 (0, 128, 256,
                // ...), so the display is not refreshed for every record. The text shows i + 1, so
                // the first update reads "1 of N".
                if (progressLevel != null && (i & 127) == 0)
                {
                    progressLevel.Value = i;
                    progressLevel.Text = "Populating Rows (" + (i + 1) + " of " + trxRecordData.Count + ")...";
                }

                // Each record gets its own TrxCricket wrapper, which exposes the typed properties
                // that PopulateRowFromTrx reads.
                var trx = new TrxCricket(trxRecordData[i]);

                // A fresh row store per record keeps rows from sharing values. AddRows may add
                // this exact object to the result.
                var baseRow = new PlaylistRow(new PlaylistRowStoreArray());

                PopulateRowFromTrx(licenceeCanViewXYData, baseRow, trx, _notesTemplate, _entityCache, _playlistColumns, _playlistColumnKeyToId);

                // The row must be fully populated before AddRows runs, because add-on copies take
                // every value, including VideoFile, from it.
                AddRows(rows, trx, baseRow);
            }

            if (progressLevel != null)
            {
                // The loop's last progress update can lag the true count by up to 127 records, so
                // the value is pushed to Maximum once all rows are built.
                progressLevel.Value = progressLevel.Maximum;
            }

            return rows.ToArray();
        }

        /// <summary>
        /// Appends the populated base row itself when normal clips are wanted. When add-on clips
        /// are wanted, it also appends one copy per extra camera angle. Add-on copies are built
        /// from the base row even when the base row itself is not added. In that case the base row
        /// serves only as a template.
        /// </summary>
        private void AddRows(IList<PlaylistRow> rows, TrxCricket trx, PlaylistRow baseRow)
        {
            if (_includeNormalClips == true)
            {
                rows.Add(baseRow);
            }

            if (_includeAddOnClips == true)
            {
                var addOnCount = trx.VideoClipCount;
                // A clip count of 255 is treated the same as no add-on clips.
                if (addOnCount == 255)
                {
                    addOnCount = 0;
                }

                if (addOnCount > 0)
                {
                    // Read back from the base row because PopulateRowFromTrx has already chosen
                    // the filename, whether from the match video or the derived name.
                    var videoFilenameBase = baseRow.GetString(PlaylistColumnId.VideoFile);

                    // Angle 0 is the base row itself, so copies start at 1 and stop before the
                    // count. A count of 3 produces angles 1 and 2, with suffixes "A" and "B". A
                    // count of 1 produces no copies.
                    for (var i = 1; i < addOnCount; i++)
                    {
                        var videoFilename = videoFilenameBase + GetCameraAngleString(i);

                        var addOnRow = new PlaylistRow(new PlaylistRowStoreArray());
                        // Copies every column value first, so each add-on row differs from the
                        // base only in the three columns set below.
                        addOnRow.CopyValuesFrom(baseRow);

                        addOnRow.SetString(PlaylistColumnId.VideoFile, videoFilename);

                        // add-on camera angle videos do not include score overlays, so replaying in reverse crashes scorepanels
                        addOnRow.SetBoolean(PlaylistColumnId.NoReverse, true);

                        // non-default angle playlist rows should not contribute to U12/U15/U19 limits and should be excluded by U12/U15/U19 flags by default
                        addOnRow.SetBoolean(PlaylistColumnId.IsAddOnAngle, true);

                        rows.Add(addOnRow);
                    }
                }
            }
        }

        /// <summary>
        /// Maps angle 1 to "A", 2 to "B" and so on up to 26 to "Z". Zero, negative values and
        /// values above 26 return an empty string. An add-on row for such an index would then get
        /// the base filename unchanged.
        /// </summary>
        private static string GetCameraAngleString(int angleIndex)
        {
            if (angleIndex <= 0 || angleIndex > 26)
            {
                return "";
            }

            return Convert.ToChar('A' + angleIndex - 1).ToString();
        }

        /// <summary>
        /// Fills one row from one ball record and always returns true; failure is reported only by
        /// exceptions. It throws InvalidOperationException when a non-zero id for the match, a
        /// match team, an innings batting team, a match official, the ball's official, either team,
        /// striker, non-striker, bowler, any fielder, or the striker's match player cannot be
        /// found. Missing venue, coder, reviewer, ball type or weather codes fall back to empty
        /// text. The method works in two phases: it resolves every value first, then writes the
        /// columns.
        /// </summary>
        private static bool PopulateRowFromTrx(bool canViewXYData, PlaylistRow row, TrxCricket trx, string notesTemplate, PlaylistFromTrxCricketEntityCache entityCache, IList<PlaylistColumn> playlistColumns, Dictionary<string, PlaylistColumnId> playlistColumnKeyToId)
        {
            var matchId = trx.MatchId;

            var matchTeamIds = new int[2];
            // These defaults are kept whenever there is no match (matchId <= 0). The UTC values
            // are also kept when the venue time zone cannot be resolved.
            var matchDateTime = Core.FP.UnknownDate;
            var matchStartLocalDateTime = Core.FP.UnknownDate;
            var matchStartUtcDateTime = Core.FP.UnknownDate;
            var matchEndLocalDateTime = Core.FP.UnknownDate;
            var matchEndUtcDateTime = Core.FP.UnknownDate;
            var recorder = String.Empty;
            var matchVenueId = 0;
            int matchVenueUtcOffsetMinutes = 0;
            var matchCoderId = 0;
            var matchReviewerId = 0;
            var matchResult = MatchResultCricket.Unknown;
            var matchOfficialIds = new int[4];
            var isDayNight = false;
            var matchTeamBattingIds = new int[4];
            var matchTossWonId = 0;
            var matchBallTypeId = 0;

            // Every match-level value below comes from this block. When the record has no match
            // id, all of them keep the defaults above, and the match description later becomes
            // "Unknown".
            if (matchId > 0)
            {
                var match = entityCache.TryGetMatchById(matchId);
                if (match == null)
                {
                    throw new InvalidOperationException("Match not found = " + matchId);
                }

                // Team slot 0 and slot 1 are the two sides. Later steps use the slot index to pick
                // the winning team, the toss winner and the video filename's team flag.
                for (var i = 0; i < 2; i++)
                {
                    matchTeamIds[i] = match.GetTeamId(i);
                }

                // Match start is stored twice, once as the plain match date column and once as the
                // local start column.
                matchDateTime = match.DateStart_Cricket;
                matchStartLocalDateTime = match.DateStart_Cricket;
                matchEndLocalDateTime = match.DateEnd_Cricket;
                recorder = match.Recorder;
                matchVenueId = match.VenueId;
                matchCoderId = match.CoderId;
                matchReviewerId = match.ReviewerId;
                matchResult = match.TeamAMatchResult_Cricket;

                for (var i = 0; i < 4; i++)
                {
                    matchOfficialIds[i] = match.GetOfficialIdByIndex(i);
                }

                isDayNight = match.TimeOfDayId == MatchTimeOfDayId.DayNight;

                // Covers innings 1 to 4. Any batting team id that is not one of the two match
                // teams is forced to 0. The batting-name step later turns 0 into an empty name
                // instead of a lookup.
                for (var i = 0; i < 4; i++)
                {
                    var inningTeamBattingId = match.GetTeamBattingByInning_Cricket(i + 1);
                    if (Array.IndexOf(matchTeamIds, inningTeamBattingId) < 0)
                    {
                        // If teams not taken to bat (e.g. insufficient overs left) then set to zero.
                        inningTeamBattingId = 0;
                    }
                    matchTeamBattingIds[i] = inningTeamBattingId;
                }

                matchTossWonId = match.TossWonById;
                matchBallTypeId = match.BallTypeId;
            }

            var venueName = String.Empty;
            // An id of 0, a negative id or FP.UnknownId skips the lookup. A missing venue name
            // becomes empty text rather than an error.
            if (matchVenueId > 0 && matchVenueId != FP.UnknownId)
            {
                venueName = entityCache.TryGetVenueNameById(matchVenueId);
                if (venueName == null)
                {
                    venueName = String.Empty;
                }
            }

            var venueIanaTimeZoneName = String.Empty;
            if (matchVenueId > 0 && matchVenueId != FP.UnknownId)
            {
                // A venue without a time zone name leaves the UTC start and end at the unknown
                // date and the venue offset at 0.
                venueIanaTimeZoneName = entityCache.TryGetVenueIanaTimeZoneNameById(matchVenueId);
                if (venueIanaTimeZoneName == null)
                {
                    venueIanaTimeZoneName = String.Empty;
                }
                else
                {
                    var venueTimeZone = IanaTimeZones.FindSystemTimeZoneByName(venueIanaTimeZoneName);
                    if (venueTimeZone != null)
                    {
                        // The offset is taken at the local start and subtracted to get UTC. For
                        // example, a venue 600 minutes ahead of UTC with a local start of 10:00
                        // gives a UTC start of 00:00. The end uses its own offset at the local
                        // end, so a daylight-saving change during the match is reflected. The
                        // stored venue offset is the start offset only.
                        var startUtcOffsetInMinutes = (int)(venueTimeZone.GetUtcOffset(matchStartLocalDateTime).TotalMinutes);
                        matchStartUtcDateTime = matchStartLocalDateTime.AddMinutes(-startUtcOffsetInMinutes);

                        var endUtcOffsetInMinutes = venueTimeZone.GetUtcOffset(matchEndLocalDateTime).TotalMinutes;
                        matchEndUtcDateTime = matchEndLocalDateTime.AddMinutes(-endUtcOffsetInMinutes);

                        matchVenueUtcOffsetMinutes = startUtcOffsetInMinutes;
                    }
                }
            }

            var matchWinningTeamId = 0;
            var matchWinningTeamName = String.Empty;
            var matchResultDescription = String.Empty;
            var matchTossWonTeamName = String.Empty;

            string matchDescription;
            // Without a match, team names, winner, result text and toss winner all stay empty, and
            // the description is "Unknown".
            if (matchId <= 0)
            {
                matchDescription = "Unknown";
            }
            else
            {
                var matchTeamNames = new string[2];

                for (var i = 0; i < 2; i++)
                {
                    // A team id of 0 shows as "Unknown". A non-zero id with no club name stops the
                    // whole conversion.
                    if (matchTeamIds[i] > 0)
                    {
                        matchTeamNames[i] = entityCache.TryGetClubNameById(matchTeamIds[i]);
                        if (matchTeamNames[i] == null)
                        {
                            throw new InvalidOperationException("Match team " + (i + 1) + " not found = " + matchTeamIds[i] + " for match = " + matchId);
                        }
                    }
                    else
                    {
                        matchTeamNames[i] = "Unknown";
                    }
                }

                // The plain team-versus-team description is built first, then extended with the
                // local start and end dates.
                matchDescription = GameAnalysis.Metadata.Match.FormatDescription(matchTeamNames[0], matchTeamNames[1]);
                matchDescription = GameAnalysis.Metadata.Match.FormatDescriptionWithDate(matchDescription, matchStartLocalDateTime, matchEndLocalDateTime);

                // A negative index means the result has no winner (for example, drawn or tied), so
                // the winning id stays 0 and the name stays empty.
                var winningTeamIndex = Match.GetWinningMatchTeamIndex_Cricket(matchResult);
                if (winningTeamIndex >= 0)
                {
                    matchWinningTeamId = matchTeamIds[winningTeamIndex];
                    matchWinningTeamName = matchTeamNames[winningTeamIndex];
                }

                // The result is read from team A's side, so each Won and Lost pair maps to the
                // same text. The text names how the match was decided, not who won. Results not
                // listed here leave the description empty.
                switch (matchResult)
                {
                case MatchResultCricket.WonOn1st:
                case MatchResultCricket.LostOn1st:
                    matchResultDescription = "Won on 1st innings";
                    break;
                case MatchResultCricket.WonOutright:
                case MatchResultCricket.LostOutright:
                    matchResultDescription = "Won outright";
                    break;
                case MatchResultCricket.Won1Day:
                case MatchResultCricket.Lost1Day:
                    matchResultDescription = "Won by one day rules";
                    break;
                case MatchResultCricket.WonOnDuckworthLewis:
                case MatchResultCricket.LostOnDuckworthLewis:
                    matchResultDescription = "Won by Duckworth-Lewis";
                    break;
                case MatchResultCricket.WonOnForfeit:
                case MatchResultCricket.LostOnForfeit:
                    matchResultDescription = "Won by forfeit";
                    break;
                case MatchResultCricket.Drawn:
                    matchResultDescription = "Drawn";
                    break;
                case MatchResultCricket.Tied:
                    matchResultDescription = "Tied";
                    break;
                case MatchResultCricket.Abandoned:
                    matchResultDescription = "Abandoned";
                    break;
                case MatchResultCricket.WonTwenty20:
                case MatchResultCricket.LostTwenty20:
                    matchResultDescription = "Won by Twenty20 rules";
                    break;
                case MatchResultCricket.NoResult:
                    matchResultDescription = "No result";
                    break;
                }

                // The toss winner's name comes only from the two match team names. An id matching
                // neither team leaves the name empty, while the id column still gets the raw id.
                var matchTossWonIndex = Array.IndexOf(matchTeamIds, matchTossWonId);
                if (matchTossWonIndex >= 0)
                {
                    matchTossWonTeamName = matchTeamNames[matchTossWonIndex];
                }
            }

            // Batting team ids for innings with no batting side were already set to 0 and get an
            // empty name. Without a match, all four innings are empty.
            var matchTeamBattingNames = new string[4];
            for (var i = 0; i < 4; i++)
            {
                if (matchTeamBattingIds[i] > 0)
                {
                    matchTeamBattingNames[i] = entityCache.TryGetClubNameById(matchTeamBattingIds[i]);
                    if (matchTeamBattingNames[i] == null)
                    {
                        throw new InvalidOperationException("Team batting for match innings " + (i + 1) + " not found = " + matchTeamBattingIds[i] + " for match = " + matchId);
                    }
                }
                else
                {
                    matchTeamBattingNames[i] = String.Empty;
                }
            }

            // Official slots with id 0 show as "Unknown", unlike the batting names, which are
            // empty. A non-zero id that cannot be found throws.
            var matchOfficialNames = new string[4];
            for (var i = 0; i < 4; i++)
            {
                if (matchOfficialIds[i] > 0)
                {
                    matchOfficialNames[i] = entityCache.TryGetOfficialNameById(matchOfficialIds[i]);
                    if (matchOfficialNames[i] == null)
                    {
                        throw new InvalidOperationException("Match official " + (i + 1) + " not found = " + matchOfficialIds[i] + " for match = " + matchId);
                    }
                }
                else
                {
                    matchOfficialNames[i] = "Unknown";
                }
            }

            // Coder, reviewer and ball type use the same soft rule as the venue: an unknown or
            // missing id gives empty text and never throws.
            var matchCoderName = String.Empty;
            if (matchCoderId > 0 && matchCoderId != FP.UnknownId)
            {
                matchCoderName = entityCache.TryGetCoderNameById(matchCoderId);
                if (matchCoderName == null)
                {
                    matchCoderName = String.Empty;
                }
            }
            
            var matchReviewerName = String.Empty;
            if (matchReviewerId > 0 && matchReviewerId != FP.UnknownId)
            {
                matchReviewerName = entityCache.TryGetReviewerNameById(matchReviewerId);
                if (matchReviewerName == null)
                {
                    matchReviewerName = String.Empty;
                }
            }

            var matchBallTypeText = String.Empty;
            if (matchBallTypeId > 0 && matchBallTypeId != FP.UnknownId)
            {
                matchBallTypeText = entityCache.TryGetCodeDescriptionById(GACodeTypeKnownId.BallType, matchBallTypeId);
                if (matchBallTypeText == null)
                {
                    matchBallTypeText = String.Empty;
                }
            }

            // This is the official on the ball record itself, separate from the four match
            // officials above, and it is written to its own columns.
            var officialId = trx.OfficialId;
            var officialName = "Unknown";
            if (officialId > 0)
            {
                officialName = entityCache.TryGetOfficialNameById(officialId);
                if (officialName == null)
                {
                    throw new InvalidOperationException("Official not found = " + officialId + " for trx = " + TrxKeyToString(trx));
                }
            }

            var teamBattingId = trx.TeamBattingId;
            string teamBattingName;
            if (teamBattingId > 0)
            {
                teamBattingName = entityCache.TryGetClubNameById(teamBattingId);
                if (teamBattingName == null)
                {
                    throw new InvalidOperationException("Team batting not found = " + teamBattingId + " for trx = " + TrxKeyToString(trx));
                }
            }
            else
            {
                teamBattingName = "Unknown";
            }

            var teamBowlingId = trx.TeamBowlingId;
            string teamBowlingName;
            if (teamBowlingId > 0)
            {
                teamBowlingName = entityCache.TryGetClubNameById(teamBowlingId);
                if (teamBowlingName == null)
                {
                    throw new InvalidOperationException("Team bowling not found = " + teamBowlingId + " for trx = " + TrxKeyToString(trx));
                }
            }
            else
            {
                teamBowlingName = "Unknown";
            }

            var batRunCount = trx.BatRunCount;
            var batRunIsWkText = trx.TakenByWK;
            // The run text is used only by the notes template. Zero runs read "WK" when the ball
            // was taken by the wicket-keeper, otherwise "0", and any other count is its number.
            // For example, 4 gives "4".
            var batRunText = batRunCount == 0 ? (batRunIsWkText ? "WK" : "0") : batRunCount.ToString();

            var overthrowRunCount = trx.OverthrowRunCount;
            // isLeg is true only when the ball carries no wide runs. ballsFaced adds bat, wide and
            // no-ball runs; for example, 1 bat run plus 1 no-ball run gives 2. It is written to
            // the NoBallRuns column further down.
            var isLeg = trx.WideRunCount <= 0;
            var ballsFaced = batRunCount + trx.WideRunCount + trx.NoBallRunCount;

            var strikerId = trx.StrikerId;
            var strikerName = "Unknown";
            var strikerHand = trx.StrikerHand;
            // A hand other than Right or Left becomes Unknown, so the player's stored hand can fill
            // it in below.
            if (strikerHand != Laterality.Right && strikerHand != Laterality.Left)
            {
                strikerHand = Laterality.Unknown;
            }
            
            // A striker id of 0 keeps the name "Unknown" and the hand taken from the record. A
            // non-zero id that cannot be found throws.
            if (strikerId > 0)
            {
                var striker = entityCache.TryGetPlayerById(strikerId);
                if (striker == null)
                {
                    throw new InvalidOperationException("Striker not found = " + strikerId + " for trx = " + TrxKeyToString(trx));
                }

                strikerName = striker.FullName;

                // The record's own hand wins. The player's stored hand is used only when the
                // record gave none and the stored value is Right or Left.
                if (strikerHand == Laterality.Unknown && (striker.BatterHand_Cricket == Laterality.Right || striker.BatterHand_Cricket == Laterality.Left))
                {
                    strikerHand = striker.BatterHand_Cricket;
                }
            }

            var nonStrikerId = trx.NonStrikerId;
            string nonStrikerName = "Unknown";
            var nonStrikerHand = trx.NonStrikerHand;
            // The non-striker follows the same hand rule as the striker: only Right or Left from
            // the record is kept, and the player's stored hand fills an unknown value.
            if (nonStrikerHand != Laterality.Right && nonStrikerHand != Laterality.Left)
            {
                nonStrikerHand = Laterality.Unknown;
            }

            if (nonStrikerId > 0)
            {
                var nonStriker = entityCache.TryGetPlayerById(nonStrikerId);
                if (nonStriker == null)
                {
                    throw new InvalidOperationException("Non-striker not found = " + nonStrikerId + " for trx = " + TrxKeyToString(trx));
                }

                nonStrikerName = nonStriker.FullName;
                
                if (nonStrikerHand == Laterality.Unknown && (nonStriker.BatterHand_Cricket == Laterality.Right || nonStriker.BatterHand_Cricket == Laterality.Left))
                {
                    nonStrikerHand = nonStriker.BatterHand_Cricket;
                }
            }

            var bowlerId = trx.BowlerId;
            var bowlerName = "Unknown";
            var bowlerHand = trx.BowlerHand;
            if (bowlerHand != Laterality.Right && bowlerHand != Laterality.Left)
            {
                bowlerHand = Laterality.Unknown;
            }

            var bowlerStyle = trx.BowlerStyle;
            // This check assumes the styles from Fast to WristSpin form one contiguous range of
            // the enum. Any value outside that range is treated as unknown.
            if (bowlerStyle < BowlingStyle.Fast || bowlerStyle > BowlingStyle.WristSpin)
            {
                bowlerStyle = BowlingStyle.Unknown;
            }

            // The bowler name found here also appears in the dismissal text below, in the notes
            // template and in the bowler column.
            if (bowlerId > 0)
            {
                var bowler = entityCache.TryGetPlayerById(bowlerId);
                if (bowler == null)
                {
                    throw new InvalidOperationException("Bowler not found = " + bowlerId + " for trx = " + TrxKeyToString(trx));
                }

                bowlerName = bowler.FullName;

                if (bowlerHand == Laterality.Unknown && (bowler.BowlerHand_Cricket == Laterality.Right || bowler.BowlerHand_Cricket == Laterality.Left))
                {
                    bowlerHand = bowler.BowlerHand_Cricket;
                }

                // The bowling style follows the same rule: the record's value wins, and the
                // player's stored style is used only when the record gave none.
                if (bowlerStyle == BowlingStyle.Unknown && bowler.BowlerStyle_Cricket >= BowlingStyle.Fast && bowler.BowlerStyle_Cricket <= BowlingStyle.WristSpin)
                {
                    bowlerStyle = bowler.BowlerStyle_Cricket;
                }
            }

            // sb collects the event text for the ExtraText2 column and the notes. eventSep is
            // empty until the first fragment is written, then becomes ", ". Each fragment below
            // appends only when it has text, so the result never starts with a separator.
            var sb = new StringBuilder();
            var eventSep = "";

            var howOutId = trx.HowOutId;
            var batterOutId = trx.BatterOutId;
            var batterOutName = "";

            // Dismissal text is written only for an actual dismissal that names a batter; a NotOut
            // ball or an out batter id of 0 adds nothing.
            if (howOutId != TrxCricketHowOutId.NotOut && batterOutId > 0)
            {
                // When the striker is out, the scorecard-style text is used, with fielder and
                // bowler names. When the other batter is out, a bracketed form naming that batter
                // is used instead.
                if (batterOutId == strikerId)
                {
                    batterOutName = strikerName;

                    switch (howOutId)
                    {
                    case TrxCricketHowOutId.Caught:
                        // A negative dismissing-fielder index falls back to fielder slot 0.
                        var fielderIndex = trx.GetDismissingFielderIndex();
                        if (fielderIndex < 0)
                        {
                            fielderIndex = 0;
                        }

                        var fielderId = trx.GetFielderIdByIndex(fielderIndex);
                        // When the catching fielder is the bowler, the text uses the
                        // caught-and-bowled form, for example "Out: c&b.Name (2)". The grade
                        // suffix comes from GetEventGradingDescription and is empty outside grades
                        // 1 to 3.
                        if (fielderId == trx.BowlerId)
                        {
                            sb.Append(eventSep).Append("Out: c&b.").Append(bowlerName);
                            sb.Append(GetEventGradingDescription(trx.GetFielderEventGradeByIndex(fielderIndex)));
                        }
                        else
                        {
                            // Unlike the fielder loop further down, a catcher who cannot be found
                            // here is shown as "Unknown" instead of throwing.
                            var fielder = entityCache.TryGetPlayerById(fielderId);
                            string fielderName;
                            if (fielder == null)
                            {
                                fielderName = "Unknown";
                            }
                            else
                            {
                                fielderName = fielder.FullName;
                            }

                            sb.Append(eventSep).Append("Out: c.").Append(fielderName);
                            sb.Append(GetEventGradingDescription(trx.GetFielderEventGradeByIndex(fielderIndex)));
                            sb.Append(" b.").Append(bowlerName);
                        }
                        break;
                    case TrxCricketHowOutId.Stumped:
                        // Usually, the 1st field is the wicket-keeper. Sometimes haven't entered it and so there is no WicketKeeperId.
                        var wicketKeeper = entityCache.TryGetPlayerById(trx.WicketKeeperId);
                        if (wicketKeeper == null)
                        {
                            wicketKeeper = entityCache.TryGetPlayerById(trx.GetFielderIdByIndex(0));
                        }
                        // With neither a keeper id nor a first fielder found, the text is just
                        // "Out: stumped", without a name or a grade. The bowler is still appended
                        // after it.
                        if (wicketKeeper == null)
                        {
                            sb.Append(eventSep).Append("Out: stumped");
                        }
                        else
                        {
                            sb.Append(eventSep).Append("Out: st.").Append(wicketKeeper.FullName);
                            sb.Append(GetEventGradingDescription(trx.GetFielderEventGradeByIndex(0)));
                        }
                        sb.Append(" b.").Append(bowlerName);
                        break;
                    case TrxCricketHowOutId.Bowled:
                        sb.Append(eventSep).Append("Out: b.").Append(bowlerName);
                        break;
                    case TrxCricketHowOutId.HitWicket:
                        sb.Append(eventSep).Append("Out: hw b.").Append(bowlerName);
                        break;
                    case TrxCricketHowOutId.Lbw:
                        sb.Append(eventSep).Append("Out: lbw b.").Append(bowlerName);
                        break;
                    case TrxCricketHowOutId.RunOut:
                        sb.Append(eventSep).Append("Out: run out");
                        break;
                    default:
                        // Other dismissal kinds are shown by the code that HowOutCricket.IdToCode
                        // returns for the id.
                        sb.Append(eventSep).Append("Out: ").Append(GameAnalysis.Metadata.HowOutCricket.IdToCode(howOutId));
                        break;
                    }
                    eventSep = ", ";
                }
                else
                {
                    // An out batter who cannot be found keeps the id in the text, for example
                    // "[123] Unknown", instead of throwing.
                    var nsOut = entityCache.TryGetPlayerById(batterOutId);
                    if (nsOut == null)
                    {
                        batterOutName = "[" + batterOutId + "] Unknown";
                    }
                    else
                    {
                        batterOutName = nsOut.FullName;
                    }

                    if (howOutId == TrxCricketHowOutId.RunOut)
                    {
                        // This form starts with a space before the bracket even when it is the
                        // first fragment, for example " [Name Out: run out]".
                        sb.Append(eventSep).Append(" [").Append(batterOutName).Append(" Out: run out").Append(']');
                    }
                    else
                    {
                        sb.Append(eventSep).Append(" [").Append(batterOutName).Append(" Out: ").Append(GameAnalysis.Metadata.HowOutCricket.IdToCode(howOutId)).Append(']');
                    }
                    eventSep = ", ";
                }
            }

            // The false-shot flag adds a lowercase "false shot" fragment.
            if (trx.IsFalseShot())
            {
                var text = "False shot";
                text = text.ToLower();

                sb.Append(eventSep).Append(text);
                eventSep = ", ";
            }

            // The cache's event descriptions are appended in a fixed order: striker, match,
            // bowler, throw, fielder, keeper, injury. Each is trimmed, and empty ones are skipped,
            // so they add no separators.
            var strikerEventText = entityCache.GetStrikerEventsDescription(trx.RecordData, true).Trim();
            if (strikerEventText.Length > 0)
            {
                sb.Append(eventSep).Append(strikerEventText);
                eventSep = ", ";
            }

            var matchEventText = entityCache.GetMatchEventsDescription(trx.RecordData, true).Trim();
            if (matchEventText.Length > 0)
            {
                sb.Append(eventSep).Append(matchEventText);
                eventSep = ", ";
            }

            var bowlerEventText = entityCache.GetBowlerEventsDescription(trx.RecordData, true).Trim();
            if (bowlerEventText.Length > 0)
            {
                sb.Append(eventSep).Append(bowlerEventText);
                eventSep = ", ";
            }

            var throwEventText = entityCache.GetThrowEventsDescription(trx.RecordData, true).Trim();
            if (throwEventText.Length > 0)
            {
                sb.Append(eventSep).Append(throwEventText);
                eventSep = ", ";
            }

            var fielderEventText = entityCache.GetFielderEventsDescription(trx.RecordData, true).Trim();
            if (fielderEventText.Length > 0)
            {
                sb.Append(eventSep).Append(fielderEventText);
                eventSep = ", ";
            }

            // The keeper is looked up before the events check because it is also used for the
            // WicketKeeperName column at the end. The fallback to fielder slot 0 happens only when
            // there are keeper events. Otherwise, a missing keeper id leaves that column
            // "Unknown".
            var keeper = entityCache.TryGetPlayerById(trx.WicketKeeperId);
            var keeperEventText = entityCache.GetKeeperEventsDescription(trx.RecordData, true).Trim();
            if (keeperEventText.Length > 0)
            {
                sb.Append(eventSep).Append(keeperEventText);
                
                if (keeper == null)
                {
                    // If WicketKeeperId not set, use 1st field name
                    keeper = entityCache.TryGetPlayerById(trx.GetFielderIdByIndex(0));
                }
                if (keeper != null)
                {
                    sb.Append(' ').Append(keeper.FullName);
                }
                // The grade suffix always comes from fielder slot 0 and is added even when no
                // keeper name could be found.
                sb.Append(GetEventGradingDescription(trx.GetFielderEventGradeByIndex(0)));
                eventSep = ", ";
            }

            var injuryText = entityCache.GetInjuryEventsDescription(trx.RecordData, true).Trim();
            if (injuryText.Length > 0)
            {
                sb.Append(eventSep).Append(injuryText);
                eventSep = ", ";
            }

            // Extras are written both into the event text and, unchanged, into the ExtraText
            // column.
            var extrasDescription = GetExtrasDescription(trx.NoBallRunCount, trx.WideRunCount, trx.ByeRunCount, trx.LegByeRunCount, trx.PenaltyRunCount);
            if (!String.IsNullOrEmpty(extrasDescription))
            {
                sb.Append(eventSep).Append(extrasDescription);
                eventSep = ", ";
            }
            
            // A HorizontalY of 8000 or more adds a lowercase "short ball" fragment. The row still
            // stores the raw HorizontalY value and its own description.
            if (trx.HorizontalY >= 8000)
            {
                var text = "Short ball";
                text = text.ToLower();

                sb.Append(eventSep).Append(text);
                eventSep = ", ";
            }

            var strokeIntentId = trx.StrokeIntentId;
            string strokeIntentDescription;
            // An unknown intent is shown as "-" in its column and adds nothing to the event text.
            // A known intent keeps its original case in the column but is lowercased in the event
            // text.
            if (strokeIntentId == TrxCricketStrokeIntentId.Unknown)
            {
                strokeIntentDescription = "-";
            }
            else
            {
                strokeIntentDescription = TrxCricket.GetStrokeIntentDescription(strokeIntentId);
                if (!String.IsNullOrEmpty(strokeIntentDescription))
                {
                    var text = strokeIntentDescription;
                    text = text.ToLower();

                    sb.Append(eventSep).Append(text);
                    eventSep = ", ";
                }
            }

            // Striker movement follows the same rule as stroke intent: "-" when unknown, and the
            // lowercased description appended to the event text otherwise.
            var strikerMovementId = trx.StrikerMovementId;
            string strikerMovementDescription;
            if (strikerMovementId == TrxCricketStrikerMovementId.Unknown)
            {
                strikerMovementDescription = "-";
            }
            else
            {
                strikerMovementDescription = TrxCricket.GetStrikerMovementDescription(strikerMovementId);
                if (!String.IsNullOrEmpty(strikerMovementDescription))
                {
                    var text = strikerMovementDescription;
                    text = text.ToLower();

                    sb.Append(eventSep).Append(text);
                    eventSep = ", ";
                }
            }

            var ballSpeed = trx.BallSpeed;
            var ballRevolutions = trx.BallRevolutions;
            var specialMaskList = trx.GetSpecialMaskList();

            // An octant of zero or less shows as "-". Otherwise the text pairs the octant number
            // with its description, for example "3: " followed by that octant's description.
            var hitToAngleOctant = TrxCricket.GetHitToAngleOctant(trx.TakenByWK, trx.HitToAngle2);
            var hitToAngleText = hitToAngleOctant <= 0 ? "-" : String.Format("{0}: {1}", hitToAngleOctant, TrxCricket.GetHitToAngleOctantDescription(hitToAngleOctant));

            var temperatureId = trx.TemperatureId;
            var temperatureDescription = String.Empty;
            // Each weather code is looked up only for a positive id. A code with no description
            // gives empty text, and the raw id is still written to its column.
            if (temperatureId > 0)
            {
                temperatureDescription = entityCache.TryGetCodeDescriptionById(GACodeTypeKnownId.Cricket_Temperature, temperatureId);
                if (temperatureDescription == null)
                {
                    temperatureDescription = String.Empty;
                }
            }

            var humidityId = trx.HumidityId;
            var humidityDescription = String.Empty;
            if (humidityId > 0)
            {
                humidityDescription = entityCache.TryGetCodeDescriptionById(GACodeTypeKnownId.Cricket_Humidity, humidityId);
                if (humidityDescription == null)
                {
                    humidityDescription = String.Empty;
                }
            }

            var windConditionId = trx.WindConditionId;
            var windConditionDescription = String.Empty;
            if (windConditionId > 0)
            {
                windConditionDescription = entityCache.TryGetCodeDescriptionById(GACodeTypeKnownId.WindCondition, windConditionId);
                if (windConditionDescription == null)
                {
                    windConditionDescription = String.Empty;
                }
            }

            var cloudCoverId = trx.CloudCoverId;
            var cloudCoverDescription = String.Empty;
            if (cloudCoverId > 0)
            {
                cloudCoverDescription = entityCache.TryGetCodeDescriptionById(GACodeTypeKnownId.Cricket_CloudCover, cloudCoverId);
                if (cloudCoverDescription == null)
                {
                    cloudCoverDescription = String.Empty;
                }
            }

            var cloudColorId = trx.CloudColorId;
            var cloudColorDescription = String.Empty;
            if (cloudColorId > 0)
            {
                cloudColorDescription = entityCache.TryGetCodeDescriptionById(GACodeTypeKnownId.Cricket_CloudColor, cloudColorId);
                if (cloudColorDescription == null)
                {
                    cloudColorDescription = String.Empty;
                }
            }

            string ballMovementDescription;
            var ballMovementId = trx.BallMovementId;
            // Only ids greater than Unknown in enum order are described. A null description
            // becomes empty text, while an unknown id shows "-".
            if (ballMovementId > TrxCricketBallMovementId.Unknown)
            {
                ballMovementDescription = TrxCricket.GetBallMovementDescription(ballMovementId) ?? "";
            }
            else
            {
                ballMovementDescription = "-";
            }

            string strokeDescription;
            var strokeId = trx.StrokeId;
            if (strokeId > TrxCricketStrokeId.Unknown)
            {
                strokeDescription = TrxCricket.GetStrokeDescription(strokeId) ?? "";
            }
            else
            {
                strokeDescription = "-";
            }

            var powerPlay = trx.PowerPlay;

            var topFielderName = "";
            var topFielderRunSaved = 0;

            // Five fielder slots are read in order. Slot id 0 leaves an empty name, and a non-zero
            // id that cannot be found throws. The top fielder is the first slot with a non-zero
            // runs-saved value; later slots are ignored even if larger. A negative runs-saved
            // value also counts.
            var fielderIds = new int[5];
            var fielderNames = new string[5];

            for (var i = 0; i < 5; i++)
            {
                fielderIds[i] = trx.GetFielderIdByIndex(i);
                fielderNames[i] = "";
                var fielderId = fielderIds[i];
                if (fielderId > 0)
                {
                    var fielder = entityCache.TryGetPlayerById(fielderId);
                    if (fielder == null)
                    {
                        throw new InvalidOperationException(String.Format("Fielder {0} not found = {1} for trx = {2}", (i + 1), fielderId, TrxKeyToString(trx)));
                    }
                    fielderNames[i] = fielder.FullName;

                    if (topFielderRunSaved == 0)
                    {
                        var fielderRunSaved = trx.GetFielderRunsSavedByIndex(i);
                        if (fielderRunSaved != 0)
                        {
                            topFielderRunSaved = fielderRunSaved;
                            topFielderName = fielderNames[i];
                        }
                    }
                }
            }

            var inningId = trx.InningId;
            var over = trx.Over;
            var ballInOver = trx.BallInOver;
            var fairBallInOver = trx.FairBallInOver;
            var eventGrade = trx.EventGradeId;
            string fbj;
            // The forced flag becomes "Y", "N" or "-" for any other value, and it is stored in the
            // event grade description column, not in a column of its own.
            switch (trx.ForcedId)
            {
            case TrxCricketYesNoUnknownId.No:
                fbj = "N";
                break;
            case TrxCricketYesNoUnknownId.Yes:
                fbj = "Y";
                break;
            default:
                fbj = "-";
                break;
            }

            var strikerSPos = 0;
            // With a match, the striker must exist as a match player for the batting team, or the
            // conversion throws. Innings 1 reads batting position 1; every other innings value
            // reads position 2.
            if (matchId > 0)
            {
                var matchPlayer = entityCache.TryGetMatchPlayerByIds(matchId, teamBattingId, strikerId);
                if (matchPlayer == null)
                {
                    throw new InvalidOperationException(String.Format("Striker match player not found = {0}/{1}/{2} for trx = {3}", matchId, teamBattingId, strikerId, TrxKeyToString(trx)));
                }
                if (inningId == 1)
                {
                    strikerSPos = matchPlayer.GetSPos_Cricket(1);
                }
                else
                {
                    strikerSPos = matchPlayer.GetSPos_Cricket(2);
                }
            }

            var videoFilename = default(string);
            var videoOffsetInMilliseconds = 0;
            var videoDurationInMilliseconds = 0;
            // With a video sequence number, the filename and base offset come from the match video
            // with the matching sequence number, and the ball's mark-in is added to that offset.
            // If that video is missing, offset and duration stay 0. Without a sequence number, the
            // ball's own mark-in and duration are used.
            if (trx.VideoSeqNo > 0)
            {
                var video = entityCache.TryGetMatchVideoByIds(matchId, trx.VideoSeqNo, 1);
                if (video != null)
                {
                    videoFilename = video.Filename;
                    videoOffsetInMilliseconds = video.Offset + trx.VideoMarkInMilliseconds;
                    videoDurationInMilliseconds = trx.VideoDurationMilliseconds;
                }
            }
            else
            {
                videoOffsetInMilliseconds = trx.VideoMarkInMilliseconds;
                videoDurationInMilliseconds = trx.VideoDurationMilliseconds;
            }

            if (String.IsNullOrEmpty(videoFilename))
            {
                // When no filename was found, a name is built from the match, whether the batting
                // side is team slot 0, the innings, the over and the ball.
                videoFilename = PlaylistCricket.GetVideoFileName(matchId, teamBattingId == matchTeamIds[0], inningId, over, ballInOver);
            }

            if (videoDurationInMilliseconds <= 0)
            {
                // A missing or non-positive duration becomes one hour (60 * 60 * 1000 = 3,600,000
                // ms).
                videoDurationInMilliseconds = 60 * 60 * 1000;
            }

            var videoEndOffsetInMilliseconds = videoOffsetInMilliseconds + videoDurationInMilliseconds;

            // Milliseconds become seconds. An offset of 125,500 ms with an 8,000 ms duration gives
            // an in point of 125.5, an out point of 133.5, a mark-in offset of 0 and an overlay
            // length of 8.0.
            var videoStartFrameRounded = (double)videoOffsetInMilliseconds / 1000;
            var rowInFrame = videoStartFrameRounded;
            var rowOutFrame = (double)videoEndOffsetInMilliseconds / 1000;
            var rowMarkInOffset = rowInFrame - videoStartFrameRounded;
            var rowMarkOverlayStart = rowInFrame;
            var rowMarkOverlayLength = rowOutFrame - rowInFrame;

            row.SetString(PlaylistColumnId.VideoFile, videoFilename);

            row.SetInt32(PlaylistColumnId.Match, matchId);
            row.SetString(PlaylistColumnId.MatchDescription, matchDescription);

            // The Venue columns hold the batting and bowling team names, not the match venue,
            // which has its own Match_Venue columns.
            row.SetString(PlaylistColumnId.Venue, teamBattingName);
            row.SetInt32(PlaylistColumnId.TeamBattingId, teamBattingId);
            row.SetString(PlaylistColumnId.VenueSubLocation, teamBowlingName);
            row.SetInt32(PlaylistColumnId.Period, inningId);
            // Over is written as over - 1, and ball in over is written as is. For example, over 5,
            // ball 3 becomes Minute 4, Second 3. The notes template uses the same over - 1 value.
            row.SetInt32(PlaylistColumnId.Minute, over - 1);
            row.SetInt32(PlaylistColumnId.Second, ballInOver);
            row.SetInt32(PlaylistColumnId.ExtraRow_FairBallInOver_I, fairBallInOver);

            // The column gets the speed rounded to a whole number, while the notes template
            // receives the unrounded speed and formats it with one decimal.
            row.SetDouble(PlaylistColumnId.BallSpeed, Math.Round(ballSpeed, 0));
            row.SetInt32(PlaylistColumnId.BallRevolutions, ballRevolutions);

            row.SetInt32(PlaylistColumnId.Match_Day, trx.Day);
            row.SetInt32(PlaylistColumnId.Match_Session, trx.SessionNo);

            row.SetInt32(PlaylistColumnId.Match_OfficialId, officialId);
            row.SetString(PlaylistColumnId.Match_OfficialName, officialName);
            row.SetString(PlaylistColumnId.Match_OfficialName1, matchOfficialNames[0]);
            row.SetString(PlaylistColumnId.Match_OfficialName2, matchOfficialNames[1]);
            row.SetString(PlaylistColumnId.Match_OfficialName3, matchOfficialNames[2]);
            row.SetString(PlaylistColumnId.Match_OfficialName4, matchOfficialNames[3]);

            row.SetInt32(PlaylistColumnId.Record_Id, trx.Id);

            row.SetString(PlaylistColumnId.Match_BatterAName, strikerName);
            row.SetString(PlaylistColumnId.Match_BatterAHand, GameAnalysis.Metadata.Player.BatterHandToString(strikerHand));
            row.SetInt32(PlaylistColumnId.Match_BatterASpos, strikerSPos);

            row.SetString(PlaylistColumnId.Match_BatterBName, nonStrikerName);
            row.SetString(PlaylistColumnId.Match_BatterBHand, GameAnalysis.Metadata.Player.BatterHandToString(nonStrikerHand));

            row.SetString(PlaylistColumnId.Match_BowlerName, bowlerName);
            row.SetString(PlaylistColumnId.Match_BowlerStyle, GameAnalysis.Metadata.Player.BowlerHandToString(bowlerHand) + GameAnalysis.Metadata.Player.BowlerStyleToString(bowlerStyle));

            row.SetString(PlaylistColumnId.OverRound, GetOverRoundDescription(trx.OverRoundId));
            row.SetInt32(PlaylistColumnId.Spell, trx.SpellId);

            row.SetString(PlaylistColumnId.DirectionY, TrxCricket.GetHorizontalYDescription(trx.HorizontalY));
            row.SetString(PlaylistColumnId.DirectionX, TrxCricket.GetHorizontalXDescription(trx.HorizontalX));

            row.SetString(PlaylistColumnId.ExtraText, extrasDescription);

            row.SetInt32(PlaylistColumnId.FieldLocationId, trx.HitToLength2);
            row.SetString(PlaylistColumnId.FieldLocationDescription, hitToAngleText);
            row.SetInt32(PlaylistColumnId.FieldLocationBearing, trx.HitToAngle2);

            // Balls faced and score are always written as 0 here.
            row.SetInt32(PlaylistColumnId.ExtraRow_BallsFaced_I, 0);
            row.SetInt32(PlaylistColumnId.ExtraRow_Score_I, 0);

            row.SetDateTime(PlaylistColumnId.MatchDateTime, trx.DateTimeStart);

            row.SetInt32(PlaylistColumnId.Hour, trx.DateTimeStart.Hour);
            row.SetInt32(PlaylistColumnId.Minute_HourMinute, trx.DateTimeStart.Minute);
            row.SetInt32(PlaylistColumnId.Second_HourMinuteSecond, trx.DateTimeStart.Second);

            // Ball start times are stored in venue-local time, so they are the local time as is.
            row.SetDateTime(PlaylistColumnId.Match_DateTime_Local, trx.DateTimeStart);
            // The UTC time and offset come from the record's video fields, not from the venue time
            // zone used for the match start and end.
            row.SetDateTime(PlaylistColumnId.Match_DateTime_Utc, trx.VideoDateTimeStartUtc);
            row.SetInt32(PlaylistColumnId.Match_DateTime_OffsetMinutes, trx.VideoDateTimeOffsetMinutes);
            row.SetInt32(PlaylistColumnId.Match_DateTime_CaptureDurationMilliseconds, trx.VideoDurationMilliseconds);
            row.SetDateTime(PlaylistColumnId.Record_ExternalDateTimeLocal0, trx.ExternalDateTimeLocal0);

            row.SetString(PlaylistColumnId.ExtraText2, sb.ToString());

            // The comment column gets the how-out text, which is "Not Out" for NotOut and any
            // unlisted id. The batter-out name is empty unless a dismissal named a batter.
            row.SetString(PlaylistColumnId.Row_Comment, GetHowOutDescription(howOutId));
            row.SetString(PlaylistColumnId.ExtraRow_CommentT, batterOutName);

            row.SetInt32(PlaylistColumnId.ExtraRow_FieldTopFielderRunsSaved_I, topFielderRunSaved);
            row.SetString(PlaylistColumnId.ExtraRow_FieldTopFielderName_T, topFielderName);

            row.SetBoolean(PlaylistColumnId.ExtraRow_IsHBallContinuation_B, false);

            row.SetString(PlaylistColumnId.ExtraRow_FieldName_T, fielderNames[0]);
            row.SetString(PlaylistColumnId.ExtraRow_FieldName2_T, fielderNames[1]);
            row.SetString(PlaylistColumnId.ExtraRow_FieldName3_T, fielderNames[2]);
            row.SetString(PlaylistColumnId.ExtraRow_FieldName4_T, fielderNames[3]);
            row.SetString(PlaylistColumnId.ExtraRow_FieldName5_T, fielderNames[4]);
            row.SetString(PlaylistColumnId.TakenBy, trx.TakenByWK ? "Y" : "N");

            row.SetInt32(PlaylistColumnId.RunsScored, batRunCount);
            row.SetInt32(PlaylistColumnId.ExtraRow_Overthrow_I, overthrowRunCount);

            row.SetString(PlaylistColumnId.Speeds, specialMaskList);

            row.SetInt32(PlaylistColumnId.EventGrading_Grade_I, eventGrade);
            row.SetString(PlaylistColumnId.EventGrading_Grade_Description_T, fbj);

            row.SetInt32(PlaylistColumnId.HorizontalX, trx.HorizontalX);
            row.SetInt32(PlaylistColumnId.HorizontalY, trx.HorizontalY);

            row.SetInt32(PlaylistColumnId.HorizontalXCoded, trx.HorizontalXCoded);
            row.SetInt32(PlaylistColumnId.HorizontalYCoded, trx.HorizontalYCoded);

            row.SetInt32(PlaylistColumnId.VerticalXAtBatter, trx.VerticalXAtBatter);
            row.SetInt32(PlaylistColumnId.VerticalYAtBatter, trx.VerticalYAtBatter);

            row.SetInt32(PlaylistColumnId.VerticalXAtStumps, trx.VerticalXAtStumps);
            row.SetInt32(PlaylistColumnId.VerticalYAtStumps, trx.VerticalYAtStumps);

            row.SetInt32(PlaylistColumnId.VerticalXAtBatterCoded, trx.VerticalXAtBatterCoded);
            row.SetInt32(PlaylistColumnId.VerticalYAtBatterCoded, trx.VerticalYAtBatterCoded);

            row.SetString(PlaylistColumnId.Match_Recorder, recorder);
            row.SetInt32(PlaylistColumnId.Match_VenueId, matchVenueId);
            row.SetString(PlaylistColumnId.Match_VenueName, venueName);
            row.SetInt32(PlaylistColumnId.Match_Venue_UtcOffsetMinutes, matchVenueUtcOffsetMinutes);
            row.SetString(PlaylistColumnId.Match_DateTime_OffsetDescription, venueIanaTimeZoneName);
            row.SetInt32(PlaylistColumnId.Match_CoderId, matchCoderId);
            row.SetString(PlaylistColumnId.Match_CoderName, matchCoderName);
            row.SetInt32(PlaylistColumnId.Match_ReviewerId, matchReviewerId);
            row.SetString(PlaylistColumnId.Match_ReviewerName, matchReviewerName);
            row.SetInt32(PlaylistColumnId.Match_WinningTeamId, matchWinningTeamId);
            row.SetString(PlaylistColumnId.Match_WinningTeamName, matchWinningTeamName);
            row.SetString(PlaylistColumnId.Match_ResultDescription, matchResultDescription);
            row.SetInt32(PlaylistColumnId.Match_TossWonTeamId, matchTossWonId);
            row.SetString(PlaylistColumnId.Match_TossWonTeamName, matchTossWonTeamName);
            row.SetBoolean(PlaylistColumnId.Match_IsDayNight, isDayNight);
            row.SetInt32(PlaylistColumnId.Match_TeamBattingId_1, matchTeamBattingIds[0]);
            row.SetString(PlaylistColumnId.Match_TeamBattingName_1, matchTeamBattingNames[0]);
            row.SetInt32(PlaylistColumnId.Match_TeamBattingId_2, matchTeamBattingIds[1]);
            row.SetString(PlaylistColumnId.Match_TeamBattingName_2, matchTeamBattingNames[1]);
            row.SetInt32(PlaylistColumnId.Match_TeamBattingId_3, matchTeamBattingIds[2]);
            row.SetString(PlaylistColumnId.Match_TeamBattingName_3, matchTeamBattingNames[2]);
            row.SetInt32(PlaylistColumnId.Match_TeamBattingId_4, matchTeamBattingIds[3]);
            row.SetString(PlaylistColumnId.Match_TeamBattingName_4, matchTeamBattingNames[3]);
            row.SetString(PlaylistColumnId.Match_EndDescription, GetEndDescription(trx.EndId));
            row.SetDateTime(PlaylistColumnId.Match_DateTimeStart, matchDateTime);
            row.SetDateTime(PlaylistColumnId.Match_DateTimeStart_Local, matchStartLocalDateTime);
            row.SetDateTime(PlaylistColumnId.Match_DateTimeStart_Utc, matchStartUtcDateTime);
            row.SetDateTime(PlaylistColumnId.Match_DateTimeEnd_Local, matchEndLocalDateTime);
            row.SetDateTime(PlaylistColumnId.Match_DateTimeEnd_Utc, matchEndUtcDateTime);
            row.SetInt32(PlaylistColumnId.Match_BallTypeId, matchBallTypeId);
            row.SetString(PlaylistColumnId.Match_BallTypeDescription, matchBallTypeText);
            // LegBallsFaced is 1 when the ball had no wide runs and 0 otherwise. The NoBallRuns
            // column receives the bat + wide + no-ball sum computed earlier.
            row.SetInt32(PlaylistColumnId.ExtraRow_LegBallsFaced_I, isLeg ? 1 : 0);
            row.SetInt32(PlaylistColumnId.ExtraRow_NoBallRuns_I, ballsFaced);

            row.SetInt32(PlaylistColumnId.Temperature_Id, temperatureId);
            row.SetString(PlaylistColumnId.Temperature_Description_T, temperatureDescription);
            row.SetInt32(PlaylistColumnId.Humidity_Id, humidityId);
            row.SetString(PlaylistColumnId.Humidity_Description_T, humidityDescription);
            row.SetInt32(PlaylistColumnId.Wind_Id, windConditionId);
            row.SetString(PlaylistColumnId.Wind_Description_T, windConditionDescription);
            row.SetInt32(PlaylistColumnId.CloudCover_Id, cloudCoverId);
            row.SetString(PlaylistColumnId.CloudCover_Description_T, cloudCoverDescription);
            row.SetInt32(PlaylistColumnId.CloudColor_Id, cloudColorId);
            row.SetString(PlaylistColumnId.CloudColor_Description_T, cloudColorDescription);

            row.SetInt32(PlaylistColumnId.ExtraRow_PowerPlaySpecial_O, powerPlay);

            row.SetInt32(PlaylistColumnId.ExtraRow_MaxFielderCountOutfield_O, trx.PowerPlayOutfieldMaxFielderCount);

            row.SetInt32(PlaylistColumnId.HorizontalAtBatterLine, trx.HitToX);
            row.SetInt32(PlaylistColumnId.HorizontalAtNonStrikersCrease, trx.HitToY);

            // The tracking columns are set only when the licensee may view XY data. Otherwise they
            // are left unset in the fresh row store. Values stored times 100 are divided by 100.0,
            // so 14250 becomes 142.5.
            if (canViewXYData)
            {
                row.SetInt32(PlaylistColumnId.ReleaseX, trx.ReleaseX);
                row.SetInt32(PlaylistColumnId.ReleaseY, trx.ReleaseY);
                row.SetInt32(PlaylistColumnId.ReleaseZ, trx.ReleaseZ);
                row.SetDouble(PlaylistColumnId.ReleaseSpeedKmh, trx.ReleaseSpeedKmhX100 / 100.0);
                row.SetDouble(PlaylistColumnId.ReleaseAngle, trx.ReleaseAngleDegreesX100 / 100.0);
                row.SetDouble(PlaylistColumnId.MovementInAirAngle, trx.MovementInAirAngleDegreesX100 / 100.0);
                row.SetDouble(PlaylistColumnId.MovementOffPitchAngle, trx.MovementOffPitchAngleDegreesX100 / 100.0);
                row.SetDouble(PlaylistColumnId.DropAngle, trx.DropAngleDegreesX100 / 100.0);
                row.SetDouble(PlaylistColumnId.DropSpeedKmh, trx.DropSpeedKmhX100 / 100.0);
                row.SetDouble(PlaylistColumnId.BounceSpeedKmh, trx.BounceSpeedKmhX100 / 100.0);
                row.SetDouble(PlaylistColumnId.BounceAngle, trx.BounceAngleDegreesX100 / 100.0);
                // If either the drop angle or the bounce angle equals -18000, the result is
                // -180.0. Otherwise it is the absolute drop angle minus the bounce angle. For
                // example, a drop of -1200 and a bounce of 800 give (1200 - 800) / 100 = 4.0.
                row.SetDouble(PlaylistColumnId.PitchingLengthAngle, (trx.DropAngleDegreesX100 == -18000 || trx.BounceAngleDegreesX100 == -18000 ? -18000 : Math.Abs(trx.DropAngleDegreesX100) - trx.BounceAngleDegreesX100) / 100.0);
                row.SetDouble(PlaylistColumnId.StumpSpeedKmh, trx.StumpSpeedKmhX100 / 100.0);
                row.SetInt32(PlaylistColumnId.HorizontalAtBatter, trx.HorizontalYAtBatter); 
            }

            row.SetInt32(PlaylistColumnId.BallMovement, (int)trx.BallMovementId);
            row.SetString(PlaylistColumnId.BallMovementDescription, ballMovementDescription);
            row.SetInt32(PlaylistColumnId.Intent, (int)strokeIntentId);
            row.SetString(PlaylistColumnId.IntentDescription, strokeIntentDescription);
            row.SetInt32(PlaylistColumnId.ShotMovement, (int)strikerMovementId);
            row.SetString(PlaylistColumnId.ShotMovementDescription, strikerMovementDescription);
            row.SetInt32(PlaylistColumnId.Stroke, (int)trx.StrokeId);
            row.SetString(PlaylistColumnId.StrokeDescription, strokeDescription);

            row.SetInt32(PlaylistColumnId.WicketKeeperId, trx.WicketKeeperId);
            // This column uses "Surname, OtherNames", unlike the FullName used for every other
            // player name in the row.
            row.SetString(PlaylistColumnId.WicketKeeperName, keeper == null ? "Unknown" : keeper.Surname + ", " + keeper.OtherNames);

            row.SetInt32(PlaylistColumnId.Button_Flags_I, 0);
            row.SetRowMarkPoints(rowMarkOverlayStart, rowMarkInOffset, rowMarkOverlayLength, videoStartFrameRounded, rowInFrame, rowOutFrame);
            row.SetBoolean(PlaylistColumnId.HasVideo, trx.VideoExists);
            row.SetInt32(PlaylistColumnId.VideoExistsMask, trx.VideoExistsMask);
            row.SetInt32(PlaylistColumnId.VideoAngleCount, trx.VideoAngleCount);

            // Notes are built last because ReplaceColumnKeysInNotesTemplate reads values from the
            // filled row. The custom $...$ placeholders are replaced first, and column keys
            // second.
            var notes = PerformCustomNotesTemplateReplacements(notesTemplate, over, ballInOver, bowlerName, strikerName, batRunText, sb.ToString(), specialMaskList, ballSpeed, ballRevolutions, trx.HorizontalX, trx.HorizontalY, trx.MovementInAirAngleDegreesX100, trx.MovementOffPitchAngleDegreesX100);
            notes = PlaylistUtilities.ReplaceColumnKeysInNotesTemplate(notes, playlistColumnKeyToId, playlistColumns, row);

            row.SetString(PlaylistColumnId.Notes, notes);

            return true;
        }

        /// <summary>
        /// Replaces each $...$ placeholder, ignoring case, with a value for this ball. For an empty
        /// or non-positive value, it first removes the placeholder together with its leading " - "
        /// or " (Special ...)" wrapper, then any bare placeholder left over. A template "Over
        /// $Over$ - $BallSpeedDescription$" with over 5 and speed 0 gives "Over 4". With speed
        /// 134.56 it gives "Over 4 - 134.6 km/h". Numbers are formatted with the current culture.
        /// </summary>
        private static string PerformCustomNotesTemplateReplacements(string notesTemplate, int over, int ballInOver, string bowlerName, string strikerName, string runText, string eventText, string specialMaskList, double ballSpeed, int ballRevolutions, short horizontalX, short horizontalY, short movementInAirAngleDegreesX100, short movementOffPitchAngleDegreesX100)
        {
            var text = notesTemplate;
            text = ReplaceInsensitive(text, "$Over$", (over - 1).ToString());
            text = ReplaceInsensitive(text, "$BallInOver$", ballInOver.ToString());
            text = ReplaceInsensitive(text, "$BowlerName$", bowlerName);
            text = ReplaceInsensitive(text, "$StrikerName$", strikerName);

            if (String.IsNullOrEmpty(runText))
            {
                text = ReplaceInsensitive(text, " - $BatRunDescription$", String.Empty);
                text = ReplaceInsensitive(text, "$BatRunDescription$", String.Empty);
            }
            else
            {
                text = ReplaceInsensitive(text, "$BatRunDescription$", runText);
            }

            if (eventText.Length == 0)
            {
                text = ReplaceInsensitive(text, " - $EventsDescription$", String.Empty);
                text = ReplaceInsensitive(text, "$EventsDescription$", String.Empty);
            }
            else
            {
                text = ReplaceInsensitive(text, "$EventsDescription$", eventText);
            }

            if (String.IsNullOrEmpty(specialMaskList))
            {
                text = ReplaceInsensitive(text, " (Special $SpecialMaskList$)", String.Empty);
                text = ReplaceInsensitive(text, "$SpecialMaskList$", String.Empty);
            }
            else
            {
                text = ReplaceInsensitive(text, "$SpecialMaskList$", specialMaskList);
            }

            if (ballSpeed <= 0)
            {
                text = ReplaceInsensitive(text, " - $BallSpeedDescription$", String.Empty);
                text = ReplaceInsensitive(text, "$BallSpeedDescription$", String.Empty);
            }
            else
            {
                text = ReplaceInsensitive(text, "$BallSpeedDescription$", (ballSpeed).ToString("#0.#") + " km/h");
            }

            if (ballRevolutions <= 0)
            {
                text = ReplaceInsensitive(text, " - $BallRevolutionsDescription$", String.Empty);
                text = ReplaceInsensitive(text, "$BallRevolutionsDescription$", String.Empty);
            }
            else
            {
                text = ReplaceInsensitive(text, "$BallRevolutionsDescription$", ballRevolutions + " RPM");
            }

            // Horizontal positions are divided by 1000 and shown with two decimals; for example,
            // 1250 gives "1.25". The descriptions come from the same TrxCricket helpers used for
            // the direction columns.
            text = ReplaceInsensitive(text, "$HorizX$", (horizontalX / 1000.0).ToString("0.00"));
            text = ReplaceInsensitive(text, "$HorizXDescription$", TrxCricket.GetHorizontalXDescription(horizontalX));

            text = ReplaceInsensitive(text, "$HorizY$", (horizontalY / 1000.0).ToString("0.00"));
            text = ReplaceInsensitive(text, "$HorizYDescription$", TrxCricket.GetHorizontalYDescription(horizontalY));

            // Angles stored times 100 are shown in degrees with two decimals; for example, 350
            // gives "3.50".
            text = ReplaceInsensitive(text, "$MovementInAir$", (movementInAirAngleDegreesX100 / 100.0).ToString("0.00"));
            text = ReplaceInsensitive(text, "$MovementOffPitch$", (movementOffPitchAngleDegreesX100 / 100.0).ToString("0.00"));

            return text;
        }

        /// <summary>
        /// Grades 1, 2 and 3 give a suffix with a leading space, such as " (2)". Every other grade,
        /// including 0, gives empty text, so the caller can append the result unconditionally.
        /// </summary>
        internal static string GetEventGradingDescription(byte eventGrading)
        {
            switch (eventGrading)
            {
                case 1:
                case 2:
                case 3:
                    return String.Format(" ({0})", eventGrading);
            }
            return "";
        }

        /// <summary>
        /// Builds the key "match/teamBatting/inning/id" used in the not-found exception messages.
        /// </summary>
        private static string TrxKeyToString(TrxCricket trx)
        {
            return trx.MatchId.ToString() + "/" + trx.TeamBattingId + "/" + trx.InningId + "/" + trx.Id;
        }

        /// <summary>
        /// Lists non-zero extras in the fixed order NB, W, B, LB, P, separated by ", ". For
        /// example, 1 no-ball run and 2 byes give "1NB, 2B". No extras give an empty string.
        /// </summary>
        private static string GetExtrasDescription(byte noBallRunCount, byte wideRunCount, byte byeRunCount, byte legByeRunCount, byte penaltyRunCount)
        {
            var sb = new StringBuilder();
            var sep = "";
            if (noBallRunCount > 0)
            {
                sb.Append(sep).Append(noBallRunCount).Append("NB");
                sep = ", ";
            }
            if (wideRunCount > 0)
            {
                sb.Append(sep).Append(wideRunCount).Append("W");
                sep = ", ";
            }
            if (byeRunCount > 0)
            {
                sb.Append(sep).Append(byeRunCount).Append("B");
                sep = ", ";
            }
            if (legByeRunCount > 0)
            {
                sb.Append(sep).Append(legByeRunCount).Append("LB");
                sep = ", ";
            }
            if (penaltyRunCount > 0)
            {
                sb.Append(sep).Append(penaltyRunCount).Append("P");
                sep = ", ";
            }
            return sb.ToString();
        }

        /// <summary>
        /// The default branch covers NotOut and any value not listed, so every id gets some text.
        /// </summary>
        private static string GetHowOutDescription(TrxCricketHowOutId howOutId)
        {
            switch (howOutId)
            {
            case TrxCricketHowOutId.Bowled:
                return "Bowled";
            case TrxCricketHowOutId.Caught:
                return "Caught";
            case TrxCricketHowOutId.Lbw:
                return "LBW";
            case TrxCricketHowOutId.HitWicket:
                return "Hit Wkt";
            case TrxCricketHowOutId.Stumped:
                return "Stumped";
            case TrxCricketHowOutId.RunOut:
                return "Run Out";
            case TrxCricketHowOutId.HandledBall:
                return "Handled Ball";
            case TrxCricketHowOutId.HitBallTwice:
                return "Hit Ball Twice";
            case TrxCricketHowOutId.ObstructedField:
                return "Obstructed Field";
            case TrxCricketHowOutId.Retired:
                return "Retired";
            case TrxCricketHowOutId.TimedOut:
                return "Timed Out";
            case TrxCricketHowOutId.RetiredHurt:
                return "Retired Hurt";
            case TrxCricketHowOutId.Absent:
                return "Absent";
            case TrxCricketHowOutId.AbsentInjured:
                return "Absent (Injured)";
            default:
                return "Not Out";
            }
        }

        /// <summary>
        /// Anything other than North or South, including an unset value, gives a single space
        /// rather than an empty string.
        /// </summary>
        private static string GetEndDescription(TrxCricketEndId value)
        {
            switch (value)
            {
            case TrxCricketEndId.North:
                return "N";
            case TrxCricketEndId.South:
                return "S";
            default:
                return " ";
            }
        }

        /// <summary>
        /// Like the end description, any value other than Over or Round gives a single space.
        /// </summary>
        private static string GetOverRoundDescription(TrxCricketOverRoundId value)
        {
            switch (value)
            {
            case TrxCricketOverRoundId.Over:
                return "O";
            case TrxCricketOverRoundId.Round:
                return "R";
            default:
                return " ";
            }
        }

        /// <summary>
        /// Matching uses ordinal, case-insensitive comparison, so "$over$" and "$Over$" in a
        /// template are both replaced.
        /// </summary>
        private static string ReplaceInsensitive(string source, string findValue, string replaceWithValue)
        {
            return Utilities.AlvoTix.ReplaceUsingComparisonType(source, findValue, replaceWithValue, StringComparison.OrdinalIgnoreCase);
        }
    }
}
