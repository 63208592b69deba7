/*
 * Writes one table of a database dump as XML. Rows are either text elements or, for the newer data
 * formats, a compact binary block embedded in the table element. WriteHeader fixes the output
 * column order with key columns first, describes the columns and indexes, and leaves the table
 * element open. WriteRow encodes each record only by what differs from the previous row, starting
 * from a record of default values, and WriteFooter releases the binary writer and closes the
 * element. Calls must go header, rows, footer, and Dispose supplies a missing footer.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

namespace DalneTor.Metadata.Serialization
{
    /// <summary><para>
    /// Writer for a table of an XML dump file. Saves data to an instance of System.Xml.XmlWriter.
    /// </para><para>
    /// The data is written according to DalneTor Metadata.Serialization's Xml dump file format.
    /// </para></summary>
    public sealed class DBTableWriterXml : IDBTableWriter, IDisposable
    {
        #region Types and Constants

        /// <summary>
        /// Slashes and colons are escaped so they are written as literal characters rather than as
        /// culture date and time separators; ValueToString picks one of these three patterns per
        /// value.
        /// </summary>
        private const string _xmlDateFormat = @"yyyy\/MM\/dd";
        private const string _xmlDateTimeFormat = @"yyyy\/MM\/dd HH\:mm\:ss";
        private const string _xmlDateTimeWithMillisecsFormat = @"yyyy\/MM\/dd HH\:mm\:ss\.fff";

        #endregion

        #region *** PRIVATE VARIABLES FOR THIS DBTableWriterXml ***

        #region *** Variables for the constructor ***

        /// <summary>
        /// Selects the text row layout (V1) or one of the binary layouts (V2 to V4); the
        /// constructor rejects values of zero or less and anything above V4.
        /// </summary>
        private readonly XmlExportDataFormat _dataFormat;
        /// <summary>
        /// Decides what WriteCell does when a String or Binary value is longer than its metadata
        /// length: Ignore keeps it, Truncate shortens it, and any other value throws.
        /// </summary>
        private readonly XmlExportOverflowStrategy _overflowStrategy;

        #endregion

        #region *** Variables set or recalculated by the final call to WriteHeader() ***

        /// <summary>
        /// Receives all output; Dispose sets it to null without disposing it, and every public
        /// method treats null as disposed.
        /// </summary>
        private XmlWriter _writer;

        /// <summary>
        /// These flags enforce the order header, rows, footer, and Dispose reads them to decide
        /// whether a footer is still owed.
        /// </summary>
        private bool _headerWritten;
        private bool _footerWritten;
        /// <summary>
        /// Kept by reference; WriteRow rejects records whose metadata is not this exact instance.
        /// </summary>
        private RecordInvariantMetadata _invariantMetadata;
        /// <summary>
        /// Output column order: entry n is the metadata field index written as column n, with
        /// primary key fields first.
        /// </summary>
        private int[] _fieldIndexes;

        #endregion

        #region *** Transient variables used when writing a file - recalculated for each new file ***

        /// <summary>
        /// Counts rows written; zero marks the first row, which allocates the per-column caches
        /// and, for binary formats, the content stream.
        /// </summary>
        private int _rowIndex;

        /// <summary>
        /// Values of the last row written. It starts as a default-valued record, so the first row
        /// is diffed against the defaults listed in the header.
        /// </summary>
        private RecordData _previousData;

        // Optimisation - keep last info and column data in readily accessible variables
        private FieldType[] _columnTypes;
        private int[] _columnLengths;
        private IFieldSecurity[] _columnSecurity;
        /// <summary>
        /// Per-row flag for each output column saying whether it is emitted; in V3 and V4 a Boolean
        /// column stores its value here instead.
        /// </summary>
        private bool[] _columnWritten;
        /// <summary>
        /// Int16 and Int32 deltas computed by WriteCell and written after the bit mask in V3 and
        /// V4.
        /// </summary>
        private int[] _columnDeltaInt32;
        /// <summary>
        /// DateTime deltas in ticks, encoded by WriteBinaryTicksEncoded in V3 and V4.
        /// </summary>
        private long[] _columnDeltaDate;
        /// <summary>
        /// UTF-8 without a byte order mark, used both by the BinaryWriter and to encode string
        /// values.
        /// </summary>
        private Encoding _encoding;
        private BinaryWriter _binaryWriter;
        /// <summary>
        /// One bit per output column, rounded up to whole bytes, reused for every row in V3 and V4.
        /// </summary>
        private byte[] _columnBitMask;
        /// <summary>
        /// Starts at 64 bytes and is grown by WriteValueBinary to the worst-case UTF-8 size of a
        /// longer string.
        /// </summary>
        private byte[] _scratchBufferForStrings;

        #endregion

        #region *** Static constants ***

        // Reserve enough space for the longest possible value of a (s)byte or (u)int16 or (u)int32 or (u)int64, including its sign if applicable
        private readonly byte[] _scratchBuffer10Bytes = new byte[10]; // 10 bytes can hold 64-bit all 1's (1 + (64 / 7) rounded up = 9.144 bytes) with a bit to spare

        #endregion

        #endregion

        #region *** Constructor and finaliser ***

        /// <summary>
        /// Only validates and stores the settings; nothing is written until WriteHeader. A null
        /// writer throws ArgumentNullException.
        /// </summary>
        public DBTableWriterXml(XmlWriter writer, XmlExportDataFormat dataFormat, XmlExportOverflowStrategy overflowStrategy)
        {
            _writer = writer ?? throw new ArgumentNullException("writer");
            if (dataFormat <= 0 || dataFormat > XmlExportDataFormat.V4)
            {
                throw new ArgumentOutOfRangeException("dataFormat", "Unexpected data format = " + dataFormat);
            }
            _dataFormat = dataFormat;
            _overflowStrategy = overflowStrategy;
        }

        #endregion

        #region *** Public methods ***

        #region *** WriteHeader ***

        /// <summary>
        /// Fixes the column layout for the table and writes the opening table element with its
        /// column and index descriptions. The element stays open for the rows and for WriteFooter.
        /// It may be called only once, before any row.
        /// </summary>
        public void WriteHeader(RecordInvariantMetadata invariantMetadata, int[] fieldIndexes)
        {
            if (_writer == null)
            {
                throw new ObjectDisposedException("DBTableWriterXml");
            }
            if (_headerWritten)
            {
                throw new InvalidOperationException("Header already written");
            }
            if (_footerWritten)
            {
                throw new InvalidOperationException("Footer already written");
            }
            if (invariantMetadata == null)
            {
                throw new ArgumentNullException("invariantMetadata");
            }

            // Exactly as for the binary writer - RecordInvariantMetadata re-orders its fields to keep all the primary keys at the start of the list
            int pkn = invariantMetadata.PrimaryKey.FieldCount;

            // Apply the fieldIndexes parameter, which can produce a subset and/or re-ordering of the metadata fields
            // Note - the first (n) columns of custom parameters still have to be the PK columns
            RecordData data;
            // Null means every metadata field in metadata order, which already has the key fields
            // first.
            if (fieldIndexes == null)
            {
                int tableFieldCount = invariantMetadata.Fields.Count;
                fieldIndexes = new int[tableFieldCount];
                for (int i = 0; i < tableFieldCount; i++)
                    fieldIndexes[i] = i;
            }
            else
            {
                // The reordered list is built in a new array, so the caller's array is left
                // untouched.
                int[] parameterFieldList = new int[fieldIndexes.Length];
                int pos = 0;
                // Two stable passes: the first keeps indexes below the key field count and the
                // second keeps the rest. For example, with 2 key fields, {3, 1, 0, 4} becomes {1,
                // 0, 3, 4}.
                for (int i = 0; i < 2; i++)
                {
                    for (int j = 0; j < fieldIndexes.Length; j++)
                    {
                        // Parsed as (i == 0) == (fieldIndexes[j] < pkn) because < binds tighter
                        // than ==. Pass 0 therefore takes key fields and pass 1 takes the others,
                        // so each entry lands in exactly one pass and pos ends at the full length.
                        if (i == 0 == fieldIndexes[j] < pkn)
                        {
                            parameterFieldList[pos] = fieldIndexes[j];
                            pos++;
                        }
                    }
                }
                fieldIndexes = parameterFieldList;
            }

            // The limit applies to the output column count, duplicates included.
            if (fieldIndexes.Length > 4096)
            {
                throw new InvalidOperationException(string.Format("Too many columns for table {0} = {1}", invariantMetadata.Name, fieldIndexes.Length));
            }

            // _headerWritten is set only at the end, so if anything below throws, WriteRow keeps
            // refusing rows.
            _invariantMetadata = invariantMetadata;
            _fieldIndexes = fieldIndexes;

            // Write the metadata
            _writer.WriteStartElement("t"); // table
            _writer.WriteAttributeString("n", invariantMetadata.Name); // name
            _writer.WriteAttributeString("f", ((int)_dataFormat).ToString(_formatProvider)); // format number

            // Write the columns
            data = new RecordData(invariantMetadata); // for default column values
            // A freshly built record supplies each column's default for the d attribute. WriteRow
            // starts from the same kind of record, so rows only carry differences from these
            // defaults.
            for (int j = 0; j < fieldIndexes.Length; j++)
            {
                int index = fieldIndexes[j];
                // Checked after the reorder, so an invalid caller index fails before its column
                // element is written.
                if (index < 0 || index >= invariantMetadata.Fields.Count)
                {
                    throw new InvalidOperationException(string.Format("Field index out of range writing {0} = {1}", invariantMetadata.Name, index));
                }
                FieldInvariantMetadata field = invariantMetadata.Fields[index];

                int defaultValueLength;
                // Only String and Binary defaults have a length; other types count as 0 and never
                // fail the check below. A field Length of 0 or less means no limit.
                switch (field.DataType)
                {
                    case FieldType.String:
                        defaultValueLength = ((string)field.DefaultValue).Length;
                        break;

                    case FieldType.Binary:
                        defaultValueLength = ((byte[])field.DefaultValue).Length;
                        break;

                    default:
                        defaultValueLength = 0;
                        break;
                }
                // For example, a String column of length 5 whose default is "abcdef" throws here,
                // whatever the overflow strategy.
                if (field.Length > 0 && defaultValueLength > field.Length)
                {
                    throw new InvalidOperationException(string.Format("Value length overflow writing {0}.{1} default value (value length = {2}, metadata max length = {3})", invariantMetadata.Name, field.Name, defaultValueLength, field.Length));
                }

                // Column element with the name, type name, default value as text, length (String
                // and Binary only), and k=1 for key fields.
                _writer.WriteStartElement("c"); // column
                _writer.WriteAttributeString("n", field.Name); // name
                _writer.WriteAttributeString("t", FieldTypeToString(field.DataType)); // type
                _writer.WriteAttributeString("d", ValueToString(data, index, field.DataType, field.Security)); // default value
                if (field.DataType == FieldType.String || field.DataType == FieldType.Binary)
                {
                    _writer.WriteAttributeString("l", field.Length.ToString(_formatProvider)); // length
                }
                // index is the metadata field index; key fields have indexes below pkn, and the
                // reorder has placed them first.
                if (index < pkn)
                {
                    _writer.WriteAttributeString("k", "1"); // key
                }
                _writer.WriteEndElement();
            }

            // Write the indexes that apply to us
            for (int i = 0; i < invariantMetadata.Indexes.Count; i++)
            {
                RecordIndex index = invariantMetadata.Indexes[i];

                // Find the columns we have which correspond to the index
                int[] keyFields = FindFieldIndexes(fieldIndexes, index.KeyFieldIndexes);
                // FindFieldIndexes drops key fields not in the output, so a shorter result means
                // the index is skipped. For example, with output {1, 0, 3, 4}, keys {0, 4} map to
                // positions {1, 3} and the index is written, while keys {0, 2} map to {1} and it
                // is not.
                if (keyFields.Length >= index.KeyFieldIndexes.Count)
                {
                    // We have all the key columns for this index
                    int[] includeFields;
                    // Include columns are optional: a null list gives none, and any include column
                    // missing from the output is simply left out.
                    if (index.IncludeFieldIndexes == null)
                    {
                        includeFields = new int[] { };
                    }
                    else
                    {
                        // Look for those of the include columns that we have
                        includeFields = FindFieldIndexes(fieldIndexes, index.IncludeFieldIndexes);
                    }
                    int fieldCount = keyFields.Length + includeFields.Length;
                    // Same 4096 limit as for table columns, applied to key plus include columns.
                    if (fieldCount > 4096)
                    {
                        throw new InvalidOperationException(string.Format("Too many fields for index {0} = {1}", index.Name, fieldCount));
                    }

                    _writer.WriteStartElement("i"); // index
                    _writer.WriteAttributeString("n", index.Name); // name
                    if (index.FillFactor >= 0)
                    {
                        // Only write the fill factor if it's been set
                        _writer.WriteAttributeString("f", index.FillFactor.ToString(_formatProvider)); // fill factor
                    }

                    // The c attributes of k and f children are output column positions, not
                    // metadata indexes, so they refer to the order of the c elements above.
                    for (int j = 0; j < keyFields.Length; j++)
                    {
                        _writer.WriteStartElement("k"); // key column
                        _writer.WriteAttributeString("c", keyFields[j].ToString(_formatProvider)); // index
                        _writer.WriteEndElement ();
                    }

                    for (int j = 0; j < includeFields.Length; j++)
                    {
                        _writer.WriteStartElement("f"); // include column
                        _writer.WriteAttributeString("c", includeFields[j].ToString(_formatProvider)); // index
                        _writer.WriteEndElement ();
                    }

                    _writer.WriteEndElement ();
                }
            }

            // The table element is left open; WriteFooter closes it.
            _headerWritten = true;
        }

        #endregion

        #region *** WriteRow ***

        /// <summary>
        /// Writes one record as the next row, encoding only the columns that differ from the
        /// previous row, or from the defaults for the first row. The record must use the metadata
        /// instance given to WriteHeader. Per-column caches and, for binary formats, the binary
        /// writer are created on the first call.
        /// </summary>
        public void WriteRow(RecordData data)
        {
            if (_writer == null)
            {
                throw new ObjectDisposedException("DBTableWriterXml");
            }
            if (!_headerWritten)
            {
                throw new InvalidOperationException("Header not yet written");
            }
            if (_footerWritten)
            {
                throw new InvalidOperationException("Footer already written");
            }
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }
            // Reference equality, not structural: a record built from an equal but separate
            // metadata object is rejected.
            if (!object.ReferenceEquals(data.InvariantMetadata, _invariantMetadata))
            {
                throw new InvalidOperationException(string.Format("Metadata mismatch writing {0} row index {1}", _invariantMetadata.Name, _rowIndex));
            }

            // Optimisation - copy information from the metadata to local structures
            if (_rowIndex == 0)
            {
                // Previous values start as defaults, matching the d attributes written by
                // WriteHeader.
                _previousData = new RecordData(_invariantMetadata);
                _columnTypes = new FieldType[_fieldIndexes.Length];
                _columnLengths = new int[_fieldIndexes.Length];
                _columnSecurity = new IFieldSecurity[_fieldIndexes.Length];
                _columnWritten = new bool[_fieldIndexes.Length];
                _columnDeltaInt32 = new int[_fieldIndexes.Length];
                _columnDeltaDate = new long[_fieldIndexes.Length];
                for (int i = 0; i < _fieldIndexes.Length; i++)
                {
                    int fieldIndex = _fieldIndexes[i];
                    FieldInvariantMetadata field = _invariantMetadata.Fields[fieldIndex];
                    _columnTypes[i] = field.DataType;
                    _columnLengths[i] = field.Length;
                    _columnSecurity[i] = field.Security;
                    // Only Int32 and Double columns can carry field security. Any other secured
                    // type throws on the first row, before anything of that row is written.
                    if (field.Security != null && field.DataType != FieldType.Int32 && field.DataType != FieldType.Double)
                    {
                        throw new InvalidOperationException(string.Format("Found security for unsupported data type = {0} writing {1} column {2}", FieldTypeToString(field.DataType), _invariantMetadata.Name, field.Name));
                    }
                }
            }

            int columnNumber;
            switch (_dataFormat)
            {
                default:
                    throw new InvalidOperationException("Unexpected data format = " + _dataFormat);

                case XmlExportDataFormat.V1:
                    // Open a new row
                    _writer.WriteStartElement("r"); // row
                    break;

                // Binary formats write no element per row; every row of the table goes into one
                // binary stream.
                case XmlExportDataFormat.V2:
                case XmlExportDataFormat.V3:
                case XmlExportDataFormat.V4:
                    // The data that represents rows is going to be written in binary format, not text format!
                    if (_rowIndex == 0)
                    {
                        // The content stream is opened inside the still open table element.
                        // WriteFooter disposes the BinaryWriter, which also closes this stream.
                        Stream binaryStream = XmlExport.OpenContentStream(_writer, _dataFormat);
                        _encoding = new UTF8Encoding(false);
                        _binaryWriter = new BinaryWriter(binaryStream, _encoding);
                        if (_dataFormat == XmlExportDataFormat.V3 || _dataFormat == XmlExportDataFormat.V4)
                        {
                            const int bitsPerByte = 8;
                            // Rounds up: 10 output columns need (10 + 7) / 8 = 2 mask bytes.
                            int maskByteLength = (_fieldIndexes.Length + bitsPerByte - 1) / bitsPerByte;
                            _columnBitMask = new byte[maskByteLength];
                        }
                        _scratchBufferForStrings = new byte[64];
                    }
                    break;
            }

            // Output all the cells
            for (int useColumnIndex = 0; useColumnIndex < _fieldIndexes.Length; useColumnIndex++)
            {
                // WriteCell fills _columnWritten and the delta arrays for every column. V1 and V2
                // also write each cell at once, while V3 and V4 write values only after the mask.
                WriteCell(data, useColumnIndex);
            }

            switch (_dataFormat)
            {
                case XmlExportDataFormat.V1:
                    // Close the row
                    _writer.WriteEndElement();
                    break;

                case XmlExportDataFormat.V2:
                    // I just have to remember to write the end marker
                    _binaryWriter.Write((byte)0);
                    break;

                case XmlExportDataFormat.V3:
                case XmlExportDataFormat.V4:
                    // Now I've got all the flags in an array, output them in 1-byte chunks followed by the non-blank columns
                    {
                        const int bitsPerByte = 8;
                        // Mask bits are packed least significant bit first, so output column 0 is
                        // bit 0 of byte 0. For example, with 10 columns of which 0, 3 and 9 are
                        // set, the bytes are 0x09 and 0x02.
                        int flags_fullBytes = _fieldIndexes.Length / bitsPerByte;
                        int flags_odd = _fieldIndexes.Length % bitsPerByte;
                        columnNumber = 0;
                        int index = 0;
                        for (; index < flags_fullBytes; ++index)
                        {
                            int mask = 0;
                            int value = 1;
                            for (int bit = 0; bit < bitsPerByte; ++bit)
                            {
                                if (_columnWritten[columnNumber]) mask |= value;
                                ++columnNumber;
                                value <<= 1;
                            }
                            _columnBitMask[index] = unchecked((byte)mask);
                        }
                        // Leftover columns fill the low bits of the last byte; the unused high
                        // bits stay 0.
                        if (flags_odd > 0)
                        {
                            int mask = 0;
                            int value = 1;
                            for (int bit = 0; bit < flags_odd; ++bit)
                            {
                                if (_columnWritten[columnNumber]) mask |= value;
                                ++columnNumber;
                                value <<= 1;
                            }
                            _columnBitMask[index] = unchecked((byte)mask);
                        }
                        // The whole mask is written even when no column changed, so every row
                        // starts with the same number of mask bytes.
                        _binaryWriter.Write(_columnBitMask);
                        // Values follow in column order, only for set bits; Boolean columns add no
                        // bytes because their bit is the value.
                        for (int useColumnIndex = 0; useColumnIndex < _fieldIndexes.Length; useColumnIndex++)
                        {
                            if (_columnWritten[useColumnIndex])
                            {
                                switch (_columnTypes[useColumnIndex])
                                {
                                    case FieldType.Boolean:
                                        break; // the flags say it all

                                    case FieldType.Int16:
                                    case FieldType.Int32:
                                        // Written as a zigzag varint of the delta from the
                                        // previous row, so deltas from -64 to 63 take one byte.
                                        WriteBinaryIntEncoded(_binaryWriter, _columnDeltaInt32[useColumnIndex], _scratchBuffer10Bytes);
                                        break;

                                    case FieldType.DateTime:
                                        // A tick delta, split into days and time of day by
                                        // WriteBinaryTicksEncoded.
                                        WriteBinaryTicksEncoded(_binaryWriter, _columnDeltaDate[useColumnIndex], _scratchBuffer10Bytes);
                                        break;

                                    default:
                                        int metadataColumnIndex = _fieldIndexes[useColumnIndex];
                                        // Remaining types are written in full as in V2; Int16,
                                        // Int32 and DateTime never reach this branch.
                                        WriteValueBinary(_binaryWriter, data, metadataColumnIndex, _columnTypes[useColumnIndex], _columnSecurity[useColumnIndex], _encoding, _scratchBuffer10Bytes, ref _scratchBufferForStrings);
                                        break;
                                }
                            }
                        }
                    }
                    break;

                default:
                    throw new InvalidOperationException("Unexpected data format = " + _dataFormat);
            }

            // Keep a copy of the current data, to be used when deltaing with it next time
            _previousData.CopyValuesFrom(data);

            // Incremented only after a complete row, so error messages report the zero-based index
            // of the failing row.
            _rowIndex++;
        }

        /// <summary>
        /// Decides for one output column whether its value differs from the previous row. It stores
        /// the flag in _columnWritten and, for Int16, Int32 and DateTime, the delta. V1 and V2 then
        /// emit the cell immediately, while V3 and V4 leave output to WriteRow. Secured columns are
        /// compared after securing.
        /// </summary>
        private void WriteCell(RecordData data, int useColumnIndex)
        {
            // Optimisation only - precalculate as much information as we can, which can get us to the destination file faster than accessing the metadata all the time
            int metadataColumnIndex = _fieldIndexes[useColumnIndex];
            FieldType dataType = _columnTypes[useColumnIndex];

            // Find out if the value has changed
            switch (dataType)
            {
                case FieldType.Boolean:
                    {
                        bool current = data.GetBoolean(metadataColumnIndex);
                        // V1 and V2 write a Boolean only when it changes. V3 and V4 use the mask
                        // bit as the value itself, so true is set and false is clear on every row.
                        switch (_dataFormat)
                        {
                            case XmlExportDataFormat.V1:
                            case XmlExportDataFormat.V2:
                                {
                                    bool previous = _previousData.GetBoolean(metadataColumnIndex);
                                    _columnWritten[useColumnIndex] = current != previous;
                                }
                                break;

                            case XmlExportDataFormat.V3:
                            case XmlExportDataFormat.V4:
                                _columnWritten[useColumnIndex] = current;
                                break;

                            default:
                                throw new InvalidOperationException("Unexpected data format = " + _dataFormat);
                        }
                    }
                    break;

                case FieldType.Byte:
                    {
                        byte current = data.GetByte(metadataColumnIndex);
                        byte previous = _previousData.GetByte(metadataColumnIndex);
                        _columnWritten[useColumnIndex] = current != previous;
                    }
                    break;

                case FieldType.Int16:
                    {
                        short current = data.GetInt16(metadataColumnIndex);
                        short previous = _previousData.GetInt16(metadataColumnIndex);
                        // Int16 values go through the same Int32 delta as Int32 columns; a zero
                        // delta means unchanged.
                        int deltaValue = XmlConstants.Int32Sub(current, previous);
                        _columnDeltaInt32[useColumnIndex] = deltaValue;
                        _columnWritten[useColumnIndex] = _columnDeltaInt32[useColumnIndex] != 0;
                    }
                    break;

                case FieldType.Int32:
                    {
                        int current = data.GetInt32(metadataColumnIndex);
                        int previous = _previousData.GetInt32(metadataColumnIndex);
                        // Both values are secured with their own record before subtracting, so the
                        // delta and the change test use the secured values that WriteValueBinary
                        // and ValueToString output.
                        if (_columnSecurity[useColumnIndex] != null)
                        {
                            current = (int)_columnSecurity[useColumnIndex].SecureValue(data, current);
                            previous = (int)_columnSecurity[useColumnIndex].SecureValue(_previousData, previous);
                        }
                        int deltaValue = XmlConstants.Int32Sub(current, previous);
                        _columnDeltaInt32[useColumnIndex] = deltaValue;
                        _columnWritten[useColumnIndex] = _columnDeltaInt32[useColumnIndex] != 0;
                    }
                    break;

                case FieldType.Single:
                    {
                        float current = data.GetSingle(metadataColumnIndex);
                        float previous = _previousData.GetSingle(metadataColumnIndex);
                        // Compared with !=, so a NaN value counts as changed on every row; the
                        // Double case behaves the same.
                        _columnWritten[useColumnIndex] = current != previous;
                    }
                    break;

                case FieldType.Double:
                    {
                        double current = data.GetDouble(metadataColumnIndex);
                        double previous = _previousData.GetDouble(metadataColumnIndex);
                        if (_columnSecurity[useColumnIndex] != null)
                        {
                            current = (double)_columnSecurity[useColumnIndex].SecureValue(data, current);
                            previous = (double)_columnSecurity[useColumnIndex].SecureValue(_previousData, previous);
                        }
                        _columnWritten[useColumnIndex] = current != previous;
                    }
                    break;

                case FieldType.String:
                    {
                        string current = data.GetString(metadataColumnIndex);
                        // A length of 0 or less disables the check. An over-long value follows
                        // _overflowStrategy, and with Truncate the shortened copy is what the
                        // comparison below uses.
                        if (_columnLengths[useColumnIndex] > 0)
                        {
                            int currentLength = current.Length;
                            if (currentLength > _columnLengths[useColumnIndex])
                            {
                                switch (_overflowStrategy)
                                {
                                    case XmlExportOverflowStrategy.Ignore:
                                        break;

                                    case XmlExportOverflowStrategy.Truncate:
                                        current = current.Substring(0, _columnLengths[useColumnIndex]);
                                        break;

                                    default:
                                        // Any strategy other than Ignore or Truncate throws, with
                                        // a message naming the row index and its key values.
                                        throw new InvalidOperationException(GetValueLengthOverflowExceptionMessage(data, _invariantMetadata.Fields[metadataColumnIndex], currentLength));
                                }
                            }
                        }
                        string previous = _previousData.GetString(metadataColumnIndex);
                        // String != compares content, not references.
                        _columnWritten[useColumnIndex] = current != previous;
                    }
                    break;

                case FieldType.DateTime:
                    {
                        DateTime current = data.GetDateTime(metadataColumnIndex);
                        DateTime previous = _previousData.GetDateTime(metadataColumnIndex);
                        // Ticks of current minus previous; a zero difference means unchanged.
                        long deltaValue = (current - previous).Ticks;
                        _columnDeltaDate[useColumnIndex] = deltaValue;
                        _columnWritten[useColumnIndex] = _columnDeltaDate[useColumnIndex] != 0;
                    }
                    break;

                case FieldType.Binary:
                    {
                        byte[] current = data.GetBinary(metadataColumnIndex);
                        if (_columnLengths[useColumnIndex] > 0)
                        {
                            int currentLength = current.Length;
                            if (currentLength > _columnLengths[useColumnIndex])
                            {
                                switch (_overflowStrategy)
                                {
                                    case XmlExportOverflowStrategy.Ignore:
                                        break;

                                    case XmlExportOverflowStrategy.Truncate:
                                        byte[] truncated = new byte[_columnLengths[useColumnIndex]];
                                        Array.Copy(current, truncated, _columnLengths[useColumnIndex]);
                                        current = truncated;
                                        break;

                                    default:
                                        throw new InvalidOperationException(GetValueLengthOverflowExceptionMessage(data, _invariantMetadata.Fields[metadataColumnIndex], currentLength));
                                }
                            }
                        }
                        byte[] previous = _previousData.GetBinary(metadataColumnIndex);
                        // Byte arrays are compared by content; a nonzero result means they differ.
                        _columnWritten[useColumnIndex] = RecordDataComparer.CompareByteArrays(current, previous) != 0;
                    }
                    break;

                default:
                    {
                        object current = data.GetValue(metadataColumnIndex);
                        object previous = _previousData.GetValue(metadataColumnIndex);
                        // Other types fall back to Equals on the boxed values.
                        _columnWritten[useColumnIndex] = !previous.Equals(current);
                    }
                    break;
            }

            if (_columnWritten[useColumnIndex])
            {
                switch (_dataFormat)
                {
                    case XmlExportDataFormat.V1:
                        {
                            // Write the data cell
                            _writer.WriteStartElement("d"); // data
                            // i is the output column position, matching the order of the c
                            // elements in the header.
                            _writer.WriteAttributeString("i", useColumnIndex.ToString(_formatProvider)); // column index
                            _writer.WriteAttributeString("v", ValueToString(data, metadataColumnIndex, _columnTypes[useColumnIndex], _columnSecurity[useColumnIndex])); // value
                            _writer.WriteEndElement();
                        }
                        break;

                    case XmlExportDataFormat.V2:
                        // Write the column number followed by the data cell
                        WriteBinaryUIntEncoded(_binaryWriter, (uint)(useColumnIndex + 1), _scratchBuffer10Bytes);
                        WriteValueBinary(_binaryWriter, data, metadataColumnIndex, _columnTypes[useColumnIndex], _columnSecurity[useColumnIndex], _encoding, _scratchBuffer10Bytes, ref _scratchBufferForStrings);
                        break;

                    case XmlExportDataFormat.V3:
                    case XmlExportDataFormat.V4:
                        // Since I've got a binary mask of columns changed, the binary output was deferred until we'd processed all the columns, and it's now written after the mask
                        break;

                    default:
                        throw new InvalidOperationException("Unexpected data format = " + _dataFormat);
                }
            }
        }

        /// <summary>
        /// Builds the message for an over-long value and appends the row's key values joined by
        /// '/'. For example, keys 7 and abc give ", key values 7/abc", and a table with no key
        /// fields gets no suffix. Key values are read from metadata indexes 0 to count - 1, where
        /// the key fields sit.
        /// </summary>
        private string GetValueLengthOverflowExceptionMessage(RecordData data, FieldInvariantMetadata field, int valueLength)
        {
            string keyValues;
            int pkn = _invariantMetadata.PrimaryKey.FieldCount;
            if (pkn > 0)
            {
                keyValues = ", key values ";
                string slash = "";
                for (int i = 0; i < pkn; i++)
                {
                    FieldInvariantMetadata f = _invariantMetadata.Fields[i];
                    keyValues += slash + ValueToString(data, i, f.DataType, f.Security);
                    slash = "/";
                }
            }
            else
            {
                keyValues = "";
            }
            return string.Format("Value length overflow writing {0}.{1} row index {2} (value length = {3}, metadata max length = {4}{5})", _invariantMetadata.Name, field.Name, _rowIndex, valueLength, field.Length, keyValues);
        }

        #endregion

        #region *** WriteFooter ***

        /// <summary>
        /// Ends the table. For binary formats with at least one row, it disposes the BinaryWriter,
        /// which closes the content stream opened on the first row. It then closes the table
        /// element. With zero rows no content stream exists, so only the element is closed.
        /// </summary>
        public void WriteFooter()
        {
            if (_writer == null)
            {
                throw new ObjectDisposedException("DBTableWriterXml");
            }
            if (!_headerWritten)
            {
                throw new InvalidOperationException("Header not yet written");
            }
            if (_footerWritten)
            {
                throw new InvalidOperationException("Footer already written");
            }

            if (_rowIndex > 0)
            {
                switch (_dataFormat)
                {
                    case XmlExportDataFormat.V1:
                        break;

                    case XmlExportDataFormat.V2:
                    case XmlExportDataFormat.V3:
                    case XmlExportDataFormat.V4:
                        _encoding = null;
                        _binaryWriter.Dispose();
                        _binaryWriter = null;
                        _scratchBufferForStrings = null;
                        break;

                    default:
                        throw new InvalidOperationException("Unexpected data format = " + _dataFormat);
                }
            }

            _writer.WriteEndElement(); // table
            _footerWritten = true;
        }

        #endregion

        #region *** Dispose ***

        /// <summary>
        /// Writes a missing footer if a header was written, then drops the references; the
        /// XmlWriter is only dropped, not disposed. Afterwards public methods throw
        /// ObjectDisposedException, and a second call writes nothing.
        /// </summary>
        public void Dispose()
        {
            if (_headerWritten && !_footerWritten)
            {
                WriteFooter();
            }
            _fieldIndexes = null;
            _invariantMetadata = null;
            _writer = null;
        }

        #endregion

        #endregion

        #region *** PUBLIC/PRIVATE STATIC METHODS ***

        #region *** FindFieldIndexes ***

        /// <summary>
        /// Maps metadata field indexes to their positions in the output column list, in the given
        /// order, dropping any not present. Array.IndexOf returns the first match, so a duplicated
        /// output column maps to its first position. The array is allocated at full size and shrunk
        /// to the found count.
        /// </summary>
        private static int[] FindFieldIndexes (int[] tableFieldIndexes, IList<int> fieldIndexes)
        {
            // Preprocess the index output field list so we immediately know which fields we actually have to write and in which order
            int[] newFieldIndexes = new int[fieldIndexes.Count];
            int outputFieldCount = 0;
            for (int i = 0; i < fieldIndexes.Count; i++)
            {
                newFieldIndexes [outputFieldCount] = Array.IndexOf (tableFieldIndexes, fieldIndexes [i]);
                if (newFieldIndexes [outputFieldCount] >= 0)
                {
                    ++outputFieldCount;
                }
            }
            Array.Resize (ref newFieldIndexes, outputFieldCount);
            return (newFieldIndexes);
        }

        #endregion

        #region *** FieldTypeToString ***

        /// <summary>
        /// Maps each supported field type to the type name written in the column element; any other
        /// type throws, so WriteHeader rejects tables with unsupported columns.
        /// </summary>
        private static string FieldTypeToString(FieldType type)
        {
            switch (type)
            {
                case FieldType.Boolean:
                    return "bool";
                case FieldType.Byte:
                    return "uint8";
                case FieldType.Int16:
                    return "int16";
                case FieldType.Int32:
                    return "int32";
                case FieldType.Single:
                    return "single";
                case FieldType.Double:
                    return "double";
                case FieldType.String:
                    return "string";
                case FieldType.DateTime:
                    return "datetime";
                case FieldType.Binary:
                    return "binary";
                default:
                    throw new ArgumentOutOfRangeException("type", "Unexpected field type = " + type);
            }
        }

        #endregion

        #region *** WriteBinary for data formats 2 and 3 ***

        /// <summary>
        /// Writes one full value in BinaryWriter's little-endian layout: Boolean as a byte 0 or 1,
        /// Byte 1 byte, Int16 2, Int32 4, Single 4, Double 8, and DateTime as 8 bytes of absolute
        /// ticks. String and Binary are written as a varint byte count followed by the bytes. Int32
        /// and Double are secured first. The string buffer is passed by ref so a grown buffer is
        /// kept for later rows.
        /// </summary>
        private static void WriteValueBinary(BinaryWriter writer, RecordData data, int metadataColumnIndex, FieldType columnType, IFieldSecurity columnSecurity, Encoding encoding, byte[] scratchBuffer5BytesOrMore, ref byte[] scratchBufferForStrings)
        {
            switch (columnType)
            {
                case FieldType.Boolean:
                    writer.Write((byte)(data.GetBoolean(metadataColumnIndex) ? 1 : 0));
                    break;

                case FieldType.Byte:
                    writer.Write(data.GetByte(metadataColumnIndex));
                    break;

                case FieldType.Int16:
                    writer.Write(data.GetInt16(metadataColumnIndex));
                    break;

                case FieldType.Int32:
                    {
                        int value = data.GetInt32(metadataColumnIndex);
                        if (columnSecurity != null)
                        {
                            value = (int)columnSecurity.SecureValue(data, value);
                        }
                        writer.Write(value);
                    }
                    break;

                case FieldType.Single:
                    writer.Write(data.GetSingle(metadataColumnIndex));
                    break;

                case FieldType.Double:
                    {
                        double value = data.GetDouble(metadataColumnIndex);
                        if (columnSecurity != null)
                        {
                            value = (double)columnSecurity.SecureValue(data, value);
                        }
                        writer.Write(value);
                    }
                    break;

                case FieldType.String:
                    {
                        // Write the UTF-16 string value as a binary UTF-8 value. Start by calculating the worst case output binary buffer length required, to make sure my buffer is big enough
                        string stringValue = data.GetString(metadataColumnIndex);
                        int maxCharCount = stringValue.Length;
                        // GetMaxByteCount gives the worst case for this many characters, so
                        // GetBytes below cannot overrun the buffer.
                        int maxByteLength = encoding.GetMaxByteCount(maxCharCount);
                        if (maxByteLength > scratchBufferForStrings.Length)
                        {
                            scratchBufferForStrings = new byte[(maxByteLength)];
                        }

                        // Note - I NEVER apply truncations in V2 & V3 data formats!
                        int actualByteLength = encoding.GetBytes(stringValue, 0, maxCharCount, scratchBufferForStrings, 0);

                        // Write the string length (byte count of the UTF-8 binary encoding) then the UTF-8 bytes
                        WriteBinaryUIntEncoded(writer, (uint)actualByteLength, scratchBuffer5BytesOrMore);
                        // For example, "abc" is written as 03 61 62 63: the length varint, then
                        // the UTF-8 bytes.
                        writer.Write(scratchBufferForStrings, 0, actualByteLength);
                    }
                    break;

                case FieldType.DateTime:
                    // Absolute ticks; only V2 reaches this case, since V3 and V4 write DateTime as
                    // a delta.
                    writer.Write(data.GetDateTime(metadataColumnIndex).Ticks);
                    break;

                case FieldType.Binary:
                    {
                        // V2 and V3 formats don't support implicitly truncating binaries outside of a transaction, so I never do any checks on the value length
                        byte[] binaryData = data.GetBinary(metadataColumnIndex);
                        int length = binaryData.Length;
                        WriteBinaryUIntEncoded(writer, (uint)length, scratchBuffer5BytesOrMore);
                        writer.Write(binaryData, 0, length);
                    }
                    break;

                default:
                    throw new ArgumentOutOfRangeException("columnType", "Unexpected data type = " + columnType);
            }
        }

        #endregion

        #region *** WriteBinaryTicksEncoded ***

        /// <summary>
        /// Encodes a tick count as whole days plus time of day. The day count is shifted left, with
        /// bit 0 flagging a nonzero time part, and zigzag encoded; the time ticks follow as an
        /// unsigned varint only when that part is nonzero. For example, exactly one day gives day
        /// field 2, zigzag 4, a single byte 0x04.
        /// </summary>
        private static void WriteBinaryTicksEncoded(BinaryWriter writer, long ticks, byte[] scratchBuffer10BytesOrMore)
        {
            // Work out if / how many days are in the date/time variable, then separate the TimeSpan from it
            long timeSpanTicks = ticks % TimeSpan.TicksPerDay;
            int days = (int)(ticks / TimeSpan.TicksPerDay);
            if (timeSpanTicks < 0)
            {
                // Turns truncating division into floor division so the time part stays between 0
                // and TicksPerDay - 1. For example, -1 tick gives % = -1 and / = 0, corrected to
                // days -1 and time TicksPerDay - 1, so the day field is -1 and zigzags to 1.
                --days;
                timeSpanTicks += TimeSpan.TicksPerDay;
            }

            int dayField = days << 1;
            if (timeSpanTicks != 0) dayField |= 1;
            WriteBinaryIntEncoded(writer, dayField, scratchBuffer10BytesOrMore);
            if (timeSpanTicks != 0)
            {
                ulong timeField = unchecked((ulong)timeSpanTicks);
                WriteBinaryULngEncoded(writer, timeField, scratchBuffer10BytesOrMore);
            }
        }

        #endregion

        #region *** WriteBinaryIntEncoded ***

        /// <summary>
        /// Zigzag maps signed to unsigned so small magnitudes stay small: 0 to 0, -1 to 1, 1 to 2,
        /// -2 to 3. Negative values use ~value, so int.MinValue maps to 0xFFFFFFFF without
        /// overflow.
        /// </summary>
        private static void WriteBinaryIntEncoded(BinaryWriter writer, int value, byte[] scratchBuffer5BytesOrMore)
        {
            uint unsignedValue;
            if (value < 0)
            {
                unsignedValue = ((uint)~value << 1) | 1U;
            }
            else
            {
                unsignedValue = (uint)value << 1;
            }
            WriteBinaryUIntEncoded(writer, unsignedValue, scratchBuffer5BytesOrMore);
        }

        #endregion

        #region *** WriteBinaryUIntEncoded ***

        /// <summary>
        /// Writes 7 bits per byte, lowest group first, setting the high bit on every byte except
        /// the last. For example, 300 is written as 0xAC 0x02. A uint needs at most 5 bytes, so the
        /// buffer must hold at least 5.
        /// </summary>
        private static void WriteBinaryUIntEncoded(BinaryWriter writer, uint value, byte[] scratchBuffer5BytesOrMore)
        {
            int numBytes = 0;
            while (value >= (1U << 7))
            {
                byte b = unchecked((byte)(((uint)1 << 7) | value & 0x7F));
                scratchBuffer5BytesOrMore[numBytes++] = b;
                value >>= 7;
            }
            scratchBuffer5BytesOrMore[numBytes++] = unchecked((byte)value);
            writer.Write(scratchBuffer5BytesOrMore, 0, numBytes);
        }

        #endregion

        #region *** WriteBinaryULngEncoded ***

        /// <summary>
        /// Same 7-bit scheme for 64-bit values, which need up to 10 bytes.
        /// </summary>
        private static void WriteBinaryULngEncoded(BinaryWriter writer, ulong value, byte[] scratchBuffer10BytesOrMore)
        {
            int numBytes = 0;
            // 1U << 7 is 128 widened to ulong, so the loop condition matches the 32-bit version.
            while (value >= (1U << 7))
            {
                byte b = unchecked((byte)(((ulong)1 << 7) | value & 0x7F));
                scratchBuffer10BytesOrMore[numBytes++] = b;
                value >>= 7;
            }
            scratchBuffer10BytesOrMore[numBytes++] = unchecked((byte)value);
            writer.Write(scratchBuffer10BytesOrMore, 0, numBytes);
        }

        #endregion

        #region *** Not lowest-level common operations ***

        #region *** ValueToString ***

        /// <summary>
        /// Formats a value as invariant-culture text for the header's default values, V1 cells and
        /// error messages. Boolean becomes 1 or 0, Binary becomes Base64, String is returned as is,
        /// and Int32 and Double are secured first.
        /// </summary>
        private static string ValueToString(RecordData data, int metadataColumnIndex, FieldType columnType, IFieldSecurity columnSecurity)
        {
            switch (columnType)
            {
                case FieldType.Boolean:
                    return BooleanToChar(data.GetBoolean(metadataColumnIndex)).ToString();

                case FieldType.Byte:
                    return data.GetByte(metadataColumnIndex).ToString(_formatProvider);

                case FieldType.Int16:
                    return data.GetInt16(metadataColumnIndex).ToString(_formatProvider);

                case FieldType.Int32:
                    {
                        int value = data.GetInt32(metadataColumnIndex);
                        if (columnSecurity != null)
                        {
                            value = (int)columnSecurity.SecureValue(data, value);
                        }
                        return value.ToString(_formatProvider);
                    }

                case FieldType.Single:
                    return data.GetSingle(metadataColumnIndex).ToString(_formatProvider);

                case FieldType.Double:
                    {
                        double value = data.GetDouble(metadataColumnIndex);
                        if (columnSecurity != null)
                        {
                            value = (double)columnSecurity.SecureValue(data, value);
                        }
                        return value.ToString(_formatProvider);
                    }

                case FieldType.String:
                    return data.GetString(metadataColumnIndex);

                case FieldType.DateTime:
                    {
                        DateTime value = data.GetDateTime(metadataColumnIndex);
                        string format;
                        // Midnight values use the date-only pattern, whole seconds drop the
                        // fraction, and otherwise milliseconds are shown; ticks finer than a
                        // millisecond appear in none of the patterns.
                        if (value.TimeOfDay.Ticks == 0)
                        {
                            format = _xmlDateFormat;
                        }
                        else if (value.Millisecond == 0)
                        {
                            format = _xmlDateTimeFormat;
                        }
                        else
                        {
                            format = _xmlDateTimeWithMillisecsFormat;
                        }
                        return value.ToString(format, _formatProvider);
                    }

                case FieldType.Binary:
                    return Convert.ToBase64String(data.GetBinary(metadataColumnIndex));

                default:
                    throw new ArgumentOutOfRangeException("columnType", "Unexpected data type = " + columnType);
            }
        }

        #endregion

        #region *** BooleanToChar ***

        private static char BooleanToChar (bool value)
        {
            return value ? '1' : '0';
        }

        #endregion

        #endregion

        #endregion

        #region Variables

        /// <summary>
        /// Invariant culture keeps numbers and dates independent of the machine's regional
        /// settings.
        /// </summary>
        private static readonly IFormatProvider _formatProvider = CultureInfo.InvariantCulture;

        #endregion
    }
}
