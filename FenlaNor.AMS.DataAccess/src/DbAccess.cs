/*
 * Keeps an in-memory record store that mirrors a local cache file and syncs it with a remote
 * service layer. Disk reads try every transform built from the current and archived password
 * hashes, while disk writes use only the first one, so UpdatePassword rewrites the file under the
 * new hash. Service loads and saves are asynchronous. Each request carries a ServiceAsyncState
 * through the service layer, and the completion handlers parse the returned XML and raise
 * LoadFromServiceCompleted or SaveToServiceCompleted. Both directions merge tables through
 * OverwriteLayer, which resolves table lists, white and black lists and next-number key ranges
 * before filtering rows by key.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using FenlaNor.AMS.Sync;
using System.Globalization;
using System.Linq;
using DalneTor.Metadata;
using DalneTor.Metadata.Serialization;
using System.Xml;

namespace FenlaNor.AMS.DataAccess
{
	public sealed class DbAccess: IDbAccess
	{
		/// <summary>
		/// Signature of the load-completed event: ex is null on success, and state is the object
		/// the caller passed to LoadFromServiceAsync.
		/// </summary>
		public delegate void LoadFromServiceCompletedEventHandler(Exception ex, object state);
		/// <summary>
		/// Raised after a service save. syncResults is null whenever ex is set; otherwise it holds
		/// per-row outcomes that only reach the cache once passed to ApplySaveToServiceResults.
		/// </summary>
		public delegate void SaveToServiceCompletedEventHandler(Exception ex, object state, DbSyncResults syncResults);

		/// <summary>
		/// Stream source for the local cache file. The load paths call OpenStream(true) and the
		/// save path calls OpenStream(false).
		/// </summary>
		private readonly IDbLayerSync _cacheIO;
		/// <summary>
		/// Asynchronous service layer; the constructor wires its LoadCompleted and SaveCompleted
		/// events to this instance.
		/// </summary>
		private IDbLayerAsync _serviceIO;

		/// <summary>
		/// Table metadata in table-index order; every int tableIndex in this class indexes this
		/// array and the matching tables in the stores.
		/// </summary>
		private readonly RecordInvariantMetadata[] _tables;

		//transform [0] is always the preferred transform for all output
		//production systems should not typically have more than 1 transform in here
		//but legacy/test/migration systems may temporarily have multiples
		private IXmlExportTransform[] _supportedTransforms;
		/// <summary>
		/// Turns password hashes into transforms; used by UpdateSupportedTransforms and
		/// UpdatePassword.
		/// </summary>
		private IXmlExportTransformFactory _transformFactory;
		/// <summary>
		/// Current password hash; transform [0] is always built from it.
		/// </summary>
		private string _passwordHash;
		/// <summary>
		/// Archived hash. When it is non-empty, a second transform follows the current one so
		/// content written under it can still be read. UpdatePassword clears it.
		/// </summary>
		private string _passwordHashOld;

		/// <summary>
		/// Store that every item query and edit works on; its changes stay in memory until
		/// SaveToDisk is called.
		/// </summary>
		private readonly DbStore _cacheStore;

		public IDbLayerAsync ServiceIO
		{
			get
			{
				return _serviceIO;
			}
		}

		/// <summary>
		/// Supplies the default merge rules read by OverwriteCacheWithService and
		/// OverwriteServiceWithCache, and the next-number key fields used by
		/// AddNextNumberKeyRangeCondition.
		/// </summary>
		public IDbAccessPolicy DbAccessPolicy { get; }

		public event LoadFromServiceCompletedEventHandler LoadFromServiceCompleted;
		public event SaveToServiceCompletedEventHandler SaveToServiceCompleted;

		/// <summary>
		/// Attempts to determine if a local cache exists
		/// </summary>
		public static bool CheckCacheExists(IDbLayerSync cacheIO)
		{
			// A null stream and a zero-length stream both report false; nothing is read from the
			// stream.
			bool ret = false;
			using (Stream stream = cacheIO.OpenStream(true))
			{
				if (stream != null)
				{
					if (stream.Length > 0)
					{
						ret = true;
					}
				}
			}
			return ret;
		}

		/// <summary>
		/// Attempts to open an existing local cache
		/// </summary>
		public static bool CheckCacheCanBeOpened(
			IDbLayerSync cacheIO,
			RecordInvariantMetadata[] tables,
			IXmlExportTransform[] supportedTransforms)
		{
			// Loads into a throwaway store with readData false, so the instance cache is
			// untouched. Any exception thrown while reading, such as one from a transform that
			// cannot read the content, becomes false.
			try
			{
				DbStore store = new DbStore(tables);
				return LoadFromDisk(cacheIO, tables, supportedTransforms, store, false);
			}
			catch (Exception)
			{
				//not valid key
			}
			return false;
		}

		/// <summary>
		/// Re-encrypts the local cache
		/// </summary>
		public bool UpdatePassword(string newPasswordHash)
		{
			// Builds transforms for the new hash only. If the factory throws, this is treated as
			// an invalid key: tempTransforms stays null and the method returns false without
			// touching the file.
			IXmlExportTransform[] tempTransforms = null;
			try
			{
				tempTransforms = _transformFactory.CreateTransforms(newPasswordHash);
			}
			catch (Exception)
			{
				//invalid key
			}

			if (tempTransforms != null && _supportedTransforms != null)
			{
				// Reads the file with every currently supported transform, then rewrites it with
				// the first new transform. The hashes are swapped only if this succeeds.
				bool ret = ChangeCacheTransform(
					_cacheIO,
					_tables,
					_supportedTransforms,
					tempTransforms[0]);
				if (ret)
				{
					_passwordHash = newPasswordHash;
					// With the archived hash cleared, UpdateSupportedTransforms rebuilds a
					// single-transform array, since the file now holds only content written under
					// the new hash.
					_passwordHashOld = string.Empty;
					UpdateSupportedTransforms();
				}
				return ret;
			}
			return false;
		}

		public static bool ChangeCacheTransform(
			IDbLayerSync cacheIO,
			RecordInvariantMetadata[] tables,
			IXmlExportTransform[] oldTransforms,
			IXmlExportTransform newTransform)
		{
			// Returns false when the cache is absent or empty, because LoadFromDisk then reports
			// false and nothing is written. Read or write exceptions propagate to the caller.
			bool isSuccessful = false;
			DbStore store = new DbStore(tables);
			if (LoadFromDisk(cacheIO, tables, oldTransforms, store, true))
			{
				isSuccessful = SaveToDisk(cacheIO, tables, newTransform, store);
			}
			return isSuccessful;
		}

		public DbAccess(
			IDbLayerSync cacheIO,
			IDbLayerAsync serviceIO,
			RecordInvariantMetadata[] tables,
			IXmlExportTransformFactory transformFactory,
			IDbAccessPolicy policy,
			string passwordHash,
			string passwordHashOld)
		{
			// The factory and both hashes must be assigned before UpdateSupportedTransforms runs,
			// because it reads only these three fields. It throws if the factory yields no
			// transforms.
			_transformFactory = transformFactory;
			_passwordHash = passwordHash;
			_passwordHashOld = passwordHashOld;
			UpdateSupportedTransforms();
			_cacheIO = cacheIO;
			_serviceIO = serviceIO;
			_tables = tables;
			DbAccessPolicy = policy;
			// The cache store starts empty; LoadFromDisk or a service load fills it.
			_cacheStore = new DbStore(tables);

			// Handlers are attached through ServiceIO, which returns the serviceIO just stored, so
			// a null serviceIO throws NullReferenceException here.
			ServiceIO.LoadCompleted += this._serviceIO_LoadCompleted;
			ServiceIO.SaveCompleted += this._serviceIO_SaveCompleted;
		}

		private void UpdateSupportedTransforms()
		{
			// Example: with _passwordHashOld empty, the factory gets { current }; with it set, it
			// gets { current, old }. Index 0 is therefore always built from the current hash.
			IXmlExportTransform[] tempTransforms = _transformFactory.CreateTransforms(
				string.IsNullOrEmpty(_passwordHashOld)
					? new string[] { _passwordHash }
					: new string[] { _passwordHash, _passwordHashOld });

			// A null result throws ArgumentNullException and an empty one throws
			// ArgumentException; in both cases _supportedTransforms keeps its earlier value.
			if (tempTransforms == null)
			{
				throw new ArgumentNullException("supportedTransforms");
			}
			if (tempTransforms.Length == 0)
			{
				throw new ArgumentException("supportedTransforms.Length == 0");
			}

			//read order:
			//[0] current password
			//[1+] archived passwords
			//write order:
			//[0] current password
			_supportedTransforms = tempTransforms;
		}

		public bool LoadFromDisk()
		{
			if (_cacheIO == null)
			{
				throw new InvalidOperationException("CacheIO not initialized");
			}

			// Fills the shared cache store using every supported transform, so content written
			// under the archived hash still loads.
			return LoadFromDisk(
				_cacheIO,
				_tables,
				_supportedTransforms,
				_cacheStore,
				true);
		}

		private static bool LoadFromDisk(
			IDbLayerSync cacheIO,
			RecordInvariantMetadata[] tables,
			IXmlExportTransform[] supportedTransforms,
			DbStore store,
			bool readData)
		{
			bool ret = false;
			// Returns true once a non-empty stream has been handed to DbUtils.ReadDatabase. False
			// means nothing was read and the store is left as it was. readData is forwarded
			// unchanged; CheckCacheCanBeOpened passes false.
			using (Stream stream = cacheIO.OpenStream(true))
			{
				if (stream != null)
				{
					if (stream.Length > 0)
					{
						ret = true;
						using (XmlReader reader = XmlReader.Create(stream))
						{
							DbUtils.ReadDatabase(
								reader,
								tables,
								supportedTransforms,
								store,
								null,
								readData);
						}
					}
				}
			}
			return ret;
		}

		public bool SaveToDisk()
		{
			if (_cacheIO == null)
			{
				throw new InvalidOperationException("CacheIO not initialized");
			}

			// Writes with transform [0] only, so the file ends up under the current password hash.
			return SaveToDisk(
				_cacheIO,
				_tables,
				_supportedTransforms[0],
				_cacheStore);
		}

		private static bool SaveToDisk(
			IDbLayerSync cacheIO,
			RecordInvariantMetadata[] tables,
			IXmlExportTransform transform,
			DbStore store)
		{
			// Writes every table, since WriteDatabase gets a null table filter, inside one XML
			// document. This method returns true whenever it completes and reports failure only by
			// throwing.
			using (Stream stream = cacheIO.OpenStream(false))
			{
				using (XmlWriter writer = XmlWriter.Create(stream))
				{
					writer.WriteStartDocument();
					DbUtils.WriteDatabase(writer, tables, transform, store, null);
					writer.WriteEndDocument();
				}
			}
			return true;
		}

		public void LoadFromServiceAsync(
			string condition,
			int[] tableIndexes,
			string[] tableConditions,
			int[] tableTopN,
			OrderByField[][] tableOrderBy,
			object state,
			DynamicPolicy policy)
		{
			if (ServiceIO == null)
			{
				throw new InvalidOperationException("ServiceIO not initialized");
			}

			//convert from table indexes to table names
			string[] tableNames = null;
			// A null or empty index list, or one whose first entry is negative, sends null table
			// names to the service. Otherwise each index maps to its table's Name; for example, {
			// 2, 0 } becomes { _tables[2].Name, _tables[0].Name }. Only the first entry is checked
			// for a negative value.
			if (tableIndexes != null && tableIndexes.Length > 0)
			{
				if (tableIndexes[0] >= 0)
				{
					tableNames = new string[tableIndexes.Length];
					for (int tableSequence = 0; tableSequence < tableIndexes.Length; ++tableSequence)
					{
						tableNames[tableSequence] = _tables[tableIndexes[tableSequence]].Name;
					}
				}
			}

			try
			{
				// The original tableIndexes and policy travel inside ServiceAsyncState so the
				// completion handler merges the same tables. The caller's state is wrapped, not
				// passed on directly.
				ServiceIO.LoadAsync(
					condition,
					tableNames,
					tableConditions,
					tableTopN,
					tableOrderBy,
					new ServiceAsyncState(tableIndexes, state, policy));
			}
			catch (Exception ex)
			{
				// A synchronous failure from LoadAsync is not rethrown; it is reported through the
				// same completion event, so callers handle both failure paths in one handler.
				if (LoadFromServiceCompleted != null)
				{
					LoadFromServiceCompleted(ex, state);
				}
			}
		}

		private void _serviceIO_LoadCompleted(Exception ex, Stream data, object state)
		{
			// The cast requires state to be the ServiceAsyncState created in LoadFromServiceAsync.
			ServiceAsyncState internalState = (ServiceAsyncState)state;
			DbStore serviceStore = null;

			if (ex == null)
			{
				// Response data is parsed into a fresh store first, so a parse failure leaves the
				// cache unchanged and is reported as the event's exception.
				serviceStore = new DbStore(_tables);
				try
				{
					using (XmlReader reader = XmlReader.Create(data))
					{
						DbUtils.ReadDatabase(
							reader,
							_tables,
							_supportedTransforms,
							serviceStore,
							null,
							true); 
					}
				}
				catch (Exception overflowEx)
				{
					ex = overflowEx;
				}
			}

			if (ex == null)
			{
				// Rows are merged into the cache only after a clean parse. tableKeys is null here,
				// so any key filtering comes from the access policy or the dynamic policy. Nothing
				// is written to disk.
				OverwriteCacheWithService(
					serviceStore,
					internalState.TableIndexes,
					null,
					internalState.Policy);
			}

			// Raised on success and on every failure, with the caller's own state unwrapped.
			if (LoadFromServiceCompleted != null)
			{
				LoadFromServiceCompleted(ex, internalState.State);
			}
		}

		public void SaveToServiceAsync(
			int[] tableIndexes,
			DbValueRange[][][] tableKeys,
			object state)
		{
			if (ServiceIO == null)
			{
				throw new InvalidOperationException("ServiceIO not initialized");
			}

 			// Builds a fresh outgoing store from the cache, filtered by the save policy and the
 			// requested keys. Only the tables in tableIndexes are then serialized, with the
 			// current transform, into an XML string.
 			DbStore serviceStore = new DbStore(_tables);
			OverwriteServiceWithCache(serviceStore, tableIndexes, tableKeys);

            //service doesn't receive table indexes.
            //Instead name the tables explicitly for the service.
			StringBuilder bld = new StringBuilder();
			using (XmlWriter writer = XmlWriter.Create(bld))
			{
				writer.WriteStartDocument();
				DbUtils.WriteDatabase(
					writer,
					_tables,
					_supportedTransforms[0],
					serviceStore,
					tableIndexes);
				writer.WriteEndDocument();
			}
			string dataXml = bld.ToString();
			
			bld = null;
			serviceStore = null;

			try
			{
				// As with loading, a synchronous SaveAsync failure is reported through
				// SaveToServiceCompleted with null results instead of being thrown.
				ServiceIO.SaveAsync(
					dataXml,
					new ServiceAsyncState(tableIndexes, state, null));
			}
			catch (Exception ex)
			{
				if (SaveToServiceCompleted != null)
				{
					SaveToServiceCompleted(ex, state, null);
				}
			}
		}

		private void _serviceIO_SaveCompleted(Exception ex, string data, object state)
		{
			ServiceAsyncState internalState = (ServiceAsyncState)state;
			DbSyncResults syncResults = null;

			if (ex == null)
			{
				try
				{
				// TableIndexes from the save request drive the parsing. A null array makes the
				// Length access throw inside the try, and that exception is then reported as ex.
				int[] tableIndexes = internalState.TableIndexes;
				RecordDataSyncWrapper[] tableWrappers = new RecordDataSyncWrapper[tableIndexes.Length];
				RecordInvariantMetadata[] wrapperInvariantMetadata = new RecordInvariantMetadata[tableIndexes.Length];
				for (int tableSequence = 0; tableSequence < tableIndexes.Length; ++tableSequence)
				{
					// Each table is wrapped in a RecordDataSyncWrapper whose own metadata
					// describes the response rows. XmlImport reads into these wrapper shapes, not
					// into the base tables.
					tableWrappers[tableSequence] = new RecordDataSyncWrapper(
						_tables[tableIndexes[tableSequence]],
						null);
					wrapperInvariantMetadata[tableSequence] = tableWrappers[tableSequence].WrapperInvariantMetadata;
				}

				int[][] tableWrapperFieldIndexes = new int[tableIndexes.Length][];
				RecordData[][] items = new RecordData[tableIndexes.Length][];
				using (XmlReader reader = XmlReader.Create(new StringReader(data)))
				{
					//do not allow "large character data" when receiving data from a known trusted source
					XmlImport.ReadDatabase(
						reader,
						ref wrapperInvariantMetadata,
						ref tableWrapperFieldIndexes,
						ref items,
						_supportedTransforms,
						XmlExportOverflowStrategy.ThrowException,
						true);
				}

				// Field indexes come back in wrapper terms and are mapped to base-table field
				// indexes, which ApplySaveToServiceResults then uses to update the cache.
				int[][] tableIndexes2 = new int[tableIndexes.Length][];
				for (int tableSequence = 0; tableSequence < tableIndexes.Length; ++tableSequence)
				{
					tableIndexes2[tableSequence] = tableWrappers[tableSequence].GetBaseFieldIndexes(
						tableWrapperFieldIndexes[tableSequence]);
				}

				DbTableSyncResults[] wResultTables = new DbTableSyncResults[tableIndexes.Length];
				for (int tableSequence = 0; tableSequence < tableIndexes.Length; ++tableSequence)
				{
					DbRowSyncResults[] tableRows = new DbRowSyncResults[items[tableSequence].Length];

					for (int i = 0; i < items[tableSequence].Length; ++i)
					{
						RecordData oldData = null, newData = null;
						string strResult = "";
						// ReadItem splits each response row into new data, old data and a result
						// string, which together make one DbRowSyncResults.
						tableWrappers[tableSequence].ReadItem(items[tableSequence][i],
															  out newData,
															  out oldData,
															  out strResult);
						tableRows[i] = new DbRowSyncResults(oldData, newData, strResult);
					}

					wResultTables[tableSequence] = new DbTableSyncResults(tableIndexes[tableSequence],
																		  _tables[tableIndexes[tableSequence]].Name,
																		  tableIndexes2[tableSequence],
																		  tableRows);
				}
				// Results are only reported here; the cache does not change until the caller
				// passes them to ApplySaveToServiceResults.
				syncResults = new DbSyncResults(wResultTables);
				}
				catch (Exception exp) { ex = exp; }
			}

			// Raised in every case; syncResults stays null when any step threw.
			if (SaveToServiceCompleted != null)
			{
				SaveToServiceCompleted(ex, internalState.State, syncResults);
			}
		}

		public void ApplySaveToServiceResults(DbSyncResults results)
		{
			//if recoverable errors occur then any not recoverable errors
			//will be thrown in an aggregated manner (AggregateException)
			string[] exceptionMessages = new string[1];
			// The message array grows by doubling: the first failure fits the single slot, the
			// second resizes to 2 slots and the third to 4.
			int exceptionCount = 0;

			// Every succeeded row is attempted before anything throws, so one bad row does not
			// stop later rows from being applied.
			foreach (DbTableSyncResults tableResults in results.Tables)
			{
				foreach (DbRowSyncResults rowResults in tableResults.SucceededRows)
				{
					string exceptionMessage = null;
					// ReplaceItem receives the old data, the new data and the table's base field
					// indexes; a false return is recorded as a not-found failure.
					if (rowResults.OldData == null)
					{
						exceptionMessage = "Old data not initialized";
					}
					else if (rowResults.NewData == null)
					{
						exceptionMessage = "New data not initialized";
					}
					else if (!_cacheStore.ReplaceItem(
						tableResults.TableIndex,
						rowResults.OldData,
						rowResults.NewData,
						tableResults.FieldIndexes))
					{
						exceptionMessage = "Item not found in local store";
					}

					if (!string.IsNullOrEmpty(exceptionMessage))
					{
						if (exceptionMessages.Length <= exceptionCount)
						{
							Array.Resize(ref exceptionMessages, exceptionCount * 2);
						}
						exceptionMessages[exceptionCount] = tableResults.TableName + " row update failed: " + exceptionMessage;
						++exceptionCount;
					}
				}
			}

			if (exceptionCount > 0)
			{
				// Example: three failures give the message "3 errors occurred applying updates",
				// with Data entries Error1, Error2 and Error3 holding the table-prefixed messages.
				string exceptionPrefix = exceptionCount.ToString() + " ";
				if (exceptionCount == 1)
				{
					exceptionPrefix += "error";
				}
				else
				{
					exceptionPrefix += "errors";
				}
				exceptionPrefix += " occurred applying updates";
				InvalidOperationException aggregateException = new InvalidOperationException(exceptionPrefix);
				for (int exceptionSequence = 0; exceptionSequence < exceptionCount; ++exceptionSequence)
				{
					aggregateException.Data.Add("Error" + (exceptionSequence + 1).ToString(), exceptionMessages[exceptionSequence]);
				}

				throw aggregateException;
			}
		}

		/// <summary>
		/// Overwrite the cache with the content of the service data store
        /// but keep rows that exist client-side.
		/// </summary>
		private void OverwriteCacheWithService(
			DbStore serviceStore,
			int[] tableIndexes,
			DbValueRange[][][] tableKeys,
			DynamicPolicy policy)
		{
			//set defaults
			int[] overwriteTableIndexes = null;
			int[] overwriteNotTableIndexexes = null;
			//overwrite all item keys for specified table
			DbValueRange[][][] overwriteTableKeys = tableKeys;
			int overwriteKeyNumberBase = 0;
			DbValueRange[][][] overwriteNotTableKeys = null;
			int overwriteNotKeyNumberBase = 0;
			DbTableUpdateStrategy[] tableUpdateStrategy = null;

			//use database access policy to alter defaults
			DbAccessPolicy.GetOverwriteCacheWithServicePolicy(
					ref overwriteTableIndexes,
					ref overwriteNotTableIndexexes,
					ref overwriteTableKeys,
					ref overwriteKeyNumberBase,
					ref overwriteNotTableKeys,
					ref overwriteNotKeyNumberBase,
					ref tableUpdateStrategy);

			//use dynamic policy to further alter defaults
			if (policy != null)
			{
				// A dynamic policy replaces all seven values outright, including setting them to
				// null, rather than combining with the access policy's choices.
				overwriteTableIndexes = policy.TableIndexesWhiteList;
				overwriteNotTableIndexexes = policy.TableIndexesBlackList;
				overwriteTableKeys = policy.TableKeysWhiteList;
				overwriteNotTableKeys = policy.TableKeysBlackList;
				overwriteNotKeyNumberBase = policy.TableKeysBlackListNextNumberBase;
				overwriteKeyNumberBase = policy.TableKeysWhiteListNextNumberBase;
				tableUpdateStrategy = policy.TableUpdateStrategies;
			}

			// Service rows are the source and the cache is the target, so the cache is the store
			// that gets rewritten.
			OverwriteLayer(
				serviceStore,
				_cacheStore,
				DbAccessPolicy,
				_tables,
				tableIndexes,
				overwriteTableIndexes,
				overwriteNotTableIndexexes,
				overwriteTableKeys,
				overwriteKeyNumberBase,
				overwriteNotTableKeys,
				overwriteNotKeyNumberBase,
				tableUpdateStrategy);
		}

		private void OverwriteServiceWithCache(
			DbStore serviceStore,
			int[] tableIndexes,
			DbValueRange[][][] tableKeys)
		{
			//set defaults
			int[] overwriteTableIndexes = null;
			int[] overwriteNotTableIndexexes = null;
			//overwrite all item keys for specified table
			DbValueRange[][][] overwriteTableKeys = tableKeys;
			int overwriteKeyNumberBase = 0;
			DbValueRange[][][] overwriteNotTableKeys = null;
			int overwriteNotKeyNumberBase = 0;
			DbTableUpdateStrategy[] overwriteTableStrategy = null;

			//use database access policy to alter defaults
			DbAccessPolicy.GetOverwriteServiceWithCachePolicy(
					ref overwriteTableIndexes,
					ref overwriteNotTableIndexexes,
					ref overwriteTableKeys,
					ref overwriteKeyNumberBase,
					ref overwriteNotTableKeys,
					ref overwriteNotKeyNumberBase,
					ref overwriteTableStrategy);

			// Here the cache is the source and the fresh outgoing store is the target, using the
			// access policy's save rules. No dynamic policy applies to saves.
			OverwriteLayer(
				_cacheStore,
				serviceStore,
				DbAccessPolicy,
				_tables,
				tableIndexes,
				overwriteTableIndexes,
				overwriteNotTableIndexexes,
				overwriteTableKeys,
				overwriteKeyNumberBase,
				overwriteNotTableKeys,
				overwriteNotKeyNumberBase,
				overwriteTableStrategy);
		}

		/// <summary>
		/// Converts a stored record into the caller's type; called once for each record a query
		/// returns.
		/// </summary>
		public delegate T CreateRecordDelegate<T>(RecordData data);

		public T[] GetItems<T>(
			int tableIndex,
			CreateRecordDelegate<T> createDelegate,
			Predicate<T> matchDelegate
			)
		{
			return GetItems<T>(
				_cacheStore, 
				tableIndex,
				createDelegate,
				matchDelegate);
		}

		private static T[] GetItems<T>(
			DbStore store,
			int tableIndex,
			CreateRecordDelegate<T> createDelegate,
			Predicate<T> matchDelegate
			)
		{
			//read items
			RecordData[] items = store.GetItems(tableIndex);

			//initialize output
			T[] ret = new T[items.Length];

			//cast items to output
			int itemsFilteredCount = 0;
			// ret is sized for every item, and matched items are packed at the front before
			// trimming. Example: 5 stored items of which 2 match give a 5-slot array resized to
			// length 2.
			for (int sequence = 0; sequence < items.Length; ++sequence)
			{
				// Each record is converted before the predicate runs, so matchDelegate sees T
				// values; a null predicate keeps every item.
				T source = createDelegate(items[sequence]);

				//apply matching predicate
				if (matchDelegate == null || matchDelegate(source))
				{
					//copy matched items
					ret[itemsFilteredCount] = source;
					++itemsFilteredCount;
				}
			}

			//truncate output of unmatched items
			Array.Resize<T>(ref ret, itemsFilteredCount);

			return ret;
		}

		public T FindItem<T>(
			int tableIndex,
			CreateRecordDelegate<T> createDelegate,
			object[] keyFieldValues
			)
		{
			return FindItem<T>(
				_cacheStore,
				tableIndex,
				createDelegate,
				keyFieldValues);
		}

		private static T FindItem<T>(
			DbStore store,
			int tableIndex,
			CreateRecordDelegate<T> createDelegate,
			object[] keyFieldValues
			)
		{
			RecordData data = SelectItem(
				store,
				tableIndex,
				keyFieldValues);

			// When no row matches, createDelegate is not called and default(T) is returned: null
			// for reference types, a zero value for value types.
			if (data == null)
			{
				return default(T);
			}

			return createDelegate(data);
		}

		private static RecordData SelectItem(
			DbStore store,
			int tableIndex,
			object[] keyFieldValues)
		{
			return store.SelectItem(tableIndex, keyFieldValues);
		}

		public T[] FindItemsByKeyPrefix<T>(
			int tableIndex,
			CreateRecordDelegate<T> createDelegate,
			object[] keyFieldPrefixValues)
		{
			return FindItemsByKeyPrefix<T>(
				_cacheStore,
				tableIndex,
				createDelegate,
				keyFieldPrefixValues);
		}

		private static T[] FindItemsByKeyPrefix<T>(
			DbStore store,
			int tableIndex,
			CreateRecordDelegate<T> createDelegate,
			object[] keyFieldPrefixValues)
		{
			// Every record matching the key prefix is converted, with no further filtering, in the
			// order the store returns them.
			RecordData[] items = SelectItemsByKeyPrefix(
				store,
				tableIndex,
				keyFieldPrefixValues);

			T[] ret = new T[items.Length];
			for (int i = 0; i < items.Length; ++i)
			{
				ret[i] = createDelegate(items[i]);
			}

			return ret;
		}

		private static RecordData[] SelectItemsByKeyPrefix(
			DbStore store,
			int tableIndex,
			object[] keyFieldPrefixValues)
		{
			return store.SelectItemsByKeyPrefix(tableIndex, keyFieldPrefixValues);
		}

		public void AddItem(
			int tableIndex,
			RecordData value)
		{
			AddItem(
				_cacheStore,
				tableIndex,
				value);
		}

		private static void AddItem(
			DbStore store,
			int tableIndex,
			RecordData value)
		{
			// A false insert becomes an InvalidOperationException naming the record's table.
			if (!store.InsertItem(tableIndex, value))
			{
				throw new InvalidOperationException("Failed to insert item on " + value.InvariantMetadata.Name);
			}
		}

		public void UpdateItems(
			int tableIndex,
			RecordData[] values,
			int[] fieldIndexes)
		{
			// The whole batch goes to the store in one call; on failure, the message uses the
			// table name of values[0].
			if (!_cacheStore.UpdateItems(tableIndex, values, fieldIndexes))
			{
				RecordData value = values[0];
				throw new InvalidOperationException("Failed to update item on " + value.InvariantMetadata.Name);
			}
		}

		public void UpdateItem(
			int tableIndex,
			RecordData value,
			int[] fieldIndexes)
		{
			UpdateItem(
				_cacheStore,
				tableIndex,
				value,
				fieldIndexes);
		}

		private static void UpdateItem(
			DbStore store,
			int tableIndex,
			RecordData value,
			int[] fieldIndexes)
		{
			// A false update becomes an InvalidOperationException naming the record's table.
			if (!store.UpdateItem(tableIndex, value, fieldIndexes))
			{
				throw new InvalidOperationException("Failed to update item on " + value.InvariantMetadata.Name);
			}
		}

		public bool DeleteItem(
			int tableIndex,
			object[] keyFieldValues)
		{
			// Unlike the update methods, a failed delete is reported by returning false rather
			// than by throwing.
			return DeleteItem(
				_cacheStore,
				tableIndex,
				keyFieldValues);
		}

		public void DeleteItems(
			int tableIndex)
		{
			// Clears every row of one table in the cache.
			_cacheStore.DeleteItems(tableIndex);
		}

		private static bool DeleteItem(
			DbStore store,
			int tableIndex,
			object[] keyFieldValues)
		{
			return store.DeleteItem(
				tableIndex,
				keyFieldValues);
		}

		#region DbAccess-specific multi-layer metadata merging algorithms
		internal static void OverwriteLayer(
			IDbStore source,
			DbStore target,
			IDbAccessPolicy policy,
			RecordInvariantMetadata[] invariantMetadata,
			int[] tableIndexes,
			int[] tableIndexesWhiteList,
			int[] tableIndexesBlackList,
			DbValueRange[][][] tableKeysWhiteList,
			int tableKeysWhiteListNextNumberBase,
			DbValueRange[][][] tableKeysBlackList,
			int tableKeysBlackListNextNumberBase,
			DbTableUpdateStrategy[] tableUpdateStrategy)
		{
			int[] useTableIndexes;
			DbValueRange[][][] useTableKeysWhiteList;
			DbValueRange[][][] useTableKeysBlackList;
			// ResolveTables validates all inputs and returns the table list in metadata order,
			// with the key lists realigned to it.
			ResolveTables(
				invariantMetadata,
				tableIndexes,
				tableIndexesWhiteList,
				tableIndexesBlackList,
				tableKeysWhiteList,
				tableKeysBlackList,
				out useTableIndexes,
				out useTableKeysWhiteList,
				out useTableKeysBlackList);

			//add next number key range constraints to transfer subset
			if (tableKeysWhiteListNextNumberBase > 0)
			{
				// Example: a white-list base of 3 adds the range 300000 to 399999 on each table's
				// next-number key fields, alongside any explicit keys.
				useTableKeysWhiteList = AddNextNumberKeyRangeCondition(
					policy,
					invariantMetadata,
					useTableIndexes, 
					useTableKeysWhiteList,
					tableKeysWhiteListNextNumberBase);
			}
			 
			//add next number key range constraints to transfer subset
			if (tableKeysBlackListNextNumberBase > 0)
			{
				// The black list gets the same next-number range, built from its own base.
				useTableKeysBlackList = AddNextNumberKeyRangeCondition(
					policy,
					invariantMetadata,
					useTableIndexes,
					useTableKeysBlackList,
					tableKeysBlackListNextNumberBase);
			}

			OverwriteLayer(
				source,
				target,
				invariantMetadata,
				useTableIndexes,
				useTableKeysWhiteList,
				useTableKeysBlackList,
				tableUpdateStrategy);
		}

		internal static void OverwriteLayer(
			IDbStore source,
			DbStore target,
			RecordInvariantMetadata[] invariantMetadata,
			int[] tableIndexes,
			DbValueRange[][][] tableKeysWhiteList,
			DbValueRange[][][] tableKeysBlackList,
			DbTableUpdateStrategy[] tableUpdateStrategies)
		{
			//copy each table from source to target
			for (int sourceTableSequence = 0; sourceTableSequence < tableIndexes.Length; ++sourceTableSequence)
			{
				// tableIndexes here is the resolved list, so the key-list arrays are indexed by
				// position in it, not by table index.
				int metadataTableSequence = tableIndexes[sourceTableSequence];

				//always overwrite field indexes
				int[] sourceFieldIndexes = source.GetFieldIndexes(metadataTableSequence);

				//read all source data
				RecordData[] sourceData = source.GetItems(metadataTableSequence);

				// With no key lists for this table, the target simply takes the source's items and
				// field indexes unchanged.
				RecordData[] overwriteData = sourceData;

				//initialize default field indexes to overwrite
				int[] overwriteFieldIndexes = sourceFieldIndexes;

				if (tableKeysWhiteList[sourceTableSequence] != null || tableKeysBlackList[sourceTableSequence] != null)
				{
					int[] targetFieldIndexes = target.GetFieldIndexes(metadataTableSequence);
					// Example: source fields {0,2} and target fields {0,1} on a 4-field table give
					// {0,1,2}. If either side has no field indexes, the source's are kept as they
					// are.
					if (sourceFieldIndexes != null && sourceFieldIndexes.Length > 0
						&& targetFieldIndexes != null && targetFieldIndexes.Length > 0)
					{ //only include base fields and fields as identified in source and target

						overwriteFieldIndexes = new int[invariantMetadata[metadataTableSequence].Fields.Count];
						int overwriteFieldIndexesLength = 0;
						for (int baseFieldSequence = 0; baseFieldSequence < invariantMetadata[metadataTableSequence].Fields.Count; ++baseFieldSequence)
						{
							if (Array.IndexOf(sourceFieldIndexes, baseFieldSequence) >= 0
								|| Array.IndexOf(targetFieldIndexes, baseFieldSequence) >= 0)
							{
								overwriteFieldIndexes[overwriteFieldIndexesLength] = baseFieldSequence;
								++overwriteFieldIndexesLength;
							}
						}
						Array.Resize(ref overwriteFieldIndexes, overwriteFieldIndexesLength);
					}

					RecordData[] currentData = target.GetItems(metadataTableSequence);

					int keyFieldCount = DbUtils.GetKeyFieldCount(invariantMetadata[metadataTableSequence]);
					Dictionary<string, RecordData> useItems = new Dictionary<string, RecordData>();
					DbValueRange[][] sourceTableKeysWhiteList = tableKeysWhiteList[sourceTableSequence];
					DbValueRange[][] sourceTableKeysBlackList = tableKeysBlackList[sourceTableSequence];
					// A null strategy array means Replace for every table.
					DbTableUpdateStrategy updateStrategy = tableUpdateStrategies == null ?
						DbTableUpdateStrategy.Replace : tableUpdateStrategies[sourceTableSequence];
					// Source rows in the white list are added without applying the black list.
					// Target rows are then added when inside the black list (if one is given) and
					// outside the white list (if one is given). FirstInWins keeps the source row
					// when both share a key.
					if (updateStrategy == DbTableUpdateStrategy.InsertOrUpdate)
					{
						FilterItems(
							sourceData,
							useItems,
							keyFieldCount,
							sourceTableKeysWhiteList,
							null,
							DuplicateKeyResolutionStrategy.WillNeverOccur);
						FilterItems(
							currentData,
							useItems,
							keyFieldCount,
							sourceTableKeysBlackList,
							sourceTableKeysWhiteList,
							DuplicateKeyResolutionStrategy.FirstInWins);
					}
					else
					{
						// Source rows pass when inside the white list and outside the black list;
						// target rows pass when inside the black list and outside the white list.
						// The two groups cannot share a key, so WillNeverOccur is used.
						FilterItems(
							sourceData,
							useItems,
							keyFieldCount,
							sourceTableKeysWhiteList,
							sourceTableKeysBlackList,
							DuplicateKeyResolutionStrategy.WillNeverOccur);
						FilterItems(
							currentData,
							useItems,
							keyFieldCount,
							sourceTableKeysBlackList,
							sourceTableKeysWhiteList,
							DuplicateKeyResolutionStrategy.WillNeverOccur);
					}
					overwriteData = useItems.Values.ToArray();
				}

				// The target table's field indexes and rows are both replaced outright by the
				// merged result.
				target.SetFieldIndexes(
					metadataTableSequence,
					overwriteFieldIndexes);
				target.SetItems(
					metadataTableSequence,
					overwriteData);
			}
		}

		/// <summary>
		/// Compares the first keyFieldCount fields as Int32 values and returns the index of the
		/// first non-null row equal to key on all of them, or -1.
		/// </summary>
		private static int FindItemInList(
			RecordData key,
			int keyFieldCount,
			RecordData[] items)
		{
			//scan each row until a match is found
			for (int itemsSequence = 0; itemsSequence < items.Length; ++itemsSequence)
			{
				if (items[itemsSequence] != null)
				{
					bool isSame = true;
					for (int itemFieldSequence = 0; isSame && itemFieldSequence < keyFieldCount; ++itemFieldSequence)
					{
						if (items[itemsSequence].GetInt32(itemFieldSequence) != key.GetInt32(itemFieldSequence))
						{ //match failed
							isSame = false;
						}
					}

					if (isSame)
					{ //match succeeded
						return itemsSequence;
					}
				}
			}

			return -1;
		}

		public static string GetKey(RecordData item)
		{
			// Example: a two-field primary key with values 7 and 42 gives "7~42". The invariant
			// culture keeps the digits the same under any locale. FilterItems relies on both
			// GetKey overloads producing the same text for the same key.
			StringBuilder sb = new StringBuilder();
			string fieldSep = string.Empty;
			for (int primaryKeyFieldSequence = 0; primaryKeyFieldSequence < item.InvariantMetadata.PrimaryKey.FieldCount; ++primaryKeyFieldSequence)
			{
				int value = item.GetInt32(primaryKeyFieldSequence);
				sb.Append(fieldSep);
				sb.Append(value.ToString(CultureInfo.InvariantCulture));
				fieldSep = "~";
			}
			return sb.ToString();
		}

		public static string GetKey(DbValueRange[] item, int keyFieldCount)
		{
			// Uses each range's ValueHi. FilterItems calls this only for point entries, where
			// ValueHi equals ValueLo, so the entry [5,5] yields "5".
			StringBuilder sb = new StringBuilder();
			string fieldSep = string.Empty;
			for (int primaryKeyFieldSequence = 0; primaryKeyFieldSequence < keyFieldCount; ++primaryKeyFieldSequence)
			{
				int value = item[primaryKeyFieldSequence].ValueHi;
				sb.Append(fieldSep);
				sb.Append(value.ToString(CultureInfo.InvariantCulture));
				fieldSep = "~";
			}
			return sb.ToString();
		}

		/// <summary>
		/// returns any items from inItems that match whiteList and don't match black list
		/// </summary>
		private static void FilterItems(
			RecordData[] inItems,
			Dictionary<string, RecordData> outItems,
			int keyFieldCount,
			DbValueRange[][] whiteList,
			DbValueRange[][] blackList,
			DuplicateKeyResolutionStrategy duplicateKeyResolutionStrategy)
		{
			//preprocess whiteList keys
			HashSet<string> whiteListHash = null;
			List<DbValueRange[]> whiteListKeyRanges = null;
			DbValueRange[][] useWhiteListKeyRanges = null;
			// Entries whose fields are all non-null single values go into a hash set for
			// constant-time lookup. Any entry with a null field or a real range goes to the range
			// list, which FindItemInList scans linearly.
			if (whiteList != null)
			{
				whiteListHash = new HashSet<string>();
				whiteListKeyRanges = new List<DbValueRange[]>();
				foreach (DbValueRange[] whiteListItem in whiteList)
				{
					//decide if item is a range or not
					bool hasRange = false;
					foreach (DbValueRange whiteListItemField in whiteListItem)
					{
						if (whiteListItemField == null
							|| whiteListItemField.ValueHi != whiteListItemField.ValueLo)
						{
							hasRange = true;
							break;
						}
					}

					if (hasRange)
					{
						whiteListKeyRanges.Add(whiteListItem);
					}
					else
					{
						whiteListHash.Add(GetKey(whiteListItem, keyFieldCount));
					}
				}

				useWhiteListKeyRanges = whiteListKeyRanges.ToArray();
			}

			//preprocess blackList keys
			HashSet<string> blackListHash = null;
			List<DbValueRange[]> blackListKeyRanges = null;
			DbValueRange[][] useBlackListKeyRanges = null;
			// The black list is split the same way into a hash set and a range list.
			if (blackList != null)
			{
				blackListHash = new HashSet<string>();
				blackListKeyRanges = new List<DbValueRange[]>();
				foreach (DbValueRange[] blackListItem in blackList)
				{
					//decide if item is a range or not
					bool hasRange = false;
					foreach (DbValueRange blackListItemField in blackListItem)
					{
						if (blackListItemField == null
							|| blackListItemField.ValueHi != blackListItemField.ValueLo)
						{
							hasRange = true;
							break;
						}
					}

					if (hasRange)
					{
						blackListKeyRanges.Add(blackListItem);
					}
					else
					{
						blackListHash.Add(GetKey(blackListItem, keyFieldCount));
					}
				}

				useBlackListKeyRanges = blackListKeyRanges.ToArray();
			}

			//filter match through filter
			for (int itemsSequence = 0; itemsSequence < inItems.Length; ++itemsSequence)
			{
				RecordData item = inItems[itemsSequence];
				// An item passes when it matches the white list (if any) and does not match the
				// black list (if any); a null list skips its check.
				string itemKey = GetKey(item);

				//apply white list filter
				if (whiteList != null)
				{
					//exact match
					//if not found, then apply ranged search in slow mode
					if (FindItemInList(item, keyFieldCount, useWhiteListKeyRanges) >= 0
						|| whiteListHash.Contains(itemKey))
					{ //item is in white list subset
						// The empty statement lets a white-list hit fall through to the black-list
						// check.
						;
					}
					else
					{ //not in list
						continue; //for speed
					}
				}

				//apply black list filter
				if (blackList != null)
				{
					//exact match
					//if not found, then apply ranged search in slow mode
					if (FindItemInList(item, keyFieldCount, useBlackListKeyRanges) >= 0
						|| blackListHash.Contains(itemKey))
					{ //item is in black list subset and should not be included
						continue; //for speed
					}
				}

				//descide case of a duplicate hit
				switch (duplicateKeyResolutionStrategy)
				{
					// FirstInWins keeps the earlier item for a repeated key and LastInWins
					// overwrites it. WillNeverOccur skips the lookup, so a repeated key would make
					// Dictionary.Add throw ArgumentException.
					case DuplicateKeyResolutionStrategy.FirstInWins:
						//do not replace any existing solution item
						if (outItems.ContainsKey(itemKey))
						{
							continue;
						}
						break;
					case DuplicateKeyResolutionStrategy.LastInWins:
						//always replace any existing solution item
						if (outItems.ContainsKey(itemKey))
						{
							outItems[itemKey] = item;
							continue;
						}
						break;
					case DuplicateKeyResolutionStrategy.WillNeverOccur:
						//duplicate hit can never occur so don't check for it
						break;
				}

				//include item
				outItems.Add(itemKey, item);
			}
		}

		private static void ResolveTables(
			RecordInvariantMetadata[] invariantMetadata,
			int[] tableIndexes,
			int[] tableIndexesWhiteList,
			int[] tableIndexesBlackList,
			DbValueRange[][][] tableKeysWhiteList,
			DbValueRange[][][] tableKeysBlackList,
			out int[] useTableIndexes,
			out DbValueRange[][][] useTableKeysWhiteList,
			out DbValueRange[][][] useTableKeysBlackList)
		{
			//check for caller errors
			if (invariantMetadata == null)
			{
				// Null metadata, or any null entry in it, is rejected before any other input is
				// checked.
				throw new ArgumentNullException("invariantMetadata");
			}
			for (int invariantMetadataSequence = 0; invariantMetadataSequence < invariantMetadata.Length; ++invariantMetadataSequence)
			{
				if (invariantMetadata[invariantMetadataSequence] == null)
				{
					throw new ArgumentException("invariantMetadata[" + invariantMetadataSequence.ToString() + "] was null", "invariantMetadata");
				}
			}

			//ensure valid table sequence list
			if (tableIndexes != null)
			{
				// An explicit tableIndexes entry outside the metadata range, missing from the
				// index white list or present in the index black list throws, rather than being
				// silently dropped.
				for (int tableSequence = 0; tableSequence < tableIndexes.Length; ++tableSequence)
				{
					if (tableIndexes[tableSequence] < 0 || tableIndexes[tableSequence] >= invariantMetadata.Length)
					{
						throw new ArgumentOutOfRangeException("tableIndexes", "Invalid table index = " + tableIndexes[tableSequence].ToString());
					}
					else if (tableIndexesWhiteList != null
						&& Array.IndexOf(tableIndexesWhiteList, tableIndexes[tableSequence]) < 0)
					{ //conflict found
						throw new ArgumentOutOfRangeException("tableIndexes", "Attempt to overwrite table not in white list = " + invariantMetadata[tableIndexes[tableSequence]].Name);
					}
					else if (tableIndexesBlackList != null
						&& Array.IndexOf(tableIndexesBlackList, tableIndexes[tableSequence]) >= 0)
					{ //conflict found
						throw new ArgumentOutOfRangeException("tableIndexes", "Attempt to overwrite table in black list = " + invariantMetadata[tableIndexes[tableSequence]].Name);
					}
				}
			}

			//ensure valid table key subset list
			if (tableKeysWhiteList != null)
			{
				// Key lists need an explicit tableIndexes of the same length, and every key entry
				// must hold exactly one range per key field; for example, a table with 2 key
				// fields rejects an entry of length 3.
				if (tableIndexes == null)
				{
					throw new ArgumentException("Attempt to specify white list keys for unspecified tables", "tablesWhiteList");
				}
				if (tableKeysWhiteList.Length != tableIndexes.Length)
				{
					throw new ArgumentException("Attempt to specify white list keys for unspecified tables", "tablesWhiteList");
				}
				for (int tableSequence = 0; tableSequence < tableIndexes.Length; ++tableSequence)
				{
					if (tableKeysWhiteList[tableSequence] != null)
					{
						int keyFieldCount = DbUtils.GetKeyFieldCount(
							invariantMetadata[tableIndexes[tableSequence]]);
						for (int tableKeysSequence = 0; tableKeysSequence < tableKeysWhiteList[tableSequence].Length; ++tableKeysSequence)
						{
							if (tableKeysWhiteList[tableSequence][tableKeysSequence].Length != keyFieldCount)
							{
								throw new ArgumentOutOfRangeException(
									"tablesWhiteList",
									string.Format(
										"Invalid white list key fields length for table {0} item {1} = {2} (expected {3})",
										invariantMetadata[tableIndexes[tableSequence]].Name,
										tableKeysSequence,
										tableKeysWhiteList[tableSequence][tableKeysSequence].Length,
										keyFieldCount));
							}
						}
					}
				}
			}

			//ensure valid table key subset list
			if (tableKeysBlackList != null)
			{
				// The black-list key entries must meet the same length rules as the white-list
				// ones.
				if (tableIndexes == null)
				{
					throw new ArgumentException("Attempt to specify keys for unspecified tables", "tableKeysBlackList");
				}
				if (tableKeysBlackList.Length != tableIndexes.Length)
				{
					throw new ArgumentException("Attempt to specify keys for unspecified tables", "tableKeysBlackList");
				}
				for (int tableSequence = 0; tableSequence < tableIndexes.Length; ++tableSequence)
				{
					if (tableKeysBlackList[tableSequence] != null)
					{
						int keyFieldCount = DbUtils.GetKeyFieldCount(
							invariantMetadata[tableIndexes[tableSequence]]);
						for (int tableKeysSequence = 0; tableKeysSequence < tableKeysBlackList[tableSequence].Length; ++tableKeysSequence)
						{
							if (tableKeysBlackList[tableSequence][tableKeysSequence].Length != keyFieldCount)
							{
								throw new ArgumentOutOfRangeException(
									"tableKeysBlackList", 
									string.Format(
										"Invalid black list key fields length for table {0} item {1} = {2} (expected {3})",
										invariantMetadata[tableIndexes[tableSequence]].Name,
										tableKeysSequence,
										tableKeysBlackList[tableSequence][tableKeysSequence].Length,
										keyFieldCount));
							}
						}
					}
				}
			}

			//apply default actions
			useTableIndexes = new int[invariantMetadata.Length];
			// Output arrays are allocated at the full metadata length and trimmed at the end to
			// the number of tables kept.
			useTableKeysWhiteList = new DbValueRange[invariantMetadata.Length][][];
			useTableKeysBlackList = new DbValueRange[invariantMetadata.Length][][];
			int useTableSequence = 0;
			// Tables are visited in metadata order, so tableIndexes { 3, 1 } resolves to { 1, 3 }
			// with their key lists moved along. A null tableIndexes starts from every table.
			for (int invariantMetadataSequence = 0; invariantMetadataSequence < invariantMetadata.Length; ++invariantMetadataSequence)
			{
				//default is that table is sent
				bool sendTable = true;

				int tableSequence = -1;
				if (tableIndexes != null)
				{
					tableSequence = Array.IndexOf(tableIndexes, invariantMetadataSequence);
					if (tableSequence < 0)
					{
						sendTable = false;
					}
					else if (tableKeysWhiteList != null)
					{
						if (tableKeysWhiteList[tableSequence] != null
							&& tableKeysWhiteList[tableSequence].Length == 0)
						{
							// A white-list key entry that is an empty array, rather than null,
							// means no keys are wanted, so the table is dropped altogether.
							sendTable = false;
						}
					}
				}
				// The index white and black lists then exclude tables; for example, a null
				// tableIndexes with black list {1} over 4 tables gives {0,2,3}.
				if (tableIndexesWhiteList != null
					&& Array.IndexOf(tableIndexesWhiteList, invariantMetadataSequence) < 0)
				{
					sendTable = false;
				}
				if (tableIndexesBlackList != null
					&& Array.IndexOf(tableIndexesBlackList, invariantMetadataSequence) >= 0)
				{
					sendTable = false;
				}

				//don't schedule to send table if table was excluded
				if (sendTable)
				{
					//default to all keys
					useTableIndexes[useTableSequence] = invariantMetadataSequence;
					// A null key list for a kept table means all of its keys.
					useTableKeysWhiteList[useTableSequence] = null;
					useTableKeysBlackList[useTableSequence] = null;
					if (tableIndexes != null)
					{
						if (tableKeysWhiteList != null)
						{
							useTableKeysWhiteList[useTableSequence] = tableKeysWhiteList[tableSequence];
						}
						if (tableKeysBlackList != null)
						{
							useTableKeysBlackList[useTableSequence] = tableKeysBlackList[tableSequence];
						}
					}
					++useTableSequence;
				}
			}
			Array.Resize(ref useTableIndexes, useTableSequence);
			Array.Resize(ref useTableKeysWhiteList, useTableSequence);
			Array.Resize(ref useTableKeysBlackList, useTableSequence);
		}

		private static DbValueRange[][][] AddNextNumberKeyRangeCondition(
			IDbAccessPolicy policy,
			RecordInvariantMetadata[] invariantMetadata,
			int[] tableIndexes,
			DbValueRange[][][] baseTableKeys,
			int nextNumberBase)
		{
			// Example: base 3 gives the inclusive range 300000 to 399999. The checked arithmetic
			// throws OverflowException once the base reaches 21474, because 21475 * 100000 exceeds
			// Int32.MaxValue.
			int nextNumberStart = checked(nextNumberBase * 100000);
			int nextNumberFinish = checked((nextNumberBase + 1) * 100000 - 1);
			DbValueRange[][][] useTableKeys = new DbValueRange[tableIndexes.Length][][];

			//copy table and key field mappings
			for (int tableSequence = 0; tableSequence < tableIndexes.Length; ++tableSequence)
			{
				List<DbValueRange[]> baseMergedKeys = null;

				//add next number filter on the next number key fields
				int[] keyFieldIndexes = policy.GetNextNumberKeyFieldIndexes(tableIndexes[tableSequence]);
				// A table whose policy names next-number key fields gets one extra entry
				// restricting those fields to the range. Its other key fields stay null, which
				// FindItemInList treats as matching any value.
				if (keyFieldIndexes != null && keyFieldIndexes.Length > 0)
				{
					DbValueRange[] merged = new DbValueRange[DbUtils.GetKeyFieldCount(
						invariantMetadata[tableIndexes[tableSequence]])];
					for (int keyFieldsSequence = 0; keyFieldsSequence < keyFieldIndexes.Length; ++keyFieldsSequence)
					{
						merged[keyFieldIndexes[keyFieldsSequence]] = new DbValueRange(
							nextNumberStart,
							nextNumberFinish);
					}

					if (baseMergedKeys == null)
					{
						baseMergedKeys = new List<DbValueRange[]>();
					}
					baseMergedKeys.Add(merged);
				}

				//apply adjusted table keys
				if (baseTableKeys[tableSequence] != null
					&& baseTableKeys[tableSequence].Length > 0)
				{
					if (baseMergedKeys == null)
					{
						baseMergedKeys = new List<DbValueRange[]>();
					}

					// Each existing key entry is copied field by field. A null field stays null,
					// and a set field keeps its own bounds, since clamping against the Int32
					// extremes never narrows it. A field covering the whole Int32 range becomes
					// null.
					for (int includedKeysSequence = 0; includedKeysSequence < baseTableKeys[tableSequence].Length; ++includedKeysSequence)
					{
						DbValueRange[] merged = new DbValueRange[DbUtils.GetKeyFieldCount(
							invariantMetadata[tableIndexes[tableSequence]])];
						for (int keyFieldsSequence = 0; keyFieldsSequence < baseTableKeys[tableSequence][includedKeysSequence].Length; ++keyFieldsSequence)
						{
							int minimum = Int32.MinValue;
							int maximum = Int32.MaxValue;
							if (baseTableKeys[tableSequence][includedKeysSequence][keyFieldsSequence] != null)
							{
								minimum = Math.Max(
									minimum,
									baseTableKeys[tableSequence][includedKeysSequence][keyFieldsSequence].ValueLo);
								maximum = Math.Min(
									maximum,
									baseTableKeys[tableSequence][includedKeysSequence][keyFieldsSequence].ValueHi);
							}
							if (minimum == Int32.MinValue && maximum == Int32.MaxValue)
							{
								//unrestricted field corresponds to NULL values
								merged[keyFieldsSequence] = null;
							}
							else
							{
								merged[keyFieldsSequence] = new DbValueRange(
									minimum,
									maximum);
							}
						}

						baseMergedKeys.Add(merged);
					}
				}

				// The entries form a union, because FindItemInList accepts an item that matches
				// any one entry. A table with neither next-number fields nor base keys keeps a
				// null entry, which means no key filter.
				if (baseMergedKeys != null)
				{
					useTableKeys[tableSequence] = baseMergedKeys.ToArray();
				}
			}

			return useTableKeys;
		}

		private static int FindItemInList(
			RecordData item,
			int keyFieldCount,
			DbValueRange[][] listKeys)
		{
			//scan each keys range until a match is found
			for (int listKeysSequence = 0; listKeysSequence < listKeys.Length; ++listKeysSequence)
			{
				int itemFieldSequence = 0;
				for (; itemFieldSequence < keyFieldCount; ++itemFieldSequence)
				{
					if (listKeys[listKeysSequence][itemFieldSequence] != null)
					{
						// Bounds are inclusive. Example: against [300000, 399999], both 300000 and
						// 399999 match, while 400000 breaks out early.
						if (item.GetInt32(itemFieldSequence) < listKeys[listKeysSequence][itemFieldSequence].ValueLo
							|| item.GetInt32(itemFieldSequence) > listKeys[listKeysSequence][itemFieldSequence].ValueHi)
						{ //match failed
							break; //for speed
						}
					}
				}

				// The inner loop reaches keyFieldCount only when no field broke out, which marks a
				// full match. An empty list returns -1.
				if (itemFieldSequence == keyFieldCount)
				{ //match succeeded
					return listKeysSequence;
				}
			}

			return -1;
		}
		#endregion

		#region IDbStore implementation

		/// <summary>
		/// Passes the store's result straight through, without throwing on failure.
		/// </summary>
		public bool DeleteItems(
			int tableIndex,
			RecordData[] values)
		{
			return _cacheStore.DeleteItems(tableIndex, values);
		}

		/// <summary>
		/// Unlike AddItem, a failed batch insert is reported only by the return value.
		/// </summary>
		public bool AddItems(int tableIndex, RecordData[] values)
		{
			return _cacheStore.InsertItems(tableIndex, values);
		}

		#endregion

		/// <summary>
		/// Unchangeable carrier passed through the service layer's state parameter. It lets the
		/// completion handlers recover the request's table indexes, the caller's state and the
		/// dynamic policy, which is null for saves.
		/// </summary>
		private sealed class ServiceAsyncState
		{
			private readonly int[] _tableIndexes;
			private readonly object _state;
			private readonly DynamicPolicy _policy;

			public ServiceAsyncState(
				int[] tableIndexes,
				object state,
				DynamicPolicy policy)
			{
				_policy = policy;
				_tableIndexes = tableIndexes;
				_state = state;
			}

			public DynamicPolicy Policy
			{
				get
				{
					return _policy;
				}
			}

			public int[] TableIndexes
			{
				get
				{
					return _tableIndexes;
				}
			}

			public object State
			{
				get
				{
					return _state;
				}
			}
		}
	}
}
