using System;
using System.Collections.Generic;
using System.Data;
using DalneTor.Metadata;

namespace DalneTor.Data
{
	/// <summary>
	/// Provides the ability to read a <see cref="DataTable"/> into an array
	/// of objects, notably data bound to a <see cref="RecordInvariantMetadata"/>.
	/// </summary>
	
	public sealed class DataTableToObject
	{
		readonly DataTable _dataTable;
		readonly RecordInvariantMetadata _invariantMetadata;
		readonly int[] _fieldMetadataIndex;  // field index in RecordInvariantMetadata
		readonly int[] _fieldDataTableIndex; // field index in data table
		readonly bool[] _fieldIsBooleanString; // boolean in database, string in memory


		/// <summary>
		/// Initializes a new instance of the <see cref="DataTableToObject"/>
		/// class.
		/// </summary>
		/// <param name="dataTable">
		/// The <see cref="DataTable"/> object whose columns will be
		/// read.
		/// </param>
		/// <param name="invariantMetadata">
		/// The <see cref="RecordInvariantMetadata"/> object specifying the structure of the
		/// <see cref="RecordData"/> object that will receive the data record content.
		/// </param>
		/// <exception cref="ArgumentNullException">
		/// Either <paramref name="dataTable"/> or <paramref name="invariantMetadata"/>
		/// is a <c>null</c> reference (<c>Nothing</c> in Visual Basic).
		/// </exception>
		
		public
		DataTableToObject (DataTable dataTable, RecordInvariantMetadata invariantMetadata) :
			this (dataTable, invariantMetadata, null)
		{
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="DataTableToObject"/>
		/// class.
		/// </summary>
		/// <param name="dataTable">
		/// The <see cref="DataTable"/> object whose columns will be
		/// read.
		/// </param>
		/// <param name="invariantMetadata">
		/// The <see cref="RecordInvariantMetadata"/> object specifying the structure of the
		/// <see cref="RecordData"/> object that will receive the data record content.
		/// </param>
		/// <param name="metadataFieldIndexes">
		/// A sequence of field indexes in <see cref="RecordInvariantMetadata"/> or
		/// <c>null</c>
		/// (<c>Nothing</c> in Visual Basic) to read all fields.
		/// </param>
		/// <exception cref="ArgumentNullException">
		/// Either <paramref name="dataTable"/> or <paramref name="invariantMetadata"/>
		/// is a <c>null</c> reference (<c>Nothing</c> in Visual Basic).
		/// </exception>
		
		public
		DataTableToObject (DataTable dataTable, RecordInvariantMetadata invariantMetadata,
			IEnumerable<int> metadataFieldIndexes)
		{
			if (dataTable == null)
				throw new ArgumentNullException ("dataTable");
			if (invariantMetadata == null)
				throw new ArgumentNullException ("invariantMetadata");
			_dataTable = dataTable;
			_invariantMetadata = invariantMetadata;

			var fields = invariantMetadata.Fields;
			var metadataFieldIndexSet = RecordDataDB.GetMetadataFieldIndexSet (fields, metadataFieldIndexes);
			var fieldCount = fields.Count;
			// Sized for every metadata field since each can match at most one column; trimmed
			// after the loop.
			_fieldMetadataIndex = new int[fieldCount];
			_fieldDataTableIndex = new int[fieldCount];
			_fieldIsBooleanString = new bool[fieldCount];

			var resultFieldIndex = 0;
			var typeofString = typeof (String);

			for (int metaFieldIndex = 0; metaFieldIndex < fieldCount; metaFieldIndex++) {
				if (metadataFieldIndexSet == null || metadataFieldIndexSet.Contains (metaFieldIndex)) {
					var fmeta = fields [metaFieldIndex];
					// Lookup goes by metadata field, so each field binds to at most one column and
					// unmatched fields are simply skipped.
					var dataSetOrdinal = _dataTable.Columns.IndexOf (fmeta.Name);

					if (dataSetOrdinal >= 0) {
						_fieldMetadataIndex [resultFieldIndex] = metaFieldIndex;
						_fieldDataTableIndex [resultFieldIndex] = dataSetOrdinal;
						_fieldIsBooleanString [resultFieldIndex] = false;

						// Additional performance tweak: setup to interpret some frequent
						// dataset field strings as a metadata boolean fields.

						if (fmeta.DataType == FieldType.Boolean &&
							_dataTable.Columns [dataSetOrdinal].DataType == typeofString) {
							_fieldIsBooleanString [resultFieldIndex] = true;
						}
						resultFieldIndex++;
					}
				}
			}

			// Adjust length of arrays as needed
			Array.Resize (ref _fieldMetadataIndex, resultFieldIndex);
			Array.Resize (ref _fieldDataTableIndex, resultFieldIndex);
			Array.Resize (ref _fieldIsBooleanString, resultFieldIndex);
		}


		/// <summary>
		/// Moves the content of a <see cref="DataRow"/> object from a
		/// <see cref="DataTable"/> by row index into a <see cref="RecordData"/> object.
		/// </summary>
		/// <param name="fromRowIndex">
		/// The row index of the source <see cref="DataRow"/>.
		/// </param>
		/// <param name="toRecordData">
		/// A <see cref="RecordData"/> object that will receive the data from the
		/// specified <see cref="DataRow"/>.
		/// </param>
		/// <exception cref="ArgumentNullException">
		/// <paramref name="toRecordData"/> is a <c>null</c> reference
		/// (<c>Nothing</c> in Visual Basic).
		/// </exception>
		/// <exception cref="ArgumentException">
		/// <paramref name="toRecordData"/> has incompatible metadata.
		/// </exception>
		
		public void
		MoveDataRowToObject (int fromRowIndex, RecordData toRecordData)
		{
			// An out-of-range row index throws from the Rows indexer before any field is copied.
			MoveDataRowToObject (_dataTable.Rows [fromRowIndex], toRecordData);
		}


		/// <summary>
		/// Moves the content of a <see cref="DataRow"/> object from a
		/// <see cref="DataTable"/> into a <see cref="RecordData"/> object.
		/// </summary>
		/// <param name="fromDataRow">
		/// The source <see cref="DataRow"/>.
		/// </param>
		/// <param name="toRecordData">
		/// A <see cref="RecordData"/> object that will receive the data from the
		/// specified <see cref="DataRow"/>.
		/// </param>
		/// <exception cref="ArgumentNullException">
		/// Either <paramref name="fromDataRow"/> or <paramref name="toRecordData"/>
		/// is a <c>null</c> reference (<c>Nothing</c> in Visual Basic).
		/// </exception>
		/// <exception cref="ArgumentException">
		/// <paramref name="toRecordData"/> has incompatible metadata.
		/// </exception>
		
		public void
		MoveDataRowToObject (DataRow fromDataRow, RecordData toRecordData)
		{
			if (fromDataRow == null)
				throw new ArgumentNullException ("fromDataRow");
			if (toRecordData == null)
				throw new ArgumentNullException ("toRecordData");

			if (!ReferenceEquals (_invariantMetadata, toRecordData.InvariantMetadata))
				throw new ArgumentException ("Incompatible record type", "toRecordData");

			for (int index = 0; index < _fieldMetadataIndex.Length; index++) {
				var dataSetIndex = _fieldDataTableIndex [index];

				// Null cells, including DBNull, receive the metadata default value rather than
				// being passed to SetValue.
				if (fromDataRow.IsNull (dataSetIndex)) {
					toRecordData.SetDefaultValue (_fieldMetadataIndex [index]);
				} else {
					var value = fromDataRow [dataSetIndex];

					// Tweak to automatically interpat some frequent boolean representations
					if (_fieldIsBooleanString [index]) {
						bool parsed;
						// A string that fails to parse becomes false instead of throwing.
						value = DBFormattingInternal.TryParseBoolean ((string) value, out parsed) && parsed;
					}
					toRecordData.SetValue (_fieldMetadataIndex [index], value);
				}
			}
		}


		/// <summary>
		/// Gets an array of <see cref="RecordData"/> objects with all <see cref="DataRow"/>
		/// records from the specified <see cref="DataTable"/>.
		/// </summary>
		/// <param name="dataTable">
		/// The source <see cref="DataTable"/> whose columns will be read.
		/// </param>
		/// <param name="invariantMetadata">
		/// The <see cref="RecordInvariantMetadata"/> object specifying the structure of
		/// the <see cref="RecordData"/> objects that will receive the data record content.
		/// </param>
		/// <returns>
		/// An array of <see cref="RecordData"/> objects with all <see cref="DataRow"/>
		/// records.
		/// </returns>
		/// <exception cref="ArgumentNullException"><paramref name="dataTable"/>
		/// or <paramref name="invariantMetadata"/> is a <c>null</c> reference
		/// (<c>Nothing</c> in Visual Basic).
		/// </exception>
		
		public static RecordData[]
		ReadAll (DataTable dataTable, RecordInvariantMetadata invariantMetadata)
		{
			return ReadAll (dataTable, invariantMetadata, null);
		}


		/// <summary>
		/// Gets an array of <see cref="RecordData"/> objects with all <see cref="DataRow"/>
		/// records from the specified <see cref="DataTable"/>.
		/// </summary>
		/// <param name="dataTable">
		/// The source <see cref="DataTable"/> whose columns will be read.
		/// </param>
		/// <param name="invariantMetadata">
		/// The <see cref="RecordInvariantMetadata"/> object specifying the structure of
		/// the <see cref="RecordData"/> objects that will receive the data record content.
		/// </param>
		/// <param name="metadataFieldIndexes">
		/// A sequence of field indexes in <see cref="RecordInvariantMetadata"/> or
		/// <c>null</c>
		/// (<c>Nothing</c> in Visual Basic) to read all fields.
		/// </param>
		/// <returns>
		/// An array of <see cref="RecordData"/> objects with all <see cref="DataRow"/>
		/// records.
		/// </returns>
		/// <exception cref="ArgumentNullException"><paramref name="dataTable"/>
		/// or <paramref name="invariantMetadata"/> is a <c>null</c> reference
		/// (<c>Nothing</c> in Visual Basic).
		/// </exception>
		
		public static RecordData[]
		ReadAll (DataTable dataTable, RecordInvariantMetadata invariantMetadata,
			IEnumerable<int> metadataFieldIndexes)
		{
			var rowCount = dataTable.Rows.Count;
			var result = new RecordData[rowCount];

			// With zero rows the adapter is never built, so an empty table returns an empty array
			// without column matching.
			if (rowCount > 0) {
				var adapter = new DataTableToObject (dataTable, invariantMetadata, metadataFieldIndexes);

				for (int rowIndex = 0; rowIndex < rowCount; rowIndex++) {
					var recordData = new RecordData (invariantMetadata);
					adapter.MoveDataRowToObject (rowIndex, recordData);
					result [rowIndex] = recordData;
				}
			}

			return result;
		}


		/// <summary>
		/// Collects the values in a <see cref="DataTable"/> of a specific named field
		/// into an array.
		/// </summary>
		/// <param name="dataTable">
		/// The source <see cref="DataTable"/> whose columns will be read.
		/// </param>
		/// <param name="fieldName">
		/// The on-row field name to read, which must be of a type compatible with
		/// <typeparamref name="T"/> (otherwise, a cast exception will occur).
		/// </param>
		/// <returns>
		/// An array of the values in the field.
		/// </returns>
		/// <exception cref="ArgumentNullException">
		/// Either <paramref name="dataTable"/> or <paramref name="fieldName"/> is
		/// a <c>null</c> reference (<c>Nothing</c> in Visual Basic).
		/// </exception>
		/// <exception cref="ArgumentException">
		/// There is no column of the specified name in the specified data table.
		/// </exception>
		/// <exception cref="InvalidCastException">
		/// The value in one of the cells does not hold data of a type compatible
		/// with <typeparamref name="T"/>.
		/// </exception>
		
		public static T[]
		ReadAll<T> (DataTable dataTable, string fieldName)
		{
			var rowCount = dataTable.Rows.Count;
			var result = new T[rowCount];

			// Cells are unboxed directly, so a DBNull cell throws InvalidCastException for value
			// types and for most reference types.
			for (int rowIndex = 0; rowIndex < rowCount; rowIndex++)
				result [rowIndex] = (T) dataTable.Rows [rowIndex] [fieldName];

			return result;
		}
	}
}
