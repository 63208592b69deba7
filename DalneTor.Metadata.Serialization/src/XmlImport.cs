/*
 * The internal methods are the steps of a reader that must run in order on one XmlReader:
 * ReadDatabaseHeader, then per table MoveToNextTable, ReadTableHeader, the row method for the
 * table's data format until it returns null, and ReadTableFooter, then ReadDatabaseFooter.
 * ReadTableHeader builds the arrays the row methods share: inputValues holds the current value of
 * every column in the file and carries over from row to row, because every format writes only what
 * changed. outputColumnIndexFromReadColumnIndex and inputValueConverter then map those values into
 * the output metadata in CreateRow. ReadDatabase drives a DBReaderXml to load all tables into
 * arrays at once.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

namespace DalneTor.Metadata.Serialization
{
    /// <summary>
    /// Provides static methods for reading metadata and data written by XmlExport, DBWriterXml and
    /// DBTableWriterXml: the database element (with its optional transform), then per table the
    /// "t" element with its "c" columns and "i" indexes, then the rows in the table's data format.
    /// </summary>
    public static class XmlImport
    {
        #region *** Read a whole database ***

        /// <summary>
        /// Reads every table of an XML export into memory. With invariantMetadata given, tables and
        /// columns are matched to it by name: items[i] and fieldIndexes[i] belong to
        /// invariantMetadata[i], a table missing from the file gets no rows, and tables not in the
        /// metadata are passed over. With invariantMetadata null, the three arrays are set to the
        /// tables as read.
        /// </summary>
        public static void ReadDatabase(XmlReader reader, ref RecordInvariantMetadata[] invariantMetadata, ref int[][] fieldIndexes,
            ref RecordData[][] items, IXmlExportTransform[] supportedTransforms, XmlExportOverflowStrategy overflowStrategy, bool readData)
        {
            if (reader == null)
            {
                throw new ArgumentNullException("reader");
            }

            // Whether metadata was passed decides the mode for the rest of the method: filling the
            // given slots, or collecting the tables in the order they are read.
            RecordInvariantMetadata[] dbInvariantMetadata = invariantMetadata;
            var readInvariantMetadata = new List<RecordInvariantMetadata>();
            var readFieldIndexes = new List<int[]>();
            var readItems = new List<RecordData[]>();
            if (dbInvariantMetadata != null)
            {
                // Arrays the caller passed are filled in place; only the missing ones are created,
                // sized to the metadata.
                if (fieldIndexes == null)
                {
                    fieldIndexes = new int[dbInvariantMetadata.Length][];
                }
                if (items == null)
                {
                    items = new RecordData[dbInvariantMetadata.Length][];
                }
            }

            // The metadata, which may be null, goes to the database reader together with the
            // transforms, overflow strategy and readData flag.
            using (DBReaderXml dbReader = new DBReaderXml(reader, false, dbInvariantMetadata, supportedTransforms, overflowStrategy, readData))
            {
                for (; ; )
                {
                    // Each table is disposed by the database reader when the next one is asked for.
                    IDBTableReader tableReader = dbReader.GetNextTable();
                    if (tableReader == null)
                    {
                        break;
                    }
                    var rows = new List<RecordData>();
                    for (; ; )
                    {
                        // All rows of a table are read before the next table is asked for.
                        RecordData row = tableReader.GetNextRow();
                        if (row == null)
                        {
                            break;
                        }
                        rows.Add(row);
                    }

                    if (dbInvariantMetadata == null)
                    {
                        readInvariantMetadata.Add(tableReader.InvariantMetadata);
                        readFieldIndexes.Add(tableReader.FieldIndexes);
                        readItems.Add(rows.ToArray());
                    }
                    else
                    {
                        // The lookup is by reference, so the table reader's metadata must be one
                        // of the instances passed in, or the index is -1 and the assignment
                        // throws. A table that appears twice overwrites the rows of its first
                        // appearance.
                        int tableIndex = Array.IndexOf(dbInvariantMetadata, tableReader.InvariantMetadata);
                        fieldIndexes[tableIndex] = tableReader.FieldIndexes;
                        items[tableIndex] = rows.ToArray();
                    }
                }
            }

            // The ref arrays are replaced only when collecting; when matching they were filled
            // slot by slot above.
            if (dbInvariantMetadata == null)
            {
                invariantMetadata = readInvariantMetadata.ToArray();
                fieldIndexes = readFieldIndexes.ToArray();
                items = readItems.ToArray();
            }
            else
            {
                // Tables absent from the file get empty row arrays, so callers never find a null
                // entry in items; their fieldIndexes entries are left as they were, null when
                // created here.
                for (int i = 0; i < items.Length; ++i)
                {
                    if (items[i] == null)
                    {
                        items[i] = new RecordData[0];
                    }
                }
            }
        }

        #endregion

        #region *** Database header and footer ***

        /// <summary>
        /// Reads the database element. Without an "m" attribute the given reader is returned,
        /// positioned on that element. With one, the element's content and end are read, and the
        /// transforms of that mode are tried in their order: a new reader over the XML decrypted by
        /// the first that yields a database element is returned, positioned on it. dataFormat is
        /// set from an "f" attribute, if there is one.
        /// </summary>
        internal static XmlReader ReadDatabaseHeader(XmlReader reader, IXmlExportTransform[] supportedTransforms, ref XmlExportDataFormat dataFormat)
        {
            if (reader == null)
            {
                throw new ArgumentNullException("reader");
            }

            // MoveToContent passes over the XML declaration, comments and whitespace to the first
            // element.
            reader.MoveToContent();
            CheckStartElement(reader, XmlConstants.ElementDatabase);
            // The format is taken before the mode check, so it is set for a transformed database
            // too, where it also picks base64 or Ascii85 for the content read below.
            string format = reader.GetAttribute(XmlConstants.AttributeDatabaseFormat);
            if (format != null)
            {
                dataFormat = ParseDataFormat(format);
            }
            string mode = reader.GetAttribute(XmlConstants.AttributeDatabaseMode);
            if (mode == null)
            {
                return reader;
            }

            // A mode that is not an integer throws FormatException.
            int modeValue = int.Parse(mode, NumberStyles.Integer, _formatProvider);
            var transforms = new List<IXmlExportTransform>();
            if (supportedTransforms != null)
            {
                foreach (IXmlExportTransform supportedTransform in supportedTransforms)
                {
                    if (supportedTransform != null && supportedTransform.Mode == modeValue)
                    {
                        transforms.Add(supportedTransform);
                    }
                }
            }
            // With no transform for the mode the content cannot be read, so this throws before the
            // reader moves off the element.
            if (transforms.Count == 0)
            {
                throw new InvalidOperationException("Unsupported transform mode = " + mode);
            }
            if (reader.IsEmptyElement)
            {
                throw new XmlException("Missing content of the database element");
            }

            // Steps from the start element into its text content, where OpenContentStream expects
            // the reader to be.
            reader.Read();
            // The content is buffered once so that each transform of the mode (e.g. the current
            // password, then older ones) can be tried in turn; a wrong key fails in decryption or
            // in parsing the decrypted database element.
            var content = new MemoryStream();
            // The true argument has the content stream read the database end element as well, so
            // the outer reader ends past the whole element.
            using (Stream contentStream = OpenContentStream(reader, dataFormat, true))
            {
                contentStream.CopyTo(content);
            }
            // The copied settings make the inner reader parse as the outer one does; CloseInput
            // makes disposing the inner reader close the decrypted stream it owns.
            XmlReaderSettings settings = (reader.Settings != null) ? reader.Settings.Clone() : new XmlReaderSettings();
            settings.CloseInput = true;
            for (int i = 0; ; ++i)
            {
                // Each attempt wraps a fresh MemoryStream around the same buffered bytes, without
                // copying them, since a failed attempt may have consumed part of its stream. The
                // exception filter below lets each transform but the last fail quietly; with two
                // transforms of one mode that both fail, the second one's exception is the one
                // that propagates and ends the loop.
                Stream innerStream = transforms[i].DecryptStream(new MemoryStream(content.GetBuffer(), 0, (int)content.Length));
                try
                {
                    XmlReader innerReader = XmlReader.Create(innerStream, settings);
                    innerReader.MoveToContent();
                    CheckStartElement(innerReader, XmlConstants.ElementDatabase);
                    return innerReader;
                }
                catch (Exception) when (i < transforms.Count - 1)
                {
                    // Only the failed attempt's stream is disposed; on success the returned reader
                    // owns its stream.
                    innerStream.Dispose();
                }
            }
        }

        /// <summary>
        /// Passes over whatever of the database was not read, then its end element.
        /// </summary>
        internal static void ReadDatabaseFooter(XmlReader reader)
        {
            reader.MoveToContent();
            // Any table left unread, or stray text, is skipped whole, so this works wherever
            // between the database's children the reader stopped.
            while (reader.NodeType == XmlNodeType.Element || IsTextNode(reader.NodeType))
            {
                reader.Skip();
                reader.MoveToContent();
            }
            // Unlike the table footer, a missing database end element does not throw here.
            if (reader.NodeType == XmlNodeType.EndElement && reader.LocalName == XmlConstants.ElementDatabase)
            {
                reader.ReadEndElement();
            }
        }

        /// <summary>
        /// Moves to the next table element and returns its index in dbInvariantMetadata, matched by
        /// name; tables not in it are passed over. Without name matching the index is 0. Returns -1
        /// when no table is left.
        /// </summary>
        internal static int MoveToNextTable(XmlReader reader, bool matchTableNames, RecordInvariantMetadata[] dbInvariantMetadata)
        {
            for (; ; )
            {
                reader.MoveToContent();
                // An end element or the end of input means no table is left.
                if (reader.NodeType != XmlNodeType.Element)
                {
                    return -1;
                }
                if (reader.LocalName == XmlConstants.ElementTable)
                {
                    if (!matchTableNames)
                    {
                        // Without name matching dbInvariantMetadata is not looked at, so it may be
                        // null.
                        return 0;
                    }
                    string name = reader.GetAttribute(XmlConstants.AttributeTableName);
                    for (int i = 0; i < dbInvariantMetadata.Length; ++i)
                    {
                        // Names compare ordinally ignoring case, so "TBLROUND" matches "tblRound";
                        // null entries are passed over, and with duplicate names the first entry
                        // wins. The reader stays on the table start element for ReadTableHeader.
                        if (dbInvariantMetadata[i] != null && string.Equals(dbInvariantMetadata[i].Name, name, StringComparison.OrdinalIgnoreCase))
                        {
                            return i;
                        }
                    }
                }
                // A table without a matching name, or any other element, is skipped with its
                // content and the search goes on.
                reader.Skip();
            }
        }

        #endregion

        #region *** Table header and footer ***

        /// <summary>
        /// Reads the table element with its columns and indexes into readInvariantMetadata. Without
        /// dbInvariantMetadata the rows come out in that metadata and fieldIndexes is null; with
        /// it, columns are matched to its fields by name, columns it lacks are read and dropped,
        /// and fieldIndexes lists the fields that were found, in column order. inputValues starts
        /// with the column defaults. Returns false when the table element is empty.
        /// </summary>
        internal static bool ReadTableHeader(XmlReader reader, RecordInvariantMetadata dbInvariantMetadata, ref int[] fieldIndexes,
            ref XmlExportDataFormat dataFormat, out RecordInvariantMetadata readInvariantMetadata, out RecordInvariantMetadata outputInvariantMetadata,
            out int[] outputColumnIndexFromReadColumnIndex, out Func<object, object>[] inputValueConverter, out object[] inputValues)
        {
            reader.MoveToContent();
            CheckStartElement(reader, XmlConstants.ElementTable);
            string tableName = reader.GetAttribute(XmlConstants.AttributeTableName);
            if (string.IsNullOrEmpty(tableName))
            {
                throw new XmlException("Missing table name");
            }
            // A table's own "f" overrides the value passed in, and as dataFormat is ref the caller
            // sees the value used.
            string format = reader.GetAttribute(XmlConstants.AttributeTableFormat);
            if (format != null)
            {
                dataFormat = ParseDataFormat(format);
            }
            // Tables written before the format number existed are V1
            if (dataFormat == XmlExportDataFormat.None)
            {
                dataFormat = XmlExportDataFormat.V1;
            }
            // Values outside V1 to V4, such as an "f" of 7, stop here, so the row methods only
            // meet formats they handle.
            if (dataFormat < XmlExportDataFormat.V1 || dataFormat > XmlExportDataFormat.V4)
            {
                throw new XmlException(string.Format("Unexpected data format = {0} reading {1}", dataFormat, tableName));
            }

            // Taken before Read moves off the start element, after which it could no longer be
            // asked.
            bool isEmpty = reader.IsEmptyElement;
            var fields = new List<FieldInvariantMetadata>();
            var indexes = new List<RecordIndex>();
            int keyFieldCount = 0;
            if (!isEmpty)
            {
                // Steps inside the table element, where columns and indexes come before the rows.
                reader.Read();
                for (; ; )
                {
                    reader.MoveToContent();
                    if (reader.NodeType != XmlNodeType.Element)
                    {
                        break;
                    }
                    if (reader.LocalName == XmlConstants.ElementColumn)
                    {
                        // Past XmlConstants.MaxColumnsPerTable columns the header is refused.
                        if (fields.Count >= XmlConstants.MaxColumnsPerTable)
                        {
                            throw new XmlException(string.Format("Too many columns for table {0}", tableName));
                        }
                        bool isKey;
                        fields.Add(ReadColumn(reader, tableName, out isKey));
                        // Key columns come first, as the metadata keeps its primary key fields first
                        if (isKey)
                        {
                            // For example, key flags 1,1,0 pass and leave keyFieldCount at 2, but
                            // 1,0,1 fail on the third column, where keyFieldCount is 1 while
                            // fields.Count - 1 is 2.
                            if (keyFieldCount != fields.Count - 1)
                            {
                                throw new XmlException(string.Format("Key column after non-key column reading {0}", tableName));
                            }
                            ++keyFieldCount;
                        }
                        // ReadColumn reads only attributes, so Skip moves past the column element
                        // and any content inside it.
                        reader.Skip();
                    }
                    else if (reader.LocalName == XmlConstants.ElementIndex)
                    {
                        // The index's column positions are checked against the columns read so
                        // far, so an index must come after every column it names.
                        indexes.Add(ReadIndex(reader, tableName, fields.Count));
                    }
                    else
                    {
                        // The rows start here
                        break;
                    }
                }
            }
            if (fields.Count == 0)
            {
                throw new XmlException(string.Format("No columns in table {0}", tableName));
            }

            // No foreign keys are read, so the read metadata gets null for them.
            readInvariantMetadata = new RecordInvariantMetadata(tableName, fields, new RecordPrimaryKey(keyFieldCount), null, indexes);
            int columnCount = fields.Count;
            outputColumnIndexFromReadColumnIndex = new int[columnCount];
            inputValueConverter = new Func<object, object>[columnCount];
            inputValues = new object[columnCount];
            // Starting from the defaults means a column first written several rows in has its
            // default value in the rows before.
            for (int i = 0; i < columnCount; ++i)
            {
                inputValues[i] = fields[i].DefaultValue;
            }

            // Without target metadata each read column maps to itself and no conversion is needed.
            if (dbInvariantMetadata == null)
            {
                outputInvariantMetadata = readInvariantMetadata;
                for (int i = 0; i < columnCount; ++i)
                {
                    outputColumnIndexFromReadColumnIndex[i] = i;
                }
                fieldIndexes = null;
            }
            else
            {
                outputInvariantMetadata = dbInvariantMetadata;
                var foundFieldIndexes = new List<int>();
                for (int i = 0; i < columnCount; ++i)
                {
                    // -1 marks a column the target metadata lacks; CreateRow passes over it, but
                    // the row methods still read its values so the data stays in step.
                    int outputColumnIndex = -1;
                    for (int j = 0; j < dbInvariantMetadata.Fields.Count; ++j)
                    {
                        // The same case-insensitive match as for table names; the first field with
                        // the name wins.
                        if (string.Equals(dbInvariantMetadata.Fields[j].Name, fields[i].Name, StringComparison.OrdinalIgnoreCase))
                        {
                            outputColumnIndex = j;
                            break;
                        }
                    }
                    outputColumnIndexFromReadColumnIndex[i] = outputColumnIndex;
                    if (outputColumnIndex >= 0)
                    {
                        foundFieldIndexes.Add(outputColumnIndex);
                        FieldType outputType = dbInvariantMetadata.Fields[outputColumnIndex].DataType;
                        // A converter is set only when the types differ, e.g. an int16 column read
                        // into an Int32 field, and CreateRow applies it to every value of that
                        // column.
                        if (outputType != fields[i].DataType)
                        {
                            inputValueConverter[i] = CreateValueConverter(outputType);
                        }
                    }
                }
                // The target fields in column order: columns (b, a) matched to fields (a, b, c)
                // give {1, 0}, and field c, never found, is absent.
                fieldIndexes = foundFieldIndexes.ToArray();
            }
            return !isEmpty;
        }

        /// <summary>
        /// Passes over the rows and content not read, then the table's end element.
        /// </summary>
        internal static void ReadTableFooter(XmlReader reader, XmlExportDataFormat dataFormat)
        {
            reader.MoveToContent();
            // An empty table element has no end element, so one Read passes it.
            if (reader.NodeType == XmlNodeType.Element && reader.LocalName == XmlConstants.ElementTable && reader.IsEmptyElement)
            {
                reader.Read();
                return;
            }
            // Rows the caller did not read are skipped, so a table can be left part way through.
            while (reader.NodeType == XmlNodeType.Element || IsTextNode(reader.NodeType))
            {
                reader.Skip();
                reader.MoveToContent();
            }
            if (reader.NodeType == XmlNodeType.EndElement && reader.LocalName == XmlConstants.ElementTable)
            {
                reader.ReadEndElement();
            }
            else
            {
                // Unlike the database footer, a missing table end element throws, naming the data
                // format.
                throw new XmlException(string.Format("Unexpected end of table in data format {0}", dataFormat));
            }
        }

        private static FieldInvariantMetadata ReadColumn(XmlReader reader, string tableName, out bool isKey)
        {
            string name = reader.GetAttribute(XmlConstants.AttributeColumnName);
            string type = reader.GetAttribute(XmlConstants.AttributeColumnDataType);
            string defaultValue = reader.GetAttribute(XmlConstants.AttributeColumnDefaultValue);
            string length = reader.GetAttribute(XmlConstants.AttributeColumnLength);
            // Name, type and default are required, while length may be left out and then reads as
            // 0.
            if (string.IsNullOrEmpty(name) || type == null || defaultValue == null)
            {
                throw new XmlException(string.Format("Incomplete column reading {0}", tableName));
            }
            // Only the exact text "1" marks a key column; a missing attribute or any other value
            // means not a key.
            isKey = reader.GetAttribute(XmlConstants.AttributeColumnIsInPrimaryKey) == "1";
            FieldType dataType = StringToFieldType(type);
            int lengthValue = (length == null) ? 0 : int.Parse(length, NumberStyles.Integer, _formatProvider);
            // The default is parsed with the column's own type, so it must be in the text form
            // StringToValue accepts.
            return new FieldInvariantMetadata(name, dataType, lengthValue, StringToValue(defaultValue, dataType));
        }

        private static RecordIndex ReadIndex(XmlReader reader, string tableName, int columnCount)
        {
            string name = reader.GetAttribute(XmlConstants.AttributeIndexName);
            string fillFactor = reader.GetAttribute(XmlConstants.AttributeIndexFillFactor);
            var keyFields = new List<int>();
            var includeFields = new List<int>();
            // An empty index element has no fields and no end element, so one Read passes it.
            if (reader.IsEmptyElement)
            {
                reader.Read();
            }
            else
            {
                reader.Read();
                for (; ; )
                {
                    reader.MoveToContent();
                    if (reader.NodeType != XmlNodeType.Element)
                    {
                        break;
                    }
                    // Other child elements are skipped without being counted.
                    if (reader.LocalName == XmlConstants.ElementIndexKeyField || reader.LocalName == XmlConstants.ElementIndexIncludeField)
                    {
                        if (keyFields.Count + includeFields.Count >= XmlConstants.MaxFieldsPerIndex)
                        {
                            throw new XmlException(string.Format("Too many fields for index {0} reading {1}", name, tableName));
                        }
                        // A missing column attribute makes int.Parse throw ArgumentNullException.
                        int column = int.Parse(reader.GetAttribute(XmlConstants.AttributeIndexFieldColumnIndex), NumberStyles.Integer, _formatProvider);
                        if (column < 0 || column >= columnCount)
                        {
                            throw new XmlException(string.Format("Index column out of range reading {0} index {1} = {2}", tableName, name, column));
                        }
                        if (reader.LocalName == XmlConstants.ElementIndexKeyField)
                        {
                            keyFields.Add(column);
                        }
                        else
                        {
                            includeFields.Add(column);
                        }
                    }
                    reader.Skip();
                }
                reader.ReadEndElement();
            }
            // -1 is used when no fill factor is given.
            int fillFactorValue = (fillFactor == null) ? -1 : int.Parse(fillFactor, NumberStyles.Integer, _formatProvider);
            return new RecordIndex(keyFields, includeFields, name, fillFactorValue);
        }

        #endregion

        #region *** Content stream ***

        /// <summary>
        /// Opens the binary content at the reader's position: Ascii85 text for V4, base64 text
        /// otherwise. It ends at the end of the text, leaving the reader on the end element.
        /// </summary>
        internal static Stream OpenContentStream(XmlReader reader, XmlExportDataFormat dataFormat)
        {
            // This overload never reads the end element, leaving the reader on it for the caller.
            return OpenContentStream(reader, dataFormat, false);
        }

        private static Stream OpenContentStream(XmlReader reader, XmlExportDataFormat dataFormat, bool readEndElement)
        {
            if (reader == null)
            {
                throw new ArgumentNullException("reader");
            }

            reader.MoveToContent();
            switch (dataFormat)
            {
                case XmlExportDataFormat.ASCII85:
                    // For V4 the Ascii85 text is decoded back to bytes through an encoding stream,
                    // using the character table and zero-block character from XmlConstants.
                    return new Utilities.EncodingStream(new XmlReaderTextContentStream(reader, XmlConstants.GetAsciiEncoding(), readEndElement), new Utilities.Ascii85Encoding(XmlConstants.Ascii85CharTable, XmlConstants.Ascii85ZeroBlockChar), DalneTor.Utilities.EncodingMode.Decode, XmlConstants.GetAsciiEncoding(), 0);
                default:
                    // None is allowed here: a database element without "f" has base64 content
                    if (((int)dataFormat) < 0 || ((int)dataFormat) >= 4)
                    {
                        // Values 0 to 3 pass on to base64, V1 included, as for a database element
                        // whose "f" is 1; a negative value or one above V4 throws.
                        throw new ArgumentOutOfRangeException("dataFormat", "Unexpected data format = " + dataFormat.ToString());
                    }
                    break;
            }
            return new XmlReaderBase64ContentStream(reader, readEndElement);
        }

        /// <summary>
        /// The footers use this to skip stray text; MoveToContent already passes over whitespace
        /// and comments, so text and CDATA are what it stops on.
        /// </summary>
        internal static bool IsTextNode(XmlNodeType nodeType)
        {
            return nodeType == XmlNodeType.Text || nodeType == XmlNodeType.CDATA
                || nodeType == XmlNodeType.Whitespace || nodeType == XmlNodeType.SignificantWhitespace;
        }

        #endregion

        #region *** Rows ***

        /// <summary>
        /// Reads the next "r" element, whose "d" cells hold the values that changed from the row
        /// before. Returns null at the end of the table.
        /// </summary>
        internal static RecordData ReadRowV1(XmlReader reader, RecordInvariantMetadata outputInvariantMetadata, RecordInvariantMetadata readInvariantMetadata,
            int[] outputColumnIndexFromReadColumnIndex, Func<object, object>[] inputValueConverter, object[] inputValues, int rowCountRead,
            XmlExportOverflowStrategy overflowStrategy)
        {
            for (; ; )
            {
                reader.MoveToContent();
                // Any node that is not an "r" element, such as the table end, ends the rows.
                if (reader.NodeType != XmlNodeType.Element || reader.LocalName != XmlConstants.ElementRow)
                {
                    return null;
                }
                // An empty "r" element repeats the previous row unchanged.
                if (reader.IsEmptyElement)
                {
                    reader.Read();
                }
                else
                {
                    reader.Read();
                    for (; ; )
                    {
                        reader.MoveToContent();
                        if (reader.NodeType != XmlNodeType.Element)
                        {
                            break;
                        }
                        // Elements other than "d" inside a row are skipped.
                        if (reader.LocalName == XmlConstants.ElementCell)
                        {
                            int columnIndex = int.Parse(reader.GetAttribute(XmlConstants.AttributeCellIndex), NumberStyles.Integer, _formatProvider);
                            // Checked against the read metadata, since cell indexes count the
                            // file's columns, not the target's fields.
                            CheckColumnIndex(readInvariantMetadata, columnIndex, rowCountRead);
                            string value = reader.GetAttribute(XmlConstants.AttributeCellValue);
                            if (value == null)
                            {
                                throw new XmlException(string.Format("Missing cell value reading {0} row index {1}", readInvariantMetadata.Name, rowCountRead));
                            }
                            // Only the changed cells are stored; every other column keeps its
                            // value from the row before, as inputValues persists across calls.
                            inputValues[columnIndex] = StringToValue(value, readInvariantMetadata.Fields[columnIndex].DataType);
                        }
                        reader.Skip();
                    }
                    reader.ReadEndElement();
                }

                // When the Skip strategy drops a row, CreateRow gives null and the loop reads on
                // in this call; rowCountRead counts skipped rows too and is used in error
                // messages.
                RecordData item = CreateRow(outputInvariantMetadata, readInvariantMetadata, outputColumnIndexFromReadColumnIndex, inputValueConverter, inputValues, rowCountRead, overflowStrategy);
                if (item != null)
                {
                    return item;
                }
                rowCountRead = checked(rowCountRead + 1);
            }
        }

        /// <summary>
        /// Reads the next V2 row: per changed cell its column number plus one and its value, then
        /// a 0. Returns null at the end of the content.
        /// </summary>
        internal static RecordData ReadRowV2(Stream contentStream, BinaryReader contentReader, RecordInvariantMetadata outputInvariantMetadata,
            RecordInvariantMetadata readInvariantMetadata, int[] outputColumnIndexFromReadColumnIndex, Func<object, object>[] inputValueConverter,
            object[] inputValues, RecordData lastItem, int rowCountRead, XmlExportOverflowStrategy overflowStrategy)
        {
            for (; ; )
            {
                // The first byte comes from the stream and the rest through the reader, so both
                // must read the same bytes in turn. The stream ending here, at a row boundary, is
                // the normal end; ending inside a row throws from the BinaryReader.
                int firstByte = contentStream.ReadByte();
                if (firstByte < 0)
                {
                    return null;
                }
                // The byte already read is handed to the decoder instead of read again. A number
                // of 3 sets column index 2, and 0 ends the row, so a row that is a lone 0 repeats
                // the previous one.
                uint columnNumber = ReadBinaryUIntEncoded(contentReader, firstByte);
                while (columnNumber != 0)
                {
                    int columnIndex = (int)(columnNumber - 1);
                    CheckColumnIndex(readInvariantMetadata, columnIndex, rowCountRead);
                    // V2 values are whole, not deltas, and are read in the file column's type.
                    inputValues[columnIndex] = ReadValueBinary(contentReader, readInvariantMetadata.Fields[columnIndex].DataType);
                    columnNumber = ReadBinaryUIntEncoded(contentReader, contentReader.ReadByte());
                }

                RecordData item = CreateRow(outputInvariantMetadata, readInvariantMetadata, outputColumnIndexFromReadColumnIndex, inputValueConverter, inputValues, rowCountRead, overflowStrategy);
                if (item != null)
                {
                    return item;
                }
                rowCountRead = checked(rowCountRead + 1);
            }
        }

        /// <summary>
        /// Reads the next V3/V4 row: a bit mask of the columns written (for Boolean columns the
        /// value itself), then per set column its value, as a delta for Int16, Int32 and DateTime.
        /// Returns null at the end of the content.
        /// </summary>
        internal static RecordData ReadRowV3OrV4(Stream contentStream, BinaryReader contentReader, RecordInvariantMetadata outputInvariantMetadata,
            RecordInvariantMetadata readInvariantMetadata, int[] outputColumnIndexFromReadColumnIndex, Func<object, object>[] inputValueConverter,
            object[] inputValues, RecordData lastItem, int rowCountRead, XmlExportOverflowStrategy overflowStrategy)
        {
            const int bitsPerByte = 8;
            int columnCount = readInvariantMetadata.Fields.Count;
            // One bit per file column, rounded up to whole bytes: 10 columns need 2 bytes, with
            // column 9 in bit 1 of the second byte.
            byte[] columnBitMask = new byte[(columnCount + bitsPerByte - 1) / bitsPerByte];
            for (; ; )
            {
                int firstByte = contentStream.ReadByte();
                if (firstByte < 0)
                {
                    return null;
                }
                // The first mask byte doubles as the end test, so only the remaining mask bytes
                // are read after it.
                columnBitMask[0] = (byte)firstByte;
                ReadBytesExactly(contentReader, columnBitMask, 1, columnBitMask.Length - 1);

                for (int columnIndex = 0; columnIndex < columnCount; ++columnIndex)
                {
                    bool written = (columnBitMask[columnIndex / bitsPerByte] & (1 << (columnIndex % bitsPerByte))) != 0;
                    FieldType dataType = readInvariantMetadata.Fields[columnIndex].DataType;
                    // For a Boolean column the bit is the value and no bytes follow, so such a
                    // column is set on every row rather than carried over.
                    if (dataType == FieldType.Boolean)
                    {
                        inputValues[columnIndex] = written;
                        continue;
                    }
                    if (!written)
                    {
                        continue;
                    }
                    switch (dataType)
                    {
                        case FieldType.Int16:
                            // The delta is added without overflow checks, so a short of 32767 plus
                            // 1 wraps to -32768; unboxing needs the previous value to be a boxed
                            // short, as StringToValue gives for the default.
                            inputValues[columnIndex] = unchecked((short)((short)inputValues[columnIndex] + ReadBinaryIntEncoded(contentReader)));
                            break;

                        case FieldType.Int32:
                            inputValues[columnIndex] = unchecked((int)inputValues[columnIndex] + ReadBinaryIntEncoded(contentReader));
                            break;

                        case FieldType.DateTime:
                            // DateTime deltas are ticks from the previous value; AddTicks throws
                            // if the result leaves DateTime's range.
                            inputValues[columnIndex] = ((DateTime)inputValues[columnIndex]).AddTicks(ReadBinaryTicksEncoded(contentReader));
                            break;

                        default:
                            // Other types carry their whole value, not a delta.
                            inputValues[columnIndex] = ReadValueBinary(contentReader, dataType);
                            break;
                    }
                }

                RecordData item = CreateRow(outputInvariantMetadata, readInvariantMetadata, outputColumnIndexFromReadColumnIndex, inputValueConverter, inputValues, rowCountRead, overflowStrategy);
                if (item != null)
                {
                    return item;
                }
                rowCountRead = checked(rowCountRead + 1);
            }
        }

        /// <summary>
        /// Builds the output row from the current input values. A value longer than allowed is cut
        /// (Truncate), makes the row be left out so null is returned (Skip), or throws.
        /// </summary>
        private static RecordData CreateRow(RecordInvariantMetadata outputInvariantMetadata, RecordInvariantMetadata readInvariantMetadata,
            int[] outputColumnIndexFromReadColumnIndex, Func<object, object>[] inputValueConverter, object[] inputValues, int rowCountRead,
            XmlExportOverflowStrategy overflowStrategy)
        {
            // Only columns with a target index are set; fields no column maps to keep whatever a
            // new RecordData holds.
            RecordData item = new RecordData(outputInvariantMetadata);
            for (int i = 0; i < inputValues.Length; ++i)
            {
                int outputColumnIndex = outputColumnIndexFromReadColumnIndex[i];
                if (outputColumnIndex < 0)
                {
                    continue;
                }
                object value = inputValues[i];
                if (inputValueConverter[i] != null)
                {
                    // Conversion runs before the length check, so any limit applies to the
                    // converted value.
                    value = inputValueConverter[i](value);
                }

                // A result of 0 or less turns the check off for this column; XmlConstants decides
                // which length applies under the strategy.
                int maxLength = XmlConstants.GetMetadataLengthToCheckForOverflow(readInvariantMetadata.Fields[i], outputInvariantMetadata, outputColumnIndex, overflowStrategy);
                if (maxLength > 0)
                {
                    string stringValue = value as string;
                    byte[] binaryValue = value as byte[];
                    // Only strings and byte arrays have a length, so any other value counts as 0
                    // and never overflows.
                    int valueLength = (stringValue != null) ? stringValue.Length : ((binaryValue != null) ? binaryValue.Length : 0);
                    if (valueLength > maxLength)
                    {
                        switch (overflowStrategy)
                        {
                            case XmlExportOverflowStrategy.Truncate:
                                if (stringValue != null)
                                {
                                    // Keeps the first maxLength characters, so "abcdef" with a
                                    // limit of 4 becomes "abcd".
                                    value = stringValue.Substring(0, maxLength);
                                }
                                else
                                {
                                    byte[] truncated = new byte[maxLength];
                                    Array.Copy(binaryValue, truncated, maxLength);
                                    value = truncated;
                                }
                                break;

                            case XmlExportOverflowStrategy.Skip:
                                // Null tells the row methods to drop this row and read the next.
                                return null;

                            // Any other strategy meeting an overflowing value throws, naming
                            // table, column, row and both lengths.
                            default:
                                throw new InvalidOperationException(string.Format("Value length overflow reading {0}.{1} row index {2} (value length = {3}, metadata max length = {4})",
                                    readInvariantMetadata.Name, readInvariantMetadata.Fields[i].Name, rowCountRead, valueLength, maxLength));
                        }
                    }
                }
                item.SetValue(outputColumnIndex, value);
            }
            return item;
        }

        private static void CheckColumnIndex(RecordInvariantMetadata readInvariantMetadata, int columnIndex, int rowCountRead)
        {
            if (columnIndex < 0 || columnIndex >= readInvariantMetadata.Fields.Count)
            {
                throw new XmlException(string.Format("Column index out of range reading {0} row index {1} = {2}", readInvariantMetadata.Name, rowCountRead, columnIndex));
            }
        }

        #endregion

        #region *** Binary values ***

        private static object ReadValueBinary(BinaryReader reader, FieldType dataType)
        {
            switch (dataType)
            {
                case FieldType.Boolean:
                    // Any non-zero byte reads as true.
                    return reader.ReadByte() != 0;

                case FieldType.Byte:
                    return reader.ReadByte();

                case FieldType.Int16:
                    // BinaryReader reads these numeric types little-endian.
                    return reader.ReadInt16();

                case FieldType.Int32:
                    return reader.ReadInt32();

                case FieldType.Single:
                    return reader.ReadSingle();

                case FieldType.Double:
                    return reader.ReadDouble();

                case FieldType.String:
                    {
                        // The byte count of the UTF-8 value, then its bytes
                        int length = checked((int)ReadBinaryUIntEncoded(reader, reader.ReadByte()));
                        byte[] bytes = new byte[length];
                        ReadBytesExactly(reader, bytes, 0, length);
                        // The decoder writes no byte order mark, and invalid byte sequences become
                        // replacement characters rather than throwing.
                        return _utf8Encoding.GetString(bytes);
                    }

                case FieldType.DateTime:
                    // The stored tick count itself, giving a DateTime of unspecified kind.
                    return new DateTime(reader.ReadInt64());

                case FieldType.Binary:
                    {
                        // Uses the same length prefix as strings, but returns the bytes as they
                        // are.
                        int length = checked((int)ReadBinaryUIntEncoded(reader, reader.ReadByte()));
                        byte[] bytes = new byte[length];
                        ReadBytesExactly(reader, bytes, 0, length);
                        return bytes;
                    }

                default:
                    throw new ArgumentOutOfRangeException("dataType", "Unexpected data type = " + dataType);
            }
        }

        /// <summary>
        /// BinaryReader.Read may return fewer bytes than asked, so this loops; 0 means the data
        /// ended early.
        /// </summary>
        private static void ReadBytesExactly(BinaryReader reader, byte[] buffer, int offset, int count)
        {
            while (count > 0)
            {
                int n = reader.Read(buffer, offset, count);
                if (n <= 0)
                {
                    throw new EndOfStreamException();
                }
                offset += n;
                count -= n;
            }
        }

        /// <summary>
        /// Reverses the day/time split of DBTableWriterXml.WriteBinaryTicksEncoded: bit 0 of the
        /// day field says whether a time part follows.
        /// </summary>
        private static long ReadBinaryTicksEncoded(BinaryReader reader)
        {
            int dayField = ReadBinaryIntEncoded(reader);
            // A day field of 5 is 2 days plus a time part, adding the ticks that follow to 2 *
            // TicksPerDay; a field of 4 is 2 days exactly.
            long ticks = (dayField >> 1) * TimeSpan.TicksPerDay;
            if ((dayField & 1) != 0)
            {
                ticks += unchecked((long)ReadBinaryULngEncoded(reader));
            }
            return ticks;
        }

        /// <summary>
        /// Reverses the zigzag mapping: even values are non-negative, odd ones negative.
        /// </summary>
        private static int ReadBinaryIntEncoded(BinaryReader reader)
        {
            uint unsignedValue = ReadBinaryUIntEncoded(reader, reader.ReadByte());
            if ((unsignedValue & 1U) != 0)
            {
                // Odd values map to negatives: 1 gives -1, 3 gives ~1 = -2, while 4 gives 2.
                return ~(int)(unsignedValue >> 1);
            }
            return (int)(unsignedValue >> 1);
        }

        /// <summary>
        /// 7 bits per byte, least significant group first; a set high bit means another byte follows.
        /// </summary>
        private static uint ReadBinaryUIntEncoded(BinaryReader reader, int firstByte)
        {
            // Bytes AC 02 give 0x2C | 2 << 7 = 44 + 256 = 300.
            uint value = (uint)(firstByte & 0x7F);
            int shift = 7;
            int b = firstByte;
            while ((b & 0x80) != 0)
            {
                // At most five bytes: a continuation bit on the fifth, when shift has reached 35,
                // throws.
                if (shift > 28)
                {
                    throw new InvalidDataException("Invalid encoded 32-bit value");
                }
                b = reader.ReadByte();
                value |= (uint)(b & 0x7F) << shift;
                shift += 7;
            }
            return value;
        }

        private static ulong ReadBinaryULngEncoded(BinaryReader reader)
        {
            // The same 7-bit groups as the 32-bit form, up to ten bytes, but this reads its own
            // first byte.
            ulong value = 0;
            int shift = 0;
            int b;
            do
            {
                if (shift > 63)
                {
                    throw new InvalidDataException("Invalid encoded 64-bit value");
                }
                b = reader.ReadByte();
                value |= (ulong)(b & 0x7F) << shift;
                shift += 7;
            }
            while ((b & 0x80) != 0);
            return value;
        }

        #endregion

        #region *** Text values ***

        private static XmlExportDataFormat ParseDataFormat(string value)
        {
            // The number is cast without a range check; ReadTableHeader and OpenContentStream
            // reject values they cannot handle.
            return (XmlExportDataFormat)int.Parse(value, NumberStyles.Integer, _formatProvider);
        }

        private static FieldType StringToFieldType(string value)
        {
            // Type names match exactly and in lower case; any other text throws.
            switch (value)
            {
                case "bool":
                    return FieldType.Boolean;
                case "uint8":
                    return FieldType.Byte;
                case "int16":
                    return FieldType.Int16;
                case "int32":
                    return FieldType.Int32;
                case "single":
                    return FieldType.Single;
                case "double":
                    return FieldType.Double;
                case "string":
                    return FieldType.String;
                case "datetime":
                    return FieldType.DateTime;
                case "binary":
                    return FieldType.Binary;
                default:
                    throw new XmlException("Unexpected field type = " + value);
            }
        }

        /// <summary>
        /// Reverses DBTableWriterXml.ValueToString.
        /// </summary>
        private static object StringToValue(string value, FieldType dataType)
        {
            switch (dataType)
            {
                case FieldType.Boolean:
                    switch (value)
                    {
                        case "1":
                            return true;
                        case "0":
                            return false;
                        default:
                            throw new FormatException("Unexpected Boolean value = " + value);
                    }

                case FieldType.Byte:
                    return byte.Parse(value, NumberStyles.Integer, _formatProvider);

                case FieldType.Int16:
                    return short.Parse(value, NumberStyles.Integer, _formatProvider);

                case FieldType.Int32:
                    return int.Parse(value, NumberStyles.Integer, _formatProvider);

                case FieldType.Single:
                    // NumberStyles.Float allows a sign, a decimal point and an exponent, as in
                    // "1.5E-3", but no thousands separators.
                    return float.Parse(value, NumberStyles.Float, _formatProvider);

                case FieldType.Double:
                    return double.Parse(value, NumberStyles.Float, _formatProvider);

                case FieldType.String:
                    return value;

                case FieldType.DateTime:
                    // Accepts a date alone, with time to the second, or with exactly three
                    // millisecond digits; anything else throws FormatException.
                    return DateTime.ParseExact(value, _xmlDateTimeFormats, _formatProvider, DateTimeStyles.None);

                case FieldType.Binary:
                    // Binary defaults and V1 binary cells are base64 text.
                    return Convert.FromBase64String(value);

                default:
                    throw new ArgumentOutOfRangeException("dataType", "Unexpected data type = " + dataType);
            }
        }

        private static Func<object, object> CreateValueConverter(FieldType outputType)
        {
            Type type = RecordData.FieldTypeToType(outputType);
            // A boxed short 5 becomes a boxed int 5; a value outside the target type's range
            // throws OverflowException.
            return value => Convert.ChangeType(value, type, _formatProvider);
        }

        private static void CheckStartElement(XmlReader reader, string name)
        {
            // Only the local name is compared, so a namespace prefix makes no difference.
            if (reader.NodeType != XmlNodeType.Element || reader.LocalName != name)
            {
                throw new XmlException(string.Format("Expected element {0}, found {1} {2}", name, reader.NodeType, reader.LocalName));
            }
        }

        #endregion

        #region Variables

        /// <summary>
        /// Invariant culture makes numbers and dates parse the same on every machine.
        /// </summary>
        private static readonly IFormatProvider _formatProvider = CultureInfo.InvariantCulture;
        /// <summary>
        /// Used only for decoding, so the missing byte order mark matters only if it is ever used
        /// to encode.
        /// </summary>
        private static readonly Encoding _utf8Encoding = new UTF8Encoding(false);
        /// <summary>
        /// The backslashes make '/', ':' and '.' literal, so the culture's own date and time
        /// separators never apply.
        /// </summary>
        private static readonly string[] _xmlDateTimeFormats = { @"yyyy\/MM\/dd", @"yyyy\/MM\/dd HH\:mm\:ss", @"yyyy\/MM\/dd HH\:mm\:ss\.fff" };

        #endregion
    }
}
