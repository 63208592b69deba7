/*
 * Reads and writes RoleMemberHistory rows through an IOrm by handing the item's RecordData to the
 * matching orm call and returning that call's result. Every RoleMemberHistoryFieldIndex list is
 * cast to int through CastFieldIndexToInt before the orm sees it, and each overload without a
 * field list forwards null in its place. Find writes the requested key into the item, selects, and
 * writes the old key back on a miss. The bulk methods turn item lists into RecordData lists
 * through GetRecordData, while FindAll goes the other way and builds new items from rows with
 * RoleMemberHistory.Create.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DalneTor.Core;
using DalneTor.Metadata;
using FenlaNor.AMS.Core;
namespace FenlaNor.AMS.Metadata
{
    public static class RoleMemberHistoryOrm
    {
        /// <summary>
        /// Forwards to the full Find with a null field list, so field selection is left to the
        /// orm's own handling of null.
        /// </summary>
        public static bool Find(this RoleMemberHistory item, IOrm orm,
            int roleMembershipHistoryId, int roleMembershipId,
            bool mustBeFound)
        {
            return Find(item, orm, roleMembershipHistoryId, roleMembershipId,
                mustBeFound, null);
        }

        public static Task<bool> FindAsync(this RoleMemberHistory item,
            IOrm orm,
            int roleMembershipHistoryId, int roleMembershipId,
            bool mustBeFound)
        {
            return FindAsync(item, orm, roleMembershipHistoryId,
                roleMembershipId, mustBeFound, null);
        }

        /// <summary>
        /// Loads into the same item that is passed in, so on success its key and any selected
        /// fields now hold the found row. Only the two key values are saved and restored; no other
        /// field is saved here. For example, an item keyed (5, 9) asked for (7, 3) and not found
        /// returns false and is keyed (5, 9) again.
        /// </summary>
        public static bool Find(this RoleMemberHistory item, IOrm orm,
            int roleMembershipHistoryId, int roleMembershipId,
            bool mustBeFound, IEnumerable<RoleMemberHistoryFieldIndex> fieldIndexes)
        {
            int savedRoleMembershipHistoryId;
            int savedRoleMembershipId;
            // The key must be read before SetKey overwrites it, or the restore below would write
            // back the requested key instead of the old one.
            GetKey(item, out savedRoleMembershipHistoryId, out savedRoleMembershipId);
            SetKey(item, roleMembershipHistoryId, roleMembershipId);
            // Select works from whatever key the item holds, which is why the requested key is
            // written into the item first.
            if (Select(item, orm, mustBeFound, fieldIndexes))
            {
                return true;
            }
            else
            {
                // Only the miss path restores, so on a hit the caller keeps the newly set key.
                SetKey(item, savedRoleMembershipHistoryId, savedRoleMembershipId);
                return false;
            }
        }		

        /// <summary>
        /// Same save, set, select and restore order as the synchronous Find, with the select
        /// awaited.
        /// </summary>
        public static async Task<bool> FindAsync(this RoleMemberHistory item,
            IOrm orm,
            int roleMembershipHistoryId, int roleMembershipId,
            bool mustBeFound, IEnumerable<RoleMemberHistoryFieldIndex> fieldIndexes)
        {
            int savedRoleMembershipHistoryId;
            int savedRoleMembershipId;
            GetKey(item, out savedRoleMembershipHistoryId, out savedRoleMembershipId);
            SetKey(item, roleMembershipHistoryId, roleMembershipId);
            // Awaiting here keeps the restore below from running before the select has given its
            // answer.
            if (await SelectAsync(item, orm, mustBeFound, fieldIndexes))
            {
                return true;
            }
            else
            {
                SetKey(item, savedRoleMembershipHistoryId, savedRoleMembershipId);
                return false;
            }
        }	

        /// <summary>
        /// Uses the key already in the item, unlike Find, and changes nothing back when the row is
        /// missing.
        /// </summary>
        public static bool Select(this RoleMemberHistory item,
            IOrm orm, bool mustBeFound)
        {
            return Select(item, orm, mustBeFound, null);
        }

        public static Task<bool> SelectAsync(this RoleMemberHistory item,
            IOrm orm, bool mustBeFound)
        {
            return SelectAsync(item, orm, mustBeFound, null);
        }

        public static bool Select(this RoleMemberHistory item,
            IOrm orm, bool mustBeFound, IEnumerable<RoleMemberHistoryFieldIndex> fieldIndexes)
        {
            // The record name passed is the literal "RoleMemberHistory", and mustBeFound goes to
            // the orm unchanged.
            return orm.Select(item.RecordData, mustBeFound,
                "RoleMemberHistory", fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static Task<bool> SelectAsync(this RoleMemberHistory item,
            IOrm orm, bool mustBeFound, IEnumerable<RoleMemberHistoryFieldIndex> fieldIndexes)
        {
            return orm.SelectAsync
            (
                item.RecordData, mustBeFound,
                "RoleMemberHistory", fieldIndexes.NullableConvertAll(CastFieldIndexToInt)
            );
        }

        /// <summary>
        /// Inserts the item's current RecordData with a null field list.
        /// </summary>
        public static void AddNew(this RoleMemberHistory item, IOrm orm)
        {
            AddNew(item, orm, null);
        }

        public static Task AddNewAsync(this RoleMemberHistory item, IOrm orm)
        {
            return AddNewAsync(item, orm, null);
        }

        /// <summary>
        /// The item's RecordData goes to orm.Insert as is, and the method returns nothing from that
        /// call.
        /// </summary>
        public static void AddNew(this RoleMemberHistory item, IOrm orm, IEnumerable<RoleMemberHistoryFieldIndex> fieldIndexes)
        {
            orm.Insert(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static async Task AddNewAsync(this RoleMemberHistory item, IOrm orm, IEnumerable<RoleMemberHistoryFieldIndex> fieldIndexes)
        {
            await orm.InsertAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static bool Update(this RoleMemberHistory item, IOrm orm)
        {
            return Update(item, orm, null);
        }

        public static Task<bool> UpdateAsync(this RoleMemberHistory item, IOrm orm)
        {
            return UpdateAsync(item, orm, null);
        }

        /// <summary>
        /// Returns orm.Update's bool as given, with the optional field list cast to ints first.
        /// </summary>
        public static bool Update(this RoleMemberHistory item,
            IOrm orm, IEnumerable<RoleMemberHistoryFieldIndex> fieldIndexes)
        {
            return orm.Update(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static Task<bool> UpdateAsync(this RoleMemberHistory item,
            IOrm orm, IEnumerable<RoleMemberHistoryFieldIndex> fieldIndexes)
        {
            return orm.UpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static bool InsertOrUpdate(this RoleMemberHistory item, IOrm orm)
        {
            return InsertOrUpdate(item, orm, null);
        }

        public static Task<bool> InsertOrUpdateAsync(this RoleMemberHistory item, IOrm orm)
        {
            return InsertOrUpdateAsync(item, orm, null);
        }

        /// <summary>
        /// Leaves the choice between insert and update to orm.InsertOrUpdate and passes its bool
        /// back.
        /// </summary>
        public static bool InsertOrUpdate(this RoleMemberHistory item,
            IOrm orm, IEnumerable<RoleMemberHistoryFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdate(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static Task<bool> InsertOrUpdateAsync(this RoleMemberHistory item,
            IOrm orm, IEnumerable<RoleMemberHistoryFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>
        /// Deletes by the item's own RecordData, so the item must already carry the key of the row
        /// to remove.
        /// </summary>
        public static bool Delete(this RoleMemberHistory item,
            IOrm orm, bool mustSucceed)
        {
            return orm.Delete(item.RecordData, mustSucceed);
        }

        public static Task<bool> DeleteAsync(this RoleMemberHistory item,
            IOrm orm, bool mustSucceed)
        {
            return orm.DeleteAsync(item.RecordData, mustSucceed);
        }

        /// <summary>
        /// Builds a new item holding only the key, so a row can be deleted without loading it
        /// first; every other field keeps the value a new RoleMemberHistory starts with.
        /// </summary>
        public static bool Delete(IOrm orm,
            int roleMembershipHistoryId, int roleMembershipId, bool mustSucceed)
        {
            var item = new RoleMemberHistory();
            SetKey(item, roleMembershipHistoryId, roleMembershipId);
            return item.Delete(orm, mustSucceed);
        }

        public static Task<bool> DeleteAsync(IOrm orm,
            int roleMembershipHistoryId, int roleMembershipId, bool mustSucceed)
        {
            var item = new RoleMemberHistory();
            SetKey(item, roleMembershipHistoryId, roleMembershipId);
            return item.DeleteAsync(orm, mustSucceed);
        }

        /// <summary>
        /// The first argument goes to RoleMemberHistoryId and the second to RoleMembershipId, and
        /// GetKey reads them back in that same order, which Find relies on to round-trip the key.
        /// </summary>
        public static void SetKey(this RoleMemberHistory item,
            int roleMembershipHistoryId, int roleMembershipId)
        {
            item.RoleMemberHistoryId = roleMembershipHistoryId;
            item.RoleMembershipId = roleMembershipId;
        }

        public static void GetKey(this RoleMemberHistory item,
            out int roleMembershipHistoryId, out int roleMembershipId)
        {
            roleMembershipHistoryId = item.RoleMemberHistoryId;
            roleMembershipId = item.RoleMembershipId;
        }

        /// <summary>
        /// topLimitCount defaults to -1 and distinct is always false here; FindAllAsync declares no
        /// defaults, so its callers must pass all four values.
        /// </summary>
        public static RoleMemberHistory[] FindAll(IOrm orm,
            IEnumerable<RoleMemberHistoryFieldIndex> fieldIndexes = null,
            string sqlCondition = null, IEnumerable<RoleMemberHistoryFieldIndex> orderByFieldIndexes = null,
            int topLimitCount = -1)
        {
            return FindAll(orm, fieldIndexes, sqlCondition,
                orderByFieldIndexes, topLimitCount, false);
        }

        public static Task<RoleMemberHistory[]> FindAllAsync(IOrm orm,
            IEnumerable<RoleMemberHistoryFieldIndex> fieldIndexes,
            string sqlCondition, IEnumerable<RoleMemberHistoryFieldIndex> orderByFieldIndexes,
            int topLimitCount)
        {
            return FindAllAsync(orm, fieldIndexes, sqlCondition,
                orderByFieldIndexes, topLimitCount, false);
        }

        public static RoleMemberHistory[] FindAll(IOrm orm,
            IEnumerable<RoleMemberHistoryFieldIndex> fieldIndexes,
            string sqlCondition, IEnumerable<RoleMemberHistoryFieldIndex> orderByFieldIndexes,
            int topLimitCount, bool distinct)
        {
            // Reads against the RoleMemberHistoryMetadata invariant, casts both the selected and
            // the order-by field lists, and turns each returned row into a new item with
            // RoleMemberHistory.Create.
            return orm.ReadAll(RoleMemberHistoryMetadata.Invariant,
                fieldIndexes.NullableConvertAll(CastFieldIndexToInt), sqlCondition,
                orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt),
                topLimitCount, distinct).ConvertAll(RoleMemberHistory.Create);
        }

        public static async Task<RoleMemberHistory[]> FindAllAsync(IOrm orm,
            IEnumerable<RoleMemberHistoryFieldIndex> fieldIndexes,
            string sqlCondition, IEnumerable<RoleMemberHistoryFieldIndex> orderByFieldIndexes,
            int topLimitCount, bool distinct)
        {
            // The parentheses make the read finish before ConvertAll runs on its result.
            return (await orm.ReadAllAsync(RoleMemberHistoryMetadata.Invariant,
                fieldIndexes.NullableConvertAll(CastFieldIndexToInt), sqlCondition,
                orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt),
                topLimitCount, distinct)).ConvertAll(RoleMemberHistory.Create);
        }

        public static int InsertAll(IOrm orm, IList<RoleMemberHistory> items)
        {
            return InsertAll(orm, items, null);
        }

        public static Task<int> InsertAllAsync(IOrm orm, IList<RoleMemberHistory> items)
        {
            return InsertAllAsync(orm, items, null);
        }

        public static int InsertAll(IOrm orm, IList<RoleMemberHistory> items,
            IEnumerable<RoleMemberHistoryFieldIndex> fieldIndexes)
        {
            // Each item's RecordData is collected into a new list, and the int the orm returns is
            // passed back unchanged.
            return orm.InsertAll(items.ConvertAll(GetRecordData),
                fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static Task<int> InsertAllAsync(IOrm orm, IList<RoleMemberHistory> items,
            IEnumerable<RoleMemberHistoryFieldIndex> fieldIndexes)
        {
            return orm.InsertAllAsync(items.ConvertAll(GetRecordData),
                fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static int UpdateAll(IOrm orm, IList<RoleMemberHistory> items)
        {
            return UpdateAll(orm, items, null);
        }

        public static Task<int> UpdateAllAsync(IOrm orm, IList<RoleMemberHistory> items)
        {
            return UpdateAllAsync(orm, items, null);
        }

        /// <summary>
        /// Same shape as InsertAll: one RecordData per item, an optional field list, and the orm's
        /// count returned.
        /// </summary>
        public static int UpdateAll(IOrm orm, IList<RoleMemberHistory> items,
            IEnumerable<RoleMemberHistoryFieldIndex> fieldIndexes)
        {
            return orm.UpdateAll(items.ConvertAll(GetRecordData),
                fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static Task<int> UpdateAllAsync(IOrm orm, IList<RoleMemberHistory> items,
            IEnumerable<RoleMemberHistoryFieldIndex> fieldIndexes)
        {
            return orm.UpdateAllAsync(items.ConvertAll(GetRecordData),
                fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static int InsertOrUpdateAll(IOrm orm, IList<RoleMemberHistory> items)
        {
            return InsertOrUpdateAll(orm, items, null);
        }

        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<RoleMemberHistory> items)
        {
            return InsertOrUpdateAllAsync(orm, items, null);
        }

        /// <summary>
        /// Hands the whole list to a single orm.InsertOrUpdateAll call rather than calling
        /// InsertOrUpdate item by item.
        /// </summary>
        public static int InsertOrUpdateAll(IOrm orm, IList<RoleMemberHistory> items,
            IEnumerable<RoleMemberHistoryFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAll(items.ConvertAll(GetRecordData),
                fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<RoleMemberHistory> items,
            IEnumerable<RoleMemberHistoryFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAllAsync(items.ConvertAll(GetRecordData),
                fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>
        /// Takes no field list, since a delete needs only the records themselves.
        /// </summary>
        public static int DeleteAll(IOrm orm, IList<RoleMemberHistory> items)
        {
            return orm.DeleteAll(items.ConvertAll(GetRecordData));
        }

        public static Task<int> DeleteAllAsync(IOrm orm, IList<RoleMemberHistory> items)
        {
            return orm.DeleteAllAsync(items.ConvertAll(GetRecordData));
        }

        /// <summary>
        /// Used as a method group by NullableConvertAll, so the orm receives the enum's underlying
        /// int for each field.
        /// </summary>
        private static int CastFieldIndexToInt(RoleMemberHistoryFieldIndex index)
        {
            return (int)index;
        }

        /// <summary>
        /// Used as a method group by the bulk methods to pull each item's RecordData.
        /// </summary>
        private static RecordData GetRecordData(RoleMemberHistory item)
        {
            return item.RecordData;
        }
    }
}
