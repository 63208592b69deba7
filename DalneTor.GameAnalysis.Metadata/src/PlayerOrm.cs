/*
 * Extension methods that persist a Player record through an IOrm. Every instance method hands the
 * item's RecordData to the matching IOrm call, synchronously or asynchronously. Optional
 * PlayerFieldIndex lists are converted to int positions first, and the overloads without such a
 * list pass null. The write paths stamp UpdateDateTimeUtc, and UpdateLicenceNumber when a positive
 * licence number is given, before writing. Find temporarily replaces the item's key, and the bulk
 * *All methods map lists of Player to RecordData lists without stamping anything.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
	public static class PlayerOrm
	{
		public static bool Find(this Player item, IOrm orm, int playerId, bool mustBeFound)
		{
			return Find(item, orm, playerId, mustBeFound, fieldIndexes: null);
		}

		public static Task<bool> FindAsync(this Player item, IOrm orm, int playerId, bool mustBeFound)
		{
			return FindAsync(item, orm, playerId, mustBeFound, fieldIndexes: null);
		}

		/// <summary>
		/// Loads the row whose key is playerId into item by setting the key, then running Select.
		/// On a false result the previous key is put back, so the item's PlayerId is unchanged
		/// after a failed lookup. Field values Select may have altered are not restored by this
		/// method.
		/// </summary>
		public static bool Find(this Player item, IOrm orm, int playerId, bool mustBeFound, IEnumerable<PlayerFieldIndex> fieldIndexes)
		{
			int savedPlayerId;
			// The current key is captured before SetKey overwrites it, because it is needed for
			// the restore below.
			GetKey(item, out savedPlayerId);
			SetKey(item, playerId);

			if (Select(item, orm, mustBeFound, fieldIndexes))
			{
				return true;
			}

			// Only reached when Select returned false. On success the item keeps playerId and the
			// loaded data.
			SetKey(item, savedPlayerId);
			return false;
		}

		/// <summary>
		/// Same save, set and restore sequence as Find. The key is restored only after the awaited
		/// select reports false.
		/// </summary>
		public static async Task<bool> FindAsync(this Player item, IOrm orm, int playerId, bool mustBeFound, IEnumerable<PlayerFieldIndex> fieldIndexes)
		{
			int savedPlayerId;
			GetKey(item, out savedPlayerId);
			SetKey(item, playerId);

			if(await SelectAsync(item, orm, mustBeFound, fieldIndexes))
			{
				return true;
			}

			SetKey(item, savedPlayerId);
			return false;
		}

		public static bool Select(this Player item, IOrm orm, bool mustBeFound)
		{
			return Select(item, orm, mustBeFound, fieldIndexes: null);
		}

		public static Task<bool> SelectAsync(this Player item, IOrm orm, bool mustBeFound)
		{
			return SelectAsync(item, orm, mustBeFound, fieldIndexes: null);
		}

		/// <summary>
		/// Passes the fixed name "Player" together with the record data, which carries the key set
		/// by SetKey or by the caller. With fieldIndexes null, null is handed on to the orm.
		/// </summary>
		public static bool Select(this Player item, IOrm orm, bool mustBeFound, IEnumerable<PlayerFieldIndex> fieldIndexes)
		{
			return orm.Select(item.RecordData, mustBeFound, "Player", Utilities.NullableConvertAll<PlayerFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
		}

		public static Task<bool> SelectAsync(this Player item, IOrm orm, bool mustBeFound, IEnumerable<PlayerFieldIndex> fieldIndexes)
		{
			return orm.SelectAsync(item.RecordData, mustBeFound, "Player", Utilities.NullableConvertAll<PlayerFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
		}

		public static void AddNew(this Player item, IOrm orm)
		{
			AddNew(item, orm, fieldIndexes: null, licenceNumber: 0);
		}

		public static Task AddNewAsync(this Player item, IOrm orm)
		{
			return AddNewAsync(item, orm, fieldIndexes: null, licenceNumber: 0);
		}

		public static void AddNew(this Player item, IOrm orm, int licenceNumber)
		{
			AddNew(item, orm, fieldIndexes: null, licenceNumber: licenceNumber);
		}

		public static Task AddNewAsync(this Player item, IOrm orm, int licenceNumber)
		{
			return AddNewAsync(item, orm, fieldIndexes: null, licenceNumber: licenceNumber);
		}

		public static void AddNew(this Player item, IOrm orm, IEnumerable<PlayerFieldIndex> fieldIndexes)
		{
			AddNew(item, orm, fieldIndexes, licenceNumber: 0);
		}

		public static Task AddNewAsync(this Player item, IOrm orm, IEnumerable<PlayerFieldIndex> fieldIndexes)
		{
			return AddNewAsync(item, orm, fieldIndexes, licenceNumber: 0);
		}

		/// <summary>
		/// A licenceNumber of 0 or below leaves UpdateLicenceNumber as it was, while
		/// UpdateDateTimeUtc is always set to the current UTC time. For example, AddNew(item, orm)
		/// passes 0, so only the timestamp changes before the insert.
		/// </summary>
		public static void AddNew(this Player item, IOrm orm, IEnumerable<PlayerFieldIndex> fieldIndexes, int licenceNumber)
		{
			if(licenceNumber > 0)
			{
				item.UpdateLicenceNumber = licenceNumber;
			}

			// The stamp is written into RecordData before Insert, so the inserted row carries it.
			item.UpdateDateTimeUtc = DateTime.UtcNow;
			orm.Insert(item.RecordData, Utilities.NullableConvertAll<PlayerFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
		}

		public static async Task AddNewAsync(this Player item, IOrm orm, IEnumerable<PlayerFieldIndex> fieldIndexes, int licenceNumber)
		{
			if(licenceNumber > 0)
			{
				item.UpdateLicenceNumber = licenceNumber;
			}

			item.UpdateDateTimeUtc = DateTime.UtcNow;
			await orm.InsertAsync(item.RecordData, Utilities.NullableConvertAll<PlayerFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
		}

		public static bool Update(this Player item, IOrm orm)
		{
			return Update(item, orm, fieldIndexes: null, originalItem: null, licenceNumber: 0);
		}

		public static Task<bool> UpdateAsync(this Player item, IOrm orm)
		{
			return UpdateAsync(item, orm, fieldIndexes: null, originalItem: null, licenceNumber: 0);
		}

		public static bool Update(this Player item, IOrm orm, IEnumerable<PlayerFieldIndex> fieldIndexes)
		{
			return Update(item, orm, fieldIndexes, originalItem: null, licenceNumber: 0);
		}

		public static Task<bool> UpdateAsync(this Player item, IOrm orm, IEnumerable<PlayerFieldIndex> fieldIndexes)
		{
			return UpdateAsync(item, orm, fieldIndexes, originalItem: null, licenceNumber: 0);
		}

		public static bool Update(this Player item, IOrm orm, Player originalItem, int licenceNumber)
		{
			return Update(item, orm, fieldIndexes: null, originalItem: originalItem, licenceNumber: licenceNumber);
		}

		public static Task<bool> UpdateAsync(this Player item, IOrm orm, Player originalItem, int licenceNumber)
		{
			return UpdateAsync(item, orm, fieldIndexes: null, originalItem: originalItem, licenceNumber: licenceNumber);
		}

		/// <summary>
		/// Stamps the record only when originalItem is given and the comparer, built over the same
		/// field selection, reports that item differs from it. With originalItem null, as in
		/// Update(item, orm), neither UpdateDateTimeUtc nor UpdateLicenceNumber is touched, and
		/// orm.Update runs either way. The bool comes straight from orm.Update.
		/// </summary>
		public static bool Update(this Player item, IOrm orm, IEnumerable<PlayerFieldIndex> fieldIndexes, Player originalItem, int licenceNumber)
		{
			// The && stops evaluation when originalItem is null, so no comparer is built and no
			// null RecordData is compared.
			if(originalItem != null && new RecordDataComparer(PlayerMetadata.Invariant, Utilities.NullableConvertAll<PlayerFieldIndex, int>(fieldIndexes, CastFieldIndexToInt)).Compare(item.RecordData, originalItem.RecordData) != 0)
			{
				if(licenceNumber > 0)
				{
					item.UpdateLicenceNumber = licenceNumber;
				}

				item.UpdateDateTimeUtc = DateTime.UtcNow;
			}

			return orm.Update(item.RecordData, Utilities.NullableConvertAll<PlayerFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
		}

		/// <summary>
		/// Mirrors Update. The stamping runs synchronously before the orm task is returned.
		/// </summary>
		public static Task<bool> UpdateAsync(this Player item, IOrm orm, IEnumerable<PlayerFieldIndex> fieldIndexes, Player originalItem, int licenceNumber)
		{
			if(originalItem != null && new RecordDataComparer(PlayerMetadata.Invariant, Utilities.NullableConvertAll<PlayerFieldIndex, int>(fieldIndexes, CastFieldIndexToInt)).Compare(item.RecordData, originalItem.RecordData) != 0)
			{
				if(licenceNumber > 0)
				{
					item.UpdateLicenceNumber = licenceNumber;
				}

				item.UpdateDateTimeUtc = DateTime.UtcNow;
			}

			return orm.UpdateAsync(item.RecordData, Utilities.NullableConvertAll<PlayerFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
		}

		public static bool InsertOrUpdate(this Player item, IOrm orm)
		{
			return InsertOrUpdate(item, orm, fieldIndexes: null, licenceNumber: 0);
		}

		public static Task<bool> InsertOrUpdateAsync(this Player item, IOrm orm)
		{
			return InsertOrUpdateAsync(item, orm, fieldIndexes: null, licenceNumber: 0);
		}

		public static bool InsertOrUpdate(this Player item, IOrm orm, int licenceNumber)
		{
			return InsertOrUpdate(item, orm, fieldIndexes: null, licenceNumber: licenceNumber);
		}

		public static Task<bool> InsertOrUpdateAsync(this Player item, IOrm orm, int licenceNumber)
		{
			return InsertOrUpdateAsync(item, orm, fieldIndexes: null, licenceNumber: licenceNumber);
		}

		public static bool InsertOrUpdate(this Player item, IOrm orm, IEnumerable<PlayerFieldIndex> fieldIndexes)
		{
			return InsertOrUpdate(item, orm, fieldIndexes, licenceNumber: 0);
		}

		public static Task<bool> InsertOrUpdateAsync(this Player item, IOrm orm, IEnumerable<PlayerFieldIndex> fieldIndexes)
		{
			return InsertOrUpdateAsync(item, orm, fieldIndexes, licenceNumber: 0);
		}

		/// <summary>
		/// Unlike Update, this always stamps UpdateDateTimeUtc, whether the orm ends up inserting
		/// or updating.
		/// </summary>
		public static bool InsertOrUpdate(this Player item, IOrm orm, IEnumerable<PlayerFieldIndex> fieldIndexes, int licenceNumber)
		{
			if(licenceNumber > 0)
			{
				item.UpdateLicenceNumber = licenceNumber;
			}

			item.UpdateDateTimeUtc = DateTime.UtcNow;
			return orm.InsertOrUpdate(item.RecordData, Utilities.NullableConvertAll<PlayerFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
		}

		public static Task<bool> InsertOrUpdateAsync(this Player item, IOrm orm, IEnumerable<PlayerFieldIndex> fieldIndexes, int licenceNumber)
		{
			if(licenceNumber > 0)
			{
				item.UpdateLicenceNumber = licenceNumber;
			}

			item.UpdateDateTimeUtc = DateTime.UtcNow;
			return orm.InsertOrUpdateAsync(item.RecordData, Utilities.NullableConvertAll<PlayerFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
		}

		/// <summary>
		/// Deletes by the key held in item.RecordData. mustSucceed is passed through unchanged.
		/// </summary>
		public static bool Delete(this Player item, IOrm orm, bool mustSucceed)
		{
			return orm.Delete(item.RecordData, mustSucceed);
		}

		public static Task<bool> DeleteAsync(this Player item, IOrm orm, bool mustSucceed)
		{
			return orm.DeleteAsync(item.RecordData, mustSucceed);
		}

		/// <summary>
		/// Builds a throwaway Player whose only set value is the key, so a caller can delete
		/// without loading the row first.
		/// </summary>
		public static bool Delete(IOrm orm, int playerId, bool mustSucceed)
		{
			var item = new Player();
			SetKey(item, playerId);
			return Delete(item, orm, mustSucceed);
		}

		public static Task<bool> DeleteAsync(IOrm orm, int playerId, bool mustSucceed)
		{
			var item = new Player();
			SetKey(item, playerId);
			return DeleteAsync(item, orm, mustSucceed);
		}

		/// <summary>
		/// PlayerId is the single key field used by Find, Delete and the key helpers.
		/// </summary>
		public static void SetKey(this Player item, int playerId)
		{
			item.PlayerId = playerId;
		}

		/// <summary>
		/// Used by Find to save the current key before replacing it.
		/// </summary>
		public static void GetKey(this Player item, out int playerId)
		{
			playerId = item.PlayerId;
		}

		/// <summary>
		/// Defaults: no field list, no condition, no ordering, topLimitCount -1, not distinct. The
		/// async five-argument overload has no defaults, so callers must pass all five.
		/// </summary>
		public static Player[] FindAll(IOrm orm, IEnumerable<PlayerFieldIndex> fieldIndexes = null, string sqlCondition = null, IEnumerable<PlayerFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1)
		{
			return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, distinct: false);
		}

		public static Task<Player[]> FindAllAsync(IOrm orm, IEnumerable<PlayerFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<PlayerFieldIndex> orderByFieldIndexes, int topLimitCount)
		{
			return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, distinct: false);
		}

		/// <summary>
		/// sqlCondition is passed to ReadAll as given. Each returned RecordData is wrapped with
		/// Player.Create into the result array.
		/// </summary>
		public static Player[] FindAll(IOrm orm, IEnumerable<PlayerFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<PlayerFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
		{
			return Utilities.ConvertAll<RecordData, Player>(orm.ReadAll(PlayerMetadata.Invariant, Utilities.NullableConvertAll<PlayerFieldIndex, int>(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll<PlayerFieldIndex, int>(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct), Player.Create);
		}

		public static async Task<Player[]> FindAllAsync(IOrm orm, IEnumerable<PlayerFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<PlayerFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
		{
			return Utilities.ConvertAll<RecordData, Player>(await orm.ReadAllAsync(PlayerMetadata.Invariant, Utilities.NullableConvertAll<PlayerFieldIndex, int>(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll<PlayerFieldIndex, int>(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct), Player.Create);
		}

		public static int InsertAll(IOrm orm, IList<Player> items)
		{
			return InsertAll(orm, items, fieldIndexes: null);
		}

		public static Task<int> InsertAllAsync(IOrm orm, IList<Player> items)
		{
			return InsertAllAsync(orm, items, fieldIndexes: null);
		}

		/// <summary>
		/// The list is mapped item by item to its RecordData. Unlike AddNew, no UpdateDateTimeUtc
		/// or UpdateLicenceNumber is set on any item.
		/// </summary>
		public static int InsertAll(IOrm orm, IList<Player> items, IEnumerable<PlayerFieldIndex> fieldIndexes)
		{
			IList<RecordData> allData = Utilities.ConvertAll<Player, RecordData>(items, GetRecordData);
			return orm.InsertAll(allData, Utilities.NullableConvertAll<PlayerFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
		}

		public static Task<int> InsertAllAsync(IOrm orm, IList<Player> items, IEnumerable<PlayerFieldIndex> fieldIndexes)
		{
			IList<RecordData> allData = Utilities.ConvertAll<Player, RecordData>(items, GetRecordData);
			return orm.InsertAllAsync(allData, Utilities.NullableConvertAll<PlayerFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
		}

		public static int UpdateAll(IOrm orm, IList<Player> items)
		{
			return UpdateAll(orm, items, fieldIndexes: null);
		}

		public static Task<int> UpdateAllAsync(IOrm orm, IList<Player> items)
		{
			return UpdateAllAsync(orm, items, fieldIndexes: null);
		}

		/// <summary>
		/// As with InsertAll, the items are written with their current stamp values, and the int
		/// result comes from orm.UpdateAll.
		/// </summary>
		public static int UpdateAll(IOrm orm, IList<Player> items, IEnumerable<PlayerFieldIndex> fieldIndexes)
		{
			IList<RecordData> allData = Utilities.ConvertAll<Player, RecordData>(items, GetRecordData);
			return orm.UpdateAll(allData, Utilities.NullableConvertAll<PlayerFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
		}

		public static Task<int> UpdateAllAsync(IOrm orm, IList<Player> items, IEnumerable<PlayerFieldIndex> fieldIndexes)
		{
			IList<RecordData> allData = Utilities.ConvertAll<Player, RecordData>(items, GetRecordData);
			return orm.UpdateAllAsync(allData, Utilities.NullableConvertAll<PlayerFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
		}

		public static int InsertOrUpdateAll(IOrm orm, IList<Player> items)
		{
			return InsertOrUpdateAll(orm, items, fieldIndexes: null);
		}

		public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<Player> items)
		{
			return InsertOrUpdateAllAsync(orm, items, fieldIndexes: null);
		}

		/// <summary>
		/// No per-item stamping happens here, unlike the single-item InsertOrUpdate.
		/// </summary>
		public static int InsertOrUpdateAll(IOrm orm, IList<Player> items, IEnumerable<PlayerFieldIndex> fieldIndexes)
		{
			IList<RecordData> allData = Utilities.ConvertAll<Player, RecordData>(items, GetRecordData);
			return orm.InsertOrUpdateAll(allData, Utilities.NullableConvertAll<PlayerFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
		}

		public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<Player> items, IEnumerable<PlayerFieldIndex> fieldIndexes)
		{
			IList<RecordData> allData = Utilities.ConvertAll<Player, RecordData>(items, GetRecordData);
			return orm.InsertOrUpdateAllAsync(allData, Utilities.NullableConvertAll<PlayerFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
		}

		/// <summary>
		/// Only the RecordData of each item is passed, and the orm deletes by the key fields in it.
		/// </summary>
		public static int DeleteAll(IOrm orm, IList<Player> items)
		{
			IList<RecordData> allData = Utilities.ConvertAll<Player, RecordData>(items, GetRecordData);
			return orm.DeleteAll(allData);
		}

		public static Task<int> DeleteAllAsync(IOrm orm, IList<Player> items)
		{
			IList<RecordData> allData = Utilities.ConvertAll<Player, RecordData>(items, GetRecordData);
			return orm.DeleteAllAsync(allData);
		}

		/// <summary>
		/// Converts the enum to its underlying numeric value, which is the field position the orm
		/// receives.
		/// </summary>
		private static int CastFieldIndexToInt(PlayerFieldIndex index)
		{
			return (int) index;
		}

		/// <summary>
		/// Method-group adapter for Utilities.ConvertAll in the bulk methods.
		/// </summary>
		private static RecordData GetRecordData(Player item)
		{
			return item.RecordData;
		}
	}
}
