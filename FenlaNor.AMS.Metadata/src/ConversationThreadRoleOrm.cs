using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Collections;

namespace FenlaNor.AMS.Metadata
{
    #region ConversationThreadRole


    /// <summary>
    /// Extension helpers for ConversationThreadRole rows, keyed by the pair (threadId, roleTypeId).
    /// Every call goes through the IOrm passed in and acts on item.RecordData, so the item object
    /// and its record data must stay in step.
    /// </summary>
    public static class ConversationThreadRoleOrm
    {
        // ConversationThreadRole Find..., Select, AddNew, Update, InsertOrUpdate

        /// <summary>
        /// Finds the specified item with the primary key provided by the parameters and if it is found, reads the row into the item object. Can raise RecordNotFoundException. The item object keeps its old primary key, if it's not found.
        /// </summary>
        public static bool Find(this ConversationThreadRole item, DalneTor.Metadata.IOrm orm, Int32 threadId, Int32 roleTypeId, bool mustBeFound = false)
        {
            // Passing null for fieldIndexes lets the IOrm decide which columns are read, since the
            // null list is forwarded unchanged.
            return Find(item, orm, threadId, roleTypeId, mustBeFound, null);
        }
        /// <summary>
        /// Finds the specified item with the primary key provided by the parameters and if it is found, reads the row into the item object. Can raise RecordNotFoundException. The item object keeps its old primary key, if it's not found.
        /// </summary>
        public static System.Threading.Tasks.Task<bool> FindAsync(this ConversationThreadRole item, DalneTor.Metadata.IOrm orm, Int32 threadId, Int32 roleTypeId, bool mustBeFound)
        {
            return FindAsync(item, orm, threadId, roleTypeId, mustBeFound, null);
        }
        /// <summary>
        /// Finds the specified item with the primary key provided by the parameters and if it is found, reads the row into the item object. Can raise RecordNotFoundException. The item object keeps its old primary key, if it's not found.
        /// </summary>
        public static bool Find(this ConversationThreadRole item, DalneTor.Metadata.IOrm orm, Int32 threadId, Int32 roleTypeId, bool mustBeFound, IEnumerable<ConversationThreadRoleFieldIndex> fieldIndexes)
        {
            // The current key is saved first so that a miss can put it back. Without this, a
            // failed Find would leave the item holding the key that was searched for, not its own.
            int savedThreadId;
            int savedRoleTypeId;
            GetKey(item, out savedThreadId, out savedRoleTypeId);
            // The key has to be written into the item before Select, because Select reads the row
            // named by the item's own key properties.
            SetKey(item, threadId, roleTypeId);
            if (Select(item, orm, mustBeFound, fieldIndexes))
            {
                return true;
            }
            // This restore is reached only when Select returns false. If Select throws, for
            // example with mustBeFound set, the item keeps the searched key.
            SetKey(item, savedThreadId, savedRoleTypeId);
            return false;
        }
        /// <summary>
        /// Finds the specified item with the primary key provided by the parameters and if it is found, reads the row into the item object. Can raise RecordNotFoundException. The item object keeps its old primary key, if it's not found.
        /// </summary>
        public static async System.Threading.Tasks.Task<bool> FindAsync(this ConversationThreadRole item, DalneTor.Metadata.IOrm orm, Int32 threadId, Int32 roleTypeId, bool mustBeFound, IEnumerable<ConversationThreadRoleFieldIndex> fieldIndexes)
        {
            int savedThreadId;
            int savedRoleTypeId;
            // Same save, set, select and restore order as the sync Find. The restore runs after
            // the await completes, so the item must not be shared with other work while the task
            // is pending.
            GetKey(item, out savedThreadId, out savedRoleTypeId);
            SetKey(item, threadId, roleTypeId);
            if (await SelectAsync(item, orm, mustBeFound, fieldIndexes))
            {
                return true;
            }
            SetKey(item, savedThreadId, savedRoleTypeId);
            return false;
        }
        /// <summary>
        /// Reads the row from the database specified by the primary key properties of the item object. Can raise RecordNotFoundException.
        /// </summary>
        public static bool Select(this ConversationThreadRole item, DalneTor.Metadata.IOrm orm, bool mustBeFound)
        {
            return Select(item, orm, mustBeFound, null);
        }
        /// <summary>
        /// Reads the row from the database specified by the primary key properties of the item object. Can raise RecordNotFoundException.
        /// </summary>
        public static System.Threading.Tasks.Task<bool> SelectAsync(this ConversationThreadRole item, DalneTor.Metadata.IOrm orm, bool mustBeFound)
        {
            return SelectAsync(item, orm, mustBeFound, null);
        }
        /// <summary>
        /// Reads the row from the database specified by the primary key properties of the item object. Can raise RecordNotFoundException.
        /// </summary>
        public static bool Select(this ConversationThreadRole item, DalneTor.Metadata.IOrm orm, bool mustBeFound, IEnumerable<ConversationThreadRoleFieldIndex> fieldIndexes)
        {
            // NullableConvertAll keeps a null list as null and turns each enum value into its int
            // column index. For example, two field indexes become an int sequence of two entries.
            // The table name string must match the name the IOrm knows.
            return orm.Select(item.RecordData, mustBeFound, "ConversationThreadRole", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }
        /// <summary>
        /// Reads the row from the database specified by the primary key properties of the item object. Can raise RecordNotFoundException.
        /// </summary>
        public static System.Threading.Tasks.Task<bool> SelectAsync(this ConversationThreadRole item, DalneTor.Metadata.IOrm orm, bool mustBeFound, IEnumerable<ConversationThreadRoleFieldIndex> fieldIndexes)
        {
            return orm.SelectAsync(item.RecordData, mustBeFound, "ConversationThreadRole", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }
        /// <summary>
        /// Inserts the values of the item object as a new row in the database.
        /// </summary>
        public static void AddNew(this ConversationThreadRole item, DalneTor.Metadata.IOrm orm)
        {
            AddNew(item, orm, null);
        }
        /// <summary>
        /// Inserts the values of the item object as a new row in the database.
        /// </summary>
        public static System.Threading.Tasks.Task AddNewAsync(this ConversationThreadRole item, DalneTor.Metadata.IOrm orm)
        {
            return AddNewAsync(item, orm, null);
        }
        /// <summary>
        /// Inserts the values of the item object as a new row in the database.
        /// </summary>
        public static void AddNew(this ConversationThreadRole item, DalneTor.Metadata.IOrm orm, IEnumerable<ConversationThreadRoleFieldIndex> fieldIndexes)
        {
            // The item's RecordData is inserted as it stands; this helper neither checks for an
            // existing key nor fills one in.
            orm.Insert(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }
        /// <summary>
        /// Inserts the values of the item object as a new row in the database.
        /// </summary>
        public static async System.Threading.Tasks.Task AddNewAsync(this ConversationThreadRole item, DalneTor.Metadata.IOrm orm, IEnumerable<ConversationThreadRoleFieldIndex> fieldIndexes)
        {
            await orm.InsertAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }
        /// <summary>
        /// Updates an existing row based on the primary key and the values of the item object.
        /// </summary>
        public static bool Update(this ConversationThreadRole item, DalneTor.Metadata.IOrm orm)
        {
            return Update(item, orm, null);
        }
        /// <summary>
        /// Updates an existing row based on the primary key and the values of the item object.
        /// </summary>
        public static System.Threading.Tasks.Task<bool> UpdateAsync(this ConversationThreadRole item, DalneTor.Metadata.IOrm orm)
        {
            return UpdateAsync(item, orm, null);
        }
        /// <summary>
        /// Updates an existing row based on the primary key and the values of the item object.
        /// </summary>
        public static bool Update(this ConversationThreadRole item, DalneTor.Metadata.IOrm orm, IEnumerable<ConversationThreadRoleFieldIndex> fieldIndexes)
        {
            // The row to change is chosen by the key already in the item, so set the key, with
            // SetKey or Find, before calling.
            return orm.Update(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }
        /// <summary>
        /// Updates an existing row based on the primary key and the values of the item object.
        /// </summary>
        public static System.Threading.Tasks.Task<bool> UpdateAsync(this ConversationThreadRole item, DalneTor.Metadata.IOrm orm, IEnumerable<ConversationThreadRoleFieldIndex> fieldIndexes)
        {
            return orm.UpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }
        /// <summary>
        /// If the primary key specified by the item object is found in the database, then this method updates the existing row with the data from the item object, otherwise it inserts a new row in the database.
        /// </summary>
        public static bool InsertOrUpdate(this ConversationThreadRole item, DalneTor.Metadata.IOrm orm)
        {
            return InsertOrUpdate(item, orm, null);
        }
        /// <summary>
        /// If the primary key specified by the item object is found in the database, then this method updates the existing row with the data from the item object, otherwise it inserts a new row in the database.
        /// </summary>
        public static System.Threading.Tasks.Task<bool> InsertOrUpdateAsync(this ConversationThreadRole item, DalneTor.Metadata.IOrm orm)
        {
            return InsertOrUpdateAsync(item, orm, null);
        }
        /// <summary>
        /// If the primary key specified by the item object is found in the database, then this method updates the existing row with the data from the item object, otherwise it inserts a new row in the database.
        /// </summary>
        public static bool InsertOrUpdate(this ConversationThreadRole item, DalneTor.Metadata.IOrm orm, IEnumerable<ConversationThreadRoleFieldIndex> fieldIndexes)
        {
            // The choice between insert and update is left to the IOrm, and its bool result is
            // passed back unchanged.
            return orm.InsertOrUpdate(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }
        /// <summary>
        /// If the primary key specified by the item object is found in the database, then this method updates the existing row with the data from the item object, otherwise it inserts a new row in the database.
        /// </summary>
        public static System.Threading.Tasks.Task<bool> InsertOrUpdateAsync(this ConversationThreadRole item, DalneTor.Metadata.IOrm orm, IEnumerable<ConversationThreadRoleFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }
        /// <summary>
        /// Deletes an existing row from the database based on the primary key specified by the item object. Can raise RecordNotFoundException.
        /// </summary>
        public static bool Delete(this ConversationThreadRole item, DalneTor.Metadata.IOrm orm, bool mustSucceed)
        {
            // When mustSucceed is true, a missing row can raise RecordNotFoundException, as the
            // summary says; otherwise the bool result reports the outcome.
            return orm.Delete(item.RecordData, mustSucceed);
        }
        /// <summary>
        /// Deletes an existing row from the database based on the primary key specified by the item object. Can raise RecordNotFoundException.
        /// </summary>
        public static System.Threading.Tasks.Task<bool> DeleteAsync(this ConversationThreadRole item, DalneTor.Metadata.IOrm orm, bool mustSucceed)
        {
            return orm.DeleteAsync(item.RecordData, mustSucceed);
        }
        /// <summary>
        /// Deletes an existing row from the database based on the primary key specified by the parameters. Can raise RecordNotFoundException.
        /// </summary>
        public static bool Delete(DalneTor.Metadata.IOrm orm, Int32 threadId, Int32 roleTypeId, bool mustSucceed)
        {
            // A fresh item only carries the key. Its other fields stay at their defaults, which is
            // enough because only the key picks the row to delete.
            var item = new ConversationThreadRole();
            SetKey(item, threadId, roleTypeId);
            return Delete(item, orm, mustSucceed);
        }
        /// <summary>
        /// Deletes an existing row from the database based on the primary key specified by the parameters. Can raise RecordNotFoundException.
        /// </summary>
        public static System.Threading.Tasks.Task<bool> DeleteAsync(DalneTor.Metadata.IOrm orm, Int32 threadId, Int32 roleTypeId, bool mustSucceed)
        {
            var item = new ConversationThreadRole();
            SetKey(item, threadId, roleTypeId);
            return DeleteAsync(item, orm, mustSucceed);
        }

        // ConversationThreadRole SetKey, GetKey

        /// <summary>
        /// Sets the primary key properties to the values provided by the parameters.
        /// </summary>
        public static void SetKey(this ConversationThreadRole item, Int32 threadId, Int32 roleTypeId)
        {
            // Only the two key properties are set; every other field of the item is left as it
            // was.
            item.ThreadId = threadId;
            item.RoleTypeId = roleTypeId;
        }
        /// <summary>
        /// Gets the primary key properties into the parameters.
        /// </summary>
        public static void GetKey(this ConversationThreadRole item, out Int32 threadId, out Int32 roleTypeId)
        {
            threadId = item.ThreadId;
            roleTypeId = item.RoleTypeId;
        }

        // ConversationThreadRole FindAll

        public static ConversationThreadRole[] FindAll(DalneTor.Metadata.IOrm orm, IEnumerable<ConversationThreadRoleFieldIndex> fieldIndexes = null, string sqlCondition = null, IEnumerable<ConversationThreadRoleFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1)
        {
            return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }
        public static System.Threading.Tasks.Task<ConversationThreadRole[]> FindAllAsync(DalneTor.Metadata.IOrm orm, IEnumerable<ConversationThreadRoleFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<ConversationThreadRoleFieldIndex> orderByFieldIndexes, int topLimitCount)
        {
            return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }
        public static ConversationThreadRole[] FindAll(DalneTor.Metadata.IOrm orm, IEnumerable<ConversationThreadRoleFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<ConversationThreadRoleFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            var items = orm.ReadAll(ConversationThreadRoleMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct);
            // Each raw record from ReadAll is wrapped with ConversationThreadRole.Create, giving
            // one item per row read.
            return Utilities.ConvertAll(items, ConversationThreadRole.Create);
        }
        public static async System.Threading.Tasks.Task<ConversationThreadRole[]> FindAllAsync(DalneTor.Metadata.IOrm orm, IEnumerable<ConversationThreadRoleFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<ConversationThreadRoleFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            var items = await orm.ReadAllAsync(ConversationThreadRoleMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct);
            return Utilities.ConvertAll(items, ConversationThreadRole.Create);
        }

        // ConversationThreadRole InsertAll, UpdateAll, InsertOrUpdateAll, DeleteAll

        public static int InsertAll(DalneTor.Metadata.IOrm orm, IList<ConversationThreadRole> items)
        {
            return InsertAll(orm, items, null);
        }
        public static System.Threading.Tasks.Task<int> InsertAllAsync(DalneTor.Metadata.IOrm orm, IList<ConversationThreadRole> items)
        {
            return InsertAllAsync(orm, items, null);
        }
        public static int InsertAll(DalneTor.Metadata.IOrm orm, IList<ConversationThreadRole> items, IEnumerable<ConversationThreadRoleFieldIndex> fieldIndexes)
        {
            // The batch helpers act on each item's RecordData, in list order. The count returned
            // comes from the IOrm.
            var recordDataList = Utilities.ConvertAll(items, GetRecordData);
            return orm.InsertAll(recordDataList, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }
        public static System.Threading.Tasks.Task<int> InsertAllAsync(DalneTor.Metadata.IOrm orm, IList<ConversationThreadRole> items, IEnumerable<ConversationThreadRoleFieldIndex> fieldIndexes)
        {
            var recordDataList = Utilities.ConvertAll(items, GetRecordData);
            return orm.InsertAllAsync(recordDataList, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }
        public static int UpdateAll(DalneTor.Metadata.IOrm orm, IList<ConversationThreadRole> items)
        {
            return UpdateAll(orm, items, null);
        }
        public static System.Threading.Tasks.Task<int> UpdateAllAsync(DalneTor.Metadata.IOrm orm, IList<ConversationThreadRole> items)
        {
            return UpdateAllAsync(orm, items, null);
        }
        public static int UpdateAll(DalneTor.Metadata.IOrm orm, IList<ConversationThreadRole> items, IEnumerable<ConversationThreadRoleFieldIndex> fieldIndexes)
        {
            var recordDataList = Utilities.ConvertAll(items, GetRecordData);
            return orm.UpdateAll(recordDataList, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }
        public static System.Threading.Tasks.Task<int> UpdateAllAsync(DalneTor.Metadata.IOrm orm, IList<ConversationThreadRole> items, IEnumerable<ConversationThreadRoleFieldIndex> fieldIndexes)
        {
            var recordDataList = Utilities.ConvertAll(items, GetRecordData);
            return orm.UpdateAllAsync(recordDataList, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }
        public static int InsertOrUpdateAll(DalneTor.Metadata.IOrm orm, IList<ConversationThreadRole> items)
        {
            return InsertOrUpdateAll(orm, items, null);
        }
        public static System.Threading.Tasks.Task<int> InsertOrUpdateAllAsync(DalneTor.Metadata.IOrm orm, IList<ConversationThreadRole> items)
        {
            return InsertOrUpdateAllAsync(orm, items, null);
        }
        public static int InsertOrUpdateAll(DalneTor.Metadata.IOrm orm, IList<ConversationThreadRole> items, IEnumerable<ConversationThreadRoleFieldIndex> fieldIndexes)
        {
            var recordDataList = Utilities.ConvertAll(items, GetRecordData);
            return orm.InsertOrUpdateAll(recordDataList, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }
        public static System.Threading.Tasks.Task<int> InsertOrUpdateAllAsync(DalneTor.Metadata.IOrm orm, IList<ConversationThreadRole> items, IEnumerable<ConversationThreadRoleFieldIndex> fieldIndexes)
        {
            var recordDataList = Utilities.ConvertAll(items, GetRecordData);
            return orm.InsertOrUpdateAllAsync(recordDataList, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }
        /// <summary>
        /// Only the key in each item's RecordData is relevant to the delete. There is no field
        /// list, unlike the other batch calls.
        /// </summary>
        public static int DeleteAll(DalneTor.Metadata.IOrm orm, IList<ConversationThreadRole> items)
        {
            var recordDataList = Utilities.ConvertAll(items, GetRecordData);
            return orm.DeleteAll(recordDataList);
        }
        public static System.Threading.Tasks.Task<int> DeleteAllAsync(DalneTor.Metadata.IOrm orm, IList<ConversationThreadRole> items)
        {
            var recordDataList = Utilities.ConvertAll(items, GetRecordData);
            return orm.DeleteAllAsync(recordDataList);
        }

        // ConversationThreadRole Utilities

        private static int CastFieldIndexToInt(ConversationThreadRoleFieldIndex index)
        {
            // This cast requires the ConversationThreadRoleFieldIndex enum values to equal the
            // column indexes that the IOrm expects.
            return (int)index;
        }
        private static DalneTor.Metadata.RecordData GetRecordData(ConversationThreadRole item)
        {
            return item.RecordData;
        }
    }
    #endregion
}
