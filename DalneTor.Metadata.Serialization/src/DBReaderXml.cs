using System;
using System.Xml;

#pragma warning disable CS1591

namespace DalneTor.Metadata.Serialization
{

    /// <summary>
    /// Reads the tables of an XML export one after another over a single shared XmlReader. Only one
    /// table reader is live at a time, because each request for the next table disposes the
    /// previous one.
    /// </summary>
    public sealed class DBReaderXml : IDBReader, IDisposable
    {
        private XmlReader _originalReader;
        private readonly bool _closeOriginalReaderWhenDone;
        private readonly XmlExportOverflowStrategy _overflowStrategy;
        private readonly bool _readData;

        private XmlReader _reader;
        private XmlExportDataFormat _dataFormat;
        private bool _maybeMoreTables;
        private DBTableReaderXml _currentTable;
        private RecordInvariantMetadata[] _dbInvariantMetadata;

        public DBReaderXml(XmlReader reader, bool closeReaderWhenDone, RecordInvariantMetadata[] dbInvariantMetadata,
            IXmlExportTransform[] supportedTransforms, XmlExportOverflowStrategy overflowStrategy, bool readData)
        {
            _originalReader = reader;
            _closeOriginalReaderWhenDone = closeReaderWhenDone;
            _dbInvariantMetadata = dbInvariantMetadata;
            _overflowStrategy = overflowStrategy;
            _readData = readData;

            _dataFormat = XmlExportDataFormat.None;
            _reader = XmlImport.ReadDatabaseHeader(reader, supportedTransforms, ref _dataFormat);
            // Checked before Read(), which moves off the start element. An empty database element
            // means there are no tables.
            _maybeMoreTables = !_reader.IsEmptyElement;
            _reader.Read();
        }

        /// <summary>
        /// The count is not known up front, so 0 is returned.
        /// </summary>
        public int TableCountIfKnown => 0;

        public IDBTableReader GetNextTable()
        {
            // Stop if we read to the end already
            if (!_maybeMoreTables)
            {
                return null;
            }

            // See if there is any table left
            if (_currentTable != null)
            {
                // Disposing the previous table drains its unread rows and reads its footer. This
                // leaves the reader positioned at the next table.
                _currentTable.Dispose();
                _currentTable = null;
            }
            int tableIndex = XmlImport.MoveToNextTable(_reader, _dbInvariantMetadata != null, _dbInvariantMetadata);
            // A negative index means no tables remain. From then on, calls return null without
            // touching the reader.
            if (tableIndex < 0)
            {
                _maybeMoreTables = false;
                return null;
            }

            // Read it
            RecordInvariantMetadata invariantMetadata = null;
            if (_dbInvariantMetadata != null)
            {
                invariantMetadata = _dbInvariantMetadata[tableIndex];
            }
            // Passes false because the reader is shared and owned by this object, not by the
            // table.
            _currentTable = new DBTableReaderXml(_reader, false, invariantMetadata, _dataFormat, _overflowStrategy, _readData);
            return _currentTable;
        }

        private void Dispose(bool disposing)
        {
            // Ensure this stops reading more tables
            _maybeMoreTables = false;

            // Dispose of the child reader left over, which may VERY WELL not be fully consumed and therefore contain
            // stuff we need to read before footer.
            if (_currentTable != null)
            {
                _currentTable.Dispose();
                _currentTable = null;
            }

            // HACK: this is pretty lame, but we need to get rid of stuff we no longer need
            _dbInvariantMetadata = null;

            // Read footer if we're told not to close - that way it's the same for both cases
            if (_reader != null)
            {
                // The footer is read only when the caller keeps the original reader. That reader
                // is then left past the database element.
                if (!_closeOriginalReaderWhenDone)
                {
                    XmlImport.ReadDatabaseFooter(_reader);
                }

                // Dispose the wrapping reader, if one was created
                if (!(_reader is null) && (_reader != _originalReader))
                {
                    _reader.Dispose();
                }
                _reader = null;
            }

            // Ensure readers are disposed, if necessary
            if (_originalReader != null)
            {
                if (_closeOriginalReaderWhenDone)
                {
                    _originalReader.Dispose();
                }
                _originalReader = null;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

}
