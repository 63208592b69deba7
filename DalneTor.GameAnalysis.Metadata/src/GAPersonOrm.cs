/*
 * Extension and static helpers that persist GAPerson records through an IOrm by handing it the
 * item's RecordData. Short overloads fill in a null field list, a null original item or a zero
 * licence number, then forward to one full overload per operation. Each operation has a sync and
 * an async twin that do the same steps. Typed GAPersonFieldIndex lists become int ordinals before
 * every ORM call. AddNew and InsertOrUpdate always stamp the item before writing, Update stamps
 * only when an original item shows a change, and the batch methods pass records through unstamped.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
	public static class GAPersonOrm
	{
		public static bool Find(this GAPerson item, IOrm orm, int gaPersonId, bool mustBeFound)
		{
			return Find(item, orm, gaPersonId, mustBeFound, null);
		}

		public static Task<bool> FindAsync(this GAPerson item, IOrm orm, int gaPersonId, bool mustBeFound)
		{
			return FindAsync(item, orm, gaPersonId, mustBeFound, null);
		}

		/// <summary>
		/// Points the item at gaPersonId and lets Select load it. If that fails, the previous id is
		/// put back, so an item holding id 5 that is searched for 9 still holds 5 when 9 is
		/// missing. Only the key is saved and restored.
		/// </summary>
		public static bool Find(this GAPerson item, IOrm orm, int gaPersonId, bool mustBeFound, IEnumerable<GAPersonFieldIndex> fieldIndexes)
		{
			int savedGAPersonId;
			GetKey(item, out savedGAPersonId);
			SetKey(item, gaPersonId);
			// A true result ends the lookup with the new key kept in the item.
			if (Select(item, orm, mustBeFound, fieldIndexes))
				return true;
			SetKey(item, savedGAPersonId);
			return false;
		}

		/// <summary>
		/// Async twin of Find. The key is swapped before the await and restored only after it, so
		/// the item shows the searched id while the select is pending.
		/// </summary>
		public static async Task<bool> FindAsync(this GAPerson item, IOrm orm, int gaPersonId, bool mustBeFound, IEnumerable<GAPersonFieldIndex> fieldIndexes)
		{
			int savedGAPersonId;
			GetKey(item, out savedGAPersonId);
			SetKey(item, gaPersonId);
			if (await SelectAsync(item, orm, mustBeFound, fieldIndexes))
				return true;
			SetKey(item, savedGAPersonId);
			return false;
		}

		public static bool Select(this GAPerson item, IOrm orm, bool mustBeFound)
		{
			return Select(item, orm, mustBeFound, null);
		}

		public static Task<bool> SelectAsync(this GAPerson item, IOrm orm, bool mustBeFound)
		{
			return SelectAsync(item, orm, mustBeFound, null);
		}

		/// <summary>
		/// The item must already hold its key, which is why Find sets it first. The table name
		/// "GAPerson" and the ordinal field list go to the ORM with the item's RecordData.
		/// </summary>
		public static bool Select(this GAPerson item, IOrm orm, bool mustBeFound, IEnumerable<GAPersonFieldIndex> fieldIndexes)
		{
			return orm.Select(item.RecordData, mustBeFound, "GAPerson", Utilities.NullableConvertAll<GAPersonFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
		}

		public static Task<bool> SelectAsync(this GAPerson item, IOrm orm, bool mustBeFound, IEnumerable<GAPersonFieldIndex> fieldIndexes)
		{
			return orm.SelectAsync(item.RecordData, mustBeFound, "GAPerson", Utilities.NullableConvertAll<GAPersonFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
		}

		public static void AddNew(this GAPerson item, IOrm orm)
		{
			AddNew(item, orm, null, 0);
		}

		public static Task AddNewAsync(this GAPerson item, IOrm orm)
		{
			return AddNewAsync(item, orm, null, 0);
		}

		public static void AddNew(this GAPerson item, IOrm orm, int licenceNumber)
		{
			AddNew(item, orm, null, licenceNumber);
		}

		public static Task AddNewAsync(this GAPerson item, IOrm orm, int licenceNumber)
		{
			return AddNewAsync(item, orm, null, licenceNumber);
		}

		public static void AddNew(this GAPerson item, IOrm orm, IEnumerable<GAPersonFieldIndex> fieldIndexes)
		{
			AddNew(item, orm, fieldIndexes, 0);
		}

		public static Task AddNewAsync(this GAPerson item, IOrm orm, IEnumerable<GAPersonFieldIndex> fieldIndexes)
		{
			return AddNewAsync(item, orm, fieldIndexes, 0);
		}

		/// <summary>
		/// A licenceNumber of 0 or below leaves UpdateLicenceNumber as it is. The UTC timestamp is
		/// always overwritten, so the inserted row carries the time of this call and not any value
		/// the caller set.
		/// </summary>
		public static void AddNew(this GAPerson item, IOrm orm, IEnumerable<GAPersonFieldIndex> fieldIndexes, int licenceNumber)
		{
			if (licenceNumber > 0)
				item.UpdateLicenceNumber = licenceNumber;
			item.UpdateDateTimeUtc = System.DateTime.UtcNow;
			orm.Insert(item.RecordData, Utilities.NullableConvertAll<GAPersonFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
		}

		/// <summary>
		/// Same stamping as AddNew, done before the await, so the item is stamped even if the
		/// insert later fails.
		/// </summary>
		public static async Task AddNewAsync(this GAPerson item, IOrm orm, IEnumerable<GAPersonFieldIndex> fieldIndexes, int licenceNumber)
		{
			if (licenceNumber > 0)
				item.UpdateLicenceNumber = licenceNumber;
			item.UpdateDateTimeUtc = System.DateTime.UtcNow;
			await orm.InsertAsync(item.RecordData, Utilities.NullableConvertAll<GAPersonFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
		}

		public static bool Update(this GAPerson item, IOrm orm)
		{
			return Update(item, orm, null, null, 0);
		}

		public static Task<bool> UpdateAsync(this GAPerson item, IOrm orm)
		{
			return UpdateAsync(item, orm, null, null, 0);
		}

		public static bool Update(this GAPerson item, IOrm orm, IEnumerable<GAPersonFieldIndex> fieldIndexes)
		{
			return Update(item, orm, fieldIndexes, null, 0);
		}

		public static Task<bool> UpdateAsync(this GAPerson item, IOrm orm, IEnumerable<GAPersonFieldIndex> fieldIndexes)
		{
			return UpdateAsync(item, orm, fieldIndexes, null, 0);
		}

		public static bool Update(this GAPerson item, IOrm orm, GAPerson originalItem, int licenceNumber)
		{
			return Update(item, orm, null, originalItem, licenceNumber);
		}

		public static Task<bool> UpdateAsync(this GAPerson item, IOrm orm, GAPerson originalItem, int licenceNumber)
		{
			return UpdateAsync(item, orm, null, originalItem, licenceNumber);
		}

		/// <summary>
		/// Stamps only when originalItem is given and the comparer, limited to the same field list,
		/// counts at least one differing field. For example, one changed field with licence 42
		/// gives UpdateLicenceNumber 42 and a fresh timestamp. The ORM update runs in every case,
		/// including no changes or no original, and then nothing is stamped.
		/// </summary>
		public static bool Update(this GAPerson item, IOrm orm, IEnumerable<GAPersonFieldIndex> fieldIndexes, GAPerson originalItem, int licenceNumber)
		{
			if (originalItem != null)
			{
				var changedCount = new RecordDataComparer(GAPersonMetadata.Invariant, Utilities.NullableConvertAll<GAPersonFieldIndex, int>(fieldIndexes, CastFieldIndexToInt)).Compare(item.RecordData, originalItem.RecordData);
				if (changedCount != 0)
				{
					if (licenceNumber > 0)
						item.UpdateLicenceNumber = licenceNumber;
					item.UpdateDateTimeUtc = System.DateTime.UtcNow;
				}
			}
			return orm.Update(item.RecordData, Utilities.NullableConvertAll<GAPersonFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
		}

		/// <summary>
		/// The comparison and stamping run synchronously before the ORM task is returned, so the
		/// item is already stamped when the caller receives the task.
		/// </summary>
		public static Task<bool> UpdateAsync(this GAPerson item, IOrm orm, IEnumerable<GAPersonFieldIndex> fieldIndexes, GAPerson originalItem, int licenceNumber)
		{
			if (originalItem != null)
			{
				var changedCount = new RecordDataComparer(GAPersonMetadata.Invariant, Utilities.NullableConvertAll<GAPersonFieldIndex, int>(fieldIndexes, CastFieldIndexToInt)).Compare(item.RecordData, originalItem.RecordData);
				if (changedCount != 0)
				{
					if (licenceNumber > 0)
						item.UpdateLicenceNumber = licenceNumber;
					item.UpdateDateTimeUtc = System.DateTime.UtcNow;
				}
			}
			return orm.UpdateAsync(item.RecordData, Utilities.NullableConvertAll<GAPersonFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
		}

		public static bool InsertOrUpdate(this GAPerson item, IOrm orm)
		{
			return InsertOrUpdate(item, orm, null, 0);
		}

		public static Task<bool> InsertOrUpdateAsync(this GAPerson item, IOrm orm)
		{
			return InsertOrUpdateAsync(item, orm, null, 0);
		}

		public static bool InsertOrUpdate(this GAPerson item, IOrm orm, int licenceNumber)
		{
			return InsertOrUpdate(item, orm, null, licenceNumber);
		}

		public static Task<bool> InsertOrUpdateAsync(this GAPerson item, IOrm orm, int licenceNumber)
		{
			return InsertOrUpdateAsync(item, orm, null, licenceNumber);
		}

		public static bool InsertOrUpdate(this GAPerson item, IOrm orm, IEnumerable<GAPersonFieldIndex> fieldIndexes)
		{
			return InsertOrUpdate(item, orm, fieldIndexes, 0);
		}

		public static Task<bool> InsertOrUpdateAsync(this GAPerson item, IOrm orm, IEnumerable<GAPersonFieldIndex> fieldIndexes)
		{
			return InsertOrUpdateAsync(item, orm, fieldIndexes, 0);
		}

		/// <summary>
		/// Unlike Update, this stamps unconditionally, as there is no original item to compare
		/// against.
		/// </summary>
		public static bool InsertOrUpdate(this GAPerson item, IOrm orm, IEnumerable<GAPersonFieldIndex> fieldIndexes, int licenceNumber)
		{
			if (licenceNumber > 0)
				item.UpdateLicenceNumber = licenceNumber;
			item.UpdateDateTimeUtc = System.DateTime.UtcNow;
			return orm.InsertOrUpdate(item.RecordData, Utilities.NullableConvertAll<GAPersonFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
		}

		public static Task<bool> InsertOrUpdateAsync(this GAPerson item, IOrm orm, IEnumerable<GAPersonFieldIndex> fieldIndexes, int licenceNumber)
		{
			if (licenceNumber > 0)
				item.UpdateLicenceNumber = licenceNumber;
			item.UpdateDateTimeUtc = System.DateTime.UtcNow;
			return orm.InsertOrUpdateAsync(item.RecordData, Utilities.NullableConvertAll<GAPersonFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
		}

		public static bool Delete(this GAPerson item, IOrm orm, bool mustSucceed)
		{
			return orm.Delete(item.RecordData, mustSucceed);
		}

		public static Task<bool> DeleteAsync(this GAPerson item, IOrm orm, bool mustSucceed)
		{
			return orm.DeleteAsync(item.RecordData, mustSucceed);
		}

		/// <summary>
		/// Deletes by id alone. A new GAPerson gets only its key set, its other fields keep a new
		/// record's defaults, and it goes through the instance Delete.
		/// </summary>
		public static bool Delete(IOrm orm, int gaPersonId, bool mustSucceed)
		{
			var dummy = new GAPerson();
			SetKey(dummy, gaPersonId);
			return Delete(dummy, orm, mustSucceed);
		}

		public static Task<bool> DeleteAsync(IOrm orm, int gaPersonId, bool mustSucceed)
		{
			var dummy = new GAPerson();
			SetKey(dummy, gaPersonId);
			return DeleteAsync(dummy, orm, mustSucceed);
		}

		public static void SetKey(this GAPerson item, int gaPersonId)
		{
			item.GAPersonId = gaPersonId;
		}

		public static void GetKey(this GAPerson item, out int gaPersonId)
		{
			gaPersonId = item.GAPersonId;
		}

		/// <summary>
		/// Only this overload has optional parameters. Its defaults, topLimitCount -1 and distinct
		/// false, go unchanged to the full overload.
		/// </summary>
		public static GAPerson[] FindAll(IOrm orm, IEnumerable<GAPersonFieldIndex> fieldIndexes = null, string sqlCondition = null, IEnumerable<GAPersonFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1)
		{
			return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}

		public static Task<GAPerson[]> FindAllAsync(IOrm orm, IEnumerable<GAPersonFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<GAPersonFieldIndex> orderByFieldIndexes, int topLimitCount)
		{
			return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}

		/// <summary>
		/// Rows are read using GAPerson's invariant metadata, and sqlCondition is passed through as
		/// raw text. Both field lists become ordinals, and each returned RecordData is wrapped by
		/// GAPerson.Create.
		/// </summary>
		public static GAPerson[] FindAll(IOrm orm, IEnumerable<GAPersonFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<GAPersonFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
		{
			return Utilities.ConvertAll(orm.ReadAll(GAPersonMetadata.Invariant, Utilities.NullableConvertAll<GAPersonFieldIndex, int>(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll<GAPersonFieldIndex, int>(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct), GAPerson.Create);
		}

		public static async Task<GAPerson[]> FindAllAsync(IOrm orm, IEnumerable<GAPersonFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<GAPersonFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
		{
			return Utilities.ConvertAll(await orm.ReadAllAsync(GAPersonMetadata.Invariant, Utilities.NullableConvertAll<GAPersonFieldIndex, int>(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll<GAPersonFieldIndex, int>(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct), GAPerson.Create);
		}

		public static int InsertAll(IOrm orm, IList<GAPerson> items)
		{
			return InsertAll(orm, items, null);
		}

		public static Task<int> InsertAllAsync(IOrm orm, IList<GAPerson> items)
		{
			return InsertAllAsync(orm, items, null);
		}

		/// <summary>
		/// Batch writes hand the items' RecordData straight to the ORM and return its int result
		/// unchanged. Unlike the single-item methods, nothing sets UpdateDateTimeUtc or
		/// UpdateLicenceNumber here, so callers who want stamps set them first.
		/// </summary>
		public static int InsertAll(IOrm orm, IList<GAPerson> items, IEnumerable<GAPersonFieldIndex> fieldIndexes)
		{
			return orm.InsertAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll<GAPersonFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
		}

		public static Task<int> InsertAllAsync(IOrm orm, IList<GAPerson> items, IEnumerable<GAPersonFieldIndex> fieldIndexes)
		{
			return orm.InsertAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll<GAPersonFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
		}

		public static int UpdateAll(IOrm orm, IList<GAPerson> items)
		{
			return UpdateAll(orm, items, null);
		}

		public static Task<int> UpdateAllAsync(IOrm orm, IList<GAPerson> items)
		{
			return UpdateAllAsync(orm, items, null);
		}

		public static int UpdateAll(IOrm orm, IList<GAPerson> items, IEnumerable<GAPersonFieldIndex> fieldIndexes)
		{
			return orm.UpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll<GAPersonFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
		}

		public static Task<int> UpdateAllAsync(IOrm orm, IList<GAPerson> items, IEnumerable<GAPersonFieldIndex> fieldIndexes)
		{
			return orm.UpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll<GAPersonFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
		}

		public static int InsertOrUpdateAll(IOrm orm, IList<GAPerson> items)
		{
			return InsertOrUpdateAll(orm, items, null);
		}

		public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<GAPerson> items)
		{
			return InsertOrUpdateAllAsync(orm, items, null);
		}

		public static int InsertOrUpdateAll(IOrm orm, IList<GAPerson> items, IEnumerable<GAPersonFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll<GAPersonFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
		}

		public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<GAPerson> items, IEnumerable<GAPersonFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll<GAPersonFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
		}

		/// <summary>
		/// DeleteAll takes no field list, so the ORM receives only the records.
		/// </summary>
		public static int DeleteAll(IOrm orm, IList<GAPerson> items)
		{
			return orm.DeleteAll(Utilities.ConvertAll(items, GetRecordData));
		}

		public static Task<int> DeleteAllAsync(IOrm orm, IList<GAPerson> items)
		{
			return orm.DeleteAllAsync(Utilities.ConvertAll(items, GetRecordData));
		}

		/// <summary>
		/// Used with NullableConvertAll: the enum's underlying int is what the ORM receives as the
		/// field index.
		/// </summary>
		private static int CastFieldIndexToInt(GAPersonFieldIndex index)
		{
			return (int)index;
		}

		/// <summary>
		/// Method group for ConvertAll, turning a list of items into the RecordData list that the
		/// batch ORM calls take.
		/// </summary>
		private static RecordData GetRecordData(GAPerson item)
		{
			return item.RecordData;
		}
	}
}
