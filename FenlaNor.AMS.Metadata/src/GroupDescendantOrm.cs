/*
 * Extension and static methods that move GroupDescendant records between the item's RecordData and
 * an IOrm, each operation in a synchronous and an async form. The shorter overloads pass null for
 * the field-index list and forward to the full overloads. Every full overload hands the ORM either
 * the item's RecordData or an array built from a list of items, together with the enum field
 * indexes converted to int through Utilities.NullableConvertAll and CastFieldIndexToInt. The
 * record key is the pair GroupId and DescendantId, written and read only through SetKey and
 * GetKey. Find depends on that pair: it swaps the search key into the item, selects, and puts the
 * previous key back when the select reports false.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
	public static class GroupDescendantOrm
	{
		#region static Find methods

		/// <summary>
		/// Forwards with a null field-index list, so the result is whatever the five-argument Find
		/// returns for that case.
		/// </summary>
		public static bool Find(this GroupDescendant item, IOrm orm, int groupId, int descendantId, bool mustBeFound)
		{
			return item.Find(orm, groupId, descendantId, mustBeFound, null);
		}

		public static Task<bool> FindAsync(this GroupDescendant item, IOrm orm, int groupId, int descendantId, bool mustBeFound)
		{
			return item.FindAsync(orm, groupId, descendantId, mustBeFound, null);
		}

		/// <summary>
		/// Select receives only the item, so the search key has to be placed on the item itself
		/// before the call. On true the item keeps the searched key and whatever Select loaded. On
		/// false the key that was there before the call is written back.
		/// </summary>
		public static bool Find(this GroupDescendant item, IOrm orm, int groupId, int descendantId, bool mustBeFound, IEnumerable<GroupDescendantFieldIndex> fieldIndexes)
		{
			// save current keys
			int loadedRecordKey_groupId, loadedRecordKey_descendantId;
			// Kept so a failed lookup leaves the key as it was. For example, an item keyed (3, 7)
			// that searches for (5, 9) and gets false ends up keyed (3, 7) again.
			item.GetKey(out loadedRecordKey_groupId, out loadedRecordKey_descendantId);

			// Save search keys
			item.SetKey(groupId, descendantId);

			// execute the read
			if (item.Select(orm, mustBeFound, fieldIndexes))
			{
				// Key has been saved in the Select
				return true;
			}

			// restore old keys
			item.SetKey(loadedRecordKey_groupId, loadedRecordKey_descendantId);
			// Reached only after the earlier key has been restored; only the two key fields are
			// put back.
			return false;
		}

		/// <summary>
		/// Same order as the synchronous Find, but the key is restored only after SelectAsync has
		/// completed and returned false.
		/// </summary>
		public async static Task<bool> FindAsync(this GroupDescendant item, IOrm orm, int groupId, int descendantId, bool mustBeFound, IEnumerable<GroupDescendantFieldIndex> fieldIndexes)
		{
			// save current keys
			int savedGroupId, savedDescendantId;
			item.GetKey(out savedGroupId, out savedDescendantId);

			// Save search keys
			item.SetKey(groupId, descendantId);

			// execute the read
			if (await item.SelectAsync(orm, mustBeFound, fieldIndexes))
			{
				// Key has been saved in the Select
				return true;
			}

			// restore old keys
			item.SetKey(savedGroupId, savedDescendantId);
			return false;
		}

		#endregion

		#region static Select methods

		public static bool Select(this GroupDescendant item, IOrm orm, bool mustBeFound)
		{
			return item.Select(orm, mustBeFound, null);
		}

		public static Task<bool> SelectAsync(this GroupDescendant item, IOrm orm, bool mustBeFound)
		{
			return item.SelectAsync(orm, mustBeFound, null);
		}

		public static bool Select(this GroupDescendant item, IOrm orm, bool mustBeFound, IEnumerable<GroupDescendantFieldIndex> fieldIndexes)
		{
			// The table name is passed as the literal "GroupDescendant", and each field index is
			// cast to its int value. The bool result comes straight from the ORM, as does the
			// handling of mustBeFound.
			return orm.Select(item.RecordData, mustBeFound, "GroupDescendant", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static Task<bool> SelectAsync(this GroupDescendant item, IOrm orm, bool mustBeFound, IEnumerable<GroupDescendantFieldIndex> fieldIndexes)
		{
			return orm.SelectAsync(item.RecordData, mustBeFound, "GroupDescendant", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}
		#endregion

		#region static Insert methods

		public static void AddNew(this GroupDescendant item, IOrm orm)
		{
			item.AddNew(orm, null);
		}

		public static Task AddNewAsync(this GroupDescendant item, IOrm orm)
		{
			return item.AddNewAsync(orm, null);
		}

		public static void AddNew(this GroupDescendant item, IOrm orm, IEnumerable<GroupDescendantFieldIndex> fieldIndexes)
		{
			// Nothing is returned to the caller, so the outcome of the insert is visible only
			// through the ORM call itself.
			orm.Insert(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static async Task AddNewAsync(this GroupDescendant item, IOrm orm, IEnumerable<GroupDescendantFieldIndex> fieldIndexes)
		{
			await orm.InsertAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}
		#endregion

		#region static Update methods
		public static bool Update(this GroupDescendant item, IOrm orm)
		{
			return item.Update(orm, null);
		}

		public static Task<bool> UpdateAsync(this GroupDescendant item, IOrm orm)
		{
			return item.UpdateAsync(orm, null);
		}

		public static bool Update(this GroupDescendant item, IOrm orm, IEnumerable<GroupDescendantFieldIndex> fieldIndexes)
		{
			// Returns the ORM's bool as it stands; the item's key is not touched here.
			return orm.Update(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static Task<bool> UpdateAsync(this GroupDescendant item, IOrm orm, IEnumerable<GroupDescendantFieldIndex> fieldIndexes)
		{
			return orm.UpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}
		#endregion

		#region static InsertOrUpdate methods
		public static bool InsertOrUpdate(this GroupDescendant item, IOrm orm)
		{
			return item.InsertOrUpdate(orm, null);
		}

		public static Task<bool> InsertOrUpdateAsync(this GroupDescendant item, IOrm orm)
		{
			return item.InsertOrUpdateAsync(orm, null);
		}

		public static bool InsertOrUpdate(this GroupDescendant item, IOrm orm, IEnumerable<GroupDescendantFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdate(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static Task<bool> InsertOrUpdateAsync(this GroupDescendant item, IOrm orm, IEnumerable<GroupDescendantFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}
		#endregion

		#region static Delete methods
		public static bool Delete(this GroupDescendant item, IOrm orm, bool mustSucceed)
		{
			// Takes no field-index list; the whole RecordData of the item is handed to the ORM.
			return orm.Delete(item.RecordData, mustSucceed);
		}

		public static Task<bool> DeleteAsync(this GroupDescendant item, IOrm orm, bool mustSucceed)
		{
			return orm.DeleteAsync(item.RecordData, mustSucceed);
		}

		/// <summary>
		/// Lets a caller delete by key without a loaded record. A new item is created, only its two
		/// key fields are set, and the instance Delete is called. Every other field keeps whatever
		/// value the constructor gives it.
		/// </summary>
		public static bool Delete(IOrm orm, int groupId, int descendantId, bool mustSucceed)
		{
			GroupDescendant item = new GroupDescendant();
			item.SetKey(groupId, descendantId);
			return item.Delete(orm, mustSucceed);
		}

		public static Task<bool> DeleteAsync(IOrm orm, int groupId, int descendantId, bool mustSucceed)
		{
			GroupDescendant item = new GroupDescendant();
			item.SetKey(groupId, descendantId);
			return item.DeleteAsync(orm, mustSucceed);
		}
		#endregion

		#region static Key management methods

		/// <summary>
		/// Argument order is group id, then descendant id; GetKey returns them in the same order,
		/// so Find can save and restore the key as a pair.
		/// </summary>
		public static void SetKey(this GroupDescendant item, int groupId, int descendantId)
		{
			item.GroupId = groupId;
			item.DescendantId = descendantId;
		}

		public static void GetKey(this GroupDescendant item, out int groupId, out int descendantId)
		{
			groupId = item.GroupId;
			descendantId = item.DescendantId;
		}

		#endregion

		#region static ReadAll methods

		/// <summary>
		/// Defaults give no field list, no condition, no ordering, a limit of -1 and distinct
		/// false. What -1 and the null lists mean is decided by ReadAll. The async overload with
		/// five arguments declares no defaults.
		/// </summary>
		public static GroupDescendant[] FindAll(IOrm orm, IEnumerable<GroupDescendantFieldIndex> fieldIndexes = null, string sqlCondition = null, IEnumerable<GroupDescendantFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1)
		{
			return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}

		public static Task<GroupDescendant[]> FindAllAsync(IOrm orm, IEnumerable<GroupDescendantFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<GroupDescendantFieldIndex> orderByFieldIndexes, int topLimitCount)
		{
			return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}

		public static GroupDescendant[] FindAll(IOrm orm, IEnumerable<GroupDescendantFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<GroupDescendantFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
		{
			// ReadAll is told which table to read through GroupDescendantMetadata.Invariant. Each
			// returned row is turned into an item by GroupDescendant.Create, giving one array
			// element per row.
			return Utilities.ConvertAll(orm.ReadAll(GroupDescendantMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct), GroupDescendant.Create);
		}

		public static async Task<GroupDescendant[]> FindAllAsync(IOrm orm, IEnumerable<GroupDescendantFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<GroupDescendantFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
		{
			return Utilities.ConvertAll(await orm.ReadAllAsync(GroupDescendantMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct), GroupDescendant.Create);
		}

		#endregion

		#region static BulkInsert

		public static int InsertAll(IOrm orm, IList<GroupDescendant> items)
		{
			return InsertAll(orm, items, null);
		}

		public static Task<int> InsertAllAsync(IOrm orm, IList<GroupDescendant> items)
		{
			return InsertAllAsync(orm, items, null);
		}

		public static int InsertAll(IOrm orm, IList<GroupDescendant> items, IEnumerable<GroupDescendantFieldIndex> fieldIndexes)
		{
			// The items are turned into an array of their RecordData in list order before being
			// passed on. The int result is whatever count the ORM returns.
			return orm.InsertAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static Task<int> InsertAllAsync(IOrm orm, IList<GroupDescendant> items, IEnumerable<GroupDescendantFieldIndex> fieldIndexes)
		{
			return orm.InsertAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static int UpdateAll(IOrm orm, IList<GroupDescendant> items)
		{
			return UpdateAll(orm, items, null);
		}

		public static Task<int> UpdateAllAsync(IOrm orm, IList<GroupDescendant> items)
		{
			return UpdateAllAsync(orm, items, null);
		}

		public static int UpdateAll(IOrm orm, IList<GroupDescendant> items, IEnumerable<GroupDescendantFieldIndex> fieldIndexes)
		{
			// Same shape as InsertAll: one RecordData per item, in list order, plus the converted
			// field indexes.
			return orm.UpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static Task<int> UpdateAllAsync(IOrm orm, IList<GroupDescendant> items, IEnumerable<GroupDescendantFieldIndex> fieldIndexes)
		{
			return orm.UpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static int InsertOrUpdateAll(IOrm orm, IList<GroupDescendant> items)
		{
			return InsertOrUpdateAll(orm, items, null);
		}

		public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<GroupDescendant> items)
		{
			return InsertOrUpdateAllAsync(orm, items, null);
		}

		public static int InsertOrUpdateAll(IOrm orm, IList<GroupDescendant> items, IEnumerable<GroupDescendantFieldIndex> fieldIndexes)
		{
			// Same shape as InsertAll; the ORM decides per record whether it inserts or updates.
			return orm.InsertOrUpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<GroupDescendant> items, IEnumerable<GroupDescendantFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static int DeleteAll(IOrm orm, IList<GroupDescendant> items)
		{
			// Takes no field-index list; each item's full RecordData is passed to the ORM.
			return orm.DeleteAll(Utilities.ConvertAll(items, GetRecordData));
		}

		public static Task<int> DeleteAllAsync(IOrm orm, IList<GroupDescendant> items)
		{
			return orm.DeleteAllAsync(Utilities.ConvertAll(items, GetRecordData));
		}
		#endregion

		#region Helpers
		/// <summary>
		/// Used as a converter delegate and yields the enum member's underlying int value, the form
		/// the ORM calls take.
		/// </summary>
		static int CastFieldIndexToInt(GroupDescendantFieldIndex index)
		{
			return (int)index;
		}

		/// <summary>
		/// Converter delegate that lets Utilities.ConvertAll map a list of items to their
		/// RecordData.
		/// </summary>
		static RecordData GetRecordData(GroupDescendant item)
		{
			return item.RecordData;
		}
		#endregion
	}
}
