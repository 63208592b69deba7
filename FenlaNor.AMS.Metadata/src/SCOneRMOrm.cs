/*
 * Extension and static helpers that move SCOneRM entities through an IOrm, covering single-item
 * lookup, insert, update, insert-or-update and delete, plus batch reads and writes. Each
 * single-item call hands the entity's RecordData to the matching orm method. Each batch write
 * first turns the list into RecordData items through GetRecordData. Optional SCOneRMFieldIndex
 * sequences are turned into ints by CastFieldIndexToInt before they reach the orm, and the shorter
 * overloads pass null for them. Find and the static Delete place a key in an entity through SetKey
 * before touching the orm, and every synchronous method has an Async twin with the same flow.
 */
using System;
using System.Threading.Tasks;
using DalneTor.Core;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
    public static class SCOneRMOrm
    {
        /// <summary>
        /// Short form of Find that passes null for the field indexes, so the caller names no column
        /// subset.
        /// </summary>
        public static bool Find(this SCOneRM item, IOrm orm, int oneRM, bool mustBeFound)
        {
            return Find(item, orm, oneRM, mustBeFound, null);
        }

        public static Task<bool> FindAsync(this SCOneRM item, IOrm orm, int oneRM, bool mustBeFound)
        {
            return FindAsync(item, orm, oneRM, mustBeFound, null);
        }

        /// <summary>
        /// Looks a row up by key by writing oneRM into the item and then running Select on it. On a
        /// hit the item keeps the new key along with whatever Select loaded into it. On a miss only
        /// the key is put back, so a caller holding key 5 who asks for 12 and gets false still sees
        /// 5. Find itself does not touch any other field.
        /// </summary>
        public static bool Find(this SCOneRM item, IOrm orm, int oneRM, bool mustBeFound, System.Collections.Generic.IEnumerable<SCOneRMFieldIndex> fieldIndexes)
        {
            // The old key has to be read before SetKey runs, because SetKey overwrites the only
            // copy and the restore on a miss would then have nothing to put back.
            int savedOneRM; item.GetKey(out savedOneRM);
            item.SetKey(oneRM);
            if (Select(item, orm, mustBeFound, fieldIndexes))
                return true;
            item.SetKey(savedOneRM);
            return false;
        }

        /// <summary>
        /// Same steps as Find, but the new key is written before the await, so while the select is
        /// pending the item already shows the requested key.
        /// </summary>
        public static async Task<bool> FindAsync(this SCOneRM item, IOrm orm, int oneRM, bool mustBeFound, System.Collections.Generic.IEnumerable<SCOneRMFieldIndex> fieldIndexes)
        {
            int savedOneRM; item.GetKey(out savedOneRM);
            item.SetKey(oneRM);
            if (await SelectAsync(item, orm, mustBeFound, fieldIndexes))
                return true;
            item.SetKey(savedOneRM);
            return false;
        }

        public static bool Select(this SCOneRM item, IOrm orm, bool mustBeFound)
        {
            return Select(item, orm, mustBeFound, null);
        }

        public static Task<bool> SelectAsync(this SCOneRM item, IOrm orm, bool mustBeFound)
        {
            return SelectAsync(item, orm, mustBeFound, null);
        }

        /// <summary>
        /// Queries by whatever key is already in the item. The table name is passed as a fixed
        /// string, and the field index subset goes through CastFieldIndexToInt before it reaches
        /// the orm.
        /// </summary>
        public static bool Select(this SCOneRM item, IOrm orm, bool mustBeFound, System.Collections.Generic.IEnumerable<SCOneRMFieldIndex> fieldIndexes)
        {
            return orm.Select(item.RecordData, mustBeFound, "SCOneRM", Utilities.NullableConvertAll<SCOneRMFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Async twin of Select, with the same arguments and conversion.
        /// </summary>
        public static Task<bool> SelectAsync(this SCOneRM item, IOrm orm, bool mustBeFound, System.Collections.Generic.IEnumerable<SCOneRMFieldIndex> fieldIndexes)
        {
            return orm.SelectAsync(item.RecordData, mustBeFound, "SCOneRM", Utilities.NullableConvertAll<SCOneRMFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
        }

        public static void AddNew(this SCOneRM item, IOrm orm)
        {
            AddNew(item, orm, null);
        }

        public static Task AddNewAsync(this SCOneRM item, IOrm orm)
        {
            return AddNewAsync(item, orm, null);
        }

        /// <summary>
        /// Inserts the item's own RecordData, so anything the orm writes back into that record
        /// shows up on this item.
        /// </summary>
        public static void AddNew(this SCOneRM item, IOrm orm, System.Collections.Generic.IEnumerable<SCOneRMFieldIndex> fieldIndexes)
        {
            orm.Insert(item.RecordData, Utilities.NullableConvertAll<SCOneRMFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
        }

        public static async Task AddNewAsync(this SCOneRM item, IOrm orm, System.Collections.Generic.IEnumerable<SCOneRMFieldIndex> fieldIndexes)
        {
            await orm.InsertAsync(item.RecordData, Utilities.NullableConvertAll<SCOneRMFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
        }

        public static bool Update(this SCOneRM item, IOrm orm)
        {
            return Update(item, orm, null);
        }

        public static Task<bool> UpdateAsync(this SCOneRM item, IOrm orm)
        {
            return UpdateAsync(item, orm, null);
        }

        /// <summary>
        /// Writes the item's RecordData back through the orm, which finds the row by the key
        /// currently in the item, and returns the orm's result.
        /// </summary>
        public static bool Update(this SCOneRM item, IOrm orm, System.Collections.Generic.IEnumerable<SCOneRMFieldIndex> fieldIndexes)
        {
            return orm.Update(item.RecordData, Utilities.NullableConvertAll<SCOneRMFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<bool> UpdateAsync(this SCOneRM item, IOrm orm, System.Collections.Generic.IEnumerable<SCOneRMFieldIndex> fieldIndexes)
        {
            return orm.UpdateAsync(item.RecordData, Utilities.NullableConvertAll<SCOneRMFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
        }

        public static bool InsertOrUpdate(this SCOneRM item, IOrm orm)
        {
            return InsertOrUpdate(item, orm, null);
        }

        public static Task<bool> InsertOrUpdateAsync(this SCOneRM item, IOrm orm)
        {
            return InsertOrUpdateAsync(item, orm, null);
        }

        /// <summary>
        /// Hands the choice between insert and update to orm.InsertOrUpdate and returns its result
        /// unchanged.
        /// </summary>
        public static bool InsertOrUpdate(this SCOneRM item, IOrm orm, System.Collections.Generic.IEnumerable<SCOneRMFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdate(item.RecordData, Utilities.NullableConvertAll<SCOneRMFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<bool> InsertOrUpdateAsync(this SCOneRM item, IOrm orm, System.Collections.Generic.IEnumerable<SCOneRMFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAsync(item.RecordData, Utilities.NullableConvertAll<SCOneRMFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Deletes by the key held in the item, and mustSucceed is passed through to the orm as
        /// given.
        /// </summary>
        public static bool Delete(this SCOneRM item, IOrm orm, bool mustSucceed)
        {
            return orm.Delete(item.RecordData, mustSucceed);
        }

        public static Task<bool> DeleteAsync(this SCOneRM item, IOrm orm, bool mustSucceed)
        {
            return orm.DeleteAsync(item.RecordData, mustSucceed);
        }

        /// <summary>
        /// Builds a throwaway SCOneRM only to carry the key, so every field except OneRM keeps
        /// whatever the SCOneRM constructor sets.
        /// </summary>
        public static bool Delete(IOrm orm, int oneRM, bool mustSucceed)
        {
            var item = new SCOneRM();
            item.SetKey(oneRM);
            return Delete(item, orm, mustSucceed);
        }

        public static Task<bool> DeleteAsync(IOrm orm, int oneRM, bool mustSucceed)
        {
            var item = new SCOneRM();
            item.SetKey(oneRM);
            return DeleteAsync(item, orm, mustSucceed);
        }

        /// <summary>
        /// The key is the single int OneRM, so SetKey and GetKey are the one place Find and Delete
        /// go through to reach it.
        /// </summary>
        public static void SetKey(this SCOneRM item, int oneRM)
        {
            item.OneRM = oneRM;
        }

        public static void GetKey(this SCOneRM item, out int oneRM)
        {
            oneRM = item.OneRM;
        }

        /// <summary>
        /// Overload of FindAll that sets distinct to false.
        /// </summary>
        public static SCOneRM[] FindAll(IOrm orm, System.Collections.Generic.IEnumerable<SCOneRMFieldIndex> fieldIndexes, string sqlCondition, System.Collections.Generic.IEnumerable<SCOneRMFieldIndex> orderByFieldIndexes, int topLimitCount)
        {
            return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        public static Task<SCOneRM[]> FindAllAsync(IOrm orm, System.Collections.Generic.IEnumerable<SCOneRMFieldIndex> fieldIndexes, string sqlCondition, System.Collections.Generic.IEnumerable<SCOneRMFieldIndex> orderByFieldIndexes, int topLimitCount)
        {
            return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        /// <summary>
        /// Reads records described by SCOneRMMetadata.Invariant and wraps each one with
        /// SCOneRM.Create. The column list and the ordering list are both turned into ints, while
        /// sqlCondition and topLimitCount are passed on untouched.
        /// </summary>
        public static SCOneRM[] FindAll(IOrm orm, System.Collections.Generic.IEnumerable<SCOneRMFieldIndex> fieldIndexes, string sqlCondition, System.Collections.Generic.IEnumerable<SCOneRMFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            return Utilities.ConvertAll<RecordData, SCOneRM>(orm.ReadAll(SCOneRMMetadata.Invariant, Utilities.NullableConvertAll<SCOneRMFieldIndex, int>(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll<SCOneRMFieldIndex, int>(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct), SCOneRM.Create);
        }

        /// <summary>
        /// Async twin of FindAll, which converts the records only after the read has completed.
        /// </summary>
        public static async Task<SCOneRM[]> FindAllAsync(IOrm orm, System.Collections.Generic.IEnumerable<SCOneRMFieldIndex> fieldIndexes, string sqlCondition, System.Collections.Generic.IEnumerable<SCOneRMFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            return Utilities.ConvertAll<RecordData, SCOneRM>(await orm.ReadAllAsync(SCOneRMMetadata.Invariant, Utilities.NullableConvertAll<SCOneRMFieldIndex, int>(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll<SCOneRMFieldIndex, int>(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct), SCOneRM.Create);
        }

        public static int InsertAll(IOrm orm, System.Collections.Generic.IList<SCOneRM> items)
        {
            return InsertAll(orm, items, null);
        }

        public static Task<int> InsertAllAsync(IOrm orm, System.Collections.Generic.IList<SCOneRM> items)
        {
            return InsertAllAsync(orm, items, null);
        }

        /// <summary>
        /// Converts the list to RecordData items in list order and returns the orm's int result.
        /// </summary>
        public static int InsertAll(IOrm orm, System.Collections.Generic.IList<SCOneRM> items, System.Collections.Generic.IEnumerable<SCOneRMFieldIndex> fieldIndexes)
        {
            return orm.InsertAll(Utilities.ConvertAll<SCOneRM, RecordData>(items, GetRecordData), Utilities.NullableConvertAll<SCOneRMFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<int> InsertAllAsync(IOrm orm, System.Collections.Generic.IList<SCOneRM> items, System.Collections.Generic.IEnumerable<SCOneRMFieldIndex> fieldIndexes)
        {
            return orm.InsertAllAsync(Utilities.ConvertAll<SCOneRM, RecordData>(items, GetRecordData), Utilities.NullableConvertAll<SCOneRMFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
        }

        public static int UpdateAll(IOrm orm, System.Collections.Generic.IList<SCOneRM> items)
        {
            return UpdateAll(orm, items, null);
        }

        public static Task<int> UpdateAllAsync(IOrm orm, System.Collections.Generic.IList<SCOneRM> items)
        {
            return UpdateAllAsync(orm, items, null);
        }

        /// <summary>
        /// Same conversion as InsertAll, with the items handed to orm.UpdateAll instead.
        /// </summary>
        public static int UpdateAll(IOrm orm, System.Collections.Generic.IList<SCOneRM> items, System.Collections.Generic.IEnumerable<SCOneRMFieldIndex> fieldIndexes)
        {
            return orm.UpdateAll(Utilities.ConvertAll<SCOneRM, RecordData>(items, GetRecordData), Utilities.NullableConvertAll<SCOneRMFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<int> UpdateAllAsync(IOrm orm, System.Collections.Generic.IList<SCOneRM> items, System.Collections.Generic.IEnumerable<SCOneRMFieldIndex> fieldIndexes)
        {
            return orm.UpdateAllAsync(Utilities.ConvertAll<SCOneRM, RecordData>(items, GetRecordData), Utilities.NullableConvertAll<SCOneRMFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
        }

        public static int InsertOrUpdateAll(IOrm orm, System.Collections.Generic.IList<SCOneRM> items)
        {
            return InsertOrUpdateAll(orm, items, null);
        }

        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, System.Collections.Generic.IList<SCOneRM> items)
        {
            return InsertOrUpdateAllAsync(orm, items, null);
        }

        /// <summary>
        /// Same conversion as InsertAll, with each record left to orm.InsertOrUpdateAll.
        /// </summary>
        public static int InsertOrUpdateAll(IOrm orm, System.Collections.Generic.IList<SCOneRM> items, System.Collections.Generic.IEnumerable<SCOneRMFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAll(Utilities.ConvertAll<SCOneRM, RecordData>(items, GetRecordData), Utilities.NullableConvertAll<SCOneRMFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, System.Collections.Generic.IList<SCOneRM> items, System.Collections.Generic.IEnumerable<SCOneRMFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAllAsync(Utilities.ConvertAll<SCOneRM, RecordData>(items, GetRecordData), Utilities.NullableConvertAll<SCOneRMFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// DeleteAll has no field index overload, because only the records themselves are passed to
        /// the orm.
        /// </summary>
        public static int DeleteAll(IOrm orm, System.Collections.Generic.IList<SCOneRM> items)
        {
            return orm.DeleteAll(Utilities.ConvertAll<SCOneRM, RecordData>(items, GetRecordData));
        }

        public static Task<int> DeleteAllAsync(IOrm orm, System.Collections.Generic.IList<SCOneRM> items)
        {
            return orm.DeleteAllAsync(Utilities.ConvertAll<SCOneRM, RecordData>(items, GetRecordData));
        }

        /// <summary>
        /// Gives the enum's underlying int value. It is passed as a delegate wherever the orm
        /// expects int field positions.
        /// </summary>
        private static int CastFieldIndexToInt(SCOneRMFieldIndex index)
        {
            return ((int)index);
        }

        /// <summary>
        /// Returns the entity's own record rather than building a new one, so batch calls act on
        /// the same RecordData the items hold.
        /// </summary>
        private static RecordData GetRecordData(SCOneRM item)
        {
            return item.RecordData;
        }
    }
}
