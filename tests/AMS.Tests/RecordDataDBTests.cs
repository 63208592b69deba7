/*
 * Checks that RecordData rows survive a trip through a SQLite file via RecordDataDB, both as
 * single calls and inside prepared transactions, and via DBTableWriterDB. xUnit builds a new
 * instance for each test. The constructor therefore gives every test its own temp database,
 * holding an empty Athlete table built from the metadata below with a primary key on Id. Dispose
 * closes that database and deletes the file. Row fills only Id, Name and Weight, so the tests set
 * any other field themselves.
 */
using System;
using System.IO;
using System.Linq;
using DalneTor.Data;
using DalneTor.Data.Microsoft.SqliteProvider;
using DalneTor.Metadata;
using Xunit;

namespace AMS.Tests
{
    public sealed class RecordDataDBTests : IDisposable
    {
        /// <summary>
        /// Indexes into Athlete.Fields, so they must follow the order of the FieldInvariantMetadata
        /// array below.
        /// </summary>
        const int Id = 0, Name = 1, Active = 2, Grade = 3, Rank = 4, Height = 5, Weight = 6, Born = 7, Photo = 8;
        static readonly RecordInvariantMetadata Athlete = new RecordInvariantMetadata("Athlete", new[] {
            new FieldInvariantMetadata("Id", 0), new FieldInvariantMetadata("Name", "", 50), new FieldInvariantMetadata("Active", false),
            new FieldInvariantMetadata("Grade", (byte)0), new FieldInvariantMetadata("Rank", (short)0), new FieldInvariantMetadata("Height", 0f),
            new FieldInvariantMetadata("Weight", 0.0), new FieldInvariantMetadata("Born", new DateTime(1900, 1, 1)), new FieldInvariantMetadata("Photo", new byte[0], 0),
        }, new RecordPrimaryKey(1));

        /// <summary>
        /// The GUID in "N" form gives each test instance its own file, so tests that run side by
        /// side never share a database.
        /// </summary>
        readonly string _file = Path.Combine(Path.GetTempPath(), "ams-test-" + Guid.NewGuid().ToString("N") + ".db");
        readonly DBDatabase _db = new DBDatabase();

        /// <summary>
        /// Order matters: the file is created, then opened, then given a table, and only then a
        /// key. The key comes from the table's columns.
        /// </summary>
        public RecordDataDBTests()
        {
            var provider = new DBProviderMicrosoftSqlite();
            provider.CreateDatabase(_file, null);
            _db.OpenDB(provider, _file, null, false, false);
            // Each column takes its name, its CLR type (from RecordData.FieldTypeToType), its
            // length and its default value from the matching metadata field.
            _db.CreateTable(Athlete.Name, Athlete.Fields.Select(f => new DBFieldDefinition(f.Name,
                new DBDataType(RecordData.FieldTypeToType(f.DataType), f.Length), f.DefaultValue)).ToList());
            // The primary key on Id makes a second Insert of the same Id throw. It also lets
            // Update, Delete and Select find rows by Id.
            _db.CreatePrimaryKeyOnTable(Athlete.Name, new[] { "Id" });
        }

        public void Dispose()
        {
            // The database is closed before its file is deleted, so the delete runs on a file the
            // test no longer has open.
            _db.CloseDB();
            File.Delete(_file);
        }

        /// <summary>
        /// Fields other than Id, Name and Weight are left as a new RecordData has them.
        /// </summary>
        static RecordData Row(int id, string name, double weight)
        {
            var r = new RecordData(Athlete);
            r.SetInt32(Id, id);
            r.SetString(Name, name);
            r.SetDouble(Weight, weight);
            return r;
        }

        [Fact]
        public void EveryFieldTypeRoundTrips()
        {
            // The apostrophe in the name checks quoting. A byte of 200, a negative short, a
            // DateTime with seconds and a binary value holding 0 and 255 cover each field type
            // near its edges.
            var r = Row(1, "O'Neil", 72.5);
            r.SetBoolean(Active, true);
            r.SetByte(Grade, 200);
            r.SetInt16(Rank, -300);
            r.SetSingle(Height, 1.75f);
            r.SetDateTime(Born, new DateTime(2001, 2, 3, 4, 5, 6));
            r.SetBinary(Photo, new byte[] { 0, 1, 255 });
            Assert.True(RecordDataDB.Insert(r, _db));

            // Null columns, filter and order read the whole table; Single also checks that exactly
            // one row came back.
            var back = RecordDataDB.ReadAll(_db, Athlete, null, null, null).Single();
            for (int i = 0; i < Athlete.Fields.Count; i++)
                Assert.Equal(r.GetValue(i), back.GetValue(i));
        }

        [Fact]
        public void InsertOrUpdateUpdatesExistingRowsAndInsertsNewOnes()
        {
            Assert.True(RecordDataDB.Insert(Row(1, "Ann", 60), _db));
            // Id 1 already exists, so this call updates Ann to Anne, while the next call inserts
            // Bob as a new row.
            Assert.True(RecordDataDB.InsertOrUpdate(Row(1, "Anne", 61), _db));
            Assert.True(RecordDataDB.InsertOrUpdate(Row(2, "Bob", 80), _db));
            Assert.Throws<Microsoft.Data.Sqlite.SqliteException>(() => RecordDataDB.Insert(Row(2, "Bob", 80), _db));

            using (var tr = RecordDataDB.PrepareTransaction(_db))
            {
                // The 2 counts one update (Id 2 to Bobby) and one insert (Id 3, Cy).
                Assert.Equal(2, tr.InsertOrUpdateAll(new[] { Row(2, "Bobby", 82), Row(3, "Cy", 55) }));
                tr.Commit();
            }

            // Reads only Id, Name and Weight where Weight > 58, ordered by Name. Cy at 55 drops
            // out, leaving Anne (61) and Bobby (82).
            var rows = RecordDataDB.ReadAll(_db, Athlete, new[] { Id, Name, Weight }, "Weight > 58", new[] { Name });
            Assert.Equal(new[] { "Anne", "Bobby" }, rows.Select(x => x.GetString(Name)));
            Assert.Equal(new[] { 61.0, 82.0 }, rows.Select(x => x.GetDouble(Weight)));
            // No row has Id 9, so Update reports false rather than throwing.
            Assert.False(RecordDataDB.Update(Row(9, "Nobody", 0), _db));
        }

        [Fact]
        public void TableWriterUpdatingRowsWritesOnlyTheHeadersFields()
        {
            Assert.Equal(2, RecordDataDB.InsertAll(new[] { Row(1, "Ann", 60), Row(2, "Bo", 70) }, _db));
            using (var writer = new DalneTor.Data.Serialization.DBTableWriterDB(_db, true, null, false, true, false, 0, 0))
            {
                // The header names only Name and Id. The rows below carry new weights, yet the
                // stored weights stay 60 and 70 while the names change.
                writer.WriteHeader(Athlete, new[] { Name, Id });
                writer.WriteRow(Row(1, "Anne", 99));
                writer.WriteRow(Row(2, "Bob", 80));
                writer.WriteFooter();
            }
            Assert.Equal(new[] { ("Anne", 60.0), ("Bob", 70.0) }, RecordDataDB.ReadAll(_db, Athlete, null, null, new[] { Id }).Select(r => (r.GetString(Name), r.GetDouble(Weight))));
        }

        [Fact]
        public void PreparedSelectAndDeleteFindRowsByKeyAndReportMissingOnes()
        {
            using (var tr = RecordDataDB.PrepareTransaction(_db))
            {
                var r = Row(5, "Dee", 70);
                // The 250 milliseconds check that Select returns the DateTime in full.
                r.SetDateTime(Born, new DateTime(1999, 12, 31, 23, 59, 58, 250));
                Assert.True(tr.Insert(r));
                var key = new RecordData(Athlete);
                key.SetInt32(Id, 5);
                // Select fills the rest of key from the row whose Id is 5.
                Assert.True(tr.Select(key, true, "Athlete"));
                Assert.Equal("Dee", key.GetString(Name));
                Assert.Equal(r.GetDateTime(Born), key.GetDateTime(Born));
                Assert.True(tr.Delete(key, true));
                // With false as the second argument, a missing row gives false. With true, Select
                // and Delete throw InvalidOperationException, as the next two lines show.
                Assert.False(tr.Select(key, false, "Athlete"));
                Assert.Throws<InvalidOperationException>(() => tr.Select(key, true, "Athlete"));
                Assert.Throws<InvalidOperationException>(() => tr.Delete(key, true));
                tr.Commit();
            }
            Assert.Empty(RecordDataDB.ReadAll(_db, Athlete, null, null, null));
        }

        [Fact]
        public void BatchedStatementsWriteEveryRow()
        {
            var rows = new[] { Row(1, "It's", 1), Row(2, "b", 2), Row(3, "c", 3) };
            rows[2].SetBinary(Photo, new byte[] { 7, 8 });
            // Three rows go in with 2 as the last argument, and all three are still written.
            Assert.Equal(3, RecordDataDB.InsertAll(rows, _db, null, 2));
            rows[0].SetDouble(Weight, 10);
            rows[2].SetString(Name, "C");
            Assert.Equal(2, RecordDataDB.UpdateAll(new[] { rows[0], rows[2] }, _db));
            // Row 9 was never stored, so only rows[1] and rows[0] count toward the 2.
            Assert.Equal(2, RecordDataDB.DeleteAll(new[] { rows[1], Row(9, "", 0), rows[0] }, _db));
            var left = RecordDataDB.ReadAll(_db, Athlete, null, null, new[] { Id }, 1).Single();
            // The one row left is rows[2], carrying its later Name "C" and its Photo bytes.
            Assert.Equal(0, new RecordDataComparer().Compare(rows[2], left));
        }
    }
}
