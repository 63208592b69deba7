/*
 * Adapts a DBDatabase to the IOrm interface by running each record operation through a
 * RecordDataDBTransaction. Every Select, Insert, Update, InsertOrUpdate and Delete method, sync or
 * async, gets a transaction from RecordDataDB.PrepareTransaction using the stored database and the
 * two flags fixed at construction. It then forwards its arguments to the same-named method on that
 * transaction, commits, and lets using dispose it. Read methods, Execute and CreateSqlBuilder skip
 * that step and go straight to RecordDataDB or the database. Batch methods reject a null list and
 * return 0 for an empty one before any transaction is prepared.
 */
using DalneTor.Metadata;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DalneTor.Data
{
	internal sealed class RecordDataDBOrm : IOrm
	{
		/// <summary>
		/// The one database handle behind every call. Each operation prepares its own transaction
		/// from it, so the instance keeps no per-call state between operations.
		/// </summary>
		private readonly DBDatabase _db;
		/// <summary>
		/// Passed unchanged to every PrepareTransaction call; its effect is decided inside
		/// RecordDataDB, not here.
		/// </summary>
		private readonly bool _usePreparedCommands;
		/// <summary>
		/// Like the flag above, this is only forwarded to PrepareTransaction, and read and Execute
		/// calls never see it.
		/// </summary>
		private readonly bool _useTransaction;

		/// <summary>
		/// The readonly fields mean every operation on this instance uses the same database and the
		/// same pair of flags.
		/// </summary>
		public RecordDataDBOrm( DBDatabase db, bool usePreparedCommands, bool useTransaction )
		{
			this._db = db;
			this._usePreparedCommands = usePreparedCommands;
			this._useTransaction = useTransaction;
		}

		/// <summary>
		/// Raw SQL goes straight to the database, outside any transaction prepared by this class,
		/// so neither flag applies to it.
		/// </summary>
		public int Execute( string commandText ) => this._db.Execute( commandText );
		public Task<int> ExecuteAsync( string commandText ) => this._db.ExecuteAsync( commandText );

		#region Read

		/// <summary>
		/// Reads bypass PrepareTransaction entirely and pass only the database, so the two flags
		/// play no part. The sqlCondition text is handed on as given.
		/// </summary>
		public RecordData[] ReadAll(
			RecordInvariantMetadata invariantMetadata,
			IEnumerable<int> metadataFieldIndexes,
			string sqlCondition,
			IEnumerable<int> orderByFieldIndexes,
			int topLimitCount,
			bool distinct )
			=> RecordDataDB.ReadAll( this._db, invariantMetadata, metadataFieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, distinct );

		/// <summary>
		/// Returns RecordDataDB's task directly rather than awaiting it, which is fine here because
		/// no using block has to outlive the call.
		/// </summary>
		public Task<RecordData[]> ReadAllAsync(
			RecordInvariantMetadata invariantMetadata,
			IEnumerable<int> metadataFieldIndexes,
			string sqlCondition,
			IEnumerable<int> orderByFieldIndexes,
			int topLimitCount,
			bool distinct )
			=> RecordDataDB.ReadAllAsync( this._db, invariantMetadata, metadataFieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, distinct );

		#endregion

		#region Select

		public RecordData[] SelectAll(
			RecordInvariantMetadata invariantMetadata,
			IEnumerable<int> selectFieldIndexes,
			IEnumerable<int> whereFieldIndexes,
			RecordData whereData,
			IEnumerable<int> orderByFieldIndexes,
			int topLimitCount )
		{
			RecordData[] result;
			// The order is select, then Commit. If SelectAll throws, Commit is never reached, but
			// the using block still disposes t. The result is kept in a local so it can be
			// returned after disposal.
			using( RecordDataDBTransaction t = RecordDataDB.PrepareTransaction( this._db, this._usePreparedCommands, this._useTransaction ) )
			{
				result = t.SelectAll( invariantMetadata, selectFieldIndexes, whereFieldIndexes, whereData, orderByFieldIndexes, topLimitCount );
				t.Commit();
			}
			return result;
		}

		public async Task<RecordData[]> SelectAllAsync(
			RecordInvariantMetadata invariantMetadata,
			IEnumerable<int> selectFieldIndexes,
			IEnumerable<int> whereFieldIndexes,
			RecordData whereData,
			IEnumerable<int> orderByFieldIndexes,
			int topLimitCount )
		{
			RecordData[] result;
			using( RecordDataDBTransaction t = RecordDataDB.PrepareTransaction( this._db, this._usePreparedCommands, this._useTransaction ) )
			{
				// Awaiting inside the using keeps t alive until both the select and the commit
				// finish. If the task were returned without awaiting, t would be disposed while
				// the work was still pending.
				result = await t.SelectAllAsync( invariantMetadata, selectFieldIndexes, whereFieldIndexes, whereData, orderByFieldIndexes, topLimitCount );
				await t.CommitAsync();
			}
			return result;
		}

		public bool Select(
			RecordData data,
			bool mustBeFound,
			string itemName,
			IEnumerable<int> metadataFieldIndexes )
		{
			bool result;
			using( RecordDataDBTransaction t = RecordDataDB.PrepareTransaction( this._db, this._usePreparedCommands, this._useTransaction ) )
			{
				// How mustBeFound and itemName affect the outcome is settled inside the
				// transaction's Select; this method only returns its bool after committing.
				result = t.Select( data, mustBeFound, itemName, metadataFieldIndexes );
				t.Commit();
			}
			return result;
		}

		public async Task<bool> SelectAsync(
			RecordData data,
			bool mustBeFound,
			string itemName,
			IEnumerable<int> metadataFieldIndexes )
		{
			bool result;
			using( RecordDataDBTransaction t = RecordDataDB.PrepareTransaction( this._db, this._usePreparedCommands, this._useTransaction ) )
			{
				// Same shape as the synchronous Select, with both the query and the commit awaited
				// before disposal.
				result = await t.SelectAsync( data, mustBeFound, itemName, metadataFieldIndexes );
				await t.CommitAsync();
			}
			return result;
		}

		#endregion

		#region Insert

		public int InsertAll(
			IList<RecordData> data,
			IEnumerable<int> metadataFieldIndexes )
		{
			// Guard shared by every batch method. For example, an empty list returns 0 at once, so
			// no transaction is prepared and no commit is issued.
			if( data == null )
				throw new ArgumentNullException( nameof( data ) );
			if( data.Count == 0 )
				return 0;

			int result;
			using( RecordDataDBTransaction t = RecordDataDB.PrepareTransaction( this._db, this._usePreparedCommands, this._useTransaction ) )
			{
				// The whole list goes through one transaction and one Commit. Looping over Insert
				// instead would prepare and commit once per record.
				result = t.InsertAll( data, metadataFieldIndexes );
				t.Commit();
			}

			return result;
		}

		public async Task<int> InsertAllAsync(
			IList<RecordData> data,
			IEnumerable<int> metadataFieldIndexes )
		{
			if( data == null )
				throw new ArgumentNullException( nameof( data ) );
			if( data.Count == 0 )
				return 0;

			int result;
			using( RecordDataDBTransaction t = RecordDataDB.PrepareTransaction( this._db, this._usePreparedCommands, this._useTransaction ) )
			{
				// The async batch awaits the insert and the commit before the using block disposes
				// t.
				result = await t.InsertAllAsync( data, metadataFieldIndexes );
				await t.CommitAsync();
			}

			return result;
		}

		/// <summary>
		/// Unlike the batch form, a single record is forwarded without any null check here.
		/// </summary>
		public bool Insert(
			RecordData data,
			IEnumerable<int> metadataFieldIndexes )
		{
			bool result;
			using( RecordDataDBTransaction t = RecordDataDB.PrepareTransaction( this._db, this._usePreparedCommands, this._useTransaction ) )
			{
				result = t.Insert( data, metadataFieldIndexes );
				t.Commit();
			}
			return result;
		}

		public async Task<bool> InsertAsync(
			RecordData data,
			IEnumerable<int> metadataFieldIndexes )
		{
			bool result;
			using( RecordDataDBTransaction t = RecordDataDB.PrepareTransaction( this._db, this._usePreparedCommands, this._useTransaction ) )
			{
				result = await t.InsertAsync( data, metadataFieldIndexes );
				await t.CommitAsync();
			}
			return result;
		}

		#endregion

		#region Update

		/// <summary>
		/// Same null and empty guard as the other batch methods, so an empty list never reaches the
		/// transaction.
		/// </summary>
		public int UpdateAll(
			IList<RecordData> data,
			IEnumerable<int> metadataFieldIndexes )
		{
			if( data == null )
				throw new ArgumentNullException( nameof( data ) );
			if( data.Count == 0 )
				return 0;

			int result;
			using( RecordDataDBTransaction t = RecordDataDB.PrepareTransaction( this._db, this._usePreparedCommands, this._useTransaction ) )
			{
				// One UpdateAll call and one Commit cover every record in the list. The returned
				// count comes from the transaction as is.
				result = t.UpdateAll( data, metadataFieldIndexes );
				t.Commit();
			}
			return result;
		}

		public async Task<int> UpdateAllAsync(
			IList<RecordData> data,
			IEnumerable<int> metadataFieldIndexes )
		{
			if( data == null )
				throw new ArgumentNullException( nameof( data ) );
			if( data.Count == 0 )
				return 0;

			int result;
			using( RecordDataDBTransaction t = RecordDataDB.PrepareTransaction( this._db, this._usePreparedCommands, this._useTransaction ) )
			{
				result = await t.UpdateAllAsync( data, metadataFieldIndexes );
				await t.CommitAsync();
			}
			return result;
		}

		public bool Update(
			RecordData data,
			IEnumerable<int> metadataFieldIndexes )
		{
			bool result;
			using( RecordDataDBTransaction t = RecordDataDB.PrepareTransaction( this._db, this._usePreparedCommands, this._useTransaction ) )
			{
				// The bool result is whatever the transaction's Update reports, read before Commit
				// runs.
				result = t.Update( data, metadataFieldIndexes );
				t.Commit();
			}
			return result;
		}

		public async Task<bool> UpdateAsync(
			RecordData data,
			IEnumerable<int> metadataFieldIndexes )
		{
			bool result;
			using( RecordDataDBTransaction t = RecordDataDB.PrepareTransaction( this._db, this._usePreparedCommands, this._useTransaction ) )
			{
				result = await t.UpdateAsync( data, metadataFieldIndexes );
				await t.CommitAsync();
			}
			return result;
		}

		#endregion

		#region InsertOrUpdate

		/// <summary>
		/// Follows the batch pattern: reject null, return 0 for an empty list, then make one
		/// transaction call and one commit.
		/// </summary>
		public int InsertOrUpdateAll(
			IList<RecordData> data,
			IEnumerable<int> metadataFieldIndexes )
		{
			if( data == null )
				throw new ArgumentNullException( nameof( data ) );
			if( data.Count == 0 )
				return 0;

			int result;
			using( RecordDataDBTransaction t = RecordDataDB.PrepareTransaction( this._db, this._usePreparedCommands, this._useTransaction ) )
			{
				// The choice between insert and update for each record is made inside the
				// transaction; this layer only sums nothing and returns its count.
				result = t.InsertOrUpdateAll( data, metadataFieldIndexes );
				t.Commit();
			}

			return result;
		}

		public async Task<int> InsertOrUpdateAllAsync(
			IList<RecordData> data,
			IEnumerable<int> metadataFieldIndexes )
		{
			if( data == null )
				throw new ArgumentNullException( nameof( data ) );
			if( data.Count == 0 )
				return 0;

			int result;
			using( RecordDataDBTransaction t = RecordDataDB.PrepareTransaction( this._db, this._usePreparedCommands, this._useTransaction ) )
			{
				result = await t.InsertOrUpdateAllAsync( data, metadataFieldIndexes );
				await t.CommitAsync();
			}

			return result;
		}

		public bool InsertOrUpdate(
			RecordData data,
			IEnumerable<int> metadataFieldIndexes )
		{
			bool result;
			using( RecordDataDBTransaction t = RecordDataDB.PrepareTransaction( this._db, this._usePreparedCommands, this._useTransaction ) )
			{
				// Single-record form, committed on its own transaction.
				result = t.InsertOrUpdate( data, metadataFieldIndexes );
				t.Commit();
			}
			return result;
		}

		public async Task<bool> InsertOrUpdateAsync(
			RecordData data,
			IEnumerable<int> metadataFieldIndexes )
		{
			bool result;
			using( RecordDataDBTransaction t = RecordDataDB.PrepareTransaction( this._db, this._usePreparedCommands, this._useTransaction ) )
			{
				result = await t.InsertOrUpdateAsync( data, metadataFieldIndexes );
				await t.CommitAsync();
			}
			return result;
		}

		#endregion

		#region Delete

		/// <summary>
		/// Delete needs no field indexes, so only the list is checked and forwarded.
		/// </summary>
		public int DeleteAll( IList<RecordData> data )
		{
			if( data == null )
				throw new ArgumentNullException( nameof( data ) );
			if( data.Count == 0 )
				return 0;

			int result;
			using( RecordDataDBTransaction t = RecordDataDB.PrepareTransaction( this._db, this._usePreparedCommands, this._useTransaction ) )
			{
				// Every record is deleted in the same transaction and committed once at the end.
				result = t.DeleteAll( data );
				t.Commit();
			}
			return result;
		}

		public async Task<int> DeleteAllAsync( IList<RecordData> data )
		{
			if( data == null )
				throw new ArgumentNullException( nameof( data ) );
			if( data.Count == 0 )
				return 0;

			int result;
			using( RecordDataDBTransaction t = RecordDataDB.PrepareTransaction( this._db, this._usePreparedCommands, this._useTransaction ) )
			{
				result = await t.DeleteAllAsync( data );
				await t.CommitAsync();
			}
			return result;
		}

		/// <summary>
		/// mustSucceed is forwarded as is; this method adds nothing beyond commit and disposal.
		/// </summary>
		public bool Delete(
			RecordData data,
			bool mustSucceed )
		{
			bool result;
			using( RecordDataDBTransaction t = RecordDataDB.PrepareTransaction( this._db, this._usePreparedCommands, this._useTransaction ) )
			{
				result = t.Delete( data, mustSucceed );
				t.Commit();
			}
			return result;
		}

		public async Task<bool> DeleteAsync(
			RecordData data,
			bool mustSucceed )
		{
			bool result;
			using( RecordDataDBTransaction t = RecordDataDB.PrepareTransaction( this._db, this._usePreparedCommands, this._useTransaction ) )
			{
				// The delete and the commit are both awaited before t is disposed.
				result = await t.DeleteAsync( data, mustSucceed );
				await t.CommitAsync();
			}
			return result;
		}

		#endregion

		/// <summary>
		/// Delegates to the database without preparing a transaction, so the builder is independent
		/// of both flags.
		/// </summary>
		public SqlBuilder CreateSqlBuilder() => this._db.CreateSqlBuilder();
	}
}
