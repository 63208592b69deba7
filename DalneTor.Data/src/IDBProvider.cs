/*
 * Describes one database engine to the data layer: its ADO.NET factory and connection string
 * builder, size and name limits, and the SQL spelling of operators, functions and literals. It
 * also carries flags for the statement forms the engine accepts, schema tables read through a
 * DBDatabase, and operations on a database file. The rest covers SQL text builders, initial
 * connection settings, and tests that classify exceptions the engine throws. Members return
 * strings, flags or DataTables, so callers adapt by querying the provider.
 */
using System;
using System.Data;
using System.Data.Common;

namespace DalneTor.Data
{
    public interface IDBProvider
    {
        // Factory Method(s)

        DbProviderFactory Factory { get; }

        IDBConnectionStringBuilder CreateConnectionStringBuilder();

        // Provider Properties Queries

        int MaxColumnsPerQuery { get; }

        /// <summary>
        /// These limits bound generated statements: columns and parameters per query, and
        /// identifier length.
        /// </summary>
        int MaxParametersPerQuery { get; }

        int MaxNameLength { get; }

        long MaxDatabaseSize { get; }

        /// <summary>
        /// Each operation below has an Operator and a Function member, giving the infix spelling
        /// and the function-call spelling of that operation in this engine's SQL.
        /// </summary>
        string ModOperator { get; }

        string ModFunction { get; }

        string DivOperator { get; }

        string DivFunction { get; }

        string PowOperator { get; }

        string PowFunction { get; }

        string ConcatOperator { get; }

        string ConcatFunction { get; }

        string BitwiseAndOperator { get; }

        string BitwiseAndFunction { get; }

        string BitwiseOrOperator { get; }

        string BitwiseOrFunction { get; }

        string BitwiseXorOperator { get; }

        string BitwiseXorFunction { get; }

        string BitwiseNotOperator { get; }

        string BitwiseNotFunction { get; }

        string AbsFunction { get; }

        /// <summary>
        /// Literal syntax: a single-char delimiter around dates, a prefix and suffix around binary
        /// literals, the text of an empty binary literal, and a prefix placed before string
        /// literals.
        /// </summary>
        char DateLiteralDelimiter { get; }

        string NowExpression { get; }

        string BinaryLiteralPrefix { get; }

        string BinaryLiteralSuffix { get; }

        string EmptyBinaryLiteral { get; }

        string StringLiteralPrefix { get; }

        string CreateTableSuffix { get; }

        /// <summary>
        /// Feature flags: each answers whether the engine allows the named kind of connection use,
        /// statement or ALTER/DROP form.
        /// </summary>
        bool SupportsThreadedOpenConnection { get; }

        bool SupportsThreadedExecuteReader { get; }

        bool SupportsSequentialExecuteReader { get; }

        bool SupportsMultipleOpenCommands { get; }

        bool RequiresRetainingCommandForReader { get; }

        bool SupportsUpdateFrom { get; }

        int MaxInsertValuesRows { get; }

        bool SupportsCommandTimeout { get; }

        bool SupportsAlterTableAddColumnMulti { get; }

        bool SupportsAlterTableAlterColumn { get; }

        bool SupportsAlterTableDropColumn { get; }

        bool SupportsAlterTableDropColumnMulti { get; }

        bool SupportsDropTableMulti { get; }

        bool MustSetDefaultValueAfterAddColumn { get; }

        bool SupportsTruncateTable { get; }

        bool SupportsMerge { get; }

        string MergeWithHoldLockSql { get; }

        bool SupportsInsertOrReplace { get; }

        int MaxPasswordLength { get; }

        bool RequiresSingleProcessorCompact { get; }

        bool IncludeAllFieldsInKeyCondition { get; }

        bool SupportsGetFieldTypeFromColumnsSchemaRow { get; }

        bool SupportsGetFieldCommentFromColumnsSchemaRow { get; }

        // Provider Connection Queries

        void GetRenameTableSupport(out bool isSupported, out bool requiresExclusiveConnection);

        void RenameTable(DBDatabase db, string oldTableName, string newTableName);

        /// <summary>
        /// Like GetRenameTableSupport and GetBulkCopySupport, this reports through two out flags
        /// whether the operation that follows is available and whether it needs an exclusive
        /// connection.
        /// </summary>
        void GetRenameColumnSupport(out bool isSupported, out bool requiresExclusiveConnection);

        void RenameColumn(DBDatabase db, string tableName, string oldColumnName, string newColumnName);

        void GetBulkCopySupport(out bool isSupported, out bool requiresExclusiveConnection);

        /// <summary>
        /// Copies rows read from dataReader into the named fields of tableName under the given
        /// transaction. rowsCopiedCallback receives a running count and a ref abort flag.
        /// </summary>
        void BulkCopy(DBDatabase db, string tableName, string[] fieldNames, IDataReader dataReader,
            DbTransaction transaction, DbBulkCopyRowsCopiedCallback rowsCopiedCallback);

        string GetParameterName(DbParameter parameter);

        void SetParameterType(DbParameter parameter, Type type, int size);

        // Schema Extractions

        DataTable OpenDatabasesSchemaTable(DBDatabase db, string restrictToDatabaseName);

        /// <summary>
        /// Each Open...SchemaTable call returns a DataTable read through db, filtered by its
        /// restrictTo arguments.
        /// </summary>
        DataTable OpenSchemasSchemaTable(DBDatabase db, string restrictToSchemaName);

        DataTable OpenTablesSchemaTable(DBDatabase db, string restrictToTableName);

        DataTable OpenTableColumnsSchemaTable(DBDatabase db, string restrictToTableName,
            string restrictToColumnName);

        DataTable OpenRawIndexFieldsSchemaTable(DBDatabase db, string restrictToTableName,
            string restrictToIndexName, string restrictToColumnName);

        DataTable OpenProceduresSchemaTable(DBDatabase db, string restrictToProcedureName);

        DataTable OpenViewsSchemaTable(DBDatabase db, string restrictToSchemaName,
            string restrictToViewName);

        DataTable OpenViewColumnsSchemaTable(DBDatabase db, string restrictToSchemaName,
            string restrictToViewName, string restrictToColumnName);

        // Schema Manipulations

        DBDataType GetFieldTypeFromColumnsSchemaRow(DataRow columnSchemaRow);

        /// <summary>
        /// These two read one row of the table-columns schema table and pair with the
        /// Supports...FromColumnsSchemaRow flags of the same names.
        /// </summary>
        string GetFieldCommentFromColumnsSchemaRow(DataRow columnSchemaRow);

        // Physical Database Manipulation(s)

        void CreateDatabase(string fileName, DBPassword password);

        /// <summary>
        /// File-level operations take a file name and DBPassword rather than a DBDatabase.
        /// VerifyDatabase returns a bool and takes attemptRepair as its third argument.
        /// </summary>
        bool VerifyDatabase(string fileName, DBPassword password, bool attemptRepair);

        void CompactDatabase(string fileName, DBPassword password);

        void UpgradeDatabase(string fileName, DBPassword password);

        void ChangeDatabasePassword(string fileName, DBPassword oldPassword,
            DBPassword newPassword);

        string GetDatabaseVersion(string fileName, DBPassword password);

        // SQL Code Generation

        string BuildCreatePrimaryKeySql(string tableName, string primaryKeyName,
            System.Collections.Generic.IList<string> fieldNames);

        /// <summary>
        /// Builds the DEFAULT clause text for a column from a value and its CLR type.
        /// </summary>
        string BuildDefaultClauseSql(
            string tableName, string columnName, object value, Type type);

        string BuildDropIndexSql(
            string tableName, string indexName);

        string BuildDropIndexSql(
            string tableName, System.Collections.Generic.IList<string> indexNames);

        string BuildDropConstraintSql(
            string tableName, string constraintName);

        string BuildDropConstraintSql(
            string tableName, System.Collections.Generic.IList<string> constraintNames);

        /// <summary>
        /// Row-limiting fragments come in two forms, a TOP n style and a LIMIT n style.
        /// </summary>
        string BuildTopNSql(
            int count);

        string BuildLimitNSql(
            int count);

        string BuildMidSql(
            string sourceExpression, int fromCharNumber, int charCount);

        string BuildIfSql(
            string condition, string trueExpression, string falseExpression);

        string BuildTrimSql(
            string sourceExpression);

        string BuildLenSql(
            string sourceExpression);

        /// <summary>
        /// The signature requires two expressions; params adds any further ones.
        /// </summary>
        string BuildConcatSql(
            string expression1, string expression2, params string[] otherExpressions);

        string BuildAggregateReferenceSql(
            string aggregateExpression, string asName);

        string BuildTypeNameSql(
            Type type, int size);

        bool SupportsIndexIncludeFields { get; }

        bool SupportsIndexFillFactor { get; }

        // Connection Handling

        void ApplyInitialSettings(
            DbConnection connection, DBPassword password, bool isExclusive);

        // Server Error Handling

        bool IsInvalidPasswordException(Exception exception);

        /// <summary>
        /// These predicates classify engine exceptions as a bad password, a reported success, an
        /// upgrade needed or a repair needed.
        /// </summary>
        bool IsOperationSucceededException(Exception exception);

        bool IsUpgradeRequiredException(Exception exception);

        bool IsRepairRequiredException(Exception exception);
    }
}
