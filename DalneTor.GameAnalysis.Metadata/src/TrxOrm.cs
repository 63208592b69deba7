/*
 * Gives Trx records their database operations as extension and static methods that forward to an
 * IOrm. These cover single-record select, insert, update, upsert and delete, plus batch and query
 * forms, each in a synchronous and a Task-returning version. Every call works on the record's
 * RecordData, and optional TrxFieldIndex lists are turned into the int positions the ORM takes.
 * Overloads without a field list pass null, leaving the choice of columns to the ORM. A record is
 * identified by its match id, call number and id, which SetKey writes before Find or the key-based
 * Delete reach the ORM.
 */
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
	public static class TrxOrm
	{
		public static bool Find(this Trx item, IOrm orm, int matchId, int callNumber, int id, bool mustBeFound)
		{
			return Find(item, orm, matchId, callNumber, id, mustBeFound, null);
		}

		public static Task<bool> FindAsync(this Trx item, IOrm orm, int matchId, int callNumber, int id, bool mustBeFound)
		{
			return FindAsync(item, orm, matchId, callNumber, id, mustBeFound, null);
		}

		/// <summary>
		/// Points the item at the requested key and then selects. On success the item keeps the new
		/// key, while on a false result the previous key is written back so the item again names
		/// the record it named before the call.
		/// </summary>
		public static bool Find(this Trx item, IOrm orm, int matchId, int callNumber, int id, bool mustBeFound, IEnumerable<TrxFieldIndex> fieldIndexes)
		{
			int savedMatchId, savedCallNumber, savedId;
			item.GetKey(out savedMatchId, out savedCallNumber, out savedId);
			item.SetKey(matchId, callNumber, id);
			if (item.Select(orm, mustBeFound, fieldIndexes))
			{
				return true;
			}
			item.SetKey(savedMatchId, savedCallNumber, savedId);
			return false;
		}

		/// <summary>
		/// Follows the same save, select and restore steps as Find. The item holds the requested
		/// key while the select is awaited, and the old key returns only after a false result, so
		/// the item should not be read elsewhere during that wait.
		/// </summary>
		public static async Task<bool> FindAsync(this Trx item, IOrm orm, int matchId, int callNumber, int id, bool mustBeFound, IEnumerable<TrxFieldIndex> fieldIndexes)
		{
			int savedMatchId, savedCallNumber, savedId;
			item.GetKey(out savedMatchId, out savedCallNumber, out savedId);
			item.SetKey(matchId, callNumber, id);
			if (await item.SelectAsync(orm, mustBeFound, fieldIndexes))
			{
				return true;
			}
			item.SetKey(savedMatchId, savedCallNumber, savedId);
			return false;
		}

		public static bool Select(this Trx item, IOrm orm, bool mustBeFound)
		{
			return Select(item, orm, mustBeFound, null);
		}

		public static Task<bool> SelectAsync(this Trx item, IOrm orm, bool mustBeFound)
		{
			return SelectAsync(item, orm, mustBeFound, null);
		}

		public static bool Select(this Trx item, IOrm orm, bool mustBeFound, IEnumerable<TrxFieldIndex> fieldIndexes)
		{
			// The literal "Trx" travels with the record data, and the converted field list, when
			// given, limits which columns are selected.
			return orm.Select(item.RecordData, mustBeFound, "Trx", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static Task<bool> SelectAsync(this Trx item, IOrm orm, bool mustBeFound, IEnumerable<TrxFieldIndex> fieldIndexes)
		{
			return orm.SelectAsync(item.RecordData, mustBeFound, "Trx", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static void AddNew(this Trx item, IOrm orm)
		{
			AddNew(item, orm, null);
		}

		public static Task AddNewAsync(this Trx item, IOrm orm)
		{
			return AddNewAsync(item, orm, null);
		}

		/// <summary>
		/// Unlike Update and InsertOrUpdate, an insert hands back no success flag, so failures can
		/// only surface from the ORM call itself.
		/// </summary>
		public static void AddNew(this Trx item, IOrm orm, IEnumerable<TrxFieldIndex> fieldIndexes)
		{
			orm.Insert(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static async Task AddNewAsync(this Trx item, IOrm orm, IEnumerable<TrxFieldIndex> fieldIndexes)
		{
			await orm.InsertAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static bool Update(this Trx item, IOrm orm)
		{
			return Update(item, orm, null);
		}

		public static Task<bool> UpdateAsync(this Trx item, IOrm orm)
		{
			return UpdateAsync(item, orm, null);
		}

		public static bool Update(this Trx item, IOrm orm, IEnumerable<TrxFieldIndex> fieldIndexes)
		{
			return orm.Update(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static Task<bool> UpdateAsync(this Trx item, IOrm orm, IEnumerable<TrxFieldIndex> fieldIndexes)
		{
			return orm.UpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static bool InsertOrUpdate(this Trx item, IOrm orm)
		{
			return InsertOrUpdate(item, orm, null);
		}

		public static Task<bool> InsertOrUpdateAsync(this Trx item, IOrm orm)
		{
			return InsertOrUpdateAsync(item, orm, null);
		}

		public static bool InsertOrUpdate(this Trx item, IOrm orm, IEnumerable<TrxFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdate(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static Task<bool> InsertOrUpdateAsync(this Trx item, IOrm orm, IEnumerable<TrxFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static bool Delete(this Trx item, IOrm orm, bool mustSucceed)
		{
			// mustSucceed is passed to the ORM unchanged, and its bool result is returned as is.
			return orm.Delete(item.RecordData, mustSucceed);
		}

		public static Task<bool> DeleteAsync(this Trx item, IOrm orm, bool mustSucceed)
		{
			return orm.DeleteAsync(item.RecordData, mustSucceed);
		}

		public static bool Delete(IOrm orm, int matchId, int callNumber, int id, bool mustSucceed)
		{
			// Only the three key fields are set on a fresh Trx, and that record data goes straight
			// to the ORM delete with no select first.
			var item = new Trx();
			item.SetKey(matchId, callNumber, id);
			return item.Delete(orm, mustSucceed);
		}

		public static Task<bool> DeleteAsync(IOrm orm, int matchId, int callNumber, int id, bool mustSucceed)
		{
			var item = new Trx();
			item.SetKey(matchId, callNumber, id);
			return item.DeleteAsync(orm, mustSucceed);
		}

		/// <summary>
		/// These three values together form the key; Find saves and restores it through GetKey and
		/// this method.
		/// </summary>
		public static void SetKey(this Trx item, int matchId, int callNumber, int id)
		{
			item.MatchId = matchId;
			item.CallNumber = callNumber;
			item.Id = id;
		}

		public static void GetKey(this Trx item, out int matchId, out int callNumber, out int id)
		{
			matchId = item.MatchId;
			callNumber = item.CallNumber;
			id = item.Id;
		}

		/// <summary>
		/// Only this overload has default parameters, so FindAll(orm) asks for every row with the
		/// ORM's default columns, no condition, no ordering, -1 as topLimitCount and distinct off.
		/// </summary>
		public static Trx[] FindAll(IOrm orm, IEnumerable<TrxFieldIndex> fieldIndexes = null, string sqlCondition = null, IEnumerable<TrxFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1)
		{
			return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}

		/// <summary>
		/// No parameters default here, so to match FindAll(orm) callers pass null, null, null and
		/// -1 themselves.
		/// </summary>
		public static Task<Trx[]> FindAllAsync(IOrm orm, IEnumerable<TrxFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<TrxFieldIndex> orderByFieldIndexes, int topLimitCount)
		{
			return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}

		public static Trx[] FindAll(IOrm orm, IEnumerable<TrxFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<TrxFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
		{
			// Reads rows using TrxMetadata.Invariant as the table description and wraps each
			// returned record with Trx.Create. sqlCondition goes to the ORM as text, and the
			// order-by fields are converted the same way as the column list.
			return Utilities.ConvertAll(orm.ReadAll(TrxMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct), Trx.Create);
		}

		public static async Task<Trx[]> FindAllAsync(IOrm orm, IEnumerable<TrxFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<TrxFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
		{
			return Utilities.ConvertAll(await orm.ReadAllAsync(TrxMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct), Trx.Create);
		}

		public static int InsertAll(IOrm orm, IList<Trx> items)
		{
			return InsertAll(orm, items, null);
		}

		public static Task<int> InsertAllAsync(IOrm orm, IList<Trx> items)
		{
			return InsertAllAsync(orm, items, null);
		}

		public static int InsertAll(IOrm orm, IList<Trx> items, IEnumerable<TrxFieldIndex> fieldIndexes)
		{
			// Each item is unwrapped to its RecordData before one batch call, and the int returned
			// is whatever count the ORM reports.
			return orm.InsertAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static Task<int> InsertAllAsync(IOrm orm, IList<Trx> items, IEnumerable<TrxFieldIndex> fieldIndexes)
		{
			return orm.InsertAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static int UpdateAll(IOrm orm, IList<Trx> items)
		{
			return UpdateAll(orm, items, null);
		}

		public static Task<int> UpdateAllAsync(IOrm orm, IList<Trx> items)
		{
			return UpdateAllAsync(orm, items, null);
		}

		public static int UpdateAll(IOrm orm, IList<Trx> items, IEnumerable<TrxFieldIndex> fieldIndexes)
		{
			// Same unwrap-then-batch shape as InsertAll, with the field list naming the columns to
			// write.
			return orm.UpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static Task<int> UpdateAllAsync(IOrm orm, IList<Trx> items, IEnumerable<TrxFieldIndex> fieldIndexes)
		{
			return orm.UpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static int InsertOrUpdateAll(IOrm orm, IList<Trx> items)
		{
			return InsertOrUpdateAll(orm, items, null);
		}

		public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<Trx> items)
		{
			return InsertOrUpdateAllAsync(orm, items, null);
		}

		public static int InsertOrUpdateAll(IOrm orm, IList<Trx> items, IEnumerable<TrxFieldIndex> fieldIndexes)
		{
			// Same batch shape, using the ORM's insert-or-update for each record.
			return orm.InsertOrUpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<Trx> items, IEnumerable<TrxFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static int DeleteAll(IOrm orm, IList<Trx> items)
		{
			// Deletes take no field list, since only the records themselves are passed.
			return orm.DeleteAll(Utilities.ConvertAll(items, GetRecordData));
		}

		public static Task<int> DeleteAllAsync(IOrm orm, IList<Trx> items)
		{
			return orm.DeleteAllAsync(Utilities.ConvertAll(items, GetRecordData));
		}

		/// <summary>
		/// Used as a method group with NullableConvertAll. The same casts appear in TrxMetadata's
		/// keys and indexes, so the enum numbering is the column numbering both files share.
		/// </summary>
		private static int CastFieldIndexToInt(TrxFieldIndex index)
		{
			return (int) index;
		}

		/// <summary>
		/// Used as a method group with ConvertAll by every batch method.
		/// </summary>
		private static RecordData GetRecordData(Trx item)
		{
			return item.RecordData;
		}
	}
}
