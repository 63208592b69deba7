/*
 * Wraps one open database behind a provider abstraction. OpenDB either takes a connection string
 * or builds one from a file name and a list of passwords, opens a base connection, and hands it to
 * a private ConnectionPool. Execute, OpenDataTable, OpenDataReader and GetSchema borrow a
 * connection from that pool when the command has none, and give it back when done. Schema changes
 * and schema queries are forwarded to a DBDataDefinition bound to this instance, and SQL fragments
 * are formatted from provider-supplied operators and literal settings. Begin/End pairs run the
 * same synchronous calls on thread-pool threads through AsyncResult objects, and calls that use
 * the pool or provider need a successful OpenDB first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.IO;
using System.Text;

using DalneTor.Metadata;

namespace DalneTor.Data
{
	/// <summary>
	/// OpenDB may be called again on the same instance. It replaces the previous pool and open
	/// settings only after the new connection has opened; CloseDB and Dispose release the pool but
	/// keep the last settings.
	/// </summary>
	public sealed class DBDatabase: IDisposable
	{
		/// <summary>
		/// Schema action for the thread-pool data table loads, which take none from the caller.
		/// With Add, the reader fallback in CreateDataTableFromDataReader skips the schema table,
		/// so columns get no nullability or length from it.
		/// </summary>
		private const MissingSchemaAction _missingSchemaActionDefault = MissingSchemaAction.Add;

		/// <summary>
		/// Password that opened a file-based connection, or null when a caller-supplied connection
		/// string was used; GetOpenDBParams reports it back as the only password.
		/// </summary>
		private DBPassword _password;
		private bool _exclusive;
		private bool _readOnly;

		private IDBProvider _provider;

		/// <summary>
		/// Null while closed. IsOpen and ConnectionString check for that, but the query and acquire
		/// methods use it directly.
		/// </summary>
		private ConnectionPool _connectionPool;

		private readonly IDBDataDefinition _dataDefinition;
		private string _fileName = String.Empty;
		private IOrm _orm;
		private IDBMetadata _metadata;

		/// <summary>
		/// Command timeout in seconds. Any negative value, such as the default -1, leaves each
		/// command's provider default untouched.
		/// </summary>
		private int _commandTextTimeoutSecs = -1;

		/// <summary>
		/// Handed to every SqlBuilder made by CreateSqlBuilder; how booleans are rendered is
		/// decided there.
		/// </summary>
		private bool _booleansAsStrings = true;

		/// <summary>
		/// When non-null, each successful Execute, OpenDataTable and OpenDataReader call reports
		/// its command and elapsed milliseconds here.
		/// </summary>
		private IDBTrace _trace;


		public DBDatabase()
		{
			// Created once and kept for the life of the instance, across repeated OpenDB and
			// CloseDB calls.
			_dataDefinition = new DBDataDefinition(this);
		}


		public string FileName
		{
			get
			{
				return _fileName;
			}
		}
		public DBPassword Password
		{
			get
			{
				return _password;
			}
		}
		public bool IsExclusive
		{
			get
			{
				return _exclusive;
			}
		}
		public bool IsReadOnly
		{
			get
			{
				return _readOnly;
			}
		}
		public IDBProvider Provider
		{
			get
			{
				return _provider;
			}
		}
		public IOrm Orm
		{
			get
			{
				return _orm;
			}
		}
		public IDBDataDefinition DataDefinition
		{
			get
			{
				return _dataDefinition;
			}
		}
		public IDBMetadata Metadata
		{
			get
			{
				return _metadata;
			}
			set
			{
				_metadata = value;
			}
		}
		public int CommandTextTimeoutSecs
		{
			get
			{
				return _commandTextTimeoutSecs;
			}
			set
			{
				_commandTextTimeoutSecs = value;
			}
		}
		public bool BooleansAsStrings
		{
			get
			{
				return _booleansAsStrings;
			}
			set
			{
				_booleansAsStrings = value;
			}
		}

		/// <summary>
		/// Empty when closed. When the string was built from a file name and passwords, the pool
		/// hides it and this returns null, so callers should treat null and empty alike as "not
		/// available".
		/// </summary>
		public string ConnectionString
		{
			get
			{
				if (_connectionPool == null)
				{
					return "";
				}
				return _connectionPool.ConnectionString;
			}
		}

		public bool IsOpen
		{
			get
			{
				if (_connectionPool == null)
				{
					return false;
				}
				return _connectionPool.IsOpen;
			}
		}

		public IDBTrace Trace
		{
			get
			{
				return _trace;
			}
			set
			{
				_trace = value;
			}
		}


		/// <summary>
		/// Returns what is needed to reopen the same database. File-based opens always produce the
		/// file-based form, because their built string is hidden; that form holds the file name,
		/// the one password that worked, and the mode flags. A caller-supplied string is returned
		/// as is.
		/// </summary>
		public DBDatabaseOpenDBParams GetOpenDBParams()
		{
			string connectionString = ConnectionString;
			if (String.IsNullOrEmpty(connectionString))
			{
				return new DBDatabaseOpenDBParams(_provider, _fileName, new DBPassword[]{ _password }, _exclusive, _readOnly);
			}
			return new DBDatabaseOpenDBParams(_provider, connectionString);
		}

		public void OpenDB(IDBProvider provider, string connectionString)
		{
			OpenDB(provider, connectionString, null, null, false, false);
		}
		public void OpenDB(IDBProvider provider, string fileName, IList<DBPassword> passwords, bool asExclusive, bool asReadOnly)
		{
			OpenDB(provider, null, fileName, passwords, asExclusive, asReadOnly);
		}
		public void OpenDB(DBDatabaseOpenDBParams @params)
		{
			OpenDB(@params.Provider, @params.ConnectionString, @params.FileName, @params.Passwords, @params.AsExclusive, @params.AsReadOnly);
		}
		/// <summary>
		/// An empty connectionString selects the file-based path: validate the file, then try each
		/// password. Otherwise the string is opened directly with no password. The new connection
		/// is opened before CloseDB, so a failure at any step leaves the previous database open and
		/// every field unchanged.
		/// </summary>
		private void OpenDB(IDBProvider provider, string connectionString, string fileName, IList<DBPassword> passwords, bool asExclusive, bool asReadOnly)
		{
			if (provider == null)
			{
				throw new ArgumentNullException("provider");
			}

			DbConnection baseConnection;
			DBPassword password;
			bool connectionStringIsInternal = String.IsNullOrEmpty(connectionString);
			if (connectionStringIsInternal)
			{
				//
				// A connection string was not specified, open the connection based on fileName, passwords, asExclusive and asReadOnly.
				//
				if (String.IsNullOrEmpty(fileName))
				{
					throw new ArgumentException("Attempted to open file-based database with empty filename", "fileName");
				}
				// A null or empty list becomes one null entry, so exactly one attempt is made with
				// whatever clause the provider builds for a null password.
				if (passwords == null || passwords.Count == 0)
				{
					passwords = new DBPassword[]{ null };
				}

				FileInfo fileInfo = new FileInfo(fileName);
				if (!fileInfo.Exists)
				{
					throw new FileNotFoundException("Database file not found = " + fileName, fileName);
				}
				// The file's read-only attribute only blocks update access. With asReadOnly true
				// the check is skipped, and the mode clause asks for read-only access instead.
				if (!asReadOnly && ( fileInfo.Attributes & FileAttributes.ReadOnly ) == FileAttributes.ReadOnly)
				{
					throw new UnauthorizedAccessException("Database is read only, and so cannot be opened for update access." + Environment.NewLine +
						"Filename = " + fileName);
				}

				// On success, the out values carry the password that worked and the full built
				// string, which the pool keeps for opening extra connections.
				baseConnection = OpenConnection(provider, fileName, passwords, asExclusive, asReadOnly, out password, out connectionString);
			}
			else
			{
				//
				// A connection string was specified, so just open the connection as specified.
				//
				if (String.IsNullOrEmpty(connectionString))
				{
					throw new ArgumentException("Attempted to open database with empty connection string", "connectionString");
				}

				password = null;
				baseConnection = OpenConnection(provider, connectionString);
			}

			// The old pool is closed only here, after the new base connection is open.
			CloseDB();
			_connectionPool = new ConnectionPool(provider, connectionString, connectionStringIsInternal, baseConnection);
			_provider = provider;
			_fileName = fileName;
			_password = password;
			_exclusive = asExclusive;
			_readOnly = asReadOnly;

			// A new ORM is made on each open. It is told whether a caller-supplied connection
			// string was used.
			_orm = new RecordDataDBOrm(this, !connectionStringIsInternal, false);
		}

		/// <summary>
		/// Creates and opens a raw connection from the provider's factory. A null factory or null
		/// connection raises InvalidOperationException. Errors from Open propagate, which lets the
		/// password loop decide whether to retry.
		/// </summary>
		private static DbConnection OpenConnection(IDBProvider provider, string connectionString)
		{
			DbProviderFactory providerFactory = provider.Factory;
			if (providerFactory == null)
			{
				throw new InvalidOperationException("Provider returned null factory");
			}

			DbConnection connection = providerFactory.CreateConnection();
			if (connection == null)
			{
				throw new InvalidOperationException("Provider factory returned null connection");
			}
			connection.ConnectionString = connectionString;
			connection.Open();

			return connection;
		}
		/// <summary>
		/// Builds the string from the default, file-name and mode clauses, then appends one
		/// password clause per attempt. For example, with passwords [p1, p2, p3] where p1 is
		/// rejected, the loop retries with p2; if that opens, the out password is p2 and p3 is
		/// never tried.
		/// </summary>
		private static DbConnection OpenConnection(IDBProvider provider, string fileName, IList<DBPassword> passwords, bool asExclusive, bool asReadOnly, out DBPassword password, out string connectionString)
		{
			password = null;
			connectionString = null;
			DbConnection connection = null;
			IDBConnectionStringBuilder connectionStringBuilder = provider.CreateConnectionStringBuilder();
			if (connectionStringBuilder == null)
			{
				throw new InvalidOperationException("Provider returned null connection string builder");
			}

			StringBuilder connectionStringBuilderLocal = new StringBuilder();
			connectionStringBuilderLocal.Append(connectionStringBuilder.BuildDefaultClause());
			connectionStringBuilderLocal.Append(connectionStringBuilder.BuildFileNameClause(fileName));
			connectionStringBuilderLocal.Append(connectionStringBuilder.BuildModeClause(asExclusive, asReadOnly));

			// The template length is kept so each retry can truncate back to it and append only
			// the next password clause. Without this, clauses from earlier attempts would pile up
			// in the string.
			int connectionStringTemplateLength = connectionStringBuilderLocal.Length;

			//
			// Loop until we try to open a connection, or run out of passwords to retry with.
			//
			for (int i = 0; i < passwords.Count; i++)
			{
				try
				{
					//
					// Clear connection string back to template + password clause, at which point we lock in what we'll use below.
					//
					password = passwords[i];
					connectionStringBuilderLocal.Length = connectionStringTemplateLength;
					connectionStringBuilderLocal.Append(connectionStringBuilder.BuildPasswordClause(password));
					connectionString = connectionStringBuilderLocal.ToString();
					//
					// We now have our connection string, so open connection.
					//
					connection = OpenConnection(provider, connectionString);
					//
					// If this succeeded, we probably don't need to bother with the extra apply settings step entirely, but we'll be careful again.
					//
					provider.ApplyInitialSettings(connection, password, asExclusive);
				}
				catch (Exception ex)
				{
					//
					// If we have another password to retry with, and the current exception was a failure due to an invalid password, fall through loop to retry...
					//
					if (provider.IsInvalidPasswordException(ex) && i < (passwords.Count - 1))
					{
						continue;
					}
					// Any other failure, or an invalid password on the last entry, reaches the
					// caller. For example, with three wrong passwords the first two attempts
					// retry, and the third attempt's exception is rethrown.
					throw;
				}
				//
				// Opened with password ok, no need to iterate through loop any more...
				//
				break;
			}

			// Reached only after a break, with an open connection and out values describing the
			// attempt that worked.
			return connection;
		}

		/// <summary>
		/// Can be called repeatedly. It disposes and drops the pool so IsOpen turns false, but
		/// keeps the provider, file name and mode flags for GetOpenDBParams.
		/// </summary>
		public void CloseDB()
		{
			if (_connectionPool != null)
			{
				_connectionPool.Dispose();
				_connectionPool = null;
			}
		}

		public void CreateTable(string tableName, IList<DBFieldDefinition> fields)
		{
			_dataDefinition.CreateTable(tableName, fields);
		}
		public void CreatePrimaryKeyOnTable(string tableName, IList<string> fieldNames)
		{
			CreatePrimaryKeyOnTable(tableName, fieldNames, null);
		}
		/// <summary>
		/// Defaults the key name from the table. For example, table "Orders" with no name gives
		/// "PK_Orders".
		/// </summary>
		private void CreatePrimaryKeyOnTable(string tableName, IList<string> fieldNames, string primaryKeyName)
		{
			if (String.IsNullOrEmpty(primaryKeyName))
			{
				primaryKeyName = "PK_" + tableName;
			}
			_dataDefinition.CreatePrimaryKey(tableName, primaryKeyName, fieldNames);
		}

		public void AddIndexToTable(string tableName, string indexName, IList<string> keyFieldNames)
		{
			// The short overload passes no include fields and a fill factor of 0; what those mean
			// is left to the data definition.
			AddIndexToTable(tableName, indexName, keyFieldNames, null, 0);
		}
		public void AddIndexToTable(string tableName, string indexName, IList<string> keyFieldNames, IList<string> includeFieldNames, int fillFactor)
		{
			_dataDefinition.CreateIndex(tableName, indexName, keyFieldNames, includeFieldNames, fillFactor);
		}

		public void AlterTable(string tableName, IList<string> fieldNamesToDrop, IList<DBFieldDefinition> fieldsToAdd)
		{
			_dataDefinition.AlterTable(tableName, fieldNamesToDrop, fieldsToAdd);
		}
		public void AddFieldToTable(string tableName, DBFieldDefinition field)
		{
			// Adding a field is an AlterTable with an empty drop list and one field to add.
			// DropField below is the reverse: one name to drop and nothing to add.
			_dataDefinition.AlterTable(tableName, new string[0], new DBFieldDefinition[]{ field });
		}
		public void DropField(string tableName, string fieldName)
		{
			_dataDefinition.AlterTable(tableName, new string[]{ fieldName }, new DBFieldDefinition[0]);
		}

		public void DropTable(string tableName)
		{
			_dataDefinition.DropTable(tableName);
		}
		public void DropTables(IList<string> tableNames)
		{
			_dataDefinition.DropTables(tableNames);
		}
		public void DropIndex(string tableName, string indexName)
		{
			_dataDefinition.DropIndex(tableName, indexName);
		}
		public void DropIndexes(string tableName, IList<string> indexNames)
		{
			_dataDefinition.DropIndexes(tableName, indexNames);
		}
		public void DropConstraint(string tableName, string constraintName)
		{
			_dataDefinition.DropConstraint(tableName, constraintName);
		}
		public void DropConstraints(string tableName, IList<string> constraintNames)
		{
			_dataDefinition.DropConstraints(tableName, constraintNames);
		}
		public void DropView(string viewName)
		{
			// Passes a null schema name; the data definition decides which schema that means.
			DropView(null, viewName);
		}
		public void DropView(string schemaName, string viewName)
		{
			_dataDefinition.DropView(schemaName, viewName);
		}

		public void AlterTableName(string oldTableName, string newTableName, IList<DBFieldDefinition> fields)
		{
			_dataDefinition.AlterTableName(oldTableName, newTableName, fields);
		}
		public void AlterFieldName(string tableName, string oldFieldName, DBFieldDefinition field)
		{
			_dataDefinition.AlterTableFieldName(tableName, oldFieldName, field);
		}
		public void AlterFieldType(string tableName, DBFieldDefinition field)
		{
			_dataDefinition.AlterTableFieldType(tableName, field);
		}

		/// <summary>
		/// Returns either the base connection, now marked busy, or a freshly opened one. The caller
		/// must pass it to ReleaseConnection, which frees the base connection or closes and
		/// disposes an extra one.
		/// </summary>
		public DbConnection AcquireConnection()
		{
			return _connectionPool.AcquireConnection();
		}
		public async System.Threading.Tasks.Task<DbConnection> AcquireConnectionAsync()
		{
			return (await _connectionPool.AcquireConnectionAsync());
		}
		public void ReleaseConnection(DbConnection connection)
		{
			_connectionPool.ReleaseConnection(connection);
		}

		/// <summary>
		/// Without a transaction, the command gets no connection, which the Execute and Open
		/// methods read as a signal to borrow one from the pool. With a transaction, it is bound to
		/// that transaction's connection and the pool is not touched.
		/// </summary>
		internal DbCommand CreateCommandFromSql(string commandText, DbTransaction transaction)
		{
			DbCommand command = _provider.Factory.CreateCommand();
			command.CommandType = CommandType.Text;
			command.CommandText = commandText;
			if (transaction != null)
			{
				command.Connection = transaction.Connection;
				command.Transaction = transaction;
			}
			// For example, CommandTextTimeoutSecs 30 sets a 30 second timeout. A value of -1, or a
			// provider that reports no timeout support, leaves the command's own default.
			if (_commandTextTimeoutSecs >= 0 && _provider.SupportsCommandTimeout)
			{
				command.CommandTimeout = _commandTextTimeoutSecs;
			}
			return command;
		}

		//
		// 'Execute' methods...
		//
		public int Execute(string commandText)
		{
			return Execute(commandText, null);
		}
		public System.Threading.Tasks.Task<int> ExecuteAsync(string commandText)
		{
			return ExecuteAsync(commandText, null);
		}
		/// <summary>
		/// The using block disposes the command after Execute(command) has already released any
		/// borrowed connection.
		/// </summary>
		internal int Execute(string commandText, DbTransaction transaction)
		{
			using (DbCommand command = CreateCommandFromSql(commandText, transaction))
			{
				return Execute(command);
			}
		}
		internal async System.Threading.Tasks.Task<int> ExecuteAsync(string commandText, DbTransaction transaction)
		{
			using (DbCommand command = CreateCommandFromSql(commandText, transaction))
			{
				return (await ExecuteAsync(command));
			}
		}
		/// <summary>
		/// A connection is borrowed only when the command has none, and a caller-set connection is
		/// left alone. After release, Connection is reset to null so the same command can run
		/// through the pool again. An exception skips step 6, so only successful commands are
		/// traced.
		/// </summary>
		public int Execute(DbCommand command)
		{
			// 1.	If no connection specified by command, 
			//		acquire connection.
			bool isLocalConnection = command.Connection == null;
			if (isLocalConnection)
			{
				command.Connection = _connectionPool.AcquireConnection();
			}
			// 2.	If trace specified, create and start stopwatch.
			Stopwatch elapsedTime = null;
			if (_trace != null)
			{
				elapsedTime = Stopwatch.StartNew();
			}
			// 3.	Execute command.
			int returnValue;
			try
			{
				returnValue = command.ExecuteNonQuery();
				// 4.	If trace, mark stopwatch as done.
				#pragma warning disable 628
				if (_trace != null)
				{
					elapsedTime.Stop();
				}
				#pragma warning restore 628
			}
			finally
			{
				// 5.	If local connection, release connection, also when the command fails.
				if (isLocalConnection && command.Connection != null)
				{
					_connectionPool.ReleaseConnection(command.Connection);
					command.Connection = null;
				}
			}
			// 6.	If trace, record command + elapsed time.
			if (_trace != null)
			{
				_trace.CommandExecuted(command, (int)elapsedTime.ElapsedMilliseconds);
			}

			return returnValue;
		}
		/// <summary>
		/// Follows the same steps as Execute. The connection is taken synchronously from the pool;
		/// only the command execution is awaited.
		/// </summary>
		public async System.Threading.Tasks.Task<int> ExecuteAsync(DbCommand command)
		{
			// 1.	If no connection specified by command, 
			//		acquire connection.
			bool isLocalConnection = command.Connection == null;
			if (isLocalConnection)
			{
				command.Connection = _connectionPool.AcquireConnection();
			}
			// 2.	If trace specified, create and start stopwatch.
			Stopwatch elapsedTime = null;
			if (_trace != null)
			{
				elapsedTime = Stopwatch.StartNew();
			}
			// 3.	Execute command.
			int returnValue;
			try
			{
				returnValue = await command.ExecuteNonQueryAsync();
				// 4.	If trace, mark stopwatch as done.
				#pragma warning disable 628
				if (_trace != null)
				{
					elapsedTime.Stop();
				}
				#pragma warning restore 628
			}
			finally
			{
				// 5.	If local connection, release connection, also when the command fails.
				if (isLocalConnection && command.Connection != null)
				{
					_connectionPool.ReleaseConnection(command.Connection);
					command.Connection = null;
				}
			}
			// 6.	If trace, record command + elapsed time.
			if (_trace != null)
			{
				_trace.CommandExecuted(command, (int)elapsedTime.ElapsedMilliseconds);
			}

			return returnValue;
		}

		//
		// 'OpenDataSet' methods...
		//
		private DataSet OpenDataSet(string commandText, DbTransaction transaction, MissingSchemaAction missingSchemaAction)
		{
			using (DbCommand command = CreateCommandFromSql(commandText, transaction))
			{
				return OpenDataSet(command, missingSchemaAction);
			}
		}
		/// <summary>
		/// Loads the command's results into a new DataSet. When the provider factory has a data
		/// adapter, the adapter's Fill is used. Otherwise only the first result set is read through
		/// a reader into one table. The connection is borrowed and released, and the command
		/// traced, in the same way as in Execute.
		/// </summary>
		private DataSet OpenDataSet(DbCommand command, MissingSchemaAction missingSchemaAction)
		{
			// 1.	If no connection specified by command, 
			//		acquire connection.
			bool isLocalConnection = command.Connection == null;
			if (isLocalConnection)
			{
				command.Connection = _connectionPool.AcquireConnection();
			}
			// 2.	If trace specified, create and start stopwatch.
			Stopwatch elapsedTime = null;
			if (_trace != null)
			{
				elapsedTime = Stopwatch.StartNew();
			}

			// 3.	If data adapter, use its Fill method to load data into
			//		data set.  Else load via a data reader.
			DataSet dataSet;
			DbDataAdapter dataAdapter = null;
			try
			{
				dataAdapter = _provider.Factory.CreateDataAdapter();

				if (dataAdapter == null)
				{
					//
					// If there is no dataAdapter support, then implement similar semantics here via dataReader.
					//
					DataTable firstTable;
					using (System.Data.Common.DbDataReader dataReader = command.ExecuteReader())
					{
						firstTable = CreateDataTableFromDataReader(dataReader, missingSchemaAction);
					}
					dataSet = new DataSet();
					dataSet.Tables.Add(firstTable);
				}
				else
				{
					dataAdapter.MissingSchemaAction = missingSchemaAction;
					// The caller's command becomes the select command. It is detached again in the
					// finally block before the adapter is disposed.
					dataAdapter.SelectCommand = command;
					dataSet = new DataSet();
					dataAdapter.Fill(dataSet);
				}
				//
				// 4.	If trace, mark stopwatch as done.
				//
				#pragma warning disable 628
				if (_trace != null)
				{
					elapsedTime.Stop();
				}
				#pragma warning restore 628
			}
			finally
			{
				if (dataAdapter != null)
				{
					dataAdapter.SelectCommand = null;
					dataAdapter.Dispose();
					dataAdapter = null;
				}
				//
				// 5.	If local connection, release connection, also when the load fails.
				//
				if (isLocalConnection && command.Connection != null)
				{
					_connectionPool.ReleaseConnection(command.Connection);
					command.Connection = null;
				}
			}
			//
			// 6.	If trace, record command + elapsed time.
			//
			if (_trace != null)
			{
				_trace.CommandExecuted(command, (int)elapsedTime.ElapsedMilliseconds);
			}

			return dataSet;
		}
		/// <summary>
		/// Builds a table whose column types come from the reader. Duplicate column names get
		/// numbers appended. With AddWithKey, nullability and maximum length come from the schema
		/// table. Columns first reported as byte[] may change type once a non-null value shows the
		/// reader's real type.
		/// </summary>
		private static DataTable CreateDataTableFromDataReader(DbDataReader dataReader, MissingSchemaAction missingSchemaAction)
		{
			//
			// 1.	Extract schema from dataReader if asked for.
			//
			int fieldCount = dataReader.FieldCount;
			DataTable schemaTable = null;
			// The schema table is read only for AddWithKey. A row count that differs from the
			// field count throws, because schema rows are matched to fields by position.
			if (missingSchemaAction == MissingSchemaAction.AddWithKey)
			{
				schemaTable = dataReader.GetSchemaTable();
				if (schemaTable != null)
				{
					int schemaRowCount = schemaTable.Rows.Count;
					if (schemaRowCount != fieldCount)
					{
						throw new InvalidOperationException("Schema row count = " + schemaRowCount + " mismatch with DataReader field count = " + fieldCount);
					}
				}
			}
			//
			// 2.	Use dataReader.GetFieldType() as column type.
			//
			DataTable dataTable = new DataTable();
			// Names are compared case-insensitively, so "id" and "ID" count as duplicates.
			HashSet<string> columsNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
			List<int> dynamicTypedCols = null;
			for (int fieldNo = 0; fieldNo < fieldCount; fieldNo++)
			{
				//
				// 3.	Avoid duplicate names from subtables etc..
				//
				string useFieldName = dataReader.GetName(fieldNo);
				string fieldName;
				// Appends 1, 2 and so on until the name is unused. For example, three fields named
				// "Id" become "Id", "Id1" and "Id2". If a real field "Id1" came earlier, the
				// second "Id" becomes "Id2".
				for (int trial = 0; true; trial++)
				{
					fieldName = useFieldName;
					if (trial > 0)
					{
						fieldName = fieldName + trial.ToString(System.Globalization.CultureInfo.InvariantCulture);
					}
					if (columsNames.Add(fieldName))
					{
						//
						// We have a column name now, break out of retry loop.
						//
						break;
					}
				}
				Type fieldType = dataReader.GetFieldType(fieldNo);
				//
				// 4.	Track if field type was a block, which might just be a null, but better check.
				//
				if (fieldType == typeof(byte[]))
				{
					if (dynamicTypedCols == null)
					{
						dynamicTypedCols = new List<int>();
					}
					dynamicTypedCols.Add(fieldNo);
				}
				//
				// 5.	Create data column.
				//
				DataColumn dataColumn = new DataColumn(fieldName, fieldType);
				//
				// 6.	Take column name, nullable + max length from schemaTable, if available.
				//
				if (schemaTable != null)
				{
					DataRow schemaRow = schemaTable.Rows[fieldNo];
					string schemaFieldName = (string)schemaRow[SchemaTableColumn.ColumnName];
					// The reader's original name is compared, not the numbered name used for the
					// column. A mismatch throws, since it means the schema row is out of step with
					// the field.
					if (!String.Equals(useFieldName, schemaFieldName, StringComparison.OrdinalIgnoreCase))
					{
						throw new InvalidOperationException("Schema column name = " + schemaFieldName + " mismatch with DataReader field name = " + useFieldName);
					}
					object allowsNull = schemaRow[SchemaTableColumn.AllowDBNull];
					// A DBNull AllowDBNull in the schema means nullable. A DBNull ColumnSize gives
					// MaxLength -1, meaning no limit.
					dataColumn.AllowDBNull = DBNull.Value.Equals(allowsNull) || ((bool)allowsNull);
					object columnSize = schemaRow[SchemaTableColumn.ColumnSize];
					dataColumn.MaxLength = DBNull.Value.Equals(columnSize) ? -1 : Convert.ToInt32(columnSize);
				}
				dataTable.Columns.Add(dataColumn);
			}
			//
			// 7.	Read dataReader data into dataTable.
			//
			while (dataReader.Read())
			{
				object[] values = new object[fieldCount];
				dataReader.GetValues(values);

				if (dynamicTypedCols != null)
				{
					Type[] dateReaderType = null;
					//
					// Backwards enumerate over list of potentially dynamic typed columns to be unaffected by the 
					// 'RemoveAt' below...
					//
					for (int iTypedCols = dynamicTypedCols.Count - 1; iTypedCols >= 0; iTypedCols--)
					{
						int columnNo = dynamicTypedCols[iTypedCols];
						// Only a non-null value settles a pending column. A null leaves it pending
						// for the next row.
						if (!DBNull.Value.Equals(values[columnNo]))
						{
							// The type is queried again now that this row holds a real value.
							Type fieldType = dataReader.GetFieldType(columnNo);
							//
							// Object contained in the column != the actual default field type, must be a block.
							// Note: this leaves the field types 'incorrect', but we don't care, the data was
							//		 converted to a raw block to preserve as much as possible from the RDBMS.
							//
							if (fieldType != typeof(byte[]))
							{
								if (dateReaderType == null)
								{
									// Indexed by column number, with null entries for columns that
									// keep their current type.
									dateReaderType = new Type[dataTable.Columns.Count];
								}
								dateReaderType[columnNo] = fieldType;
							}
							//
							// This dynamic typed column is now 'resolved'.
							//
							dynamicTypedCols.RemoveAt(iTypedCols);
						}
					}

					//
					// If we found a type that was not block, we need to 'refiy' the DataColumn, to allow these
					// objects stored in the DataSet.
					//
					if (dateReaderType != null)
					{
						//
						// Recreate dataTable via columns and rows....
						//
						DataTable reifyDataTable = new DataTable();
						// Rebuilds the table with the new column types. For example, if column 2
						// was byte[] with nulls in rows 1 and 2, and row 3 shows string, a new
						// table with column 2 as string gets rows 1 and 2 copied before row 3 is
						// added.
						for (int columnNo = 0; columnNo < dataTable.Columns.Count; columnNo++)
						{
							DataColumn dataColumn = dataTable.Columns[columnNo];
							Type readerType = dateReaderType[columnNo];
							if (readerType == null)
							{
								readerType = dataColumn.DataType;
							}
							DataColumn reifyDataColumn = new DataColumn(dataColumn.ColumnName, readerType);
							reifyDataColumn.AllowDBNull = dataColumn.AllowDBNull;
							reifyDataColumn.MaxLength = dataColumn.MaxLength;
							reifyDataTable.Columns.Add(reifyDataColumn);
						}
						// The earlier rows can be copied as they are, because every column that
						// changes type was still pending and so held only DBNull in those rows.
						for (int rowNo = 0; rowNo < dataTable.Rows.Count; rowNo++)
						{
							reifyDataTable.Rows.Add(dataTable.Rows[rowNo].ItemArray);
						}
						dataTable = reifyDataTable;
					}

					//
					// Once all dynamic columns are resolved (or out of data), remove marker list as minor optimization.
					//
					if (dynamicTypedCols.Count == 0)
					{
						dynamicTypedCols = null;
					}
				}

				dataTable.Rows.Add(values);
			}
			return dataTable;
		}

		public DataTable OpenDataTable(string commandText)
		{
			return OpenDataTable(commandText, null, MissingSchemaAction.Add);
		}
		internal DataTable OpenDataTable(string commandText, DbTransaction transaction)
		{
			return OpenDataTable(commandText, transaction, MissingSchemaAction.Add);
		}
		internal DataTable OpenDataTable(string commandText, MissingSchemaAction missingSchemaAction)
		{
			return OpenDataTable(commandText, null, missingSchemaAction);
		}
		/// <summary>
		/// Returns the first table. Any other tables stay reachable through its DataSet, which
		/// CloseDataTable disposes.
		/// </summary>
		internal DataTable OpenDataTable(string commandText, DbTransaction transaction, MissingSchemaAction missingSchemaAction)
		{
			DataSet dataSet = OpenDataSet(commandText, transaction, missingSchemaAction);
			//
			// Return the only schema for convenience...
			//
			return dataSet.Tables[0];
		}
		public DataTable OpenDataTable(DbCommand command)
		{
			return OpenDataTable(command, MissingSchemaAction.Add);
		}
		internal DataTable OpenDataTable(DbCommand command, MissingSchemaAction missingSchemaAction)
		{
			DataSet dataSet = OpenDataSet(command, missingSchemaAction);
			return dataSet.Tables[0];
		}

		/// <summary>
		/// Borrows a connection just for this schema query and gives it back in finally, even when
		/// GetSchema throws.
		/// </summary>
		public DataTable GetSchema(string collectionName, string[] restrictionValues)
		{
			DbConnection connection = _connectionPool.AcquireConnection();
			DataTable schemaTable;
			try
			{
				schemaTable = connection.GetSchema(collectionName, restrictionValues);
			}
			finally
			{
				if (connection != null)
				{
					_connectionPool.ReleaseConnection(connection);
					connection = null;
				}
			}
			return schemaTable;
		}

		/// <summary>
		/// A table inside a DataSet is released by disposing the whole set; a standalone table is
		/// disposed directly.
		/// </summary>
		public void CloseDataTable(DataTable dataTable)
		{
			if (dataTable.DataSet == null)
			{
				dataTable.Dispose();
			}
			else
			{
				dataTable.DataSet.Dispose();
			}
		}

		public DbDataReader OpenDataReader(string commandText)
		{
			return OpenDataReader(commandText, null, CommandBehavior.Default);
		}
		public System.Threading.Tasks.Task<DbDataReader> OpenDataReaderAsync(string commandText)
		{
			return OpenDataReaderAsync(commandText, null, CommandBehavior.Default);
		}
		internal DbDataReader OpenDataReader(string commandText, CommandBehavior commandBehavior)
		{
			return OpenDataReader(commandText, null, commandBehavior);
		}
		internal System.Threading.Tasks.Task<DbDataReader> OpenDataReaderAsync(string commandText, CommandBehavior commandBehavior)
		{
			return OpenDataReaderAsync(commandText, null, commandBehavior);
		}
		/// <summary>
		/// Some providers need the command alive while the reader is used. In that case the reader
		/// is wrapped together with the command, and the command is not disposed here. It is
		/// disposed here when the provider has no such need, or when opening the reader failed.
		/// </summary>
		internal DbDataReader OpenDataReader(string commandText, DbTransaction transaction, CommandBehavior commandBehavior)
		{
			bool retainCommand = _provider.RequiresRetainingCommandForReader;
			DbCommand command = CreateCommandFromSql(commandText, transaction);
			DbDataReader dataReader = null;
			try
			{
				dataReader = OpenDataReader(command, commandBehavior);
				if (retainCommand)
				{
					dataReader = new DBDataReaderWrapper(dataReader, command);
				}
				return dataReader;
			}
			finally
			{
				if (command != null)
				{
					if (dataReader == null || (!retainCommand))
					{
						command.Dispose();
					}
					command = null;
				}
			}
		}
		internal async System.Threading.Tasks.Task<DbDataReader> OpenDataReaderAsync(string commandText, DbTransaction transaction, CommandBehavior commandBehavior)
		{
			bool retainCommand = _provider.RequiresRetainingCommandForReader;
			DbCommand command = CreateCommandFromSql(commandText, transaction);
			DbDataReader dataReader = null;
			try
			{
				dataReader = await OpenDataReaderAsync(command, commandBehavior);
				if (retainCommand)
				{
					dataReader = new DBDataReaderWrapper(dataReader, command);
				}
				return dataReader;
			}
			finally
			{
				if (command != null)
				{
					if (dataReader == null || (!retainCommand))
					{
						command.Dispose();
					}
					command = null;
				}
			}
		}

		public DbDataReader OpenDataReader(DbCommand command)
		{
			return OpenDataReader(command, CommandBehavior.Default);
		}
		/// <summary>
		/// Borrows with isForDataReader true. On success the connection stays on the command and in
		/// use by the reader. Only a failed ExecuteReader releases it here.
		/// </summary>
		internal DbDataReader OpenDataReader(DbCommand command, CommandBehavior commandBehavior)
		{
			DbConnection connection;
			bool isLocalConnection = command.Connection == null;
			if (command.Connection != null)
			{
				connection = command.Connection;
			}
			else
			{
				// A connection that comes from here is released in this method only if the query
				// fails. Otherwise a fresh connection is tied to the reader through CloseConnection.
				Tuple<DbConnection, bool> connectionPair = _connectionPool.AcquireConnection(true);
				connection = connectionPair.Item1;
				bool isCommonConnection = connectionPair.Item2;

				command.Connection = connection;
				// CloseConnection makes closing the reader close this extra connection, so it
				// never goes back through ReleaseConnection. The common connection is only handed
				// out when the pool always shares the base connection, and it must stay open when
				// the reader closes.
				if (!isCommonConnection)
				{
					commandBehavior |= CommandBehavior.CloseConnection;
				}
			}

			// 2.	If trace specified, create and start stopwatch.
			Stopwatch elapsedTime = null;
			if (_trace != null)
			{
				elapsedTime = Stopwatch.StartNew();
			}
			// 3.	Execute command.
			DbDataReader returnValue;
			try
			{
				returnValue = command.ExecuteReader(commandBehavior);
			}
			catch
			{
				// Only a connection borrowed here is released; a caller-set connection is left as
				// is.
				if (isLocalConnection)
				{
					_connectionPool.ReleaseConnection(connection);
					command.Connection = null;
				}
				throw;
			}
			// 4.	If trace, mark stopwatch as done.
			#pragma warning disable 628
			if (_trace != null)
			{
				elapsedTime.Stop();
			}
			#pragma warning restore 628
			// 5.	If trace, record command + elapsed time.
			if (_trace != null)
			{
				_trace.CommandExecuted(command, (int)elapsedTime.ElapsedMilliseconds);
			}

			return returnValue;
		}
		public async System.Threading.Tasks.Task<DbDataReader> OpenDataReaderAsync(DbCommand command)
		{
			return (await OpenDataReaderAsync(command, CommandBehavior.Default));
		}
		/// <summary>
		/// Follows the same steps as OpenDataReader, with the acquire and ExecuteReader both
		/// awaited.
		/// </summary>
		internal async System.Threading.Tasks.Task<DbDataReader> OpenDataReaderAsync(DbCommand command, CommandBehavior commandBehavior)
		{
			DbConnection connection;
			bool isLocalConnection = command.Connection == null;
			if (command.Connection != null)
			{
				connection = command.Connection;
			}
			else
			{
				Tuple<DbConnection, bool> connectionPair = (await _connectionPool.AcquireConnectionAsync(true));
				connection = connectionPair.Item1;
				bool isCommonConnection = connectionPair.Item2;

				command.Connection = connection;
				if (!isCommonConnection)
				{
					commandBehavior |= CommandBehavior.CloseConnection;
				}
			}

			// 2.	If trace specified, create and start stopwatch.
			Stopwatch elapsedTime = null;
			if (_trace != null)
			{
				elapsedTime = Stopwatch.StartNew();
			}
			// 3.	Execute command.
			DbDataReader returnValue;
			try
			{
				returnValue = (await command.ExecuteReaderAsync(commandBehavior));
			}
			catch
			{
				if (isLocalConnection)
				{
					_connectionPool.ReleaseConnection(connection);
					command.Connection = null;
				}
				throw;
			}
			// 4.	If trace, mark stopwatch as done.
			#pragma warning disable 628
			if (_trace != null)
			{
				elapsedTime.Stop();
			}
			#pragma warning restore 628
			// 5.	If trace, record command + elapsed time.
			if (_trace != null)
			{
				_trace.CommandExecuted(command, (int)elapsedTime.ElapsedMilliseconds);
			}

			return returnValue;
		}

		public bool CheckDatabaseExists(string databaseName)
		{
			return _dataDefinition.CheckDatabaseExists(databaseName);
		}
		public bool CheckTableExists(string tableName)
		{
			return _dataDefinition.CheckTableExists(tableName);
		}
		public bool CheckFieldExists(string tableName, string fieldName)
		{
			return _dataDefinition.CheckTableFieldExists(tableName, fieldName);
		}
		public bool CheckIndexExists(string tableName, string indexName)
		{
			return _dataDefinition.CheckIndexExists(tableName, indexName);
		}
		public bool CheckConstraintExists(string tableName, string constraintName)
		{
			return _dataDefinition.CheckConstraintExists(tableName, constraintName);
		}
		public bool CheckViewExists(string viewName)
		{
			return CheckViewExists(null, viewName);
		}
		public bool CheckViewExists(string schemaName, string viewName)
		{
			return _dataDefinition.CheckViewExists(schemaName, viewName);
		}
		public bool CheckViewFieldExists(string viewName, string fieldName)
		{
			return _dataDefinition.CheckViewFieldExists(viewName, fieldName);
		}
		public string[] GetDatabaseNames()
		{
			return _dataDefinition.GetDatabaseNames();
		}
		public string[] GetSchemaNames()
		{
			return _dataDefinition.GetSchemaNames();
		}
		public bool CheckSchemaExists(string schemaName)
		{
			return _dataDefinition.CheckSchemaExists(schemaName);
		}
		public string[] GetTableNames()
		{
			return _dataDefinition.GetTableNames();
		}
		public string[] GetTableFieldNames(string tableName)
		{
			return _dataDefinition.GetTableFieldNames(tableName);
		}
		public DBDataType GetFieldType(string tableName, string fieldName)
		{
			return GetTableFieldType(tableName, fieldName);
		}
		public DBDataType GetTableFieldType(string tableName, string fieldName)
		{
			// Wraps one name into an array and returns the first of the types returned.
			return GetTableFieldTypes(tableName, new string[]{ fieldName })[0];
		}
		public DBDataType[] GetTableFieldTypes(string tableName, string[] fieldNames)
		{
			return _dataDefinition.GetTableFieldTypes(tableName, fieldNames);
		}
		public DBFieldDefinition[] GetTableFieldDefinitions(string tableName, string[] fieldNames)
		{
			return _dataDefinition.GetTableFieldDefinitions(tableName, fieldNames);
		}

		public string[] GetViewNames()
		{
			return GetViewNames(null);
		}
		public string[] GetViewNames(string schemaName)
		{
			return _dataDefinition.GetViewNames(schemaName);
		}
		public string[] GetViewFieldNames(string viewName)
		{
			return GetViewFieldNames(null, viewName);
		}
		public string[] GetViewFieldNames(string schemaName, string viewName)
		{
			return _dataDefinition.GetViewFieldNames(schemaName, viewName);
		}
		public DBDataType[] GetViewFieldTypes(string viewName, string[] fieldNames)
		{
			return GetViewFieldTypes(null, viewName, fieldNames);
		}
		public DBDataType[] GetViewFieldTypes(string schemaName, string viewName, string[] fieldNames)
		{
			return _dataDefinition.GetViewFieldTypes(schemaName, viewName, fieldNames);
		}
		public DBFieldDefinition[] GetViewFieldDefinitions(string viewName, string[] fieldNames)
		{
			return GetViewFieldDefinitions(null, viewName, fieldNames);
		}
		public DBFieldDefinition[] GetViewFieldDefinitions(string schemaName, string viewName, string[] fieldNames)
		{
			return _dataDefinition.GetViewFieldDefinitions(schemaName, viewName, fieldNames);
		}

		public DBConstraintOrIndexInfo[] GetConstraints(string restrictToConstraintName, string restrictToTableName, string restrictToColumnName)
		{
			return _dataDefinition.GetConstraints(restrictToConstraintName, restrictToTableName, restrictToColumnName);
		}
		public DBConstraintOrIndexInfo[] GetIndexes(string restrictToIndexName, string restrictToTableName, string restrictToColumnName)
		{
			return _dataDefinition.GetIndexes(restrictToIndexName, restrictToTableName, restrictToColumnName);
		}
		public void GetConstraintsAndIndexes(string restrictToConstraintOrIndexName, string restrictToTableName, string restrictToColumnName, out DBConstraintOrIndexInfo[] constraints, out DBConstraintOrIndexInfo[] indexes)
		{
			_dataDefinition.GetConstraintsAndIndexes(restrictToConstraintOrIndexName, restrictToTableName, restrictToColumnName, out constraints, out indexes);
		}

		/// <summary>
		/// A new builder is made on each call, from the provider's date, string and binary literal
		/// settings plus BooleansAsStrings.
		/// </summary>
		public SqlBuilder CreateSqlBuilder()
		{
			return new SqlBuilder(_provider.DateLiteralDelimiter, _provider.StringLiteralPrefix, _provider.BinaryLiteralPrefix, _provider.BinaryLiteralSuffix, _provider.EmptyBinaryLiteral, _booleansAsStrings);
		}

		/// <summary>
		/// The Format methods return SQL text from the provider and run nothing themselves.
		/// </summary>
		public string FormatSqlTopCount(int count)
		{
			return _provider.BuildTopNSql(count);
		}
		public string FormatSqlLimitCount(int count)
		{
			return _provider.BuildLimitNSql(count);
		}
		public string FormatSqlMid(string baseExpression, int fromCharNumber, int charCount)
		{
			return _provider.BuildMidSql(baseExpression, fromCharNumber, charCount);
		}
		public string FormatSqlIf(string condition, string trueExpression, string falseExpression)
		{
			return _provider.BuildIfSql(condition, trueExpression, falseExpression);
		}
		public string FormatSqlMod(string expression1, string expression2)
		{
			return FormatSqlBinaryOperation(expression1, expression2, _provider.ModOperator, _provider.ModFunction, "Mod");
		}
		public string FormatSqlDiv(string expression1, string expression2)
		{
			return FormatSqlBinaryOperation(expression1, expression2, _provider.DivOperator, _provider.DivFunction, "Div");
		}
		public string FormatSqlPow(string expression1, string expression2)
		{
			return FormatSqlBinaryOperation(expression1, expression2, _provider.PowOperator, _provider.PowFunction, "Pow");
		}
		public string FormatSqlBitwiseAnd(string expression1, string expression2)
		{
			return FormatSqlBinaryOperation(expression1, expression2, _provider.BitwiseAndOperator, _provider.BitwiseAndFunction, "BitwiseAnd");
		}
		public string FormatSqlBitwiseOr(string expression1, string expression2)
		{
			return FormatSqlBinaryOperation(expression1, expression2, _provider.BitwiseOrOperator, _provider.BitwiseOrFunction, "BitwiseOr");
		}
		public string FormatSqlBitwiseXor(string expression1, string expression2)
		{
			return FormatSqlBinaryOperation(expression1, expression2, _provider.BitwiseXorOperator, _provider.BitwiseXorFunction, "BitwiseXOr");
		}
		/// <summary>
		/// The operator form is preferred, then the function form, then the fallback name written
		/// as an infix word. For example, Mod with operator "%" gives "a % b"; with only function
		/// "MOD" it gives "MOD(a, b)"; with neither it gives "a Mod b".
		/// </summary>
		private static string FormatSqlBinaryOperation(string expression1, string expression2, string operatorName, string functionName, string fallbackInvalidOperatorName)
		{
			StringBuilder funcSql = new StringBuilder();
			if (!String.IsNullOrEmpty(operatorName))
			{
				funcSql.Append(expression1).Append(' ').Append(operatorName).Append(' ').Append(expression2);
			}
			else if (!String.IsNullOrEmpty(functionName))
			{
				funcSql.Append(functionName).Append('(').Append(expression1).Append(", ").Append(expression2).Append(')');
			}
			else
			{
				funcSql.Append(expression1).Append(' ').Append(fallbackInvalidOperatorName).Append(' ').Append(expression2);
			}
			return funcSql.ToString();
		}
		public string FormatSqlBitwiseNot(string expression)
		{
			return FormatSqlUnaryOperation(expression, _provider.BitwiseNotOperator, _provider.BitwiseNotFunction, "BitwiseNot");
		}
		/// <summary>
		/// Uses the same order as the binary form. For example, operator "~" gives "~ x", function
		/// "BITNOT" gives "BITNOT(x)", and neither gives "BitwiseNot x".
		/// </summary>
		private static string FormatSqlUnaryOperation(string expression, string operatorName, string functionName, string fallbackInvalidOperatorName)
		{
			StringBuilder funcSql = new StringBuilder();
			if (!String.IsNullOrEmpty(operatorName))
			{
				funcSql.Append(operatorName).Append(' ').Append(expression);
			}
			else if (!String.IsNullOrEmpty(functionName))
			{
				funcSql.Append(functionName).Append('(').Append(expression).Append(')');
			}
			else
			{
				funcSql.Append(fallbackInvalidOperatorName).Append(' ').Append(expression);
			}
			return funcSql.ToString();
		}

		/// <summary>
		/// For example, with sourceTables ["A","B"], index 0, set "A.x = B.y" and remainder "WHERE
		/// A.id = B.id": UPDATE FROM providers get "UPDATE A SET A.x = B.y FROM A,B WHERE A.id =
		/// B.id", and others get "UPDATE A,B SET A.x = B.y WHERE A.id = B.id". Names pass through
		/// AppendName.
		/// </summary>
		public string BuildMultiTableUpdateSql(string[] sourceTables, int tableToUpdateIndex, string setExpressions, string remainderOfQuery)
		{
			SqlBuilder sql = CreateSqlBuilder();
			if (_provider.SupportsUpdateFrom)
			{
				BuildMultiTableUpdateSql_UpdateFrom(sql, sourceTables, tableToUpdateIndex, setExpressions);
			}
			else
			{
				BuildMultiTableUpdateSql_Standard(sql, sourceTables, setExpressions);
			}
			if (!String.IsNullOrEmpty(remainderOfQuery))
			{
				sql.Append(' ').Append(remainderOfQuery);
			}
			return sql.ToString();
		}
		private static void BuildMultiTableUpdateSql_Standard(SqlBuilder sql, string[] sourceTables, string setExpressions)
		{
			sql.Append("UPDATE");
			char sep = ' ';
			foreach (string sourceTable in sourceTables)
			{
				sql.Append(sep).AppendName(sourceTable);
				sep = ',';
			}
			sql.Append(" SET ").Append(setExpressions);
		}
		/// <summary>
		/// tableToUpdateIndex must be a valid index into sourceTables. The target table is listed
		/// again in the FROM list along with the others.
		/// </summary>
		private static void BuildMultiTableUpdateSql_UpdateFrom(SqlBuilder sql, string[] sourceTables, int tableToUpdateIndex, string setExpressions)
		{
			sql.Append("UPDATE ").AppendName(sourceTables[tableToUpdateIndex]);
			sql.Append(" SET ").Append(setExpressions);
			sql.Append(" FROM");
			char sep = ' ';
			foreach (string sourceTable in sourceTables)
			{
				sql.Append(sep).AppendName(sourceTable);
				sep = ',';
			}
		}

		/// <summary>
		/// These static file operations go straight to the provider and need no open instance.
		/// </summary>
		public static void ChangeDatabasePassword(IDBProvider provider, string fileName, DBPassword oldPassword, DBPassword newPassword)
		{
			provider.ChangeDatabasePassword(fileName, oldPassword, newPassword);
		}
		public static bool VerifyDatabase(IDBProvider provider, string fileName, DBPassword password, bool attemptRepair)
		{
			return provider.VerifyDatabase(fileName, password, attemptRepair);
		}
		public static void CompactDatabase(IDBProvider provider, string fileName, DBPassword password)
		{
			provider.CompactDatabase(fileName, password);
		}
		public static void UpgradeDatabase(IDBProvider provider, string fileName, DBPassword password)
		{
			provider.UpgradeDatabase(fileName, password);
		}




		private void Dispose(bool disposing)
		{
			// Both Dispose paths just close the database, which makes repeated Dispose calls
			// harmless here.
			CloseDB();
		}
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		#region Asynchronous methods...

		//
		// Most of these asynchronous methods are implemented with thread pool threads because not all
		// providers support asynchronous facilites.
		//

		#region Asynchronous helper classes

		private sealed class ConnectionPool: IDisposable
		{
			/// <summary>
			/// The pool lends its one base connection to one operation at a time and opens extra
			/// connections from the same string when the base is busy or a reader needs one. These
			/// fields are fixed at construction.
			/// </summary>
			private readonly DbProviderFactory _providerFactory;
			private readonly string _baseConnectionString;
			/// <summary>
			/// True when the string was built from file name and passwords; ConnectionString then
			/// returns null to keep any password clause from leaking.
			/// </summary>
			private readonly bool _connectionStringIsInternal;
			/// <summary>
			/// Set from the provider's SupportsMultipleOpenCommands. When true, every acquire
			/// returns the base connection, release does nothing, and the busy flag is never used.
			/// </summary>
			private readonly bool _singleConnectionOnly;

			private DbConnection _baseConnection;
			/// <summary>
			/// Read and written only under _connectionPoolLock.
			/// </summary>
			private bool _baseConnectionIsBusy;

			private readonly object _connectionPoolLock = new object();

			public ConnectionPool(IDBProvider provider, string baseConnectionString, bool connectionStringIsInternal, DbConnection baseConnection)
			{
				if (baseConnection == null)
				{
					throw new ArgumentNullException("baseConnection");
				}
				// The pool takes ownership of an already open connection; a closed one throws
				// ArgumentException.
				if ((baseConnection.State & ConnectionState.Open) != ConnectionState.Open)
				{
					throw new ArgumentException("Base connection not open", "baseConnection");
				}

				_providerFactory = provider.Factory;
				_baseConnectionString = baseConnectionString;
				_connectionStringIsInternal = connectionStringIsInternal;
				_singleConnectionOnly = provider.SupportsMultipleOpenCommands;
				_baseConnection = baseConnection;
				_baseConnectionIsBusy = false;
			}

			public string ConnectionString
			{
				get
				{
					//
					// If the connection string was built internally, i.e. we know it, then it may contain a password we'd not wish to share.
					//
					if (_connectionStringIsInternal)
					{
						return null;
					}
					return _baseConnectionString;
				}
			}

			/// <summary>
			/// Reports false once Dispose has dropped the base connection or it is no longer open.
			/// </summary>
			public bool IsOpen
			{
				get
				{
					lock (_connectionPoolLock)
					{
						return _baseConnection != null && (_baseConnection.State & ConnectionState.Open) == ConnectionState.Open;
					}
				}
			}

			public DbConnection AcquireConnection()
			{
				Tuple<DbConnection, bool> result = AcquireConnection(false);
				return result.Item1;
			}
			public async System.Threading.Tasks.Task<DbConnection> AcquireConnectionAsync()
			{
				Tuple<DbConnection, bool> result = (await AcquireConnectionAsync(false));
				return result.Item1;
			}

			/// <summary>
			/// Acquire connection, creating a new one if the common one is busy.  Item1 = connection, and Item2 = true if common connection.
			/// </summary>
			/// <returns>Item1 = connection, Item2 = True if common connection.</returns>
			public Tuple<DbConnection, bool> AcquireConnection(bool isForDataReader)
			{
				//
				// If the provider the database connects thru supports multiple open commands at once, we can just return the 
				// 'baseConnection' always.
				//
				if (_singleConnectionOnly)
				{
					return new Tuple<DbConnection, bool>(_baseConnection, true);
				}

				//
				// Check if 'baseConnection' is available to perform operation.  If not care to return it as 'isCommonConnection'
				// we'll fall out to create a 'local' connection here, after the lock.
				//
				// Note: 'isForDataReader' mode means the caller is going to iterate a reader through to the end, or explicitly close it,
				//		returning the connection after the fact.  Until that time the connection is in use exclusively...
				//
				if (!isForDataReader)
				{
					lock (_connectionPoolLock)
					{
						if (!_baseConnectionIsBusy)
						{
							_baseConnectionIsBusy = true;
							return new Tuple<DbConnection, bool>(_baseConnection, true);
						}
					}
				}

				//
				// We have no 'common' connection available, create a new one.
				//
				DbConnection connection = _providerFactory.CreateConnection();
				// The stored string is used even when it is hidden from ConnectionString, so extra
				// connections carry the same password clause as the base connection.
				connection.ConnectionString = _baseConnectionString;
				connection.Open();

				return new Tuple<DbConnection, bool>(connection, false);
			}
			/// <summary>
			/// Takes the same choices as AcquireConnection, with only the opening of an extra
			/// connection awaited.
			/// </summary>
			public async System.Threading.Tasks.Task<Tuple<DbConnection, bool>> AcquireConnectionAsync(bool isForDataReader)
			{
				//
				// If the provider the database connects thru supports multiple open commands at once, we can just return the 
				// 'baseConnection' always.
				//
				if (_singleConnectionOnly)
				{
					return new Tuple<DbConnection, bool>(_baseConnection, true);
				}

				//
				// Check if 'baseConnection' is available to perform operation.  If not care to return it as 'isCommonConnection'
				// we'll fall out to create a 'local' connection here, after the lock.
				//
				// Note: 'isForDataReader' mode means the caller is going to iterate a reader through to the end, or explicitly close it,
				//		returning the connection after the fact.  Until that time the connection is in use exclusively...
				//
				if (!isForDataReader)
				{
					lock (_connectionPoolLock)
					{
						if (!_baseConnectionIsBusy)
						{
							_baseConnectionIsBusy = true;
							return new Tuple<DbConnection, bool>(_baseConnection, true);
						}
					}
				}

				DbConnection connection = _providerFactory.CreateConnection();
				connection.ConnectionString = _baseConnectionString;
				await connection.OpenAsync();
				return new Tuple<DbConnection, bool>(connection, false);
			}

			/// <summary>
			/// Null throws. Giving back the base connection only clears its busy flag. Any other
			/// connection is closed if open and then disposed, so it must not be used afterwards.
			/// </summary>
			public void ReleaseConnection(DbConnection connection)
			{
				if (connection == null)
				{
					throw new ArgumentNullException("connection");
				}

				if (_singleConnectionOnly)
				{
					return;
				}

				lock (_connectionPoolLock)
				{
					//
					// Treat 'baseConnection' differently, return for reuse...
					//
					if (connection == _baseConnection)
					{
						_baseConnectionIsBusy = false;
					}
					else
					{
						//
						// Connections other than the 'base' one we can simply close and dispose of immediately here.
						//
						if ((connection.State & ConnectionState.Open) == ConnectionState.Open)
						{
							connection.Close();
						}
						connection.Dispose();
					}
				}
			}
			/// <summary>
			/// Closes only the base connection. Extra connections belong to their borrowers, or to
			/// readers through CloseConnection.
			/// </summary>
			public void Dispose()
			{
				lock (_connectionPoolLock)
				{
					if (_baseConnection != null)
					{
						if ((_baseConnection.State & ConnectionState.Open) == ConnectionState.Open)
						{
							_baseConnection.Close();
						}
						_baseConnection.Dispose();

						_baseConnection = null;
					}
				}
			}
		}

		/// <summary>
		/// Exactly one field is set, depending on the constructor. The thread procedures use
		/// CommandText == null to pick the DbCommand overload.
		/// </summary>
		private sealed class CommandParams
		{
			public readonly string CommandText;
			public readonly DbCommand Command;

			public CommandParams(string commandText)
			{
				CommandText = commandText;
			}
			public CommandParams(DbCommand command)
			{
				Command = command;
			}
		}

		/// <summary>
		/// Carries the arguments of the static file operations into their thread-pool procedures
		/// through AsyncResult.Param.
		/// </summary>
		private sealed class ChangeDatabasePasswordParams
		{
			public readonly IDBProvider Provider;
			public readonly string FileName;
			public readonly DBPassword OldPassword;
			public readonly DBPassword NewPassword;
			public ChangeDatabasePasswordParams(IDBProvider provider, string fileName, DBPassword oldPassword, DBPassword newPassword)
			{
				Provider = provider;
				FileName = fileName;
				OldPassword = oldPassword;
				NewPassword = newPassword;
			}
		}

		private sealed class VerifyParams
		{
			public readonly IDBProvider Provider;
			public readonly string FileName;
			public readonly DBPassword Password;
			public readonly bool AttemptRepair;
			public VerifyParams(IDBProvider provider, string fileName, DBPassword password, bool attemptRepair)
			{
				Provider = provider;
				FileName = fileName;
				Password = password;
				AttemptRepair = attemptRepair;
			}
		}

		private sealed class CompactUpgradeParams
		{
			public readonly IDBProvider Provider;
			public readonly string FileName;
			public readonly DBPassword Password;
			public CompactUpgradeParams(IDBProvider provider, string fileName, DBPassword password)
			{
				Provider = provider;
				FileName = fileName;
				Password = password;
			}
		}

		#endregion


		#region OpenDB methods...

		public IAsyncResult BeginOpenDB(IDBProvider provider, string connectionString, AsyncCallback asyncCallback, object state)
		{
			return BeginOpenDB(new DBDatabaseOpenDBParams(provider, connectionString), asyncCallback, state);
		}
		public IAsyncResult BeginOpenDB(IDBProvider provider, string fileName, IList<DBPassword> passwords, bool asExclusive, bool asReadOnly, AsyncCallback asyncCallback, object state)
		{
			return BeginOpenDB(new DBDatabaseOpenDBParams(provider, fileName, passwords, asExclusive, asReadOnly), asyncCallback, state);
		}
		/// <summary>
		/// When the provider supports opening on another thread, the open is queued to the thread
		/// pool. Otherwise it runs inline and completes as synchronous before this returns.
		/// </summary>
		private IAsyncResult BeginOpenDB(DBDatabaseOpenDBParams @params, AsyncCallback asyncCallback, object state)
		{
			AsyncResult asyncResult = new AsyncResult(@params, asyncCallback, state);
			if (@params.Provider.SupportsThreadedOpenConnection)
			{
				StartThead(OpenDBThreadProc, asyncResult);
			}
			else
			{
				OpenDB(asyncResult, true);
			}
			return asyncResult;
		}
		private void OpenDBThreadProc(object param)
		{
			OpenDB((AsyncResult)param, false);
		}
		/// <summary>
		/// Any exception from the open is caught and stored in the AsyncResult instead of being
		/// thrown on the worker thread; EndOpenDB collects it.
		/// </summary>
		private void OpenDB(AsyncResult asyncResult, bool isSynchronous)
		{
			Exception exception = null;
			try
			{
				OpenDB((DBDatabaseOpenDBParams)asyncResult.Param);
			}
			catch (Exception ex)
			{
				exception = ex;
			}
			asyncResult.SetAsCompleted(exception, isSynchronous);
		}
		public void EndOpenDB(IAsyncResult asyncResult)
		{
			((AsyncResult)asyncResult).EndInvoke();
		}

		#endregion

		#region Execute methods.

		public IAsyncResult BeginExecute(string commandText, AsyncCallback asyncCallback, object state)
		{
			return BeginExecute(new CommandParams(commandText), asyncCallback, state);
		}
		public IAsyncResult BeginExecute(DbCommand command, AsyncCallback asyncCallback, object state)
		{
			return BeginExecute(new CommandParams(command), asyncCallback, state);
		}
		/// <summary>
		/// Each call queues one work item; the count of rows affected is stored in the result for
		/// EndExecute.
		/// </summary>
		private IAsyncResult BeginExecute(CommandParams @params, AsyncCallback asyncCallback, object state)
		{
			AsyncResult<int> asyncResult = new AsyncResult<int>(@params, asyncCallback, state);
			StartThead(ExecuteThreadProc, asyncResult);
			return asyncResult;
		}
		/// <summary>
		/// Exceptions are stored in the result, so the thread-pool thread never sees one.
		/// </summary>
		private void ExecuteThreadProc(object param)
		{
			AsyncResult<int> asyncResult = (AsyncResult<int>)param;
			try
			{
				CommandParams @params = (CommandParams)asyncResult.Param;
				int recordsAffected;
				if (@params.CommandText == null)
				{
					recordsAffected = Execute(@params.Command);
				}
				else
				{
					recordsAffected = Execute(@params.CommandText);
				}
				asyncResult.SetAsCompleted(recordsAffected, false);
			}
			catch (Exception ex)
			{
				asyncResult.SetAsCompleted(ex, false);
			}
		}
		public int EndExecute(IAsyncResult asyncResult)
		{
			return ((AsyncResult<int>)asyncResult).EndInvoke();
		}

		#endregion

		#region OpenDataSet methods.

		/// <summary>
		/// Uses the default schema action, Add, since the Begin methods take none.
		/// </summary>
		private void OpenDataSetThreadProc(object param)
		{
			AsyncResult<DataSet> asyncResult = (AsyncResult<DataSet>)param;
			try
			{
				CommandParams @params = (CommandParams)asyncResult.Param;
				DataSet dataSet;
				if (@params.CommandText == null)
				{
					dataSet = OpenDataSet(@params.Command, _missingSchemaActionDefault);
				}
				else
				{
					dataSet = OpenDataSet(@params.CommandText, null, _missingSchemaActionDefault);
				}
				asyncResult.SetAsCompleted(dataSet, false);
			}
			catch (Exception ex)
			{
				asyncResult.SetAsCompleted(ex, false);
			}
		}
		public IAsyncResult BeginOpenDataTable(string commandText, AsyncCallback asyncCallback, object state)
		{
			return BeginOpenDataTable(new CommandParams(commandText), asyncCallback, state);
		}
		public IAsyncResult BeginOpenDataTable(DbCommand command, AsyncCallback asyncCallback, object state)
		{
			return BeginOpenDataTable(new CommandParams(command), asyncCallback, state);
		}
		private IAsyncResult BeginOpenDataTable(CommandParams @params, AsyncCallback asyncCallback, object state)
		{
			AsyncResult<DataSet> asyncResult = new AsyncResult<DataSet>(@params, asyncCallback, state);
			StartThead(OpenDataSetThreadProc, asyncResult);
			return asyncResult;
		}
		/// <summary>
		/// Returns only the first table; others stay in its DataSet.
		/// </summary>
		public DataTable EndOpenDataTable(IAsyncResult asyncResult)
		{
			return ((AsyncResult<DataSet>)asyncResult).EndInvoke().Tables[0];
		}

		#endregion

		#region OpenDataReader methods.

		public IAsyncResult BeginOpenDataReader(string commandText, AsyncCallback asyncCallback, object state)
		{
			return BeginOpenDataReader(new CommandParams(commandText), asyncCallback, state);
		}
		public IAsyncResult BeginOpenDataReader(DbCommand command, AsyncCallback asyncCallback, object state)
		{
			return BeginOpenDataReader(new CommandParams(command), asyncCallback, state);
		}
		private IAsyncResult BeginOpenDataReader(CommandParams @params, AsyncCallback asyncCallback, object state)
		{
			AsyncResult<DbDataReader> asyncResult = new AsyncResult<DbDataReader>(@params, asyncCallback, state);
			StartThead(OpenDataReaderThreadProc, asyncResult);
			return asyncResult;
		}
		private void OpenDataReaderThreadProc(object param)
		{
			AsyncResult<DbDataReader>asyncResult = (AsyncResult<DbDataReader>)param;
			try
			{
				CommandParams @params = (CommandParams)asyncResult.Param;
				DbDataReader dataReader;
				// Providers that cannot run ExecuteReader on a pool thread get a reader over an
				// in-memory table loaded in full by OpenDataTable.
				if (_provider.SupportsThreadedExecuteReader)
				{
					if (@params.CommandText == null)
					{
						dataReader = OpenDataReader(@params.Command);
					}
					else
					{
						dataReader = OpenDataReader(@params.CommandText);
					}
				}
				else
				{
					//
					// If we want asynchronous OpenDataTable, but the provider does not support threading-based access,
					// then don't actually call OpenDataReader, merely OpenDataSet(==ReadDataTable) and construct a 
					// datareader from the table...
					//
					DataTable dataTable;
					if (@params.CommandText == null)
					{
						dataTable = OpenDataTable(@params.Command);
					}
					else
					{
						dataTable = OpenDataTable(@params.CommandText);
					}
					// The reader is created from the table before CloseDataTable disposes the
					// table's DataSet.
					dataReader = dataTable.CreateDataReader();
					CloseDataTable(dataTable);
				}
				asyncResult.SetAsCompleted(dataReader, false);
			}
			catch (Exception ex)
			{
				asyncResult.SetAsCompleted(ex, false);
			}
		}
		public DbDataReader EndOpenDataReader(IAsyncResult asyncResult)
		{
			return ((AsyncResult<DbDataReader>)asyncResult).EndInvoke();
		}

		#endregion

		#region Database File-Based operations.

		/// <summary>
		/// These static Begin methods always queue their work to the thread pool, and the matching
		/// End method reads back the result or the stored exception.
		/// </summary>
		public static IAsyncResult BeginChangeDatabasePassword(IDBProvider provider, string fileName, DBPassword oldPassword, DBPassword newPassword, AsyncCallback asyncCallback, object state)
		{
			AsyncResult asyncResult = new AsyncResult(new ChangeDatabasePasswordParams(provider, fileName, oldPassword, newPassword), asyncCallback, state);
			StartThead(ChangeDatabasePasswordThreadProc, asyncResult);
			return asyncResult;
		}
		private static void ChangeDatabasePasswordThreadProc(object param)
		{
			AsyncResult asyncResult = (AsyncResult)param;
			Exception exception = null;
			try
			{
				ChangeDatabasePasswordParams @params = (ChangeDatabasePasswordParams)asyncResult.Param;
				DBDatabase.ChangeDatabasePassword(@params.Provider, @params.FileName, @params.OldPassword, @params.NewPassword);
			}
			catch (Exception ex)
			{
				exception = ex;
			}
			asyncResult.SetAsCompleted(exception, false);
		}
		public static void EndChangeDatabasePassword(IAsyncResult asyncResult)
		{
			((AsyncResult)asyncResult).EndInvoke();
		}

		public static IAsyncResult BeginVerifyDatabase(IDBProvider provider, string fileName, DBPassword password, bool attemptRepair, AsyncCallback asyncCallback, object state)
		{
			AsyncResult<bool> asyncResult = new AsyncResult<bool>(new VerifyParams(provider, fileName, password, attemptRepair), asyncCallback, state);
			StartThead(VerifyDatabaseThreadProc, asyncResult);
			return asyncResult;
		}
		private static void VerifyDatabaseThreadProc(object param)
		{
			AsyncResult<bool> asyncResult = (AsyncResult<bool>)param;
			try
			{
				VerifyParams @params = (VerifyParams)asyncResult.Param;
				// The provider's VerifyDatabase result is stored as the value EndVerifyDatabase
				// returns.
				bool cleanBill = DBDatabase.VerifyDatabase(@params.Provider, @params.FileName, @params.Password, @params.AttemptRepair);
				asyncResult.SetAsCompleted(cleanBill, false);
			}
			catch (Exception ex)
			{
				asyncResult.SetAsCompleted(ex, false);
			}
		}
		public static bool EndVerifyDatabase(IAsyncResult asyncResult)
		{
			return ((AsyncResult<bool>)asyncResult).EndInvoke();
		}

		public static IAsyncResult BeginCompactDatabase(IDBProvider provider, string fileName, DBPassword password, AsyncCallback asyncCallback, object state)
		{
			AsyncResult asyncResult = new AsyncResult(new CompactUpgradeParams(provider, fileName, password), asyncCallback, state);
			StartThead(CompactDatabaseThreadProc, asyncResult);
			return asyncResult;
		}
		private static void CompactDatabaseThreadProc(object param)
		{
			AsyncResult asyncResult = (AsyncResult)param;
			Exception exception = null;
			try
			{
				CompactUpgradeParams @params = (CompactUpgradeParams)asyncResult.Param;
				DBDatabase.CompactDatabase(@params.Provider, @params.FileName, @params.Password);
			}
			catch (Exception ex)
			{
				exception = ex;
			}
			asyncResult.SetAsCompleted(exception, false);
		}
		public static void EndCompactDatabase(IAsyncResult asyncResult)
		{
			((AsyncResult)asyncResult).EndInvoke();
		}

		public static IAsyncResult BeginUpgradeDatabase(IDBProvider provider, string fileName, DBPassword password, AsyncCallback asyncCallback, object state)
		{
			AsyncResult asyncResult = new AsyncResult(new CompactUpgradeParams(provider, fileName, password), asyncCallback, state);
			StartThead(UpgradeDatabaseThreadProc, asyncResult);
			return asyncResult;
		}
		private static void UpgradeDatabaseThreadProc(object param)
		{
			AsyncResult asyncResult = (AsyncResult)param;
			Exception exception = null;
			try
			{
				CompactUpgradeParams @params = (CompactUpgradeParams)asyncResult.Param;
				DBDatabase.UpgradeDatabase(@params.Provider, @params.FileName, @params.Password);
			}
			catch (Exception ex)
			{
				exception = ex;
			}
			asyncResult.SetAsCompleted(exception, false);
		}
		public static void EndUpgradeDatabase(IAsyncResult asyncResult)
		{
			((AsyncResult)asyncResult).EndInvoke();
		}
		#endregion

		/// <summary>
		/// Queues the callback on a thread-pool thread; the AsyncResult is passed as its state.
		/// </summary>
		private static void StartThead(System.Threading.WaitCallback callback, object state)
		{
			System.Threading.ThreadPool.QueueUserWorkItem(callback, state);
		}

		#endregion
	}
}
