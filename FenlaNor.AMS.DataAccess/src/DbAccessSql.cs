/*
 * Keeps a local SQL store, reached through an IDBHelperFactory, in step with a remote service that
 * exchanges tables as XML. A load sends the service table names derived from indexes. When the
 * reply arrives, its XML stream is written into the local database through a writer created with
 * DeleteAllRowsInSourceTables, and the caller is told through LoadFromServiceCompleted. A save has
 * DbAccess.OverwriteLayer fill a fresh in-memory DbStore using the local SQL rows and the access
 * policy, serializes it to XML and sends it. The reply is parsed into DbSyncResults and raised
 * through SaveToServiceCompleted, and ApplySaveToServiceResults writes the accepted rows back
 * locally through ReplaceItem.
 */
using System;
using System.Data;
using System.Xml;
using System.IO;
using System.Text;
using System.Security.Principal;
using DalneTor.Metadata;
using DalneTor.Metadata.Serialization;
using FenlaNor.AMS.Sync;


namespace FenlaNor.AMS.DataAccess
{
    public sealed class DbAccessSql : IDbAccess
    {
        private readonly IDbLayerSync _cacheIO = null;

        private IDbLayerAsync _serviceIO = null;
        public IDbLayerAsync ServiceIO { get { return _serviceIO; } }

        /// <summary>
        /// Table metadata indexed by table index; every tableIndexes value passed to load and save
        /// is a position in this array, and its Name values are what the service receives.
        /// </summary>
        private readonly RecordInvariantMetadata[] _tables = null;
        public IDbAccessPolicy DbAccessPolicy { get; private set; }

        /// <summary>
        /// Route to the local SQL store: row lookups, listings and updates, the Orm, password
        /// updates and the writers used when importing service data all go through it.
        /// </summary>
        private readonly IDBHelperFactory _helperFactory = null;

        public event DbAccess.LoadFromServiceCompletedEventHandler
            LoadFromServiceCompleted;
        public event DbAccess.SaveToServiceCompletedEventHandler
            SaveToServiceCompleted;

        /// <summary>
        /// Returns true only when the cache opens a non-null stream holding at least one byte. A
        /// null stream is tolerated, because using skips Dispose on null.
        /// </summary>
        public static Boolean CheckCacheExists(IDbLayerSync cacheIO)
        {
            bool ret = false;
            using (Stream stream = cacheIO.OpenStream(true))
                if (stream != null && stream.Length > 0)
                    ret = true;
            return ret;
        }

        public bool UpdatePassword(String newPasswordHash)
        {
            return _helperFactory.UpdatePassword(newPasswordHash);
        }

        private IXmlExportTransform _transform = null;

        public IOrm Orm
        {
            get { return _helperFactory.Orm; }
        }

        #region "Constructor"

        /// <summary>
        /// Subscribes to the service's completion events, so replies to LoadAsync and SaveAsync
        /// come back through this instance's handlers; serviceIO must be non-null here because
        /// subscribing dereferences it.
        /// </summary>
        public DbAccessSql(IDbLayerSync cacheIO, IDbLayerAsync serviceIO,
            RecordInvariantMetadata[] tables, IXmlExportTransform transform, 
            IDbAccessPolicy policy, IDBHelperFactory helperFactory)
        {
            _cacheIO = cacheIO;
            _serviceIO = serviceIO;
            _tables = tables;
            DbAccessPolicy = policy;
            this._transform = transform;
            this._helperFactory = helperFactory;

            ServiceIO.LoadCompleted += _serviceIO_LoadCompleted;
            ServiceIO.SaveCompleted += _serviceIO_SaveCompleted;
        }

        #endregion "Constructor"

        #region "Disk I/O"

        public Boolean LoadFromDisk() { return true; }

        public Boolean SaveToDisk()
        {
            if (_cacheIO == null)
                throw new InvalidOperationException("CacheIO not initialized");
            return true;
        }

        #endregion "Disk I/O"

        #region "Service I/O"

        /// <summary>
        /// The result arrives later through _serviceIO_LoadCompleted. An exception thrown while
        /// starting the call is not rethrown; it is reported at once through
        /// LoadFromServiceCompleted, together with the caller's state.
        /// </summary>
        public void LoadFromServiceAsync(
            String condition, int[] tableIndexes, string[] tableConditions,
            int[] tableTopN, OrderByField[][] tableOrderBy,
            Object state, DynamicPolicy policy)
        {
            if (ServiceIO == null)
                throw new InvalidOperationException("ServiceIO not initialized");

            String[] tableNames = null;
            // Names are built only when the first index is non-negative, so a null array, an empty
            // array or one that starts with a negative index leaves tableNames null. Order is
            // kept: indexes {2, 0} become {_tables[2].Name, _tables[0].Name}. Indexes are looked
            // up before the try, so an out-of-range one throws to the caller instead of going
            // through the event.
            if (tableIndexes != null && tableIndexes.Length > 0 && tableIndexes[0] >= 0)
            {
                tableNames = new string[tableIndexes.Length];
                for (int i = 0; i < tableIndexes.Length; i++)
                    tableNames[i] = _tables[tableIndexes[i]].Name;
            }

            try
            {
                // The indexes, caller state and policy are wrapped together so the completion
                // handler can recover the caller's original state.
                ServiceIO.LoadAsync(
                    condition, tableNames, tableConditions,
                    tableTopN, tableOrderBy,
                    new ServiceAsyncState(tableIndexes, state, policy));
            }
            catch (Exception ex)
            {
                if (LoadFromServiceCompleted != null)
                    LoadFromServiceCompleted(ex, state);
            }
        }

        /// <summary>
        /// Imports only when the service reported no error. DBReaderXml reads the stream through
        /// _transform, and XmlExport.WriteDatabase copies it into the new writer. An exception
        /// during import replaces ex, so the event carries either the service error or the import
        /// error, along with the caller's state unwrapped from ServiceAsyncState.
        /// </summary>
        private void _serviceIO_LoadCompleted(Exception ex, Stream data, object state)
        {
            ServiceAsyncState ss = (ServiceAsyncState)state;

            if (ex == null)
            {
                try
                {
                    using (XmlReader reader = XmlReader.Create(data))
                    using (DBReaderXml xreader = new DBReaderXml(reader, true, null, new IXmlExportTransform[] { _transform },
                        default(XmlExportOverflowStrategy), true))
                    using (IDBWriter xwriter = _helperFactory.CreateWriter(ExistingDataAction.DeleteAllRowsInSourceTables, false, true, true, true))
                        XmlExport.WriteDatabase(xreader, xwriter);
                }
                catch (Exception exp) { ex = exp; }
            }

            if (LoadFromServiceCompleted != null)
                LoadFromServiceCompleted(ex, ss.State);
        }

        /// <summary>
        /// The payload is built synchronously before the service is called, so exceptions from the
        /// policy, OverwriteLayer or XML writing reach the caller directly. Only a failure to start
        /// SaveAsync is reported through SaveToServiceCompleted, and in that case results are null.
        /// </summary>
        public void SaveToServiceAsync(int[] tableIndexes, 
            DbValueRange[][][] tableKeys, 
            Object state)
        {
            if (ServiceIO == null)
                throw new InvalidOperationException("ServiceIO not initialized");

            DbStore storeToUpdate = new DbStore(_tables);
            // SAVE TO SERVICE
            OverwriteServiceWithCache(storeToUpdate, tableIndexes, tableKeys);

            // WRITING MODIFIED DATABASE TO STRING

            StringBuilder textWriter = new StringBuilder();
            // Disposing the XmlWriter flushes it into the StringBuilder, so the text is read only
            // after this block ends.
            using (XmlWriter writer = XmlWriter.Create(textWriter))
            {
                writer.WriteStartDocument();
                DbUtils.WriteDatabase(writer, _tables, _transform, storeToUpdate, tableIndexes);
                writer.WriteEndDocument();
            }

            String xml = textWriter.ToString();
            textWriter = null;
            storeToUpdate = null;

            try
            {
                // Saves carry no DynamicPolicy; the completion handler reads only TableIndexes and
                // State back.
                ServiceIO.SaveAsync(xml, new ServiceAsyncState(tableIndexes, state, null));
            }
            catch (Exception ex)
            {
                if (SaveToServiceCompleted != null)
                    SaveToServiceCompleted(ex, state, null);
            }
        }

        /// <summary>
        /// The defaults are tableKeys as the required allow-significant-changes ranges, null index
        /// lists and strategies, and zero percentages. The policy may replace any of them through
        /// ref before they are handed to DbAccess.OverwriteLayer, along with a SqlDbStore over the
        /// local SQL data and serviceStore.
        /// </summary>
        private void OverwriteServiceWithCache(DbStore serviceStore,
            int[] tableIndexes, DbValueRange[][][] tableKeys)
        {
            int[] policyAllowSignificantChanges = null;
            int[] policyPreventSignificantChanges = null;
            DbValueRange[][][] policyRequiredAllowSignificantChanges = tableKeys;
            int policyAllowSignificantChangesDefaultPercent = 0;
            DbValueRange[][][] policyRequiredPreventSignificantChanges = null;
            int policyPreventSignificantChangesDefaultPercent = 0;
            DbTableUpdateStrategy[] policyUpdateTableStrategies = null;
            DbAccessPolicy.GetOverwriteServiceWithCachePolicy(
                ref policyAllowSignificantChanges, ref policyPreventSignificantChanges,
                ref policyRequiredAllowSignificantChanges, ref policyAllowSignificantChangesDefaultPercent,
                ref policyRequiredPreventSignificantChanges, ref policyPreventSignificantChangesDefaultPercent,
                ref policyUpdateTableStrategies);

            DbAccess.OverwriteLayer(
                new SqlDbStore(_helperFactory), 
                serviceStore,
                DbAccessPolicy, _tables, tableIndexes,
                policyAllowSignificantChanges, policyPreventSignificantChanges,
                policyRequiredAllowSignificantChanges, policyAllowSignificantChangesDefaultPercent,
                policyRequiredPreventSignificantChanges, policyPreventSignificantChangesDefaultPercent,
                policyUpdateTableStrategies);
        }

        /// <summary>
        /// Token passed through the service's async call and back to a completion handler, tying
        /// each reply to the table indexes it was sent for and to the caller's state.
        /// </summary>
        private sealed class ServiceAsyncState
        {
            private readonly int[] _tableIndexes = null;
            private readonly object _state = null;
            private readonly DynamicPolicy _policy = null;

            public ServiceAsyncState(int[] tableIndexes,
                object state, DynamicPolicy policy)
            {
                this._policy = policy;
                this._tableIndexes = tableIndexes;
                this._state = state;
            }

            public int[] TableIndexes { get { return _tableIndexes; } }
            public object State { get { return _state; } }
        }

        /// <summary>
        /// IDbStore adapter over the helper factory, handed to OverwriteLayer as the local side.
        /// GetItems asks the factory for a table's rows with an identity create delegate and no
        /// match predicate.
        /// </summary>
        public class SqlDbStore : IDbStore
        {
            private IDBHelperFactory _factory;

            public SqlDbStore(IDBHelperFactory factory)
            {
                this._factory = factory;
            }

            public int[] GetFieldIndexes(int tableIndex)
            {
                return null;
            }

            public RecordData[] GetItems(int tableIndex)
            {
                return _factory.GetItems<RecordData>(tableIndex, x => x, null);
            }
        };

        /// <summary>
        /// On success, parses the reply for the tables that were sent, in the order of
        /// ss.TableIndexes. Each table's metadata is wrapped in a RecordDataSyncWrapper, and
        /// XmlImport reads the reply against the wrappers' metadata, yielding XML field indexes and
        /// rows per table. A parse failure replaces ex and leaves results null.
        /// </summary>
        private void _serviceIO_SaveCompleted(Exception ex,
                    string data, object state)
        {
            ServiceAsyncState ss = (ServiceAsyncState)state;
            DbSyncResults results = null;

            if (ex == null)
            {
                try
                {
                int[] tableIndexes = ss.TableIndexes;

                RecordDataSyncWrapper[] sw =
                    new RecordDataSyncWrapper[tableIndexes.Length];
                RecordInvariantMetadata[] bm =
                    new RecordInvariantMetadata[tableIndexes.Length];
                for (int i = 0; i < tableIndexes.Length; i++)
                {
                    sw[i] = new RecordDataSyncWrapper(
                        _tables[tableIndexes[i]], null);
                    bm[i] = sw[i].WrapperInvariantMetadata;
                }
                int[][] xmlns_fi = new int[tableIndexes.Length][];
                RecordData[][] data_xmlfi = new RecordData[tableIndexes.Length][];
                using (XmlReader reader = XmlReader.Create(new StringReader(data)))
                    XmlImport.ReadDatabase(reader, ref bm, ref xmlns_fi, ref data_xmlfi, new IXmlExportTransform[] { _transform },
                        default(XmlExportOverflowStrategy), true);

                // Converts the field indexes read from the XML back to the base table's field
                // indexes.
                int[][] fieldIndexes = new int[tableIndexes.Length][];
                for (int i = 0; i < tableIndexes.Length; i++) 
                    fieldIndexes[i] = sw[i].GetBaseFieldIndexes(xmlns_fi[i]);

                DbTableSyncResults[] tables = new DbTableSyncResults[tableIndexes.Length];
                for (int i = 0; i < tableIndexes.Length; i++)
                {
                    DbRowSyncResults[] rows = new DbRowSyncResults[data_xmlfi[i].Length];
                    for (int j = 0; j < data_xmlfi[i].Length; j++)
                    {
                        RecordData oldData = null;
                        RecordData newData = null;
                        string errorMessage = "";
                        // ReadItem splits each reply row into new data, old data and an error
                        // message; a null or empty message later marks the row as succeeded in
                        // DbRowSyncResults.
                        sw[i].ReadItem(data_xmlfi[i][j],
                            out newData, out oldData, out errorMessage);
                        rows[j] = new DbRowSyncResults(oldData, newData, errorMessage);
                    }
                    tables[i] = new DbTableSyncResults(
                        tableIndexes[i], _tables[tableIndexes[i]].Name, 
                        fieldIndexes[i], rows);
                }
                results = new DbSyncResults(tables);
                }
                catch (Exception exp) { ex = exp; }
            }

            if (SaveToServiceCompleted != null)
                SaveToServiceCompleted(ex, ss.State, results);
        }

        #endregion "Service I/O"

        #region "IDbAccess Members"

        /// <summary>
        /// Checks both records and the new values, then finds the local row by the old record's
        /// key, taken from its first PrimaryKey.FieldCount values. Returns false if no row matches.
        /// Otherwise it copies the chosen fields onto the found row, or every field when
        /// fieldIndexes is null; for example {0, 3} copies only fields 0 and 3. It then updates by
        /// the old key, so changed key values are written to the row found under the old key.
        /// </summary>
        public bool ReplaceItem(int tableIndex, RecordData oldValue, RecordData newValue, int[] fieldIndexes)
        {
            RecordInvariantMetadata m = _helperFactory.GetMetadata().GetTable(tableIndex).Invariant;

            DbTable.ValidateRecordData(m.Name, oldValue);
            DbTable.ValidateRecordData(m.Name, newValue);
            DbTable.ValidateRecordDataValues(m, newValue, fieldIndexes);

            object[] oldPk = new object[m.PrimaryKey.FieldCount];

            for (int i = 0; i < m.PrimaryKey.FieldCount; i++)
                oldPk[i] = oldValue.GetValue(i);

            RecordData localRecord = _helperFactory.FindItem<RecordData>(tableIndex, x => x,
                oldPk);

            if (localRecord == null)
                return false;

            for (int i = 0; i < m.Fields.Count; i++)
            {
                if ((fieldIndexes == null) || (Array.IndexOf(fieldIndexes, i) >= 0)) 
                    localRecord.SetValue(i, newValue.GetValue(i));
            }

            UpdateItem(tableIndex, oldPk, localRecord, fieldIndexes);

            return true;
        }

        /// <summary>
        /// Only SucceededRows are applied; failed rows are left alone. Processing continues after
        /// errors, so rows applied earlier stay applied. All problems are gathered and thrown once
        /// at the end as a single InvalidOperationException, with each message in ex.Data under
        /// Error1, Error2 and so on.
        /// </summary>
        public void ApplySaveToServiceResults(DbSyncResults results)
        {
            string[] errorMessages = new string[1];
            int errorCount = 0;
            foreach (DbTableSyncResults table in results.Tables)
            {
                foreach (DbRowSyncResults row in table.SucceededRows)
                {
                    string errorMessage = null;
                    if (row.OldData == null)
                        errorMessage = "Old data not initialized";
                    else if (row.NewData == null)
                        errorMessage = "New data not initialized";
                    else if (!ReplaceItem(table.TableIndex, row.OldData, row.NewData, table.FieldIndexes))
                        errorMessage = "Item not found in local store";
                    if (!String.IsNullOrEmpty(errorMessage))
                    {
                        // Grows by doubling from length 1: the second error resizes the array to
                        // 2, the third to 4 and the fifth to 8.
                        if (errorMessages.Length <= errorCount)
                            Array.Resize(ref errorMessages, errorCount * 2);
                        errorMessages[errorCount] =
                            table.TableName + " row update failed: " + errorMessage;
                        errorCount++;
                    }
                }
            }
            if (errorCount > 0)
            {
                // For example, one error gives "1 error occurred applying updates" and three give
                // "3 errors occurred applying updates".
                string message = errorCount + " ";
                if (errorCount == 1)
                    message += "error";
                else
                    message += "errors";
                message += " occurred applying updates";
                InvalidOperationException ex = new InvalidOperationException(message);
                for (int i = 0; i < errorCount; i++)
                    ex.Data.Add("Error" + (i + 1), errorMessages[i]);
                throw ex;
            }
        }

        public void AddItem(int tableIndex, RecordData value)
        {
        }

        public bool DeleteItem(int tableIndex, object[] keyFieldValues)
        {
            return false;
        }

        public void DeleteItems(int tableIndex)
        {
        }

        public T FindItem<T>(int tableIndex, 
            DbAccess.CreateRecordDelegate<T> createDelegate, object[] keyFieldValues)
        {
            T itemT = _helperFactory.FindItem(tableIndex, createDelegate, keyFieldValues);
            return itemT;
        }
        
        public T[] FindItemsByKeyPrefix<T>(int tableIndex, DbAccess.CreateRecordDelegate<T> createDelegate, object[] keyFieldPrefixValues)
        {
            T[] items = _helperFactory.FindItemsByKeyPrefix(tableIndex, createDelegate, keyFieldPrefixValues);
            return items;
        }
        public T[] GetItems<T>(int tableIndex, 
            DbAccess.CreateRecordDelegate<T> createDelegate, Predicate<T> matchDelegate)
        {
            T[] items = _helperFactory.GetItems<T>(tableIndex, createDelegate, matchDelegate);
            return items;
        }

        /// <summary>
        /// tableIndex is not passed on; the ORM receives only the record and the field indexes.
        /// </summary>
        public void UpdateItem(int tableIndex, RecordData value, int[] fieldIndexes)
        {
            _helperFactory.Orm.Update(value, fieldIndexes);
        }
        /// <summary>
        /// Addressed by key values rather than by the record, which lets ReplaceItem update a row
        /// through its old key.
        /// </summary>
        public void UpdateItem(int tableIndex, object[] keyFieldValues, RecordData newValue, int[] fieldIndexes)
        {
            _helperFactory.UpdateItem(tableIndex, keyFieldValues, newValue, fieldIndexes);
        }

        public bool DeleteItems(int tableIndex, RecordData[] values)
        {
            return false;
        }

        public void UpdateItems(int tableIndex, RecordData[] values, int[] fieldIndexes)
        {
        }

        public bool AddItems(int tableIndex, RecordData[] values)
        {
            return false;
        }

        #endregion

        public delegate T CreateRecordDelegate<T>(RecordData data);
    }
}
