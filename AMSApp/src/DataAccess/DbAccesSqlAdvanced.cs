/*
 * Wraps a DbAccessSql store behind the IDbAccess interface. Every data call, covering item add,
 * find, update and delete, disk load and save, service load and save, and password update, is
 * forwarded unchanged to the inner store. The inner store's two completion events are relayed
 * through this class's own events, so callers subscribe only to the wrapper. The policy and helper
 * factory are kept here as well, so they can be read back through properties without reaching into
 * the inner store. AppInfo is a separate small value holder for an update notice.
 */
using DalneTor.Metadata;
using DalneTor.Metadata.Serialization;
using FenlaNor.AMS.DataAccess;
using System;
using AMSApp.Helpers;

namespace AMSApp.DataAccess
{
    /// <summary>
    /// Carries an update notice. The constructor sets Message and Url to empty strings so they
    /// start non-null, and DoUpdate starts false.
    /// </summary>
    public class AppInfo
    {
        public bool DoUpdate { get; set; }
        public string Message { get; set; }
        public string Url { get; set; }
        public AppInfo()
        {
            Message = string.Empty;
            Url = string.Empty;
        }
    }

    public class DbAccessSqlAdvanced : IDbAccess
    {
        private DbAccessSql _dbAccess;
        /// <summary>
        /// Kept under the app-level interface type so DBHelperFactory can return it. The same
        /// object is also given to the inner store, cast to IDBHelperFactory.
        /// </summary>
        private IAMSAppDBHelperFactory _helperFactory;
        private IDbAccessPolicy _dbAccessPolicy;

        public IAMSAppDBHelperFactory DBHelperFactory { get { return _helperFactory; } }

        public DbAccessSqlAdvanced(IDbLayerSync cacheIO, IDbLayerAsync serviceIO, RecordInvariantMetadata[] tables,
            IXmlExportTransform transform, IDbAccessPolicy policy, IAMSAppDBHelperFactory helperFactory)
        {
            _dbAccessPolicy = policy;
            _helperFactory = helperFactory;
            // The explicit cast throws InvalidCastException if the factory does not also implement
            // IDBHelperFactory, so construction fails at this point.
            _dbAccess = new DbAccessSql(cacheIO, serviceIO, tables, transform, policy, (IDBHelperFactory)helperFactory);
            // Subscribing right after the inner store is created means each of its completions is
            // relayed. Without these two subscriptions, handlers attached to this wrapper's events
            // would never run.
            _dbAccess.LoadFromServiceCompleted += new DbAccess.LoadFromServiceCompletedEventHandler(_dbAccess_LoadFromServiceCompleted);
            _dbAccess.SaveToServiceCompleted += new DbAccess.SaveToServiceCompletedEventHandler(_dbAccess_SaveToServiceCompleted);
        }

        void _dbAccess_SaveToServiceCompleted(Exception ex, object state, DbSyncResults syncResults)
        {
            // The null check skips raising when no handler is attached. The exception, state and
            // sync results pass through as received.
            if (SaveToServiceCompleted != null) SaveToServiceCompleted(ex, state, syncResults);
        }

        void _dbAccess_LoadFromServiceCompleted(Exception ex, object state)
        {
            // Same relay for load completion, passing the exception and caller state on unchanged.
            if (LoadFromServiceCompleted != null) LoadFromServiceCompleted(ex, state);
        }

        public IDbLayerAsync ServiceIO
        {
            get
            {
                return _dbAccess.ServiceIO;
            }
        }
        public IDbAccessPolicy DbAccessPolicy
        {
            get
            {
                return _dbAccessPolicy;
            }
        }

        public event DbAccess.LoadFromServiceCompletedEventHandler LoadFromServiceCompleted;
        public event DbAccess.SaveToServiceCompletedEventHandler SaveToServiceCompleted;

        public void AddItem(int tableIndex, RecordData value)
        {
            _dbAccess.AddItem(tableIndex, value);
        }

        public void ApplySaveToServiceResults(DbSyncResults results)
        {
            _dbAccess.ApplySaveToServiceResults(results);
        }

        public bool DeleteItem(int tableIndex, object[] keyFieldValues)
        {
            return _dbAccess.DeleteItem(tableIndex, keyFieldValues);
        }

        public T FindItem<T>(int tableIndex, DbAccess.CreateRecordDelegate<T> createDelegate, object[] keyFieldValues)
        {
            return _dbAccess.FindItem(tableIndex, createDelegate, keyFieldValues);
        }

        public T[] FindItemsByKeyPrefix<T>(int tableIndex, DbAccess.CreateRecordDelegate<T> createDelegate, object[] keyFieldPrefixValues)
        {
            return _dbAccess.FindItemsByKeyPrefix(tableIndex, createDelegate, keyFieldPrefixValues);
        }

        public T[] GetItems<T>(int tableIndex, DbAccess.CreateRecordDelegate<T> createDelegate, Predicate<T> matchDelegate)
        {
            return _dbAccess.GetItems(tableIndex, createDelegate, matchDelegate);
        }

        public bool LoadFromDisk()
        {
            return _dbAccess.LoadFromDisk();
        }

        public void LoadFromServiceAsync(string condition, int[] tableIndexes, string[] tableConditions, int[] tableTopN, OrderByField[][] tableOrderBy, object state, DynamicPolicy policy)
        {
            _dbAccess.LoadFromServiceAsync(condition, tableIndexes, tableConditions, tableTopN, tableOrderBy, state, policy);
        }

        public bool SaveToDisk()
        {
            return _dbAccess.SaveToDisk();
        }

        public void SaveToServiceAsync(int[] tableIndexes, DbValueRange[][][] tableKeys, object state)
        {
            _dbAccess.SaveToServiceAsync(tableIndexes, tableKeys, state);
        }

        public void UpdateItem(int tableIndex, RecordData value, int[] fieldIndexes)
        {
            _dbAccess.UpdateItem(tableIndex, value, fieldIndexes);
        }

        public bool AddItems(int tableIndex, RecordData[] values)
        {
            return _dbAccess.AddItems(tableIndex, values);
        }

        public void DeleteItems(int tableIndex)
        {
            _dbAccess.DeleteItems(tableIndex);
        }

        public bool DeleteItems(int tableIndex, RecordData[] values)
        {
            return _dbAccess.DeleteItems(tableIndex, values);
        }

        public void UpdateItems(int tableIndex, RecordData[] values, int[] fieldIndexes)
        {
            _dbAccess.UpdateItems(tableIndex, values, fieldIndexes);
        }

        public bool UpdatePassword(string newPasswordHash)
        {
            return _dbAccess.UpdatePassword(newPasswordHash);
        }

        /// <summary>
        /// Shorter overload that passes null for both the per-table top-N counts and the order-by
        /// lists. How those nulls are handled is left to the inner store.
        /// </summary>
        public void LoadFromServiceAsync(string condition, int[] tableIndexes, string[] tableConditions, object state, DynamicPolicy policy)
        {
            _dbAccess.LoadFromServiceAsync(condition, tableIndexes, tableConditions, null, null, state, policy);
        }
    }
}
