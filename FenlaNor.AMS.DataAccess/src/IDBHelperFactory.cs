using System;

using DalneTor.Metadata;
using DalneTor.Metadata.Serialization;

namespace FenlaNor.AMS.DataAccess
{
    /// <summary>
    /// Defines a factory class to create IDBReader, IDBWriter, and other utility classes.
    /// </summary>
    public interface IDBHelperFactory
    {
        /// <summary>
        /// Creates an IDBReader from a database.
        /// </summary>
        /// <param name="tableNamesOnly">true to return names of tables and columns with no other information, false to get all metadata and data from the database</param>
        IDBReader CreateReader(bool tableNamesOnly);

        /// <summary>
        /// Creates an IDBWriter to write data to a database.
        /// </summary>
        /// <param name="existingAction">what to do when a table already exists in the destination data source</param>
        /// <param name="useBulkCopy">true to optimize speed by using SqlBulkCopy instead of prepared commands</param>
        /// <param name="useTransaction">true to commit all changes at the end instead of after every command</param>
        /// <param name="ignoreMissingNonKeyFieldsInTargetDB">true to ignore non-key fields present in source but missing in newer target, false to throw</param>
        IDBWriter CreateWriter(ExistingDataAction existingAction, bool useBulkCopy, bool usePreparedCommands, bool useTransaction, bool ignoreMissingNonKeyFieldsInTargetDB);

        /// <summary>
        /// Updates an item in a table without changing the item's key.
        /// </summary>
        /// <param name="tableIndex">index of a table</param>
        /// <param name="keyFieldValues">key value used to locate specific item in the table</param>
        /// <param name="newValue">new value (must not contain key values)</param>
        /// <param name="fieldIndexes">invariant metadata field indexes of fields to be updated, or null to update all fields</param>
        void UpdateItem(int tableIndex, object[] keyFieldValues, RecordData newValue, int[] fieldIndexes);

        /// <summary>
        /// Executes an SQL command in a database.
        /// </summary>
        /// <param name="command">SQL command</param>
        /// <returns>Number of rows affected</returns>
        int Execute(string command);

        /// <summary>
        /// These three lookups take the same arguments as the same-named members of IDbAccess.
        /// </summary>
        T FindItem<T>(int tableIndex, DbAccess.CreateRecordDelegate<T> createDelegate, object[] keyFieldValues);
        T[] FindItemsByKeyPrefix<T>(int tableIndex, DbAccess.CreateRecordDelegate<T> createDelegate, object[] keyFieldPrefixValues);
        T[] GetItems<T>(int tableIndex, DbAccess.CreateRecordDelegate<T> createDelegate, Predicate<T> matchDelegate);
        /// <summary>
        /// values holds one array of ranges per key field, in key field order.
        /// </summary>
        RecordData[] GetRecordDataByKeys(RecordInvariantMetadata invariantMetadata, DbValueRange[][] values);

        /// <summary>
        /// Gets metadata for an IDbReader or IDbWriter.
        /// </summary>
        IDBMetadata GetMetadata();

        /// <summary>
        /// Gets an IOrm object to be used with this helper.
        /// </summary>
        IOrm Orm { get; }

        /// <summary>
        /// Updates the password.
        /// </summary>
        /// <param name="newPasswordHash">new hashed password</param>
        bool UpdatePassword(string newPasswordHash);
    }
}
