/*
 * Extension and static helpers that read and write IPAddressLookup records through an IOrm, with
 * the IPAddress string as the record key. Single-item methods hand the item's RecordData to the
 * matching orm call. Batch methods first map each item to its RecordData, and FindAll maps rows
 * back through IPAddressLookup.Create. Optional field-index lists are cast from the enum to int
 * before being forwarded, and overloads that omit them pass null. Every operation has an async
 * twin that follows the same steps, and the class holds no state of its own.
 */
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
	/// <summary>
	/// Stateless container for the extension methods, so all data lives in the IPAddressLookup
	/// instances and the orm passed in.
	/// </summary>
	public static class IPAddressLookupOrm
	{
		public static bool Find(this IPAddressLookup item, IOrm orm, string ipAddress, bool mustBeFound)
		{
			return Find(item, orm, ipAddress, mustBeFound, null);
		}

		public static Task<bool> FindAsync(this IPAddressLookup item, IOrm orm, string ipAddress, bool mustBeFound)
		{
			return FindAsync(item, orm, ipAddress, mustBeFound, null);
		}

		public static bool Find(this IPAddressLookup item, IOrm orm, string ipAddress, bool mustBeFound, IEnumerable<IPAddressLookupFieldIndex> fieldIndexes)
		{
			string savedIPAddress;
			GetKey(item, out savedIPAddress);
			SetKey(item, ipAddress);

			if (Select(item, orm, mustBeFound, fieldIndexes))
				return true;

			SetKey(item, savedIPAddress);

			return false;
		}

		/// <summary>
		/// Same save, set, select and restore order as Find. The restore runs only after the
		/// awaited select completes with false.
		/// </summary>
		public static async Task<bool> FindAsync(this IPAddressLookup item, IOrm orm, string ipAddress, bool mustBeFound, IEnumerable<IPAddressLookupFieldIndex> fieldIndexes)
		{
			string savedIPAddress;
			GetKey(item, out savedIPAddress);
			SetKey(item, ipAddress);

			if (await SelectAsync(item, orm, mustBeFound, fieldIndexes))
				return true;

			SetKey(item, savedIPAddress);

			return false;
		}

		public static bool Select(this IPAddressLookup item, IOrm orm, bool mustBeFound)
		{
			return Select(item, orm, mustBeFound, null);
		}

		public static Task<bool> SelectAsync(this IPAddressLookup item, IOrm orm, bool mustBeFound)
		{
			return SelectAsync(item, orm, mustBeFound, null);
		}

		/// <summary>
		/// Passes the table name "IPAddressLookup" and the item's RecordData, so the orm reads into
		/// the same record object the item exposes. Each field index is cast to its int value
		/// before forwarding.
		/// </summary>
		public static bool Select(this IPAddressLookup item, IOrm orm, bool mustBeFound, IEnumerable<IPAddressLookupFieldIndex> fieldIndexes)
		{
			return orm.Select(item.RecordData, mustBeFound, "IPAddressLookup", Utilities.NullableConvertAll(fieldIndexes, index => (int)index));
		}

		/// <summary>
		/// Async twin of Select with identical arguments. The orm's task is returned directly
		/// rather than awaited here.
		/// </summary>
		public static Task<bool> SelectAsync(this IPAddressLookup item, IOrm orm, bool mustBeFound, IEnumerable<IPAddressLookupFieldIndex> fieldIndexes)
		{
			return orm.SelectAsync(item.RecordData, mustBeFound, "IPAddressLookup", Utilities.NullableConvertAll(fieldIndexes, index => (int)index));
		}

		public static void AddNew(this IPAddressLookup item, IOrm orm)
		{
			AddNew(item, orm, null);
		}

		public static Task AddNewAsync(this IPAddressLookup item, IOrm orm)
		{
			return AddNewAsync(item, orm, null);
		}

		/// <summary>
		/// Inserts the item's RecordData and returns nothing, so any result of the insert is not
		/// surfaced to the caller.
		/// </summary>
		public static void AddNew(this IPAddressLookup item, IOrm orm, IEnumerable<IPAddressLookupFieldIndex> fieldIndexes)
		{
			orm.Insert(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, index => (int)index));
		}

		public static async Task AddNewAsync(this IPAddressLookup item, IOrm orm, IEnumerable<IPAddressLookupFieldIndex> fieldIndexes)
		{
			await orm.InsertAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, index => (int)index));
		}

		public static bool Update(this IPAddressLookup item, IOrm orm)
		{
			return Update(item, orm, null);
		}

		public static Task<bool> UpdateAsync(this IPAddressLookup item, IOrm orm)
		{
			return UpdateAsync(item, orm, null);
		}

		/// <summary>
		/// Returns the orm's bool as-is. Which fields are written depends on the optional index
		/// list.
		/// </summary>
		public static bool Update(this IPAddressLookup item, IOrm orm, IEnumerable<IPAddressLookupFieldIndex> fieldIndexes)
		{
			return orm.Update(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, index => (int)index));
		}

		public static Task<bool> UpdateAsync(this IPAddressLookup item, IOrm orm, IEnumerable<IPAddressLookupFieldIndex> fieldIndexes)
		{
			return orm.UpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, index => (int)index));
		}

		public static bool InsertOrUpdate(this IPAddressLookup item, IOrm orm)
		{
			return InsertOrUpdate(item, orm, null);
		}

		public static Task<bool> InsertOrUpdateAsync(this IPAddressLookup item, IOrm orm)
		{
			return InsertOrUpdateAsync(item, orm, null);
		}

		/// <summary>
		/// Forwards to the orm's combined insert-or-update, and its bool result is passed back
		/// unchanged.
		/// </summary>
		public static bool InsertOrUpdate(this IPAddressLookup item, IOrm orm, IEnumerable<IPAddressLookupFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdate(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, index => (int)index));
		}

		public static Task<bool> InsertOrUpdateAsync(this IPAddressLookup item, IOrm orm, IEnumerable<IPAddressLookupFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, index => (int)index));
		}

		/// <summary>
		/// Deletes using the item's current RecordData, with mustSucceed forwarded to the orm
		/// untouched.
		/// </summary>
		public static bool Delete(this IPAddressLookup item, IOrm orm, bool mustSucceed)
		{
			return orm.Delete(item.RecordData, mustSucceed);
		}

		public static Task<bool> DeleteAsync(this IPAddressLookup item, IOrm orm, bool mustSucceed)
		{
			return orm.DeleteAsync(item.RecordData, mustSucceed);
		}

		/// <summary>
		/// Builds a fresh IPAddressLookup with only the key set, so the orm receives a record whose
		/// other fields hold a new instance's values. This lets a caller delete by address without
		/// loading the row first.
		/// </summary>
		public static bool Delete(IOrm orm, string ipAddress, bool mustSucceed)
		{
			IPAddressLookup item = new IPAddressLookup();
			SetKey(item, ipAddress);
			return Delete(item, orm, mustSucceed);
		}

		public static Task<bool> DeleteAsync(IOrm orm, string ipAddress, bool mustSucceed)
		{
			IPAddressLookup item = new IPAddressLookup();
			SetKey(item, ipAddress);
			return DeleteAsync(item, orm, mustSucceed);
		}

		/// <summary>
		/// The key consists of the single IPAddress property. SetKey and GetKey are the only places
		/// in this class that touch it directly.
		/// </summary>
		public static void SetKey(this IPAddressLookup item, string ipAddress)
		{
			item.IPAddress = ipAddress;
		}

		/// <summary>
		/// The out parameter mirrors the SetKey signature. Find uses it to save the key before
		/// overwriting it.
		/// </summary>
		public static void GetKey(this IPAddressLookup item, out string ipAddress)
		{
			ipAddress = item.IPAddress;
		}

		/// <summary>
		/// Defaults mean no field list, no condition, no ordering, a topLimitCount of -1 and
		/// distinct set to false. The async overload below declares no defaults, so its callers
		/// must pass every argument.
		/// </summary>
		public static IPAddressLookup[] FindAll(IOrm orm, IEnumerable<IPAddressLookupFieldIndex> fieldIndexes = null, string sqlCondition = null, IEnumerable<IPAddressLookupFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1)
		{
			return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}

		/// <summary>
		/// Async counterpart that fixes distinct to false. Unlike FindAll, it offers no default
		/// arguments.
		/// </summary>
		public static Task<IPAddressLookup[]> FindAllAsync(IOrm orm, IEnumerable<IPAddressLookupFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<IPAddressLookupFieldIndex> orderByFieldIndexes, int topLimitCount)
		{
			return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}

		/// <summary>
		/// Reads through IPAddressLookupMetadata.Invariant rather than an item's record.
		/// sqlCondition is passed through as raw text, and both index lists are cast to int. Each
		/// returned row is wrapped via IPAddressLookup.Create into the result array.
		/// </summary>
		public static IPAddressLookup[] FindAll(IOrm orm, IEnumerable<IPAddressLookupFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<IPAddressLookupFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
		{
			return Utilities.ConvertAll(orm.ReadAll(IPAddressLookupMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, index => (int)index), sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, index => (int)index), topLimitCount, distinct), IPAddressLookup.Create);
		}

		public static async Task<IPAddressLookup[]> FindAllAsync(IOrm orm, IEnumerable<IPAddressLookupFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<IPAddressLookupFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
		{
			return Utilities.ConvertAll(await orm.ReadAllAsync(IPAddressLookupMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, index => (int)index), sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, index => (int)index), topLimitCount, distinct), IPAddressLookup.Create);
		}

		public static int InsertAll(IOrm orm, IList<IPAddressLookup> items)
		{
			return InsertAll(orm, items, null);
		}

		public static Task<int> InsertAllAsync(IOrm orm, IList<IPAddressLookup> items)
		{
			return InsertAllAsync(orm, items, null);
		}

		/// <summary>
		/// Maps each item to its RecordData with GetRecordData before handing the list to the orm.
		/// The int returned comes straight from orm.InsertAll.
		/// </summary>
		public static int InsertAll(IOrm orm, IList<IPAddressLookup> items, IEnumerable<IPAddressLookupFieldIndex> fieldIndexes)
		{
			return orm.InsertAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, index => (int)index));
		}

		public static Task<int> InsertAllAsync(IOrm orm, IList<IPAddressLookup> items, IEnumerable<IPAddressLookupFieldIndex> fieldIndexes)
		{
			return orm.InsertAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, index => (int)index));
		}

		public static int UpdateAll(IOrm orm, IList<IPAddressLookup> items)
		{
			return UpdateAll(orm, items, null);
		}

		public static Task<int> UpdateAllAsync(IOrm orm, IList<IPAddressLookup> items)
		{
			return UpdateAllAsync(orm, items, null);
		}

		/// <summary>
		/// Same mapping as InsertAll, but calls the orm's batch update, and the optional index list
		/// limits the fields sent.
		/// </summary>
		public static int UpdateAll(IOrm orm, IList<IPAddressLookup> items, IEnumerable<IPAddressLookupFieldIndex> fieldIndexes)
		{
			return orm.UpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, index => (int)index));
		}

		public static Task<int> UpdateAllAsync(IOrm orm, IList<IPAddressLookup> items, IEnumerable<IPAddressLookupFieldIndex> fieldIndexes)
		{
			return orm.UpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, index => (int)index));
		}

		public static int InsertOrUpdateAll(IOrm orm, IList<IPAddressLookup> items)
		{
			return InsertOrUpdateAll(orm, items, null);
		}

		public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<IPAddressLookup> items)
		{
			return InsertOrUpdateAllAsync(orm, items, null);
		}

		/// <summary>
		/// Same mapping again, delegating the choice between insert and update for each record to
		/// the orm.
		/// </summary>
		public static int InsertOrUpdateAll(IOrm orm, IList<IPAddressLookup> items, IEnumerable<IPAddressLookupFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, index => (int)index));
		}

		public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<IPAddressLookup> items, IEnumerable<IPAddressLookupFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, index => (int)index));
		}

		/// <summary>
		/// Takes no field-index list, so the whole mapped RecordData list goes to orm.DeleteAll.
		/// </summary>
		public static int DeleteAll(IOrm orm, IList<IPAddressLookup> items)
		{
			return orm.DeleteAll(Utilities.ConvertAll(items, GetRecordData));
		}

		public static Task<int> DeleteAllAsync(IOrm orm, IList<IPAddressLookup> items)
		{
			return orm.DeleteAllAsync(Utilities.ConvertAll(items, GetRecordData));
		}

		/// <summary>
		/// Performs the same enum-to-int cast that the inline lambdas in this class perform.
		/// </summary>
		private static int CastFieldIndexToInt(IPAddressLookupFieldIndex index)
		{
			return (int)index;
		}

		/// <summary>
		/// Used as a method group in the batch methods to turn items into the records the orm works
		/// on.
		/// </summary>
		private static RecordData GetRecordData(IPAddressLookup item)
		{
			return item.RecordData;
		}
	}
}
