/*
 * Writes a whole database dump as a database element holding one table element per WriteTable
 * call. Each table element is produced by a DBTableWriterXml with this writer's format and
 * overflow settings. With a transform, WriteHeader writes an outer database element carrying the
 * transform mode and redirects everything else into an encrypted content stream that holds a
 * separate XML document. Dispose unwinds both levels in reverse order. WriteHeader must come
 * before WriteTable, and Dispose closes the open elements.
 */
using System;
using System.Globalization;
using System.IO;
using System.Xml;

namespace DalneTor.Metadata.Serialization
{
    /// <summary><para>
    /// Writer for an XML dump file "database". Saves data to an instance of System.Xml.XmlWriter.
    /// </para><para>
    /// The data is written according to DalneTor Metadata.Serialization's Xml dump file format.
    /// </para></summary>
    public sealed class DBWriterXml : IDBWriter, IDisposable
    {
        /// <summary>
        /// Only validates and stores the settings; nothing is written before WriteHeader. A null
        /// transform means plain output.
        /// </summary>
        public DBWriterXml(XmlWriter writer, bool closeWriterWhenDone, IXmlExportTransform transform, XmlExportDataFormat dataFormat, XmlExportOverflowStrategy overflowStrategy)
        {
            _originalWriter = writer ?? throw new ArgumentNullException("writer");
            _closeOriginalWriterWhenDone = closeWriterWhenDone;
            _transform = transform;
            if (dataFormat <= 0 || dataFormat > XmlExportDataFormat.V4)
            {
                throw new ArgumentOutOfRangeException("dataFormat", "Unexpected data format = " + dataFormat);
            }
            _dataFormat = dataFormat;
            _overflowStrategy = overflowStrategy;
        }

        #region *** Public methods ***

        #region *** WriteHeader ***

        public void WriteHeader()
        {
            if (_originalWriter == null)
            {
                throw new ObjectDisposedException("DBWriterXml");
            }
            if (_headerWritten)
            {
                throw new InvalidOperationException("Header already written");
            }

            // Without a transform the tables are written straight into the writer passed to the
            // constructor.
            if (_transform == null)
            {
                _writer = _originalWriter;
            }
            else
            {
                _originalWriter.WriteStartElement("database");
                _originalWriter.WriteAttributeString("m", _transform.Mode.ToString(_formatProvider)); // Tells the reader what decrypt transform to use, if any
                if (_dataFormat >= XmlExportDataFormat.V4)
                {
                    _originalWriter.WriteAttributeString("f", ((int)_dataFormat).ToString(_formatProvider)); // Tells the reader what format this file is in - but only if the format is newer than when the encryption transform was introduced
                }

                // Now we're going to lose our inner XmlStream and write encrypted binary data instead
                _innerStream = XmlExport.OpenContentStream(_originalWriter, _dataFormat);
                // Whatever EncryptStream returns replaces the content stream, and Dispose later
                // disposes that returned stream.
                _innerStream = _transform.EncryptStream(_innerStream);

                // Obviously, everything after this point is encrypted binary data
                _writer = XmlWriter.Create(_innerStream);

                // The inner document gets its own XML declaration and then its own database root
                // below.
                _writer.WriteStartDocument();
            }

            _writer.WriteStartElement("database");
            _headerWritten = true;
        }

        #endregion

        #region *** WriteTable ***

        public void WriteTable(IDBTableReader table)
        {
            if (_originalWriter == null)
            {
                throw new ObjectDisposedException("DBWriterXml");
            }
            if (!_headerWritten)
            {
                throw new InvalidOperationException("Header not yet written");
            }
            if (table == null)
            {
                throw new ArgumentNullException("table");
            }

            // Each table gets a fresh writer. Its Dispose writes the table footer when a header
            // was written without one, including when WriteTable throws.
            using (DBTableWriterXml tableWriter = new DBTableWriterXml(_writer, _dataFormat, _overflowStrategy))
            {
                XmlExport.WriteTable(table, tableWriter);
            }
        }

        #endregion

        #region *** Dispose ***

        /// <summary>
        /// Order matters: the inner XmlWriter is ended and disposed first so its buffered output
        /// reaches the encrypted stream, then that stream is disposed, then the outer element is
        /// closed. An XmlWriter created with default settings does not close its stream, hence the
        /// separate dispose. The original writer is disposed only if the constructor asked for it.
        /// </summary>
        public void Dispose()
        {
            if (_writer != null)
            {
                if (!object.ReferenceEquals(_writer, _originalWriter))
                {
                    _writer.WriteEndElement();
                    _writer.WriteEndDocument();
                    _writer.Dispose();
                }
                _writer = null;
            }

            if (_innerStream != null)
            {
                _innerStream.Dispose();
                _innerStream = null;
            }

            if (_originalWriter != null)
            {
                // Closes the database element opened in WriteHeader: the only one when there is no
                // transform, the outer one otherwise.
                _originalWriter.WriteEndElement();
                if (_closeOriginalWriterWhenDone)
                {
                    _originalWriter.Dispose();
                }
                _originalWriter = null;
            }

            _transform = null;
        }

        #endregion

        #endregion

        #region Cached constants

        private static readonly IFormatProvider _formatProvider = CultureInfo.InvariantCulture;

        #region Private variables

        private XmlWriter _originalWriter;
        private readonly bool _closeOriginalWriterWhenDone;
        private IXmlExportTransform _transform;
        private readonly XmlExportDataFormat _dataFormat;
        private readonly XmlExportOverflowStrategy _overflowStrategy;

        private Stream _innerStream;
        private XmlWriter _writer;

        private bool _headerWritten;

        #endregion

        #endregion
    }
}
