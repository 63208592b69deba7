/*
 * Loads, inserts, updates, upserts and deletes SCGroupCalendar2Person rows through an IOrm, each
 * in a blocking form and a Task-returning form. Single-item calls pass the item's RecordData to
 * the IOrm, and batch calls pass the RecordData of each list element. Where a call accepts a
 * field-index list, the enum values are converted to ints through CastFieldIndexToInt before they
 * reach the IOrm, and the shorter overloads forward null for that list. Rows are keyed by a group
 * calendar id and a person id, which SetKey and GetKey write and read. Find and the static Delete
 * use SetKey to point an item at a row before they call Select or Delete.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
	public static class SCGroupCalendar2PersonOrm
	{
		/// <summary>
		/// Forwards to the five-argument Find with a null field-index list; that overload does the
		/// key save, swap and restore.
		/// </summary>
		public static bool Find(this SCGroupCalendar2Person item, IOrm orm, int scGroupCalendarId, int personId, bool mustBeFound)
		{
			return Find(item, orm, scGroupCalendarId, personId, mustBeFound, null);
		}

		public static Task<bool> FindAsync(this SCGroupCalendar2Person item, IOrm orm, int scGroupCalendarId, int personId, bool mustBeFound)
		{
			return FindAsync(item, orm, scGroupCalendarId, personId, mustBeFound, null);
		}

		/// <summary>
		/// Writes the requested key into the item, then reads the row through Select. On true, the
		/// item keeps the new key and whatever Select loaded. On false, the previous key is written
		/// back. For example, if an item keyed (3, 7) calls Find(orm, 5, 9, false) and that returns
		/// false, the key is left at (3, 7). Only the two key fields are saved and restored; no
		/// other field is restored. If Select throws, the restore line is not reached and the item
		/// keeps the requested key.
		/// </summary>
		public static bool Find(this SCGroupCalendar2Person item, IOrm orm, int scGroupCalendarId, int personId, bool mustBeFound, IEnumerable<SCGroupCalendar2PersonFieldIndex> fieldIndexes)
		{
			// Captured before SetKey overwrites the key, so the key can be put back when the
			// lookup returns false.
			GetKey(item, out int savedSCGroupCalendarId, out int savedPersonId);
			SetKey(item, scGroupCalendarId, personId);

			if(Select(item, orm, mustBeFound, fieldIndexes))
				return true;

			SetKey(item, savedSCGroupCalendarId, savedPersonId);
			return false;
		}

		/// <summary>
		/// Follows the same save, swap and restore steps as Find; the restore runs after the
		/// awaited SelectAsync has completed.
		/// </summary>
		public static async Task<bool> FindAsync(this SCGroupCalendar2Person item, IOrm orm, int scGroupCalendarId, int personId, bool mustBeFound, IEnumerable<SCGroupCalendar2PersonFieldIndex> fieldIndexes)
		{
			GetKey(item, out int savedSCGroupCalendarId, out int savedPersonId);
			SetKey(item, scGroupCalendarId, personId);

			if(await SelectAsync(item, orm, mustBeFound, fieldIndexes))
				return true;

			SetKey(item, savedSCGroupCalendarId, savedPersonId);
			return false;
		}

		public static bool Select(this SCGroupCalendar2Person item, IOrm orm, bool mustBeFound)
		{
			return Select(item, orm, mustBeFound, null);
		}

		public static Task<bool> SelectAsync(this SCGroupCalendar2Person item, IOrm orm, bool mustBeFound)
		{
			return SelectAsync(item, orm, mustBeFound, null);
		}

		/// <summary>
		/// Passes the item's current RecordData, which carries the key set by SetKey or Find,
		/// together with the table name string. mustBeFound and the IOrm's bool result pass through
		/// unchanged.
		/// </summary>
		public static bool Select(this SCGroupCalendar2Person item, IOrm orm, bool mustBeFound, IEnumerable<SCGroupCalendar2PersonFieldIndex> fieldIndexes)
		{
			return orm.Select(item.RecordData, mustBeFound, @"SCGroupCalendar2Person", fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static Task<bool> SelectAsync(this SCGroupCalendar2Person item, IOrm orm, bool mustBeFound, IEnumerable<SCGroupCalendar2PersonFieldIndex> fieldIndexes)
		{
			return orm.SelectAsync(item.RecordData, mustBeFound, @"SCGroupCalendar2Person", fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static void AddNew(this SCGroupCalendar2Person item, IOrm orm)
		{
			AddNew(item, orm, null);
		}

		public static Task AddNewAsync(this SCGroupCalendar2Person item, IOrm orm)
		{
			return AddNewAsync(item, orm, null);
		}

		/// <summary>
		/// Hands the item's RecordData to the IOrm for insertion and returns nothing; any result
		/// comes only from the IOrm call itself.
		/// </summary>
		public static void AddNew(this SCGroupCalendar2Person item, IOrm orm, IEnumerable<SCGroupCalendar2PersonFieldIndex> fieldIndexes)
		{
			orm.Insert(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static async Task AddNewAsync(this SCGroupCalendar2Person item, IOrm orm, IEnumerable<SCGroupCalendar2PersonFieldIndex> fieldIndexes)
		{
			await orm.InsertAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static bool Update(this SCGroupCalendar2Person item, IOrm orm)
		{
			return Update(item, orm, null);
		}

		public static Task<bool> UpdateAsync(this SCGroupCalendar2Person item, IOrm orm)
		{
			return UpdateAsync(item, orm, null);
		}

		/// <summary>
		/// Returns the IOrm's Update result as is; this layer adds no check of its own.
		/// </summary>
		public static bool Update(this SCGroupCalendar2Person item, IOrm orm, IEnumerable<SCGroupCalendar2PersonFieldIndex> fieldIndexes)
		{
			return orm.Update(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static Task<bool> UpdateAsync(this SCGroupCalendar2Person item, IOrm orm, IEnumerable<SCGroupCalendar2PersonFieldIndex> fieldIndexes)
		{
			return orm.UpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static bool InsertOrUpdate(this SCGroupCalendar2Person item, IOrm orm)
		{
			return InsertOrUpdate(item, orm, null);
		}

		public static Task<bool> InsertOrUpdateAsync(this SCGroupCalendar2Person item, IOrm orm)
		{
			return InsertOrUpdateAsync(item, orm, null);
		}

		/// <summary>
		/// The IOrm alone decides between insert and update; this method only unwraps the record
		/// and converts the field list.
		/// </summary>
		public static bool InsertOrUpdate(this SCGroupCalendar2Person item, IOrm orm, IEnumerable<SCGroupCalendar2PersonFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdate(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static Task<bool> InsertOrUpdateAsync(this SCGroupCalendar2Person item, IOrm orm, IEnumerable<SCGroupCalendar2PersonFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		/// <summary>
		/// Uses the item's RecordData as it stands; this overload takes no field-index list.
		/// </summary>
		public static bool Delete(this SCGroupCalendar2Person item, IOrm orm, bool mustSucceed)
		{
			return orm.Delete(item.RecordData, mustSucceed);
		}

		public static Task<bool> DeleteAsync(this SCGroupCalendar2Person item, IOrm orm, bool mustSucceed)
		{
			return orm.DeleteAsync(item.RecordData, mustSucceed);
		}

		/// <summary>
		/// Builds a new item with only the two key fields assigned, so a row can be deleted by key
		/// without loading it first. Every other field keeps the value the new record starts with.
		/// </summary>
		public static bool Delete(IOrm orm, int scGroupCalendarId, int personId, bool mustSucceed)
		{
			var item = new SCGroupCalendar2Person();
			SetKey(item, scGroupCalendarId, personId);
			return Delete(item, orm, mustSucceed);
		}

		public static Task<bool> DeleteAsync(IOrm orm, int scGroupCalendarId, int personId, bool mustSucceed)
		{
			var item = new SCGroupCalendar2Person();
			SetKey(item, scGroupCalendarId, personId);
			return DeleteAsync(item, orm, mustSucceed);
		}

		/// <summary>
		/// Sets the group calendar id first and the person id second, through the item's
		/// properties. Nothing is sent to the IOrm here.
		/// </summary>
		public static void SetKey(this SCGroupCalendar2Person item, int scGroupCalendarId, int personId)
		{
			item.SCGroupCalendarId = scGroupCalendarId;
			item.PersonId = personId;
		}

		public static void GetKey(this SCGroupCalendar2Person item, out int scGroupCalendarId, out int personId)
		{
			scGroupCalendarId = item.SCGroupCalendarId;
			personId = item.PersonId;
		}

		/// <summary>
		/// The optional arguments let callers pass only the IOrm; topLimitCount defaults to -1 and
		/// distinct is fixed at false. The async counterpart below has no defaults, so every
		/// argument must be given there.
		/// </summary>
		public static SCGroupCalendar2Person[] FindAll(IOrm orm, IEnumerable<SCGroupCalendar2PersonFieldIndex> fieldIndexes = null, string sqlCondition = null, IEnumerable<SCGroupCalendar2PersonFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1)
		{
			return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}

		public static Task<SCGroupCalendar2Person[]> FindAllAsync(IOrm orm, IEnumerable<SCGroupCalendar2PersonFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<SCGroupCalendar2PersonFieldIndex> orderByFieldIndexes, int topLimitCount)
		{
			return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}

		/// <summary>
		/// Reads rows by SCGroupCalendar2PersonMetadata.Invariant rather than by a table name
		/// string. Both the selected-field list and the order-by list are converted to ints, and
		/// each returned record is mapped through SCGroupCalendar2Person.Create by
		/// Utilities.ConvertAll.
		/// </summary>
		public static SCGroupCalendar2Person[] FindAll(IOrm orm, IEnumerable<SCGroupCalendar2PersonFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<SCGroupCalendar2PersonFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
		{
			return Utilities.ConvertAll(orm.ReadAll(SCGroupCalendar2PersonMetadata.Invariant, fieldIndexes.NullableConvertAll(CastFieldIndexToInt), sqlCondition, orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt), topLimitCount, distinct), SCGroupCalendar2Person.Create);
		}

		public static async Task<SCGroupCalendar2Person[]> FindAllAsync(IOrm orm, IEnumerable<SCGroupCalendar2PersonFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<SCGroupCalendar2PersonFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
		{
			return Utilities.ConvertAll((await orm.ReadAllAsync(SCGroupCalendar2PersonMetadata.Invariant, fieldIndexes.NullableConvertAll(CastFieldIndexToInt), sqlCondition, orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt), topLimitCount, distinct)),
				SCGroupCalendar2Person.Create);
		}

		public static int InsertAll(IOrm orm, IList<SCGroupCalendar2Person> items)
		{
			return InsertAll(orm, items, null);
		}

		public static Task<int> InsertAllAsync(IOrm orm, IList<SCGroupCalendar2Person> items)
		{
			return InsertAllAsync(orm, items, null);
		}

		/// <summary>
		/// Batch calls unwrap each item to its RecordData with GetRecordData and return the IOrm's
		/// int result unchanged. The same pattern is used by UpdateAll and InsertOrUpdateAll.
		/// </summary>
		public static int InsertAll(IOrm orm, IList<SCGroupCalendar2Person> items, IEnumerable<SCGroupCalendar2PersonFieldIndex> fieldIndexes)
		{
			return orm.InsertAll(Utilities.ConvertAll(items, GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static Task<int> InsertAllAsync(IOrm orm, IList<SCGroupCalendar2Person> items, IEnumerable<SCGroupCalendar2PersonFieldIndex> fieldIndexes)
		{
			return orm.InsertAllAsync(Utilities.ConvertAll(items, GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static int UpdateAll(IOrm orm, IList<SCGroupCalendar2Person> items)
		{
			return UpdateAll(orm, items, null);
		}

		public static Task<int> UpdateAllAsync(IOrm orm, IList<SCGroupCalendar2Person> items)
		{
			return UpdateAllAsync(orm, items, null);
		}

		public static int UpdateAll(IOrm orm, IList<SCGroupCalendar2Person> items, IEnumerable<SCGroupCalendar2PersonFieldIndex> fieldIndexes)
		{
			return orm.UpdateAll(Utilities.ConvertAll(items, GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static Task<int> UpdateAllAsync(IOrm orm, IList<SCGroupCalendar2Person> items, IEnumerable<SCGroupCalendar2PersonFieldIndex> fieldIndexes)
		{
			return orm.UpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static int InsertOrUpdateAll(IOrm orm, IList<SCGroupCalendar2Person> items)
		{
			return InsertOrUpdateAll(orm, items, null);
		}

		public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<SCGroupCalendar2Person> items)
		{
			return InsertOrUpdateAllAsync(orm, items, null);
		}

		public static int InsertOrUpdateAll(IOrm orm, IList<SCGroupCalendar2Person> items, IEnumerable<SCGroupCalendar2PersonFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAll(Utilities.ConvertAll(items, GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<SCGroupCalendar2Person> items, IEnumerable<SCGroupCalendar2PersonFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		/// <summary>
		/// Unlike the other batch calls, DeleteAll takes no field-index list.
		/// </summary>
		public static int DeleteAll(IOrm orm, IList<SCGroupCalendar2Person> items)
		{
			return orm.DeleteAll(Utilities.ConvertAll(items, GetRecordData));
		}

		public static Task<int> DeleteAllAsync(IOrm orm, IList<SCGroupCalendar2Person> items)
		{
			return orm.DeleteAllAsync(Utilities.ConvertAll(items, GetRecordData));
		}

		/// <summary>
		/// Bridges the typed field-index enum to the int-based IOrm API; it is used as the
		/// converter wherever field lists are passed.
		/// </summary>
		private static int CastFieldIndexToInt(SCGroupCalendar2PersonFieldIndex index)
		{
			return (int)index;
		}

		private static RecordData GetRecordData(SCGroupCalendar2Person item)
		{
			return item.RecordData;
		}
	}
}
