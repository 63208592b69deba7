/*
 * Extension and static methods that persist UserSite records through an IOrm. Each call passes the
 * item's RecordData to the orm and casts any UserSiteFieldIndex list to ints. Overloads without a
 * field list pass null, and each synchronous method has a Task-returning twin. Single-record calls
 * work on one item keyed by UserSiteId through SetKey and GetKey. The *All calls turn a list of
 * items into a RecordData array, and FindAll wraps each record read back into a UserSite with
 * UserSite.Create.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalneTor.Metadata;
using System.Threading.Tasks;

namespace FenlaNor.Central.Metadata
{
    public static class UserSiteOrm
    {
        /// <summary>
        /// Calls the five-argument Find with a null field list, which reaches the orm as null.
        /// </summary>
        public static bool Find(
            this UserSite item,
            IOrm orm,
            int userSiteId,
            bool mustBeFound)
        {
            return Find(item, orm, userSiteId, mustBeFound, null);
        }

        public static Task<bool> FindAsync(
            this UserSite item,
            IOrm orm,
            int userSiteId,
            bool mustBeFound)
        {
            return FindAsync(item, orm, userSiteId, mustBeFound, null);
        }

        /// <summary>
        /// Loads the record keyed userSiteId into item. The current key is saved first and put back
        /// only when Select returns false, so a miss leaves the item keyed as before. For example,
        /// with UserSiteId 5, a Find for 9 that matches nothing returns false and UserSiteId is 5
        /// again; a hit leaves it at 9. If Select throws, the restore is not reached and the key
        /// stays 9.
        /// </summary>
        public static bool Find(
            this UserSite item,
            IOrm orm,
            int userSiteId,
            bool mustBeFound,
            IEnumerable<UserSiteFieldIndex> fieldIndexes)
        {
            int savedUserSiteId;
            item.GetKey(out savedUserSiteId);
            item.SetKey(userSiteId);
            if (item.Select(orm, mustBeFound, fieldIndexes))
                return true;
            item.SetKey(savedUserSiteId);
            return false;
        }

        /// <summary>
        /// Same save, set, select and restore order as Find, but the key is put back only after the
        /// awaited SelectAsync completes with false. Until then the item already carries
        /// userSiteId, so other code reading it meanwhile sees the new key.
        /// </summary>
        public static async Task<bool> FindAsync(
            this UserSite item,
            IOrm orm,
            int userSiteId,
            bool mustBeFound,
            IEnumerable<UserSiteFieldIndex> fieldIndexes)
        {
            int savedUserSiteId;
            item.GetKey(out savedUserSiteId);
            item.SetKey(userSiteId);
            if (await item.SelectAsync(orm, mustBeFound, fieldIndexes))
                return true;
            item.SetKey(savedUserSiteId);
            return false;
        }

        /// <summary>
        /// Selects with a null field list, so the orm receives null rather than an empty list.
        /// </summary>
        public static bool Select(
            this UserSite item,
            IOrm orm,
            bool mustBeFound)
        {
            return Select(item, orm, mustBeFound, null);
        }

        public static Task<bool> SelectAsync(
            this UserSite item,
            IOrm orm,
            bool mustBeFound)
        {
            return SelectAsync(item, orm, mustBeFound, null);
        }

        /// <summary>
        /// Reads into item.RecordData the row for whatever key is already set on item, under the
        /// name "UserSite"; mustBeFound goes to the orm unchanged. The field list is wrapped
        /// lazily, so the enum values become ints only as the orm enumerates them.
        /// </summary>
        public static bool Select(
            this UserSite item,
            IOrm orm,
            bool mustBeFound,
            IEnumerable<UserSiteFieldIndex> fieldIndexes)
        {
            return orm.Select(
                item.RecordData,
                mustBeFound,
                "UserSite",
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Returns the orm's task directly; the field list is only wrapped here and is converted
        /// when the orm enumerates it.
        /// </summary>
        public static Task<bool> SelectAsync(
            this UserSite item,
            IOrm orm,
            bool mustBeFound,
            IEnumerable<UserSiteFieldIndex> fieldIndexes)
        {
            return orm.SelectAsync(
                item.RecordData,
                mustBeFound,
                "UserSite",
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static void AddNew(
            this UserSite item,
            IOrm orm)
        {
            AddNew(item, orm, null);
        }

        public static Task AddNewAsync(
            this UserSite item,
            IOrm orm)
        {
            return AddNewAsync(item, orm, null);
        }

        /// <summary>
        /// Passes item.RecordData and the optional field positions to orm.Insert; nothing is
        /// returned.
        /// </summary>
        public static void AddNew(
            this UserSite item,
            IOrm orm,
            IEnumerable<UserSiteFieldIndex> fieldIndexes)
        {
            orm.Insert(
                item.RecordData,
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Awaits InsertAsync so the returned Task finishes only when the orm's insert does.
        /// </summary>
        public static async Task AddNewAsync(
            this UserSite item,
            IOrm orm,
            IEnumerable<UserSiteFieldIndex> fieldIndexes)
        {
            await orm.InsertAsync(
                item.RecordData,
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static bool Update(
            this UserSite item,
            IOrm orm)
        {
            return Update(item, orm, null);
        }

        public static Task<bool> UpdateAsync(
            this UserSite item,
            IOrm orm)
        {
            return UpdateAsync(item, orm, null);
        }

        /// <summary>
        /// Passes item.RecordData and the field positions to orm.Update and returns its bool
        /// unchanged.
        /// </summary>
        public static bool Update(
            this UserSite item,
            IOrm orm,
            IEnumerable<UserSiteFieldIndex> fieldIndexes)
        {
            return orm.Update(
                item.RecordData,
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<bool> UpdateAsync(
            this UserSite item,
            IOrm orm,
            IEnumerable<UserSiteFieldIndex> fieldIndexes)
        {
            return orm.UpdateAsync(
                item.RecordData,
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static bool InsertOrUpdate(
            this UserSite item,
            IOrm orm)
        {
            return InsertOrUpdate(item, orm, null);
        }

        public static Task<bool> InsertOrUpdateAsync(
            this UserSite item,
            IOrm orm)
        {
            return InsertOrUpdateAsync(item, orm, null);
        }

        /// <summary>
        /// Same pattern as Update, using orm.InsertOrUpdate and returning its bool.
        /// </summary>
        public static bool InsertOrUpdate(
            this UserSite item,
            IOrm orm,
            IEnumerable<UserSiteFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdate(
                item.RecordData,
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<bool> InsertOrUpdateAsync(
            this UserSite item,
            IOrm orm,
            IEnumerable<UserSiteFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAsync(
                item.RecordData,
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Deletes using item.RecordData alone; mustSucceed goes to the orm untouched and no field
        /// list is involved.
        /// </summary>
        public static bool Delete(
            this UserSite item,
            IOrm orm,
            bool mustSucceed)
        {
            return orm.Delete(
                item.RecordData,
                mustSucceed);
        }

        public static Task<bool> DeleteAsync(
            this UserSite item,
            IOrm orm,
            bool mustSucceed)
        {
            return orm.DeleteAsync(
                item.RecordData,
                mustSucceed);
        }

        /// <summary>
        /// Deletes by key alone. A fresh UserSite carrying only userSiteId, set through SetKey, is
        /// passed to the instance Delete, so callers need not load the record first.
        /// </summary>
        public static bool Delete(
            IOrm orm,
            int userSiteId,
            bool mustSucceed)
        {
            var item = new UserSite();
            item.SetKey(userSiteId);
            return Delete(item, orm, mustSucceed);
        }

        /// <summary>
        /// Async twin of the key-only Delete; the new item is built and keyed synchronously before
        /// the orm's task is started.
        /// </summary>
        public static Task<bool> DeleteAsync(
            IOrm orm,
            int userSiteId,
            bool mustSucceed)
        {
            var item = new UserSite();
            item.SetKey(userSiteId);
            return DeleteAsync(item, orm, mustSucceed);
        }

        /// <summary>
        /// The key of a UserSite is its UserSiteId property alone; Find and the key-only Delete set
        /// it here.
        /// </summary>
        public static void SetKey(
            this UserSite item,
            int userSiteId)
        {
            item.UserSiteId = userSiteId;
        }

        /// <summary>
        /// Reports the key through an out parameter; Find uses it to remember the key before
        /// replacing it.
        /// </summary>
        public static void GetKey(
            this UserSite item,
            out int userSiteId)
        {
            userSiteId = item.UserSiteId;
        }

        /// <summary>
        /// Five-argument form that fixes distinct to false.
        /// </summary>
        public static UserSite[] FindAll(
            IOrm orm,
            IEnumerable<UserSiteFieldIndex> fieldIndexes,
            string sqlCondition,
            IEnumerable<UserSiteFieldIndex> orderByFieldIndexes,
            int topLimitCount)
        {
            return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        public static Task<UserSite[]> FindAllAsync(
            IOrm orm,
            IEnumerable<UserSiteFieldIndex> fieldIndexes,
            string sqlCondition,
            IEnumerable<UserSiteFieldIndex> orderByFieldIndexes,
            int topLimitCount)
        {
            return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        /// <summary>
        /// Reads records described by UserSiteMetadata.Invariant. Both index lists become int
        /// sequences or stay null, while sqlCondition, topLimitCount and distinct reach the orm
        /// unchanged. ConvertAll then calls UserSite.Create on every returned record and builds the
        /// array at once; if ReadAll returns null, Select throws ArgumentNullException.
        /// </summary>
        public static UserSite[] FindAll(
            IOrm orm,
            IEnumerable<UserSiteFieldIndex> fieldIndexes,
            string sqlCondition,
            IEnumerable<UserSiteFieldIndex> orderByFieldIndexes,
            int topLimitCount,
            bool distinct)
        {
            return Utilities.ConvertAll(
                orm.ReadAll(
                    UserSiteMetadata.Invariant,
                    Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt),
                    sqlCondition,
                    Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt),
                    topLimitCount,
                    distinct
                ),
                UserSite.Create
            );
        }

        /// <summary>
        /// Converts only after ReadAllAsync completes, the same way as FindAll.
        /// </summary>
        public static async Task<UserSite[]> FindAllAsync(
            IOrm orm,
            IEnumerable<UserSiteFieldIndex> fieldIndexes,
            string sqlCondition,
            IEnumerable<UserSiteFieldIndex> orderByFieldIndexes,
            int topLimitCount,
            bool distinct)
        {
            return Utilities.ConvertAll(
                await orm.ReadAllAsync(
                    UserSiteMetadata.Invariant,
                    Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt),
                    sqlCondition,
                    Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt),
                    topLimitCount,
                    distinct
                ),
                UserSite.Create
            );
        }

        public static int InsertAll(
            IOrm orm,
            IList<UserSite> items)
        {
            return InsertAll(orm, items, null);
        }

        public static Task<int> InsertAllAsync(
            IOrm orm,
            IList<UserSite> items)
        {
            return InsertAllAsync(orm, items, null);
        }

        /// <summary>
        /// Maps every item to its RecordData and builds the array before the orm is called, so a
        /// null list throws ArgumentNullException here. The orm's int result is returned as is.
        /// </summary>
        public static int InsertAll(
            IOrm orm,
            IList<UserSite> items,
            IEnumerable<UserSiteFieldIndex> fieldIndexes)
        {
            return orm.InsertAll(
                 Utilities.ConvertAll<UserSite, RecordData>(
                     items,
                     GetRecordData
                 ),
                 Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// The RecordData array is built synchronously before the orm's task exists, so a null list
        /// throws to the caller directly, not through the returned Task.
        /// </summary>
        public static Task<int> InsertAllAsync(
            IOrm orm,
            IList<UserSite> items,
            IEnumerable<UserSiteFieldIndex> fieldIndexes)
        {
            return orm.InsertAllAsync(
                 Utilities.ConvertAll<UserSite, RecordData>(
                     items,
                     GetRecordData
                 ),
                 Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static int UpdateAll(
            IOrm orm,
            IList<UserSite> items)
        {
            return UpdateAll(orm, items, null);
        }

        public static Task<int> UpdateAllAsync(
            IOrm orm,
            IList<UserSite> items)
        {
            return UpdateAllAsync(orm, items, null);
        }

        /// <summary>
        /// Same shape as InsertAll, forwarding to orm.UpdateAll.
        /// </summary>
        public static int UpdateAll(
            IOrm orm,
            IList<UserSite> items,
            IEnumerable<UserSiteFieldIndex> fieldIndexes)
        {
            return orm.UpdateAll(
                 Utilities.ConvertAll<UserSite, RecordData>(
                     items,
                     GetRecordData
                 ),
                 Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<int> UpdateAllAsync(
            IOrm orm,
            IList<UserSite> items,
            IEnumerable<UserSiteFieldIndex> fieldIndexes)
        {
            return orm.UpdateAllAsync(
                 Utilities.ConvertAll<UserSite, RecordData>(
                     items,
                     GetRecordData
                 ),
                 Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static int InsertOrUpdateAll(
            IOrm orm,
            IList<UserSite> items)
        {
            return InsertOrUpdateAll(orm, items, null);
        }

        public static Task<int> InsertOrUpdateAllAsync(
            IOrm orm,
            IList<UserSite> items)
        {
            return InsertOrUpdateAllAsync(orm, items, null);
        }

        /// <summary>
        /// Same shape as InsertAll, forwarding to orm.InsertOrUpdateAll.
        /// </summary>
        public static int InsertOrUpdateAll(
            IOrm orm,
            IList<UserSite> items,
            IEnumerable<UserSiteFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAll(
                 Utilities.ConvertAll<UserSite, RecordData>(
                     items,
                     GetRecordData
                 ),
                 Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<int> InsertOrUpdateAllAsync(
            IOrm orm,
            IList<UserSite> items,
            IEnumerable<UserSiteFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAllAsync(
                 Utilities.ConvertAll<UserSite, RecordData>(
                     items,
                     GetRecordData
                 ),
                 Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Takes no field list; every item's RecordData goes to orm.DeleteAll, and a null list
        /// throws before the orm is reached.
        /// </summary>
        public static int DeleteAll(
            IOrm orm,
            IList<UserSite> items)
        {
            return orm.DeleteAll(
                 Utilities.ConvertAll<UserSite, RecordData>(
                     items,
                     GetRecordData
                 ));
        }

        public static Task<int> DeleteAllAsync(
            IOrm orm,
            IList<UserSite> items)
        {
            return orm.DeleteAllAsync(
                 Utilities.ConvertAll<UserSite, RecordData>(
                     items,
                     GetRecordData
                 ));
        }

        /// <summary>
        /// Converter for field lists; for example, fldUserId becomes 1 and fldSiteReferenceId
        /// becomes 2.
        /// </summary>
        private static int CastFieldIndexToInt(UserSiteFieldIndex index)
        {
            return (int)index;
        }

        /// <summary>
        /// Converter handed to ConvertAll so the *All methods send the orm each item's RecordData.
        /// </summary>
        private static RecordData GetRecordData(UserSite item)
        {
            return item.RecordData;
        }
    }
}
