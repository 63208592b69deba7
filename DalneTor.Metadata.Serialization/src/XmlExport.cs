using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Xml;

namespace DalneTor.Metadata.Serialization {
	/// <summary>
	/// Provides static methods for writing metadata as XML.
	/// </summary>
	public static class XmlExport {

		#region Copy between readers and writers

		/// <summary>
		/// Transfers all data from <see cref="IDBReader"/> to <see cref="IDBWriter"/>.
		/// This method does not close any objects, the caller is responsible for
		/// closing all objects.
		/// </summary>
		/// <param name="reader">The reader to use for getting all data.</param>
		/// <param name="writer">The writer to use for writing all data.</param>
		public static void WriteDatabase(IDBReader reader, IDBWriter writer) {
			if (reader == null)
				throw new ArgumentNullException("reader");
			if (writer == null)
				throw new ArgumentNullException("writer");

			// The header is written even when the reader yields no tables.
			writer.WriteHeader();

			for (; ; ) {
				// A null table reader ends the database. Each table reader is disposed once its
				// table is written, including when WriteTable throws.
				using (IDBTableReader tableReader = reader.GetNextTable()) {
					if (tableReader == null)
						break;
					writer.WriteTable(tableReader);
				}
			}
		}

		/// <summary>
		/// Transfers all data from <see cref="IDBTableReader"/> to <see cref="IDBTableWriter"/>.
		/// </summary>
		/// <param name="tableReader">The table reader to use for getting all data.</param>
		/// <param name="tableWriter">The table writer to use for writing all data.</param>
		public static void WriteTable(IDBTableReader tableReader, IDBTableWriter tableWriter) {
			if (tableReader == null)
				throw new ArgumentNullException("tableReader");
			if (tableWriter == null)
				throw new ArgumentNullException("tableWriter");

			RecordInvariantMetadata invariantMetadata = tableReader.InvariantMetadata;
			if (invariantMetadata == null)
				throw new InvalidOperationException("Table reader returned null metadata");

			int[] inMetadataFieldIndexes = tableReader.FieldIndexes;

			// write header
			tableWriter.WriteHeader(invariantMetadata, inMetadataFieldIndexes);

			// write rows
			for (; ; ) {
				// A null row ends the table. The footer is written even when the table has no
				// rows.
				RecordData row = tableReader.GetNextRow();
				if (row == null)
					break;
				tableWriter.WriteRow(row);
			}

			// write footer
			tableWriter.WriteFooter();
		}
		#endregion

		internal static Stream OpenContentStream(XmlWriter writer, XmlExportDataFormat dataFormat) {
			if (writer == null)
				throw new ArgumentNullException("writer");

			switch (dataFormat) {
				case XmlExportDataFormat.ASCII85:
					// Characters from the encoder pass through strict ASCII, so a non-ASCII
					// character throws instead of reaching the XML.
					return new Utilities.EncodingStream(new XmlWriterEncodingContentStream(writer, XmlConstants.GetAsciiEncoding()), new Utilities.Ascii85Encoding(XmlConstants.Ascii85CharTable, XmlConstants.Ascii85ZeroBlockChar), DalneTor.Utilities.EncodingMode.Encode, XmlConstants.GetAsciiEncoding(), 0);
				default:
					// Other values from 1 to 3 fall through to Base64 content. Zero, negatives and
					// values of 4 or more throw.
					if (((int) dataFormat) <= 0 || ((int) dataFormat) >= 4)
						throw new ArgumentOutOfRangeException("dataFormat", "Unexpected data format = " + dataFormat.ToString());
					break;
			}

			return new XmlWriterBase64ContentStream(writer);
		}

	}
}
