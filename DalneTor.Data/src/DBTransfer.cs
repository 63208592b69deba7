/*
 * Moves table rows and key structure from one database to another. CopyRows reads the source
 * through one data reader. It either hands that reader to the target provider's bulk copy, or
 * builds one parameterized INSERT, prepares it once and executes it for each source row.
 * CopyConstraintsAndIndexes reads the source table's constraints and indexes, and removes any that
 * touch excluded fields through RemoveConstraintsOrIndexesInvolvingFieldNames. It then recreates
 * one primary key and the remaining indexes on the target under default index names.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using DalneTor.Metadata;

namespace DalneTor.Data
{
    /// <summary>
    /// Static functions for complex data transfers between two databases.
    /// </summary>
    public static class DBTransfer
    {
        /// <summary>
        /// Copies rows from the source to a table in the destination database.  Uses the
        /// provider's bulk copy support where the target provider offers it.
        /// </summary>
        /// <remarks>
        /// Source reader columns are matched to the given field definitions by name; thus it is possible
        /// to copy rows from a source table where the columns are in a different order than the
        /// target table.  The target table must exist prior to the copy taking place.  Also,
        /// this function assumes the destination table exists and is usually empty - deleting
        /// rows prior to calling this function can be a good strategy to make sure the function
        /// appends rows to an empty table.
        /// </remarks>
        static public void CopyRows(
            DBDatabase dbSource, DBDatabase dbTarget,
            string tableName, IList<DBFieldDefinition> fields,
            DbCommand sourceSelectCommand, DbTransaction transaction,
            DbBulkCopyRowsCopiedCallback rowsCopiedCallback)
        {
            // The reader is disposed at the end of either path. The bulk-copy path passes it
            // unread, while the fallback path consumes its first row in the Read check below.
            using (DbDataReader sourceReader = dbSource.OpenDataReader(sourceSelectCommand))
            {
                bool hasBulkCopy, bulkCopyRequiresExclusive;
                dbTarget.Provider.GetBulkCopySupport(out hasBulkCopy, out bulkCopyRequiresExclusive);
                // Example: a provider that has bulk copy but requires exclusive access, with a
                // target whose IsExclusive is false, takes the row-by-row INSERT path instead.
                if (hasBulkCopy && (!bulkCopyRequiresExclusive || dbTarget.IsExclusive))
                {
                    // Bulk copy receives only the target field names, in the order of the fields
                    // list. No name matching against the reader happens on this path.
                    string[] fieldNames = new string[fields.Count];
                    for (int i = 0; i < fields.Count; ++i)
                        fieldNames[i] = fields[i].Name;
                    dbTarget.Provider.BulkCopy(dbTarget, tableName, fieldNames, sourceReader, transaction, rowsCopiedCallback);
                }
                else if (sourceReader.Read())
                {
                    // Get list of field definitions for source reader
                    DBFieldDefinition[] fieldDefinitions = new DBFieldDefinition[sourceReader.FieldCount];
                    // Each source column is matched, ignoring case, to the first field definition
                    // with that name. Columns with no match stay null and are left out of the
                    // column list, the parameters and the values. Example: reader columns (B, X,
                    // A) with fields {A, B} give [B, null, A].
                    for (int i = 0; i < sourceReader.FieldCount; ++i)
                    {
                        string fieldName = sourceReader.GetName(i);
                        fieldDefinitions[i] = null;
                        foreach (DBFieldDefinition scan in fields)
                        {
                            if (String.Equals(fieldName, scan.Name, StringComparison.OrdinalIgnoreCase))
                            {
                                fieldDefinitions[i] = scan;
                                break;
                            }
                        }
                    }

                    // The column list and the VALUES list are built in separate passes over the
                    // same array, and both skip null entries, so the nth column name lines up with
                    // the nth placeholder.
                    SqlBuilder command = dbTarget.CreateSqlBuilder();
                    command.Append("INSERT INTO ").AppendName(tableName).Append(' ');
                    char separator = '(';
                    for (int i = 0; i < fieldDefinitions.Length; ++i)
                    {
                        DBFieldDefinition fieldDef = fieldDefinitions[i];
                        if (fieldDef != null)
                        {
                            command.Append(separator).AppendName(fieldDef.Name);
                            separator = ',';
                        }
                    }
                    command.Append(") VALUES ");

                    // Everything after the command is created sits in the try, so a failure in
                    // connection setup or Prepare still reaches the finally block.
                    DbCommand dbCommand = dbTarget.Provider.Factory.CreateCommand();
                    try
                    {
                    // Without a transaction, the target lends a connection that the finally block
                    // returns. With one, the transaction's own connection is used and left to the
                    // caller.
                    if (transaction == null)
                        dbCommand.Connection = dbTarget.AcquireConnection();
                    else
                        dbCommand.Connection = transaction.Connection;
                    separator = '(';
                    for (int i = 0; i < fieldDefinitions.Length; ++i)
                    {
                        DBFieldDefinition fieldDef = fieldDefinitions[i];
                        if (fieldDef != null)
                        {
                            // Creates one input parameter per matched column, named after the
                            // field and typed from its DBDataType Type and MaxLength. Parameters
                            // are added in column order, which the row loop relies on.
                            DbParameter parameter = dbTarget.Provider.Factory.CreateParameter();
                            parameter.ParameterName = fieldDef.Name;
                            parameter.Direction = ParameterDirection.Input;
                            dbTarget.Provider.SetParameterType(parameter, fieldDef.Type.Type, fieldDef.Type.MaxLength);
                            dbCommand.Parameters.Add(parameter);

                            // The provider turns the parameter into its placeholder text for the
                            // SQL, so the statement uses the provider's parameter syntax.
                            command.Append(separator).Append(dbTarget.Provider.GetParameterName(parameter));
                            separator = ',';
                        }
                    }
                    command.Append(')');

                    dbCommand.Transaction = transaction;
                    dbCommand.CommandType = CommandType.Text;
                    dbCommand.CommandText = command.ToString();
                    // A negative timeout leaves the command's default in place, and so does a
                    // provider that does not support command timeouts.
                    int timeoutSecs = dbTarget.CommandTextTimeoutSecs;
                    if (timeoutSecs >= 0 && dbTarget.Provider.SupportsCommandTimeout)
                        dbCommand.CommandTimeout = timeoutSecs;
                    // Prepared once, then reused for every row, with only the parameter values
                    // changing.
                    dbCommand.Prepare();

                    int rowsCopied = 0;
                    do
                    {
                        // Only fill in the fields the destination table is expecting
                        int paramIndex = 0;
                        // paramIndex advances only for matched columns, mirroring how the
                        // parameters were added. With [B, null, A], parameter 0 gets reader column
                        // 0 and parameter 1 gets reader column 2.
                        for (int i = 0; i < fieldDefinitions.Length; ++i)
                        {
                            DBFieldDefinition fieldDef = fieldDefinitions[i];
                            if (fieldDef != null)
                            {
                                object value;
                                // A database null in the source is replaced by the field's
                                // DefaultValue, which is passed as given, even when it is itself
                                // null.
                                if (sourceReader.IsDBNull(i))
                                    value = fieldDef.DefaultValue;
                                else
                                    value = sourceReader[i];
                                dbCommand.Parameters[paramIndex].Value = value;
                                ++paramIndex;
                            }
                        }

                        // The do-while runs at least once, because the Read check that selected
                        // this path already read the first row. An empty source never reaches
                        // here.
                        dbTarget.Execute(dbCommand);
                        ++rowsCopied;
                    } while (sourceReader.Read());

                    }
                    finally
                    {
                    // This release and the Dispose below also run if Execute throws.
                    if (transaction == null && dbCommand.Connection != null)
                        dbTarget.ReleaseConnection(dbCommand.Connection);
                    dbCommand.Dispose();
                    dbCommand = null;
                    }
                }
            }
        }

        /// <summary>
        /// Copies all constaints and indexes from one database schema to another.
        /// </summary>
        static public void CopyConstraintsAndIndexes(DBDatabase dbSource, DBDatabase dbTarget, string tableName, IList<string> excludeFieldNames)
        {
            DBConstraintOrIndexInfo[] constraints;
            DBConstraintOrIndexInfo[] indexes;
            dbSource.GetConstraintsAndIndexes(null, tableName, null, out constraints, out indexes);
            // Constraints touching an excluded field are removed before any primary key is chosen,
            // so such a key is not recreated at all.
            constraints = RemoveConstraintsOrIndexesInvolvingFieldNames(constraints, excludeFieldNames);
            DBConstraintOrIndexInfo primaryKey = null;
            // Constraints whose names begin with DF_, in any case, are ignored, and every other
            // constraint is taken as the primary key. The first one wins. A later one is accepted
            // only if its key columns form the same set, ignoring order and case. For example,
            // (Id) and (id) pass, while (Id, Name) against (Id) throws.
            foreach (DBConstraintOrIndexInfo keyConstraint in constraints)
            {
                if (!keyConstraint.Name.StartsWith("DF_", StringComparison.OrdinalIgnoreCase))
                {
                    if (primaryKey == null)
                        primaryKey = keyConstraint;
                    else
                    {
                        // Paranoia - this shouldn't happen with a single-primary key
                        HashSet<string> aColumnNames = new HashSet<string>(primaryKey.KeyColumnNames, StringComparer.OrdinalIgnoreCase);
                        HashSet<string> bColumnNames = new HashSet<string>(keyConstraint.KeyColumnNames, StringComparer.OrdinalIgnoreCase);
                        if (!aColumnNames.SetEquals(bColumnNames))
                            throw new InvalidOperationException(String.Format("Duplicate primary key on table = {0} with different fields: {1} (count = {2}) vs {3} (count = {4})",
                                tableName, primaryKey.Name, primaryKey.KeyColumnNames.Count, keyConstraint.Name, keyConstraint.KeyColumnNames.Count));
                    }
                }
            }
            // A table with no qualifying constraint gets no primary key on the target.
            if (primaryKey != null)
                dbTarget.CreatePrimaryKeyOnTable(tableName, primaryKey.KeyColumnNames);

            indexes = RemoveConstraintsOrIndexesInvolvingFieldNames(indexes, excludeFieldNames);
            // Holds the names created so far. It is sized to the index count, since each index
            // adds at most one name.
            string[] createdIndexNames = new string[indexes.Length];
            int createdIndexCountOfNames = 0;
            foreach (DBConstraintOrIndexInfo index in indexes)
            {
                // Indexes are recreated under the default name that DalneTor software would generate;
                // an index whose default name was already created is skipped as a duplicate.
                string indexName = RecordIndex.GetDefaultName(tableName, index.KeyColumnNames);
                // Only the first index to produce a given default name, compared ignoring case, is
                // created. Later ones are skipped, and their include columns are not applied.
                bool isDuplicateIndexKeyName = false;
                for (int i = 0; i < createdIndexCountOfNames; ++i)
                {
                    if (String.Equals(createdIndexNames[i], indexName, StringComparison.OrdinalIgnoreCase))
                    {
                        isDuplicateIndexKeyName = true;
                        break;
                    }
                }
                if (isDuplicateIndexKeyName)
                    continue;
                IList<string> includeColumnNames;
                // Include columns are carried over only when the target provider supports them.
                // Otherwise the index is created on its key columns alone.
                if (dbTarget.Provider.SupportsIndexIncludeFields)
                    includeColumnNames = index.IncludeColumnNames;
                else
                    includeColumnNames = new string[0];
                dbTarget.AddIndexToTable(tableName, indexName, index.KeyColumnNames, includeColumnNames, 0);
                createdIndexNames[createdIndexCountOfNames] = indexName;
                ++createdIndexCountOfNames;
            }
        }

        /// <summary>
        /// Returns the input array itself when there is nothing to exclude; otherwise it returns a
        /// filtered copy that keeps the original order. An entry is dropped when any excluded name
        /// matches, ignoring case, any of its key or include columns. For example, excluding Notes
        /// removes an index on (Id) that includes Notes.
        /// </summary>
        private static DBConstraintOrIndexInfo[] RemoveConstraintsOrIndexesInvolvingFieldNames(DBConstraintOrIndexInfo[] constraintsOrIndexes, IList<string> fieldNames)
        {
            if (fieldNames == null || fieldNames.Count == 0)
                return constraintsOrIndexes;
            // Allocated at full size, then trimmed to the kept count by Array.Resize at the end.
            DBConstraintOrIndexInfo[] filteredConstraints = new DBConstraintOrIndexInfo[constraintsOrIndexes.Length];
            int filteredCount = 0;
            foreach (DBConstraintOrIndexInfo constraintOrIndex in constraintsOrIndexes)
            {
                bool hasMatch = false;
                foreach (string fieldName in fieldNames)
                {
                    foreach (string columnName in constraintOrIndex.KeyColumnNames)
                    {
                        if (String.Equals(fieldName, columnName, StringComparison.OrdinalIgnoreCase))
                        {
                            hasMatch = true;
                            break;
                        }
                    }
                    // Stops checking further excluded names as soon as one has matched.
                    if (hasMatch)
                        break;
                    foreach (string columnName in constraintOrIndex.IncludeColumnNames)
                    {
                        if (String.Equals(fieldName, columnName, StringComparison.OrdinalIgnoreCase))
                        {
                            hasMatch = true;
                            break;
                        }
                    }
                    if (hasMatch)
                        break;
                }
                if (!hasMatch)
                {
                    filteredConstraints[filteredCount] = constraintOrIndex;
                    ++filteredCount;
                }
            }
            Array.Resize(ref filteredConstraints, filteredCount);
            return filteredConstraints;
        }
    }
}
