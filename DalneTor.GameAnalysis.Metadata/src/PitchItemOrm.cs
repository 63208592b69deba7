/*
 * Extension and static helpers that persist PitchItem records through an IOrm, each sync method
 * paired with an async twin that calls the matching async IOrm method. Single-record calls hand
 * the item's RecordData to the ORM, and bulk calls first map the item list to a list of
 * RecordData. Field selections arrive as PitchItemFieldIndex values and are turned into ints by
 * CastFieldIndexToInt before reaching the ORM. The key (PitchId, ItemNo) is read and written only
 * through GetKey and SetKey, which Find uses to try a key and roll it back on a miss.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
    public static class PitchItemOrm
    {
        /// <summary>
        /// Shorter overloads throughout this class pass null as the field list to the overload that
        /// takes one.
        /// </summary>
        public static bool Find(this PitchItem item, IOrm orm, int pitchId, int itemNo, bool mustBeFound)
        {
            return Find(item, orm, pitchId, itemNo, mustBeFound, null);
        }

        public static Task<bool> FindAsync(this PitchItem item, IOrm orm, int pitchId, int itemNo, bool mustBeFound)
        {
            return FindAsync(item, orm, pitchId, itemNo, mustBeFound, null);
        }

        /// <summary>
        /// Points the item at the requested key and selects it, and on a miss puts the previous key
        /// back. Example: an item keyed (3, 1) calling Find(orm, 7, 2, false) that selects nothing
        /// returns false and is keyed (3, 1) again, while a hit leaves it keyed (7, 2).
        /// </summary>
        public static bool Find(this PitchItem item, IOrm orm, int pitchId, int itemNo, bool mustBeFound, IEnumerable<PitchItemFieldIndex> fieldIndexes)
        {
            // Saved before SetKey overwrites them, since they are the only copy of the old key.
            int savedPitchId;
            int savedItemNo;

            item.GetKey(out savedPitchId, out savedItemNo);

            item.SetKey(pitchId, itemNo);

            if (item.Select(orm, mustBeFound, fieldIndexes)) return true;
            
            item.SetKey(savedPitchId, savedItemNo);
            return false;
        }

        /// <summary>
        /// Same save, set, select and restore steps as Find, with the select awaited so the key is
        /// restored only after it finishes.
        /// </summary>
        public static async Task<bool> FindAsync(this PitchItem item, IOrm orm, int pitchId, int itemNo, bool mustBeFound, IEnumerable<PitchItemFieldIndex> fieldIndexes)
        {
            int savedPitchId;
            int savedItemNo;

            item.GetKey(out savedPitchId, out savedItemNo);

            item.SetKey(pitchId, itemNo);

            if (await item.SelectAsync(orm, mustBeFound, fieldIndexes)) return true;
            
            item.SetKey(savedPitchId, savedItemNo);
            return false;
        }

        public static bool Select(this PitchItem item, IOrm orm, bool mustBeFound)
        {
            return Select(item, orm, mustBeFound, null);
        }

        public static Task<bool> SelectAsync(this PitchItem item, IOrm orm, bool mustBeFound)
        {
            return SelectAsync(item, orm, mustBeFound, null);
        }

        /// <summary>
        /// Passes the item's RecordData, the name "PitchItem" and the field list converted to ints,
        /// and returns whatever the ORM's Select reports.
        /// </summary>
        public static bool Select(this PitchItem item, IOrm orm, bool mustBeFound, IEnumerable<PitchItemFieldIndex> fieldIndexes)
        {
            return orm.Select(item.RecordData, mustBeFound, "PitchItem", fieldIndexes.NullableConvertAll<PitchItemFieldIndex, int>(CastFieldIndexToInt));
        }

        public static Task<bool> SelectAsync(this PitchItem item, IOrm orm, bool mustBeFound, IEnumerable<PitchItemFieldIndex> fieldIndexes)
        {
            return orm.SelectAsync(item.RecordData, mustBeFound, "PitchItem", fieldIndexes.NullableConvertAll<PitchItemFieldIndex, int>(CastFieldIndexToInt));
        }

        public static void AddNew(this PitchItem item, IOrm orm)
        {
            AddNew(item, orm, null);
        }

        public static Task AddNewAsync(this PitchItem item, IOrm orm)
        {
            return AddNewAsync(item, orm, null);
        }

        /// <summary>
        /// Inserts the item's RecordData together with the field list converted to ints.
        /// </summary>
        public static void AddNew(this PitchItem item, IOrm orm, IEnumerable<PitchItemFieldIndex> fieldIndexes)
        {
            orm.Insert(item.RecordData, fieldIndexes.NullableConvertAll<PitchItemFieldIndex, int>(CastFieldIndexToInt));
        }

        public static async Task AddNewAsync(this PitchItem item, IOrm orm, IEnumerable<PitchItemFieldIndex> fieldIndexes)
        {
            await orm.InsertAsync(item.RecordData, fieldIndexes.NullableConvertAll<PitchItemFieldIndex, int>(CastFieldIndexToInt));
        }

        public static bool Update(this PitchItem item, IOrm orm)
        {
            return Update(item, orm, null);
        }

        public static Task<bool> UpdateAsync(this PitchItem item, IOrm orm)
        {
            return UpdateAsync(item, orm, null);
        }

        /// <summary>
        /// Writes the item's RecordData back with the converted field list, and the bool comes
        /// straight from the ORM.
        /// </summary>
        public static bool Update(this PitchItem item, IOrm orm, IEnumerable<PitchItemFieldIndex> fieldIndexes)
        {
            return orm.Update(item.RecordData, fieldIndexes.NullableConvertAll<PitchItemFieldIndex, int>(CastFieldIndexToInt));
        }

        public static Task<bool> UpdateAsync(this PitchItem item, IOrm orm, IEnumerable<PitchItemFieldIndex> fieldIndexes)
        {
            return orm.UpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll<PitchItemFieldIndex, int>(CastFieldIndexToInt));
        }
        
        public static bool InsertOrUpdate(this PitchItem item, IOrm orm)
        {
            return InsertOrUpdate(item, orm, null);
        }

        public static Task<bool> InsertOrUpdateAsync(this PitchItem item, IOrm orm)
        {
            return InsertOrUpdateAsync(item, orm, null);
        }

        /// <summary>
        /// Leaves the choice between insert and update to the ORM's InsertOrUpdate.
        /// </summary>
        public static bool InsertOrUpdate(this PitchItem item, IOrm orm, IEnumerable<PitchItemFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdate(item.RecordData, fieldIndexes.NullableConvertAll<PitchItemFieldIndex, int>(CastFieldIndexToInt));
        }

        public static Task<bool> InsertOrUpdateAsync(this PitchItem item, IOrm orm, IEnumerable<PitchItemFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll<PitchItemFieldIndex, int>(CastFieldIndexToInt));
        }
        
        /// <summary>
        /// Deletes by the item's RecordData, with mustSucceed forwarded unchanged.
        /// </summary>
        public static bool Delete(this PitchItem item, IOrm orm, bool mustSucceed)
        {
            return orm.Delete(item.RecordData, mustSucceed);
        }

        public static Task<bool> DeleteAsync(this PitchItem item, IOrm orm, bool mustSucceed)
        {
            return orm.DeleteAsync(item.RecordData, mustSucceed);
        }
        
        /// <summary>
        /// Lets a caller delete by key without loading the record: a new PitchItem is given only
        /// the key and passed to the instance Delete.
        /// </summary>
        public static bool Delete(IOrm orm, int pitchId, int itemNo, bool mustSucceed)
        {
            var item = new PitchItem();
            item.SetKey(pitchId, itemNo);
            return item.Delete(orm, mustSucceed);
        }

        /// <summary>
        /// Async form of the key-only delete, returning the task from the instance DeleteAsync
        /// without awaiting it.
        /// </summary>
        public static Task<bool> DeleteAsync(IOrm orm, int pitchId, int itemNo, bool mustSucceed)
        {
            var item = new PitchItem();
            item.SetKey(pitchId, itemNo);
            return item.DeleteAsync(orm, mustSucceed);
        }
        
        /// <summary>
        /// The key is the pair PitchId and ItemNo, and Find and the key-only deletes rely on
        /// setting both.
        /// </summary>
        public static void SetKey(this PitchItem item, int pitchId, int itemNo)
        {
            item.PitchId = pitchId;
            item.ItemNo = itemNo;
        }

        /// <summary>
        /// Returns the key through out parameters so Find can save it before changing it.
        /// </summary>
        public static void GetKey(this PitchItem item, out int pitchId, out int itemNo)
        {
            pitchId = item.PitchId;
            itemNo = item.ItemNo;
        }

        /// <summary>
        /// Defaults give a null field list, condition and ordering and a topLimitCount of -1, with
        /// distinct fixed to false.
        /// </summary>
        public static PitchItem[] FindAll(IOrm orm, IEnumerable<PitchItemFieldIndex> fieldIndexes = null, string sqlCondition = null, IEnumerable<PitchItemFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1)
        {
            return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        /// <summary>
        /// Unlike FindAll, this overload has no default values, so every argument must be given.
        /// </summary>
        public static Task<PitchItem[]> FindAllAsync(IOrm orm, IEnumerable<PitchItemFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<PitchItemFieldIndex> orderByFieldIndexes, int topLimitCount)
        {
            return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }
        
        /// <summary>
        /// Reads through PitchItemMetadata.Invariant, converting both the selected and the ordering
        /// field lists to ints, then wraps each returned RecordData in a PitchItem via
        /// PitchItem.Create.
        /// </summary>
        public static PitchItem[] FindAll(IOrm orm, IEnumerable<PitchItemFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<PitchItemFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            return orm.ReadAll(PitchItemMetadata.Invariant,
                               fieldIndexes.NullableConvertAll<PitchItemFieldIndex, int>(CastFieldIndexToInt),
                               sqlCondition,
                               orderByFieldIndexes.NullableConvertAll<PitchItemFieldIndex, int>(CastFieldIndexToInt),
                               topLimitCount,
                               distinct).ConvertAll<RecordData, PitchItem>(PitchItem.Create);
        }

        /// <summary>
        /// Awaits the read before converting, so the PitchItem array is built only once the ORM has
        /// returned its rows.
        /// </summary>
        public static async Task<PitchItem[]> FindAllAsync(IOrm orm, IEnumerable<PitchItemFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<PitchItemFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            return (await orm.ReadAllAsync(PitchItemMetadata.Invariant,
                                   fieldIndexes.NullableConvertAll<PitchItemFieldIndex, int>(CastFieldIndexToInt),
                                   sqlCondition,
                                   orderByFieldIndexes.NullableConvertAll<PitchItemFieldIndex, int>(CastFieldIndexToInt),
                                   topLimitCount,
                                   distinct)).ConvertAll<RecordData, PitchItem>(PitchItem.Create);
        }

        public static int InsertAll(IOrm orm, IList<PitchItem> items)
        {
            return InsertAll(orm, items, null);
        }

        public static Task<int> InsertAllAsync(IOrm orm, IList<PitchItem> items)
        {
            return InsertAllAsync(orm, items, null);
        }

        /// <summary>
        /// Maps each item to its RecordData with GetRecordData and returns the count the ORM
        /// reports.
        /// </summary>
        public static int InsertAll(IOrm orm, IList<PitchItem> items, IEnumerable<PitchItemFieldIndex> fieldIndexes)
        {
            return orm.InsertAll(items.ConvertAll<PitchItem, RecordData>(GetRecordData),
                                     fieldIndexes.NullableConvertAll<PitchItemFieldIndex, int>(CastFieldIndexToInt));
        }

        public static Task<int> InsertAllAsync(IOrm orm, IList<PitchItem> items, IEnumerable<PitchItemFieldIndex> fieldIndexes)
        {
            return orm.InsertAllAsync(items.ConvertAll<PitchItem, RecordData>(GetRecordData),
                                     fieldIndexes.NullableConvertAll<PitchItemFieldIndex, int>(CastFieldIndexToInt));
        }

        public static int UpdateAll(IOrm orm, IList<PitchItem> items)
        {
            return UpdateAll(orm, items, null);
        }

        public static Task<int> UpdateAllAsync(IOrm orm, IList<PitchItem> items)
        {
            return UpdateAllAsync(orm, items, null);
        }

        /// <summary>
        /// Same mapping as InsertAll, applied to the ORM's UpdateAll.
        /// </summary>
        public static int UpdateAll(IOrm orm, IList<PitchItem> items, IEnumerable<PitchItemFieldIndex> fieldIndexes)
        {
            return orm.UpdateAll(items.ConvertAll<PitchItem, RecordData>(GetRecordData),
                                     fieldIndexes.NullableConvertAll<PitchItemFieldIndex, int>(CastFieldIndexToInt));
        }
        
        public static Task<int> UpdateAllAsync(IOrm orm, IList<PitchItem> items, IEnumerable<PitchItemFieldIndex> fieldIndexes)
        {
            return orm.UpdateAllAsync(items.ConvertAll<PitchItem, RecordData>(GetRecordData),
                                     fieldIndexes.NullableConvertAll<PitchItemFieldIndex, int>(CastFieldIndexToInt));
        }

        public static int InsertOrUpdateAll(IOrm orm, IList<PitchItem> items)
        {
            return InsertOrUpdateAll(orm, items, null);
        }

        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<PitchItem> items)
        {
            return InsertOrUpdateAllAsync(orm, items, null);
        }

        /// <summary>
        /// Same mapping, with the choice between insert and update left to the ORM.
        /// </summary>
        public static int InsertOrUpdateAll(IOrm orm, IList<PitchItem> items, IEnumerable<PitchItemFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAll(items.ConvertAll<PitchItem, RecordData>(GetRecordData),
                                     fieldIndexes.NullableConvertAll<PitchItemFieldIndex, int>(CastFieldIndexToInt));
        }
        
        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<PitchItem> items, IEnumerable<PitchItemFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAllAsync(items.ConvertAll<PitchItem, RecordData>(GetRecordData),
                                     fieldIndexes.NullableConvertAll<PitchItemFieldIndex, int>(CastFieldIndexToInt));
        }
        
        /// <summary>
        /// Deletes by each item's RecordData, and unlike the other bulk calls it takes no field
        /// list.
        /// </summary>
        public static int DeleteAll(IOrm orm, IList<PitchItem> items)
        {
            return orm.DeleteAll(items.ConvertAll<PitchItem, RecordData>(GetRecordData));
        }

        public static Task<int> DeleteAllAsync(IOrm orm, IList<PitchItem> items)
        {
            return orm.DeleteAllAsync(items.ConvertAll<PitchItem, RecordData>(GetRecordData));
        }
        
        /// <summary>
        /// Casts an enum value to its underlying int, so a PitchItemFieldIndex whose value is 4
        /// reaches the ORM as 4.
        /// </summary>
        private static int CastFieldIndexToInt(PitchItemFieldIndex index)
        {
            return (int)index;
        }
        
        /// <summary>
        /// Used by the bulk methods so ConvertAll can turn each item into its RecordData.
        /// </summary>
        private static RecordData GetRecordData(PitchItem item)
        {
            return item.RecordData;
        }
    }
}
