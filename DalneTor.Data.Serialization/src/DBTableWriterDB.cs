/*
 * Writes a stream of RecordData rows into one table of a DBDatabase. Calls must come in the order
 * WriteHeader, WriteRow any number of times, then WriteFooter, and flags enforce this by throwing
 * on misuse. Rows are buffered in a fixed array and flushed in batches through a
 * RecordDataDBTransaction. That transaction is created on the first flush, committed and replaced
 * whenever the commit interval is reached, and committed once more by WriteFooter. The set of
 * columns written is worked out on the first WriteRow and reused for every batch.
 */
using System;
using System.Data.Common;
using DalneTor.Metadata;
using DalneTor.Metadata.Serialization;
using DalneTor.Utilities;

namespace DalneTor.Data.Serialization
{
  /// <summary>
  /// Writes database records and inserts or updates them directly in the specified database.
  /// </summary>
  public sealed class DBTableWriterDB : IDBTableWriter, IDisposable
  {
    private DBDatabase _targetDB;
    private bool _updateIfExists;
    private int[] _updateFieldIndexes;
    private bool _usePreparedCommands;
    private bool _useTransaction;
    private bool _ignoreMissingNonKeyFieldsInTargetDB;
    /// <summary>
    /// Zero or less disables intermediate commits, leaving one commit at WriteFooter.
    /// </summary>
    private int _commitEveryNRecords;

    private int _pendingRecordCount;
    private RecordData[] _pendingRecords;

    private bool _headerWritten;
    private bool _footerWritten;
    private int _rowIndex;
    private int _rowCountSinceCommit;

    private RecordInvariantMetadata _invariantMetadata;
    private int[] _fieldIndexes;
    private bool _writeFieldIndexesInitialized;
    private int[] _writeFieldIndexes;
    private RecordDataDBTransaction _transaction;

    public DBTableWriterDB(DBDatabase db, bool updateIfExists, int[] updateFieldIndexes, bool usePreparedCommands, bool useTransaction, bool ignoreMissingNonKeyFieldsInTargetDB, int commitEveryNRecords, int recordsToBuffer)
    {
      if (db == null)
      {
        throw new ArgumentNullException(nameof(db));
      }

      this._targetDB = db;
      this._updateIfExists = updateIfExists;
      this._updateFieldIndexes = updateFieldIndexes;
      this._usePreparedCommands = usePreparedCommands;
      this._useTransaction = useTransaction;
      this._ignoreMissingNonKeyFieldsInTargetDB = ignoreMissingNonKeyFieldsInTargetDB;
      this._commitEveryNRecords = commitEveryNRecords;
      // A non-positive buffer size picks a default: 200 when updating on a provider with merge or
      // insert-or-replace, 50 when updating without them, and 500 for plain inserts.
      if (recordsToBuffer <= 0)
      {
        if (updateIfExists)
        {
          if (this._targetDB.Provider.SupportsMerge || this._targetDB.Provider.SupportsInsertOrReplace)
          {
            recordsToBuffer = 200;
          }
          else
          {
            recordsToBuffer = 50;
          }
        }
        else
        {
          recordsToBuffer = 500;
        }
      }

      this._pendingRecords = new RecordData[recordsToBuffer];
    }

    public void WriteHeader(RecordInvariantMetadata invariantMetadata, int[] fieldIndexes)
    {
      if (this._headerWritten)
      {
        throw new InvalidOperationException("Header already written");
      }
      if (this._footerWritten)
      {
        throw new InvalidOperationException("Footer already written");
      }
      if (invariantMetadata == null)
      {
        throw new ArgumentNullException(nameof(invariantMetadata));
      }

      if (fieldIndexes != null)
      {
        int insertIntoFields = invariantMetadata.PrimaryKey.FieldCount;
        int[] copy = new int[fieldIndexes.Length];
        int n = 0;
        // Puts key fields first, treating the first PrimaryKey.FieldCount field indexes as the
        // key: with two key fields, {3,0,5,1} becomes {0,1,3,5}.
        for (int pass = 0; pass < 2; ++pass)
        {
          for (int i = 0; i < fieldIndexes.Length; ++i)
          {
            if ((pass == 0) == (fieldIndexes[i] < insertIntoFields))
            {
              copy[n] = fieldIndexes[i];
              n++;
            }
          }
        }

        fieldIndexes = copy;
      }

      this._invariantMetadata = invariantMetadata;
      this._fieldIndexes = fieldIndexes;
      this._headerWritten = true;
    }

    public void WriteRow(RecordData data)
    {
      if (!this._headerWritten)
      {
        throw new InvalidOperationException("Header not yet written");
      }
      if (this._footerWritten)
      {
        throw new InvalidOperationException("Footer already written");
      }

      if (data == null)
      {
        throw new ArgumentNullException(nameof(data));
      }
      if (data.InvariantMetadata != this._invariantMetadata)
      {
        throw new InvalidOperationException(
          string.Format("Metadata mismatch writing {0} row index {1}", this._invariantMetadata.Name, this._rowIndex));
      }

      // Column selection needs the target table's columns, so it is done once, on the first row,
      // and then cached.
      if (!this._writeFieldIndexesInitialized)
      {
        string[] oldFieldNames;
        if (this._ignoreMissingNonKeyFieldsInTargetDB)
        {
          oldFieldNames = this._targetDB.GetTableFieldNames(this._invariantMetadata.Name);
        }
        else
        {
          oldFieldNames = null;
        }

        this._writeFieldIndexes = new int[this._invariantMetadata.Fields.Count];
        int m = 0;
        for (int i = 0; i < this._invariantMetadata.Fields.Count; ++i)
        {
          bool include = this._fieldIndexes == null || Array.IndexOf(this._fieldIndexes, i) >= 0;
          // Key fields are always kept. Other requested fields are kept only if the target table
          // has a column of that name, compared without regard to case.
          if (include && oldFieldNames != null && i >= this._invariantMetadata.PrimaryKey.FieldCount)
          {
            include = false;
            string columnName = this._invariantMetadata.Fields[i].Name;
            for (int n = 0; n < oldFieldNames.Length; ++n)
            {
              if (string.Equals(columnName, oldFieldNames[n], StringComparison.OrdinalIgnoreCase))
              {
                include = true;
                break;
              }
            }
          }

          if (include)
          {
            this._writeFieldIndexes[m] = i;
            m++;
          }
        }

        // When every field is included, the list is left null rather than holding a full index
        // list, and that null is what the transaction calls receive.
        if (m < this._invariantMetadata.Fields.Count)
        {
          Array.Resize(ref this._writeFieldIndexes, m);
        }
        else
        {
          this._writeFieldIndexes = null;
        }

        this._writeFieldIndexesInitialized = true;
      }

      // The buffer array is reused: after a flush the count restarts at zero and later rows
      // overwrite earlier slots.
      this._pendingRecords[this._pendingRecordCount] = data;
      this._pendingRecordCount++;
      if (this._pendingRecordCount >= this._pendingRecords.Length)
      {
        this.WriteRows(this._pendingRecords);
        this._pendingRecordCount = 0;
      }

      // Only used to identify the row in the metadata mismatch message.
      this._rowIndex++;
    }

    private void WriteRows(RecordData[] rows)
    {
      // Created lazily here, and created again after each intermediate commit sets it back to
      // null.
      if (this._transaction == null)
      {
        this._transaction = RecordDataDB.PrepareTransaction(this._targetDB, this._usePreparedCommands, this._useTransaction);
      }

      // A single row goes through the single-row calls; this arises from a one-slot buffer or from
      // a footer flush of one pending row.
      if (rows.Length == 1)
      {
        if (this._updateIfExists)
        {
          // Explicit update field indexes take precedence over the computed write columns.
          this._transaction.InsertOrUpdate(rows[0], this._updateFieldIndexes ?? this._writeFieldIndexes);
        }
        else
        {
          this._transaction.Insert(rows[0], this._writeFieldIndexes);
        }
      }
      else
      {
        if (this._updateIfExists)
        {
          this._transaction.InsertOrUpdateAll(rows, this._updateFieldIndexes ?? this._writeFieldIndexes);
        }
        else
        {
          this._transaction.InsertAll(rows, this._writeFieldIndexes);
        }
      }

      if (this._commitEveryNRecords > 0)
      {
        // Counting is per batch, so commits land on batch boundaries. With batches of 500 and an
        // interval of 1000, a commit follows every second batch; with an interval of 300, it
        // follows every batch.
        this._rowCountSinceCommit += rows.Length;
        if (this._rowCountSinceCommit >= this._commitEveryNRecords)
        {
          if (this._transaction != null)
          {
            this._transaction.Commit();
            this._transaction.Dispose();
            this._transaction = null;
          }

          this._rowCountSinceCommit = 0;
        }
      }
    }

    public void WriteFooter()
    {
      if (!this._headerWritten)
      {
        throw new InvalidOperationException("Header not yet written");
      }
      if (this._footerWritten)
      {
        throw new InvalidOperationException("Footer already written");
      }

      if (this._pendingRecordCount > 0)
      {
        // Shrinking the array to the pending count makes WriteRows see only this batch's rows, not
        // stale slots left from the last full flush.
        Array.Resize(ref this._pendingRecords, this._pendingRecordCount);
        this.WriteRows(this._pendingRecords);
        this._pendingRecordCount = 0;
      }

      // This is null when no rows followed the last intermediate commit, so nothing is left to
      // commit.
      if (this._transaction != null)
      {
        this._transaction.Commit();
      }

      this._footerWritten = true;
    }

    public void Dispose()
    {
      // Disposes any transaction still open; rows still buffered are dropped without being
      // written.
      this._pendingRecords = null;
      if (this._transaction != null)
      {
        this._transaction.Dispose();
        this._transaction = null;
      }

      this._writeFieldIndexesInitialized = false;
      this._writeFieldIndexes = null;
      this._fieldIndexes = null;
      this._invariantMetadata = null;
      this._updateFieldIndexes = null;
      this._targetDB = null;
    }
  }
}
