using System;
using System.Collections.Generic;

using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
    /// <summary>
    /// Contains extension methods for performing database I/O on items of type <see cref="GACodeType"/>.
    /// </summary>
    public static class GACodeTypeOrm
    {
        /// <summary>
        /// Finds the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="orm">The orm.</param>
        /// <param name="codeTypeId">The code type identifier.</param>
        /// <param name="mustBeFound">if set to <c>true</c> the item must be found.</param>
        /// <returns><c>true</c> if the item is found, otherwise <c>false</c>.</returns>
        public static bool Find(this GACodeType item, IOrm orm,
            int codeTypeId, bool mustBeFound)
        {
            // A null field list is passed on unchanged, so the choice of which fields to read is
            // left to the orm.
            return item.Find(orm, codeTypeId, mustBeFound, null);
        }

        /// <summary>
        /// Finds the specified item asynchronously.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="orm">The orm.</param>
        /// <param name="codeTypeId">The code type identifier.</param>
        /// <param name="mustBeFound">if set to <c>true</c> the item must be found.</param>
        /// <returns>A async task returning a value indicating if the item was found.</returns>
        public static System.Threading.Tasks.Task<bool> FindAsync(this GACodeType item, IOrm orm,
            int codeTypeId, bool mustBeFound)
        {
            // Delegates with a null field list, in the same way as the synchronous overload.
            return item.FindAsync(orm, codeTypeId, mustBeFound, null);
        }

        /// <summary>
        /// Finds the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="orm">The orm.</param>
        /// <param name="codeTypeId">The code type identifier.</param>
        /// <param name="mustBeFound">if set to <c>true</c> the item must be found, otherwise an exception will be thrown.</param>
        /// <param name="fieldIndexes">The field indexes.</param>
        /// <returns><c>true</c> if the item is found, otherwise false.</returns>
        /// <exception cref="NoDataReturnedException">No data returned when a mandatory record find operation was performed.</exception>
        public static bool Find(this GACodeType item, IOrm orm,
            int codeTypeId, bool mustBeFound, IEnumerable<GACodeTypeFieldIndex> fieldIndexes)
        {
            // The current key is saved before being overwritten so a failed lookup can leave the
            // item as it was.
            int savedCodeTypeId; item.GetKey(out savedCodeTypeId);
            // Select reads by the key held in the record data, so the key must be set before the
            // call.
            item.SetKey(codeTypeId);
            // When mustBeFound is true a missing record throws instead of returning false, so the
            // restore below runs only for an optional lookup that found nothing.
            if (item.Select(orm, mustBeFound, fieldIndexes))
            {
                return true;
            }
            else
            // not found and must not be found
            {
                // Restoring the old key means a false result leaves the item's key unchanged;
                // other fields may still hold whatever Select left in them.
                item.SetKey(savedCodeTypeId);
                return false;
            }
        }

        /// <summary>
        /// Finds the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="orm">The orm.</param>
        /// <param name="codeTypeId">The code type identifier.</param>
        /// <param name="mustBeFound">if set to <c>true</c> the item must be found, otherwise an exception will be thrown.</param>
        /// <param name="fieldIndexes">The field indexes.</param>
        /// <returns>A async task returning a value indicating if the item was found.</returns>
        /// <exception cref="NoDataReturnedException">No data returned when a mandatory record find operation was performed.</exception>
        public static async System.Threading.Tasks.Task<bool> FindAsync(this GACodeType item, IOrm orm,
            int codeTypeId, bool mustBeFound, IEnumerable<GACodeTypeFieldIndex> fieldIndexes)
        {
            // Same save-and-restore of the key as the synchronous Find, carried across the await.
            int savedCodeTypeId; item.GetKey(out savedCodeTypeId);
            item.SetKey(codeTypeId);
            // The key set above must stay untouched until this await completes; another caller
            // changing the same item in between would make the lookup use the wrong key.
            if (await item.SelectAsync(orm, mustBeFound, fieldIndexes))
            {
                return true;
            }
            else
            // not found and must not be found
            {
                // Puts back the key saved before the lookup so a not-found result does not leave
                // the requested identifier on the item.
                item.SetKey(savedCodeTypeId);
                return false;
            }
        }

        /// <summary>
        /// Reads a selected record data.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="orm">The ORM.</param>
        /// <param name="mustBeFound">if set to <c>true</c> the item must be found, otherwise an exception will be thrown.</param>
        /// <returns><c>true</c> if the item is found, otherwise an exception will be thrown.</returns>
        public static bool Select(this GACodeType item, IOrm orm, bool mustBeFound)
        {
            // Passes a null field list, leaving the choice of fields to read to the orm.
            return item.Select(orm, mustBeFound, null);
        }

        /// <summary>
        /// Reads a selected record data.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="orm">The ORM.</param>
        /// <param name="mustBeFound">if set to <c>true</c> the item must be found, otherwise an exception will be thrown.</param>
        /// <returns>A async task returning a value indicating if the item was found.</returns>
        public static System.Threading.Tasks.Task<bool> SelectAsync(this GACodeType item, IOrm orm, bool mustBeFound)
        {
            // Passes a null field list, in the same way as Select.
            return item.SelectAsync(orm, mustBeFound, null);
        }

        /// <summary>
        /// Reads a selected record data.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="orm">The ORM.</param>
        /// <param name="mustBeFound">if set to <c>true</c> the item must be found, otherwise an exception will be thrown.</param>
        /// <param name="fieldIndexes">The field indexes.</param>
        /// <returns><c>true</c> if the item is found, otherwise an exception will be thrown.</returns>
        /// <exception cref="NoDataReturnedException">No data returned when a mandatory record find operation was performed.</exception>
        public static bool Select(this GACodeType item, IOrm orm, bool mustBeFound, IEnumerable<GACodeTypeFieldIndex> fieldIndexes)
        {
            // The table name is given as the literal "GACodeType" and must match the name the orm
            // expects for this record type.
            return orm.Select(item.RecordData, mustBeFound, "GACodeType",
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Reads a selected record data.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="orm">The ORM.</param>
        /// <param name="mustBeFound">if set to <c>true</c> the item must be found, otherwise an exception will be thrown.</param>
        /// <param name="fieldIndexes">The field indexes.</param>
        /// <returns>A async task returning a value indicating if the item was found.</returns>
        /// <exception cref="NoDataReturnedException">No data returned when a mandatory record find operation was performed.</exception>
        public static System.Threading.Tasks.Task<bool> SelectAsync(this GACodeType item, IOrm orm, bool mustBeFound, IEnumerable<GACodeTypeFieldIndex> fieldIndexes)
        {
            // Uses the same table name literal as Select; the two must be changed together.
            return orm.SelectAsync(item.RecordData, mustBeFound, "GACodeType",
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Adds the new item to the database.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="orm">The orm.</param>
        public static void AddNew(this GACodeType item, IOrm orm)
        {
            // A null field list is passed on, so which fields are written is decided by the orm.
            item.AddNew(orm, null);
        }

        /// <summary>
        /// Adds the new item to the database.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="orm">The orm.</param>
        public static System.Threading.Tasks.Task AddNewAsync(this GACodeType item, IOrm orm)
        {
            // Same as AddNew, with a null field list.
            return item.AddNewAsync(orm, null);
        }

        /// <summary>
        /// Adds the new item to the database.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="orm">The orm.</param>
        /// <param name="fieldIndexes">The field indexes.</param>
        public static void AddNew(this GACodeType item, IOrm orm, IEnumerable<GACodeTypeFieldIndex> fieldIndexes)
        {
            // NullableConvertAll keeps null as null, so the orm sees either no field list or the
            // chosen fields as plain ints.
            orm.Insert(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Adds the new item to the database.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="orm">The orm.</param>
        /// <param name="fieldIndexes">The field indexes.</param>
        public static async System.Threading.Tasks.Task AddNewAsync(this GACodeType item, IOrm orm, IEnumerable<GACodeTypeFieldIndex> fieldIndexes)
        {
            // Awaited so that an insert failure is raised from this task.
            await orm.InsertAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Updates the item in the database.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="orm">The orm.</param>
        /// <returns><c>true</c> if at least one field is changed, otherwise false.</returns>
        public static bool Update(this GACodeType item, IOrm orm)
        {
            // A null field list leaves the choice of fields to update to the orm.
            return item.Update(orm, null);
        }

        /// <summary>
        /// Updates the item in the database.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="orm">The orm.</param>
        /// <returns>A async task returning a value indicating if at least one field is changed, otherwise false.</returns>
        public static System.Threading.Tasks.Task<bool> UpdateAsync(this GACodeType item, IOrm orm)
        {
            // Same as Update, with a null field list.
            return item.UpdateAsync(orm, null);
        }

        /// <summary>
        /// Updates the item in the database.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="orm">The orm.</param>
        /// <param name="fieldIndexes">The field indexes.</param>
        /// <returns><c>true</c> if at least one field is changed, otherwise false.</returns>
        public static bool Update(this GACodeType item, IOrm orm, IEnumerable<GACodeTypeFieldIndex> fieldIndexes)
        {
            // The result is the orm's report of whether any field changed; false here does not by
            // itself mean the record is missing.
            return orm.Update(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Updates the item in the database.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="orm">The orm.</param>
        /// <param name="fieldIndexes">The field indexes.</param>
        /// <returns>A async task returning a value indicating if at least one field is changed, otherwise false.</returns>
        public static System.Threading.Tasks.Task<bool> UpdateAsync(this GACodeType item, IOrm orm, IEnumerable<GACodeTypeFieldIndex> fieldIndexes)
        {
            // Returns the orm task directly, so failures surface when the caller awaits it.
            return orm.UpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Inserts or updates the item in the database.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="orm">The orm.</param>
        /// <returns><c>true</c> if inserted, <c>false</c> if updated.</returns>
        public static bool InsertOrUpdate(this GACodeType item, IOrm orm)
        {
            // A null field list leaves the field choice to the orm.
            return item.InsertOrUpdate(orm, null);
        }

        /// <summary>
        /// Inserts or updates the item in the database.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="orm">The orm.</param>
        /// <returns>A async task returning a value indicating if the up. <c>true</c> if inserted, <c>false</c> if updated.</returns>
        public static System.Threading.Tasks.Task<bool> InsertOrUpdateAsync(this GACodeType item, IOrm orm)
        {
            // Same as InsertOrUpdate, with a null field list.
            return item.InsertOrUpdateAsync(orm, null);
        }

        /// <summary>
        /// Inserts or updates the item in the database.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="orm">The orm.</param>
        /// <param name="fieldIndexes">The field indexes.</param>
        /// <returns><c>true</c> if inserted, <c>false</c> if updated.</returns>
        public static bool InsertOrUpdate(this GACodeType item, IOrm orm, IEnumerable<GACodeTypeFieldIndex> fieldIndexes)
        {
            // True means a new row was inserted and false means an existing one was updated.
            return orm.InsertOrUpdate(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Inserts or updates the item in the database.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="orm">The orm.</param>
        /// <param name="fieldIndexes">The field indexes.</param>
        /// <returns>A async task returning a value indicating if the up. <c>true</c> if inserted, <c>false</c> if updated.</returns>
        public static System.Threading.Tasks.Task<bool> InsertOrUpdateAsync(this GACodeType item, IOrm orm, IEnumerable<GACodeTypeFieldIndex> fieldIndexes)
        {
            // Returns the orm task directly; its result has the same meaning as InsertOrUpdate.
            return orm.InsertOrUpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Deletes the specified item in the database.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="orm">The orm.</param>
        /// <param name="mustSucceed">if set to <c>true</c> the operation must succeed, otherwise an exception will be thrown.</param>
        /// <returns><c>true</c> if successful, otherwise <c>false</c>.</returns>
        /// <exception cref="System.InvalidOperationException">No records deleted when exactly 1 was expected.</exception>
        public static bool Delete(this GACodeType item, IOrm orm, bool mustSucceed)
        {
            // Deletion is keyed by the record data, so the item's key must be set before this
            // call.
            return orm.Delete(item.RecordData, mustSucceed);
        }

        /// <summary>
        /// Deletes the specified item in the database asynchronously.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="orm">The orm.</param>
        /// <param name="mustSucceed">if set to <c>true</c> the operation must succeed, otherwise an exception will be thrown.</param>
        /// <returns>
        /// An async task returning a value indicating if successful, otherwise false.
        /// </returns>
        /// <exception cref="System.InvalidOperationException">No records deleted when exactly 1 was expected.</exception>
        public static System.Threading.Tasks.Task<bool> DeleteAsync(this GACodeType item, IOrm orm, bool mustSucceed)
        {
            // The item's key must stay unchanged until the returned task completes.
            return orm.DeleteAsync(item.RecordData, mustSucceed);
        }

        /// <summary>
        /// Deletes the specified item in the database.
        /// </summary>
        /// <param name="orm">The orm.</param>
        /// <param name="codeTypeId">The code type identifier.</param>
        /// <param name="mustSucceed">if set to <c>true</c> the operation must succeed, otherwise an exception will be thrown.</param>
        /// <returns><c>true</c> if successful, otherwise <c>false</c>.</returns>
        /// <exception cref="System.InvalidOperationException">No records deleted when exactly 1 was expected.</exception>
        public static bool Delete(IOrm orm, int codeTypeId, bool mustSucceed)
        {
            // A fresh item is enough because only its key is needed for the delete.
            GACodeType item = new GACodeType();

            // Every field other than the key keeps its default, so the delete depends only on
            // codeTypeId.
            item.SetKey(codeTypeId);

            // With mustSucceed true, a delete that removes no row throws instead of returning
            // false.
            return item.Delete(orm, mustSucceed);
        }

        /// <summary>
        /// Deletes the specified item in the database asynchronously.
        /// </summary>
        /// <param name="orm">The orm.</param>
        /// <param name="codeTypeId">The code type identifier.</param>
        /// <param name="mustSucceed">if set to <c>true</c> the operation must succeed, otherwise an exception will be thrown.</param>
        /// <returns>
        /// An async task returning a value indicating if successful, otherwise false.
        /// </returns>
        /// <exception cref="System.InvalidOperationException">No records deleted when exactly 1 was expected.</exception>
        public static System.Threading.Tasks.Task<bool> DeleteAsync(IOrm orm, int codeTypeId, bool mustSucceed)
        {
            // A throwaway item that carries only the key, as in the synchronous Delete.
            GACodeType item = new GACodeType();

            item.SetKey(codeTypeId);

            // The returned task belongs to the orm; exceptions appear when it is awaited.
            return item.DeleteAsync(orm, mustSucceed);
        }

        /// <summary>
        /// Sets the primary key.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="codeTypeId">The code type identifier.</param>
        public static void SetKey(this GACodeType item, int codeTypeId)
        {
            // The key is this single int field; Find relies on SetKey and GetKey being exact
            // opposites.
            item.CodeTypeId = codeTypeId;
        }

        /// <summary>
        /// Gets the primary key.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="codeTypeId">The code type identifier.</param>
        public static void GetKey(this GACodeType item, out int codeTypeId)
        {
            // Returns the key through an out parameter so Find can save it before overwriting it.
            codeTypeId = item.CodeTypeId;
        }

        /// <summary>
        /// Finds all records.
        /// </summary>
        /// <param name="orm">The orm.</param>
        /// <param name="fieldIndexes">The field indexes.</param>
        /// <param name="sqlCondition">An extra SQL condition.</param>
        /// <param name="orderByFieldIndexes">The order by field indexes.</param>
        /// <param name="topLimitCount">The top limit count.</param>
        /// <returns>An array containing all matching records.</returns>
        public static GACodeType[] FindAll(IOrm orm,
            IEnumerable<GACodeTypeFieldIndex> fieldIndexes = null,
            string sqlCondition = null, IEnumerable<GACodeTypeFieldIndex> orderByFieldIndexes = null,
            int topLimitCount = -1)
        {
            // Defaults distinct to false.
            return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        /// <summary>
        /// Finds all records.
        /// </summary>
        /// <param name="orm">The orm.</param>
        /// <param name="fieldIndexes">The field indexes.</param>
        /// <param name="sqlCondition">An extra SQL condition.</param>
        /// <param name="orderByFieldIndexes">The order by field indexes.</param>
        /// <param name="topLimitCount">The top limit count.</param>
        /// <returns>A async task returning an array containing all matching records.</returns>
        public static System.Threading.Tasks.Task<GACodeType[]> FindAllAsync(IOrm orm,
            IEnumerable<GACodeTypeFieldIndex> fieldIndexes,
            string sqlCondition, IEnumerable<GACodeTypeFieldIndex> orderByFieldIndexes,
            int topLimitCount)
        {
            // Defaults distinct to false, as FindAll does.
            return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        /// <summary>
        /// Finds all records.
        /// </summary>
        /// <param name="orm">The orm.</param>
        /// <param name="fieldIndexes">The field indexes.</param>
        /// <param name="sqlCondition">An extra SQL condition.</param>
        /// <param name="orderByFieldIndexes">The order by field indexes.</param>
        /// <param name="topLimitCount">The top limit count.</param>
        /// <param name="distinct">if set to <c>true</c> the DISTINCT modifier is used.</param>
        /// <returns>An array containing all matching records.</returns>
        public static GACodeType[] FindAll(IOrm orm,
            IEnumerable<GACodeTypeFieldIndex> fieldIndexes,
            string sqlCondition, IEnumerable<GACodeTypeFieldIndex> orderByFieldIndexes,
            int topLimitCount, bool distinct)
        {
            // Each returned row is wrapped by GACodeType.Create; the field and order lists are
            // passed as ints, with null kept as null.
            return Utilities.ConvertAll(
                orm.ReadAll(GACodeTypeMetadata.Invariant,
                    Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt),
                    sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt),
                    topLimitCount, distinct),
                GACodeType.Create);
        }

        /// <summary>
        /// Finds all records.
        /// </summary>
        /// <param name="orm">The orm.</param>
        /// <param name="fieldIndexes">The field indexes.</param>
        /// <param name="sqlCondition">An extra SQL condition.</param>
        /// <param name="orderByFieldIndexes">The order by field indexes.</param>
        /// <param name="topLimitCount">The top limit count.</param>
        /// <param name="distinct">if set to <c>true</c> the DISTINCT modifier is used.</param>
        /// <returns>A async task returning an array containing all matching records.</returns>
        public static async System.Threading.Tasks.Task<GACodeType[]> FindAllAsync(IOrm orm,
            IEnumerable<GACodeTypeFieldIndex> fieldIndexes,
            string sqlCondition, IEnumerable<GACodeTypeFieldIndex> orderByFieldIndexes,
            int topLimitCount, bool distinct)
        {
            // The rows are converted only after the read completes, so a failed read produces no
            // partial array.
            return Utilities.ConvertAll(
                await orm.ReadAllAsync(GACodeTypeMetadata.Invariant,
                    Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt),
                    sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt),
                    topLimitCount, distinct),
                GACodeType.Create);
        }

        /// <summary>
        /// Inserts all specified items in one operation.
        /// </summary>
        /// <param name="orm">The orm.</param>
        /// <param name="items">The items.</param>
        /// <returns>Total records created.</returns>
        public static int InsertAll(IOrm orm, IList<GACodeType> items)
        {
            // A null field list leaves the choice of inserted fields to the orm.
            return InsertAll(orm, items, null);
        }

        /// <summary>
        /// Inserts all specified items in one operation.
        /// </summary>
        /// <param name="orm">The orm.</param>
        /// <param name="items">The items.</param>
        /// <returns>A async task returning the total records created.</returns>
        public static System.Threading.Tasks.Task<int> InsertAllAsync(IOrm orm, IList<GACodeType> items)
        {
            // Same as InsertAll, with a null field list.
            return InsertAllAsync(orm, items, null);
        }

        /// <summary>
        /// Inserts all specified items in one operation.
        /// </summary>
        /// <param name="orm">The orm.</param>
        /// <param name="items">The items.</param>
        /// <param name="fieldIndexes">The field indexes.</param>
        /// <returns>Total records created.</returns>
        public static int InsertAll(IOrm orm, IList<GACodeType> items,
            IEnumerable<GACodeTypeFieldIndex> fieldIndexes)
        {
            // Only each item's record data is passed to the orm; the count returned is the number
            // of rows the orm reports as created.
            return orm.InsertAll(Utilities.ConvertAll(items, GetRecordData),
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Inserts all specified items in one operation.
        /// </summary>
        /// <param name="orm">The orm.</param>
        /// <param name="items">The items.</param>
        /// <param name="fieldIndexes">The field indexes.</param>
        /// <returns>A async task returning the total records created.</returns>
        public static System.Threading.Tasks.Task<int> InsertAllAsync(IOrm orm, IList<GACodeType> items,
            IEnumerable<GACodeTypeFieldIndex> fieldIndexes)
        {
            // Returns the orm task directly; the items are converted to record data before the
            // call returns.
            return orm.InsertAllAsync(Utilities.ConvertAll(items, GetRecordData),
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Updates all specified items in one operation.
        /// </summary>
        /// <param name="orm">The orm.</param>
        /// <param name="items">The items.</param>
        /// <returns>Total records updated.</returns>
        public static int UpdateAll(IOrm orm, IList<GACodeType> items)
        {
            // A null field list leaves the choice of updated fields to the orm.
            return UpdateAll(orm, items, null);
        }

        /// <summary>
        /// Updates all specified items in one operation.
        /// </summary>
        /// <param name="orm">The orm.</param>
        /// <param name="items">The items.</param>
        /// <returns>A async task returning the total records updated.</returns>
        public static System.Threading.Tasks.Task<int> UpdateAllAsync(IOrm orm, IList<GACodeType> items)
        {
            // Same as UpdateAll, with a null field list.
            return UpdateAllAsync(orm, items, null);
        }

        /// <summary>
        /// Updates all specified items in one operation.
        /// </summary>
        /// <param name="orm">The orm.</param>
        /// <param name="items">The items.</param>
        /// <param name="fieldIndexes">The field indexes.</param>
        /// <returns>Total records updated.</returns>
        public static int UpdateAll(IOrm orm, IList<GACodeType> items,
            IEnumerable<GACodeTypeFieldIndex> fieldIndexes)
        {
            // The count is the number of rows the orm reports as updated, which can be less than
            // the number of items.
            return orm.UpdateAll(Utilities.ConvertAll(items, GetRecordData),
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Updates all specified items in one operation.
        /// </summary>
        /// <param name="orm">The orm.</param>
        /// <param name="items">The items.</param>
        /// <param name="fieldIndexes">The field indexes.</param>
        /// <returns>A async task returning the total records updated.</returns>
        public static System.Threading.Tasks.Task<int> UpdateAllAsync(IOrm orm, IList<GACodeType> items,
            IEnumerable<GACodeTypeFieldIndex> fieldIndexes)
        {
            // Returns the orm task directly after converting the items to record data.
            return orm.UpdateAllAsync(Utilities.ConvertAll(items, GetRecordData),
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Inserts or updates all specified items in one operation.
        /// </summary>
        /// <param name="orm">The orm.</param>
        /// <param name="items">The items.</param>
        /// <returns>Total records inserted or updated.</returns>
        public static int InsertOrUpdateAll(IOrm orm, IList<GACodeType> items)
        {
            // A null field list leaves the field choice to the orm.
            return InsertOrUpdateAll(orm, items, null);
        }

        /// <summary>
        /// Inserts or updates all specified items in one operation.
        /// </summary>
        /// <param name="orm">The orm.</param>
        /// <param name="items">The items.</param>
        /// <returns>A async task returning the total records inserted or updated.</returns>
        public static System.Threading.Tasks.Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<GACodeType> items)
        {
            // Same as InsertOrUpdateAll, with a null field list.
            return InsertOrUpdateAllAsync(orm, items, null);
        }

        /// <summary>
        /// Inserts or updates all specified items in one operation.
        /// </summary>
        /// <param name="orm">The orm.</param>
        /// <param name="items">The items.</param>
        /// <param name="fieldIndexes">The field indexes.</param>
        /// <returns>Total records inserted or updated.</returns>
        public static int InsertOrUpdateAll(IOrm orm, IList<GACodeType> items,
            IEnumerable<GACodeTypeFieldIndex> fieldIndexes)
        {
            // The returned total counts inserts and updates together, with no split between them.
            return orm.InsertOrUpdateAll(Utilities.ConvertAll(items, GetRecordData),
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Inserts or updates all specified items in one operation.
        /// </summary>
        /// <param name="orm">The orm.</param>
        /// <param name="items">The items.</param>
        /// <param name="fieldIndexes">The field indexes.</param>
        /// <returns>A async task returning the total records inserted or updated.</returns>
        public static System.Threading.Tasks.Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<GACodeType> items,
            IEnumerable<GACodeTypeFieldIndex> fieldIndexes)
        {
            // Returns the orm task directly after converting the items to record data.
            return orm.InsertOrUpdateAllAsync(Utilities.ConvertAll(items, GetRecordData),
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Deletes all specified items in one operation.
        /// </summary>
        /// <param name="orm">The orm.</param>
        /// <param name="items">The items.</param>
        /// <returns>Total records deleted.</returns>
        public static int DeleteAll(IOrm orm, IList<GACodeType> items)
        {
            // Only the items' record data is used, so each item's key must be set.
            return orm.DeleteAll(Utilities.ConvertAll(items, GetRecordData));
        }

        /// <summary>
        /// Deletes all specified items in one operation.
        /// </summary>
        /// <param name="orm">The orm.</param>
        /// <param name="items">The items.</param>
        /// <returns>A async task returning the total records deleted.</returns>
        public static System.Threading.Tasks.Task<int> DeleteAllAsync(IOrm orm, IList<GACodeType> items)
        {
            // Returns the orm task directly; its result is the total rows deleted.
            return orm.DeleteAllAsync(Utilities.ConvertAll(items, GetRecordData));
        }

        /// <summary>
        /// The orm takes field positions as ints, so each enum value must match its field's
        /// position in the metadata.
        /// </summary>
        private static int CastFieldIndexToInt(GACodeTypeFieldIndex index)
        {
            return (int)index;
        }

        /// <summary>
        /// Used as the converter for the bulk operations.
        /// </summary>
        private static RecordData GetRecordData(GACodeType item)
        {
            return item.RecordData;
        }
    }
}
