using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using DalneTor.Data;
using DalneTor.Metadata;
using Microsoft.Data.Sqlite;

namespace DalneTor.Data.Microsoft.SqliteProvider
{
	/// <summary>Provides a data provider for Microsoft SQLite.
	/// <para>Microsoft.Data.Sqlite 10.0 is a managed ADO.NET driver for SQLite, built on SQLitePCLRaw
	/// / e_sqlite3. Database encryption uses SQLite3 Multiple Ciphers (SQLite3MC) rather than System.Data.SQLite's
	/// SEE extension.</para></summary>
	/// <include file='../Source/Shared/API.xml' path='items/DBProviderMicrosoftSqlite/*'/>
	/// <threadsafety static='true' instance='false'/>
	public sealed class DBProviderMicrosoftSqlite: IDBProvider, IDBConnectionStringBuilder
	{
		#region Constants
		/// <summary>Returns the greatest number of columns that a query can select.
		/// <para><placeholder>See the <see cref='IDBProvider.MaxColumnsPerQuery'/> property for more information.</placeholder></para></summary>
		/// <remarks><para><see cref='http://www.sqlite.org/limits.html' qualifyHint='false'>This limit</see> can be changed
		/// by recompiling SQLite.</para></remarks>
		public const int MaxColumnsPerQuery = 2000;
		/// <summary>Returns the greatest number of parameters that a single query can use.
		/// <para><placeholder>See the <see cref='IDBProvider.MaxParametersPerQuery'/> property for more information.</placeholder></para></summary>
		/// <remarks><para><see cref='http://www.sqlite.org/limits.html' qualifyHint='false'>This limit</see> can be changed
		/// by recompiling SQLite.</para></remarks>
		public const int MaxParametersPerQuery = 999;
		/// <summary>Returns the greatest number of characters a name can contain.
		/// <para><placeholder>See the <see cref='IDBProvider.MaxNameLength'/> property for more information.</placeholder></para></summary>
		/// <remarks><para><see cref='http://www.sqlite.org/limits.html' qualifyHint='false'>This limit</see> can be changed
		/// by recompiling SQLite.</para></remarks>
		public const int MaxNameLength = 0;
		/// <summary>
		/// 32 * 1024 = 32768 bytes per page.
		/// </summary>
		private const long _MaxPageSize = 32 * 1024;
		/// <summary>
		/// 1024 * 1024 * 1024 - 1 = 1073741823 pages. The value fits in int before it is widened to
		/// long.
		/// </summary>
		private const long _MaxPageCount = 1024 * 1024 * 1024 - 1;
		/// <summary>Returns the maximum size in bytes of a database.
		/// <para><placeholder>See the <see cref='IDBProvider.MaxDatabaseSize'/> property for more information.</placeholder></para></summary>
		/// <remarks><para><see cref='http://www.sqlite.org/limits.html' qualifyHint='false'>This limit</see> can be changed
		/// by recompiling SQLite using different page size and page count values.</para></remarks>
		public const long MaxDatabaseSize = _MaxPageSize * _MaxPageCount;
		/// <summary>Returns the mod operator.
		/// <para><placeholder>See the <see cref='IDBProvider.ModOperator'/> property for more information.</placeholder></para></summary>
		public const string ModOperator = "%";
		/// <summary>Returns the mod function, if any.
		/// <para><placeholder>See the <see cref='IDBProvider.ModFunction'/> property for more information.</placeholder></para></summary>
		public const string ModFunction = "";
		/// <summary>Returns the div operator, if any.
		/// <para><placeholder>See the <see cref='IDBProvider.DivOperator'/> property for more information.</placeholder></para></summary>
		public const string DivOperator = "/";
		/// <summary>Returns the div function, if any.
		/// <para><placeholder>See the <see cref='IDBProvider.DivFunction'/> property for more information.</placeholder></para></summary>
		public const string DivFunction = "";
		/// <summary>Returns the pow operator, if any.
		/// <para><placeholder>See the <see cref='IDBProvider.PowOperator'/> property for more information.</placeholder></para></summary>
		public const string PowOperator = "";
		/// <summary>Returns the pow function, if any.
		/// <para><placeholder>See the <see cref='IDBProvider.PowFunction'/> property for more information.</placeholder></para></summary>
		/// <remarks><para><see cref='http://www.sqlite.org/cvstrac/wiki?p=MathFunctions' qualifyHint='false'>This extension</see>
		/// must be loaded to use this function.</para></remarks>
		public const string PowFunction = "power";
		/// <summary>Returns the string concatenation operator.
		/// <para><placeholder>See the <see cref='IDBProvider.ConcatOperator'/> property for more information.</placeholder></para></summary>
		public const string ConcatOperator = "||";
		/// <summary>Returns the string concatenation function, if any.
		/// <para><placeholder>See the <see cref='IDBProvider.ConcatFunction'/> property for more information.</placeholder></para></summary>
		public const string ConcatFunction = "";
		/// <summary>Returns the bitwise AND operator.
		/// <para><placeholder>See the <see cref='IDBProvider.BitwiseAndOperator'/> property for more information.</placeholder></para></summary>
		public const string BitwiseAndOperator = "&";
		/// <summary>Returns the bitwise AND function, if any.
		/// <para><placeholder>See the <see cref='IDBProvider.BitwiseAndFunction'/> property for more information.</placeholder></para></summary>
		public const string BitwiseAndFunction = "";
		/// <summary>Returns the bitwise OR operator.
		/// <para><placeholder>See the <see cref='IDBProvider.BitwiseOrOperator'/> property for more information.</placeholder></para></summary>
		public const string BitwiseOrOperator = "|";
		/// <summary>Returns the bitwise OR function, if any.
		/// <para><placeholder>See the <see cref='IDBProvider.BitwiseOrFunction'/> property for more information.</placeholder></para></summary>
		public const string BitwiseOrFunction = "";
		/// <summary>Returns the bitwise XOR operator.
		/// <para><placeholder>See the <see cref='IDBProvider.BitwiseXorOperator'/> property for more information.</placeholder></para></summary>
		public const string BitwiseXorOperator = "^";
		/// <summary>Returns the bitwise XOR function, if any.
		/// <para><placeholder>See the <see cref='IDBProvider.BitwiseXorFunction'/> property for more information.</placeholder></para></summary>
		public const string BitwiseXorFunction = "";
		/// <summary>Returns the bitwise NOT operator.
		/// <para><placeholder>See the <see cref='IDBProvider.BitwiseNotOperator'/> property for more information.</placeholder></para></summary>
		public const string BitwiseNotOperator = "~";
		/// <summary>Returns the bitwise NOT function, if any.
		/// <para><placeholder>See the <see cref='IDBProvider.BitwiseNotFunction'/> property for more information.</placeholder></para></summary>
		public const string BitwiseNotFunction = "";
		/// <summary>Returns the absolute value function.
		/// <para><placeholder>See the <see cref='IDBProvider.AbsFunction'/> property for more information.</placeholder></para></summary>
		public const string AbsFunction = "abs";
		/// <summary>Returns the delimiter used for date and datetime literals.
		/// <para><placeholder>See the <see cref='IDBProvider.DateLiteralDelimiter'/> property for more information.</placeholder></para></summary>
		public const char DateLiteralDelimiter = '\'';
		/// <summary>Returns the expression that returns the current date and time.
		/// <para><placeholder>See the <see cref='IDBProvider.NowExpression'/> property for more information.</placeholder></para></summary>
		public const string NowExpression = "datetime('now')";
		/// <summary>Returns the prefix used for binary literals.
		/// <para><placeholder>See the <see cref='IDBProvider.BinaryLiteralPrefix'/> property for more information.</placeholder></para></summary>
		public const string BinaryLiteralPrefix = "X'";
		/// <summary>Returns the suffix used for binary literals.
		/// <para><placeholder>See the <see cref='IDBProvider.BinaryLiteralSuffix'/> property for more information.</placeholder></para></summary>
		public const string BinaryLiteralSuffix = "'";
		/// <summary>Returns the expression used for an empty binary literal.
		/// <para><placeholder>See the <see cref='IDBProvider.EmptyBinaryLiteral'/> property for more information.</placeholder></para></summary>
		public const string EmptyBinaryLiteral = "X''";
		/// <summary>Returns the prefix used for string literals.
		/// <para><placeholder>See the <see cref='IDBProvider.StringLiteralPrefix'/> property for more information.</placeholder></para></summary>
		public const string StringLiteralPrefix = "";
		/// <summary>
		/// This flag feeds CreateTableSuffix, BuildTypeNameSql and ParseTypeName together. Changing
		/// it changes the type names written to new tables and how REAL is read back. Static field
		/// initializers run in textual order, so this must stay above CreateTableSuffix or that
		/// field reads false regardless.
		/// </summary>
		private static readonly bool _useStrictTables = false;
		/// <summary>Suffix to applied to SQLite CREATE TABLE statements to make new tables use strict typing semantics.</summary>
		/// <threadsafety static='true'/>
		public static readonly string CreateTableSuffix = _useStrictTables ? " STRICT" : "";
		/// <summary>Returns true if this provider supports UPDATE FROM in the UPDATE command (false otherwise).
		/// <para><placeholder>See the <see cref='IDBProvider.SupportsUpdateFrom'/> property for more information.</placeholder></para></summary>
		public const bool SupportsUpdateFrom = false;
		/// <summary>Returns the greatest number of rows that can be specified in an INSERT statement using VALUES.
		/// <para><placeholder>See the <see cref='IDBProvider.MaxInsertValuesRows'/> property for more information.</placeholder></para></summary>
		public const int MaxInsertValuesRows = 1000;
		/// <summary>Returns true if this provider supports a connection timeout (false otherwise).
		/// <para><placeholder>See the <see cref='IDBProvider.SupportsCommandTimeout'/> property for more information.</placeholder></para></summary>
		public const bool SupportsCommandTimeout = true;
		/// <summary>Returns true if this provider supports multiple columns in a single ADD COLUMN DDL statement (false otherwise).</summary>
		public const bool SupportsAlterTableAddColumnMulti = false;
		/// <summary>Returns true if this provider supports changes to existing columns (false otherwise).</summary>
		public const bool SupportsAlterTableAlterColumn = false;
		/// <summary>Returns true if this provider supports dropping individual columns (false otherwise).</summary>
		public const bool SupportsAlterTableDropColumn = true;
		/// <summary>Returns true if this provider supports multiple columns in a single DROP COLUMN DDL statement (false otherwise).</summary>
		public const bool SupportsAlterTableDropColumnMulti = false;
		/// <summary>Returns true if this provider supports multiple tables in a single DROP TABLE statement (false otherwise).</summary>
		public const bool SupportsDropTableMulti = false;
		/// <summary>Returns true if this provider must be followed with DEFAULT operations to apply any default values after adding columns (false otherwise).</summary>
		public const bool MustSetDefaultValueAfterAddColumn = false;
		/// <summary>Returns true if this provider supports truncating all rows in a table (false otherwise).</summary>
		/// <remarks><para>Some providers do not support the TRUNCATE TABLE statement (ex. SQL Server CE 4.0).</para></remarks>
		public const bool SupportsTruncateTable = false;
		/// <summary>Returns true if this provider supports a MERGE statement (that is, INSERT-UPDATE-DELETE without receiving resultsets).</summary>
		/// <remarks><para>This is only intended for DDL operations; MERGE is not supported for queries.</para></remarks>
		public const bool SupportsMerge = false;
		/// <summary>Returns the lock and serialization hints used at the end of the target table clause in MERGE statements to prevent deadlocks.</summary>
		/// <remarks><para>This is only intended for DDL operations and is not used for queries.</para></remarks>
		public const string MergeWithHoldLockSql = null;
		/// <summary>Returns true if this provider supports an INSERT-OR-REPLACE statement (that is, Upsert without receiving resultsets).</summary>
		/// <remarks><para>This is only intended for DDL operations; Upsert is not supported for queries.</para></remarks>
		public const bool SupportsInsertOrReplace = false;
		/// <summary>Returns the greatest number of characters that a password can be.
		/// <para><placeholder>See the <see cref='IDBProvider.MaxPasswordLength'/> property for more information.</placeholder></para></summary>
		public const int MaxPasswordLength = 0;
		/// <summary>Returns true if this provider supports connecting to databases on different threads i.e. not thread bound (false otherwise).
		/// <para><placeholder>See the <see cref='IDBProvider.SupportsThreadedOpenConnection'/> property for more information.</placeholder></para></summary>
		/// <remarks><para><see cref='http://system.data.sqlite.org/index.html/wiki/Usage#threads' qualifyHint='false'>This provider</see> does not support opening connections on different threads.</para></remarks>
		public const bool SupportsThreadedOpenConnection = false;
		/// <summary>Returns true if this provider supports running commands on different threads i.e. not thread bound (false otherwise).
		/// <para><placeholder>See the <see cref='IDBProvider.SupportsThreadedExecuteReader'/> property for more information.</placeholder></para></summary>
		/// <remarks><para>This provider does support executing commands on different threads i.e. while a <see cref='T:System.Data.Common.DbDataReader'/> is open.</para></remarks>
		public const bool SupportsThreadedExecuteReader = true;
		/// <summary>Returns true if this provider supports running commands sequentially on different threads i.e. not concurrently (false otherwise).
		/// <para><placeholder>See the <see cref='IDBProvider.SupportsSequentialExecuteReader'/> property for more information.</placeholder></para></summary>
		public const bool SupportsSequentialExecuteReader = false;
		/// <summary>Returns true if this provider supports multiple open commands on the same connection (ex. when executing multiple queries - false otherwise).
		/// <para><placeholder>See the <see cref='IDBProvider.SupportsMultipleOpenCommands'/> property for more information.</placeholder></para></summary>
		/// <remarks><para><see cref='http://system.data.sqlite.org/index.html/wiki/Usage#MARS' qualifyHint='false'>This provider</see> supports multiple open commands on the same connection.</para></remarks>
		public const bool SupportsMultipleOpenCommands = true;
		/// <summary>Returns true if this provider requires the command to be retained as long as a reader instance uses it (false otherwise).
		/// <para><placeholder>See the <see cref='IDBProvider.RequiresRetainingCommandForReader'/> property for more information.</placeholder></para></summary>
		public const bool RequiresRetainingCommandForReader = true;
		/// <summary>Returns true if this provider supports INCLUDE fields in indexes (false otherwise).
		/// <para><placeholder>See the <see cref='IDBProvider.SupportsIndexIncludeFields'/> property for more information.</placeholder></para></summary>
		public const bool SupportsIndexIncludeFields = false;
		/// <summary>Returns true if this provider supports index fill factors (false otherwise).
		/// <para><placeholder>See the <see cref='IDBProvider.SupportsIndexFillFactor'/> property for more information.</placeholder></para></summary>
		public const bool SupportsIndexFillFactor = false;
		/// <summary>Returns true if this provider requires that all compact operations be single-processor (false otherwise).
		/// <para><placeholder>See the <see cref='IDBProvider.RequiresSingleProcessorCompact'/> property for more information.</placeholder></para></summary>
		public const bool RequiresSingleProcessorCompact = false;
		/// <summary>Returns true if this provider requires that all columns must be included in index and constraint conditions, even if they are null.
		/// <para><placeholder>See the <see cref='IDBProvider.IncludeAllFieldsInKeyCondition'/> property for more information.</placeholder></para></summary>
		public const bool IncludeAllFieldsInKeyCondition = false;
		/// <summary>Returns true if this provider can parse the data type of a field from the column schema row (false otherwise).
		/// <para><placeholder>See the <see cref='IDBProvider.SupportsGetFieldTypeFromColumnsSchemaRow'/> property for more information.</placeholder></para></summary>
		public const bool SupportsGetFieldTypeFromColumnsSchemaRow = true;
		/// <summary>Returns true if this provider can return the comment from the column schema row (false otherwise).
		/// <para><placeholder>See the <see cref='IDBProvider.SupportsGetFieldCommentFromColumnsSchemaRow'/> property for more information.</placeholder></para></summary>
		public const bool SupportsGetFieldCommentFromColumnsSchemaRow = false;
		/// <summary>
		/// The names below are written by OpenTableOrViewColumnsSchemaTable and read back by
		/// GetFieldTypeFromColumnsSchemaRow. Both sides must use these same constants.
		/// </summary>
		private const string _columnsSchemaIsNullableColumnName = "IS_NULLABLE";
		private const string _columnsSchemaDataTypeColumnName = "DATA_TYPE";
		private const string _columnsSchemaMaxLengthColumnName = "CHARACTER_MAXIMUM_LENGTH";
		/// <summary>
		/// This is an int, not a bool, because Interlocked.CompareExchange needs an int field to
		/// swap atomically.
		/// </summary>
		private static int _providerInitialized = 0;
		#endregion

		#region Construction methods
		private static void InitializeProvider()
		{
			// Only the call that swaps 0 for 1 registers the provider. Every later call, from any
			// instance or from the static Factory, returns at once. The flag is never reset, so
			// registration is attempted at most once per process.
			if (System.Threading.Interlocked.CompareExchange(ref _providerInitialized, 1, 0) == 0)
			{
				// The handle from OpenDllHandleOnWindows is held only while SetProvider runs and
				// is disposed right after. On non-Windows it is null, which a using statement
				// accepts.
				using (OpenDllHandleOnWindows())
				{
					SQLitePCL.raw.SetProvider(new SQLitePCL.SQLite3Provider_sqlite3mc());
				}
			}
		}

		// Returned to the caller to retain as long as SQLitePCLRaw may need to load the native binary.
		private static IDisposable OpenDllHandleOnWindows()
		{
			var isWindows = false;
			// If detecting the platform throws, the code treats it as non-Windows and returns
			// null, so no native handle is opened.
			try { isWindows = Environment.OSVersion.Platform == PlatformID.Win32NT; }
#pragma warning disable CA1031 // we intentionally run on non-Windows platforms
			catch (Exception) { }
#pragma warning restore CA1031
			if (!isWindows)
				return null;

			string runtimeId;
			// A 64-bit process picks win-arm64 or win-x64, and a 32-bit process always picks
			// win-x86. For example, a 64-bit process on Arm64 resolves to
			// runtimes\win-arm64\native\e_sqlite3mc.dll.
			if (Environment.Is64BitProcess)
			{
				var arm64 = false;
				try { arm64 = RuntimeInformation.ProcessArchitecture == Architecture.Arm64; }
#pragma warning disable CA1031 // we intentionally run on non-Windows platforms
				catch (Exception) { }
#pragma warning restore CA1031
				runtimeId = arm64 ? "win-arm64" : "win-x64";
			}
			else
				runtimeId = "win-x86";

			// The path is built from the application base directory, not the current directory. A
			// working-directory change therefore does not affect which binary is used.
			var dllPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
				"runtimes", runtimeId, "native", "e_sqlite3mc.dll");
			return new DllHandle(dllPath);
		}

		/// <summary>Initializes the instance.</summary>
		public DBProviderMicrosoftSqlite()
		{
			// Every instance makes sure the native provider is registered before any connection is
			// made.
			InitializeProvider();
		}
		#endregion

		#region Properties

		/// <summary>Returns a shared <see cref='T:System.Data.Common.DbProviderFactory'/> instance that can be used to create provider objects (connections, commands, parameters etc).</summary>
		[JetBrains.Annotations.NotNull]
		public static DbProviderFactory Factory
		{
			get
			{
				// The factory can be used without constructing a provider, so the native provider
				// is registered here as well.
				InitializeProvider();
				return SqliteFactory.Instance;
			}
		}

		[JetBrains.Annotations.NotNull]
		DbProviderFactory IDBProvider.Factory
		{
			[DebuggerStepThrough]
			get { return Factory; }
		}

		[JetBrains.Annotations.NotNull]
		IDBConnectionStringBuilder IDBProvider.CreateConnectionStringBuilder()
		{
			// The provider has no per-instance state, so it returns itself as the builder.
			return this;
		}
		int IDBProvider.MaxColumnsPerQuery
		{
			[DebuggerStepThrough]
			get { return MaxColumnsPerQuery; }
		}
		int IDBProvider.MaxParametersPerQuery
		{
			[DebuggerStepThrough]
			get { return MaxParametersPerQuery; }
		}
		int IDBProvider.MaxNameLength
		{
			[DebuggerStepThrough]
			get { return MaxNameLength; }
		}
		long IDBProvider.MaxDatabaseSize
		{
			[DebuggerStepThrough]
			get { return MaxDatabaseSize; }
		}
		string IDBProvider.ModOperator
		{
			[DebuggerStepThrough]
			get { return ModOperator; }
		}
		string IDBProvider.ModFunction
		{
			[DebuggerStepThrough]
			get { return ModFunction; }
		}
		string IDBProvider.DivOperator
		{
			[DebuggerStepThrough]
			get { return DivOperator; }
		}
		string IDBProvider.DivFunction
		{
			[DebuggerStepThrough]
			get { return DivFunction; }
		}
		string IDBProvider.PowOperator
		{
			[DebuggerStepThrough]
			get { return PowOperator; }
		}
		string IDBProvider.PowFunction
		{
			[DebuggerStepThrough]
			get { return PowFunction; }
		}
		string IDBProvider.ConcatOperator
		{
			[DebuggerStepThrough]
			get { return ConcatOperator; }
		}
		string IDBProvider.ConcatFunction
		{
			[DebuggerStepThrough]
			get { return ConcatFunction; }
		}
		string IDBProvider.BitwiseAndOperator
		{
			[DebuggerStepThrough]
			get { return BitwiseAndOperator; }
		}
		string IDBProvider.BitwiseAndFunction
		{
			[DebuggerStepThrough]
			get { return BitwiseAndFunction; }
		}
		string IDBProvider.BitwiseOrOperator
		{
			[DebuggerStepThrough]
			get { return BitwiseOrOperator; }
		}
		string IDBProvider.BitwiseOrFunction
		{
			[DebuggerStepThrough]
			get { return BitwiseOrFunction; }
		}
		string IDBProvider.BitwiseXorOperator
		{
			[DebuggerStepThrough]
			get { return BitwiseXorOperator; }
		}
		string IDBProvider.BitwiseXorFunction
		{
			[DebuggerStepThrough]
			get { return BitwiseXorFunction; }
		}
		string IDBProvider.BitwiseNotOperator
		{
			[DebuggerStepThrough]
			get { return BitwiseNotOperator; }
		}
		string IDBProvider.BitwiseNotFunction
		{
			[DebuggerStepThrough]
			get { return BitwiseNotFunction; }
		}
		string IDBProvider.AbsFunction
		{
			[DebuggerStepThrough]
			get { return AbsFunction; }
		}
		char IDBProvider.DateLiteralDelimiter
		{
			[DebuggerStepThrough]
			get { return DateLiteralDelimiter; }
		}
		string IDBProvider.NowExpression
		{
			[DebuggerStepThrough]
			get { return NowExpression; }
		}
		string IDBProvider.BinaryLiteralPrefix
		{
			[DebuggerStepThrough]
			get { return BinaryLiteralPrefix; }
		}
		string IDBProvider.BinaryLiteralSuffix
		{
			[DebuggerStepThrough]
			get { return BinaryLiteralSuffix; }
		}
		string IDBProvider.EmptyBinaryLiteral
		{
			[DebuggerStepThrough]
			get { return EmptyBinaryLiteral; }
		}
		string IDBProvider.StringLiteralPrefix
		{
			[DebuggerStepThrough]
			get { return StringLiteralPrefix; }
		}
		string IDBProvider.CreateTableSuffix
		{
			[DebuggerStepThrough]
			get { return CreateTableSuffix; }
		}
		bool IDBProvider.SupportsThreadedOpenConnection
		{
			[DebuggerStepThrough]
			get { return SupportsThreadedOpenConnection; }
		}
		bool IDBProvider.SupportsThreadedExecuteReader
		{
			[DebuggerStepThrough]
			get { return SupportsThreadedExecuteReader; }
		}
		bool IDBProvider.SupportsSequentialExecuteReader
		{
			[DebuggerStepThrough]
			get { return SupportsSequentialExecuteReader; }
		}
		bool IDBProvider.SupportsMultipleOpenCommands
		{
			[DebuggerStepThrough]
			get { return SupportsMultipleOpenCommands; }
		}
		bool IDBProvider.RequiresRetainingCommandForReader
		{
			[DebuggerStepThrough]
			get { return RequiresRetainingCommandForReader; }
		}
		bool IDBProvider.SupportsUpdateFrom
		{
			[DebuggerStepThrough]
			get { return SupportsUpdateFrom; }
		}
		int IDBProvider.MaxInsertValuesRows
		{
			[DebuggerStepThrough]
			get { return MaxInsertValuesRows; }
		}
		bool IDBProvider.SupportsCommandTimeout
		{
			[DebuggerStepThrough]
			get { return SupportsCommandTimeout; }
		}
		bool IDBProvider.SupportsIndexIncludeFields
		{
			[DebuggerStepThrough]
			get { return SupportsIndexIncludeFields; }
		}
		bool IDBProvider.SupportsIndexFillFactor
		{
			[DebuggerStepThrough]
			get { return SupportsIndexFillFactor; }
		}
		bool IDBProvider.SupportsAlterTableAddColumnMulti
		{
			[DebuggerStepThrough]
			get { return SupportsAlterTableAddColumnMulti; }
		}
		bool IDBProvider.SupportsAlterTableAlterColumn
		{
			[DebuggerStepThrough]
			get { return SupportsAlterTableAlterColumn; }
		}
		bool IDBProvider.SupportsAlterTableDropColumn
		{
			[DebuggerStepThrough]
			get { return SupportsAlterTableDropColumn; }
		}
		bool IDBProvider.SupportsAlterTableDropColumnMulti
		{
			[DebuggerStepThrough]
			get { return SupportsAlterTableDropColumnMulti; }
		}
		bool IDBProvider.SupportsDropTableMulti
		{
			[DebuggerStepThrough]
			get { return SupportsDropTableMulti; }
		}
		bool IDBProvider.MustSetDefaultValueAfterAddColumn
		{
			[DebuggerStepThrough]
			get { return MustSetDefaultValueAfterAddColumn; }
		}
		bool IDBProvider.SupportsTruncateTable
		{
			[DebuggerStepThrough]
			get { return SupportsTruncateTable; }
		}
		bool IDBProvider.SupportsMerge
		{
			[DebuggerStepThrough]
			get { return SupportsMerge; }
		}
		string IDBProvider.MergeWithHoldLockSql
		{
			[DebuggerStepThrough]
			get { return MergeWithHoldLockSql; }
		}
		bool IDBProvider.SupportsInsertOrReplace
		{
			[DebuggerStepThrough]
			get { return SupportsInsertOrReplace; }
		}
		int IDBProvider.MaxPasswordLength
		{
			[DebuggerStepThrough]
			get { return MaxPasswordLength; }
		}
		bool IDBProvider.RequiresSingleProcessorCompact
		{
			[DebuggerStepThrough]
			get { return RequiresSingleProcessorCompact; }
		}
		bool IDBProvider.IncludeAllFieldsInKeyCondition
		{
			[DebuggerStepThrough]
			get { return IncludeAllFieldsInKeyCondition; }
		}
		bool IDBProvider.SupportsGetFieldTypeFromColumnsSchemaRow
		{
			[DebuggerStepThrough]
			get { return SupportsGetFieldTypeFromColumnsSchemaRow; }
		}
		bool IDBProvider.SupportsGetFieldCommentFromColumnsSchemaRow
		{
			[DebuggerStepThrough]
			get { return SupportsGetFieldCommentFromColumnsSchemaRow; }
		}

		#endregion

		#region Methods

		#region Misc.
		public void GetRenameTableSupport(out bool isSupported, out bool requiresExclusiveConnection)
		{
			isSupported = true;
			requiresExclusiveConnection = false;
		}
		public void RenameTable(DBDatabase db, string oldTableName, string newTableName)
		{
			SqlBuilder sql = CreateSqlBuilder();
			sql.Append("ALTER TABLE ").AppendName(oldTableName);
			sql.Append(" RENAME TO ").AppendName(newTableName);
			db.Execute(sql.ToString());
		}

		public void GetBulkCopySupport(out bool isSupported, out bool requiresExclusiveConnection)
		{
			// bulk copy not supported by SQLite provider
			isSupported = false;
			requiresExclusiveConnection = false;
		}
		void IDBProvider.BulkCopy(DBDatabase db, string tableName,
			string[] fieldNames, IDataReader dataReader, DbTransaction transaction,
			DbBulkCopyRowsCopiedCallback rowsCopiedCallback)
		{
			// bulk copy not supported by SQLite provider
			throw new NotSupportedException("Bulk copy not supported");
		}
		public void GetRenameColumnSupport(out bool isSupported, out bool requiresExclusiveConnection)
		{
			// rename column not supported by SQLite provider
			isSupported = false;
			requiresExclusiveConnection = false;
		}
		void IDBProvider.RenameColumn(DBDatabase db, string tableName, string oldColumnName, string newColumnName)
		{
			// rename column not supported by SQLite provider
			throw new NotSupportedException("Rename column not supported by SQLite");
		}
		public string GetParameterName(DbParameter parameter)
		{
			return "@" + parameter.ParameterName;
		}
		void IDBProvider.SetParameterType(DbParameter parameter, Type type, int size)
		{
			SetParameterType(parameter, type, size);
		}
		/// <summary>Sets the DB type and size of a parameter object that has the specified type and size.</summary>
		public static void SetParameterType(DbParameter parameter, Type type, int size)
		{
			// Types are matched exactly. Nullable<T> and any type not listed fall through to the
			// exception below.
			if (type == typeof(long)) // signed 64-bit integer
			{
				parameter.DbType = DbType.Int64;
				return;
			}
			if (type == typeof(int)) // signed 32-bit integer
			{
				parameter.DbType = DbType.Int32;
				return;
			}
			if (type == typeof(short)) // signed 16-bit integer
			{
				parameter.DbType = DbType.Int16;
				return;
			}
			if (type == typeof(byte)) // unsigned 8-bit integer
			{
				parameter.DbType = DbType.Byte;
				return;
			}
			if (type == typeof(double)) // IEEE8 floating point number
			{
				parameter.DbType = DbType.Double;
				return;
			}
			if (type == typeof(float)) // IEEE4 floating point number
			{
				parameter.DbType = DbType.Single;
				return;
			}
			if (type == typeof(string))
			{
				parameter.DbType = DbType.String;
				// A size of zero or less becomes -1, which marks an unlimited length.
				if (size > 0)
					parameter.Size = size;
				else
					parameter.Size = -1;
				return;
			}
			if (type == typeof(DateTime))
			{
				parameter.DbType = DbType.DateTime;
				return;
			}
			if (type == typeof(bool))
			{
				parameter.DbType = DbType.Boolean;
				return;
			}
			if (type == typeof(byte[]))
			{
				parameter.DbType = DbType.Binary;
				if (size > 0)
					parameter.Size = size;
				else
					parameter.Size = -1;
				return;
			}
			// This also throws for a null type, because type.Name is read while building the
			// message.
			throw new ArgumentOutOfRangeException("type", "Unexpected type = " + type.Name);
		}
		#endregion

		#region Schema support
		// NOTE: SQLite is dynamically typed and does not support named database schemas.
		// We must synthesize the virtual tables and columns tables by hand instead.

		DataTable IDBProvider.OpenDatabasesSchemaTable(DBDatabase db, string restrictToDatabaseName)
		{
			// database enumerator not supported by SQLite provider
			throw new NotSupportedException("Database enumerator not supported");
		}
		DataTable IDBProvider.OpenSchemasSchemaTable(DBDatabase db, string restrictToSchemaName)
		{
			// named schemas not supported by SQLite provider
			throw new NotSupportedException("Named schemas not supported");
		}
		DataTable IDBProvider.OpenTablesSchemaTable(DBDatabase db, string restrictToTableName)
		{
			return OpenTablesSchemaTable(db, restrictToTableName);
		}
		/// <summary>Opens the database tables schema table.
		/// <para><placeholder>See the <see cref='M:System.Data.Common.DbProviderFactory.CreateTableSchemaTable'/> method for more information.</placeholder></para>
		/// <para><placeholderNotNull/></para></summary>
		/// <remarks><para>SQLite is dynamically typed and does not support named database schemas.
		/// This function synthesizes the schema information by comparing the available tables.</para></remarks>
		public static DataTable OpenTablesSchemaTable(DBDatabase db, string restrictToTableName)
		{
			SqlBuilder sql = db.CreateSqlBuilder();
			// The catalog is always "main" and the schema is always NULL because named schemas are
			// not supported.
			sql.Append("SELECT ").AppendValue("main").Append(" AS TABLE_CATALOG, NULL AS TABLE_SCHEMA, name AS TABLE_NAME, type AS TABLE_TYPE, rootpage AS TABLE_ROOTPAGE, sql AS TABLE_DEFINITION");
			sql.Append("  FROM sqlite_master");
			sql.Append(" WHERE type=").AppendValue("table");
			// With no restriction, SQLite's internal tables are hidden. In LIKE the underscore
			// matches any single character, and ASCII letters match regardless of case.
			if (string.IsNullOrEmpty(restrictToTableName))
				sql.Append("   AND NOT (name LIKE ").AppendValue("sqlite_%").Append(')');
			else
				sql.Append("   AND name=").AppendValue(restrictToTableName);
			return db.OpenDataTable(sql.ToString());
		}
		/// <summary>Opens the database tables columns schema table.
		/// <para>The columns schema table has the following columns:</para>
		/// <list type='table'>
		///		<listheader><term>Name</term><description>Type</description>
		///		<description>NotNull</description><description>PrimaryKey</description><description>Default</description><description>Description</description></listheader>
		///		<item><term>TABLE_CATALOG</term><description>String</description><description>Yes</description><description>No</description></item>
		///		<item><term>TABLE_SCHEMA</term><description>String</description><description>No</description><description>No</description></item>
		///		<item><term>TABLE_NAME</term><description>String</description><description>Yes</description><description>No</description></item>
		///		<item><term>COLUMN_NAME</term><description>String</description><description>Yes</description><description>No</description></item>
		///		<item><term>COLUMN_DEFAULT</term><description>Object</description><description>No</description><description>No</description></item>
		///		<item><term>IS_NULLABLE</term><description>bool</description><description>Yes</description><description>No</description>
		///		<description>Returns whether the column accepts nulls.</description></item>
		///		<item><term>DATA_TYPE</term><description>String</description><description>Yes</description><description>No</description></item>
		///		<item><term>CHARACTER_MAXIMUM_LENGTH</term><description>int</description><description>Yes</description><description>No</description>
		///		<description>Returns the size of the column or <c>-1</c> if unlimited or not applicable for the type.</description></item>
		/// </list>
		/// <para><placeholderNotNull/></para></summary>
		/// <param name='db'><placeholderNotNull/></param>
		/// <param name='restrictToTableName'><placeholderNullOrEmpty/></param>
		/// <param name='restrictToColumnName'><placeholderNullOrEmpty/></param>
		/// <remarks>
		///	<para>The standard columns schema table supports a couple of additional columns that we ignore.</para>
		///	<para>SQLite is dynamically typed and does not support named database schemas.
		///	This function synthesizes the schema information by analyzing the available tables and fields.</para></remarks>
		public DataTable OpenTableColumnsSchemaTable(DBDatabase db, string restrictToTableName, string restrictToColumnName)
		{
			return OpenTableOrViewColumnsSchemaTable(db, restrictToTableName, restrictToColumnName, false);
		}
		private static DataTable OpenTableOrViewColumnsSchemaTable(DBDatabase db, string restrictToParentName, string restrictToColumnName, bool parentIsView)
		{
			DataTable TableColumns = new DataTable();
			if (parentIsView)
			{
				TableColumns.Columns.Add("VIEW_CATALOG", typeof(string));
				TableColumns.Columns.Add("VIEW_SCHEMA", typeof(string));
				TableColumns.Columns.Add("VIEW_NAME", typeof(string));
			}
			TableColumns.Columns.Add("TABLE_CATALOG", typeof(string));
			TableColumns.Columns.Add("TABLE_SCHEMA", typeof(string));
			TableColumns.Columns.Add("TABLE_NAME", typeof(string));
			TableColumns.Columns.Add("COLUMN_NAME", typeof(string));
			TableColumns.Columns.Add("COLUMN_DEFAULT", typeof(string));
			TableColumns.Columns.Add(_columnsSchemaIsNullableColumnName, typeof(bool));
			TableColumns.Columns.Add(_columnsSchemaDataTypeColumnName, typeof(string));
			TableColumns.Columns.Add(_columnsSchemaMaxLengthColumnName, typeof(int));
			DataTable Tables;
			string parentNameColumnName;
			if (parentIsView)
			{
				Tables = OpenViewsSchemaTable(db, restrictToParentName);
				parentNameColumnName = "VIEW_NAME";
			}
			else
			{
				Tables = OpenTablesSchemaTable(db, restrictToParentName);
				parentNameColumnName = "TABLE_NAME";
			}
			int TableCount = Tables.Rows.Count;
			SqlBuilder sql = db.CreateSqlBuilder();
			for (int i = 0; i < TableCount; ++i)
			{
				DataRow tableInfo = Tables.Rows[i];
				object databaseCatalog = tableInfo["TABLE_CATALOG"];
				object databaseSchema = tableInfo["TABLE_SCHEMA"];
				// For tables, both names come from the same column. For views, TABLE_NAME comes
				// from tbl_name, which SQLite sets to the view's own name.
				string tableName = tableInfo["TABLE_NAME"].ToString();
				string viewName = tableInfo[parentNameColumnName].ToString();
				// The builder is reused for each table and cleared first, so earlier SQL does not
				// carry over.
				sql.Length = 0;
				sql.Append("PRAGMA table_info(").AppendValue(viewName).Append(')');
				DataTable ColumnInfo = db.OpenDataTable(sql.ToString());
				int ColumnCount = ColumnInfo.Rows.Count;
				for (int j = 0; j < ColumnCount; ++j)
				{
					DataRow columnInfo = ColumnInfo.Rows[j];
					string columnName = columnInfo["name"].ToString();
					object columnDefaultValue = columnInfo["dflt_value"];
					bool columnAcceptsNulls = Convert.ToInt32(columnInfo["notnull"]) == 0;
					string columnType = columnInfo["type"].ToString();
					if (string.IsNullOrEmpty(restrictToColumnName) || string.Equals(columnName,
						restrictToColumnName, StringComparison.OrdinalIgnoreCase))
					{
						string columnDataTypeName = columnType;
						int columnSize = 0;
						if (columnType != null)
						{
							// The size is taken from the last parenthesis. "NVARCHAR(50)" gives
							// type NVARCHAR and size 50. "DECIMAL(10,2)" fails to parse, so it
							// keeps its full text and size 0. A type with no parentheses, such as
							// "NTEXT", also gets size 0.
							int startOfSize = columnType.LastIndexOf('(');
							if (startOfSize >= 0)
							{
								int endOfSize = columnType.IndexOf(')', startOfSize + 1);
								if (endOfSize >= 0)
								{
									string size = columnType.Substring(startOfSize + 1, endOfSize - startOfSize - 1);
									int columnLength;
									if (int.TryParse(size, NumberStyles.Integer, CultureInfo.InvariantCulture, out columnLength))
									{
										// TrimEnd(null) removes whitespace, so "NVARCHAR (50)"
										// yields "NVARCHAR".
										columnDataTypeName = columnType.Substring(0, startOfSize).TrimEnd(null);
										columnSize = columnLength;
									}
								}
							}
						}
						DataRow newSchemaRow = TableColumns.NewRow();
						if (parentIsView)
						{
							newSchemaRow["VIEW_CATALOG"] = databaseCatalog;
							newSchemaRow["VIEW_SCHEMA"] = databaseSchema;
							newSchemaRow["VIEW_NAME"] = viewName;
						}
						newSchemaRow["TABLE_CATALOG"] = databaseCatalog;
						newSchemaRow["TABLE_SCHEMA"] = databaseSchema;
						newSchemaRow["TABLE_NAME"] = tableName;
						newSchemaRow["COLUMN_NAME"] = columnName;
						newSchemaRow["COLUMN_DEFAULT"] = columnDefaultValue;
						newSchemaRow[_columnsSchemaIsNullableColumnName] = columnAcceptsNulls;
						newSchemaRow[_columnsSchemaDataTypeColumnName] = columnDataTypeName;
						newSchemaRow[_columnsSchemaMaxLengthColumnName] = columnSize;
						TableColumns.Rows.Add(newSchemaRow);
					}
				}
				db.CloseDataTable(ColumnInfo);
				ColumnInfo = null;
			}
			db.CloseDataTable(Tables);
			Tables = null;
			return TableColumns;
		}

		/// <summary>Opens the database raw index fields schema table.
		/// <para>Raw index columns ignore the mapping from ADO.NET schema columns to SQLite indexes i.e. of <c>IndexType.Constraint</c> and <c>IndexType.Default</c></para>
		/// <para>The raw index columns schema table has the following columns:</para>
		/// <list type='table'>
		///		<listheader><term>Name</term><description>Type</description>
		///		<description>NotNull</description><description>PrimaryKey</description><description>Default</description><description>Description</description></listheader>
		///		<item><term>INDEX_CATALOG</term><description>String</description><description>No</description><description>No</description></item>
		///		<item><term>INDEX_SCHEMA</term><description>String</description><description>No</description><description>No</description></item>
		///		<item><term>INDEX_NAME</term><description>String</description><description>Yes</description><description>No</description></item>
		///		<item><term>COLUMN_NAME</term><description>String</description><description>Yes</description><description>No</description></item>
		///		<item><term>ORDINAL_POSITION</term><description>int (1-based)</description><description>Yes</description><description>No</description>
		///		<description>The <c>SortOrder</c> column in the indexes schema table specifies the ordering to be applied to the column.</description></item>
		///		<item><term>PRIMARY_KEY</term><description>bool</description><description>Yes</description><description>No</description>
		///		<description>Returns whether this index is a PRIMARY KEY.</description></item>
		///		<item><term>UNIQUE</term><description>bool</description><description>Yes</description><description>No</description>
		///		<description>Returns whether column values in the index must be unique.</description></item>
		///		<item><term>INDEX_DEFINITION</term><description>string</description><description>Optional</description><description>No</description>
		///		<para>May returns a string providing the full SQL definition of the index or <c>null</c>.</para></item>
		/// </list>
		/// <para><placeholderNotNull/></para></summary>
		/// <remarks>
		///	<para>The standard columns schema table supports a couple of additional columns that we ignore.</para>
		///	<para>SQLite is dynamically typed and does not support named database schemas.
		///	This function synthesizes the schema information by comparing the available tables.</para></remarks>
		public DataTable OpenRawIndexFieldsSchemaTable(DBDatabase db, string restrictToTableName,
			string restrictToIndexName, string restrictToColumnName)
		{
			SqlBuilder sql = db.CreateSqlBuilder();
			sql.Length = 0;

			// look up the indexes from the master table
			sql.Append("SELECT ").AppendValue("main").Append(" AS INDEX_CATALOG, NULL AS INDEX_SCHEMA, tbl_name AS TABLE_NAME, name AS INDEX_NAME, sql AS INDEX_DEFINITION");
			sql.Append("  FROM sqlite_master");
			sql.Append(" WHERE type=").AppendValue("index");
			if (string.IsNullOrEmpty(restrictToTableName))
				sql.Append("   AND NOT (tbl_name LIKE ").AppendValue("sqlite_%").Append(')');
			else
				sql.Append("   AND tbl_name=").AppendValue(restrictToTableName);
			if (!string.IsNullOrEmpty(restrictToIndexName))
				sql.Append("   AND name=").AppendValue(restrictToIndexName);
			DataTable indexes = db.OpenDataTable(sql.ToString());

			// summarize the index columns table
			int indexCount = indexes.Rows.Count;
			DataTable indexFields = new DataTable();
			indexFields.Columns.Add("CONSTRAINT_CATALOG", typeof(string));
			indexFields.Columns.Add("CONSTRAINT_SCHEMA", typeof(string));
			indexFields.Columns.Add("CONSTRAINT_NAME", typeof(string));
			indexFields.Columns.Add("INDEX_CATALOG", typeof(string));
			indexFields.Columns.Add("INDEX_SCHEMA", typeof(string));
			indexFields.Columns.Add("INDEX_NAME", typeof(string));
			indexFields.Columns.Add("TABLE_CATALOG", typeof(string));
			indexFields.Columns.Add("TABLE_SCHEMA", typeof(string));
			indexFields.Columns.Add("TABLE_NAME", typeof(string));
			indexFields.Columns.Add("COLUMN_NAME", typeof(string));
			indexFields.Columns.Add("ORDINAL_POSITION", typeof(int));
			indexFields.Columns.Add("PRIMARY_KEY", typeof(bool));
			indexFields.Columns.Add("UNIQUE", typeof(bool));
			indexFields.Columns.Add("INDEX_DEFINITION", typeof(string));

			// iterate over each index
			for (int i = 0; i < indexCount; ++i)
			{
				DataRow index = indexes.Rows[i];
				object databaseCatalog = index["INDEX_CATALOG"];
				object databaseSchema = index["INDEX_SCHEMA"];
				string tableName = index["TABLE_NAME"].ToString();
				string indexName = index["INDEX_NAME"].ToString();
				// Automatic indexes have NULL sql, which becomes an empty string through ToString.
				string indexDefinition = index["INDEX_DEFINITION"].ToString();
				bool indexIsPrimaryKey = false;
				bool indexIsUnique = false;

				// read the index columns
				sql.Length = 0;
				sql.Append("PRAGMA index_list(").AppendValue(tableName).Append(')');
				DataTable indexColumns = db.OpenDataTable(sql.ToString());

				// parse the index columns
				int indexColumnCount = indexColumns.Rows.Count;
				for (int j = 0; j < indexColumnCount; ++j)
				{
					DataRow indexColumn = indexColumns.Rows[j];
					string columnIndexName = indexColumn["name"].ToString();
					int columnUnique = Convert.ToInt32(indexColumn["unique"].ToString());
					string columnOrigin = indexColumn["origin"].ToString();
					if (string.Equals(indexName, columnIndexName, StringComparison.Ordinal))
					{
						if (string.Equals(columnOrigin, "c", StringComparison.OrdinalIgnoreCase))
						{
							// An index with origin c that is not unique leaves both flags false.
							if (columnUnique == 0) // ignore if explicitly non-unique
								break;
							// a unique index which was created by a CREATE UNIQUE INDEX statement
							indexIsUnique = true;
							break;
						}
						if (string.Equals(columnOrigin, "u", StringComparison.OrdinalIgnoreCase))
						{
							// a unique index whose UNIQUE constraint was declared in a table definition
							indexIsUnique = true;
							break;
						}
						if (string.Equals(columnOrigin, "pk", StringComparison.OrdinalIgnoreCase))
						{
							// an index generated by a PRIMARY KEY constraint in the table definition
							indexIsPrimaryKey = true;
							break;
						}
						break;
					}
				}
				db.CloseDataTable(indexColumns);
				indexColumns = null;

				// read the index column schema
				sql.Length = 0;
				// index_xinfo also lists auxiliary columns, such as the rowid, with key 0. Those
				// are skipped below.
				sql.Append("PRAGMA index_xinfo(").AppendValue(indexName).Append(')');
				DataTable indexColumnSchema = db.OpenDataTable(sql.ToString());

				// parse the index column schema
				int indexColumnSchemaCount = indexColumnSchema.Rows.Count;
				for (int j = 0; j < indexColumnSchemaCount; ++j)
				{
					DataRow indexColumn = indexColumnSchema.Rows[j];
					// seqno is 0-based, so the second key column gets ORDINAL_POSITION 2.
					int columnPosition = Convert.ToInt32(indexColumn["seqno"]) + 1;
					object columnName = indexColumn["name"];
					int columnIsCluster = Convert.ToInt32(indexColumn["key"]);
					if (columnIsCluster != 0) // non-zero for key columns
					{
						if (string.IsNullOrEmpty(restrictToColumnName) ||
							string.Equals(columnName.ToString(), restrictToColumnName, StringComparison.OrdinalIgnoreCase))
						{
							DataRow newSchemaRow = indexFields.NewRow();
							newSchemaRow["CONSTRAINT_CATALOG"] = databaseCatalog;
							newSchemaRow["CONSTRAINT_SCHEMA"] = databaseSchema;
							newSchemaRow["CONSTRAINT_NAME"] = indexName;
							newSchemaRow["INDEX_CATALOG"] = databaseCatalog;
							newSchemaRow["INDEX_SCHEMA"] = databaseSchema;
							newSchemaRow["INDEX_NAME"] = indexName;
							newSchemaRow["TABLE_CATALOG"] = databaseCatalog;
							newSchemaRow["TABLE_SCHEMA"] = databaseSchema;
							newSchemaRow["TABLE_NAME"] = tableName;
							newSchemaRow["COLUMN_NAME"] = columnName;
							newSchemaRow["ORDINAL_POSITION"] = columnPosition;
							newSchemaRow["PRIMARY_KEY"] = indexIsPrimaryKey;
							newSchemaRow["UNIQUE"] = indexIsUnique;
							newSchemaRow["INDEX_DEFINITION"] = indexDefinition;
							indexFields.Rows.Add(newSchemaRow);
						}
					}
				}
				db.CloseDataTable(indexColumnSchema);
				indexColumnSchema = null;
			}
			db.CloseDataTable(indexes);
			indexes = null;
			return indexFields;
		}

		public DataTable OpenProceduresSchemaTable(DBDatabase db, string restrictToProcedureName)
		{
			// NOTE: SQLite does not support named procedures; return empty table
			return new DataTable()
			{
				Locale = CultureInfo.InvariantCulture,
				Columns = { { "PROCEDURE_NAME", typeof(string) } },
			};
		}

		/// <summary>
		/// A non-empty schema name is rejected. An empty or null one falls through to the view
		/// query.
		/// </summary>
		DataTable IDBProvider.OpenViewsSchemaTable(DBDatabase db, string restrictToSchemaName, string restrictToViewName)
		{
			// we do not handle named schemas
			if (!string.IsNullOrEmpty(restrictToSchemaName))
				throw new NotSupportedException("Named schemas not supported");
			return OpenViewsSchemaTable(db, restrictToViewName);
		}
		/// <summary>Opens the database views schema table.
		/// <para><placeholder>See the <see cref='M:System.Data.Common.DbProviderFactory.CreateViewSchemaTable'/> method for more information.</placeholder></para>
		/// <para><placeholderNotNull/></para></summary>
		/// <remarks><para>SQLite is dynamically typed and does not support named database schemas.
		/// This function synthesizes the schema information by comparing the available views.</para></remarks>
		public static DataTable OpenViewsSchemaTable(DBDatabase db, string restrictToViewName)
		{
			SqlBuilder sql = db.CreateSqlBuilder();
			sql.Append("SELECT ").AppendValue("main").Append(" AS TABLE_CATALOG, NULL AS TABLE_SCHEMA, tbl_name AS TABLE_NAME, name AS VIEW_NAME, sql AS VIEW_DEFINITION");
			sql.Append("  FROM sqlite_master");
			sql.Append(" WHERE type=").AppendValue("view");
			if (string.IsNullOrEmpty(restrictToViewName))
				sql.Append("   AND NOT (name LIKE ").AppendValue("sqlite_%").Append(')');
			else
				sql.Append("   AND name=").AppendValue(restrictToViewName);
			return db.OpenDataTable(sql.ToString());
		}

		/// <summary>Opens the database views columns schema table.
		/// <para>The columns schema table has the following columns:</para>
		/// <list type='table'>
		///		<listheader><term>Name</term><description>Type</description>
		///		<description>NotNull</description><description>PrimaryKey</description><description>Default</description><description>Description</description></listheader>
		///		<item><term>VIEW_CATALOG</term><description>String</description><description>No</description><description>No</description></item>
		///		<item><term>VIEW_SCHEMA</term><description>String</description><description>No</description><description>No</description></item>
		///		<item><term>VIEW_NAME</term><description>String</description><description>Yes</description><description>No</description></item>
		///		<item><term>TABLE_CATALOG</term><description>String</description><description>Yes</description><description>No</description></item>
		///		<item><term>TABLE_SCHEMA</term><description>String</description><description>No</description><description>No</description></item>
		///		<item><term>TABLE_NAME</term><description>String</description><description>Yes</description><description>No</description></item>
		///		<item><term>COLUMN_NAME</term><description>String</description><description>Yes</description><description>No</description></item>
		///		<item><term>COLUMN_DEFAULT</term><description>Object</description><description>No</description><description>No</description></item>
		///		<item><term>IS_NULLABLE</term><description>bool</description><description>Yes</description><description>No</description>
		///		<description>Returns whether the column accepts nulls.</description></item>
		///		<item><term>DATA_TYPE</term><description>String</description><description>Yes</description><description>No</description></item>
		///		<item><term>CHARACTER_MAXIMUM_LENGTH</term><description>int</description><description>Yes</description><description>No</description>
		///		<description>Returns the size of the column or <c>-1</c> if unlimited or not applicable for the type.</description></item>
		/// </list>
		/// <para><placeholderNotNull/></para></summary>
		/// <param name='db'><placeholderNotNull/></param>
		/// <param name='restrictToTableName'><placeholderNullOrEmpty/></param>
		/// <param name='restrictToColumnName'><placeholderNullOrEmpty/></param>
		/// <remarks>
		///	<para>The standard columns schema table supports a couple of additional columns that we ignore.</para>
		///	<para>SQLite is dynamically typed and does not support named database schemas.
		///	This function synthesizes the schema information by analyzing the available tables and fields.</para></remarks>
		public DataTable OpenViewColumnsSchemaTable(DBDatabase db, string restrictToSchemaName, string restrictToTableName, string restrictToColumnName)
		{
			if (!string.IsNullOrEmpty(restrictToSchemaName))
				throw new NotSupportedException("Named schemas not supported");
			return OpenTableOrViewColumnsSchemaTable(db, restrictToTableName, restrictToColumnName, true);
		}
		#endregion

		#region Schema values support
		public DBDataType GetFieldTypeFromColumnsSchemaRow(DataRow columnSchemaRow)
		{
			// An empty type, which SQLite allows for untyped columns, is read as BLOB. A DBNull
			// here fails the string cast.
			string dataType = (string)columnSchemaRow[_columnsSchemaDataTypeColumnName];
			if (string.IsNullOrEmpty(dataType))
				dataType = "BLOB";
			object isNullableValue = columnSchemaRow[_columnsSchemaIsNullableColumnName];
			// A DBNull nullability value counts as nullable. The bool cast runs only when the
			// value is not DBNull.
			bool acceptsNulls = DBNull.Value.Equals(isNullableValue) || (bool)isNullableValue;
			object maximumLengthValue = columnSchemaRow[_columnsSchemaMaxLengthColumnName];
			// A DBNull length becomes -1. Otherwise the stored size is kept, and 0 means no size
			// was declared.
			int maximumLength = (DBNull.Value.Equals(maximumLengthValue) ? -1 :
				Convert.ToInt32(maximumLengthValue));
			// ParseTypeName throws for names outside the set written by BuildTypeNameSql, such as
			// "INTEGER" or "VARCHAR".
			return new DBDataType(ParseTypeName(dataType), maximumLength, acceptsNulls);
		}
		public string GetFieldCommentFromColumnsSchemaRow(DataRow columnSchemaRow)
		{
			// field comments not supported by SQLite provider
			throw new NotImplementedException("Field comments are not implemented for SQLite");
		}
		#endregion

		#region Database operations
		public void CreateDatabase(string newFileName, DBPassword newPassword)
		{
			// create the file, failing if it already exists
			using (FileStream fileExistenceStream = new FileStream(newFileName, FileMode.CreateNew, FileAccess.Write))
			{
			}

			// With a non-.sqlite name this yields, for example,
			// "Pooling=False;Mode=ReadWriteCreate;data
			// source="file:/C:/db/a.db?cipher=sqlcipher&legacy=4";". The password clause is empty
			// because the key is applied after opening.
			string connectionString = BuildDefaultClause() +
				BuildModeClause(SqliteOpenMode.ReadWriteCreate) +
				BuildFileNameClause(newFileName) +
				BuildPasswordClause(newPassword);
			SqliteConnection sqliteConnection = null;
			try
			{
				sqliteConnection = new SqliteConnection();
				sqliteConnection.ConnectionString = connectionString;
				sqliteConnection.Open();
				// This is exclusive, so the new file is keyed and locked before the initial query
				// first touches it.
				ApplyInitialSettings(sqliteConnection, newPassword, true);
			}
            finally
            {
				if (sqliteConnection != null)
				{
					// ConnectionState is a flags enum, so this tests the Open bit.
					if ((sqliteConnection.State & ConnectionState.Open) == ConnectionState.Open)
						sqliteConnection.Close();
					sqliteConnection.Dispose();
					sqliteConnection = null;
				}
			}
		}

		public bool VerifyDatabase(string fileName, DBPassword password, bool attemptRepair)
		{
			bool isVerified = true;
			// Creating a provider here is cheap after the first time, because provider
			// registration runs only once.
			DBProviderMicrosoftSqlite provider = new DBProviderMicrosoftSqlite();
			using (DBDatabase db = new DBDatabase())
			{
				db.OpenDB(provider, fileName, new DBPassword[] { password }, false, false);

				// The set compares names case-insensitively. An index reported on several rows is
				// repaired only once.
				HashSet<string> sqlIndexNameCounts = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
				using (DbDataReader tableNameReader = db.OpenDataReader("PRAGMA integrity_check;"))
				{
					while (tableNameReader.Read())
					{
						string integrityCheckResult = tableNameReader[0].ToString();
						// A healthy database returns a single "ok" row. Any other row is a problem
						// report and makes the method return false.
						if (!string.Equals(integrityCheckResult, "ok", StringComparison.OrdinalIgnoreCase))
						{
							isVerified = false;
							// This picks out the first whitespace-delimited token after " index "
							// in an integrity_check message. For example, "wrong # of entries in
							// index PK_Orders" yields "PK_Orders". Messages without " index " mark
							// the file as unverified but add no name to repair.
							const string indexTag = " index ";
							int startPos = integrityCheckResult.IndexOf(indexTag, StringComparison.OrdinalIgnoreCase);
							if (startPos >= 0)
							{
								startPos += indexTag.Length;
								while (startPos < integrityCheckResult.Length)
									if (!Char.IsWhiteSpace(integrityCheckResult, startPos))
										break;
									else
										++startPos;
								int endPos = startPos;
								while (endPos < integrityCheckResult.Length)
									if (Char.IsWhiteSpace(integrityCheckResult, endPos))
										break;
									else
										++endPos;
								if (endPos > startPos)
									sqlIndexNameCounts.Add(integrityCheckResult.Substring(startPos, endPos - startPos));
							}
						}
					}
				}

				// repair corruption
				if (attemptRepair)
				{
					foreach (var dubiousIndexName in sqlIndexNameCounts)
					{
						bool needsReindex = true;

						// attempt to recreate primary key indexes
						if (dubiousIndexName.StartsWith("PK_", StringComparison.OrdinalIgnoreCase) ||
							string.Equals(dubiousIndexName, "PrimaryKey", StringComparison.OrdinalIgnoreCase) ||
							dubiousIndexName.StartsWith("UQ_", StringComparison.OrdinalIgnoreCase))
						{
							DBConstraintOrIndexInfo[] constraints;
							DBConstraintOrIndexInfo[] indexes;
							db.GetConstraintsAndIndexes(dubiousIndexName, null, null, out constraints, out indexes);
							DBConstraintOrIndexInfo dubiousIndex = null;
							// Constraints are searched before indexes, and the first entry whose
							// name matches case-insensitively is used.
							foreach (var constraintOrIndexArray in new DBConstraintOrIndexInfo[][] { constraints, indexes })
							{
								foreach (var constraintOrIndex in constraintOrIndexArray)
								{
									if (string.Equals(constraintOrIndex.Name, dubiousIndexName, StringComparison.OrdinalIgnoreCase))
									{
										dubiousIndex = constraintOrIndex;
										break;
									}
								}
								if (dubiousIndex != null)
									break;
							}
							if (dubiousIndex != null)
							{
								// drop the corrupt index
								SqlBuilder sql = db.CreateSqlBuilder();
								sql.Length = 0;
								// The index is dropped before the duplicate rows are deleted and
								// before it is recreated. Otherwise the recreated unique index
								// would conflict with rows that are still duplicated.
								sql.Append("DROP INDEX ").AppendName(dubiousIndexName);
								db.Execute(sql.ToString());

								// remove duplicate rows in the underlying table
								sql.Length = 0;
								// This builds SELECT k1,k2, MIN(rowid), COUNT(*) FROM T GROUP BY
								// k1,k2 HAVING COUNT(*) > 1, which returns one row per duplicated
								// key. The result columns carry the key column names, which
								// row[keyColumnName] below depends on.
								sql.Append("SELECT");
								char keyColumnDelimiter = ' ';
								foreach (string keyColumnName in dubiousIndex.KeyColumnNames)
								{
									sql.Append(keyColumnDelimiter).AppendName(keyColumnName);
									keyColumnDelimiter = ',';
								}
								sql.Append(", MIN(rowid) AS MinRowId, COUNT(*) AS DuplicateRows");
								sql.Append("  FROM ").AppendName(dubiousIndex.TableName);
								sql.Append(" GROUP BY");
								keyColumnDelimiter = ' ';
								foreach (string keyColumnName in dubiousIndex.KeyColumnNames)
								{
									sql.Append(keyColumnDelimiter).AppendName(keyColumnName);
									keyColumnDelimiter = ',';
								}
								sql.Append(" HAVING COUNT(*) > 1");
								DataTable keyValueMultiplicitiesTable = db.OpenDataTable(sql.ToString());
								foreach (DataRow row in keyValueMultiplicitiesTable.Rows)
								{
									sql.Length = 0;
									sql.Append("DELETE");
									sql.Append("  FROM ").AppendName(dubiousIndex.TableName);
									sql.Append(" WHERE ");
									string conditionDelimiter = string.Empty;
									foreach (string keyColumnName in dubiousIndex.KeyColumnNames)
									{
										object keyValue = row[keyColumnName];
										sql.Append(conditionDelimiter).AppendName(keyColumnName).Append('=')
											.AppendValue(keyValue, keyValue.GetType());
										conditionDelimiter = " AND ";
									}
									// delete rows that have the same key values but a higher rowid than the first (least) such row of each key value
									sql.Append(conditionDelimiter).Append("rowid<>").Append(row["MinRowId"].ToString());
									db.Execute(sql.ToString());
								}
								db.CloseDataTable(keyValueMultiplicitiesTable);
								keyValueMultiplicitiesTable = null;

								// create a unique index
								db.Execute(BuildCreateUniqueIndexSql(dubiousIndex.TableName, dubiousIndexName, dubiousIndex.KeyColumnNames));

								needsReindex = false;
							}
						}
						if (needsReindex)
						{
							// rebuild the target index
							SqlBuilder sql = db.CreateSqlBuilder();
							sql.Append("REINDEX ").AppendName(dubiousIndexName);
							db.Execute(sql.ToString());
						}
					}
				}
			}
			// The result reflects the integrity check taken before any repair. The check is not
			// run again afterwards, so a repaired file still returns false.
			return isVerified;
		}

		public void CompactDatabase(string fileName, DBPassword password)
		{
			DBProviderMicrosoftSqlite provider = new DBProviderMicrosoftSqlite();
			using (DBDatabase db = new DBDatabase())
			{
				db.OpenDB(provider, fileName, new DBPassword[] { password }, false, false);
				// VACUUM rebuilds the whole file on the connection opened above with the given
				// password.
				db.Execute("VACUUM");
			}
		}

		public void UpgradeDatabase(string fileName, DBPassword password)
		{
			throw new NotImplementedException("Upgrade of databases other than SQL Server CE is not currently supported");
		}

		public void ChangeDatabasePassword(string fileName, DBPassword oldPassword, DBPassword newPassword)
		{
			// Here && binds tighter than ||. A password counts as absent when the object is null,
			// or when Password is null or empty and PasswordRawBytes is null. When neither old nor
			// new is present, or both are equal, nothing is done. Every other combination opens
			// the file with the old key and rekeys it to the new one. A missing new password is
			// passed through as null and rekeyed to an empty string.
			if (oldPassword is null || string.IsNullOrEmpty(oldPassword.Password) && oldPassword.PasswordRawBytes == null)
			{
				if (newPassword is null || string.IsNullOrEmpty(newPassword.Password) && newPassword.PasswordRawBytes == null)
					return; // no password change
				ChangeDatabasePasswordUsingReKey(fileName, oldPassword, newPassword);
			}
			else
			{
				if (newPassword is null || string.IsNullOrEmpty(newPassword.Password) && newPassword.PasswordRawBytes == null)
				{
					ChangeDatabasePasswordUsingReKey(fileName, oldPassword, newPassword);
				}
				else
				{
					// we can't change with pragma key if the passwords are the same
					if (DBPassword.Equals(oldPassword, newPassword))
						return; // no password change
					ChangeDatabasePasswordUsingReKey(fileName, oldPassword, newPassword);
				}
			}
		}

		private static void ChangeDatabasePasswordUsingReKey(string fileName, DBPassword oldPassword, DBPassword newPassword)
		{
			string connectionString = BuildDefaultClause() +
				BuildModeClause(SqliteOpenMode.ReadWrite) +
				BuildFileNameClause(fileName) +
				BuildPasswordClause(oldPassword);
			SqliteConnection sqliteConnection = null;
			try
			{
				sqliteConnection = new SqliteConnection();
				sqliteConnection.ConnectionString = connectionString;
				sqliteConnection.Open();
				ApplyInitialSettings(sqliteConnection, oldPassword, true);
				ChangeDatabasePasswordUsingReKey(sqliteConnection, newPassword);
			}
			finally
			{
				if (sqliteConnection != null)
				{
					if ((sqliteConnection.State & ConnectionState.Open) == ConnectionState.Open)
						sqliteConnection.Close();
					sqliteConnection.Dispose();
					sqliteConnection = null;
				}
			}
		}

		private static void ChangeDatabasePasswordUsingReKey(SqliteConnection connection, DBPassword newPassword)
		{
			SqlBuilder sql = CreateSqlBuilder();
			sql.Append("PRAGMA rekey = ");
			if (newPassword is null)
				sql.AppendValue(string.Empty);
			else if (newPassword.PasswordRawBytes == null)
				sql.AppendValue(newPassword.Password ?? string.Empty);
			else
				sql.Append('"').AppendValue(newPassword.PasswordRawBytes).Append('"');
			sql.Append(';');

			using (SqliteCommand pragmaKeyCommand = connection.CreateCommand())
			{
				pragmaKeyCommand.CommandText = sql.ToString();
				pragmaKeyCommand.ExecuteNonQuery();
			}

			// Reading sqlite_master right after the rekey makes a failed key change surface here,
			// not on some later query.
			RunInitialQuery(connection);
		}

		public string GetDatabaseVersion(string fileName, DBPassword password)
		{
			try
			{
				// The version comes from the loaded SQLite library, not from the file. Any
				// exception produces null.
				string version = new SqliteConnection().ServerVersion;
				return version;
			}
			catch (Exception)
			{
			}
			return null;
		}
		#endregion

		#region Connection operations
		string IDBConnectionStringBuilder.BuildDefaultClause()
		{
			return BuildDefaultClause();
		}
		private static string BuildDefaultClause()
		{
			// Pooling stays off so an exclusive locking mode, or a connection keyed with an old
			// password, is never handed back from a pool.
			return "Pooling=False;";
		}
		string IDBConnectionStringBuilder.BuildFileNameClause(string fileName)
		{
			return BuildFileNameClause(fileName);
		}
		private static string BuildFileNameClause(string fileName)
		{
			string dataSource;
			string cipher;
			string legacy;
			// The cipher depends only on the file extension, compared case-insensitively. A
			// ".sqlite" file opens with cipher=rc4 and no legacy parameter. Any other name,
			// including one with no extension, opens with cipher=sqlcipher&legacy=4. Renaming a
			// file across this boundary changes how its key is applied.
			if (String.Equals(Path.GetExtension(fileName), ".sqlite", StringComparison.OrdinalIgnoreCase))
			{
				cipher = "rc4";
				legacy = null;
			}
			else
			{
				cipher = "sqlcipher";
				legacy = "4";
			}
			// NOTE: SQLCipher expects URL encoding of ? and # characters in filename
			string dataSourceFileName = "file:" + EncodeFileNameForUrl(fileName) + "?cipher=" + cipher;
			if (!string.IsNullOrEmpty(legacy))
				dataSourceFileName += "&legacy=" + legacy;			
			// The data source is wrapped in double quotes so a ';' in the path does not end the
			// clause early.
			dataSource = "data source=\"" + dataSourceFileName + "\";";
			return dataSource;
		}
		private static string EncodeFileNameForUrl(string fileName)
		{
			if (fileName == null)
				return string.Empty;

			// '?' and '#' would otherwise start the URI query or fragment, and the cipher options
			// appended after the name depend on that query.
			StringBuilder dataSourceFileName = new StringBuilder(fileName);
			// "?" and "#" must be escaped
			dataSourceFileName.Replace("?", "%3f").Replace("#", "%23");
			// Use only / as a path terminator
			bool isPhysicalFile = System.IO.Path.DirectorySeparatorChar == '\\';
			if (isPhysicalFile)
				dataSourceFileName.Replace('\\', '/');
			// Each pass collapses every pair of slashes into one, so a run of n slashes becomes
			// about n/2. For example, "////" becomes "//" and then "/". Ten passes are enough to
			// reduce a run of up to 1024 slashes to one. The loop stops early once a pass changes
			// nothing. A leading "//" is collapsed too, so a path never reaches SQLite in UNC
			// form.
			for (int maximumDullcateTerminatorCount = 10; maximumDullcateTerminatorCount > 0; --maximumDullcateTerminatorCount)
			{
				// Hack off duplicate /s (otherwise it is assumed to be a UNC name e.g. //sharename)
				int oldLength = dataSourceFileName.Length;
				dataSourceFileName.Replace("//", "/");
				if (oldLength == dataSourceFileName.Length)
					break;
			}
			// Prefix drive letters with /
			if (isPhysicalFile && dataSourceFileName.Length >= 2 && dataSourceFileName[1] == ':')
			{
				if ((dataSourceFileName[0] >= 'A' && dataSourceFileName[0] <= 'Z') ||
					(dataSourceFileName[0] >= 'a' && dataSourceFileName[0] <= 'z'))
					dataSourceFileName.Insert(0, '/');
			}
			return dataSourceFileName.ToString();
		}
		string IDBConnectionStringBuilder.BuildPasswordClause(DBPassword password)
		{
			return BuildPasswordClause(password);
		}
		private static string BuildPasswordClause(DBPassword password)
		{
			// the password is applied with PRAGMA key after opening the connection
			return string.Empty;
		}
		string IDBConnectionStringBuilder.BuildModeClause(bool exclusiveMode, bool readOnlyMode)
		{
			// exclusiveMode has no connection string form here. Exclusive locking is applied by
			// ApplyInitialSettings through its isExclusive flag.
			return BuildModeClause(readOnlyMode ? SqliteOpenMode.ReadOnly : SqliteOpenMode.ReadWrite);
		}
		private static string BuildModeClause(SqliteOpenMode mode)
		{
			// This emits the enum member name, for example "Mode=ReadWrite;".
			return string.Format("Mode={0};", mode.ToString());
		}
		string IDBConnectionStringBuilder.BuildServerClause(string server)
		{
			// SQLite does not support client-server operations
			throw new NotSupportedException("Server connection string clause not supported");
		}
		string IDBConnectionStringBuilder.BuildInstanceClause(string instance)
		{
			// SQLite does not support client-server operations
			throw new NotSupportedException("DB instance connection string clause not supported");
		}
		string IDBConnectionStringBuilder.BuildAuthenticationClause(DBAuthenticationMode mode)
		{
			// SQLite does not support authentication
			if (mode == DBAuthenticationMode.None)
				return string.Empty;
			throw new NotSupportedException("Authentication connection string clause not supported");
		}
		string IDBConnectionStringBuilder.BuildCredentialsClause(string username, string password)
		{
			// SQLite does not support credentials authentication
			throw new NotSupportedException("Credentials connection string clause not supported");
		}
		string IDBConnectionStringBuilder.BuildServicesClause(bool enablePooling, bool enableAutoTransactionEnlistment)
		{
			// pooling is always disabled by the default clause
			return string.Empty;
		}
		#endregion
		
		#region Query composition support
		/// <summary>Returns a database-specific statement for creating a primary key.</summary>
		/// <param name='tableName'><placeholderNullOrEmpty/></param>
		/// <param name='primaryKeyName'><placeholderNullOrEmpty/></param>
		/// <param name='fieldNames'><placeholderNullOrEmpty/></param>
		/// <returns><placeholderNotNull/></returns>
		public string BuildCreatePrimaryKeySql(string tableName, string primaryKeyName, IList<string> fieldNames)
		{
			// The primary key is expressed as a unique index, because SQLite cannot add a key
			// constraint to an existing table.
			return BuildCreateUniqueIndexSql(tableName, primaryKeyName, fieldNames);
		}
		private static string BuildCreateUniqueIndexSql(string tableName, string indexName, IList<string> fieldNames)
		{
			SqlBuilder sql = CreateSqlBuilder();
			// This produces CREATE UNIQUE INDEX name ON table (A,B). The opening parenthesis is
			// emitted with the first field, so fieldNames must hold at least one name.
			sql.Append("CREATE UNIQUE INDEX ").AppendName(indexName).Append(" ON ").AppendName(tableName).Append(' ');
			char delimiter = '(';
			foreach (string fieldName in fieldNames)
			{
				sql.Append(delimiter).AppendName(fieldName);
				delimiter = ',';
			}
			sql.Append(')');
			return sql.ToString();
		}

		/// <summary>Returns a database-specific statement for defining a default field value clause.</summary>
		/// <param name='tableName'><placeholderNotNull/></param>
		/// <param name='columnName'><placeholderNotNull/></param>
		/// <param name='value'><placeholderNullOrEmpty/></param>
		/// <param name='type'><placeholderNotNull/></param>
		/// <returns><placeholderNotNull/></returns>
		public string BuildDefaultClauseSql(string tableName, string columnName, object value, Type type)
		{
			// empty BLOB defaults are left out
			if (type == typeof(byte[]))
			{
				// An empty or null byte array default produces no clause at all, not an empty
				// binary literal.
				var valueByteArray = value as byte[];
				if (valueByteArray == null || valueByteArray.Length == 0)
					return ""; // just leave it out
			}
			var sql = CreateSqlBuilder();
			sql.Append(" DEFAULT ").AppendValue(value, type);
			return sql.ToString();
		}

		/// <summary>Returns a database-specific statement for dropping an index.</summary>
		/// <param name='tableName'><placeholderNotNull/></param>
		/// <param name='indexName'><placeholderNotNull/></param>
		/// <returns><placeholderNotNull/></returns>
		public string BuildDropIndexSql(string tableName, string indexName)
		{
			SqlBuilder sql = CreateSqlBuilder();
			// tableName is not needed because index names in SQLite are unique per database.
			sql.Append("DROP INDEX ").AppendName(indexName);
			return sql.ToString();
		}
		/// <param name='tableName'><placeholderNotNull/></param>
		/// <param name='indexNames'><placeholderNotNull/></param>
		/// <returns><placeholderNotNull/></returns>
		public string BuildDropIndexSql(string tableName, IList<string> indexNames)
		{
			return null;
		}

		/// <summary>Returns a database-specific statement for dropping a constraint by its fully-qualified name.</summary>
		/// <param name='tableName'><placeholderNotNull/></param>
		/// <param name='constraintName'><placeholderNotNull/></param>
		/// <returns><placeholderNotNull/></returns>
		public string BuildDropConstraintSql(string tableName, string constraintName)
		{
			throw new NotSupportedException("DROP CONSTRAINT not supported");
		}

		/// <summary>Returns a database-specific statement for dropping a constraint by its fully-qualified name.</summary>
		/// <param name='tableName'><placeholderNotNull/></param>
		/// <param name='constraintNames'><placeholderNotNull/></param>
		/// <returns><placeholderNotNull/></returns>
		public string BuildDropConstraintSql(string tableName, IList<string> constraintNames)
		{
			return null;
		}

		/// <summary>Returns a database-specific expression that limits the next query to return only the first N rows of the resultset.</summary>
		/// <param name='count'><placeholderPositive/></param>
		/// <returns><placeholderNotNull/></returns>
		/// <remarks><para>The databases supporting only limit in a suffix expression return an empty string.</para></remarks>
		public string BuildTopNSql(int count)
		{
			// The row limit goes in a suffix through BuildLimitNSql, so the prefix is empty.
			return "";
		}
		/// <param name='count'><placeholderPositive/></param>
		/// <returns><placeholderNotNull/></returns>
		/// <remarks><para>Some databases do not support limit in a prefix expression and return an empty string.</para></remarks>
		public string BuildLimitNSql(int count)
		{
			return "LIMIT " + count.ToString(CultureInfo.InvariantCulture);
		}

		/// <summary>Returns a database-specific expression for substringing a string.</summary>
		/// <param name='sourceExpression'><placeholderNotNull/></param>
		/// <param name='fromCharNumber'><placeholderPositive/></param>
		/// <param name='charCount'><placeholderPositive/></param>
		/// <returns><placeholderNotNull/></returns>
		public string BuildMidSql(string sourceExpression, int fromCharNumber, int charCount)
		{
			// SQLite's substr is 1-based, so fromCharNumber 1 is the first character. For example,
			// substr(x,2,3) returns characters 2 to 4.
			return "substr(" + sourceExpression + ',' + fromCharNumber.ToString(CultureInfo.InvariantCulture) + ',' + charCount.ToString(CultureInfo.InvariantCulture) + ")";
		}

		/// <summary>Returns a database-specific expression for if-then-else control flow.</summary>
		/// <param name='condition'><placeholderNotNull/></param>
		/// <param name='trueExpression'><placeholderNotNull/></param>
		/// <param name='falseExpression'><placeholderNotNull/></param>
		/// <returns><placeholderNotNull/></returns>
		public string BuildIfSql(string condition, string trueExpression, string falseExpression)
		{
			return "CASE WHEN " + condition + " THEN " + trueExpression + " ELSE " + falseExpression + " END";
		}

		/// <summary>Returns a database-specific expression for trimming a string.</summary>
		/// <param name='sourceExpression'><placeholderNotNull/></param>
		/// <returns><placeholderNotNull/></returns>
		public string BuildTrimSql(string sourceExpression)
		{
			return "trim(" + sourceExpression + ")";
		}

		/// <summary>Returns a database-specific expression for computing the length of a string.</summary>
		/// <param name='sourceExpression'><placeholderNotNull/></param>
		/// <returns><placeholderNotNull/></returns>
		public string BuildLenSql(string sourceExpression)
		{
			return "length(" + sourceExpression + ')';
		}

		/// <summary>Returns a database-specific expression that concatenates two or more string values.</summary>
		/// <param name='expression1'><placeholderNotNull/></param>
		/// <param name='expression2'><placeholderNotNull/></param>
		/// <param name='otherExpressions'><placeholderNullOrEmpty/></param>
		/// <returns><placeholderNotNull/></returns>
		public string BuildConcatSql(string expression1, string expression2, params string[] otherExpressions)
		{
			StringBuilder sql = new StringBuilder();
			const string delimiter = " || ";
			sql.Append(expression1).Append(delimiter).Append(expression2);
			foreach (string otherExpression in otherExpressions)
				sql.Append(delimiter).Append(otherExpression);
			return sql.ToString();
		}

		/// <summary>Returns a database-specific expression for referencing an aggregate alias in having clauses.</summary>
		/// <param name='aggregateExpression'><placeholderNotNull/></param>
		/// <param name='asName'><placeholderNotNull/></param>
		/// <returns><placeholderNotNull/></returns>
		/// <remarks><para><see cref='http://sqlite.org/lang_expr.html' qualifyHint='false'>These providers</see>
		/// support referencing aggregate aliases in having clauses.</para></remarks>
		public string BuildAggregateReferenceSql(string aggregateExpression, string asName)
		{
			// SQLite resolves the alias in HAVING, so the aggregate expression is not repeated.
			return asName;
		}
		#endregion

		/// <summary>Returns a database-specific name for a primitive type.</summary>
		/// <param name='type'><placeholderNotNull/></param>
		/// <param name='size'><placeholderPositive/></param>
		/// <returns><placeholderNotNull/></returns>
		public string BuildTypeNameSql(Type type, int size)
		{
			// Each name emitted here must stay accepted by ParseTypeName so that schema reads
			// round-trip. For example, double is written as FLOAT and read back as double.
			if (type == typeof(string))
			{
				string baseTypeName;
				// A size from 1 to 255 gives NVARCHAR(n). Zero, a negative size or more than 255
				// gives NTEXT. For example, size 300 becomes NTEXT COLLATE NOCASE. All string
				// columns compare case-insensitively.
				if (_useStrictTables)
					baseTypeName = "TEXT";
				// HACK: NVARCHAR(0) doesn't work on SQLite, so we revert back to the unlimited type instead
				else if (size > 0 && size <= 255)
					baseTypeName = "NVARCHAR(" + size.ToString(CultureInfo.InvariantCulture) + ")";
				else
					baseTypeName = "NTEXT";
				return baseTypeName + " COLLATE NOCASE";
			}
			if (type == typeof(bool))
				return _useStrictTables ? "INT" : "BIT";
			if (type == typeof(byte))
				return _useStrictTables ? "INT" : "TINYINT";
			if (type == typeof(short))
				return _useStrictTables ? "INT" : "SMALLINT";
			if (type == typeof(int))
				return _useStrictTables ? "INT" : "INT";
			if (type == typeof(long))
				return _useStrictTables ? "INT" : "BIGINT";
			if (type == typeof(float))
				return _useStrictTables ? "REAL" : "REAL";
			if (type == typeof(double))
				return _useStrictTables ? "REAL" : "FLOAT";
			if (type == typeof(DateTime))
				return _useStrictTables ? "TEXT" : "DATETIME";
			if (type == typeof(byte[]))
				return _useStrictTables ? "BLOB" : "BLOB";
			// Any type not listed, including Nullable<T>, decimal and Guid, throws.
			throw new ArgumentOutOfRangeException("type", "Unexpected data type = " + type.Name);
		}
		private static Type ParseTypeName(string typeName)
		{
			// see https://sqlite.org/lang_createtable.html#otoc (except we don't support foreign keys)
			if (string.IsNullOrEmpty(typeName))
				throw new ArgumentNullException("typeName");
			if (typeName.StartsWith("NVARCHAR", StringComparison.OrdinalIgnoreCase) ||
				String.Equals(typeName, "NTEXT", StringComparison.OrdinalIgnoreCase) ||
				String.Equals(typeName, "TEXT", StringComparison.OrdinalIgnoreCase))
				return typeof(string);
			if (String.Equals(typeName, "BIT", StringComparison.OrdinalIgnoreCase))
				return typeof(bool);
			if (String.Equals(typeName, "TINYINT", StringComparison.OrdinalIgnoreCase))
				return typeof(byte);
			if (String.Equals(typeName, "SMALLINT", StringComparison.OrdinalIgnoreCase))
				return typeof(short);
			if (String.Equals(typeName, "INT", StringComparison.OrdinalIgnoreCase))
				return typeof(int);
			if (String.Equals(typeName, "BIGINT", StringComparison.OrdinalIgnoreCase))
				return typeof(long);
			// REAL is emitted for float only in non-strict mode. When strict tables are on, REAL
			// comes from double as well, so it is read back as double.
			if (String.Equals(typeName, "REAL", StringComparison.OrdinalIgnoreCase))
				return _useStrictTables ? typeof(double) : typeof(float);
			if (String.Equals(typeName, "FLOAT", StringComparison.OrdinalIgnoreCase))
				return typeof(double);
			if (String.Equals(typeName, "DATETIME", StringComparison.OrdinalIgnoreCase))
				return typeof(DateTime);
			if (String.Equals(typeName, "BLOB", StringComparison.OrdinalIgnoreCase))
				return typeof(byte[]);
			throw new ArgumentOutOfRangeException("typeName", "Unexpected data type = " + typeName);
		}

		void IDBProvider.ApplyInitialSettings(DbConnection connection, DBPassword password, bool isExclusive)
		{
			ApplyInitialSettings(connection, password, isExclusive);
		}
		private static void ApplyInitialSettings(DbConnection connection, DBPassword password, bool isExclusive)
		{
			// the key is applied before any other pragma

			if (password != null)
			{
				SqlBuilder sql = CreateSqlBuilder();
				sql.Append("PRAGMA key = ");
				int passwordType = 1; // (default of 1)
				// Raw bytes take precedence over Password. A null Password is sent as an empty
				// string literal.
				if (password.PasswordRawBytes == null)
					sql.AppendValue(password.Password ?? string.Empty);
				else
					sql.Append('"').AppendValue(password.PasswordRawBytes).Append('"');
				sql.Append(';');
				switch (passwordType)
				{
					case 0: // raw passphrase
					case 1: // hexadecimal key
						using (DbCommand command = connection.CreateCommand())
						{
							command.CommandText = sql.ToString();
							command.ExecuteNonQuery();
						}
						break;
				}
			}

			using (DbCommand command = connection.CreateCommand())
			{
				// This runs after the key, as the leading comment requires, and on every
				// connection whether or not a password was given.
				command.CommandText = "PRAGMA memory_security = 0;";
				command.ExecuteNonQuery();
			}

			if (isExclusive)
			{
				using (DbCommand command = connection.CreateCommand())
				{
					// This applies only to exclusive opens. The locking mode belongs to this
					// connection and lasts until it closes. That is why pooling is switched off in
					// the default clause.
					command.CommandText = "PRAGMA locking_mode = EXCLUSIVE";
					command.ExecuteNonQuery();
				}
			}

			// NOTE: SQLite does not throw exception if key is wrong until trying to query type structure
			RunInitialQuery(connection);
		}
		private static void RunInitialQuery(DbConnection connection)
		{
			using (DbCommand command = connection.CreateCommand())
			{
				// Reading one row forces SQLite to decode the first page. A wrong key therefore
				// fails here, with an error that IsInvalidPasswordException can classify, not at
				// some later call. An empty database returns no row, and that is not an error.
				command.CommandText = "SELECT name FROM sqlite_master WHERE type='table' LIMIT 1";
				using (DbDataReader reader = command.ExecuteReader())
					reader.Read();
			}
		}

		/// <summary>Verifies that the provider is installed sufficient to open database connections (true if available, false otherwise).</summary>
		/// <param name='notInstalledException'>Receives the data provider installation exception when the method returns false or <c>null</c> otherwise.</param>
		/// <returns><placeholderBool/></returns>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		public static bool CheckIsInstalled(ref Exception notInstalledException)
		{
			try
			{
				// Any failure, such as a missing native binary, is returned through
				// notInstalledException. On success the caller's value is left as it was.
				CheckIsInstalled_Internal();
				return true;
			}
			catch (Exception ex)
			{
				notInstalledException = ex;
			}
			return false;
		}

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		private static void CheckIsInstalled_Internal()
		{
			InitializeProvider();
			// Creating a connection object makes the managed driver touch the registered native
			// binding, so load failures surface here, not on first use.
			using (var connection = new SqliteConnection())
			{
			}
		}

		/// <summary>Returns true if the exception is caused by an attempt to use an invalid password to access a database or false otherwise.</summary>
		/// <param name='ex'><placeholderNotNull/></param>
		/// <returns><placeholderBool/></returns>
		[DebuggerStepThrough]
		bool IDBProvider.IsInvalidPasswordException(Exception ex)
		{
			return IsInvalidPasswordException(ex);
		}
		/// <summary>Returns true if the exception is caused by an attempt to use an invalid password to access a database or false otherwise.</summary>
		/// <param name='ex'><placeholderNotNull/></param>
		/// <returns><placeholderBool/></returns>
		public static bool IsInvalidPasswordException(Exception ex)
		{
			// https://www.sqlite.org/rescode.html
			SqliteException sqliteException = ex as SqliteException;
			if (sqliteException != null)
			{
				// Error code 26 is SQLITE_NOTADB, which a wrong key produces at the first read.
				// Inner exceptions are not inspected.
				if (sqliteException.SqliteErrorCode == 26) /* SQLITE_NOTADB */
					return true;
			}
			return false;
		}
		/// <summary>Returns true if the exception is caused when the <see cref='M:System.Data.Common.DbTransaction.Commit'/> method fails even when all contents changes have been written.</summary>
		/// <param name='exception'><placeholderNotNull/></param>
		/// <returns><placeholderBool/></returns>
		/// <remarks><para>This flag indicates whether the current transaction should wait to roll back until the next time it is disposed incidentally to calling an exception.</para></remarks>
		public bool IsOperationSucceededException(Exception exception)
		{
			// This always returns false, so a failed commit is never treated as having succeeded.
			return false;
		}
		/// <summary>Returns true if the exception is caused by an attempt to open an encrypted database that requires upgrading or false otherwise.</summary>
		/// <param name='exception'><placeholderNotNull/></param>
		/// <returns><placeholderBool/></returns>
		/// <remarks><para>This per-provider method may inspect <see cref='P:System.Exception.InnerException'/> and any other properties (replacing the exception with an inner exception as desired)
		/// in order to better classify the exception.</para></remarks>
		public bool IsUpgradeRequiredException(Exception exception)
		{
			return false;
		}
		
		/// <summary>Returns true if the exception is caused by an attempt to access a database that could be damaged and requires repair before proceeding or false otherwise.</summary>
		/// <param name='exception'><placeholderNotNull/></param>
		/// <returns><placeholderBool/></returns>
		/// <remarks><para>This per-provider method may inspect <see cref='P:System.Exception.InnerException'/> and any other properties (replacing the exception with an inner exception as desired)
		/// in order to better classify the exception.</para></remarks>
		public bool IsRepairRequiredException(Exception exception)
		{
			return false;
		}

		#region Utility methods
		private static SqlBuilder CreateSqlBuilder()
		{
			// These are the same literal settings the provider reports through its constants, so
			// SQL built here uses the same literal syntax as SQL built through the DBDatabase
			// builder.
			return new SqlBuilder(DateLiteralDelimiter, StringLiteralPrefix, BinaryLiteralPrefix, BinaryLiteralSuffix, EmptyBinaryLiteral, false);
		}
		#endregion
		#endregion
	}
}
