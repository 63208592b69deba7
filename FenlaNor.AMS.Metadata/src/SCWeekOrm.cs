/*
 * Static extension methods run SCWeek reads and writes through a general IOrm. Each method passes
 * the item's RecordData, or an array of them for list methods, to the IOrm method of the same
 * name, and forwards the result. Optional SCWeekFieldIndex lists are turned into plain ints first.
 * Overloads without a field list pass null in its place. Find is the one method with its own
 * logic: it uses the SetKey/GetKey pair to put the wanted WeekId into the item, and puts the old
 * id back if no row is selected.
 */
#define MyGeneration

using System;
using System.IO;
using System.Data;
using System.Threading.Tasks;
using System.Collections.Generic;

using DalneTor.Metadata;
using DalneTor.Utilities;

namespace FenlaNor.AMS.Metadata
{
    public static class SCWeekOrm
    {
        #region Find

        public static bool Find(this SCWeek item, IOrm orm, int weekId, bool mustBeFound)
        {
            return Find(item, orm, weekId, mustBeFound, null);
        }

        public static Task<bool> FindAsync(this SCWeek item, IOrm orm, int weekId, bool mustBeFound)
        {
            return FindAsync(item, orm, weekId, mustBeFound, null);
        }

        /// <summary>
        /// Keeps the item's current WeekId, writes weekId in its place, then calls Select, which
        /// reads the key from the item's RecordData. When Select returns false, the saved id is
        /// written back, so a failed lookup does not change the item's identity. Example: an item
        /// with WeekId 5 looks for 9. If no row matches, WeekId is 5 again. If a row matches, it
        /// stays 9. If Select throws instead, the restore step is skipped and the item keeps
        /// weekId.
        /// </summary>
        public static bool Find(this SCWeek item, IOrm orm, int weekId, bool mustBeFound, IEnumerable<SCWeekFieldIndex> fieldIndexes)
        {
            int savedWeekId;
            // This must run before SetKey, or the saved value would already be the new id and
            // could not be restored.
            item.GetKey(out savedWeekId);

            item.SetKey(weekId);
            if (Select(item, orm, mustBeFound, fieldIndexes))
                return true;

            item.SetKey(savedWeekId);
            return false;
        }

        /// <summary>
        /// Same steps as Find, but the await comes before the check, so the old key is only
        /// restored after the asynchronous select has finished with false.
        /// </summary>
        public static async Task<bool> FindAsync(this SCWeek item, IOrm orm, int weekId, bool mustBeFound, IEnumerable<SCWeekFieldIndex> fieldIndexes)
        {
            int savedWeekId;
            item.GetKey(out savedWeekId);

            item.SetKey(weekId);
            if (await SelectAsync(item, orm, mustBeFound, fieldIndexes))
                return true;

            item.SetKey(savedWeekId);
            return false;
        }

        #endregion

        #region Select

        public static bool Select(this SCWeek item, IOrm orm, bool mustBeFound)
        {
            return Select(item, orm, mustBeFound, null);
        }

        public static Task<bool> SelectAsync(this SCWeek item, IOrm orm, bool mustBeFound)
        {
            return SelectAsync(item, orm, mustBeFound, null);
        }

        /// <summary>
        /// The item supplies both the key and the buffer the row is read into. The literal "SCWeek"
        /// is passed as the name for IOrm.Select. The bool comes straight from IOrm, and what
        /// mustBeFound does when no row matches is up to IOrm.
        /// </summary>
        public static bool Select(this SCWeek item, IOrm orm, bool mustBeFound, IEnumerable<SCWeekFieldIndex> fieldIndexes)
        {
            return orm.Select(item.RecordData, mustBeFound, "SCWeek", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<bool> SelectAsync(this SCWeek item, IOrm orm, bool mustBeFound, IEnumerable<SCWeekFieldIndex> fieldIndexes)
        {
            return orm.SelectAsync(item.RecordData, mustBeFound, "SCWeek", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        #endregion

        #region AddNew

        public static void AddNew(this SCWeek item, IOrm orm)
        {
            AddNew(item, orm, null);
        }

        public static Task AddNewAsync(this SCWeek item, IOrm orm)
        {
            return AddNewAsync(item, orm, null);
        }

        /// <summary>
        /// The IOrm Insert call is made for its side effect on the record. This overload returns
        /// nothing.
        /// </summary>
        public static void AddNew(this SCWeek item, IOrm orm, IEnumerable<SCWeekFieldIndex> fieldIndexes)
        {
            orm.Insert(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static async Task AddNewAsync(this SCWeek item, IOrm orm, IEnumerable<SCWeekFieldIndex> fieldIndexes)
        {
            await orm.InsertAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        #endregion

        #region Update

        public static bool Update(this SCWeek item, IOrm orm)
        {
            return Update(item, orm, null);
        }

        public static Task<bool> UpdateAsync(this SCWeek item, IOrm orm)
        {
            return UpdateAsync(item, orm, null);
        }

        /// <summary>
        /// Returns IOrm's own bool for the update unchanged. The only work done here is turning the
        /// field index list into ints.
        /// </summary>
        public static bool Update(this SCWeek item, IOrm orm, IEnumerable<SCWeekFieldIndex> fieldIndexes)
        {
            return orm.Update(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<bool> UpdateAsync(this SCWeek item, IOrm orm, IEnumerable<SCWeekFieldIndex> fieldIndexes)
        {
            return orm.UpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        #endregion
        
        #region InsertOrUpdate
        
        public static bool InsertOrUpdate(this SCWeek item, IOrm orm)
        {
            return InsertOrUpdate(item, orm, null);
        }

        public static Task<bool> InsertOrUpdateAsync(this SCWeek item, IOrm orm)
        {
            return InsertOrUpdateAsync(item, orm, null);
        }

        /// <summary>
        /// IOrm decides whether to insert or update. This method only passes on the record and the
        /// converted field list.
        /// </summary>
        public static bool InsertOrUpdate(this SCWeek item, IOrm orm, IEnumerable<SCWeekFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdate(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<bool> InsertOrUpdateAsync(this SCWeek item, IOrm orm, IEnumerable<SCWeekFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }
        
        #endregion


        
        #region Delete

        /// <summary>
        /// Deletes the row for the item's current key, as held in its RecordData. mustSucceed is
        /// passed to IOrm as given.
        /// </summary>
        public static bool Delete(this SCWeek item, IOrm orm, bool mustSucceed)
        {
            return orm.Delete(item.RecordData, mustSucceed);
        }

        public static Task<bool> DeleteAsync(this SCWeek item, IOrm orm, bool mustSucceed)
        {
            return orm.DeleteAsync(item.RecordData, mustSucceed);
        }

        /// <summary>
        /// Not an extension method. It builds a temporary SCWeek with only WeekId set, so a row can
        /// be deleted by key without loading it first. All other fields of that temporary item keep
        /// what a new SCWeek starts with.
        /// </summary>
        public static bool Delete(IOrm orm, int weekId, bool mustSucceed)
        {
            return Delete(new SCWeek { WeekId = weekId }, orm, mustSucceed);
        }

        public static Task<bool> DeleteAsync(IOrm orm, int weekId, bool mustSucceed)
        {
            return DeleteAsync(new SCWeek { WeekId = weekId }, orm, mustSucceed);
        }

        
        #endregion


        #region SetKey

        /// <summary>
        /// The key is the single int WeekId. Find depends on this method and GetKey using the same
        /// property.
        /// </summary>
        public static void SetKey(this SCWeek item, int weekId)
        {
            item.WeekId = weekId;
        }

        #endregion
        
        #region GetKey

        /// <summary>
        /// Hands back the key through an out parameter, which lets Find save it before overwriting
        /// it.
        /// </summary>
        public static void GetKey(this SCWeek item, out int weekId)
        {
            weekId = item.WeekId;
        }

        #endregion


        #region FindAll

        /// <summary>
        /// Every filter argument is optional here: topLimitCount defaults to -1, and distinct is
        /// always false. The async overload below has no defaults, so callers must give all five
        /// arguments.
        /// </summary>
        public static SCWeek[] FindAll(IOrm orm, IEnumerable<SCWeekFieldIndex> fieldIndexes = null, string sqlCondition = null, IEnumerable<SCWeekFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1)
        {
            return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        public static Task<SCWeek[]> FindAllAsync(IOrm orm, IEnumerable<SCWeekFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<SCWeekFieldIndex> orderByFieldIndexes, int topLimitCount)
        {
            return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        /// <summary>
        /// Passes SCWeekMetadata.Invariant to ReadAll, where Select uses a name string. The where
        /// clause goes in as raw text, and the select and order-by field lists are converted
        /// separately. Each returned record is wrapped by SCWeek.Create, giving one SCWeek per
        /// record in the returned array.
        /// </summary>
        public static SCWeek[] FindAll(IOrm orm, IEnumerable<SCWeekFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<SCWeekFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            return Utilities.ConvertAll(orm.ReadAll(SCWeekMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct), SCWeek.Create);
        }

        /// <summary>
        /// The ConvertAll step only runs once ReadAllAsync has finished, so the array is built from
        /// the full result.
        /// </summary>
        public static async Task<SCWeek[]> FindAllAsync(IOrm orm, IEnumerable<SCWeekFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<SCWeekFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            return Utilities.ConvertAll(await orm.ReadAllAsync(SCWeekMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct), SCWeek.Create);
        }

        #endregion



        #region InsertAll

        public static int InsertAll(IOrm orm, IList<SCWeek> items)
        {
            return InsertAll(orm, items, null);
        }

        public static Task<int> InsertAllAsync(IOrm orm, IList<SCWeek> items)
        {
            return InsertAllAsync(orm, items, null);
        }

        /// <summary>
        /// Reduces the items to their RecordData with GetRecordData before the call. The int
        /// returned is whatever count IOrm.InsertAll reports.
        /// </summary>
        public static int InsertAll(IOrm orm, IList<SCWeek> items, IEnumerable<SCWeekFieldIndex> fieldIndexes)
        {
            return orm.InsertAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<int> InsertAllAsync(IOrm orm, IList<SCWeek> items, IEnumerable<SCWeekFieldIndex> fieldIndexes)
        {
            return orm.InsertAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        #endregion

        #region UpdateAll

        public static int UpdateAll(IOrm orm, IList<SCWeek> items)
        {
            return UpdateAll(orm, items, null);
        }

        public static Task<int> UpdateAllAsync(IOrm orm, IList<SCWeek> items)
        {
            return UpdateAllAsync(orm, items, null);
        }

        /// <summary>
        /// Works like InsertAll, with the same record projection and field list conversion, but
        /// passes the records to IOrm.UpdateAll.
        /// </summary>
        public static int UpdateAll(IOrm orm, IList<SCWeek> items, IEnumerable<SCWeekFieldIndex> fieldIndexes)
        {
            return orm.UpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<int> UpdateAllAsync(IOrm orm, IList<SCWeek> items, IEnumerable<SCWeekFieldIndex> fieldIndexes)
        {
            return orm.UpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        #endregion

        #region InsertOrUpdateAll

        public static int InsertOrUpdateAll(IOrm orm, IList<SCWeek> items)
        {
            return InsertOrUpdateAll(orm, items, null);
        }

        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<SCWeek> items)
        {
            return InsertOrUpdateAllAsync(orm, items, null);
        }

        /// <summary>
        /// Each record goes to IOrm.InsertOrUpdateAll, and the int it returns is passed on as is.
        /// </summary>
        public static int InsertOrUpdateAll(IOrm orm, IList<SCWeek> items, IEnumerable<SCWeekFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<SCWeek> items, IEnumerable<SCWeekFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        #endregion



        #region DeleteAll

        /// <summary>
        /// Takes no field list, because a delete only needs each item's record.
        /// </summary>
        public static int DeleteAll(IOrm orm, IList<SCWeek> items)
        {
            return orm.DeleteAll(Utilities.ConvertAll(items, GetRecordData));
        }

        public static Task<int> DeleteAllAsync(IOrm orm, IList<SCWeek> items)
        {
            return orm.DeleteAllAsync(Utilities.ConvertAll(items, GetRecordData));
        }

        #endregion



        /// <summary>
        /// Casts the enum to its underlying int, so a member whose value is 3 becomes 3. It is
        /// given to NullableConvertAll as the converter for every field list in this class.
        /// </summary>
        static int CastFieldIndexToInt(SCWeekFieldIndex index)
        {
            return (int)index;
        }

        /// <summary>
        /// Used as the converter that turns an SCWeek list into records for the list methods.
        /// </summary>
        static RecordData GetRecordData(SCWeek item)
        {
            return item.RecordData;
        }

    }
}
