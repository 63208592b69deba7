/*
 * Streams the rows of one table out of a DBDatabase as RecordData objects, one per GetNextRow
 * call, by building and running a single SELECT on the first call. The constructor fixes the
 * column list. GetNextRow keeps the DbDataReader one row ahead, so it can release the reader as
 * soon as the rows run out. Dispose marks the reader as finished, so later calls return null
 * without querying again.
 */
using System;
using System.Data.Common;
using DalneTor.Metadata;
using DalneTor.Metadata.Serialization;

namespace DalneTor.Data.Serialization
{
  /// <summary>
  /// Reads records directly from the specified database.
  /// </summary>
  public sealed class DBTableReaderDB : IDBTableReader, IDisposable
  {
    private RecordInvariantMetadata _invariantMetadata;
    private DBDatabase _db;
    private int[] _fieldIndexes;
    private string _sqlCondition;
    private string _sqlOrderByFieldList;
    private bool _readerOpened;
    private bool _lastReadSucceeded;
    private DbDataReader _dataReader;
    private DataReaderToObject _dataReaderToObject;

    public DBTableReaderDB(RecordInvariantMetadata invariantMetadata, int[] fieldIndexes, DBDatabase db, string sqlCondition, string sqlOrderByFieldList)
    {
      this._invariantMetadata = invariantMetadata;
      this._db = db;
      int fieldCount = this._invariantMetadata.Fields.Count;
      this._fieldIndexes = new int[fieldCount];
      int m = 0;
      // Walking the fields in order keeps the result ascending and drops duplicates and
      // out-of-range entries: with 4 fields and fieldIndexes {3,1,7,1} the array becomes {1,3}. A
      // null argument selects every field.
      for (int i = 0; i < fieldCount; ++i)
      {
        if (fieldIndexes == null || Array.IndexOf(fieldIndexes, i) >= 0)
        {
          this._fieldIndexes[m] = i;
          m++;
        }
      }
      // Trims the array to the m entries kept. If none are kept it is empty, and GetNextRow then
      // selects every column with *.
      Array.Resize(ref this._fieldIndexes, m);

      this._sqlCondition = sqlCondition;
      this._sqlOrderByFieldList = sqlOrderByFieldList;
    }

    public RecordInvariantMetadata InvariantMetadata
    {
      get
      {
        return this._invariantMetadata;
      }
    }

    public int[] FieldIndexes
    {
      get
      {
        return this._fieldIndexes;
      }
    }

    public int RowCountIfKnown
    {
      get
      {
        // Zero means the count is not known, and TransferTable then switches its progress display
        // to an unknown total.
        return 0;
      }
    }

    public RecordData GetNextRow()
    {
      // The query runs once, on the first call; afterwards only the open reader is advanced.
      if (!this._readerOpened)
      {
        SqlBuilder sqlb = this._db.CreateSqlBuilder();
        sqlb.Append("SELECT");
        if (this._fieldIndexes.Length == 0)
        {
          sqlb.Append(" *");
        }
        else
        {
          char ch = ' ';
          for (int i = 0; i < this._fieldIndexes.Length; ++i)
          {
            sqlb.Append(ch);
            sqlb.AppendName(this._invariantMetadata.Fields[this._fieldIndexes[i]].Name);
            ch = ',';
          }
        }
        sqlb.Append("  FROM ");
        sqlb.AppendName(this._invariantMetadata.Name);
        // The condition and the order-by text are appended as given, unlike the table and column
        // names, which go through AppendName.
        if (!string.IsNullOrEmpty(this._sqlCondition))
        {
          sqlb.Append("  WHERE ");
          sqlb.Append(this._sqlCondition);
        }
        if (!string.IsNullOrEmpty(this._sqlOrderByFieldList))
        {
          sqlb.Append(" ORDER BY ");
          sqlb.Append(this._sqlOrderByFieldList);
        }
        this._dataReader = this._db.OpenDataReader(sqlb.ToString());
        // Reads one row ahead, so an empty result closes the reader at once and each later call
        // knows whether a row is waiting.
        this._lastReadSucceeded = this._dataReader.Read();
        if (this._lastReadSucceeded)
        {
          this._dataReaderToObject = new DataReaderToObject(this._dataReader, this._invariantMetadata);
        }
        else
        {
          this._dataReader.Dispose();
          this._dataReader = null;
        }

        this._readerOpened = true;
      }

      // Once the rows are exhausted or the object is disposed, every call returns null.
      if (!this._lastReadSucceeded)
      {
        return null;
      }

      RecordData row = new RecordData(this._invariantMetadata);
      this._dataReaderToObject.MoveDataReaderToObject(row);
      // Advances before returning, so the reader can be disposed right after the last row is
      // handed out.
      this._lastReadSucceeded = this._dataReader.Read();
      if (!this._lastReadSucceeded)
      {
        this._dataReaderToObject = null;
        this._dataReader.Dispose();
        this._dataReader = null;
      }

      return row;
    }

    private void Dispose(bool disposing)
    {
      // Setting these flags makes any later GetNextRow return null instead of opening a new query.
      this._readerOpened = true;
      this._lastReadSucceeded = false;
      this._dataReaderToObject = null;
      if (this._db != null)
      {
        if (this._dataReader != null)
        {
          this._dataReader.Dispose();
          this._dataReader = null;
        }

        this._db = null;
      }
    }

    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }
  }
}
