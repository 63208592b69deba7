/*
 * Extension and static helpers that move Layout records through an IOrm. Single-item operations
 * hand the ORM the item's RecordData, and any LayoutFieldIndex lists are cast to ints with
 * CastFieldIndexToInt before being passed along. Most shorter overloads forward null for the field
 * list, or false for distinct in FindAll, so the longest overload of each pair holds the real
 * call. Synchronous and async versions behave the same way. Find writes the requested key onto the
 * caller's item before selecting, and puts the previous key back when the select returns false.
 * Bulk methods unwrap an IList<Layout> to RecordData, and FindAll wraps each returned record back
 * into a Layout through Layout.Create.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
    public static class LayoutOrm
    {
        public static bool Find(this Layout item, IOrm orm, int layoutId, bool mustBeFound)
        {
            return Find(item, orm, layoutId, mustBeFound, null);
        }

        public static Task<bool> FindAsync(this Layout item, IOrm orm, int layoutId, bool mustBeFound)
        {
            return FindAsync(item, orm, layoutId, mustBeFound, null);
        }

        /// <summary>
        /// Loads the row keyed by layoutId into the caller's item. The current key is read first so
        /// that a miss leaves the item keyed as before. For example, an item keyed 5 that finds
        /// nothing for key 9 is set back to 5 and false is returned, while a hit keeps key 9.
        /// </summary>
        public static bool Find(this Layout item, IOrm orm, int layoutId, bool mustBeFound, IEnumerable<LayoutFieldIndex>? fieldIndexes)
        {
            item.GetKey(out int savedLayoutId);

            // Select works only from the item's own state, so the target key has to be on the item
            // before the call.
            item.SetKey(layoutId);
            if (item.Select(orm, mustBeFound, fieldIndexes))
            {
                return true;
            }
            // Only the false path restores the saved key; on true the caller keeps the key it
            // asked for.
            item.SetKey(savedLayoutId);
            return false;
        }

        /// <summary>
        /// Async twin of Find with the same save, set and restore order; the restore runs only
        /// after the awaited select has completed.
        /// </summary>
        public static async Task<bool> FindAsync(this Layout item, IOrm orm, int layoutId, bool mustBeFound, IEnumerable<LayoutFieldIndex>? fieldIndexes)
        {
            item.GetKey(out int savedLayoutId);

            item.SetKey(layoutId);
            if (await item.SelectAsync(orm, mustBeFound, fieldIndexes))
            {
                return true;
            }
            item.SetKey(savedLayoutId);
            return false;
        }

        public static bool Select(this Layout item, IOrm orm, bool mustBeFound)
        {
            return Select(item, orm, mustBeFound, null);
        }

        public static Task<bool> SelectAsync(this Layout item, IOrm orm, bool mustBeFound)
        {
            return SelectAsync(item, orm, mustBeFound, null);
        }

        public static bool Select(this Layout item, IOrm orm, bool mustBeFound, IEnumerable<LayoutFieldIndex>? fieldIndexes)
        {
            // Here the ORM is given the literal name "Layout", whereas FindAll identifies the
            // record type through LayoutMetadata.Invariant.
            return orm.Select(item.RecordData, mustBeFound, "Layout", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<bool> SelectAsync(this Layout item, IOrm orm, bool mustBeFound, IEnumerable<LayoutFieldIndex>? fieldIndexes)
        {
            return orm.SelectAsync(item.RecordData, mustBeFound, "Layout", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static void AddNew(this Layout item, IOrm orm)
        {
            AddNew(item, orm, null);
        }

        public static Task AddNewAsync(this Layout item, IOrm orm)
        {
            return AddNewAsync(item, orm, null);
        }

        public static void AddNew(this Layout item, IOrm orm, IEnumerable<LayoutFieldIndex>? fieldIndexes)
        {
            orm.Insert(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static async Task AddNewAsync(this Layout item, IOrm orm, IEnumerable<LayoutFieldIndex>? fieldIndexes)
        {
            await orm.InsertAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static bool Update(this Layout item, IOrm orm)
        {
            return Update(item, orm, null);
        }

        public static Task<bool> UpdateAsync(this Layout item, IOrm orm)
        {
            return UpdateAsync(item, orm, null);
        }

        public static bool Update(this Layout item, IOrm orm, IEnumerable<LayoutFieldIndex>? fieldIndexes)
        {
            return orm.Update(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<bool> UpdateAsync(this Layout item, IOrm orm, IEnumerable<LayoutFieldIndex>? fieldIndexes)
        {
            return orm.UpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static bool InsertOrUpdate(this Layout item, IOrm orm)
        {
            return InsertOrUpdate(item, orm, null);
        }

        public static Task<bool> InsertOrUpdateAsync(this Layout item, IOrm orm)
        {
            return InsertOrUpdateAsync(item, orm, null);
        }

        public static bool InsertOrUpdate(this Layout item, IOrm orm, IEnumerable<LayoutFieldIndex>? fieldIndexes)
        {
            return orm.InsertOrUpdate(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<bool> InsertOrUpdateAsync(this Layout item, IOrm orm, IEnumerable<LayoutFieldIndex>? fieldIndexes)
        {
            return orm.InsertOrUpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// mustSucceed is passed straight through, and the returned bool is whatever orm.Delete
        /// reports.
        /// </summary>
        public static bool Delete(this Layout item, IOrm orm, bool mustSucceed)
        {
            return orm.Delete(item.RecordData, mustSucceed);
        }

        public static Task<bool> DeleteAsync(this Layout item, IOrm orm, bool mustSucceed)
        {
            return orm.DeleteAsync(item.RecordData, mustSucceed);
        }

        /// <summary>
        /// Deletes by key without loading the row first. A fresh Layout carrying only layoutId is
        /// built and sent through the instance Delete, so every other field holds the defaults of a
        /// new Layout.
        /// </summary>
        public static bool Delete(IOrm orm, int layoutId, bool mustSucceed)
        {
            Layout o = new Layout();
            o.SetKey(layoutId);
            return Delete(o, orm, mustSucceed);
        }

        public static Task<bool> DeleteAsync(IOrm orm, int layoutId, bool mustSucceed)
        {
            Layout o = new Layout();
            o.SetKey(layoutId);
            return DeleteAsync(o, orm, mustSucceed);
        }

        /// <summary>
        /// SetKey and GetKey are the key accessors Find uses to save and restore LayoutId; the
        /// static Delete overloads use SetKey to address a row.
        /// </summary>
        public static void SetKey(this Layout item, int layoutId)
        {
            item.LayoutId = layoutId;
        }

        public static void GetKey(this Layout item, out int layoutId)
        {
            layoutId = item.LayoutId;
        }

        /// <summary>
        /// Convenience overload with optional parameters that fixes distinct to false. sqlCondition
        /// is handed to the ORM as given, and topLimitCount defaults to -1.
        /// </summary>
        public static Layout[] FindAll(IOrm orm,
            IEnumerable<LayoutFieldIndex>? fieldIndexes = null, string? sqlCondition = null,
            IEnumerable<LayoutFieldIndex>? orderByFieldIndexes = null, int topLimitCount = -1)
        {
            return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        /// <summary>
        /// Unlike the synchronous overload above, this one has no default values, so callers must
        /// supply all four arguments.
        /// </summary>
        public static Task<Layout[]> FindAllAsync(IOrm orm,
            IEnumerable<LayoutFieldIndex>? fieldIndexes, string? sqlCondition,
            IEnumerable<LayoutFieldIndex>? orderByFieldIndexes, int topLimitCount)
        {
            return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        public static Layout[] FindAll(IOrm orm,
            IEnumerable<LayoutFieldIndex>? fieldIndexes, string? sqlCondition,
            IEnumerable<LayoutFieldIndex>? orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            // Reads with the layout's invariant metadata, converting both field lists to ints
            // first, then turns each returned RecordData into a Layout through Layout.Create.
            return Utilities.ConvertAll(orm.ReadAll(LayoutMetadata.Invariant,
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt),
                sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct), Layout.Create);
        }

        public static async Task<Layout[]> FindAllAsync(IOrm orm,
            IEnumerable<LayoutFieldIndex>? fieldIndexes, string? sqlCondition,
            IEnumerable<LayoutFieldIndex>? orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            return Utilities.ConvertAll(await orm.ReadAllAsync(LayoutMetadata.Invariant,
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt),
                sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct), Layout.Create);
        }

        public static int InsertAll(IOrm orm, IList<Layout> items)
        {
            return InsertAll(orm, items, null);
        }

        public static Task<int> InsertAllAsync(IOrm orm, IList<Layout> items)
        {
            return InsertAllAsync(orm, items, null);
        }

        public static int InsertAll(IOrm orm, IList<Layout> items, IEnumerable<LayoutFieldIndex>? fieldIndexes)
        {
            // The bulk helpers unwrap each Layout to its RecordData through GetRecordData and
            // return the int that the ORM reports.
            return orm.InsertAll(Utilities.ConvertAll(items, GetRecordData),
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<int> InsertAllAsync(IOrm orm, IList<Layout> items, IEnumerable<LayoutFieldIndex>? fieldIndexes)
        {
            return orm.InsertAllAsync(Utilities.ConvertAll(items, GetRecordData),
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static int UpdateAll(IOrm orm, IList<Layout> items)
        {
            return UpdateAll(orm, items, null);
        }

        public static Task<int> UpdateAllAsync(IOrm orm, IList<Layout> items)
        {
            return UpdateAllAsync(orm, items, null);
        }

        public static int UpdateAll(IOrm orm, IList<Layout> items, IEnumerable<LayoutFieldIndex>? fieldIndexes)
        {
            return orm.UpdateAll(Utilities.ConvertAll(items, GetRecordData),
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<int> UpdateAllAsync(IOrm orm, IList<Layout> items, IEnumerable<LayoutFieldIndex>? fieldIndexes)
        {
            return orm.UpdateAllAsync(Utilities.ConvertAll(items, GetRecordData),
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static int InsertOrUpdateAll(IOrm orm, IList<Layout> items)
        {
            return InsertOrUpdateAll(orm, items, null);
        }

        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<Layout> items)
        {
            return InsertOrUpdateAllAsync(orm, items, null);
        }

        public static int InsertOrUpdateAll(IOrm orm, IList<Layout> items, IEnumerable<LayoutFieldIndex>? fieldIndexes)
        {
            return orm.InsertOrUpdateAll(Utilities.ConvertAll(items, GetRecordData),
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<Layout> items, IEnumerable<LayoutFieldIndex>? fieldIndexes)
        {
            return orm.InsertOrUpdateAllAsync(Utilities.ConvertAll(items, GetRecordData),
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// DeleteAll takes no field list, so it has no null-forwarding overload.
        /// </summary>
        public static int DeleteAll(IOrm orm, IList<Layout> items)
        {
            return orm.DeleteAll(Utilities.ConvertAll(items, GetRecordData));
        }

        public static Task<int> DeleteAllAsync(IOrm orm, IList<Layout> items)
        {
            return orm.DeleteAllAsync(Utilities.ConvertAll(items, GetRecordData));
        }

        /// <summary>
        /// Converter used for every field-index list; it passes the ORM the enum's underlying
        /// numeric value.
        /// </summary>
        private static int CastFieldIndexToInt(LayoutFieldIndex index)
        {
            return (int)index;
        }

        /// <summary>
        /// Method-group converter that lets the bulk methods hand the ORM a list of RecordData in
        /// place of a list of Layout.
        /// </summary>
        private static RecordData GetRecordData(Layout item)
        {
            return item.RecordData;
        }
    }
}
