/*
 * Wraps an IDBTableReader in the DbDataReader API, so code that consumes ADO.NET readers can read
 * its RecordData rows. The constructor pulls the first row at once, so HasRows is known before
 * Read, and Read hands out that prefetched row before asking the table reader for more. Column
 * ordinals are positions in the field index list, mapped to metadata fields through _fieldIndexes,
 * and the typed getters cast the indexer's value. Close drops every reference, after which
 * IsClosed is true.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using DalneTor.Metadata;
using DalneTor.Metadata.Serialization;
using DalneTor.Utilities;

namespace DalneTor.Data.Serialization
{
  /// <summary>
  /// Reads records from an IDBTableReader and presents them as a System.Data.IDataReader.
  /// </summary>
  public sealed class DBTableReaderDataReader : DbDataReader
  {
    private IDBTableReader _tableReader;
    private RecordData _row;
    private bool _readCalled;
    private bool _hasRows;
    /// <summary>
    /// Maps each ordinal to a metadata field index: with FieldIndexes {1,3}, ordinal 1 reads field
    /// 3.
    /// </summary>
    private int[] _fieldIndexes;
    /// <summary>
    /// True at each ordinal whose field is Boolean. It is computed once here, so the indexer and
    /// GetFieldType need not look up the data type on every call.
    /// </summary>
    private bool[] _booleanString;

    public DBTableReaderDataReader(IDBTableReader tableReader)
    {
      if (tableReader == null)
      {
        throw new ArgumentNullException(nameof(tableReader));
      }

      this._tableReader = tableReader;
      this._row = this._tableReader.GetNextRow();
      this._readCalled = false;
      this._hasRows = this._row != null;
      this._fieldIndexes = this._tableReader.FieldIndexes;
      IList<FieldInvariantMetadata> fields = this._tableReader.InvariantMetadata.Fields;
      // A null list from the table reader means every field, in metadata order.
      if (this._fieldIndexes == null)
      {
        this._fieldIndexes = new int[fields.Count];
        for (int i = 0; i < this._fieldIndexes.Length; ++i)
        {
          this._fieldIndexes[i] = i;
        }
      }

      this._booleanString = new bool[this._fieldIndexes.Length];
      for (int i = 0; i < this._fieldIndexes.Length; ++i)
      {
        this._booleanString[i] = fields[this._fieldIndexes[i]].DataType == FieldType.Boolean;
      }
    }

    public override bool Read()
    {
      // The first Read only consumes the row that the constructor prefetched.
      if (this._readCalled)
      {
        this._row = this._tableReader.GetNextRow();
      }
      else
      {
        this._readCalled = true;
      }

      return this._row != null;
    }

    public override bool HasRows
    {
      get
      {
        return this._hasRows;
      }
    }

    public override bool NextResult()
    {
      // Only one result set exists, so moving to the next one closes the reader.
      this.Close();
      return false;
    }

    public override int Depth
    {
      get
      {
        return 0;
      }
    }

    public override int FieldCount
    {
      get
      {
        return this._fieldIndexes.Length;
      }
    }

    public override bool GetBoolean(int ordinal)
    {
      return (bool)this[ordinal];
    }

    public override byte GetByte(int ordinal)
    {
      return (byte)this[ordinal];
    }

    public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length)
    {
      byte[] source = (byte[])this[ordinal];
      // With no buffer, the call reports the full length of the value, which lets callers size a
      // buffer.
      if (buffer == null)
      {
        return source.Length;
      }

      // Copies what remains after dataOffset, capped at length and never negative: a 10-byte value
      // with dataOffset 4 and length 100 copies 6 bytes.
      long n = source.Length - dataOffset;
      if (n < 0)
      {
        n = 0;
      }
      else if (n > length)
      {
        n = length;
      }

      Array.Copy(source, dataOffset, buffer, bufferOffset, n);
      return n;
    }

    public override char GetChar(int ordinal)
    {
      return (char)this[ordinal];
    }

    public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length)
    {
      string value = (string)this[ordinal];
      if (buffer == null)
      {
        return value.Length;
      }

      // Uses the same clamping as GetBytes, with the offset narrowed to int for String.CopyTo.
      int start = (int)dataOffset;
      int n = value.Length - start;
      if (n < 0)
      {
        n = 0;
      }
      else if (n > length)
      {
        n = length;
      }

      value.CopyTo(start, buffer, bufferOffset, n);
      return n;
    }

    public override string GetDataTypeName(int ordinal)
    {
      return GetFieldType(ordinal).Name;
    }

    public override DateTime GetDateTime(int ordinal)
    {
      return (DateTime)this[ordinal];
    }

    public override decimal GetDecimal(int ordinal)
    {
      return (decimal)this[ordinal];
    }

    public override double GetDouble(int ordinal)
    {
      return (double)this[ordinal];
    }

    public override IEnumerator GetEnumerator()
    {
      return new DbEnumerator(this);
    }

    public override Type GetFieldType(int ordinal)
    {
      // This matches the indexer, which converts Boolean values with AlvoTix.CToYN.
      if (this._booleanString[ordinal])
      {
        return typeof(string);
      }

      return RecordData.FieldTypeToType(this._tableReader.InvariantMetadata.Fields[this._fieldIndexes[ordinal]].DataType);
    }

    public override float GetFloat(int ordinal)
    {
      return (float)this[ordinal];
    }

    public override Guid GetGuid(int ordinal)
    {
      return (Guid)this[ordinal];
    }

    public override short GetInt16(int ordinal)
    {
      return (short)this[ordinal];
    }

    public override int GetInt32(int ordinal)
    {
      return (int)this[ordinal];
    }

    public override long GetInt64(int ordinal)
    {
      return (long)this[ordinal];
    }

    public override string GetName(int ordinal)
    {
      return this._tableReader.InvariantMetadata.Fields[this._fieldIndexes[ordinal]].Name;
    }

    public override int GetOrdinal(string name)
    {
      IList<FieldInvariantMetadata> fields = this._tableReader.InvariantMetadata.Fields;
      // Exact matches are tried across all fields before case-insensitive ones. With fields "id"
      // and "ID", the name "ID" therefore resolves to ordinal 1, not 0. The result is the ordinal
      // position, not the metadata field index.
      StringComparison[] valuesToTry = new StringComparison[] { StringComparison.Ordinal, StringComparison.OrdinalIgnoreCase };
      foreach (StringComparison comparisonType in valuesToTry)
      {
        for (int i = 0; i < this._fieldIndexes.Length; ++i)
        {
          if (string.Equals(fields[this._fieldIndexes[i]].Name, name, comparisonType))
          {
            return i;
          }
        }
      }

      throw new System.IndexOutOfRangeException("Field not found = '" + name + "'");
    }

    public override DataTable GetSchemaTable()
    {
      throw new NotSupportedException();
    }

    public override string GetString(int ordinal)
    {
      return (string)this[ordinal];
    }

    public override object GetValue(int ordinal)
    {
      return this[ordinal];
    }

    public override int GetValues(object[] values)
    {
      // Fills at most FieldCount slots and returns how many were filled.
      int n = values.Length;
      if (n > this._fieldIndexes.Length)
      {
        n = this._fieldIndexes.Length;
      }

      for (int i = 0; i < n; ++i)
      {
        values[i] = this[i];
      }

      return n;
    }

    public override bool IsClosed
    {
      get
      {
        return this._tableReader == null;
      }
    }

    public override bool IsDBNull(int ordinal)
    {
      // Every value is reported as non-null.
      return false;
    }

    public override object this[int ordinal]
    {
      get
      {
        // Values are available only after Read has been called, and only while it still returns
        // true.
        if (!this._readCalled || this._row == null)
        {
          throw new InvalidOperationException("Invalid attempt to read when no data is present");
        }

        object result = this._row.GetValue(this._fieldIndexes[ordinal]);
        if (this._booleanString[ordinal])
        {
          result = AlvoTix.CToYN((bool)result);
        }

        return result;
      }
    }

    public override object this[string name]
    {
      get
      {
        return this[this.GetOrdinal(name)];
      }
    }

    public override int RecordsAffected
    {
      get
      {
        // -1 signals that no rows were changed, as for a read-only query.
        return -1;
      }
    }

    public override void Close()
    {
      // Clearing _tableReader is what makes IsClosed report true.
      this._booleanString = null;
      this._fieldIndexes = null;
      this._hasRows = false;
      this._readCalled = false;
      this._row = null;
      this._tableReader = null;
    }
  }
}
