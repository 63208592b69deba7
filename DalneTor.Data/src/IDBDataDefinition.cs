/*
 * Schema-level operations against one database, expressed by object names. They create, alter and
 * drop tables, keys, indexes, views and constraints, and ask whether databases, schemas, tables,
 * views, fields, indexes or constraints exist. Most Drop methods come in a single-name and a list
 * form, and view methods come with and without a schema name. The Get methods read the catalog and
 * return arrays of names, types, field definitions, or constraint and index descriptions.
 */
using System.Collections.Generic;

namespace DalneTor.Data
{
    public interface IDBDataDefinition
    {
        void CreateTable(string tableName,
            IList<DBFieldDefinition> fields);

        void CreatePrimaryKey(string tableName, string primaryKeyName,
            IList<string> fieldNames);

        /// <summary>
        /// IDBProvider has SupportsIndexIncludeFields and SupportsIndexFillFactor flags that match
        /// the includeFieldNames and fillPercentage arguments.
        /// </summary>
        void CreateIndex(string tableName, string indexName,
            IList<string> fieldNames, IList<string> includeFieldNames, int fillPercentage);

        /// <summary>
        /// One call both removes the named fields and adds the new definitions.
        /// </summary>
        void AlterTable(string tableName,
            IList<string> fieldNamesToDrop, IList<DBFieldDefinition> fieldsToAdd);

        void DropTable(string tableName);

        void DropTables(IList<string> tableNames);

        void DropView(string viewName);

        void DropView(string schemaName, string viewName);

        void DropIndex(string tableName, string indexName);

        void DropIndexes(string tableName, IList<string> indexNames);

        void DropConstraint(string tableName, string constraintName);

        void DropConstraints(string tableName, IList<string> constraintNames);

        // Other Methods

        void AlterTableName(string oldTableName, string newTableName,
            IList<DBFieldDefinition> fields);

        /// <summary>
        /// The renamed field is given as a full DBFieldDefinition rather than just its new name.
        /// </summary>
        void AlterTableFieldName(string tableName,
            string oldFieldName, DBFieldDefinition field);

        void AlterTableFieldType(string tableName,
            DBFieldDefinition field);

        bool CheckDatabaseExists(string databaseName);

        bool CheckTableExists(string tableName);

        bool CheckTableFieldExists(string tableName, string fieldName);

        bool CheckViewExists(string viewName);

        bool CheckViewExists(string schemaName, string viewName);

        bool CheckViewFieldExists(string viewName, string fieldName);

        bool CheckIndexExists(string tableName, string indexName);

        bool CheckConstraintExists(string tableName, string constraintName);

        string[] GetDatabaseNames();

        string[] GetSchemaNames();

        bool CheckSchemaExists(string schemaName);

        string[] GetTableNames();

        string[] GetTableFieldNames(string tableName);

        DBDataType[] GetTableFieldTypes(string tableName, string[] fieldNames);

        DBFieldDefinition[] GetTableFieldDefinitions(string tableName, string[] fieldNames);

        string[] GetViewNames(string schemaName);

        string[] GetViewFieldNames(string schemaName, string viewName);

        DBDataType[] GetViewFieldTypes(string schemaName, string viewName, string[] fieldNames);

        DBFieldDefinition[] GetViewFieldDefinitions(string schemaName, string viewName, string[] fieldNames);

        /// <summary>
        /// Each restrictTo argument filters the result by constraint, table or column name.
        /// </summary>
        DBConstraintOrIndexInfo[] GetConstraints(string restrictToConstraintName,
            string restrictToTableName, string restrictToColumnName);

        DBConstraintOrIndexInfo[] GetIndexes(string restrictToIndexName,
            string restrictToTableName, string restrictToColumnName);

        /// <summary>
        /// Returns constraints and indexes together through two out arrays, with one name filter
        /// covering both.
        /// </summary>
        void GetConstraintsAndIndexes(string restrictToConstraintOrIndexName,
            string restrictToTableName, string restrictToColumnName,
            out DBConstraintOrIndexInfo[] constraints, out DBConstraintOrIndexInfo[] indexes);
    }
}
