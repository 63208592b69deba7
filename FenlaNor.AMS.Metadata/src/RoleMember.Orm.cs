/*
 * Extension and static methods that map RoleMember objects onto an IOrm for single-row and batch
 * reads and writes, most in both a synchronous and a Task-returning form. Every ORM call receives
 * the item's RecordData, and any RoleMemberFieldIndex list is turned into integers through
 * CastFieldIndexToInt; the shorter overloads forward null as the field list. The key is the single
 * RoleMembershipId value, set and read through SetKey and GetKey, which Find and the static Delete
 * use to point a select or delete at one row. Batch methods map each RoleMember to its RecordData,
 * and FindAll builds new RoleMember objects from the records the ORM returns.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DalneTor.Metadata;
using DalneTor;
using FenlaNor.AMS;

namespace FenlaNor.AMS.Metadata
{
	public static class RoleMemberOrm
	{
			/// <summary>
			/// Forwards null as the field list, so the choice of columns is left to the
			/// five-argument Find.
			/// </summary>
			public static Boolean Find(this RoleMember item, IOrm orm, Int32 roleMembershipId, Boolean mustBeFound)
			{
				return Find(item, orm, roleMembershipId, mustBeFound, null);
			}

			public static Task<Boolean> FindAsync(this RoleMember item, IOrm orm, Int32 roleMembershipId, Boolean mustBeFound)
			{
				return FindAsync(item, orm, roleMembershipId, mustBeFound, null);
			}

			/// <summary>
			/// Temporarily points the item at roleMembershipId and selects it; for example, with a
			/// current key of 7 and a requested id of 12, the key becomes 12, stays 12 on success,
			/// and is set back to 7 if Select returns false.
			/// </summary>
			public static Boolean Find(this RoleMember item, IOrm orm, Int32 roleMembershipId, Boolean mustBeFound, IEnumerable<RoleMemberFieldIndex>? fieldIndexes)
			{
				var		old = default(Int32);
				item.GetKey(out old);
				item.SetKey(roleMembershipId);
				if (item.Select(orm, mustBeFound, fieldIndexes))
				{
					return true;
				}
				else
				{
					// Restoring the previous key keeps a failed lookup from leaving the item
					// carrying an id it was never loaded from; only a false result reaches this
					// branch, so an exception thrown from Select skips it.
					item.SetKey(old);
					return false;
				}
			}

			/// <summary>
			/// Same save, set and restore sequence as the synchronous Find, with the restore
			/// happening only after the awaited select completes with false.
			/// </summary>
			public static async Task<Boolean> FindAsync(this RoleMember item, IOrm orm, Int32 roleMembershipId, Boolean mustBeFound, IEnumerable<RoleMemberFieldIndex>? fieldIndexes)
			{
				var		old = default(Int32);
				item.GetKey(out old);
				item.SetKey(roleMembershipId);
				if (await item.SelectAsync(orm, mustBeFound, fieldIndexes))
				{
					return true;
				}
				else
				{
					item.SetKey(old);
					return false;
				}
			}

			public static Boolean Select(this RoleMember item, IOrm orm, Boolean mustBeFound)
			{
				return item.Select(orm, mustBeFound, null);
			}

			public static Task<Boolean> SelectAsync(this RoleMember item, IOrm orm, Boolean mustBeFound)
			{
				return item.SelectAsync(orm, mustBeFound, null);
			}

			/// <summary>
			/// The string "RoleMember" is passed to the ORM alongside the record data, and
			/// mustBeFound is forwarded unchanged, so how a missing row is reported is decided
			/// inside orm.Select.
			/// </summary>
			public static Boolean Select(this RoleMember item, IOrm orm, Boolean mustBeFound, IEnumerable<RoleMemberFieldIndex>? fieldIndexes)
			{
				return orm.Select(item.RecordData, mustBeFound, "RoleMember", fieldIndexes.NullableConvertAll<RoleMemberFieldIndex, Int32>(CastFieldIndexToInt));
			}

			public static Task<Boolean> SelectAsync(this RoleMember item, IOrm orm, Boolean mustBeFound, IEnumerable<RoleMemberFieldIndex>? fieldIndexes)
			{
				return orm.SelectAsync(item.RecordData, mustBeFound, "RoleMember", fieldIndexes.NullableConvertAll<RoleMemberFieldIndex, Int32>(CastFieldIndexToInt));
			}

			public static void AddNew(this RoleMember item, IOrm orm)
			{
				item.AddNew(orm, null);
			}

			public static Task AddNewAsync(this RoleMember item, IOrm orm)
			{
				return item.AddNewAsync(orm, null);
			}

			/// <summary>
			/// Inserts from the item's RecordData; fieldIndexes narrows the written columns to the
			/// enum values given, converted to their integer form.
			/// </summary>
			public static void AddNew(this RoleMember item, IOrm orm, IEnumerable<RoleMemberFieldIndex>? fieldIndexes)
			{
				orm.Insert(item.RecordData, fieldIndexes.NullableConvertAll<RoleMemberFieldIndex, Int32>(CastFieldIndexToInt));
			}

			public static async Task AddNewAsync(this RoleMember item, IOrm orm, IEnumerable<RoleMemberFieldIndex>? fieldIndexes)
			{
				await orm.InsertAsync(item.RecordData, fieldIndexes.NullableConvertAll<RoleMemberFieldIndex, Int32>(CastFieldIndexToInt));
			}

			public static Boolean Update(this RoleMember item, IOrm orm)
			{
				return item.Update(orm, null);
			}

			public static Task<Boolean> UpdateAsync(this RoleMember item, IOrm orm)
			{
				return item.UpdateAsync(orm, null);
			}

			public static Boolean Update(this RoleMember item, IOrm orm, IEnumerable<RoleMemberFieldIndex>? fieldIndexes)
			{
				return orm.Update(item.RecordData, fieldIndexes.NullableConvertAll<RoleMemberFieldIndex, Int32>(CastFieldIndexToInt));
			}

			public static Task<Boolean> UpdateAsync(this RoleMember item, IOrm orm, IEnumerable<RoleMemberFieldIndex>? fieldIndexes)
			{
				return orm.UpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll<RoleMemberFieldIndex, Int32>(CastFieldIndexToInt));
			}

			public static Boolean InsertOrUpdate(this RoleMember item, IOrm orm)
			{
				return item.InsertOrUpdate(orm, null);
			}

			public static Task<Boolean> InsertOrUpdateAsync(this RoleMember item, IOrm orm)
			{
				return item.InsertOrUpdateAsync(orm, null);
			}

			/// <summary>
			/// Returns the ORM's Boolean result unchanged; which operation it performed is decided
			/// by orm.InsertOrUpdate, not here.
			/// </summary>
			public static Boolean InsertOrUpdate(this RoleMember item, IOrm orm, IEnumerable<RoleMemberFieldIndex>? fieldIndexes)
			{
				return orm.InsertOrUpdate(item.RecordData, fieldIndexes.NullableConvertAll<RoleMemberFieldIndex, Int32>(CastFieldIndexToInt));
			}

			public static Task<Boolean> InsertOrUpdateAsync(this RoleMember item, IOrm orm, IEnumerable<RoleMemberFieldIndex>? fieldIndexes)
			{
				return orm.InsertOrUpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll<RoleMemberFieldIndex, Int32>(CastFieldIndexToInt));
			}

			/// <summary>
			/// Deletes using the item's RecordData as it stands, so the key must already be set on
			/// the item.
			/// </summary>
			public static Boolean Delete(this RoleMember item, IOrm orm, Boolean mustSucceed)
			{
				return orm.Delete(item.RecordData, mustSucceed);
			}

			public static Task<Boolean> DeleteAsync(this RoleMember item, IOrm orm, Boolean mustSucceed)
			{
				return orm.DeleteAsync(item.RecordData, mustSucceed);
			}
			/// <summary>
			/// Builds a fresh RoleMember carrying only the key, so a row can be deleted by id
			/// without loading it first.
			/// </summary>
			public static Boolean Delete(IOrm orm, Int32 roleMembershipId, Boolean mustSucceed)
			{
				var		x = new RoleMember();
				x.SetKey(roleMembershipId);
				return x.Delete(orm, mustSucceed);
			}

			public static Task<Boolean> DeleteAsync(IOrm orm, Int32 roleMembershipId, Boolean mustSucceed)
			{
				var		x = new RoleMember();
				x.SetKey(roleMembershipId);
				return x.DeleteAsync(orm, mustSucceed);
			}

			/// <summary>
			/// RoleMembershipId is the whole key; Find and the static Delete depend on this being
			/// the only value needed to identify a row.
			/// </summary>
			public static void SetKey(this RoleMember item, Int32 roleMembershipId)
			{
				item.RoleMembershipId = roleMembershipId;
			}

			public static void GetKey(this RoleMember item, out Int32 roleMembershipId)
			{
				roleMembershipId = item.RoleMembershipId;
			}

		/// <summary>
		/// The defaults (no field list, no condition, no ordering, a limit of -1) are forwarded
		/// with distinct set to false; the async counterpart below declares no defaults, so callers
		/// must supply every argument.
		/// </summary>
		public static RoleMember[] FindAll(IOrm orm, IEnumerable<RoleMemberFieldIndex>? fieldIndexes = null, String? sqlCondition = null, IEnumerable<RoleMemberFieldIndex>? orderByFieldIndexes = null, Int32 topLimitCount = -1)
		{
			return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}

		public static Task<RoleMember[]> FindAllAsync(IOrm orm, IEnumerable<RoleMemberFieldIndex>? fieldIndexes, String? sqlCondition, IEnumerable<RoleMemberFieldIndex>? orderByFieldIndexes, Int32 topLimitCount)
		{
			return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}

		/// <summary>
		/// Converts both the selected fields and the ordering fields to integers, passes
		/// sqlCondition through as given, and turns each returned RecordData into a RoleMember
		/// through RoleMember.Create.
		/// </summary>
		public static RoleMember[] FindAll(IOrm orm, IEnumerable<RoleMemberFieldIndex>? fieldIndexes, String? sqlCondition, IEnumerable<RoleMemberFieldIndex>? orderByFieldIndexes, Int32 topLimitCount, Boolean distinct)
		{
			return orm.ReadAll(RoleMemberMetadata.Invariant, fieldIndexes.NullableConvertAll<RoleMemberFieldIndex, Int32>(CastFieldIndexToInt), sqlCondition, orderByFieldIndexes.NullableConvertAll<RoleMemberFieldIndex, Int32>(CastFieldIndexToInt), topLimitCount, distinct).ConvertAll<RecordData, RoleMember>(RoleMember.Create);
		}

		/// <summary>
		/// The await is wrapped in parentheses so ConvertAll runs on the completed array of
		/// records, not on the Task.
		/// </summary>
		public static async Task<RoleMember[]> FindAllAsync(IOrm orm, IEnumerable<RoleMemberFieldIndex>? fieldIndexes, String? sqlCondition, IEnumerable<RoleMemberFieldIndex>? orderByFieldIndexes, Int32 topLimitCount, Boolean distinct)
		{
			return (await orm.ReadAllAsync(RoleMemberMetadata.Invariant, fieldIndexes.NullableConvertAll<RoleMemberFieldIndex, Int32>(CastFieldIndexToInt), sqlCondition, orderByFieldIndexes.NullableConvertAll<RoleMemberFieldIndex, Int32>(CastFieldIndexToInt), topLimitCount, distinct)).ConvertAll<RecordData, RoleMember>(RoleMember.Create);
		}

		public static Int32 InsertAll(IOrm orm, IList<RoleMember> items)
		{
			return InsertAll(orm, items, null);
		}

		public static Task<Int32> InsertAllAsync(IOrm orm, IList<RoleMember> items)
		{
			return InsertAllAsync(orm, items, null);
		}

		/// <summary>
		/// Each item is reduced to its RecordData before the batch call; the Int32 result is
		/// whatever count orm.InsertAll reports.
		/// </summary>
		public static Int32 InsertAll(IOrm orm, IList<RoleMember> items, IEnumerable<RoleMemberFieldIndex>? fieldIndexes)
		{
			return orm.InsertAll(items.ConvertAll<RoleMember, RecordData>(GetRecordData), fieldIndexes.NullableConvertAll<RoleMemberFieldIndex, Int32>(CastFieldIndexToInt));
		}

		public static Task<Int32> InsertAllAsync(IOrm orm, IList<RoleMember> items, IEnumerable<RoleMemberFieldIndex>? fieldIndexes)
		{
			return orm.InsertAllAsync(items.ConvertAll<RoleMember, RecordData>(GetRecordData), fieldIndexes.NullableConvertAll<RoleMemberFieldIndex, Int32>(CastFieldIndexToInt));
		}

		public static Int32 UpdateAll(IOrm orm, IList<RoleMember> items)
		{
			return UpdateAll(orm, items, null);
		}

		public static Task<Int32> UpdateAllAsync(IOrm orm, IList<RoleMember> items)
		{
			return UpdateAllAsync(orm, items, null);
		}

		public static Int32 UpdateAll(IOrm orm, IList<RoleMember> items, IEnumerable<RoleMemberFieldIndex>? fieldIndexes)
		{
			return orm.UpdateAll(items.ConvertAll<RoleMember, RecordData>(GetRecordData), fieldIndexes.NullableConvertAll<RoleMemberFieldIndex, Int32>(CastFieldIndexToInt));
		}

		public static Task<Int32> UpdateAllAsync(IOrm orm, IList<RoleMember> items, IEnumerable<RoleMemberFieldIndex>? fieldIndexes)
		{
			return orm.UpdateAllAsync(items.ConvertAll<RoleMember, RecordData>(GetRecordData), fieldIndexes.NullableConvertAll<RoleMemberFieldIndex, Int32>(CastFieldIndexToInt));
		}

		public static Int32 InsertOrUpdateAll(IOrm orm, IList<RoleMember> items)
		{
			return InsertOrUpdateAll(orm, items, null);
		}

		public static Task<Int32> InsertOrUpdateAllAsync(IOrm orm, IList<RoleMember> items)
		{
			return InsertOrUpdateAllAsync(orm, items, null);
		}

		public static Int32 InsertOrUpdateAll(IOrm orm, IList<RoleMember> items, IEnumerable<RoleMemberFieldIndex>? fieldIndexes)
		{
			return orm.InsertOrUpdateAll(items.ConvertAll<RoleMember, RecordData>(GetRecordData), fieldIndexes.NullableConvertAll<RoleMemberFieldIndex, Int32>(CastFieldIndexToInt));
		}

		public static Task<Int32> InsertOrUpdateAllAsync(IOrm orm, IList<RoleMember> items, IEnumerable<RoleMemberFieldIndex>? fieldIndexes)
		{
			return orm.InsertOrUpdateAllAsync(items.ConvertAll<RoleMember, RecordData>(GetRecordData), fieldIndexes.NullableConvertAll<RoleMemberFieldIndex, Int32>(CastFieldIndexToInt));
		}

		/// <summary>
		/// Takes no field list, unlike the other batch methods, since rows are removed whole.
		/// </summary>
		public static Int32 DeleteAll(IOrm orm, IList<RoleMember> items)
		{
			return orm.DeleteAll(items.ConvertAll<RoleMember, RecordData>(GetRecordData));
		}

		public static Task<Int32> DeleteAllAsync(IOrm orm, IList<RoleMember> items)
		{
			return orm.DeleteAllAsync(items.ConvertAll<RoleMember, RecordData>(GetRecordData));
		}

		/// <summary>
		/// Casts the enum to its underlying integer value, which is the form every ORM call here
		/// expects for field positions.
		/// </summary>
		private static Int32 CastFieldIndexToInt(RoleMemberFieldIndex index)
		{
			return ((Int32)(index));
		}

		/// <summary>
		/// Used as the converter in the batch methods, so each list element contributes its own
		/// RecordData instance to the ORM call.
		/// </summary>
		private static RecordData GetRecordData(RoleMember item)
		{
			return item.RecordData;
		}
	}
}
