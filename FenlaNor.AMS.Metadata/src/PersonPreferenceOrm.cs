/*
 * Moves PersonPreference rows between the in-memory object and an IOrm store. Each operation hands
 * the item's RecordData, or a list of them, to the matching IOrm method. Where a field subset is
 * given, the PersonPreferenceFieldIndex values are first turned into plain ints. Each operation
 * comes as a sync and an async pair with the same arguments, and the shorter overloads forward
 * null for the field list. The three-int key (person, role membership, preference) is read and
 * written only through SetKey and GetKey, which Find and the static Delete use to aim an item at
 * one row.
 */
using System.Threading.Tasks;
using DalneTor.Metadata;
using DalneTor.Utilities;
using System.Collections.Generic;
namespace FenlaNor.AMS.Metadata
{
    public static class PersonPreferenceOrm
    {
        #region Find(s)
        /// <summary>
        /// Both short overloads pass null for fieldIndexes; what the select covers in that case is
        /// left to IOrm, not decided here.
        /// </summary>
        public static bool Find(this PersonPreference item, IOrm orm, int personId, int roleMembershipId, int preferenceId, bool mustBeFound) { return Find(item, orm, personId, roleMembershipId, preferenceId, mustBeFound, null); }
        public static Task<bool> FindAsync(this PersonPreference item, IOrm orm, int personId, int roleMembershipId, int preferenceId, bool mustBeFound) { return FindAsync(item, orm, personId, roleMembershipId, preferenceId, mustBeFound, null); }
        /// <summary>
        /// Looks up a row by key into an existing item, so a false result leaves the item with the
        /// key it had before the call. Example: the item holds (1, 2, 3); Find(orm, 4, 5, 6, false)
        /// that finds nothing sets (4, 5, 6), Select returns false, and (1, 2, 3) is put back.
        /// </summary>
        public static bool Find(this PersonPreference item, IOrm orm, int personId, int roleMembershipId, int preferenceId, bool mustBeFound, IEnumerable<PersonPreferenceFieldIndex> fieldIndexes)
        {
            // The old key is captured before SetKey overwrites it; without this copy a miss could
            // not be undone.
            int savedPersonId; int savedRoleMembershipId; int savedPreferenceId; GetKey(item, out savedPersonId, out savedRoleMembershipId, out savedPreferenceId);
            SetKey(item, personId, roleMembershipId, preferenceId);
            // Only the three key fields are saved and restored; no other field of RecordData is.
            // If Select throws, the restore line below is skipped and the item keeps the requested
            // key.
            if (Select(item, orm, mustBeFound, fieldIndexes)) return true;
            SetKey(item, savedPersonId, savedRoleMembershipId, savedPreferenceId);
            return false;
        }
        public static async Task<bool> FindAsync(this PersonPreference item, IOrm orm, int personId, int roleMembershipId, int preferenceId, bool mustBeFound, IEnumerable<PersonPreferenceFieldIndex> fieldIndexes)
        {
            int savedPersonId; int savedRoleMembershipId; int savedPreferenceId; GetKey(item, out savedPersonId, out savedRoleMembershipId, out savedPreferenceId);
            SetKey(item, personId, roleMembershipId, preferenceId);
            // Same save, set and restore order as Find; the restore happens only after the awaited
            // select completes, so the item's key stays changed while the task runs.
            if (await SelectAsync(item, orm, mustBeFound, fieldIndexes)) return true;
            SetKey(item, savedPersonId, savedRoleMembershipId, savedPreferenceId);
            return false;
        }
        #endregion
        #region Select
        public static bool Select(this PersonPreference item, IOrm orm, bool mustBeFound) { return Select(item, orm, mustBeFound, null); }
        public static Task<bool> SelectAsync(this PersonPreference item, IOrm orm, bool mustBeFound) { return SelectAsync(item, orm, mustBeFound, null); }
        /// <summary>
        /// The select receives only RecordData and the table name, so the row to read comes from
        /// the key already in the item; that is why Find sets the key on the item instead of
        /// passing it along.
        /// </summary>
        public static bool Select(this PersonPreference item, IOrm orm, bool mustBeFound, IEnumerable<PersonPreferenceFieldIndex> fieldIndexes) { return orm.Select(item.RecordData, mustBeFound, "PersonPreference", fieldIndexes.NullableConvertAll(CastFieldIndexToInt)); }
        public static Task<bool> SelectAsync(this PersonPreference item, IOrm orm, bool mustBeFound, IEnumerable<PersonPreferenceFieldIndex> fieldIndexes) { return orm.SelectAsync(item.RecordData, mustBeFound, "PersonPreference", fieldIndexes.NullableConvertAll(CastFieldIndexToInt)); }
        #endregion
        #region Insert/Add
        public static void AddNew(this PersonPreference item, IOrm orm) { AddNew(item, orm, null); }
        public static Task AddNewAsync(this PersonPreference item, IOrm orm) { return AddNewAsync(item, orm, null); }
        /// <summary>
        /// The row written is the item's own RecordData; fieldIndexes is passed on as ints, and how
        /// it narrows the write is up to IOrm.
        /// </summary>
        public static void AddNew(this PersonPreference item, IOrm orm, IEnumerable<PersonPreferenceFieldIndex> fieldIndexes) { orm.Insert(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt)); }
        public static async Task AddNewAsync(this PersonPreference item, IOrm orm, IEnumerable<PersonPreferenceFieldIndex> fieldIndexes) { await orm.InsertAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt)); }
        #endregion
        #region Update
        public static bool Update(this PersonPreference item, IOrm orm) { return Update(item, orm, null); }
        public static Task<bool> UpdateAsync(this PersonPreference item, IOrm orm) { return UpdateAsync(item, orm, null); }
        /// <summary>
        /// The bool from IOrm is returned unchanged; this class adds no check of its own.
        /// </summary>
        public static bool Update(this PersonPreference item, IOrm orm, IEnumerable<PersonPreferenceFieldIndex> fieldIndexes) { return orm.Update(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt)); }
        public static Task<bool> UpdateAsync(this PersonPreference item, IOrm orm, IEnumerable<PersonPreferenceFieldIndex> fieldIndexes) { return orm.UpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt)); }
        #endregion
        #region InsertOrUpdate
        public static bool InsertOrUpdate(this PersonPreference item, IOrm orm) { return InsertOrUpdate(item, orm, null); }
        public static Task<bool> InsertOrUpdateAsync(this PersonPreference item, IOrm orm) { return InsertOrUpdateAsync(item, orm, null); }
        public static bool InsertOrUpdate(this PersonPreference item, IOrm orm, IEnumerable<PersonPreferenceFieldIndex> fieldIndexes) { return orm.InsertOrUpdate(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt)); }
        public static Task<bool> InsertOrUpdateAsync(this PersonPreference item, IOrm orm, IEnumerable<PersonPreferenceFieldIndex> fieldIndexes) { return orm.InsertOrUpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt)); }
        #endregion
        #region Delete
        /// <summary>
        /// Deletes send the whole RecordData and pass mustSucceed through; unlike the other
        /// operations, there is no field-subset overload.
        /// </summary>
        public static bool Delete(this PersonPreference item, IOrm orm, bool mustSucceed) { return orm.Delete(item.RecordData, mustSucceed); }
        public static Task<bool> DeleteAsync(this PersonPreference item, IOrm orm, bool mustSucceed) { return orm.DeleteAsync(item.RecordData, mustSucceed); }
        /// <summary>
        /// Builds a throwaway PersonPreference with only the key set, so callers can delete by key
        /// without loading the row; every other field keeps whatever a new RecordData starts with.
        /// </summary>
        public static bool Delete(IOrm orm, int personId, int roleMembershipId, int preferenceId, bool mustSucceed) { var item = new PersonPreference(); SetKey(item, personId, roleMembershipId, preferenceId); return Delete(item, orm, mustSucceed); }
        public static Task<bool> DeleteAsync(IOrm orm, int personId, int roleMembershipId, int preferenceId, bool mustSucceed) { var item = new PersonPreference(); SetKey(item, personId, roleMembershipId, preferenceId); return DeleteAsync(item, orm, mustSucceed); }
        #endregion
        #region Primary Key
        /// <summary>
        /// These two are the only places that name the key properties; Find's save and restore
        /// depend on both touching the same three properties in the same order.
        /// </summary>
        public static void SetKey(this PersonPreference item, int personId, int roleMembershipId, int preferenceId) { item.PersonId = personId; item.RoleMembershipId = roleMembershipId; item.PreferenceId = preferenceId; }
        public static void GetKey(this PersonPreference item, out int personId, out int roleMembershipId, out int preferenceId) { personId = item.PersonId; roleMembershipId = item.RoleMembershipId; preferenceId = item.PreferenceId; }
        #endregion
        #region Search
        /// <summary>
        /// Only this sync short overload has default arguments; topLimitCount defaults to -1 and
        /// distinct to false, and both go to IOrm.ReadAll unchanged.
        /// </summary>
        public static PersonPreference[] FindAll(IOrm orm, IEnumerable<PersonPreferenceFieldIndex> fieldIndexes = null, string sqlCondition = null, IEnumerable<PersonPreferenceFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1) { return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false); }
        public static Task<PersonPreference[]> FindAllAsync(IOrm orm, IEnumerable<PersonPreferenceFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<PersonPreferenceFieldIndex> orderByFieldIndexes, int topLimitCount) { return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false); }
        /// <summary>
        /// Reads with the table's invariant metadata rather than with an item, passes sqlCondition
        /// on as raw text, and wraps each returned RecordData through PersonPreference.Create.
        /// </summary>
        public static PersonPreference[] FindAll(IOrm orm, IEnumerable<PersonPreferenceFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<PersonPreferenceFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct) { return orm.ReadAll(PersonPreferenceMetadata.Invariant, fieldIndexes.NullableConvertAll(CastFieldIndexToInt), sqlCondition, orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt), topLimitCount, distinct).ConvertAll(PersonPreference.Create); }
        public static async Task<PersonPreference[]> FindAllAsync(IOrm orm, IEnumerable<PersonPreferenceFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<PersonPreferenceFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct) { return (await orm.ReadAllAsync(PersonPreferenceMetadata.Invariant, fieldIndexes.NullableConvertAll(CastFieldIndexToInt), sqlCondition, orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt), topLimitCount, distinct)).ConvertAll(PersonPreference.Create); }
        #endregion
        #region InsertAll
        public static int InsertAll(IOrm orm, IList<PersonPreference> items) { return InsertAll(orm, items, null); }
        public static Task<int> InsertAllAsync(IOrm orm, IList<PersonPreference> items) { return InsertAllAsync(orm, items, null); }
        /// <summary>
        /// Collects each item's RecordData in the same order as items; the int result is whatever
        /// IOrm.InsertAll returns.
        /// </summary>
        public static int InsertAll(IOrm orm, IList<PersonPreference> items, IEnumerable<PersonPreferenceFieldIndex> fieldIndexes) { return orm.InsertAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt)); }
        public static Task<int> InsertAllAsync(IOrm orm, IList<PersonPreference> items, IEnumerable<PersonPreferenceFieldIndex> fieldIndexes) { return orm.InsertAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt)); }
        #endregion
        #region UpdateAll
        public static int UpdateAll(IOrm orm, IList<PersonPreference> items) { return UpdateAll(orm, items, null); }
        public static Task<int> UpdateAllAsync(IOrm orm, IList<PersonPreference> items) { return UpdateAllAsync(orm, items, null); }
        /// <summary>
        /// Same shape as InsertAll, with each item's RecordData going to IOrm.UpdateAll.
        /// </summary>
        public static int UpdateAll(IOrm orm, IList<PersonPreference> items, IEnumerable<PersonPreferenceFieldIndex> fieldIndexes) { return orm.UpdateAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt)); }
        public static Task<int> UpdateAllAsync(IOrm orm, IList<PersonPreference> items, IEnumerable<PersonPreferenceFieldIndex> fieldIndexes) { return orm.UpdateAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt)); }
        #endregion
        #region InsertOrUpdateAll
        public static int InsertOrUpdateAll(IOrm orm, IList<PersonPreference> items) { return InsertOrUpdateAll(orm, items, null); }
        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<PersonPreference> items) { return InsertOrUpdateAllAsync(orm, items, null); }
        public static int InsertOrUpdateAll(IOrm orm, IList<PersonPreference> items, IEnumerable<PersonPreferenceFieldIndex> fieldIndexes) { return orm.InsertOrUpdateAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt)); }
        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<PersonPreference> items, IEnumerable<PersonPreferenceFieldIndex> fieldIndexes) { return orm.InsertOrUpdateAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt)); }
        #endregion
        #region DeleteAll
        /// <summary>
        /// The delete-all path has no field list; the returned count comes straight from IOrm.
        /// </summary>
        public static int DeleteAll(IOrm orm, IList<PersonPreference> items) { return orm.DeleteAll(items.ConvertAll(GetRecordData)); }
        public static Task<int> DeleteAllAsync(IOrm orm, IList<PersonPreference> items) { return orm.DeleteAllAsync(items.ConvertAll(GetRecordData)); }
        #endregion
        /// <summary>
        /// A direct cast, so each PersonPreferenceFieldIndex member's numeric value is what the ORM
        /// receives as the field number.
        /// </summary>
        private static int CastFieldIndexToInt(PersonPreferenceFieldIndex index) { return (int)index; }
        /// <summary>
        /// Kept as a named method so it can be passed as the converter in every bulk operation.
        /// </summary>
        private static RecordData GetRecordData(PersonPreference item) { return item.RecordData; }
    }
}
