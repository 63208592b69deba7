/*
 * Round-trips an in-memory table through XML export and import in several data formats, either
 * plain or through AES and AES-with-deflate transforms keyed by a password hash. It also checks
 * how a string longer than its field's limit is handled on writing and reading under each overflow
 * strategy. It then drives DbAccess over an in-memory cache, with a service that does nothing, to
 * show that a saved cache opens only under its own key. The last test shows UpdatePassword
 * re-keying the cache, and a store opened under a new hash can load a cache written under the old
 * one.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using DalneTor.Metadata;
using DalneTor.Metadata.Serialization;
using FenlaNor.AMS.DataAccess;
using Xunit;

namespace AMS.Tests
{
    public class XmlExportTests
    {
        /// <summary>
        /// Two different password hashes used as keys. Only their difference matters to these
        /// tests.
        /// </summary>
        const string Pw1 = "00112233445566778899aabbccddeeff", Pw2 = "ffeeddccbbaa99887766554433221100";
        /// <summary>
        /// The Name field is limited to 6 characters, as the overflow test shows by truncating
        /// "Alexandra" to "Alexan".
        /// </summary>
        static readonly RecordInvariantMetadata Athlete = new RecordInvariantMetadata("Athlete", new[] {
            new FieldInvariantMetadata("Id", 0), new FieldInvariantMetadata("Name", "", 6),
            new FieldInvariantMetadata("Weight", 0.0), new FieldInvariantMetadata("Born", new DateTime(1900, 1, 1)),
        }, new RecordPrimaryKey(1));

        static RecordData Row(int id, string name, double weight)
        {
            var r = new RecordData(Athlete);
            r.SetInt32(0, id);
            r.SetString(1, name);
            r.SetDouble(2, weight);
            // Each row's date is 40 days per id after 2000-01-01, so id 7 gives 2000-10-07.
            r.SetDateTime(3, new DateTime(2000, 1, 1).AddDays(id * 40));
            return r;
        }

        static string Write(IXmlExportTransform transform, XmlExportDataFormat format, XmlExportOverflowStrategy overflow, params RecordData[] rows)
        {
            var sb = new StringBuilder();
            // The XmlWriter is disposed before the builder is read so that all output is flushed
            // into it.
            using (var xw = XmlWriter.Create(sb))
            {
                using (var reader = new DBReaderMemory(new IDBTableReader[] { new DBTableReaderMemory(Athlete, null, rows) }))
                using (var writer = new DBWriterXml(xw, false, transform, format, overflow))
                    XmlExport.WriteDatabase(reader, writer);
            }
            return sb.ToString();
        }

        static RecordData[] Read(string xml, IXmlExportTransform[] transforms, XmlExportOverflowStrategy overflow)
        {
            var metadata = new[] { Athlete };
            int[][] fieldIndexes = null;
            RecordData[][] items = null;
            // ReadDatabase fills fieldIndexes and items, and items[0] holds the rows of the single
            // table.
            using (var xr = XmlReader.Create(new StringReader(xml)))
                XmlImport.ReadDatabase(xr, ref metadata, ref fieldIndexes, ref items, transforms, overflow, true);
            return items[0];
        }

        [Theory]
        [InlineData(XmlExportDataFormat.V1, 0)]
        [InlineData(XmlExportDataFormat.V3, 1)]
        [InlineData(XmlExportDataFormat.V4, 2)]
        public void DatabaseRoundTripsThroughFormatAndTransform(XmlExportDataFormat format, int mode)
        {
            // Mode 0 writes plain XML, mode 1 uses AES, and mode 2 uses AES with deflate, each
            // paired with a different format.
            IXmlExportTransform transform = mode == 0 ? null : mode == 1
                ? XmlExportTransformAes.CreateFromPasswordHash(Pw1) : (IXmlExportTransform)XmlExportTransformAesDeflate.CreateFromPasswordHash(Pw1);
            // The rows include ids out of order, a negative weight, an empty name and a zero. Rows
            // are compared by position, so their order must survive.
            var rows = new[] { Row(1, "Ann", 61.5), Row(7, "Bo", -2.25), Row(3, "", 0) };
            string xml = Write(transform, format, XmlExportOverflowStrategy.ThrowException, rows);
            // With a transform, a name must not appear as plain text.
            if (transform != null)
                Assert.DoesNotContain("Ann", xml);

            // Both kinds of transform are offered under the same key, so either written form can
            // be read back.
            var back = Read(xml, new IXmlExportTransform[] { XmlExportTransformAes.CreateFromPasswordHash(Pw1), XmlExportTransformAesDeflate.CreateFromPasswordHash(Pw1) },
                XmlExportOverflowStrategy.ThrowException);
            Assert.Equal(rows.Length, back.Length);
            for (int i = 0; i < rows.Length; i++)
            {
                Assert.Equal(rows[i].GetInt32(0), back[i].GetInt32(0));
                Assert.Equal(rows[i].GetString(1), back[i].GetString(1));
                Assert.Equal(rows[i].GetDouble(2), back[i].GetDouble(2));
                Assert.Equal(rows[i].GetDateTime(3), back[i].GetDateTime(3));
            }
        }

        [Fact]
        public void OverlongValueThrowsOrIsCutByStrategy()
        {
            Assert.Throws<InvalidOperationException>(() =>
                Write(null, XmlExportDataFormat.V2, XmlExportOverflowStrategy.ThrowException, Row(1, "Alexandra", 60)));

            // Ignore writes the overlong name in full. Reading it back then throws under
            // ThrowException, is cut to 6 characters under Truncate, and is dropped under Skip,
            // which leaves only the row with id 2.
            string xml = Write(null, XmlExportDataFormat.V2, XmlExportOverflowStrategy.Ignore, Row(1, "Alexandra", 60), Row(2, "Al", 70));
            Assert.Throws<InvalidOperationException>(() => Read(xml, null, XmlExportOverflowStrategy.ThrowException));
            Assert.Equal("Alexan", Read(xml, null, XmlExportOverflowStrategy.Truncate)[0].GetString(1));
            Assert.Equal(2, Assert.Single(Read(xml, null, XmlExportOverflowStrategy.Skip)).GetInt32(0));
        }

        /// <summary>
        /// Stands in for the cache file. Reading serves the current bytes, while writing stores
        /// them only when the returned stream is disposed.
        /// </summary>
        sealed class MemoryCache : IDbLayerSync
        {
            public byte[] Data = new byte[0];
            public Stream OpenStream(bool forReading) => forReading ? new MemoryStream(Data) : new Sink(this);
            sealed class Sink : MemoryStream
            {
                readonly MemoryCache _owner;
                public Sink(MemoryCache owner) { _owner = owner; }
                protected override void Dispose(bool disposing) { _owner.Data = ToArray(); base.Dispose(disposing); }
            }
        }

        /// <summary>
        /// Its loads and saves do nothing and its events keep no handlers, so only the local cache
        /// is exercised.
        /// </summary>
        sealed class NoService : IDbLayerAsync
        {
            public void LoadAsync(string condition, string[] tableNames, string[] tableConditions, int[] tableTopN, OrderByField[][] orderBy, object state) { }
            public void SaveAsync(string data, object state) { }
            public event LoadCompletedEventHandler LoadCompleted { add { } remove { } }
            public event SaveCompletedEventHandler SaveCompleted { add { } remove { } }
            public double Progress => 0;
        }

        /// <summary>
        /// Turns every hash into an AES-with-deflate transform. The deprecated user-id form throws,
        /// so any test reaching it fails.
        /// </summary>
        sealed class Transforms : IXmlExportTransformFactory
        {
            public IXmlExportTransform[] CreateTransforms(string passwordHash) => CreateTransforms(new[] { passwordHash });
            public IXmlExportTransform[] CreateTransforms(string[] passwordHashes) => Array.ConvertAll(passwordHashes, h => (IXmlExportTransform)XmlExportTransformAesDeflate.CreateFromPasswordHash(h));
            public IXmlExportTransform[] CreateTransformsDeprecated(string passwordHash, int userId) => throw new NotSupportedException();
        }

        [Fact]
        public void CacheIsSavedEncryptedAndReKeyedByPasswordChange()
        {
            var cache = new MemoryCache();
            var tables = new[] { Athlete };
            var dba = new DbAccess(cache, new NoService(), tables, new Transforms(), null, Pw1, null);
            dba.AddItem(0, Row(5, "Cy", 80));
            Assert.True(dba.SaveToDisk());
            // The saved cache opens with the key it was written under and not with another.
            Assert.True(DbAccess.CheckCacheCanBeOpened(cache, tables, new Transforms().CreateTransforms(Pw1)));
            Assert.False(DbAccess.CheckCacheCanBeOpened(cache, tables, new Transforms().CreateTransforms(Pw2)));

            // After the password change the cache opens only under Pw2.
            Assert.True(dba.UpdatePassword(Pw2));
            Assert.False(DbAccess.CheckCacheCanBeOpened(cache, tables, new Transforms().CreateTransforms(Pw1)));
            var reopened = new DbAccess(cache, new NoService(), tables, new Transforms(), null, Pw2, "");
            Assert.True(reopened.LoadFromDisk());
            Assert.Equal("Cy", reopened.FindItem(0, r => r.GetString(1), new object[] { 5 }));
        }

        [Fact]
        public void CacheWrittenWithOldPasswordLoadsAfterPasswordChange()
        {
            var cache = new MemoryCache();
            var tables = new[] { Athlete };
            var old = new DbAccess(cache, new NoService(), tables, new Transforms(), null, Pw1, null);
            old.AddItem(0, Row(5, "Cy", 80));
            Assert.True(old.SaveToDisk());

            // The last argument, Pw1, lets a cache written under the old hash load although the
            // current hash is Pw2.
            var reopened = new DbAccess(cache, new NoService(), tables, new Transforms(), null, Pw2, Pw1);
            Assert.True(reopened.LoadFromDisk());
            Assert.Equal("Cy", reopened.FindItem(0, r => r.GetString(1), new object[] { 5 }));
        }
    }
}
