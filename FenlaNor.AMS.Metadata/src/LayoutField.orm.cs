/*
 * Adds persistence operations to LayoutField as extension and static methods, each turning the
 * entity into its RecordData and handing it to an IOrm along with an optional column list. Every
 * operation has a synchronous and an asynchronous form, and the shorter overloads pass null for
 * the column list and forward to the full one. CastFieldIndexToInt casts the typed
 * LayoutFieldFieldIndex values to the plain integers IOrm takes. Find and the static Delete call
 * SetKey to put the LayoutId and FieldId pair into the record before the ORM call. FindAll turns
 * the rows the ORM returns back into LayoutField objects through LayoutField.Create.
 */
using DalneTor.Core;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
    public static class LayoutFieldOrm
    {
        #region Basic CRUD

        /// <summary>
        /// Shorthand for the full Find overload with a null column list; the key-restoring
        /// behaviour described there applies unchanged.
        /// </summary>
        public static bool Find(this LayoutField item, IOrm orm, int layoutId, int fieldId, bool mustBeFound)
        {
            return item.Find(orm, layoutId, fieldId, mustBeFound, null);
        }

        public static System.Threading.Tasks.Task<bool> FindAsync(this LayoutField item, IOrm orm, int layoutId, int fieldId, bool mustBeFound)
        {
            return item.FindAsync(orm, layoutId, fieldId, mustBeFound, null);
        }

        /// <summary>
        /// Writes the requested key into item, runs Select, and on a false result writes the
        /// previous key back, so a miss leaves the item keyed as before. Example: an item keyed (3,
        /// 7) searched with (5, 9) and not found ends keyed (3, 7) again. The restore runs only on
        /// a false return; if Select throws, the new key stays in place. Only the key is put back
        /// here, not any other column Select may have written.
        /// </summary>
        public static bool Find(this LayoutField item, IOrm orm, int layoutId, int fieldId, bool mustBeFound, System.Collections.Generic.IEnumerable<LayoutFieldFieldIndex> fieldIndexes)
        {
            int oldLayoutId;
            int oldFieldId;
            // The old key has to be captured before SetKey overwrites it, otherwise there is
            // nothing to restore on a miss.
            item.GetKey(out oldLayoutId, out oldFieldId);

            item.SetKey(layoutId, fieldId);
            if (item.Select(orm, mustBeFound, fieldIndexes))
                return true;

            item.SetKey(oldLayoutId, oldFieldId);
            return false;
        }

        /// <summary>
        /// Follows the same save, set, select and restore sequence as Find, with the restore
        /// running after the awaited SelectAsync completes, so the item carries the requested key
        /// for as long as the task is pending.
        /// </summary>
        public static async System.Threading.Tasks.Task<bool> FindAsync(this LayoutField item, IOrm orm, int layoutId, int fieldId, bool mustBeFound, System.Collections.Generic.IEnumerable<LayoutFieldFieldIndex> fieldIndexes)
        {
            int oldLayoutId;
            int oldFieldId;
            item.GetKey(out oldLayoutId, out oldFieldId);

            item.SetKey(layoutId, fieldId);
            if (await item.SelectAsync(orm, mustBeFound, fieldIndexes))
                return true;

            item.SetKey(oldLayoutId, oldFieldId);
            return false;
        }

        public static bool Select(this LayoutField item, IOrm orm, bool mustBeFound)
        {
            return item.Select(orm, mustBeFound, null);
        }

        public static System.Threading.Tasks.Task<bool> SelectAsync(this LayoutField item, IOrm orm, bool mustBeFound)
        {
            return item.SelectAsync(orm, mustBeFound, null);
        }

        /// <summary>
        /// Find relies on this call working from the key already stored in item. The fixed
        /// "LayoutField" string goes to the ORM alongside the record, and the column list is
        /// converted to integers first.
        /// </summary>
        public static bool Select(this LayoutField item, IOrm orm, bool mustBeFound, System.Collections.Generic.IEnumerable<LayoutFieldFieldIndex> fieldIndexes)
        {
            return orm.Select(item.RecordData, mustBeFound, "LayoutField", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static System.Threading.Tasks.Task<bool> SelectAsync(this LayoutField item, IOrm orm, bool mustBeFound, System.Collections.Generic.IEnumerable<LayoutFieldFieldIndex> fieldIndexes)
        {
            return orm.SelectAsync(item.RecordData, mustBeFound, "LayoutField", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static void AddNew(this LayoutField item, IOrm orm)
        {
            item.AddNew(orm, null);
        }

        public static System.Threading.Tasks.Task AddNewAsync(this LayoutField item, IOrm orm)
        {
            return item.AddNewAsync(orm, null);
        }

        /// <summary>
        /// Inserts item's RecordData and returns nothing, unlike Update and InsertOrUpdate, which
        /// hand back the ORM's boolean.
        /// </summary>
        public static void AddNew(this LayoutField item, IOrm orm, System.Collections.Generic.IEnumerable<LayoutFieldFieldIndex> fieldIndexes)
        {
            orm.Insert(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static async System.Threading.Tasks.Task AddNewAsync(this LayoutField item, IOrm orm, System.Collections.Generic.IEnumerable<LayoutFieldFieldIndex> fieldIndexes)
        {
            await orm.InsertAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static bool Update(this LayoutField item, IOrm orm)
        {
            return item.Update(orm, null);
        }

        public static System.Threading.Tasks.Task<bool> UpdateAsync(this LayoutField item, IOrm orm)
        {
            return item.UpdateAsync(orm, null);
        }

        /// <summary>
        /// Passes the ORM's boolean back unchanged; the column list is converted to integers before
        /// the call.
        /// </summary>
        public static bool Update(this LayoutField item, IOrm orm, System.Collections.Generic.IEnumerable<LayoutFieldFieldIndex> fieldIndexes)
        {
            return orm.Update(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static System.Threading.Tasks.Task<bool> UpdateAsync(this LayoutField item, IOrm orm, System.Collections.Generic.IEnumerable<LayoutFieldFieldIndex> fieldIndexes)
        {
            return orm.UpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static bool InsertOrUpdate(this LayoutField item, IOrm orm)
        {
            return item.InsertOrUpdate(orm, null);
        }

        public static System.Threading.Tasks.Task<bool> InsertOrUpdateAsync(this LayoutField item, IOrm orm)
        {
            return item.InsertOrUpdateAsync(orm, null);
        }

        public static bool InsertOrUpdate(this LayoutField item, IOrm orm, System.Collections.Generic.IEnumerable<LayoutFieldFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdate(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static System.Threading.Tasks.Task<bool> InsertOrUpdateAsync(this LayoutField item, IOrm orm, System.Collections.Generic.IEnumerable<LayoutFieldFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Delete takes no column list because only the record itself is sent; mustSucceed goes to
        /// the ORM untouched.
        /// </summary>
        public static bool Delete(this LayoutField item, IOrm orm, bool mustSucceed)
        {
            return orm.Delete(item.RecordData, mustSucceed);
        }

        public static System.Threading.Tasks.Task<bool> DeleteAsync(this LayoutField item, IOrm orm, bool mustSucceed)
        {
            return orm.DeleteAsync(item.RecordData, mustSucceed);
        }

        /// <summary>
        /// Deletes by key without loading the row first. A fresh LayoutField gets only LayoutId and
        /// FieldId set and is passed to the instance Delete, so its other columns hold whatever a
        /// new LayoutField starts with.
        /// </summary>
        public static bool Delete(IOrm orm, int layoutId, int fieldId, bool mustSucceed)
        {
            var item = new LayoutField();
            item.SetKey(layoutId, fieldId);
            return item.Delete(orm, mustSucceed);
        }

        /// <summary>
        /// Builds the key-only item the same way and returns the ORM's task directly instead of
        /// awaiting it.
        /// </summary>
        public static System.Threading.Tasks.Task<bool> DeleteAsync(IOrm orm, int layoutId, int fieldId, bool mustSucceed)
        {
            var item = new LayoutField();
            item.SetKey(layoutId, fieldId);
            return item.DeleteAsync(orm, mustSucceed);
        }

        #endregion

        #region Key Management

        /// <summary>
        /// Writes the two parts of the composite key; Find and the static Delete call this before
        /// handing the record to the ORM.
        /// </summary>
        public static void SetKey(this LayoutField item, int layoutId, int fieldId)
        {
            item.LayoutId = layoutId;
            item.FieldId = fieldId;
        }

        /// <summary>
        /// Returns the key through out parameters so Find can save it before changing it.
        /// </summary>
        public static void GetKey(this LayoutField item, out int layoutId, out int fieldId)
        {
            layoutId = item.LayoutId;
            fieldId = item.FieldId;
        }

        #endregion

        #region Collection Methods

        /// <summary>
        /// Its optional parameters make this the simplest entry point, and it always forwards
        /// distinct as false. The asynchronous counterpart below has no defaults, so every argument
        /// must be supplied there.
        /// </summary>
        public static LayoutField[] FindAll(IOrm orm, System.Collections.Generic.IEnumerable<LayoutFieldFieldIndex> fieldIndexes = null, string sqlCondition = null, System.Collections.Generic.IEnumerable<LayoutFieldFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1)
        {
            return LayoutFieldOrm.FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        public static System.Threading.Tasks.Task<LayoutField[]> FindAllAsync(IOrm orm, System.Collections.Generic.IEnumerable<LayoutFieldFieldIndex> fieldIndexes, string sqlCondition, System.Collections.Generic.IEnumerable<LayoutFieldFieldIndex> orderByFieldIndexes, int topLimitCount)
        {
            return LayoutFieldOrm.FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        /// <summary>
        /// Reads rows described by LayoutFieldMetadata.Invariant. The column and ordering lists are
        /// converted to integers, while sqlCondition, topLimitCount and distinct pass through as
        /// given. Each returned RecordData is then wrapped in a LayoutField via LayoutField.Create,
        /// keeping the order the ORM returned.
        /// </summary>
        public static LayoutField[] FindAll(IOrm orm, System.Collections.Generic.IEnumerable<LayoutFieldFieldIndex> fieldIndexes, string sqlCondition, System.Collections.Generic.IEnumerable<LayoutFieldFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            return Utilities.ConvertAll(
                orm.ReadAll(LayoutFieldMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct),
                LayoutField.Create);
        }

        public static async System.Threading.Tasks.Task<LayoutField[]> FindAllAsync(IOrm orm, System.Collections.Generic.IEnumerable<LayoutFieldFieldIndex> fieldIndexes, string sqlCondition, System.Collections.Generic.IEnumerable<LayoutFieldFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            return Utilities.ConvertAll(
                await orm.ReadAllAsync(LayoutFieldMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct),
                LayoutField.Create);
        }

        /// <summary>
        /// Collection writes map each entity to its RecordData in list order with
        /// Utilities.ConvertAll and make a single ORM call; the int result is whatever count the
        /// ORM reports.
        /// </summary>
        public static int InsertAll(IOrm orm, System.Collections.Generic.IList<LayoutField> items)
        {
            return LayoutFieldOrm.InsertAll(orm, items, null);
        }

        public static System.Threading.Tasks.Task<int> InsertAllAsync(IOrm orm, System.Collections.Generic.IList<LayoutField> items)
        {
            return LayoutFieldOrm.InsertAllAsync(orm, items, null);
        }

        public static int InsertAll(IOrm orm, System.Collections.Generic.IList<LayoutField> items, System.Collections.Generic.IEnumerable<LayoutFieldFieldIndex> fieldIndexes)
        {
            return orm.InsertAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static System.Threading.Tasks.Task<int> InsertAllAsync(IOrm orm, System.Collections.Generic.IList<LayoutField> items, System.Collections.Generic.IEnumerable<LayoutFieldFieldIndex> fieldIndexes)
        {
            return orm.InsertAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static int UpdateAll(IOrm orm, System.Collections.Generic.IList<LayoutField> items)
        {
            return LayoutFieldOrm.UpdateAll(orm, items, null);
        }

        public static System.Threading.Tasks.Task<int> UpdateAllAsync(IOrm orm, System.Collections.Generic.IList<LayoutField> items)
        {
            return LayoutFieldOrm.UpdateAllAsync(orm, items, null);
        }

        public static int UpdateAll(IOrm orm, System.Collections.Generic.IList<LayoutField> items, System.Collections.Generic.IEnumerable<LayoutFieldFieldIndex> fieldIndexes)
        {
            return orm.UpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static System.Threading.Tasks.Task<int> UpdateAllAsync(IOrm orm, System.Collections.Generic.IList<LayoutField> items, System.Collections.Generic.IEnumerable<LayoutFieldFieldIndex> fieldIndexes)
        {
            return orm.UpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static int InsertOrUpdateAll(IOrm orm, System.Collections.Generic.IList<LayoutField> items)
        {
            return LayoutFieldOrm.InsertOrUpdateAll(orm, items, null);
        }

        public static System.Threading.Tasks.Task<int> InsertOrUpdateAllAsync(IOrm orm, System.Collections.Generic.IList<LayoutField> items)
        {
            return LayoutFieldOrm.InsertOrUpdateAllAsync(orm, items, null);
        }

        public static int InsertOrUpdateAll(IOrm orm, System.Collections.Generic.IList<LayoutField> items, System.Collections.Generic.IEnumerable<LayoutFieldFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static System.Threading.Tasks.Task<int> InsertOrUpdateAllAsync(IOrm orm, System.Collections.Generic.IList<LayoutField> items, System.Collections.Generic.IEnumerable<LayoutFieldFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Like the single-item Delete, DeleteAll takes no column list and sends only the records.
        /// </summary>
        public static int DeleteAll(IOrm orm, System.Collections.Generic.IList<LayoutField> items)
        {
            return orm.DeleteAll(Utilities.ConvertAll(items, GetRecordData));
        }

        public static System.Threading.Tasks.Task<int> DeleteAllAsync(IOrm orm, System.Collections.Generic.IList<LayoutField> items)
        {
            return orm.DeleteAllAsync(Utilities.ConvertAll(items, GetRecordData));
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// IOrm takes column selections as integers, so each enum member is passed as its
        /// underlying number.
        /// </summary>
        private static int CastFieldIndexToInt(LayoutFieldFieldIndex index)
        {
            return (int)index;
        }

        /// <summary>
        /// Method group used by ConvertAll to pull the RecordData out of each entity for the
        /// collection methods.
        /// </summary>
        private static RecordData GetRecordData(LayoutField item)
        {
            return item.RecordData;
        }

        #endregion
    }
}
