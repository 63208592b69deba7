/*
 * Maps RepLevel records onto IOrm calls for lookup, insert, update, insert-or-update, delete and
 * bulk reads and writes, each in a blocking and a Task-returning form. Every call hands the orm
 * the record's RecordData together with either the table name "RepLevel" or
 * RepLevelMetadata.Invariant. RepLevelFieldIndex lists are turned into int lists through
 * CastFieldIndexToInt before they reach the orm. Shorter overloads forward null as the field index
 * list to the full overload. Find and FindAsync write the requested key into the item before
 * selecting and put the previous key back when the select returns false. Bulk methods turn
 * RepLevel lists into RecordData lists through GetRecordData.
 */
namespace DalneTor.GameAnalysis.Metadata
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using DalneTor.Metadata;

    // Database interface methods for RepLevel.

    public static class RepLevelOrm
    {
        // Database Find methods also include a parameter list version with and without the field index list.

        public static bool Find(this RepLevel item, IOrm orm, int repLevelId, bool mustBeFound)
        {
            // Forwards null as the field index list; the full overload passes it through
            // NullableConvertAll like any other list.
            return Find(item, orm, repLevelId, mustBeFound, null);
        }

        public static System.Threading.Tasks.Task<bool> FindAsync(this RepLevel item, IOrm orm, int repLevelId, bool mustBeFound)
        {
            return FindAsync(item, orm, repLevelId, mustBeFound, null);
        }

        public static bool Find(this RepLevel item, IOrm orm, int repLevelId, bool mustBeFound, IEnumerable<RepLevelFieldIndex> fieldIndexes)
        {
            int recordKeyValue;

            // The current key is saved first so a failed lookup can undo the change; without it
            // the item would keep repLevelId after a miss.
            GetKey(item, out recordKeyValue);
            // Select reads by whatever key is already in the record, so the requested id must be
            // written before the call.
            SetKey(item, repLevelId);

            // On true the key stays at repLevelId and the item holds what the select read.
            if (Select(item, orm, mustBeFound, fieldIndexes))
            {
                return true;
            }

            // Example: an item with key 5 asked for id 9, where the select returns false, ends
            // with key 5 again; only the key is restored, and other fields stay as Select left
            // them.
            SetKey(item, recordKeyValue);

            return false;
        }

        public static async System.Threading.Tasks.Task<bool> FindAsync(this RepLevel item, IOrm orm, int repLevelId, bool mustBeFound, IEnumerable<RepLevelFieldIndex> fieldIndexes)
        {
            int savedRepLevelId;

            // Same save, set and restore sequence as Find, split around an await.
            GetKey(item, out savedRepLevelId);
            SetKey(item, repLevelId);

            // The restore below runs only after the asynchronous select has completed, and until
            // then the item's key is repLevelId.
            if (await SelectAsync(item, orm, mustBeFound, fieldIndexes))
            {
                return true;
            }

            SetKey(item, savedRepLevelId);

            return false;
        }

        // Database Select methods also include a parameter list version with and without the field index list.

        public static bool Select(this RepLevel item, IOrm orm, bool mustBeFound)
        {
            return Select(item, orm, mustBeFound, null);
        }

        public static System.Threading.Tasks.Task<bool> SelectAsync(this RepLevel item, IOrm orm, bool mustBeFound)
        {
            return SelectAsync(item, orm, mustBeFound, null);
        }

        public static bool Select(this RepLevel item, IOrm orm, bool mustBeFound, IEnumerable<RepLevelFieldIndex> fieldIndexes)
        {
            // mustBeFound goes to the orm unchanged, and the orm's result is returned as is; the
            // table is named by the literal "RepLevel".
            return orm.Select(item.RecordData, mustBeFound, "RepLevel", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static System.Threading.Tasks.Task<bool> SelectAsync(this RepLevel item, IOrm orm, bool mustBeFound, IEnumerable<RepLevelFieldIndex> fieldIndexes)
        {
            // Returns the orm's task directly, so this method adds no await of its own.
            return orm.SelectAsync(item.RecordData, mustBeFound, "RepLevel", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        // Database Insert methods also include a parameter list version with and without the field index list.

        public static void AddNew(this RepLevel item, IOrm orm)
        {
            AddNew(item, orm, null);
        }

        public static System.Threading.Tasks.Task AddNewAsync(this RepLevel item, IOrm orm)
        {
            return AddNewAsync(item, orm, null);
        }

        public static void AddNew(this RepLevel item, IOrm orm, IEnumerable<RepLevelFieldIndex> fieldIndexes)
        {
            // The whole RecordData goes to the orm along with the converted field index list.
            orm.Insert(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static async System.Threading.Tasks.Task AddNewAsync(this RepLevel item, IOrm orm, IEnumerable<RepLevelFieldIndex> fieldIndexes)
        {
            // This wrapper awaits rather than returning the orm's task, so its task completes only
            // after InsertAsync does.
            await orm.InsertAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        // Database Update methods also include a parameter list version with and without the field index list.

        public static bool Update(this RepLevel item, IOrm orm)
        {
            return Update(item, orm, null);
        }

        public static System.Threading.Tasks.Task<bool> UpdateAsync(this RepLevel item, IOrm orm)
        {
            return UpdateAsync(item, orm, null);
        }

        public static bool Update(this RepLevel item, IOrm orm, IEnumerable<RepLevelFieldIndex> fieldIndexes)
        {
            // The bool comes straight from orm.Update.
            return orm.Update(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static System.Threading.Tasks.Task<bool> UpdateAsync(this RepLevel item, IOrm orm, IEnumerable<RepLevelFieldIndex> fieldIndexes)
        {
            return orm.UpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        // Database InsertOrUpdate methods also include a parameter list version with and without the field index list.

        public static bool InsertOrUpdate(this RepLevel item, IOrm orm)
        {
            return InsertOrUpdate(item, orm, null);
        }

        public static System.Threading.Tasks.Task<bool> InsertOrUpdateAsync(this RepLevel item, IOrm orm)
        {
            return InsertOrUpdateAsync(item, orm, null);
        }

        public static bool InsertOrUpdate(this RepLevel item, IOrm orm, IEnumerable<RepLevelFieldIndex> fieldIndexes)
        {
            // Insert-or-update in one orm call; the bool is the orm's result.
            return orm.InsertOrUpdate(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static System.Threading.Tasks.Task<bool> InsertOrUpdateAsync(this RepLevel item, IOrm orm, IEnumerable<RepLevelFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        // Database Delete methods include class instance methods and static parameter list methods.

        public static bool Delete(this RepLevel item, IOrm orm, bool mustSucceed)
        {
            // Delete takes no field index list; the orm receives the whole RecordData and
            // mustSucceed unchanged.
            return orm.Delete(item.RecordData, mustSucceed);
        }

        public static System.Threading.Tasks.Task<bool> DeleteAsync(this RepLevel item, IOrm orm, bool mustSucceed)
        {
            return orm.DeleteAsync(item.RecordData, mustSucceed);
        }

        /// <summary>
        /// Lets a row be deleted by id without first loading the record.
        /// </summary>
        public static bool Delete(IOrm orm, int repLevelId, bool mustSucceed)
        {
            // A fresh RepLevel supplies the RecordData. Only its key is set below, so every other
            // field keeps the value a new RepLevel starts with.
            RepLevel item = new RepLevel();

            SetKey(item, repLevelId);

            return Delete(item, orm, mustSucceed);
        }

        public static System.Threading.Tasks.Task<bool> DeleteAsync(IOrm orm, int repLevelId, bool mustSucceed)
        {
            RepLevel item = new RepLevel();

            // Same construction as Delete; the task from DeleteAsync is returned without awaiting.
            SetKey(item, repLevelId);

            return DeleteAsync(item, orm, mustSucceed);
        }

        // Methods to set and get the primary key fields.

        public static void SetKey(this RepLevel item, int repLevelId)
        {
            // Find, FindAsync and both static delete overloads write the key only through this
            // method.
            item.RepLevelId = repLevelId;
        }

        public static void GetKey(this RepLevel item, out int repLevelId)
        {
            // Returned through an out parameter so the caller can save the key before SetKey
            // overwrites it.
            repLevelId = item.RepLevelId;
        }

        // Database FindAll methods also include a parameter list version with and without the field index list.

        public static RepLevel[] FindAll(IOrm orm, IEnumerable<RepLevelFieldIndex> fieldIndexes = null, string sqlCondition = null, IEnumerable<RepLevelFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1)
        {
            // With the defaults, no field list, condition or ordering is passed, topLimitCount is
            // -1 and distinct is false.
            return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        /// <summary>
        /// Unlike FindAll, this overload has no default values, so every argument must be supplied.
        /// </summary>
        public static System.Threading.Tasks.Task<RepLevel[]> FindAllAsync(IOrm orm, IEnumerable<RepLevelFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<RepLevelFieldIndex> orderByFieldIndexes, int topLimitCount)
        {
            return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        public static RepLevel[] FindAll(IOrm orm, IEnumerable<RepLevelFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<RepLevelFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            // ReadAll is given the table as RepLevelMetadata.Invariant rather than a name string.
            // Both field index lists go through the same int conversion, and each returned
            // RecordData is wrapped by RepLevel.Create into the result array.
            return Utilities.ConvertAll<RecordData, RepLevel>(orm.ReadAll(RepLevelMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct), RepLevel.Create);
        }

        public static async System.Threading.Tasks.Task<RepLevel[]> FindAllAsync(IOrm orm, IEnumerable<RepLevelFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<RepLevelFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            // The read is awaited first, then the rows are converted to RepLevel objects just as
            // in FindAll.
            return Utilities.ConvertAll<RecordData, RepLevel>(await orm.ReadAllAsync(RepLevelMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct), RepLevel.Create);
        }

        // Database InsertAll methods also include a parameter list version with and without the field index list.

        public static int InsertAll(IOrm orm, IList<RepLevel> items)
        {
            return InsertAll(orm, items, null);
        }

        public static System.Threading.Tasks.Task<int> InsertAllAsync(IOrm orm, IList<RepLevel> items)
        {
            return InsertAllAsync(orm, items, null);
        }

        public static int InsertAll(IOrm orm, IList<RepLevel> items, IEnumerable<RepLevelFieldIndex> fieldIndexes)
        {
            // Items are converted one by one to their RecordData with GetRecordData, and the int
            // returned is whatever orm.InsertAll reports.
            return orm.InsertAll(Utilities.ConvertAll<RepLevel, RecordData>(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static System.Threading.Tasks.Task<int> InsertAllAsync(IOrm orm, IList<RepLevel> items, IEnumerable<RepLevelFieldIndex> fieldIndexes)
        {
            return orm.InsertAllAsync(Utilities.ConvertAll<RepLevel, RecordData>(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        // Database UpdateAll methods also include a parameter list version with and without the field index list.

        public static int UpdateAll(IOrm orm, IList<RepLevel> items)
        {
            return UpdateAll(orm, items, null);
        }

        public static System.Threading.Tasks.Task<int> UpdateAllAsync(IOrm orm, IList<RepLevel> items)
        {
            return UpdateAllAsync(orm, items, null);
        }

        public static int UpdateAll(IOrm orm, IList<RepLevel> items, IEnumerable<RepLevelFieldIndex> fieldIndexes)
        {
            // Same conversion as InsertAll; the count comes from orm.UpdateAll.
            return orm.UpdateAll(Utilities.ConvertAll<RepLevel, RecordData>(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static System.Threading.Tasks.Task<int> UpdateAllAsync(IOrm orm, IList<RepLevel> items, IEnumerable<RepLevelFieldIndex> fieldIndexes)
        {
            return orm.UpdateAllAsync(Utilities.ConvertAll<RepLevel, RecordData>(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        // Database InsertOrUpdateAll methods also include a parameter list version with and without the field index list.

        public static int InsertOrUpdateAll(IOrm orm, IList<RepLevel> items)
        {
            return InsertOrUpdateAll(orm, items, null);
        }

        public static System.Threading.Tasks.Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<RepLevel> items)
        {
            return InsertOrUpdateAllAsync(orm, items, null);
        }

        public static int InsertOrUpdateAll(IOrm orm, IList<RepLevel> items, IEnumerable<RepLevelFieldIndex> fieldIndexes)
        {
            // Same conversion as InsertAll; the count comes from orm.InsertOrUpdateAll.
            return orm.InsertOrUpdateAll(Utilities.ConvertAll<RepLevel, RecordData>(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static System.Threading.Tasks.Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<RepLevel> items, IEnumerable<RepLevelFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAllAsync(Utilities.ConvertAll<RepLevel, RecordData>(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        // Database DeleteAll methods include class instance methods and static parameter list methods.

        public static int DeleteAll(IOrm orm, IList<RepLevel> items)
        {
            // Like single Delete, the bulk delete takes no field index list.
            return orm.DeleteAll(Utilities.ConvertAll<RepLevel, RecordData>(items, GetRecordData));
        }

        public static System.Threading.Tasks.Task<int> DeleteAllAsync(IOrm orm, IList<RepLevel> items)
        {
            // Returns the orm's task directly after converting the list.
            return orm.DeleteAllAsync(Utilities.ConvertAll<RepLevel, RecordData>(items, GetRecordData));
        }

        private static int CastFieldIndexToInt(RepLevelFieldIndex index)
        {
            // Each RepLevelFieldIndex is cast to its underlying int, and the orm receives only
            // these int values.
            return (int)index;
        }

        private static RecordData GetRecordData(RepLevel item)
        {
            // Serves as the converter for every bulk method, returning the item's RecordData
            // property.
            return item.RecordData;
        }
    }
}
