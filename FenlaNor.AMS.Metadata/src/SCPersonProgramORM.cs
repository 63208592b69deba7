/*
 * Extension and static methods that move SCPersonProgram objects to and from storage. Each hands
 * an object's RecordData, or a list of them, to an IOrm, together with the table name or
 * SCPersonProgramMetadata.Invariant. Every operation comes in a sync and an async form, and the
 * shorter overloads forward to the longer ones with null for the field list or false for distinct.
 * Field index enums are turned into ints by CastFieldIndexToInt before they reach the orm, and
 * list operations unwrap each item through GetRecordData. The key is the single PersonProgramId
 * value, written by SetKey and read by GetKey; Find relies on both to try a new key and fall back.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
    public static class SCPersonProgramOrm
    {
        /// <summary>
        /// Forwards with null field indexes; the five-argument Find does the key swap and restore.
        /// </summary>
        public static bool Find(this SCPersonProgram item, IOrm orm, int personProgramId, bool mustBeFound)
        {
            return item.Find(orm, personProgramId, mustBeFound, null);
        }

        /// <summary>
        /// Async twin of the short Find, also passing null field indexes.
        /// </summary>
        public static Task<bool> FindAsync(this SCPersonProgram item, IOrm orm, int personProgramId, bool mustBeFound)
        {
            return item.FindAsync(orm, personProgramId, mustBeFound, null);
        }

        /// <summary>
        /// Points the item at personProgramId and loads it through Select. On a true result the
        /// item keeps the new key; on a false result the previous key is put back. Example: an item
        /// keyed 5 calls Find(orm, 12, false); the key becomes 12, and if Select returns false it
        /// is set back to 5 and false is returned. The key is put back only on a false return, not
        /// when Select throws.
        /// </summary>
        public static bool Find(this SCPersonProgram item, IOrm orm, int personProgramId, bool mustBeFound, IEnumerable<SCPersonProgramFieldIndex> fieldIndexes)
        {
            int oldPersonProgramId;
            // Saved first because SetKey below overwrites the only key field.
            item.GetKey(out oldPersonProgramId);

            item.SetKey(personProgramId);
            if (item.Select(orm, mustBeFound, fieldIndexes))
            {
                return true;
            }

            item.SetKey(oldPersonProgramId);
            return false;
        }

        /// <summary>
        /// Same swap-and-restore sequence as Find, with the select awaited before the key is kept
        /// or put back.
        /// </summary>
        public static async Task<bool> FindAsync(this SCPersonProgram item, IOrm orm, int personProgramId, bool mustBeFound, IEnumerable<SCPersonProgramFieldIndex> fieldIndexes)
        {
            int savedPersonProgramId;
            item.GetKey(out savedPersonProgramId);

            item.SetKey(personProgramId);
            if (await item.SelectAsync(orm, mustBeFound, fieldIndexes))
            {
                return true;
            }

            item.SetKey(savedPersonProgramId);
            return false;
        }

        public static bool Select(this SCPersonProgram item, IOrm orm, bool mustBeFound)
        {
            return item.Select(orm, mustBeFound, null);
        }

        public static Task<bool> SelectAsync(this SCPersonProgram item, IOrm orm, bool mustBeFound)
        {
            return item.SelectAsync(orm, mustBeFound, null);
        }

        /// <summary>
        /// Passes the table name "SCPersonProgram" and the item's own RecordData to the orm.
        /// fieldIndexes may be null, as the short overloads pass it, and goes through
        /// NullableConvertAll before reaching the orm.
        /// </summary>
        public static bool Select(this SCPersonProgram item, IOrm orm, bool mustBeFound, IEnumerable<SCPersonProgramFieldIndex> fieldIndexes)
        {
            return orm.Select(item.RecordData, mustBeFound, "SCPersonProgram",
                fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>
        /// Async form of the same select, with the same table name.
        /// </summary>
        public static Task<bool> SelectAsync(this SCPersonProgram item, IOrm orm, bool mustBeFound, IEnumerable<SCPersonProgramFieldIndex> fieldIndexes)
        {
            return orm.SelectAsync(item.RecordData, mustBeFound, "SCPersonProgram",
                fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static void AddNew(this SCPersonProgram item, IOrm orm)
        {
            item.AddNew(orm, null);
        }

        public static Task AddNewAsync(this SCPersonProgram item, IOrm orm)
        {
            return item.AddNewAsync(orm, null);
        }

        public static void AddNew(this SCPersonProgram item, IOrm orm,
            IEnumerable<SCPersonProgramFieldIndex> fieldIndexes)
        {
            // Unlike Select, no table name is passed here; the orm gets only the record data and
            // the converted field list.
            orm.Insert(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static async Task AddNewAsync(this SCPersonProgram item, IOrm orm,
            IEnumerable<SCPersonProgramFieldIndex> fieldIndexes)
        {
            await orm.InsertAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>
        /// Update, InsertOrUpdate and their async forms follow one pattern: the short overload
        /// passes null fields, and the long one forwards the item's RecordData and returns the
        /// orm's bool unchanged.
        /// </summary>
        public static bool Update(this SCPersonProgram item, IOrm orm)
        {
            return item.Update(orm, null);
        }

        public static Task<bool> UpdateAsync(this SCPersonProgram item, IOrm orm)
        {
            return item.UpdateAsync(orm, null);
        }

        public static bool Update(this SCPersonProgram item, IOrm orm,
            IEnumerable<SCPersonProgramFieldIndex> fieldIndexes)
        {
            return orm.Update(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static Task<bool> UpdateAsync(this SCPersonProgram item, IOrm orm,
            IEnumerable<SCPersonProgramFieldIndex> fieldIndexes)
        {
            return orm.UpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static bool InsertOrUpdate(this SCPersonProgram item, IOrm orm)
        {
            return item.InsertOrUpdate(orm, null);
        }

        public static Task<bool> InsertOrUpdateAsync(this SCPersonProgram item, IOrm orm)
        {
            return item.InsertOrUpdateAsync(orm, null);
        }

        public static bool InsertOrUpdate(this SCPersonProgram item, IOrm orm,
            IEnumerable<SCPersonProgramFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdate(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static Task<bool> InsertOrUpdateAsync(this SCPersonProgram item, IOrm orm,
            IEnumerable<SCPersonProgramFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>
        /// Deletes by the item's own record; mustSucceed is passed straight to the orm and no field
        /// list is taken.
        /// </summary>
        public static bool Delete(this SCPersonProgram item, IOrm orm, bool mustSucceed)
        {
            return orm.Delete(item.RecordData, mustSucceed);
        }

        public static Task<bool> DeleteAsync(this SCPersonProgram item, IOrm orm, bool mustSucceed)
        {
            return orm.DeleteAsync(item.RecordData, mustSucceed);
        }

        /// <summary>
        /// Builds a new SCPersonProgram with only PersonProgramId set, so a row can be deleted by
        /// id without loading it first.
        /// </summary>
        public static bool Delete(IOrm orm, int personProgramId, bool mustSucceed)
        {
            var item = new SCPersonProgram();
            item.SetKey(personProgramId);
            return item.Delete(orm, mustSucceed);
        }

        /// <summary>
        /// Async form of the key-only delete; the task from DeleteAsync is returned without
        /// awaiting.
        /// </summary>
        public static Task<bool> DeleteAsync(IOrm orm, int personProgramId, bool mustSucceed)
        {
            var item = new SCPersonProgram();
            item.SetKey(personProgramId);
            return item.DeleteAsync(orm, mustSucceed);
        }

        /// <summary>
        /// PersonProgramId is the whole key; Find and the key-only Delete both go through this
        /// setter.
        /// </summary>
        public static void SetKey(this SCPersonProgram item, int personProgramId)
        {
            item.PersonProgramId = personProgramId;
        }

        /// <summary>
        /// Returns the key through an out parameter, which Find uses to remember the current key
        /// before trying another.
        /// </summary>
        public static void GetKey(this SCPersonProgram item, out int personProgramId)
        {
            personProgramId = item.PersonProgramId;
        }

        /// <summary>
        /// Only this overload has default arguments: null fields, condition and order,
        /// topLimitCount -1 and distinct false. The -1 is handed to the orm unchanged.
        /// </summary>
        public static SCPersonProgram[] FindAll(IOrm orm, IEnumerable<SCPersonProgramFieldIndex> fieldIndexes = null, string sqlCondition = null, IEnumerable<SCPersonProgramFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1)
        {
            return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        /// <summary>
        /// Unlike the sync form, this overload has no default arguments, so every value must be
        /// given.
        /// </summary>
        public static Task<SCPersonProgram[]> FindAllAsync(IOrm orm, IEnumerable<SCPersonProgramFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<SCPersonProgramFieldIndex> orderByFieldIndexes, int topLimitCount)
        {
            return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        /// <summary>
        /// Reads rows described by SCPersonProgramMetadata.Invariant, turning both the selected and
        /// the order-by field enums into ints. Each returned record is wrapped in a new
        /// SCPersonProgram through Create. sqlCondition goes to the orm as given.
        /// </summary>
        public static SCPersonProgram[] FindAll(IOrm orm, IEnumerable<SCPersonProgramFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<SCPersonProgramFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            return orm.ReadAll(SCPersonProgramMetadata.Invariant, fieldIndexes.NullableConvertAll(CastFieldIndexToInt),
                sqlCondition, orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt), topLimitCount, distinct)
                .ConvertAll(SCPersonProgram.Create);
        }

        public static async Task<SCPersonProgram[]> FindAllAsync(IOrm orm, IEnumerable<SCPersonProgramFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<SCPersonProgramFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            // The result set is awaited first, then wrapped record by record with
            // SCPersonProgram.Create as in FindAll.
            var resultSet = await orm.ReadAllAsync(SCPersonProgramMetadata.Invariant, fieldIndexes.NullableConvertAll(CastFieldIndexToInt),
                                sqlCondition, orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt), topLimitCount, distinct);
            return resultSet.ConvertAll(SCPersonProgram.Create);
        }

        public static int InsertAll(IOrm orm, IList<SCPersonProgram> items)
        {
            return InsertAll(orm, items, null);
        }

        public static Task<int> InsertAllAsync(IOrm orm, IList<SCPersonProgram> items)
        {
            return InsertAllAsync(orm, items, null);
        }

        /// <summary>
        /// Each item is reduced to its RecordData by GetRecordData before the batch goes to the
        /// orm, and the int the orm returns is passed back unchanged.
        /// </summary>
        public static int InsertAll(IOrm orm, IList<SCPersonProgram> items, IEnumerable<SCPersonProgramFieldIndex> fieldIndexes)
        {
            return orm.InsertAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static Task<int> InsertAllAsync(IOrm orm, IList<SCPersonProgram> items, IEnumerable<SCPersonProgramFieldIndex> fieldIndexes)
        {
            return orm.InsertAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static int UpdateAll(IOrm orm, IList<SCPersonProgram> items)
        {
            return UpdateAll(orm, items, null);
        }

        public static Task<int> UpdateAllAsync(IOrm orm, IList<SCPersonProgram> items)
        {
            return UpdateAllAsync(orm, items, null);
        }

        public static int UpdateAll(IOrm orm, IList<SCPersonProgram> items, IEnumerable<SCPersonProgramFieldIndex> fieldIndexes)
        {
            return orm.UpdateAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static Task<int> UpdateAllAsync(IOrm orm, IList<SCPersonProgram> items, IEnumerable<SCPersonProgramFieldIndex> fieldIndexes)
        {
            return orm.UpdateAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static int InsertOrUpdateAll(IOrm orm, IList<SCPersonProgram> items)
        {
            return InsertOrUpdateAll(orm, items, null);
        }

        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<SCPersonProgram> items)
        {
            return InsertOrUpdateAllAsync(orm, items, null);
        }

        public static int InsertOrUpdateAll(IOrm orm, IList<SCPersonProgram> items, IEnumerable<SCPersonProgramFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<SCPersonProgram> items, IEnumerable<SCPersonProgramFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>
        /// DeleteAll takes no field list; items are unwrapped to their records and the orm's int
        /// result is returned.
        /// </summary>
        public static int DeleteAll(IOrm orm, IList<SCPersonProgram> items)
        {
            return orm.DeleteAll(items.ConvertAll(GetRecordData));
        }

        public static Task<int> DeleteAllAsync(IOrm orm, IList<SCPersonProgram> items)
        {
            return orm.DeleteAllAsync(items.ConvertAll(GetRecordData));
        }

        /// <summary>
        /// The orm takes plain ints, so each field enum is cast to its underlying integer value;
        /// this method is the converter given to NullableConvertAll.
        /// </summary>
        private static int CastFieldIndexToInt(SCPersonProgramFieldIndex index)
        {
            return (int) index;
        }

        /// <summary>
        /// Method group used with ConvertAll so the batch methods can hand the orm a list of
        /// records instead of wrappers.
        /// </summary>
        private static RecordData GetRecordData(SCPersonProgram item)
        {
            return item.RecordData;
        }
    }
}
