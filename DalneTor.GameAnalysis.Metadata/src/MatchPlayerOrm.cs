/*
 * Extension methods that load, write and delete a MatchPlayer through an IOrm by passing the
 * item's RecordData to the matching ORM call. Each operation comes as a sync and async pair, and
 * the shorter overloads fill in a null field list and a licence number of 0 before forwarding to
 * the fullest overload. Field lists are converted from MatchPlayerFieldIndex to int through
 * NullableConvertAll and CastFieldIndexToInt before reaching the ORM. Single-item writes stamp
 * UpdateDateTimeUtc, and UpdateLicenceNumber when positive, on the item before the ORM call, so
 * the stamp stays on the in-memory item even if the write then fails. The bulk methods map lists
 * of items to their RecordData and return the ORM's integer result.
 */
using System;
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
	public static class MatchPlayerOrm
	{
		/// <summary>
		/// Forwards with a null field list to the full Find overload.
		/// </summary>
		public static bool Find(this MatchPlayer item, IOrm orm, int matchId, int clubId, int playerId, bool mustBeFound)
		{
			return Find(item, orm, matchId, clubId, playerId, mustBeFound, null);
		}

		public static System.Threading.Tasks.Task<bool> FindAsync(this MatchPlayer item, IOrm orm, int matchId, int clubId, int playerId, bool mustBeFound)
		{
			return FindAsync(item, orm, matchId, clubId, playerId, mustBeFound, null);
		}

		/// <summary>
		/// Loads the row with the given key into this item. The caller's key is saved first so
		/// that, when Select returns false, the item gets its old key back; for example an item
		/// keyed (1,2,3) searched with (5,6,7) and not found ends up keyed (1,2,3) again. On
		/// success the new key stays. If Select throws, the restore is not reached and the new key
		/// remains on the item.
		/// </summary>
		public static bool Find(this MatchPlayer item, IOrm orm, int matchId, int clubId, int playerId, bool mustBeFound, System.Collections.Generic.IEnumerable<MatchPlayerFieldIndex> fieldIndexes)
		{
			int savedMatchId;
			int savedClubId;
			int savedPlayerId;
			GetKey(item, out savedMatchId, out savedClubId, out savedPlayerId);
			
			SetKey(item, matchId, clubId, playerId);
			if (Select(item, orm, mustBeFound, fieldIndexes))
				return true;
			
			SetKey(item, savedMatchId, savedClubId, savedPlayerId);
			return false;
		}

		/// <summary>
		/// Async form of Find with the same save, set and restore order; the new key sits on the
		/// item for the whole await, so the item should not be read or reused elsewhere until the
		/// task completes.
		/// </summary>
		public static async System.Threading.Tasks.Task<bool> FindAsync(this MatchPlayer item, IOrm orm, int matchId, int clubId, int playerId, bool mustBeFound, System.Collections.Generic.IEnumerable<MatchPlayerFieldIndex> fieldIndexes)
		{
			int savedMatchId;
			int savedClubId;
			int savedPlayerId;
			GetKey(item, out savedMatchId, out savedClubId, out savedPlayerId);
			
			SetKey(item, matchId, clubId, playerId);
			if (await SelectAsync(item, orm, mustBeFound, fieldIndexes))
				return true;
			
			SetKey(item, savedMatchId, savedClubId, savedPlayerId);
			return false;
		}

		/// <summary>
		/// Select by the item's current key, with a null field list.
		/// </summary>
		public static bool Select(this MatchPlayer item, IOrm orm, bool mustBeFound)
		{
			return Select(item, orm, mustBeFound, null);
		}

		public static System.Threading.Tasks.Task<bool> SelectAsync(this MatchPlayer item, IOrm orm, bool mustBeFound)
		{
			return SelectAsync(item, orm, mustBeFound, null);
		}

		/// <summary>
		/// Looks up the row whose key is already set on the item, reading into the item's own
		/// RecordData under the "MatchPlayer" table name. fieldIndexes chooses which fields are
		/// read, and mustBeFound is handed to the ORM unchanged. Find relies on this method using
		/// whatever key is on the item at call time.
		/// </summary>
		public static bool Select(this MatchPlayer item, IOrm orm, bool mustBeFound, System.Collections.Generic.IEnumerable<MatchPlayerFieldIndex> fieldIndexes)
		{
			return orm.Select(item.RecordData, mustBeFound, "MatchPlayer", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		/// <summary>
		/// Async form of Select; returns the ORM task directly.
		/// </summary>
		public static System.Threading.Tasks.Task<bool> SelectAsync(this MatchPlayer item, IOrm orm, bool mustBeFound, System.Collections.Generic.IEnumerable<MatchPlayerFieldIndex> fieldIndexes)
		{
			return orm.SelectAsync(item.RecordData, mustBeFound, "MatchPlayer", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		/// <summary>
		/// A licence number of 0 means UpdateLicenceNumber is left as it is.
		/// </summary>
		public static void AddNew(this MatchPlayer item, IOrm orm)
		{
			AddNew(item, orm, null, 0);
		}

		public static System.Threading.Tasks.Task AddNewAsync(this MatchPlayer item, IOrm orm)
		{
			return AddNewAsync(item, orm, null, 0);
		}

		public static void AddNew(this MatchPlayer item, IOrm orm, int licenceNumber)
		{
			AddNew(item, orm, null, licenceNumber);
		}

		public static System.Threading.Tasks.Task AddNewAsync(this MatchPlayer item, IOrm orm, int licenceNumber)
		{
			return AddNewAsync(item, orm, null, licenceNumber);
		}

		public static void AddNew(this MatchPlayer item, IOrm orm, System.Collections.Generic.IEnumerable<MatchPlayerFieldIndex> fieldIndexes)
		{
			AddNew(item, orm, fieldIndexes, 0);
		}

		public static System.Threading.Tasks.Task AddNewAsync(this MatchPlayer item, IOrm orm, System.Collections.Generic.IEnumerable<MatchPlayerFieldIndex> fieldIndexes)
		{
			return AddNewAsync(item, orm, fieldIndexes, 0);
		}

		/// <summary>
		/// Inserts the item as a new row. Only a licence number above 0 is written, so 0 or a
		/// negative value keeps the existing UpdateLicenceNumber; the timestamp is always set to
		/// the current UTC time before the insert so the stored row carries it.
		/// </summary>
		public static void AddNew(this MatchPlayer item, IOrm orm, System.Collections.Generic.IEnumerable<MatchPlayerFieldIndex> fieldIndexes, int licenceNumber)
		{
			if (licenceNumber > 0)
				item.UpdateLicenceNumber = licenceNumber;
			item.UpdateDateTimeUtc = DateTime.UtcNow;
			orm.Insert(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		/// <summary>
		/// Async form of AddNew; the stamps are applied before the await.
		/// </summary>
		public static async System.Threading.Tasks.Task AddNewAsync(this MatchPlayer item, IOrm orm, System.Collections.Generic.IEnumerable<MatchPlayerFieldIndex> fieldIndexes, int licenceNumber)
		{
			if (licenceNumber > 0)
				item.UpdateLicenceNumber = licenceNumber;
			item.UpdateDateTimeUtc = DateTime.UtcNow;
			await orm.InsertAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		/// <summary>
		/// With no originalItem the timestamp and licence number are never touched, so the row is
		/// written with whatever stamps the item already holds.
		/// </summary>
		public static bool Update(this MatchPlayer item, IOrm orm)
		{
			return Update(item, orm, null, null, 0);
		}

		public static System.Threading.Tasks.Task<bool> UpdateAsync(this MatchPlayer item, IOrm orm)
		{
			return UpdateAsync(item, orm, null, null, 0);
		}

		public static bool Update(this MatchPlayer item, IOrm orm, System.Collections.Generic.IEnumerable<MatchPlayerFieldIndex> fieldIndexes)
		{
			return Update(item, orm, fieldIndexes, null, 0);
		}

		public static System.Threading.Tasks.Task<bool> UpdateAsync(this MatchPlayer item, IOrm orm, System.Collections.Generic.IEnumerable<MatchPlayerFieldIndex> fieldIndexes)
		{
			return UpdateAsync(item, orm, fieldIndexes, null, 0);
		}

		/// <summary>
		/// Stamps the item only if it differs from originalItem.
		/// </summary>
		public static bool Update(this MatchPlayer item, IOrm orm, MatchPlayer originalItem, int licenceNumber)
		{
			return Update(item, orm, null, originalItem, licenceNumber);
		}

		public static System.Threading.Tasks.Task<bool> UpdateAsync(this MatchPlayer item, IOrm orm, MatchPlayer originalItem, int licenceNumber)
		{
			return UpdateAsync(item, orm, null, originalItem, licenceNumber);
		}

		/// <summary>
		/// Writes the item's current data. The stamps are applied only when originalItem is given
		/// and the comparer over the chosen fields reports a difference: an item identical to
		/// originalItem compares as 0, so nothing is stamped, yet the ORM update still runs. The
		/// same converted field list drives both the comparison and the update.
		/// </summary>
		public static bool Update(this MatchPlayer item, IOrm orm, System.Collections.Generic.IEnumerable<MatchPlayerFieldIndex> fieldIndexes, MatchPlayer originalItem, int licenceNumber)
		{
			if (originalItem != null && new RecordDataComparer(MatchPlayerMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt)).Compare(item.RecordData, originalItem.RecordData) != 0)
			{
				if (licenceNumber > 0)
					item.UpdateLicenceNumber = licenceNumber;
				item.UpdateDateTimeUtc = DateTime.UtcNow;
			}
			return orm.Update(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		/// <summary>
		/// Async form of Update; the comparison and stamping run synchronously before the ORM task
		/// is returned.
		/// </summary>
		public static System.Threading.Tasks.Task<bool> UpdateAsync(this MatchPlayer item, IOrm orm, System.Collections.Generic.IEnumerable<MatchPlayerFieldIndex> fieldIndexes, MatchPlayer originalItem, int licenceNumber)
		{
			if (originalItem != null && new RecordDataComparer(MatchPlayerMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt)).Compare(item.RecordData, originalItem.RecordData) != 0)
			{
				if (licenceNumber > 0)
					item.UpdateLicenceNumber = licenceNumber;
				item.UpdateDateTimeUtc = DateTime.UtcNow;
			}
			return orm.UpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		/// <summary>
		/// Always stamps the time; licence number 0 leaves UpdateLicenceNumber as it is.
		/// </summary>
		public static bool InsertOrUpdate(this MatchPlayer item, IOrm orm)
		{
			return InsertOrUpdate(item, orm, null, 0);
		}

		public static System.Threading.Tasks.Task<bool> InsertOrUpdateAsync(this MatchPlayer item, IOrm orm)
		{
			return InsertOrUpdateAsync(item, orm, null, 0);
		}

		public static bool InsertOrUpdate(this MatchPlayer item, IOrm orm, int licenceNumber)
		{
			return InsertOrUpdate(item, orm, null, licenceNumber);
		}

		public static System.Threading.Tasks.Task<bool> InsertOrUpdateAsync(this MatchPlayer item, IOrm orm, int licenceNumber)
		{
			return InsertOrUpdateAsync(item, orm, null, licenceNumber);
		}

		public static bool InsertOrUpdate(this MatchPlayer item, IOrm orm, System.Collections.Generic.IEnumerable<MatchPlayerFieldIndex> fieldIndexes)
		{
			return InsertOrUpdate(item, orm, fieldIndexes, 0);
		}

		public static System.Threading.Tasks.Task<bool> InsertOrUpdateAsync(this MatchPlayer item, IOrm orm, System.Collections.Generic.IEnumerable<MatchPlayerFieldIndex> fieldIndexes)
		{
			return InsertOrUpdateAsync(item, orm, fieldIndexes, 0);
		}

		/// <summary>
		/// Unlike Update, no comparison is made: the timestamp is set on every call before the ORM
		/// decides between insert and update.
		/// </summary>
		public static bool InsertOrUpdate(this MatchPlayer item, IOrm orm, System.Collections.Generic.IEnumerable<MatchPlayerFieldIndex> fieldIndexes, int licenceNumber)
		{
			if (licenceNumber > 0)
				item.UpdateLicenceNumber = licenceNumber;
			item.UpdateDateTimeUtc = DateTime.UtcNow;
			return orm.InsertOrUpdate(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		/// <summary>
		/// Stamps synchronously, then returns the ORM task without awaiting it.
		/// </summary>
		public static System.Threading.Tasks.Task<bool> InsertOrUpdateAsync(this MatchPlayer item, IOrm orm, System.Collections.Generic.IEnumerable<MatchPlayerFieldIndex> fieldIndexes, int licenceNumber)
		{
			if (licenceNumber > 0)
				item.UpdateLicenceNumber = licenceNumber;
			item.UpdateDateTimeUtc = DateTime.UtcNow;
			return orm.InsertOrUpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		/// <summary>
		/// The row is identified from the item's RecordData; mustSucceed is passed to the ORM
		/// unchanged.
		/// </summary>
		public static bool Delete(this MatchPlayer item, IOrm orm, bool mustSucceed)
		{
			return orm.Delete(item.RecordData, mustSucceed);
		}

		public static System.Threading.Tasks.Task<bool> DeleteAsync(this MatchPlayer item, IOrm orm, bool mustSucceed)
		{
			return orm.DeleteAsync(item.RecordData, mustSucceed);
		}

		/// <summary>
		/// Deletes by key alone: a fresh MatchPlayer with only the three key fields set is passed
		/// to the instance Delete.
		/// </summary>
		public static bool Delete(IOrm orm, int matchId, int clubId, int playerId, bool mustSucceed)
		{
			var item = new MatchPlayer();
			SetKey(item, matchId, clubId, playerId);
			return Delete(item, orm, mustSucceed);
		}

		public static System.Threading.Tasks.Task<bool> DeleteAsync(IOrm orm, int matchId, int clubId, int playerId, bool mustSucceed)
		{
			var item = new MatchPlayer();
			SetKey(item, matchId, clubId, playerId);
			return DeleteAsync(item, orm, mustSucceed);
		}

		/// <summary>
		/// These three fields form the key that Find and the key-only Delete rely on.
		/// </summary>
		public static void SetKey(this MatchPlayer item, int matchId, int clubId, int playerId)
		{
			item.MatchId = matchId;
			item.ClubId = clubId;
			item.PlayerId = playerId;
		}

		public static void GetKey(this MatchPlayer item, out int matchId, out int clubId, out int playerId)
		{
			matchId = item.MatchId;
			clubId = item.ClubId;
			playerId = item.PlayerId;
		}

		/// <summary>
		/// Forwards with distinct set to false.
		/// </summary>
		public static MatchPlayer[] FindAll(IOrm orm, System.Collections.Generic.IEnumerable<MatchPlayerFieldIndex> fieldIndexes, string sqlCondition, System.Collections.Generic.IEnumerable<MatchPlayerFieldIndex> orderByFieldIndexes, int topLimitCount)
		{
			return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}

		public static System.Threading.Tasks.Task<MatchPlayer[]> FindAllAsync(IOrm orm, System.Collections.Generic.IEnumerable<MatchPlayerFieldIndex> fieldIndexes, string sqlCondition, System.Collections.Generic.IEnumerable<MatchPlayerFieldIndex> orderByFieldIndexes, int topLimitCount)
		{
			return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}

		/// <summary>
		/// sqlCondition is passed to the ORM as a string, and topLimitCount and distinct are
		/// forwarded unchanged. Each RecordData returned is wrapped by MatchPlayer.Create, which
		/// checks it against the metadata.
		/// </summary>
		public static MatchPlayer[] FindAll(IOrm orm, System.Collections.Generic.IEnumerable<MatchPlayerFieldIndex> fieldIndexes, string sqlCondition, System.Collections.Generic.IEnumerable<MatchPlayerFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
		{
			return Utilities.ConvertAll(orm.ReadAll(MatchPlayerMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct), MatchPlayer.Create);
		}

		public static async System.Threading.Tasks.Task<MatchPlayer[]> FindAllAsync(IOrm orm, System.Collections.Generic.IEnumerable<MatchPlayerFieldIndex> fieldIndexes, string sqlCondition, System.Collections.Generic.IEnumerable<MatchPlayerFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
		{
			return Utilities.ConvertAll(await orm.ReadAllAsync(MatchPlayerMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct), MatchPlayer.Create);
		}

		/// <summary>
		/// Bulk writes forward a null field list by default.
		/// </summary>
		public static int InsertAll(IOrm orm, System.Collections.Generic.IList<MatchPlayer> items)
		{
			return InsertAll(orm, items, null);
		}

		public static System.Threading.Tasks.Task<int> InsertAllAsync(IOrm orm, System.Collections.Generic.IList<MatchPlayer> items)
		{
			return InsertAllAsync(orm, items, null);
		}

		/// <summary>
		/// Bulk insert sets no UpdateDateTimeUtc or licence number on the items, unlike AddNew;
		/// callers must stamp them beforehand if needed.
		/// </summary>
		public static int InsertAll(IOrm orm, System.Collections.Generic.IList<MatchPlayer> items, System.Collections.Generic.IEnumerable<MatchPlayerFieldIndex> fieldIndexes)
		{
			return orm.InsertAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static System.Threading.Tasks.Task<int> InsertAllAsync(IOrm orm, System.Collections.Generic.IList<MatchPlayer> items, System.Collections.Generic.IEnumerable<MatchPlayerFieldIndex> fieldIndexes)
		{
			return orm.InsertAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static int UpdateAll(IOrm orm, System.Collections.Generic.IList<MatchPlayer> items)
		{
			return UpdateAll(orm, items, null);
		}

		public static System.Threading.Tasks.Task<int> UpdateAllAsync(IOrm orm, System.Collections.Generic.IList<MatchPlayer> items)
		{
			return UpdateAllAsync(orm, items, null);
		}

		/// <summary>
		/// Like InsertAll, no stamps are applied; the items are written as they are.
		/// </summary>
		public static int UpdateAll(IOrm orm, System.Collections.Generic.IList<MatchPlayer> items, System.Collections.Generic.IEnumerable<MatchPlayerFieldIndex> fieldIndexes)
		{
			return orm.UpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static System.Threading.Tasks.Task<int> UpdateAllAsync(IOrm orm, System.Collections.Generic.IList<MatchPlayer> items, System.Collections.Generic.IEnumerable<MatchPlayerFieldIndex> fieldIndexes)
		{
			return orm.UpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static int InsertOrUpdateAll(IOrm orm, System.Collections.Generic.IList<MatchPlayer> items)
		{
			return InsertOrUpdateAll(orm, items, null);
		}

		public static System.Threading.Tasks.Task<int> InsertOrUpdateAllAsync(IOrm orm, System.Collections.Generic.IList<MatchPlayer> items)
		{
			return InsertOrUpdateAllAsync(orm, items, null);
		}

		/// <summary>
		/// Bulk form of InsertOrUpdate without its timestamp step.
		/// </summary>
		public static int InsertOrUpdateAll(IOrm orm, System.Collections.Generic.IList<MatchPlayer> items, System.Collections.Generic.IEnumerable<MatchPlayerFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static System.Threading.Tasks.Task<int> InsertOrUpdateAllAsync(IOrm orm, System.Collections.Generic.IList<MatchPlayer> items, System.Collections.Generic.IEnumerable<MatchPlayerFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		/// <summary>
		/// No field list: rows are identified from each item's RecordData.
		/// </summary>
		public static int DeleteAll(IOrm orm, System.Collections.Generic.IList<MatchPlayer> items)
		{
			return orm.DeleteAll(Utilities.ConvertAll(items, GetRecordData));
		}

		public static System.Threading.Tasks.Task<int> DeleteAllAsync(IOrm orm, System.Collections.Generic.IList<MatchPlayer> items)
		{
			return orm.DeleteAllAsync(Utilities.ConvertAll(items, GetRecordData));
		}

		#region private

		/// <summary>
		/// The enum's numeric value is used directly as the field position in the record.
		/// </summary>
		private static int CastFieldIndexToInt(MatchPlayerFieldIndex index)
		{
			return (int)index;
		}

		/// <summary>
		/// Method group used by ConvertAll to map items to their records.
		/// </summary>
		private static DalneTor.Metadata.RecordData GetRecordData(MatchPlayer item)
		{
			return item.RecordData;
		}

		#endregion
	}
}
