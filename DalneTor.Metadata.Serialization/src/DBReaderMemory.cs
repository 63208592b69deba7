/*
 * Hands out a caller-supplied list of table readers one at a time in list order, returning null
 * once the list is exhausted. Disposal disposes each non-null table reader and writes null into
 * every slot of that same list.
 */
using System;
using System.Collections.Generic;

#pragma warning disable CS1591

namespace DalneTor.Metadata.Serialization
{
    public sealed class DBReaderMemory : IDBReader, IDisposable
    {
        private IList<IDBTableReader> _tables;
        private int _tableIndex;

        public DBReaderMemory(IList<IDBTableReader> tables)
        {
            // The list is held by reference, not copied, so the null writes in Dispose also clear
            // the caller's list.
            _tables = tables ?? throw new ArgumentNullException(nameof(tables));
        }

        public int TableCountIfKnown => _tables.Count;

        public IDBTableReader GetNextTable()
        {
            // With three tables, the first three calls return tables[0], tables[1] and tables[2];
            // every later call returns null because the index stays at 3.
            if (_tableIndex >= _tables.Count)
            {
                return null;
            }
            var value = _tables[_tableIndex];
            ++_tableIndex;
            return value;
        }

        private void Dispose(bool disposing)
        {
            var tables = _tables;
            if (tables != null)
            {
                for (int i = 0; i < tables.Count; ++i)
                {
                    var table = tables[i];
                    table?.Dispose();
                    tables[i] = null;
                }
            }
            _tables = null;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

}
