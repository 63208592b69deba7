/*
 * Reads and writes PersonFolder rows through an IOrm, each call passing the item's RecordData and,
 * where given, a list of field positions. Every operation comes in a synchronous and an async
 * form. Most also have a short overload that passes null for the field list, and a full one that
 * converts PersonFolderFieldIndex values to int with CastFieldIndexToInt. Find builds on GetKey,
 * SetKey and Select, while the list methods map items to RecordData with GetRecordData and map
 * rows back with PersonFolder.Create. No state is kept here; the item and the IOrm carry it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Threading.Tasks;
using DalneTor.Core;
using DalneTor.Utilities;
using DalneTor.Metadata;

using FenlaNor.AMS;
using FenlaNor.AMS.Core;

namespace FenlaNor.AMS.Metadata
{
    public static class PersonFolderOrm
    {
        /// <summary>
        /// Shorthand for the full Find, with null as the field list.
        /// </summary>
        public static bool Find(this PersonFolder item, IOrm orm, int personFolderId, bool mustBeFound)
        {
            return Find(item, orm, personFolderId, mustBeFound, null);
        }

        public static async Task<bool> FindAsync(this PersonFolder item, IOrm orm, int personFolderId, bool mustBeFound)
        {
            return await FindAsync(item, orm, personFolderId, mustBeFound, null);
        }

        /// <summary>
        /// Points the item at personFolderId and loads it. On success the item keeps the new key
        /// and whatever Select filled in. On a false result the previous key is put back, so an
        /// item holding 7 that fails to find 12 still reports key 7. If Select throws, the restore
        /// step never runs and the item is left holding personFolderId.
        /// </summary>
        public static bool Find(this PersonFolder item, IOrm orm, int personFolderId, bool mustBeFound, IEnumerable<PersonFolderFieldIndex> fieldIndexes)
        {
            int saved;
            item.GetKey(out saved);
            item.SetKey(personFolderId);
            if (item.Select(orm, mustBeFound, fieldIndexes))
            {
                return true;
            }
            else
            {
                item.SetKey(saved);
                return false;
            }
        }

        /// <summary>
        /// Uses the same save, swap and restore of the key as Find; the restore runs only after the
        /// awaited select comes back false.
        /// </summary>
        public static async Task<bool> FindAsync(this PersonFolder item, IOrm orm, int personFolderId, bool mustBeFound, IEnumerable<PersonFolderFieldIndex> fieldIndexes)
        {
            int savedPersonFolderId;
            item.GetKey(out savedPersonFolderId);
            item.SetKey(personFolderId);
            if (await item.SelectAsync(orm, mustBeFound, fieldIndexes))
            {
                return true;
            }
            else
            {
                item.SetKey(savedPersonFolderId);
                return false;
            }
        }

        public static bool Select(this PersonFolder item, IOrm orm, bool mustBeFound)
        {
            return Select(item, orm, mustBeFound, null);
        }

        public static Task<bool> SelectAsync(this PersonFolder item, IOrm orm, bool mustBeFound)
        {
            return SelectAsync(item, orm, mustBeFound, null);
        }

        /// <summary>
        /// Delegates to orm.Select with the row buffer, the mustBeFound flag, the fixed name
        /// "PersonFolder" and the field list converted to ints.
        /// </summary>
        public static bool Select(this PersonFolder item, IOrm orm, bool mustBeFound, IEnumerable<PersonFolderFieldIndex> fieldIndexes)
        {
            return orm.Select(item.RecordData, mustBeFound, "PersonFolder", 
                              fieldIndexes.NullableConvertAll<PersonFolderFieldIndex, int>(CastFieldIndexToInt));
        }

        /// <summary>
        /// Returns the IOrm task directly rather than awaiting it, so no extra state machine is
        /// built; the resulting bool is the same.
        /// </summary>
        public static Task<bool> SelectAsync(this PersonFolder item, IOrm orm, bool mustBeFound, IEnumerable<PersonFolderFieldIndex> fieldIndexes)
        {
            return orm.SelectAsync(item.RecordData, mustBeFound, "PersonFolder", 
                                   fieldIndexes.NullableConvertAll<PersonFolderFieldIndex, int>(CastFieldIndexToInt));
        }

        public static void AddNew(this PersonFolder item, IOrm orm)
        {
            AddNew(item, orm, null);
        }

        public static async Task AddNewAsync(this PersonFolder item, IOrm orm)
        {
            await AddNewAsync(item, orm, null);
        }

        /// <summary>
        /// Inserts the item's RecordData, optionally limited to the given field positions; the
        /// short overload passes null for the list.
        /// </summary>
        public static void AddNew(this PersonFolder item, IOrm orm, IEnumerable<PersonFolderFieldIndex> fieldIndexes)
        {
            orm.Insert(item.RecordData, fieldIndexes.NullableConvertAll<PersonFolderFieldIndex, int>(CastFieldIndexToInt));
        }

        public static async Task AddNewAsync(this PersonFolder item, IOrm orm, IEnumerable<PersonFolderFieldIndex> fieldIndexes)
        {
            await orm.InsertAsync(item.RecordData, fieldIndexes.NullableConvertAll<PersonFolderFieldIndex, int>(CastFieldIndexToInt));
        }

        public static bool Update(this PersonFolder item, IOrm orm)
        {
            return Update(item, orm, null);
        }

        public static Task<bool> UpdateAsync(this PersonFolder item, IOrm orm)
        {
            return UpdateAsync(item, orm, null);
        }

        /// <summary>
        /// Returns the IOrm's bool for the update of this item's RecordData, with the field list
        /// converted in the same way as every other call here.
        /// </summary>
        public static bool Update(this PersonFolder item, IOrm orm, IEnumerable<PersonFolderFieldIndex> fieldIndexes)
        {
            return orm.Update(item.RecordData, fieldIndexes.NullableConvertAll<PersonFolderFieldIndex, int>(CastFieldIndexToInt));
        }

        public static Task<bool> UpdateAsync(this PersonFolder item, IOrm orm, IEnumerable<PersonFolderFieldIndex> fieldIndexes)
        {
            return orm.UpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll<PersonFolderFieldIndex, int>(CastFieldIndexToInt));
        }

        public static bool InsertOrUpdate(this PersonFolder item, IOrm orm)
        {
            return InsertOrUpdate(item, orm, null);
        }

        public static Task<bool> InsertOrUpdateAsync(this PersonFolder item, IOrm orm)
        {
            return InsertOrUpdateAsync(item, orm, null);
        }

        /// <summary>
        /// Makes one call to IOrm.InsertOrUpdate, leaving the choice between insert and update to
        /// the IOrm.
        /// </summary>
        public static bool InsertOrUpdate(this PersonFolder item, IOrm orm, IEnumerable<PersonFolderFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdate(item.RecordData, fieldIndexes.NullableConvertAll<PersonFolderFieldIndex, int>(CastFieldIndexToInt));
        }

        public static Task<bool> InsertOrUpdateAsync(this PersonFolder item, IOrm orm, IEnumerable<PersonFolderFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll<PersonFolderFieldIndex, int>(CastFieldIndexToInt));
        }

        /// <summary>
        /// Deletes by this item's RecordData; mustSucceed is passed through unchanged, and no field
        /// list is used.
        /// </summary>
        public static bool Delete(this PersonFolder item, IOrm orm, bool mustSucceed)
        {
            return orm.Delete(item.RecordData, mustSucceed);
        }

        public static Task<bool> DeleteAsync(this PersonFolder item, IOrm orm, bool mustSucceed)
        {
            return orm.DeleteAsync(item.RecordData, mustSucceed);
        }

        /// <summary>
        /// Builds a fresh PersonFolder, sets only its key and deletes through the instance
        /// overload, so the request holds personFolderId and default values in every other field.
        /// Delete(orm, 5, true) asks the IOrm to delete folder 5 without loading it first.
        /// </summary>
        public static bool Delete(IOrm orm, int personFolderId, bool mustSucceed)
        {
            PersonFolder item = new PersonFolder();
            item.SetKey(personFolderId);
            return Delete(item, orm, mustSucceed);
        }

        public static Task<bool> DeleteAsync(IOrm orm, int personFolderId, bool mustSucceed)
        {
            PersonFolder item = new PersonFolder();
            item.SetKey(personFolderId);
            return DeleteAsync(item, orm, mustSucceed);
        }

        /// <summary>
        /// The key is the single int PersonFolderId; SetKey and GetKey are the pair Find uses to
        /// save and restore it.
        /// </summary>
        public static void SetKey(this PersonFolder item, int personFolderId)
        {
            item.PersonFolderId = personFolderId;
        }

        public static void GetKey(this PersonFolder item, out int personFolderId)
        {
            personFolderId = item.PersonFolderId;
        }

        /// <summary>
        /// All optional arguments have defaults: null for the field list, condition and ordering, a
        /// limit of -1, and distinct false. So FindAll(orm) passes exactly those values on to
        /// ReadAll.
        /// </summary>
        public static PersonFolder[] FindAll(IOrm orm, IEnumerable<PersonFolderFieldIndex> fieldIndexes = null, string sqlCondition = null, 
                                             IEnumerable<PersonFolderFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1)
        {
            return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        /// <summary>
        /// Unlike the synchronous overload, this one has no default values, so every argument must
        /// be given; distinct is fixed to false.
        /// </summary>
        public static Task<PersonFolder[]> FindAllAsync(IOrm orm, IEnumerable<PersonFolderFieldIndex> fieldIndexes, string sqlCondition, 
                                                        IEnumerable<PersonFolderFieldIndex> orderByFieldIndexes, int topLimitCount)
        {
            return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        /// <summary>
        /// Reads rows described by PersonFolderMetadata.Invariant, converting both the selected
        /// fields and the ordering fields to int positions, then wraps each returned RecordData in
        /// a PersonFolder via Create.
        /// </summary>
        public static PersonFolder[] FindAll(IOrm orm, IEnumerable<PersonFolderFieldIndex> fieldIndexes, string sqlCondition, 
                                             IEnumerable<PersonFolderFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            return orm.ReadAll(PersonFolderMetadata.Invariant, fieldIndexes.NullableConvertAll<PersonFolderFieldIndex, int>(CastFieldIndexToInt), 
                               sqlCondition, orderByFieldIndexes.NullableConvertAll<PersonFolderFieldIndex, int>(CastFieldIndexToInt), 
                               topLimitCount, distinct)
                              .ConvertAll(PersonFolder.Create);
        }

        public static async Task<PersonFolder[]> FindAllAsync(IOrm orm, IEnumerable<PersonFolderFieldIndex> fieldIndexes, string sqlCondition, 
                                                              IEnumerable<PersonFolderFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            // The await sits in parentheses so that ConvertAll runs on the finished result rather
            // than on the task.
            return (await orm.ReadAllAsync(PersonFolderMetadata.Invariant, fieldIndexes.NullableConvertAll<PersonFolderFieldIndex, int>(CastFieldIndexToInt), 
                               sqlCondition, orderByFieldIndexes.NullableConvertAll<PersonFolderFieldIndex, int>(CastFieldIndexToInt), 
                               topLimitCount, distinct))
                              .ConvertAll(PersonFolder.Create);
        }

        public static int InsertAll(IOrm orm, IList<PersonFolder> items)
        {
            return InsertAll(orm, items, null);
        }

        public static Task<int> InsertAllAsync(IOrm orm, IList<PersonFolder> items)
        {
            return InsertAllAsync(orm, items, null);
        }

        /// <summary>
        /// Turns each item into its RecordData with GetRecordData and makes one InsertAll call for
        /// the whole list; the returned int comes straight from the IOrm.
        /// </summary>
        public static int InsertAll(IOrm orm, IList<PersonFolder> items, IEnumerable<PersonFolderFieldIndex> fieldIndexes)
        {
            return orm.InsertAll(items.ConvertAll(GetRecordData), 
                                 fieldIndexes.NullableConvertAll<PersonFolderFieldIndex, int>(CastFieldIndexToInt));
        }

        public static Task<int> InsertAllAsync(IOrm orm, IList<PersonFolder> items, IEnumerable<PersonFolderFieldIndex> fieldIndexes)
        {
            return orm.InsertAllAsync(items.ConvertAll(GetRecordData), 
                               fieldIndexes.NullableConvertAll<PersonFolderFieldIndex, int>(CastFieldIndexToInt));
        }

        public static int UpdateAll(IOrm orm, IList<PersonFolder> items)
        {
            return UpdateAll(orm, items, null);
        }

        public static Task<int> UpdateAllAsync(IOrm orm, IList<PersonFolder> items)
        {
            return UpdateAllAsync(orm, items, null);
        }
        /// <summary>
        /// Has the same shape as InsertAll: one IOrm call for all items, with an optional field
        /// list.
        /// </summary>
        public static int UpdateAll(IOrm orm, IList<PersonFolder> items, IEnumerable<PersonFolderFieldIndex> fieldIndexes)
        {
            return orm.UpdateAll(items.ConvertAll(GetRecordData), 
                                 fieldIndexes.NullableConvertAll<PersonFolderFieldIndex, int>(CastFieldIndexToInt));
        }

        public static Task<int> UpdateAllAsync(IOrm orm, IList<PersonFolder> items, IEnumerable<PersonFolderFieldIndex> fieldIndexes)
        {
            return orm.UpdateAllAsync(items.ConvertAll(GetRecordData), 
                               fieldIndexes.NullableConvertAll<PersonFolderFieldIndex, int>(CastFieldIndexToInt));
        }
        public static int InsertOrUpdateAll(IOrm orm, IList<PersonFolder> items)
        {
            return InsertOrUpdateAll(orm, items, null);
        }

        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<PersonFolder> items)
        {
            return InsertOrUpdateAllAsync(orm, items, null);
        }

        /// <summary>
        /// Makes one batched IOrm call, with a single field list sent for the whole batch.
        /// </summary>
        public static int InsertOrUpdateAll(IOrm orm, IList<PersonFolder> items, IEnumerable<PersonFolderFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAll(items.ConvertAll(GetRecordData), 
                                         fieldIndexes.NullableConvertAll<PersonFolderFieldIndex, int>(CastFieldIndexToInt));
        }

        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<PersonFolder> items, IEnumerable<PersonFolderFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAllAsync(items.ConvertAll(GetRecordData), 
                               fieldIndexes.NullableConvertAll<PersonFolderFieldIndex, int>(CastFieldIndexToInt));
        }

        /// <summary>
        /// Like the single Delete, the batch form takes no field list.
        /// </summary>
        public static int DeleteAll(IOrm orm, IList<PersonFolder> items)
        {
            return orm.DeleteAll(items.ConvertAll(GetRecordData));
        }

        public static Task<int> DeleteAllAsync(IOrm orm, IList<PersonFolder> items)
        {
            return orm.DeleteAllAsync(items.ConvertAll(GetRecordData));
        }

        /// <summary>
        /// The enum's numeric value is used as the field position, so PersonFolderFieldIndex must
        /// follow the order of PersonFolderMetadata.GetFields.
        /// </summary>
        private static int CastFieldIndexToInt(PersonFolderFieldIndex index)
        {
            return (int)index;
        }

        /// <summary>
        /// Serves as the method-group target for ConvertAll in the batch methods, returning the
        /// item's own RecordData.
        /// </summary>
        private static RecordData GetRecordData(PersonFolder item)
        {
            return item.RecordData;
        }
    }
}
