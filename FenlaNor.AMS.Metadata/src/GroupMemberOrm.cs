/*
 * Extension and static methods map GroupMember objects onto an IOrm by handing each item's
 * RecordData to the matching ORM call, along with either the literal name "GroupMember" or
 * GroupMemberMetadata.Invariant. Every operation has a sync and an async form, and the shorter
 * overloads forward to the longer ones with fieldIndexes set to null. Typed GroupMemberFieldIndex
 * lists pass through CastFieldIndexToInt before they reach the ORM. Item lists are reduced to
 * RecordData lists through GetRecordData. The key is the single GroupMembershipId, read and
 * written only through GetKey and SetKey, and Find and the static Delete overloads depend on those
 * two.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using DalneTor.Metadata;
using FP = DalneTor.Core.FP;

namespace FenlaNor.AMS.Metadata
{
   public static class GroupMemberOrm
   {
         #region Find

         public static bool Find(this GroupMember item, IOrm orm, int groupMembershipId, bool mustBeFound)
         {
            return Find(item, orm, groupMembershipId, mustBeFound, fieldIndexes: null);
         }

         public static Task<bool> FindAsync(this GroupMember item, IOrm orm, int groupMembershipId, bool mustBeFound)
         {
            return FindAsync(item, orm, groupMembershipId, mustBeFound, fieldIndexes: null);
         }

         /// <summary>
         /// Swaps the requested key into item so that Select looks the row up by that id, and keeps
         /// the old key only to put it back when Select returns false. For example, with key 7 and
         /// Find(orm, 12, false), a missing row leaves the key at 7 and returns false, while a
         /// found row leaves 12 in place. If Select throws, the restore line is never reached and
         /// the item keeps the new key.
         /// </summary>
         public static bool Find(this GroupMember item, IOrm orm, int groupMembershipId, bool mustBeFound, IEnumerable<GroupMemberFieldIndex> fieldIndexes)
         {
            int oldGroupMembershipId;
            item.GetKey(out oldGroupMembershipId);

            item.SetKey(groupMembershipId);

            if (item.Select(orm, mustBeFound, fieldIndexes))
               return true;

            item.SetKey(oldGroupMembershipId);

            return false;
         }

         /// <summary>
         /// Does the same key swap as Find, but the restore happens only after SelectAsync is
         /// awaited. Any other code that reads this item during the await sees the requested key,
         /// not the old one.
         /// </summary>
         public static async Task<bool> FindAsync(this GroupMember item, IOrm orm, int groupMembershipId, bool mustBeFound, IEnumerable<GroupMemberFieldIndex> fieldIndexes)
         {
            int oldGroupMembershipId;
            item.GetKey(out oldGroupMembershipId);

            item.SetKey(groupMembershipId);

            if (await item.SelectAsync(orm, mustBeFound, fieldIndexes))
               return true;

            item.SetKey(oldGroupMembershipId);

            return false;
         }

         #endregion

         #region Select

         public static bool Select(this GroupMember item, IOrm orm, bool mustBeFound)
         {
            return Select(item, orm, mustBeFound, fieldIndexes: null);
         }

         public static Task<bool> SelectAsync(this GroupMember item, IOrm orm, bool mustBeFound)
         {
            return SelectAsync(item, orm, mustBeFound, fieldIndexes: null);
         }

         /// <summary>
         /// Reads the row named by the key already set on item into its RecordData. The table is
         /// given by the literal name "GroupMember". mustBeFound and the converted field list go to
         /// the ORM unchanged, so the ORM decides both what a missing row does and which fields are
         /// read.
         /// </summary>
         public static bool Select(this GroupMember item, IOrm orm, bool mustBeFound, IEnumerable<GroupMemberFieldIndex> fieldIndexes)
         {
            return orm.Select(item.RecordData, mustBeFound, "GroupMember", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
         }

         public static Task<bool> SelectAsync(this GroupMember item, IOrm orm, bool mustBeFound, IEnumerable<GroupMemberFieldIndex> fieldIndexes)
         {
            return orm.SelectAsync(item.RecordData, mustBeFound, "GroupMember", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
         }

         #endregion

         #region AddNew

         public static void AddNew(this GroupMember item, IOrm orm)
         {
            AddNew(item, orm, fieldIndexes: null);
         }

         public static Task AddNewAsync(this GroupMember item, IOrm orm)
         {
            return AddNewAsync(item, orm, fieldIndexes: null);
         }

         /// <summary>
         /// Inserts item.RecordData. Unlike Update and InsertOrUpdate, this overload returns
         /// nothing to the caller, so there is no success flag to check.
         /// </summary>
         public static void AddNew(this GroupMember item, IOrm orm, IEnumerable<GroupMemberFieldIndex> fieldIndexes)
         {
            orm.Insert(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
         }

         /// <summary>
         /// Awaits InsertAsync instead of returning its task, so any failure of the insert surfaces
         /// through the task this method returns.
         /// </summary>
         public static async Task AddNewAsync(this GroupMember item, IOrm orm, IEnumerable<GroupMemberFieldIndex> fieldIndexes)
         {
            await orm.InsertAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
         }

         #endregion

         #region Update

         public static bool Update(this GroupMember item, IOrm orm)
         {
            return Update(item, orm, fieldIndexes: null);
         }

         public static Task<bool> UpdateAsync(this GroupMember item, IOrm orm)
         {
            return UpdateAsync(item, orm, fieldIndexes: null);
         }

         /// <summary>
         /// Passes the ORM's bool result straight back. The short overload sends null where the
         /// field list would go, which means the ORM gets no field list from that path.
         /// </summary>
         public static bool Update(this GroupMember item, IOrm orm, IEnumerable<GroupMemberFieldIndex> fieldIndexes)
         {
            return orm.Update(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
         }

         public static Task<bool> UpdateAsync(this GroupMember item, IOrm orm, IEnumerable<GroupMemberFieldIndex> fieldIndexes)
         {
            return orm.UpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
         }

         #endregion

         #region InsertOrUpdate

         public static bool InsertOrUpdate(this GroupMember item, IOrm orm)
         {
            return InsertOrUpdate(item, orm, fieldIndexes: null);
         }

         public static Task<bool> InsertOrUpdateAsync(this GroupMember item, IOrm orm)
         {
            return InsertOrUpdateAsync(item, orm, fieldIndexes: null);
         }

         public static bool InsertOrUpdate(this GroupMember item, IOrm orm, IEnumerable<GroupMemberFieldIndex> fieldIndexes)
         {
            return orm.InsertOrUpdate(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
         }

         public static Task<bool> InsertOrUpdateAsync(this GroupMember item, IOrm orm, IEnumerable<GroupMemberFieldIndex> fieldIndexes)
         {
            return orm.InsertOrUpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
         }

         #endregion

         #region Delete

         /// <summary>
         /// Deletes using only RecordData and mustSucceed. No field-list overload exists for
         /// delete, since a field selection has no role here.
         /// </summary>
         public static bool Delete(this GroupMember item, IOrm orm, bool mustSucceed)
         {
            return orm.Delete(item.RecordData, mustSucceed);
         }

         public static Task<bool> DeleteAsync(this GroupMember item, IOrm orm, bool mustSucceed)
         {
            return orm.DeleteAsync(item.RecordData, mustSucceed);
         }

         /// <summary>
         /// Deletes by id alone. A new GroupMember gets only its key set, and its RecordData is
         /// what reaches orm.Delete, so the row never has to be read first.
         /// </summary>
         public static bool Delete(IOrm orm, int groupMembershipId, bool mustSucceed)
         {
            GroupMember item = new GroupMember();
            item.SetKey(groupMembershipId);
            return item.Delete(orm, mustSucceed);
         }

         public static Task<bool> DeleteAsync(IOrm orm, int groupMembershipId, bool mustSucceed)
         {
            GroupMember item = new GroupMember();
            item.SetKey(groupMembershipId);
            return item.DeleteAsync(orm, mustSucceed);
         }

         #endregion

         #region Keys

         /// <summary>
         /// The only place the key is written. Find and both static Delete overloads go through it,
         /// so a change to the key's shape has to be made here and in GetKey together.
         /// </summary>
         public static void SetKey(this GroupMember item, int groupMembershipId)
         {
            item.GroupMembershipId = groupMembershipId;
         }

         /// <summary>
         /// Uses an out parameter with the same argument list as SetKey, so Find can save the
         /// current key before overwriting it.
         /// </summary>
         public static void GetKey(this GroupMember item, out int groupMembershipId)
         {
            groupMembershipId = item.GroupMembershipId;
         }

         #endregion

         #region All

         /// <summary>
         /// Only this overload has default arguments, so the five-parameter FindAllAsync must be
         /// given every argument. Both overloads forward with distinct set to false, and
         /// topLimitCount defaults to -1 and is passed on as is.
         /// </summary>
         public static GroupMember[] FindAll(IOrm orm, IEnumerable<GroupMemberFieldIndex> fieldIndexes = null, string sqlCondition = null, IEnumerable<GroupMemberFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1)
         {
            return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
         }

         public static Task<GroupMember[]> FindAllAsync(IOrm orm, IEnumerable<GroupMemberFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<GroupMemberFieldIndex> orderByFieldIndexes, int topLimitCount)
         {
            return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
         }

         /// <summary>
         /// Reads records through GroupMemberMetadata.Invariant and turns each one into a
         /// GroupMember with GroupMember.Create, giving one array element per record in the order
         /// the ORM returns them. Both field lists are converted the same way, and sqlCondition
         /// goes through as raw text.
         /// </summary>
         public static GroupMember[] FindAll(IOrm orm, IEnumerable<GroupMemberFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<GroupMemberFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
         {
            return Utilities.ConvertAll(orm.ReadAll(GroupMemberMetadata.Invariant,
                                                    Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt),
                                                    sqlCondition,
                                                    Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt),
                                                    topLimitCount,
                                                    distinct), GroupMember.Create);
         }

         public static async Task<GroupMember[]> FindAllAsync(IOrm orm, IEnumerable<GroupMemberFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<GroupMemberFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
         {
            return Utilities.ConvertAll(await orm.ReadAllAsync(GroupMemberMetadata.Invariant,
                                                               Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt),
                                                               sqlCondition,
                                                               Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt),
                                                               topLimitCount,
                                                               distinct), GroupMember.Create);
         }

         public static int InsertAll(IOrm orm, IList<GroupMember> items)
         {
            return InsertAll(orm, items, fieldIndexes: null);
         }

         public static Task<int> InsertAllAsync(IOrm orm, IList<GroupMember> items)
         {
            return InsertAllAsync(orm, items, fieldIndexes: null);
         }

         /// <summary>
         /// Builds a RecordData list with GetRecordData, one entry per item in list order, and
         /// makes a single ORM call. The int result comes from the ORM as is.
         /// </summary>
         public static int InsertAll(IOrm orm, IList<GroupMember> items, IEnumerable<GroupMemberFieldIndex> fieldIndexes)
         {
            return orm.InsertAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
         }

         public static Task<int> InsertAllAsync(IOrm orm, IList<GroupMember> items, IEnumerable<GroupMemberFieldIndex> fieldIndexes)
         {
            return orm.InsertAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
         }

         public static int UpdateAll(IOrm orm, IList<GroupMember> items)
         {
            return UpdateAll(orm, items, fieldIndexes: null);
         }

         public static Task<int> UpdateAllAsync(IOrm orm, IList<GroupMember> items)
         {
            return UpdateAllAsync(orm, items, fieldIndexes: null);
         }

         public static int UpdateAll(IOrm orm, IList<GroupMember> items, IEnumerable<GroupMemberFieldIndex> fieldIndexes)
         {
            return orm.UpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
         }

         public static Task<int> UpdateAllAsync(IOrm orm, IList<GroupMember> items, IEnumerable<GroupMemberFieldIndex> fieldIndexes)
         {
            return orm.UpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
         }

         public static int InsertOrUpdateAll(IOrm orm, IList<GroupMember> items)
         {
            return InsertOrUpdateAll(orm, items, fieldIndexes: null);
         }

         public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<GroupMember> items)
         {
            return InsertOrUpdateAllAsync(orm, items, fieldIndexes: null);
         }

         public static int InsertOrUpdateAll(IOrm orm, IList<GroupMember> items, IEnumerable<GroupMemberFieldIndex> fieldIndexes)
         {
            return orm.InsertOrUpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
         }

         public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<GroupMember> items, IEnumerable<GroupMemberFieldIndex> fieldIndexes)
         {
            return orm.InsertOrUpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
         }

         /// <summary>
         /// Works from RecordData alone, like the single-item Delete, so each item needs its key
         /// set beforehand. No field list applies.
         /// </summary>
         public static int DeleteAll(IOrm orm, IList<GroupMember> items)
         {
            return orm.DeleteAll(Utilities.ConvertAll(items, GetRecordData));
         }

         public static Task<int> DeleteAllAsync(IOrm orm, IList<GroupMember> items)
         {
            return orm.DeleteAllAsync(Utilities.ConvertAll(items, GetRecordData));
         }

         #endregion

         #region Utilities

         /// <summary>
         /// Returns the enum's underlying int value, which the ORM receives in place of the typed
         /// GroupMemberFieldIndex.
         /// </summary>
         private static int CastFieldIndexToInt(GroupMemberFieldIndex index)
         {
            return (int)index;
         }

         /// <summary>
         /// Serves as the method group that ConvertAll uses to reduce items to the records the ORM
         /// works on.
         /// </summary>
         private static RecordData GetRecordData(GroupMember item)
         {
            return item.RecordData;
         }

         #endregion
   }
}
