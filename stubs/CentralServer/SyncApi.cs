// Stand-in for the central server: the app service that WebApiAssessmentEntryService and AppServiceClient
// call under /api/AppService. Data goes both ways in the sync format of DbAccess (029): an XML database
// written by XmlExport (020), encrypted with the user's password hash (XmlExportTransformAesDeflate); the
// answer to an upload is, per table, the RecordDataSyncWrapper (037) rows of new values, old values and
// error text.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using DalneTor.Data;
using DalneTor.Metadata;
using DalneTor.Metadata.Serialization;
using FenlaNor.AMS.DataAccess;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Sync;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Routing;

namespace CentralServer
{
    public static class SyncApi
    {
        private const string Base = "/api/AppService";

        public static void Map(IEndpointRouteBuilder app, Store store)
        {
            app.MapPost(Base + "/GetDataForUser", (HttpRequest request, GetDataForUserParams body) =>
                store.Use(db =>
                {
                    IResult denied = Authorize(db, request, body, out _);
                    return denied ?? Results.Bytes(GetDataForUser(db, store, body), "application/xml");
                }));

            app.MapPost(Base + "/SetDataForUser", (HttpRequest request, SetDataForUserParams body) =>
                store.Use(db =>
                {
                    IResult denied = Authorize(db, request, body, out _);
                    return denied ?? Results.Text(SetDataForUser(db, store, body), "application/xml", Encoding.UTF8);
                }));

            app.MapGet(Base + "/GetPersonHistory", (HttpRequest request, [FromHeader] string hash) =>
                store.Use(db =>
                {
                    IResult denied = Authorize(db, request, null, out int personId);
                    if (denied != null)
                        return denied;
                    RecordData hashes = Store.One(db, Store.ClientHash, ("PersonId", personId));
                    var details = new Dictionary<string, string>();
                    if (hashes != null)
                    {
                        details["PasswordHash"] = hashes.GetString(1);
                        details["PasswordHashOld"] = hashes.GetString(2);
                    }
                    return Results.Json(details, Program.Json);
                }));

            app.MapPost(Base + "/ReportError", (ReportErrorParams body) =>
            {
                store.AddLog("Error", body.ErrorText);
                return Results.Ok();
            });
        }

        /// <summary>
        /// The bearer token names the person, the role-membership token (in the Referer) the role
        /// membership; the request's user and role membership must be those. On success the hashes
        /// the app sent are kept for GetPersonHistory and UpdatePassword.
        /// </summary>
        public static IResult Authorize(DBDatabase db, HttpRequest request, DataForUserParams body, out int personId)
        {
            personId = 0;
            RecordData access = AuthApi.FindToken(db, AuthApi.BearerToken(request), AuthApi.AccessToken);
            RecordData membership = AuthApi.FindToken(db, AuthApi.RoleMembershipTokenValue(request), AuthApi.RoleMembershipToken);
            if (access == null || membership == null || access.GetInt32(3) != membership.GetInt32(3))
                return Results.Unauthorized();
            personId = access.GetInt32(3);
            if (body == null)
                return null;
            if (body.UserId != personId || body.RoleMembershipId != membership.GetInt32(4))
                return Results.StatusCode(StatusCodes.Status403Forbidden);
            if (!string.IsNullOrEmpty(body.PasswordHash))
            {
                var hashes = new RecordData(Store.ClientHash);
                hashes.SetInt32(0, personId);
                hashes.SetString(1, body.PasswordHash);
                hashes.SetString(2, body.PasswordHashOld ?? string.Empty);
                RecordDataDB.InsertOrUpdate(hashes, db);
            }
            return null;
        }

        private static IXmlExportTransform[] Transforms(DataForUserParams body)
        {
            return new[] { body.PasswordHash, body.PasswordHashOld }.Where(h => !string.IsNullOrEmpty(h))
                .SelectMany(h => new IXmlExportTransform[] { XmlExportTransformAesDeflate.CreateFromPasswordHash(h), XmlExportTransformAes.CreateFromPasswordHash(h) })
                .ToArray();
        }

        private static byte[] WriteDatabase(IList<IDBTableReader> tables, DataForUserParams body)
        {
            IXmlExportTransform transform = string.IsNullOrEmpty(body.PasswordHash) ? null : XmlExportTransformAesDeflate.CreateFromPasswordHash(body.PasswordHash);
            using (var stream = new MemoryStream())
            {
                using (XmlWriter writer = XmlWriter.Create(stream, new XmlWriterSettings { Encoding = new UTF8Encoding(false) }))
                {
                    writer.WriteStartDocument();
                    using (var reader = new DBReaderMemory(tables.ToArray()))
                    using (var dbWriter = new DBWriterXml(writer, false, transform, XmlExportDataFormat.Indexed, XmlExportOverflowStrategy.Skip))
                        XmlExport.WriteDatabase(reader, dbWriter);
                    writer.WriteEndDocument();
                }
                return stream.ToArray();
            }
        }

        /// <summary>
        /// The rows of each table asked for (all tables when none are named), each table filtered by
        /// its condition, put in its order and cut to its top N.
        /// </summary>
        private static byte[] GetDataForUser(DBDatabase db, Store store, GetDataForUserParams body)
        {
            string[] names = body.TableNames ?? store.AppTables.Keys.ToArray();
            var tables = new List<IDBTableReader>();
            for (int i = 0; i < names.Length; i++)
            {
                if (!store.AppTables.TryGetValue(names[i], out RecordInvariantMetadata table))
                    continue;
                string condition = At(body.TableConditions, i);
                IEnumerable<RecordData> rows = RecordDataDB.ReadAll(db, table, null, string.IsNullOrWhiteSpace(condition) ? null : condition, null);
                OrderByField[] orderBy = At(body.TableOrderBy, i);
                if (orderBy != null && orderBy.Length > 0)
                    rows = Order(table, rows, orderBy);
                int topN = body.TableTopN != null && i < body.TableTopN.Length ? body.TableTopN[i] : 0;
                if (topN > 0)
                    rows = rows.Take(topN);
                RecordData[] result = rows.ToArray();
                if (table == PersonMetadata.Invariant)
                {
                    // The server's password store never leaves it.
                    foreach (RecordData person in result)
                        person.SetValue((int)PersonFieldIndex.fldPassword, string.Empty);
                }
                tables.Add(new DBTableReaderMemory(table, null, result));
            }
            return WriteDatabase(tables, body);
        }

        private static T At<T>(T[] values, int index) where T : class
        {
            return values != null && index < values.Length ? values[index] : null;
        }

        private static IEnumerable<RecordData> Order(RecordInvariantMetadata table, IEnumerable<RecordData> rows, OrderByField[] orderBy)
        {
            IOrderedEnumerable<RecordData> ordered = null;
            foreach (OrderByField field in orderBy)
            {
                int index = Store.FieldIndex(table, field.FieldName);
                if (index < 0)
                    continue;
                Func<RecordData, object> key = r => r.GetValue(index);
                ordered = ordered == null
                    ? (field.Ascending ? rows.OrderBy(key) : rows.OrderByDescending(key))
                    : (field.Ascending ? ordered.ThenBy(key) : ordered.ThenByDescending(key));
            }
            return (IEnumerable<RecordData>)ordered ?? rows;
        }

        /// <summary>
        /// Stores every uploaded row (a tblDeleteQueue row deletes the row it names) and answers, for
        /// every uploaded table, the stored row as new data, the uploaded row as old data and the
        /// error text of a row that could not be stored. A new row, keyed in the app's offline range,
        /// is stored under the table's next id, and the rows of the upload that refer to it follow it.
        /// </summary>
        private static string SetDataForUser(DBDatabase db, Store store, SetDataForUserParams body)
        {
            RecordInvariantMetadata[] appTables = store.AppTables.Values.ToArray();
            var uploaded = new List<(RecordInvariantMetadata Table, int[] FieldIndexes, List<RecordData> Rows)>();
            using (XmlReader xml = XmlReader.Create(new StringReader(body.Data ?? string.Empty)))
            using (var reader = new DBReaderXml(xml, false, appTables, Transforms(body), XmlExportOverflowStrategy.ThrowException, true))
            {
                for (IDBTableReader table = reader.GetNextTable(); table != null; table = reader.GetNextTable())
                {
                    var rows = new List<RecordData>();
                    for (RecordData row = table.GetNextRow(); row != null; row = table.GetNextRow())
                        rows.Add(row);
                    uploaded.Add((table.InvariantMetadata, table.FieldIndexes, rows));
                }
            }

            Dictionary<(string Table, int Id), int> newIds = NewIds(db, uploaded.Select(t => (t.Table, t.Rows)));
            var answer = new List<IDBTableReader>();
            foreach (var (metadata, fieldIndexes, rows) in uploaded)
            {
                var wrapper = new RecordDataSyncWrapper(metadata, fieldIndexes);
                (int Field, string Table)[] references = References(store, metadata).ToArray();
                var answered = new List<RecordData>();
                foreach (RecordData row in rows)
                {
                    RecordData toStore = row.Clone();
                    if (metadata.PrimaryKey.FieldCount == 1 && toStore.GetValue(0) is int key && newIds.TryGetValue((metadata.Name, key), out int id))
                        toStore.SetInt32(0, id);
                    foreach (var (field, foreignTable) in references)
                    {
                        if (toStore.GetValue(field) is int value && newIds.TryGetValue((foreignTable, value), out int foreignId))
                            toStore.SetInt32(field, foreignId);
                    }
                    string error = Save(db, store, toStore, fieldIndexes, out RecordData stored);
                    answered.Add(wrapper.WriteItem(stored, row, error ?? string.Empty));
                }
                answer.Add(new DBTableReaderMemory(wrapper.WrapperInvariantMetadata, null, answered));
            }
            return Encoding.UTF8.GetString(WriteDatabase(answer, body));
        }

        /// <summary>
        /// The server's id of each uploaded row whose one Int32 key is in the app's offline range
        /// (AppAutoNumberDB), by table name and offline id: the table's next ids, in upload order.
        /// </summary>
        private static Dictionary<(string Table, int Id), int> NewIds(DBDatabase db, IEnumerable<(RecordInvariantMetadata Table, List<RecordData> Rows)> uploaded)
        {
            var newIds = new Dictionary<(string Table, int Id), int>();
            foreach (var (table, rows) in uploaded)
            {
                if (table.PrimaryKey.FieldCount != 1 || table.Fields[0].DataType != FieldType.Int32 || table == DeleteQueueMetadata.Invariant)
                    continue;
                int next = 0;
                foreach (RecordData row in rows.Where(r => r.GetInt32(0) >= Store.OfflineIdBase))
                {
                    next = next == 0 ? Store.NextId(db, table) : Store.SkipUnknownId(next);
                    newIds[(table.Name, row.GetInt32(0))] = next++;
                }
            }
            return newIds;
        }

        // References that the metadata names no foreign key for; the app follows the same ones (DbAccessLayer.ProcessDbTableSyncResults).
        private static readonly (string Table, string Field, string ForeignTable)[] UnnamedReferences = new (string, string, string)[]
        {
            ("tblSCPersonSession", "fldBatchId", "tblSCPersonSessionBatch"),
            ("tblConversationThread", "fldConversationId", "tblConversation"),
            ("tblConversationThreadComment", "fldParentThreadId", "tblConversationThread"),
            ("tblConversationThreadComment", "fldParentCommentId", "tblConversationThreadComment"),
            ("tblConversationThread", "fldAttachedFileId", "tblStoredFile"),
        }.Concat(new[] { "fldVideoId", "fldVideoId2", "fldVideoId3", "fldVideoId4" }.Concat(Enumerable.Range(0, 10).Select(i => "fldImageId" + i))
            .Select(field => ("tblSCExercise", field, "tblStoredFile"))).ToArray();

        /// <summary>
        /// The fields of table that hold the key of another table (with one key field): the
        /// metadata's one-field foreign keys to that key, and the unnamed references.
        /// </summary>
        private static IEnumerable<(int Field, string Table)> References(Store store, RecordInvariantMetadata table)
        {
            foreach (RecordForeignKey key in table.ForeignKeys)
            {
                if (key.Fields.Count == 1 && store.AppTables.TryGetValue(key.ForeignTableName, out RecordInvariantMetadata foreign)
                    && foreign.PrimaryKey.FieldCount == 1 && foreign.Fields[0].Name == key.Fields[0].ForeignFieldName)
                    yield return (key.Fields[0].LocalFieldIndex, foreign.Name);
            }
            foreach (var (name, field, foreignTable) in UnnamedReferences)
            {
                if (name == table.Name)
                    yield return (Store.FieldIndex(table, field), foreignTable);
            }
        }

        private static string Save(DBDatabase db, Store store, RecordData row, int[] fieldIndexes, out RecordData stored)
        {
            stored = row;
            RecordInvariantMetadata table = row.InvariantMetadata;
            try
            {
                if (table.PrimaryKey.FieldCount == 0)
                    return "The table " + table.Name + " has no key, so its rows cannot be stored.";
                if (table == DeleteQueueMetadata.Invariant)
                    return Delete(db, store, new DeleteQueue(row));
                // The app is sent people without their password (GetDataForUser), so an uploaded person keeps the stored one.
                if (table == PersonMetadata.Invariant)
                    fieldIndexes = (fieldIndexes ?? Enumerable.Range(0, table.Fields.Count)).Where(i => i != (int)PersonFieldIndex.fldPassword).ToArray();

                Store.Upsert(db, row, fieldIndexes);
                var reread = new RecordData(table);
                for (int i = 0; i < table.PrimaryKey.FieldCount; i++)
                    reread.SetValue(i, row.GetValue(i));
                RecordDataDB.Select(reread, db, true, table.Name);
                stored = reread;
                return null;
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        private static string Delete(DBDatabase db, Store store, DeleteQueue item)
        {
            if (!store.AppTables.TryGetValue(item.Table, out RecordInvariantMetadata table))
                return "The table " + item.Table + " is not known.";
            var key = new RecordData(table);
            foreach (KeyValuePair<string, int> field in item.GetPKFieldList())
            {
                int index = Store.FieldIndex(table, field.Key);
                if (index < 0 || index >= table.PrimaryKey.FieldCount)
                    return "The table " + item.Table + " has no key field " + field.Key + ".";
                key.SetInt32(index, field.Value);
            }
            DeleteWithRows(db, store, key);
            return null;
        }

        /// <summary>
        /// Deletes row with the rows that belong to it: those whose key holds a foreign key to it and a field of their own
        /// (a test's fields, a match's players), and theirs in turn. A deleted id is kept as given out (Store.NextId).
        /// </summary>
        private static void DeleteWithRows(DBDatabase db, Store store, RecordData row)
        {
            RecordInvariantMetadata table = row.InvariantMetadata;
            foreach (RecordInvariantMetadata child in store.AppTables.Values)
            {
                foreach (RecordForeignKey key in child.ForeignKeys.Where(k => string.Equals(k.ForeignTableName, table.Name, StringComparison.OrdinalIgnoreCase)
                    && k.Fields.Count < child.PrimaryKey.FieldCount
                    && k.Fields.All(f => f.LocalFieldIndex < child.PrimaryKey.FieldCount && Store.FieldIndex(table, f.ForeignFieldName) is int i && i >= 0 && i < table.PrimaryKey.FieldCount)))
                {
                    foreach (RecordData owned in Store.Where(db, child, key.Fields.Select(f => (child.Fields[f.LocalFieldIndex].Name, row.GetValue(Store.FieldIndex(table, f.ForeignFieldName)))).ToArray()))
                        DeleteWithRows(db, store, owned);
                }
            }
            RecordDataDB.Delete(row, db, false);
            if (table.PrimaryKey.FieldCount == 1 && row.GetValue(0) is int id)
                Store.KeepGivenId(db, table, id);
        }
    }
}
