/*
 * Person preferences written through a LocalStore container are checked along their whole path:
 * saved to the store's temp file and read back on reopen, queued for upload and sent by a sync,
 * and kept to one queue entry per record. xUnit makes a new instance for each test, so each test
 * gets its own store, and Dispose deletes that store's file afterwards.
 */
using System;
using System.Linq;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.App;
using FenlaNor.AMS.DataAccess;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Sync;
using Xunit;

namespace AMS.Tests
{
    public sealed class AppDataTests : IDisposable
    {
        const PreferenceStringIds Ranking = PreferenceStringIds.RankingColumnVisibility;
        readonly LocalStore _store = new LocalStore();
        /// <summary>
        /// The store's fixed user is 7, role 3, membership 70, region 1, and Set passes these same
        /// numbers as the key of the preference row it reads back.
        /// </summary>
        UserContext _user => _store.User;

        public void Dispose() => _store.Dispose();

        /// <summary>
        /// With false the container starts empty; the first test uses true to read back what
        /// SaveToDisk wrote to the store's file.
        /// </summary>
        internal DbAccessLayerContainer Open(bool load) => _store.Open(load);

        /// <summary>
        /// Writes the value through the helper, then reads that row back by the store user's keys
        /// so the caller holds its RecordData for queuing.
        /// </summary>
        PersonPreference Set(IAppDataAccess dal, PreferenceStringIds id, string value)
        {
            new PersonPreferenceHelper(dal, _user).SetString(id, value);
            return PersonPreferenceDataAccess.FindPersonPreferenceOrDefault(dal, 7, 3, 70, 1, id);
        }

        [Fact]
        public void PreferenceWrittenThroughContainerIsReadFromReopenedStore()
        {
            var c = Open(false);
            using (var dal = c.OpenDAL())
                Set(dal, Ranking, "N,Y");
            // The reopened container only sees what this save wrote to the file through the
            // store's OpenStream.
            Assert.True(c.Manager.SaveToDisk());
            using (var dal = Open(true).OpenDAL())
                Assert.Equal("N,Y", new PersonPreferenceHelper(dal, _user).GetString(Ranking));
        }

        [Fact]
        public void QueuedChangeIsInSyncParamsAndLeavesQueueOnceSent()
        {
            var c = Open(false);
            SyncParams sp;
            using (var dal = c.OpenDAL())
            {
                SyncParams.WritePendingUpload(dal, Set(dal, Ranking, "x").RecordData);
                sp = SyncParams.GetSyncAllSyncParams(dal);
            }
            Assert.Equal("x", sp.PersonPreferences.Single().Value);
            // The store's SaveAsync answers every row with RowError, which is empty here, so the
            // row is saved and the sync succeeds.
            Assert.Equal(SyncResultStatus.Succeeded, new DALSyncHelper(c).Refresh(sp, false, SyncContext.None).Result.Status);
            using (var dal = c.OpenDAL())
                Assert.Empty(PendingUploadOrm.FindAll(dal.Orm).Concat<object>(AutoNumberOrm.FindAll(dal.Orm)));
        }

        [Fact]
        public void RecordQueuedTwiceHasOneEntryAndPerUserPreferenceSyncs()
        {
            using (var dal = Open(false).OpenDAL())
            {
                var a = Set(dal, Ranking, "a");
                SyncParams.WritePendingUpload(dal, a.RecordData);
                // "b" is written to the same row as "a", so queuing it again adds no entry;
                // queuing a again below adds none either.
                SyncParams.WritePendingUpload(dal, Set(dal, Ranking, "b").RecordData);
                SyncParams.WritePendingUploads(dal, new[] { a.RecordData, Set(dal, PreferenceStringIds.AssessmentReportSelection, "c").RecordData });
                // Trace: a and b give one entry, the repeated a still one, and the
                // AssessmentReportSelection row a second, so there are 2 entries.
                Assert.Equal(2, PendingUploadOrm.FindAll(dal.Orm).Length);
                // The first record now holds "b", so the values sent are "b" and "c", not "a".
                Assert.Equal(new[] { "b", "c" }, SyncParams.GetSyncAllSyncParams(dal).PersonPreferences.Select(p => p.Value).OrderBy(v => v));
            }
        }
    }
}
