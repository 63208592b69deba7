using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using DalneTor.Metadata;
using DalneTor.Metadata.Serialization;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.App;
using FenlaNor.AMS.DataAccess;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Sync;
using FenlaNor.AMS.Xamarin.Core;
using Xunit;

namespace AMS.Tests
{
    public sealed class AppDataTests : IDisposable, IDbLayerSync, IUserPreferences, IXmlExportTransformFactory, IDbAccessPolicy, IDbLayerAsync
    {
        const PreferenceStringIds Ranking = PreferenceStringIds.RankingColumnVisibility;
        const string Hash = "0a1b2c3d4e5f60718293a4b5c6d7e8f9";
        string _file = Path.GetTempFileName();
        UserContext _user = new UserContext { User = 7, Role = 3, RoleMembership = 70, Region = 1 };

        public void Dispose() => File.Delete(_file);

        // Joined as SignInHelper/CacheHelper join them; this class stands in for device and server.
        DbAccessLayerContainer Open(bool load) => new DbAccessLayerContainer(new DbAccessManager(new DbAccessHelper(new DbAccess(this, this, DbMetadata.InvariantTables, this, this, Hash, null)),
            null, this, load, null), _user, new PreferencesHelper(this, null, null), null, null, null, null, null, null, null, null);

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
                SyncParams.WritePendingUpload(dal, Set(dal, Ranking, "b").RecordData);
                SyncParams.WritePendingUploads(dal, new[] { a.RecordData, Set(dal, PreferenceStringIds.AssessmentReportSelection, "c").RecordData });
                Assert.Equal(2, PendingUploadOrm.FindAll(dal.Orm).Length);
                Assert.Equal(new[] { "b", "c" }, SyncParams.GetSyncAllSyncParams(dal).PersonPreferences.Select(p => p.Value).OrderBy(v => v));
            }
        }

        public Stream OpenStream(bool read) => read ? File.OpenRead(_file) : File.Create(_file);
        public string GetString(string key) => null;
        public void SetString(string key, string value) { }
        public IXmlExportTransform[] CreateTransforms(string hash) => new IXmlExportTransform[] { XmlExportTransformAesDeflate.CreateFromPasswordHash(hash) };
        public IXmlExportTransform[] CreateTransforms(string[] hashes) => CreateTransforms(hashes[0]);
        public IXmlExportTransform[] CreateTransformsDeprecated(string hash, int user) => null;
        public void GetOverwriteCacheWithServicePolicy(ref int[] a, ref int[] b, ref DbValueRange[][][] c, ref int d, ref DbValueRange[][][] e, ref int f, ref DbTableUpdateStrategy[] g) { }
        public void GetOverwriteServiceWithCachePolicy(ref int[] a, ref int[] b, ref DbValueRange[][][] c, ref int d, ref DbValueRange[][][] e, ref int f, ref DbTableUpdateStrategy[] g) { }
        public int[] GetNextNumberKeyFieldIndexes(int t) => null;
        public event LoadCompletedEventHandler LoadCompleted;
        public event SaveCompletedEventHandler SaveCompleted;
        public double Progress => 0;
        public void LoadAsync(string c, string[] n, string[] tc, int[] t, OrderByField[][] o, object s) { }

        // The server: each uploaded row is saved unchanged.
        public void SaveAsync(string data, object state)
        {
            var answer = new List<IDBTableReader>();
            using (var x = new DBReaderXml(XmlReader.Create(new StringReader(data)), false, DbMetadata.InvariantTables, CreateTransforms(Hash), XmlExportOverflowStrategy.ThrowException, true))
                for (var t = x.GetNextTable(); t != null; t = x.GetNextTable())
                {
                    var w = new RecordDataSyncWrapper(t.InvariantMetadata, t.FieldIndexes);
                    var rows = new List<RecordData>();
                    for (var r = t.GetNextRow(); r != null; r = t.GetNextRow())
                        rows.Add(w.WriteItem(r, r, ""));
                    answer.Add(new DBTableReaderMemory(w.WrapperInvariantMetadata, null, rows));
                }
            var text = new StringWriter();
            using (var writer = XmlWriter.Create(text))
            using (var db = new DBWriterXml(writer, false, CreateTransforms(Hash)[0], XmlExportDataFormat.Indexed, XmlExportOverflowStrategy.Skip))
                XmlExport.WriteDatabase(new DBReaderMemory(answer.ToArray()), db);
            SaveCompleted?.Invoke(null, text.ToString(), state);
        }
    }
}
