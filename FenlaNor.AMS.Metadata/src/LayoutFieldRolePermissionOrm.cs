/*
 * Extension and static helpers that read, write and delete LayoutFieldRolePermission objects
 * through an IOrm, each in a sync and an async form. Each operation hands the item's RecordData to
 * the matching IOrm method, or an array of RecordData for list operations. Any
 * LayoutFieldRolePermissionFieldIndex list is first converted to integers with
 * CastFieldIndexToInt. A record is identified by a composite key of layout, layout field and role,
 * which SetKey writes and GetKey reads; Find uses both to try a key and put the old one back on a
 * miss. The shorter overloads pass null for the field list, leaving its meaning to the ORM.
 */
using System.Threading.Tasks;
using System.Collections.Generic;
using DalneTor.Metadata;
using FenlaNor.AMS.Core;
using DalneTor.Utilities;

namespace FenlaNor.AMS.Metadata
{
	/// <summary>
	/// ORM extensions for the object "LayoutFieldRolePermission".
	/// </summary>
	public static class LayoutFieldRolePermissionOrm 
	{
		public static bool Find(this LayoutFieldRolePermission item, IOrm orm, int layoutId, int layoutFieldId, int roleId, bool mustBeFound)
		{
			return item.Find(orm, layoutId, layoutFieldId, roleId, mustBeFound, null);
		}
		public static Task<bool> FindAsync(this LayoutFieldRolePermission item, IOrm orm, int layoutId, int layoutFieldId, int roleId, bool mustBeFound)
		{
			return item.FindAsync(orm, layoutId, layoutFieldId, roleId, mustBeFound, null);
		}
		/// <summary>
		/// Looks up the record with the given composite key and loads it into this item. The
		/// current key is saved first, then the new key is assigned and Select runs. On success the
		/// item keeps the new key; on a false result the saved key is written back. Example: an
		/// item keyed (1, 2, 3) that calls Find(orm, 5, 6, 7, false) and finds nothing ends keyed
		/// (1, 2, 3) again.
		/// </summary>
		public static bool Find(this LayoutFieldRolePermission item, IOrm orm, int layoutId, int layoutFieldId, int roleId, bool mustBeFound, IEnumerable<LayoutFieldRolePermissionFieldIndex> fieldIndexes)
		{
			int savedLayoutId; int savedLayoutFieldId; int savedRoleId;
			item.GetKey(out savedLayoutId, out savedLayoutFieldId, out savedRoleId);
			item.SetKey(layoutId, layoutFieldId, roleId);
			// mustBeFound and fieldIndexes are passed on unchanged; this method only looks at the
			// boolean result.
			if (item.Select(orm, mustBeFound, fieldIndexes)) return true;
			// Restoring the key here means a false result leaves the item's key exactly as it was
			// before the call.
			item.SetKey(savedLayoutId, savedLayoutFieldId, savedRoleId);
			return false;
		}
		/// <summary>
		/// Async form of Find with the same save, try and restore order on the key; the restore
		/// runs only after SelectAsync has completed with false.
		/// </summary>
		public static async Task<bool> FindAsync(this LayoutFieldRolePermission item, IOrm orm, int layoutId, int layoutFieldId, int roleId, bool mustBeFound, IEnumerable<LayoutFieldRolePermissionFieldIndex> fieldIndexes)
		{
			int savedLayoutId; int savedLayoutFieldId; int savedRoleId;
			item.GetKey(out savedLayoutId, out savedLayoutFieldId, out savedRoleId);
			item.SetKey(layoutId, layoutFieldId, roleId);
			if (await item.SelectAsync(orm, mustBeFound, fieldIndexes)) return true;
			item.SetKey(savedLayoutId, savedLayoutFieldId, savedRoleId);
			return false;
		}
		public static bool Select(this LayoutFieldRolePermission item, IOrm orm, bool mustBeFound)
		{
			return item.Select(orm, mustBeFound, null);
		}
		public static Task<bool> SelectAsync(this LayoutFieldRolePermission item, IOrm orm, bool mustBeFound)
		{
			return item.SelectAsync(orm, mustBeFound, null);
		}
		/// <summary>
		/// Reads the row whose key is already set on the item into its RecordData. This is the only
		/// operation in the class that also passes the object name "LayoutFieldRolePermission" to
		/// the ORM.
		/// </summary>
		public static bool Select(this LayoutFieldRolePermission item, IOrm orm, bool mustBeFound, IEnumerable<LayoutFieldRolePermissionFieldIndex> fieldIndexes)
		{
			return orm.Select(item.RecordData, mustBeFound, "LayoutFieldRolePermission", fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}
		public static Task<bool> SelectAsync(this LayoutFieldRolePermission item, IOrm orm, bool mustBeFound, IEnumerable<LayoutFieldRolePermissionFieldIndex> fieldIndexes)
		{
			return orm.SelectAsync(item.RecordData, mustBeFound, "LayoutFieldRolePermission", fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}
		public static void AddNew(this LayoutFieldRolePermission item, IOrm orm)
		{
			item.AddNew(orm, null);
		}
		public static Task AddNewAsync(this LayoutFieldRolePermission item, IOrm orm)
		{
			return item.AddNewAsync(orm, null);
		}
		/// <summary>
		/// Inserts the item's RecordData; when fieldIndexes is given, it is converted to the enum
		/// members' integer values before the ORM sees it.
		/// </summary>
		public static void AddNew(this LayoutFieldRolePermission item, IOrm orm, IEnumerable<LayoutFieldRolePermissionFieldIndex> fieldIndexes)
		{
			orm.Insert(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}
		public static async Task AddNewAsync(this LayoutFieldRolePermission item, IOrm orm, IEnumerable<LayoutFieldRolePermissionFieldIndex> fieldIndexes)
		{
			await orm.InsertAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}
		public static bool Update(this LayoutFieldRolePermission item, IOrm orm)
		{
			return item.Update(orm, null);
		}
		public static Task<bool> UpdateAsync(this LayoutFieldRolePermission item, IOrm orm)
		{
			return item.UpdateAsync(orm, null);
		}
		/// <summary>
		/// Returns the ORM's result for updating the row described by the item's RecordData.
		/// </summary>
		public static bool Update(this LayoutFieldRolePermission item, IOrm orm, IEnumerable<LayoutFieldRolePermissionFieldIndex> fieldIndexes)
		{
			return orm.Update(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}
		public static Task<bool> UpdateAsync(this LayoutFieldRolePermission item, IOrm orm, IEnumerable<LayoutFieldRolePermissionFieldIndex> fieldIndexes)
		{
			return orm.UpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}
		public static bool InsertOrUpdate(this LayoutFieldRolePermission item, IOrm orm)
		{
			return item.InsertOrUpdate(orm, null);
		}
		public static Task<bool> InsertOrUpdateAsync(this LayoutFieldRolePermission item, IOrm orm)
		{
			return item.InsertOrUpdateAsync(orm, null);
		}
		/// <summary>
		/// Leaves the choice between insert and update to IOrm.InsertOrUpdate and returns its
		/// boolean.
		/// </summary>
		public static bool InsertOrUpdate(this LayoutFieldRolePermission item, IOrm orm, IEnumerable<LayoutFieldRolePermissionFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdate(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}
		public static Task<bool> InsertOrUpdateAsync(this LayoutFieldRolePermission item, IOrm orm, IEnumerable<LayoutFieldRolePermissionFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}
		/// <summary>
		/// Deletes using the item's RecordData; mustSucceed is passed through unchanged.
		/// </summary>
		public static bool Delete(this LayoutFieldRolePermission item, IOrm orm, bool mustSucceed)
		{
			return orm.Delete(item.RecordData, mustSucceed);
		}
		public static Task<bool> DeleteAsync(this LayoutFieldRolePermission item, IOrm orm, bool mustSucceed)
		{
			return orm.DeleteAsync(item.RecordData, mustSucceed);
		}
		/// <summary>
		/// Static form for deleting by key: a fresh item gets only the three key values from SetKey
		/// before the extension Delete runs.
		/// </summary>
		public static bool Delete(IOrm orm, int layoutId, int layoutFieldId, int roleId, bool mustSucceed)
		{
			LayoutFieldRolePermission item = new LayoutFieldRolePermission();
			item.SetKey(layoutId, layoutFieldId, roleId);
			return item.Delete(orm, mustSucceed);
		}
		public static Task<bool> DeleteAsync(IOrm orm, int layoutId, int layoutFieldId, int roleId, bool mustSucceed)
		{
			LayoutFieldRolePermission item = new LayoutFieldRolePermission();
			item.SetKey(layoutId, layoutFieldId, roleId);
			return item.DeleteAsync(orm, mustSucceed);
		}
		/// <summary>
		/// Writes the three parts of the composite key in the order layout, layout field, role.
		/// GetKey reads them back in the same order, which Find relies on to save and restore a
		/// key.
		/// </summary>
		public static void SetKey(this LayoutFieldRolePermission item, int layoutId, int layoutFieldId, int roleId)
		{
			item.LayoutId = layoutId;
			item.LayoutFieldId = layoutFieldId;
			item.RoleId = roleId;
		}
		public static void GetKey(this LayoutFieldRolePermission item, out int layoutId, out int layoutFieldId, out int roleId)
		{
			layoutId = item.LayoutId;
			layoutFieldId = item.LayoutFieldId;
			roleId = item.RoleId;
		}
		/// <summary>
		/// Reads many rows; every argument is optional here. topLimitCount defaults to -1 and is
		/// passed to the ORM as is, and distinct is fixed at false.
		/// </summary>
		public static LayoutFieldRolePermission[] FindAll(IOrm orm, IEnumerable<LayoutFieldRolePermissionFieldIndex> fieldIndexes = null, string sqlCondition = null, IEnumerable<LayoutFieldRolePermissionFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1)
		{
			return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}
		/// <summary>
		/// Unlike its sync counterpart, this async overload declares no default values, so callers
		/// must pass every argument.
		/// </summary>
		public static Task<LayoutFieldRolePermission[]> FindAllAsync(IOrm orm, IEnumerable<LayoutFieldRolePermissionFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<LayoutFieldRolePermissionFieldIndex> orderByFieldIndexes, int topLimitCount)
		{
			return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}
		/// <summary>
		/// Converts both the selected fields and the ordering fields to integers and reads against
		/// LayoutFieldRolePermissionMetadata.Invariant. Each returned record is then turned into an
		/// item by LayoutFieldRolePermission.Create, giving an array.
		/// </summary>
		public static LayoutFieldRolePermission[] FindAll(IOrm orm, IEnumerable<LayoutFieldRolePermissionFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<LayoutFieldRolePermissionFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
		{
			return orm.ReadAll(LayoutFieldRolePermissionMetadata.Invariant, fieldIndexes.NullableConvertAll(CastFieldIndexToInt), sqlCondition, orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt), topLimitCount, distinct).ConvertAll(LayoutFieldRolePermission.Create);
		}
		public static async Task<LayoutFieldRolePermission[]> FindAllAsync(IOrm orm, IEnumerable<LayoutFieldRolePermissionFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<LayoutFieldRolePermissionFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
		{
			// The await is wrapped in parentheses so ConvertAll applies to the records the task
			// yields, not to the task itself.
			return (await orm.ReadAllAsync(LayoutFieldRolePermissionMetadata.Invariant, fieldIndexes.NullableConvertAll(CastFieldIndexToInt), sqlCondition, orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt), topLimitCount, distinct)).ConvertAll(LayoutFieldRolePermission.Create);
		}
		public static int InsertAll(IOrm orm, IList<LayoutFieldRolePermission> items)
		{
			return InsertAll(orm, items, null);
		}
		public static Task<int> InsertAllAsync(IOrm orm, IList<LayoutFieldRolePermission> items)
		{
			return InsertAllAsync(orm, items, null);
		}
		/// <summary>
		/// Maps each item to its RecordData and returns the integer the ORM reports for the bulk
		/// insert.
		/// </summary>
		public static int InsertAll(IOrm orm, IList<LayoutFieldRolePermission> items, IEnumerable<LayoutFieldRolePermissionFieldIndex> fieldIndexes)
		{
			return orm.InsertAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}
		public static Task<int> InsertAllAsync(IOrm orm, IList<LayoutFieldRolePermission> items, IEnumerable<LayoutFieldRolePermissionFieldIndex> fieldIndexes)
		{
			return orm.InsertAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}
		public static int UpdateAll(IOrm orm, IList<LayoutFieldRolePermission> items)
		{
			return UpdateAll(orm, items, null);
		}
		public static Task<int> UpdateAllAsync(IOrm orm, IList<LayoutFieldRolePermission> items)
		{
			return UpdateAllAsync(orm, items, null);
		}
		/// <summary>
		/// Same mapping as InsertAll, here for a bulk update.
		/// </summary>
		public static int UpdateAll(IOrm orm, IList<LayoutFieldRolePermission> items, IEnumerable<LayoutFieldRolePermissionFieldIndex> fieldIndexes)
		{
			return orm.UpdateAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}
		public static Task<int> UpdateAllAsync(IOrm orm, IList<LayoutFieldRolePermission> items, IEnumerable<LayoutFieldRolePermissionFieldIndex> fieldIndexes)
		{
			return orm.UpdateAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}
		public static int InsertOrUpdateAll(IOrm orm, IList<LayoutFieldRolePermission> items)
		{
			return InsertOrUpdateAll(orm, items, null);
		}
		public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<LayoutFieldRolePermission> items)
		{
			return InsertOrUpdateAllAsync(orm, items, null);
		}
		/// <summary>
		/// Same mapping as InsertAll, here for a bulk insert-or-update.
		/// </summary>
		public static int InsertOrUpdateAll(IOrm orm, IList<LayoutFieldRolePermission> items, IEnumerable<LayoutFieldRolePermissionFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}
		public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<LayoutFieldRolePermission> items, IEnumerable<LayoutFieldRolePermissionFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}
		/// <summary>
		/// Bulk delete takes no field list; only the records themselves are passed.
		/// </summary>
		public static int DeleteAll(IOrm orm, IList<LayoutFieldRolePermission> items)
		{
			return orm.DeleteAll(items.ConvertAll(GetRecordData));
		}
		public static Task<int> DeleteAllAsync(IOrm orm, IList<LayoutFieldRolePermission> items)
		{
			return orm.DeleteAllAsync(items.ConvertAll(GetRecordData));
		}
		/// <summary>
		/// Serves as the converter for every field-index list in this class and yields the enum
		/// member's underlying int value.
		/// </summary>
		private static int CastFieldIndexToInt(LayoutFieldRolePermissionFieldIndex index)
		{
			return (int)index;
		}
		/// <summary>
		/// Method-group form of item.RecordData, used with ConvertAll by the list operations.
		/// </summary>
		private static RecordData GetRecordData(LayoutFieldRolePermission item)
		{
			return item.RecordData;
		}
	}
}
