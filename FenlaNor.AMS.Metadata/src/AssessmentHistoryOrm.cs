/*
 * Extension and static helpers that map AssessmentHistory objects onto IOrm calls, so callers work
 * with the typed object while the ORM works on its RecordData. Every operation comes in a sync and
 * an async form, and many have a short overload that passes null as the field list to the full
 * one. Typed AssessmentHistoryFieldIndex lists are turned into int lists through
 * CastFieldIndexToInt before they reach the ORM. The batch helpers turn item lists into RecordData
 * lists through GetRecordData. The two-part key (history id, then assessment id) is written and
 * read through SetKey and GetKey, which Find and the keyed Delete rely on.
 */
namespace FenlaNor.AMS.Metadata
{
   using DalneTor.Metadata;
   using DalneTor.Utilities;
   using System;
   using System.Collections.Generic;
   using System.Threading.Tasks;

   public static class AssessmentHistoryOrm
   {
      #region Find helpers

      /// <summary>
      /// Short form of Find that passes null as the field list to the full overload below.
      /// </summary>
      public static bool Find(this AssessmentHistory item, IOrm orm, int assessmentHistoryId, int assessmentId, bool mustBeFound)
      {
         return item.Find(orm, assessmentHistoryId, assessmentId, mustBeFound, null);
      }

      public static Task<bool> FindAsync(this AssessmentHistory item, IOrm orm, int assessmentHistoryId, int assessmentId, bool mustBeFound)
      {
         return item.FindAsync(orm, assessmentHistoryId, assessmentId, mustBeFound, null);
      }

      /// <summary>
      /// Loads the row with the given key into item and saves the current key first, so a lookup
      /// that returns false leaves item with the key it had. For example, an item keyed (5, 2) that
      /// is searched for (9, 3) and not found goes back to (5, 2). If the row is found, the item
      /// keeps (9, 3).
      /// </summary>
      public static bool Find(this AssessmentHistory item, IOrm orm, int assessmentHistoryId, int assessmentId, bool mustBeFound, IEnumerable<AssessmentHistoryFieldIndex> fieldIndexes)
      {
         int savedAssessmentHistoryId,
            savedAssessmentId;
         item.GetKey(out savedAssessmentHistoryId, out savedAssessmentId);

         item.SetKey(assessmentHistoryId, assessmentId);

         // Select reads with whatever key is on item, which is why SetKey must come first. If
         // Select throws instead of returning false, the restore below is not reached.
         if (item.Select(orm, mustBeFound, fieldIndexes))
            return true;

         item.SetKey(savedAssessmentHistoryId, savedAssessmentId);

         return false;
      }

      /// <summary>
      /// Async twin of Find with the same save, set, select and restore order; the key is restored
      /// only after the awaited select returns false.
      /// </summary>
      public static async Task<bool> FindAsync(this AssessmentHistory item, IOrm orm, int assessmentHistoryId, int assessmentId, bool mustBeFound, IEnumerable<AssessmentHistoryFieldIndex> fieldIndexes)
      {
         int savedAssessmentHistoryId,
            savedAssessmentId;
         item.GetKey(out savedAssessmentHistoryId, out savedAssessmentId);

         item.SetKey(assessmentHistoryId, assessmentId);

         if (await item.SelectAsync(orm, mustBeFound, fieldIndexes))
            return true;

         item.SetKey(savedAssessmentHistoryId, savedAssessmentId);

         return false;
      }

      #endregion Find helpers

      #region Select helpers

      public static bool Select(this AssessmentHistory item, IOrm orm, bool mustBeFound)
      {
         return item.Select(orm, mustBeFound, null);
      }

      public static Task<bool> SelectAsync(this AssessmentHistory item, IOrm orm, bool mustBeFound)
      {
         return item.SelectAsync(orm, mustBeFound, null);
      }

      /// <summary>
      /// The table name goes to the ORM as a literal string alongside the item's RecordData, and
      /// the typed field indexes are cast to ints.
      /// </summary>
      public static bool Select(this AssessmentHistory item, IOrm orm, bool mustBeFound, IEnumerable<AssessmentHistoryFieldIndex> fieldIndexes)
      {
         return orm.Select(item.RecordData, mustBeFound, "AssessmentHistory", fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
      }

      public static Task<bool> SelectAsync(this AssessmentHistory item, IOrm orm, bool mustBeFound, IEnumerable<AssessmentHistoryFieldIndex> fieldIndexes)
      {
         return orm.SelectAsync(item.RecordData, mustBeFound, "AssessmentHistory", fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
      }

      #endregion Select helpers

      #region AddNew helpers

      /// <summary>
      /// AddNew returns nothing, unlike Update and InsertOrUpdate, which pass the ORM's bool back.
      /// </summary>
      public static void AddNew(this AssessmentHistory item, IOrm orm)
      {
         item.AddNew(orm, null);
      }

      public static Task AddNewAsync(this AssessmentHistory item, IOrm orm)
      {
         return item.AddNewAsync(orm, null);
      }

      public static void AddNew(this AssessmentHistory item, IOrm orm, IEnumerable<AssessmentHistoryFieldIndex> fieldIndexes)
      {
         orm.Insert(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
      }

      public static async Task AddNewAsync(this AssessmentHistory item, IOrm orm, IEnumerable<AssessmentHistoryFieldIndex> fieldIndexes)
      {
         await orm.InsertAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
      }

      #endregion AddNew helpers

      #region Update helpers

      public static bool Update(this AssessmentHistory item, IOrm orm)
      {
         return item.Update(orm, null);
      }

      public static Task<bool> UpdateAsync(this AssessmentHistory item, IOrm orm)
      {
         return item.UpdateAsync(orm, null);
      }

      /// <summary>
      /// The ORM's bool is returned unchanged.
      /// </summary>
      public static bool Update(this AssessmentHistory item, IOrm orm, IEnumerable<AssessmentHistoryFieldIndex> fieldIndexes)
      {
         return orm.Update(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
      }

      public static Task<bool> UpdateAsync(this AssessmentHistory item, IOrm orm, IEnumerable<AssessmentHistoryFieldIndex> fieldIndexes)
      {
         return orm.UpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
      }

      #endregion Update helpers

      #region InsertOrUpdate helpers

      public static bool InsertOrUpdate(this AssessmentHistory item, IOrm orm)
      {
         return item.InsertOrUpdate(orm, null);
      }

      public static Task<bool> InsertOrUpdateAsync(this AssessmentHistory item, IOrm orm)
      {
         return item.InsertOrUpdateAsync(orm, null);
      }

      public static bool InsertOrUpdate(this AssessmentHistory item, IOrm orm, IEnumerable<AssessmentHistoryFieldIndex> fieldIndexes)
      {
         return orm.InsertOrUpdate(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
      }

      public static Task<bool> InsertOrUpdateAsync(this AssessmentHistory item, IOrm orm, IEnumerable<AssessmentHistoryFieldIndex> fieldIndexes)
      {
         return orm.InsertOrUpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
      }

      #endregion InsertOrUpdate helpers

      #region Delete helpers

      /// <summary>
      /// Deletes by the item's own RecordData, and mustSucceed is forwarded to the ORM as is.
      /// </summary>
      public static bool Delete(this AssessmentHistory item, IOrm orm, bool mustSucceed)
      {
         return orm.Delete(item.RecordData, mustSucceed);
      }

      public static Task<bool> DeleteAsync(this AssessmentHistory item, IOrm orm, bool mustSucceed)
      {
         return orm.DeleteAsync(item.RecordData, mustSucceed);
      }

      /// <summary>
      /// Deletes by key alone: a fresh AssessmentHistory is given only the two key values and then
      /// deleted through the instance overload, so no prior read is needed.
      /// </summary>
      public static bool Delete(IOrm orm, int assessmentHistoryId, int assessmentId, bool mustSucceed)
      {
         var item = new AssessmentHistory();
         item.SetKey(assessmentHistoryId, assessmentId);

         return item.Delete(orm, mustSucceed);
      }

      /// <summary>
      /// Async form of the keyed Delete. The item is built synchronously, and the ORM task is
      /// returned without being awaited.
      /// </summary>
      public static Task<bool> DeleteAsync(IOrm orm, int assessmentHistoryId, int assessmentId, bool mustSucceed)
      {
         var item = new AssessmentHistory();
         item.SetKey(assessmentHistoryId, assessmentId);

         return item.DeleteAsync(orm, mustSucceed);
      }

      #endregion Delete helpers

      #region Key methods

      /// <summary>
      /// The key order is history id first, then assessment id; Find, Delete and GetKey use the
      /// same order.
      /// </summary>
      public static void SetKey(this AssessmentHistory item, int assessmentHistoryId, int assessmentId)
      {
         item.AssessmentHistoryId = assessmentHistoryId;
         item.AssessmentId = assessmentId;
      }

      /// <summary>
      /// The out parameters let Find capture both parts of the key before it overwrites them.
      /// </summary>
      public static void GetKey(this AssessmentHistory item, out int assessmentHistoryId, out int assessmentId)
      {
         assessmentHistoryId = item.AssessmentHistoryId;
         assessmentId = item.AssessmentId;
      }

      #endregion Key methods

      #region FindAll helpers

      /// <summary>
      /// Optional parameters make every filter omittable: topLimitCount defaults to -1, and
      /// distinct is fixed to false here.
      /// </summary>
      public static AssessmentHistory[] FindAll(IOrm orm, IEnumerable<AssessmentHistoryFieldIndex> fieldIndexes = null, string sqlCondition = null, IEnumerable<AssessmentHistoryFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1)
      {
         return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
      }

      /// <summary>
      /// Unlike the sync form, this overload has no defaults, so all five arguments must be given.
      /// </summary>
      public static Task<AssessmentHistory[]> FindAllAsync(IOrm orm, IEnumerable<AssessmentHistoryFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<AssessmentHistoryFieldIndex> orderByFieldIndexes, int topLimitCount)
      {
         return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
      }

      /// <summary>
      /// Reads through AssessmentHistoryMetadata.Invariant rather than a table-name string, then
      /// wraps each returned record in an AssessmentHistory with AssessmentHistory.Create. Both the
      /// selected field list and the ordering field list are cast to ints.
      /// </summary>
      public static AssessmentHistory[] FindAll(IOrm orm, IEnumerable<AssessmentHistoryFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<AssessmentHistoryFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
      {
         return orm.ReadAll(AssessmentHistoryMetadata.Invariant, fieldIndexes.NullableConvertAll(CastFieldIndexToInt), sqlCondition, orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt), topLimitCount, distinct).ConvertAll(AssessmentHistory.Create);
      }

      /// <summary>
      /// The await is in parentheses so that ConvertAll runs on the read result, not on the task.
      /// </summary>
      public static async Task<AssessmentHistory[]> FindAllAsync(IOrm orm, IEnumerable<AssessmentHistoryFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<AssessmentHistoryFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
      {
         return (await orm.ReadAllAsync(AssessmentHistoryMetadata.Invariant, fieldIndexes.NullableConvertAll(CastFieldIndexToInt), sqlCondition, orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt), topLimitCount, distinct)).ConvertAll(AssessmentHistory.Create);
      }

      #endregion FindAll helpers

      #region InsertAll helpers

      /// <summary>
      /// The batch helpers return the ORM's int result unchanged.
      /// </summary>
      public static int InsertAll(IOrm orm, IList<AssessmentHistory> items)
      {
         return InsertAll(orm, items, null);
      }

      public static Task<int> InsertAllAsync(IOrm orm, IList<AssessmentHistory> items)
      {
         return InsertAllAsync(orm, items, null);
      }

      /// <summary>
      /// Each item is reduced to its RecordData before the call, so the ORM receives only record
      /// data.
      /// </summary>
      public static int InsertAll(IOrm orm, IList<AssessmentHistory> items, IEnumerable<AssessmentHistoryFieldIndex> fieldIndexes)
      {
         return orm.InsertAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
      }

      public static Task<int> InsertAllAsync(IOrm orm, IList<AssessmentHistory> items, IEnumerable<AssessmentHistoryFieldIndex> fieldIndexes)
      {
         return orm.InsertAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
      }

      #endregion InsertAll helpers

      #region UpdateAll helpers

      public static int UpdateAll(IOrm orm, IList<AssessmentHistory> items)
      {
         return UpdateAll(orm, items, null);
      }

      public static Task<int> UpdateAllAsync(IOrm orm, IList<AssessmentHistory> items)
      {
         return UpdateAllAsync(orm, items, null);
      }

      public static int UpdateAll(IOrm orm, IList<AssessmentHistory> items, IEnumerable<AssessmentHistoryFieldIndex> fieldIndexes)
      {
         return orm.UpdateAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
      }

      public static Task<int> UpdateAllAsync(IOrm orm, IList<AssessmentHistory> items, IEnumerable<AssessmentHistoryFieldIndex> fieldIndexes)
      {
         return orm.UpdateAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
      }

      #endregion UpdateAll helpers

      #region InsertOrUpdateAll helpers

      public static int InsertOrUpdateAll(IOrm orm, IList<AssessmentHistory> items)
      {
         return InsertOrUpdateAll(orm, items, null);
      }

      public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<AssessmentHistory> items)
      {
         return InsertOrUpdateAllAsync(orm, items, null);
      }

      public static int InsertOrUpdateAll(IOrm orm, IList<AssessmentHistory> items, IEnumerable<AssessmentHistoryFieldIndex> fieldIndexes)
      {
         return orm.InsertOrUpdateAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
      }

      public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<AssessmentHistory> items, IEnumerable<AssessmentHistoryFieldIndex> fieldIndexes)
      {
         return orm.InsertOrUpdateAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
      }

      #endregion InsertOrUpdateAll helpers

      #region DeleteAll helpers

      /// <summary>
      /// DeleteAll takes no field list; only the items' RecordData is passed.
      /// </summary>
      public static int DeleteAll(IOrm orm, IList<AssessmentHistory> items)
      {
         return orm.DeleteAll(items.ConvertAll(GetRecordData));
      }

      public static Task<int> DeleteAllAsync(IOrm orm, IList<AssessmentHistory> items)
      {
         return orm.DeleteAllAsync(items.ConvertAll(GetRecordData));
      }

      #endregion DeleteAll helpers

      #region Private members

      /// <summary>
      /// Used as a method group by NullableConvertAll; the enum's underlying value is what the ORM
      /// receives.
      /// </summary>
      private static int CastFieldIndexToInt(AssessmentHistoryFieldIndex index)
      {
         return (int)index;
      }

      /// <summary>
      /// Method group for ConvertAll in the batch helpers.
      /// </summary>
      private static RecordData GetRecordData(AssessmentHistory item)
      {
         return item.RecordData;
      }

      #endregion Private members
   }
}
