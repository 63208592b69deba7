/*
 * Extension and static helpers connect ScheduledTaskToRoleMember link records to an IOrm. Each
 * operation hands the item's RecordData, or a list of them, to the matching ORM call, and turns
 * any typed field-index sequence into int positions through CastFieldIndexToInt. Shorter overloads
 * forward null as the field-index list, and each sync method has an async twin that does the same
 * steps. Find saves the item's two-part key with GetKey, writes the requested key with SetKey,
 * then calls Select, which reads by whatever key is on the record; on a miss the old key is
 * written back. FindAll builds fresh items from rows through ScheduledTaskToRoleMember.Create,
 * while the bulk writers pass the callers' own records.
 */
using DalneTor.Metadata;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace FenlaNor.AMS.Metadata
{
    /// <summary>
    /// Static class, so its methods can be extension methods on ScheduledTaskToRoleMember; it keeps
    /// no state of its own, so each call depends only on its arguments and the item passed in.
    /// </summary>
    public static class ScheduledTaskToRoleMemberOrm
    {
        #region "Select"
    
    
        /// <summary>
        /// Forwards null as the field-index list to the full Find; mustBeFound is passed on
        /// unchanged to Select and from there to the ORM.
        /// </summary>
        public static bool Find( this ScheduledTaskToRoleMember item, IOrm orm, Int32 scheduledTaskId, Int32 roleMembershipId, Boolean mustBeFound )
        {
            // The cast to the field-index sequence type picks the overload that takes field
            // indexes rather than recursing into this one.
            return Find( item, orm, scheduledTaskId, roleMembershipId, mustBeFound, null );
        }
    
        /// <summary>
        /// Returns the full FindAsync's task directly, without awaiting it here.
        /// </summary>
        public static Task<Boolean> FindAsync( this ScheduledTaskToRoleMember item, IOrm orm, Int32 scheduledTaskId, Int32 roleMembershipId, Boolean mustBeFound )
        {
            return FindAsync( item, orm, scheduledTaskId, roleMembershipId, mustBeFound, null );
        }
    
        /// <summary>
        /// Returns true with the item's RecordData read for the requested key, or false with the
        /// item's key set back to what it was before the call. Example: the item holds key (1, 2),
        /// Find is called with (5, 7) and Select returns false, so SetKey writes (1, 2) back.
        /// </summary>
        public static bool Find( this ScheduledTaskToRoleMember item, IOrm orm, Int32 scheduledTaskId, Int32 roleMembershipId, Boolean mustBeFound, IEnumerable<ScheduledTaskToRoleMemberFieldIndex> fieldIndexes )
        {
            Int32 savedScheduledTaskId;
            Int32 savedRoleMembershipId;
            // The snapshot must come before SetKey overwrites the two fields; reversing these
            // steps would save the new key and make the restore below write the requested key
            // again.
            GetKey( item, out savedScheduledTaskId, out savedRoleMembershipId );
    
            // Select reads by the key already on the record, so the requested key has to be
            // written first.
            SetKey( item, scheduledTaskId, roleMembershipId );
            // If Select throws, the restore below is skipped and the item keeps the requested key.
            if ( Select( item, orm, mustBeFound, fieldIndexes ) )
            {
                return true;
            }
            else
            {
                // Only the two key fields are put back; the rest of the item is left as Select
                // left it.
                SetKey( item, savedScheduledTaskId, savedRoleMembershipId );
                return false;
            }
        }
    
        /// <summary>
        /// Same save, set, select and restore order as Find, with the select awaited; the restore
        /// runs only after the awaited result is known.
        /// </summary>
        public static async Task<bool> FindAsync( this ScheduledTaskToRoleMember item, IOrm orm, Int32 scheduledTaskId, Int32 roleMembershipId, Boolean mustBeFound, IEnumerable<ScheduledTaskToRoleMemberFieldIndex> fieldIndexes )
        {
            Int32 savedScheduledTaskId;
            Int32 savedRoleMembershipId;
            GetKey( item, out savedScheduledTaskId, out savedRoleMembershipId );
    
            SetKey( item, scheduledTaskId, roleMembershipId );
            if ( await SelectAsync( item, orm, mustBeFound, fieldIndexes ) )
            {
                return true;
            }
            else
            {
                SetKey( item, savedScheduledTaskId, savedRoleMembershipId );
                return false;
            }
        }
    
        /// <summary>
        /// Reads by the key already on the item, with no saving or restoring of the key, unlike
        /// Find.
        /// </summary>
        public static bool Select( this ScheduledTaskToRoleMember item, IOrm orm, bool mustBeFound )
        {
            return Select( item, orm, mustBeFound, null );
        }
    
        public static Task<bool> SelectAsync( this ScheduledTaskToRoleMember item, IOrm orm, bool mustBeFound )
        {
            return SelectAsync( item, orm, mustBeFound, null );
        }
    
        /// <summary>
        /// Reads the row whose key is already set on the item and fills its RecordData in place.
        /// The fieldIndexes argument is converted to plain ints for the ORM layer.
        /// </summary>
        public static bool Select( this ScheduledTaskToRoleMember item, IOrm orm, bool mustBeFound, IEnumerable<ScheduledTaskToRoleMemberFieldIndex> fieldIndexes)
        {
            // The table name is passed as text here, while FindAll passes the metadata invariant.
            // Both must name the same table for the link records.
            return orm.Select( item.RecordData, mustBeFound, "ScheduledTaskToRoleMember", Utilities.NullableConvertAll( fieldIndexes, CastFieldIndexToInt ) );
        }
    
        /// <summary>
        /// Async twin of Select; its table-name text must stay the same as the one in Select.
        /// </summary>
        public static Task<bool> SelectAsync( this ScheduledTaskToRoleMember item, IOrm orm, bool mustBeFound, IEnumerable<ScheduledTaskToRoleMemberFieldIndex> fieldIndexes)
        {
            return orm.SelectAsync( item.RecordData, mustBeFound, "ScheduledTaskToRoleMember", Utilities.NullableConvertAll( fieldIndexes, CastFieldIndexToInt ) );
        }
    
    
        #endregion
    
        #region "Insert and Update"
    
    
        /// <summary>
        /// Inserts the item's own RecordData with null as the field-index list.
        /// </summary>
        public static void AddNew( this ScheduledTaskToRoleMember item, IOrm orm )
        {
            AddNew( item, orm, null );
        }
    
        public static Task AddNewAsync( this ScheduledTaskToRoleMember item, IOrm orm )
        {
            return AddNewAsync( item, orm, null );
        }
    
        public static void AddNew( this ScheduledTaskToRoleMember item, IOrm orm, IEnumerable<ScheduledTaskToRoleMemberFieldIndex> fieldIndexes )
        {
            orm.Insert( item.RecordData, Utilities.NullableConvertAll( fieldIndexes, CastFieldIndexToInt ) );
        }
    
        /// <summary>
        /// Awaits the insert, so the returned task completes only after InsertAsync does and
        /// carries any exception it raises.
        /// </summary>
        public static async Task AddNewAsync( this ScheduledTaskToRoleMember item, IOrm orm, IEnumerable<ScheduledTaskToRoleMemberFieldIndex> fieldIndexes )
        {
            await orm.InsertAsync( item.RecordData, Utilities.NullableConvertAll( fieldIndexes, CastFieldIndexToInt ) );
        }
    
        /// <summary>
        /// Returns the ORM's bool result unchanged; what false means is decided by IOrm.Update.
        /// </summary>
        public static bool Update( this ScheduledTaskToRoleMember item, IOrm orm  )
        {
            return Update( item, orm, null );
        }
    
        public static Task<bool> UpdateAsync( this ScheduledTaskToRoleMember item, IOrm orm  )
        {
            return UpdateAsync( item, orm, null );
        }
    
        public static bool Update( this ScheduledTaskToRoleMember item, IOrm orm, IEnumerable<ScheduledTaskToRoleMemberFieldIndex> fieldIndexes )
        {
            return orm.Update( item.RecordData, Utilities.NullableConvertAll( fieldIndexes, CastFieldIndexToInt ) );
        }
    
        public static Task<bool> UpdateAsync( this ScheduledTaskToRoleMember item, IOrm orm, IEnumerable<ScheduledTaskToRoleMemberFieldIndex> fieldIndexes )
        {
            return orm.UpdateAsync( item.RecordData, Utilities.NullableConvertAll( fieldIndexes, CastFieldIndexToInt ) );
        }
    
        /// <summary>
        /// Both the choice between insert and update and the bool result are left to
        /// IOrm.InsertOrUpdate.
        /// </summary>
        public static bool InsertOrUpdate( this ScheduledTaskToRoleMember item, IOrm orm )
        {
            return InsertOrUpdate( item, orm, null );
        }
    
        public static Task<bool> InsertOrUpdateAsync( this ScheduledTaskToRoleMember item, IOrm orm )
        {
            return InsertOrUpdateAsync( item, orm, null );
        }
    
        public static bool InsertOrUpdate( this ScheduledTaskToRoleMember item, IOrm orm, IEnumerable<ScheduledTaskToRoleMemberFieldIndex> fieldIndexes )
        {
            return orm.InsertOrUpdate( item.RecordData, Utilities.NullableConvertAll( fieldIndexes, CastFieldIndexToInt ) );
        }
    
        public static Task<bool> InsertOrUpdateAsync( this ScheduledTaskToRoleMember item, IOrm orm, IEnumerable<ScheduledTaskToRoleMemberFieldIndex> fieldIndexes )
        {
            return orm.InsertOrUpdateAsync( item.RecordData, Utilities.NullableConvertAll( fieldIndexes, CastFieldIndexToInt ) );
        }
    
    
        #endregion
    
        #region "Delete"
    
    
        /// <summary>
        /// Deletes by the item's record; mustSucceed is forwarded as given and the result comes
        /// straight from the ORM.
        /// </summary>
        public static bool Delete( this ScheduledTaskToRoleMember item, IOrm orm, Boolean mustSucceed )
        {
            return orm.Delete( item.RecordData, mustSucceed );
        }
    
        public static Task<bool> DeleteAsync( this ScheduledTaskToRoleMember item, IOrm orm, Boolean mustSucceed )
        {
            return orm.DeleteAsync( item.RecordData, mustSucceed );
        }
    
        /// <summary>
        /// Builds a new item with only the two key fields set. All other fields keep their record
        /// defaults, so this overload can only delete by key.
        /// </summary>
        public static bool Delete( IOrm orm, Int32 scheduledTaskId, Int32 roleMembershipId, Boolean mustSucceed )
        {
            // A fresh item carries only record defaults until the key is written on the next line.
            var item = new ScheduledTaskToRoleMember(  );
            SetKey( item, scheduledTaskId, roleMembershipId );
            // Calls the extension Delete above as a plain static method.
            return Delete( item, orm, mustSucceed );
        }
    
        /// <summary>
        /// Async form of delete by key. The new item is discarded once the task is returned, and
        /// nothing else holds it.
        /// </summary>
        public static Task<bool> DeleteAsync( IOrm orm, Int32 scheduledTaskId, Int32 roleMembershipId, Boolean mustSucceed )
        {
            var item = new ScheduledTaskToRoleMember(  );
            SetKey( item, scheduledTaskId, roleMembershipId );
            // The task is returned without await, so this method returns before the delete has
            // finished.
            return DeleteAsync( item, orm, mustSucceed );
        }
    
        #endregion
    
        #region "PrimaryKey"
    
    
        /// <summary>
        /// The two ids together form the record key used by Find and Delete. Both must be set
        /// before those calls.
        /// </summary>
        public static void SetKey( this ScheduledTaskToRoleMember item, Int32 scheduledTaskId, Int32 roleMembershipId )
        {
            // Writes straight to the item's properties with no check, so any Int32, zero and
            // negatives included, is accepted as a key part.
            item.ScheduledTaskId = scheduledTaskId;
            item.RoleMembershipId = roleMembershipId;
        }
    
        /// <summary>
        /// Out parameters let Find snapshot the current key before overwriting it.
        /// </summary>
        public static void GetKey( this ScheduledTaskToRoleMember item, out Int32 scheduledTaskId, out Int32 roleMembershipId )
        {
            // Reads the current values with no side effects, so calling it before or after SetKey
            // decides which key is captured.
            scheduledTaskId = item.ScheduledTaskId;
            roleMembershipId = item.RoleMembershipId;
        }
    
    
        #endregion
    
        #region "Range"
    
    
        /// <summary>
        /// Forwards with distinct set to false, so duplicate rows are kept.
        /// </summary>
        public static ScheduledTaskToRoleMember[] FindAll( IOrm orm, IEnumerable<ScheduledTaskToRoleMemberFieldIndex> fieldIndexes = null, string sqlCondition = null, IEnumerable<ScheduledTaskToRoleMemberFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1 )
        {
            // Optional parameters let callers pass any subset; topLimitCount defaults to -1 and,
            // like the rest, is forwarded unchanged.
            return FindAll( orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false );
        }
    
        /// <summary>
        /// Unlike the sync FindAll, this overload declares no defaults, so all five arguments must
        /// be passed.
        /// </summary>
        public static Task<ScheduledTaskToRoleMember[]> FindAllAsync( IOrm orm, IEnumerable<ScheduledTaskToRoleMemberFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<ScheduledTaskToRoleMemberFieldIndex> orderByFieldIndexes, int topLimitCount )
        {
            return FindAllAsync( orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false );
        }
    
        /// <summary>
        /// Wraps each row the ORM returns in a new ScheduledTaskToRoleMember through Create. Create
        /// validates the row against the metadata invariant.
        /// </summary>
        public static ScheduledTaskToRoleMember[] FindAll( IOrm orm, IEnumerable<ScheduledTaskToRoleMemberFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<ScheduledTaskToRoleMemberFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct )
        {
            // The select list and the order-by list go through the same int cast, so both sets of
            // enum values must match field positions; sqlCondition reaches the ORM as given.
            return Utilities.ConvertAll( orm.ReadAll( ScheduledTaskToRoleMemberMetadata.Invariant, Utilities.NullableConvertAll( fieldIndexes, CastFieldIndexToInt ), sqlCondition, Utilities.NullableConvertAll( orderByFieldIndexes, CastFieldIndexToInt ), topLimitCount, distinct ), ScheduledTaskToRoleMember.Create );
        }
    
        public static async Task<ScheduledTaskToRoleMember[]> FindAllAsync( IOrm orm, IEnumerable<ScheduledTaskToRoleMemberFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<ScheduledTaskToRoleMemberFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct )
        {
            // The read is awaited before conversion, so items are built only once ReadAllAsync has
            // returned its rows.
            return Utilities.ConvertAll( await orm.ReadAllAsync( ScheduledTaskToRoleMemberMetadata.Invariant, Utilities.NullableConvertAll( fieldIndexes, CastFieldIndexToInt ), sqlCondition, Utilities.NullableConvertAll( orderByFieldIndexes, CastFieldIndexToInt ), topLimitCount, distinct ), ScheduledTaskToRoleMember.Create );
        }
    
        /// <summary>
        /// Passes null as the field-index list; the int count returned comes from the ORM.
        /// </summary>
        public static int InsertAll( IOrm orm, IList<ScheduledTaskToRoleMember> items )
        {
            return InsertAll( orm, items, null );
        }
    
        public static Task<int> InsertAllAsync( IOrm orm, IList<ScheduledTaskToRoleMember> items )
        {
            return InsertAllAsync( orm, items, null );
        }
    
        /// <summary>
        /// Passes the items' own RecordData objects, so the ORM works on the same records the items
        /// expose.
        /// </summary>
        public static int InsertAll( IOrm orm, IList<ScheduledTaskToRoleMember> items, IEnumerable<ScheduledTaskToRoleMemberFieldIndex> fieldIndexes )
        {
            // Each item is mapped to its RecordData in list order before the single InsertAll
            // call.
            return orm.InsertAll( Utilities.ConvertAll( items, GetRecordData ), Utilities.NullableConvertAll( fieldIndexes, CastFieldIndexToInt ) );
        }
    
        public static Task<int> InsertAllAsync( IOrm orm, IList<ScheduledTaskToRoleMember> items, IEnumerable<ScheduledTaskToRoleMemberFieldIndex> fieldIndexes )
        {
            return orm.InsertAllAsync( Utilities.ConvertAll( items, GetRecordData ), Utilities.NullableConvertAll( fieldIndexes, CastFieldIndexToInt ) );
        }
    
        public static int UpdateAll( IOrm orm, IList<ScheduledTaskToRoleMember> items )
        {
            return UpdateAll( orm, items, null );
        }
    
        public static Task<int> UpdateAllAsync( IOrm orm, IList<ScheduledTaskToRoleMember> items )
        {
            return UpdateAllAsync( orm, items, null );
        }
    
        public static int UpdateAll( IOrm orm, IList<ScheduledTaskToRoleMember> items, IEnumerable<ScheduledTaskToRoleMemberFieldIndex> fieldIndexes )
        {
            // Same mapping as InsertAll; the count returned is whatever IOrm.UpdateAll reports.
            return orm.UpdateAll( Utilities.ConvertAll( items, GetRecordData ), Utilities.NullableConvertAll( fieldIndexes, CastFieldIndexToInt ) );
        }
    
        public static Task<int> UpdateAllAsync( IOrm orm, IList<ScheduledTaskToRoleMember> items, IEnumerable<ScheduledTaskToRoleMemberFieldIndex> fieldIndexes )
        {
            return orm.UpdateAllAsync( Utilities.ConvertAll( items, GetRecordData ), Utilities.NullableConvertAll( fieldIndexes, CastFieldIndexToInt ) );
        }
    
        public static int InsertOrUpdateAll( IOrm orm, IList<ScheduledTaskToRoleMember> items )
        {
            return InsertOrUpdateAll( orm, items, null );
        }
    
        public static Task<int> InsertOrUpdateAllAsync( IOrm orm, IList<ScheduledTaskToRoleMember> items )
        {
            return InsertOrUpdateAllAsync( orm, items, null );
        }
    
        public static int InsertOrUpdateAll( IOrm orm, IList<ScheduledTaskToRoleMember> items, IEnumerable<ScheduledTaskToRoleMemberFieldIndex> fieldIndexes)
        {
            // Same mapping as InsertAll; whether each record is inserted or updated is left to the
            // ORM.
            return orm.InsertOrUpdateAll( Utilities.ConvertAll( items, GetRecordData ), Utilities.NullableConvertAll( fieldIndexes, CastFieldIndexToInt ) );
        }
    
        public static Task<int> InsertOrUpdateAllAsync( IOrm orm, IList<ScheduledTaskToRoleMember> items, IEnumerable<ScheduledTaskToRoleMemberFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAllAsync( Utilities.ConvertAll( items, GetRecordData ), Utilities.NullableConvertAll( fieldIndexes, CastFieldIndexToInt ) );
        }
    
        /// <summary>
        /// Deletes by the records of the given items. The count returned comes straight from the
        /// ORM.
        /// </summary>
        public static int DeleteAll( IOrm orm, IList<ScheduledTaskToRoleMember> items )
        {
            return orm.DeleteAll( Utilities.ConvertAll( items, GetRecordData ) );
        }
    
        public static Task<int> DeleteAllAsync( IOrm orm, IList<ScheduledTaskToRoleMember> items )
        {
            // Returns the ORM's task directly, without awaiting it here.
            return orm.DeleteAllAsync( Utilities.ConvertAll( items, GetRecordData ) );
        }
    
        #endregion
    
        #region "Util"
    
    
        /// <summary>
        /// Field-index enum values are used directly as the int positions the ORM expects. The enum
        /// order must therefore match the field order in the metadata.
        /// </summary>
        private static int CastFieldIndexToInt( ScheduledTaskToRoleMemberFieldIndex index )
        {
            // Example: an enum member whose value is 0 becomes position 0, so it must name the
            // first field in the metadata's field array.
            return ( int )index;
        }
    
        /// <summary>
        /// Used as a method group by ConvertAll for the bulk operations.
        /// </summary>
        private static RecordData GetRecordData( ScheduledTaskToRoleMember item )
        {
            return item.RecordData;
        }
    
    
        #endregion
    
    }
}
