/*
 * Persists LayoutValidationRule records through an IOrm by handing the item's RecordData, or a
 * list of them, to the matching IOrm call. Optional field-index lists are converted from the enum
 * to integers by CastFieldIndexToInt before they reach the ORM, and the shorter overloads forward
 * null in their place. Each ORM operation has a synchronous and an Async form that follow the same
 * steps. A row is addressed by the pair LayoutId and Id, written and read through SetKey and
 * GetKey. Find and the static Delete overloads set that key first, and only then call Select or
 * Delete, so that the call targets the intended row.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
	public static class LayoutValidationRuleOrm
	{
		/// <summary>
		/// Forwards with null field indexes, the same value every short overload here passes to its
		/// full form.
		/// </summary>
		public static bool Find(this LayoutValidationRule item, IOrm orm, Int32 layoutId, Int32 id, Boolean mustBeFound)
		{
			return (item.Find(orm, layoutId, id, mustBeFound, null));
		}

		public static Task<bool> FindAsync(this LayoutValidationRule item, IOrm orm, Int32 layoutId, Int32 id, Boolean mustBeFound)
		{
			return (item.FindAsync(orm, layoutId, id, mustBeFound, null));
		}

		/// <summary>
		/// Looks a row up by its key pair and loads it into this item. The item's own key is
		/// changed only when the lookup succeeds.
		/// </summary>
		public static bool Find(this LayoutValidationRule item, IOrm orm, Int32 layoutId, Int32 id, Boolean mustBeFound, IEnumerable<LayoutValidationRuleFieldIndex> fieldIndexes)
		{
			Int32 savedLayoutId;
			Int32 savedId;
			// The current key is saved first so that a lookup that finds nothing can put the item
			// back as it was, rather than leaving it pointing at a row that does not exist.
			item.GetKey(out savedLayoutId, out savedId);
			item.SetKey(layoutId, id);
			// Select reads by whatever key the item holds, so SetKey must come before this call.
			Boolean found = item.Select(orm, mustBeFound, fieldIndexes);
			// On success the new key stays, along with whatever Select loaded into the record.
			if (found)
				return (found);
			// Only the two key fields are restored here; no other field value is reset by this
			// method.
			item.SetKey(savedLayoutId, savedId);
			return (false);
		}

		/// <summary>
		/// Same flow as Find; the old key is restored only after the awaited Select has completed
		/// and returned false.
		/// </summary>
		public static async Task<bool> FindAsync(this LayoutValidationRule item, IOrm orm, Int32 layoutId, Int32 id, Boolean mustBeFound, IEnumerable<LayoutValidationRuleFieldIndex> fieldIndexes)
		{
			Int32 savedLayoutId;
			Int32 savedId;
			item.GetKey(out savedLayoutId, out savedId);
			item.SetKey(layoutId, id);
			Boolean found = await item.SelectAsync(orm, mustBeFound, fieldIndexes);
			if (found)
				return (found);
			item.SetKey(savedLayoutId, savedId);
			return (false);
		}

		public static bool Select(this LayoutValidationRule item, IOrm orm, Boolean mustBeFound)
		{
			return (item.Select(orm, mustBeFound, null));
		}

		public static Task<bool> SelectAsync(this LayoutValidationRule item, IOrm orm, Boolean mustBeFound)
		{
			return (item.SelectAsync(orm, mustBeFound, null));
		}

		/// <summary>
		/// The ORM calls for Select are the only ones in this class that also pass the literal
		/// record name, alongside the converted field indexes.
		/// </summary>
		public static bool Select(this LayoutValidationRule item, IOrm orm, Boolean mustBeFound, IEnumerable<LayoutValidationRuleFieldIndex> fieldIndexes)
		{
			return (orm.Select(item.RecordData, mustBeFound, "LayoutValidationRule", fieldIndexes.NullableConvertAll(CastFieldIndexToInt)));
		}

		public static Task<bool> SelectAsync(this LayoutValidationRule item, IOrm orm, Boolean mustBeFound, IEnumerable<LayoutValidationRuleFieldIndex> fieldIndexes)
		{
			return (orm.SelectAsync(item.RecordData, mustBeFound, "LayoutValidationRule", fieldIndexes.NullableConvertAll(CastFieldIndexToInt)));
		}

		public static void AddNew(this LayoutValidationRule item, IOrm orm)
		{
			item.AddNew(orm, null);
		}

		public static Task AddNewAsync(this LayoutValidationRule item, IOrm orm)
		{
			return (item.AddNewAsync(orm, null));
		}

		/// <summary>
		/// Inserts the item's RecordData; no result comes back to the caller.
		/// </summary>
		public static void AddNew(this LayoutValidationRule item, IOrm orm, IEnumerable<LayoutValidationRuleFieldIndex> fieldIndexes)
		{
			orm.Insert(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static async Task AddNewAsync(this LayoutValidationRule item, IOrm orm, IEnumerable<LayoutValidationRuleFieldIndex> fieldIndexes)
		{
			await orm.InsertAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static bool Update(this LayoutValidationRule item, IOrm orm)
		{
			return (item.Update(orm, null));
		}

		public static Task<bool> UpdateAsync(this LayoutValidationRule item, IOrm orm)
		{
			return (item.UpdateAsync(orm, null));
		}

		/// <summary>
		/// Returns the ORM's result unchanged.
		/// </summary>
		public static bool Update(this LayoutValidationRule item, IOrm orm, IEnumerable<LayoutValidationRuleFieldIndex> fieldIndexes)
		{
			return (orm.Update(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt)));
		}

		public static Task<bool> UpdateAsync(this LayoutValidationRule item, IOrm orm, IEnumerable<LayoutValidationRuleFieldIndex> fieldIndexes)
		{
			return (orm.UpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt)));
		}

		public static bool InsertOrUpdate(this LayoutValidationRule item, IOrm orm)
		{
			return (item.InsertOrUpdate(orm, null));
		}

		public static Task<bool> InsertOrUpdateAsync(this LayoutValidationRule item, IOrm orm)
		{
			return (item.InsertOrUpdateAsync(orm, null));
		}

		public static bool InsertOrUpdate(this LayoutValidationRule item, IOrm orm, IEnumerable<LayoutValidationRuleFieldIndex> fieldIndexes)
		{
			return (orm.InsertOrUpdate(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt)));
		}

		public static Task<bool> InsertOrUpdateAsync(this LayoutValidationRule item, IOrm orm, IEnumerable<LayoutValidationRuleFieldIndex> fieldIndexes)
		{
			return (orm.InsertOrUpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt)));
		}

		/// <summary>
		/// mustSucceed is forwarded unchanged to the ORM together with the whole RecordData.
		/// </summary>
		public static bool Delete(this LayoutValidationRule item, IOrm orm, Boolean mustSucceed)
		{
			return (orm.Delete(item.RecordData, mustSucceed));
		}

		public static Task<bool> DeleteAsync(this LayoutValidationRule item, IOrm orm, Boolean mustSucceed)
		{
			return (orm.DeleteAsync(item.RecordData, mustSucceed));
		}

		/// <summary>
		/// Deletes by key without loading the row first. A fresh item gets only the key, then goes
		/// through the instance Delete; for example, Delete(orm, 5, 12, false) builds an item with
		/// LayoutId 5 and Id 12.
		/// </summary>
		public static bool Delete(IOrm orm, Int32 layoutId, Int32 id, Boolean mustSucceed)
		{
			LayoutValidationRule item = new LayoutValidationRule();
			item.SetKey(layoutId, id);
			return (item.Delete(orm, mustSucceed));
		}

		public static Task<bool> DeleteAsync(IOrm orm, Int32 layoutId, Int32 id, Boolean mustSucceed)
		{
			LayoutValidationRule item = new LayoutValidationRule();
			item.SetKey(layoutId, id);
			return (item.DeleteAsync(orm, mustSucceed));
		}

		/// <summary>
		/// The key is the pair of both values; setting only one of them would address a different
		/// row.
		/// </summary>
		public static void SetKey(this LayoutValidationRule item, Int32 layoutId, Int32 id)
		{
			item.LayoutId = layoutId;
			item.Id = id;
		}

		public static void GetKey(this LayoutValidationRule item, out Int32 layoutId, out Int32 id)
		{
			layoutId = item.LayoutId;
			id = item.Id;
		}

		/// <summary>
		/// Every filter is optional here, and distinct is always passed as false. topLimitCount is
		/// forwarded as given, including the default of -1.
		/// </summary>
		public static LayoutValidationRule[] FindAll(IOrm orm, IEnumerable<LayoutValidationRuleFieldIndex> fieldIndexes = null, String sqlCondition = null, IEnumerable<LayoutValidationRuleFieldIndex> orderByFieldIndexes = null, Int32 topLimitCount = -1)
		{
			return (FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false));
		}

		/// <summary>
		/// Unlike FindAll, this overload has no default values, so callers must supply all five
		/// arguments.
		/// </summary>
		public static Task<LayoutValidationRule[]> FindAllAsync(IOrm orm, IEnumerable<LayoutValidationRuleFieldIndex> fieldIndexes, String sqlCondition, IEnumerable<LayoutValidationRuleFieldIndex> orderByFieldIndexes, Int32 topLimitCount)
		{
			return (FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false));
		}

		public static LayoutValidationRule[] FindAll(IOrm orm, IEnumerable<LayoutValidationRuleFieldIndex> fieldIndexes, String sqlCondition, IEnumerable<LayoutValidationRuleFieldIndex> orderByFieldIndexes, Int32 topLimitCount, Boolean distinct)
		{
			// Reads raw records described by LayoutValidationRuleMetadata.Invariant, converting
			// both field lists to integers, then wraps each record with
			// LayoutValidationRule.Create.
			return ((orm.ReadAll(LayoutValidationRuleMetadata.Invariant, fieldIndexes.NullableConvertAll(CastFieldIndexToInt), sqlCondition, orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt), topLimitCount, distinct)).ConvertAll(LayoutValidationRule.Create));
		}

		public static async Task<LayoutValidationRule[]> FindAllAsync(IOrm orm, IEnumerable<LayoutValidationRuleFieldIndex> fieldIndexes, String sqlCondition, IEnumerable<LayoutValidationRuleFieldIndex> orderByFieldIndexes, Int32 topLimitCount, Boolean distinct)
		{
			return ((await orm.ReadAllAsync(LayoutValidationRuleMetadata.Invariant, fieldIndexes.NullableConvertAll(CastFieldIndexToInt), sqlCondition, orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt), topLimitCount, distinct)).ConvertAll(LayoutValidationRule.Create));
		}

		public static Int32 InsertAll(IOrm orm, IList<LayoutValidationRule> items)
		{
			return (InsertAll(orm, items, null));
		}

		public static Task<Int32> InsertAllAsync(IOrm orm, IList<LayoutValidationRule> items)
		{
			return (InsertAllAsync(orm, items, null));
		}

		/// <summary>
		/// Each item is mapped to its RecordData through GetRecordData before the batch goes to the
		/// ORM. The returned count is whatever the ORM reports.
		/// </summary>
		public static Int32 InsertAll(IOrm orm, IList<LayoutValidationRule> items, IEnumerable<LayoutValidationRuleFieldIndex> fieldIndexes)
		{
			return (orm.InsertAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt)));
		}

		public static Task<Int32> InsertAllAsync(IOrm orm, IList<LayoutValidationRule> items, IEnumerable<LayoutValidationRuleFieldIndex> fieldIndexes)
		{
			return (orm.InsertAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt)));
		}

		public static Int32 UpdateAll(IOrm orm, IList<LayoutValidationRule> items)
		{
			return (UpdateAll(orm, items, null));
		}

		public static Task<Int32> UpdateAllAsync(IOrm orm, IList<LayoutValidationRule> items)
		{
			return (UpdateAllAsync(orm, items, null));
		}

		public static Int32 UpdateAll(IOrm orm, IList<LayoutValidationRule> items, IEnumerable<LayoutValidationRuleFieldIndex> fieldIndexes)
		{
			return (orm.UpdateAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt)));
		}

		public static Task<Int32> UpdateAllAsync(IOrm orm, IList<LayoutValidationRule> items, IEnumerable<LayoutValidationRuleFieldIndex> fieldIndexes)
		{
			return (orm.UpdateAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt)));
		}

		public static Int32 InsertOrUpdateAll(IOrm orm, IList<LayoutValidationRule> items)
		{
			return (InsertOrUpdateAll(orm, items, null));
		}

		public static Task<Int32> InsertOrUpdateAllAsync(IOrm orm, IList<LayoutValidationRule> items)
		{
			return (InsertOrUpdateAllAsync(orm, items, null));
		}

		public static Int32 InsertOrUpdateAll(IOrm orm, IList<LayoutValidationRule> items, IEnumerable<LayoutValidationRuleFieldIndex> fieldIndexes)
		{
			return (orm.InsertOrUpdateAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt)));
		}

		public static Task<Int32> InsertOrUpdateAllAsync(IOrm orm, IList<LayoutValidationRule> items, IEnumerable<LayoutValidationRuleFieldIndex> fieldIndexes)
		{
			return (orm.InsertOrUpdateAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt)));
		}

		/// <summary>
		/// Unlike the other bulk calls, delete takes no field list.
		/// </summary>
		public static Int32 DeleteAll(IOrm orm, IList<LayoutValidationRule> items)
		{
			return (orm.DeleteAll(items.ConvertAll(GetRecordData)));
		}

		public static Task<Int32> DeleteAllAsync(IOrm orm, IList<LayoutValidationRule> items)
		{
			return (orm.DeleteAllAsync(items.ConvertAll(GetRecordData)));
		}

		/// <summary>
		/// The ORM takes field indexes as plain integers, so the enum's underlying values are what
		/// it receives.
		/// </summary>
		private static Int32 CastFieldIndexToInt(LayoutValidationRuleFieldIndex index)
		{
			return ((Int32)index);
		}

		/// <summary>
		/// Used as the method group for ConvertAll in the bulk operations.
		/// </summary>
		private static RecordData GetRecordData(LayoutValidationRule item)
		{
			return (item.RecordData);
		}
	}
}
