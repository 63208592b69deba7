/*
 * Holds the element and attribute names of the metadata XML, and the ASCII85 alphabet and
 * zero-block character that XmlExport.OpenContentStream passes to its ASCII85 content stream. It
 * also provides a strict ASCII encoding for that stream and a helper that picks how many
 * characters of a value to check for overflow. All members are static and keep no state.
 */
using System;
using System.Text;

namespace DalneTor.Metadata.Serialization {

	/// <summary>
	/// This class contains various constants used in the metadata XML serialization.
	/// </summary>
	internal static class XmlConstants {

		#region XML Layout Constants

		/// <summary>
		/// Except the root, names are single letters. An attribute name only has to be unique
		/// within its element, so "n" and "f" recur. Element and attribute names never clash even
		/// when equal, such as "i".
		/// </summary>
		public const string ElementDatabase = "database";
			public const string AttributeDatabaseMode = "m";
			public const string AttributeDatabaseFormat = "f";

		public const string ElementTable = "t";
			public const string AttributeTableName = "n";
			public const string AttributeTableFormat = "f";

		public const string ElementColumn = "c";
			public const string AttributeColumnIndex = "i";
			public const string AttributeColumnName = "n";
			public const string AttributeColumnDataType = "t";
			public const string AttributeColumnDefaultValue = "d";
			public const string AttributeColumnLength = "l";
			public const string AttributeColumnIsInPrimaryKey = "k";

		public const string ElementIndex = "i";
			public const string AttributeIndexName = "n";
			public const string AttributeIndexFillFactor = "f";

		public const string ElementIndexKeyField = "k";
		public const string ElementIndexIncludeField = "f";
			public const string AttributeIndexFieldColumnIndex = "c";

		public const string ElementRow = "r";
		public const string ElementCell = "d";
			public const string AttributeCellIndex = "i";
			public const string AttributeCellValue = "v";

		#endregion

		/// <summary>
		/// Overflow here follows the checked or unchecked setting the project is compiled with.
		/// </summary>
		public static int Int32Sub(int a, int b) {
			return a - b;
		}

		public static int Int32Add(int a, int b) {
			return a + b;
		}

		public static Encoding GetAsciiEncoding() {
			return CreateAsciiEncoding();
		}

		/// <summary>
		/// Exception fallbacks make any non-ASCII character or byte throw instead of being silently
		/// replaced with a substitute.
		/// </summary>
		private static Encoding CreateAsciiEncoding() {
			return Encoding.GetEncoding(Encoding.ASCII.CodePage, EncoderFallback.ExceptionFallback, DecoderFallback.ExceptionFallback);
		}

		/// <summary>
		/// Returns the amount of characters to check for the overflow.
		/// </summary>
		/// <param name="inputInvariantMetadataField">Field invariat metadata for the input column.</param>
		/// <param name="outputInvariantMetadata">Record metadata for the output data.</param>
		/// <param name="outputColumnIndex">The index of the column in the output data.</param>
		/// <param name="overflowStrategy">Strategy to follow if overflow happens.</param>
		public static int GetMetadataLengthToCheckForOverflow(FieldInvariantMetadata inputInvariantMetadataField, RecordInvariantMetadata outputInvariantMetadata, int outputColumnIndex, XmlExportOverflowStrategy overflowStrategy) {
			switch (overflowStrategy) {
				// Truncate checks against the output column's length, or 0 when the output column
				// index is negative.
				case XmlExportOverflowStrategy.Truncate:
					return ((outputColumnIndex >= 0) ? outputInvariantMetadata.Fields[outputColumnIndex].Length : 0);
				case XmlExportOverflowStrategy.Ignore:
					return 0;
				// Any other strategy uses the tighter of the two lengths, with a non-positive
				// length meaning no limit. Input 50 and output 30 give 30, input 0 and output 30
				// give 30, and a negative output index leaves input 50.
				default: {
					int inputLength = inputInvariantMetadataField.Length;
					if (outputColumnIndex >= 0) {
						int outputLength = outputInvariantMetadata.Fields[outputColumnIndex].Length;
						if (outputLength > 0) {
							inputLength = (inputLength <= 0) ? outputLength : Math.Min(inputLength, outputLength);
						}
					}
					return inputLength;
				}
			}
		}

		public const int MaxColumnsPerTable = 4096;
		public const int MaxFieldsPerIndex = 4096;

		private const string _ascii85Chars = "!#$%()*+,-./0123456789:;=?@ABCDEFGHIJKLMNOPQRSTUVWXYZ[]_abcdefghijklmnopqrstuvwxyz{|}";
		public static readonly char[] Ascii85CharTable = _ascii85Chars.ToCharArray();
		public const char Ascii85ZeroBlockChar = '~';
	}

}
