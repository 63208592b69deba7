/*
 * Routes reads and writes of PersonHistory records to an IOrm, offering each operation as a
 * blocking method and an async twin that forward the same arguments. Single-item calls hand the
 * ORM the item's RecordData. Batch calls first map the list to RecordData values. Field-index
 * enums are cast to plain ints before they leave this class, and overloads without a field-index
 * list forward null for it. Find and FindAsync are the only calls that change the item outside the
 * ORM: they set the key, select, and put the previous key back on a miss.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
   public static class PersonHistoryOrm
   {
      /// <summary>
      /// Shorthand for Find with no field-index list; fieldIndexes goes on to Select as null.
      /// </summary>
      public static Boolean Find(this PersonHistory item, IOrm orm, Int32 personHistoryId, Boolean mustBeFound)
      {
         return item.Find(orm, personHistoryId, mustBeFound, null);
      }

      public static Task<Boolean> FindAsync(this PersonHistory item, IOrm orm, Int32 personHistoryId, Boolean mustBeFound)
      {
         return item.FindAsync(orm, personHistoryId, mustBeFound, null);
      }

      /// <summary>
      /// Swaps in the wanted key, lets Select load the row, and on a miss restores the key the item
      /// held before, so PersonHistoryId only changes on success. For example, an item holding key
      /// 5 asked for key 12, where Select returns false, comes back holding key 5 and the call
      /// returns false.
      /// </summary>
      public static Boolean Find(this PersonHistory item, IOrm orm, Int32 personHistoryId, Boolean mustBeFound, IEnumerable<PersonHistoryFieldIndex> fieldIndexes)
      {
         Int32 oldPersonHistoryId;
         // The current key is read first because SetKey below overwrites it and the restore on a
         // miss needs it.
         item.GetKey(out oldPersonHistoryId);
         item.SetKey(personHistoryId);
         if (item.Select(orm, mustBeFound, fieldIndexes))
            return true;
         // Only the key is put back here; any other fields stay as Select left them.
         item.SetKey(oldPersonHistoryId);
         return false;
      }

      /// <summary>
      /// Same steps as Find with the select awaited; the item holds the requested key until the
      /// awaited select finishes, and the old key returns only after that.
      /// </summary>
      public static async Task<Boolean> FindAsync(this PersonHistory item, IOrm orm, Int32 personHistoryId, Boolean mustBeFound, IEnumerable<PersonHistoryFieldIndex> fieldIndexes)
      {
         Int32 savedPersonHistoryId;
         item.GetKey(out savedPersonHistoryId);
         item.SetKey(personHistoryId);
         if (await item.SelectAsync(orm, mustBeFound, fieldIndexes))
            return true;
         item.SetKey(savedPersonHistoryId);
         return false;
      }

      public static Boolean Select(this PersonHistory item, IOrm orm, Boolean mustBeFound)
      {
         return item.Select(orm, mustBeFound, null);
      }

      public static Task<Boolean> SelectAsync(this PersonHistory item, IOrm orm, Boolean mustBeFound)
      {
         return item.SelectAsync(orm, mustBeFound, null);
      }

      /// <summary>
      /// Takes no key argument: the ORM gets only the item's RecordData, mustBeFound, the converted
      /// field list and the literal name "PersonHistory", which is why Find sets PersonHistoryId
      /// before calling it.
      /// </summary>
      public static Boolean Select(this PersonHistory item, IOrm orm, Boolean mustBeFound, IEnumerable<PersonHistoryFieldIndex> fieldIndexes)
      {
         return orm.Select(item.RecordData, mustBeFound, "PersonHistory", fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
      }

      public static Task<Boolean> SelectAsync(this PersonHistory item, IOrm orm, Boolean mustBeFound, IEnumerable<PersonHistoryFieldIndex> fieldIndexes)
      {
         return orm.SelectAsync(item.RecordData, mustBeFound, "PersonHistory", fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
      }

      public static void AddNew(this PersonHistory item, IOrm orm)
      {
         item.AddNew(orm, null);
      }

      public static Task AddNewAsync(this PersonHistory item, IOrm orm)
      {
         return item.AddNewAsync(orm, null);
      }

      /// <summary>
      /// Unlike Update and InsertOrUpdate, this returns nothing; it forwards the item's RecordData
      /// and the converted field list to orm.Insert.
      /// </summary>
      public static void AddNew(this PersonHistory item, IOrm orm, IEnumerable<PersonHistoryFieldIndex> fieldIndexes)
      {
         orm.Insert(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
      }

      public static async Task AddNewAsync(this PersonHistory item, IOrm orm, IEnumerable<PersonHistoryFieldIndex> fieldIndexes)
      {
         await orm.InsertAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
      }

      public static Boolean Update(this PersonHistory item, IOrm orm)
      {
         return item.Update(orm, null);
      }

      public static Task<Boolean> UpdateAsync(this PersonHistory item, IOrm orm)
      {
         return item.UpdateAsync(orm, null);
      }

      /// <summary>
      /// Returns the ORM's Boolean as is; a given field list becomes ints through
      /// CastFieldIndexToInt.
      /// </summary>
      public static Boolean Update(this PersonHistory item, IOrm orm, IEnumerable<PersonHistoryFieldIndex> fieldIndexes)
      {
         return orm.Update(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
      }

      public static Task<Boolean> UpdateAsync(this PersonHistory item, IOrm orm, IEnumerable<PersonHistoryFieldIndex> fieldIndexes)
      {
         return orm.UpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
      }

      public static Boolean InsertOrUpdate(this PersonHistory item, IOrm orm)
      {
         return item.InsertOrUpdate(orm, null);
      }

      public static Task<Boolean> InsertOrUpdateAsync(this PersonHistory item, IOrm orm)
      {
         return item.InsertOrUpdateAsync(orm, null);
      }

      /// <summary>
      /// The choice between insert and update is left to orm.InsertOrUpdate; this method adds only
      /// the conversions.
      /// </summary>
      public static Boolean InsertOrUpdate(this PersonHistory item, IOrm orm, IEnumerable<PersonHistoryFieldIndex> fieldIndexes)
      {
         return orm.InsertOrUpdate(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
      }

      public static Task<Boolean> InsertOrUpdateAsync(this PersonHistory item, IOrm orm, IEnumerable<PersonHistoryFieldIndex> fieldIndexes)
      {
         return orm.InsertOrUpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
      }

      /// <summary>
      /// Takes no field list: the delete call gets only the RecordData and mustSucceed.
      /// </summary>
      public static Boolean Delete(this PersonHistory item, IOrm orm, Boolean mustSucceed)
      {
         return orm.Delete(item.RecordData, mustSucceed);
      }

      public static Task<Boolean> DeleteAsync(this PersonHistory item, IOrm orm, Boolean mustSucceed)
      {
         return orm.DeleteAsync(item.RecordData, mustSucceed);
      }

      /// <summary>
      /// Builds a new PersonHistory whose only set value is the key, so every other field keeps the
      /// defaults of a newly constructed record, then reuses the extension Delete above. No select
      /// runs first.
      /// </summary>
      public static Boolean Delete(IOrm orm, Int32 personHistoryId, Boolean mustSucceed)
      {
         PersonHistory item = new PersonHistory();
         item.SetKey(personHistoryId);
         return item.Delete(orm, mustSucceed);
      }

      public static Task<Boolean> DeleteAsync(IOrm orm, Int32 personHistoryId, Boolean mustSucceed)
      {
         PersonHistory item = new PersonHistory();
         item.SetKey(personHistoryId);
         return item.DeleteAsync(orm, mustSucceed);
      }

      /// <summary>
      /// The key is PersonHistoryId alone. Find, FindAsync and the static Delete overloads all go
      /// through SetKey and GetKey, so a change to the key starts here.
      /// </summary>
      public static void SetKey(this PersonHistory item, Int32 personHistoryId)
      {
         item.PersonHistoryId = personHistoryId;
      }

      public static void GetKey(this PersonHistory item, out Int32 personHistoryId)
      {
         personHistoryId = item.PersonHistoryId;
      }

      /// <summary>
      /// Optional parameters let callers supply any leading subset of the filters; topLimitCount
      /// defaults to -1 and distinct is fixed to false in this overload.
      /// </summary>
      public static PersonHistory[] FindAll(IOrm orm, IEnumerable<PersonHistoryFieldIndex> fieldIndexes = null, String sqlCondition = null, IEnumerable<PersonHistoryFieldIndex> orderByFieldIndexes = null, Int32 topLimitCount = -1)
      {
         return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
      }

      /// <summary>
      /// Unlike the blocking overload, all five arguments must be supplied here; distinct is fixed
      /// to false.
      /// </summary>
      public static Task<PersonHistory[]> FindAllAsync(IOrm orm, IEnumerable<PersonHistoryFieldIndex> fieldIndexes, String sqlCondition, IEnumerable<PersonHistoryFieldIndex> orderByFieldIndexes, Int32 topLimitCount)
      {
         return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
      }

      /// <summary>
      /// Reads raw rows using the PersonHistory invariant metadata, passing sqlCondition through
      /// unchanged as text, then wraps each returned RecordData with PersonHistory.Create. The
      /// selected fields and the ordering fields are cast to ints the same way.
      /// </summary>
      public static PersonHistory[] FindAll(IOrm orm, IEnumerable<PersonHistoryFieldIndex> fieldIndexes, String sqlCondition, IEnumerable<PersonHistoryFieldIndex> orderByFieldIndexes, Int32 topLimitCount, Boolean distinct)
      {
         return orm.ReadAll
         (
            PersonHistoryMetadata.Invariant
            , fieldIndexes.NullableConvertAll(CastFieldIndexToInt)
            , sqlCondition
            , orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt)
            , topLimitCount
            , distinct
         )
         .ConvertAll(PersonHistory.Create);
      }

      public static async Task<PersonHistory[]> FindAllAsync(IOrm orm, IEnumerable<PersonHistoryFieldIndex> fieldIndexes, String sqlCondition, IEnumerable<PersonHistoryFieldIndex> orderByFieldIndexes, Int32 topLimitCount, Boolean distinct)
      {
         // The await covers only the read; the conversion to PersonHistory runs on its result
         // afterwards.
         return (await orm.ReadAllAsync
         (
            PersonHistoryMetadata.Invariant
            , fieldIndexes.NullableConvertAll(CastFieldIndexToInt)
            , sqlCondition
            , orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt)
            , topLimitCount
            , distinct
         ))
         .ConvertAll(PersonHistory.Create);
      }

      public static Int32 InsertAll(IOrm orm, IList<PersonHistory> items)
      {
         return InsertAll(orm, items, null);
      }

      public static Task<Int32> InsertAllAsync(IOrm orm, IList<PersonHistory> items)
      {
         return InsertAllAsync(orm, items, null);
      }

      /// <summary>
      /// Maps each item to its RecordData through GetRecordData and returns the ORM's count
      /// unchanged.
      /// </summary>
      public static Int32 InsertAll(IOrm orm, IList<PersonHistory> items, IEnumerable<PersonHistoryFieldIndex> fieldIndexes)
      {
         return orm.InsertAll
         (
            items.ConvertAll(GetRecordData)
            , fieldIndexes.NullableConvertAll(CastFieldIndexToInt)
         );
      }

      public static Task<Int32> InsertAllAsync(IOrm orm, IList<PersonHistory> items, IEnumerable<PersonHistoryFieldIndex> fieldIndexes)
      {
         return orm.InsertAllAsync
         (
            items.ConvertAll(GetRecordData)
            , fieldIndexes.NullableConvertAll(CastFieldIndexToInt)
         );
      }

      public static Int32 UpdateAll(IOrm orm, IList<PersonHistory> items)
      {
         return UpdateAll(orm, items, null);
      }

      public static Task<Int32> UpdateAllAsync(IOrm orm, IList<PersonHistory> items)
      {
         return UpdateAllAsync(orm, items, null);
      }

      public static Int32 UpdateAll(IOrm orm, IList<PersonHistory> items, IEnumerable<PersonHistoryFieldIndex> fieldIndexes)
      {
         return orm.UpdateAll
         (
            items.ConvertAll(GetRecordData)
            , fieldIndexes.NullableConvertAll(CastFieldIndexToInt)
         );
      }

      public static Task<Int32> UpdateAllAsync(IOrm orm, IList<PersonHistory> items, IEnumerable<PersonHistoryFieldIndex> fieldIndexes)
      {
         return orm.UpdateAllAsync
         (
            items.ConvertAll(GetRecordData)
            , fieldIndexes.NullableConvertAll(CastFieldIndexToInt)
         );
      }

      public static Int32 InsertOrUpdateAll(IOrm orm, IList<PersonHistory> items)
      {
         return InsertOrUpdateAll(orm, items, null);
      }

      public static Task<Int32> InsertOrUpdateAllAsync(IOrm orm, IList<PersonHistory> items)
      {
         return InsertOrUpdateAllAsync(orm, items, null);
      }

      public static Int32 InsertOrUpdateAll(IOrm orm, IList<PersonHistory> items, IEnumerable<PersonHistoryFieldIndex> fieldIndexes)
      {
         return orm.InsertOrUpdateAll
         (
            items.ConvertAll(GetRecordData)
            , fieldIndexes.NullableConvertAll(CastFieldIndexToInt)
         );
      }

      public static Task<Int32> InsertOrUpdateAllAsync(IOrm orm, IList<PersonHistory> items, IEnumerable<PersonHistoryFieldIndex> fieldIndexes)
      {
         return orm.InsertOrUpdateAllAsync
         (
            items.ConvertAll(GetRecordData)
            , fieldIndexes.NullableConvertAll(CastFieldIndexToInt)
         );
      }

      /// <summary>
      /// As with the single-item Delete, no field list is involved.
      /// </summary>
      public static Int32 DeleteAll(IOrm orm, IList<PersonHistory> items)
      {
         return orm.DeleteAll(items.ConvertAll(GetRecordData));
      }

      public static Task<Int32> DeleteAllAsync(IOrm orm, IList<PersonHistory> items)
      {
         return orm.DeleteAllAsync(items.ConvertAll(GetRecordData));
      }

      /// <summary>
      /// Yields the enum's underlying integer, which every IOrm call here takes in place of
      /// PersonHistoryFieldIndex values.
      /// </summary>
      private static Int32 CastFieldIndexToInt(PersonHistoryFieldIndex index)
      {
         return (Int32)index;
      }

      /// <summary>
      /// Named converter passed to ConvertAll by every batch method.
      /// </summary>
      private static RecordData GetRecordData(PersonHistory item)
      {
         return item.RecordData;
      }
   }
}
