/*
 * Extension and static methods that move GroupMemberHistory items to and from the database through
 * an IOrm. Each method hands the orm the item's RecordData, plus an optional field list converted
 * from GroupMemberHistoryFieldIndex to int. The short overloads pass null as the field list (and
 * FindAll also passes false for distinct), then forward to the full overload, and every
 * synchronous method has an async twin with the same flow. The record key is the pair
 * GroupMemberHistoryId and GroupMembershipId, read and written only through GetKey and SetKey.
 * Find and the static Delete use these to point an item at a row before calling the orm. Batch
 * methods map each item to its RecordData and return the orm's int result.
 */
using DalneTor.Metadata;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using C = DalneTor.Core.FP;

namespace FenlaNor.AMS.Metadata
{
	public static class GroupMemberHistoryOrm
	{
		// From existing group member history record
		public static bool Find( this GroupMemberHistory item, IOrm orm, int groupMemberHistoryId, int groupMembershipId, bool mustBeFound )
		{
			// Passes null as the field list and forwards to the full Find overload, so both
			// overloads share one save-set-restore path.
			return Find( item, orm, groupMemberHistoryId, groupMembershipId, mustBeFound, null );
		}

		// From existing group member history record
		public static Task<bool> FindAsync( this GroupMemberHistory item, IOrm orm, int groupMemberHistoryId, int groupMembershipId, bool mustBeFound )
		{
			return FindAsync( item, orm, groupMemberHistoryId, groupMembershipId, mustBeFound, null );
		}

		// From existing group member history record
		public static bool Find( this GroupMemberHistory item, IOrm orm, int groupMemberHistoryId, int groupMembershipId, bool mustBeFound, IEnumerable<GroupMemberHistoryFieldIndex> fieldIndexes )
		{
			// The current key is saved first so the item can be put back on the key it had if the
			// lookup with the new key returns false.
			int savedgroupMemberHistoryId;
			int savedgroupMembershipId;
			item.GetKey( out savedgroupMemberHistoryId, out savedgroupMembershipId );
			// The new key must be on the item before Select runs, because Select hands only the
			// item's RecordData to the orm.
			item.SetKey( groupMemberHistoryId, groupMembershipId );

			if ( item.Select( orm, mustBeFound, fieldIndexes ) )
			{
				// On success the item keeps the new key and is not restored.
				return true;
			}
			// On a false result the old key comes back; for example, an item at key (5, 9) asked
			// to find (7, 3) and not finding it is back at (5, 9) when false is returned.
			item.SetKey( savedgroupMemberHistoryId, savedgroupMembershipId );
			return false;
		}

		// From existing group member history record
		public static async Task<bool> FindAsync( this GroupMemberHistory item, IOrm orm, int groupMemberHistoryId, int groupMemberId, bool mustBeFound, IEnumerable<GroupMemberHistoryFieldIndex> fieldIndexes )
		{
			// Same save-set-restore sequence as Find but awaiting SelectAsync; the second key
			// argument is stored in GroupMembershipId through SetKey, whatever the parameter is
			// called.
			int savedGroupMemberHistoryId;
			int savedGroupMemberId;
			item.GetKey( out savedGroupMemberHistoryId, out savedGroupMemberId );
			item.SetKey( groupMemberHistoryId, groupMemberId );

			if ( await item.SelectAsync( orm, mustBeFound, fieldIndexes ) )
			{
				return true;
			}
			item.SetKey( savedGroupMemberHistoryId, savedGroupMemberId );
			return false;
		}

		// From existing group member history record
		public static bool Select( this GroupMemberHistory item, IOrm orm, bool mustBeFound )
		{
			return item.Select( orm, mustBeFound, null );
		}

		// From existing group member history record
		public static Task<bool> SelectAsync( this GroupMemberHistory item, IOrm orm, bool mustBeFound )
		{
			return item.SelectAsync( orm, mustBeFound, null );
		}

		// From existing group member history record
		public static bool Select( this GroupMemberHistory item, IOrm orm, bool mustBeFound, IEnumerable<GroupMemberHistoryFieldIndex> fieldIndexes )
		{
			// Field indexes become ints through CastFieldIndexToInt, and the table is named by the
			// literal "GroupMemberHistory", not by the metadata class; the orm's bool result is
			// returned unchanged.
			return orm.Select( item.RecordData, mustBeFound, "GroupMemberHistory", fieldIndexes.NullableConvertAll( CastFieldIndexToInt ) );
		}

		// From existing group member history record
		public static Task<bool> SelectAsync( this GroupMemberHistory item, IOrm orm, bool mustBeFound, IEnumerable<GroupMemberHistoryFieldIndex> fieldIndexes )
		{
			return orm.SelectAsync( item.RecordData, mustBeFound, "GroupMemberHistory", fieldIndexes.NullableConvertAll( CastFieldIndexToInt ) );
		}

		// New
		public static void AddNew( this GroupMemberHistory item, IOrm orm )
		{
			item.AddNew( orm, null );
		}

		// New
		public static Task AddNewAsync( this GroupMemberHistory item, IOrm orm )
		{
			return item.AddNewAsync( orm, null );
		}

		// New
		public static void AddNew( this GroupMemberHistory item, IOrm orm, IEnumerable<GroupMemberHistoryFieldIndex> fieldIndexes )
		{
			// The orm's Insert result is not passed back, so AddNew reports no success value,
			// unlike Update and InsertOrUpdate.
			orm.Insert( item.RecordData, fieldIndexes.NullableConvertAll( CastFieldIndexToInt ) );
		}

		// New
		public static async Task AddNewAsync( this GroupMemberHistory item, IOrm orm, IEnumerable<GroupMemberHistoryFieldIndex> fieldIndexes )
		{
			await orm.InsertAsync( item.RecordData, fieldIndexes.NullableConvertAll( CastFieldIndexToInt ) );
		}

		// Update from existing group member history record
		public static bool Update( this GroupMemberHistory item, IOrm orm )
		{
			return item.Update( orm, null );
		}

		// Update from existing group member history record
		public static Task<bool> UpdateAsync( this GroupMemberHistory item, IOrm orm )
		{
			return item.UpdateAsync( orm, null );
		}

		// Update from existing group member history record
		public static bool Update( this GroupMemberHistory item, IOrm orm, IEnumerable<GroupMemberHistoryFieldIndex> fieldIndexes )
		{
			// The orm's bool is returned as is.
			return orm.Update( item.RecordData, fieldIndexes.NullableConvertAll( CastFieldIndexToInt ) );
		}

		// Update from existing group member history record
		public static Task<bool> UpdateAsync( this GroupMemberHistory item, IOrm orm, IEnumerable<GroupMemberHistoryFieldIndex> fieldIndexes )
		{
			return orm.UpdateAsync( item.RecordData, fieldIndexes.NullableConvertAll( CastFieldIndexToInt ) );
		}

		// Insert or update
		public static bool InsertOrUpdate( this GroupMemberHistory item, IOrm orm )
		{
			return item.InsertOrUpdate( orm, null );
		}

		// Insert or update
		public static Task<bool> InsertOrUpdateAsync( this GroupMemberHistory item, IOrm orm )
		{
			return item.InsertOrUpdateAsync( orm, null );
		}

		// Insert or update
		public static bool InsertOrUpdate( this GroupMemberHistory item, IOrm orm, IEnumerable<GroupMemberHistoryFieldIndex> fieldIndexes )
		{
			return orm.InsertOrUpdate( item.RecordData, fieldIndexes.NullableConvertAll( CastFieldIndexToInt ) );
		}

		// Insert or update
		public static Task<bool> InsertOrUpdateAsync( this GroupMemberHistory item, IOrm orm, IEnumerable<GroupMemberHistoryFieldIndex> fieldIndexes )
		{
			return orm.InsertOrUpdateAsync( item.RecordData, fieldIndexes.NullableConvertAll( CastFieldIndexToInt ) );
		}

		// From existing group member history record
		public static bool Delete( this GroupMemberHistory item, IOrm orm, bool mustSucceed )
		{
			// mustSucceed goes straight to the orm, which decides what happens when the delete
			// does not go through.
			return orm.Delete( item.RecordData, mustSucceed );
		}

		// From existing group member history record
		public static Task<bool> DeleteAsync( this GroupMemberHistory item, IOrm orm, bool mustSucceed )
		{
			return orm.DeleteAsync( item.RecordData, mustSucceed );
		}

		// From existing group member history record
		public static bool Delete( IOrm orm, int groupMemberHistoryId, int groupMembershipId, bool mustSucceed )
		{
			// A new item holding only the two key values is enough to call the instance Delete, so
			// the row need not be read first.
			GroupMemberHistory item = new GroupMemberHistory();
			item.SetKey( groupMemberHistoryId, groupMembershipId );
			return item.Delete( orm, mustSucceed );
		}

		// From existing group member history record
		public static Task<bool> DeleteAsync( IOrm orm, int groupMemberHistoryId, int groupMembershipId, bool mustSucceed )
		{
			GroupMemberHistory item = new GroupMemberHistory();
			item.SetKey( groupMemberHistoryId, groupMembershipId );
			return item.DeleteAsync( orm, mustSucceed );
		}

		// Set key
		public static void SetKey( this GroupMemberHistory item, int groupMemberHistoryId, int groupMembershipId )
		{
			// Find depends on SetKey and GetKey touching exactly the same two properties, so that
			// a key saved with GetKey is fully restored by SetKey.
			item.GroupMemberHistoryId = groupMemberHistoryId;
			item.GroupMembershipId = groupMembershipId;
		}

		// Get key
		public static void GetKey( this GroupMemberHistory item, out int groupMemberHistoryId, out int groupMembershipId )
		{
			groupMemberHistoryId = item.GroupMemberHistoryId;
			groupMembershipId = item.GroupMembershipId;
		}

		// From database query
		public static GroupMemberHistory[] FindAll( IOrm orm, IEnumerable<GroupMemberHistoryFieldIndex> fieldIndexes = null, string sqlCondition = null, IEnumerable<GroupMemberHistoryFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1 )
		{
			// Forwards with distinct set to false; the optional parameters default to null for the
			// field lists and condition, and to -1 for topLimitCount.
			return FindAll( orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false );
		}

		// From database query
		public static Task<GroupMemberHistory[]> FindAllAsync( IOrm orm, IEnumerable<GroupMemberHistoryFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<GroupMemberHistoryFieldIndex> orderByFieldIndexes, int topLimitCount )
		{
			// Unlike the synchronous FindAll, this overload declares no default values, so every
			// argument must be given.
			return FindAllAsync( orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false );
		}

		// From database query
		public static GroupMemberHistory[] FindAll( IOrm orm, IEnumerable<GroupMemberHistoryFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<GroupMemberHistoryFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct )
		{
			// Rows are read against GroupMemberHistoryMetadata.Invariant, with both the selected
			// fields and the ordering fields cast to ints; sqlCondition is passed through as text.
			ICollection<RecordData> dataCollection = orm.ReadAll( GroupMemberHistoryMetadata.Invariant, fieldIndexes.NullableConvertAll( CastFieldIndexToInt ), sqlCondition, orderByFieldIndexes.NullableConvertAll( CastFieldIndexToInt ), topLimitCount, distinct );
			// Each RecordData is turned into a GroupMemberHistory by GroupMemberHistory.Create,
			// giving one item per record the orm returns.
			return dataCollection.ConvertAll( GroupMemberHistory.Create );
		}

		// From database query
		public static async Task<GroupMemberHistory[]> FindAllAsync( IOrm orm, IEnumerable<GroupMemberHistoryFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<GroupMemberHistoryFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct )
		{
			ICollection<RecordData> dataCollection = await orm.ReadAllAsync( GroupMemberHistoryMetadata.Invariant, fieldIndexes.NullableConvertAll( CastFieldIndexToInt ), sqlCondition, orderByFieldIndexes.NullableConvertAll( CastFieldIndexToInt ), topLimitCount, distinct );
			return dataCollection.ConvertAll( GroupMemberHistory.Create );
		}
		// Insert all
		public static int InsertAll( IOrm orm, IList<GroupMemberHistory> items )
		{
			return InsertAll( orm, items, null );
		}

		// Insert all
		public static Task<int> InsertAllAsync( IOrm orm, IList<GroupMemberHistory> items )
		{
			return InsertAllAsync( orm, items, null );
		}

		// Insert all
		public static int InsertAll( IOrm orm, IList<GroupMemberHistory> items, IEnumerable<GroupMemberHistoryFieldIndex> fieldIndexes)
		{
			// Each item is reduced to its RecordData with GetRecordData before the orm sees it,
			// and the orm's int result is returned.
			return orm.InsertAll( items.ConvertAll( GetRecordData ), fieldIndexes.NullableConvertAll( CastFieldIndexToInt ) );
		}

		// Insert all
		public static Task<int> InsertAllAsync( IOrm orm, IList<GroupMemberHistory> items, IEnumerable<GroupMemberHistoryFieldIndex> fieldIndexes )
		{
			return orm.InsertAllAsync( items.ConvertAll( GetRecordData ), fieldIndexes.NullableConvertAll( CastFieldIndexToInt ) );
		}

		// Update all
		public static int UpdateAll( IOrm orm, IList<GroupMemberHistory> items )
		{
			return UpdateAll( orm, items, null );
		}

		// Update all
		public static Task<int> UpdateAllAsync( IOrm orm, IList<GroupMemberHistory> items )
		{
			return UpdateAllAsync( orm, items, null );
		}

		// Update all
		public static int UpdateAll( IOrm orm, IList<GroupMemberHistory> items, IEnumerable<GroupMemberHistoryFieldIndex> fieldIndexes)
		{
			return orm.UpdateAll( items.ConvertAll( GetRecordData ), fieldIndexes.NullableConvertAll( CastFieldIndexToInt ) );
		}

		// Update all
		public static Task<int> UpdateAllAsync( IOrm orm, IList<GroupMemberHistory> items, IEnumerable<GroupMemberHistoryFieldIndex> fieldIndexes )
		{
			return orm.UpdateAllAsync( items.ConvertAll( GetRecordData ), fieldIndexes.NullableConvertAll( CastFieldIndexToInt ) );
		}

		// Insert or update all
		public static int InsertOrUpdateAll( IOrm orm, IList<GroupMemberHistory> items )
		{
			return InsertOrUpdateAll( orm, items, null );
		}

		// Insert or update all
		public static Task<int> InsertOrUpdateAllAsync( IOrm orm, IList<GroupMemberHistory> items )
		{
			return InsertOrUpdateAllAsync( orm, items, null );
		}

		// Insert or update all
		public static int InsertOrUpdateAll( IOrm orm, IList<GroupMemberHistory> items, IEnumerable<GroupMemberHistoryFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAll( items.ConvertAll( GetRecordData ), fieldIndexes.NullableConvertAll( CastFieldIndexToInt ) );
		}

		// Insert or update all
		public static Task<int> InsertOrUpdateAllAsync( IOrm orm, IList<GroupMemberHistory> items, IEnumerable<GroupMemberHistoryFieldIndex> fieldIndexes )
		{
			return orm.InsertOrUpdateAllAsync( items.ConvertAll( GetRecordData ), fieldIndexes.NullableConvertAll( CastFieldIndexToInt ) );
		}

		// Delete all
		public static int DeleteAll( IOrm orm, IList<GroupMemberHistory> items )
		{
			// DeleteAll takes no field list, unlike the other batch methods.
			return orm.DeleteAll( items.ConvertAll( GetRecordData ) );
		}

		// Delete all
		public static Task<int> DeleteAllAsync( IOrm orm, IList<GroupMemberHistory> items )
		{
			return orm.DeleteAllAsync( items.ConvertAll( GetRecordData ) );
		}

		/// <summary>
		/// Converts the enum to its int value, because the IOrm calls here take fields as ints.
		/// </summary>
		private static int CastFieldIndexToInt( GroupMemberHistoryFieldIndex index )
		{
			return (int)index;
		}

		/// <summary>
		/// Used as the converter in the batch methods so that only RecordData reaches the orm.
		/// </summary>
		private static RecordData GetRecordData( GroupMemberHistory item )
		{
			return item.RecordData;
		}
	}
}
