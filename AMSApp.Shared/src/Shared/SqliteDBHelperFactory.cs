using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AMSApp.Helpers;
using DalneTor.Data;
using DalneTor.Data.Microsoft.SqliteProvider;
using DalneTor.Metadata;
using DalneTor.Metadata.Serialization;
using FenlaNor.AMS.App;
using FenlaNor.AMS.DataAccess;

namespace AMSApp.Shared
{
    /// <summary>
    /// The local SQLite store of one role membership, through the Microsoft SQLite provider: an
    /// encrypted database file with one table per table of the app's metadata, in the same order,
    /// so a table index of the data access is an index into that metadata. The file is created
    /// (with its tables) the first time it is used, and stays open.
    /// </summary>
    public sealed class SqliteDBHelperFactory : IAMSAppDBHelperFactory, IDBHelperFactory
    {
        private readonly string _fileName;
        private readonly RecordInvariantMetadata[] _tables;
        private readonly DBProviderMicrosoftSqlite _provider = new DBProviderMicrosoftSqlite();
        private DBPassword _password;
        private DBDatabase _db;

        public SqliteDBHelperFactory(string fileName, DBPassword password, RecordInvariantMetadata[] tables)
        {
            _fileName = fileName;
            _password = password;
            _tables = tables;
        }

        private DBDatabase Db
        {
            get
            {
                if (_db == null)
                {
                    bool isNew = !File.Exists(_fileName);
                    if (isNew)
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(_fileName)));
                        _provider.CreateDatabase(_fileName, _password);
                    }
                    var db = new DBDatabase();
                    db.OpenDB(_provider, _fileName, new[] { _password }, false, false);
                    _db = db;
                    if (isNew)
                        UpdateMetadata();
                }
                return _db;
            }
        }

        #region IAMSAppDBHelperFactory

        /// <summary>
        /// The app's data access over this store alone: its reads and writes go to the tables here.
        /// It has no link to the service (syncing goes through the data access that the sign-in
        /// builds over the service and this factory), so a sync started on it ends in an error.
        /// </summary>
        public IAppDataAccess GetAMSDAL()
        {
            return AMSDataAccessDal.Create(new DbAccessLayer(new DbAccessSql(null, new NoServiceIO(), _tables, null, null, this)));
        }

        /// <summary>
        /// Creates the tables the database lacks and adds the columns its tables lack; existing
        /// rows keep their values.
        /// </summary>
        public void UpdateMetadata()
        {
            DBDatabase db = Db;
            foreach (RecordInvariantMetadata table in _tables)
            {
                if (!db.CheckTableExists(table.Name))
                {
                    CreateTable(db, table);
                    continue;
                }
                foreach (FieldInvariantMetadata field in table.Fields)
                {
                    if (!db.CheckFieldExists(table.Name, field.Name))
                        db.AddFieldToTable(table.Name, GetFieldDefinition(field));
                }
            }
        }

        #endregion

        #region IDBHelperFactory

        /// <summary>
        /// The app's tables that the database holds, each read when the reader reaches it.
        /// </summary>
        public IDBReader CreateReader(bool tableNamesOnly)
        {
            DBDatabase db = Db;
            var readers = new List<IDBTableReader>();
            foreach (RecordInvariantMetadata table in _tables.Where(x => db.CheckTableExists(x.Name)))
            {
                if (tableNamesOnly)
                    readers.Add(new DBTableReaderMemory(table, null, new RecordData[0]));
                else
                    readers.Add(new DBTableReaderMemory(table, null, () => RecordDataDB.ReadAll(db, table, null, null, null)));
            }
            return new DBReaderMemory(readers);
        }

        public IDBWriter CreateWriter(ExistingDataAction existingAction, bool useBulkCopy, bool usePreparedCommands, bool useTransaction, bool ignoreMissingNonKeyFieldsInTargetDB)
        {
            // SQLite has no bulk copy: rows are inserted by (prepared) commands either way.
            return new Writer(this, existingAction, usePreparedCommands, useTransaction, ignoreMissingNonKeyFieldsInTargetDB);
        }

        public void UpdateItem(int tableIndex, object[] keyFieldValues, RecordData newValue, int[] fieldIndexes)
        {
            RecordData row = newValue.Clone();
            for (int i = 0; i < keyFieldValues.Length; i++)
                row.SetValue(i, keyFieldValues[i]);
            RecordDataDB.Update(row, Db, fieldIndexes);
        }

        public int Execute(string command)
        {
            return Db.Execute(command);
        }

        public T FindItem<T>(int tableIndex, DbAccess.CreateRecordDelegate<T> createDelegate, object[] keyFieldValues)
        {
            RecordInvariantMetadata table = _tables[tableIndex];
            var row = new RecordData(table);
            for (int i = 0; i < keyFieldValues.Length; i++)
                row.SetValue(i, keyFieldValues[i]);
            return RecordDataDB.Select(row, Db, false, table.Name) ? createDelegate(row) : default(T);
        }

        public T[] FindItemsByKeyPrefix<T>(int tableIndex, DbAccess.CreateRecordDelegate<T> createDelegate, object[] keyFieldPrefixValues)
        {
            RecordInvariantMetadata table = _tables[tableIndex];
            var where = new RecordData(table);
            for (int i = 0; i < keyFieldPrefixValues.Length; i++)
                where.SetValue(i, keyFieldPrefixValues[i]);
            RecordData[] rows = RecordDataDB.SelectAll(Db, table, null, Enumerable.Range(0, keyFieldPrefixValues.Length), where, null);
            return rows.Select(x => createDelegate(x)).ToArray();
        }

        /// <summary>
        /// Every row of the table that matchDelegate accepts (all rows when it is null).
        /// </summary>
        public T[] GetItems<T>(int tableIndex, DbAccess.CreateRecordDelegate<T> createDelegate, Predicate<T> matchDelegate)
        {
            RecordData[] rows = RecordDataDB.ReadAll(Db, _tables[tableIndex], null, null, null);
            IEnumerable<T> items = rows.Select(x => createDelegate(x));
            return (matchDelegate == null ? items : items.Where(x => matchDelegate(x))).ToArray();
        }

        /// <summary>
        /// The rows whose key falls in one of the key ranges given (as the file cache matches them:
        /// each entry holds one range per key field, a null range allows any value); all rows when
        /// no ranges are given.
        /// </summary>
        public RecordData[] GetRecordDataByKeys(RecordInvariantMetadata invariantMetadata, DbValueRange[][] values)
        {
            RecordData[] rows = RecordDataDB.ReadAll(Db, invariantMetadata, null, null, null);
            if (values == null)
                return rows;
            int keyFieldCount = invariantMetadata.PrimaryKey.FieldCount;
            return rows.Where(row => values.Any(ranges => KeyIsInRanges(row, keyFieldCount, ranges))).ToArray();
        }

        private static bool KeyIsInRanges(RecordData row, int keyFieldCount, DbValueRange[] ranges)
        {
            for (int i = 0; i < keyFieldCount && i < ranges.Length; i++)
            {
                if (ranges[i] != null && (row.GetInt32(i) < ranges[i].ValueLo || row.GetInt32(i) > ranges[i].ValueHi))
                    return false;
            }
            return true;
        }

        public IDBMetadata GetMetadata()
        {
            return new TablesMetadata(_tables);
        }

        public IOrm Orm
        {
            get { return Db.Orm; }
        }

        /// <summary>
        /// Re-keys the database file with the key of the new password hash; false when it could
        /// not be re-keyed, in which case the old key still opens it.
        /// </summary>
        public bool UpdatePassword(string newPasswordHash)
        {
            try
            {
                DBPassword newPassword = DBHelperFactoryLoader.GetPassword(newPasswordHash);
                Db.CloseDB();
                _db = null;
                _provider.ChangeDatabasePassword(_fileName, _password, newPassword);
                _password = newPassword;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        #endregion

        private RecordInvariantMetadata FindTable(string name)
        {
            return _tables.FirstOrDefault(x => string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        private static DBFieldDefinition GetFieldDefinition(FieldInvariantMetadata field)
        {
            return new DBFieldDefinition(field.Name, new DBDataType(RecordData.FieldTypeToType(field.DataType), field.Length), field.DefaultValue);
        }

        private static void CreateTable(DBDatabase db, RecordInvariantMetadata table)
        {
            db.CreateTable(table.Name, table.Fields.Select(GetFieldDefinition).ToList());
            if (table.PrimaryKey.FieldCount > 0)
                db.CreatePrimaryKeyOnTable(table.Name, table.Fields.Take(table.PrimaryKey.FieldCount).Select(f => f.Name).ToList());
        }

        /// <summary>
        /// The tables of the app's metadata, by their index in it.
        /// </summary>
        private sealed class TablesMetadata : IDBMetadata
        {
            private readonly RecordMetadata[] _tables;

            public TablesMetadata(RecordInvariantMetadata[] tables)
            {
                _tables = tables.Select(x => new RecordMetadata(x)).ToArray();
            }

            public int TableCount
            {
                get { return _tables.Length; }
            }

            public RecordMetadata GetTable(int tableIndex)
            {
                return _tables[tableIndex];
            }

            public RecordMetadata GetTable(string tableName)
            {
                return _tables.FirstOrDefault(x => string.Equals(x.Invariant.Name, tableName, StringComparison.OrdinalIgnoreCase));
            }
        }

        /// <summary>
        /// Writes tables (from the service's data, another store, ...) into this store. A table is
        /// matched with the app's table of its name and its fields with the fields of their names;
        /// each existing table is handled as existingAction says.
        /// </summary>
        private sealed class Writer : IDBWriter
        {
            private readonly SqliteDBHelperFactory _factory;
            private readonly ExistingDataAction _existingAction;
            private readonly bool _usePreparedCommands;
            private readonly bool _useTransaction;
            private readonly bool _ignoreMissingNonKeyFields;

            public Writer(SqliteDBHelperFactory factory, ExistingDataAction existingAction, bool usePreparedCommands, bool useTransaction, bool ignoreMissingNonKeyFields)
            {
                _factory = factory;
                _existingAction = existingAction;
                _usePreparedCommands = usePreparedCommands;
                _useTransaction = useTransaction;
                _ignoreMissingNonKeyFields = ignoreMissingNonKeyFields;
            }

            public void WriteHeader()
            {
                if (_existingAction == ExistingDataAction.DropAllTables)
                {
                    DBDatabase db = _factory.Db;
                    db.DropTables(db.GetTableNames());
                }
            }

            public void WriteTable(IDBTableReader table)
            {
                DBDatabase db = _factory.Db;
                RecordInvariantMetadata source = table.InvariantMetadata;
                RecordInvariantMetadata target = _factory.FindTable(source.Name);
                if (target == null)
                    throw new InvalidOperationException("The database has no table " + source.Name);

                bool exists = db.CheckTableExists(target.Name);
                if (exists && _existingAction == ExistingDataAction.IgnoreSourceTables)
                    return;
                if (exists && _existingAction == ExistingDataAction.DropSourceTables)
                {
                    db.DropTable(target.Name);
                    exists = false;
                }
                if (!exists)
                    CreateTable(db, target);
                else if (_existingAction == ExistingDataAction.DeleteAllRowsInSourceTables)
                    db.Execute(db.CreateSqlBuilder().Append("DELETE FROM ").AppendName(target.Name).ToString());

                // Source field index -> target field index, for the fields the rows carry.
                int[] sourceFields = table.FieldIndexes ?? Enumerable.Range(0, source.Fields.Count).ToArray();
                var map = new List<KeyValuePair<int, int>>();
                foreach (int sourceIndex in sourceFields)
                {
                    string name = source.Fields[sourceIndex].Name;
                    int targetIndex = target.Fields.ToList().FindIndex(x => string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase));
                    if (targetIndex < 0)
                    {
                        if (sourceIndex < source.PrimaryKey.FieldCount || !_ignoreMissingNonKeyFields)
                            throw new InvalidOperationException("The database's table " + target.Name + " has no field " + name);
                        continue;
                    }
                    map.Add(new KeyValuePair<int, int>(sourceIndex, targetIndex));
                }

                var rows = new List<RecordData>();
                for (RecordData sourceRow = table.GetNextRow(); sourceRow != null; sourceRow = table.GetNextRow())
                {
                    var row = new RecordData(target);
                    foreach (KeyValuePair<int, int> field in map)
                        row.SetValue(field.Value, sourceRow.GetValue(field.Key));
                    rows.Add(row);
                }
                if (rows.Count == 0)
                    return;

                int[] fieldIndexes = map.Select(x => x.Value).ToArray();
                using (RecordDataDBTransaction transaction = RecordDataDB.PrepareTransaction(db, _usePreparedCommands, _useTransaction))
                {
                    if (exists && _existingAction == ExistingDataAction.InsertUpdateRowsInSourceTables)
                        transaction.InsertOrUpdateAll(rows, fieldIndexes);
                    else
                        transaction.InsertAll(rows, fieldIndexes);
                    transaction.Commit();
                }
            }

            /// <summary>
            /// Each table's rows are committed when the table is written, so nothing is left to
            /// write or release here.
            /// </summary>
            public void Dispose()
            {
            }
        }

        /// <summary>
        /// The service side of GetAMSDAL's data access: there is none, so a load or save ends at
        /// once, through its completion event, with the error that says so.
        /// </summary>
        private sealed class NoServiceIO : IDbLayerAsync
        {
            public event LoadCompletedEventHandler LoadCompleted;
            public event SaveCompletedEventHandler SaveCompleted;

            public double Progress
            {
                get { return 0; }
            }

            public void LoadAsync(string condition, string[] tableNames, string[] tableConditions, int[] tableTopN, OrderByField[][] orderBy, object state)
            {
                LoadCompleted?.Invoke(new InvalidOperationException("This data access works on the local store only; it has no service to load from."), null, state);
            }

            public void SaveAsync(string data, object state)
            {
                SaveCompleted?.Invoke(new InvalidOperationException("This data access works on the local store only; it has no service to save to."), null, state);
            }
        }
    }
}
