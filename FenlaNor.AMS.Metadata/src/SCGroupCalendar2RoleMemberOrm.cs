/*
 * Extension and static methods that move SCGroupCalendar2RoleMember rows to and from an IOrm. Each
 * operation comes as a sync and an async twin. The shorter overloads pass null field indexes on to
 * a fuller overload. Single-row calls hand the item's RecordData straight to the orm, while bulk
 * calls first map a list of items to their RecordData and cast typed field indexes to ints. A row
 * is named by a two-part key, SCGroupCalendarId plus RoleMembershipId, which SetKey writes and
 * GetKey reads. Find and the static Delete overloads set this key before they call the orm.
 */
using DalneTor;
using DalneTor.Metadata;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;

namespace FenlaNor.AMS.Metadata {

    /// <summary>
    /// The class holds no fields, so each method acts only on the item, list and IOrm passed to it.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "FP does this")]
    public static class SCGroupCalendar2RoleMemberOrm {

        #region Delegating Selection Methods

        /// <summary>
        /// Shortcut for the full Find that asks for all fields by passing null field indexes.
        /// </summary>
        public static bool Find(this SCGroupCalendar2RoleMember item, IOrm orm, int scGroupCalendarId, int roleMemberId, bool mustBeFound)
        {
            return item.Find(orm, scGroupCalendarId, roleMemberId, mustBeFound, null);
        }

        /// <summary>
        /// Async shortcut that forwards null field indexes to the full FindAsync.
        /// </summary>
        public static Task<bool> FindAsync(this SCGroupCalendar2RoleMember item, IOrm orm, int scGroupCalendarId, int roleMemberId, bool mustBeFound)
        {
            return item.FindAsync(orm, scGroupCalendarId, roleMemberId, mustBeFound, null);
        }

        /// <summary>
        /// Loads the row with the given key into item. The current key is read first, so that when
        /// Select returns false the item goes back to the key it had before instead of keeping the
        /// key it was probed with. On true the item keeps the new key and whatever Select loaded.
        /// For example, an item keyed (5, 9) that is asked for (5, 12) and not found ends up keyed
        /// (5, 9) again.
        /// </summary>
        public static bool Find(this SCGroupCalendar2RoleMember item, IOrm orm, int scGroupCalendarId, int roleMemberId, bool mustBeFound, IEnumerable<SCGroupCalendar2RoleMemberFieldIndex>? fieldIndexes)
        {
            // Save the key before SetKey overwrites it, because the restore below needs the old
            // values.
            item.GetKey(out var savedSCGroupCalendarId, out var savedRoleMemberId);
            item.SetKey(scGroupCalendarId, roleMemberId);

            if (item.Select(orm, mustBeFound, fieldIndexes)) {
                return true;
            }
            // Reached only on a false result, and it puts back just the two key columns.
            item.SetKey(savedSCGroupCalendarId, savedRoleMemberId);
            return false;
        }

        /// <summary>
        /// Async twin of Find with the same save, set and restore order; the restore runs only
        /// after the awaited select has returned false.
        /// </summary>
        public static async Task<bool> FindAsync(this SCGroupCalendar2RoleMember item, IOrm orm, int scGroupCalendarId, int roleMemberId, bool mustBeFound, IEnumerable<SCGroupCalendar2RoleMemberFieldIndex>? fieldIndexes)
        {
            item.GetKey(out var savedSCGroupCalendarId, out var savedRoleMemberId);
            item.SetKey(scGroupCalendarId, roleMemberId);

            if (await item.SelectAsync(orm, mustBeFound, fieldIndexes)) {
                return true;
            }
            item.SetKey(savedSCGroupCalendarId, savedRoleMemberId);
            return false;
        }

        public static bool Select(this SCGroupCalendar2RoleMember item, IOrm orm, bool mustBeFound)
        {
            return item.Select(orm, mustBeFound, null);
        }

        public static Task<bool> SelectAsync(this SCGroupCalendar2RoleMember item, IOrm orm, bool mustBeFound)
        {
            return item.SelectAsync(orm, mustBeFound, null);
        }

        /// <summary>
        /// Selects by whatever key the item already holds. The table name is passed as a literal,
        /// and the typed field indexes are turned into the ints the orm takes.
        /// </summary>
        public static bool Select(this SCGroupCalendar2RoleMember item, IOrm orm, bool mustBeFound, IEnumerable<SCGroupCalendar2RoleMemberFieldIndex>? fieldIndexes)
        {
            return orm.Select(item.RecordData, mustBeFound, "SCGroupCalendar2RoleMember", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<bool> SelectAsync(this SCGroupCalendar2RoleMember item, IOrm orm, bool mustBeFound, IEnumerable<SCGroupCalendar2RoleMemberFieldIndex>? fieldIndexes)
        {
            return orm.SelectAsync(item.RecordData, mustBeFound, "SCGroupCalendar2RoleMember", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        #endregion


        #region Delegating INSERT Methods

        public static void AddNew(this SCGroupCalendar2RoleMember item, IOrm orm)
        {
            item.AddNew(orm, null);
        }

        public static Task AddNewAsync(this SCGroupCalendar2RoleMember item, IOrm orm)
        {
            return item.AddNewAsync(orm, null);
        }

        /// <summary>
        /// Inserts the item's RecordData; unlike Select, no table name is passed here.
        /// </summary>
        public static void AddNew(this SCGroupCalendar2RoleMember item, IOrm orm, IEnumerable<SCGroupCalendar2RoleMemberFieldIndex>? fieldIndexes)
        {
            orm.Insert(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static async Task AddNewAsync(this SCGroupCalendar2RoleMember item, IOrm orm, IEnumerable<SCGroupCalendar2RoleMemberFieldIndex>? fieldIndexes)
        {
            await orm.InsertAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        #endregion


        #region Delegating UPDATE Methods

        public static bool Update(this SCGroupCalendar2RoleMember item, IOrm orm)
        {
            return item.Update(orm, null);
        }

        public static Task<bool> UpdateAsync(this SCGroupCalendar2RoleMember item, IOrm orm)
        {
            return item.UpdateAsync(orm, null);
        }

        /// <summary>
        /// Returns the orm's bool result for the update unchanged.
        /// </summary>
        public static bool Update(this SCGroupCalendar2RoleMember item, IOrm orm, IEnumerable<SCGroupCalendar2RoleMemberFieldIndex>? fieldIndexes)
        {
            return orm.Update(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<bool> UpdateAsync(this SCGroupCalendar2RoleMember item, IOrm orm, IEnumerable<SCGroupCalendar2RoleMemberFieldIndex>? fieldIndexes)
        {
            return orm.UpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        #endregion


        #region Delegating UPSERT Methods

        public static bool InsertOrUpdate(this SCGroupCalendar2RoleMember item, IOrm orm)
        {
            return item.InsertOrUpdate(orm, null);
        }

        public static Task<bool> InsertOrUpdateAsync(this SCGroupCalendar2RoleMember item, IOrm orm)
        {
            return item.InsertOrUpdateAsync(orm, null);
        }

        /// <summary>
        /// Upsert of the item's RecordData; the bool comes straight from the orm.
        /// </summary>
        public static bool InsertOrUpdate(this SCGroupCalendar2RoleMember item, IOrm orm, IEnumerable<SCGroupCalendar2RoleMemberFieldIndex>? fieldIndexes)
        {
            return orm.InsertOrUpdate(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<bool> InsertOrUpdateAsync(this SCGroupCalendar2RoleMember item, IOrm orm, IEnumerable<SCGroupCalendar2RoleMemberFieldIndex>? fieldIndexes)
        {
            return orm.InsertOrUpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        #endregion


        #region Delegating DELETE Methods

        /// <summary>
        /// Deletes through the item's RecordData, and mustSucceed is handed to the orm unchanged.
        /// </summary>
        public static bool Delete(this SCGroupCalendar2RoleMember item, IOrm orm, bool mustSucceed)
        {
            return orm.Delete(item.RecordData, mustSucceed);
        }

        public static Task<bool> DeleteAsync(this SCGroupCalendar2RoleMember item, IOrm orm, bool mustSucceed)
        {
            return orm.DeleteAsync(item.RecordData, mustSucceed);
        }

        /// <summary>
        /// Deletes by key without loading the row first. A fresh item gets only the two key values
        /// and is passed to the instance Delete, so every other field keeps the value a new item
        /// starts with.
        /// </summary>
        public static bool Delete(IOrm orm, int scGroupCalendarId, int roleMemberId, bool mustSucceed)
        {
            var item = new SCGroupCalendar2RoleMember();
            item.SetKey(scGroupCalendarId, roleMemberId);

            return item.Delete(orm, mustSucceed);
        }

        /// <summary>
        /// Async twin of the key-only Delete, built the same way.
        /// </summary>
        public static Task<bool> DeleteAsync(IOrm orm, int scGroupCalendarId, int roleMemberId, bool mustSucceed)
        {
            var item = new SCGroupCalendar2RoleMember();
            item.SetKey(scGroupCalendarId, roleMemberId);

            return item.DeleteAsync(orm, mustSucceed);
        }

        #endregion

        #region Key Updating

        /// <summary>
        /// Writes the two key parts; the roleMemberId argument is stored in the RoleMembershipId
        /// property.
        /// </summary>
        public static void SetKey(this SCGroupCalendar2RoleMember item, int scGroupCalendarId, int roleMemberId)
        {
            item.SCGroupCalendarId = scGroupCalendarId;
            item.RoleMembershipId = roleMemberId;
        }

        /// <summary>
        /// Reads the key in the same order SetKey takes it, which lets Find restore the previous
        /// key with a plain SetKey call.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1021:Avoid out parameters", Justification = "FP does this")]
        public static void GetKey(this SCGroupCalendar2RoleMember item, out int scGroupCalendarId, out int roleMemberId)
        {
            scGroupCalendarId = item.SCGroupCalendarId;
            roleMemberId = item.RoleMembershipId;
        }

        #endregion

        #region Bulk Commands

        /// <summary>
        /// Convenience overload that passes false for distinct.
        /// </summary>
        public static SCGroupCalendar2RoleMember[] FindAll(IOrm orm, IEnumerable<SCGroupCalendar2RoleMemberFieldIndex>? fieldIndexes, string? sqlCondition, IEnumerable<SCGroupCalendar2RoleMemberFieldIndex>? orderByFieldIndexes, int topLimitCount)
        {
            return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        public static Task<SCGroupCalendar2RoleMember[]> FindAllAsync(IOrm orm, IEnumerable<SCGroupCalendar2RoleMemberFieldIndex>? fieldIndexes, string? sqlCondition, IEnumerable<SCGroupCalendar2RoleMemberFieldIndex>? orderByFieldIndexes, int topLimitCount)
        {
            return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        /// <summary>
        /// Reads rows described by SCGroupCalendar2RoleMemberMetadata.Invariant, using
        /// sqlCondition, orderByFieldIndexes, topLimitCount and distinct. It then wraps each
        /// returned record in a new item through SCGroupCalendar2RoleMember.Create. Both field
        /// index lists are cast to ints before the call, and sqlCondition is passed through exactly
        /// as written.
        /// </summary>
        public static SCGroupCalendar2RoleMember[] FindAll(IOrm orm, IEnumerable<SCGroupCalendar2RoleMemberFieldIndex>? fieldIndexes, string? sqlCondition, IEnumerable<SCGroupCalendar2RoleMemberFieldIndex>? orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            return Utilities.ConvertAll(
                orm.ReadAll(SCGroupCalendar2RoleMemberMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct),
                SCGroupCalendar2RoleMember.Create);
        }

        /// <summary>
        /// Same as FindAll, but the conversion into items runs only after ReadAllAsync has
        /// finished.
        /// </summary>
        public static async Task<SCGroupCalendar2RoleMember[]> FindAllAsync(IOrm orm, IEnumerable<SCGroupCalendar2RoleMemberFieldIndex>? fieldIndexes, string? sqlCondition, IEnumerable<SCGroupCalendar2RoleMemberFieldIndex>? orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            return Utilities.ConvertAll(
                await orm.ReadAllAsync(SCGroupCalendar2RoleMemberMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct),
                SCGroupCalendar2RoleMember.Create);
        }

        public static int InsertAll(IOrm orm, IList<SCGroupCalendar2RoleMember> items)
        {
            return InsertAll(orm, items, null);
        }

        public static Task<int> InsertAllAsync(IOrm orm, IList<SCGroupCalendar2RoleMember> items)
        {
            return InsertAllAsync(orm, items, null);
        }

        /// <summary>
        /// Maps each item to its RecordData and hands the whole list to the orm in one call; the
        /// int returned is whatever the orm reports.
        /// </summary>
        public static int InsertAll(IOrm orm, IList<SCGroupCalendar2RoleMember> items, IEnumerable<SCGroupCalendar2RoleMemberFieldIndex>? fieldIndexes)
        {
            return orm.InsertAll(
                Utilities.ConvertAll(items, GetRecordData),
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<int> InsertAllAsync(IOrm orm, IList<SCGroupCalendar2RoleMember> items, IEnumerable<SCGroupCalendar2RoleMemberFieldIndex>? fieldIndexes)
        {
            return orm.InsertAllAsync(
                Utilities.ConvertAll(items, GetRecordData),
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static int UpdateAll(IOrm orm, IList<SCGroupCalendar2RoleMember> items)
        {
            return UpdateAll(orm, items, null);
        }

        public static Task<int> UpdateAllAsync(IOrm orm, IList<SCGroupCalendar2RoleMember> items)
        {
            return UpdateAllAsync(orm, items, null);
        }

        /// <summary>
        /// Bulk update built the same way as InsertAll: items become RecordData, and field indexes
        /// become ints.
        /// </summary>
        public static int UpdateAll(IOrm orm, IList<SCGroupCalendar2RoleMember> items, IEnumerable<SCGroupCalendar2RoleMemberFieldIndex>? fieldIndexes)
        {
            return orm.UpdateAll(
                Utilities.ConvertAll(items, GetRecordData),
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<int> UpdateAllAsync(IOrm orm, IList<SCGroupCalendar2RoleMember> items, IEnumerable<SCGroupCalendar2RoleMemberFieldIndex>? fieldIndexes)
        {
            return orm.UpdateAllAsync(
                Utilities.ConvertAll(items, GetRecordData),
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static int InsertOrUpdateAll(IOrm orm, IList<SCGroupCalendar2RoleMember> items)
        {
            return InsertOrUpdateAll(orm, items, null);
        }

        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<SCGroupCalendar2RoleMember> items)
        {
            return InsertOrUpdateAllAsync(orm, items, null);
        }

        /// <summary>
        /// Bulk upsert built the same way as InsertAll.
        /// </summary>
        public static int InsertOrUpdateAll(IOrm orm, IList<SCGroupCalendar2RoleMember> items, IEnumerable<SCGroupCalendar2RoleMemberFieldIndex>? fieldIndexes)
        {
            return orm.InsertOrUpdateAll(
                Utilities.ConvertAll(items, GetRecordData),
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<SCGroupCalendar2RoleMember> items, IEnumerable<SCGroupCalendar2RoleMemberFieldIndex>? fieldIndexes)
        {
            return orm.InsertOrUpdateAllAsync(
                Utilities.ConvertAll(items, GetRecordData),
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// DeleteAll takes no field indexes, in line with the single-row Delete.
        /// </summary>
        public static int DeleteAll(IOrm orm, IList<SCGroupCalendar2RoleMember> items)
        {
            return orm.DeleteAll(Utilities.ConvertAll(items, GetRecordData));
        }

        public static Task<int> DeleteAllAsync(IOrm orm, IList<SCGroupCalendar2RoleMember> items)
        {
            return orm.DeleteAllAsync(Utilities.ConvertAll(items, GetRecordData));
        }

        #endregion

        #region Local Helpers

        /// <summary>
        /// Cast used by every field index conversion in this class, so the orm receives the enum's
        /// underlying int values.
        /// </summary>
        private static int CastFieldIndexToInt(SCGroupCalendar2RoleMemberFieldIndex index) {
            return (int) index;
        }

        /// <summary>
        /// Method-group form of item.RecordData, so the bulk calls can pass it to ConvertAll.
        /// </summary>
        private static RecordData GetRecordData(SCGroupCalendar2RoleMember item) {
            return item.RecordData;
        }

        #endregion
    }
}
