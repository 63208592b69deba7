using System;
using System.Linq;

using DalneTor.Metadata;
using FenlaNor.AMS.Sync;

namespace FenlaNor.AMS.DataAccess
{
    /// <summary>
    /// Defines a data access layer.
    /// </summary>
    public interface IDbAccess
    {
        /// <summary>
        /// Adds an event handler to LoadFromServiceCompleted event.
        /// </summary>
        event DbAccess.LoadFromServiceCompletedEventHandler LoadFromServiceCompleted;

        /// <summary>
        /// Adds an event handler to SaveToServiceCompleted event.
        /// </summary>
        event DbAccess.SaveToServiceCompletedEventHandler SaveToServiceCompleted;

        /// <summary>
        /// Gets null or an IDbLayerAsync to run asynchronously.
        /// </summary>
        IDbLayerAsync ServiceIO { get; }

        /// <summary>
        /// Deletes items in a table.
        /// </summary>
        /// <param name="tableIndex">index of a table</param>
        /// <param name="values">items to delete</param>
        bool DeleteItems(int tableIndex, RecordData[] values);

        /// <summary>
        /// Adds items to a table.
        /// </summary>
        /// <param name="tableIndex">index of a table</param>
        /// <param name="values">items to add</param>
        bool AddItems(int tableIndex, RecordData[] values);

        /// <summary>
        /// Deletes all items in a table.
        /// </summary>
        /// <param name="tableIndex">index of a table</param>
        void DeleteItems(int tableIndex);

        /// <summary>
        /// Adds an item to a table.
        /// </summary>
        /// <param name="tableIndex">index of a table</param>
        /// <param name="value">item to add</param>
        void AddItem(int tableIndex, RecordData value);

        /// <summary>
        /// Takes the DbSyncResults of a save to the service.
        /// </summary>
        void ApplySaveToServiceResults(DbSyncResults results);

        /// <summary>
        /// Deletes an item from a table.
        /// </summary>
        /// <param name="tableIndex">index of a table</param>
        /// <param name="keyFieldValues">values for all key fields of the item to delete</param>
        bool DeleteItem(int tableIndex, params object[] keyFieldValues);

        /// <summary>
        /// Finds an item in a table.
        /// </summary>
        /// <param name="tableIndex">index of a table</param>
        /// <param name="keyFieldValues">values for the all key fields in the table</param>
        /// <param name="createDelegate">delegate to create a typed C# instance from an invariant RecordData</param>
        /// <returns>Item with the specified values for the table's fields, or null if not found</returns>
        T FindItem<T>(int tableIndex, DbAccess.CreateRecordDelegate<T> createDelegate, params object[] keyFieldValues);

        /// <summary>
        /// Finds all items in a table that match the specified prefix of key fields.
        /// </summary>
        /// <param name="tableIndex">index of a table</param>
        /// <param name="keyFieldPrefixValues">prefix values for the table's key fields</param>
        /// <param name="createDelegate">delegate to create a typed C# instance from an invariant RecordData</param>
        /// <returns>Array of items that match</returns>
        T[] FindItemsByKeyPrefix<T>(int tableIndex, DbAccess.CreateRecordDelegate<T> createDelegate, params object[] keyFieldPrefixValues);

        /// <summary>
        /// Gets items from a table that match the specified filter or null to get all items.
        /// </summary>
        /// <param name="tableIndex">index of a table</param>
        /// <param name="createDelegate">delegate to create a typed C# instance from an invariant RecordData</param>
        /// <param name="matchDelegate">delegate to match individual records against filter criteria, or null to match all records</param>
        /// <returns>Array of items that match</returns>
        T[] GetItems<T>(int tableIndex, DbAccess.CreateRecordDelegate<T> createDelegate, Predicate<T> matchDelegate = null);

        /// <summary>
        /// Loads items from persistent storage.
        /// </summary>
        /// <returns>True on success</returns>
        bool LoadFromDisk();

        /// <summary>
        /// Loads items from service.
        /// </summary>
        /// <param name="condition">SQL WHERE SQL condition for all tables (null = get all data)</param>
        /// <param name="tableIndexes">index of tables to update (empty array or null = update all tables)</param>
        /// <param name="tableConditions">SQL WHERE SQL condition for each table to update (null = apply same condition to all tables or get all data)</param>
        /// <param name="tableTopN">max number of records to retrieve per table (null = get all or get first N using value specified in GetTopNFromTable)</param>
        /// <param name="state">state data to return with completion callback</param>
        /// <param name="policy">may be null</param>
        void LoadFromServiceAsync(string condition, int[] tableIndexes, string[] tableConditions, int[] tableTopN, OrderByField[][] tableOrderBy, object state, DynamicPolicy policy);

        /// <summary>
        /// Saves items to persistent storage.
        /// </summary>
        /// <returns>True on success</returns>
        bool SaveToDisk();

        /// <summary>
        /// Saves items to service.
        /// </summary>
        /// <param name="tableIndexes">index of tables to update (empty array or null = update all tables)</param>
        /// <param name="tableKeys">primary key values to update rows in each table (null = update all rows for requested number of tables)</param>
        /// <param name="state">state data to return with completion callback</param>
        void SaveToServiceAsync(int[] tableIndexes, DbValueRange[][][] tableKeys, object state);

        /// <summary>
        /// Updates an item in a table with the values of the item, except for key fields.
        /// </summary>
        /// <param name="tableIndex">index of a table</param>
        /// <param name="value">item to update (key fields used to locate specific item)</param>
        /// <param name="fieldIndexes">indexes of fields to be updated, or null to update all fields</param>
        void UpdateItem(int tableIndex, RecordData value, int[] fieldIndexes = null);

        /// <summary>
        /// Updates items in a table with the values of the item, except for key fields.
        /// </summary>
        /// <param name="tableIndex">index of a table</param>
        /// <param name="values">items to update (key fields used to locate specific item)</param>
        /// <param name="fieldIndexes">indexes of fields to be updated, or null to update all fields</param>
        void UpdateItems(int tableIndex, RecordData[] values, int[] fieldIndexes);

        /// <summary>
        /// Updates the password hash.
        /// </summary>
        /// <param name="newPasswordHash">new hashed password</param>
        bool UpdatePassword(string newPasswordHash);
    }
}
