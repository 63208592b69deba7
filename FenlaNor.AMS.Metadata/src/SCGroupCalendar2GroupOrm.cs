/*
 * Extension and static helpers that send the create, read, update and delete calls for an
 * SCGroupCalendar2Group to an IOrm, always handing over the item's RecordData rather than the item
 * itself. Each operation comes as a sync and an async twin. The shorter overloads forward null for
 * the field list, and for FindAll they also pass false for distinct, so the overloads with the
 * most parameters make the real calls. Typed field-index enums become ints through
 * CastFieldIndexToInt before they reach the orm, and the batch methods map item lists to
 * RecordData lists with GetRecordData. Find uses GetKey, SetKey and Select to load a row by its
 * two-part key.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
	public static class SCGroupCalendar2GroupOrm
	{
		public static bool Find(this SCGroupCalendar2Group item, IOrm orm, int scGroupCalendarId, int groupId, bool mustBeFound)
		{
			return Find(item, orm, scGroupCalendarId, groupId, mustBeFound, null);
		}

		public static Task<bool> FindAsync(this SCGroupCalendar2Group item, IOrm orm, int scGroupCalendarId, int groupId, bool mustBeFound)
		{
			return FindAsync(item, orm, scGroupCalendarId, groupId, mustBeFound, null);
		}

		/// <summary>
		/// Points the item at the requested key and loads it with Select; on success the loaded
		/// values stay in the item. When Select returns false, the earlier key is written back, so
		/// an item holding 5/9 that looks up 7/3 and finds nothing is back at 5/9. Only the two key
		/// fields are put back. If Select throws, the restore step is never reached.
		/// </summary>
		public static bool Find(this SCGroupCalendar2Group item, IOrm orm, int scGroupCalendarId, int groupId, bool mustBeFound, IEnumerable<SCGroupCalendar2GroupFieldIndex> fieldIndexes)
		{
			int savedSCGroupCalendarId, savedGroupId;
			// The key is saved first because SetKey on the next line overwrites the same two
			// properties.
			GetKey(item, out savedSCGroupCalendarId, out savedGroupId);
			
			SetKey(item, scGroupCalendarId, groupId);
			if (Select(item, orm, mustBeFound, fieldIndexes))
				return true;
			
			SetKey(item, savedSCGroupCalendarId, savedGroupId);
			return false;
		}

		/// <summary>
		/// Follows the same save, set, select and restore order as Find, with the restore running
		/// only after the awaited select has completed with false.
		/// </summary>
		public static async Task<bool> FindAsync(this SCGroupCalendar2Group item, IOrm orm, int scGroupCalendarId, int groupId, bool mustBeFound, IEnumerable<SCGroupCalendar2GroupFieldIndex> fieldIndexes)
		{
			int savedSCGroupCalendarId, savedGroupId;
			GetKey(item, out savedSCGroupCalendarId, out savedGroupId);
			
			SetKey(item, scGroupCalendarId, groupId);
			if (await SelectAsync(item, orm, mustBeFound, fieldIndexes))
				return true;
			
			SetKey(item, savedSCGroupCalendarId, savedGroupId);
			return false;
		}

		public static bool Select(this SCGroupCalendar2Group item, IOrm orm, bool mustBeFound)
		{
			return Select(item, orm, mustBeFound, null);
		}

		public static Task<bool> SelectAsync(this SCGroupCalendar2Group item, IOrm orm, bool mustBeFound)
		{
			return SelectAsync(item, orm, mustBeFound, null);
		}
		
		/// <summary>
		/// Selects by whatever key is already stored in the item. The table name goes as a literal
		/// string, and mustBeFound goes to the orm unchanged, so what happens on a miss is up to
		/// the IOrm.
		/// </summary>
		public static bool Select(this SCGroupCalendar2Group item, IOrm orm, bool mustBeFound, IEnumerable<SCGroupCalendar2GroupFieldIndex> fieldIndexes)
		{
			return orm.Select(item.RecordData, mustBeFound, "SCGroupCalendar2Group", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static Task<bool> SelectAsync(this SCGroupCalendar2Group item, IOrm orm, bool mustBeFound, IEnumerable<SCGroupCalendar2GroupFieldIndex> fieldIndexes)
		{
			return orm.SelectAsync(item.RecordData, mustBeFound, "SCGroupCalendar2Group", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}
		
		public static void AddNew(this SCGroupCalendar2Group item, IOrm orm)
		{
			AddNew(item, orm, null);
		}

		public static Task AddNewAsync(this SCGroupCalendar2Group item, IOrm orm)
		{
			return AddNewAsync(item, orm, null);
		}
		
		/// <summary>
		/// The field list is converted by NullableConvertAll and passed on; the shorter overload
		/// sends null here.
		/// </summary>
		public static void AddNew(this SCGroupCalendar2Group item, IOrm orm, IEnumerable<SCGroupCalendar2GroupFieldIndex> fieldIndexes)
		{
			orm.Insert(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static async Task AddNewAsync(this SCGroupCalendar2Group item, IOrm orm, IEnumerable<SCGroupCalendar2GroupFieldIndex> fieldIndexes)
		{
			await orm.InsertAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static bool Update(this SCGroupCalendar2Group item, IOrm orm)
		{
			return Update(item, orm, null);
		}

		public static Task<bool> UpdateAsync(this SCGroupCalendar2Group item, IOrm orm)
		{
			return UpdateAsync(item, orm, null);
		}
		
		/// <summary>
		/// Returns the orm's bool result as it is, with the same field-list handling as AddNew.
		/// </summary>
		public static bool Update(this SCGroupCalendar2Group item, IOrm orm, IEnumerable<SCGroupCalendar2GroupFieldIndex> fieldIndexes)
		{
			return orm.Update(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static Task<bool> UpdateAsync(this SCGroupCalendar2Group item, IOrm orm, IEnumerable<SCGroupCalendar2GroupFieldIndex> fieldIndexes)
		{
			return orm.UpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}
		
		public static bool InsertOrUpdate(this SCGroupCalendar2Group item, IOrm orm)
		{
			return InsertOrUpdate(item, orm, null);
		}

		public static Task<bool> InsertOrUpdateAsync(this SCGroupCalendar2Group item, IOrm orm)
		{
			return InsertOrUpdateAsync(item, orm, null);
		}
		
		/// <summary>
		/// Leaves the choice between insert and update to the orm and returns its bool as it is.
		/// </summary>
		public static bool InsertOrUpdate(this SCGroupCalendar2Group item, IOrm orm, IEnumerable<SCGroupCalendar2GroupFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdate(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static Task<bool> InsertOrUpdateAsync(this SCGroupCalendar2Group item, IOrm orm, IEnumerable<SCGroupCalendar2GroupFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}
		
		/// <summary>
		/// Passes mustSucceed through untouched and returns the orm's result.
		/// </summary>
		public static bool Delete(this SCGroupCalendar2Group item, IOrm orm, bool mustSucceed)
		{
			return orm.Delete(item.RecordData, mustSucceed);
		}

		public static Task<bool> DeleteAsync(this SCGroupCalendar2Group item, IOrm orm, bool mustSucceed)
		{
			return orm.DeleteAsync(item.RecordData, mustSucceed);
		}
		
		/// <summary>
		/// Builds a throwaway item that holds only the key, with every other field at the defaults
		/// a new SCGroupCalendar2Group gets, so a row can be deleted by key alone.
		/// </summary>
		public static bool Delete(IOrm orm, int scGroupCalendarId, int groupId, bool mustSucceed)
		{
			var item = new SCGroupCalendar2Group();
			SetKey(item, scGroupCalendarId, groupId);
			return Delete(item, orm, mustSucceed);
		}

		public static Task<bool> DeleteAsync(IOrm orm, int scGroupCalendarId, int groupId, bool mustSucceed)
		{
			var item = new SCGroupCalendar2Group();
			SetKey(item, scGroupCalendarId, groupId);
			return DeleteAsync(item, orm, mustSucceed);
		}

		/// <summary>
		/// Writes both key parts straight into the item's properties. Find and the static Delete
		/// overloads call this before they call the orm.
		/// </summary>
		public static void SetKey(this SCGroupCalendar2Group item, int scGroupCalendarId, int groupId)
		{
			item.SCGroupCalendarId = scGroupCalendarId;
			item.GroupId = groupId;
		}

		public static void GetKey(this SCGroupCalendar2Group item, out int scGroupCalendarId, out int groupId)
		{
			scGroupCalendarId = item.SCGroupCalendarId;
			groupId = item.GroupId;
		}

		/// <summary>
		/// The only overload here with default values. It passes distinct as false, and
		/// topLimitCount, including its default of -1, goes to the orm untouched.
		/// </summary>
		public static SCGroupCalendar2Group[] FindAll(IOrm orm, IEnumerable<SCGroupCalendar2GroupFieldIndex> fieldIndexes = null, string sqlCondition = null, IEnumerable<SCGroupCalendar2GroupFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1)
		{
			return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}

		/// <summary>
		/// Unlike the sync form, this one has no defaults, so all five arguments must be given.
		/// </summary>
		public static Task<SCGroupCalendar2Group[]> FindAllAsync(IOrm orm, IEnumerable<SCGroupCalendar2GroupFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<SCGroupCalendar2GroupFieldIndex> orderByFieldIndexes, int topLimitCount)
		{
			return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}

		/// <summary>
		/// Reads records described by the invariant metadata, with the field and order-by lists
		/// converted to ints. Each returned RecordData is then wrapped in a new item through
		/// SCGroupCalendar2Group.Create.
		/// </summary>
		public static SCGroupCalendar2Group[] FindAll(IOrm orm, IEnumerable<SCGroupCalendar2GroupFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<SCGroupCalendar2GroupFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
		{
			return Utilities.ConvertAll(orm.ReadAll(SCGroupCalendar2GroupMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct), SCGroupCalendar2Group.Create);
		}

		public static async Task<SCGroupCalendar2Group[]> FindAllAsync(IOrm orm, IEnumerable<SCGroupCalendar2GroupFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<SCGroupCalendar2GroupFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
		{
			return Utilities.ConvertAll(await orm.ReadAllAsync(SCGroupCalendar2GroupMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct), SCGroupCalendar2Group.Create);
		}

		public static int InsertAll(IOrm orm, IList<SCGroupCalendar2Group> items)
		{
			return InsertAll(orm, items, null);
		}
		
		public static Task<int> InsertAllAsync(IOrm orm, IList<SCGroupCalendar2Group> items)
		{
			return InsertAllAsync(orm, items, null);
		}
		
		/// <summary>
		/// Maps the list, in order, to each item's RecordData and returns the orm's int result. The
		/// same pattern serves UpdateAll and InsertOrUpdateAll below.
		/// </summary>
		public static int InsertAll(IOrm orm, IList<SCGroupCalendar2Group> items, IEnumerable<SCGroupCalendar2GroupFieldIndex> fieldIndexes)
		{
			return orm.InsertAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}
		
		public static Task<int> InsertAllAsync(IOrm orm, IList<SCGroupCalendar2Group> items, IEnumerable<SCGroupCalendar2GroupFieldIndex> fieldIndexes)
		{
			return orm.InsertAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static int UpdateAll(IOrm orm, IList<SCGroupCalendar2Group> items)
		{
			return UpdateAll(orm, items, null);
		}
		
		public static Task<int> UpdateAllAsync(IOrm orm, IList<SCGroupCalendar2Group> items)
		{
			return UpdateAllAsync(orm, items, null);
		}
		
		public static int UpdateAll(IOrm orm, IList<SCGroupCalendar2Group> items, IEnumerable<SCGroupCalendar2GroupFieldIndex> fieldIndexes)
		{
			return orm.UpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static Task<int> UpdateAllAsync(IOrm orm, IList<SCGroupCalendar2Group> items, IEnumerable<SCGroupCalendar2GroupFieldIndex> fieldIndexes)
		{
			return orm.UpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}
		
		public static int InsertOrUpdateAll(IOrm orm, IList<SCGroupCalendar2Group> items)
		{
			return InsertOrUpdateAll(orm, items, null);
		}
		
		public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<SCGroupCalendar2Group> items)
		{
			return InsertOrUpdateAllAsync(orm, items, null);
		}
		
		public static int InsertOrUpdateAll(IOrm orm, IList<SCGroupCalendar2Group> items, IEnumerable<SCGroupCalendar2GroupFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}
		
		public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<SCGroupCalendar2Group> items, IEnumerable<SCGroupCalendar2GroupFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}
		
		/// <summary>
		/// Unlike the other batch methods, DeleteAll takes no field list; only the records are
		/// passed.
		/// </summary>
		public static int DeleteAll(IOrm orm, IList<SCGroupCalendar2Group> items)
		{
			return orm.DeleteAll(Utilities.ConvertAll(items, GetRecordData));
		}

		public static Task<int> DeleteAllAsync(IOrm orm, IList<SCGroupCalendar2Group> items)
		{
			return orm.DeleteAllAsync(Utilities.ConvertAll(items, GetRecordData));
		}

		/// <summary>
		/// Converts the typed enum to its underlying int value, the form in which the orm takes
		/// field lists.
		/// </summary>
		private static int CastFieldIndexToInt(SCGroupCalendar2GroupFieldIndex index)
		{
			return (int)index;
		}

		/// <summary>
		/// Serves as the converter that turns item lists into record lists for the batch methods.
		/// </summary>
		private static RecordData GetRecordData(SCGroupCalendar2Group item)
		{
			return item.RecordData;
		}
	}
}
