/*
 * Extension and static methods that persist SvgItem objects through an IOrm by handing over each
 * item's RecordData. Optional lists of SvgItemFieldIndex are turned into integer lists by
 * Utilities.NullableConvertAll with CastFieldIndexToInt, and every shorter overload forwards null
 * in place of that list. Find temporarily swaps the item's key, runs Select, and puts the old key
 * back when Select reports false. Bulk methods first map the item list to RecordData through
 * GetRecordData. FindAll goes the other way, wrapping each record read under
 * SvgItemMetadata.Invariant into a new SvgItem through SvgItem.Create.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DalneTor.Metadata;
using Utilities = DalneTor.Utilities;

namespace FenlaNor.AMS.Metadata
{

	/// <summary>
	/// Every member is static, and most are extension methods on SvgItem, so callers write
	/// item.Find(orm, id, true) rather than passing the item explicitly.
	/// </summary>
	public static class SvgItemOrm
	{
		/// <summary>
		/// Passes null as the field list to the five-argument Find, leaving the choice of fields to
		/// the IOrm.
		/// </summary>
		public static Boolean Find(this SvgItem item, IOrm orm, Int32 svgItemId, Boolean mustBeFound)
		{
			return Find(item, orm, svgItemId, mustBeFound, null);
		}

		public static Task<Boolean> FindAsync(this SvgItem item, IOrm orm, Int32 svgItemId, Boolean mustBeFound)
		{
			return FindAsync(item, orm, svgItemId, mustBeFound, null);
		}

		/// <summary>
		/// Order matters here: the key is read before SetKey overwrites it, so a false result can
		/// restore it. For example, an item keyed 5 that calls Find(orm, 9, false) with no row 9
		/// ends with key 5 again. If Select throws instead of returning, the restoring line is not
		/// reached and the key stays svgItemId.
		/// </summary>
		public static Boolean Find(this SvgItem  item, IOrm  orm, 
			Int32  svgItemId, 
			Boolean  mustBeFound, 
			IEnumerable<SvgItemFieldIndex> fieldIndexes)
		{
			Int32  savedSvgItemId;
			item.GetKey(out savedSvgItemId);
			item.SetKey(svgItemId);
			if (item.Select(orm, mustBeFound, fieldIndexes)) {
				return true;
			}
			item.SetKey(savedSvgItemId);
			return false;
		}

		/// <summary>
		/// Same save, set, select, restore sequence as Find, with the restore running only after
		/// the awaited SelectAsync yields false.
		/// </summary>
		public static async Task<Boolean> FindAsync(this SvgItem item, IOrm orm, 
			Int32 svgItemId, 
			Boolean mustBeFound,
			IEnumerable<SvgItemFieldIndex> fieldIndexes)
		{
			Int32  savedSvgItemId;
			item.GetKey(out savedSvgItemId);
			item.SetKey(svgItemId);
			if (await item.SelectAsync(orm, mustBeFound, fieldIndexes)) {
				return true;
			}
			item.SetKey(savedSvgItemId);
			return false;
		}

		public static Boolean Select(this SvgItem item, IOrm orm, Boolean mustBeFound)
		{
			return Select(item, orm, mustBeFound, null);
		}

		public static Task<Boolean> SelectAsync(this SvgItem item, IOrm orm, Boolean mustBeFound)
		{
			return SelectAsync(item, orm, mustBeFound, null);
		}

		/// <summary>
		/// The key set by SetKey travels inside RecordData. The literal "SvgItem" and the converted
		/// field list go alongside it, and the Boolean comes straight from the IOrm.
		/// </summary>
		public static Boolean Select(this SvgItem item, IOrm orm, Boolean mustBeFound, IEnumerable<SvgItemFieldIndex> fieldIndexes)
		{
			return orm.Select(
				item.RecordData, 
				mustBeFound, 
				"SvgItem", 
				Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		/// <summary>
		/// Asynchronous counterpart of Select with the same arguments, returning the IOrm task
		/// without awaiting it here.
		/// </summary>
		public static Task<Boolean> SelectAsync(this SvgItem item, IOrm orm, Boolean mustBeFound, 
			IEnumerable<SvgItemFieldIndex> fieldIndexes)
		{
			return orm.SelectAsync(item.RecordData, mustBeFound, "SvgItem", Utilities.NullableConvertAll(
				fieldIndexes, CastFieldIndexToInt));
		}

		public static void AddNew(this SvgItem item, IOrm orm)
		{
			AddNew(item, orm, null);
		}

		public static Task AddNewAsync(this SvgItem item, IOrm orm)
		{
			return AddNewAsync(item, orm, null);
		}

		/// <summary>
		/// Returns nothing to the caller; only the RecordData and the optional converted field list
		/// reach orm.Insert.
		/// </summary>
		public static void AddNew(this SvgItem item, IOrm orm, IEnumerable<SvgItemFieldIndex> fieldIndexes)
		{
			orm.Insert(
				item.RecordData, 
				Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		/// <summary>
		/// Awaits InsertAsync so the returned task completes only after the insert finishes.
		/// </summary>
		public static async Task AddNewAsync(this SvgItem item, IOrm orm, IEnumerable<SvgItemFieldIndex> fieldIndexes)
		{
			await orm.InsertAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static Boolean Update(this SvgItem item, IOrm orm)
		{
			return Update(item, orm, null);
		}

		public static Task<Boolean> UpdateAsync(this SvgItem item, IOrm orm)
		{
			return UpdateAsync(item, orm, null);
		}

		/// <summary>
		/// The Boolean result is whatever orm.Update reports for this RecordData and field list.
		/// </summary>
		public static Boolean Update(this SvgItem item, IOrm orm, IEnumerable<SvgItemFieldIndex> fieldIndexes)
		{
			return orm.Update(
				item.RecordData, Utilities.NullableConvertAll(
					fieldIndexes, CastFieldIndexToInt));
		}

		public static Task<Boolean> UpdateAsync(this SvgItem item, IOrm orm, 
			IEnumerable<SvgItemFieldIndex> fieldIndexes)
		{
			return orm.UpdateAsync(item.RecordData, Utilities.NullableConvertAll(
				fieldIndexes, CastFieldIndexToInt));
		}

		public static Boolean InsertOrUpdate(this SvgItem item, IOrm orm)
		{
			return InsertOrUpdate(item, orm, null);
		}

		public static Task<Boolean> InsertOrUpdateAsync(this SvgItem item, IOrm orm)
		{
			return InsertOrUpdateAsync(item, orm, null);
		}

		/// <summary>
		/// Whether a row is inserted or updated is decided inside the IOrm; this method only
		/// forwards RecordData and the converted field list.
		/// </summary>
		public static Boolean InsertOrUpdate(this SvgItem item, IOrm orm, IEnumerable<SvgItemFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdate(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, 
				CastFieldIndexToInt));
		}

		public static Task<Boolean> InsertOrUpdateAsync(this SvgItem item, IOrm orm, 
			IEnumerable<SvgItemFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, 
				CastFieldIndexToInt));
		}

		/// <summary>
		/// Unlike the other single-item operations, Delete takes no field list, and mustSucceed is
		/// passed through unchanged.
		/// </summary>
		public static Boolean Delete(this SvgItem item, IOrm orm, Boolean mustSucceed)
		{
			return orm.Delete(item.RecordData, mustSucceed);
		}

		public static Task<Boolean> DeleteAsync(this SvgItem item, IOrm orm, Boolean mustSucceed)
		{
			return orm.DeleteAsync(item.RecordData, mustSucceed);
		}

		/// <summary>
		/// Deletes by key alone by building a fresh SvgItem and setting only its key, so no prior
		/// read is needed. All other fields carry whatever a new SvgItem starts with.
		/// </summary>
		public static Boolean Delete(IOrm orm, Int32 svgItemId, Boolean mustSucceed)
		{
			var  item = new SvgItem();
			item.SetKey(svgItemId);
			return item.Delete(orm, mustSucceed);
		}
		public static Task<Boolean> DeleteAsync(IOrm orm, Int32 svgItemId, Boolean mustSucceed)
		{
			var  item = new SvgItem();
			item.SetKey(svgItemId);
			return item.DeleteAsync(orm, mustSucceed);
		}

		/// <summary>
		/// The key is the single Int32 SvgItemId. Find and the key-based Delete depend on SetKey
		/// and GetKey staying symmetric.
		/// </summary>
		public static void SetKey(this SvgItem item, Int32 svgItemId)
		{
			item.SvgItemId = svgItemId;
		}

		public static void GetKey(this SvgItem item, out Int32 svgItemId)
		{
			svgItemId = item.SvgItemId;
		}

		/// <summary>
		/// Unlike the async overload below, this one gives every filter a default. topLimitCount
		/// defaults to -1 and distinct is fixed to false, and both are handed to ReadAll unchanged.
		/// </summary>
		public static SvgItem[] FindAll(IOrm orm, IEnumerable<SvgItemFieldIndex> fieldIndexes = null, String sqlCondition = null, 
			IEnumerable<SvgItemFieldIndex> orderByFieldIndexes = null, Int32 topLimitCount = -1)
		{
			return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, 
				false);
		}
		/// <summary>
		/// Has no default values, so every argument must be supplied; distinct is still forced to
		/// false.
		/// </summary>
		public static Task<SvgItem[]> FindAllAsync(IOrm orm, IEnumerable<SvgItemFieldIndex> fieldIndexes, String sqlCondition, 
			IEnumerable<SvgItemFieldIndex> orderByFieldIndexes, Int32 topLimitCount)
		{
			return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, 
				false);
		}

		/// <summary>
		/// Reads records described by SvgItemMetadata.Invariant with optional column and ordering
		/// lists converted to ints. The sqlCondition string is passed through as given, and each
		/// returned record becomes an SvgItem through SvgItem.Create.
		/// </summary>
		public static SvgItem[] FindAll(
			IOrm  orm, 
			IEnumerable<SvgItemFieldIndex>  fieldIndexes, 
			String  sqlCondition, 
			IEnumerable<SvgItemFieldIndex>  orderByFieldIndexes, 
			Int32  topLimitCount, 
			Boolean  distinct)
		{
			return Utilities.ConvertAll(
				orm.ReadAll(SvgItemMetadata.Invariant,
					Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), 
					sqlCondition, 
					Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), 
					topLimitCount,
					distinct
				), 
				SvgItem.Create);
		}

		/// <summary>
		/// The await finishes ReadAllAsync before ConvertAll wraps the records, so the returned
		/// array is complete.
		/// </summary>
		public static async Task<SvgItem[]> FindAllAsync(
			IOrm orm, 
			IEnumerable<SvgItemFieldIndex> fieldIndexes, 
			String sqlCondition,
			IEnumerable<SvgItemFieldIndex> orderByFieldIndexes, 
			Int32 topLimitCount, 
			Boolean distinct)
		{
			return Utilities.ConvertAll(
				await orm.ReadAllAsync(SvgItemMetadata.Invariant,
					Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), 
					sqlCondition, 
					Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), 
					topLimitCount,
					distinct
				), 
				SvgItem.Create);
		}
		public static Int32 InsertAll(IOrm orm, IList<SvgItem> items)
		{
			return InsertAll(orm, items, null);
		}

		public static Task<int> InsertAllAsync(IOrm orm, IList<SvgItem> items)
		{
			return InsertAllAsync(orm, items, null);
		}

		/// <summary>
		/// The items list is converted to RecordData before the call; the returned Int32 is the
		/// IOrm's result, not a count computed here.
		/// </summary>
		public static Int32 InsertAll(IOrm orm, IList<SvgItem> items, IEnumerable<SvgItemFieldIndex> fieldIndexes)
		{
			return orm.InsertAll(
				Utilities.ConvertAll(items, GetRecordData), 
				Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static Task<int> InsertAllAsync(IOrm orm, IList<SvgItem> items, IEnumerable<SvgItemFieldIndex> fieldIndexes)
		{
			return orm.InsertAllAsync(
				Utilities.ConvertAll(items, GetRecordData), 
				Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static Int32 UpdateAll(IOrm orm, IList<SvgItem> items)
		{
			return UpdateAll(orm, items, null);
		}

		public static Task<int> UpdateAllAsync(IOrm orm, IList<SvgItem> items)
		{
			return UpdateAllAsync(orm, items, null);
		}

		/// <summary>
		/// Uses the same conversion pattern as InsertAll, with one optional field list applied to
		/// every item.
		/// </summary>
		public static Int32 UpdateAll(IOrm orm, IList<SvgItem> items, IEnumerable<SvgItemFieldIndex> fieldIndexes)
		{
			return orm.UpdateAll(
				Utilities.ConvertAll(items, GetRecordData), 
				Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static Task<int> UpdateAllAsync(IOrm orm, IList<SvgItem> items, 
			IEnumerable<SvgItemFieldIndex> fieldIndexes)
		{
			return orm.UpdateAllAsync(
				Utilities.ConvertAll(items, GetRecordData), 
				Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static Int32 InsertOrUpdateAll(IOrm orm, IList<SvgItem> items)
		{
			return InsertOrUpdateAll(orm, items, null);
		}

		public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<SvgItem> items)
		{
			return InsertOrUpdateAllAsync(orm, items, null);
		}

		/// <summary>
		/// Each item's RecordData goes to InsertOrUpdateAll, and the per-row choice between insert
		/// and update is left to the IOrm.
		/// </summary>
		public static Int32 InsertOrUpdateAll(IOrm orm, IList<SvgItem> items, IEnumerable<SvgItemFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAll(
				Utilities.ConvertAll(items, GetRecordData), 
				Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<SvgItem> items, 
			IEnumerable<SvgItemFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAllAsync(
				Utilities.ConvertAll(items, GetRecordData), 
				Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		/// <summary>
		/// As with the single Delete, no field list is involved; only the items' RecordData is
		/// passed.
		/// </summary>
		public static Int32 DeleteAll(IOrm orm, IList<SvgItem> items)
		{
			return orm.DeleteAll(Utilities.ConvertAll(items, GetRecordData));
		}

		public static Task<int> DeleteAllAsync(IOrm orm, IList<SvgItem> items)
		{
			return orm.DeleteAllAsync(Utilities.ConvertAll(items, GetRecordData));
		}
		//! auxiliary implementations

		private static Int32 CastFieldIndexToInt(SvgItemFieldIndex index)
		{
			// The IOrm receives the enum's numeric value, so renumbering SvgItemFieldIndex members
			// changes which fields every field-list argument selects.
			return (Int32) index;
		}

		private static RecordData GetRecordData(SvgItem item)
		{
			// Used as the converter for all bulk methods, so they pass each item's own RecordData
			// rather than a copy made here.
			return item.RecordData;
		}
	}
}
