// Stand-in for the central server: the server's own store. One SQLite file (through DalneTor.Data and
// its Microsoft SQLite provider) holding every table of the app's metadata (FenlaNor.AMS.Metadata and
// DalneTor.GameAnalysis.Metadata) plus the few tables that only the server keeps (site, tokens, log).
// A new file is filled from the seed file beside the server.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using DalneTor.Data;
using DalneTor.Data.Microsoft.SqliteProvider;
using DalneTor.Metadata;

namespace CentralServer
{
    public sealed class Store : IDisposable
    {
        // Server-only tables.
        public static readonly RecordInvariantMetadata Site = new RecordInvariantMetadata("srvSite", new[] {
            new FieldInvariantMetadata("SiteId", 0), new FieldInvariantMetadata("Name", "", 256), new FieldInvariantMetadata("Description", "", 256),
            new FieldInvariantMetadata("IsActive", false), new FieldInvariantMetadata("SignInText", "", 0),
            new FieldInvariantMetadata("LatestAppVersion", "", 64), new FieldInvariantMetadata("UpdateMessage", "", 0), new FieldInvariantMetadata("UpdateUrl", "", 256),
            // The user names the site serves, comma-separated; empty: every user.
            new FieldInvariantMetadata("Usernames", "", 0),
        }, new RecordPrimaryKey(1));

        public static readonly RecordInvariantMetadata ExternalProvider = new RecordInvariantMetadata("srvExternalProvider", new[] {
            new FieldInvariantMetadata("ProviderId", 0), new FieldInvariantMetadata("Name", "", 128), new FieldInvariantMetadata("IconUrl", "", 256),
            new FieldInvariantMetadata("BackgroundColorArgb", 0), new FieldInvariantMetadata("ForegroundColorArgb", 0),
            new FieldInvariantMetadata("TenantName", "", 128), new FieldInvariantMetadata("TenantId", "", 128), new FieldInvariantMetadata("ClientId", "", 128),
            new FieldInvariantMetadata("PolicySignUpIn", "", 128), new FieldInvariantMetadata("Scope", "", 256), new FieldInvariantMetadata("Authority", "", 256),
            new FieldInvariantMetadata("IsADB2C", false),
        }, new RecordPrimaryKey(1));

        public static readonly RecordInvariantMetadata Token = new RecordInvariantMetadata("srvToken", new[] {
            new FieldInvariantMetadata("TokenId", 0), new FieldInvariantMetadata("Value", "", 64), new FieldInvariantMetadata("Kind", 0),
            new FieldInvariantMetadata("PersonId", 0), new FieldInvariantMetadata("RoleMembershipId", 0), new FieldInvariantMetadata("ExpiresUtc", new DateTime(2000, 1, 1)),
        }, new RecordPrimaryKey(1));

        // The password hashes the app last showed for a person (see SyncApi and AuthApi.UpdatePassword).
        public static readonly RecordInvariantMetadata ClientHash = new RecordInvariantMetadata("srvClientHash", new[] {
            new FieldInvariantMetadata("PersonId", 0), new FieldInvariantMetadata("PasswordHash", "", 256), new FieldInvariantMetadata("PasswordHashOld", "", 256),
        }, new RecordPrimaryKey(1));

        public static readonly RecordInvariantMetadata Log = new RecordInvariantMetadata("srvLog", new[] {
            new FieldInvariantMetadata("LogId", 0), new FieldInvariantMetadata("Kind", "", 32), new FieldInvariantMetadata("DateTimeUtc", new DateTime(2000, 1, 1)),
            new FieldInvariantMetadata("Text", "", 0),
        }, new RecordPrimaryKey(1));

        public static readonly RecordInvariantMetadata FileContent = new RecordInvariantMetadata("srvFileContent", new[] {
            new FieldInvariantMetadata("FileId", 0), new FieldInvariantMetadata("Bytes", new byte[0], 0),
        }, new RecordPrimaryKey(1));

        // The highest deleted id of each table, so that NextId gives no id out twice.
        public static readonly RecordInvariantMetadata DeletedId = new RecordInvariantMetadata("srvDeletedId", new[] {
            new FieldInvariantMetadata("TableName", "", 128), new FieldInvariantMetadata("Id", 0),
        }, new RecordPrimaryKey(1));

        private static readonly RecordInvariantMetadata[] ServerTables = { Site, ExternalProvider, Token, ClientHash, Log, FileContent, DeletedId };

        private readonly DBDatabase _db = new DBDatabase();
        private readonly object _gate = new object();

        /// <summary>The app's tables by name (tblPerson, tblMatch, ...), from the metadata parts.</summary>
        public IReadOnlyDictionary<string, RecordInvariantMetadata> AppTables { get; }

        public Store(string fileName, string seedFileName)
        {
            AppTables = FindAppTables();
            bool isNew = !File.Exists(fileName);
            var provider = new DBProviderMicrosoftSqlite();
            if (isNew)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(fileName)));
                provider.CreateDatabase(fileName, null);
            }
            _db.OpenDB(provider, fileName, null, false, false);
            foreach (RecordInvariantMetadata table in AppTables.Values.Concat(ServerTables))
            {
                if (!_db.CheckTableExists(table.Name))
                    CreateTable(table);
            }
            if (isNew)
            {
                try
                {
                    Seed(seedFileName);
                }
                catch
                {
                    // A store that was not fully seeded is not kept, so the next start seeds again.
                    _db.CloseDB();
                    File.Delete(fileName);
                    throw;
                }
            }
        }

        public void Dispose()
        {
            _db.CloseDB();
        }

        /// <summary>Every RecordInvariantMetadata that the metadata parts publish as Invariant.</summary>
        private static Dictionary<string, RecordInvariantMetadata> FindAppTables()
        {
            var result = new Dictionary<string, RecordInvariantMetadata>(StringComparer.OrdinalIgnoreCase);
            foreach (Assembly assembly in new[] { typeof(FenlaNor.AMS.Metadata.PersonMetadata).Assembly, typeof(DalneTor.GameAnalysis.Metadata.MatchMetadata).Assembly })
            {
                foreach (Type type in assembly.GetTypes())
                {
                    PropertyInfo property = type.GetProperty("Invariant", BindingFlags.Public | BindingFlags.Static);
                    if (property != null && property.PropertyType == typeof(RecordInvariantMetadata) && !type.IsGenericTypeDefinition)
                    {
                        var table = (RecordInvariantMetadata)property.GetValue(null);
                        result[table.Name] = table;
                    }
                }
            }
            return result;
        }

        private void CreateTable(RecordInvariantMetadata table)
        {
            _db.CreateTable(table.Name, table.Fields.Select(f => new DBFieldDefinition(f.Name,
                new DBDataType(RecordData.FieldTypeToType(f.DataType), f.Length), f.DefaultValue)).ToList());
            if (table.PrimaryKey.FieldCount > 0)
                _db.CreatePrimaryKeyOnTable(table.Name, table.Fields.Take(table.PrimaryKey.FieldCount).Select(f => f.Name).ToList());
        }

        /// <summary>Runs one unit of work on the store; requests take turns on the one connection.</summary>
        public T Use<T>(Func<DBDatabase, T> work)
        {
            lock (_gate)
            {
                return work(_db);
            }
        }

        public static int FieldIndex(RecordInvariantMetadata table, string fieldName)
        {
            for (int i = 0; i < table.Fields.Count; i++)
            {
                if (string.Equals(table.Fields[i].Name, fieldName, StringComparison.OrdinalIgnoreCase))
                    return i;
            }
            return -1;
        }

        /// <summary>The rows of table whose fields (by name) equal the values given, through parameters.</summary>
        public static RecordData[] Where(DBDatabase db, RecordInvariantMetadata table, params (string Field, object Value)[] conditions)
        {
            var where = new RecordData(table);
            var indexes = new List<int>();
            foreach (var (field, value) in conditions)
            {
                int index = FieldIndex(table, field);
                where.SetValue(index, value);
                indexes.Add(index);
            }
            return RecordDataDB.SelectAll(db, table, null, indexes, where, null);
        }

        public static RecordData One(DBDatabase db, RecordInvariantMetadata table, params (string Field, object Value)[] conditions)
        {
            return Where(db, table, conditions).FirstOrDefault();
        }

        /// <summary>The first of the ids that the app gives the rows it makes offline (AppAutoNumberDB).</summary>
        public static readonly int OfflineIdBase = FenlaNor.AMS.AMSData.AppAutoNumberDB.Number2NextNumber(0);

        /// <summary>The next id of a table with one Int32 key field that no row has had, below the app's offline ids; never FP.UnknownId (SkipUnknownId).</summary>
        public static int NextId(DBDatabase db, RecordInvariantMetadata table)
        {
            RecordData[] rows = RecordDataDB.ReadAll(db, table, new[] { 0 }, null, null);
            return SkipUnknownId(rows.Select(r => r.GetInt32(0)).Append(LastDeletedId(db, table)).Where(id => id < OfflineIdBase).DefaultIfEmpty(0).Max() + 1);
        }

        /// <summary>id, or the one after it when id is FP.UnknownId, which the app reads as no row.</summary>
        public static int SkipUnknownId(int id) => id == DalneTor.Core.FP.UnknownId ? id + 1 : id;

        /// <summary>The highest id of the table's deleted rows, 0 when none was deleted.</summary>
        private static int LastDeletedId(DBDatabase db, RecordInvariantMetadata table) => One(db, DeletedId, ("TableName", table.Name))?.GetInt32(1) ?? 0;

        /// <summary>Keeps id, a deleted row's, from being given out again.</summary>
        public static void KeepGivenId(DBDatabase db, RecordInvariantMetadata table, int id)
        {
            var row = new RecordData(DeletedId);
            row.SetString(0, table.Name);
            row.SetInt32(1, Math.Max(id, LastDeletedId(db, table)));
            Upsert(db, row, null);
        }

        /// <summary>
        /// Writes row; where only some fields are given, the stored row keeps its other fields.
        /// </summary>
        public static void Upsert(DBDatabase db, RecordData row, int[] fieldIndexes)
        {
            RecordInvariantMetadata table = row.InvariantMetadata;
            var stored = new RecordData(table);
            for (int i = 0; i < table.PrimaryKey.FieldCount; i++)
                stored.SetValue(i, row.GetValue(i));
            RecordDataDB.Select(stored, db, false, table.Name);
            IEnumerable<int> given = fieldIndexes ?? Enumerable.Range(0, table.Fields.Count);
            foreach (int i in given)
                stored.SetValue(i, row.GetValue(i));
            RecordDataDB.InsertOrUpdate(stored, db);
        }

        public void AddLog(string kind, string text)
        {
            Use(db =>
            {
                var row = new RecordData(Log);
                row.SetInt32(0, NextId(db, Log));
                row.SetString(1, kind);
                row.SetDateTime(2, DateTime.UtcNow);
                row.SetString(3, text ?? string.Empty);
                return RecordDataDB.Insert(row, db);
            });
        }

        #region Seed

        /// <summary>
        /// Fills a new store from the seed file: "site" (or a list "sites"), "externalProviders", "fileContents" (a stored
        /// file's bytes, base64), "users" (person id, clear password and, for a password that has expired,
        /// "expired": true) and "tables" (rows by table name, each a set of field name and value). The
        /// tables' dates all move by the days from "dateAnchor" to today, so the seed's items fall around
        /// the day the store is made, in the same order and spacing.
        /// </summary>
        private void Seed(string seedFileName)
        {
            using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(seedFileName), new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true });
            JsonElement root = doc.RootElement;
            TimeSpan shift = root.TryGetProperty("dateAnchor", out JsonElement anchor)
                ? DateTime.Today - DateTime.Parse(anchor.GetString(), CultureInfo.InvariantCulture).Date : TimeSpan.Zero;
            using (RecordDataDBTransaction tr = RecordDataDB.PrepareTransaction(_db))
            {
                if (root.TryGetProperty("tables", out JsonElement tables))
                {
                    foreach (JsonProperty table in tables.EnumerateObject())
                    {
                        if (!AppTables.TryGetValue(table.Name, out RecordInvariantMetadata metadata))
                            throw new InvalidDataException("Seed names an unknown table: " + table.Name);
                        foreach (JsonElement item in table.Value.EnumerateArray())
                            tr.Insert(ToRecord(metadata, item, shift));
                    }
                }
                if (root.TryGetProperty("site", out JsonElement site))
                    tr.Insert(ToRecord(Site, site));
                if (root.TryGetProperty("sites", out JsonElement sites))
                {
                    foreach (JsonElement item in sites.EnumerateArray())
                        tr.Insert(ToRecord(Site, item));
                }
                if (root.TryGetProperty("externalProviders", out JsonElement providers))
                {
                    foreach (JsonElement item in providers.EnumerateArray())
                        tr.Insert(ToRecord(ExternalProvider, item));
                }
                if (root.TryGetProperty("fileContents", out JsonElement files))
                {
                    foreach (JsonElement item in files.EnumerateArray())
                        tr.Insert(ToRecord(FileContent, item));
                }
                tr.Commit();
            }
            if (root.TryGetProperty("users", out JsonElement users))
            {
                foreach (JsonElement user in users.EnumerateArray())
                    SetPassword(user.GetProperty("personId").GetInt32(), user.GetProperty("password").GetString(),
                        user.TryGetProperty("expired", out JsonElement expired) && expired.GetBoolean() ? PasswordNeverChanged : DateTime.UtcNow);
            }
        }

        /// <summary>A row of table from a JSON object whose members are field names; its dates moved by shift.</summary>
        public static RecordData ToRecord(RecordInvariantMetadata table, JsonElement item, TimeSpan shift = default)
        {
            var row = new RecordData(table);
            foreach (JsonProperty member in item.EnumerateObject())
            {
                int index = FieldIndex(table, member.Name);
                if (index < 0)
                    throw new InvalidDataException("Table " + table.Name + " has no field " + member.Name);
                row.SetValue(index, ToValue(table.Fields[index].DataType, member.Value, shift));
            }
            return row;
        }

        private static object ToValue(FieldType type, JsonElement value, TimeSpan shift)
        {
            switch (type)
            {
                case FieldType.Boolean: return value.GetBoolean();
                case FieldType.Byte: return value.GetByte();
                case FieldType.Int16: return value.GetInt16();
                case FieldType.Int32: return value.GetInt32();
                case FieldType.Single: return value.GetSingle();
                case FieldType.Double: return value.GetDouble();
                case FieldType.String: return value.GetString();
                case FieldType.DateTime: return DateTime.Parse(value.GetString(), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind) + shift;
                case FieldType.Binary: return value.GetBytesFromBase64();
                default: throw new InvalidDataException("Unsupported field type " + type);
            }
        }

        #endregion

        #region Persons and passwords

        private static RecordInvariantMetadata Person => FenlaNor.AMS.Metadata.PersonMetadata.Invariant;

        /// <summary>The stored form of a password: SHA-256 of the clear text, as 64 lower-case hex digits.</summary>
        public static string HashPassword(string password)
        {
            byte[] hash = System.Security.Cryptography.SHA256.HashData(System.Text.Encoding.UTF8.GetBytes(password ?? string.Empty));
            return Convert.ToHexString(hash).ToLowerInvariant();
        }

        /// <summary>
        /// The time of a password that its user never changed (fldLastChangedPasswordUtc's default):
        /// it counts as expired (AuthApi).
        /// </summary>
        public static readonly DateTime PasswordNeverChanged = (DateTime)Person.Fields[FieldIndex(Person, "fldLastChangedPasswordUtc")].DefaultValue;

        public void SetPassword(int personId, string password, DateTime changedUtc)
        {
            Use(db =>
            {
                var row = new RecordData(Person);
                row.SetInt32(0, personId);
                RecordDataDB.Select(row, db, true, Person.Name);
                row.SetValue(FieldIndex(Person, "fldPassword"), HashPassword(password));
                row.SetValue(FieldIndex(Person, "fldLastChangedPasswordUtc"), changedUtc);
                return RecordDataDB.Update(row, db);
            });
        }

        public static RecordData FindPersonByUsername(DBDatabase db, string username)
        {
            int index = FieldIndex(Person, "fldUsername");
            return RecordDataDB.ReadAll(db, Person, null, null, null)
                .FirstOrDefault(p => string.Equals(p.GetString(index), username, StringComparison.OrdinalIgnoreCase));
        }

        #endregion
    }
}
