/*
 * Serves the rows of one table from memory, taking them either from a list given directly or from
 * a delegate that is called lazily the first time the rows or their count are needed. The delegate
 * runs at most once and its result is cached in _rows. Rows come back in list order, then null.
 * Dispose only drops references and never disposes the rows.
 */
using System;
using System.Collections.Generic;

#pragma warning disable CS1591

namespace DalneTor.Metadata.Serialization
{

    public sealed class DBTableReaderMemory : IDBTableReader, IDisposable
    {
        private readonly RecordInvariantMetadata _invariantMetadata;
        private readonly int[] _fieldIndexes;
        private Func<IList<RecordData>> _getRows;
        private IList<RecordData> _rows;
        private int _rowIndex;

        /// <summary>
        /// With no row source, RowCountIfKnown is 0 and GetNextRow returns null on the first call.
        /// </summary>
        public DBTableReaderMemory(RecordInvariantMetadata invariantMetadata, int[] fieldIndexes)
            : this(invariantMetadata, fieldIndexes, null, null)
        {
        }

        public DBTableReaderMemory(RecordInvariantMetadata invariantMetadata, int[] fieldIndexes, Func<IList<RecordData>> getRows)
            : this(invariantMetadata, fieldIndexes, getRows, null)
        {
        }

        public DBTableReaderMemory(RecordInvariantMetadata invariantMetadata, int[] fieldIndexes, IList<RecordData> rows)
            : this(invariantMetadata, fieldIndexes, null, rows)
        {
        }

        private DBTableReaderMemory(RecordInvariantMetadata invariantMetadata, int[] fieldIndexes, Func<IList<RecordData>> getRows, IList<RecordData> rows)
        {
            _invariantMetadata = invariantMetadata ?? throw new ArgumentNullException(nameof(invariantMetadata));
            _fieldIndexes = fieldIndexes;
            // Supplying both sources is rejected; supplying neither is allowed and gives an empty
            // table.
            if (getRows != null && rows != null)
            {
                throw new ArgumentException("Both getRows and rows specified", nameof(rows));
            }
            _getRows = getRows;
            _rows = rows;
        }

        public RecordInvariantMetadata InvariantMetadata => _invariantMetadata;
        public int[] FieldIndexes => _fieldIndexes;
        public int RowCountIfKnown
        {
            get
            {
                // Reading the count triggers the delegate, so the count describes the same list
                // GetNextRow then walks; clearing _getRows keeps the delegate from running twice.
                if (_getRows != null)
                {
                    _rows = _getRows();
                    _getRows = null;
                }
                if (_rows == null)
                {
                    // A delegate that returns null is treated as an empty table.
                    return 0;
                }
                return _rows.Count;
            }
        }

        public RecordData GetNextRow()
        {
            if (_getRows != null)
            {
                _rows = _getRows();
                _getRows = null;
            }
            if (_rows == null)
            {
                return null;
            }
            // Once the end is reached, _rowIndex stops growing and each further call returns null.
            if (_rowIndex >= _rows.Count)
            {
                return null;
            }
            var row = _rows[_rowIndex];
            ++_rowIndex;
            return row;
        }

        private void Dispose(bool disposing)
        {
            _getRows = null;
            _rows = null; // Don't dispose "rows", it may be owned by DatabaseRecord (if it comes from DBTableReaderAdapter)
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

}
