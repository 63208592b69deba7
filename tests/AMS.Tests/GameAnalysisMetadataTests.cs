/*
 * Checks game-analysis records and their helpers: record construction and cloning, ORM inserts,
 * partial updates, finds and sorted reads, event-type codes, per-team match values, and the
 * helpers that update run-on status, delete an innings, merge clubs and pack import results. It
 * also checks that event-reference filters survive a round trip through XML. Each database check
 * opens a MetadataDb built from the named tables' metadata and disposes it at the end of its using
 * block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalneTor.GameAnalysis;
using DalneTor.GameAnalysis.Core;
using DalneTor.GameAnalysis.Metadata;
using DalneTor.Metadata;
using Xunit;

namespace AMS.Tests
{
    public class GameAnalysisMetadataTests
    {
        /// <summary>
        /// Sets the key, type and id, through SetKey, so each event built here can get a distinct
        /// key.
        /// </summary>
        static EventCricket Ev(EventCricketType type, int id, string desc, int sort)
        {
            var e = new EventCricket { Description = desc, SortOrder = sort };
            e.SetKey(type, id);
            return e;
        }

        [Fact]
        public void RecordsRejectNullAndOtherTablesData()
        {
            Assert.Throws<ArgumentNullException>(() => new EventCricket(null));
            // RecordData built for the club table's metadata is refused, because an event only
            // wraps data of its own table.
            Assert.Throws<ArgumentException>(() => EventCricket.Create(new RecordData(ClubMetadata.Invariant)));
        }

        [Fact]
        public void OrmTurnsFieldIndexesIntoPositions()
        {
            using (var db = new MetadataDb(EventCricketMetadata.Invariant))
            {
                // InsertAll returns how many rows it wrote, here the two events.
                Assert.Equal(2, EventCricketOrm.InsertAll(db.Orm, new[] { Ev(EventCricketType.Bowler, 1, "b", 9), Ev(EventCricketType.Out, 2, "o", 3) }));
                var changed = Ev(EventCricketType.Bowler, 1, "changed", 1);
                changed.Abbreviation = "not written";
                // Only the listed field indexes are written. The new description goes in, while
                // the changed abbreviation and sort order keep their stored values, as the read
                // that follows shows.
                Assert.True(changed.Update(db.Orm, new[] { EventCricketFieldIndex.fldDescription }));

                var back = new EventCricket();
                Assert.True(back.Find(db.Orm, EventCricketType.Bowler, 1, true));
                // Sort order 9 and the empty abbreviation come from the insert, not from the
                // changed object.
                Assert.Equal(("changed", 9, ""), (back.Description, back.SortOrder, back.Abbreviation));

                // Rows come back ordered by the sort order field, so Out with 3 comes before
                // Bowler with 9.
                var rows = EventCricketOrm.FindAll(db.Orm, null, null, new[] { EventCricketFieldIndex.fldSortOrder }, -1);
                Assert.Equal(new[] { EventCricketType.Out, EventCricketType.Bowler }, rows.Select(r => r.EventType));
                Assert.False(back.Find(db.Orm, EventCricketType.Keeper, 7, false));
                // A find that fails leaves the record's earlier key in place.
                Assert.Equal((EventCricketType.Bowler, 1), (back.EventType, back.EventId));
                Assert.Throws<ArgumentNullException>(() => EventCricketOrm.InsertAll(db.Orm, null));
            }
        }

        [Fact]
        public void ClonesAreIndependent()
        {
            // Each call returns a new array, so changing one array leaves the next call's array
            // untouched.
            var indexes = Match.GetImportResultFieldIndexes();
            indexes[0] = MatchFieldIndex.fldMatch;
            Assert.Equal(MatchFieldIndex.fldImportResult0, Match.GetImportResultFieldIndexes()[0]);

            var e = Ev(EventCricketType.Striker, 4, "s", 1);
            var c = e.Clone();
            c.Description = "copy";
            // The clone's description changes on its own, while the key came along from the
            // original.
            Assert.Equal(("s", "copy", EventCricketType.Striker), (e.Description, c.Description, c.EventType));
        }

        [Fact]
        public void EventTypeCodesRoundTripAndRejectUnknowns()
        {
            // Every event type except Count_ must survive being written as a code and read back.
            // Count_ is left out because EventTypeToString refuses it, as the last check shows.
            foreach (EventCricketType t in Enum.GetValues(typeof(EventCricketType)).Cast<EventCricketType>().Where(t => t != EventCricketType.Count_))
                Assert.Equal(t, EventCricket.EventTypeFromString(EventCricket.EventTypeToString(t)));
            // Null reads as None, while an unknown code throws.
            Assert.Equal(EventCricketType.None, EventCricket.EventTypeFromString(null));
            Assert.Throws<ArgumentOutOfRangeException>(() => EventCricket.EventTypeFromString("X"));
            Assert.Throws<ArgumentOutOfRangeException>(() => EventCricket.EventTypeToString(EventCricketType.Count_));
        }

        [Fact]
        public void PowerPlaysOfTeamBStayTeamBsWhileTeamAHasNone()
        {
            var m = new Match();
            // The flag false selects the team-B list; setting it leaves the team-A list, selected
            // by true, empty.
            m.SetPowerPlayStartOvers(false, new short[] { 5, 10 });
            Assert.Empty(m.GetPowerPlayStartOvers(true));
            Assert.Equal(new short[] { 5, 10 }, m.GetPowerPlayStartOvers(false));
            // Setting team A's list afterwards leaves team B's list unchanged.
            m.SetPowerPlayStartOvers(true, new short[] { 1 });
            Assert.Equal(new short[] { 1 }, m.GetPowerPlayStartOvers(true));
            Assert.Equal(new short[] { 5, 10 }, m.GetPowerPlayStartOvers(false));
        }

        [Fact]
        public void CricketTrxCountsGoToTheirTeamAndInning()
        {
            var m = new Match();
            // Team ids 5 and 6 sit in slots 0 and 1, and the counts are read by slot, not by team
            // id.
            m.SetTeamId(0, 5);
            m.SetTeamId(1, 6);
            // Team 5 bats once in inning 1 and twice in inning 2, and team 6 once in inning 1,
            // giving counts 1, 2 and 1. Inning ids start at 1, while the inning index of the count
            // starts at 0.
            DalneTor.GameAnalysis.DataHelper.MatchHelper.UpdateTrxCounts(m, new[] { (5, 1), (5, 2), (5, 2), (6, 1) }
                .Select(t => new TrxCricket { TeamBattingId = t.Item1, InningId = t.Item2 }).ToList());
            Assert.Equal((1, 2, 1), (m.GetBattingTrxCount_Cricket(0, 0), m.GetBattingTrxCount_Cricket(0, 1), m.GetBattingTrxCount_Cricket(1, 0)));
        }

        [Fact]
        public void OnlyPlayersInterchangedOffBecomeInterchange()
        {
            using (var db = new MetadataDb(TrxMetadata.Invariant, MatchPlayerMetadata.Invariant))
            {
                // Three transactions with ids 1 to 3 go to players 20, 21 and 22, with types INON,
                // INOF and GOAL.
                TrxOrm.InsertAll(db.Orm, new[] { ("INON", 20), ("INOF", 21), ("GOAL", 22) }
                    .Select((t, i) => new Trx { MatchId = 1, Id = i + 1, ClubId = (int)ClubType.Home, TrxType = t.Item1, PlayerId = t.Item2 }).ToList());
                MatchPlayerOrm.InsertAll(db.Orm, new[] { 20, 21, 22 }
                    .Select(p => new MatchPlayer { MatchId = 1, ClubId = 5, PlayerId = p, RunOnStatus = MatchPlayerRunOnStatus.RunOn }).ToList());
                // Only player 21, whose transaction type is INOF, becomes Interchange; players 20
                // and 22 stay RunOn.
                DalneTor.GameAnalysis.DataHelper.MatchPlayerHelper.UpdateRunOnStatus(db.Db, 1, "INON", "INOF");
                // Rows are read ordered by player, so the order is 20, 21, 22.
                Assert.Equal(new[] { MatchPlayerRunOnStatus.RunOn, MatchPlayerRunOnStatus.Interchange, MatchPlayerRunOnStatus.RunOn },
                    MatchPlayerOrm.FindAll(db.Orm, null, null, new[] { MatchPlayerFieldIndex.fldPlayer }, -1).Select(mp => mp.RunOnStatus));
            }
        }

        [Fact]
        public void DeletedInningsClearsItsBattersAndFieldersFlags()
        {
            using (var db = new MetadataDb(StatsSummaryCricketMetadata.Invariant, TrxCricketMetadata.Invariant, MatchPlayerMetadata.Invariant, InningCricketMetadata.Invariant))
            {
                // Club 5 gets player 50 and club 6 gets player 60, and both are flagged as batted,
                // bowled and fielded in inning 1.
                var players = new[] { 5, 6 }.Select(club => new MatchPlayer { MatchId = 1, ClubId = club, PlayerId = club * 10 }).ToList();
                foreach (var mp in players)
                {
                    mp.SetHasBatted_Cricket(1, true);
                    mp.SetHasBowled_Cricket(1, true);
                    mp.SetHasFielded_Cricket(1, true);
                }
                MatchPlayerOrm.InsertAll(db.Orm, players);
                // Deleting inning 1 for club 5 clears the batted flag of club 5's player and the
                // bowled and fielded flags of club 6's player, as the read sorted by club shows.
                DalneTor.GameAnalysis.DataHelper.InningHelper.DeleteInning(db.Db, 1, 5, 1);
                Assert.Equal(new[] { (false, true, true), (true, false, false) }, MatchPlayerOrm.FindAll(db.Orm, null, null, new[] { MatchPlayerFieldIndex.fldClub }, -1)
                    .Select(mp => (mp.GetHasBatted_Cricket(1), mp.GetHasBowled_Cricket(1), mp.GetHasFielded_Cricket(1))));
            }
        }

        [Fact]
        public void ClubMergeRunsOnAMatchTableWithoutTheOptionalRaceCode()
        {
            // Takes every table whose metadata type lives in the club metadata's assembly, except
            // tblStatsHistSpecific, and keeps one entry per table name, so each table is created
            // once even if it is listed twice.
            using (var db = new MetadataDb(AmsMetadataTests.All.Where(t => t.Meta.Assembly == typeof(ClubMetadata).Assembly && t.Invariant.Name != "tblStatsHistSpecific")
                .Select(t => t.Invariant).GroupBy(i => i.Name).Select(g => g.First()).ToArray()))
            {
                var m = new Match { MatchId = 1 };
                m.SetTeamId(0, 7);
                MatchOrm.InsertAll(db.Orm, new[] { m });
                ClubOrm.InsertAll(db.Orm, new[] { new Club { ClubId = 7 }, new Club { ClubId = 8 } });
                // Dropping the column leaves the match table without fldOppositeRaceCode, and
                // Merge must still run on it.
                db.Db.Execute("ALTER TABLE tblMatch DROP COLUMN fldOppositeRaceCode");
                // Merges club 7 into club 8, so the only match's team A id moves from 7 to 8.
                DalneTor.GameAnalysis.DataHelper.ClubMerge.Merge(db.Db, 7, 8, null);
                Assert.Equal(8, MatchOrm.FindAll(db.Orm, new[] { MatchFieldIndex.fldTeamA }, null, null, -1).Single().GetTeamId(0));
            }
        }

        [Fact]
        public void PlayerClubMovedToThirdSlotKeepsTheOtherClubs()
        {
            var p = new Player { ClubId = 5, Club2Id = 7, Club3Id = 9 };
            // Club 5 moves to slot index 2, the third slot, and the other two clubs move up in
            // their order, giving 7, 9, 5.
            p.ShuffleAndSetClubId(5, 2);
            Assert.Equal((7, 9, 5), (p.ClubId, p.Club2Id, p.Club3Id));
        }

        [Fact]
        public void PlayerNameInJohnSFormatEndsWithSurnameInitial()
        {
            var p = new Player { Surname = "Smith", OtherNames = "John Paul", Initials = "JP", NameFormat = DalneTor.Utilities.PlayerNameFormat.JohnS };
            // The other names come whole, followed by the surname's first letter; Initials is not
            // used.
            Assert.Equal("John Paul S", p.FullName);
        }

        /// <summary>
        /// The fixed dates and an InvalidCount of 1 make the packed text below predictable.
        /// </summary>
        static ImportResult Res(string id, int valid) =>
            new ImportResult { ExternalId = id, FolderDate = new DateTime(2020, 1, 2), DateTimeImported = new DateTime(2021, 3, 4, 5, 6, 7), ValidCount = valid, InvalidCount = 1 };

        [Fact]
        public void ImportResultsPackParseAndMergeWithoutDuplicates()
        {
            var m = new Match();
            m.SetImportResultsByIndex(3, new List<ImportResult> { Res("a", 5), Res(null, 0) });
            // Each result is packed as id|folder date|import time|valid|invalid, with dates as
            // yyyyMMddHHmmss, and '~' separates and encloses the results. A null id is written as
            // empty.
            Assert.Equal("~a|20200102000000|20210304050607|5|1~|20200102000000|20210304050607|0|1~", m.RecordData.GetString((int)MatchFieldIndex.fldImportResult3));
            var back = m.GetImportResultsByIndex(3);
            // The null id reads back as an empty string.
            Assert.Equal(new[] { "a", "" }, back.Select(r => r.ExternalId));
            Assert.Equal(new DateTime(2021, 3, 4, 5, 6, 7), back[0].DateTimeImported);

            // A merge appends only results that are not already held. ("a", 5) equals the stored
            // first result and is skipped, while ("a", 6) is added, so the counts are 5, 0, 6.
            m.MergeImportResultsByIndex(3, new[] { Res("a", 5), Res("a", 6) });
            Assert.Equal(new[] { 5, 0, 6 }, m.GetImportResultsByIndex(3).Select(r => r.ValidCount));
            // A slot that was never set reads as empty, and storing an empty list writes "".
            Assert.Empty(m.GetImportResultsByIndex(4));
            m.SetImportResultsByIndex(4, new List<ImportResult>());
            Assert.Equal("", m.RecordData.GetString((int)MatchFieldIndex.fldImportResult4));
            // An id that holds '|' is refused, since '|' separates the packed fields.
            Assert.Throws<ArgumentException>(() => m.SetImportResultsByIndex(4, new List<ImportResult> { Res("x|y", 1) }));
        }

        [Fact]
        public void EventRefFiltersKeepAndOfSameFieldAndExactSpeeds()
        {
            // Two tackle filters are joined by an "and" function, and a second base filter holds a
            // speed lower bound with two decimals.
            const string xml = "<eventref callType=\"X\" version=\"1\"><baseFilter name=\"f\"><filter type=\"function\" value=\"and\">"
                + "<filter type=\"tackle\" value=\"1\" /><filter type=\"tackle\" value=\"2\" /></filter></baseFilter>"
                + "<baseFilter name=\"g\"><filter type=\"speedLo\" value=\"0.29\" /></baseFilter></eventref>";
            var eventRef = new DalneTor.GameAnalysis.EventRef.EventRefXml();
            using (var reader = System.Xml.XmlReader.Create(new System.IO.StringReader(xml)))
                eventRef.LoadFromXml(reader, CallLevel.None, null, true);
            var saved = new System.IO.StringWriter();
            using (var writer = System.Xml.XmlWriter.Create(saved))
                eventRef.SaveToXml(writer, 0, false);
            // The and-group is saved with both same-type filters still nested under it rather than
            // merged, and 0.29 is written back exactly.
            Assert.Contains("<filter type=\"function\" value=\"and\"><filter type=\"tackle\" value=\"1\" /><filter type=\"tackle\" value=\"2\" />", saved.ToString());
            Assert.Contains("<filter type=\"speedLo\" value=\"0.29\" />", saved.ToString());
        }
    }
}
