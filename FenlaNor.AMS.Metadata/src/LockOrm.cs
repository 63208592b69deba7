using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata {
	/// <summary>
	/// Extension methods that map a Lock to its stored record through an IOrm. Every call passes
	/// item.RecordData, so the ORM reads and writes the object's own record, and a null
	/// fieldIndexes list is forwarded as null rather than as an empty list.
	/// </summary>
	public static class LockOrm {
		public static bool Find(this Lock item, IOrm orm, LockType lockType, int lockValue, bool mustBeFound) {
			return Find(item, orm, lockType, lockValue, mustBeFound, null);
		}

		public static Task<bool> FindAsync(this Lock item, IOrm orm, LockType lockType, int lockValue, bool mustBeFound) {
			return FindAsync(item, orm, lockType, lockValue, mustBeFound, null);
		}

		/// <summary>
		/// Note: You must specify all the fields that make up the primary key to be selected.
		/// If there is a record in the database with the specified key the item will be populated
		/// with its content. Otherwise the item will have the key fields populated together with 
		/// the default values for the items other fields.
		/// </summary>
		/// <returns>True if the record with the specified key was found.</returns>
		public static bool Find(this Lock item, IOrm orm, LockType lockType, int lockValue, bool mustBeFound, IEnumerable<LockFieldIndex> fieldIndexes) {
			// The caller's key is saved before being overwritten so that a miss can put it back.
			// Only the key fields are restored, and whatever Select wrote into the other fields on
			// a miss stays in place.
			LockType savedLockType;
			int savedLockValue;
			item.GetKey(out savedLockType, out savedLockValue);
			item.SetKey(lockType, lockValue);
			// On a hit the item keeps the requested key along with the loaded content, so the
			// caller's earlier key is lost.
			if (item.Select(orm, mustBeFound, fieldIndexes))
				return true;

			// This is reached only when Select returns false, meaning the record was not found and
			// mustBeFound did not cause a throw.
			item.SetKey(savedLockType, savedLockValue);
			return false;
		}

		/// <summary>
		/// Note: You must specify all the fields that make up the primary key to be selected.
		/// If there is a record in the database with the specified key the item will be populated
		/// with its content. Otherwise the item will have the key fields populated together with 
		/// the default values for the items other fields.
		/// </summary>
		/// <returns>True if the record with the specified key was found.</returns>
		public static async Task<bool> FindAsync(this Lock item, IOrm orm, LockType lockType, int lockValue, bool mustBeFound, IEnumerable<LockFieldIndex> fieldIndexes) {
			// This follows the same save, set and restore order as Find. The restore runs only
			// after the awaited select has completed, so no other code should touch the item's key
			// while the task is pending.
			LockType savedLockType;
			int savedLockValue;
			item.GetKey(out savedLockType, out savedLockValue);
			item.SetKey(lockType, lockValue);
			if (await SelectAsync(item, orm, mustBeFound, fieldIndexes))
				return true;

			item.SetKey(savedLockType, savedLockValue);
			return false;
		}

		/// <summary>
		/// Note: You must specify all the fields that make up the primary key to be selected.
		/// If there is a record in the database with the specified key the item will be populated
		/// with its content. Otherwise the item will have the key fields populated together with 
		/// the default values for the items other fields.
		/// </summary>
		/// <returns>True if the record with the specified key was found.</returns>
		public static bool Select(this Lock item, IOrm orm, bool mustBeFound) {
			return item.Select(orm, mustBeFound, null);
		}

		/// <summary>
		/// Note: You must specify all the fields that make up the primary key to be selected.
		/// If there is a record in the database with the specified key the item will be populated
		/// with its content. Otherwise the item will have the key fields populated together with 
		/// the default values for the items other fields.
		/// </summary>
		/// <returns>True if the record with the specified key was found.</returns>
		public static Task<bool> SelectAsync(this Lock item, IOrm orm, bool mustBeFound) {
			return item.SelectAsync(orm, mustBeFound, null);
		}

		/// <summary>
		/// Note: You must specify all the fields that make up the primary key to be selected.
		/// If there is a record in the database with the specified key the item will be populated
		/// with its content. Otherwise the item will have the key fields populated together with 
		/// the default values for the items other fields.
		/// </summary>
		/// <returns>True if the record with the specified key was found.</returns>
		public static bool Select(this Lock item, IOrm orm, bool mustBeFound, IEnumerable<LockFieldIndex> fieldIndexes) {
			// The table name is fixed as "Lock". fieldIndexes is cast element by element to int
			// with the enum's numeric values, so renumbering LockFieldIndex changes which columns
			// are selected.
			return orm.Select(item.RecordData, mustBeFound, "Lock", fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		/// <summary>
		/// Note: You must specify all the fields that make up the primary key to be selected.
		/// If there is a record in the database with the specified key the item will be populated
		/// with its content. Otherwise the item will have the key fields populated together with 
		/// the default values for the items other fields.
		/// </summary>
		/// <returns>True if the record with the specified key was found.</returns>
		public static Task<bool> SelectAsync(this Lock item, IOrm orm, bool mustBeFound, IEnumerable<LockFieldIndex> fieldIndexes) {
			return orm.SelectAsync(item.RecordData, mustBeFound, "Lock", fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static void AddNew(this Lock item, IOrm orm) {
			AddNew(item, orm, null);
		}

		public static Task AddNewAsync(this Lock item, IOrm orm) {
			return AddNewAsync(item, orm, null);
		}

		/// <summary>
		/// A null fieldIndexes is forwarded as null, the same value the one-argument overloads pass
		/// in.
		/// </summary>
		public static void AddNew(this Lock item, IOrm orm, IEnumerable<LockFieldIndex> fieldIndexes) {
			orm.Insert(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static async Task AddNewAsync(this Lock item, IOrm orm, IEnumerable<LockFieldIndex> fieldIndexes) {
			await orm.InsertAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static bool Update(this Lock item, IOrm orm) {
			return Update(item, orm, null);
		}

		public static Task<bool> UpdateAsync(this Lock item, IOrm orm) {
			return UpdateAsync(item, orm, null);
		}

		/// <summary>
		/// The record to update is identified by the key already held in the item. Call SetKey
		/// first if the item did not come from Find, Select or FindAll.
		/// </summary>
		public static bool Update(this Lock item, IOrm orm, IEnumerable<LockFieldIndex> fieldIndexes) {
			return orm.Update(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static Task<bool> UpdateAsync(this Lock item, IOrm orm, IEnumerable<LockFieldIndex> fieldIndexes) {
			return orm.UpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static bool InsertOrUpdate(this Lock item, IOrm orm) {
			return InsertOrUpdate(item, orm, null);
		}

		public static Task<bool> InsertOrUpdateAsync(this Lock item, IOrm orm) {
			return InsertOrUpdateAsync(item, orm, null);
		}

		public static bool InsertOrUpdate(this Lock item, IOrm orm, IEnumerable<LockFieldIndex> fieldIndexes) {
			return orm.InsertOrUpdate(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static Task<bool> InsertOrUpdateAsync(this Lock item, IOrm orm, IEnumerable<LockFieldIndex> fieldIndexes) {
			return orm.InsertOrUpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		/// <param name="mustSucceed">If this parameter passed as true, the method will throw an exception 
		/// when there is no existing record with the primary key specified by the item.</param>
		/// <returns>True if the delete was successful. Since this method can delete an item that is
		/// no longer in existence in the database, the return value does not guarantee that the delete
		/// was successful in physically deleting the corresponshding record from the database.</returns>
		public static bool Delete(this Lock item, IOrm orm, bool mustSucceed) {
			return orm.Delete(item.RecordData, mustSucceed);
		}

		/// <param name="mustSucceed">If this parameter passed as true, the method will throw an exception 
		/// when there is no existing record with the primary key specified by the item.</param>
		/// <returns>True if the delete was successful. Since this method can delete an item that is
		/// no longer in existence in the database, the return value does not guarantee that the delete
		/// was successful in physically deleting the corresponshding record from the database.</returns>
		public static Task<bool> DeleteAsync(this Lock item, IOrm orm, bool mustSucceed) {
			return orm.DeleteAsync(item.RecordData, mustSucceed);
		}

		/// <param name="orm">The ORM object responsible for handling this item.</param>
		/// <param name="lockType">The primary key value for this item.</param>
		/// <param name="lockValue">The primary key value for this item.</param>
		/// <param name="mustSucceed">If this parameter passed as true, the method will throw an exception 
		/// when there is no existing record with the primary key specified by the item.</param>
		/// <returns>True if the delete was successful. Since this method can delete an item that is
		/// no longer in existence in the database, the return value does not guarantee that the delete
		/// was successful in physically deleting the corresponshding record from the database.</returns>
		public static bool Delete(IOrm orm, LockType lockType, int lockValue, bool mustSucceed) {
			// A throwaway Lock that carries only the key is enough for deletion. Its other fields
			// stay at the defaults of a new Lock and are never read here.
			Lock item = new Lock();
			item.SetKey(lockType, lockValue);

			return item.Delete(orm, mustSucceed);
		}

		/// <param name="orm">The ORM object responsible for handling this item.</param>
		/// <param name="lockType">The primary key value for this item.</param>
		/// <param name="lockValue">The primary key value for this item.</param>
		/// <param name="mustSucceed">If this parameter passed as true, the method will throw an exception 
		/// when there is no existing record with the primary key specified by the item.</param>
		/// <returns>True if the delete was successful. Since this method can delete an item that is
		/// no longer in existence in the database, the return value does not guarantee that the delete
		/// was successful in physically deleting the corresponshding record from the database.</returns>
		public static Task<bool> DeleteAsync(IOrm orm, LockType lockType, int lockValue, bool mustSucceed) {
			Lock item = new Lock();
			item.SetKey(lockType, lockValue);

			return item.DeleteAsync(orm, mustSucceed);
		}

		/// <summary>
		/// These two fields make up the primary key of a Lock, and every key-based operation
		/// depends on them being set together.
		/// </summary>
		public static void SetKey(this Lock item, LockType lockType, int lockValue) {
			item.LockType = lockType;
			item.LockValue = lockValue;
		}

		public static void GetKey(this Lock item, out LockType lockType, out int lockValue) {
			lockType = item.LockType;
			lockValue = item.LockValue;
		}

		/// <summary>
		/// This overload fixes distinct to false. A null fieldIndexes or orderByFieldIndexes is
		/// passed on as null, and sqlCondition reaches the ORM without any change.
		/// </summary>
		public static Lock[] FindAll(IOrm orm, IEnumerable<LockFieldIndex> fieldIndexes = null, string sqlCondition = null, IEnumerable<LockFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1) {
			return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}

		public static Task<Lock[]> FindAllAsync(IOrm orm, IEnumerable<LockFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<LockFieldIndex> orderByFieldIndexes, int topLimitCount) {
			return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}

		public static Lock[] FindAll(IOrm orm, IEnumerable<LockFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<LockFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct) {
			// The ORM result is cast to IList<RecordData> before being converted, so ReadAll must
			// return something that implements that interface or the cast throws. Each row is
			// wrapped through Lock.Create.
			return orm.ReadAll(LockMetadata.Invariant, fieldIndexes.NullableConvertAll(CastFieldIndexToInt), sqlCondition, orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt), topLimitCount, distinct).ConvertAll(Lock.Create);
		}

		public static async Task<Lock[]> FindAllAsync(IOrm orm, IEnumerable<LockFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<LockFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct) {
			var recordDatas = await orm.ReadAllAsync(LockMetadata.Invariant, fieldIndexes.NullableConvertAll(CastFieldIndexToInt), sqlCondition, orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt), topLimitCount, distinct);
			return recordDatas.ConvertAll(Lock.Create);
		}

		public static int InsertAll(IOrm orm, IList<Lock> items) {
			return InsertAll(orm, items, null);
		}

		public static Task<int> InsertAllAsync(IOrm orm, IList<Lock> items) {
			return InsertAllAsync(orm, items, null);
		}

		/// <summary>
		/// The records passed to the ORM are the items' own RecordData objects, taken in list
		/// order. The returned count comes straight from the ORM.
		/// </summary>
		public static int InsertAll(IOrm orm, IList<Lock> items, IEnumerable<LockFieldIndex> fieldIndexes) {
			return orm.InsertAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static Task<int> InsertAllAsync(IOrm orm, IList<Lock> items, IEnumerable<LockFieldIndex> fieldIndexes) {
			return orm.InsertAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static int UpdateAll(IOrm orm, IList<Lock> items) {
			return UpdateAll(orm, items, null);
		}

		public static Task<int> UpdateAllAsync(IOrm orm, IList<Lock> items) {
			return UpdateAllAsync(orm, items, null);
		}

		public static int UpdateAll(IOrm orm, IList<Lock> items, IEnumerable<LockFieldIndex> fieldIndexes) {
			return orm.UpdateAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static Task<int> UpdateAllAsync(IOrm orm, IList<Lock> items, IEnumerable<LockFieldIndex> fieldIndexes) {
			return orm.UpdateAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static int InsertOrUpdateAll(IOrm orm, IList<Lock> items) {
			return InsertOrUpdateAll(orm, items, null);
		}

		public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<Lock> items) {
			return InsertOrUpdateAllAsync(orm, items, null);
		}

		public static int InsertOrUpdateAll(IOrm orm, IList<Lock> items, IEnumerable<LockFieldIndex> fieldIndexes) {
			return orm.InsertOrUpdateAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<Lock> items, IEnumerable<LockFieldIndex> fieldIndexes) {
			return orm.InsertOrUpdateAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		/// <summary>
		/// Deletion works from the key fields held in each item's record. No fieldIndexes are taken
		/// here.
		/// </summary>
		public static int DeleteAll(IOrm orm, IList<Lock> items) {
			return orm.DeleteAll(items.ConvertAll(GetRecordData));
		}

		public static Task<int> DeleteAllAsync(IOrm orm, IList<Lock> items) {
			return orm.DeleteAllAsync(items.ConvertAll(GetRecordData));
		}

		/// <summary>
		/// This exists as a named method so it can be handed to NullableConvertAll as a delegate.
		/// The int produced is the enum's underlying value, for example a member defined as 2
		/// becomes 2.
		/// </summary>
		private static int CastFieldIndexToInt(LockFieldIndex index) {
			return (int)index;
		}

		private static RecordData GetRecordData(Lock item) {
			return item.RecordData;
		}

	}
}
