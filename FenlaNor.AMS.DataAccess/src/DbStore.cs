/*
 * Holds one in-memory DbTable for each RecordInvariantMetadata entry, in the same order, and
 * forwards every indexed operation to the table at that position. DbAccessSql builds one before a
 * save, has DbAccess.OverwriteLayer fill it and then serializes it to XML with
 * DbUtils.WriteDatabase.
 */
using System;
using DalneTor.Metadata;

namespace FenlaNor.AMS.DataAccess
{
    internal sealed class DbStore : IDbStore
    {
        private readonly DbTable[] _tables = null;

        /// <summary>
        /// A null metadata array throws. An empty array gives a store with no tables, in which
        /// GetTable rejects every index.
        /// </summary>
        public DbStore(RecordInvariantMetadata[] tables)
        {
            if (tables == null)
                throw new ArgumentNullException("tables");

            _tables = new DbTable[tables.Length];
            for (int i = 0; i < _tables.Length; i++)
                _tables[i] = new DbTable(tables[i]);
        }

        /// <summary>
        /// Empties each table's contents; the set of tables itself stays as built, because _tables
        /// is readonly and never reassigned.
        /// </summary>
        public void Clear()
        {
            for (int i = 0; i < _tables.Length; i++)
                _tables[i].Clear();
        }

        public void SetFieldIndexes(int tableIndex, int[] fieldIndexes)
        {
            GetTable(tableIndex).SetFieldIndexes(fieldIndexes);
        }

        public int[] GetFieldIndexes(int tableIndex)
        {
            return GetTable(tableIndex).GetFieldIndexes();
        }

        public void SetItems(int tableIndex, RecordData[] items)
        {
            GetTable(tableIndex).SetItems(items);
        }

        public RecordData[] GetItems(int tableIndex)
        {
            return GetTable(tableIndex).GetItems();
        }

        public bool SelectItem(int tableIndex, RecordData value, int[] fieldIndexes)
        {
            return GetTable(tableIndex).SelectItem(value, fieldIndexes);
        }

        public RecordData SelectItem(int tableIndex, object[] keyFieldValues)
        {
            return GetTable(tableIndex).SelectItem(keyFieldValues);
        }

        public RecordData[] SelectItemsByKeyPrefix(int tableIndex, object[] keyFieldPrefixValues)
        {
            return GetTable(tableIndex).SelectItemsByKeyPrefix(keyFieldPrefixValues);
        }

        public bool InsertItem(int tableIndex, RecordData value)
        {
            return GetTable(tableIndex).InsertItem(value);
        }

        public bool InsertItems(int tableIndex, RecordData[] values)
        {
            return GetTable(tableIndex).InsertItems(values);
        }

        public bool UpdateItem(int tableIndex, RecordData value, int[] fieldIndexes)
        {
            return GetTable(tableIndex).UpdateItem(value, fieldIndexes);
        }

        public bool UpdateItems(int tableIndex, RecordData[] values, int[] fieldIndexes)
        {
            return GetTable(tableIndex).UpdateItems(values, fieldIndexes);
        }

        public bool ReplaceItem(int tableIndex, RecordData oldValue, RecordData newValue, int[] fieldIndexes)
        {
            return GetTable(tableIndex).ReplaceItem(oldValue, newValue, fieldIndexes);
        }

        public bool DeleteItem(int tableIndex, RecordData value)
        {
            return GetTable(tableIndex).DeleteItem(value);
        }

        public bool DeleteItem(int tableIndex, object[] keyFieldValues)
        {
            return GetTable(tableIndex).DeleteItem(keyFieldValues);
        }

        public bool DeleteItems(int tableIndex, RecordData[] values)
        {
            return GetTable(tableIndex).DeleteItems(values);
        }

        public void DeleteItems(int tableIndex)
        {
            GetTable(tableIndex).DeleteItems();
        }

        /// <summary>
        /// Valid indexes run from 0 to Length - 1. With 3 tables, index 3 or -1 throws an
        /// ArgumentOutOfRangeException whose message names the bad index, rather than the
        /// IndexOutOfRangeException a raw array access would give.
        /// </summary>
        private DbTable GetTable(int tableIndex)
        {
            if ((tableIndex < 0) || (tableIndex >= _tables.Length))
                throw new ArgumentOutOfRangeException("tableIndex", String.Format(
                    "Invalid table index = {0}", tableIndex));
            return _tables[tableIndex];
        }
    }
}
