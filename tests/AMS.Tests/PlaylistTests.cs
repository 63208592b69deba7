/*
 * Checks how playlist rows are built from stored cricket and non-cricket events and how playlists
 * are written, read and timed. Each test instance creates its own SQLite file in the temp folder,
 * creates the needed tables from their metadata and inserts two clubs, match 7, two players and
 * one match player; Dispose closes the database and deletes the file. Build turns one ball of
 * match 7 into rows through the cricket builder, with a single striker event that the ball's event
 * mask selects, while other tests write rows to CSV or a playlist file, read them back, or format
 * clip times.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using DalneTor.Data;
using DalneTor.Data.Microsoft.SqliteProvider;
using DalneTor.GameAnalysis;
using DalneTor.GameAnalysis.Metadata;
using DalneTor.Metadata;
using DalneTor.Playlist;
using DalneTor.Playlist.Cricket;
using DalneTor.Playlist.NonCricket;
using DalneTor.Video;
using Xunit;

namespace AMS.Tests
{
    public sealed class PlaylistTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so the GUID in the name gives every test its
        /// own empty database file.
        /// </summary>
        readonly string _file = Path.Combine(Path.GetTempPath(), "ams-playlist-" + Guid.NewGuid().ToString("N") + ".db");
        readonly DBDatabase _db = new DBDatabase();
        /// <summary>
        /// The striker bats left-handed, which the cricket row's hand column must report as LHB.
        /// </summary>
        readonly Player _striker = new Player { PlayerId = 10, Surname = "Smith", OtherNames = "Jo", BatterHand_Cricket = Laterality.Left };
        readonly Player _bowler = new Player { PlayerId = 20, Surname = "Khan", OtherNames = "Ali" };

        public PlaylistTests()
        {
            var provider = new DBProviderMicrosoftSqlite();
            provider.CreateDatabase(_file, null);
            _db.OpenDB(provider, _file, null, false, false);
            // Each table is created with the field names, types, lengths and defaults given by its
            // metadata.
            foreach (var table in new[] { ClubMetadata.Invariant, MatchMetadata.Invariant, PlayerMetadata.Invariant, MatchPlayerMetadata.Invariant,
                OfficialMetadata.Invariant, VenueMetadata.Invariant, GAPersonMetadata.Invariant, GACodeMetadata.Invariant, MatchVideoMetadata.Invariant,
                StatTypeMetadata.Invariant, QualifierMetadata.Invariant, QualifierValueMetadata.Invariant, PositionMetadata.Invariant })
                _db.CreateTable(table.Name, table.Fields.Select(f => new DBFieldDefinition(f.Name,
                    new DBDataType(RecordData.FieldTypeToType(f.DataType), f.Length), f.DefaultValue)).ToList());

            var match = new Match { MatchId = 7, VenueId = 5 };
            match.SetTeamId(0, 1);
            match.SetTeamId(1, 2);
            match.SetTeamBattingByInning_Cricket(1, 1);
            // The non-cricket test relies on this setting, under which team 2 is on the left in
            // period 1 and team 1's event is mirrored.
            match.SetTeamIdOnLeft(1, 2);
            // All four official slots are set to zero, and no official rows are inserted.
            for (int i = 0; i < 4; i++)
                match.SetOfficialIdByIndex(i, 0);
            var matchPlayer = new MatchPlayer { MatchId = 7, ClubId = 1, PlayerId = 10 };
            // Player 10's position value of 3 is the one the cricket row reports for batter A.
            matchPlayer.SetSPos_Cricket(1, 3);
            foreach (var record in new[] { new Club { ClubId = 1, Name = "Hawks" }.RecordData, new Club { ClubId = 2, Name = "Owls" }.RecordData,
                match.RecordData, _striker.RecordData, _bowler.RecordData, matchPlayer.RecordData })
                _db.Orm.Insert(record, null);
        }

        public void Dispose()
        {
            _db.CloseDB();
            File.Delete(_file);
        }

        PlaylistRow[] Build(int strikerId)
        {
            // The event's mask of 4 matches the ball's StrikerEventMask1 of 4, which is how Edged
            // reaches the row's note text.
            var edged = new EventCricket { EventType = EventCricketType.Striker, EventId = 1, Description = "Edged", Abbreviation = "E", DBFieldName = "fldStrikerEventMask1", DBFieldInt32Mask = 4 };
            var columns = PlaylistColumns.LoadPlaylistColumns(ProductParams.InitProductParams(ProductNumber.Cricket), 6, false, "", "", false, false, false, false, false, false, new string[5], false);
            var builder = new PlaylistFromTrxCricket(new PlaylistFromTrxCricketEntityCache(_db.Orm, new[] { edged }), columns, true, false, "");
            var trx = new TrxCricket { MatchId = 7, TeamBattingId = 1, TeamBowlingId = 2, InningId = 1, Over = 4, BallInOver = 2,
                StrikerId = strikerId, BowlerId = 20, HowOutId = TrxCricketHowOutId.Bowled, BatterOutId = strikerId, StrikerEventMask1 = (TrxCricketStrikerEventMask1Values)4 };
            // Returns every row the builder makes for the single ball; the tests that use it
            // expect exactly one.
            return builder.CreateRowsFromTrx(true, new[] { trx.RecordData }, null);
        }

        [Fact]
        public void CricketBallBecomesRowWithNamesHandsTeamsAndEventNotes()
        {
            var row = Build(10).Single();
            Assert.Equal(_striker.FullName, row.GetString(PlaylistColumnId.Match_BatterAName));
            Assert.Equal("LHB", row.GetString(PlaylistColumnId.Match_BatterAHand));
            Assert.Equal(3, row.GetInt32(PlaylistColumnId.Match_BatterASpos));
            // No venue row exists in this test, yet the venue column is expected to hold club 1's
            // name.
            Assert.Equal("Hawks", row.GetString(PlaylistColumnId.Venue));
            Assert.Equal(1, row.GetInt32(PlaylistColumnId.TeamBattingId));
            Assert.Equal(5, row.GetInt32(PlaylistColumnId.Match_VenueId));
            Assert.Equal(3, row.GetInt32(PlaylistColumnId.Minute));
            Assert.Equal("Out: b." + _bowler.FullName + ", false shot, Edged", row.GetString(PlaylistColumnId.ExtraText2));
            // The expected path has match 7 padded to six digits, both as a folder and at the
            // start of the file name.
            Assert.Equal("000007\\A\\1\\000007A100402", row.GetString(PlaylistColumnId.VideoFile));
        }

        [Fact]
        public void CricketBallLocalTimeIsItsStoredVenueTime()
        {
            // The venue's time zone gives the match a non-zero UTC offset, yet the local time must
            // still equal the stored match time, so the offset is not applied to it.
            _db.Orm.Insert(new Venue { VenueId = 5, IanaTimeZoneName = "Australia/Sydney" }.RecordData, null);
            var row = Build(10).Single();
            Assert.NotEqual(0, row.GetInt32(PlaylistColumnId.Match_Venue_UtcOffsetMinutes));
            Assert.Equal(row.GetDateTime(PlaylistColumnId.MatchDateTime), row.GetDateTime(PlaylistColumnId.Match_DateTime_Local));
        }

        [Fact]
        public void CsvExportNamesTheDropAngleColumnByItsStoredName()
        {
            var csv = new StringWriter();
            PlaylistIO.SavePlaylistAsCsv(csv, new[] { PlaylistColumnId.DropAngle }, new PlaylistRow[0]);
            // With no rows the output is only the quoted header, which uses the column's stored
            // name.
            Assert.Equal("\"DropAngleDegreesX100\"", csv.ToString().Trim());
        }

        [Fact]
        public void PlaylistFileDatesLoadDayFirstUnderADayFirstCulture()
        {
            var culture = CultureInfo.CurrentCulture;
            // CurrentCulture belongs to the running thread, so it is restored in finally to keep
            // later tests from parsing dates day-first.
            CultureInfo.CurrentCulture = new CultureInfo("en-GB");
            try
            {
                var store = new PlaylistRowStoreArray();
                var row = new PlaylistRow(store);
                row.SetDateTime(PlaylistColumnId.MatchDateTime, new DateTime(2024, 4, 3, 14, 5, 9));
                // MatchDate is stored as day-first text, so 03/04 must load as 3 April, while
                // MatchDateTime is set as a DateTime and must come back unchanged.
                store.SetValue(PlaylistColumnId.MatchDate, "03/04/2024 10:00:00");
                var file = new StringWriter();
                PlaylistIO.SavePlaylist(file, ProductNumber.Cricket, "Cricket", "AMS", new Version(1, 0, 0), "", new[] { row });
                var loaded = PlaylistIO.LoadPlaylist(new StringReader(file.ToString()), ProductNumber.Cricket, "Cricket", new[] { "*" }, 'I', 0,
                    ids => ids, ids => new List<PlaylistMatchVideo>(), ids => new List<PlaylistTrxCricket>(), null, out _, out _, out _).Single();
                Assert.Equal(new DateTime(2024, 4, 3, 10, 0, 0), loaded.GetDateTime(PlaylistColumnId.MatchDate));
                Assert.Equal(new DateTime(2024, 4, 3, 14, 5, 9), loaded.GetDateTime(PlaylistColumnId.MatchDateTime));
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void CricketBallWithUnknownStrikerIsRefused()
        {
            // Player 99 has no record, so building the row throws rather than producing a row
            // without its striker.
            Assert.Throws<InvalidOperationException>(() => Build(99));
        }

        [Fact]
        public void NonCricketTouchBecomesRowWithPlayerJumperQualifierVideoAndTeamPosition()
        {
            var tackle = new StatType { Code = "TK", Description = "Tackle" };
            // Qualifier slot 2 of the tackle points at qualifier 3; the event's long value 2 in
            // slot 2 then selects the row for qualifier 3 and value 2, whose description is
            // Dominant.
            tackle.SetQualifier(2, 3);
            foreach (var record in new[] { tackle.RecordData, new QualifierValue { Qualifier = 3, Value = 2, Description = "Dominant" }.RecordData,
                new MatchVideo { MatchId = 7, VideoSeqNo = 1, Angle = 1, Filename = "m7p1.mp4", Offset = 2500 }.RecordData,
                new MatchPlayer { MatchId = 7, ClubId = 1, PlayerId = 10, Jumper = 9 }.RecordData })
                _db.Orm.Insert(record, null);
            var productParams = ProductParams.InitProductParams(ProductNumber.Rugby);
            var columns = PlaylistColumns.LoadPlaylistColumns(productParams, 2, false, "", "", false, false, false, true, false, false, new string[5], false);
            var builder = new PlaylistFromTrxNonCricket(new PlaylistFromTrxNonCricketEntityCache(_db.Orm, columns, new Zone[0]), columns, false, new string[5],
                true, true, true, false, ProductNumber.Rugby, productParams.PeriodChar, "", new System.Collections.Generic.Dictionary<string, string>(), null);
            var trx = new Trx { MatchId = 7, TrxType = "TK", ClubId = 1, PlayerId = 10, PeriodId = 1, Millisecs = 65000, PitchX = 0.5, PitchY = 0.6 };
            trx.SetLongByNumber(2, 2);
            var row = builder.CreateRowsFromTrx(true, new[] { trx.RecordData }, null).Single();
            Assert.Equal(_striker.FullName, row.GetString(PlaylistColumnId.PlayerName));
            Assert.Equal("9", row.GetString(PlaylistColumnId.JumperNo));
            Assert.Equal("Dominant", row.GetString(PlaylistColumnId.Qualifier2ValueDescription));
            // The video filename is taken from the match video row inserted for match 7.
            Assert.Equal("m7p1.mp4", row.GetString(PlaylistColumnId.VideoFilename));
            // Team 2 attacks from the left in period 1, so team 1's event at 80 m by 56 m is mirrored.
            Assert.Equal(new[] { 20.0, 14.0 }, new[] { row.GetDouble(PlaylistColumnId.AbsoluteXmZeroToOneHundred), row.GetDouble(PlaylistColumnId.AbsoluteYmZeroToFifty) });
        }

        [Theory]
        [InlineData(93_665.5, true, "26:01:05:12")]
        [InlineData(-1.9, false, "-00:00:01")]
        public void ClipTimesFormatAsHoursMinutesSecondsAndFrames(double seconds, bool frames, string expected)
        {
            // 93,665.5 seconds is 26 hours, 1 minute and 5 seconds plus half a second, shown as
            // frame 12, so hours run past 24 without wrapping; -1.9 seconds keeps its sign and
            // drops the fraction, giving one second, not two, when frames are off.
            Assert.Equal(expected, DXTimeFormatter.FormatTime(TimeSpan.FromSeconds(seconds), frames));
        }
    }
}
