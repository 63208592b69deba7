/*
 * Extension and static methods that save and load SCLevel records through an IOrm. Each method
 * unwraps the record's RecordData and hands it to the matching ORM call, along with either the
 * table name "SCLevel" or SCLevelMetadata.Invariant. Most operations come as a sync and async
 * pair, and as a short overload that forwards null field indexes to a longer one.
 * SCLevelFieldIndex lists become plain ints through CastFieldIndexToInt, and item lists are
 * unwrapped by GetRecordData. SetKey and GetKey read and write LevelId, which Find and the static
 * Delete use to pick the row.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DalneTor.Core;
using DalneTor.Utilities;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
    public static class SCLevelOrm
    {
        /// <summary>
        /// Short overload that passes null as the field index list to the full Find; Select,
        /// AddNew, Update, InsertOrUpdate and the *All methods forward their short forms the same
        /// way.
        /// </summary>
        public static bool Find(this SCLevel item, IOrm orm, int levelId, bool mustBeFound)
        {
            return Find(item, orm, levelId, mustBeFound, null);
        }

        public static async Task<bool> FindAsync(this SCLevel item, IOrm orm, int levelId, bool mustBeFound)
        {
            return await FindAsync(item, orm, levelId, mustBeFound, null);
        }

        /// <summary>
        /// Saves the current key, puts levelId in its place and selects, writing the saved key back
        /// only on a false result. For example, an item with LevelId 5 searched for 9 and not found
        /// ends with LevelId 5 again, while a hit leaves it at 9. If Select throws instead of
        /// returning, LevelId stays at the requested value.
        /// </summary>
        public static bool Find(this SCLevel item, IOrm orm, int levelId, bool mustBeFound, IEnumerable<SCLevelFieldIndex> fieldIndexes)
        {
            int savedLevelId;
            GetKey(item, out savedLevelId);
            SetKey(item, levelId);
            if (Select(item, orm, mustBeFound, fieldIndexes)) return true;
            SetKey(item, savedLevelId);
            return false;
        }

        /// <summary>
        /// Same save, set, select and restore sequence as Find, awaiting SelectAsync before
        /// deciding whether to put the old key back.
        /// </summary>
        public static async Task<bool> FindAsync(this SCLevel item, IOrm orm, int levelId, bool mustBeFound, IEnumerable<SCLevelFieldIndex> fieldIndexes)
        {
            int savedLevelId;
            GetKey(item, out savedLevelId);
            SetKey(item, levelId);
            if (await SelectAsync(item, orm, mustBeFound, fieldIndexes)) return true;
            SetKey(item, savedLevelId);
            return false;
        }

        public static bool Select(this SCLevel item, IOrm orm, bool mustBeFound)
        {
            return Select(item, orm, mustBeFound, null);
        }

        public static async Task<bool> SelectAsync(this SCLevel item, IOrm orm, bool mustBeFound)
        {
            return await SelectAsync(item, orm, mustBeFound, null);
        }

        /// <summary>
        /// Reads by whatever key the item already holds, passing the table name "SCLevel" and the
        /// item's own RecordData object, so the ORM works on this item's data rather than a copy.
        /// </summary>
        public static bool Select(this SCLevel item, IOrm orm, bool mustBeFound, IEnumerable<SCLevelFieldIndex> fieldIndexes)
        {
            return orm.Select(item.RecordData, mustBeFound, "SCLevel", fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static async Task<bool> SelectAsync(this SCLevel item, IOrm orm, bool mustBeFound, IEnumerable<SCLevelFieldIndex> fieldIndexes)
        {
            return await orm.SelectAsync(item.RecordData, mustBeFound, "SCLevel", fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static void AddNew(this SCLevel item, IOrm orm)
        {
            AddNew(item, orm, null);
        }

        public static async Task AddNewAsync(this SCLevel item, IOrm orm)
        {
            await AddNewAsync(item, orm, null);
        }

        /// <summary>
        /// Insert receives the item's RecordData itself, so any value the ORM sets on it shows
        /// through this item's properties afterwards.
        /// </summary>
        public static void AddNew(this SCLevel item, IOrm orm, IEnumerable<SCLevelFieldIndex> fieldIndexes)
        {
            orm.Insert(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static async Task AddNewAsync(this SCLevel item, IOrm orm, IEnumerable<SCLevelFieldIndex> fieldIndexes)
        {
            await orm.InsertAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static bool Update(this SCLevel item, IOrm orm)
        {
            return Update(item, orm, null);
        }

        public static async Task<bool> UpdateAsync(this SCLevel item, IOrm orm)
        {
            return await UpdateAsync(item, orm, null);
        }

        /// <summary>
        /// Returns the ORM's bool unchanged; Update and InsertOrUpdate add no logic of their own.
        /// </summary>
        public static bool Update(this SCLevel item, IOrm orm, IEnumerable<SCLevelFieldIndex> fieldIndexes)
        {
            return orm.Update(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static async Task<bool> UpdateAsync(this SCLevel item, IOrm orm, IEnumerable<SCLevelFieldIndex> fieldIndexes)
        {
            return await orm.UpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static bool InsertOrUpdate(this SCLevel item, IOrm orm)
        {
            return InsertOrUpdate(item, orm, null);
        }

        public static async Task<bool> InsertOrUpdateAsync(this SCLevel item, IOrm orm)
        {
            return await InsertOrUpdateAsync(item, orm, null);
        }

        public static bool InsertOrUpdate(this SCLevel item, IOrm orm, IEnumerable<SCLevelFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdate(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static async Task<bool> InsertOrUpdateAsync(this SCLevel item, IOrm orm, IEnumerable<SCLevelFieldIndex> fieldIndexes)
        {
            return await orm.InsertOrUpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>
        /// No field list here; the whole RecordData and the mustSucceed flag go to the ORM as
        /// given.
        /// </summary>
        public static bool Delete(this SCLevel item, IOrm orm, bool mustSucceed)
        {
            return orm.Delete(item.RecordData, mustSucceed);
        }

        public static async Task<bool> DeleteAsync(this SCLevel item, IOrm orm, bool mustSucceed)
        {
            return await orm.DeleteAsync(item.RecordData, mustSucceed);
        }

        /// <summary>
        /// Builds a throwaway SCLevel in which only LevelId is set, while the other fields keep the
        /// values a new RecordData gets from SCLevelMetadata.Invariant. This lets a row be deleted
        /// by key without loading it first.
        /// </summary>
        public static bool Delete(IOrm orm, int levelId, bool mustSucceed)
        {
            var item = new SCLevel();
            SetKey(item, levelId);
            return Delete(item, orm, mustSucceed);
        }

        public static async Task<bool> DeleteAsync(IOrm orm, int levelId, bool mustSucceed)
        {
            var item = new SCLevel();
            SetKey(item, levelId);
            return await DeleteAsync(item, orm, mustSucceed);
        }

        /// <summary>
        /// These helpers treat LevelId as the record's whole key, so one int is all Find and the
        /// static Delete need to target a row.
        /// </summary>
        public static void SetKey(this SCLevel item, int levelId)
        {
            item.LevelId = levelId;
        }

        public static void GetKey(this SCLevel item, out int levelId)
        {
            levelId = item.LevelId;
        }

        /// <summary>
        /// Sync form with defaults: no field list, no condition, no ordering, a topLimitCount of -1
        /// and distinct set to false go to the full overload. The async counterpart below has no
        /// defaults, so callers must pass every argument.
        /// </summary>
        public static SCLevel[] FindAll(IOrm orm, IEnumerable<SCLevelFieldIndex> fieldIndexes = null, string sqlCondition = null, IEnumerable<SCLevelFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1)
        {
            return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        public static async Task<SCLevel[]> FindAllAsync(IOrm orm, IEnumerable<SCLevelFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<SCLevelFieldIndex> orderByFieldIndexes, int topLimitCount)
        {
            return await FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        /// <summary>
        /// Reads with SCLevelMetadata.Invariant rather than a table name, then wraps each returned
        /// RecordData with SCLevel.Create, whose constructor checks it against that same metadata.
        /// sqlCondition is passed through as given.
        /// </summary>
        public static SCLevel[] FindAll(IOrm orm, IEnumerable<SCLevelFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<SCLevelFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            return orm.ReadAll(SCLevelMetadata.Invariant, fieldIndexes.NullableConvertAll(CastFieldIndexToInt), sqlCondition, orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt), topLimitCount, distinct).ConvertAll(SCLevel.Create);
        }

        public static async Task<SCLevel[]> FindAllAsync(IOrm orm, IEnumerable<SCLevelFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<SCLevelFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            // The await is parenthesised so that ConvertAll runs on the read result and not on the
            // Task.
            return (await orm.ReadAllAsync(SCLevelMetadata.Invariant, fieldIndexes.NullableConvertAll(CastFieldIndexToInt), sqlCondition, orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt), topLimitCount, distinct)).ConvertAll(SCLevel.Create);
        }

        public static int InsertAll(IOrm orm, IList<SCLevel> items)
        {
            return InsertAll(orm, items, null);
        }

        public static async Task<int> InsertAllAsync(IOrm orm, IList<SCLevel> items)
        {
            return await InsertAllAsync(orm, items, null);
        }

        /// <summary>
        /// The *All methods unwrap each item to its own RecordData and return the ORM's int
        /// unchanged.
        /// </summary>
        public static int InsertAll(IOrm orm, IList<SCLevel> items, IEnumerable<SCLevelFieldIndex> fieldIndexes)
        {
            return orm.InsertAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static async Task<int> InsertAllAsync(IOrm orm, IList<SCLevel> items, IEnumerable<SCLevelFieldIndex> fieldIndexes)
        {
            return await orm.InsertAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static int UpdateAll(IOrm orm, IList<SCLevel> items)
        {
            return UpdateAll(orm, items, null);
        }

        public static async Task<int> UpdateAllAsync(IOrm orm, IList<SCLevel> items)
        {
            return await UpdateAllAsync(orm, items, null);
        }

        public static int UpdateAll(IOrm orm, IList<SCLevel> items, IEnumerable<SCLevelFieldIndex> fieldIndexes)
        {
            return orm.UpdateAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static async Task<int> UpdateAllAsync(IOrm orm, IList<SCLevel> items, IEnumerable<SCLevelFieldIndex> fieldIndexes)
        {
            return await orm.UpdateAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static int InsertOrUpdateAll(IOrm orm, IList<SCLevel> items)
        {
            return InsertOrUpdateAll(orm, items, null);
        }

        public static async Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<SCLevel> items)
        {
            return await InsertOrUpdateAllAsync(orm, items, null);
        }

        public static int InsertOrUpdateAll(IOrm orm, IList<SCLevel> items, IEnumerable<SCLevelFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static async Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<SCLevel> items, IEnumerable<SCLevelFieldIndex> fieldIndexes)
        {
            return await orm.InsertOrUpdateAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static int DeleteAll(IOrm orm, IList<SCLevel> items)
        {
            return orm.DeleteAll(items.ConvertAll(GetRecordData));
        }

        public static async Task<int> DeleteAllAsync(IOrm orm, IList<SCLevel> items)
        {
            return await orm.DeleteAllAsync(items.ConvertAll(GetRecordData));
        }

        /// <summary>
        /// Enum-to-int step used with NullableConvertAll, so the ORM receives the underlying
        /// integer of each SCLevelFieldIndex value.
        /// </summary>
        private static int CastFieldIndexToInt(SCLevelFieldIndex index)
        {
            return (int)index;
        }

        /// <summary>
        /// Method group for ConvertAll that returns the wrapped RecordData itself, so batch calls
        /// act on the items' own data.
        /// </summary>
        private static RecordData GetRecordData(SCLevel item)
        {
            return item.RecordData;
        }
    }
}
