/*
 * Extension and static helpers that persist LayoutPermission records through an IOrm, each handing
 * the item's RecordData to the matching ORM call. Every operation comes as a sync and async pair.
 * The shorter overloads forward null for the field-index list, so the longest overload holds the
 * only real body. Field lists arrive as LayoutPermissionFieldIndex enums and are turned into ints
 * by CastFieldIndexToInt before reaching the ORM. The key is the pair LayoutId and RoleId, written
 * by SetKey and read by GetKey; Find and the keyed Delete use these before calling Select or
 * Delete.
 */
namespace FenlaNor.AMS.Metadata
{
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using DalneTor.Metadata;

    public static class LayoutPermissionOrm
    {
        public static bool Find(this LayoutPermission item, IOrm orm, int layoutId, int roleId, bool mustBeFound)
        {
            return Find(item, orm, layoutId, roleId, mustBeFound, null);
        }

        public static Task<bool> FindAsync(this LayoutPermission item, IOrm orm, int layoutId, int roleId, bool mustBeFound)
        {
            return FindAsync(item, orm, layoutId, roleId, mustBeFound, null);
        }

        /// <summary>
        /// Snapshots the current key, loads by the given key, and puts the old key back when Select
        /// returns false, so a failed lookup leaves LayoutId and RoleId as they were. Example: an
        /// item keyed (5, 7) calls Find with (10, 3), Select does not find that row, and the item
        /// ends keyed (5, 7) again while Find returns false. Only the two key fields are put back
        /// here.
        /// </summary>
        public static bool Find(this LayoutPermission item, IOrm orm, int layoutId, int roleId, bool mustBeFound, IEnumerable<LayoutPermissionFieldIndex>? fieldIndexes)
        {
            GetKey(item, out int savedLayoutId, out int savedRoleId);

            SetKey(item, layoutId, roleId);
            // Select is given no key of its own, only the item's RecordData, so it depends on the
            // key written just above.
            if (Select(item, orm, mustBeFound, fieldIndexes))
                return true;

            SetKey(item, savedLayoutId, savedRoleId);
            return false;
        }

        /// <summary>
        /// Same save, set and restore sequence as Find, with the restore running only after the
        /// awaited SelectAsync completes with false.
        /// </summary>
        public static async Task<bool> FindAsync(this LayoutPermission item, IOrm orm, int layoutId, int roleId, bool mustBeFound, IEnumerable<LayoutPermissionFieldIndex>? fieldIndexes)
        {
            GetKey(item, out int savedLayoutId, out int savedRoleId);

            SetKey(item, layoutId, roleId);
            if (await SelectAsync(item, orm, mustBeFound, fieldIndexes))
                return true;

            SetKey(item, savedLayoutId, savedRoleId);
            return false;
        }

        public static bool Select(this LayoutPermission item, IOrm orm, bool mustBeFound)
        {
            return Select(item, orm, mustBeFound, null);
        }

        public static Task<bool> SelectAsync(this LayoutPermission item, IOrm orm, bool mustBeFound)
        {
            return SelectAsync(item, orm, mustBeFound, null);
        }

        /// <summary>
        /// Loads into the item by the key already in its record. The table is named by the literal
        /// "LayoutPermission" rather than by metadata. The fieldIndexes list, which the shorter
        /// overloads pass as null, goes through NullableConvertAll before reaching the ORM.
        /// </summary>
        public static bool Select(this LayoutPermission item, IOrm orm, bool mustBeFound, IEnumerable<LayoutPermissionFieldIndex>? fieldIndexes)
        {
            return orm.Select(item.RecordData, mustBeFound, "LayoutPermission", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<bool> SelectAsync(this LayoutPermission item, IOrm orm, bool mustBeFound, IEnumerable<LayoutPermissionFieldIndex>? fieldIndexes)
        {
            return orm.SelectAsync(item.RecordData, mustBeFound, "LayoutPermission", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static void AddNew(this LayoutPermission item, IOrm orm)
        {
            AddNew(item, orm, null);
        }

        public static Task AddNewAsync(this LayoutPermission item, IOrm orm)
        {
            return AddNewAsync(item, orm, null);
        }

        /// <summary>
        /// Sends the item's record to the ORM as a new row, together with the converted field-index
        /// list.
        /// </summary>
        public static void AddNew(this LayoutPermission item, IOrm orm, IEnumerable<LayoutPermissionFieldIndex>? fieldIndexes)
        {
            orm.Insert(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static async Task AddNewAsync(this LayoutPermission item, IOrm orm, IEnumerable<LayoutPermissionFieldIndex>? fieldIndexes)
        {
            await orm.InsertAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static bool Update(this LayoutPermission item, IOrm orm)
        {
            return Update(item, orm, null);
        }

        public static Task<bool> UpdateAsync(this LayoutPermission item, IOrm orm)
        {
            return UpdateAsync(item, orm, null);
        }

        /// <summary>
        /// Returns the ORM's bool result for updating the row identified by the item's record.
        /// </summary>
        public static bool Update(this LayoutPermission item, IOrm orm, IEnumerable<LayoutPermissionFieldIndex>? fieldIndexes)
        {
            return orm.Update(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<bool> UpdateAsync(this LayoutPermission item, IOrm orm, IEnumerable<LayoutPermissionFieldIndex>? fieldIndexes)
        {
            return orm.UpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static bool InsertOrUpdate(this LayoutPermission item, IOrm orm)
        {
            return InsertOrUpdate(item, orm, null);
        }

        public static Task<bool> InsertOrUpdateAsync(this LayoutPermission item, IOrm orm)
        {
            return InsertOrUpdateAsync(item, orm, null);
        }

        /// <summary>
        /// Leaves the choice between insert and update to the ORM and passes back its bool result.
        /// </summary>
        public static bool InsertOrUpdate(this LayoutPermission item, IOrm orm, IEnumerable<LayoutPermissionFieldIndex>? fieldIndexes)
        {
            return orm.InsertOrUpdate(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<bool> InsertOrUpdateAsync(this LayoutPermission item, IOrm orm, IEnumerable<LayoutPermissionFieldIndex>? fieldIndexes)
        {
            return orm.InsertOrUpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// No field list applies here; mustSucceed is passed straight through to the ORM.
        /// </summary>
        public static bool Delete(this LayoutPermission item, IOrm orm, bool mustSucceed)
        {
            return orm.Delete(item.RecordData, mustSucceed);
        }

        public static Task<bool> DeleteAsync(this LayoutPermission item, IOrm orm, bool mustSucceed)
        {
            return orm.DeleteAsync(item.RecordData, mustSucceed);
        }

        /// <summary>
        /// Deletes by key without loading first. A new LayoutPermission gets only LayoutId and
        /// RoleId set here, and its record is sent to the instance Delete. Example: Delete(orm, 10,
        /// 3, true) builds an item keyed (10, 3) and returns whatever that instance call returns.
        /// </summary>
        public static bool Delete(IOrm orm, int layoutId, int roleId, bool mustSucceed)
        {
            var item = new LayoutPermission();
            SetKey(item, layoutId, roleId);
            return Delete(item, orm, mustSucceed);
        }

        public static Task<bool> DeleteAsync(IOrm orm, int layoutId, int roleId, bool mustSucceed)
        {
            var item = new LayoutPermission();
            SetKey(item, layoutId, roleId);
            return DeleteAsync(item, orm, mustSucceed);
        }


        /// <summary>
        /// Writes both parts of the composite key; Find and the keyed Delete rely on it to aim the
        /// ORM at a row.
        /// </summary>
        public static void SetKey(this LayoutPermission item, int layoutId, int roleId)
        {
            item.LayoutId = layoutId;
            item.RoleId = roleId;
        }

        /// <summary>
        /// Copies the key into two out values so Find can restore them after a lookup that returns
        /// false.
        /// </summary>
        public static void GetKey(this LayoutPermission item, out int layoutId, out int roleId)
        {
            layoutId = item.LayoutId;
            roleId = item.RoleId;
        }


        /// <summary>
        /// Forwards with distinct set to false.
        /// </summary>
        public static LayoutPermission[] FindAll(IOrm orm, IEnumerable<LayoutPermissionFieldIndex>? fieldIndexes, string sqlCondition, IEnumerable<LayoutPermissionFieldIndex>? orderByFieldIndexes, int topLimitCount)
        {
            return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        public static Task<LayoutPermission[]> FindAllAsync(IOrm orm, IEnumerable<LayoutPermissionFieldIndex>? fieldIndexes, string sqlCondition, IEnumerable<LayoutPermissionFieldIndex>? orderByFieldIndexes, int topLimitCount)
        {
            return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        /// <summary>
        /// Reads rows by the record's invariant metadata, passing sqlCondition, the ordering fields
        /// and topLimitCount as given. It then wraps each returned RecordData in a LayoutPermission
        /// through LayoutPermission.Create to build the result array.
        /// </summary>
        public static LayoutPermission[] FindAll(IOrm orm, IEnumerable<LayoutPermissionFieldIndex>? fieldIndexes, string sqlCondition, IEnumerable<LayoutPermissionFieldIndex>? orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            return Utilities.ConvertAll<RecordData, LayoutPermission>(orm.ReadAll(LayoutPermissionMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct), LayoutPermission.Create);
        }

        public static async Task<LayoutPermission[]> FindAllAsync(IOrm orm, IEnumerable<LayoutPermissionFieldIndex>? fieldIndexes, string sqlCondition, IEnumerable<LayoutPermissionFieldIndex>? orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            return Utilities.ConvertAll<RecordData, LayoutPermission>(await orm.ReadAllAsync(LayoutPermissionMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct), LayoutPermission.Create);
        }


        public static int InsertAll(IOrm orm, IList<LayoutPermission> items)
        {
            return InsertAll(orm, items, null);
        }

        public static Task<int> InsertAllAsync(IOrm orm, IList<LayoutPermission> items)
        {
            return InsertAllAsync(orm, items, null);
        }

        /// <summary>
        /// Maps each item to its RecordData with GetRecordData and hands the whole list to a single
        /// ORM InsertAll call, returning the ORM's int result.
        /// </summary>
        public static int InsertAll(IOrm orm, IList<LayoutPermission> items, IEnumerable<LayoutPermissionFieldIndex>? fieldIndexes)
        {
            return orm.InsertAll(Utilities.ConvertAll<LayoutPermission, RecordData>(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<int> InsertAllAsync(IOrm orm, IList<LayoutPermission> items, IEnumerable<LayoutPermissionFieldIndex>? fieldIndexes)
        {
            return orm.InsertAllAsync(Utilities.ConvertAll<LayoutPermission, RecordData>(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }


        public static int UpdateAll(IOrm orm, IList<LayoutPermission> items)
        {
            return UpdateAll(orm, items, null);
        }

        public static Task<int> UpdateAllAsync(IOrm orm, IList<LayoutPermission> items)
        {
            return UpdateAllAsync(orm, items, null);
        }

        /// <summary>
        /// Same mapping as InsertAll, with the converted list going to a single ORM UpdateAll call.
        /// </summary>
        public static int UpdateAll(IOrm orm, IList<LayoutPermission> items, IEnumerable<LayoutPermissionFieldIndex>? fieldIndexes)
        {
            return orm.UpdateAll(Utilities.ConvertAll<LayoutPermission, RecordData>(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<int> UpdateAllAsync(IOrm orm, IList<LayoutPermission> items, IEnumerable<LayoutPermissionFieldIndex>? fieldIndexes)
        {
            return orm.UpdateAllAsync(Utilities.ConvertAll<LayoutPermission, RecordData>(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }


        public static int InsertOrUpdateAll(IOrm orm, IList<LayoutPermission> items)
        {
            return InsertOrUpdateAll(orm, items, null);
        }

        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<LayoutPermission> items)
        {
            return InsertOrUpdateAllAsync(orm, items, null);
        }

        /// <summary>
        /// Same mapping as InsertAll, leaving the choice between insert and update for each record
        /// to the ORM.
        /// </summary>
        public static int InsertOrUpdateAll(IOrm orm, IList<LayoutPermission> items, IEnumerable<LayoutPermissionFieldIndex>? fieldIndexes)
        {
            return orm.InsertOrUpdateAll(Utilities.ConvertAll<LayoutPermission, RecordData>(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<LayoutPermission> items, IEnumerable<LayoutPermissionFieldIndex>? fieldIndexes)
        {
            return orm.InsertOrUpdateAllAsync(Utilities.ConvertAll<LayoutPermission, RecordData>(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }


        /// <summary>
        /// Takes no field list; only the mapped records reach the ORM.
        /// </summary>
        public static int DeleteAll(IOrm orm, IList<LayoutPermission> items)
        {
            return orm.DeleteAll(Utilities.ConvertAll<LayoutPermission, RecordData>(items, GetRecordData));
        }

        public static Task<int> DeleteAllAsync(IOrm orm, IList<LayoutPermission> items)
        {
            return orm.DeleteAllAsync(Utilities.ConvertAll<LayoutPermission, RecordData>(items, GetRecordData));
        }


        /// <summary>
        /// Converts an enum member to its underlying int, the form IOrm takes for field lists.
        /// Every field-list call passes it as the converter for NullableConvertAll.
        /// </summary>
        private static int CastFieldIndexToInt(LayoutPermissionFieldIndex index)
        {
            return (int)index;
        }

        /// <summary>
        /// Converter passed to ConvertAll by the bulk methods so they can turn a list of items into
        /// a list of records.
        /// </summary>
        private static RecordData GetRecordData(LayoutPermission item)
        {
            return item.RecordData;
        }
    }
}
