using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
    /// <summary>
    /// Static class to hold extension methods for <see cref="LayoutRole2RoleAccess"/>
    /// </summary>
    public static class LayoutRole2RoleAccessOrm
    {
        #region Selection/Find
        
        /// <summary>
        /// Find record with given primary key.
        /// </summary>
        /// <returns>Returns false if [mustBeFound] is false and record is not found.</returns>
        public static Boolean Find(this LayoutRole2RoleAccess item, DalneTor.Metadata.IOrm orm, Int32 layoutId, Int32 roleFromId, Int32 roleToId, LayoutRole2RoleAccessType accessType, Boolean mustBeFound)
        {
            // A null field list is passed on, and the Select overloads describe that case as
            // reading all fields.
            return Find(item, orm, layoutId, roleFromId, roleToId, accessType, mustBeFound, null);
        }

        /// <summary>
        /// Find record with given primary key.
        /// </summary>
        /// <returns>Returns false if [mustBeFound] is false and record is not found.</returns>
        public static Task<Boolean> FindAsync(this LayoutRole2RoleAccess item, DalneTor.Metadata.IOrm orm, Int32 layoutId, Int32 roleFromId, Int32 roleToId, LayoutRole2RoleAccessType accessType, Boolean mustBeFound)
        {
            return FindAsync(item, orm, layoutId, roleFromId, roleToId, accessType, mustBeFound, null);
        }

        /// <summary>
        /// Find record with given primary key.
        /// </summary>
        /// <returns>Returns false if [mustBeFound] is false and record is not found.</returns>
        public static Boolean Find(this LayoutRole2RoleAccess item, DalneTor.Metadata.IOrm orm, Int32 layoutId, Int32 roleFromId, Int32 roleToId, LayoutRole2RoleAccessType accessType, Boolean mustBeFound, IEnumerable<LayoutRole2RoleAccessFieldIndex> fieldIndexes)
        {
            // Save keys
            Int32 savedLayoutId; Int32 savedRoleFromId; Int32 savedRoleToId; LayoutRole2RoleAccessType savedAccessType;
            // The current key is captured first so a failed lookup can put it back and leave the
            // wrapper pointing at the record it held before the call.
            item.GetKey(out savedLayoutId, out savedRoleFromId, out savedRoleToId, out savedAccessType);
            // Set primary key values
            item.SetKey(layoutId, roleFromId, roleToId, accessType);
            // Try to select
            if (item.Select(orm, mustBeFound, fieldIndexes))
                return true;
            // Restore keys if record not found
            item.SetKey(savedLayoutId, savedRoleFromId, savedRoleToId, savedAccessType);
            // Keys are restored only on the false path. On success the wrapper keeps the new key
            // together with the data that was just read.
            return false;
        }

        /// <summary>
        /// Find record with given primary key.
        /// </summary>
        /// <returns>Returns false if [mustBeFound] is false and record is not found.</returns>
        public static async Task<Boolean> FindAsync(this LayoutRole2RoleAccess item, DalneTor.Metadata.IOrm orm, Int32 layoutId, Int32 roleFromId, Int32 roleToId, LayoutRole2RoleAccessType accessType, Boolean mustBeFound, IEnumerable<LayoutRole2RoleAccessFieldIndex> fieldIndexes)
        {
            // Save keys
            Int32 savedLayoutId; Int32 savedRoleFromId; Int32 savedRoleToId; LayoutRole2RoleAccessType savedAccessType;
            // Same save, set and restore sequence as the synchronous Find. The saved values are
            // locals, so they survive the await.
            item.GetKey(out savedLayoutId, out savedRoleFromId, out savedRoleToId, out savedAccessType);
            // Set primary key values
            item.SetKey(layoutId, roleFromId, roleToId, accessType);
            // Try to select
            if (await item.SelectAsync(orm, mustBeFound, fieldIndexes))
                return true;
            // Restore keys if record not found
            item.SetKey(savedLayoutId, savedRoleFromId, savedRoleToId, savedAccessType);
            // Restoration happens only when SelectAsync returns false.
            return false;
        }

        /// <summary>
        /// Select current <see cref="LayoutRole2RoleAccess"/> record icluding all fields.
        /// </summary>
        /// <returns>Returns false if [mustBeFound] is false and record is not found.</returns>
        public static Boolean Select(this LayoutRole2RoleAccess item, DalneTor.Metadata.IOrm orm, Boolean mustBeFound)
        {
            return item.Select(orm, mustBeFound, null);
        }

        /// <summary>
        /// Select current <see cref="LayoutRole2RoleAccess"/> record icluding all fields.
        /// </summary>
        /// <returns>Returns false if [mustBeFound] is false and record is not found.</returns>
        public static Task<Boolean> SelectAsync(this LayoutRole2RoleAccess item, DalneTor.Metadata.IOrm orm, Boolean mustBeFound)
        {
            return item.SelectAsync(orm, mustBeFound, null);
        }

        /// <summary>
        /// Select current <see cref="LayoutRole2RoleAccess"/> record with specified fields.
        /// </summary>
        /// <returns>Returns false if [mustBeFound] is false and record is not found.</returns>
        public static Boolean Select(this LayoutRole2RoleAccess item, DalneTor.Metadata.IOrm orm, Boolean mustBeFound, IEnumerable<LayoutRole2RoleAccessFieldIndex> fieldIndexes)
        {
            // The table name is passed as a literal, separately from the metadata attached to
            // RecordData. Renaming the table means changing this string as well.
            return orm.Select(item.RecordData, mustBeFound, "LayoutRole2RoleAccess", fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>
        /// Select current <see cref="LayoutRole2RoleAccess"/> record with specified fields.
        /// </summary>
        /// <returns>Returns false if [mustBeFound] is false and record is not found.</returns>
        public static Task<Boolean> SelectAsync(this LayoutRole2RoleAccess item, DalneTor.Metadata.IOrm orm, Boolean mustBeFound, IEnumerable<LayoutRole2RoleAccessFieldIndex> fieldIndexes)
        {
            // Uses the same literal table name as the synchronous Select, so both must be kept in
            // step.
            return orm.SelectAsync(item.RecordData, mustBeFound, "LayoutRole2RoleAccess", fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }
        #endregion
        
        #region Insert/Update
        
        /// <summary>
        /// Insert current <see cref="LayoutRole2RoleAccess"/> record.
        /// </summary>
        public static void AddNew(this LayoutRole2RoleAccess item, DalneTor.Metadata.IOrm orm)
        {
            item.AddNew(orm, null);
        }

        /// <summary>
        /// Insert current <see cref="LayoutRole2RoleAccess"/> record.
        /// </summary>
        public static Task AddNewAsync(this LayoutRole2RoleAccess item, DalneTor.Metadata.IOrm orm)
        {
            return item.AddNewAsync(orm, null);
        }

        /// <summary>
        /// Insert current <see cref="LayoutRole2RoleAccess"/> record with specified fields.
        /// </summary>
        public static void AddNew(this LayoutRole2RoleAccess item, DalneTor.Metadata.IOrm orm, IEnumerable<LayoutRole2RoleAccessFieldIndex> fieldIndexes)
        {
            // Both the record and the optional field list go straight to the orm. No key or value
            // checks happen at this level.
            orm.Insert(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>
        /// Insert current <see cref="LayoutRole2RoleAccess"/> record with specified fields.
        /// </summary>
        public static async Task AddNewAsync(this LayoutRole2RoleAccess item, DalneTor.Metadata.IOrm orm, IEnumerable<LayoutRole2RoleAccessFieldIndex> fieldIndexes)
        {
            await orm.InsertAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>
        /// Update current <see cref="LayoutRole2RoleAccess"/> record.
        /// </summary>
        public static Boolean Update(this LayoutRole2RoleAccess item, DalneTor.Metadata.IOrm orm)
        {
            return item.Update(orm, null);
        }

        /// <summary>
        /// Update current <see cref="LayoutRole2RoleAccess"/> record.
        /// </summary>
        public static Task<Boolean> UpdateAsync(this LayoutRole2RoleAccess item, DalneTor.Metadata.IOrm orm)
        {
            return item.UpdateAsync(orm, null);
        }

        /// <summary>
        /// Update current <see cref="LayoutRole2RoleAccess"/> record with only specified fields.
        /// </summary>
        public static Boolean Update(this LayoutRole2RoleAccess item, DalneTor.Metadata.IOrm orm, IEnumerable<LayoutRole2RoleAccessFieldIndex> fieldIndexes)
        {
            // The Boolean result comes from orm.Update and is returned unchanged. This wrapper
            // does not interpret it.
            return orm.Update(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>
        /// Update current <see cref="LayoutRole2RoleAccess"/> record with only specified fields.
        /// </summary>
        public static Task<Boolean> UpdateAsync(this LayoutRole2RoleAccess item, DalneTor.Metadata.IOrm orm, IEnumerable<LayoutRole2RoleAccessFieldIndex> fieldIndexes)
        {
            return orm.UpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>
        /// InsertOrUpdate current <see cref="LayoutRole2RoleAccess"/> record.
        /// </summary>
        public static Boolean InsertOrUpdate(this LayoutRole2RoleAccess item, DalneTor.Metadata.IOrm orm)
        {
            return item.InsertOrUpdate(orm, null);
        }

        /// <summary>
        /// InsertOrUpdate current <see cref="LayoutRole2RoleAccess"/> record.
        /// </summary>
        public static Task<Boolean> InsertOrUpdateAsync(this LayoutRole2RoleAccess item, DalneTor.Metadata.IOrm orm)
        {
            return item.InsertOrUpdateAsync(orm, null);
        }

        /// <summary>
        /// InsertOrUpdate current <see cref="LayoutRole2RoleAccess"/> record with only specified fields.
        /// </summary>
        public static Boolean InsertOrUpdate(this LayoutRole2RoleAccess item, DalneTor.Metadata.IOrm orm, IEnumerable<LayoutRole2RoleAccessFieldIndex> fieldIndexes)
        {
            // Whether this becomes an insert or an update is decided inside orm.InsertOrUpdate,
            // not here.
            return orm.InsertOrUpdate(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>
        /// InsertOrUpdate current <see cref="LayoutRole2RoleAccess"/> record with only specified fields.
        /// </summary>
        public static Task<Boolean> InsertOrUpdateAsync(this LayoutRole2RoleAccess item, DalneTor.Metadata.IOrm orm, IEnumerable<LayoutRole2RoleAccessFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }
        #endregion

        #region Delete

        /// <summary>
        /// Delete current <see cref="LayoutRole2RoleAccess"/> record.
        /// </summary>
        public static Boolean Delete(this LayoutRole2RoleAccess item, DalneTor.Metadata.IOrm orm, Boolean mustSucceed)
        {
            return orm.Delete(item.RecordData, mustSucceed);
        }

        /// <summary>
        /// Delete current <see cref="LayoutRole2RoleAccess"/> record.
        /// </summary>
        public static Task<Boolean> DeleteAsync(this LayoutRole2RoleAccess item, DalneTor.Metadata.IOrm orm, Boolean mustSucceed)
        {
            return orm.DeleteAsync(item.RecordData, mustSucceed);
        }

        /// <summary>
        /// Delete current <see cref="LayoutRole2RoleAccess"/> record by its primary key.
        /// </summary>
        public static Boolean Delete(DalneTor.Metadata.IOrm orm, Int32 layoutId, Int32 roleFromId, Int32 roleToId, LayoutRole2RoleAccessType accessType, Boolean mustSucceed)
        {
            // A throwaway wrapper is built with only the four key fields set and every other field
            // left at its default. This is enough for a delete driven by the record's key.
            var item = new LayoutRole2RoleAccess { LayoutId = layoutId, RoleFromId = roleFromId, RoleToId = roleToId, AccessType = accessType };
            return item.Delete(orm, mustSucceed);
        }

        /// <summary>
        /// Delete current <see cref="LayoutRole2RoleAccess"/> record by its primary key.
        /// </summary>
        public static Task<Boolean> DeleteAsync(DalneTor.Metadata.IOrm orm, Int32 layoutId, Int32 roleFromId, Int32 roleToId, LayoutRole2RoleAccessType accessType, Boolean mustSucceed)
        {
            // Uses the same key-only wrapper as the synchronous Delete by key.
            var item = new LayoutRole2RoleAccess { LayoutId = layoutId, RoleFromId = roleFromId, RoleToId = roleToId, AccessType = accessType };
            return item.DeleteAsync(orm, mustSucceed);
        }
        #endregion
        
        #region Keys

        /// <summary>
        /// Set key on <see cref="LayoutRole2RoleAccess"/> record.
        /// </summary>
        public static void SetKey(this LayoutRole2RoleAccess item, Int32 layoutId, Int32 roleFromId, Int32 roleToId, LayoutRole2RoleAccessType accessType)
        {
            // All four values together make up the primary key, so setting only some of them would
            // address a different record.
            item.LayoutId = layoutId;
            item.RoleFromId = roleFromId;
            item.RoleToId = roleToId;
            item.AccessType = accessType;
        }

        /// <summary>
        /// Get key on <see cref="LayoutRole2RoleAccess"/> record.
        /// </summary>
        public static void GetKey(this LayoutRole2RoleAccess item, out Int32 layoutId, out Int32 roleFromId, out Int32 roleToId, out LayoutRole2RoleAccessType accessType)
        {
            layoutId = item.LayoutId;
            roleFromId = item.RoleFromId;
            roleToId = item.RoleToId;
            accessType = item.AccessType;
        }
        #endregion

        #region Extensions

        /// <summary>
        /// Select records from the database with specified fields based on where condition, order by list, returning up to TOP records.
        /// </summary>
        public static LayoutRole2RoleAccess[] FindAll(DalneTor.Metadata.IOrm orm, IEnumerable<LayoutRole2RoleAccessFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<LayoutRole2RoleAccessFieldIndex> orderByFieldIndexes, Int32 topLimitCount)
        {
            return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        /// <summary>
        /// Select records from the database with specified fields based on where condition, order by list, returning up to TOP records.
        /// </summary>
        public static Task<LayoutRole2RoleAccess[]> FindAllAsync(DalneTor.Metadata.IOrm orm, IEnumerable<LayoutRole2RoleAccessFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<LayoutRole2RoleAccessFieldIndex> orderByFieldIndexes, Int32 topLimitCount)
        {
            return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }
                    
        /// <summary>
        /// Select records from the database with specified fields based on where condition, order by list, returning up to TOP records.
        /// </summary>
        public static LayoutRole2RoleAccess[] FindAll(DalneTor.Metadata.IOrm orm, IEnumerable<LayoutRole2RoleAccessFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<LayoutRole2RoleAccessFieldIndex> orderByFieldIndexes, Int32 topLimitCount, Boolean distinct)
        {
            // Each row returned by ReadAll is wrapped through LayoutRole2RoleAccess.Create, which
            // produces one wrapper per row. The sqlCondition text is handed to the orm exactly as
            // given.
            return orm.ReadAll(LayoutRole2RoleAccessMetadata.Invariant, fieldIndexes.NullableConvertAll(CastFieldIndexToInt), sqlCondition, orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt), topLimitCount, distinct).ConvertAll(LayoutRole2RoleAccess.Create);
        }

        /// <summary>
        /// Select records from the database with specified fields based on where condition, order by list, returning up to TOP records.
        /// </summary>
        public static async Task<LayoutRole2RoleAccess[]> FindAllAsync(DalneTor.Metadata.IOrm orm, IEnumerable<LayoutRole2RoleAccessFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<LayoutRole2RoleAccessFieldIndex> orderByFieldIndexes, Int32 topLimitCount, Boolean distinct)
        {
            // The read is awaited before the conversion, so the wrappers are built only after all
            // rows have been returned.
            return (await orm.ReadAllAsync(LayoutRole2RoleAccessMetadata.Invariant, fieldIndexes.NullableConvertAll(CastFieldIndexToInt), sqlCondition, orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt), topLimitCount, distinct)).ConvertAll(LayoutRole2RoleAccess.Create);
        }

        /// <summary>
        /// Insert list of items to database with a single insert call.
        /// </summary>
        public static Int32 InsertAll(DalneTor.Metadata.IOrm orm, IList<LayoutRole2RoleAccess> items)
        {
            return InsertAll(orm, items, null);
        }

        /// <summary>
        /// Insert list of items to database with a single insert call.
        /// </summary>
        public static Task<Int32> InsertAllAsync(DalneTor.Metadata.IOrm orm, IList<LayoutRole2RoleAccess> items)
        {
            return InsertAllAsync(orm, items, null);
        }

        /// <summary>
        /// Insert list of items to database with a single insert call.
        /// </summary>
        public static Int32 InsertAll(DalneTor.Metadata.IOrm orm, IList<LayoutRole2RoleAccess> items, IEnumerable<LayoutRole2RoleAccessFieldIndex> fieldIndexes)
        {
            // Each wrapper is reduced to its RecordData so the orm receives one list for a single
            // call. The returned count comes from the orm.
            return orm.InsertAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>
        /// Insert list of items to database with a single insert call.
        /// </summary>
        public static Task<Int32> InsertAllAsync(DalneTor.Metadata.IOrm orm, IList<LayoutRole2RoleAccess> items, IEnumerable<LayoutRole2RoleAccessFieldIndex> fieldIndexes)
        {
            return orm.InsertAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>
        /// Update list of items to database with a single update call.
        /// </summary>
        public static Int32 UpdateAll(DalneTor.Metadata.IOrm orm, IList<LayoutRole2RoleAccess> items)
        {
            return UpdateAll(orm, items, null);
        }

        /// <summary>
        /// Update list of items to database with a single update call.
        /// </summary>
        public static Task<Int32> UpdateAllAsync(DalneTor.Metadata.IOrm orm, IList<LayoutRole2RoleAccess> items)
        {
            return UpdateAllAsync(orm, items, null);
        }

        /// <summary>
        /// Update list of items to database with a single update call.
        /// </summary>
        public static Int32 UpdateAll(DalneTor.Metadata.IOrm orm, IList<LayoutRole2RoleAccess> items, IEnumerable<LayoutRole2RoleAccessFieldIndex> fieldIndexes)
        {
            // Items are converted the same way as in InsertAll, and every item is updated with the
            // same field list.
            return orm.UpdateAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>
        /// Update list of items to database with a single update call.
        /// </summary>
        public static Task<Int32> UpdateAllAsync(DalneTor.Metadata.IOrm orm, IList<LayoutRole2RoleAccess> items, IEnumerable<LayoutRole2RoleAccessFieldIndex> fieldIndexes)
        {
            return orm.UpdateAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>
        /// InsertOrUpdate list of items to database with a single insert or update call.
        /// </summary>
        public static Int32 InsertOrUpdateAll(DalneTor.Metadata.IOrm orm, IList<LayoutRole2RoleAccess> items)
        {
            return InsertOrUpdateAll(orm, items, null);
        }

        /// <summary>
        /// InsertOrUpdate list of items to database with a single insert or update call.
        /// </summary>
        public static Task<Int32> InsertOrUpdateAllAsync(DalneTor.Metadata.IOrm orm, IList<LayoutRole2RoleAccess> items)
        {
            return InsertOrUpdateAllAsync(orm, items, null);
        }

        /// <summary>
        /// InsertOrUpdate list of items to database with a single insert or update call.
        /// </summary>
        public static Int32 InsertOrUpdateAll(DalneTor.Metadata.IOrm orm, IList<LayoutRole2RoleAccess> items, IEnumerable<LayoutRole2RoleAccessFieldIndex> fieldIndexes)
        {
            // The one field list applies to every item, whether it ends up inserted or updated.
            return orm.InsertOrUpdateAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>
        /// InsertOrUpdate list of items to database with a single insert or update call.
        /// </summary>
        public static Task<Int32> InsertOrUpdateAllAsync(DalneTor.Metadata.IOrm orm, IList<LayoutRole2RoleAccess> items, IEnumerable<LayoutRole2RoleAccessFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>
        /// Delete list of items to database with a single delete with primary key call.
        /// </summary>
        public static Int32 DeleteAll(DalneTor.Metadata.IOrm orm, IList<LayoutRole2RoleAccess> items)
        {
            // No field list is taken here, because each item is deleted through its key values
            // alone.
            return orm.DeleteAll(items.ConvertAll(GetRecordData));
        }

        /// <summary>
        /// Delete list of items to database with a single delete with primary key call.
        /// </summary>
        public static Task<Int32> DeleteAllAsync(DalneTor.Metadata.IOrm orm, IList<LayoutRole2RoleAccess> items)
        {
            return orm.DeleteAllAsync(items.ConvertAll(GetRecordData));
        }
        #endregion

        #region Helpers

        /// <summary>
        /// The enum's numeric value is sent to the orm as the field position. Renumbering
        /// LayoutRole2RoleAccessFieldIndex would therefore change which columns are read and
        /// written.
        /// </summary>
        private static Int32 CastFieldIndexToInt(LayoutRole2RoleAccessFieldIndex index)
        {
            return (Int32)index;
        }

        /// <summary>
        /// Written as a named method so it can be passed to ConvertAll as a delegate.
        /// </summary>
        private static RecordData GetRecordData(LayoutRole2RoleAccess item)
        {
            return item.RecordData;
        }
        #endregion
    }
}
