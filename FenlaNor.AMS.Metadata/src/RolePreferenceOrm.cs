/*
 * Extension and static methods that carry out lookup, insert, update, upsert, delete and bulk
 * operations for RolePreference records by handing each item's RecordData to an IOrm. Every
 * operation has a synchronous and an async twin with the same steps. Overloads without a
 * fieldIndexes argument pass null into the fuller overload. Typed RolePreferenceFieldIndex values
 * are cast to int before reaching IOrm. Find is the one operation with local logic: it swaps the
 * item's three-part key in, selects, and puts the old key back if nothing was selected.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using DalneTor;
using DalneTor.Core;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata {

    public static class RolePreferenceOrm {
        /// <summary>
        /// Forwards with fieldIndexes set to null; the same pattern repeats for every short
        /// overload below.
        /// </summary>
        public static bool Find( this RolePreference item, IOrm orm, int roleId, int regionId, int preferenceId, bool mustBeFound ) {
            return item.Find( orm, roleId, regionId, preferenceId, mustBeFound, fieldIndexes: null );
        }
        public static Task<bool> FindAsync( this RolePreference item, IOrm orm, int roleId, int regionId, int preferenceId, bool mustBeFound ) {
            return item.FindAsync( orm, roleId, regionId, preferenceId, mustBeFound, fieldIndexes: null );
        }
        /// <summary>
        /// Loads the row for a given key into an existing item. For example, an item keyed (1, 2,
        /// 3) that calls Find with (5, 6, 7) selects on (5, 6, 7); on true it stays keyed (5, 6,
        /// 7), and on false it is reset to (1, 2, 3).
        /// </summary>
        public static bool Find( this RolePreference item, IOrm orm, int roleId, int regionId, int preferenceId, bool mustBeFound, IEnumerable<RolePreferenceFieldIndex> fieldIndexes ) {
            int oldRoleId;
            int oldRegionId;
            int oldPreferenceId;

            // The current key must be saved before SetKey overwrites it, because the false path
            // restores from these locals.
            item.GetKey( out oldRoleId, out oldRegionId, out oldPreferenceId );
            item.SetKey( roleId, regionId, preferenceId );
            // On success the item deliberately keeps the new key, so later Update or Delete calls
            // target the row just selected.
            if (item.Select( orm, mustBeFound, fieldIndexes )) {
                return true;
            }
            // Only the three key properties are restored here; if Select throws, this line is
            // never reached and the item keeps the new key.
            item.SetKey( oldRoleId, oldRegionId, oldPreferenceId );
            return false;
        }
        /// <summary>
        /// Same save, swap and restore as the synchronous Find; the restore runs only after the
        /// awaited select finishes with false.
        /// </summary>
        public static async Task<bool> FindAsync(this RolePreference item, IOrm orm, int roleId, int regionId, int preferenceId, bool mustBeFound, IEnumerable<RolePreferenceFieldIndex> fieldIndexes ) {
            int oldRoleId;
            int oldRegionId;
            int oldPreferenceId;

            item.GetKey( out oldRoleId, out oldRegionId, out oldPreferenceId );
            item.SetKey( roleId, regionId, preferenceId );
            if (await item.SelectAsync( orm, mustBeFound, fieldIndexes )) {
                return true;
            }
            item.SetKey( oldRoleId, oldRegionId, oldPreferenceId );
            return false;
        }
        public static bool Select( this RolePreference item, IOrm orm, bool mustBeFound ) {
            return item.Select( orm, mustBeFound, fieldIndexes: null );
        }
        public static Task<bool> SelectAsync( this RolePreference item, IOrm orm, bool mustBeFound ) {
            return item.SelectAsync( orm, mustBeFound, fieldIndexes: null );
        }
        /// <summary>
        /// Selects by whatever key is already set in RecordData, so callers that do not go through
        /// Find must call SetKey first; the boolean comes straight from IOrm.
        /// </summary>
        public static bool Select( this RolePreference item, IOrm orm, bool mustBeFound, IEnumerable<RolePreferenceFieldIndex> fieldIndexes ) {
            return orm.Select( item.RecordData, mustBeFound, "RolePreference", fieldIndexes.NullableConvertAll( CastFieldIndexToInt ) );
        }
        public static Task<bool> SelectAsync( this RolePreference item, IOrm orm, bool mustBeFound, IEnumerable<RolePreferenceFieldIndex> fieldIndexes ) {
            return orm.SelectAsync( item.RecordData, mustBeFound, "RolePreference", fieldIndexes.NullableConvertAll( CastFieldIndexToInt ) );
        }
        /// <summary>
        /// The synchronous insert has no result, unlike Update and InsertOrUpdate, which return the
        /// IOrm boolean.
        /// </summary>
        public static void AddNew( this RolePreference item, IOrm orm ) {
            item.AddNew( orm, fieldIndexes: null );
        }
        public static Task AddNewAsync( this RolePreference item, IOrm orm ) {
            return item.AddNewAsync( orm, fieldIndexes: null );
        }
        /// <summary>
        /// When fieldIndexes is not null, each RolePreferenceFieldIndex is cast to int through
        /// CastFieldIndexToInt before IOrm sees it.
        /// </summary>
        public static void AddNew( this RolePreference item, IOrm orm, IEnumerable<RolePreferenceFieldIndex> fieldIndexes ) {
            orm.Insert( item.RecordData, fieldIndexes.NullableConvertAll( CastFieldIndexToInt ) );
        }
        public static async Task AddNewAsync(this RolePreference item, IOrm orm, IEnumerable<RolePreferenceFieldIndex> fieldIndexes ) {
            await orm.InsertAsync( item.RecordData, fieldIndexes.NullableConvertAll( CastFieldIndexToInt ) );
        }
        public static bool Update( this RolePreference item, IOrm orm ) {
            return item.Update( orm, fieldIndexes: null );
        }
        public static Task<bool> UpdateAsync( this RolePreference item, IOrm orm ) {
            return item.UpdateAsync( orm, fieldIndexes: null );
        }
        public static bool Update( this RolePreference item, IOrm orm, IEnumerable<RolePreferenceFieldIndex> fieldIndexes ) {
            return orm.Update( item.RecordData, fieldIndexes.NullableConvertAll( CastFieldIndexToInt ) );
        }
        public static Task<bool> UpdateAsync( this RolePreference item, IOrm orm, IEnumerable<RolePreferenceFieldIndex> fieldIndexes ) {
            return orm.UpdateAsync( item.RecordData, fieldIndexes.NullableConvertAll( CastFieldIndexToInt ) );
        }
        public static bool InsertOrUpdate( this RolePreference item, IOrm orm ) {
            return item.InsertOrUpdate( orm, fieldIndexes: null );
        }
        public static Task<bool> InsertOrUpdateAsync( this RolePreference item, IOrm orm ) {
            return item.InsertOrUpdateAsync( orm, fieldIndexes: null );
        }
        public static bool InsertOrUpdate( this RolePreference item, IOrm orm, IEnumerable<RolePreferenceFieldIndex> fieldIndexes ) {
            return orm.InsertOrUpdate( item.RecordData, fieldIndexes.NullableConvertAll( CastFieldIndexToInt ) );
        }
        public static Task<bool> InsertOrUpdateAsync( this RolePreference item, IOrm orm, IEnumerable<RolePreferenceFieldIndex> fieldIndexes ) {
            return orm.InsertOrUpdateAsync( item.RecordData, fieldIndexes.NullableConvertAll( CastFieldIndexToInt ) );
        }
        /// <summary>
        /// The whole RecordData is passed, and mustSucceed is forwarded unchanged to IOrm.
        /// </summary>
        public static bool Delete( this RolePreference item, IOrm orm, bool mustSucceed ) {
            return orm.Delete( item.RecordData, mustSucceed );
        }
        public static Task<bool> DeleteAsync( this RolePreference item, IOrm orm, bool mustSucceed ) {
            return orm.DeleteAsync( item.RecordData, mustSucceed );
        }
        /// <summary>
        /// Deletes by key without loading the row first: a fresh RolePreference gets only the three
        /// key values, and its other fields keep whatever a new instance holds.
        /// </summary>
        public static bool Delete( IOrm orm, int roleId, int regionId, int preferenceId, bool mustSucceed ) {
            var item = new RolePreference();
            item.SetKey( roleId, regionId, preferenceId );
            return item.Delete( orm, mustSucceed );
        }
        public static Task<bool> DeleteAsync( IOrm orm, int roleId, int regionId, int preferenceId, bool mustSucceed ) {
            var item = new RolePreference();
            item.SetKey( roleId, regionId, preferenceId );
            return item.DeleteAsync( orm, mustSucceed );
        }
        /// <summary>
        /// These three properties form the key that Find swaps and the static Delete builds; the
        /// order is roleId, regionId, then preferenceId.
        /// </summary>
        public static void SetKey( this RolePreference item, int roleId, int regionId, int preferenceId ) {
            item.RoleId = roleId;
            item.RegionId = regionId;
            item.PreferenceId = preferenceId;
        }
        /// <summary>
        /// Counterpart of SetKey, used by Find to remember the key before replacing it.
        /// </summary>
        public static void GetKey( this RolePreference item, out int roleId, out int regionId, out int preferenceId ) {
            roleId = item.RoleId;
            regionId = item.RegionId;
            preferenceId = item.PreferenceId;
        }
        /// <summary>
        /// Every argument after orm is optional here, with topLimitCount defaulting to -1; distinct
        /// is fixed to false.
        /// </summary>
        public static RolePreference[] FindAll( IOrm orm, IEnumerable<RolePreferenceFieldIndex> fieldIndexes = null, string sqlCondition = null, IEnumerable<RolePreferenceFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1 ) {
            return FindAll( orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, distinct: false );
        }
        /// <summary>
        /// Unlike the synchronous overload, this one declares no default values, so every argument
        /// must be supplied.
        /// </summary>
        public static Task<RolePreference[]> FindAllAsync( IOrm orm, IEnumerable<RolePreferenceFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<RolePreferenceFieldIndex> orderByFieldIndexes, int topLimitCount ) {
            return FindAllAsync( orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, distinct: false );
        }
        /// <summary>
        /// Uses RolePreferenceMetadata.Invariant rather than a name string, converts both field
        /// index lists to int, and wraps each returned record in a new RolePreference through
        /// Create.
        /// </summary>
        public static RolePreference[] FindAll( IOrm orm, IEnumerable<RolePreferenceFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<RolePreferenceFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct ) {
            return orm.ReadAll( RolePreferenceMetadata.Invariant, fieldIndexes.NullableConvertAll( CastFieldIndexToInt ), sqlCondition: sqlCondition, orderByFieldIndexes: orderByFieldIndexes.NullableConvertAll( CastFieldIndexToInt ), topLimitCount: topLimitCount, distinct: distinct ).ConvertAll( RolePreference.Create );
        }
        public static async Task<RolePreference[]> FindAllAsync(IOrm orm, IEnumerable<RolePreferenceFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<RolePreferenceFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct ) {
            return (await orm.ReadAllAsync( RolePreferenceMetadata.Invariant, fieldIndexes.NullableConvertAll( CastFieldIndexToInt ), sqlCondition: sqlCondition, orderByFieldIndexes: orderByFieldIndexes.NullableConvertAll( CastFieldIndexToInt ), topLimitCount: topLimitCount, distinct: distinct )).ConvertAll( RolePreference.Create );
        }

        /// <summary>
        /// The bulk methods take an IList and return the int produced by the matching IOrm call.
        /// </summary>
        public static int InsertAll( IOrm orm, IList<RolePreference> items ) {
            return InsertAll( orm, items, fieldIndexes: null );
        }
        public static Task<int> InsertAllAsync(IOrm orm, IList<RolePreference> items ) {
            return InsertAllAsync( orm, items, fieldIndexes: null );
        }
        /// <summary>
        /// Items are turned into their RecordData through GetRecordData before the single IOrm
        /// call.
        /// </summary>
        public static int InsertAll( IOrm orm, IList<RolePreference> items, IEnumerable<RolePreferenceFieldIndex> fieldIndexes ) {
            return orm.InsertAll( items.ConvertAll( GetRecordData ), fieldIndexes.NullableConvertAll( CastFieldIndexToInt ) );
        }
        public static Task<int> InsertAllAsync( IOrm orm, IList<RolePreference> items, IEnumerable<RolePreferenceFieldIndex> fieldIndexes ) {
            return orm.InsertAllAsync( items.ConvertAll( GetRecordData ), fieldIndexes.NullableConvertAll( CastFieldIndexToInt ) );
        }
        public static int UpdateAll( IOrm orm, IList<RolePreference> items ) {
            return UpdateAll( orm, items, fieldIndexes: null );
        }
        public static Task<int> UpdateAllAsync(IOrm orm, IList<RolePreference> items ) {
            return UpdateAllAsync( orm, items, fieldIndexes: null );
        }
        public static int UpdateAll( IOrm orm, IList<RolePreference> items, IEnumerable<RolePreferenceFieldIndex> fieldIndexes ) {
            return orm.UpdateAll( items.ConvertAll( GetRecordData ), fieldIndexes.NullableConvertAll( CastFieldIndexToInt ) );
        }
        public static Task<int> UpdateAllAsync( IOrm orm, IList<RolePreference> items, IEnumerable<RolePreferenceFieldIndex> fieldIndexes ) {
            return orm.UpdateAllAsync( items.ConvertAll( GetRecordData ), fieldIndexes.NullableConvertAll( CastFieldIndexToInt ) );
        }
        public static int InsertOrUpdateAll( IOrm orm, IList<RolePreference> items ) {
            return InsertOrUpdateAll( orm, items, fieldIndexes: null );
        }
        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<RolePreference> items ) {
            return InsertOrUpdateAllAsync( orm, items, fieldIndexes: null );
        }
        public static int InsertOrUpdateAll( IOrm orm, IList<RolePreference> items, IEnumerable<RolePreferenceFieldIndex> fieldIndexes ) {
            return orm.InsertOrUpdateAll( items.ConvertAll( GetRecordData ), fieldIndexes.NullableConvertAll( CastFieldIndexToInt ) );
        }
        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<RolePreference> items, IEnumerable<RolePreferenceFieldIndex> fieldIndexes ) {
            return orm.InsertOrUpdateAllAsync( items.ConvertAll( GetRecordData ), fieldIndexes.NullableConvertAll( CastFieldIndexToInt ) );
        }
        /// <summary>
        /// Bulk delete takes no field index list; only the items' RecordData is passed.
        /// </summary>
        public static int DeleteAll( IOrm orm, IList<RolePreference> items ) {
            return orm.DeleteAll( items.ConvertAll( GetRecordData ) );
        }
        public static Task<int> DeleteAllAsync(IOrm orm, IList<RolePreference> items ) {
            return orm.DeleteAllAsync( items.ConvertAll( GetRecordData ) );
        }
        /// <summary>
        /// Method-group target for NullableConvertAll; the enum's underlying value is what IOrm
        /// receives.
        /// </summary>
        static int CastFieldIndexToInt( RolePreferenceFieldIndex index ) {
            return (int)index;
        }
        /// <summary>
        /// Method-group target for ConvertAll in the bulk methods; it returns the item's own
        /// RecordData reference.
        /// </summary>
        static RecordData GetRecordData( RolePreference item ) {
            return item.RecordData;
        }
    }
} // namespace FenlaNor.AMS.Metadata
