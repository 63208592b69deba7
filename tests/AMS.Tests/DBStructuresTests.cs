/*
 * Checks the data access layer's queries and number counter against a fresh SQLite file. Each test
 * class instance creates the database, builds a table for each listed metadata, wraps it in an
 * AMSDataAccessDB and deletes the file on Dispose. xUnit makes a new instance per test, so no test
 * sees another's rows. Each test inserts rows through the ORM and then checks which of them the
 * queries pick out.
 */
using System;
using System.IO;
using System.Linq;
using DalneTor.Core;
using DalneTor.Data;
using DalneTor.Data.Microsoft.SqliteProvider;
using DalneTor.GameAnalysis.Metadata;
using DalneTor.Metadata;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.DBStructures;
using FenlaNor.AMS.Metadata;
using Xunit;

namespace AMS.Tests
{
    public sealed class DBStructuresTests : IDisposable
    {
        /// <summary>
        /// A fresh GUID in the name keeps repeated or parallel runs from sharing a database file.
        /// </summary>
        readonly string _file = Path.Combine(Path.GetTempPath(), "ams-dbs-" + Guid.NewGuid().ToString("N") + ".db");
        readonly DBDatabase _db = new DBDatabase();
        readonly AMSDataAccessDB _dal;

        public DBStructuresTests()
        {
            var provider = new DBProviderMicrosoftSqlite();
            provider.CreateDatabase(_file, null);
            _db.OpenDB(provider, _file, null, false, false);
            // Only these tables exist, so a query that reads any other table has nothing to find
            // here.
            foreach (var t in new[] { AutoNumberMetadata.Invariant, PersonPreferenceMetadata.Invariant, SCPersonSessionMetadata.Invariant,
                AssessmentMetadata.Invariant, AssessmentFieldPersonMetadata.Invariant, LayoutFieldMetadata.Invariant, GACodeMetadata.Invariant,
                AuditMetadata.Invariant, PersonFolderMetadata.Invariant, StoredFileMetadata.Invariant, ConversationThreadCommentMetadata.Invariant, LegalAgreementMetadata.Invariant })
            {
                // Each column takes its type and length from the field's metadata data type, along
                // with the field's default value.
                _db.CreateTable(t.Name, t.Fields.Select(f => new DBFieldDefinition(f.Name,
                    new DBDataType(RecordData.FieldTypeToType(f.DataType), f.Length), f.DefaultValue)).ToList());
                // The key is the first PrimaryKey.FieldCount fields, so the metadata must list its
                // key fields first.
                _db.CreatePrimaryKeyOnTable(t.Name, t.Fields.Take(t.PrimaryKey.FieldCount).Select(f => f.Name).ToArray());
            }
            _dal = new AMSDataAccessDB(_db, null);
        }

        public void Dispose()
        {
            // The database is closed first so the file is not held open when it is deleted.
            _db.CloseDB();
            File.Delete(_file);
        }

        [Fact]
        public void NextNumberMovesTheStoredCounterOnAndRefusesAStaleValue()
        {
            var helper = new AMSDataAccessDBHelper(_db);
            int first = AppAutoNumberDB.GetNextNumber(helper, AutoNumberType.Layout, 1);
            int second = AppAutoNumberDB.GetNextNumber(helper, AutoNumberType.Layout, 5);
            // The call asking with 5 still gives the number right after the call asking with 1.
            Assert.Equal(first + 1, second);
            Assert.Equal(2000007, AppAutoNumberDB.GetNextNumber(helper, AutoNumberType.Layout, 1));

            // After the calls above have moved the stored counter on, 3 is a stale value and is
            // refused, while 8 is taken.
            Assert.False(helper.UpdateAutoNumber(50, AutoNumberType.Layout, 3));
            Assert.True(helper.UpdateAutoNumber(50, AutoNumberType.Layout, 8));
        }

        [Fact]
        public void PersonPreferencesAreFoundByPersonRoleMembershipAndPreference()
        {
            // Three rows for person 1, as (role membership, preference): (10,5), (11,5) and
            // (10,6).
            foreach (var (rm, pref) in new[] { (10, 5), (11, 5), (10, 6) })
                PersonPreferenceOrm.AddNew(new PersonPreference { PersonId = 1, RoleMembershipId = rm, PreferenceId = pref }, _dal.Orm);

            // A tuple must match all three parts of one row: (1,11,6) finds nothing, since 11 is
            // stored only with 5 and 6 only with 10.
            var found = _dal.GetPersonPreferences(new[] { Tuple.Create(1, 10, 5), Tuple.Create(1, 11, 6) }).Single();
            Assert.Equal((10, 5), (found.RoleMembershipId, found.PreferenceId));
            Assert.Empty(_dal.GetPersonPreferences(new Tuple<int, int, int>[0]));
        }

        [Fact]
        public void PersonSessionsAreGroupedByDayAndSessionOverTheWholeLastDay()
        {
            var day = new DateTime(2024, 3, 4);
            // Tuples are (id, date, session id, week id). Row 5 is in week 4 and row 6 has session
            // 9, so both are left out. Row 4 is at midnight two days on, past the range. Row 3 at
            // 23:00 on the end day is kept.
            var rows = new[] { (1, day.AddHours(9), 7, 3), (2, day.AddHours(18), 7, 3), (3, day.AddDays(1).AddHours(23), 8, 3),
                (4, day.AddDays(2), 7, 3), (5, day.AddHours(10), 7, 4), (6, day.AddHours(11), 9, 3) };
            foreach (var (id, date, session, week) in rows)
                SCPersonSessionOrm.AddNew(new SCPersonSession { PersonSessionId = id, PersonId = 1, DateSession = date, SessionId = session, PersonWeekId = week }, _dal.Orm);

            var byDate = _dal.GetSCPersonSessionsByPersonDateSCSessionId(1, day, day.AddDays(1), new[] { 7, 8 }, 3)[1];
            // The result is keyed by day, then by session id.
            Assert.Equal(new[] { day, day.AddDays(1) }, byDate.Keys.OrderBy(x => x));
            Assert.Equal(new[] { 1, 2 }, byDate[day][7].Select(x => x.PersonSessionId).OrderBy(x => x));
            Assert.Equal(3, byDate[day.AddDays(1)][8].Single().PersonSessionId);
        }

        [Fact]
        public void AssessmentsOfALayoutAreNarrowedToThePersonAndTheExactDate()
        {
            var day = new DateTime(2024, 5, 6);
            foreach (var (id, layout, date) in new[] { (1, 20, day), (2, 20, day), (3, 21, day), (4, 20, day.AddHours(1)) })
                new Assessment { TestId = id, AssessmentLayoutId = layout, TestDate = date }.AddNew(_dal.Orm);
            foreach (var (id, assessment, person) in new[] { (1, 1, 7), (2, 2, 8), (3, 3, 7), (4, 4, 7) })
                AssessmentFieldPersonOrm.AddNew(new AssessmentFieldPerson { Id = id, AssessmentId = assessment, PersonId = person }, _dal.Orm);

            // Layout 20 holds tests 1, 2 and 4.
            Assert.Equal(new[] { 1, 2, 4 }, AssessmentDB.GetAssessmentsByLayoutId(_dal.Orm, 20).Select(x => x.TestId).OrderBy(x => x));
            // Test 2 belongs to person 8, and test 4 is an hour later on the same day, so the date
            // must match to the time.
            Assert.Equal(1, AssessmentDB.GetAssessmentsByLayoutIdPersonIdDate(_dal.Orm, 20, 7, day).Single().TestId);
            // Layout 20 counts 3 and layout 21 counts 1. Layout 22 has no tests and gets no entry,
            // which leaves two values.
            Assert.Equal(new[] { 3, 1 }, _dal.GetLayoutIdToAssessmentCountDictionary(new[] { 20, 21, 22 }).OrderBy(x => x.Key).Select(x => x.Value));
        }

        [Fact]
        public void LayoutFieldsAreNarrowedToTheGivenControlTypes()
        {
            new LayoutField { LayoutId = 5, FieldId = 1, ControlType = FPControlType.TextBox }.AddNew(_dal.Orm);
            new LayoutField { LayoutId = 5, FieldId = 2, ControlType = FPControlType.Label }.AddNew(_dal.Orm);

            // Only the Label field, FieldId 2, passes the control-type filter.
            Assert.Equal(2, _dal.GetLayoutFieldsByLayoutIdsControlTypes(new[] { 5 }, new[] { FPControlType.Label }).Single().FieldId);
        }

        [Fact]
        public void GameAnalysisCodesTakeInactiveOnesOnlyWhenAskedTo()
        {
            var gameAnalysis = new GADataAccessDB(_db);
            new GACode { CodeId = 1, CodeTypeId = 3, Active = true }.AddNew(_dal.Orm);
            new GACode { CodeId = 2, CodeTypeId = 3, Active = false }.AddNew(_dal.Orm);

            // With the flag false, both the active and the inactive code come back.
            Assert.Equal(new[] { 1, 2 }, gameAnalysis.GetGACodes(null, 3, false, null).Select(x => x.CodeId).OrderBy(x => x));
            // With it true, inactive code 2 is dropped even though its id is in the list.
            Assert.Equal(1, gameAnalysis.GetGACodes(null, 3, new[] { 1, 2 }, true, null).Single().CodeId);
        }

        [Fact]
        public void PlaylistViewAuditsAreFoundForTheirOwnPlaylistOnly()
        {
            new Audit { AuditId = 1, PersonId = 1, RoleId = 2, RegionId = 3, KeyValue1 = 40, AuditItem = AuditType.Playlist, Action = AuditAction.View }.AddNew(_dal.Orm);

            // KeyValue1 holds the playlist id, so a lookup for 41 finds nothing.
            Assert.Single(_dal.GetAudits(1, 2, 3, 40, AuditType.Playlist, AuditAction.View));
            Assert.Empty(_dal.GetAudits(1, 2, 3, 41, AuditType.Playlist, AuditAction.View));
        }

        [Fact]
        public void ReportLayoutImagesAreTheFilesInTheLayoutsOwnFolder()
        {
            // The folder ties the layout, as its person-or-group id 20, to the report-layout image
            // type.
            new PersonFolder { PersonFolderId = 30, FolderType = FPFolderType.ReportLayout_Images, PersonOrGroupId = 20 }.AddNew(_dal.Orm);
            new StoredFile { StoredFileId = 50, Folder = 30, FileName = "background.png" }.AddNew(_dal.Orm);
            new StoredFile { StoredFileId = 51, Folder = FP.UnknownId, FileName = "other.png" }.AddNew(_dal.Orm);

            // File 51, stored in FP.UnknownId rather than folder 30, is not returned.
            Assert.Equal(50, _dal.GetStoredFilesByLayoutIdsFolderTypes(new[] { 20 }, new[] { FPFolderType.ReportLayout_Images }).Single().StoredFileId);
        }

        [Fact]
        public void ThreadCommentsAreFoundByTheirOwnIds()
        {
            new ConversationThreadComment { Id = 7, ParentThreadId = 3 }.AddNew(_dal.Orm);
            new ConversationThreadComment { Id = 8, ParentThreadId = 7 }.AddNew(_dal.Orm);

            // Comment 8 has 7 as its parent but is not returned, because the lookup goes by each
            // comment's own id.
            Assert.Equal(7, _dal.GetConversationThreadCommentsByConversationThreadCommentIds(new[] { 7 }).Single().Id);
        }

        [Fact]
        public void LegalAgreementsAreAllFoundForTheirIds()
        {
            new LegalAgreement { LegalAgreementId = 1, Title = "Terms" }.AddNew(_dal.Orm);
            new LegalAgreement { LegalAgreementId = 2, Title = "Privacy" }.AddNew(_dal.Orm);

            Assert.Equal(new[] { 1, 2 }, _dal.GetLegalAgreements(new[] { 1, 2 }).Select(x => x.LegalAgreementId).OrderBy(x => x));
            // Null ids return every agreement.
            Assert.Equal(2, _dal.GetLegalAgreements(null).Length);
        }
    }
}
