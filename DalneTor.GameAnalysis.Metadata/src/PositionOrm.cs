/*
 * Extension and static helpers that persist Position objects through an IOrm, each synchronous
 * method paired with an Async twin that forwards to the matching async orm call. Most methods hand
 * the orm the item's RecordData, and turn any PositionFieldIndex list into ints via
 * CastFieldIndexToInt. Single-record methods act on one item's RecordData, while the All-methods
 * map a list of Positions to a list of RecordData; FindAll goes the other way and wraps each
 * RecordData it reads in a new Position. Find and the key-based Delete first write the PositionId
 * into a record with SetKey, so the orm call sees that key.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using DalneTor;
using DalneTor.Metadata;
using DalneTor.GameAnalysis.Core;

namespace DalneTor.GameAnalysis.Metadata
{
    public static class PositionOrm
    {
        #region Find
        /// <summary>
        /// Shorter overloads throughout this class pass null for fieldIndexes; what null means is
        /// up to the orm.
        /// </summary>
        public static bool Find(this Position item, IOrm orm, Int32 positionId, bool mustBeFound)
        {
            return Find(item, orm, positionId, mustBeFound, null);
        }
        
        public static Task<bool> FindAsync(this Position item, IOrm orm, Int32 positionId, bool mustBeFound)
        {
            return FindAsync(item, orm, positionId, mustBeFound, null);
        }
        
        /// <summary>
        /// Points item at positionId, then selects it. On a false result the previous key is put
        /// back, so a miss leaves PositionId unchanged. Example: item holds PositionId 7, Find(orm,
        /// 12, false) finds nothing, returns false, and PositionId is 7 again. Only the key is
        /// restored; any other values already in item.RecordData are not saved or put back.
        /// </summary>
        public static bool Find(this Position item, IOrm orm, Int32 positionId, bool mustBeFound, IEnumerable<PositionFieldIndex> fieldIndexes)
        {
            int savedPositionId;
            GetKey(item, out savedPositionId);
            SetKey(item, positionId);
            // If Select throws instead of returning false, the restore below is not reached and
            // item keeps positionId as its key.
            if (Select(item, orm, mustBeFound, fieldIndexes))
            {
                return true;
            }
            
            SetKey(item, savedPositionId);
            return false;
        }
        
        /// <summary>
        /// Same save, swap and restore as Find; the old key is put back only after the awaited
        /// select has completed with false.
        /// </summary>
        public static async Task<bool> FindAsync(this Position item, IOrm orm, Int32 positionId, bool mustBeFound, IEnumerable<PositionFieldIndex> fieldIndexes)
        {
            int savedPositionId;
            GetKey(item, out savedPositionId);
            SetKey(item, positionId);
            if (await SelectAsync(item, orm, mustBeFound, fieldIndexes))
            {
                return true;
            }
            
            SetKey(item, savedPositionId);
            return false;
        }
        #endregion
        
        #region Select
        public static bool Select(this Position item, IOrm orm, bool mustBeFound)
        {
            return Select(item, orm, mustBeFound, null);
        }
        
        public static Task<bool> SelectAsync(this Position item, IOrm orm, bool mustBeFound)
        {
            return SelectAsync(item, orm, mustBeFound, null);
        }
        
        /// <summary>
        /// No key is passed here. Find sets PositionId in item.RecordData just before calling this,
        /// so whatever identifies the row must already be in that RecordData. The table name
        /// "Position" is passed as a literal string to the orm.
        /// </summary>
        public static bool Select(this Position item, IOrm orm, bool mustBeFound, IEnumerable<PositionFieldIndex> fieldIndexes)
        {
            return orm.Select(item.RecordData, mustBeFound, "Position", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }
        
        public static Task<bool> SelectAsync(this Position item, IOrm orm, bool mustBeFound, IEnumerable<PositionFieldIndex> fieldIndexes)
        {
            return orm.SelectAsync(item.RecordData, mustBeFound, "Position", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }
        #endregion
        
        #region InsertOrUpdate API
        #region AddNew
        public static void AddNew(this Position item, IOrm orm)
        {
            AddNew(item, orm, null);
        }
        
        public static Task AddNewAsync(this Position item, IOrm orm)
        {
            return AddNewAsync(item, orm, null);
        }
        
        /// <summary>
        /// Unlike Update and InsertOrUpdate, this returns nothing, so no success flag reaches the
        /// caller from here.
        /// </summary>
        public static void AddNew(this Position item, IOrm orm, IEnumerable<PositionFieldIndex> fieldIndexes)
        {
            orm.Insert(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }
        
        public static async Task AddNewAsync(this Position item, IOrm orm, IEnumerable<PositionFieldIndex> fieldIndexes)
        {
            await orm.InsertAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }
        #endregion
        
        #region Update
        public static bool Update(this Position item, IOrm orm)
        {
            return Update(item, orm, null);
        }
        
        public static Task<bool> UpdateAsync(this Position item, IOrm orm)
        {
            return UpdateAsync(item, orm, null);
        }
        
        /// <summary>
        /// Returns the orm's bool unchanged; this method adds no check of its own.
        /// </summary>
        public static bool Update(this Position item, IOrm orm, IEnumerable<PositionFieldIndex> fieldIndexes)
        {
            return orm.Update(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }
        
        public static Task<bool> UpdateAsync(this Position item, IOrm orm, IEnumerable<PositionFieldIndex> fieldIndexes)
        {
            return orm.UpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }
        #endregion
        
        #region InsertOrUpdate
        public static bool InsertOrUpdate(this Position item, IOrm orm)
        {
            return InsertOrUpdate(item, orm, null);
        }
        
        public static Task<bool> InsertOrUpdateAsync(this Position item, IOrm orm)
        {
            return InsertOrUpdateAsync(item, orm, null);
        }
        
        public static bool InsertOrUpdate(this Position item, IOrm orm, IEnumerable<PositionFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdate(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }
        
        public static Task<bool> InsertOrUpdateAsync(this Position item, IOrm orm, IEnumerable<PositionFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }
        #endregion
        #endregion
        
        #region Delete
        /// <summary>
        /// Passes mustSucceed through unchanged and takes no field list, unlike the insert and
        /// update methods.
        /// </summary>
        public static bool Delete(this Position item, IOrm orm, bool mustSucceed)
        {
            return orm.Delete(item.RecordData, mustSucceed);
        }
        
        public static Task<bool> DeleteAsync(this Position item, IOrm orm, bool mustSucceed)
        {
            return orm.DeleteAsync(item.RecordData, mustSucceed);
        }
        
        /// <summary>
        /// Builds a throwaway Position whose only value set here is the key. The delete therefore
        /// works from PositionId alone, and the caller needs no loaded item.
        /// </summary>
        public static bool Delete(IOrm orm, Int32 positionId, bool mustSucceed)
        {
            Position PositionItem = new Position();
            SetKey(PositionItem, positionId);
            return Delete(PositionItem, orm, mustSucceed);
        }
        
        public static Task<bool> DeleteAsync(IOrm orm, Int32 positionId, bool mustSucceed)
        {
            Position PositionItem = new Position();
            SetKey(PositionItem, positionId);
            return DeleteAsync(PositionItem, orm, mustSucceed);
        }
        #endregion
        
        #region Key
        /// <summary>
        /// Position has a single key field, PositionId. Find and the key-based Delete use SetKey
        /// and GetKey rather than the property directly.
        /// </summary>
        public static void SetKey(this Position item, Int32 positionId)
        {
            item.PositionId = positionId;
        }
        public static void GetKey(this Position item, out Int32 positionId)
        {
            positionId = item.PositionId;
        }
        #endregion
        
        #region FindAll
        /// <summary>
        /// Every filter is optional: null field lists, a null condition and a topLimitCount of -1
        /// are forwarded unchanged. This overload always passes distinct as false. The table's
        /// invariant metadata tells the orm what to read, and each returned RecordData becomes a
        /// Position through Position.Create, keeping the orm's order.
        /// </summary>
        public static Position[] FindAll(IOrm orm, IEnumerable<PositionFieldIndex> fieldIndexes = null, string sqlCondition = null, IEnumerable<PositionFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1)
        {
            return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }
        
        /// <summary>
        /// Unlike the synchronous FindAll, this overload has no default values, so a caller must
        /// pass all five arguments even when only the orm is needed.
        /// </summary>
        public static Task<Position[]> FindAllAsync(IOrm orm, IEnumerable<PositionFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<PositionFieldIndex> orderByFieldIndexes, int topLimitCount)
        {
            return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }
        
        public static Position[] FindAll(IOrm orm, IEnumerable<PositionFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<PositionFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            return Utilities.ConvertAll(orm.ReadAll(PositionMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct), Position.Create);
        }
        
        /// <summary>
        /// The conversion to Position runs only after the awaited read completes.
        /// </summary>
        public static async Task<Position[]> FindAllAsync(IOrm orm, IEnumerable<PositionFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<PositionFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            return Utilities.ConvertAll(await orm.ReadAllAsync(PositionMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct), Position.Create);
        }
        #endregion
        
        #region AddAll functions
        public static int InsertAll(IOrm orm, IList<Position> items)
        {
            return InsertAll(orm, items, null);
        }
        
        public static Task<int> InsertAllAsync(IOrm orm, IList<Position> items)
        {
            return InsertAllAsync(orm, items, null);
        }
        
        /// <summary>
        /// Items are mapped to their RecordData in list order before the orm call; the int returned
        /// is the orm's own count.
        /// </summary>
        public static int InsertAll(IOrm orm, IList<Position> items, IEnumerable<PositionFieldIndex> fieldIndexes)
        {
            return orm.InsertAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }
        
        public static Task<int> InsertAllAsync(IOrm orm, IList<Position> items, IEnumerable<PositionFieldIndex> fieldIndexes)
        {
            return orm.InsertAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }
        #endregion // AddAll functions
        
        #region UpdateAll functions
        public static int UpdateAll(IOrm orm, IList<Position> items)
        {
            return UpdateAll(orm, items, null);
        }
        
        public static Task<int> UpdateAllAsync(IOrm orm, IList<Position> items)
        {
            return UpdateAllAsync(orm, items, null);
        }
        
        public static int UpdateAll(IOrm orm, IList<Position> items, IEnumerable<PositionFieldIndex> fieldIndexes)
        {
            return orm.UpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }
        
        public static Task<int> UpdateAllAsync(IOrm orm, IList<Position> items, IEnumerable<PositionFieldIndex> fieldIndexes)
        {
            return orm.UpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }
        #endregion // UpdateAll functions
        
        #region InsertOrUpdateAll functions
        public static int InsertOrUpdateAll(IOrm orm, IList<Position> items)
        {
            return InsertOrUpdateAll(orm, items, null);
        }
        
        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<Position> items)
        {
            return InsertOrUpdateAllAsync(orm, items, null);
        }
        
        public static int InsertOrUpdateAll(IOrm orm, IList<Position> items, IEnumerable<PositionFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }
        
        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<Position> items, IEnumerable<PositionFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }
        #endregion // InsertOrUpdateAll functions
        
        #region DeleteAll functions
        /// <summary>
        /// No field list is taken; each item's RecordData is handed to the orm as a whole.
        /// </summary>
        public static int DeleteAll(IOrm orm, IList<Position> items)
        {
            return orm.DeleteAll(Utilities.ConvertAll(items, GetRecordData));
        }
        
        public static Task<int> DeleteAllAsync(IOrm orm, IList<Position> items)
        {
            return orm.DeleteAllAsync(Utilities.ConvertAll(items, GetRecordData));
        }
        #endregion // DeleteAll functions
        
        /// <summary>
        /// Field lists reach the orm as the enum's integer values, so the numeric values of
        /// PositionFieldIndex are what the orm sees.
        /// </summary>
        private static int CastFieldIndexToInt(PositionFieldIndex index) { return (int)index; }
        /// <summary>
        /// Method group used by Utilities.ConvertAll to turn a Position list into the RecordData
        /// list the orm's bulk calls take.
        /// </summary>
        private static RecordData GetRecordData(Position item) { return item.RecordData; }
    }
}
