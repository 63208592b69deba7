/*
 * Extension and static helpers that load, save and delete SCTag objects through an IOrm, with a
 * synchronous and an asynchronous form of each operation. Single-item methods hand the item's
 * RecordData to the matching IOrm call, list methods turn each item into its RecordData first, and
 * FindAll wraps each returned record in a new SCTag through SCTag.Create. Optional field lists of
 * SCTagFieldIndex are turned into ints before they reach the ORM, and the shorter overloads pass
 * null in their place. The record key is the single TagId property, written by SetKey; Find sets
 * it before selecting and puts back the old value when nothing is found.
 */
namespace FenlaNor.AMS.Metadata
{
   #region SCTags
   using System;
   using System.Threading.Tasks;
   using System.Collections.Generic;
   using System.Collections;

   using DalneTor;
   using DalneTor.Metadata;

   public static class SCTagOrm
   {
      /// <summary>
      /// Shorthand for the full Find with null for the field list.
      /// </summary>
      public static bool Find(this SCTag item, IOrm orm, Int32 tagId, bool mustBeFound)
      {
         return Find(item, orm, tagId, mustBeFound, null);
      }

      public static Task<bool> FindAsync(this SCTag item, IOrm orm, Int32 tagId, bool mustBeFound)
      {
         return FindAsync(item, orm, tagId, mustBeFound, null);
      }

      /// <summary>
      /// Keeps the caller's key, writes the requested one, then selects into the same item. On
      /// success the item keeps the new key. When Select returns false the saved key is written
      /// back, so an item with TagId 5 asked to find 9 still has TagId 5 afterwards. If Select
      /// throws instead of returning, the restore step is not reached and TagId stays at the
      /// requested value.
      /// </summary>
      public static bool Find(this SCTag item, IOrm orm, Int32 tagId, bool mustBeFound, IEnumerable<SCTagFieldIndex> fieldIndexes)
      {
         Int32 savedTagId;
         item.GetKey(out savedTagId);
         item.SetKey(tagId);
         if (item.Select(orm, mustBeFound, fieldIndexes))
         {
            return true;
         }
         else
         {
            item.SetKey(savedTagId);
            return false;
         }
      }

      /// <summary>
      /// Same steps as the synchronous Find, with the key restore taking place after the awaited
      /// select finishes.
      /// </summary>
      public static async Task<bool> FindAsync(this SCTag item, IOrm orm, Int32 tagId, bool mustBeFound, IEnumerable<SCTagFieldIndex> fieldIndexes)
      {
         Int32 savedTagId;
         item.GetKey(out savedTagId);
         item.SetKey(tagId);
         if (await item.SelectAsync(orm, mustBeFound, fieldIndexes))
         {
            return true;
         }
         else
         {
            item.SetKey(savedTagId);
            return false;
         }
      }

      /// <summary>
      /// Select with no field list; the item's current TagId decides which record is read.
      /// </summary>
      public static bool Select(this SCTag item, IOrm orm, bool mustBeFound)
      {
         return Select(item, orm, mustBeFound, null);
      }

      public static Task<bool> SelectAsync(this SCTag item, IOrm orm, bool mustBeFound)
      {
         return SelectAsync(item, orm, mustBeFound, null);
      }

      /// <summary>
      /// Passes the literal table name "SCTag" together with the record data; mustBeFound is handed
      /// to the ORM unchanged, and the bool result is whatever the ORM returns.
      /// </summary>
      public static bool Select(this SCTag item, IOrm orm, bool mustBeFound, IEnumerable<SCTagFieldIndex> fieldIndexes)
      {
         return orm.Select(item.RecordData, mustBeFound, "SCTag", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
      }

      /// <summary>
      /// Awaitable form of the full Select; the ORM task is returned directly rather than awaited
      /// here.
      /// </summary>
      public static Task<bool> SelectAsync(this SCTag item, IOrm orm, bool mustBeFound, IEnumerable<SCTagFieldIndex> fieldIndexes)
      {
         return orm.SelectAsync(item.RecordData, mustBeFound, "SCTag", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
      }

      /// <summary>
      /// Insert with no field list.
      /// </summary>
      public static void AddNew(this SCTag item, IOrm orm)
      {
         AddNew(item, orm, null);
      }

      public static Task AddNewAsync(this SCTag item, IOrm orm)
      {
         return AddNewAsync(item, orm, null);
      }

      /// <summary>
      /// Inserts the item's RecordData and returns nothing, so any outcome beyond a thrown
      /// exception is not reported to the caller.
      /// </summary>
      public static void AddNew(this SCTag item, IOrm orm, IEnumerable<SCTagFieldIndex> fieldIndexes)
      {
         orm.Insert(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
      }

      public static async Task AddNewAsync(this SCTag item, IOrm orm, IEnumerable<SCTagFieldIndex> fieldIndexes)
      {
         await orm.InsertAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
      }

      /// <summary>
      /// Update with no field list.
      /// </summary>
      public static bool Update(this SCTag item, IOrm orm)
      {
         return Update(item, orm, null);
      }

      public static Task<bool> UpdateAsync(this SCTag item, IOrm orm)
      {
         return UpdateAsync(item, orm, null);
      }

      /// <summary>
      /// Updates the stored record that matches the item's RecordData; the bool comes straight from
      /// the ORM.
      /// </summary>
      public static bool Update(this SCTag item, IOrm orm, IEnumerable<SCTagFieldIndex> fieldIndexes)
      {
         return orm.Update(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
      }

      public static Task<bool> UpdateAsync(this SCTag item, IOrm orm, IEnumerable<SCTagFieldIndex> fieldIndexes)
      {
         return orm.UpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
      }

      /// <summary>
      /// InsertOrUpdate with no field list.
      /// </summary>
      public static bool InsertOrUpdate(this SCTag item, IOrm orm)
      {
         return InsertOrUpdate(item, orm, null);
      }

      public static Task<bool> InsertOrUpdateAsync(this SCTag item, IOrm orm)
      {
         return InsertOrUpdateAsync(item, orm, null);
      }

      /// <summary>
      /// Leaves the choice between insert and update to the ORM.
      /// </summary>
      public static bool InsertOrUpdate(this SCTag item, IOrm orm, IEnumerable<SCTagFieldIndex> fieldIndexes)
      {
         return orm.InsertOrUpdate(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
      }

      public static Task<bool> InsertOrUpdateAsync(this SCTag item, IOrm orm, IEnumerable<SCTagFieldIndex> fieldIndexes)
      {
         return orm.InsertOrUpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
      }

      /// <summary>
      /// Deletes using the item's RecordData; this operation takes no field list, and mustSucceed
      /// is forwarded unchanged.
      /// </summary>
      public static bool Delete(this SCTag item, IOrm orm, bool mustSucceed)
      {
         return orm.Delete(item.RecordData, mustSucceed);
      }

      public static Task<bool> DeleteAsync(this SCTag item, IOrm orm, bool mustSucceed)
      {
         return orm.DeleteAsync(item.RecordData, mustSucceed);
      }

      /// <summary>
      /// Delete by key alone: a new SCTag is built with only TagId set, so no other field needs a
      /// value for the delete.
      /// </summary>
      public static bool Delete(IOrm orm, Int32 tagId, bool mustSucceed)
      {
         var item = new SCTag();
         item.SetKey(tagId);
         return item.Delete(orm, mustSucceed);
      }

      /// <summary>
      /// Async form of delete by key, built the same way.
      /// </summary>
      public static Task<bool> DeleteAsync(IOrm orm, Int32 tagId, bool mustSucceed)
      {
         var item = new SCTag();
         item.SetKey(tagId);
         return item.DeleteAsync(orm, mustSucceed);
      }

      /// <summary>
      /// TagId is the whole key, so setting it is all that choosing a record needs.
      /// </summary>
      public static void SetKey(this SCTag item, Int32 tagId)
      {
         item.TagId = tagId;
      }

      /// <summary>
      /// Uses an out parameter so it can be called in the same pattern as SetKey.
      /// </summary>
      public static void GetKey(this SCTag item, out Int32 tagId)
      {
         tagId = item.TagId;
      }

      /// <summary>
      /// Only this synchronous overload gives its parameters defaults; topLimitCount defaults to -1
      /// and distinct is always false here. The async counterpart below requires every argument.
      /// </summary>
      public static SCTag[] FindAll(IOrm orm, IEnumerable<SCTagFieldIndex> fieldIndexes = null, string sqlCondition = null, IEnumerable<SCTagFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1)
      {
         return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
      }

      public static Task<SCTag[]> FindAllAsync(IOrm orm, IEnumerable<SCTagFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<SCTagFieldIndex> orderByFieldIndexes, int topLimitCount)
      {
         return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
      }

      /// <summary>
      /// Reads through SCTagMetadata.Invariant instead of an item's record, passes sqlCondition to
      /// the ORM as raw text, and converts both the selected field list and the order-by field list
      /// to ints before the call. Each returned record becomes a new SCTag through SCTag.Create.
      /// </summary>
      public static SCTag[] FindAll(IOrm orm, IEnumerable<SCTagFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<SCTagFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
      {
         return Utilities.ConvertAll(orm.ReadAll(SCTagMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct), SCTag.Create);
      }

      /// <summary>
      /// Awaits the ORM read first, then converts the records the same way as the synchronous
      /// FindAll.
      /// </summary>
      public static async Task<SCTag[]> FindAllAsync(IOrm orm, IEnumerable<SCTagFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<SCTagFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
      {
         return Utilities.ConvertAll(await orm.ReadAllAsync(SCTagMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct), SCTag.Create);
      }

      /// <summary>
      /// Batch insert with no field list.
      /// </summary>
      public static int InsertAll(IOrm orm, IList<SCTag> items)
      {
         return InsertAll(orm, items, null);
      }

      public static Task<int> InsertAllAsync(IOrm orm, IList<SCTag> items)
      {
         return InsertAllAsync(orm, items, null);
      }

      /// <summary>
      /// Maps each item to its RecordData before the ORM call; the returned int is the ORM's count.
      /// </summary>
      public static int InsertAll(IOrm orm, IList<SCTag> items, IEnumerable<SCTagFieldIndex> fieldIndexes)
      {
         return orm.InsertAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
      }

      public static Task<int> InsertAllAsync(IOrm orm, IList<SCTag> items, IEnumerable<SCTagFieldIndex> fieldIndexes)
      {
         return orm.InsertAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
      }

      /// <summary>
      /// Batch update with no field list.
      /// </summary>
      public static int UpdateAll(IOrm orm, IList<SCTag> items)
      {
         return UpdateAll(orm, items, null);
      }

      public static Task<int> UpdateAllAsync(IOrm orm, IList<SCTag> items)
      {
         return UpdateAllAsync(orm, items, null);
      }

      /// <summary>
      /// Same conversion as InsertAll, sent to the ORM's batch update.
      /// </summary>
      public static int UpdateAll(IOrm orm, IList<SCTag> items, IEnumerable<SCTagFieldIndex> fieldIndexes)
      {
         return orm.UpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
      }

      public static Task<int> UpdateAllAsync(IOrm orm, IList<SCTag> items, IEnumerable<SCTagFieldIndex> fieldIndexes)
      {
         return orm.UpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
      }

      /// <summary>
      /// Batch insert-or-update with no field list.
      /// </summary>
      public static int InsertOrUpdateAll(IOrm orm, IList<SCTag> items)
      {
         return InsertOrUpdateAll(orm, items, null);
      }

      public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<SCTag> items)
      {
         return InsertOrUpdateAllAsync(orm, items, null);
      }

      /// <summary>
      /// Sends every record to the ORM in one call and returns its count.
      /// </summary>
      public static int InsertOrUpdateAll(IOrm orm, IList<SCTag> items, IEnumerable<SCTagFieldIndex> fieldIndexes)
      {
         return orm.InsertOrUpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
      }

      public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<SCTag> items, IEnumerable<SCTagFieldIndex> fieldIndexes)
      {
         return orm.InsertOrUpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
      }

      /// <summary>
      /// Batch delete converts items to records; this method takes no field list and no mustSucceed
      /// flag.
      /// </summary>
      public static int DeleteAll(IOrm orm, IList<SCTag> items)
      {
         return orm.DeleteAll(Utilities.ConvertAll(items, GetRecordData));
      }

      public static Task<int> DeleteAllAsync(IOrm orm, IList<SCTag> items)
      {
         return orm.DeleteAllAsync(Utilities.ConvertAll(items, GetRecordData));
      }

      /// <summary>
      /// The ORM takes field positions as plain ints, so each enum value is cast to its underlying
      /// number.
      /// </summary>
      private static int CastFieldIndexToInt(SCTagFieldIndex index)
      {
         return (int)index;
      }

      /// <summary>
      /// Used as a method group with ConvertAll so that batch calls can send records instead of
      /// SCTag objects.
      /// </summary>
      private static RecordData GetRecordData(SCTag item)
      {
         return item.RecordData;
      }
   }
   #endregion
}
