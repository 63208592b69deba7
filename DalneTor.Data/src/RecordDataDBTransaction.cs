/*
 * Groups record reads and writes against one DBDatabase into a unit of work. Each public operation
 * checks its argument, then PrepareTable finds or creates the RecordDataDBTable for the record's
 * InvariantMetadata and forwards the call to it. Tables are cached for the object's lifetime and
 * receive this instance. When useTransaction is set, the first BeginTransaction or
 * BeginTransactionAsync acquires one connection and one transaction and keeps both, so later work
 * shares them; otherwise no connection is held here and the transaction is null. Commit commits
 * that transaction, and Dispose disposes the tables and transaction and hands the connection back.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Threading.Tasks;
using DalneTor.Metadata;

namespace DalneTor.Data
{
    /// <summary>
    /// Implements IOrm with ReadAll, ReadAllAsync and CreateSqlBuilder explicit, so those three are
    /// reached only through an IOrm reference.
    /// </summary>
    public sealed class RecordDataDBTransaction: IOrm, IDisposable
    {
        /// <summary>
        /// Not readonly because Dispose sets it to null.
        /// </summary>
        private DBDatabase _db;
        /// <summary>
        /// Both flags are fixed at construction. _usePreparedCommands is passed to every table
        /// PrepareTable creates, and _useTransaction decides whether BeginTransaction opens
        /// anything.
        /// </summary>
        private readonly bool _usePreparedCommands;
        private readonly bool _useTransaction;
        /// <summary>
        /// Connection and transaction start null and are filled lazily by the BeginTransaction
        /// methods; Dispose releases them.
        /// </summary>
        private DbConnection _connection;
        private DbTransaction _transaction;
        /// <summary>
        /// Per-metadata table helpers, searched linearly by PrepareTable; each metadata object gets
        /// at most one entry.
        /// </summary>
        private readonly List<RecordDataDBTable> _tables = new List<RecordDataDBTable>();

        /// <summary>
        /// Internal, so instances are created within the assembly; a null db throws at once.
        /// </summary>
        internal RecordDataDBTransaction(DBDatabase db,
            bool usePreparedCommands, bool useTransaction)
        {
            _db = db ?? throw new ArgumentNullException(nameof(db));
            _usePreparedCommands = usePreparedCommands;
            _useTransaction = useTransaction;
        }
            
        internal DBDatabase DB => _db;

        /// <summary>
        /// Idempotent: the null checks make repeated calls return the same transaction on the same
        /// connection. Example: with useTransaction false it returns null every time and acquires
        /// nothing, so callers pass a null transaction onward.
        /// </summary>
        internal DbTransaction BeginTransaction()
        {
            if (_useTransaction)
            {
                if (_connection == null) { _connection = _db.AcquireConnection(); }
                if (_transaction == null) { _transaction = _connection.BeginTransaction(); }
            }

            return _transaction;
        }

        internal async Task<DbTransaction> BeginTransactionAsync()
        {
            if (_useTransaction)
            {
                // Only acquiring the connection is awaited; starting the transaction on it stays
                // synchronous.
                if (_connection == null) { _connection = await _db.AcquireConnectionAsync(); }
                if (_transaction == null) { _transaction = _connection.BeginTransaction(); }
            }

            return _transaction;
        }

        /// <summary>
        /// Returns the first cached table whose InvariantMetadata compares equal with ==. Otherwise
        /// it creates one with this instance and the prepared-commands flag and caches it until
        /// Dispose.
        /// </summary>
        private RecordDataDBTable PrepareTable(RecordInvariantMetadata invariantMetadata)
        {
            if (invariantMetadata == null) { throw new ArgumentNullException(nameof(invariantMetadata)); }

            foreach (var otherTable in _tables)
            {
                if (otherTable.InvariantMetadata == invariantMetadata) { return otherTable; }
            }

            var table = new RecordDataDBTable(this, invariantMetadata, _usePreparedCommands);
            _tables.Add(table);
            return table;
        }

        /// <summary>
        /// Every single-record operation follows this shape: reject a null record, pick the table
        /// from the record's own metadata, and return whatever that table's method returns.
        /// </summary>
        public bool Exists(RecordData data, bool mustBeFound, string itemName)
        {
            if (data == null) { throw new ArgumentNullException(nameof(data)); }
                
            var table = PrepareTable(data.InvariantMetadata);
            return table.Exists(data, mustBeFound, itemName);
        }

        public Task<bool> ExistsAsync(RecordData data, bool mustBeFound, string itemName)
        {
            if (data == null) { throw new ArgumentNullException(nameof(data)); }
                
            var table = PrepareTable(data.InvariantMetadata);
            return table.ExistsAsync(data, mustBeFound, itemName);
        }

        public bool Select(RecordData data, bool mustBeFound, string itemName)
        {
            // Overloads without field indexes pass null for metadataFieldIndexes, and the table
            // decides what null selects.
            return Select(data, mustBeFound, itemName, null);
        }

        public Task<bool> SelectAsync(RecordData data, bool mustBeFound, string itemName)
        {
            return SelectAsync(data, mustBeFound, itemName, null);
        }

        public bool Select(RecordData data, bool mustBeFound, string itemName,
            IEnumerable<int> metadataFieldIndexes)
        {
            if (data == null) { throw new ArgumentNullException(nameof(data)); }
                
            var table = PrepareTable(data.InvariantMetadata);
            return table.Select(data, mustBeFound, itemName, metadataFieldIndexes);
        }

        public Task<bool> SelectAsync(RecordData data, bool mustBeFound, string itemName,
            IEnumerable<int> metadataFieldIndexes)
        {
            if (data == null) { throw new ArgumentNullException(nameof(data)); }
                
            var table = PrepareTable(data.InvariantMetadata);
            return table.SelectAsync(data, mustBeFound, itemName, metadataFieldIndexes);
        }

        /// <summary>
        /// No null check here; PrepareTable throws ArgumentNullException for a null
        /// invariantMetadata, and whereData is passed through as given.
        /// </summary>
        public RecordData[] SelectAll(RecordInvariantMetadata invariantMetadata,
            IEnumerable<int> selectFieldIndexes, IEnumerable<int> whereFieldIndexes, RecordData whereData,
            IEnumerable<int> orderByFieldIndexes, int topLimitCount)
        {
            var table = PrepareTable(invariantMetadata);
            return table.SelectAll(selectFieldIndexes, whereFieldIndexes, whereData,
                orderByFieldIndexes, topLimitCount);
        }

        public Task<RecordData[]> SelectAllAsync(RecordInvariantMetadata invariantMetadata,
            IEnumerable<int> selectFieldIndexes, IEnumerable<int> whereFieldIndexes, RecordData whereData,
            IEnumerable<int> orderByFieldIndexes, int topLimitCount)
        {
            var table = PrepareTable(invariantMetadata);
            return table.SelectAllAsync(selectFieldIndexes, whereFieldIndexes, whereData,
                orderByFieldIndexes, topLimitCount);
        }

        public bool Insert(RecordData data)
        {
            return Insert(data, null);
        }

        public Task<bool> InsertAsync(RecordData data)
        {
            return InsertAsync(data, null);
        }

        public bool Insert(RecordData data, IEnumerable<int> metadataFieldIndexes)
        {
            if (data == null) { throw new ArgumentNullException(nameof(data)); }
                
            var table = PrepareTable(data.InvariantMetadata);
            return table.Insert(data, metadataFieldIndexes);
        }

        public Task<bool> InsertAsync(RecordData data, IEnumerable<int> metadataFieldIndexes)
        {
            if (data == null) { throw new ArgumentNullException(nameof(data)); }
                
            var table = PrepareTable(data.InvariantMetadata);
            return table.InsertAsync(data, metadataFieldIndexes);
        }

        public bool Update(RecordData data)
        {
            return Update(data, null);
        }

        public Task<bool> UpdateAsync(RecordData data)
        {
            return UpdateAsync(data, null);
        }

        public bool Update(RecordData data, IEnumerable<int> metadataFieldIndexes)
        {
            if (data == null) { throw new ArgumentNullException(nameof(data)); }
                
            var table = PrepareTable(data.InvariantMetadata);
            return table.Update(data, metadataFieldIndexes);
        }

        public Task<bool> UpdateAsync(RecordData data, IEnumerable<int> metadataFieldIndexes)
        {
            if (data == null) { throw new ArgumentNullException(nameof(data)); }
            
            var table = PrepareTable(data.InvariantMetadata);
            return table.UpdateAsync(data, metadataFieldIndexes);
        }

        public bool Delete(RecordData data, bool mustSucceed)
        {
            if (data == null) { throw new ArgumentNullException(nameof(data)); }
                
            var table = PrepareTable(data.InvariantMetadata);
            return table.Delete(data, mustSucceed);
        }

        public Task<bool> DeleteAsync(RecordData data, bool mustSucceed)
        {
            if (data == null) { throw new ArgumentNullException(nameof(data)); }

            var table = PrepareTable(data.InvariantMetadata);
            return table.DeleteAsync(data, mustSucceed);
        }

        public bool InsertOrUpdate(RecordData data)
        {
            return InsertOrUpdate(data, null);
        }

        public Task<bool> InsertOrUpdateAsync(RecordData data)
        {
            return InsertOrUpdateAsync(data, null);
        }

        public bool InsertOrUpdate(RecordData data, IEnumerable<int> metadataFieldIndexes)
        {
            if (data == null) { throw new ArgumentNullException(nameof(data)); }
                
            var table = PrepareTable(data.InvariantMetadata);
            return table.InsertOrUpdate(data, metadataFieldIndexes);
        }

        public Task<bool> InsertOrUpdateAsync(RecordData data, IEnumerable<int> metadataFieldIndexes)
        {
            if (data == null) { throw new ArgumentNullException(nameof(data)); }
                
            var table = PrepareTable(data.InvariantMetadata);
            return table.InsertOrUpdateAsync(data, metadataFieldIndexes);
        }

        public int InsertAll(IList<RecordData> data)
        {
            return InsertAll(data, null);
        }

        public Task<int> InsertAllAsync(IList<RecordData> data)
        {
            return InsertAllAsync(data, null);
        }

        public int InsertAll(IList<RecordData> data, IEnumerable<int> metadataFieldIndexes)
        {
            if (data == null) { throw new ArgumentNullException(nameof(data)); }
            // An empty list returns 0 before any table is prepared or the connection is touched.
            if (data.Count == 0) { return 0; }

            // The table comes from the first record's metadata only; the whole list is then handed
            // to that one table.
            var table = PrepareTable(data[0].InvariantMetadata);
            return table.InsertAll(data, metadataFieldIndexes);
        }

        public Task<int> InsertAllAsync(IList<RecordData> data, IEnumerable<int> metadataFieldIndexes)
        {
            if (data == null) { throw new ArgumentNullException(nameof(data)); }
            // For an empty list the async form returns an already completed task holding 0.
            if (data.Count == 0) { return Task.FromResult(0); }

            var table = PrepareTable(data[0].InvariantMetadata);
            return table.InsertAllAsync(data, metadataFieldIndexes);
        }

        public int UpdateAll(IList<RecordData> data)
        {
            return UpdateAll(data, null);
        }

        public Task<int> UpdateAllAsync(IList<RecordData> data)
        {
            return UpdateAllAsync(data, null);
        }

        public int UpdateAll(IList<RecordData> data, IEnumerable<int> metadataFieldIndexes)
        {
            if (data == null) { throw new ArgumentNullException(nameof(data)); }
            if (data.Count == 0) { return 0; }

            var table = PrepareTable(data[0].InvariantMetadata);
            return table.UpdateAll(data, metadataFieldIndexes);
        }

        public Task<int> UpdateAllAsync(IList<RecordData> data, IEnumerable<int> metadataFieldIndexes)
        {
            if (data == null) { throw new ArgumentNullException(nameof(data)); }
            if (data.Count == 0) { return Task.FromResult(0); }

            var table = PrepareTable(data[0].InvariantMetadata);
            return table.UpdateAllAsync(data, metadataFieldIndexes);
        }

        public int InsertOrUpdateAll(IList<RecordData> data)
        {
            return InsertOrUpdateAll(data, null);
        }

        public Task<int> InsertOrUpdateAllAsync(IList<RecordData> data)
        {
            return InsertOrUpdateAllAsync(data, null);
        }

        public int InsertOrUpdateAll(IList<RecordData> data, IEnumerable<int> metadataFieldIndexes)
        {
            if (data == null) { throw new ArgumentNullException(nameof(data)); }
            if (data.Count == 0) { return 0; }

            var table = PrepareTable(data[0].InvariantMetadata);
            return table.InsertOrUpdateAll(data, metadataFieldIndexes);
        }

        public Task<int> InsertOrUpdateAllAsync(IList<RecordData> data, IEnumerable<int> metadataFieldIndexes)
        {
            if (data == null) { throw new ArgumentNullException(nameof(data)); }
            if (data.Count == 0) { return Task.FromResult(0); }

            var table = PrepareTable(data[0].InvariantMetadata);
            return table.InsertOrUpdateAllAsync(data, metadataFieldIndexes);
        }

        public int DeleteAll(IList<RecordData> data)
        {
            if (data == null) { throw new ArgumentNullException(nameof(data)); }
            if (data.Count == 0) { return 0; }

            var table = PrepareTable(data[0].InvariantMetadata);
            return table.DeleteAll(data);
        }

        public Task<int> DeleteAllAsync(IList<RecordData> data)
        {
            if (data == null) { throw new ArgumentNullException(nameof(data)); }
            if (data.Count == 0) { return Task.FromResult(0); }

            var table = PrepareTable(data[0].InvariantMetadata);
            return table.DeleteAllAsync(data);
        }

        /// <summary>
        /// Runs raw SQL through the database inside the shared transaction, or with a null
        /// transaction when transactions are off. The first such call may acquire the connection.
        /// </summary>
        public int Execute(string sql)
        {
            return _db.Execute(sql, BeginTransaction());
        }

        public async Task<int> ExecuteAsync(string sql)
        {
            // BeginTransactionAsync is awaited before the execute starts, so the connection and
            // transaction exist first.
            return await _db.ExecuteAsync(sql, await BeginTransactionAsync());
        }

        public void Commit()
        {
            // Does nothing when no transaction was started, for instance when useTransaction is
            // false or BeginTransaction was never reached.
            if (_transaction != null) { _transaction.Commit(); }
        }

        public Task CommitAsync()
        {
            // Completes synchronously; the returned task is already finished.
            Commit();
            return Task.CompletedTask;
        }

        RecordData[] IOrm.ReadAll(RecordInvariantMetadata invariantMetadata, IEnumerable<int> metadataFieldIndexes,
            string sqlCondition, IEnumerable<int> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            // Reads go through the static RecordDataDB.ReadAll rather than a cached table, still
            // inside the shared transaction.
            return RecordDataDB.ReadAll(_db, invariantMetadata, metadataFieldIndexes,
                sqlCondition, orderByFieldIndexes, topLimitCount, distinct, BeginTransaction());
        }

        async Task<RecordData[]> IOrm.ReadAllAsync(RecordInvariantMetadata invariantMetadata,
            IEnumerable<int> metadataFieldIndexes, string sqlCondition, IEnumerable<int> orderByFieldIndexes,
            int topLimitCount, bool distinct)
        {
            return await RecordDataDB.ReadAllAsync(_db, invariantMetadata, metadataFieldIndexes,
                sqlCondition, orderByFieldIndexes, topLimitCount, distinct, await BeginTransactionAsync());
        }

        /// <summary>
        /// Delegates builder creation to the database.
        /// </summary>
        SqlBuilder IOrm.CreateSqlBuilder()
        {
            return _db.CreateSqlBuilder();
        }

        public void Dispose()
        {
            // Tables are disposed first, then the transaction, and then the connection is released
            // back to the database rather than closed here.
            foreach (var table in _tables) { table.Dispose(); }
            _tables.Clear();

            if (_transaction != null)
            {
                _transaction.Dispose();
                _transaction = null;
            }

            if (_connection != null)
            {
                _db.ReleaseConnection(_connection);
                _connection = null;
            }

            // A second Dispose finds an empty list and null fields and does nothing further.
            _db = null;
        }
    }
}
