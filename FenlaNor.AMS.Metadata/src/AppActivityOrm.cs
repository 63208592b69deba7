/*
 * Extension and static helpers route every AppActivity persistence call through an IOrm.
 * Single-item calls hand IOrm the item's own RecordData, and enum field lists become int slot
 * positions through CastFieldIndexToInt. Bulk calls first project the item list onto their
 * RecordData objects with GetRecordData. Short overloads forward to the full ones with a null
 * field list, and each IOrm-facing operation has an Async form that passes the same arguments.
 * Find leans on GetKey, SetKey and Select in that order, while FindAll wraps each returned row
 * with AppActivity.Create against AppActivityMetadata.Invariant.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
    /// <summary>
    /// Extension helpers that map AppActivity operations onto IOrm. Enum field lists are turned
    /// into ints through NullableConvertAll. The overloads without a field list pass null through.
    /// </summary>
    public static class AppActivityOrm
    {
        #region Finders

        public static bool Find(this AppActivity item, IOrm orm, int appActivityId, bool mustBeFound)
        {
            // Passing null as the field list leaves the choice of columns to IOrm.
            return item.Find(orm, appActivityId, mustBeFound, null);
        }

        public static Task<bool> FindAsync(this AppActivity item, IOrm orm, int appActivityId, bool mustBeFound)
        {
            // Returns the inner task without awaiting it, so no extra state machine wraps this
            // call.
            return item.FindAsync(orm, appActivityId, mustBeFound, null);
        }

        /// <summary>
        /// Swaps in the requested key and selects. If nothing is returned, the previous key is put
        /// back so the item does not keep an id that was not found. On success the item holds the
        /// loaded row. If Select throws, the restore line is never reached and the new key stays
        /// set.
        /// </summary>
        public static bool Find(this AppActivity item, IOrm orm, int appActivityId, bool mustBeFound, IEnumerable<AppActivityFieldIndex> fieldIndexes)
        {
            // Holds the caller's current key so a miss can put it back.
            int prevAppActivityId;
            // Must run before SetKey, or the saved value would already be the new id.
            item.GetKey(out prevAppActivityId);
            // Select reads the key from the same RecordData, so this write is what aims the query
            // at appActivityId.
            item.SetKey(appActivityId);

            // mustBeFound is forwarded unchanged; what happens on a missing row with it set is
            // decided inside IOrm. Example: key 5, Find(orm, 9, false) with no row 9 gives false
            // and the key goes back to 5.
            if (item.Select(orm, mustBeFound, fieldIndexes))
            {
                return true;
            }

            // Reached only on a false result, so a successful find keeps the new key.
            item.SetKey(prevAppActivityId);
            return false;
        }

        /// <summary>
        /// Same key swap and restore as Find. The key is restored only when the awaited select
        /// returns false, not when it throws.
        /// </summary>
        public static async Task<bool> FindAsync(this AppActivity item, IOrm orm, int appActivityId, bool mustBeFound, IEnumerable<AppActivityFieldIndex> fieldIndexes)
        {
            int prevAppActivityId;
            item.GetKey(out prevAppActivityId);
            // The new key is set before the first await, so during the wait the item already
            // carries appActivityId.
            item.SetKey(appActivityId);

            if (await item.SelectAsync(orm, mustBeFound, fieldIndexes))
            {
                return true;
            }

            // Runs after the awaited select resolves to false, on whatever context the await
            // resumed on.
            item.SetKey(prevAppActivityId);
            return false;
        }

        public static bool Select(this AppActivity item, IOrm orm, bool mustBeFound)
        {
            // Null field list; IOrm decides what it means.
            return item.Select(orm, mustBeFound, null); 
        }

        public static Task<bool> SelectAsync(this AppActivity item, IOrm orm, bool mustBeFound)
        {
            return item.SelectAsync(orm, mustBeFound, null);
        }

        /// <summary>
        /// The literal "AppActivity" is passed to IOrm.Select alongside the record. Keep it in step
        /// with the async overload.
        /// </summary>
        public static bool Select(this AppActivity item, IOrm orm, bool mustBeFound, IEnumerable<AppActivityFieldIndex> fieldIndexes)
        {
            // The bool from IOrm is returned as is, and Find's key restore depends on it.
            return orm.Select(
                item.RecordData,
                mustBeFound,
                "AppActivity",
                fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static Task<bool> SelectAsync(this AppActivity item, IOrm orm, bool mustBeFound, IEnumerable<AppActivityFieldIndex> fieldIndexes)
        {
            // Not async, so an exception thrown while orm.SelectAsync starts reaches the caller
            // directly instead of inside the returned task.
            return orm.SelectAsync(
                            item.RecordData,
                            mustBeFound,
                            "AppActivity",
                            fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }
        #endregion

        #region Inserter

        public static void AddNew(this AppActivity item, IOrm orm)
        {
            // Null means no explicit field list for the insert.
            item.AddNew(orm, null);
        }

        public static Task AddNewAsync(this AppActivity item, IOrm orm)
        {
            return item.AddNewAsync(orm, null);
        }

        /// <summary>
        /// Inserts the wrapped record itself. Any values IOrm writes back to the record become
        /// visible on the item.
        /// </summary>
        public static void AddNew(this AppActivity item, IOrm orm, IEnumerable<AppActivityFieldIndex> fieldIndexes)
        {
            // There is no return value, so callers who need a result read it from the item after
            // the call.
            orm.Insert(
                    item.RecordData,
                    fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static async Task AddNewAsync(this AppActivity item, IOrm orm, IEnumerable<AppActivityFieldIndex> fieldIndexes)
        {
            // Unlike the other async helpers this one awaits, so exceptions from starting the
            // insert are captured in the returned task.
            await orm.InsertAsync(
                    item.RecordData,
                    fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        #endregion

        #region Updater

        public static bool Update(this AppActivity item, IOrm orm)
        {
            // Forwards with a null field list; the result is IOrm's bool.
            return item.Update(orm, null);
        }

        public static Task<bool> UpdateAsync(this AppActivity item, IOrm orm)
        {
            return item.UpdateAsync(orm, null);
        }

        public static bool Update(this AppActivity item, IOrm orm, IEnumerable<AppActivityFieldIndex> fieldIndexes)
        {
            // The key in RecordData is what IOrm has to match on, so change it with SetKey before
            // updating a different row.
            return orm.Update(
                        item.RecordData,
                        fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static Task<bool> UpdateAsync(this AppActivity item, IOrm orm, IEnumerable<AppActivityFieldIndex> fieldIndexes)
        {
            return orm.UpdateAsync(
                            item.RecordData,
                            fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        #endregion

        #region InsertOrUpdate

        public static bool InsertOrUpdate(this AppActivity item, IOrm orm)
        {
            // Same null forwarding as Update.
            return item.InsertOrUpdate(orm, null);
        }

        public static Task<bool> InsertOrUpdateAsync(this AppActivity item, IOrm orm)
        {
            return item.InsertOrUpdateAsync(orm, null);
        }

        public static bool InsertOrUpdate(this AppActivity item, IOrm orm, IEnumerable<AppActivityFieldIndex> fieldIndexes)
        {
            // The bool comes straight from IOrm; which branch ran is not reported separately.
            return orm.InsertOrUpdate(
                        item.RecordData,
                        fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static Task<bool> InsertOrUpdateAsync(this AppActivity item, IOrm orm, IEnumerable<AppActivityFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAsync(
                            item.RecordData,
                            fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }
        #endregion

        #region Delete

        public static bool Delete(this AppActivity item, IOrm orm, bool mustSucceed)
        {
            // The whole RecordData goes to IOrm, and mustSucceed is forwarded as given.
            return orm.Delete(item.RecordData, mustSucceed);
        }

        public static Task<bool> DeleteAsync(this AppActivity item, IOrm orm, bool mustSucceed)
        {
            return orm.DeleteAsync(item.RecordData, mustSucceed);
        }

        /// <summary>
        /// Builds a blank record with only the key set and deletes through it. No other column is
        /// read from the database first.
        /// </summary>
        public static bool Delete(IOrm orm, int appActivityId, bool mustSucceed)
        {
            // A fresh item built on AppActivityMetadata.Invariant, so it has the right record
            // shape.
            AppActivity temp = new AppActivity();
            // Only the key slot is written; every other slot keeps the value the new record
            // started with.
            temp.SetKey(appActivityId);
            // Goes through the instance Delete helper, so it takes the same IOrm path as deleting
            // a loaded item.
            return temp.Delete(orm, mustSucceed);
        }

        public static Task<bool> DeleteAsync(IOrm orm, int appActivityId, bool mustSucceed)
        {
            AppActivity temp = new AppActivity();
            temp.SetKey(appActivityId);
            // The temporary item is not awaited here; its RecordData stays referenced by the
            // pending IOrm call.
            return temp.DeleteAsync(orm, mustSucceed);
        }
        #endregion

        #region GetKey, SetKey

        public static void SetKey(this AppActivity item, int appActivityId)
        {
            // Writes the fldAppActivity slot through the typed property.
            item.AppActivityId = appActivityId;
        }
        
        public static void GetKey(this AppActivity item, out int appActivityId)
        {
            // The out form lets Find save the key without a temporary item.
            appActivityId = item.AppActivityId;
        }
        #endregion
        
        #region Finder

        /// <summary>
        /// Shorthand for the full overload with distinct set to false.
        /// </summary>
        public static AppActivity[] FindAll(
                        IOrm orm,
                        IEnumerable<AppActivityFieldIndex> fieldIndexes = null,
                        string sqlCondition = null,
                        IEnumerable<AppActivityFieldIndex> orderByFieldIndexes = null,
                        int topLimitCount = -1)
        {
            // topLimitCount defaults to -1 and is forwarded as is; its meaning is set by
            // IOrm.ReadAll.
            return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        /// <summary>
        /// Unlike FindAll, these parameters have no defaults, so every argument must be supplied.
        /// </summary>
        public static Task<AppActivity[]> FindAllAsync(
                            IOrm orm,
                            IEnumerable<AppActivityFieldIndex> fieldIndexes,
                            string sqlCondition,
                            IEnumerable<AppActivityFieldIndex> orderByFieldIndexes,
                            int topLimitCount)
        {
            return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }
        
        /// <summary>
        /// Both field lists go through the same cast, so order-by columns use the same slot
        /// positions as selected columns.
        /// </summary>
        public static AppActivity[] FindAll(
                        IOrm orm,
                        IEnumerable<AppActivityFieldIndex> fieldIndexes,
                        string sqlCondition,
                        IEnumerable<AppActivityFieldIndex> orderByFieldIndexes,
                        int topLimitCount,
                        bool distinct)
        {
            // Each returned RecordData is wrapped through Create, so every row passes the same
            // record check as a hand-built one.
            return orm.ReadAll(
                            AppActivityMetadata.Invariant,
                            fieldIndexes.NullableConvertAll(CastFieldIndexToInt),
                            sqlCondition,
                            orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt),
                            topLimitCount,
                            distinct).ConvertAll(AppActivity.Create);
        }

        public static async Task<AppActivity[]> FindAllAsync(
                                    IOrm orm,
                                    IEnumerable<AppActivityFieldIndex> fieldIndexes,
                                    string sqlCondition,
                                    IEnumerable<AppActivityFieldIndex> orderByFieldIndexes,
                                    int topLimitCount,
                                    bool distinct)
        {
            // The parentheses make ConvertAll run on the awaited array rather than on the Task.
            return (await orm.ReadAllAsync(
                            AppActivityMetadata.Invariant,
                            fieldIndexes.NullableConvertAll(CastFieldIndexToInt),
                            sqlCondition,
                            orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt),
                            topLimitCount,
                            distinct)).ConvertAll(AppActivity.Create);
        }
        #endregion

        #region InserterAll

        /// <summary>
        /// Bulk operations pass each item's own RecordData, not copies. The int result is whatever
        /// IOrm returns.
        /// </summary>
        public static int InsertAll(IOrm orm, IList<AppActivity> items)
        {
            return InsertAll(orm, items, null);
        }

        public static Task<int> InsertAllAsync(IOrm orm, IList<AppActivity> items)
        {
            // Null field list, as in InsertAll.
            return InsertAllAsync(orm, items, null);
        }

        public static int InsertAll(IOrm orm, IList<AppActivity> items, IEnumerable<AppActivityFieldIndex> fieldIndexes)
        {
            // The projection holds the items' own RecordData objects, so any values IOrm writes
            // during the insert appear on the items.
            return orm.InsertAll(
                            items.ConvertAll(GetRecordData),
                            fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static Task<int> InsertAllAsync(IOrm orm, IList<AppActivity> items, IEnumerable<AppActivityFieldIndex> fieldIndexes)
        {
            return orm.InsertAllAsync(
                            items.ConvertAll(GetRecordData),
                            fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }
        #endregion

        #region UpdaterAll

        public static int UpdateAll(IOrm orm, IList<AppActivity> items)
        {
            // Forwards with a null field list.
            return UpdateAll(orm, items, null);
        }

        public static Task<int> UpdateAllAsync(IOrm orm, IList<AppActivity> items)
        {
            return UpdateAllAsync(orm, items, null);
        }

        public static int UpdateAll(IOrm orm, IList<AppActivity> items, IEnumerable<AppActivityFieldIndex> fieldIndexes)
        {
            // The returned count comes from IOrm without change.
            return orm.UpdateAll(
                items.ConvertAll(GetRecordData),
                fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static Task<int> UpdateAllAsync(IOrm orm, IList<AppActivity> items, IEnumerable<AppActivityFieldIndex> fieldIndexes)
        {
            return orm.UpdateAllAsync(
                            items.ConvertAll(GetRecordData),
                            fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }
        #endregion

        #region InsertOrUpdateAll

        public static int InsertOrUpdateAll(IOrm orm, IList<AppActivity> items)
        {
            // Forwards with a null field list.
            return InsertOrUpdateAll(orm, items, null);
        }

        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<AppActivity> items)
        {
            return InsertOrUpdateAllAsync(orm, items, null);
        }

        public static int InsertOrUpdateAll(IOrm orm, IList<AppActivity> items, IEnumerable<AppActivityFieldIndex> fieldIndexes)
        {
            // The projection is built before IOrm is called, so items added to the list afterwards
            // are not included.
            return orm.InsertOrUpdateAll(
                items.ConvertAll(GetRecordData),
                fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<AppActivity> items, IEnumerable<AppActivityFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAllAsync(
                            items.ConvertAll(GetRecordData),
                            fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }
        #endregion

        #region DeleteAll

        /// <summary>
        /// Only the RecordData of each item is passed. IOrm decides which rows match.
        /// </summary>
        public static int DeleteAll(IOrm orm, IList<AppActivity> items)
        {
            // There is no field-list overload here, since only the records are passed.
            return orm.DeleteAll(items.ConvertAll(GetRecordData));
        }

        public static Task<int> DeleteAllAsync(IOrm orm, IList<AppActivity> items)
        {
            // Returns IOrm's task directly, as the other bulk async helpers do.
            return orm.DeleteAllAsync(items.ConvertAll(GetRecordData));
        }
        #endregion

        #region Privates

        /// <summary>
        /// A plain cast. It is correct only while enum values equal the field positions in the
        /// metadata.
        /// </summary>
        private static int CastFieldIndexToInt(AppActivityFieldIndex index)
        {
            // Example: fldDeviceType is the seventh entry in AppActivityMetadata.GetFields, at
            // position 6, so this cast must give 6 for that value.
            return (int) index;
        }

        private static RecordData GetRecordData(AppActivity item)
        {
            // Used as a method group by ConvertAll in the bulk helpers, so no lambda is needed
            // there.
            return item.RecordData;
        }
        #endregion
    }
}
