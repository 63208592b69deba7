/*
 * Extension and static helpers that run database operations for SCPersonOneRM items by handing
 * each item's RecordData to an IOrm, with a synchronous and an asynchronous form of each
 * operation. Shorter overloads forward to a fuller one, passing null for an omitted field list,
 * and field-index enum values are cast to int before they reach the ORM. Find swaps the item's key
 * to the requested value and puts the old key back when the select reports no row. FindAll reads
 * rows through the table's invariant metadata and wraps each returned RecordData with
 * SCPersonOneRM.Create, while the batch methods reduce item lists to their RecordData first.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata {
	public static class SCPersonOneRMOrm {
		#region SCPersonOneRM - Find/Select/AddNew/Update/InsertOrUpdate/Delete
		public static bool Find(this SCPersonOneRM item, IOrm orm, int personOneRM, bool mustBeFound) {
			return item.Find(orm, personOneRM, mustBeFound, null);
		}
		public static Task<bool> FindAsync(this SCPersonOneRM item, IOrm orm, int personOneRM, bool mustBeFound) {
			return item.FindAsync(orm, personOneRM, mustBeFound, null);
		}
		/// <summary>
		/// Saves the current key so that a miss leaves the item with its previous key, while a hit
		/// leaves it holding personOneRM. Example: an item with key 5 calls Find(orm, 9, false),
		/// Select returns false, so the method restores key 5 and returns false.
		/// </summary>
		public static bool Find(this SCPersonOneRM item, IOrm orm, int personOneRM, bool mustBeFound, IEnumerable<SCPersonOneRMFieldIndex> fieldIndexes) {
			int savedPersonOneRM;
			item.GetKey(out savedPersonOneRM);
			item.SetKey(personOneRM);
			if (item.Select(orm, mustBeFound, fieldIndexes)) {
				return true;
			}
			item.SetKey(savedPersonOneRM);
			return false;
		}
		/// <summary>
		/// Uses the same key save-and-restore as Find, and the restore runs only after the awaited
		/// select completes with false.
		/// </summary>
		public static async Task<bool> FindAsync(this SCPersonOneRM item, IOrm orm, int personOneRM, bool mustBeFound, IEnumerable<SCPersonOneRMFieldIndex> fieldIndexes) {
			int savedPersonOneRM;
			item.GetKey(out savedPersonOneRM);
			item.SetKey(personOneRM);
			if (await item.SelectAsync(orm, mustBeFound, fieldIndexes)) {
				return true;
			}
			item.SetKey(savedPersonOneRM);
			return false;
		}
		public static bool Select(this SCPersonOneRM item, IOrm orm, bool mustBeFound) {
			return item.Select(orm, mustBeFound, null);
		}
		public static Task<bool> SelectAsync(this SCPersonOneRM item, IOrm orm, bool mustBeFound) {
			return item.SelectAsync(orm, mustBeFound, null);
		}
		/// <summary>
		/// Selects by whatever key is already set in the item, sending the table name string,
		/// mustBeFound and the int-converted field list to the ORM.
		/// </summary>
		public static bool Select(this SCPersonOneRM item, IOrm orm, bool mustBeFound, IEnumerable<SCPersonOneRMFieldIndex> fieldIndexes) {
			return orm.Select(item.RecordData, mustBeFound, "SCPersonOneRM", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}
		public static Task<bool> SelectAsync(this SCPersonOneRM item, IOrm orm, bool mustBeFound, IEnumerable<SCPersonOneRMFieldIndex> fieldIndexes) {
			return orm.SelectAsync(item.RecordData, mustBeFound, "SCPersonOneRM", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}
		public static void AddNew(this SCPersonOneRM item, IOrm orm) {
			item.AddNew(orm, null);
		}
		public static Task AddNewAsync(this SCPersonOneRM item, IOrm orm) {
			return item.AddNewAsync(orm, null);
		}
		/// <summary>
		/// Inserts the item's current RecordData, and fieldIndexes, when given, is converted to
		/// ints for the ORM.
		/// </summary>
		public static void AddNew(this SCPersonOneRM item, IOrm orm, IEnumerable<SCPersonOneRMFieldIndex> fieldIndexes) {
			orm.Insert(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}
		public static async Task AddNewAsync(this SCPersonOneRM item, IOrm orm, IEnumerable<SCPersonOneRMFieldIndex> fieldIndexes) {
			await orm.InsertAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}
		public static bool Update(this SCPersonOneRM item, IOrm orm) {
			return item.Update(orm, null);
		}
		public static Task<bool> UpdateAsync(this SCPersonOneRM item, IOrm orm) {
			return item.UpdateAsync(orm, null);
		}
		/// <summary>
		/// The bool result comes straight from the ORM's Update call with no further checks here.
		/// </summary>
		public static bool Update(this SCPersonOneRM item, IOrm orm, IEnumerable<SCPersonOneRMFieldIndex> fieldIndexes) {
			return orm.Update(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}
		public static Task<bool> UpdateAsync(this SCPersonOneRM item, IOrm orm, IEnumerable<SCPersonOneRMFieldIndex> fieldIndexes) {
			return orm.UpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}
		public static bool InsertOrUpdate(this SCPersonOneRM item, IOrm orm) {
			return item.InsertOrUpdate(orm, null);
		}
		public static Task<bool> InsertOrUpdateAsync(this SCPersonOneRM item, IOrm orm) {
			return item.InsertOrUpdateAsync(orm, null);
		}
		public static bool InsertOrUpdate(this SCPersonOneRM item, IOrm orm, IEnumerable<SCPersonOneRMFieldIndex> fieldIndexes) {
			return orm.InsertOrUpdate(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}
		public static Task<bool> InsertOrUpdateAsync(this SCPersonOneRM item, IOrm orm, IEnumerable<SCPersonOneRMFieldIndex> fieldIndexes) {
			return orm.InsertOrUpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}
		/// <summary>
		/// Deletes by the item's RecordData, passing mustSucceed through and returning the ORM's
		/// bool unchanged.
		/// </summary>
		public static bool Delete(this SCPersonOneRM item, IOrm orm, bool mustSucceed) {
			return orm.Delete(item.RecordData, mustSucceed);
		}
		public static Task<bool> DeleteAsync(this SCPersonOneRM item, IOrm orm, bool mustSucceed) {
			return orm.DeleteAsync(item.RecordData, mustSucceed);
		}
		/// <summary>
		/// Deletes by key without loading the row first, since a fresh item gets only personOneRM
		/// set and its other fields keep whatever values a new SCPersonOneRM starts with.
		/// </summary>
		public static bool Delete(IOrm orm, int personOneRM, bool mustSucceed) {
			var item = new SCPersonOneRM();
			item.SetKey(personOneRM);
			return item.Delete(orm, mustSucceed);
		}
		public static Task<bool> DeleteAsync(IOrm orm, int personOneRM, bool mustSucceed) {
			var item = new SCPersonOneRM();
			item.SetKey(personOneRM);
			return item.DeleteAsync(orm, mustSucceed);
		}
		#endregion

		#region SCPersonOneRM - Key Access
		/// <summary>
		/// The key is the single int property PersonOneRM, and Find and the key-based Delete set it
		/// through this method.
		/// </summary>
		public static void SetKey(this SCPersonOneRM item, int personOneRM) {
			item.PersonOneRM = personOneRM;
		}
		public static void GetKey(this SCPersonOneRM item, out int personOneRM) {
			personOneRM = item.PersonOneRM;
		}
		#endregion

		#region SCPersonOneRM - Find All List
		/// <summary>
		/// The defaults request no field list, no condition, no ordering and a topLimitCount of -1,
		/// and distinct is fixed to false, so distinct rows need the six-argument overload.
		/// </summary>
		public static SCPersonOneRM[] FindAll(
			IOrm orm,
			IEnumerable<SCPersonOneRMFieldIndex> fieldIndexes = null,
			string sqlCondition = null,
			IEnumerable<SCPersonOneRMFieldIndex> orderByFieldIndexes = null,
			int topLimitCount = -1
		)
		{
			return FindAll(
				orm, fieldIndexes, sqlCondition, orderByFieldIndexes,
				topLimitCount, false
			);
		}
		/// <summary>
		/// Unlike the synchronous overload above, every argument here must be supplied, and
		/// distinct is likewise fixed to false.
		/// </summary>
		public static Task<SCPersonOneRM[]> FindAllAsync(
			IOrm orm,
			IEnumerable<SCPersonOneRMFieldIndex> fieldIndexes,
			string sqlCondition,
			IEnumerable<SCPersonOneRMFieldIndex> orderByFieldIndexes,
			int topLimitCount
		)
		{
			return FindAllAsync(
				orm, fieldIndexes, sqlCondition, orderByFieldIndexes,
				topLimitCount, false
			);
		}
		/// <summary>
		/// Reads rows with the table's invariant metadata, passing sqlCondition as a raw string and
		/// both index lists as ints, then wraps each returned RecordData with SCPersonOneRM.Create
		/// to build the result array.
		/// </summary>
		public static SCPersonOneRM[] FindAll(
			IOrm orm,
			IEnumerable<SCPersonOneRMFieldIndex> fieldIndexes,
			string sqlCondition,
			IEnumerable<SCPersonOneRMFieldIndex> orderByFieldIndexes,
			int topLimitCount,
			bool distinct
		)
		{
			return Utilities.ConvertAll(
				orm.ReadAll(
					SCPersonOneRMMetadata.Invariant,
					Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt),
					sqlCondition,
					Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt),
					topLimitCount,
					distinct
				),
				SCPersonOneRM.Create
			);
		}
		public static async Task<SCPersonOneRM[]> FindAllAsync(
			IOrm orm,
			IEnumerable<SCPersonOneRMFieldIndex> fieldIndexes,
			string sqlCondition,
			IEnumerable<SCPersonOneRMFieldIndex> orderByFieldIndexes,
			int topLimitCount,
			bool distinct
		)
		{
			// The awaited ReadAllAsync result is converted the same way as in the synchronous
			// FindAll.
			return Utilities.ConvertAll(
				(await orm.ReadAllAsync(
					SCPersonOneRMMetadata.Invariant,
					Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt),
					sqlCondition,
					Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt),
					topLimitCount,
					distinct
				)),
				SCPersonOneRM.Create
			);
		}
		#endregion

		#region SCPersonOneRM - Insert/Delete All
		public static int InsertAll(IOrm orm, IList<SCPersonOneRM> items) {
			return InsertAll(orm, items, null);
		}
		public static Task<int> InsertAllAsync(IOrm orm, IList<SCPersonOneRM> items) {
			return InsertAllAsync(orm, items, null);
		}
		/// <summary>
		/// Each item is reduced to its RecordData before the batch goes to the ORM, and the int
		/// returned is whatever IOrm.InsertAll reports.
		/// </summary>
		public static int InsertAll(IOrm orm, IList<SCPersonOneRM> items, IEnumerable<SCPersonOneRMFieldIndex> fieldIndexes) {
			return orm.InsertAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}
		public static Task<int> InsertAllAsync(IOrm orm, IList<SCPersonOneRM> items, IEnumerable<SCPersonOneRMFieldIndex> fieldIndexes) {
			return orm.InsertAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}
		public static int UpdateAll(IOrm orm, IList<SCPersonOneRM> items) {
			return UpdateAll(orm, items, null);
		}
		public static Task<int> UpdateAllAsync(IOrm orm, IList<SCPersonOneRM> items) {
			return UpdateAllAsync(orm, items, null);
		}
		/// <summary>
		/// Follows the same pattern as InsertAll, only with the ORM's UpdateAll call.
		/// </summary>
		public static int UpdateAll(IOrm orm, IList<SCPersonOneRM> items, IEnumerable<SCPersonOneRMFieldIndex> fieldIndexes) {
			return orm.UpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}
		public static Task<int> UpdateAllAsync(IOrm orm, IList<SCPersonOneRM> items, IEnumerable<SCPersonOneRMFieldIndex> fieldIndexes) {
			return orm.UpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}
		public static int InsertOrUpdateAll(IOrm orm, IList<SCPersonOneRM> items) {
			return InsertOrUpdateAll(orm, items, null);
		}
		public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<SCPersonOneRM> items) {
			return InsertOrUpdateAllAsync(orm, items, null);
		}
		public static int InsertOrUpdateAll(IOrm orm, IList<SCPersonOneRM> items, IEnumerable<SCPersonOneRMFieldIndex> fieldIndexes) {
			return orm.InsertOrUpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}
		public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<SCPersonOneRM> items, IEnumerable<SCPersonOneRMFieldIndex> fieldIndexes) {
			return orm.InsertOrUpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}
		/// <summary>
		/// DeleteAll takes no field list, so only the items' RecordData is passed.
		/// </summary>
		public static int DeleteAll(IOrm orm, IList<SCPersonOneRM> items) {
			return orm.DeleteAll(Utilities.ConvertAll(items, GetRecordData));
		}
		public static Task<int> DeleteAllAsync(IOrm orm, IList<SCPersonOneRM> items) {
			return orm.DeleteAllAsync(Utilities.ConvertAll(items, GetRecordData));
		}
		#endregion

		#region SCPersonOneRM - Utils
		/// <summary>
		/// Converts an SCPersonOneRMFieldIndex enum value to its underlying int, the form the IOrm
		/// calls take for field and ordering lists.
		/// </summary>
		private static int CastFieldIndexToInt(SCPersonOneRMFieldIndex index) {
			return (int)index;
		}
		/// <summary>
		/// Serves as the method-group converter ConvertAll uses in the batch methods.
		/// </summary>
		private static RecordData GetRecordData(SCPersonOneRM item) {
			return item.RecordData;
		}
		#endregion
	}
}
