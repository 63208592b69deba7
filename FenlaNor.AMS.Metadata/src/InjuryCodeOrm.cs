/*
 * Maps InjuryCode objects to database operations through an IOrm, as extension methods and static
 * helpers. Every single-item call hands the item's RecordData to the matching IOrm method, and
 * every list call first turns the items into a list of RecordData. Field-index enumerables are
 * cast to int lists before they reach the orm, and the shorter overloads pass null in their place.
 * Each operation has a synchronous and an async form with the same arguments and the same flow.
 * Find and FindAsync are the only methods that change the item's key and then restore it on a
 * miss.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
    public static class InjuryCodeOrm
    {
        /// <summary>
        /// Passes a null field-index list to the full Find overload.
        /// </summary>
        public static bool Find(this InjuryCode item, IOrm orm, int injuryCodeId, bool mustBeFound)
        {
            return item.Find(orm, injuryCodeId, mustBeFound, null);
        }

        public static Task<bool> FindAsync(this InjuryCode item, IOrm orm, int injuryCodeId, bool mustBeFound)
        {
            return item.FindAsync(orm, injuryCodeId, mustBeFound, null);
        }

        /// <summary>
        /// Saves the current key, sets the requested key, then runs Select, which looks the row up
        /// by the key now on the item. The old key is put back only when Select returns false, so a
        /// miss leaves the key as it was. For example, an item with key 5 asked to find 12 keeps 12
        /// when Select returns true, and goes back to 5 when Select returns false. GetKey must run
        /// before SetKey, or the old key would be lost.
        /// </summary>
        public static bool Find(this InjuryCode item, IOrm orm, int injuryCodeId, bool mustBeFound, IEnumerable<InjuryCodeFieldIndex> fieldIndexes)
        {
            GetKey(item, out int _injuryCodeId);
            SetKey(item, injuryCodeId);
            if (item.Select(orm, mustBeFound, fieldIndexes) == true)
                return true;
            SetKey(item, _injuryCodeId);
            return false;
        }

        /// <summary>
        /// Follows the same steps as Find, but awaits SelectAsync before deciding whether to put
        /// back the saved key.
        /// </summary>
        public static async Task<bool> FindAsync(this InjuryCode item, IOrm orm, int injuryCodeId, bool mustBeFound, IEnumerable<InjuryCodeFieldIndex> fieldIndexes)
        {
            GetKey(item, out int _injuryCodeId);
            SetKey(item, injuryCodeId);
            if (await item.SelectAsync(orm, mustBeFound, fieldIndexes) == true)
                return true;
            SetKey(item, _injuryCodeId);
            return false;
        }

        public static bool Select(this InjuryCode item, IOrm orm, bool mustBeFound)
        {
            return item.Select(orm, mustBeFound, null);
        }

        public static Task<bool> SelectAsync(this InjuryCode item, IOrm orm, bool mustBeFound)
        {
            return item.SelectAsync(orm, mustBeFound, null);
        }

        /// <summary>
        /// The row is chosen by the key already on the item, with the table name passed as the
        /// literal "InjuryCode". The bool returned is whatever the orm's Select reports.
        /// </summary>
        public static bool Select(this InjuryCode item, IOrm orm, bool mustBeFound, IEnumerable<InjuryCodeFieldIndex> fieldIndexes)
        {
            return orm.Select(item.RecordData, mustBeFound, "InjuryCode", fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static Task<bool> SelectAsync(this InjuryCode item, IOrm orm, bool mustBeFound, IEnumerable<InjuryCodeFieldIndex> fieldIndexes)
        {
            return orm.SelectAsync(item.RecordData, mustBeFound, "InjuryCode", fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static void AddNew(this InjuryCode item, IOrm orm)
        {
            item.AddNew(orm, null);
        }

        public static Task AddNewAsync(this InjuryCode item, IOrm orm)
        {
            return item.AddNewAsync(orm, null);
        }

        /// <summary>
        /// Inserts the item's RecordData, optionally limited to the given fields, and returns no
        /// result to the caller.
        /// </summary>
        public static void AddNew(this InjuryCode item, IOrm orm, IEnumerable<InjuryCodeFieldIndex> fieldIndexes)
        {
            orm.Insert(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static async Task AddNewAsync(this InjuryCode item, IOrm orm, IEnumerable<InjuryCodeFieldIndex> fieldIndexes)
        {
            await orm.InsertAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static bool Update(this InjuryCode item, IOrm orm)
        {
            return item.Update(orm, null);
        }

        public static Task<bool> UpdateAsync(this InjuryCode item, IOrm orm)
        {
            return item.UpdateAsync(orm, null);
        }

        /// <summary>
        /// Writes the item's RecordData through the orm and returns the orm's bool result.
        /// </summary>
        public static bool Update(this InjuryCode item, IOrm orm, IEnumerable<InjuryCodeFieldIndex> fieldIndexes)
        {
            return orm.Update(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static Task<bool> UpdateAsync(this InjuryCode item, IOrm orm, IEnumerable<InjuryCodeFieldIndex> fieldIndexes)
        {
            return orm.UpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static bool InsertOrUpdate(this InjuryCode item, IOrm orm)
        {
            return item.InsertOrUpdate(orm, null);
        }

        public static Task<bool> InsertOrUpdateAsync(this InjuryCode item, IOrm orm)
        {
            return item.InsertOrUpdateAsync(orm, null);
        }

        /// <summary>
        /// Leaves the choice between insert and update to the orm's InsertOrUpdate, and returns its
        /// bool.
        /// </summary>
        public static bool InsertOrUpdate(this InjuryCode item, IOrm orm, IEnumerable<InjuryCodeFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdate(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static Task<bool> InsertOrUpdateAsync(this InjuryCode item, IOrm orm, IEnumerable<InjuryCodeFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>
        /// Deletes by the item's RecordData. mustSucceed is passed through unchanged to the orm.
        /// </summary>
        public static bool Delete(this InjuryCode item, IOrm orm, bool mustSucceed)
        {
            return orm.Delete(item.RecordData, mustSucceed);
        }

        public static Task<bool> DeleteAsync(this InjuryCode item, IOrm orm, bool mustSucceed)
        {
            return orm.DeleteAsync(item.RecordData, mustSucceed);
        }

        /// <summary>
        /// Not an extension method: it builds a fresh InjuryCode that carries only the given key
        /// and deletes through the instance overload.
        /// </summary>
        public static bool Delete(IOrm orm, int injuryCodeId, bool mustSucceed)
        {
            var item = new InjuryCode();
            item.SetKey(injuryCodeId);
            return item.Delete(orm, mustSucceed);
        }

        public static Task<bool> DeleteAsync(IOrm orm, int injuryCodeId, bool mustSucceed)
        {
            var item = new InjuryCode();
            item.SetKey(injuryCodeId);
            return item.DeleteAsync(orm, mustSucceed);
        }

        /// <summary>
        /// InjuryCodeId is the only key column. Find pairs SetKey with GetKey to swap the key in
        /// and out.
        /// </summary>
        public static void SetKey(this InjuryCode item, int injuryCodeId)
        {
            item.InjuryCodeId = injuryCodeId;
        }

        public static void GetKey(this InjuryCode item, out int injuryCodeId)
        {
            injuryCodeId = item.InjuryCodeId;
        }

        /// <summary>
        /// Every argument except orm has a default, and distinct is fixed to false.
        /// </summary>
        public static InjuryCode[] FindAll(IOrm orm, IEnumerable<InjuryCodeFieldIndex> fieldIndexes = null, string sqlCondition = null, IEnumerable<InjuryCodeFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1)
        {
            return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        /// <summary>
        /// Unlike the synchronous form, this overload has no default values, so all five arguments
        /// must be supplied.
        /// </summary>
        public static Task<InjuryCode[]> FindAllAsync(IOrm orm, IEnumerable<InjuryCodeFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<InjuryCodeFieldIndex> orderByFieldIndexes, int topLimitCount)
        {
            return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        /// <summary>
        /// Reads records using InjuryCodeMetadata.Invariant, converting both the selected and the
        /// order-by field indexes to ints. Each returned record becomes an item through
        /// InjuryCode.Create.
        /// </summary>
        public static InjuryCode[] FindAll(IOrm orm, IEnumerable<InjuryCodeFieldIndex> fieldIndexes, string sqlCondition
            , IEnumerable<InjuryCodeFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            return orm.ReadAll(InjuryCodeMetadata.Invariant, fieldIndexes.NullableConvertAll(CastFieldIndexToInt), sqlCondition
                , orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt), topLimitCount, distinct).ConvertAll(InjuryCode.Create);
        }

        /// <summary>
        /// The orm result is awaited first and then converted into InjuryCode items, in the same
        /// way as FindAll.
        /// </summary>
        public static async Task<InjuryCode[]> FindAllAsync(IOrm orm, IEnumerable<InjuryCodeFieldIndex> fieldIndexes, string sqlCondition
            , IEnumerable<InjuryCodeFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            var orm_result = await orm.ReadAllAsync(InjuryCodeMetadata.Invariant, fieldIndexes.NullableConvertAll(CastFieldIndexToInt), sqlCondition
                                                    , orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt), topLimitCount, distinct);
            return orm_result.ConvertAll(InjuryCode.Create);
        }

        public static int InsertAll(IOrm orm, IList<InjuryCode> items)
        {
            return InsertAll(orm, items, null);
        }

        public static Task<int> InsertAllAsync(IOrm orm, IList<InjuryCode> items)
        {
            return InsertAllAsync(orm, items, null);
        }

        /// <summary>
        /// Converts the items to their RecordData in list order and returns whatever count the
        /// orm's InsertAll returns.
        /// </summary>
        public static int InsertAll(IOrm orm, IList<InjuryCode> items, IEnumerable<InjuryCodeFieldIndex> fieldIndexes)
        {
            return orm.InsertAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static Task<int> InsertAllAsync(IOrm orm, IList<InjuryCode> items, IEnumerable<InjuryCodeFieldIndex> fieldIndexes)
        {
            return orm.InsertAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static int UpdateAll(IOrm orm, IList<InjuryCode> items)
        {
            return UpdateAll(orm, items, null);
        }

        public static Task<int> UpdateAllAsync(IOrm orm, IList<InjuryCode> items)
        {
            return UpdateAllAsync(orm, items, null);
        }

        public static int UpdateAll(IOrm orm, IList<InjuryCode> items, IEnumerable<InjuryCodeFieldIndex> fieldIndexes)
        {
            return orm.UpdateAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static Task<int> UpdateAllAsync(IOrm orm, IList<InjuryCode> items, IEnumerable<InjuryCodeFieldIndex> fieldIndexes)
        {
            return orm.UpdateAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static int InsertOrUpdateAll(IOrm orm, IList<InjuryCode> items)
        {
            return InsertOrUpdateAll(orm, items, null);
        }

        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<InjuryCode> items)
        {
            return InsertOrUpdateAllAsync(orm, items, null);
        }

        public static int InsertOrUpdateAll(IOrm orm, IList<InjuryCode> items, IEnumerable<InjuryCodeFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<InjuryCode> items, IEnumerable<InjuryCodeFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>
        /// Takes no field-index list, since deletes pass only the records.
        /// </summary>
        public static int DeleteAll(IOrm orm, IList<InjuryCode> items)
        {
            return orm.DeleteAll(items.ConvertAll(GetRecordData));
        }

        public static Task<int> DeleteAllAsync(IOrm orm, IList<InjuryCode> items)
        {
            return orm.DeleteAllAsync(items.ConvertAll(GetRecordData));
        }

        /// <summary>
        /// Converts one field index to the int form that the orm's field lists use.
        /// </summary>
        private static int CastFieldIndexToInt(InjuryCodeFieldIndex index)
        {
            return (int)index;
        }

        /// <summary>
        /// Lets ConvertAll turn a list of items into a list of their RecordData.
        /// </summary>
        private static RecordData GetRecordData(InjuryCode item)
        {
            return item.RecordData;
        }
    }
}
