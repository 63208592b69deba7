/*
 * Builds and runs SQL for RecordData rows shaped by RecordInvariantMetadata: single-row select,
 * insert, update and delete, multi-row reads, and bulk insert, update, upsert and delete, each
 * with an awaitable twin that takes the same steps. Single-row paths share one Process method per
 * statement kind, steered by CommandAction: GenerateSql inlines literal values, PrepareCommand
 * builds a prepared parameterized DbCommand without data, and PopulateCommand fills that command's
 * parameters by position, in the order preparation added them. Key fields are the first
 * PrimaryKey.FieldCount fields and form every key WHERE clause. Bulk paths split input into chunks
 * and pick statement shapes from provider capability flags.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.Globalization;
using System.Threading.Tasks;
using DalneTor.Metadata;

namespace DalneTor.Data
{
    public static class RecordDataDB
    {
        /// <summary>
        /// Hides the database's trace hook while a read runs and reports one timing for the whole
        /// read instead. The constructor saves db.Trace, clears it and starts a stopwatch, but only
        /// when a trace was set. CommandExecuted stops the watch and passes the elapsed
        /// milliseconds to the saved trace, and Dispose puts the saved trace back. Use it in a
        /// using block that encloses opening the reader and reading every row, so the timing covers
        /// both and the trace is restored even when reading throws.
        /// </summary>
        private sealed class DBTraceOverride : IDisposable
        {
            /// <summary>
            /// Set to null by Dispose, which makes a second Dispose call do nothing.
            /// </summary>
            private DBDatabase _db;
            /// <summary>
            /// The trace that was active on entry; null means no timing or reporting takes place
            /// and nothing was changed on the database.
            /// </summary>
            private IDBTrace _trace;
            /// <summary>
            /// Only created when a trace existed, so CommandExecuted must not touch it unless
            /// _trace is non-null.
            /// </summary>
            private Stopwatch _stopwatch;

            public DBTraceOverride(DBDatabase db)
            {
                this._db = db ?? throw new ArgumentNullException(nameof(db));
                this._trace = db.Trace;
                if (this._trace != null)
                {
                    // Cleared so the database has no trace while the read runs; the saved trace
                    // gets its single report from CommandExecuted.
                    db.Trace = null;
                    this._stopwatch = Stopwatch.StartNew();
                }
            }

            public void CommandExecuted(DbCommand command)
            {
                if (this._trace != null)
                {
                    this._stopwatch.Stop();
                    // The checked cast makes an elapsed time above int.MaxValue milliseconds throw
                    // OverflowException rather than wrap to a negative number. A second call
                    // reports the same stopped time again, because the watch is not restarted.
                    this._trace.CommandExecuted(command, checked((int)this._stopwatch.ElapsedMilliseconds));
                }
            }

            public void Dispose()
            {
                // Dispose restores the saved trace even when it was null, which leaves db.Trace as
                // it was on entry.
                if (this._db != null)
                {
                    this._db.Trace = this._trace;
                    this._stopwatch = null;
                    this._trace = null;
                    this._db = null;
                }
            }
        }

        /// <summary>
        /// Chooses what a Process method produces for one statement shape, so text building,
        /// parameter creation and parameter filling stay in one place and cannot drift apart in
        /// column or parameter order.
        /// </summary>
        private enum CommandAction
        {
            /// <summary>
            /// Produce SQL text with values written inline as literals; no DbCommand is created,
            /// and the record must be non-null.
            /// </summary>
            GenerateSql,
            /// <summary>
            /// Create a DbCommand with one typed parameter per value slot, set its text,
            /// transaction and timeout, and call Prepare; no record values are read, so data may be
            /// null.
            /// </summary>
            PrepareCommand,
            /// <summary>
            /// Assign record values to the parameters of a command made by PrepareCommand, walking
            /// the same fields in the same order; no SQL text is built.
            /// </summary>
            PopulateCommand,
        }

        /// <summary>
        /// Uses prepared commands and a transaction.
        /// </summary>
        public static RecordDataDBTransaction PrepareTransaction(DBDatabase db)
        {
            return PrepareTransaction(db, true, true);
        }

        /// <summary>
        /// Passes both flags through unchanged, together with the database.
        /// </summary>
        public static RecordDataDBTransaction PrepareTransaction(DBDatabase db, bool usePreparedCommands, bool useTransaction)
        {
            return new RecordDataDBTransaction(db, usePreparedCommands, useTransaction);
        }

        /// <summary>
        /// A null select list means every column is selected with SELECT *.
        /// </summary>
        private static string GenerateSqlSelect(RecordData data, DBDatabase db)
        {
            return GenerateSqlSelect(data, db, null);
        }

        /// <summary>
        /// The returned text has the key values inlined, so it matches only the row whose key
        /// fields are set in data; a null key value throws InvalidOperationException.
        /// </summary>
        private static string GenerateSqlSelect(RecordData data, DBDatabase db, IEnumerable<int> selectFieldIndexes)
        {
            string sql = null;
            DbCommand command = null;
            ProcessSelect(data, db, data.InvariantMetadata, selectFieldIndexes, null, CommandAction.GenerateSql, ref sql, ref command);
            return sql;
        }

        /// <summary>
        /// The command's parameters are the key fields in key order and nothing else, so
        /// PopulateSelect must later get a record that uses the same metadata instance.
        /// </summary>
        internal static DbCommand PrepareSelect(DBDatabase db, RecordInvariantMetadata invariantMetadata, IEnumerable<int> selectFieldIndexes, DbTransaction transaction)
        {
            string sql = null;
            DbCommand command = null;
            ProcessSelect(null, db, invariantMetadata, selectFieldIndexes, transaction, CommandAction.PrepareCommand, ref sql, ref command);
            return command;
        }

        internal static void PopulateSelect(RecordData data, DBDatabase db, DbCommand command)
        {
            PopulateSelect(data, db, command, null);
        }

        /// <summary>
        /// Populate mode fills only the WHERE parameters, so selectFieldIndexes has no effect on
        /// the command here.
        /// </summary>
        internal static void PopulateSelect(RecordData data, DBDatabase db, DbCommand command, IEnumerable<int> selectFieldIndexes)
        {
            string sql = null;
            ProcessSelect(data, db, data.InvariantMetadata, selectFieldIndexes, null, CommandAction.PopulateCommand, ref sql, ref command);
        }

        /// <summary>
        /// Shared worker for single-row key lookups. Validation runs first for every action.
        /// Populate mode returns after filling the key parameters. The other two modes build
        /// "SELECT cols FROM table" and append a key WHERE clause that either inlines values
        /// (GenerateSql, command still null) or adds parameters (PrepareCommand, command just
        /// created).
        /// </summary>
        private static void ProcessSelect(RecordData data, DBDatabase db, RecordInvariantMetadata invariantMetadata, IEnumerable<int> selectFieldIndexes, DbTransaction transaction, CommandAction action, ref string sql, ref DbCommand command)
        {
            if (db == null)
                throw new ArgumentNullException(nameof(db));
            if (invariantMetadata == null)
                throw new ArgumentNullException(nameof(invariantMetadata));
            if (data == null)
            {
                // Only preparation runs without a record, because it needs the shape from
                // invariantMetadata but no values.
                if (action != CommandAction.PrepareCommand)
                    throw new ArgumentNullException(nameof(data));
            }
            else
            {
                // The check is by reference, so a record built from an equal but separate metadata
                // object is rejected.
                if (!ReferenceEquals(data.InvariantMetadata, invariantMetadata))
                    throw new ArgumentException("Incompatible record type", nameof(data));
            }

            // With a two-field key this is [0, 1]; with no key fields the array is empty and no
            // WHERE clause is appended.
            int[] whereFieldIndexes = GetKeyFieldIndexes(invariantMetadata);
            if (action == CommandAction.PopulateCommand)
            {
                // Starts at zero because the SELECT list carries no parameters, so the key
                // parameters are the first ones in the command.
                int parameterIndex = 0;
                ProcessWhere_PopulateCommand(db, invariantMetadata, whereFieldIndexes, data, command, ref parameterIndex);
                return;
            }

            IList<FieldInvariantMetadata> fields = invariantMetadata.Fields;
            // Returns null for no list or an empty list, which falls through to SELECT *; a list
            // with an out-of-range or repeated index throws here.
            ISet<int> metadataFieldIndexSet = GetMetadataFieldIndexSet(fields, selectFieldIndexes);
            SqlBuilder sb = db.CreateSqlBuilder();
            sb.Append("SELECT");
            // The separator is a space before the first column and a comma after it, and it
            // doubles as a flag: if it is still a space after the loop, no column was written.
            // Example: fields Id, Name and Age with indexes {2, 0} give "SELECT Id,Age", always in
            // metadata order whatever order the list had.
            char c = ' ';
            if (metadataFieldIndexSet != null)
            {
                int fieldCount = fields.Count;
                for (int fieldIndex = 0; fieldIndex < fieldCount; ++fieldIndex)
                {
                    if (metadataFieldIndexSet.Contains(fieldIndex))
                    {
                        sb.Append(c).AppendName(fields[fieldIndex].Name);
                        c = ',';
                    }
                }
            }
            if (c == ' ')
                sb.Append(" *");
            sb.Append(" FROM ").AppendName(invariantMetadata.Name);
            if (action == CommandAction.PrepareCommand)
            {
                // A command made without a transaction gets its own acquired connection.
                // ReleaseCommand gives that connection back only when command.Transaction is null,
                // which matches this choice.
                command = db.Provider.Factory.CreateCommand();
                if (transaction == null)
                    command.Connection = db.AcquireConnection();
                else
                    command.Connection = transaction.Connection;
                // The WHERE clause is built before CommandText is set, because building it is also
                // what adds the key parameters to the command.
                sb.Append(ProcessWhere_GenerateSqlOrPrepareCommand(db, invariantMetadata, whereFieldIndexes, data, command));
                command.CommandType = CommandType.Text;
                command.CommandText = sb.ToString();
                command.Transaction = transaction;
                // A negative setting leaves the provider's default timeout in place, and the
                // timeout is never set for providers that report no timeout support.
                int timeoutSecs = db.CommandTextTimeoutSecs;
                if (timeoutSecs >= 0 && db.Provider.SupportsCommandTimeout)
                    command.CommandTimeout = timeoutSecs;
                // Prepare comes last, after text, type, transaction and timeout are all final.
                command.Prepare();
            }
            else
            {
                // Here command is still null, so each key value is inlined, and a null value
                // throws InvalidOperationException.
                sb.Append(ProcessWhere_GenerateSqlOrPrepareCommand(db, invariantMetadata, whereFieldIndexes, data, command));
                sql = sb.ToString();
            }
        }

        /// <summary>
        /// mustBeFound turns a missing row into InvalidOperationException; when itemName is not
        /// empty it replaces the table-derived name in that message.
        /// </summary>
        public static bool Select(RecordData data, DBDatabase db, bool mustBeFound, string itemName)
        {
            return Select(data, db, mustBeFound, itemName, null, null, null);
        }

        public static Task<bool> SelectAsync(RecordData data, DBDatabase db, bool mustBeFound, string itemName)
        {
            return SelectAsync(data, db, mustBeFound, itemName, null, null, null);
        }

        public static bool Select(RecordData data, DBDatabase db, bool mustBeFound, string itemName, IEnumerable<int> selectFieldIndexes)
        {
            return Select(data, db, mustBeFound, itemName, selectFieldIndexes, null, null);
        }

        public static Task<bool> SelectAsync(RecordData data, DBDatabase db, bool mustBeFound, string itemName, IEnumerable<int> selectFieldIndexes)
        {
            return SelectAsync(data, db, mustBeFound, itemName, selectFieldIndexes, null, null);
        }

        /// <summary>
        /// The command must come from PrepareSelect for the same metadata, since it is filled by
        /// parameter position.
        /// </summary>
        public static bool Select(RecordData data, DBDatabase db, bool mustBeFound, string itemName, DbCommand command)
        {
            return Select(data, db, mustBeFound, itemName, null, command, null);
        }

        public static Task<bool> SelectAsync(RecordData data, DBDatabase db, bool mustBeFound, string itemName, DbCommand command)
        {
            return SelectAsync(data, db, mustBeFound, itemName, null, command, null);
        }

        public static bool Select(RecordData data, DBDatabase db, bool mustBeFound, string itemName, IEnumerable<int> selectFieldIndexes, DbCommand command)
        {
            return Select(data, db, mustBeFound, itemName, selectFieldIndexes, command, null);
        }

        public static Task<bool> SelectAsync(RecordData data, DBDatabase db, bool mustBeFound, string itemName, IEnumerable<int> selectFieldIndexes, DbCommand command)
        {
            return SelectAsync(data, db, mustBeFound, itemName, selectFieldIndexes, command, null);
        }

        /// <summary>
        /// Reads at most one row. Without a command it builds literal SQL that runs in the given
        /// transaction; with a command it fills the key parameters and runs that command, which
        /// keeps the transaction set when it was prepared. The first row, if any, is copied into
        /// data for the selected fields, and further rows are ignored. The reader is disposed
        /// before a missing row raises InvalidOperationException, and the return value tells
        /// whether a row was read.
        /// </summary>
        internal static bool Select(RecordData data, DBDatabase db, bool mustBeFound, string itemName, IEnumerable<int> selectFieldIndexes, DbCommand command, DbTransaction transaction)
        {
            // Decided before the query runs because the reader must be opened with it; see
            // GetExecuteReaderCommandBehavior.
            CommandBehavior behavior = GetExecuteReaderCommandBehavior(db.Provider, data.InvariantMetadata, selectFieldIndexes);
            DbDataReader reader;
            if (command == null)
            {
                string sql = GenerateSqlSelect(data, db, selectFieldIndexes);
                reader = db.OpenDataReader(sql, transaction, behavior);
            }
            else
            {
                // Only the key parameters are refilled; the select list is fixed by the text the
                // command was prepared with.
                PopulateSelect(data, db, command, selectFieldIndexes);
                reader = db.OpenDataReader(command, behavior);
            }
            bool found;
            using (reader)
            {
                // A key lookup matches at most one row when the key is unique; any extra rows are
                // left unread.
                found = reader.Read();
                if (found)
                {
                    // Built with the same select list that shaped the SELECT, so reader columns
                    // are mapped to field indexes in that list's terms.
                    DataReaderToObject d = new DataReaderToObject(reader, data.InvariantMetadata, selectFieldIndexes);
                    d.MoveDataReaderToObject(data);
                }
            }
            // Thrown after the using block, so the reader is already closed. The message lists
            // data's key values, for example "Missing Order row = 5" when itemName is "Order row".
            if (!found && mustBeFound)
                throw new InvalidOperationException(GetMissingExceptionMessage(data, itemName));
            return found;
        }

        /// <summary>
        /// Takes the same steps as Select, awaiting the open and the read; the SQL text, the
        /// parameter filling and the copy into data still run synchronously.
        /// </summary>
        internal static async Task<bool> SelectAsync(RecordData data, DBDatabase db, bool mustBeFound, string itemName, IEnumerable<int> selectFieldIndexes, DbCommand command, DbTransaction transaction)
        {
            CommandBehavior behavior = GetExecuteReaderCommandBehavior(db.Provider, data.InvariantMetadata, selectFieldIndexes);
            DbDataReader reader;
            if (command == null)
            {
                string sql = GenerateSqlSelect(data, db, selectFieldIndexes);
                reader = await db.OpenDataReaderAsync(sql, transaction, behavior);
            }
            else
            {
                PopulateSelect(data, db, command, selectFieldIndexes);
                reader = await db.OpenDataReaderAsync(command, behavior);
            }
            bool found;
            using (reader)
            {
                found = await reader.ReadAsync();
                if (found)
                {
                    DataReaderToObject d = new DataReaderToObject(reader, data.InvariantMetadata, selectFieldIndexes);
                    d.MoveDataReaderToObject(data);
                }
            }
            if (!found && mustBeFound)
                throw new InvalidOperationException(GetMissingExceptionMessage(data, itemName));
            return found;
        }

        /// <summary>
        /// Returns an array because a record with more columns than one statement allows becomes an
        /// INSERT followed by UPDATE statements.
        /// </summary>
        private static string[] GenerateSqlInsert(RecordData data, DBDatabase db)
        {
            return GenerateSqlInsert(data, db, null, false);
        }

        private static string[] GenerateSqlInsert(RecordData data, DBDatabase db, IEnumerable<int> metadataFieldIndexes)
        {
            return GenerateSqlInsert(data, db, metadataFieldIndexes, false);
        }

        /// <summary>
        /// The record is wrapped in a one-element array, so the multi-row worker builds a
        /// single-row INSERT whose parameter names carry no suffix.
        /// </summary>
        private static string[] GenerateSqlInsert(RecordData data, DBDatabase db, IEnumerable<int> metadataFieldIndexes, bool orReplace)
        {
            string[] sqls = null;
            DbCommand[] commands = null;
            ProcessInsert(new RecordData[] { data }, db, data.InvariantMetadata, metadataFieldIndexes, null, CommandAction.GenerateSql, orReplace, ref sqls, ref commands);
            return sqls;
        }

        /// <summary>
        /// The array holds one null slot. Count is 1, so one row of parameters is created, named
        /// without a suffix, and the null record is never read, because preparation skips
        /// validation and values. Element 0 of the result is the INSERT; any further elements are
        /// UPDATE commands for columns that did not fit.
        /// </summary>
        internal static DbCommand[] PrepareInsert(DBDatabase db, RecordInvariantMetadata invariantMetadata, IEnumerable<int> metadataFieldIndexes, DbTransaction transaction)
        {
            string[] sqls = null;
            DbCommand[] commands = null;
            ProcessInsert(new RecordData[1], db, invariantMetadata, metadataFieldIndexes, transaction, CommandAction.PrepareCommand, false, ref sqls, ref commands);
            return commands;
        }

        internal static void PopulateInsert(RecordData data, DBDatabase db, DbCommand[] commands)
        {
            PopulateInsert(data, db, commands, null, false);
        }

        /// <summary>
        /// commands must be the array PrepareInsert returned for the same metadata and field
        /// selection, since element 0 and any trailing UPDATE commands are filled by position.
        /// </summary>
        internal static void PopulateInsert(RecordData data, DBDatabase db, DbCommand[] commands, IEnumerable<int> metadataFieldIndexes)
        {
            PopulateInsert(data, db, commands, metadataFieldIndexes, false);
        }

        private static void PopulateInsert(RecordData data, DBDatabase db, DbCommand[] commands, IEnumerable<int> metadataFieldIndexes, bool orReplace)
        {
            string[] sqls = null;
            ProcessInsert(new RecordData[] { data }, db, data.InvariantMetadata, metadataFieldIndexes, null, CommandAction.PopulateCommand, orReplace, ref sqls, ref commands);
        }

        /// <summary>
        /// Worker for INSERT text or commands over one or more rows of the same metadata. It counts
        /// which columns fit into one statement and writes "INSERT INTO t (cols) VALUES
        /// (...),(...)" with parameters or literals. When columns overflow it hands the record to
        /// ProcessUpdate, keeping the INSERT at index 0 of the result arrays and placing the UPDATE
        /// statements after it. Key fields are always included, so the later UPDATE statements can
        /// find the row.
        /// </summary>
        private static void ProcessInsert(IList<RecordData> data, DBDatabase db, RecordInvariantMetadata invariantMetadata, IEnumerable<int> metadataFieldIndexes, DbTransaction transaction, CommandAction action, bool orReplace, ref string[] sqls, ref DbCommand[] commands)
        {
            if (data == null)
                throw new ArgumentNullException(nameof(data));
            if (db == null)
                throw new ArgumentNullException(nameof(db));
            if (invariantMetadata == null)
                throw new ArgumentNullException(nameof(invariantMetadata));

            // Skipped for preparation, whose rows are placeholder nulls.
            if (action != CommandAction.PrepareCommand)
            {
                for (int i = 0; i < data.Count; ++i)
                {
                    RecordData d = data[i];
                    if (d == null)
                        throw new ArgumentException("Null record", nameof(data));
                    if (!ReferenceEquals(d.InvariantMetadata, invariantMetadata))
                        throw new ArgumentException("Incompatible record type", nameof(data));
                }
            }

            IDBProvider provider = db.Provider;
            int maxInsertValuesRows = provider.MaxInsertValuesRows;
            // Guards the multi-row VALUES form. Example: with a provider maximum of 100, a list of
            // 101 rows throws ArgumentException before any SQL is built.
            if (data.Count > maxInsertValuesRows)
                throw new ArgumentException("Data length = " + data.Count.ToString() + " exceeds provider maximum = " + maxInsertValuesRows.ToString(), nameof(data));

            // Fields below this index are key fields and are included whatever the field selection
            // says.
            int keyFieldCount = invariantMetadata.PrimaryKey.FieldCount;
            IList<FieldInvariantMetadata> fields = invariantMetadata.Fields;
            ISet<int> metadataFieldIndexSet = GetMetadataFieldIndexSet(fields, metadataFieldIndexes);
            // Parameterized statements are also capped by the provider's parameter limit, and a
            // limit of zero or less counts as no limit. Example: 200 columns allowed and a limit
            // of 100 parameters give a cap of 100.
            int maxColumnsPerStatement = provider.MaxColumnsPerQuery;
            if (action == CommandAction.PrepareCommand || action == CommandAction.PopulateCommand)
            {
                int maxParametersPerStatement = provider.MaxParametersPerQuery;
                if (maxParametersPerStatement > 0)
                    maxColumnsPerStatement = Math.Min(maxColumnsPerStatement, maxParametersPerStatement);
            }

            // Counts included columns until the cap is reached. Example: 10 included fields with a
            // cap of 4. The count reaches 4 at field 3, which sets cellMaxFieldIndex to 3; the
            // next included field clears fullyPrepared and stops the scan, so the INSERT covers
            // fields 0 to 3 only. With exactly 4 included fields the scan ends without a break and
            // fullyPrepared stays true.
            bool fullyPrepared = true;
            int cellMaxFieldIndex = fields.Count - 1;
            int cellCount = 0;
            for (int fieldIndex = 0; fieldIndex < fields.Count; ++fieldIndex)
            {
                // Every loop in this method uses the same inclusion test, so the column list, the
                // values and the parameters line up.
                if (fieldIndex < keyFieldCount || metadataFieldIndexSet == null || metadataFieldIndexSet.Contains(fieldIndex))
                {
                    if (cellCount >= maxColumnsPerStatement)
                    {
                        fullyPrepared = false;
                        break;
                    }
                    ++cellCount;
                    // Records the last field that still fits; if the cap is never reached it stays
                    // at the final field index.
                    if (cellCount >= maxColumnsPerStatement)
                        cellMaxFieldIndex = fieldIndex;
                }
            }
            // Reached when the metadata has no fields or the cap is zero or less, since then
            // nothing can be written.
            if (cellCount <= 0)
                throw new InvalidOperationException("No fields to insert");

            DbCommand command;
            switch (action)
            {
                case CommandAction.PrepareCommand:
                    command = db.Provider.Factory.CreateCommand();
                    if (transaction == null)
                        command.Connection = db.AcquireConnection();
                    else
                        command.Connection = transaction.Connection;
                    break;
                case CommandAction.PopulateCommand:
                    // A populate call fills the INSERT held in element 0; ProcessUpdate below
                    // fills the UPDATE commands after it.
                    command = commands[0];
                    break;
                default:
                    command = null;
                    break;
            }

            SqlBuilder insertSql = db.CreateSqlBuilder();
            insertSql.Append("INSERT");
            // Written only on the insert-or-replace path, which is chosen when the provider
            // reports SupportsInsertOrReplace.
            if (orReplace)
                insertSql.Append(" OR REPLACE");
            insertSql.Append(" INTO ").AppendName(invariantMetadata.Name).Append(' ');
            // An opening parenthesis goes before the first column and commas after it; the same
            // prefix trick is reused for each row of values below.
            char columnPrefix = '(';
            for (int fieldIndex = 0; fieldIndex <= cellMaxFieldIndex; ++fieldIndex)
            {
                if (fieldIndex < keyFieldCount || metadataFieldIndexSet == null || metadataFieldIndexSet.Contains(fieldIndex))
                {
                    insertSql.Append(columnPrefix).AppendName(fields[fieldIndex].Name);
                    columnPrefix = ',';
                }
            }
            insertSql.Append(") VALUES");
            char rowPrefix = ' ';
            // Runs across all rows without resetting, matching the order in which preparation
            // added parameters: row 0's columns, then row 1's, and so on.
            int parameterFieldIndex = 0;
            for (int dataIndex = 0; dataIndex < data.Count; ++dataIndex)
            {
                RecordData d = data[dataIndex];
                insertSql.Append(rowPrefix);
                columnPrefix = '(';
                for (int fieldIndex = 0; fieldIndex <= cellMaxFieldIndex; ++fieldIndex)
                {
                    if (fieldIndex < keyFieldCount || metadataFieldIndexSet == null || metadataFieldIndexSet.Contains(fieldIndex))
                    {
                        insertSql.Append(columnPrefix);
                        FieldInvariantMetadata metadata = fields[fieldIndex];
                        switch (action)
                        {
                            case CommandAction.PrepareCommand:
                                DbParameter parameter = command.CreateParameter();
                                // With one row the name is the field name; with several rows each
                                // name gets a 1-based suffix such as Id_1 or Id_2, so names stay
                                // unique.
                                parameter.ParameterName = GenerateParameterName(metadata.Name, dataIndex, data.Count);
                                // When booleans are stored as strings the parameter is typed as a
                                // one-character string; see SetParameterType.
                                SetParameterType(parameter, db.BooleansAsStrings, provider, metadata.DataType, metadata.Length);
                                command.Parameters.Add(parameter);
                                insertSql.Append(provider.GetParameterName(parameter));
                                break;
                            case CommandAction.PopulateCommand:
                                // Each value is checked against the field's type and length before
                                // it is assigned; a null string or byte array, a wrong type or an
                                // over-long value throws.
                                SetParameterValue(command.Parameters[parameterFieldIndex], db.BooleansAsStrings, metadata.DataType, metadata.Length, d.GetValue(fieldIndex));
                                ++parameterFieldIndex;
                                break;
                            default:
                                object value = d.GetValue(fieldIndex);
                                if (value == null)
                                    throw new InvalidOperationException(string.Format("Null value for {0}.{1}", invariantMetadata.Name, metadata.Name));
                                // The value's runtime type decides how AppendValue formats it.
                                insertSql.AppendValue(value, value.GetType());
                                break;
                        }
                        columnPrefix = ',';
                    }
                }
                insertSql.Append(')');
                rowPrefix = ',';
            }
            // Everything fit into one INSERT, so each result array has exactly one slot, which is
            // filled at the end of the method.
            if (fullyPrepared)
            {
                switch (action)
                {
                    case CommandAction.PopulateCommand:
                        // Do nothing
                        break;
                    case CommandAction.PrepareCommand:
                        commands = new DbCommand[1];
                        break;
                    default:
                        sqls = new string[1];
                        break;
                }
            }
            else
            {
                // Columns overflow and there are several rows, so each record needs its own UPDATE
                // statements; parameterized modes throw NotSupportedException here, so only
                // literal SQL takes this path. ProcessUpdate gets the same field selection, so its
                // statements set every selected non-key field by key, and they are appended after
                // a reserved slot 0 for the INSERT.
                if (data.Count > 1)
                {
                    if (action == CommandAction.PopulateCommand || action == CommandAction.PrepareCommand)
                        throw new NotSupportedException("Attempt to insert multiple rows where query references too many columns");
                    List<string> sqlList = new List<string>(data.Count);
                    foreach (RecordData d in data)
                    {
                        string[] d_sqls = null;
                        DbCommand[] d_commands = null;
                        ProcessUpdate(d, db, invariantMetadata, metadataFieldIndexes, transaction, action, ref d_sqls, ref d_commands, 0);
                        if (d_sqls != null)
                            sqlList.AddRange(d_sqls);
                    }
                    sqls = new string[1 + sqlList.Count];
                    sqlList.CopyTo(sqls, 1);
                }
                else
                {
                    // Offset 1 makes ProcessUpdate size the arrays with slot 0 free for the INSERT
                    // and write its UPDATE statements from index 1; in populate mode it fills
                    // commands[1] onward in the existing array.
                    ProcessUpdate(data[0], db, invariantMetadata, metadataFieldIndexes, transaction, action, ref sqls, ref commands, 1);
                }
            }
            // Slot 0 is written last because the arrays may only exist now, allocated above or by
            // ProcessUpdate.
            switch (action)
            {
                case CommandAction.PrepareCommand:
                    command.CommandType = CommandType.Text;
                    command.CommandText = insertSql.ToString();
                    command.Transaction = transaction;
                    int timeoutSecs = db.CommandTextTimeoutSecs;
                    if (timeoutSecs >= 0 && db.Provider.SupportsCommandTimeout)
                        command.CommandTimeout = timeoutSecs;
                    // Prepared after CommandText, transaction and timeout are set, and before the
                    // command is stored at slot 0.
                    command.Prepare();
                    commands[0] = command;
                    break;
                case CommandAction.PopulateCommand:
                    // Do nothing
                    break;
                default:
                    sqls[0] = insertSql.ToString();
                    break;
            }
        }

        /// <summary>
        /// Chooses an upsert strategy from the provider: a one-row MERGE, an INSERT OR REPLACE, or
        /// a key lookup followed by an UPDATE or an INSERT. Returns true when the deciding
        /// statement reports one affected row.
        /// </summary>
        public static bool InsertOrUpdate(RecordData data, DBDatabase db)
        {
            return InsertOrUpdate(data, db, null, null);
        }

        public static Task<bool> InsertOrUpdateAsync(RecordData data, DBDatabase db)
        {
            return InsertOrUpdateAsync(data, db, null, null);
        }

        public static bool InsertOrUpdate(RecordData data, DBDatabase db, IEnumerable<int> metadataFieldIndexes)
        {
            return InsertOrUpdate(data, db, metadataFieldIndexes, null);
        }

        public static Task<bool> InsertOrUpdateAsync(RecordData data, DBDatabase db, IEnumerable<int> metadataFieldIndexes)
        {
            return InsertOrUpdateAsync(data, db, metadataFieldIndexes, null);
        }

        internal static bool InsertOrUpdate(RecordData data, DBDatabase db, IEnumerable<int> metadataFieldIndexes, DbTransaction transaction)
        {
            if (db == null)
                throw new ArgumentNullException(nameof(db));
            if (data == null)
                throw new ArgumentNullException(nameof(data));
            // The MERGE gets the provider's hold-lock text because it covers exactly one row; the
            // bulk path also adds that text only for single-row lists.
            if (db.Provider.SupportsMerge)
            {
                string withHoldLockSql = db.Provider.MergeWithHoldLockSql;
                return MergeAllInternal(new RecordData[] { data }, db, metadataFieldIndexes, transaction, withHoldLockSql) == 1;
            }
            else if (db.Provider.SupportsInsertOrReplace)
            {
                // No prepared commands are passed, so the statement is built as literal SQL.
                return Insert(data, db, metadataFieldIndexes, null, transaction, true);
            }
            else
            {
                // Runs two separate statements, an Exists lookup and then an UPDATE or an INSERT,
                // both in the given transaction when one is passed.
                return InsertOrUpdateOne(data, db, metadataFieldIndexes, transaction);
            }
        }

        /// <summary>
        /// Makes the same decision as InsertOrUpdate and awaits whichever path it chooses.
        /// </summary>
        internal static async Task<bool> InsertOrUpdateAsync(RecordData data, DBDatabase db, IEnumerable<int> metadataFieldIndexes, DbTransaction transaction)
        {
            if (db == null)
                throw new ArgumentNullException(nameof(db));
            if (data == null)
                throw new ArgumentNullException(nameof(data));
            if (db.Provider.SupportsMerge)
            {
                string withHoldLockSql = db.Provider.MergeWithHoldLockSql;
                int rowsAffected = await MergeAllInternalAsync(new RecordData[] { data }, db, metadataFieldIndexes, transaction, withHoldLockSql);
                return rowsAffected == 1;
            }
            else if (db.Provider.SupportsInsertOrReplace)
            {
                return await InsertAsync(data, db, metadataFieldIndexes, null, transaction, true);
            }
            else
            {
                bool b = await InsertOrUpdateOneAsync(data, db, metadataFieldIndexes, transaction);
                return b;
            }
        }

        /// <summary>
        /// Returns whether a row with data's key values exists.
        /// </summary>
        public static bool Exists(RecordData data, DBDatabase db)
        {
            return Exists(data, db, null, null);
        }

        public static Task<bool> ExistsAsync(RecordData data, DBDatabase db)
        {
            return ExistsAsync(data, db, null, null);
        }

        /// <summary>
        /// Reuses Select with mustBeFound false and a select list holding only index 0, the first
        /// key field, so the query fetches a single column. Key fields are required because the row
        /// is found by them alone.
        /// </summary>
        public static bool Exists(RecordData data, DBDatabase db, DbCommand command, DbTransaction transaction)
        {
            if (data == null)
                throw new ArgumentNullException(nameof(data));
            if (db == null)
                throw new ArgumentNullException(nameof(db));

            RecordInvariantMetadata invariantMetadata = data.InvariantMetadata;
            if (invariantMetadata.PrimaryKey.FieldCount <= 0)
                throw new ArgumentException("No primary key fields found", nameof(data));

            // The name "<table> row" serves only in messages; since mustBeFound is false, a
            // missing row raises no exception.
            return Select(data, db, false, invariantMetadata.Name + " row", new int[1], command, transaction);
        }

        /// <summary>
        /// Runs the same checks as Exists, and the returned task comes straight from SelectAsync.
        /// </summary>
        public static Task<bool> ExistsAsync(RecordData data, DBDatabase db, DbCommand command, DbTransaction transaction)
        {
            if (data == null)
                throw new ArgumentNullException(nameof(data));
            if (db == null)
                throw new ArgumentNullException(nameof(db));

            RecordInvariantMetadata invariantMetadata = data.InvariantMetadata;
            if (invariantMetadata.PrimaryKey.FieldCount <= 0)
                throw new ArgumentException("No primary key fields found", nameof(data));

            return SelectAsync(data, db, false, invariantMetadata.Name + " row", new int[1], command, transaction);
        }

        /// <summary>
        /// Returns true when the final statement affected exactly one row.
        /// </summary>
        public static bool Insert(RecordData data, DBDatabase db)
        {
            return Insert(data, db, null, null, null, false);
        }

        public static Task<bool> InsertAsync(RecordData data, DBDatabase db)
        {
            return InsertAsync(data, db, null, null, null, false);
        }

        public static bool Insert(RecordData data, DBDatabase db, IEnumerable<int> metadataFieldIndexes)
        {
            return Insert(data, db, metadataFieldIndexes, null, null, false);
        }

        public static Task<bool> InsertAsync(RecordData data, DBDatabase db, IEnumerable<int> metadataFieldIndexes)
        {
            return InsertAsync(data, db, metadataFieldIndexes, null, null, false);
        }

        public static bool Insert(RecordData data, DBDatabase db, DbCommand[] commands)
        {
            return Insert(data, db, null, commands, null, false);
        }

        public static Task<bool> InsertAsync(RecordData data, DBDatabase db, DbCommand[] commands)
        {
            return InsertAsync(data, db, null, commands, null, false);
        }

        public static bool Insert(RecordData data, DBDatabase db, IEnumerable<int> metadataFieldIndexes, DbCommand[] commands)
        {
            return Insert(data, db, metadataFieldIndexes, commands, null, false);
        }

        public static Task<bool> InsertAsync(RecordData data, DBDatabase db, IEnumerable<int> metadataFieldIndexes, DbCommand[] commands)
        {
            return InsertAsync(data, db, metadataFieldIndexes, commands, null, false);
        }

        /// <summary>
        /// Without commands, literal SQL is generated and run in the given transaction; with
        /// commands, the prepared set is filled and run, keeping the transaction set when it was
        /// prepared. The result checks only the last statement's count, which for a wide record is
        /// the count of the last UPDATE, not of the INSERT.
        /// </summary>
        internal static bool Insert(RecordData data, DBDatabase db, IEnumerable<int> metadataFieldIndexes, DbCommand[] commands, DbTransaction transaction, bool orReplace)
        {
            int rowsAffected;
            if (commands == null)
            {
                string[] sqls = GenerateSqlInsert(data, db, metadataFieldIndexes, orReplace);
                rowsAffected = Execute(db, sqls, transaction);
            }
            else
            {
                PopulateInsert(data, db, commands, metadataFieldIndexes, orReplace);
                rowsAffected = Execute(db, commands);
            }
            return rowsAffected == 1;
        }

        /// <summary>
        /// Awaitable twin of Insert; SQL building and parameter filling still run synchronously.
        /// </summary>
        internal static async Task<bool> InsertAsync(RecordData data, DBDatabase db, IEnumerable<int> metadataFieldIndexes, DbCommand[] commands, DbTransaction transaction, bool orReplace)
        {
            int rowsAffected;
            if (commands == null)
            {
                string[] sqls = GenerateSqlInsert(data, db, metadataFieldIndexes, orReplace);
                rowsAffected = await ExecuteAsync(db, sqls, transaction);
            }
            else
            {
                PopulateInsert(data, db, commands, metadataFieldIndexes, orReplace);
                rowsAffected = await ExecuteAsync(db, commands);
            }
            return rowsAffected == 1;
        }

        private static string[] GenerateSqlUpdate(RecordData data, DBDatabase db)
        {
            return GenerateSqlUpdate(data, db, null);
        }

        /// <summary>
        /// Returns an empty array when no non-key field is selected, and then nothing is executed.
        /// </summary>
        private static string[] GenerateSqlUpdate(RecordData data, DBDatabase db, IEnumerable<int> metadataFieldIndexes)
        {
            string[] sqls = null;
            DbCommand[] commands = null;
            ProcessUpdate(data, db, data.InvariantMetadata, metadataFieldIndexes, null, CommandAction.GenerateSql, ref sqls, ref commands, 0);
            return sqls;
        }

        /// <summary>
        /// Returns one prepared UPDATE per group of columns; with no non-key fields selected the
        /// array is empty.
        /// </summary>
        internal static DbCommand[] PrepareUpdate(DBDatabase db, RecordInvariantMetadata invariantMetadata, IEnumerable<int> metadataFieldIndexes, DbTransaction transaction)
        {
            string[] sqls = null;
            DbCommand[] commands = null;
            ProcessUpdate(null, db, invariantMetadata, metadataFieldIndexes, transaction, CommandAction.PrepareCommand, ref sqls, ref commands, 0);
            return commands;
        }

        internal static void PopulateUpdate(RecordData data, DBDatabase db, DbCommand[] commands)
        {
            PopulateUpdate(data, db, commands, null);
        }

        /// <summary>
        /// commands must be the array PrepareUpdate returned for the same metadata and field
        /// selection.
        /// </summary>
        internal static void PopulateUpdate(RecordData data, DBDatabase db, DbCommand[] commands, IEnumerable<int> metadataFieldIndexes)
        {
            string[] sqls = null;
            ProcessUpdate(data, db, data.InvariantMetadata, metadataFieldIndexes, null, CommandAction.PopulateCommand, ref sqls, ref commands, 0);
        }

        /// <summary>
        /// Worker for UPDATE by key. It lists the selected non-key fields, splits them into groups
        /// that fit the provider's limits, and writes one "UPDATE t SET a=...,b=... WHERE key=..."
        /// per group. commandOffset leaves that many leading slots free in the result arrays for
        /// the caller; ProcessInsert passes 1 to keep its INSERT in slot 0. In populate mode the
        /// arrays are not reallocated, and command commandOffset+i is filled.
        /// </summary>
        private static void ProcessUpdate(RecordData data, DBDatabase db, RecordInvariantMetadata invariantMetadata, IEnumerable<int> metadataFieldIndexes, DbTransaction transaction, CommandAction action, ref string[] sqls, ref DbCommand[] commands, int commandOffset)
        {
            if (db == null)
                throw new ArgumentNullException(nameof(db));
            if (invariantMetadata == null)
                throw new ArgumentNullException(nameof(invariantMetadata));
            if (data == null)
            {
                if (action != CommandAction.PrepareCommand)
                    throw new ArgumentNullException(nameof(data));
            }
            else
            {
                if (!ReferenceEquals(data.InvariantMetadata, invariantMetadata))
                    throw new ArgumentException("Incompatible record type", nameof(data));
            }

            IList<FieldInvariantMetadata> fields = invariantMetadata.Fields;
            ISet<int> metadataFieldIndexSet = GetMetadataFieldIndexSet(fields, metadataFieldIndexes);
            int[] whereFieldIndexes = GetKeyFieldIndexes(invariantMetadata);
            int fieldCount = fields.Count;
            int keyFieldCount = invariantMetadata.PrimaryKey.FieldCount;
            // Key fields are never assigned, since they identify the row; only fields at or after
            // keyFieldCount that the selection allows are collected, in metadata order.
            int[] fieldIndexes = new int[fieldCount];
            int count = 0;
            for (int fieldIndex = 0; fieldIndex < fieldCount; ++fieldIndex)
            {
                if (fieldIndex >= keyFieldCount && (metadataFieldIndexSet == null || metadataFieldIndexSet.Contains(fieldIndex)))
                {
                    fieldIndexes[count] = fieldIndex;
                    ++count;
                }
            }
            // Reached when every field is a key field or the selection names only key fields.
            if (count == 0)
            {
                // No update statements to be generated.
                // Make sure the "sqls" and/or "commands" are correctly sized and empty
                if (action == CommandAction.PrepareCommand)
                    commands = new DbCommand[commandOffset];
                else if (action == CommandAction.PopulateCommand)
                    ; // Do nothing
                else
                    sqls = new string[commandOffset];
                return;
            }

            IDBProvider provider = db.Provider;
            // The column cap is halved, then reduced by the key fields that each statement repeats
            // in its WHERE clause. Example: MaxColumnsPerQuery 100 with 2 key fields gives 48, and
            // in parameterized modes a parameter limit of 30 lowers it to 28.
            int maxColumnsPerStatement = provider.MaxColumnsPerQuery / 2;
            maxColumnsPerStatement -= keyFieldCount;
            if (action == CommandAction.PrepareCommand || action == CommandAction.PopulateCommand)
            {
                int maxParametersPerStatement = provider.MaxParametersPerQuery;
                if (maxParametersPerStatement > 0)
                    maxColumnsPerStatement = Math.Min(maxColumnsPerStatement, maxParametersPerStatement - keyFieldCount);
            }
            // Ceiling division. Example: 60 fields with 28 per statement give (59 / 28) + 1 = 3
            // statements, holding 28, 28 and 4 fields.
            int requiredCommandCount = ((count - 1) / maxColumnsPerStatement) + 1;
            switch (action)
            {
                case CommandAction.PrepareCommand:
                    commands = new DbCommand[commandOffset + requiredCommandCount];
                    break;
                case CommandAction.PopulateCommand:
                    // Do nothing
                    break;
                default:
                    sqls = new string[commandOffset + requiredCommandCount];
                    break;
            }

            // Carries over between statements, so each statement starts at the next field not yet
            // assigned.
            int fieldIndexStart = 0;
            SqlBuilder sb = db.CreateSqlBuilder();
            for (int commandIndex = 0; commandIndex < requiredCommandCount; ++commandIndex)
            {
                DbCommand command;
                // Each command holds its own parameters, SET values first and then key values, so
                // the position restarts at zero for every command.
                int parameterIndexOffset = 0;
                switch (action)
                {
                    case CommandAction.PrepareCommand:
                        command = db.Provider.Factory.CreateCommand();
                        if (transaction == null)
                            command.Connection = db.AcquireConnection();
                        else
                            command.Connection = transaction.Connection;
                        break;
                    case CommandAction.PopulateCommand:
                        command = commands[commandOffset + commandIndex];
                        break;
                    default:
                        command = null;
                        break;
                }
                // One builder is reused for every statement, so it is emptied before each one.
                sb.Length = 0;
                sb.Append("UPDATE ").AppendName(invariantMetadata.Name).Append(" SET");
                char prefix = ' ';
                // Stops at the per-statement cap or when all collected fields have been written.
                for (int i = 0; fieldIndexStart < count && i < maxColumnsPerStatement; ++i, ++fieldIndexStart)
                {
                    int fieldIndex = fieldIndexes[fieldIndexStart];
                    FieldInvariantMetadata metadata = fields[fieldIndex];
                    sb.Append(prefix).AppendName(metadata.Name).Append('=');
                    switch (action)
                    {
                        case CommandAction.PrepareCommand:
                            DbParameter parameter = command.CreateParameter();
                            // No suffix is needed because each command carries a single row.
                            parameter.ParameterName = GenerateParameterName(metadata.Name, 0, 1);
                            SetParameterType(parameter, db.BooleansAsStrings, provider, metadata.DataType, metadata.Length);
                            command.Parameters.Add(parameter);
                            sb.Append(provider.GetParameterName(parameter));
                            break;
                        case CommandAction.PopulateCommand:
                            // Fills parameters in the order the prepare pass created them for the
                            // same group of fields.
                            SetParameterValue(command.Parameters[parameterIndexOffset], db.BooleansAsStrings, metadata.DataType, metadata.Length, data.GetValue(fieldIndex));
                            ++parameterIndexOffset;
                            break;
                        default:
                            object value = data.GetValue(fieldIndex);
                            if (value == null)
                                throw new InvalidOperationException(string.Format("Null value for {0}.{1}", invariantMetadata.Name, metadata.Name));
                            sb.AppendValue(value, value.GetType());
                            break;
                    }
                    prefix = ',';
                }

                switch (action)
                {
                    case CommandAction.PrepareCommand:
                        // Every statement repeats the key condition, so each one targets the same
                        // row.
                        sb.Append(ProcessWhere_GenerateSqlOrPrepareCommand(db, invariantMetadata, whereFieldIndexes, data, command));
                        command.CommandType = CommandType.Text;
                        command.CommandText = sb.ToString();
                        command.Transaction = transaction;
                        int timeoutSecs = db.CommandTextTimeoutSecs;
                        if (timeoutSecs >= 0 && db.Provider.SupportsCommandTimeout)
                            command.CommandTimeout = timeoutSecs;
                        command.Prepare();
                        commands[commandOffset + commandIndex] = command;
                        break;
                    case CommandAction.PopulateCommand:
                        // Continues from the position after the SET parameters, matching the
                        // prepare pass, which added the key parameters after them.
                        ProcessWhere_PopulateCommand(db, invariantMetadata, whereFieldIndexes, data, command, ref parameterIndexOffset);
                        break;
                    default:
                        sb.Append(ProcessWhere_GenerateSqlOrPrepareCommand(db, invariantMetadata, whereFieldIndexes, data, command));
                        sqls[commandOffset + commandIndex] = sb.ToString();
                        break;
                }
            }
        }

        /// <summary>
        /// Returns true when the last UPDATE statement affected exactly one row; with no non-key
        /// fields selected nothing runs and the result is false.
        /// </summary>
        public static bool Update(RecordData data, DBDatabase db)
        {
            return Update(data, db, null, null, null);
        }

        public static Task<bool> UpdateAsync(RecordData data, DBDatabase db)
        {
            return UpdateAsync(data, db, null, null, null);
        }

        public static bool Update(RecordData data, DBDatabase db, IEnumerable<int> metadataFieldIndexes)
        {
            return Update(data, db, metadataFieldIndexes, null, null);
        }

        public static Task<bool> UpdateAsync(RecordData data, DBDatabase db, IEnumerable<int> metadataFieldIndexes)
        {
            return UpdateAsync(data, db, metadataFieldIndexes, null, null);
        }

        public static bool Update(RecordData data, DBDatabase db, DbCommand[] commands)
        {
            return Update(data, db, null, commands, null);
        }

        public static Task<bool> UpdateAsync(RecordData data, DBDatabase db, DbCommand[] commands)
        {
            return UpdateAsync(data, db, null, commands, null);
        }

        public static bool Update(RecordData data, DBDatabase db, IEnumerable<int> metadataFieldIndexes, DbCommand[] commands)
        {
            return Update(data, db, metadataFieldIndexes, commands, null);
        }

        public static Task<bool> UpdateAsync(RecordData data, DBDatabase db, IEnumerable<int> metadataFieldIndexes, DbCommand[] commands)
        {
            return UpdateAsync(data, db, metadataFieldIndexes, commands, null);
        }

        /// <summary>
        /// As with Insert, commands must come from the matching Prepare call and keep their own
        /// transaction.
        /// </summary>
        internal static bool Update(RecordData data, DBDatabase db, IEnumerable<int> metadataFieldIndexes, DbCommand[] commands, DbTransaction transaction)
        {
            int rowsAffected;
            if (commands == null)
            {
                string[] sqls = GenerateSqlUpdate(data, db, metadataFieldIndexes);
                rowsAffected = Execute(db, sqls, transaction);
            }
            else
            {
                PopulateUpdate(data, db, commands, metadataFieldIndexes);
                rowsAffected = Execute(db, commands);
            }
            return rowsAffected == 1;
        }

        /// <summary>
        /// Awaitable twin of Update with the same result rule.
        /// </summary>
        internal static async Task<bool> UpdateAsync(RecordData data, DBDatabase db, IEnumerable<int> metadataFieldIndexes, DbCommand[] commands, DbTransaction transaction)
        {
            int rowsAffected;
            if (commands == null)
            {
                string[] sqls = GenerateSqlUpdate(data, db, metadataFieldIndexes);
                rowsAffected = await ExecuteAsync(db, sqls, transaction);
            }
            else
            {
                PopulateUpdate(data, db, commands, metadataFieldIndexes);
                rowsAffected = await ExecuteAsync(db, commands);
            }
            return rowsAffected == 1;
        }

        /// <summary>
        /// Builds "DELETE FROM t WHERE ..." with the key values inlined.
        /// </summary>
        private static string GenerateSqlDelete(RecordData data, DBDatabase db)
        {
            string sql = null;
            DbCommand command = null;
            ProcessDelete(data, db, data.InvariantMetadata, null, CommandAction.GenerateSql, ref sql, ref command);
            return sql;
        }

        /// <summary>
        /// The command's only parameters are the key fields, in key order.
        /// </summary>
        internal static DbCommand PrepareDelete(DBDatabase db, RecordInvariantMetadata invariantMetadata, DbTransaction transaction)
        {
            string sql = null;
            DbCommand command = null;
            ProcessDelete(null, db, invariantMetadata, transaction, CommandAction.PrepareCommand, ref sql, ref command);
            return command;
        }

        internal static void PopulateDelete(RecordData data, DBDatabase db, DbCommand command)
        {
            string sql = null;
            ProcessDelete(data, db, data.InvariantMetadata, null, CommandAction.PopulateCommand, ref sql, ref command);
        }

        /// <summary>
        /// Has the same layout as ProcessSelect: validation, a populate branch that only fills key
        /// parameters from index 0, and a generate or prepare branch that appends the key WHERE
        /// clause. With no key fields the WHERE clause is empty.
        /// </summary>
        private static void ProcessDelete(RecordData data, DBDatabase db, RecordInvariantMetadata invariantMetadata, DbTransaction transaction, CommandAction action, ref string sql, ref DbCommand command)
        {
            if (db == null)
                throw new ArgumentNullException(nameof(db));
            if (invariantMetadata == null)
                throw new ArgumentNullException(nameof(invariantMetadata));
            if (data == null)
            {
                if (action != CommandAction.PrepareCommand)
                    throw new ArgumentNullException(nameof(data));
            }
            else
            {
                if (!ReferenceEquals(data.InvariantMetadata, invariantMetadata))
                    throw new ArgumentException("Incompatible record type", nameof(data));
            }

            int[] whereFieldIndexes = GetKeyFieldIndexes(invariantMetadata);
            if (action == CommandAction.PopulateCommand)
            {
                int parameterIndex = 0;
                ProcessWhere_PopulateCommand(db, invariantMetadata, whereFieldIndexes, data, command, ref parameterIndex);
                return;
            }

            SqlBuilder sb = db.CreateSqlBuilder();
            sb.Append("DELETE FROM ").AppendName(invariantMetadata.Name);
            if (action == CommandAction.PrepareCommand)
            {
                command = db.Provider.Factory.CreateCommand();
                if (transaction == null)
                    command.Connection = db.AcquireConnection();
                else
                    command.Connection = transaction.Connection;
                sb.Append(ProcessWhere_GenerateSqlOrPrepareCommand(db, invariantMetadata, whereFieldIndexes, data, command));
                command.CommandType = CommandType.Text;
                command.CommandText = sb.ToString();
                command.Transaction = transaction;
                int timeoutSecs = db.CommandTextTimeoutSecs;
                if (timeoutSecs >= 0 && db.Provider.SupportsCommandTimeout)
                    command.CommandTimeout = timeoutSecs;
                command.Prepare();
            }
            else
            {
                sb.Append(ProcessWhere_GenerateSqlOrPrepareCommand(db, invariantMetadata, whereFieldIndexes, data, command));
                sql = sb.ToString();
            }
        }

        /// <summary>
        /// mustSucceed turns a row count other than one into InvalidOperationException naming the
        /// table and key values.
        /// </summary>
        public static bool Delete(RecordData data, DBDatabase db, bool mustSucceed)
        {
            return Delete(data, db, mustSucceed, null, null);
        }

        public static Task<bool> DeleteAsync(RecordData data, DBDatabase db, bool mustSucceed)
        {
            return DeleteAsync(data, db, mustSucceed, null, null);
        }

        public static bool Delete(RecordData data, DBDatabase db, bool mustSucceed, DbCommand command)
        {
            return Delete(data, db, mustSucceed, command, null);
        }

        public static Task<bool> DeleteAsync(RecordData data, DBDatabase db, bool mustSucceed, DbCommand command)
        {
            return DeleteAsync(data, db, mustSucceed, command, null);
        }

        /// <summary>
        /// Without a command the literal DELETE runs in the given transaction; with one, its key
        /// parameters are filled and it runs as prepared. The exception message gets a null item
        /// name, so the table name is used.
        /// </summary>
        internal static bool Delete(RecordData data, DBDatabase db, bool mustSucceed, DbCommand command, DbTransaction transaction)
        {
            int rowsAffected;
            if (command == null)
            {
                string sql = GenerateSqlDelete(data, db);
                rowsAffected = db.Execute(sql, transaction);
            }
            else
            {
                PopulateDelete(data, db, command);
                rowsAffected = db.Execute(command);
            }
            if (rowsAffected != 1 && mustSucceed)
                throw new InvalidOperationException(GetMissingExceptionMessage(data, null));
            return rowsAffected == 1;
        }

        /// <summary>
        /// Awaitable twin of Delete with the same failure rule.
        /// </summary>
        internal static async Task<bool> DeleteAsync(RecordData data, DBDatabase db, bool mustSucceed, DbCommand command, DbTransaction transaction)
        {
            int rowsAffected;
            if (command == null)
            {
                string sql = GenerateSqlDelete(data, db);
                rowsAffected = await db.ExecuteAsync(sql, transaction);
            }
            else
            {
                PopulateDelete(data, db, command);
                rowsAffected = await db.ExecuteAsync(command);
            }
            if (rowsAffected != 1 && mustSucceed)
                throw new InvalidOperationException(GetMissingExceptionMessage(data, null));
            return rowsAffected == 1;
        }

        /// <summary>
        /// Key fields come first in the field list, so the key covers positions 0 to FieldCount -
        /// 1. Example: a two-field key gives [0, 1].
        /// </summary>
        private static int[] GetKeyFieldIndexes(RecordInvariantMetadata invariantMetadata)
        {
            int fieldCount = invariantMetadata.PrimaryKey.FieldCount;
            int[] whereFieldIndexes = new int[fieldCount];
            for (int i = 0; i < fieldCount; ++i)
                whereFieldIndexes[i] = i;
            return whereFieldIndexes;
        }

        /// <summary>
        /// Builds "Missing &lt;name&gt; = &lt;key values joined by /&gt;". With no item name, a
        /// leading "tbl" in any letter case is stripped from the table name. Example: table
        /// "tblOrder" with key values 5 and 7 gives "Missing Order = 5/7".
        /// </summary>
        private static string GetMissingExceptionMessage(RecordData data, string itemName)
        {
            RecordInvariantMetadata invariantMetadata = data.InvariantMetadata;
            if (string.IsNullOrEmpty(itemName))
            {
                itemName = invariantMetadata.Name;
                if (itemName.StartsWith("tbl", StringComparison.OrdinalIgnoreCase))
                    itemName = itemName.Substring("tbl".Length);
            }

            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append("Missing ").Append(itemName);
            int pkfc = invariantMetadata.PrimaryKey.FieldCount;
            string pkPrefix = " = ";
            for (int i = 0; i < pkfc; ++i)
            {
                // Values are appended through their ToString, so a null key value adds nothing
                // after the separator.
                sb.Append(pkPrefix).Append(data.GetValue(i));
                pkPrefix = "/";
            }
            return sb.ToString();
        }

        /// <summary>
        /// Returns the key condition text for the caller to append, such as " WHERE a=x AND b=y",
        /// or an empty string when no field indexes are given. Without a command each value is
        /// inlined from whereData. With a command, a typed parameter is added per field and the
        /// provider's marker for it is written, so whereData is not read and may be null.
        /// </summary>
        private static string ProcessWhere_GenerateSqlOrPrepareCommand(DBDatabase db, RecordInvariantMetadata invariantMetadata, IEnumerable<int> whereFieldIndexes, RecordData whereData, DbCommand command)
        {
            IDBProvider provider = db.Provider;
            SqlBuilder whereSql = db.CreateSqlBuilder();
            string whereKeyword = " WHERE ";
            foreach (int fieldIndex in whereFieldIndexes)
            {
                FieldInvariantMetadata metadata = invariantMetadata.Fields[fieldIndex];
                whereSql.Append(whereKeyword).AppendName(metadata.Name).Append('=');
                if (command == null)
                {
                    object value = whereData.GetValue(fieldIndex);
                    if (value == null)
                        throw new InvalidOperationException(string.Format("Null value for {0}.{1}", invariantMetadata.Name, metadata.Name));
                    whereSql.AppendValue(value, value.GetType());
                }
                else
                {
                    DbParameter parameter = command.CreateParameter();
                    parameter.ParameterName = GenerateParameterName(metadata.Name, 0, 1);
                    SetParameterType(parameter, db.BooleansAsStrings, provider, metadata.DataType, metadata.Length);
                    command.Parameters.Add(parameter);
                    whereSql.Append(provider.GetParameterName(parameter));
                }
                whereKeyword = " AND ";
            }
            return whereSql.ToString();
        }

        /// <summary>
        /// Must walk the same fields in the same order as the call that prepared the command.
        /// parameterIndex is passed by reference so that callers who wrote other parameters first
        /// continue after them; it ends one past the last key parameter.
        /// </summary>
        private static void ProcessWhere_PopulateCommand(DBDatabase db, RecordInvariantMetadata invariantMetadata, IEnumerable<int> whereFieldIndexes, RecordData whereData, DbCommand command, ref int parameterIndex)
        {
            foreach (int fieldIndex in whereFieldIndexes)
            {
                FieldInvariantMetadata metadata = invariantMetadata.Fields[fieldIndex];
                SetParameterValue(command.Parameters[parameterIndex], db.BooleansAsStrings, metadata.DataType, metadata.Length, whereData.GetValue(fieldIndex));
                ++parameterIndex;
            }
        }

        /// <summary>
        /// Example: "Id" with index 0 and count 3 gives "Id_1", and with count 1 gives "Id". The
        /// invariant culture keeps the digits plain in any locale.
        /// </summary>
        private static string GenerateParameterName(string fieldName, int dataIndex, int dataCount)
        {
            if (dataCount > 1)
                return fieldName + "_" + (dataIndex + 1).ToString(CultureInfo.InvariantCulture);
            return fieldName;
        }

        /// <summary>
        /// Releases every command of a prepared set, such as the arrays returned by PrepareInsert
        /// or PrepareUpdate.
        /// </summary>
        internal static void ReleaseCommands(DBDatabase db, DbCommand[] commands)
        {
            for (int i = 0; i < commands.Length; ++i)
                ReleaseCommand(db, commands[i]);
        }

        /// <summary>
        /// A command prepared without a transaction acquired its own connection, which is handed
        /// back here; with a transaction the connection belongs to the transaction and stays open.
        /// </summary>
        internal static void ReleaseCommand(DBDatabase db, DbCommand command)
        {
            if (command.Transaction == null)
                db.ReleaseConnection(command.Connection);
            command.Dispose();
        }

        public static int Execute(DBDatabase db, string[] sql)
        {
            return Execute(db, sql, null);
        }

        public static Task<int> ExecuteAsync(DBDatabase db, string[] sql)
        {
            return ExecuteAsync(db, sql, null);
        }

        /// <summary>
        /// Runs the statements in order and returns the count of the last one only, not a sum.
        /// Example: an INSERT followed by an UPDATE for overflow columns returns the UPDATE's
        /// count. An empty array runs nothing and returns 0.
        /// </summary>
        internal static int Execute(DBDatabase db, string[] sql, DbTransaction transaction)
        {
            if (db == null)
                throw new ArgumentNullException(nameof(db));
            if (sql == null)
                throw new ArgumentNullException(nameof(sql));

            int rowsAffected = 0;
            for (int sqlIndex = 0; sqlIndex < sql.Length; ++sqlIndex)
                rowsAffected = db.Execute(sql[sqlIndex], transaction);
            return rowsAffected;
        }

        /// <summary>
        /// Each statement is awaited before the next one starts, so statements never overlap.
        /// </summary>
        internal static async Task<int> ExecuteAsync(DBDatabase db, string[] sql, DbTransaction transaction)
        {
            if (db == null)
                throw new ArgumentNullException(nameof(db));
            if (sql == null)
                throw new ArgumentNullException(nameof(sql));

            int rowsAffected = 0;
            for (int sqlIndex = 0; sqlIndex < sql.Length; ++sqlIndex)
                rowsAffected = await db.ExecuteAsync(sql[sqlIndex], transaction);
            return rowsAffected;
        }

        /// <summary>
        /// Same rule as the string version: commands run in order, the last count is returned, and
        /// an empty array gives 0.
        /// </summary>
        public static int Execute(DBDatabase db, DbCommand[] commands)
        {
            if (db == null)
                throw new ArgumentNullException(nameof(db));
            if (commands == null)
                throw new ArgumentNullException(nameof(commands));

            int rowsAffected = 0;
            for (int commandIndex = 0; commandIndex < commands.Length; ++commandIndex)
                rowsAffected = db.Execute(commands[commandIndex]);
            return rowsAffected;
        }

        /// <summary>
        /// Each command is awaited before the next one starts.
        /// </summary>
        public static async Task<int> ExecuteAsync(DBDatabase db, DbCommand[] commands)
        {
            if (db == null)
                throw new ArgumentNullException(nameof(db));
            if (commands == null)
                throw new ArgumentNullException(nameof(commands));

            int rowsAffected = 0;
            for (int commandIndex = 0; commandIndex < commands.Length; ++commandIndex)
                rowsAffected = await db.ExecuteAsync(commands[commandIndex]);
            return rowsAffected;
        }

        /// <summary>
        /// When booleans are stored as strings, a Boolean field is typed as a string of length 1;
        /// other types pass through with their metadata length.
        /// </summary>
        private static void SetParameterType(DbParameter parameter, bool booleansAsStrings, IDBProvider provider, FieldType type, int length)
        {
            if (booleansAsStrings)
            {
                if (type == FieldType.Boolean)
                {
                    // Fall back on string type
                    type = FieldType.String;
                    length = 1;
                }
            }
            provider.SetParameterType(parameter, RecordData.FieldTypeToType(type), length);
        }

        /// <summary>
        /// Converts or checks a value before assigning it. Booleans become a one-character string
        /// when the database stores them as text. Strings and byte arrays must be non-null, must be
        /// a string or byte[] respectively, and must not be longer than length when length is
        /// positive; for example, length 10 with an 11-character string throws ArgumentException.
        /// Values of any other type, null included, are assigned as given.
        /// </summary>
        private static void SetParameterValue(DbParameter parameter, bool booleansAsStrings, FieldType type, int length, object value)
        {
            switch (type)
            {
                case FieldType.Boolean:
                    if (booleansAsStrings)
                        value = DBFormattingInternal.CToYN((bool)value).ToString();
                    break;
                case FieldType.String:
                case FieldType.Binary:
                    if (value == null)
                        throw new ArgumentNullException(nameof(value), string.Format("Null value for parameter {0}", parameter.ParameterName));
                    int valueLength;
                    if (type == FieldType.String)
                    {
                        string s = value as string;
                        if (s == null)
                            throw new ArgumentException(string.Format("Type mismatch for parameter {0}", parameter.ParameterName), nameof(value));
                        valueLength = s.Length;
                    }
                    else
                    {
                        byte[] s = value as byte[];
                        if (s == null)
                            throw new ArgumentException(string.Format("Type mismatch for parameter {0}", parameter.ParameterName), nameof(value));
                        valueLength = s.Length;
                    }
                    // A length of zero or less means no maximum is checked.
                    if (length > 0 && valueLength > length)
                        throw new ArgumentException(string.Format("Value length overflow for parameter {0} (length = {1}, maximum = {2})", parameter.ParameterName, valueLength, length), nameof(value));
                    break;
            }
            parameter.Value = value;
        }

        /// <summary>
        /// A topLimitCount of -1 means no row limit; the condition is raw SQL written after WHERE.
        /// </summary>
        public static RecordData[] ReadAll(DBDatabase db, RecordInvariantMetadata invariantMetadata, IEnumerable<int> selectFieldIndexes, string sqlCondition, IEnumerable<int> orderByFieldIndexes)
        {
            return ReadAll(db, invariantMetadata, selectFieldIndexes, sqlCondition, orderByFieldIndexes, -1, false, null);
        }

        public static Task<RecordData[]> ReadAllAsync(DBDatabase db, RecordInvariantMetadata invariantMetadata, IEnumerable<int> selectFieldIndexes, string sqlCondition, IEnumerable<int> orderByFieldIndexes)
        {
            return ReadAllAsync(db, invariantMetadata, selectFieldIndexes, sqlCondition, orderByFieldIndexes, -1, false, null);
        }

        public static RecordData[] ReadAll(DBDatabase db, RecordInvariantMetadata invariantMetadata, IEnumerable<int> selectFieldIndexes, string sqlCondition, IEnumerable<int> orderByFieldIndexes, int topLimitCount)
        {
            return ReadAll(db, invariantMetadata, selectFieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false, null);
        }

        public static Task<RecordData[]> ReadAllAsync(DBDatabase db, RecordInvariantMetadata invariantMetadata, IEnumerable<int> selectFieldIndexes, string sqlCondition, IEnumerable<int> orderByFieldIndexes, int topLimitCount)
        {
            return ReadAllAsync(db, invariantMetadata, selectFieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false, null);
        }

        public static RecordData[] ReadAll(DBDatabase db, RecordInvariantMetadata invariantMetadata, IEnumerable<int> selectFieldIndexes, string sqlCondition, IEnumerable<int> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            return ReadAll(db, invariantMetadata, selectFieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, distinct, null);
        }

        public static Task<RecordData[]> ReadAllAsync(DBDatabase db, RecordInvariantMetadata invariantMetadata, IEnumerable<int> selectFieldIndexes, string sqlCondition, IEnumerable<int> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            return ReadAllAsync(db, invariantMetadata, selectFieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, distinct, null);
        }

        /// <summary>
        /// Converts the order-by indexes into a column list first, so invalid indexes throw before
        /// anything runs.
        /// </summary>
        internal static RecordData[] ReadAll(DBDatabase db, RecordInvariantMetadata invariantMetadata, IEnumerable<int> selectFieldIndexes, string sqlCondition, IEnumerable<int> orderByFieldIndexes, int topLimitCount, bool distinct, DbTransaction transaction)
        {
            string sqlOrderBy = BuildOrderByFieldList(db, invariantMetadata, orderByFieldIndexes);
            return ReadAll(db, invariantMetadata, selectFieldIndexes, sqlCondition, sqlOrderBy, topLimitCount, distinct, transaction);
        }

        internal static Task<RecordData[]> ReadAllAsync(DBDatabase db, RecordInvariantMetadata invariantMetadata, IEnumerable<int> selectFieldIndexes, string sqlCondition, IEnumerable<int> orderByFieldIndexes, int topLimitCount, bool distinct, DbTransaction transaction)
        {
            string sqlOrderBy = BuildOrderByFieldList(db, invariantMetadata, orderByFieldIndexes);
            return ReadAllAsync(db, invariantMetadata, selectFieldIndexes, sqlCondition, sqlOrderBy, topLimitCount, distinct, transaction);
        }

        /// <summary>
        /// Runs one ad-hoc query and reads every row into new records. The trace override wraps
        /// command creation, the reader and the read, so the trace gets one report whose time
        /// covers all three.
        /// </summary>
        private static RecordData[] ReadAll(DBDatabase db, RecordInvariantMetadata invariantMetadata, IEnumerable<int> selectFieldIndexes, string sqlCondition, string sqlOrderByFieldList, int topLimitCount, bool distinct, DbTransaction transaction)
        {
            string sql = GenerateSqlReadAll(db, invariantMetadata, selectFieldIndexes, sqlCondition, sqlOrderByFieldList, topLimitCount, distinct, out ISet<int> selectFieldIndexesSet);
            CommandBehavior behavior = GetExecuteReaderCommandBehavior(db.Provider, invariantMetadata, selectFieldIndexes);
            using (DBTraceOverride dbTrace = new DBTraceOverride(db))
            using (DbCommand command = db.CreateCommandFromSql(sql, transaction))
            using (DbDataReader reader = db.OpenDataReader(command, behavior))
            {
                // Every row is read before the trace report and before the reader and command are
                // disposed.
                RecordData[] data = DataReaderToObject.ReadAll(reader, invariantMetadata, selectFieldIndexes);
                dbTrace.CommandExecuted(command);
                return data;
            }
        }

        /// <summary>
        /// Awaitable twin of the private ReadAll; the trace override is restored when the using
        /// block ends, after the awaits complete.
        /// </summary>
        private static async Task<RecordData[]> ReadAllAsync(DBDatabase db, RecordInvariantMetadata invariantMetadata, IEnumerable<int> selectFieldIndexes, string sqlCondition, string sqlOrderByFieldList, int topLimitCount, bool distinct, DbTransaction transaction)
        {
            string sql = GenerateSqlReadAll(db, invariantMetadata, selectFieldIndexes, sqlCondition, sqlOrderByFieldList, topLimitCount, distinct, out ISet<int> selectFieldIndexesSet);
            CommandBehavior behavior = GetExecuteReaderCommandBehavior(db.Provider, invariantMetadata, selectFieldIndexes);
            using (DBTraceOverride dbTrace = new DBTraceOverride(db))
            using (DbCommand command = db.CreateCommandFromSql(sql, transaction))
            using (DbDataReader reader = await db.OpenDataReaderAsync(command, behavior))
            {
                RecordData[] data = await DataReaderToObject.ReadAllAsync(reader, invariantMetadata, selectFieldIndexes);
                dbTrace.CommandExecuted(command);
                return data;
            }
        }

        /// <summary>
        /// Rows are produced lazily; see the private Enumerate.
        /// </summary>
        public static IEnumerable<RecordData> Enumerate(DBDatabase db, RecordInvariantMetadata invariantMetadata, IEnumerable<int> selectFieldIndexes, string sqlCondition, IEnumerable<int> orderByFieldIndexes)
        {
            return Enumerate(db, invariantMetadata, selectFieldIndexes, sqlCondition, orderByFieldIndexes, -1, false, null);
        }

        public static IEnumerable<RecordData> Enumerate(DBDatabase db, RecordInvariantMetadata invariantMetadata, IEnumerable<int> selectFieldIndexes, string sqlCondition, IEnumerable<int> orderByFieldIndexes, int topLimitCount)
        {
            return Enumerate(db, invariantMetadata, selectFieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false, null);
        }

        public static IEnumerable<RecordData> Enumerate(DBDatabase db, RecordInvariantMetadata invariantMetadata, IEnumerable<int> selectFieldIndexes, string sqlCondition, IEnumerable<int> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            return Enumerate(db, invariantMetadata, selectFieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, distinct, null);
        }

        /// <summary>
        /// The order-by list is built at call time, so its errors surface immediately, while the
        /// remaining checks run on the first MoveNext.
        /// </summary>
        private static IEnumerable<RecordData> Enumerate(DBDatabase db, RecordInvariantMetadata invariantMetadata, IEnumerable<int> selectFieldIndexes, string sqlCondition, IEnumerable<int> orderByFieldIndexes, int topLimitCount, bool distinct, DbTransaction transaction)
        {
            string sqlOrderBy = BuildOrderByFieldList(db, invariantMetadata, orderByFieldIndexes);
            return Enumerate(db, invariantMetadata, selectFieldIndexes, sqlCondition, sqlOrderBy, topLimitCount, distinct, transaction);
        }

        /// <summary>
        /// An iterator: nothing runs until the first MoveNext, and the reader stays open between
        /// yields until enumeration ends or the enumerator is disposed, which foreach does even
        /// when the loop exits early. Each row gets a new RecordData, so callers may keep the
        /// yielded objects.
        /// </summary>
        private static IEnumerable<RecordData> Enumerate(DBDatabase db, RecordInvariantMetadata invariantMetadata, IEnumerable<int> selectFieldIndexes, string sqlCondition, string sqlOrderByFieldList, int topLimitCount, bool distinct, DbTransaction transaction)
        {
            string sql = GenerateSqlReadAll(db, invariantMetadata, selectFieldIndexes, sqlCondition, sqlOrderByFieldList, topLimitCount, distinct, out ISet<int> selectFieldIndexesSet);
            // Passes the validated set, so an empty list is treated like null and every field's
            // Security is checked.
            CommandBehavior behavior = GetExecuteReaderCommandBehavior(db.Provider, invariantMetadata, selectFieldIndexesSet);
            using (DbDataReader reader = db.OpenDataReader(sql, transaction, behavior))
            {
                if (reader.Read())
                {
                    // The mapper is built once, after the first row is read, and reused for every
                    // row.
                    DataReaderToObject d = new DataReaderToObject(reader, invariantMetadata, selectFieldIndexes);
                    do
                    {
                        RecordData data = new RecordData(invariantMetadata);
                        d.MoveDataReaderToObject(data);
                        yield return data;
                    } while (reader.Read());
                }
            }
        }

        /// <summary>
        /// Builds "SELECT [DISTINCT] [top] cols FROM t [WHERE cond] [ORDER BY list] [limit]". The
        /// row limit is formatted twice, once as a leading top clause and once as a trailing limit
        /// clause, and each text is written only when it is non-empty. sqlCondition and the order
        /// list are written verbatim. The out parameter returns the validated selection.
        /// </summary>
        private static string GenerateSqlReadAll(DBDatabase db, RecordInvariantMetadata invariantMetadata, IEnumerable<int> selectFieldIndexes, string sqlCondition, string sqlOrderByFieldList, int topLimitCount, bool distinct, out ISet<int> selectFieldIndexesSet)
        {
            if (db == null)
                throw new ArgumentNullException(nameof(db));
            if (invariantMetadata == null)
                throw new ArgumentNullException(nameof(invariantMetadata));

            IList<FieldInvariantMetadata> fields = invariantMetadata.Fields;
            selectFieldIndexesSet = GetMetadataFieldIndexSet(fields, selectFieldIndexes);

            SqlBuilder sb = db.CreateSqlBuilder();
            sb.Append("SELECT");
            if (distinct)
                sb.Append(" DISTINCT");
            // A negative count means no limit.
            if (topLimitCount >= 0)
            {
                string sqlTopCount = db.FormatSqlTopCount(topLimitCount);
                if (!string.IsNullOrEmpty(sqlTopCount))
                    sb.Append(' ').Append(sqlTopCount);
            }
            char c = ' ';
            if (selectFieldIndexesSet != null)
            {
                int fieldCount = fields.Count;
                for (int fieldIndex = 0; fieldIndex < fieldCount; ++fieldIndex)
                {
                    if (selectFieldIndexesSet.Contains(fieldIndex))
                    {
                        sb.Append(c).AppendName(fields[fieldIndex].Name);
                        c = ',';
                    }
                }
            }
            // A missing or empty selection gives SELECT *.
            if (c == ' ')
                sb.Append(" *");
            sb.Append("  FROM ").AppendName(invariantMetadata.Name);
            // The condition is appended as raw SQL text and must be valid for this table.
            if (!string.IsNullOrEmpty(sqlCondition))
                sb.Append(" WHERE ").Append(sqlCondition);
            if (!string.IsNullOrEmpty(sqlOrderByFieldList))
                sb.Append(" ORDER BY ").Append(sqlOrderByFieldList);
            if (topLimitCount >= 0)
            {
                string sqlLimitCount = db.FormatSqlLimitCount(topLimitCount);
                if (!string.IsNullOrEmpty(sqlLimitCount))
                    sb.Append(' ').Append(sqlLimitCount);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Selects rows whose where fields equal whereData's values; see the internal SelectAll.
        /// </summary>
        public static RecordData[] SelectAll(DBDatabase db, RecordInvariantMetadata invariantMetadata, IEnumerable<int> selectFieldIndexes, IEnumerable<int> whereFieldIndexes, RecordData whereData, IEnumerable<int> orderByFieldIndexes)
        {
            return SelectAll(db, invariantMetadata, selectFieldIndexes, whereFieldIndexes, whereData, orderByFieldIndexes, -1, null, null);
        }

        public static Task<RecordData[]> SelectAllAsync(DBDatabase db, RecordInvariantMetadata invariantMetadata, IEnumerable<int> selectFieldIndexes, IEnumerable<int> whereFieldIndexes, RecordData whereData, IEnumerable<int> orderByFieldIndexes)
        {
            return SelectAllAsync(db, invariantMetadata, selectFieldIndexes, whereFieldIndexes, whereData, orderByFieldIndexes, -1, null, null);
        }

        public static RecordData[] SelectAll(DBDatabase db, RecordInvariantMetadata invariantMetadata, IEnumerable<int> selectFieldIndexes, IEnumerable<int> whereFieldIndexes, RecordData whereData, IEnumerable<int> orderByFieldIndexes, int topLimitCount)
        {
            return SelectAll(db, invariantMetadata, selectFieldIndexes, whereFieldIndexes, whereData, orderByFieldIndexes, topLimitCount, null, null);
        }

        public static Task<RecordData[]> SelectAllAsync(DBDatabase db, RecordInvariantMetadata invariantMetadata, IEnumerable<int> selectFieldIndexes, IEnumerable<int> whereFieldIndexes, RecordData whereData, IEnumerable<int> orderByFieldIndexes, int topLimitCount)
        {
            return SelectAllAsync(db, invariantMetadata, selectFieldIndexes, whereFieldIndexes, whereData, orderByFieldIndexes, topLimitCount, null, null);
        }

        /// <summary>
        /// Without a command it builds literal SQL and wraps it in a new command, which the finally
        /// block disposes. With a command prepared by PrepareSelectAll it fills the where
        /// parameters and runs that command, leaving disposal to the caller. Every row is read into
        /// new records, and the trace gets one report covering opening the reader and reading.
        /// </summary>
        internal static RecordData[] SelectAll(DBDatabase db, RecordInvariantMetadata invariantMetadata, IEnumerable<int> selectFieldIndexes, IEnumerable<int> whereFieldIndexes, RecordData whereData, IEnumerable<int> orderByFieldIndexes, int topLimitCount, DbCommand command, DbTransaction transaction)
        {
            DbCommand commandToExecute = null;
            try
            {
                if (command == null)
                {
                    string sql = GenerateSqlSelectAll(db, invariantMetadata, selectFieldIndexes, whereFieldIndexes, whereData, orderByFieldIndexes, topLimitCount);
                    commandToExecute = db.CreateCommandFromSql(sql, transaction);
                }
                else
                {
                    PopulateSelectAll(db, invariantMetadata, command, whereFieldIndexes, whereData);
                    commandToExecute = command;
                }
                CommandBehavior behavior = GetExecuteReaderCommandBehavior(db.Provider, invariantMetadata, selectFieldIndexes);
                using (DBTraceOverride dbTrace = new DBTraceOverride(db))
                using (DbDataReader reader = db.OpenDataReader(commandToExecute, behavior))
                {
                    RecordData[] data = DataReaderToObject.ReadAll(reader, invariantMetadata, selectFieldIndexes);
                    dbTrace.CommandExecuted(commandToExecute);
                    return data;
                }
            }
            finally
            {
                // Disposes only a command created here; a caller's prepared command is left for
                // reuse.
                if (command == null && commandToExecute != null)
                    commandToExecute.Dispose();
            }
        }

        /// <summary>
        /// Awaitable twin of SelectAll with the same ownership rule for the command.
        /// </summary>
        internal static async Task<RecordData[]> SelectAllAsync(DBDatabase db, RecordInvariantMetadata invariantMetadata, IEnumerable<int> selectFieldIndexes, IEnumerable<int> whereFieldIndexes, RecordData whereData, IEnumerable<int> orderByFieldIndexes, int topLimitCount, DbCommand command, DbTransaction transaction)
        {
            DbCommand commandToExecute = null;
            try
            {
                if (command == null)
                {
                    string sql = GenerateSqlSelectAll(db, invariantMetadata, selectFieldIndexes, whereFieldIndexes, whereData, orderByFieldIndexes, topLimitCount);
                    commandToExecute = db.CreateCommandFromSql(sql, transaction);
                }
                else
                {
                    PopulateSelectAll(db, invariantMetadata, command, whereFieldIndexes, whereData);
                    commandToExecute = command;
                }
                CommandBehavior behavior = GetExecuteReaderCommandBehavior(db.Provider, invariantMetadata, selectFieldIndexes);
                using (DBTraceOverride dbTrace = new DBTraceOverride(db))
                using (DbDataReader reader = await db.OpenDataReaderAsync(commandToExecute, behavior))
                {
                    RecordData[] data = await DataReaderToObject.ReadAllAsync(reader, invariantMetadata, selectFieldIndexes);
                    dbTrace.CommandExecuted(commandToExecute);
                    return data;
                }
            }
            finally
            {
                if (command == null && commandToExecute != null)
                    commandToExecute.Dispose();
            }
        }

        private static string GenerateSqlSelectAll(DBDatabase db, RecordInvariantMetadata invariantMetadata, IEnumerable<int> selectFieldIndexes, IEnumerable<int> whereFieldIndexes, RecordData whereData, IEnumerable<int> orderByFieldIndexes, int topLimitCount)
        {
            string sql = null;
            DbCommand command = null;
            ProcessSelectAll(db, invariantMetadata, selectFieldIndexes, whereFieldIndexes, whereData, orderByFieldIndexes, topLimitCount, null, CommandAction.GenerateSql, ref sql, ref command);
            return sql;
        }

        /// <summary>
        /// No whereData is needed, because preparation only creates parameters.
        /// </summary>
        internal static DbCommand PrepareSelectAll(DBDatabase db, RecordInvariantMetadata invariantMetadata, IEnumerable<int> selectFieldIndexes, IEnumerable<int> whereFieldIndexes, IEnumerable<int> orderByFieldIndexes, int topLimitCount, DbTransaction transaction)
        {
            string sql = null;
            DbCommand command = null;
            ProcessSelectAll(db, invariantMetadata, selectFieldIndexes, whereFieldIndexes, null, orderByFieldIndexes, topLimitCount, transaction, CommandAction.PrepareCommand, ref sql, ref command);
            return command;
        }

        /// <summary>
        /// Only the where parameters are refilled, so no select, order or limit arguments are
        /// needed; the prepared text already fixed them.
        /// </summary>
        internal static void PopulateSelectAll(DBDatabase db, RecordInvariantMetadata invariantMetadata, DbCommand command, IEnumerable<int> whereFieldIndexes, RecordData whereData)
        {
            string sql = null;
            ProcessSelectAll(db, invariantMetadata, null, whereFieldIndexes, whereData, null, -1, null, CommandAction.PopulateCommand, ref sql, ref command);
        }

        /// <summary>
        /// Worker for filtered multi-row selects with any where fields, an optional ORDER BY and an
        /// optional row limit. Populate mode only fills the where parameters, from index 0. The
        /// other modes build "SELECT [top] cols FROM t [WHERE f=... AND ...] [ORDER BY ...]
        /// [limit]", inlining values or adding parameters as
        /// ProcessWhere_GenerateSqlOrPrepareCommand does.
        /// </summary>
        private static void ProcessSelectAll(DBDatabase db, RecordInvariantMetadata invariantMetadata, IEnumerable<int> selectFieldIndexes, IEnumerable<int> whereFieldIndexes, RecordData whereData, IEnumerable<int> orderByFieldIndexes, int topLimitCount, DbTransaction transaction, CommandAction action, ref string sql, ref DbCommand command)
        {
            if (db == null)
                throw new ArgumentNullException(nameof(db));
            if (invariantMetadata == null)
                throw new ArgumentNullException(nameof(invariantMetadata));
            if (whereData == null)
            {
                // whereData may be null only when no where fields are given, or when preparing,
                // which reads no values.
                if (action != CommandAction.PrepareCommand && whereFieldIndexes != null)
                    throw new ArgumentNullException(nameof(whereData), "Where field indexes specified without where values");
            }
            else
            {
                if (!ReferenceEquals(whereData.InvariantMetadata, invariantMetadata))
                    throw new ArgumentException("Incompatible record type", nameof(whereData));
            }

            if (action == CommandAction.PopulateCommand)
            {
                // With no where fields the prepared command has no parameters, so there is nothing
                // to fill.
                if (whereFieldIndexes != null)
                {
                    int parameterIndex = 0;
                    ProcessWhere_PopulateCommand(db, invariantMetadata, whereFieldIndexes, whereData, command, ref parameterIndex);
                }
                return;
            }

            if (action == CommandAction.PrepareCommand)
            {
                // Created before the text is built, because the WHERE builder adds its parameters
                // to this command.
                command = db.Provider.Factory.CreateCommand();
                if (transaction == null)
                    command.Connection = db.AcquireConnection();
                else
                    command.Connection = transaction.Connection;
            }

            IList<FieldInvariantMetadata> fields = invariantMetadata.Fields;
            ISet<int> selectFieldIndexesSet = GetMetadataFieldIndexSet(fields, selectFieldIndexes);

            SqlBuilder sb = db.CreateSqlBuilder();
            sb.Append("SELECT");
            if (topLimitCount >= 0)
            {
                string sqlTopCount = db.FormatSqlTopCount(topLimitCount);
                if (!string.IsNullOrEmpty(sqlTopCount))
                    sb.Append(' ').Append(sqlTopCount);
            }
            char c = ' ';
            if (selectFieldIndexesSet != null)
            {
                int fieldCount = fields.Count;
                for (int fieldIndex = 0; fieldIndex < fieldCount; ++fieldIndex)
                {
                    if (selectFieldIndexesSet.Contains(fieldIndex))
                    {
                        sb.Append(c).AppendName(fields[fieldIndex].Name);
                        c = ',';
                    }
                }
            }
            if (c == ' ')
                sb.Append(" *");
            sb.Append("  FROM ").AppendName(invariantMetadata.Name);
            if (whereFieldIndexes != null)
                sb.Append(ProcessWhere_GenerateSqlOrPrepareCommand(db, invariantMetadata, whereFieldIndexes, whereData, command));
            if (orderByFieldIndexes != null)
            {
                string keyword = " ORDER BY ";
                foreach (int orderByFieldIndex in orderByFieldIndexes)
                {
                    int fieldIndex;
                    string descending;
                    // Negative entries are the bitwise complement of a field index and mean
                    // descending. Example: ~0 is -1 and sorts field 0 descending, ~2 is -3 and
                    // sorts field 2 descending, and 1 sorts field 1 ascending.
                    if (orderByFieldIndex < 0)
                    {
                        fieldIndex = ~orderByFieldIndex;
                        descending = " DESC";
                    }
                    else
                    {
                        fieldIndex = orderByFieldIndex;
                        descending = string.Empty;
                    }
                    sb.Append(keyword).AppendName(fields[fieldIndex].Name).Append(descending);
                    keyword = ", ";
                }
            }
            // A negative count adds neither top nor limit text.
            if (topLimitCount >= 0)
            {
                string sqlLimitCount = db.FormatSqlLimitCount(topLimitCount);
                if (!string.IsNullOrEmpty(sqlLimitCount))
                    sb.Append(' ').Append(sqlLimitCount);
            }
            if (action == CommandAction.PrepareCommand)
            {
                command.CommandType = CommandType.Text;
                command.CommandText = sb.ToString();
                command.Transaction = transaction;
                int timeoutSecs = db.CommandTextTimeoutSecs;
                if (timeoutSecs >= 0 && db.Provider.SupportsCommandTimeout)
                    command.CommandTimeout = timeoutSecs;
                command.Prepare();
            }
            else
            {
                sql = sb.ToString();
            }
        }

        /// <summary>
        /// Inserts every row using the metadata of data[0], and returns the sum of the counts
        /// reported per statement.
        /// </summary>
        public static int InsertAll(IList<RecordData> data, DBDatabase db)
        {
            return InsertAll(data, db, null, 0, null, false);
        }

        public static Task<int> InsertAllAsync(IList<RecordData> data, DBDatabase db)
        {
            return InsertAllAsync(data, db, null, 0, null, false);
        }

        public static int InsertAll(IList<RecordData> data, DBDatabase db, IEnumerable<int> metadataFieldIndexes)
        {
            return InsertAll(data, db, metadataFieldIndexes, 0, null, false);
        }

        public static Task<int> InsertAllAsync(IList<RecordData> data, DBDatabase db, IEnumerable<int> metadataFieldIndexes)
        {
            return InsertAllAsync(data, db, metadataFieldIndexes, 0, null, false);
        }

        public static int InsertAll(IList<RecordData> data, DBDatabase db, IEnumerable<int> metadataFieldIndexes, int rowsPerStatement)
        {
            return InsertAll(data, db, metadataFieldIndexes, rowsPerStatement, null, false);
        }

        public static Task<int> InsertAllAsync(IList<RecordData> data, DBDatabase db, IEnumerable<int> metadataFieldIndexes, int rowsPerStatement)
        {
            return InsertAllAsync(data, db, metadataFieldIndexes, rowsPerStatement, null, false);
        }

        /// <summary>
        /// When the provider allows multi-row VALUES and rowsPerStatement is not 1, rows go out in
        /// chunks of literal multi-row INSERTs. Otherwise each row is inserted on its own and
        /// counted when its last statement reports one row. A rowsPerStatement of 0 or less means
        /// the provider maximum, and a value above that maximum has no effect.
        /// </summary>
        internal static int InsertAll(IList<RecordData> data, DBDatabase db, IEnumerable<int> metadataFieldIndexes, int rowsPerStatement, DbTransaction transaction, bool orReplace)
        {
            if (data == null)
                throw new ArgumentNullException(nameof(data));
            if (db == null)
                throw new ArgumentNullException(nameof(db));

            if (data.Count == 0)
                return 0;
            RecordInvariantMetadata invariantMetadata = data[0].InvariantMetadata;

            int rowsAffected = 0;
            int maxInsertValuesRows = db.Provider.MaxInsertValuesRows;
            if (maxInsertValuesRows > 1 && rowsPerStatement != 1)
            {
                // Multi-row insert with VALUES clause
                int rowsPerChunk = maxInsertValuesRows;
                if (rowsPerStatement > 0 && rowsPerChunk > rowsPerStatement)
                    rowsPerChunk = rowsPerStatement;

                // Example: 250 rows with a chunk size of 100 give chunkCount 2 and finalChunkSize
                // 50, so two 100-row statements run and then one 50-row statement.
                int chunkCount = Math.DivRem(data.Count, rowsPerChunk, out int finalChunkSize);

                if (chunkCount > 0)
                    rowsAffected += InsertAllChunked(data, db, invariantMetadata, metadataFieldIndexes, transaction, orReplace, 0, rowsPerChunk, chunkCount);
                if (finalChunkSize > 0)
                {
                    int finalChunkFromData = data.Count - finalChunkSize;
                    // The remainder forms a single chunk that starts right after the full ones.
                    rowsAffected += InsertAllChunked(data, db, invariantMetadata, metadataFieldIndexes, transaction, orReplace, finalChunkFromData, finalChunkSize, 1);
                }
            }
            else
            {
                // Single-row inserts
                for (int dataIndex = 0; dataIndex < data.Count; ++dataIndex)
                {
                    bool b = Insert(data[dataIndex], db, metadataFieldIndexes, null, transaction, orReplace);
                    if (b)
                        ++rowsAffected;
                }
            }

            return rowsAffected;
        }

        /// <summary>
        /// Awaitable twin of InsertAll with identical chunking.
        /// </summary>
        internal static async Task<int> InsertAllAsync(IList<RecordData> data, DBDatabase db, IEnumerable<int> metadataFieldIndexes, int rowsPerStatement, DbTransaction transaction, bool orReplace)
        {
            if (data == null)
                throw new ArgumentNullException(nameof(data));
            if (db == null)
                throw new ArgumentNullException(nameof(db));

            if (data.Count == 0)
                return 0;
            RecordInvariantMetadata invariantMetadata = data[0].InvariantMetadata;

            int rowsAffected = 0;
            int maxInsertValuesRows = db.Provider.MaxInsertValuesRows;
            if (maxInsertValuesRows > 1 && rowsPerStatement != 1)
            {
                // Multi-row insert with VALUES clause
                int rowsPerChunk = maxInsertValuesRows;
                if (rowsPerStatement > 0 && rowsPerChunk > rowsPerStatement)
                    rowsPerChunk = rowsPerStatement;

                int chunkCount = Math.DivRem(data.Count, rowsPerChunk, out int finalChunkSize);

                if (chunkCount > 0)
                    rowsAffected += await InsertAllChunkedAsync(data, db, invariantMetadata, metadataFieldIndexes, transaction, orReplace, 0, rowsPerChunk, chunkCount);
                if (finalChunkSize > 0)
                {
                    int finalChunkFromData = data.Count - finalChunkSize;
                    rowsAffected += await InsertAllChunkedAsync(data, db, invariantMetadata, metadataFieldIndexes, transaction, orReplace, finalChunkFromData, finalChunkSize, 1);
                }
            }
            else
            {
                // Single-row inserts
                for (int dataIndex = 0; dataIndex < data.Count; ++dataIndex)
                {
                    bool b = await InsertAsync(data[dataIndex], db, metadataFieldIndexes, null, transaction, orReplace);
                    if (b)
                        ++rowsAffected;
                }
            }

            return rowsAffected;
        }

        /// <summary>
        /// One buffer of chunkSize is reused for every chunk, because each chunk is built and
        /// executed before the next fill. Each chunk's result is the count of its last statement,
        /// and these results are summed.
        /// </summary>
        private static int InsertAllChunked(IList<RecordData> data, DBDatabase db, RecordInvariantMetadata invariantMetadata, IEnumerable<int> metadataFieldIndexes, DbTransaction transaction, bool orReplace, int fromDataIndex, int chunkSize, int chunkCount)
        {
            RecordData[] chunkData = new RecordData[chunkSize];
            int dataIndex = fromDataIndex;
            int totalRowsAffected = 0;
            for (int chunkIndex = 0; chunkIndex < chunkCount; ++chunkIndex)
            {
                for (int i = 0; i < chunkSize; ++i)
                {
                    chunkData[i] = data[dataIndex];
                    ++dataIndex;
                }
                int rowsAffected = InsertAllInternal(chunkData, db, invariantMetadata, metadataFieldIndexes, transaction, orReplace);
                totalRowsAffected += rowsAffected;
            }
            return totalRowsAffected;
        }

        private static async Task<int> InsertAllChunkedAsync(IList<RecordData> data, DBDatabase db, RecordInvariantMetadata invariantMetadata, IEnumerable<int> metadataFieldIndexes, DbTransaction transaction, bool orReplace, int fromDataIndex, int chunkSize, int chunkCount)
        {
            RecordData[] chunkData = new RecordData[chunkSize];
            int dataIndex = fromDataIndex;
            int totalRowsAffected = 0;
            for (int chunkIndex = 0; chunkIndex < chunkCount; ++chunkIndex)
            {
                for (int i = 0; i < chunkSize; ++i)
                {
                    chunkData[i] = data[dataIndex];
                    ++dataIndex;
                }
                int rowsAffected = await InsertAllInternalAsync(chunkData, db, invariantMetadata, metadataFieldIndexes, transaction, orReplace);
                totalRowsAffected += rowsAffected;
            }
            return totalRowsAffected;
        }

        /// <summary>
        /// Always uses literal SQL, so a null field value throws InvalidOperationException during
        /// generation, before that chunk runs.
        /// </summary>
        private static int InsertAllInternal(IList<RecordData> data, DBDatabase db, RecordInvariantMetadata invariantMetadata, IEnumerable<int> metadataFieldIndexes, DbTransaction transaction, bool orReplace)
        {
            string[] sqls = null;
            DbCommand[] commands = null;
            ProcessInsert(data, db, invariantMetadata, metadataFieldIndexes, transaction, CommandAction.GenerateSql, orReplace, ref sqls, ref commands);
            return Execute(db, sqls, transaction);
        }

        private static async Task<int> InsertAllInternalAsync(IList<RecordData> data, DBDatabase db, RecordInvariantMetadata invariantMetadata, IEnumerable<int> metadataFieldIndexes, DbTransaction transaction, bool orReplace)
        {
            string[] sqls = null;
            DbCommand[] commands = null;
            ProcessInsert(data, db, invariantMetadata, metadataFieldIndexes, transaction, CommandAction.GenerateSql, orReplace, ref sqls, ref commands);
            return await ExecuteAsync(db, sqls, transaction);
        }

        /// <summary>
        /// Updates every row by key and returns the summed counts.
        /// </summary>
        public static int UpdateAll(IList<RecordData> data, DBDatabase db)
        {
            return UpdateAll(data, db, null, 0, null);
        }

        public static Task<int> UpdateAllAsync(IList<RecordData> data, DBDatabase db)
        {
            return UpdateAllAsync(data, db, null, 0, null);
        }

        public static int UpdateAll(IList<RecordData> data, DBDatabase db, IEnumerable<int> metadataFieldIndexes)
        {
            return UpdateAll(data, db, metadataFieldIndexes, 0, null);
        }

        public static Task<int> UpdateAllAsync(IList<RecordData> data, DBDatabase db, IEnumerable<int> metadataFieldIndexes)
        {
            return UpdateAllAsync(data, db, metadataFieldIndexes, 0, null);
        }

        public static int UpdateAll(IList<RecordData> data, DBDatabase db, IEnumerable<int> metadataFieldIndexes, int rowsPerStatement)
        {
            return UpdateAll(data, db, metadataFieldIndexes, rowsPerStatement, null);
        }

        public static Task<int> UpdateAllAsync(IList<RecordData> data, DBDatabase db, IEnumerable<int> metadataFieldIndexes, int rowsPerStatement)
        {
            return UpdateAllAsync(data, db, metadataFieldIndexes, rowsPerStatement, null);
        }

        /// <summary>
        /// With UPDATE ... FROM support, rows go out in chunks of at most 200, lowered by a
        /// positive rowsPerStatement. Otherwise each row gets its own UPDATE and is counted when it
        /// reports one row. Example: 450 rows with no rowsPerStatement give chunks of 200, 200 and
        /// 50.
        /// </summary>
        internal static int UpdateAll(IList<RecordData> data, DBDatabase db, IEnumerable<int> metadataFieldIndexes, int rowsPerStatement, DbTransaction transaction)
        {
            if (data == null)
                throw new ArgumentNullException(nameof(data));
            if (db == null)
                throw new ArgumentNullException(nameof(db));

            int count = data.Count;
            if (count == 0)
                return 0;
            RecordInvariantMetadata invariantMetadata = data[0].InvariantMetadata;

            int rowsAffected = 0;
            if (db.Provider.SupportsUpdateFrom)
            {
                int rowsPerChunk = 200;
                if (rowsPerStatement > 0 && rowsPerChunk > rowsPerStatement)
                    rowsPerChunk = rowsPerStatement;

                int chunkCount = Math.DivRem(data.Count, rowsPerChunk, out int finalChunkSize);

                if (chunkCount > 0)
                    rowsAffected += UpdateAllChunked(data, db, invariantMetadata, metadataFieldIndexes, transaction, 0, rowsPerChunk, chunkCount);
                if (finalChunkSize > 0)
                {
                    int finalChunkFromData = data.Count - finalChunkSize;
                    rowsAffected += UpdateAllChunked(data, db, invariantMetadata, metadataFieldIndexes, transaction, finalChunkFromData, finalChunkSize, 1);
                }
            }
            else
            {
                // Single-row updates
                for (int dataIndex = 0; dataIndex < data.Count; ++dataIndex)
                {
                    bool b = Update(data[dataIndex], db, metadataFieldIndexes, null, transaction);
                    if (b)
                        ++rowsAffected;
                }
            }

            return rowsAffected;
        }

        /// <summary>
        /// Awaitable twin of UpdateAll.
        /// </summary>
        internal static async Task<int> UpdateAllAsync(IList<RecordData> data, DBDatabase db, IEnumerable<int> metadataFieldIndexes, int rowsPerStatement, DbTransaction transaction)
        {
            if (data == null)
                throw new ArgumentNullException(nameof(data));
            if (db == null)
                throw new ArgumentNullException(nameof(db));

            if (data.Count == 0)
                return 0;
            RecordInvariantMetadata invariantMetadata = data[0].InvariantMetadata;

            int rowsAffected = 0;
            if (db.Provider.SupportsUpdateFrom)
            {
                int rowsPerChunk = 200;
                if (rowsPerStatement > 0 && rowsPerChunk > rowsPerStatement)
                    rowsPerChunk = rowsPerStatement;

                int chunkCount = Math.DivRem(data.Count, rowsPerChunk, out int finalChunkSize);

                if (chunkCount > 0)
                    rowsAffected += await UpdateAllChunkedAsync(data, db, invariantMetadata, metadataFieldIndexes, transaction, 0, rowsPerChunk, chunkCount);
                if (finalChunkSize > 0)
                {
                    int finalChunkFromData = data.Count - finalChunkSize;
                    rowsAffected += await UpdateAllChunkedAsync(data, db, invariantMetadata, metadataFieldIndexes, transaction, finalChunkFromData, finalChunkSize, 1);
                }
            }
            else
            {
                // Single-row updates
                for (int dataIndex = 0; dataIndex < data.Count; ++dataIndex)
                {
                    bool b = await UpdateAsync(data[dataIndex], db, metadataFieldIndexes, null, transaction);
                    if (b)
                        ++rowsAffected;
                }
            }

            return rowsAffected;
        }

        /// <summary>
        /// Reuses one buffer across chunks, as InsertAllChunked does.
        /// </summary>
        private static int UpdateAllChunked(IList<RecordData> data, DBDatabase db, RecordInvariantMetadata invariantMetadata, IEnumerable<int> metadataFieldIndexes, DbTransaction transaction, int fromDataIndex, int chunkSize, int chunkCount)
        {
            RecordData[] chunkData = new RecordData[chunkSize];
            int dataIndex = fromDataIndex;
            int totalRowsAffected = 0;
            for (int chunkIndex = 0; chunkIndex < chunkCount; ++chunkIndex)
            {
                for (int i = 0; i < chunkSize; ++i)
                {
                    chunkData[i] = data[dataIndex];
                    ++dataIndex;
                }
                int rowsAffected = UpdateAllInternal(chunkData, db, invariantMetadata, metadataFieldIndexes, transaction);
                totalRowsAffected += rowsAffected;
            }
            return totalRowsAffected;
        }

        private static async Task<int> UpdateAllChunkedAsync(IList<RecordData> data, DBDatabase db, RecordInvariantMetadata invariantMetadata, IEnumerable<int> metadataFieldIndexes, DbTransaction transaction, int fromDataIndex, int chunkSize, int chunkCount)
        {
            RecordData[] chunkData = new RecordData[chunkSize];
            int dataIndex = fromDataIndex;
            int totalRowsAffected = 0;
            for (int chunkIndex = 0; chunkIndex < chunkCount; ++chunkIndex)
            {
                for (int i = 0; i < chunkSize; ++i)
                {
                    chunkData[i] = data[dataIndex];
                    ++dataIndex;
                }
                int rowsAffected = await UpdateAllInternalAsync(chunkData, db, invariantMetadata, metadataFieldIndexes, transaction);
                totalRowsAffected += rowsAffected;
            }
            return totalRowsAffected;
        }

        /// <summary>
        /// Runs one statement per chunk in the given transaction.
        /// </summary>
        private static int UpdateAllInternal(IList<RecordData> data, DBDatabase db, RecordInvariantMetadata invariantMetadata, IEnumerable<int> metadataFieldIndexes, DbTransaction transaction)
        {
            string sql = GenerateUpdateAllSql(data, db, invariantMetadata, metadataFieldIndexes);
            return db.Execute(sql, transaction);
        }

        private static async Task<int> UpdateAllInternalAsync(IList<RecordData> data, DBDatabase db, RecordInvariantMetadata invariantMetadata, IEnumerable<int> metadataFieldIndexes, DbTransaction transaction)
        {
            string sql = GenerateUpdateAllSql(data, db, invariantMetadata, metadataFieldIndexes);
            return await db.ExecuteAsync(sql, transaction);
        }

        /// <summary>
        /// Builds one UPDATE joined to an inline VALUES table named Src. A field takes part in
        /// VALUES when it is a key field or the selection assigns it. Assigned non-key fields are
        /// set from Src, and the key fields join the table to Src. Example: table T with key Id and
        /// selection {1} over fields Id, A and B gives "UPDATE T SET A=Src.A FROM (VALUES
        /// (1,'x'),(2,'y')) AS Src (Id,A) WHERE T.Id=Src.Id", with names and literals formatted by
        /// the builder.
        /// </summary>
        private static string GenerateUpdateAllSql(IList<RecordData> data, DBDatabase db, RecordInvariantMetadata invariantMetadata, IEnumerable<int> metadataFieldIndexes)
        {
            IList<FieldInvariantMetadata> invariantFields = invariantMetadata.Fields;
            ISet<int> metadataFieldIndexSet = GetMetadataFieldIndexSet(invariantFields, metadataFieldIndexes);
            string nameForSql = invariantMetadata.Name;
            int count = invariantFields.Count;
            string[] fieldNames = new string[count];
            Type[] valueTypes = new Type[count];
            bool[] includedFields = new bool[count];
            bool[] assignedFields = new bool[count];
            int keyFieldCount = invariantMetadata.PrimaryKey.FieldCount;
            for (int fieldIndex = 0; fieldIndex < count; ++fieldIndex)
            {
                FieldInvariantMetadata metadata = invariantFields[fieldIndex];
                fieldNames[fieldIndex] = metadata.Name;
                valueTypes[fieldIndex] = RecordData.FieldTypeToType(metadata.DataType);
                // Every field is marked included, so the includedFields checks below always pass
                // and assignedFields alone applies the selection.
                includedFields[fieldIndex] = true;
                if (metadataFieldIndexSet == null || metadataFieldIndexSet.Contains(fieldIndex))
                    assignedFields[fieldIndex] = true;
            }

            SqlBuilder sb = db.CreateSqlBuilder();
            sb.Append("UPDATE ").AppendName(nameForSql).Append(" SET");
            char assignedPrefix = ' ';
            // Starts at keyFieldCount, so key fields are never assigned.
            for (int fieldIndex = keyFieldCount; fieldIndex < count; ++fieldIndex)
            {
                if (assignedFields[fieldIndex])
                {
                    sb.Append(assignedPrefix).AppendName(fieldNames[fieldIndex]).Append('=').Append("Src").Append('.').AppendName(fieldNames[fieldIndex]);
                    assignedPrefix = ',';
                }
            }
            sb.Append(" FROM (VALUES");
            char rowPrefix = ' ';
            char columnPrefix;
            for (int dataIndex = 0; dataIndex < data.Count; ++dataIndex)
            {
                RecordData d = data[dataIndex];
                sb.Append(rowPrefix);
                columnPrefix = '(';
                for (int fieldIndex = 0; fieldIndex < count; ++fieldIndex)
                {
                    if (includedFields[fieldIndex])
                    {
                        if (fieldIndex < keyFieldCount || assignedFields[fieldIndex])
                        {
                            // Values are formatted by the field's metadata type rather than their
                            // runtime type, and they reach AppendValue without a null check.
                            sb.Append(columnPrefix).AppendValue(d.GetValue(fieldIndex), valueTypes[fieldIndex]);
                            columnPrefix = ',';
                        }
                    }
                }
                sb.Append(')');
                rowPrefix = ',';
            }
            // The column alias list follows the same inclusion rule as each VALUES row, so the
            // positions line up.
            sb.Append(") AS ").Append("Src").Append(' ');
            columnPrefix = '(';
            for (int fieldIndex = 0; fieldIndex < count; ++fieldIndex)
            {
                if (includedFields[fieldIndex])
                {
                    if (fieldIndex < keyFieldCount || assignedFields[fieldIndex])
                    {
                        sb.Append(columnPrefix).AppendName(fieldNames[fieldIndex]);
                        columnPrefix = ',';
                    }
                }
            }
            sb.Append(')');
            string wherePrefix = " WHERE ";
            // The table name qualifies the key columns, telling them apart from Src's columns of
            // the same name.
            for (int fieldIndex = 0; fieldIndex < keyFieldCount; ++fieldIndex)
            {
                if (includedFields[fieldIndex])
                {
                    sb.Append(wherePrefix).AppendName(nameForSql).Append('.').AppendName(fieldNames[fieldIndex]).Append('=').Append("Src").Append('.').AppendName(fieldNames[fieldIndex]);
                    wherePrefix = " AND ";
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Upserts every row and returns the summed counts reported by the chosen strategy.
        /// </summary>
        public static int InsertOrUpdateAll(IList<RecordData> data, DBDatabase db)
        {
            return InsertOrUpdateAll(data, db, null, 0, null);
        }

        public static Task<int> InsertOrUpdateAllAsync(IList<RecordData> data, DBDatabase db)
        {
            return InsertOrUpdateAllAsync(data, db, null, 0, null);
        }

        public static int InsertOrUpdateAll(IList<RecordData> data, DBDatabase db, IEnumerable<int> metadataFieldIndexes)
        {
            return InsertOrUpdateAll(data, db, metadataFieldIndexes, 0, null);
        }

        public static Task<int> InsertOrUpdateAllAsync(IList<RecordData> data, DBDatabase db, IEnumerable<int> metadataFieldIndexes)
        {
            return InsertOrUpdateAllAsync(data, db, metadataFieldIndexes, 0, null);
        }

        public static int InsertOrUpdateAll(IList<RecordData> data, DBDatabase db, IEnumerable<int> metadataFieldIndexes, int rowsPerStatement)
        {
            return InsertOrUpdateAll(data, db, metadataFieldIndexes, rowsPerStatement, null);
        }

        public static Task<int> InsertOrUpdateAllAsync(IList<RecordData> data, DBDatabase db, IEnumerable<int> metadataFieldIndexes, int rowsPerStatement)
        {
            return InsertOrUpdateAllAsync(data, db, metadataFieldIndexes, rowsPerStatement, null);
        }

        /// <summary>
        /// With MERGE support, rows go in chunks of at most 200; with INSERT OR REPLACE they go
        /// through InsertAll in replace mode; otherwise existing keys are looked up and the rows
        /// are split into updates and inserts. rowsPerStatement affects only the MERGE chunk size
        /// here.
        /// </summary>
        internal static int InsertOrUpdateAll(IList<RecordData> data, DBDatabase db, IEnumerable<int> metadataFieldIndexes, int rowsPerStatement, DbTransaction transaction)
        {
            if (data == null)
                throw new ArgumentNullException(nameof(data));
            if (db == null)
                throw new ArgumentNullException(nameof(db));

            if (data.Count == 0)
                return 0;

            int rowsAffected;
            if (db.Provider.SupportsMerge)
            {
                // The hold-lock text is used only when the whole list is a single row; multi-row
                // merges run without it.
                string withHoldLockSql = data.Count == 1 ? db.Provider.MergeWithHoldLockSql : null;

                rowsAffected = 0;
                int rowsPerChunk = 200;
                if (rowsPerStatement > 0 && rowsPerChunk > rowsPerStatement)
                    rowsPerChunk = rowsPerStatement;

                int chunkCount = Math.DivRem(data.Count, rowsPerChunk, out int finalChunkSize);

                if (chunkCount > 0)
                    rowsAffected += MergeAllChunked(data, db, metadataFieldIndexes, transaction, withHoldLockSql, 0, rowsPerChunk, chunkCount);
                if (finalChunkSize > 0)
                {
                    int finalChunkFromData = data.Count - finalChunkSize;
                    rowsAffected += MergeAllChunked(data, db, metadataFieldIndexes, transaction, withHoldLockSql, finalChunkFromData, finalChunkSize, 1);
                }
            }
            else if (db.Provider.SupportsInsertOrReplace)
            {
                rowsAffected = InsertAll(data, db, metadataFieldIndexes, 0, transaction, true);
            }
            else
            {
                rowsAffected = InsertOrUpdateAllBySelect(data, db, metadataFieldIndexes, transaction);
            }
            return rowsAffected;
        }

        /// <summary>
        /// Awaitable twin of InsertOrUpdateAll.
        /// </summary>
        internal static async Task<int> InsertOrUpdateAllAsync(IList<RecordData> data, DBDatabase db, IEnumerable<int> metadataFieldIndexes, int rowsPerStatement, DbTransaction transaction)
        {
            if (data == null)
                throw new ArgumentNullException(nameof(data));
            if (db == null)
                throw new ArgumentNullException(nameof(db));

            if (data.Count == 0)
                return 0;

            int rowsAffected;
            if (db.Provider.SupportsMerge)
            {
                string withHoldLockSql = data.Count == 1 ? db.Provider.MergeWithHoldLockSql : null;

                rowsAffected = 0;
                int rowsPerChunk = 200;
                if (rowsPerStatement > 0 && rowsPerChunk > rowsPerStatement)
                    rowsPerChunk = rowsPerStatement;

                int chunkCount = Math.DivRem(data.Count, rowsPerChunk, out int finalChunkSize);

                if (chunkCount > 0)
                    rowsAffected += await MergeAllChunkedAsync(data, db, metadataFieldIndexes, transaction, withHoldLockSql, 0, rowsPerChunk, chunkCount);
                if (finalChunkSize > 0)
                {
                    int finalChunkFromData = data.Count - finalChunkSize;
                    rowsAffected += await MergeAllChunkedAsync(data, db, metadataFieldIndexes, transaction, withHoldLockSql, finalChunkFromData, finalChunkSize, 1);
                }
            }
            else if (db.Provider.SupportsInsertOrReplace)
            {
                rowsAffected = await InsertAllAsync(data, db, metadataFieldIndexes, 0, transaction, true);
            }
            else
            {
                rowsAffected = await InsertOrUpdateAllBySelectAsync(data, db, metadataFieldIndexes, transaction);
            }
            return rowsAffected;
        }

        /// <summary>
        /// Emulates upsert with reads. Each matched row is then updated with its own statements,
        /// and all unmatched rows are inserted together through InsertAll. Everything runs in the
        /// given transaction when one is passed.
        /// </summary>
        private static int InsertOrUpdateAllBySelect(IList<RecordData> data, DBDatabase db, IEnumerable<int> metadataFieldIndexes, DbTransaction transaction)
        {
            RecordInvariantMetadata invariantMetadata = data[0].InvariantMetadata;

            // Split "data" into those rows that can be updated, and those that need insertion. Read the existing primary
            // key data to check for that.

            int primaryKeyFieldCount = invariantMetadata.PrimaryKey.FieldCount;
            int[] primaryKeyFieldIndexes = new int[primaryKeyFieldCount];
            for (int fieldIndex = 0; fieldIndex < primaryKeyFieldCount; ++fieldIndex)
                primaryKeyFieldIndexes[fieldIndex] = fieldIndex;
            SqlBuilder sqlCondition = db.CreateSqlBuilder();
            bool includeAllFieldsInKeyCondition = db.Provider.IncludeAllFieldsInKeyCondition;
            // Caps key values per lookup at about 2000. Example: a two-field key gives 1000 rows
            // per query, so 2500 rows take two full chunks of 1000 and a final chunk of 500.
            int fullChunkSize = 2000 / primaryKeyFieldCount;
            int fullChunkCount = Math.DivRem(data.Count, fullChunkSize, out int finalChunkSize);
            List<RecordData> existingRows = new List<RecordData>();
            int dataIndex = 0;
            for (int fullChunkIndex = 0; fullChunkIndex < fullChunkCount; ++fullChunkIndex)
            {
                sqlCondition.Length = 0;
                AppendPrimaryKeySqlCondition(sqlCondition, invariantMetadata, data, dataIndex, fullChunkSize, includeAllFieldsInKeyCondition);
                // Reads only the key columns, with a condition from AppendPrimaryKeySqlCondition
                // that groups rows by their shared key prefix.
                existingRows.AddRange(ReadAll(db, invariantMetadata, primaryKeyFieldIndexes, sqlCondition.ToString(), (string)null, -1, false, transaction));
                dataIndex += fullChunkSize;
            }
            if (finalChunkSize > 0)
            {
                sqlCondition.Length = 0;
                AppendPrimaryKeySqlCondition(sqlCondition, invariantMetadata, data, dataIndex, finalChunkSize, includeAllFieldsInKeyCondition);
                existingRows.AddRange(ReadAll(db, invariantMetadata, primaryKeyFieldIndexes, sqlCondition.ToString(), (string)null, -1, false, transaction));
                dataIndex += finalChunkSize;
            }

            // Convert the primary key data into an array.

            object[][] existingRowValues = new object[existingRows.Count][];
            // Copies the existing keys into plain arrays for the comparison loop below.
            for (int rowIndex = 0; rowIndex < existingRows.Count; ++rowIndex)
            {
                RecordData d = existingRows[rowIndex];
                existingRowValues[rowIndex] = new object[primaryKeyFieldCount];
                for (int fieldIndex = 0; fieldIndex < primaryKeyFieldCount; ++fieldIndex)
                    existingRowValues[rowIndex][fieldIndex] = d.GetValue(fieldIndex);
            }

            // Update or insert the data as appropriate

            int rowsAffected = 0;
            // Reused for each row of data.
            object[] rowValues = new object[primaryKeyFieldCount];
            RecordData[] insertRows = new RecordData[data.Count];
            int insertRowCount = 0;
            foreach (RecordData d in data)
            {
                for (int fieldIndex = 0; fieldIndex < primaryKeyFieldCount; ++fieldIndex)
                    rowValues[fieldIndex] = d.GetValue(fieldIndex);

                bool rowsMatch = false;
                // A linear scan of every existing key for every row, so the cost grows with the
                // number of rows times the number of existing rows.
                for (int existingRowIndex = 0; existingRowIndex < existingRowValues.Length; ++existingRowIndex)
                {
                    rowsMatch = true;
                    for (int fieldIndex = 0; fieldIndex < primaryKeyFieldCount; ++fieldIndex)
                    {
                        // object.Equals needs the same runtime type as well as the same value, so
                        // an Int32 5 does not match an Int64 5; key values read back must have the
                        // same CLR type as those in data.
                        if (!object.Equals(rowValues[fieldIndex], existingRowValues[existingRowIndex][fieldIndex]))
                        {
                            rowsMatch = false;
                            break;
                        }
                    }
                    if (rowsMatch)
                        break;
                }

                if (rowsMatch)
                {
                    // Matched rows are updated one at a time with literal SQL.
                    string[] sqls = GenerateSqlUpdate(d, db, metadataFieldIndexes);
                    int rowsAffectedForRow = Execute(db, sqls, transaction);
                    rowsAffected += rowsAffectedForRow;
                }
                else
                {
                    insertRows[insertRowCount] = d;
                    ++insertRowCount;
                }
            }
            if (insertRowCount > 0)
            {
                // insertRows was sized for the worst case and is trimmed to the rows that need
                // inserting.
                Array.Resize(ref insertRows, insertRowCount);
                // Plain inserts, not replace, since these keys were not found.
                int rowsAffectedForRows = InsertAll(insertRows, db, metadataFieldIndexes, 0, transaction, false);
                rowsAffected += rowsAffectedForRows;
            }

            return rowsAffected;
        }

        /// <summary>
        /// Awaitable twin of InsertOrUpdateAllBySelect.
        /// </summary>
        private static async Task<int> InsertOrUpdateAllBySelectAsync(IList<RecordData> data, DBDatabase db, IEnumerable<int> metadataFieldIndexes, DbTransaction transaction)
        {
            RecordInvariantMetadata invariantMetadata = data[0].InvariantMetadata;

            // Split "data" into those rows that can be updated, and those that need insertion. Read the existing primary
            // key data to check for that.

            int primaryKeyFieldCount = invariantMetadata.PrimaryKey.FieldCount;
            int[] primaryKeyFieldIndexes = new int[primaryKeyFieldCount];
            for (int fieldIndex = 0; fieldIndex < primaryKeyFieldCount; ++fieldIndex)
                primaryKeyFieldIndexes[fieldIndex] = fieldIndex;
            SqlBuilder sqlCondition = db.CreateSqlBuilder();
            bool includeAllFieldsInKeyCondition = db.Provider.IncludeAllFieldsInKeyCondition;
            int fullChunkSize = 2000 / primaryKeyFieldCount;
            int fullChunkCount = Math.DivRem(data.Count, fullChunkSize, out int finalChunkSize);
            List<RecordData> existingRows = new List<RecordData>();
            int dataIndex = 0;
            for (int fullChunkIndex = 0; fullChunkIndex < fullChunkCount; ++fullChunkIndex)
            {
                sqlCondition.Length = 0;
                AppendPrimaryKeySqlCondition(sqlCondition, invariantMetadata, data, dataIndex, fullChunkSize, includeAllFieldsInKeyCondition);
                existingRows.AddRange(await ReadAllAsync(db, invariantMetadata, primaryKeyFieldIndexes, sqlCondition.ToString(), (string)null, -1, false, transaction));
                dataIndex += fullChunkSize;
            }
            if (finalChunkSize > 0)
            {
                sqlCondition.Length = 0;
                AppendPrimaryKeySqlCondition(sqlCondition, invariantMetadata, data, dataIndex, finalChunkSize, includeAllFieldsInKeyCondition);
                existingRows.AddRange(await ReadAllAsync(db, invariantMetadata, primaryKeyFieldIndexes, sqlCondition.ToString(), (string)null, -1, false, transaction));
                dataIndex += finalChunkSize;
            }

            // Convert the primary key data into an array.

            object[][] existingRowValues = new object[existingRows.Count][];
            for (int rowIndex = 0; rowIndex < existingRows.Count; ++rowIndex)
            {
                RecordData d = existingRows[rowIndex];
                existingRowValues[rowIndex] = new object[primaryKeyFieldCount];
                for (int fieldIndex = 0; fieldIndex < primaryKeyFieldCount; ++fieldIndex)
                    existingRowValues[rowIndex][fieldIndex] = d.GetValue(fieldIndex);
            }

            // Update or insert the data as appropriate

            int rowsAffected = 0;
            object[] rowValues = new object[primaryKeyFieldCount];
            RecordData[] insertRows = new RecordData[data.Count];
            int insertRowCount = 0;
            foreach (RecordData d in data)
            {
                for (int fieldIndex = 0; fieldIndex < primaryKeyFieldCount; ++fieldIndex)
                    rowValues[fieldIndex] = d.GetValue(fieldIndex);

                bool rowsMatch = false;
                for (int existingRowIndex = 0; existingRowIndex < existingRowValues.Length; ++existingRowIndex)
                {
                    rowsMatch = true;
                    for (int fieldIndex = 0; fieldIndex < primaryKeyFieldCount; ++fieldIndex)
                    {
                        if (!object.Equals(rowValues[fieldIndex], existingRowValues[existingRowIndex][fieldIndex]))
                        {
                            rowsMatch = false;
                            break;
                        }
                    }
                    if (rowsMatch)
                        break;
                }

                if (rowsMatch)
                {
                    string[] sqls = GenerateSqlUpdate(d, db, metadataFieldIndexes);
                    int rowsAffectedForRow = await ExecuteAsync(db, sqls, transaction);
                    rowsAffected += rowsAffectedForRow;
                }
                else
                {
                    insertRows[insertRowCount] = d;
                    ++insertRowCount;
                }
            }
            if (insertRowCount > 0)
            {
                Array.Resize(ref insertRows, insertRowCount);
                int rowsAffectedForRows = await InsertAllAsync(insertRows, db, metadataFieldIndexes, 0, transaction, false);
                rowsAffected += rowsAffectedForRows;
            }

            return rowsAffected;
        }

        /// <summary>
        /// Reuses one buffer across chunks; each chunk's metadata comes from its first row.
        /// </summary>
        private static int MergeAllChunked(IList<RecordData> data, DBDatabase db, IEnumerable<int> metadataFieldIndexes, DbTransaction transaction, string withHoldLockSql, int fromDataIndex, int chunkSize, int chunkCount)
        {
            RecordData[] chunkData = new RecordData[chunkSize];
            int dataIndex = fromDataIndex;
            int totalRowsAffected = 0;
            for (int chunkIndex = 0; chunkIndex < chunkCount; ++chunkIndex)
            {
                for (int i = 0; i < chunkSize; ++i)
                {
                    chunkData[i] = data[dataIndex];
                    ++dataIndex;
                }
                int rowsAffected = MergeAllInternal(chunkData, db, metadataFieldIndexes, transaction, withHoldLockSql);
                totalRowsAffected += rowsAffected;
            }
            return totalRowsAffected;
        }

        private static async Task<int> MergeAllChunkedAsync(IList<RecordData> data, DBDatabase db, IEnumerable<int> metadataFieldIndexes, DbTransaction transaction, string withHoldLockSql, int fromDataIndex, int chunkSize, int chunkCount)
        {
            RecordData[] chunkData = new RecordData[chunkSize];
            int dataIndex = fromDataIndex;
            int totalRowsAffected = 0;
            for (int chunkIndex = 0; chunkIndex < chunkCount; ++chunkIndex)
            {
                for (int i = 0; i < chunkSize; ++i)
                {
                    chunkData[i] = data[dataIndex];
                    ++dataIndex;
                }
                int rowsAffected = await MergeAllInternalAsync(chunkData, db, metadataFieldIndexes, transaction, withHoldLockSql);
                totalRowsAffected += rowsAffected;
            }
            return totalRowsAffected;
        }

        /// <summary>
        /// MERGE counts inserted and updated rows alike, so a one-row merge reports 1 either way.
        /// </summary>
        private static int MergeAllInternal(IList<RecordData> data, DBDatabase db, IEnumerable<int> metadataFieldIndexes, DbTransaction transaction, string withHoldLockSql)
        {
            RecordInvariantMetadata invariantMetadata = data[0].InvariantMetadata;
            string sql = GenerateMergeAllSql(data, db, invariantMetadata, metadataFieldIndexes, withHoldLockSql);
            return db.Execute(sql, transaction);
        }

        private static async Task<int> MergeAllInternalAsync(IList<RecordData> data, DBDatabase db, IEnumerable<int> metadataFieldIndexes, DbTransaction transaction, string withHoldLockSql)
        {
            RecordInvariantMetadata invariantMetadata = data[0].InvariantMetadata;
            string sql = GenerateMergeAllSql(data, db, invariantMetadata, metadataFieldIndexes, withHoldLockSql);
            return await db.ExecuteAsync(sql, transaction);
        }

        /// <summary>
        /// Builds a MERGE with the rows as an inline VALUES source named Src. It matches on the key
        /// fields, updates the included non-key fields on a match, and inserts all included fields
        /// otherwise. Key fields are always included, as in Insert; other fields only when no
        /// index set is given or the set contains them.
        /// </summary>
        private static string GenerateMergeAllSql(IList<RecordData> data, DBDatabase db, RecordInvariantMetadata invariantMetadata, IEnumerable<int> metadataFieldIndexes, string withHoldLockSql)
        {
            IList<FieldInvariantMetadata> invariantFields = invariantMetadata.Fields;
            ISet<int> metadataFieldIndexSet = GetMetadataFieldIndexSet(invariantFields, metadataFieldIndexes);
            int count = invariantFields.Count;
            string[] fieldNames = new string[count];
            Type[] valueTypes = new Type[count];
            bool[] fieldIncluded = new bool[count];
            int keyFieldCount = invariantMetadata.PrimaryKey.FieldCount;
            // fieldNames and valueTypes are filled only for included fields, and every later loop
            // reads them only where fieldIncluded is true, so excluded slots stay null.
            for (int fieldIndex = 0; fieldIndex < count; ++fieldIndex)
            {
                if (fieldIndex < keyFieldCount || metadataFieldIndexSet == null || metadataFieldIndexSet.Contains(fieldIndex))
                {
                    FieldInvariantMetadata metadata = invariantFields[fieldIndex];
                    fieldNames[fieldIndex] = metadata.Name;
                    valueTypes[fieldIndex] = RecordData.FieldTypeToType(metadata.DataType);
                    fieldIncluded[fieldIndex] = true;
                }
            }

            SqlBuilder sb = db.CreateSqlBuilder();
            sb.Append("MERGE ").AppendName(invariantMetadata.Name);
            // The provider's lock hint goes directly after the target table name.
            if (!string.IsNullOrEmpty(withHoldLockSql))
                sb.Append(' ').Append(withHoldLockSql);
            // The Dst and Src aliases let the ON, UPDATE and INSERT clauses tell target columns
            // from source columns.
            sb.Append(" AS ").Append("Dst").Append(" USING (VALUES");
            char rowPrefix = ' ';
            char columnPrefix;
            for (int dataIndex = 0; dataIndex < data.Count; ++dataIndex)
            {
                RecordData d = data[dataIndex];
                sb.Append(rowPrefix);
                columnPrefix = '(';
                for (int fieldIndex = 0; fieldIndex < count; ++fieldIndex)
                {
                    if (fieldIncluded[fieldIndex])
                    {
                        // Values are formatted by the metadata type, and nulls are passed to
                        // AppendValue as they are.
                        sb.Append(columnPrefix).AppendValue(d.GetValue(fieldIndex), valueTypes[fieldIndex]);
                        columnPrefix = ',';
                    }
                }
                sb.Append(')');
                rowPrefix = ',';
            }
            sb.Append(") AS ").Append("Src").Append(' ');
            columnPrefix = '(';
            for (int fieldIndex = 0; fieldIndex < count; ++fieldIndex)
            {
                if (fieldIncluded[fieldIndex])
                {
                    sb.Append(columnPrefix).AppendName(fieldNames[fieldIndex]);
                    columnPrefix = ',';
                }
            }
            // Example with key fields Id and Line: "ON Dst.Id=Src.Id AND Dst.Line=Src.Line".
            sb.Append(") ON ");
            string wherePrefix = "";
            for (int fieldIndex = 0; fieldIndex < keyFieldCount; ++fieldIndex)
            {
                if (fieldIncluded[fieldIndex])
                {
                    sb.Append(wherePrefix).Append("Dst").Append('.').AppendName(fieldNames[fieldIndex]).Append('=').Append("Src").Append('.').AppendName(fieldNames[fieldIndex]);
                    wherePrefix = " AND ";
                }
            }
            // The WHEN MATCHED clause appears only when at least one non-key field is included,
            // because updatePrefix is written only together with a field.
            if (keyFieldCount < count)
            {
                string updatePrefix = " WHEN MATCHED THEN UPDATE SET ";
                for (int fieldIndex = keyFieldCount; fieldIndex < count; ++fieldIndex)
                {
                    if (fieldIncluded[fieldIndex])
                    {
                        sb.Append(updatePrefix).Append("Dst").Append('.').AppendName(fieldNames[fieldIndex]).Append('=').Append("Src").Append('.').AppendName(fieldNames[fieldIndex]);
                        updatePrefix = ",";
                    }
                }
            }
            // Inserts every included field, key fields too, from Src. Example with key Id and
            // field A: "WHEN NOT MATCHED THEN INSERT (Id,A) VALUES (Src.Id,Src.A);".
            sb.Append(" WHEN NOT MATCHED THEN INSERT ");
            columnPrefix = '(';
            for (int fieldIndex = 0; fieldIndex < count; ++fieldIndex)
            {
                if (fieldIncluded[fieldIndex])
                {
                    sb.Append(columnPrefix).AppendName(fieldNames[fieldIndex]);
                    columnPrefix = ',';
                }
            }
            sb.Append(") VALUES ");
            columnPrefix = '(';
            for (int fieldIndex = 0; fieldIndex < count; ++fieldIndex)
            {
                if (fieldIncluded[fieldIndex])
                {
                    sb.Append(columnPrefix).Append("Src").Append('.').AppendName(fieldNames[fieldIndex]);
                    columnPrefix = ',';
                }
            }
            sb.Append(')');
            sb.Append(';');

            return sb.ToString();
        }

        /// <summary>
        /// Runs two statements, a key lookup and then an UPDATE when the row is found or an INSERT
        /// when it is not; the result is the success of the chosen statement.
        /// </summary>
        private static bool InsertOrUpdateOne(RecordData data, DBDatabase db, IEnumerable<int> metadataFieldIndexes, DbTransaction transaction)
        {
            if (Exists(data, db, null, transaction))
                return Update(data, db, metadataFieldIndexes, null, transaction);
            return Insert(data, db, metadataFieldIndexes, null, transaction, false);
        }

        /// <summary>
        /// Awaitable twin of InsertOrUpdateOne.
        /// </summary>
        private static async Task<bool> InsertOrUpdateOneAsync(RecordData data, DBDatabase db, IEnumerable<int> metadataFieldIndexes, DbTransaction transaction)
        {
            if (await ExistsAsync(data, db, null, transaction))
                return await UpdateAsync(data, db, metadataFieldIndexes, null, transaction);
            return await InsertAsync(data, db, metadataFieldIndexes, null, transaction, false);
        }

        /// <summary>
        /// Deletes rows by key in chunks and returns the summed row counts.
        /// </summary>
        public static int DeleteAll(IList<RecordData> data, DBDatabase db)
        {
            return DeleteAll(data, db, 0, null);
        }

        public static Task<int> DeleteAllAsync(IList<RecordData> data, DBDatabase db)
        {
            return DeleteAllAsync(data, db, 0, null);
        }

        public static int DeleteAll(IList<RecordData> data, DBDatabase db, int rowsPerStatement)
        {
            return DeleteAll(data, db, rowsPerStatement, null);
        }

        public static Task<int> DeleteAllAsync(IList<RecordData> data, DBDatabase db, int rowsPerStatement)
        {
            return DeleteAllAsync(data, db, rowsPerStatement, null);
        }

        /// <summary>
        /// Chunks default to 200 rows, lowered by a positive rowsPerStatement. Each chunk becomes
        /// one DELETE whose WHERE clause lists that chunk's keys. Example: 450 rows give three
        /// DELETE statements, for 200, 200 and 50 rows.
        /// </summary>
        internal static int DeleteAll(IList<RecordData> data, DBDatabase db, int rowsPerStatement, DbTransaction transaction)
        {
            if (data == null)
                throw new ArgumentNullException(nameof(data));
            if (db == null)
                throw new ArgumentNullException(nameof(db));

            if (data.Count == 0)
                return 0;

            int rowsPerChunk = 200;
            if (rowsPerStatement > 0 && rowsPerChunk > rowsPerStatement)
                rowsPerChunk = rowsPerStatement;

            int chunkCount = Math.DivRem(data.Count, rowsPerChunk, out int finalChunkSize);

            int rowsAffected = 0;
            int dataIndex = 0;
            for (int chunkIndex = 0; chunkIndex < chunkCount; ++chunkIndex)
            {
                rowsAffected += DeleteAllInternal(data, db, transaction, dataIndex, rowsPerChunk);
                dataIndex += rowsPerChunk;
            }
            if (finalChunkSize > 0)
            {
                rowsAffected += DeleteAllInternal(data, db, transaction, dataIndex, finalChunkSize);
                dataIndex += finalChunkSize;
            }
            return rowsAffected;
        }

        internal static async Task<int> DeleteAllAsync(IList<RecordData> data, DBDatabase db, int rowsPerStatement, DbTransaction transaction)
        {
            if (data == null)
                throw new ArgumentNullException(nameof(data));
            if (db == null)
                throw new ArgumentNullException(nameof(db));

            if (data.Count == 0)
                return 0;

            int rowsPerChunk = 200;
            if (rowsPerStatement > 0 && rowsPerChunk > rowsPerStatement)
                rowsPerChunk = rowsPerStatement;

            int chunkCount = Math.DivRem(data.Count, rowsPerChunk, out int finalChunkSize);

            int rowsAffected = 0;
            int dataIndex = 0;
            for (int chunkIndex = 0; chunkIndex < chunkCount; ++chunkIndex)
            {
                rowsAffected += await DeleteAllInternalAsync(data, db, transaction, dataIndex, rowsPerChunk);
                dataIndex += rowsPerChunk;
            }
            if (finalChunkSize > 0)
            {
                rowsAffected += await DeleteAllInternalAsync(data, db, transaction, dataIndex, finalChunkSize);
                dataIndex += finalChunkSize;
            }
            return rowsAffected;
        }

        /// <summary>
        /// The metadata for every chunk is taken from data[0], not from the chunk's first row.
        /// </summary>
        private static int DeleteAllInternal(IList<RecordData> data, DBDatabase db, DbTransaction transaction, int fromDataIndex, int chunkSize)
        {
            RecordInvariantMetadata invariantMetadata = data[0].InvariantMetadata;
            string sql = GenerateDeleteAllSql(data, db, invariantMetadata, fromDataIndex, chunkSize);
            return db.Execute(sql, transaction);
        }

        private static async Task<int> DeleteAllInternalAsync(IList<RecordData> data, DBDatabase db, DbTransaction transaction, int fromDataIndex, int chunkSize)
        {
            RecordInvariantMetadata invariantMetadata = data[0].InvariantMetadata;
            string sql = GenerateDeleteAllSql(data, db, invariantMetadata, fromDataIndex, chunkSize);
            return await db.ExecuteAsync(sql, transaction);
        }

        /// <summary>
        /// Example with key Id: "DELETE FROM T WHERE Id IN (1,2,3)".
        /// </summary>
        private static string GenerateDeleteAllSql(IList<RecordData> data, DBDatabase db, RecordInvariantMetadata invariantMetadata, int fromDataIndex, int chunkSize)
        {
            SqlBuilder sb = db.CreateSqlBuilder();
            sb.Append("DELETE FROM ").AppendName(invariantMetadata.Name).Append(" WHERE ");
            AppendPrimaryKeySqlCondition(sb, invariantMetadata, data, fromDataIndex, chunkSize, db.Provider.IncludeAllFieldsInKeyCondition);
            return sb.ToString();
        }

        /// <summary>
        /// Appends a condition that matches every row from data[fromDataIndex] to
        /// data[fromDataIndex+chunkSize-1] by key. Rows sharing every key field but the last are
        /// grouped into one "(prefix fields AND last IN (...))" term, and the groups are joined
        /// with OR. Example: key (A, B) with rows (1,10), (1,11) and (2,5) gives "(A=1 AND B IN
        /// (10,11)) OR (A=2 AND B=5)". When includeAllFieldsInKeyCondition is set, each row gets
        /// its own term.
        /// </summary>
        private static void AppendPrimaryKeySqlCondition(SqlBuilder sqlCondition, RecordInvariantMetadata invariantMetadata, IList<RecordData> data, int fromDataIndex, int chunkSize, bool includeAllFieldsInKeyCondition)
        {
            if (chunkSize <= 0)
            {
                // "1=2" is always false, so an empty chunk matches no rows while the SQL stays
                // valid.
                sqlCondition.Append("1=2");
                return;
            }

            int primaryKeyFieldCount = invariantMetadata.PrimaryKey.FieldCount;
            string[] primaryKeyFieldNames = new string[primaryKeyFieldCount];
            Type[] primaryKeyFieldTypes = new Type[primaryKeyFieldCount];
            for (int fieldIndex = 0; fieldIndex < primaryKeyFieldCount; ++fieldIndex)
            {
                FieldInvariantMetadata metadata = invariantMetadata.Fields[fieldIndex];
                primaryKeyFieldNames[fieldIndex] = metadata.Name;
                primaryKeyFieldTypes[fieldIndex] = RecordData.FieldTypeToType(metadata.DataType);
            }

            // Sorting by key puts rows with equal prefixes next to each other, so each prefix
            // forms a single group. The sorted copy leaves the caller's list order unchanged.
            // Single-field keys need no sort, because every row shares the empty prefix.
            if (primaryKeyFieldCount > 1 && chunkSize > 1 && !includeAllFieldsInKeyCondition)
            {
                // Sort the data consistently where applicable
                RecordData[] chunkData = new RecordData[chunkSize];
                for (int chunkDataIndex = 0; chunkDataIndex < chunkSize; ++chunkDataIndex)
                    chunkData[chunkDataIndex] = data[fromDataIndex + chunkDataIndex];
                int[] fieldIndexes = new int[primaryKeyFieldCount];
                for (int fieldIndex = 0; fieldIndex < primaryKeyFieldCount; ++fieldIndex)
                    fieldIndexes[fieldIndex] = fieldIndex;
                RecordDataComparer recordDataComparer = new RecordDataComparer(invariantMetadata, fieldIndexes);
                Array.Sort(chunkData, recordDataComparer);
                data = chunkData;
                fromDataIndex = 0;
            }

            // Seeded from the first row, so that row does not close an empty group before any
            // value has been collected.
            object[] primaryKeyPrefix = new object[primaryKeyFieldCount - 1];
            for (int fieldIndex = 0; fieldIndex < primaryKeyFieldCount - 1; ++fieldIndex)
                primaryKeyPrefix[fieldIndex] = data[fromDataIndex].GetValue(fieldIndex);
            object[] primaryKeyPrefixThis = new object[primaryKeyFieldCount - 1];
            // In the worst case every row falls into one group, so the buffer holds chunkSize
            // values.
            object[] primaryKeySuffix = new object[chunkSize];
            int primaryKeySuffixCount = 0;
            string suffixConnector = "";
            for (int chunkDataIndex = fromDataIndex; chunkDataIndex < fromDataIndex + chunkSize; ++chunkDataIndex)
            {
                RecordData d = data[chunkDataIndex];
                // With includeAllFieldsInKeyCondition, every row after the first closes the
                // current group, giving one term per row even for a single-field key.
                bool shouldSplit = includeAllFieldsInKeyCondition && chunkDataIndex > fromDataIndex;
                for (int fieldIndex = 0; fieldIndex < primaryKeyFieldCount - 1; ++fieldIndex)
                {
                    primaryKeyPrefixThis[fieldIndex] = d.GetValue(fieldIndex);
                    if (!shouldSplit && !object.Equals(primaryKeyPrefixThis[fieldIndex], primaryKeyPrefix[fieldIndex]))
                        shouldSplit = true;
                }
                // Flushes the finished group, then starts a new one with this row's prefix.
                if (shouldSplit)
                {
                    sqlCondition.Append(suffixConnector);
                    AppendPrimaryKeySqlConditionChunk(sqlCondition, primaryKeyFieldCount, primaryKeyFieldNames, primaryKeyFieldTypes, primaryKeyPrefix, primaryKeySuffixCount, primaryKeySuffix);
                    primaryKeySuffixCount = 0;
                    suffixConnector = " OR ";
                    Array.Copy(primaryKeyPrefixThis, primaryKeyPrefix, primaryKeyFieldCount - 1);
                }
                primaryKeySuffix[primaryKeySuffixCount] = d.GetValue(primaryKeyFieldCount - 1);
                ++primaryKeySuffixCount;
            }
            // Flushes the last open group, which always holds at least the last row.
            if (primaryKeySuffixCount > 0)
            {
                sqlCondition.Append(suffixConnector);
                AppendPrimaryKeySqlConditionChunk(sqlCondition, primaryKeyFieldCount, primaryKeyFieldNames, primaryKeyFieldTypes, primaryKeyPrefix, primaryKeySuffixCount, primaryKeySuffix);
            }
        }

        /// <summary>
        /// Writes one group. Multi-field keys are wrapped in parentheses, as in "(A=1 AND B IN
        /// (10,11))". A single-field key has no prefix and no parentheses: "Id=5" for one value or
        /// "Id IN (5,6)" for several. An empty group writes "1=2".
        /// </summary>
        private static void AppendPrimaryKeySqlConditionChunk(SqlBuilder sqlCondition, int primaryKeyFieldCount, string[] primaryKeyFieldNames, Type[] primaryKeyFieldTypes, object[] primaryKeyPrefix, int primaryKeySuffixCount, object[] primaryKeySuffix)
        {
            if (primaryKeySuffixCount <= 0)
            {
                sqlCondition.Append("1=2");
                return;
            }
            if (primaryKeyFieldCount > 1)
            {
                sqlCondition.Append('(');
                for (int fieldIndex = 0; fieldIndex < primaryKeyFieldCount - 1; ++fieldIndex)
                {
                    sqlCondition.AppendName(primaryKeyFieldNames[fieldIndex]).Append('=').AppendValue(primaryKeyPrefix[fieldIndex], primaryKeyFieldTypes[fieldIndex]).Append(" AND ");
                }
            }
            sqlCondition.AppendName(primaryKeyFieldNames[primaryKeyFieldCount - 1]);
            if (primaryKeySuffixCount == 1)
            {
                sqlCondition.Append('=').AppendValue(primaryKeySuffix[0], primaryKeyFieldTypes[primaryKeyFieldCount - 1]);
            }
            else
            {
                sqlCondition.Append(" IN ");
                char connector = '(';
                for (int suffixIndex = 0; suffixIndex < primaryKeySuffixCount; ++suffixIndex)
                {
                    sqlCondition.Append(connector).AppendValue(primaryKeySuffix[suffixIndex], primaryKeyFieldTypes[primaryKeyFieldCount - 1]);
                    connector = ',';
                }
                sqlCondition.Append(')');
            }
            if (primaryKeyFieldCount > 1)
            {
                sqlCondition.Append(')');
            }
        }

        /// <summary>
        /// Null or empty input returns null, which callers treat as all fields. Each index must lie
        /// within the field list and appear only once. Example: [2, 0] gives {0, 2}, [2, 0, 2]
        /// throws ArgumentException on the second 2, and [5] with five fields throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        internal static ISet<int> GetMetadataFieldIndexSet(IList<FieldInvariantMetadata> invariantFields, IEnumerable<int> metadataFieldIndexes)
        {
            ISet<int> metadataFieldIndexSet = null;
            if (metadataFieldIndexes != null)
            {
                int fieldCount = invariantFields.Count;
                foreach (int fieldIndex in metadataFieldIndexes)
                {
                    if (fieldIndex < 0 || fieldIndex >= fieldCount)
                        throw new ArgumentOutOfRangeException(nameof(metadataFieldIndexes), "Invalid field index = " + fieldIndex.ToString());
                    // The set is created at the first index, which is why an empty list yields
                    // null.
                    if (metadataFieldIndexSet == null)
                        metadataFieldIndexSet = new HashSet<int>();
                    if (!metadataFieldIndexSet.Add(fieldIndex))
                        throw new ArgumentException("Duplicate field index = " + fieldIndex.ToString(), nameof(metadataFieldIndexes));
                }
            }
            return metadataFieldIndexSet;
        }

        /// <summary>
        /// Turns order-by indexes into a comma-separated column list without the ORDER BY keyword,
        /// or returns null when no list is given. Example: fields Id and Name with [1, ~0] give
        /// "Name,Id DESC". Field names are added with Append rather than AppendName, so they appear
        /// exactly as in the metadata.
        /// </summary>
        private static string BuildOrderByFieldList(DBDatabase db, RecordInvariantMetadata invariantMetadata, IEnumerable<int> orderByFieldIndexes)
        {
            if (orderByFieldIndexes == null)
                return null;
            if (db == null)
                throw new ArgumentNullException(nameof(db));
            if (invariantMetadata == null)
                throw new ArgumentNullException(nameof(invariantMetadata));

            IList<FieldInvariantMetadata> fields = invariantMetadata.Fields;
            SqlBuilder sb = db.CreateSqlBuilder();
            string connector = string.Empty;
            foreach (int orderByFieldIndex in orderByFieldIndexes)
            {
                int fieldIndex = orderByFieldIndex;
                string descending = null;
                if (fieldIndex < 0)
                {
                    fieldIndex = ~fieldIndex;
                    descending = " DESC";
                }
                // The complement of any negative value is non-negative, so only indexes at or past
                // the field count fail here; the message shows the value as passed in.
                if (fieldIndex < 0 || fieldIndex >= fields.Count)
                    throw new ArgumentOutOfRangeException(nameof(orderByFieldIndexes), "Invalid field index = " + orderByFieldIndex.ToString());
                sb.Append(connector).Append(fields[fieldIndex].Name);
                if (descending != null)
                    sb.Append(descending);
                connector = ",";
            }
            return sb.ToString();
        }

        /// <summary>
        /// Picks SequentialAccess, under which a reader's columns must be read in select-list
        /// order, only when the provider supports it and no selected field has Security set;
        /// otherwise Default. A null selection checks every field. An out-of-range index returns
        /// Default and leaves the error to the later index validation.
        /// </summary>
        private static CommandBehavior GetExecuteReaderCommandBehavior(IDBProvider provider, RecordInvariantMetadata invariantMetadata, IEnumerable<int> selectFieldIndexes)
        {
            if (!provider.SupportsSequentialExecuteReader)
                return CommandBehavior.Default;

            int count = invariantMetadata.Fields.Count;

            if (selectFieldIndexes == null)
            {
                for (int fieldIndex = 0; fieldIndex < count; ++fieldIndex)
                {
                    if (invariantMetadata.Fields[fieldIndex].Security != null)
                        return CommandBehavior.Default;
                }
            }
            else
            {
                foreach (int fieldIndex in selectFieldIndexes)
                {
                    if (fieldIndex < 0 || fieldIndex >= count)
                        return CommandBehavior.Default;
                    if (invariantMetadata.Fields[fieldIndex].Security != null)
                        return CommandBehavior.Default;
                }
            }

            // Every selected field has passed the checks above, so the reader may stream its
            // columns in order.
            return CommandBehavior.SequentialAccess;
        }
    }
}
