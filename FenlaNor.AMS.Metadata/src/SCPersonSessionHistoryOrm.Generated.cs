/*
 * Adds record operations to SCPersonSessionHistory objects: find, select, insert, update,
 * insert-or-update and delete, each with a synchronous and an async form. These include bulk forms
 * that take a list of items. Every operation passes the item's RecordData, or a list of them, to
 * an IOrm, which does the database work. Optional field selections arrive as
 * SCPersonSessionHistoryFieldIndex values and are converted to plain integers by
 * CastFieldIndexToInt. The key is always the pair HistoryId and PersonSessionId, set and read
 * through SetKey and GetKey. Reading many rows goes through
 * SCPersonSessionHistoryMetadata.Invariant, and each returned record is turned back into an item
 * by SCPersonSessionHistory.Create.
 */
namespace FenlaNor.AMS.Metadata
{
	using System;
	using System.Collections.Generic;
	using System.Threading.Tasks;
	using FenlaNor.AMS.Core;
	using DalneTor.Core;
	using DalneTor.Metadata;
	using DalneTor.Utilities;
	
	/// <summary>
	/// Provides 'SCPersonSessionHistory' helpers to manipulate the database.
	/// </summary>
	public static class SCPersonSessionHistoryOrm {
		
		/// <summary>
		/// The shorter overloads in this class all forward to the overload that takes a field
		/// selection, passing null for it.
		/// </summary>
		public static Boolean Find(this SCPersonSessionHistory item, IOrm orm, Int32 historyId, Int32 personSessionId, Boolean mustBeFound) {
			return item.Find(orm, historyId, personSessionId, mustBeFound, null);
		}

		public static Task<Boolean> FindAsync(this SCPersonSessionHistory item, IOrm orm, Int32 historyId, Int32 personSessionId, Boolean mustBeFound) {
			return item.FindAsync(orm, historyId, personSessionId, mustBeFound, null);
		}

		/// <summary>
		/// Loads a row into this item by key. The current key is saved, the requested key is
		/// written into the item, and Select is run. On success the item keeps the new key along
		/// with whatever Select loaded. When Select returns false, the saved key is put back so the
		/// item still identifies its earlier row. The restore runs only on that false return; if
		/// Select throws, the requested key stays set. Example: an item keyed (5, 7) searching for
		/// (9, 3) that finds nothing is left with key (5, 7).
		/// </summary>
		public static Boolean Find(this SCPersonSessionHistory item, IOrm orm, Int32 historyId, Int32 personSessionId, Boolean mustBeFound, IEnumerable<SCPersonSessionHistoryFieldIndex> fieldIndexes) {
			Int32 savedHistoryId;
			Int32 savedPersonSessionId;
			item.GetKey(out savedHistoryId, out savedPersonSessionId);
			item.SetKey(historyId, personSessionId);
			if (item.Select(orm, mustBeFound, fieldIndexes)) {
				return true;
			}
			item.SetKey(savedHistoryId, savedPersonSessionId);
			return false;
		}

		/// <summary>
		/// Same save, set, select and restore sequence as Find, but the select is awaited. The key
		/// is therefore changed on the item for as long as the awaited call is in progress.
		/// </summary>
		public static async Task<Boolean> FindAsync(this SCPersonSessionHistory item, IOrm orm, Int32 historyId, Int32 personSessionId, Boolean mustBeFound, IEnumerable<SCPersonSessionHistoryFieldIndex> fieldIndexes) {
			Int32 savedHistoryId;
			Int32 savedPersonSessionId;
			item.GetKey(out savedHistoryId, out savedPersonSessionId);
			item.SetKey(historyId, personSessionId);
			if (await item.SelectAsync(orm, mustBeFound, fieldIndexes)) {
				return true;
			}
			item.SetKey(savedHistoryId, savedPersonSessionId);
			return false;
		}

		public static Boolean Select(this SCPersonSessionHistory item, IOrm orm, Boolean mustBeFound) {
			return item.Select(orm, mustBeFound, null);
		}

		public static Task<Boolean> SelectAsync(this SCPersonSessionHistory item, IOrm orm, Boolean mustBeFound) {
			return item.SelectAsync(orm, mustBeFound, null);
		}

		/// <summary>
		/// Reads the row matching the key already set on the item into its RecordData, passing the
		/// entity name and the mustBeFound flag to the IOrm. The field selection is converted from
		/// enum values to integers before the call, and a null selection is handed on to
		/// NullableConvertAll as null.
		/// </summary>
		public static Boolean Select(this SCPersonSessionHistory item, IOrm orm, Boolean mustBeFound, IEnumerable<SCPersonSessionHistoryFieldIndex> fieldIndexes) {
			return orm.Select(item.RecordData, mustBeFound, "SCPersonSessionHistory", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static Task<Boolean> SelectAsync(this SCPersonSessionHistory item, IOrm orm, Boolean mustBeFound, IEnumerable<SCPersonSessionHistoryFieldIndex> fieldIndexes) {
			return orm.SelectAsync(item.RecordData, mustBeFound, "SCPersonSessionHistory", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static void AddNew(this SCPersonSessionHistory item, IOrm orm) {
			item.AddNew(orm, null);
		}

		public static Task AddNewAsync(this SCPersonSessionHistory item, IOrm orm) {
			return item.AddNewAsync(orm, null);
		}

		/// <summary>
		/// Inserts the item's RecordData, optionally limited to the selected fields. Nothing is
		/// returned, so any outcome is reported by the IOrm itself.
		/// </summary>
		public static void AddNew(this SCPersonSessionHistory item, IOrm orm, IEnumerable<SCPersonSessionHistoryFieldIndex> fieldIndexes) {
			orm.Insert(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static async Task AddNewAsync(this SCPersonSessionHistory item, IOrm orm, IEnumerable<SCPersonSessionHistoryFieldIndex> fieldIndexes) {
			await orm.InsertAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static Boolean Update(this SCPersonSessionHistory item, IOrm orm) {
			return item.Update(orm, null);
		}

		public static Task<Boolean> UpdateAsync(this SCPersonSessionHistory item, IOrm orm) {
			return item.UpdateAsync(orm, null);
		}

		/// <summary>
		/// Writes the item's RecordData to its row and returns the IOrm's Boolean result unchanged.
		/// </summary>
		public static Boolean Update(this SCPersonSessionHistory item, IOrm orm, IEnumerable<SCPersonSessionHistoryFieldIndex> fieldIndexes) {
			return orm.Update(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static Task<Boolean> UpdateAsync(this SCPersonSessionHistory item, IOrm orm, IEnumerable<SCPersonSessionHistoryFieldIndex> fieldIndexes) {
			return orm.UpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static Boolean InsertOrUpdate(this SCPersonSessionHistory item, IOrm orm) {
			return item.InsertOrUpdate(orm, null);
		}

		public static Task<Boolean> InsertOrUpdateAsync(this SCPersonSessionHistory item, IOrm orm) {
			return item.InsertOrUpdateAsync(orm, null);
		}

		/// <summary>
		/// Hands the choice between inserting and updating to the IOrm, which works from the item's
		/// RecordData.
		/// </summary>
		public static Boolean InsertOrUpdate(this SCPersonSessionHistory item, IOrm orm, IEnumerable<SCPersonSessionHistoryFieldIndex> fieldIndexes) {
			return orm.InsertOrUpdate(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static Task<Boolean> InsertOrUpdateAsync(this SCPersonSessionHistory item, IOrm orm, IEnumerable<SCPersonSessionHistoryFieldIndex> fieldIndexes) {
			return orm.InsertOrUpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		/// <summary>
		/// Deletes the row identified by the item's current key; mustSucceed is passed to the IOrm
		/// unchanged.
		/// </summary>
		public static Boolean Delete(this SCPersonSessionHistory item, IOrm orm, Boolean mustSucceed) {
			return orm.Delete(item.RecordData, mustSucceed);
		}

		public static Task<Boolean> DeleteAsync(this SCPersonSessionHistory item, IOrm orm, Boolean mustSucceed) {
			return orm.DeleteAsync(item.RecordData, mustSucceed);
		}

		/// <summary>
		/// Deletes by key without loading the row: a fresh item is created, only its two key fields
		/// are set, and the instance Delete is called on it. All other fields keep the values a new
		/// SCPersonSessionHistory starts with.
		/// </summary>
		public static Boolean Delete(IOrm orm, Int32 historyId, Int32 personSessionId, Boolean mustSucceed) {
			SCPersonSessionHistory item = new SCPersonSessionHistory();
			item.SetKey(historyId, personSessionId);
			return item.Delete(orm, mustSucceed);
		}

		public static Task<Boolean> DeleteAsync(IOrm orm, Int32 historyId, Int32 personSessionId, Boolean mustSucceed) {
			SCPersonSessionHistory item = new SCPersonSessionHistory();
			item.SetKey(historyId, personSessionId);
			return item.DeleteAsync(orm, mustSucceed);
		}

		/// <summary>
		/// Both key parts are written together. Find, FindAsync and the key-based Delete rely on
		/// this to move an item to a different row.
		/// </summary>
		public static void SetKey(this SCPersonSessionHistory item, Int32 historyId, Int32 personSessionId) {
			item.HistoryId = historyId;
			item.PersonSessionId = personSessionId;
		}

		/// <summary>
		/// Reads both key parts back through out parameters, which is how Find saves the old key
		/// before changing it.
		/// </summary>
		public static void GetKey(this SCPersonSessionHistory item, out Int32 historyId, out Int32 personSessionId) {
			historyId = item.HistoryId;
			personSessionId = item.PersonSessionId;
		}

		/// <summary>
		/// Defaults mean a bare FindAll(orm) passes null for the field selection, the condition and
		/// the ordering, and -1 as topLimitCount. It then forwards with distinct set to false.
		/// </summary>
		public static SCPersonSessionHistory[] FindAll(IOrm orm, IEnumerable<SCPersonSessionHistoryFieldIndex> fieldIndexes = null, String sqlCondition = null, IEnumerable<SCPersonSessionHistoryFieldIndex> orderByFieldIndexes = null, Int32 topLimitCount = -1) {
			return SCPersonSessionHistoryOrm.FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}

		/// <summary>
		/// Unlike the synchronous form, this overload declares no default values, so all five
		/// arguments must be given; it also forwards with distinct set to false.
		/// </summary>
		public static Task<SCPersonSessionHistory[]> FindAllAsync(IOrm orm, IEnumerable<SCPersonSessionHistoryFieldIndex> fieldIndexes, String sqlCondition, IEnumerable<SCPersonSessionHistoryFieldIndex> orderByFieldIndexes, Int32 topLimitCount) {
			return SCPersonSessionHistoryOrm.FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}

		/// <summary>
		/// The IOrm reads raw records using the table's invariant metadata, the converted field and
		/// ordering selections, the SQL condition text, the row limit and the distinct flag.
		/// Utilities.ConvertAll then builds one SCPersonSessionHistory per record through
		/// SCPersonSessionHistory.Create and returns them as an array.
		/// </summary>
		public static SCPersonSessionHistory[] FindAll(IOrm orm, IEnumerable<SCPersonSessionHistoryFieldIndex> fieldIndexes, String sqlCondition, IEnumerable<SCPersonSessionHistoryFieldIndex> orderByFieldIndexes, Int32 topLimitCount, Boolean distinct) {
			return Utilities.ConvertAll(orm.ReadAll(SCPersonSessionHistoryMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct), SCPersonSessionHistory.Create);
		}

		public static async Task<SCPersonSessionHistory[]> FindAllAsync(IOrm orm, IEnumerable<SCPersonSessionHistoryFieldIndex> fieldIndexes, String sqlCondition, IEnumerable<SCPersonSessionHistoryFieldIndex> orderByFieldIndexes, Int32 topLimitCount, Boolean distinct) {
			return Utilities.ConvertAll(await orm.ReadAllAsync(SCPersonSessionHistoryMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct), SCPersonSessionHistory.Create);
		}

		public static Int32 InsertAll(IOrm orm, IList<SCPersonSessionHistory> items) {
			return InsertAll(orm, items, null);
		}

		public static Task<Int32> InsertAllAsync(IOrm orm, IList<SCPersonSessionHistory> items) {
			return InsertAllAsync(orm, items, null);
		}

		/// <summary>
		/// Each item is reduced to its RecordData with GetRecordData, and the whole list goes to
		/// the IOrm in one call. The Int32 the IOrm returns is passed back unchanged. UpdateAll and
		/// InsertOrUpdateAll below follow the same pattern.
		/// </summary>
		public static Int32 InsertAll(IOrm orm, IList<SCPersonSessionHistory> items, IEnumerable<SCPersonSessionHistoryFieldIndex> fieldIndexes) {
			return orm.InsertAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static Task<Int32> InsertAllAsync(IOrm orm, IList<SCPersonSessionHistory> items, IEnumerable<SCPersonSessionHistoryFieldIndex> fieldIndexes) {
			return orm.InsertAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static Int32 UpdateAll(IOrm orm, IList<SCPersonSessionHistory> items) {
			return UpdateAll(orm, items, null);
		}

		public static Task<Int32> UpdateAllAsync(IOrm orm, IList<SCPersonSessionHistory> items) {
			return UpdateAllAsync(orm, items, null);
		}

		public static Int32 UpdateAll(IOrm orm, IList<SCPersonSessionHistory> items, IEnumerable<SCPersonSessionHistoryFieldIndex> fieldIndexes) {
			return orm.UpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static Task<Int32> UpdateAllAsync(IOrm orm, IList<SCPersonSessionHistory> items, IEnumerable<SCPersonSessionHistoryFieldIndex> fieldIndexes) {
			return orm.UpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static Int32 InsertOrUpdateAll(IOrm orm, IList<SCPersonSessionHistory> items) {
			return InsertOrUpdateAll(orm, items, null);
		}

		public static Task<Int32> InsertOrUpdateAllAsync(IOrm orm, IList<SCPersonSessionHistory> items) {
			return InsertOrUpdateAllAsync(orm, items, null);
		}

		public static Int32 InsertOrUpdateAll(IOrm orm, IList<SCPersonSessionHistory> items, IEnumerable<SCPersonSessionHistoryFieldIndex> fieldIndexes) {
			return orm.InsertOrUpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static Task<Int32> InsertOrUpdateAllAsync(IOrm orm, IList<SCPersonSessionHistory> items, IEnumerable<SCPersonSessionHistoryFieldIndex> fieldIndexes) {
			return orm.InsertOrUpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		/// <summary>
		/// Takes no field selection, since a delete works on whole rows; each item's RecordData is
		/// passed in one IOrm call.
		/// </summary>
		public static Int32 DeleteAll(IOrm orm, IList<SCPersonSessionHistory> items) {
			return orm.DeleteAll(Utilities.ConvertAll(items, GetRecordData));
		}

		public static Task<Int32> DeleteAllAsync(IOrm orm, IList<SCPersonSessionHistory> items) {
			return orm.DeleteAllAsync(Utilities.ConvertAll(items, GetRecordData));
		}
		
		/// <summary>
		/// Casts an enum value to its underlying integer, the form the IOrm expects for field
		/// selections and ordering.
		/// </summary>
		private static Int32 CastFieldIndexToInt(SCPersonSessionHistoryFieldIndex index) {
			return ((Int32)(index));
		}
		
		/// <summary>
		/// Used as the converter when a list of items is turned into the list of RecordData objects
		/// that the bulk operations send to the IOrm.
		/// </summary>
		private static RecordData GetRecordData(SCPersonSessionHistory item) {
			return item.RecordData;
		}
	}
}
