using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Threading.Tasks;
using DalneTor.Metadata;

namespace DalneTor.Data
{
	/// <summary>
	/// Used to read a record from a <see cref="IDataReader"/> into an object, notably
	/// data bound to a <see cref="RecordInvariantMetadata"/>.
	/// </summary>
	
	public sealed class DataReaderToObject
	{
		// Instances of this class always fetch the same fields from a data reader.
		// In order to make the object construction as fast as possible, an
		// instance of this class gets itself ready to do that task efficiently.
		// In particuar, delegates must be created once per object, no more
		// and no less. They can be efficiently reused for each data record.
		delegate void FieldTransferFunc(
			int fieldDataRecordIndex, RecordData toRecordData, int fieldMetadataIndex);

		readonly IDataRecord _dataRecord;     // the data reader being accessed
		readonly RecordInvariantMetadata _invariantMetadata; // to check assigned data fields
		readonly int[] _fieldDataReaderIndex; // field index in data reader
		readonly int[] _fieldMetadataIndex;   // field index in RecordInvariantMetadata
		readonly FieldTransferFunc[] _fieldTransferFuncs;


		/// <summary>
		/// Initializes a new instance of the <see cref="DataReaderToObject"/>
		/// class.
		/// </summary>
		/// <param name="dataRecord">
		/// The <see cref="IDataRecord"/> object whose columns will be
		/// read.
		/// </param>
		/// <param name="invariantMetadata">
		/// The <see cref="RecordInvariantMetadata"/> object specifying the structure of the
		/// <see cref="RecordData"/> object that will receive the data record content.
		/// </param>
		/// <exception cref="ArgumentNullException">
		/// Either <paramref name="dataRecord"/> or <paramref name="invariantMetadata"/>
		/// is a <c>null</c> reference (<c>Nothing</c> in Visual Basic).
		/// </exception>
		
		public
		DataReaderToObject (IDataRecord dataRecord, RecordInvariantMetadata invariantMetadata) :
			this (dataRecord, invariantMetadata, null)
		{
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="DataReaderToObject"/>
		/// class.
		/// </summary>
		/// <param name="dataRecord">
		/// The <see cref="IDataRecord"/> object whose columns will be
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
		/// Either <paramref name="dataRecord"/> or <paramref name="invariantMetadata"/>
		/// is a <c>null</c> reference (<c>Nothing</c> in Visual Basic).
		/// </exception>
		
		public
		DataReaderToObject (IDataRecord dataRecord, RecordInvariantMetadata invariantMetadata, IEnumerable<int> metadataFieldIndexes)
		{
			if (dataRecord == null)
				throw new ArgumentNullException ("dataRecord");
			if (invariantMetadata == null)
				throw new ArgumentNullException ("invariantMetadata");
			_dataRecord = dataRecord;
			_invariantMetadata = invariantMetadata;

			var fields = invariantMetadata.Fields;
			// A null result from GetMetadataFieldIndexSet means every metadata field is read; the
			// loop below tests for that case.
			var metadataFieldIndexSet = RecordDataDB.GetMetadataFieldIndexSet (fields, metadataFieldIndexes);
			var fieldCount = fields.Count;
			// Matching ignores case, so a column "NAME" binds to a field "Name". Two metadata
			// fields differing only by case would make Add throw.
			var metaNameIndexDict = new Dictionary<string, int> (fieldCount, StringComparer.OrdinalIgnoreCase);

			for (int metaFieldIndex = 0; metaFieldIndex < fieldCount; metaFieldIndex++) {
				if (metadataFieldIndexSet == null || metadataFieldIndexSet.Contains (metaFieldIndex)) {
					var fmeta = fields [metaFieldIndex];
					metaNameIndexDict.Add (fmeta.Name, metaFieldIndex);
				}
			}

			var fieldAssigned = new bool[fieldCount];
			var dataReaderFieldCount = _dataRecord.FieldCount;
			// At most one entry per metadata field can be filled, and never more than the reader
			// has columns, so this is an upper bound; the arrays are trimmed to the real count
			// after the loop.
			var resultFieldCount = Math.Min (dataReaderFieldCount, metaNameIndexDict.Count);
			_fieldDataReaderIndex = new int[resultFieldCount];
			_fieldMetadataIndex = new int[resultFieldCount];
			_fieldTransferFuncs = new FieldTransferFunc[resultFieldCount];

			int resultIndex = 0;

			// Columns are visited in reader order, so when a name repeats, the first column with
			// that name wins and later ones are skipped.
			for (int dataReaderIndex = 0; dataReaderIndex < dataReaderFieldCount; dataReaderIndex++) {
				var name = _dataRecord.GetName (dataReaderIndex);
				int metaFieldIndex;

				if (metaNameIndexDict.TryGetValue (name, out metaFieldIndex)) {
					// Without this check a repeated column name would add a second entry for the
					// same field and overwrite the earlier value on every row.
					if (fieldAssigned [metaFieldIndex])
						continue; // To handle queries with same name multiple times

					fieldAssigned [metaFieldIndex] = true;

					// For a duplicate field name in query, we only use the first column.
					// We also create delegates only where these are needed.
					var fmeta = fields [metaFieldIndex];
					_fieldDataReaderIndex [resultIndex] = dataReaderIndex;
					_fieldMetadataIndex [resultIndex] = metaFieldIndex;

					// Additional performance tweak: produce more efficient delegates
					// for some frequent type combinations (e.g., database to serve).

					if (fmeta.Security == null) {
						// GetFieldType is read once here rather than per row; the chosen delegate
						// assumes the column type stays the same for every record.
						var drType = dataRecord.GetFieldType (dataReaderIndex);

						switch (fmeta.DataType) {
						case FieldType.Boolean:
							if (drType == typeof (bool))
								_fieldTransferFuncs [resultIndex] = TransferBooleanNoSecurity;
							else if (drType == typeof (string)) // e.g., OLE DB
								_fieldTransferFuncs [resultIndex] = TransferBooleanStringNoSecurity;
							break;

						case FieldType.Byte:
							if (drType == typeof (byte))
								_fieldTransferFuncs [resultIndex] = TransferByteNoSecurity;
							break;

						case FieldType.Int16:
							if (drType == typeof (Int16))
								_fieldTransferFuncs [resultIndex] = TransferInt16NoSecurity;
							break;

						case FieldType.Int32:
							if (drType == typeof (Int32))
								_fieldTransferFuncs [resultIndex] = TransferInt32NoSecurity;
							break;

						case FieldType.Single:
							if (drType == typeof (Single))
								_fieldTransferFuncs [resultIndex] = TransferSingleNoSecurity;
							break;

						case FieldType.Double:
							if (drType == typeof (Double))
								_fieldTransferFuncs [resultIndex] = TransferDoubleNoSecurity;
							break;

						case FieldType.String:
							if (drType == typeof (String))
								_fieldTransferFuncs [resultIndex] = TransferStringNoSecurity;
							break;

                        case FieldType.DateTime:
                            if (drType == typeof (DateTime)) {
                                _fieldTransferFuncs [resultIndex] = TransferDateTimeNoSecurity;
                            }
                            break;

						case FieldType.Binary:
							if (drType == typeof (Byte[]))
								_fieldTransferFuncs [resultIndex] = TransferBinaryNoSecurity;
							break;
						}
					}

					// Only advanced for matched columns, so entries 0..resultIndex-1 stay packed
					// and aligned across the three arrays.
					resultIndex++;
				}
			}

			// Adjust length of arrays as needed
			Array.Resize (ref _fieldDataReaderIndex, resultIndex);
			// The three arrays must keep the same length because MoveDataReaderToObject indexes
			// them in parallel.
			Array.Resize (ref _fieldMetadataIndex, resultIndex);
			Array.Resize (ref _fieldTransferFuncs, resultIndex);
		}


		/// <summary>
		/// Gets a <see cref="RecordData"/> object with a result set record.
		/// This method assumes the caller has already positioned the
		/// <see cref="IDataReader"/> object on a record (for example, by calling
		/// its <see cref="IDataReader.Read"/> method).
		/// </summary>
		/// <returns>
		/// A <see cref="RecordData"/> object whose content has been populated with a
		/// result set record.
		/// </returns>
		/// <exception cref="ArgumentNullException">
		/// <paramref name="toRecordData"/> is a <c>null</c> reference
		/// (<c>Nothing</c> in Visual Basic).
		/// </exception>
		/// <exception cref="ArgumentException">
		/// <paramref name="toRecordData"/> has incompatible metadata.
		/// </exception>
		
		public void
		MoveDataReaderToObject (RecordData toRecordData)
		{
			if (toRecordData == null)
				throw new ArgumentNullException ("toRecordData");

			// Metadata must be the same instance, not merely equal, because field indexes were
			// resolved against this exact object.
			if (!ReferenceEquals (_invariantMetadata, toRecordData.InvariantMetadata))
				throw new ArgumentException ("Incompatible record type", "toRecordData");

			for (int index = 0; index < _fieldDataReaderIndex.Length; index++) {
				var dataReaderIndex = _fieldDataReaderIndex [index];
				var metadataIndex = _fieldMetadataIndex [index];

				// DBNull is tested before any delegate runs, so the typed getters never see a null
				// value; such fields get the metadata default.
				if (_dataRecord.IsDBNull (dataReaderIndex)) {
					toRecordData.SetDefaultValue (metadataIndex);
				} else if (_fieldTransferFuncs [index] != null) {
					_fieldTransferFuncs [index] (dataReaderIndex, toRecordData, metadataIndex);
				} else {
					// Inefficient but general
					var value = _dataRecord [dataReaderIndex];
					toRecordData.SetValue (metadataIndex, value);
				}
			}
		}


#region Optimized field transfer delegate methods

		void
		TransferBooleanNoSecurity (int dataRecordIndex, RecordData toRecordData, int metadataIndex)
		{
			var value = _dataRecord.GetBoolean (dataRecordIndex);
			toRecordData.SetBoolean (metadataIndex, value);
		}


		void
		TransferBooleanStringNoSecurity (
			int dataRecordIndex, RecordData toRecordData, int metadataIndex)
		{
			var boolStr = _dataRecord.GetString (dataRecordIndex);
			// A string that fails to parse becomes false rather than throwing; only a successful
			// parse yielding true stores true.
			bool parsed, value = DBFormattingInternal.TryParseBoolean (boolStr, out parsed) && parsed;
			toRecordData.SetBoolean (metadataIndex, value);
		}


		void
		TransferByteNoSecurity (int dataRecordIndex, RecordData toRecordData, int metadataIndex)
		{
			var value = _dataRecord.GetByte (dataRecordIndex);
			toRecordData.SetByte (metadataIndex, value);
		}


		void
		TransferInt16NoSecurity (int dataRecordIndex, RecordData toRecordData, int metadataIndex)
		{
			var value = _dataRecord.GetInt16 (dataRecordIndex);
			toRecordData.SetInt16 (metadataIndex, value);
		}


		void
		TransferInt32NoSecurity (int dataRecordIndex, RecordData toRecordData, int metadataIndex)
		{
			var value = _dataRecord.GetInt32 (dataRecordIndex);
			toRecordData.SetInt32 (metadataIndex, value);
		}


		void
		TransferSingleNoSecurity (int dataRecordIndex, RecordData toRecordData, int metadataIndex)
		{
			var value = _dataRecord.GetFloat (dataRecordIndex);
			toRecordData.SetSingle (metadataIndex, value);
		}


		void
		TransferDoubleNoSecurity (int dataRecordIndex, RecordData toRecordData, int metadataIndex)
		{
			var value = _dataRecord.GetDouble (dataRecordIndex);
			toRecordData.SetDouble (metadataIndex, value);
		}


		void
		TransferStringNoSecurity (int dataRecordIndex, RecordData toRecordData, int metadataIndex)
		{
			var value = _dataRecord.GetString (dataRecordIndex);
			toRecordData.SetString (metadataIndex, value);
		}


		void
		TransferDateTimeNoSecurity (int dataRecordIndex, RecordData toRecordData, int metadataIndex)
		{
			var value = _dataRecord.GetDateTime (dataRecordIndex);
			toRecordData.SetDateTime (metadataIndex, value);
		}


		void
		TransferBinaryNoSecurity (int dataRecordIndex, RecordData toRecordData, int metadataIndex)
		{
			byte[] buffer = null;
			// A null buffer asks the reader only for the total length of the field, so the
			// exact-size array can be allocated before copying.
			long length = _dataRecord.GetBytes (dataRecordIndex, 0L, buffer, 0, 0);

			// A negative length or one above Int32.MaxValue cannot be held in a single byte array,
			// so it is rejected before allocation.
			if (length < 0L || length > Int32.MaxValue) {
				throw new InvalidOperationException (string.Format (
					"Unsupported binary field length = {0}", length));
			}

			int lengthInt = (int) length;
			buffer = new byte[lengthInt];
			var length2 = _dataRecord.GetBytes (dataRecordIndex, 0L, buffer, 0, lengthInt);

			// A short read would leave trailing zero bytes in the buffer, so any mismatch with the
			// reported length is treated as a failure.
			if (length2 != length) {
				throw new InvalidOperationException (string.Format (
					"Binary read failed (expected {0}, read {1})", length, length2));
			}

			toRecordData.SetBinary (metadataIndex, buffer);
		}

#endregion


		/// <summary>
		/// Gets an array of <see cref="RecordData"/> objects with all result
		/// set records from the specified data record IDictionary.
		/// </summary>
		/// <param name="dataReader">
		/// The <see cref="IDataReader"/> object whose columns will be read.
		/// </param>
		/// <param name="invariantMetadata">
		/// The <see cref="RecordInvariantMetadata"/> object specifying the structure of the
		/// <see cref="RecordData"/> objects that will receive the data record content.
		/// </param>
		/// <returns>
		/// An array of <see cref="RecordData"/> objects with all result
		/// set records.
		/// </returns>
		/// <exception cref="ArgumentNullException">
		/// Either <paramref name="dataReader"/> or <paramref name="invariantMetadata"/>
		/// is a <c>null</c> reference (<c>Nothing</c> in Visual Basic).
		/// </exception>
		/// <remarks>
		/// This method reads at most one result set from the <see cref="IDataReader"/>.
		/// </remarks>
		
		public static RecordData[]
		ReadAll (IDataReader dataReader, RecordInvariantMetadata invariantMetadata)
		{
			return ReadAll (dataReader, invariantMetadata, null);
		}


		/// <summary>
		/// Gets a <see cref="Task"/> object that will produce an array of
		/// <see cref="RecordData"/> objects with all result set records from the
		/// specified data record IDictionary.
		/// </summary>
		/// <param name="dataReader">
		/// The <see cref="DbDataReader"/> object whose columns will be read.
		/// </param>
		/// <param name="invariantMetadata">
		/// The <see cref="RecordInvariantMetadata"/> object specifying the structure of the
		/// <see cref="RecordData"/> objects that will receive the data record content.
		/// </param>
		/// <returns>
		/// A <see cref="Task"/> object that will produce an array of
		/// <see cref="RecordData"/> objects with all result set records.
		/// </returns>
		/// <exception cref="ArgumentNullException">
		/// Either <paramref name="dataReader"/> or <paramref name="invariantMetadata"/>
		/// is a <c>null</c> reference (<c>Nothing</c> in Visual Basic).
		/// </exception>
		/// <remarks>
		/// This method reads at most one result set from the <see cref="DbDataReader"/>.
		/// </remarks>
		
		public static Task<RecordData[]>
		ReadAllAsync (DbDataReader dataReader, RecordInvariantMetadata invariantMetadata)
		{
			return ReadAllAsync (dataReader, invariantMetadata, null);
		}


		/// <summary>
		/// Gets an array of <see cref="RecordData"/> objects with all result
		/// set records from the specified data record IDictionary.
		/// </summary>
		/// <param name="dataReader">
		/// The <see cref="IDataReader"/> object whose columns will be read.
		/// </param>
		/// <param name="invariantMetadata">
		/// The <see cref="RecordInvariantMetadata"/> object specifying the structure of the
		/// <see cref="RecordData"/> objects that will receive the data record content.
		/// </param>
		/// <param name="metadataFieldIndexes">
		/// A sequence of field indexes in <see cref="RecordInvariantMetadata"/> or
		/// <c>null</c>
		/// (<c>Nothing</c> in Visual Basic) to read all fields.
		/// </param>
		/// <returns>
		/// An array of <see cref="RecordData"/> objects with all result
		/// set records.
		/// </returns>
		/// <exception cref="ArgumentNullException">
		/// Either <paramref name="dataReader"/> or <paramref name="invariantMetadata"/>
		/// is a <c>null</c> reference (<c>Nothing</c> in Visual Basic).
		/// </exception>
		/// <remarks>
		/// This method reads at most one result set from the <see cref="IDataReader"/>.
		/// </remarks>
		
		public static RecordData[]
		ReadAll (
			IDataReader dataReader, RecordInvariantMetadata invariantMetadata,
			IEnumerable<int> metadataFieldIndexes)
		{
			// The first Read happens before the adapter is built, so an empty result never
			// constructs one; the reader's GetName and GetFieldType are then queried while it is
			// positioned on a row.
			if (!dataReader.Read ())
				return new RecordData[0];

			var resultList = new List<RecordData> ();
			var adapter = new DataReaderToObject (dataReader, invariantMetadata, metadataFieldIndexes);

			// A fresh RecordData is made per row because the adapter overwrites every matched
			// field; fields with no matching column keep whatever the constructor gives them.
			do {
				var recordData = new RecordData (invariantMetadata);
				adapter.MoveDataReaderToObject (recordData);
				resultList.Add (recordData);
			} while (dataReader.Read ());

			return resultList.ToArray ();
		}


		/// <summary>
		/// Gets a <see cref="Task"/> object that will produce an array of
		/// <see cref="RecordData"/> objects with all result set records from the
		/// specified data record IDictionary.
		/// </summary>
		/// <param name="dataReader">
		/// The <see cref="DbDataReader"/> object whose columns will be read.
		/// </param>
		/// <param name="invariantMetadata">
		/// The <see cref="RecordInvariantMetadata"/> object specifying the structure of the
		/// <see cref="RecordData"/> objects that will receive the data record content.
		/// </param>
		/// <param name="metadataFieldIndexes">
		/// A sequence of field indexes in <see cref="RecordInvariantMetadata"/> or
		/// <c>null</c>
		/// (<c>Nothing</c> in Visual Basic) to read all fields.
		/// </param>
		/// <returns>
		/// A <see cref="Task"/> object that will produce an array of
		/// <see cref="RecordData"/> objects with all result set records.
		/// </returns>
		/// <exception cref="ArgumentNullException">
		/// Either <paramref name="dataReader"/> or <paramref name="invariantMetadata"/>
		/// is a <c>null</c> reference (<c>Nothing</c> in Visual Basic).
		/// </exception>
		/// <remarks>
		/// This method reads at most one result set from the <see cref="DbDataReader"/>.
		/// </remarks>
		
		public static async Task<RecordData[]>
		ReadAllAsync (
			DbDataReader dataReader, RecordInvariantMetadata invariantMetadata,
			IEnumerable<int> metadataFieldIndexes)
		{
			// Same ordering as ReadAll: the adapter is created only after the first row is known
			// to exist.
			if (!await dataReader.ReadAsync ())
				return new RecordData[0];

			var resultList = new List<RecordData> ();
			var adapter = new DataReaderToObject (dataReader, invariantMetadata, metadataFieldIndexes);

			do {
				var recordData = new RecordData (invariantMetadata);
				adapter.MoveDataReaderToObject (recordData);
				resultList.Add (recordData);
			} while (await dataReader.ReadAsync ());

			return resultList.ToArray ();
		}
	}
}
