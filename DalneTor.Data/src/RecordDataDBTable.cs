/*
 * Routes record operations for one table (existence check, select, insert, update, delete, upsert
 * and their list forms) to the static RecordDataDB helpers, passing the table's metadata, the
 * scope's DB and the DbTransaction returned by the scope's BeginTransaction. When prepared
 * commands are enabled, prepared DbCommand objects are cached per field-index sequence, so a later
 * call with an equal sequence reuses the same command. SelectAll instead prepares a command per
 * call and releases it at once. Each synchronous method has an async twin with the same steps.
 * Dispose releases every cached command and nulls the scope, so later calls would dereference a
 * null scope.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Threading.Tasks;

namespace DalneTor.Data
{
	internal sealed class RecordDataDBTable : IDisposable
	{
		#region Constructor
		/// <summary>
		/// Both references are required; usePreparedCommands is fixed for the instance's lifetime
		/// and decides whether commands are prepared and cached or null is passed to RecordDataDB.
		/// </summary>
		internal RecordDataDBTable(RecordDataDBTransaction scope, Metadata.RecordInvariantMetadata invariantMetadata, bool usePreparedCommands)
		{
			_scope = scope ?? throw new ArgumentNullException(nameof(scope)); // not even in NDEBUG
			_invariantMetadata = invariantMetadata ?? throw new ArgumentNullException(nameof(invariantMetadata)); // not even in NDEBUG
			_usePreparedCommands = usePreparedCommands;
		}

		private RecordDataDBTransaction _scope;
		private Metadata.RecordInvariantMetadata _invariantMetadata;
		private readonly bool _usePreparedCommands;
		/// <summary>
		/// Created lazily as a one-element array whose only element is the default 0, and used as
		/// the field-index list for Exists.
		/// </summary>
		private int[] _firstPrimaryKeyFieldIndex;
		private DbCommand _existsCommand;
		/// <summary>
		/// Each list entry pairs the field-index sequence a command was prepared for with that
		/// command; the lists stay null until FindPayload first runs. Insert and update entries
		/// hold arrays because PrepareInsert and PrepareUpdate return DbCommand[].
		/// </summary>
		private List<FieldIndexesPayload<DbCommand>> _selectCommands;
		private List<FieldIndexesPayload<DbCommand[]>> _insertCommands;
		private List<FieldIndexesPayload<DbCommand[]>> _updateCommands;
		/// <summary>
		/// One cached delete command with no field-index variants, prepared on the first Delete
		/// when prepared commands are on.
		/// </summary>
		private DbCommand _deleteCommand;
		#endregion

		#region Properties
		internal Metadata.RecordInvariantMetadata InvariantMetadata { get { return _invariantMetadata; } }
		#endregion

		#region Public Methods
		#region Exists
		/// <summary>
		/// Runs a select restricted to field index list {0}, passing mustBeFound and itemName
		/// through to RecordDataDB.Select. The transaction is obtained before the command is
		/// prepared so preparation can use it; without prepared commands, null is passed as the
		/// command.
		/// </summary>
		public bool Exists(Metadata.RecordData data, bool mustBeFound, string itemName)
		{
			// The primary key field count is checked only while the array is still null, so after
			// the first successful call the check is skipped.
			if (_firstPrimaryKeyFieldIndex == null)
			{
				if (_invariantMetadata.PrimaryKey.FieldCount <= 0) // not even in NDEBUG
					throw new InvalidOperationException(@"No primary key fields found");
				_firstPrimaryKeyFieldIndex = new int[1];
			}
			DbTransaction transaction = _scope.BeginTransaction();
			if (_usePreparedCommands && _existsCommand == null)
				_existsCommand = RecordDataDB.PrepareSelect(_scope.DB, _invariantMetadata, _firstPrimaryKeyFieldIndex, transaction);
			return RecordDataDB.Select(data, _scope.DB, mustBeFound, itemName, _firstPrimaryKeyFieldIndex, _existsCommand, transaction);
		}

		/// <summary>
		/// Same steps as Exists, awaiting the transaction and the select.
		/// </summary>
		public async Task<bool> ExistsAsync(Metadata.RecordData data, bool mustBeFound, string itemName)
		{
			if (_firstPrimaryKeyFieldIndex == null)
			{
				if (_invariantMetadata.PrimaryKey.FieldCount <= 0) // not even in NDEBUG
					throw new InvalidOperationException(@"No primary key fields found");
				_firstPrimaryKeyFieldIndex = new int[1];
			}
			DbTransaction transaction = await _scope.BeginTransactionAsync();
			if (_usePreparedCommands && _existsCommand == null)
				_existsCommand = RecordDataDB.PrepareSelect(_scope.DB, _invariantMetadata, _firstPrimaryKeyFieldIndex, transaction);
			return await RecordDataDB.SelectAsync(data, _scope.DB, mustBeFound, itemName, _firstPrimaryKeyFieldIndex, _existsCommand, transaction);
		}
		#endregion

		#region Select
		public bool Select(Metadata.RecordData data, bool mustBeFound, string itemName)
		{
			// A null index list goes through the same cache as an empty one, because
			// FieldIndexListsAreEqual treats null as empty.
			return this.Select(data, mustBeFound, itemName, null);
		}

		public Task<bool> SelectAsync(Metadata.RecordData data, bool mustBeFound, string itemName)
		{
			return this.SelectAsync(data, mustBeFound, itemName, null);
		}

		/// <summary>
		/// Looks up a prepared command by the contents of metadataFieldIndexes, not by reference,
		/// and prepares and caches one on a miss. The caller's enumerable is stored as the key as
		/// is and is enumerated again on each later lookup.
		/// </summary>
		public bool Select(Metadata.RecordData data, bool mustBeFound, string itemName, IEnumerable<int> metadataFieldIndexes)
		{
			DbTransaction transaction = _scope.BeginTransaction();
			DbCommand command = null;
			if (_usePreparedCommands)
			{
				// FindPayload assigns a new list to _selectCommands through ref on the first call,
				// so the Add below never sees null.
				command = FindPayload(ref _selectCommands, metadataFieldIndexes);
				if (command == null)
				{
					command = RecordDataDB.PrepareSelect(_scope.DB, _invariantMetadata, metadataFieldIndexes, transaction);
					_selectCommands.Add(new FieldIndexesPayload<DbCommand>(metadataFieldIndexes, command));
				}
			}
			return RecordDataDB.Select(data, _scope.DB, mustBeFound, itemName, metadataFieldIndexes, command, transaction);
		}

		/// <summary>
		/// Same cache lookup and preparation as Select; only the transaction and the select are
		/// awaited.
		/// </summary>
		public async Task<bool> SelectAsync(Metadata.RecordData data, bool mustBeFound, string itemName, IEnumerable<int> metadataFieldIndexes)
		{
			DbTransaction transaction = await _scope.BeginTransactionAsync();
			DbCommand command = null;
			if (_usePreparedCommands)
			{
				command = FindPayload(ref _selectCommands, metadataFieldIndexes);
				if (command == null)
				{
					command = RecordDataDB.PrepareSelect(_scope.DB, _invariantMetadata, metadataFieldIndexes, transaction);
					_selectCommands.Add(new FieldIndexesPayload<DbCommand>(metadataFieldIndexes, command));
				}
			}
			return await RecordDataDB.SelectAsync(data, _scope.DB, mustBeFound, itemName, metadataFieldIndexes, command, transaction);
		}
		#endregion

		#region SelectAll
		/// <summary>
		/// Unlike Select, the prepared command is built for this call only, from the select, where
		/// and order-by index lists and topLimitCount, and is never cached.
		/// </summary>
		public Metadata.RecordData[] SelectAll(IEnumerable<int> selectFieldIndexes, IEnumerable<int> whereFieldIndexes, Metadata.RecordData whereData, IEnumerable<int> orderByFieldIndexes, int topLimitCount)
		{
			DbTransaction transaction = _scope.BeginTransaction();
			DbCommand selectAllCommand = null;
			try
			{
				if (_usePreparedCommands)
					selectAllCommand = RecordDataDB.PrepareSelectAll(_scope.DB, _invariantMetadata, selectFieldIndexes, whereFieldIndexes, orderByFieldIndexes, topLimitCount, transaction);
				return RecordDataDB.SelectAll(_scope.DB, _invariantMetadata, selectFieldIndexes, whereFieldIndexes, whereData, orderByFieldIndexes, topLimitCount, selectAllCommand, transaction);
			}
			finally
			{
				if (selectAllCommand != null)
				{
					RecordDataDB.ReleaseCommand(_scope.DB, selectAllCommand);
					selectAllCommand = null;
				}
			}
		}

		/// <summary>
		/// Same per-call prepare and finally release as SelectAll, with the query awaited inside
		/// the try.
		/// </summary>
		public async Task<Metadata.RecordData[]> SelectAllAsync(IEnumerable<int> selectFieldIndexes, IEnumerable<int> whereFieldIndexes, Metadata.RecordData whereData, IEnumerable<int> orderByFieldIndexes, int topLimitCount)
		{
			DbTransaction transaction = await _scope.BeginTransactionAsync();
			DbCommand selectAllCommand = null;
			try
			{
				if (_usePreparedCommands)
					selectAllCommand = RecordDataDB.PrepareSelectAll(_scope.DB, _invariantMetadata, selectFieldIndexes, whereFieldIndexes, orderByFieldIndexes, topLimitCount, transaction);
				return await RecordDataDB.SelectAllAsync(_scope.DB, _invariantMetadata, selectFieldIndexes, whereFieldIndexes, whereData, orderByFieldIndexes, topLimitCount, selectAllCommand, transaction);
			}
			finally
			{
				if (selectAllCommand != null)
				{
					RecordDataDB.ReleaseCommand(_scope.DB, selectAllCommand);
					selectAllCommand = null;
				}
			}
		}
		#endregion

		#region Insert
		public bool Insert(Metadata.RecordData data)
		{
			return this.Insert(data, null);
		}

		public Task<bool> InsertAsync(Metadata.RecordData data)
		{
			return this.InsertAsync(data, null);
		}

		/// <summary>
		/// Caches insert command arrays by field-index sequence exactly as Select caches its
		/// commands, in the separate _insertCommands list.
		/// </summary>
		public bool Insert(Metadata.RecordData data, IEnumerable<int> metadataFieldIndexes)
		{
			DbTransaction transaction = _scope.BeginTransaction();
			DbCommand[] command = null;
			if (_usePreparedCommands)
			{
				command = FindPayload(ref _insertCommands, metadataFieldIndexes);
				if (command == null)
				{
					command = RecordDataDB.PrepareInsert(_scope.DB, _invariantMetadata, metadataFieldIndexes, transaction);
					_insertCommands.Add(new FieldIndexesPayload<DbCommand[]>(metadataFieldIndexes, command));
				}
			}
			return RecordDataDB.Insert(data, _scope.DB, metadataFieldIndexes, command, transaction, false);
		}

		/// <summary>
		/// Same steps as Insert, awaiting the transaction and the insert.
		/// </summary>
		public async Task<bool> InsertAsync(Metadata.RecordData data, IEnumerable<int> metadataFieldIndexes)
		{
			DbTransaction transaction = await _scope.BeginTransactionAsync();
			DbCommand[] command = null;
			if (_usePreparedCommands)
			{
				command = FindPayload(ref _insertCommands, metadataFieldIndexes);
				if (command == null)
				{
					command = RecordDataDB.PrepareInsert(_scope.DB, _invariantMetadata, metadataFieldIndexes, transaction);
					_insertCommands.Add(new FieldIndexesPayload<DbCommand[]>(metadataFieldIndexes, command));
				}
			}
			return await RecordDataDB.InsertAsync(data, _scope.DB, metadataFieldIndexes, command, transaction, false);
		}
		#endregion

		#region Update
		public bool Update(Metadata.RecordData data)
		{
			return this.Update(data, null);
		}
		
		public Task<bool> UpdateAsync(Metadata.RecordData data)
		{
			return this.UpdateAsync(data, null);
		}

		/// <summary>
		/// Caches update command arrays by field-index sequence in _updateCommands, following the
		/// same lookup-then-prepare order as Insert.
		/// </summary>
		public bool Update(Metadata.RecordData data, IEnumerable<int> metadataFieldIndexes)
		{
			DbTransaction transaction = _scope.BeginTransaction();
			DbCommand[] command = null;
			if (_usePreparedCommands)
			{
				command = FindPayload(ref _updateCommands, metadataFieldIndexes);
				if (command == null)
				{
					command = RecordDataDB.PrepareUpdate(_scope.DB, _invariantMetadata, metadataFieldIndexes, transaction);
					_updateCommands.Add(new FieldIndexesPayload<DbCommand[]>(metadataFieldIndexes, command));
				}
			}
			return RecordDataDB.Update(data, _scope.DB, metadataFieldIndexes, command, transaction);
		}

		/// <summary>
		/// Same steps as Update, awaiting the transaction and the update.
		/// </summary>
		public async Task<bool> UpdateAsync(Metadata.RecordData data, IEnumerable<int> metadataFieldIndexes)
		{
			DbTransaction transaction = await _scope.BeginTransactionAsync();
			DbCommand[] command = null;
			if (_usePreparedCommands)
			{
				command = FindPayload(ref _updateCommands, metadataFieldIndexes);
				if (command == null)
				{
					command = RecordDataDB.PrepareUpdate(_scope.DB, _invariantMetadata, metadataFieldIndexes, transaction);
					_updateCommands.Add(new FieldIndexesPayload<DbCommand[]>(metadataFieldIndexes, command));
				}
			}
			return await RecordDataDB.UpdateAsync(data, _scope.DB, metadataFieldIndexes, command, transaction);
		}
		#endregion

		#region Delete
		/// <summary>
		/// mustSucceed is passed to RecordDataDB.Delete; the delete command is shared by all calls
		/// because it takes no field-index list.
		/// </summary>
		public bool Delete(Metadata.RecordData data, bool mustSucceed)
		{
			DbTransaction transaction = _scope.BeginTransaction();
			if (_usePreparedCommands && _deleteCommand == null)
				_deleteCommand = RecordDataDB.PrepareDelete(_scope.DB, _invariantMetadata, transaction);
			return RecordDataDB.Delete(data, _scope.DB, mustSucceed, _deleteCommand, transaction);
		}

		/// <summary>
		/// Same steps as Delete, awaiting the transaction and the delete.
		/// </summary>
		public async Task<bool> DeleteAsync(Metadata.RecordData data, bool mustSucceed)
		{
			DbTransaction transaction = await _scope.BeginTransactionAsync();
			if (_usePreparedCommands && _deleteCommand == null)
				_deleteCommand = RecordDataDB.PrepareDelete(_scope.DB, _invariantMetadata, transaction);
			return await RecordDataDB.DeleteAsync(data, _scope.DB, mustSucceed, _deleteCommand, transaction);
		}
		#endregion

		#region InsertOrUpdate
		public bool InsertOrUpdate(Metadata.RecordData data)
		{
			return this.InsertOrUpdate(data, null);
		}

		public Task<bool> InsertOrUpdateAsync(Metadata.RecordData data)
		{
			return this.InsertOrUpdateAsync(data, null);
		}

		/// <summary>
		/// If the provider supports merge or insert-or-replace, one RecordDataDB.InsertOrUpdate
		/// call does the work with no prepared command. Otherwise it takes two round trips: Exists
		/// with mustBeFound false, then Update or Insert, each of which obtains the transaction
		/// again and uses its own cached commands.
		/// </summary>
		public bool InsertOrUpdate(Metadata.RecordData data, IEnumerable<int> metadataFieldIndexes)
		{
			DBDatabase db = _scope.DB;
			if (db.Provider.SupportsMerge || db.Provider.SupportsInsertOrReplace)
			{
				DbTransaction transaction = _scope.BeginTransaction();
				return RecordDataDB.InsertOrUpdate(data, db, metadataFieldIndexes, transaction);
			}
			// The item name is the table name plus " row", so a table named Customer yields
			// "Customer row".
			if (this.Exists(data, false, _invariantMetadata.Name + " row"))
				return this.Update(data, metadataFieldIndexes);
			return this.Insert(data, metadataFieldIndexes);
		}

		/// <summary>
		/// Same branch as InsertOrUpdate; in the fallback the existence check completes before the
		/// update or insert is awaited.
		/// </summary>
		public async Task<bool> InsertOrUpdateAsync(Metadata.RecordData data, IEnumerable<int> metadataFieldIndexes)
		{
			DBDatabase db = _scope.DB;
			if (db.Provider.SupportsMerge || db.Provider.SupportsInsertOrReplace)
			{
				DbTransaction transaction = await _scope.BeginTransactionAsync();
				return await RecordDataDB.InsertOrUpdateAsync(data, db, metadataFieldIndexes, transaction);
			}
			if (await this.ExistsAsync(data, false, _invariantMetadata.Name + " row"))
				return await this.UpdateAsync(data, metadataFieldIndexes);
			return await this.InsertAsync(data, metadataFieldIndexes);
		}
		#endregion

		#region InsertAll
		public int InsertAll(IList<Metadata.RecordData> data)
		{
			return this.InsertAll(data, null);
		}

		public Task<int> InsertAllAsync(IList<Metadata.RecordData> data)
		{
			return this.InsertAllAsync(data, null);
		}

		/// <summary>
		/// A one-element list goes through Insert so the prepared-command cache is used, and the
		/// bool becomes a count of 1 or 0. Any other count, including zero, goes to the
		/// RecordDataDB.InsertAll call. A null list throws when Count is read.
		/// </summary>
		public int InsertAll(IList<Metadata.RecordData> data, IEnumerable<int> metadataFieldIndexes)
		{
			if (data.Count == 1)
				return (this.Insert(data[0], metadataFieldIndexes) ? 1 : 0);
			DbTransaction transaction = _scope.BeginTransaction();
			return RecordDataDB.InsertAll(data, _scope.DB, metadataFieldIndexes, 0, transaction, false);
		}

		/// <summary>
		/// Same single-item shortcut and batch call as InsertAll, awaited.
		/// </summary>
		public async Task<int> InsertAllAsync(IList<Metadata.RecordData> data, IEnumerable<int> metadataFieldIndexes)
		{
			if (data.Count == 1)
				return (await this.InsertAsync(data[0], metadataFieldIndexes) ? 1 : 0);
			DbTransaction transaction = await _scope.BeginTransactionAsync();
			return await RecordDataDB.InsertAllAsync(data, _scope.DB, metadataFieldIndexes, 0, transaction, false);
		}
		#endregion

		#region UpdateAll
		public int UpdateAll(IList<Metadata.RecordData> data)
		{
			return this.UpdateAll(data, null);
		}

		public Task<int> UpdateAllAsync(IList<Metadata.RecordData> data)
		{
			return this.UpdateAllAsync(data, null);
		}

		/// <summary>
		/// A one-element list is routed to Update and counted as 1 or 0; other counts go to
		/// RecordDataDB.UpdateAll in the scope's transaction.
		/// </summary>
		public int UpdateAll(IList<Metadata.RecordData> data, IEnumerable<int> metadataFieldIndexes)
		{
			if (data.Count == 1)
				return (this.Update(data[0], metadataFieldIndexes) ? 1 : 0);
			DbTransaction transaction = _scope.BeginTransaction();
			return RecordDataDB.UpdateAll(data, _scope.DB, metadataFieldIndexes, 0, transaction);
		}

		/// <summary>
		/// Same single-item shortcut and batch call as UpdateAll, awaited.
		/// </summary>
		public async Task<int> UpdateAllAsync(IList<Metadata.RecordData> data, IEnumerable<int> metadataFieldIndexes)
		{
			if (data.Count == 1)
				return (await this.UpdateAsync(data[0], metadataFieldIndexes) ? 1 : 0);
			DbTransaction transaction = await _scope.BeginTransactionAsync();
			return await RecordDataDB.UpdateAllAsync(data, _scope.DB, metadataFieldIndexes, 0, transaction);
		}
		#endregion

		#region InsertOrUpdateAll
		public int InsertOrUpdateAll(IList<Metadata.RecordData> data)
		{
			return this.InsertOrUpdateAll(data, null);
		}

		public Task<int> InsertOrUpdateAllAsync(IList<Metadata.RecordData> data)
		{
			return this.InsertOrUpdateAllAsync(data, null);
		}

		/// <summary>
		/// A one-element list goes through InsertOrUpdate, including its provider check and
		/// fallback; other counts go to RecordDataDB.InsertOrUpdateAll.
		/// </summary>
		public int InsertOrUpdateAll(IList<Metadata.RecordData> data, IEnumerable<int> metadataFieldIndexes)
		{
			if (data.Count == 1)
				return (this.InsertOrUpdate(data[0], metadataFieldIndexes) ? 1 : 0);
			DbTransaction transaction = _scope.BeginTransaction();
			return RecordDataDB.InsertOrUpdateAll(data, _scope.DB, metadataFieldIndexes, 0, transaction);
		}

		/// <summary>
		/// Same single-item shortcut and batch call as InsertOrUpdateAll, awaited.
		/// </summary>
		public async Task<int> InsertOrUpdateAllAsync(IList<Metadata.RecordData> data, IEnumerable<int> metadataFieldIndexes)
		{
			if (data.Count == 1)
				return (await this.InsertOrUpdateAsync(data[0], metadataFieldIndexes) ? 1 : 0);
			DbTransaction transaction = await _scope.BeginTransactionAsync();
			return await RecordDataDB.InsertOrUpdateAllAsync(data, _scope.DB, metadataFieldIndexes, 0, transaction);
		}
		#endregion

		#region DeleteAll
		/// <summary>
		/// A one-element list is deleted with mustSucceed false and counted as 1 or 0; other counts
		/// go to RecordDataDB.DeleteAll.
		/// </summary>
		public int DeleteAll(IList<Metadata.RecordData> data)
		{
			if (data.Count == 1)
				return (this.Delete(data[0], false) ? 1 : 0);
			DbTransaction transaction = _scope.BeginTransaction();
			return RecordDataDB.DeleteAll(data, _scope.DB, 0, transaction);
		}

		/// <summary>
		/// Same single-item shortcut and batch call as DeleteAll, awaited.
		/// </summary>
		public async Task<int> DeleteAllAsync(IList<Metadata.RecordData> data)
		{
			if (data.Count == 1)
				return (await this.DeleteAsync(data[0], false) ? 1 : 0);
			DbTransaction transaction = await _scope.BeginTransactionAsync();
			return await RecordDataDB.DeleteAllAsync(data, _scope.DB, 0, transaction);
		}
		#endregion
		#endregion

		#region Private Methods
		/// <summary>
		/// Scans the entries linearly and returns the payload of the first whose index sequence
		/// equals metadataFieldIndexes. On a miss, or when the list was just created, it returns
		/// default(T), which is null for the command types used here and tells the caller to
		/// prepare one.
		/// </summary>
		private static T FindPayload<T>(ref List<FieldIndexesPayload<T>> items, IEnumerable<int> metadataFieldIndexes)
		{
			// Taking the list by ref lets the first call store the new list in the caller's field.
			if (items == null)
				items = new List<FieldIndexesPayload<T>>();
			else
			{
				foreach (FieldIndexesPayload<T> item in items)
				{
					if (RecordDataDBTable.FieldIndexListsAreEqual(metadataFieldIndexes, item.FieldIndexes))
						return item.Payload;
				}
			}
			return default(T);
		}
		
		/// <summary>
		/// Order-sensitive, element-by-element comparison with null treated as empty: {1,2} against
		/// {1,2} is equal, {1,2} against {2,1} is not, and null against an empty list is equal.
		/// Both inputs are copied into lists on every call, so each is enumerated once per
		/// comparison.
		/// </summary>
		private static bool FieldIndexListsAreEqual(IEnumerable<int> value1, IEnumerable<int> value2)
		{
			// Also covers both arguments being null, and skips the copying when the same instance
			// was used as the cache key.
			if (Object.ReferenceEquals(value1, value2))
				return true;
			List<int> list1;
			if (value1 == null)
				list1 = new List<int>();
			else
				list1 = new List<int>(value1);
			List<int> list2;
			if (value2 == null)
				list2 = new List<int>();
			else
				list2 = new List<int>(value2);
			// Differing lengths end the comparison before any element is read, so {1} against
			// {1,2} is unequal.
			if (list1.Count != list2.Count)
				return false;
			for (var index = 0; index < list1.Count; index++)
			{
				if (list1[index] != list2[index])
					return false;
			}
			return true;
		}
		#endregion

		#region IDisposable Members
		/// <summary>
		/// Releases single commands with ReleaseCommand and cached arrays with ReleaseCommands,
		/// then nulls each field. Every release sits behind a null check, so a second Dispose call
		/// finds nothing to release and never touches the already-null _scope.
		/// </summary>
		public void Dispose()
		{
			if (_existsCommand != null)
			{
				RecordDataDB.ReleaseCommand(_scope.DB, _existsCommand);
				_existsCommand = null;
			}
			if (_selectCommands != null)
			{
				foreach (FieldIndexesPayload<DbCommand> item in _selectCommands)
					RecordDataDB.ReleaseCommand(_scope.DB, item.Payload);
				_selectCommands = null;
			}
			if (_insertCommands != null)
			{
				foreach (FieldIndexesPayload<DbCommand[]> item in _insertCommands)
					RecordDataDB.ReleaseCommands(_scope.DB, item.Payload);
				_insertCommands = null;
			}
			if (_updateCommands != null)
			{
				foreach (FieldIndexesPayload<DbCommand[]> item in _updateCommands)
					RecordDataDB.ReleaseCommands(_scope.DB, item.Payload);
				_updateCommands = null;
			}
			if (_deleteCommand != null)
			{
				RecordDataDB.ReleaseCommand(_scope.DB, _deleteCommand);
				_deleteCommand = null;
			}
			// Clearing the scope and metadata makes any later table call fail on a null reference
			// instead of reaching the database.
			_firstPrimaryKeyFieldIndex = null;
			_invariantMetadata = null;
			_scope = null;
		}
		#endregion

		#region Private Types
		/// <summary>
		/// Immutable pairing of a field-index sequence with the payload prepared for it, used as
		/// one cache entry by FindPayload.
		/// </summary>
		private sealed class FieldIndexesPayload<T>
		{
			public readonly IEnumerable<int> FieldIndexes;
			public readonly T Payload;

			public FieldIndexesPayload(IEnumerable<int> fieldIndexes, T payload)
			{
				FieldIndexes = fieldIndexes;
				Payload = payload;
			}
		}
		#endregion
	}
}
