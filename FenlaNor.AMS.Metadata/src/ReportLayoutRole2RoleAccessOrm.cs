/*
 * Provides extension and static helpers that load, save and delete ReportLayoutRole2RoleAccess
 * rows through an IOrm, each offered as a sync and async pair taking the same arguments. Each
 * per-item operation hands the item's RecordData to the IOrm, and any optional field-index enum
 * list is first turned into ints by CastFieldIndexToInt. The row key is the triple ReportLayoutId,
 * RoleFromId and RoleToId, written by SetKey and read by GetKey; Find and the static Delete use
 * these to address a row by key. The bulk methods map each item to its RecordData with
 * GetRecordData and return the int the IOrm reports.
 */
#pragma warning disable 1591

using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
    public static class ReportLayoutRole2RoleAccessOrm
    {
        /// <summary>
        /// Short overload that passes null as fieldIndexes; what a missing field list selects is
        /// left to the IOrm.
        /// </summary>
        public static bool Find( this ReportLayoutRole2RoleAccess item, IOrm orm, int reportLayoutId, int roleFromId, int roleToId, bool mustBeFound )
        {
        	return Find( item, orm, reportLayoutId, roleFromId, roleToId, mustBeFound, null );
        }
        public static Task<bool> FindAsync( this ReportLayoutRole2RoleAccess item, IOrm orm, int reportLayoutId, int roleFromId, int roleToId, bool mustBeFound )
        {
        	return FindAsync( item, orm, reportLayoutId, roleFromId, roleToId, mustBeFound, null );
        }

        /// <summary>
        /// Loads the row with the given key into item. The current key is saved first so that a
        /// miss leaves item keyed as before: with item at (1, 2, 3) and a call for (5, 6, 7) that
        /// Select answers false, the key goes back to (1, 2, 3). On success item keeps (5, 6, 7).
        /// Only the three key fields are restored, and only on a false return; if Select throws,
        /// item keeps the requested key.
        /// </summary>
        public static bool Find( this ReportLayoutRole2RoleAccess item, IOrm orm, int reportLayoutId, int roleFromId, int roleToId, bool mustBeFound, IEnumerable<ReportLayoutRole2RoleAccessFieldIndex> fieldIndexes )
        {
			int savedReportLayoutId;
			int savedRoleFromId;
			int savedRoleToId;
        	GetKey( item, out savedReportLayoutId, out savedRoleFromId, out savedRoleToId );

        	SetKey( item, reportLayoutId, roleFromId, roleToId );
        	if ( Select( item, orm, mustBeFound, fieldIndexes ) )
				return true;

        	SetKey( item, savedReportLayoutId, savedRoleFromId, savedRoleToId );
        	return false;
        }
        /// <summary>
        /// Async twin of Find with the same save, set and restore order; the restore runs only
        /// after the awaited select completes with false.
        /// </summary>
        public static async Task<bool> FindAsync( this ReportLayoutRole2RoleAccess item, IOrm orm, int reportLayoutId, int roleFromId, int roleToId, bool mustBeFound, IEnumerable<ReportLayoutRole2RoleAccessFieldIndex> fieldIndexes )
        {
			int savedReportLayoutId;
			int savedRoleFromId;
			int savedRoleToId;
        	GetKey( item, out savedReportLayoutId, out savedRoleFromId, out savedRoleToId );

        	SetKey( item, reportLayoutId, roleFromId, roleToId );
        	if ( await SelectAsync( item, orm, mustBeFound, fieldIndexes ) )
				return true;

        	SetKey( item, savedReportLayoutId, savedRoleFromId, savedRoleToId );
        	return false;
        }

		public static bool Select( this ReportLayoutRole2RoleAccess item, IOrm orm, bool mustBeFound )
		{
			return Select( item, orm, mustBeFound, null );
		}
		public static Task<bool> SelectAsync( this ReportLayoutRole2RoleAccess item, IOrm orm, bool mustBeFound )
		{
			return SelectAsync( item, orm, mustBeFound, null );
		}

		/// <summary>
		/// Selects by whatever key is already set on item. Here the table is named by a literal
		/// string, while FindAll names it through ReportLayoutRole2RoleAccessMetadata.Invariant.
		/// mustBeFound goes on unchanged, so what a miss does with it is decided by the IOrm.
		/// </summary>
		public static bool Select( this ReportLayoutRole2RoleAccess item, IOrm orm, bool mustBeFound, IEnumerable<ReportLayoutRole2RoleAccessFieldIndex> fieldIndexes )
		{
			return orm.Select( item.RecordData, mustBeFound, "ReportLayoutRole2RoleAccess", Utilities.NullableConvertAll( fieldIndexes, CastFieldIndexToInt ) );
		}
		public static Task<bool> SelectAsync( this ReportLayoutRole2RoleAccess item, IOrm orm, bool mustBeFound, IEnumerable<ReportLayoutRole2RoleAccessFieldIndex> fieldIndexes )
		{
			return orm.SelectAsync( item.RecordData, mustBeFound, "ReportLayoutRole2RoleAccess", Utilities.NullableConvertAll( fieldIndexes, CastFieldIndexToInt ) );
		}

        public static void AddNew( this ReportLayoutRole2RoleAccess item, IOrm orm )
        {
        	AddNew( item, orm, null );
        }
        public static Task AddNewAsync( this ReportLayoutRole2RoleAccess item, IOrm orm )
        {
        	return AddNewAsync( item, orm, null );
        }

        /// <summary>
        /// Inserts item's RecordData; when fieldIndexes is given, those columns are passed to the
        /// IOrm as int ordinals.
        /// </summary>
        public static void AddNew( this ReportLayoutRole2RoleAccess item, IOrm orm, IEnumerable<ReportLayoutRole2RoleAccessFieldIndex> fieldIndexes )
        {
            orm.Insert( item.RecordData, Utilities.NullableConvertAll( fieldIndexes, CastFieldIndexToInt ) );
        }
        public static async Task AddNewAsync( this ReportLayoutRole2RoleAccess item, IOrm orm, IEnumerable<ReportLayoutRole2RoleAccessFieldIndex> fieldIndexes )
        {
            await orm.InsertAsync( item.RecordData, Utilities.NullableConvertAll( fieldIndexes, CastFieldIndexToInt ) );
        }

        public static bool Update( this ReportLayoutRole2RoleAccess item, IOrm orm )
        {
                                  return Update( item, orm, null );
        }
        public static Task<bool> UpdateAsync( this ReportLayoutRole2RoleAccess item, IOrm orm )
        {
                                  return UpdateAsync( item, orm, null );
        }

        /// <summary>
        /// Returns the IOrm's bool unchanged; nothing here checks that item's key is set.
        /// </summary>
        public static bool Update( this ReportLayoutRole2RoleAccess item, IOrm orm, IEnumerable<ReportLayoutRole2RoleAccessFieldIndex> fieldIndexes )
        {
            return orm.Update( item.RecordData, Utilities.NullableConvertAll( fieldIndexes, CastFieldIndexToInt ) );
        }
        public static Task<bool> UpdateAsync( this ReportLayoutRole2RoleAccess item, IOrm orm, IEnumerable<ReportLayoutRole2RoleAccessFieldIndex> fieldIndexes )
        {
            return orm.UpdateAsync( item.RecordData, Utilities.NullableConvertAll( fieldIndexes, CastFieldIndexToInt ) );
        }

        public static bool InsertOrUpdate( this ReportLayoutRole2RoleAccess item, IOrm orm )
        {
			return InsertOrUpdate( item, orm, null );
        }
        public static Task<bool> InsertOrUpdateAsync( this ReportLayoutRole2RoleAccess item, IOrm orm )
        {
			return InsertOrUpdateAsync( item, orm, null );
        }

        /// <summary>
        /// Forwards item's RecordData to the IOrm's InsertOrUpdate; the choice between insert and
        /// update is made there, not in this method.
        /// </summary>
        public static bool InsertOrUpdate( this ReportLayoutRole2RoleAccess item, IOrm orm, IEnumerable<ReportLayoutRole2RoleAccessFieldIndex> fieldIndexes )
        {
            return orm.InsertOrUpdate( item.RecordData, Utilities.NullableConvertAll( fieldIndexes, CastFieldIndexToInt ) );
        }
        public static Task<bool> InsertOrUpdateAsync( this ReportLayoutRole2RoleAccess item, IOrm orm, IEnumerable<ReportLayoutRole2RoleAccessFieldIndex> fieldIndexes )
        {
            return orm.InsertOrUpdateAsync( item.RecordData, Utilities.NullableConvertAll( fieldIndexes, CastFieldIndexToInt ) );
        }

        /// <summary>
        /// Deletes using item's RecordData with no field list; mustSucceed is forwarded to the IOrm
        /// unchanged.
        /// </summary>
        public static bool Delete( this ReportLayoutRole2RoleAccess item, IOrm orm, bool mustSucceed )
        {
            return orm.Delete( item.RecordData, mustSucceed );
        }
        public static Task<bool> DeleteAsync( this ReportLayoutRole2RoleAccess item, IOrm orm, bool mustSucceed )
        {
            return orm.DeleteAsync( item.RecordData, mustSucceed );
        }

        /// <summary>
        /// Deletes by key without loading the row first: a new item receives only the three key
        /// values, its other fields left as a fresh entity holds them, and is handed to the
        /// instance Delete.
        /// </summary>
        public static bool Delete( IOrm orm, int reportLayoutId, int roleFromId, int roleToId, bool mustSucceed )
        {
			var item = new ReportLayoutRole2RoleAccess();
			SetKey( item, reportLayoutId, roleFromId, roleToId );
			return Delete( item, orm, mustSucceed );
        }
        public static Task<bool> DeleteAsync( IOrm orm, int reportLayoutId, int roleFromId, int roleToId, bool mustSucceed )
        {
			var item = new ReportLayoutRole2RoleAccess();
			SetKey( item, reportLayoutId, roleFromId, roleToId );
			return DeleteAsync( item, orm, mustSucceed );
        }

        /// <summary>
        /// Writes the three parts of the composite key; Find and the static Delete rely on it
        /// touching only these three properties.
        /// </summary>
        public static void SetKey( this ReportLayoutRole2RoleAccess item, int reportLayoutId, int roleFromId, int roleToId )
        {
            item.ReportLayoutId = reportLayoutId;
            item.RoleFromId = roleFromId;
            item.RoleToId = roleToId;
        }
        public static void GetKey( this ReportLayoutRole2RoleAccess item, out int reportLayoutId, out int roleFromId, out int roleToId )
        {
            reportLayoutId = item.ReportLayoutId;
            roleFromId = item.RoleFromId;
            roleToId = item.RoleToId;
        }

        /// <summary>
        /// Convenience overload with every filter optional; it always passes distinct as false, and
        /// topLimitCount defaults to -1, which reaches ReadAll unchanged.
        /// </summary>
        public static ReportLayoutRole2RoleAccess[] FindAll( IOrm orm, IEnumerable<ReportLayoutRole2RoleAccessFieldIndex> fieldIndexes = null, string sqlCondition = null, IEnumerable<ReportLayoutRole2RoleAccessFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1 )
        {
            return FindAll( orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false );
        }
        /// <summary>
        /// Unlike the sync overload, this one has no default values, so callers must supply all
        /// five arguments.
        /// </summary>
        public static Task<ReportLayoutRole2RoleAccess[]>
		FindAllAsync( IOrm orm, IEnumerable<ReportLayoutRole2RoleAccessFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<ReportLayoutRole2RoleAccessFieldIndex> orderByFieldIndexes, int topLimitCount )
        {
            return FindAllAsync( orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false );
        }

        /// <summary>
        /// Reads matching rows as RecordData through ReadAll and wraps each with
        /// ReportLayoutRole2RoleAccess.Create. sqlCondition is passed on as raw text with no change
        /// here, and both field lists go through CastFieldIndexToInt first.
        /// </summary>
        public static ReportLayoutRole2RoleAccess[] FindAll( IOrm orm, IEnumerable<ReportLayoutRole2RoleAccessFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<ReportLayoutRole2RoleAccessFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct )
        {
            return Utilities.ConvertAll( orm.ReadAll( ReportLayoutRole2RoleAccessMetadata.Invariant, Utilities.NullableConvertAll( fieldIndexes, CastFieldIndexToInt ),
										  sqlCondition, Utilities.NullableConvertAll( orderByFieldIndexes, CastFieldIndexToInt ), topLimitCount, distinct ), ReportLayoutRole2RoleAccess.Create );
        }
        public static async Task<ReportLayoutRole2RoleAccess[]>
        FindAllAsync( IOrm orm, IEnumerable<ReportLayoutRole2RoleAccessFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<ReportLayoutRole2RoleAccessFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct )
        {
            return Utilities.ConvertAll( await orm.ReadAllAsync( ReportLayoutRole2RoleAccessMetadata.Invariant, Utilities.NullableConvertAll( fieldIndexes, CastFieldIndexToInt ),
										  sqlCondition, Utilities.NullableConvertAll( orderByFieldIndexes, CastFieldIndexToInt ), topLimitCount, distinct ), ReportLayoutRole2RoleAccess.Create );
        }

        public static int InsertAll( IOrm orm, IList<ReportLayoutRole2RoleAccess> items )
        {
			return InsertAll( orm, items, null );
        }
        public static Task<int> InsertAllAsync( IOrm orm, IList<ReportLayoutRole2RoleAccess> items )
        {
			return InsertAllAsync( orm, items, null );
        }

        /// <summary>
        /// Maps each item to its RecordData in list order and returns the count the IOrm's
        /// InsertAll reports; UpdateAll and InsertOrUpdateAll below follow the same shape.
        /// </summary>
        public static int InsertAll( IOrm orm, IList<ReportLayoutRole2RoleAccess> items, IEnumerable<ReportLayoutRole2RoleAccessFieldIndex> fieldIndexes )
        {
            return orm.InsertAll( Utilities.ConvertAll( items, GetRecordData ), Utilities.NullableConvertAll( fieldIndexes, CastFieldIndexToInt ) );
        }
        public static Task<int> InsertAllAsync( IOrm orm, IList<ReportLayoutRole2RoleAccess> items, IEnumerable<ReportLayoutRole2RoleAccessFieldIndex> fieldIndexes )
        {
            return orm.InsertAllAsync( Utilities.ConvertAll( items, GetRecordData ), Utilities.NullableConvertAll( fieldIndexes, CastFieldIndexToInt ) );
        }

        public static int UpdateAll( IOrm orm, IList<ReportLayoutRole2RoleAccess> items )
        {
			return UpdateAll( orm, items, null );
        }
        public static Task<int> UpdateAllAsync( IOrm orm, IList<ReportLayoutRole2RoleAccess> items )
        {
			return UpdateAllAsync( orm, items, null );
        }

        public static int UpdateAll( IOrm orm, IList<ReportLayoutRole2RoleAccess> items, IEnumerable<ReportLayoutRole2RoleAccessFieldIndex> fieldIndexes )
        {
            return orm.UpdateAll( Utilities.ConvertAll( items, GetRecordData ), Utilities.NullableConvertAll( fieldIndexes, CastFieldIndexToInt ) );
        }
        public static Task<int> UpdateAllAsync( IOrm orm, IList<ReportLayoutRole2RoleAccess> items, IEnumerable<ReportLayoutRole2RoleAccessFieldIndex> fieldIndexes )
        {
            return orm.UpdateAllAsync( Utilities.ConvertAll( items, GetRecordData ), Utilities.NullableConvertAll( fieldIndexes, CastFieldIndexToInt ) );
        }

        public static int InsertOrUpdateAll( IOrm orm, IList<ReportLayoutRole2RoleAccess> items )
        {
			return InsertOrUpdateAll( orm, items, null );
        }
        public static Task<int> InsertOrUpdateAllAsync( IOrm orm, IList<ReportLayoutRole2RoleAccess> items )
        {
			return InsertOrUpdateAllAsync( orm, items, null );
        }

        public static int InsertOrUpdateAll( IOrm orm, IList<ReportLayoutRole2RoleAccess> items, IEnumerable<ReportLayoutRole2RoleAccessFieldIndex> fieldIndexes )
        {
            return orm.InsertOrUpdateAll( Utilities.ConvertAll( items, GetRecordData ), Utilities.NullableConvertAll( fieldIndexes, CastFieldIndexToInt ) );
        }
        public static Task<int> InsertOrUpdateAllAsync( IOrm orm, IList<ReportLayoutRole2RoleAccess> items, IEnumerable<ReportLayoutRole2RoleAccessFieldIndex> fieldIndexes )
        {
            return orm.InsertOrUpdateAllAsync( Utilities.ConvertAll( items, GetRecordData ), Utilities.NullableConvertAll( fieldIndexes, CastFieldIndexToInt ) );
        }

        /// <summary>
        /// Unlike the other bulk methods, deletes take no field list; only each item's RecordData
        /// is passed.
        /// </summary>
        public static int DeleteAll( IOrm orm, IList<ReportLayoutRole2RoleAccess> items )
        {
            return orm.DeleteAll( Utilities.ConvertAll( items, GetRecordData ) );
        }
        public static Task<int> DeleteAllAsync( IOrm orm, IList<ReportLayoutRole2RoleAccess> items )
        {
            return orm.DeleteAllAsync( Utilities.ConvertAll( items, GetRecordData ) );
        }


        /// <summary>
        /// Turns a field-index enum value into its underlying int, e.g. a member defined as 2
        /// becomes 2; every fieldIndexes and orderByFieldIndexes list goes through this before
        /// reaching the IOrm.
        /// </summary>
        private static int CastFieldIndexToInt( ReportLayoutRole2RoleAccessFieldIndex index )
        {
            return (int)index;
        }
        /// <summary>
        /// Selector for ConvertAll in the bulk methods; returns the item's RecordData property as
        /// is.
        /// </summary>
        private static RecordData GetRecordData( ReportLayoutRole2RoleAccess item )
        {
            return item.RecordData;
        }
    }
}
