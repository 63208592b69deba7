/*
 * Read-only result objects for a save to the service. Row results carry old data, new data and an
 * error text; table results split their rows into succeeded and failed groups; the top level
 * totals both counts across tables. A row counts as succeeded when its error message is null or
 * empty. DbAccessSql builds these from the service reply, and ApplySaveToServiceResults uses only
 * the succeeded rows.
 */
using System;
using System.Collections.ObjectModel;
using DalneTor.Metadata;

namespace FenlaNor.AMS.DataAccess
{
    public sealed class DbRowSyncResults
    {
        private readonly RecordData _oldData = null;
        private readonly RecordData _newData = null;
        private readonly string _errorMessage = null;

        internal DbRowSyncResults(RecordData oldData, RecordData newData, string errorMessage)
        {
            _oldData = oldData;
            _newData = newData;
            _errorMessage = errorMessage;
        }

        public RecordData OldData { get { return _oldData; } }
        public RecordData NewData { get { return _newData; } }
        public string ErrorMessage { get { return _errorMessage; } }
        public bool Succeeded { get { return String.IsNullOrEmpty(_errorMessage); } }
    }

    public sealed class DbTableSyncResults
    {
        private readonly int _tableIndex;
        private readonly string _tableName;
        private readonly int[] _fieldIndexes;
        private readonly DbRowSyncResults[] _rowsSucceeded;
        private readonly DbRowSyncResults[] _rowsFailed;

        /// <summary>
        /// Makes two passes over rows, which must be non-null: the first counts, so both arrays get
        /// their exact size, and the second fills them while keeping input order within each group.
        /// For example, rows [ok, fail, ok] give succeeded [row0, row2] and failed [row1].
        /// </summary>
        internal DbTableSyncResults(
            int tableIndex, string tableName, 
            int[] fieldIndexes, DbRowSyncResults[] rows)
        {
            _tableIndex = tableIndex;
            _tableName = tableName;
            _fieldIndexes = fieldIndexes;

            int succeededCount = 0;
            int failedCount = 0;
            for (int i = 0; i < rows.Length; i++)
            {
                if (rows[i].Succeeded)
                    succeededCount++;
                else
                    failedCount++;
            }
            _rowsSucceeded = new DbRowSyncResults[succeededCount];
            _rowsFailed = new DbRowSyncResults[failedCount];
            succeededCount = 0;
            failedCount = 0;
            for (int i = 0; i < rows.Length; i++)
            {
                if (rows[i].Succeeded)
                {
                    _rowsSucceeded[succeededCount] = rows[i];
                    succeededCount++;
                }
                else
                {
                    _rowsFailed[failedCount] = rows[i];
                    failedCount++;
                }
            }
        }

        public int TableIndex { get { return _tableIndex; } }
        public string TableName { get { return _tableName; } }
        public int[] FieldIndexes { get { return _fieldIndexes; } }
        /// <summary>
        /// Each read wraps the array in a new read-only view; callers cannot replace entries, but
        /// the array is shared rather than copied.
        /// </summary>
        public ReadOnlyCollection<DbRowSyncResults> SucceededRows { 
            get { return new ReadOnlyCollection<DbRowSyncResults>(_rowsSucceeded); } }
        public ReadOnlyCollection<DbRowSyncResults> FailedRows { 
            get { return new ReadOnlyCollection<DbRowSyncResults>(_rowsFailed); } }
    }

    public sealed class DbSyncResults
    {
        private readonly DbTableSyncResults[] _tables = null;
        private readonly int _rowsSucceeded;
        private readonly int _rowsFailed;

        /// <summary>
        /// Totals are fixed at construction. For example, tables with 2 succeeded and 1 failed row
        /// and with 0 succeeded and 3 failed rows give totals of 2 succeeded and 4 failed.
        /// </summary>
        internal DbSyncResults(DbTableSyncResults[] tables)
        {
            _tables = tables;
            _rowsSucceeded = 0;
            _rowsFailed = 0;
            for (int i = 0; i < _tables.Length; i++)
            {
                _rowsSucceeded += _tables[i].SucceededRows.Count;
                _rowsFailed += _tables[i].FailedRows.Count;
            }
        }

        public ReadOnlyCollection<DbTableSyncResults> Tables { 
            get { return new ReadOnlyCollection<DbTableSyncResults>(_tables); } }
        public int TotalRowCountSucceeded { get { return _rowsSucceeded; } }
        public int TotalRowCountFailed { get { return _rowsFailed; } }
    }
}
