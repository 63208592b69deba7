/*
 * Reads the rows of one table from an XmlReader positioned at a table, letting XmlImport parse the
 * header into field indexes, read and output metadata, a column mapping and value converters. The
 * data format starts from the database default and may be changed by the header. V1 rows are read
 * from the XML reader itself, while V2, V3 and V4 rows are read from a binary content stream that
 * is opened on the first row and kept open. When a row read returns null, or when readData is
 * false, Dispose drains any binary content left, reads the table footer and, only if
 * closeReaderWhenDone is set, disposes the reader.
 */
using System;
using System.IO;
using System.Xml;

#pragma warning disable CS1591

namespace DalneTor.Metadata.Serialization
{

    public sealed class DBTableReaderXml : IDBTableReader, IDisposable
    {
        private XmlReader _reader;
        private readonly bool _closeReaderWhenDone;
        private readonly XmlExportOverflowStrategy _overflowStrategy;

        private readonly int[] _fieldIndexes;
        private XmlExportDataFormat _dataFormat;
        private RecordInvariantMetadata _readInvariantMetadata;
        /// <summary>
        /// This field and _fieldIndexes are not cleared by Dispose, so InvariantMetadata and
        /// FieldIndexes stay valid after the rows are finished.
        /// </summary>
        private RecordInvariantMetadata _outputInvariantMetadata;
        private int[] _outputColumnIndexFromReadColumnIndex;
        private Func<object, object>[] _inputValueConverter;
        private object[] _inputValues;
        private Stream _contentStream;
        private BinaryReader _contentReader;
        private bool _maybeMoreRows;
        private RecordData _lastItem;
        private int _rowCountRead;

        public DBTableReaderXml(XmlReader reader, bool closeReaderWhenDone,
            RecordInvariantMetadata dbInvariantMetadata, XmlExportDataFormat defaultDataFormat,
            XmlExportOverflowStrategy overflowStrategy, bool readData)
        {
            _reader = reader;
            _closeReaderWhenDone = closeReaderWhenDone;
            _overflowStrategy = overflowStrategy;
            _fieldIndexes = null;
            _dataFormat = defaultDataFormat;
            // The header may replace _fieldIndexes and _dataFormat through ref; the return value
            // tells whether any rows may follow.
            _maybeMoreRows = XmlImport.ReadTableHeader(_reader, dbInvariantMetadata, ref _fieldIndexes,
                ref _dataFormat, out _readInvariantMetadata, out _outputInvariantMetadata,
                out _outputColumnIndexFromReadColumnIndex, out _inputValueConverter, out _inputValues);
            _contentStream = null;
            _contentReader = null;
            // Disposing right after the header skips every row and reads the footer, leaving a
            // reader that exposes only metadata while GetNextRow returns null.
            if (!readData)
            {
                Dispose();
            }
        }

        public RecordInvariantMetadata InvariantMetadata => _outputInvariantMetadata;
        public int[] FieldIndexes => _fieldIndexes;
        /// <summary>
        /// The rows are streamed, so 0 here means the count is not known in advance.
        /// </summary>
        public int RowCountIfKnown => 0;

        public RecordData GetNextRow()
        {
            // Stop if we read to the end already
            if (!_maybeMoreRows)
            {
                return null;
            }

            // Read it
            RecordData item;
            switch (_dataFormat)
            {
                case XmlExportDataFormat.V1:
                    {
                        item = XmlImport.ReadRowV1(_reader, _outputInvariantMetadata, _readInvariantMetadata,
                            _outputColumnIndexFromReadColumnIndex, _inputValueConverter, _inputValues, _rowCountRead,
                            _overflowStrategy);
                        break;
                    }

                case XmlExportDataFormat.V2:
                    {
                        // The stream is opened only on the first V2 row; later calls continue
                        // reading from the same stream position.
                        if (_contentStream is null)
                        {
                            _contentStream = XmlImport.OpenContentStream(_reader, _dataFormat);
                            _contentReader = new BinaryReader(_contentStream);
                        }
                        // The previous row is passed along and is null for the first row.
                        item = XmlImport.ReadRowV2(_contentStream, _contentReader, _outputInvariantMetadata,
                            _readInvariantMetadata, _outputColumnIndexFromReadColumnIndex, _inputValueConverter,
                            _inputValues, _lastItem, _rowCountRead, _overflowStrategy);
                        break;
                    }

                case XmlExportDataFormat.V3:
                case XmlExportDataFormat.V4:
                    {
                        if (_contentStream is null)
                        {
                            _contentStream = XmlImport.OpenContentStream(_reader, _dataFormat);
                            _contentReader = new BinaryReader(_contentStream);
                        }
                        item = XmlImport.ReadRowV3OrV4(_contentStream, _contentReader, _outputInvariantMetadata,
                            _readInvariantMetadata, _outputColumnIndexFromReadColumnIndex, _inputValueConverter,
                            _inputValues, _lastItem, _rowCountRead, _overflowStrategy);
                        break;
                    }

                default:
                    // XmlExportDataFormat.None and any unlisted value end up here.
                    throw new InvalidOperationException($"Unexpected data format = {_dataFormat.ToString()}");
            }
            // A null item marks the end of the table, and disposal then leaves the outer reader
            // past the table footer.
            _lastItem = item;
            if (item is null)
            {
                Dispose();
            }
            else
            {
                // checked makes a count past int.MaxValue throw OverflowException instead of
                // wrapping to a negative row number.
                checked
                {
                    ++_rowCountRead;
                }
            }
            return item;
        }

        private void Dispose(bool disposing)
        {
            // Ensure this stops reading more rows
            _maybeMoreRows = false;
            // The format is kept locally because the footer read below still needs it after the
            // field is reset to None.
            var dataFormat = _dataFormat;
            _dataFormat = XmlExportDataFormat.None;

            // HACK: this is pretty lame
            _readInvariantMetadata = null;
            _outputColumnIndexFromReadColumnIndex = null;
            _inputValues = null;
            _lastItem = null;

            // We need to decode all remaining data from binary reader before we can read footer of oouter XML
            if (_contentReader != null)
            {
                // The buffer is reused in 64 KiB chunks, and the loop ends when Read returns 0 at
                // the end of the content.
                var temp = new byte[65536];
                while (_contentReader.Read(temp, 0, temp.Length) > 0)
                { }
                _contentReader.Dispose();
                _contentReader = null;
            }
            if (_contentStream != null)
            {
                _contentStream.Dispose();
                _contentStream = null;
            }

            // Read footer if we're told not to close - that way it's the same for both cases
            if (_reader != null)
            {
                // The footer is read only when the reader has not failed, so disposing after a
                // parse error still releases the stream and clears the state.
                if (_reader.ReadState != ReadState.Error)
                {
                    XmlImport.ReadTableFooter(_reader, dataFormat);
                }

                // If we're told to close, so be it
                if (_closeReaderWhenDone)
                {
                    _reader.Dispose();
                }
                // With _reader and _contentReader set to null, a second Dispose call, such as the
                // one that follows a null row, skips draining, footer and disposal.
                _reader = null;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

}
