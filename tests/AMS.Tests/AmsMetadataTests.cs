/*
 * Checks the app's record metadata against itself and against a real SQLite file. All is found by
 * reflection: every type in the two metadata assemblies whose name ends in "Metadata" and that has
 * a public static Invariant of type RecordInvariantMetadata. Most tests walk All to check
 * field-index enums and foreign keys. MetadataDb turns given invariants into tables in a temp
 * file, so a Code can be written, found, listed and deleted through its own ORM.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using DalneTor.Data;
using DalneTor.Data.Microsoft.SqliteProvider;
using DalneTor.Metadata;
using FenlaNor.AMS.Metadata;
using Xunit;

namespace AMS.Tests
{
    /// <summary>A temp SQLite file holding one table per given record metadata.</summary>
    sealed class MetadataDb : IDisposable
    {
        /// <summary>
        /// A new Guid per instance keeps each database file apart from any other test's file.
        /// </summary>
        readonly string _file = Path.Combine(Path.GetTempPath(), "ams-meta-" + Guid.NewGuid().ToString("N") + ".db");
        readonly DBDatabase _db = new DBDatabase();
        public IOrm Orm => _db.Orm;
        public DBDatabase Db => _db;

        /// <summary>
        /// Columns follow the metadata's field order, and the key is the first
        /// PrimaryKey.FieldCount fields, so key fields must lead the list; for Code that is
        /// fldCodeType, fldCode.
        /// </summary>
        public MetadataDb(params RecordInvariantMetadata[] tables)
        {
            var provider = new DBProviderMicrosoftSqlite();
            provider.CreateDatabase(_file, null);
            _db.OpenDB(provider, _file, null, false, false);
            foreach (var t in tables)
            {
                _db.CreateTable(t.Name, t.Fields.Select(f => new DBFieldDefinition(f.Name,
                    new DBDataType(RecordData.FieldTypeToType(f.DataType), f.Length), f.DefaultValue)).ToList());
                _db.CreatePrimaryKeyOnTable(t.Name, t.Fields.Take(t.PrimaryKey.FieldCount).Select(f => f.Name).ToList());
            }
        }

        /// <summary>
        /// The database is closed first, so the file is no longer held open when it is deleted.
        /// </summary>
        public void Dispose()
        {
            _db.CloseDB();
            File.Delete(_file);
        }
    }

    public class AmsMetadataTests
    {
        /// <summary>
        /// Read once per run and shared by the tests below; each entry pairs the metadata type with
        /// its invariant.
        /// </summary>
        internal static readonly (Type Meta, RecordInvariantMetadata Invariant)[] All = new[] { typeof(CodeMetadata).Assembly, typeof(DalneTor.GameAnalysis.Metadata.ClubMetadata).Assembly }.SelectMany(a => a.GetTypes())
            .Where(t => t.Name.EndsWith("Metadata") && t.GetProperty("Invariant", BindingFlags.Public | BindingFlags.Static)?.PropertyType == typeof(RecordInvariantMetadata))
            .Select(t => (t, (RecordInvariantMetadata)t.GetProperty("Invariant").GetValue(null))).ToArray();

        [Fact]
        public void CodeKeyAndForeignKeyNameTheirFields()
        {
            var code = CodeMetadata.Invariant;
            Assert.Equal(new[] { "fldCodeType", "fldCode" }, code.Fields.Take(code.PrimaryKey.FieldCount).Select(f => f.Name));
            var fk = code.ForeignKeys.Single();
            Assert.Equal(("tblCodeType", "fldCodeType", 0), (fk.ForeignTableName, fk.Fields.Single().ForeignFieldName, fk.Fields.Single().LocalFieldIndex));
        }

        [Fact]
        public void EveryTablesFieldIndexEnumMatchesItsFieldPositions()
        {
            // If the reflection lookup matched nothing, every check below would pass on an empty
            // list.
            Assert.True(All.Length > 150);
            var bad = new List<string>();
            foreach (var (meta, inv) in All)
            {
                // The enum is looked up in the same namespace, with "Metadata" replaced by
                // "FieldIndex"; a table with no such enum makes Enum.GetNames throw, failing the
                // test.
                var e = meta.Assembly.GetType(meta.Namespace + "." + meta.Name.Replace("Metadata", "FieldIndex"));
                var names = inv.Fields.Select(f => f.Name).ToList();
                // Most enums name each field (fldX); a few name them as properties, where only the count can be checked.
                // Count closes the list; a negative member (Invalid_) is no field.
                var members = Enum.GetNames(e).Select(n => (n, v: Convert.ToInt32(Enum.Parse(e, n)))).Where(m => m.v >= 0).ToList();
                // Example: fields fldA, fldB with enum fldA=0, fldB=2, Count=2 reports X.fldB,
                // because IndexOf("fldB") is 1.
                foreach (var (n, v) in members)
                    if (n == "Count" ? v != names.Count : n.StartsWith("fld") && v != names.IndexOf(n))
                        bad.Add(meta.Name + "." + n);
                // This catches enums that name fields as properties, where no position check was
                // possible.
                if (members.Count(m => m.n != "Count") != names.Count)
                    bad.Add(meta.Name);
            }
            Assert.Empty(bad);
        }

        [Fact]
        public void EveryForeignKeyPointsAtAKnownTablesField()
        {
            // Grouping keeps the first table of a name, so a name shared by two metadata types
            // does not make ToDictionary throw.
            var tables = All.GroupBy(a => a.Invariant.Name).ToDictionary(g => g.Key, g => g.First().Invariant);
            // Null ForeignKeys counts as none; a key field is reported as
            // Table.index->Foreign.field.
            var bad = All.SelectMany(a => (a.Invariant.ForeignKeys ?? Array.Empty<RecordForeignKey>()).SelectMany(fk => fk.Fields
                    .Where(f => f.LocalFieldIndex >= a.Invariant.Fields.Count || !tables.TryGetValue(fk.ForeignTableName, out var t)
                        || !t.Fields.Any(x => x.Name == f.ForeignFieldName))
                    .Select(f => a.Invariant.Name + "." + f.LocalFieldIndex + "->" + fk.ForeignTableName + "." + f.ForeignFieldName)))
                .ToList();
            Assert.Empty(bad);
        }

        [Fact]
        public void HealthQuantityKeepsFractionsAndCountsStayWhole()
        {
            // GetFieldType returns a nullable value, so .Value fails the test if a quantity has no
            // field type.
            Assert.Equal(FieldType.Double, HealthDataField.GetDataType(HealthDataField.GetFieldType(QuantityType.BodyMass).Value));
            Assert.Equal(FieldType.Int32, HealthDataField.GetDataType(HealthDataField.GetFieldType(QuantityType.StepCount).Value));
        }

        [Fact]
        public void CodeRoundTripsThroughSqliteByItsOwnOrm()
        {
            using (var db = new MetadataDb(CodeMetadata.Invariant))
            {
                var c = new Code { Text = "Knee", SortOrder = 2 };
                // The key's values follow its field order, so 5 is fldCodeType, which the
                // "fldCodeType = 5" filter below relies on.
                c.SetKey(5, 1);
                c.AddNew(db.Orm);
                var d = c.Clone();
                d.SetKey(5, 2);
                d.Text = "Ankle";
                d.SortOrder = 1;
                Assert.Equal(1, CodeOrm.InsertAll(db.Orm, new[] { d }));

                var back = new Code();
                Assert.True(back.Find(db.Orm, 5, 1, true));
                Assert.Equal(("Knee", 2), (back.Text, back.SortOrder));
                // Sorting by fldSortOrder puts Ankle (1) before Knee (2), the reverse of their
                // codes.
                Assert.Equal(new[] { "Ankle", "Knee" }, CodeOrm.FindAll(db.Orm, null, "fldCodeType = 5", new[] { CodeFieldIndex.fldSortOrder }, -1).Select(x => x.Text));

                Assert.True(c.Delete(db.Orm, true));
                Assert.False(back.Find(db.Orm, 5, 1, false));
                // Code.Create rejects a row built on another table's metadata.
                Assert.Throws<ArgumentException>(() => Code.Create(new RecordData(AlertMetadata.Invariant)));
            }
        }
    }
}
